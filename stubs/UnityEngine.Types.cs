// Stand-in for the Unity engine's plain types (UnityEngine and UnityEngine.Events): time, input set
// by the host, an orthographic camera, the application (Android unless a test sets the platform;
// URLs and level loads are recorded and printed), PlayerPrefs in memory, the log (a debug build
// unless a test says otherwise), vectors, art, sound, WWW on local files, and events.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime;
		public static float time;
		public static int frameCount;
	}

	public enum KeyCode { Escape }

	public enum DeviceOrientation { Unknown, LandscapeLeft, LandscapeRight }

	public static class Input
	{
		public static Vector3 mousePosition;
		public static DeviceOrientation deviceOrientation;
		/// <summary>Keys the host holds down for the next frame.</summary>
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode> ();

		public static bool GetKeyDown (KeyCode key) => keysDown.Contains (key);
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public int pixelWidth = 480;
		public int pixelHeight = 800;

		/// <summary>
		/// Unity's Camera.main returns the first enabled camera tagged MainCamera; this stub
		/// ignores tags and returns the first camera on any active object.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects) {
					Camera camera = go.GetComponent<Camera> ();
					if (camera != null && go.activeInHierarchy)
						return camera;
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint (Vector3 point)
		{
			float unit = 2f * orthographicSize / pixelHeight;
			Vector3 centre = transform.position;
			return new Vector3 (centre.x + (point.x - pixelWidth / 2f) * unit, centre.y + (point.y - pixelHeight / 2f) * unit, centre.z + point.z);
		}
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application
	{
		/// <summary>The device the game runs on; a test may set it.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate;
		public static string loadedLevelName = "";
		public static readonly List<string> openedURLs = new List<string> ();
		public static readonly List<string> levelsAsked = new List<string> ();

		public static void OpenURL (string url)
		{
			openedURLs.Add (url);
			Debug.Log ("Application: open URL " + url);
		}

		public static void LoadLevel (int index) => LoadLevel (index.ToString ());

		/// <summary>
		/// Unlike Unity, nothing is loaded here: the name is only recorded in levelsAsked for the
		/// host to act on after the frame.
		/// </summary>
		public static void LoadLevel (string name)
		{
			levelsAsked.Add (name);
			Debug.Log ("Application: load level " + name);
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for the run, unlike Unity, which saves them on the device.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public static string GetString (string key, string defaultValue = "") => values.TryGetValue (key, out object v) && v is string s ? s : defaultValue;

		public static int GetInt (string key, int defaultValue = 0) => values.TryGetValue (key, out object v) && v is int i ? i : defaultValue;

		public static void SetString (string key, string value) => values [key] = value;

		public static void SetInt (string key, int value) => values [key] = value;
	}

	public static class Debug
	{
		/// <summary>True in the editor and in development builds; a test may set it.</summary>
		public static bool isDebugBuild = true;

		public static void Log (object message) => Console.WriteLine (message);

		public static void LogError (object message) => Console.WriteLine ("Error: " + message);
	}

	public static class Mathf
	{
		public static int CeilToInt (float f) => (int)Math.Ceiling (f);
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static float Distance (Vector2 a, Vector2 b) => (float)Math.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0f);

		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);

		public override string ToString () => "(" + x + ", " + y + ")";
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3 ();

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp (t, 0f, 1f);

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 step = target - current;
			float length = (float)Math.Sqrt (step.x * step.x + step.y * step.y + step.z * step.z);
			return length <= maxDistanceDelta || length == 0f ? target : current + step * (maxDistanceDelta / length);
		}

		public override string ToString () => "(" + x + ", " + y + ", " + z + ")";
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
	}

	/// <summary>Reads a local file (a path, or a file:// URL) at once; a readable file gives a blank texture.</summary>
	public class WWW
	{
		public readonly Texture2D texture;

		/// <summary>
		/// Unlike Unity's WWW, which downloads in the background, this reads at once and gives a
		/// 1×1 blank texture, not the image; a missing file or a web URL leaves texture null.
		/// </summary>
		public WWW (string url)
		{
			if (File.Exists (url.StartsWith ("file://") ? url.Substring (7) : url))
				texture = new Texture2D (1, 1);
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
			Debug.Log ("AudioSource " + gameObject.name + ": play");
		}

		public void Pause ()
		{
			isPlaying = false;
			Debug.Log ("AudioSource " + gameObject.name + ": pause");
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Collider2D : Behaviour
	{
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public delegate void UnityAction<T0> (T0 arg0);

	public abstract class UnityEventBase
	{
		protected List<Delegate> calls = new List<Delegate> ();

		/// <summary>A copy for an instantiated object, with the listeners wired so far.</summary>
		internal UnityEventBase Copy ()
		{
			UnityEventBase copy = (UnityEventBase)MemberwiseClone ();
			copy.calls = new List<Delegate> (calls);
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener (UnityAction call) => calls.Add (call);

		public void Invoke ()
		{
			foreach (UnityAction call in calls.ToArray ())
				call ();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener (UnityAction<T0> call) => calls.Add (call);

		public void Invoke (T0 arg0)
		{
			foreach (UnityAction<T0> call in calls.ToArray ())
				call (arg0);
		}
	}
}
