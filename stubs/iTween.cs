// Replacement for the iTween plug-in (not iTween's code), written from the game's calls: points on a path whose
// segments each take an equal share of 0..1, the path's length, and turning an object toward a target.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween
{
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	// each call turns the object Time.deltaTime / time of the way toward "looktarget"
	public static void LookUpdate(GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		Vector3 direction = (Vector3)args["looktarget"] - t.position;
		if (direction != Vector3.zero)
			t.rotation = Quaternion.Slerp(t.rotation, Quaternion.LookRotation(direction), Time.deltaTime / System.Convert.ToSingle(args["time"]));
	}

	public static void PutOnPath(GameObject target, Vector3[] path, float percent)
	{
		target.transform.position = PointOnPath2(path, percent);
	}

	public static Vector3 PointOnPath2(Vector3[] path, float percent)
	{
		if (path.Length == 1)
			return path[0];
		float along = System.Math.Clamp(percent, 0, 1) * (path.Length - 1);
		int i = System.Math.Min((int)along, path.Length - 2);
		return path[i] + (path[i + 1] - path[i]) * (along - i);
	}

	public static float PathLength(Vector3[] path)
	{
		float length = 0;
		for (int i = 1; i < path.Length; i++)
			length += Vector3.Distance(path[i - 1], path[i]);
		return length;
	}
}

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	// the nodes of the path of that name in the loaded scene
	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath path = Engine.scene.Select(g => g.GetComponent<iTweenPath>()).FirstOrDefault(p => p != null && p.pathName == requestedName);
		return path == null ? null : path.nodes.ToArray();
	}
}
