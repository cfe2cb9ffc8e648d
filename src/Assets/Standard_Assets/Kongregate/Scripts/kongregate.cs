/*
 * Plain container of four public fields, with no methods or logic.
 */
using UnityEngine;

public class kongregate {
	public bool isKongregate = false;
	/// <summary>
	/// Defaults to 0; the two strings default to null.
	/// </summary>
	public int userId = 0;
	public string username;
	public string gameAuthToken;
}
