// Stand-in for Unity's physics and camera (not Unity's code): colliders with axis-aligned bounds, Physics.Raycast,
// and Camera as a plain top-down view of the ground plane x/z. Only what the game's scripts call.
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool isTrigger;

		public abstract Bounds bounds { get; }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		public override Bounds bounds { get { return new Bounds(transform.position, new Vector3(2 * radius, 2 * radius, 2 * radius)); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		public override Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	// upright along y
	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2;

		public override Bounds bounds { get { return new Bounds(transform.position, new Vector3(2 * radius, System.Math.Max(height, 2 * radius), 2 * radius)); } }
	}

	public static class Physics
	{
		// the nearest collider on a layer of the mask that the ray crosses
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Collider c in Engine.Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				float d = c.bounds.Hit(ray, maxDistance);
				if (d >= 0 && d < nearest)
				{
					nearest = d;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}
	}

	// looks straight down (-y) from its position; orthographicSize is half the view's height in world units
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main { get { return Engine.scene.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
		public static Camera mainCamera { get { return main; } }

		public float pixelHeight { get { return Screen.height; } }
		float Scale { get { return Screen.height / (2 * orthographicSize); } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(Screen.width / 2 + (p.x - c.x) * Scale, Screen.height / 2 + (p.z - c.z) * Scale, c.y - p.y);
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (s.x - Screen.width / 2) / Scale, c.y, c.z + (s.y - Screen.height / 2) / Scale), new Vector3(0, -1, 0));
		}
	}
}
