// Stand-in for the Unity player: one Engine is one running copy (window) of the game. It keeps what
// Unity keeps per game (objects, level, time, input, GUI screen, Random, network peer) and runs its
// frames; Unity's static API reads Engine.Current, which is set while a window runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Engine
	{
		public const float DeltaTime = 0.02f;
		public static Engine Current;
		public static readonly List<Engine> All = new List<Engine>();

		public readonly int Number;
		public readonly List<GameObject> Objects = new List<GameObject>();
		public readonly List<GameObject> Prefabs = new List<GameObject>();
		public readonly InputState Input = new InputState();
		public readonly List<string> Errors = new List<string>();
		public List<string> Shown = new List<string>();
		public string LevelName = "", Click, Typed;
		public float Time;
		public bool Closed, LockCursor, ShowCursor = true;
		internal readonly System.Random Random;
		internal readonly List<Action> Inbox = new List<Action>();
		internal readonly Peer Net = new Peer();
		internal HostData[] HostList = new HostData[0];
		internal readonly List<Timer> Timers = new List<Timer>();
		internal List<string> screenPass;
		readonly Dictionary<string, Action> levels;
		readonly List<Object> doomed = new List<Object>();
		string levelToLoad, building;
		bool quiet;
		int sceneViews;

		internal class Timer { public MonoBehaviour Owner; public string Method; public IEnumerator Routine; public float Due; }

		// The host gives the prefabs (made once, in the same order in every window) and a builder per level.
		public Engine(int number, int seed, Func<IEnumerable<GameObject>> prefabs, Dictionary<string, Action> levels, string firstLevel)
		{
			Number = number;
			Random = new System.Random(seed);
			this.levels = levels;
			All.Add(this);
			Run(() =>
			{
				quiet = true;
				foreach (GameObject prefab in prefabs().ToList())
				{
					Prefabs.Add(prefab);
					foreach (GameObject g in Tree(prefab)) { g.isPrefab = true; Objects.Remove(g); }
				}
				quiet = false;
				Load(firstLevel);
			});
		}

		public void Run(Action action)
		{
			Engine previous = Current;
			Current = this;
			try { action(); }
			catch (Exception e) { Report(e); }
			finally { Current = previous; }
		}

		public void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			Errors.Add(e.GetType().Name + ": " + e.Message);
			Log(e.GetType().Name + ": " + e.Message + " " + where);
		}

		public void Log(string message) => Console.WriteLine("[window " + Number + "] " + message);

		public void Frame() => Run(() =>
		{
			if (Closed) return;
			Time += DeltaTime;
			List<Action> mail = Inbox.ToList();
			Inbox.Clear();
			foreach (Action message in mail) Run(message);
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (!b.started && b.enabled) { b.started = true; Call(b, "Start"); }
			foreach (Animation a in Live<Animation>()) a.Advance(DeltaTime);
			foreach (AudioSource s in Live<AudioSource>()) s.Advance(DeltaTime);
			// FixedUpdate runs exactly once per frame here, unlike Unity, which runs it once for
			// each fixed timestep that fits in the frame, possibly zero or several times.
			Broadcast("FixedUpdate");
			foreach (Rigidbody r in Live<Rigidbody>()) r.Step();
			Broadcast("Update");
			Broadcast("LateUpdate");
			RunTimers();
			Network.Sync(this);
			// As Unity does: a click's event pass, then Layout and Repaint; the screen is the last pass's.
			for (int pass = Click != null || Typed != null ? 3 : 1; pass > 0; pass--)
			{
				// With no click and no typed text only one pass runs, unlike Unity, which calls
				// OnGUI at least twice each frame, for Layout and for Repaint.
				screenPass = new List<string>();
				foreach (MonoBehaviour b in Live<MonoBehaviour>())
					if (b.enabled) { GUI.color = Color.white; Call(b, "OnGUI"); }
				Shown = screenPass;
			}
			screenPass = null;
			Click = Typed = null;
			foreach (Object o in doomed.ToList())
				if (o is GameObject g) Remove(g);
				else { ((Component)o).gameObject.components.Remove((Component)o); o.destroyed = true; }
			doomed.Clear();
			if (levelToLoad != null) { string level = levelToLoad; levelToLoad = null; Load(level); }
			Input.EndFrame();
		});

		internal List<T> Live<T>() => Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

		public static IEnumerable<GameObject> Tree(GameObject g) =>
			new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

		// Messages reach every enabled behaviour, public method or not, taking no parameters or the message's.
		public void Broadcast(string message, params object[] args)
		{
			foreach (GameObject g in Objects.ToList())
				if (g.activeInHierarchy && !g.destroyed) Send(g, message, args);
		}

		public void Send(GameObject g, string message, params object[] args)
		{
			foreach (Component c in g.components.ToList())
				if (c is MonoBehaviour b && b.enabled && !b.destroyed) Call(b, message, args);
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int count)
		{
			if (methods.TryGetValue((type, name, count), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				var candidates = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == name).ToList();
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == count)
					?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
			}
			return methods[(type, name, count)] = found;
		}

		public object Call(Component target, string name, params object[] args)
		{
			MethodInfo m = FindMethod(target.GetType(), name, args.Length);
			if (m == null) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
			catch (Exception e) { Report(e); return null; }
		}

		internal void Added(Component c)
		{
			if (c is NetworkView view && building != null) view.viewID = building + ":" + ++sceneViews;
			if (!quiet && building == null && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy) Wake(c);
		}

		void Wake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			if (c is MonoBehaviour) Call(c, "Awake");
		}

		internal void AwakeTree(GameObject root)
		{
			if (quiet || building != null || root.isPrefab) return;
			foreach (GameObject g in Tree(root))
				if (g.activeInHierarchy) foreach (Component c in g.components.ToList()) Wake(c);
		}

		internal void AddTimer(MonoBehaviour owner, string method, IEnumerator routine, float delay) =>
			Timers.Add(new Timer { Owner = owner, Method = method, Routine = routine, Due = Time + delay });

		// Runs a coroutine to its next yield: WaitForSeconds waits that long, anything else a frame.
		internal Coroutine Step(Timer t)
		{
			Timers.Remove(t);
			try
			{
				if (!t.Routine.MoveNext()) return new Coroutine();
			}
			catch (Exception e) { Report(e); return new Coroutine(); }
			// A yielded Coroutine, as StartCoroutine returns, waits one frame here, unlike Unity,
			// which waits until that coroutine has finished.
			t.Due = Time + (t.Routine.Current is WaitForSeconds w ? w.seconds : DeltaTime / 2);
			Timers.Add(t);
			return new Coroutine();
		}

		void RunTimers()
		{
			foreach (Timer t in Timers.Where(t => t.Due <= Time + 0.001f).ToList())
			{
				if (!Timers.Contains(t)) continue;
				if (t.Owner.destroyed || (t.Routine != null && !t.Owner.gameObject.activeInHierarchy)) Timers.Remove(t);
				else if (t.Routine != null) Step(t);
				else { Timers.Remove(t); Call(t.Owner, t.Method); }
			}
		}

		internal void Destroy(Object o) { if (o) doomed.Add(o); }

		void Remove(GameObject root)
		{
			foreach (GameObject g in Tree(root).ToList())
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				Objects.Remove(g);
			}
			root.transform.parent = null;
		}

		public void LoadLevel(string name) => levelToLoad = name;

		void Load(string name)
		{
			foreach (GameObject g in Objects.Where(g => g.transform.parent == null && !g.keep).ToList()) Remove(g);
			building = name;
			sceneViews = 0;
			levels[name]();
			building = null;
			LevelName = name;
			foreach (GameObject g in Objects.Where(g => g.transform.parent == null).ToList()) AwakeTree(g);
			Broadcast("OnLevelWasLoaded", levels.Keys.ToList().IndexOf(name));
		}

		// Copies a hierarchy: components made by their constructors, then their fields copied, references
		// into the copy pointing at the copies and [Serializable] objects and arrays copied deep.
		internal Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = Object.GameObjectOf(original);
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool wasQuiet = quiet;
			quiet = true;
			GameObject copy = CopyTree(source, null, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform))
				{
					CopyFields(c, pair.Value, map);
					FillSerializable((Component)pair.Value);
				}
			quiet = wasQuiet;
			copy.name = source.name + "(Clone)";
			if (position != null) copy.transform.position = position.Value;
			if (rotation != null) copy.transform.rotation = rotation.Value;
			AwakeTree(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		GameObject CopyTree(GameObject g, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(g.name) { tag = g.tag, active = g.active };
			copy.transform.parent = parent;
			copy.transform.localPosition = g.transform.localPosition;
			copy.transform.localRotation = g.transform.localRotation;
			copy.transform.localScale = g.transform.localScale;
			map[g] = copy;
			map[g.transform] = copy.transform;
			foreach (Component c in g.components.Skip(1))
			{
				var made = (Component)Activator.CreateInstance(c.GetType());
				made.gameObject = copy;
				copy.components.Add(made);
				map[c] = made;
			}
			foreach (Transform child in g.transform.children.ToList()) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			// Copies every instance field, private and non-serialized ones included, unlike
			// Unity's Instantiate, which copies only serialized fields and leaves the others at
			// their initial values.
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (map.TryGetValue(value, out object mapped)) return mapped;
			if (value is Object || !(value is System.Array || value.GetType().IsSerializable)) return value;
			if (value is System.Array array)
			{
				var copied = System.Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				map[value] = copied;
				for (int i = 0; i < array.Length; i++) copied.SetValue(CopyValue(array.GetValue(i), map), i);
				return copied;
			}
			object copy = Activator.CreateInstance(value.GetType());
			map[value] = copy;
			if (value is IList list) foreach (object item in list) ((IList)copy).Add(CopyValue(item, map));
			else CopyFields(value, copy, map);
			return copy;
		}

		// As Unity's serializer does: each null public field of a [Serializable] class type gets a new instance.
		internal static void FillSerializable(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType;
				if (t.IsClass && t.IsSerializable && !t.IsArray && !t.IsAbstract && t != typeof(string)
					&& !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null && f.GetValue(c) == null)
					f.SetValue(c, Activator.CreateInstance(t));
			}
		}
	}
}
