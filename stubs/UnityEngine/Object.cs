// Engine stand-in, not the engine: the object model that the scripts in src/ use (Object,
// GameObject, Component, Behaviour, MonoBehaviour, Transform). Its rules are in the README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && destroyed); }

		public override int GetHashCode() { return id; }

		public override string ToString() { return name; }

		public static void Destroy(Object o) { StandIn.Destroy(o); }

		public static void DontDestroyOnLoad(Object o) { StandIn.Keep(o); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return StandIn.Instantiate((GameObject)original, position);
		}

		internal Object CloneShallow()
		{
			Object copy = (Object)MemberwiseClone();
			copy.id = ++lastId;
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		internal bool kept;
		bool active = true;

		public string tag = "Untagged";

		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			StandIn.Register(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == active) return;
			List<MonoBehaviour> before = StandIn.LiveBehaviours(this);
			active = value;
			List<MonoBehaviour> after = StandIn.LiveBehaviours(this);
			foreach (MonoBehaviour b in before) if (!after.Contains(b)) StandIn.Send(b, "OnDisable");
			foreach (MonoBehaviour b in after) if (!before.Contains(b)) StandIn.Send(b, "OnEnable");
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			StandIn.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type) return c;
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public static GameObject Find(string name)
		{
			foreach (GameObject go in StandIn.objects) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return StandIn.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		public AudioSource audio { get { return gameObject.audio; } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled) return;
				MonoBehaviour mb = this as MonoBehaviour;
				bool wasLive = mb != null && StandIn.IsLive(mb);
				isEnabled = value;
				// A disabled box stops touching at once, so enabling it again over another enters anew.
				if (!value && this is Collider2D box) StandIn.Untouch(box);
				if (mb == null) return;
				if (wasLive && !StandIn.IsLive(mb)) StandIn.Send(mb, "OnDisable");
				if (!wasLive && StandIn.IsLive(mb)) StandIn.Send(mb, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
		/// <summary>Angles given to Rotate, kept as they are: no rotation math.</summary>
		public Vector3 eulerAngles { get; set; }

		// Setting the parent keeps localPosition as it is.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 lossyScale
		{
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + Vector3.Scale(localPosition, parent.lossyScale); }
			set
			{
				if (parent == null) { localPosition = value; return; }
				Vector3 s = parent.lossyScale;
				Vector3 d = value - parent.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		public void Rotate(Vector3 angles) { eulerAngles = eulerAngles + angles; }
	}
}
