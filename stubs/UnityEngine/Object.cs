// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, coroutines and the attributes the scripts use. Objects live in one Engine (window).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;
		public virtual string name { get => objectName; set => objectName = value; }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		public static void Destroy(Object o) => Engine.Current.Destroy(o);
		public static void DontDestroyOnLoad(Object o) => GameObjectOf(o).keep = true;
		public static Object Instantiate(Object original) => Engine.Current.Instantiate(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Engine.Current.Instantiate(original, position, rotation);
		internal static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;
	}

	public class GameObject : Object
	{
		internal Engine engine;
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep, isPrefab;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			engine = Engine.Current;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			engine.Objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Calls neither OnEnable nor OnDisable, unlike Unity's SetActive. Turning the object on
		/// only wakes components that have not yet had Awake.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
			if (value) engine.AwakeTree(this);
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(need.type) == null) AddComponent(need.type);
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.FillSerializable(c);
			engine.Added(c);
			return c;
		}

		/// <summary>
		/// Matches the name alone, so a "Parent/Child" path finds nothing here, unlike Unity, which
		/// accepts paths.
		/// </summary>
		public static GameObject Find(string name) =>
			Engine.Current.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.Current.Objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		public GUITexture guiTexture => GetComponent<GUITexture>();
		public GUIText guiText => GetComponent<GUIText>();
		public NetworkView networkView => GetComponent<NetworkView>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public Camera camera => GetComponent<Camera>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Transform transform => gameObject.transform;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public GUITexture guiTexture => gameObject.guiTexture;
		public GUIText guiText => gameObject.guiText;
		public NetworkView networkView => gameObject.networkView;
		public AudioSource audio => gameObject.audio;
		public Animation animation => gameObject.animation;
		public Camera camera => gameObject.camera;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it calls no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => gameObject.engine.AddTimer(this, methodName, null, time);
		public void CancelInvoke(string methodName) => gameObject.engine.Timers.RemoveAll(t => t.Owner == this && t.Method == methodName);
		/// <summary>
		/// Runs even when the GameObject is inactive, unlike Unity, which refuses to start a
		/// coroutine there and logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) => gameObject.engine.Step(new Engine.Timer { Owner = this, Routine = routine });
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the local position, as the host builds hierarchies in local terms.
		public Transform parent
		{
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}

		public Vector3 position
		{
			// Parent scale is ignored, so a scaled parent does not stretch child positions, unlike
			// Unity, which applies the parent's scale.
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		// Children, inactive ones too, by name or path; "" finds nothing.
		public Transform Find(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			Transform found = this;
			foreach (string part in path.Split('/'))
				if ((found = found.children.FirstOrDefault(c => c.name == part)) == null) return null;
			return found;
		}
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
