/*
 * Draws a path-point icon at this object's position in the Scene view.
 */
using UnityEngine;

public class PathPointScript : MonoBehaviour {

	void OnDrawGizmos()
	{
		Gizmos.DrawIcon (transform.position, "Path Point Icon.tif");
	}	
}
