// Stand-in for Unity's UnityEngine math types (not Unity's code): Vector3, Quaternion (on System.Numerics),
// Rect, Bounds, Ray, RaycastHit, Mathf, Random. Only what the game's scripts and the stand-in call.
using Num = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		/// <summary>
		/// Any index other than 0 or 1 gives z here; Unity throws for an index outside 0 to 2.
		/// </summary>
		public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		internal Num.Vector3 N { get { return new Num.Vector3(x, y, z); } }
		internal static Vector3 From(Num.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		internal Num.Quaternion q;

		public static Quaternion identity { get { return new Quaternion { q = Num.Quaternion.Identity }; } }

		public static Vector3 operator *(Quaternion r, Vector3 v) { return Vector3.From(Num.Vector3.Transform(v.N, r.q)); }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion { q = Num.Quaternion.Concatenate(b.q, a.q) }; }
		public static Quaternion Inverse(Quaternion r) { return new Quaternion { q = Num.Quaternion.Inverse(r.q) }; }
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return new Quaternion { q = Num.Quaternion.Slerp(a.q, b.q, System.Math.Clamp(t, 0, 1)) }; }

		// the rotation that turns +z to forward, keeping +y up
		public static Quaternion LookRotation(Vector3 forward)
		{
			Num.Vector3 f = Num.Vector3.Normalize(forward.N);
			Num.Vector3 r = Num.Vector3.Cross(Num.Vector3.UnitY, f);
			r = r.LengthSquared() < 1e-8f ? Num.Vector3.UnitX : Num.Vector3.Normalize(r);
			Num.Vector3 u = Num.Vector3.Cross(f, r);
			Num.Matrix4x4 m = new Num.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1);
			return new Quaternion { q = Num.Quaternion.CreateFromRotationMatrix(m) };
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		internal bool Contains(float px, float py) { return px >= x && px < x + width && py >= y && py < y + height; }

		/// <summary>
		/// Prints like 10,20 300x40 for listings, not in Unity's (x:, y:, width:, height:) form.
		/// </summary>
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0},{1:0} {2:0}x{3:0}", x, y, width, height); }
	}

	public struct Bounds
	{
		public Vector3 center, extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Intersects(Bounds b)
		{
			for (int i = 0; i < 3; i++)
				if (min[i] > b.max[i] || b.min[i] > max[i])
					return false;
			return true;
		}

		// the distance along the ray to the box, or -1 when the ray misses it
		internal float Hit(Ray ray, float maxDistance)
		{
			float near = 0, far = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (System.Math.Abs(d) < 1e-9f)
				{
					if (o < min[i] || o > max[i])
						return -1;
					continue;
				}
				float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
				near = System.Math.Max(near, System.Math.Min(t1, t2));
				far = System.Math.Min(far, System.Math.Max(t1, t2));
				if (near > far)
					return -1;
			}
			// When the ray starts inside the box this gives 0, a hit; Unity's raycasts do not hit
			// a collider that contains their origin.
			return near;
		}

		public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static int FloorToInt(float f) { return (int)System.Math.Floor(f); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>
		/// NextDouble stays below 1, so max is never returned; Unity's float Range includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return min < max ? random.Next(min, max) : min; }
	}
}
