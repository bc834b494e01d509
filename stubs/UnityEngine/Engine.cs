// Stand-in for the Unity player loop: scenes, life cycle, frame loop, coroutines, messages, Instantiate and Destroy.
// The host (the Player example, the tests) registers scenes, loads one and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { public float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class Coroutine : YieldInstruction { internal bool done; }

	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner; public IEnumerator body; public string name; public Coroutine handle = new Coroutine();
			public Coroutine waitingOn; public float wakeTime; public int readyFrame; public bool endOfFrame;
		}

		static readonly List<GameObject> all = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static string pendingScene;
		public static bool Loading { get; private set; }
		public static string CurrentScene { get; private set; }
		/// Raised before a scene's objects are dropped (stand-ins that keep their own lists clear them).
		public static event Action Unloading;
		/// Raised by Reset, a fresh start of the player: stand-ins with static state outside the scenes drop it.
		public static event Action Restarted;

		internal static void Register(GameObject g) => all.Add(g);
		public static IEnumerable<GameObject> LiveObjects() => all.Where(g => !g.destroyed && !g.isAsset && g.activeInHierarchy).ToList();
		public static IEnumerable<GameObject> Roots() => all.Where(g => !g.destroyed && !g.isAsset && g.transform.parent == null).ToList();

		/// Marks a hierarchy built by the host as an asset (a prefab): not live, not found, never updated.
		public static GameObject MarkAsset(GameObject root)
		{
			foreach (var g in root.Walk()) g.isAsset = true;
			return root;
		}

		public static void AddScene(string name, Action build) { if (!scenes.ContainsKey(name)) sceneOrder.Add(name); scenes[name] = build; }

		public static void Reset()
		{
			all.Clear(); routines.Clear(); destroyQueue.Clear(); scenes.Clear(); sceneOrder.Clear();
			pendingScene = null; CurrentScene = null; Unloading?.Invoke();
			Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Debug.Lines.Clear(); Gizmos.Lines.Clear(); Restarted?.Invoke();
		}

		public static void LoadScene(string name)
		{
			Unloading?.Invoke();
			// Every non-asset object is dropped without any OnDestroy message, and none can be
			// kept across the load the way Unity's DontDestroyOnLoad allows.
			foreach (var g in all.Where(g => !g.isAsset)) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			all.RemoveAll(g => g.destroyed);
			routines.Clear();
			Loading = true;
			try { scenes[name](); }
			finally { Loading = false; }
			CurrentScene = name;
			Debug.Write("scene", "loaded " + name);
			foreach (var g in Roots()) Awaken(g);
		}

		internal static void RequestScene(string name)
		{
			if (name == null || !scenes.ContainsKey(name)) Debug.Write("error", $"Level '{name}' couldn't be loaded because it has not been added to the build settings.");
			else pendingScene = name;
		}
		internal static void RequestScene(int index) => RequestScene(index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : "#" + index);

		internal static Type FindType(string name) => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).FirstOrDefault(t => t != null)
			?? throw new ArgumentException("No component type named " + name);

		// ---- life cycle ----
		internal static void Awaken(GameObject root)
		{
			foreach (var g in root.Walk().ToList())
				if (!g.isAsset && !g.destroyed && g.activeInHierarchy)
					foreach (var c in g.components.ToList()) AwakeComponent(c);
		}
		internal static void AwakeComponent(Component c)
		{
			if (c is MonoBehaviour mb && !mb.awoken) { mb.awoken = true; FillSerialized(mb, typeof(Component), 0); Call(mb, "Awake", null, false); Call(mb, "Main", null, false); }
		}

		/// As Unity's serializer does, a serialized field is never null: empty strings, lists and arrays, new [Serializable] objects.
		static void FillSerialized(object target, Type stop, int depth)
		{
			if (depth > 7 || target.GetType().Assembly == stubs) return;
			foreach (var f in Serialized(target.GetType(), stop))
			{
				var t = f.FieldType;
				var value = f.GetValue(target);
				if (value == null)
				{
					if (t == typeof(string)) value = "";
					else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
					else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly) value = Activator.CreateInstance(t, true);
					if (value != null) f.SetValue(target, value);
				}
				foreach (var item in value is IList list ? list.Cast<object>() : new[] { value })
					if (item != null && !(item is string) && item.GetType().IsClass && item.GetType().IsSerializable && item.GetType().Assembly != typeof(object).Assembly && !(item is Object))
						FillSerialized(item, typeof(object), depth + 1);
			}
		}
		internal static void Deactivated(GameObject root)
		{
			var gone = new HashSet<GameObject>(root.Walk());
			routines.RemoveAll(r => gone.Contains(r.owner.gameObject));
		}

		static List<MonoBehaviour> Behaviours() => LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy && !mb.gameObject.isAsset;

		/// One frame: time, Start, FixedUpdate, Update, coroutines, end of frame, destroys, scene switch.
		public static void Step()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (var mb in Behaviours())
				if (Runs(mb) && !mb.started)
				{
					mb.started = true;
					if (Call(mb, "Start", null, false) is IEnumerator e) StartCoroutine(mb, e, "Start");
				}
			// FixedUpdate runs exactly once per step because the frame length is fixed at
			// Time.Step, whereas Unity may run it zero or several times in one frame.
			foreach (var mb in Behaviours()) if (Runs(mb) && mb.started) Call(mb, "FixedUpdate", null, false);
			foreach (var mb in Behaviours()) if (Runs(mb) && mb.started) Call(mb, "Update", null, false);
			Resume(false);
			Resume(true);
			FlushDestroys();
			if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadScene(s); }
		}

		/// Steps frames until the given game time has passed.
		public static void Run(float seconds)
		{
			float end = Time.time + seconds - 1e-4f;
			do Step(); while (Time.time < end);
		}

		public static void DrawGizmos() { foreach (var mb in Behaviours()) Call(mb, "OnDrawGizmos", null, false); }

		// ---- reflection calls and messages ----
		static MethodInfo[] Methods(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
			return methods[(type, name)] = list.ToArray();
		}

		internal static object Call(MonoBehaviour target, string name, object arg, bool hasArg)
		{
			var candidates = Methods(target.GetType(), name);
			MethodInfo m = null;
			if (hasArg) m = candidates.FirstOrDefault(x => x.GetParameters().Length == 1 && (arg == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
			m ??= candidates.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { hasArg ? arg : null } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		internal static void SendMessage(GameObject g, string name, object arg, bool hasArg)
		{
			// A message that no behaviour handles is dropped silently here, whereas Unity's
			// default RequireReceiver option logs an error.
			if (string.IsNullOrEmpty(name) || !g || !g.activeInHierarchy) return;
			foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed && Call(mb, name, arg, hasArg) is IEnumerator e) StartCoroutine(mb, e, name);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body, string name)
		{
			var r = new Routine { owner = owner, body = body, name = name };
			if (body == null) { r.handle.done = true; return r.handle; }
			if (!owner.gameObject.activeInHierarchy) { Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!"); r.handle.done = true; return r.handle; }
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name) => routines.RemoveAll(r => r.owner == (object)owner && (name == null || r.name == name));

		static void Advance(Routine r)
		{
			while (true)
			{
				try { if (!r.body.MoveNext()) { Finish(r); return; } }
				catch (Exception e) { Debug.LogException(e); Finish(r); return; }
				r.waitingOn = null; r.endOfFrame = false; r.wakeTime = 0; r.readyFrame = Time.frameCount + 1;
				switch (r.body.Current)
				{
					case WaitForSeconds w: r.wakeTime = Time.time + w.seconds; return;
					case WaitForEndOfFrame _: r.endOfFrame = true; r.readyFrame = Time.frameCount; return;
					case Coroutine c: if (c.done) continue; r.waitingOn = c; return;
					case IEnumerator nested: var child = StartCoroutine(r.owner, nested, null); if (child.done) continue; r.waitingOn = child; return;
					default: return;
				}
			}
		}

		static void Finish(Routine r)
		{
			r.handle.done = true;
			routines.Remove(r);
			foreach (var waiter in routines.Where(w => w.waitingOn == r.handle).ToList())
				if (routines.Contains(waiter) && Alive(waiter)) { waiter.waitingOn = null; Advance(waiter); }
		}

		static bool Alive(Routine r) => !r.owner.destroyed && r.owner.gameObject.activeInHierarchy;

		static void Resume(bool endOfFrame)
		{
			foreach (var r in routines.ToList())
			{
				if (!routines.Contains(r)) continue;
				if (!Alive(r)) { routines.Remove(r); continue; }
				if (r.waitingOn != null || r.endOfFrame != endOfFrame || r.readyFrame > Time.frameCount || r.wakeTime > Time.time + 1e-5f) continue;
				Advance(r);
			}
		}

		// ---- destroy ----
		internal static void Destroy(Object obj) { if (obj) destroyQueue.Add(obj); }

		/// <summary>
		/// Destroyed objects and components get no OnDisable or OnDestroy message here, unlike in
		/// Unity.
		/// </summary>
		static void FlushDestroys()
		{
			foreach (var obj in destroyQueue.ToList())
			{
				if (obj.destroyed) continue;	// destroyed already this frame (twice queued, or with its object): as Unity, nothing more to do
				// A Transform fails both type checks and is only marked destroyed, leaving its
				// object in place, whereas Unity refuses to destroy a Transform and logs an error.
				if (obj is GameObject g)
				{
					foreach (var each in g.Walk().ToList()) { each.destroyed = true; foreach (var c in each.components) { (c as AudioSource)?.Stop(); c.destroyed = true; } }
					g.transform.parent?.children.Remove(g.transform);
				}
				else if (obj is Component c && !(c is Transform)) { c.destroyed = true; c.gameObject.components.Remove(c); }
				else obj.destroyed = true;
			}
			destroyQueue.Clear();
			all.RemoveAll(g => g.destroyed);
		}

		// ---- find ----
		internal static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				var parts = name.Trim('/').Split('/');
				var root = Roots().FirstOrDefault(g => g.name == parts[0] && g.activeInHierarchy);
				var t = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			return all.FirstOrDefault(g => !g.destroyed && !g.isAsset && g.name == name && g.activeInHierarchy);
		}

		public static string PathOf(GameObject g) => g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

		// ---- instantiate ----
		internal static Object Instantiate(Object original, Vector3 position, bool usePosition)
		{
			// Only a GameObject can be cloned here, since a component fails this cast, whereas
			// Unity clones the component's whole object and returns the copy's matching component.
			var source = (GameObject)original;
			var map = new Dictionary<object, object>();
			var clone = CopyHierarchy(source, null, map);
			clone.name = source.name + "(Clone)";
			if (usePosition) clone.transform.position = position;
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
			if (!Loading) Awaken(clone);
			return clone;
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name) { activeField = source.activeField, layer = source.layer, tag = source.tag };
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			copy.transform.SetParentRaw(parent);
			map[source] = copy; map[source.transform] = copy.transform;
			foreach (var c in source.components.Skip(1))
			{
				var nc = (Component)Activator.CreateInstance(c.GetType());
				nc.gameObject = copy;
				copy.components.Add(nc);
				map[c] = nc;
			}
			foreach (var child in source.transform.children.ToList())
				if (!child.destroyed) CopyHierarchy(child.gameObject, copy.transform, map);
			return copy;
		}

		static readonly Assembly stubs = typeof(Engine).Assembly;

		static IEnumerable<FieldInfo> Serialized(Type type, Type stop)
		{
			for (var t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && (t.Assembly == stubs || f.IsPublic || f.IsDefined(typeof(SerializeField))))
						yield return f;
			}
		}

		static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
		{
			foreach (var f in Serialized(type, typeof(Component))) f.SetValue(target, DeepCopy(f.GetValue(source), map));
		}

		static object DeepCopy(object value, Dictionary<object, object> map)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
				case string _: return value;
				case Array array:
					var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
					for (int i = 0; i < array.Length; i++) copy.SetValue(DeepCopy(array.GetValue(i), map), i);
					return copy;
			}
			var type = value.GetType();
			if (type.IsValueType) return value;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value) list.Add(DeepCopy(item, map));
				return list;
			}
			if (type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly)
			{
				var copy = Activator.CreateInstance(type, true);
				foreach (var f in Serialized(type, typeof(object))) f.SetValue(copy, DeepCopy(f.GetValue(value), map));
				return copy;
			}
			return value;
		}
	}
}
