// Stand-in for Unity's UnityEngine object model (not Unity's code): Object with its "fake null", GameObject,
// Component, Behaviour, MonoBehaviour, Transform, Renderer, Rigidbody, Animation. Only what the game's scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { DontRequireReceiver }
	public enum WrapMode { Loop }

	public class Object
	{
		static int lastId;
		readonly int id = ++lastId;
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID() { return id; }
		internal virtual bool Alive { get { return !destroyed; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || !a.Alive, bNull = b is null || !b.Alive;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && o.Alive; }

		// clones a GameObject with its children and components into the loaded scene
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject is accepted, and the clone keeps the original's name, whereas
			// Unity also clones components and appends "(Clone)" to the name.
			GameObject clone = ((GameObject)original).Clone(null);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		// takes effect at the end of the frame
		public static void Destroy(Object obj) { Engine.pendingDestroy.Add((GameObject)obj); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public int layer;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			return c;
		}

		void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public static GameObject Find(string name) { return Engine.scene.FirstOrDefault(g => g.name == name && g.Alive); }

		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, new[] { value }); }

		internal void Send(string methodName, object[] args)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(b, methodName, args);
		}

		// a new instance of each component, public fields copied, children cloned under it
		internal GameObject Clone(Transform parent)
		{
			GameObject clone = new GameObject(name) { layer = layer };
			clone.components.Clear();
			foreach (Component c in components)
			{
				Component copy = (Component)System.Activator.CreateInstance(c.GetType(), true);
				// GetFields copies only public fields; Unity's Instantiate also copies private
				// fields marked SerializeField.
				foreach (System.Reflection.FieldInfo field in c.GetType().GetFields())
					field.SetValue(copy, field.GetValue(c));
				clone.Attach(copy);
				if (copy is Transform t)
				{
					clone.transform = t;
					t.children = new List<Transform>();
					t.parent = parent;
				}
			}
			foreach (Transform child in transform.children)
				child.gameObject.Clone(clone.transform);
			return clone;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Collider collider { get { return owner.collider; } }
		public Animation animation { get { return owner.GetComponent<Animation>(); } }
		/// <summary>
		/// Only the getter is overridden, so setting a component's name writes a field this getter
		/// never reads; in Unity that setter renames the GameObject.
		/// </summary>
		public override string name { get { return owner.name; } }
		internal override bool Alive { get { return !owner.destroyed; } }

		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	// position and rotation are kept relative to the parent, so children follow it
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		/// <summary>
		/// Matches only a direct child's exact name; Unity's Transform.Find also follows a path
		/// such as "a/b".
		/// </summary>
		public Transform Find(string childName) { return children.FirstOrDefault(c => c.name == childName); }

		public void LookAt(Vector3 target)
		{
			if (target != position)
				rotation = Quaternion.LookRotation(target - position);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class AnimationState
	{
		public string name;
	}

	// plays the clips named in clips: CrossFade starts one, Stop ends it
	public class Animation : Behaviour, IEnumerable
	{
		public string[] clips = new string[0];
		public WrapMode wrapMode;
		string playing;

		public bool isPlaying { get { return playing != null; } }
		public void CrossFade(string clip) { playing = clips.Contains(clip) ? clip : null; }
		public void Stop() { playing = null; }

		public IEnumerator GetEnumerator()
		{
			return clips.Select(c => new AnimationState { name = c }).GetEnumerator();
		}
	}
}
