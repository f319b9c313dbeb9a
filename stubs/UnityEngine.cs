// Stand-in for the Unity engine (UnityEngine): a plain scene of GameObjects whose components get
// Awake, OnEnable, Start, Update and OnDisable, with coroutines, Invoke and Destroy run frame by
// frame. Engine.Frame, the stand-in-only call, runs one frame; the host builds the scene and sets
// Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Every GameObject of the scene, in creation order.</summary>
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Coroutine> routines = new List<Coroutine> ();
		internal static readonly List<Action> nextFrame = new List<Action> ();
		static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)> ();
		static readonly List<Object> destroyQueue = new List<Object> ();

		public static void Frame (float deltaTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Action[] later = nextFrame.ToArray ();
			nextFrame.Clear ();
			foreach (Action action in later)
				action ();
			foreach (MonoBehaviour b in Live ()) {
				if (!b.started) {
					b.started = true;
					Send (b, "Start");
				}
			}
			foreach (MonoBehaviour b in Live ()) {
				if (b.started)
					Send (b, "Update");
			}
			foreach (var call in invokes.ToArray ()) {
				if (Time.time >= call.time && invokes.Remove (call) && !call.target.gameObject.destroyed)
					Send (call.target, call.method);
			}
			foreach (Coroutine r in routines.ToArray ()) {
				if (!r.done && !r.owner.gameObject.destroyed && r.Ready ())
					r.Step ();
			}
			routines.RemoveAll (r => r.done || r.owner.gameObject.destroyed);
			Input.keysDown.Clear ();
			Object[] doomed = destroyQueue.ToArray ();
			destroyQueue.Clear ();
			foreach (Object obj in doomed)
				Remove (obj);
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the next scene.</summary>
		public static void LoadScene (Action build)
		{
			foreach (GameObject go in objects.ToArray ()) {
				if (go.transform.parent == null && !go.keep)
					Remove (go);
			}
			build ();
		}

		static List<MonoBehaviour> Live ()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject go in objects) {
				if (go.activeInHierarchy && !destroyQueue.Contains (go)) {
					foreach (Component c in go.components) {
						if (c is MonoBehaviour b && b.enabled && b.awoken)
							list.Add (b);
					}
				}
			}
			return list;
		}

		internal static void Send (MonoBehaviour target, string method)
		{
			MethodInfo m = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			try {
				m?.Invoke (target, null);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException);
			}
		}

		internal static void Invoke (MonoBehaviour target, string method, float delay) => invokes.Add ((target, method, Time.time + delay));

		internal static void Destroy (Object obj) => destroyQueue.Add (obj);

		internal static void Remove (Object obj)
		{
			if (obj is Component c) {
				// A destroyed component is only dropped from its object's list in this stub, with
				// no OnDisable or OnDestroy call, whereas Unity sends both to a destroyed script.
				c.gameObject.components.Remove (c);
				return;
			}
			GameObject go = (GameObject)obj;
			if (go.destroyed)
				return;
			// A destroyed GameObject's scripts get OnDisable here but never OnDestroy, unlike
			// Unity, which also calls OnDestroy on each script of the destroyed tree.
			if (go.activeInHierarchy)
				go.Notify (false);
			go.transform.SetParent (null);
			foreach (GameObject child in go.Tree ()) {
				child.destroyed = true;
				objects.Remove (child);
			}
		}
	}

	public class Object
	{
		public string name;

		public static T Instantiate<T> (T original) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = source.CloneTree (map);
			copy.name = source.name + "(Clone)";
			foreach (Object clone in map.Values)
				clone.Relink (map);
			copy.transform.parent = null;
			if (copy.activeInHierarchy)
				copy.Notify (true);
			return (T)map [original];
		}

		public static void Destroy (Object obj) => Engine.Destroy (obj);

		public static void DestroyImmediate (Object obj) => Engine.Remove (obj);

		public static void DontDestroyOnLoad (Object target) => (target as GameObject ?? ((Component)target).gameObject).keep = true;

		internal Object Copy () => (Object)MemberwiseClone ();

		/// <summary>Points the copy's references to copied objects at their copies, as Unity does.</summary>
		void Relink (Dictionary<Object, Object> map)
		{
			for (Type t = GetType (); t != typeof (object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue (this);
					if (value is Object o && map.TryGetValue (o, out Object copy))
						f.SetValue (this, copy);
					else if (value is Events.UnityEventBase e)
						f.SetValue (this, e.Copy ());
					else if (value is List<Transform> children)
						f.SetValue (this, children.ConvertAll (child => (Transform)map [child]));
				}
			}
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool keep, destroyed;

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform { get; private set; }

		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			transform = (Transform)AddComponent (Array.IndexOf (components, typeof (RectTransform)) >= 0 ? typeof (RectTransform) : typeof (Transform));
			Engine.objects.Add (this);
			foreach (Type t in components) {
				if (t != typeof (RectTransform))
					AddComponent (t);
			}
		}

		public static GameObject Find (string name) => Engine.objects.Find (go => go.name == name && go.activeInHierarchy);

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour b && transform != null && activeInHierarchy)
				b.Wake ();
			return c;
		}

		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));

		public T GetComponent<T> ()
		{
			foreach (Component c in components) {
				if (c is T found)
					return found;
			}
			return default (T);
		}

		public T[] GetComponents<T> () => components.FindAll (c => c is T).ConvertAll (c => (T)(object)c).ToArray ();

		public void SetActive (bool value)
		{
			if (value == activeSelf)
				return;
			bool was = activeInHierarchy;
			if (was)
				Notify (false);
			activeSelf = value;
			if (!was && activeInHierarchy)
				Notify (true);
		}

		/// <summary>Calls the named method on each script of this object, as the engine's messages do.</summary>
		public void SendMessage (string methodName)
		{
			// A method name that no script defines is skipped silently in this stub, whereas
			// Unity's SendMessage by default logs an error when there is no receiver.
			foreach (Component c in components.ToArray ()) {
				if (c is MonoBehaviour b)
					Engine.Send (b, methodName);
			}
		}

		/// <summary>Awake and OnEnable, or OnDisable, for each script in the active part of this tree.</summary>
		internal void Notify (bool enable)
		{
			foreach (Component c in components.ToArray ()) {
				if (c is MonoBehaviour b && enable)
					b.Wake ();
				else if (c is MonoBehaviour d && d.awoken && d.enabled)
					Engine.Send (d, "OnDisable");
			}
			foreach (Transform child in transform.children.ToArray ()) {
				if (child.gameObject.activeSelf)
					child.gameObject.Notify (enable);
			}
		}

		/// <summary>This object and all its descendants.</summary>
		internal List<GameObject> Tree ()
		{
			List<GameObject> list = new List<GameObject> { this };
			foreach (Transform child in transform.children)
				list.AddRange (child.gameObject.Tree ());
			return list;
		}

		internal GameObject CloneTree (Dictionary<Object, Object> map)
		{
			GameObject copy = (GameObject)Copy ();
			copy.components = new List<Component> ();
			copy.keep = false;
			map [this] = copy;
			foreach (Component c in components) {
				Component clone = (Component)c.Copy ();
				if (clone is MonoBehaviour b)
					b.awoken = b.started = false;
				copy.components.Add (clone);
				map [c] = clone;
			}
			Engine.objects.Add (copy);
			foreach (Transform child in transform.children)
				child.gameObject.CloneTree (map);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Collider2D collider2D => GetComponent<Collider2D> ();

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Transform parent { get; internal set; }

		public Vector3 position {
			// Parent positions are simply added, so a parent's rotation and scale are ignored,
			// unlike Unity's Transform, which applies them to the child's world position.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void SetParent (Transform newParent, bool worldPositionStays = true)
		{
			Vector3 world = position;
			parent?.children.Remove (this);
			parent = newParent;
			newParent?.children.Add (this);
			if (worldPositionStays)
				position = world;
		}

		/// <summary>
		/// Only a direct child with exactly this name matches in this stub, whereas Unity's
		/// Transform.Find also accepts a slash-separated path to deeper descendants.
		/// </summary>
		public Transform Find (string name) => children.Find (child => child.gameObject.name == name);
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3 (value.x, value.y, localPosition.z); }
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void Wake ()
		{
			if (!awoken) {
				awoken = true;
				Engine.Send (this, "Awake");
			}
			if (enabled && !gameObject.destroyed)
				Engine.Send (this, "OnEnable");
		}

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine r = new Coroutine { owner = this, routine = routine };
			r.Step ();
			if (!r.done)
				Engine.routines.Add (r);
			return r;
		}

		/// <summary>Stops only coroutines started by name, and the scripts start none that way.</summary>
		public void StopCoroutine (string methodName)
		{
		}

		public void Invoke (string methodName, float time) => Engine.Invoke (this, methodName, time);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		object wait;
		int frame;
		float until;

		internal bool Ready ()
		{
			if (wait is WaitForSeconds)
				return Time.time >= until;
			if (wait is Coroutine inner)
				return inner.done;
			return Time.frameCount > frame;
		}

		internal void Step ()
		{
			try {
				done = !routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogError (e);
				done = true;
			}
			if (done)
				return;
			wait = routine.Current;
			frame = Time.frameCount;
			if (wait is WaitForSeconds w)
				until = Time.time + w.seconds;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}
}
