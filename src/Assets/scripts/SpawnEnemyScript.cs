/*
 * Marks this object's position in the Scene view with a player icon gizmo.
 */
using UnityEngine;

public class SpawnEnemyScript : MonoBehaviour {

	void OnDrawGizmos()
	{
		Gizmos.DrawIcon (transform.position, "Player Icon.tif");
	}
}
