// Stand-in for the Unity engine's objects: GameObject, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get => objectName; set => objectName = value; }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		/// <summary>
		/// The rotation argument is ignored, whereas Unity gives the clone that rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, true);
		public static Object Instantiate(Object original) => Engine.Instantiate(original, Vector3.zero, false);
		public static void Destroy(Object obj) => Engine.Destroy(obj);
		/// <summary>
		/// The delay t is ignored and the object goes at the end of the current Step, whereas Unity
		/// waits t seconds.
		/// </summary>
		public static void Destroy(Object obj, float t) => Engine.Destroy(obj);
		public static Object FindObjectOfType(Type type) => Engine.LiveObjects().SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c));
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeField = true;
		internal bool isAsset;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			var t = new Transform { gameObject = this };
			components.Add(t);
			Engine.Register(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => activeField;
		public bool activeInHierarchy => activeField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active { get => activeField; set => SetActive(value); }
		/// <summary>
		/// No OnEnable or OnDisable message follows an activation change here, unlike in Unity.
		/// </summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeField = value;
			if (!was && activeInHierarchy) Engine.Awaken(this);
			if (was && !activeInHierarchy) Engine.Deactivated(this);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!isAsset && !Engine.Loading && activeInHierarchy) Engine.AwakeComponent(c);
			return c;
		}
		public Component AddComponent(string typeName) => AddComponent(Engine.FindType(typeName));
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;
		/// <summary>
		/// An unknown type name throws ArgumentException here, whereas Unity's GetComponent(string)
		/// returns null.
		/// </summary>
		public Component GetComponent(string typeName) => GetComponent(Engine.FindType(typeName));
		public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		/// <summary>
		/// Inactive children are searched too, whereas Unity's default only returns components
		/// found on active objects.
		/// </summary>
		public Component GetComponentInChildren(Type type) => Walk().Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		public T GetComponentInChildren<T>() where T : class => GetComponentInChildren(typeof(T)) as T;
		/// <summary>
		/// Inactive objects are included here as well, unlike Unity's default.
		/// </summary>
		public Component[] GetComponentsInChildren(Type type)
		{
			var found = Walk().SelectMany(g => g.GetComponents(type)).ToArray();
			var array = Array.CreateInstance(type, found.Length);
			Array.Copy(found, array, found.Length);
			return (Component[])array;
		}
		public T[] GetComponentsInChildren<T>() where T : class => (T[])(object)GetComponentsInChildren(typeof(T));
		internal IEnumerable<GameObject> Walk()
		{
			yield return this;
			foreach (var child in transform.children.ToList())
				foreach (var g in child.gameObject.Walk()) yield return g;
		}

		public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null, false);
		public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, value, true);
		public Collider collider => GetComponent<Collider>();
		public AudioSource audio => GetComponent<AudioSource>();

		public static GameObject Find(string name) => Engine.Find(name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Collider collider => gameObject.collider;
		public AudioSource audio => gameObject.audio;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public Component GetComponent(string typeName) => gameObject.GetComponent(typeName);
		public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
		public Component GetComponentInChildren(Type type) => gameObject.GetComponentInChildren(type);
		public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
		public Component[] GetComponentsInChildren(Type type) => gameObject.GetComponentsInChildren(type);
		public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentField;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Vector3 euler;

		public Transform parent
		{
			get => parentField;
			set
			{
				Vector3 world = position, scale = lossyScale;
				parentField?.children.Remove(this);
				parentField = value;
				value?.children.Add(this);
				position = world;
				Vector3 p = parentField != null ? parentField.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, p.x, localScale.x), Div(scale.y, p.y, localScale.y), Div(scale.z, p.z, localScale.z));
			}
		}
		internal void SetParentRaw(Transform p) { parentField?.children.Remove(this); parentField = p; p?.children.Add(this); }
		static float Div(float a, float b, float fallback) => b == 0 ? fallback : a / b;

		public Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);
		public Vector3 position
		{
			get => parentField == null ? localPosition : parentField.position + Vector3.Scale(parentField.lossyScale, localPosition);
			set
			{
				if (parentField == null) { localPosition = value; return; }
				Vector3 s = parentField.lossyScale, d = value - parentField.position;
				localPosition = new Vector3(Div(d.x, s.x, localPosition.x), Div(d.y, s.y, localPosition.y), Div(d.z, s.z, localPosition.z));
			}
		}
		public Vector3 localEulerAngles
		{
			get => new Vector3(Mathf.Repeat(euler.x, 360), Mathf.Repeat(euler.y, 360), Mathf.Repeat(euler.z, 360));
			set => euler = value;
		}
		/// <summary>
		/// Rotation always reads as identity and writes are dropped, unlike in Unity.
		/// </summary>
		public Quaternion rotation { get => Quaternion.identity; set { } }
		public Transform root => parentField == null ? this : parentField.root;
		public Transform GetChild(int index) => children[index];
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (var part in path.Split('/'))
			{
				current = current.children.FirstOrDefault(c => !c.destroyed && c.name == part);
				if (current == null) return null;
			}
			return current;
		}
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, null, false), methodName);
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { public Vector3 size = Vector3.one, center; }
	public class Material : Object { }
	public class AudioClip : Object { public AudioClip(string name) { this.name = name; } public AudioClip() { } }

	public class Camera : Behaviour
	{
		/// <summary>
		/// Looks for an object named Main Camera, whereas Unity takes the first enabled camera
		/// tagged MainCamera.
		/// </summary>
		public static Camera main => Engine.Find("Main Camera")?.GetComponent<Camera>();
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true until Stop is called, whereas in Unity it turns false when a
		/// non-looping clip ends; here no sound plays and only a log line is written.
		/// </summary>
		public void Play() { isPlaying = true; Debug.Write("audio", "play " + (clip ? clip.name : "nothing")); }
		public void Stop() { if (isPlaying) Debug.Write("audio", "stop " + (clip ? clip.name : "nothing")); isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Debug.Write("audio", clip ? clip.name : "nothing");
	}
}
