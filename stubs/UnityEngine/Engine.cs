// Stands in for the Unity engine: the player loop, scene loading, coroutines, Time, Application,
// PlayerPrefs and the other small services the scripts call. The host lays out the scenes
// (Application.sceneBuilders) and runs the frames (Engine.Frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>> ();
		internal static bool loading;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

		internal static IEnumerable<T> Components<T> (bool includeInactive)
		{
			return objects.ToArray ().Where (g => !g.destroyed && (includeInactive || g.activeInHierarchy))
				.SelectMany (g => g.components.Where (c => !c.destroyed).OfType<T> ());
		}

		/// A message is looked up on the class itself first, then up its bases, private ones too.
		static MethodInfo Find (Type type, string name)
		{
			MethodInfo m;
			if (methods.TryGetValue (type.FullName + "." + name, out m))
				return m;
			for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods (BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault (x => x.Name == name);
			return methods [type.FullName + "." + name] = m;
		}

		internal static void Send (MonoBehaviour b, string name)
		{
			var m = Find (b.GetType (), name);
			if (m == null)
				return;
			try {
				m.Invoke (b, m.GetParameters ().Select (p => (object)null).ToArray ());
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
			}
		}

		internal static void Wake (MonoBehaviour b)
		{
			if (b == null || b.destroyed)
				return;
			if (!b.awoken) {
				b.awoken = true;
				Send (b, "Awake");
			}
			Send (b, "OnEnable");
		}

		static void Disable (MonoBehaviour b)
		{
			if (b == null || !b.awoken || b.destroyed)
				return;
			Send (b, "OnDisable");
			coroutines.RemoveAll (c => c.owner == b);
		}

		static IEnumerable<GameObject> ActiveTree (GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform)
				if (c.gameObject.activeSelf)
					foreach (var x in ActiveTree (c.gameObject))
						yield return x;
		}

		/// The whole subtree changes state first, then each object is woken or disabled in turn.
		internal static void Activate (GameObject g, bool on)
		{
			foreach (var o in ActiveTree (g).ToArray ())
				foreach (var b in o.components.OfType<MonoBehaviour> ().ToArray ())
					if (!on)
						Disable (b);
					else if (o.activeInHierarchy)
						Wake (b);
		}

		internal static void DestroyNow (Object obj)
		{
			if (!obj)
				return;
			var go = obj as GameObject;
			bool whole = !ReferenceEquals (go, null);
			var parts = whole ? go.transform.Subtree ().ToArray () : new GameObject[0];
			var doomed = whole ? parts.SelectMany (p => p.components).ToArray () : new [] { (Component)obj };
			foreach (var b in doomed.OfType<MonoBehaviour> ()) {
				if (b.gameObject.activeInHierarchy)
					Disable (b);
				if (b.awoken)
					Send (b, "OnDestroy");
				coroutines.RemoveAll (c => c.owner == b);
			}
			foreach (var c in doomed)
				c.destroyed = true;
			foreach (var p in parts) {
				p.destroyed = true;
				objects.Remove (p);
			}
			if (whole)
				go.transform.parent = null;
			else
				((Component)obj).gameObject.components.Remove ((Component)obj);
		}

		internal static GameObject Instantiate (GameObject original)
		{
			var map = new Dictionary<Object, Object> ();
			var copy = Copy (original, null, map);
			foreach (var c in map.Values.OfType<Component> ())
				Remap (c, map);
			if (!loading && copy.activeSelf)
				Activate (copy, true);
			return copy;
		}

		static GameObject Copy (GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject (parent == null ? src.name + "(Clone)" : src.name) { layer = src.layer };
			g.activeSelf = src.activeSelf;
			map [src] = g;
			map [src.transform] = g.transform;
			g.transform.parent = parent;
			g.transform.localScale = src.transform.localScale;
			g.transform.localPosition = parent == null ? src.transform.position : src.transform.localPosition;
			g.transform.localRotation = parent == null ? src.transform.rotation : src.transform.localRotation;
			foreach (var c in src.components.Where (c => !(c is Transform) && !c.destroyed)) {
				var k = (Component)c.Clone ();
				k.OnCopied ();
				if (k is MonoBehaviour b)
					b.awoken = b.started = false;
				g.Attach (k);
				map [c] = k;
			}
			foreach (Transform child in src.transform)
				Copy (child.gameObject, g.transform, map);
			return g;
		}

		/// References that point inside the copied tree are pointed at the copies.
		static void Remap (Component c, Dictionary<Object, Object> map)
		{
			Object n;
			for (var t = c.GetType (); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields (BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					var v = f.GetValue (c);
					if (v is Object o && map.TryGetValue (o, out n))
						f.SetValue (c, n);
					else if (v is Object[] a) {
						a = (Object[])a.Clone ();
						for (int i = 0; i < a.Length; i++)
							if (a [i] != null && map.TryGetValue (a [i], out n))
								a [i] = n;
						f.SetValue (c, a);
					}
				}
		}

		static MonoBehaviour[] Behaviours ()
		{
			return Components<MonoBehaviour> (false).Where (b => b.awoken).ToArray ();
		}

		static bool Live (MonoBehaviour b)
		{
			return !b.destroyed && b.gameObject.activeInHierarchy;
		}

		/// Start runs once, before the behaviour's first message of the frame.
		static void Each (string message)
		{
			var behaviours = Behaviours ();
			foreach (var b in behaviours)
				if (!b.started && Live (b)) {
					b.started = true;
					Send (b, "Start");
				}
			foreach (var b in behaviours)
				if (b.started && Live (b))
					Send (b, message);
		}

		static void Tick (bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray ()) {
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) {
					coroutines.Remove (c);
					continue;
				}
				bool ready = endOfFrame ? c.wait is WaitForEndOfFrame
					: c.wait is WaitForSeconds ? Time.time >= c.until
					: !(c.wait is WaitForEndOfFrame) && c.frame < Time.frameCount;
				if (ready && coroutines.Remove (c))
					c.Step ();
			}
		}

		/// One frame in Unity's order: FixedUpdate and the physics step, Update, coroutines,
		/// OnAnimatorMove, LateUpdate, the end of the frame and the objects destroyed in it.
		public static void Frame ()
		{
			// Each frame advances time by a fixed step, 1/targetFrameRate or 0.02 s when none is
			// set, rather than by the real time elapsed as in Unity; at the default of -1, one
			// second is exactly 50 frames.
			float dt = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 0.02f;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += dt;
			if (Time.timeScale > 0) {
				// FixedUpdate and the physics step run exactly once per frame while timeScale is
				// above zero, whereas Unity runs them as many times as the fixed timestep fits
				// into the elapsed time, which may be zero or several.
				Each ("FixedUpdate");
				Physics.Step (Time.deltaTime);
			}
			Each ("Update");
			Tick (false);
			foreach (var a in Components<Animator> (false).ToArray ())
				foreach (var b in a.gameObject.components.OfType<MonoBehaviour> ().Where (b => b.started && Live (b)).ToArray ())
					Send (b, "OnAnimatorMove");
			Each ("LateUpdate");
			Tick (true);
			var due = destroyQueue.Where (d => d.Value <= Time.time).ToArray ();
			destroyQueue.RemoveAll (d => d.Value <= Time.time);
			foreach (var d in due)
				DestroyNow (d.Key);
			Time.frameCount++;
		}

		internal static void LoadLevel (int index)
		{
			Application.isLoadingLevel = true;
			foreach (var g in objects.Where (g => g.transform.parent == null).ToArray ())
				DestroyNow (g);
			objects.Clear ();
			coroutines.Clear ();
			destroyQueue.Clear ();
			Physics.contacts.Clear ();
			loading = true;
			Application.sceneBuilders [index] ();
			loading = false;
			Application.loadedLevel = index;
			foreach (var g in objects.Where (g => g.transform.parent == null && g.activeSelf).ToArray ())
				Activate (g, true);
			Application.isLoadingLevel = false;
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object wait;
		internal float until;
		internal int frame;

		internal void Step ()
		{
			try {
				if (!routine.MoveNext ())
					return;
			} catch (Exception e) {
				Debug.LogException (e);
				return;
			}
			wait = routine.Current;
			frame = Time.frameCount;
			until = wait is WaitForSeconds w ? Time.time + w.seconds : 0;
			Engine.coroutines.Add (this);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Application
	{
		/// The host's builders, one a scene: each lays its scene out in code.
		public static List<Action> sceneBuilders = new List<Action> ();
		public static int targetFrameRate = -1;
		public static int loadedLevel { get; internal set; }
		public static bool isLoadingLevel { get; internal set; }

		public static bool isPlaying {
			get { return true; }
		}

		public static void LoadLevel (int index)
		{
			Engine.LoadLevel (index);
		}

		public static void OpenURL (string url)
		{
			// Prints the address where Unity would open it.
			Console.WriteLine ("OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogException (Exception e)
		{
			// Prints only the type, the message and the first stack line, where Unity logs the
			// full trace.
			Console.WriteLine (e.GetType ().Name + ": " + e.Message + e.StackTrace.Split ('\n').FirstOrDefault ());
		}
	}

	/// Kept in memory; Save writes them to PlayerPrefs.txt in the working directory, read on first use.
	public static class PlayerPrefs
	{
		public const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				// Unity keeps prefs in platform storage; here each file line is key=value with an
				// int value.
				return prefs = prefs ?? (File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('='))
					.ToDictionary (p => p [0], p => int.Parse (p [1])) : new Dictionary<string, int> ());
			}
		}

		public static void SetInt (string key, int value)
		{
			Prefs [key] = value;
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			int v;
			return Prefs.TryGetValue (key, out v) ? v : defaultValue;
		}

		public static void DeleteAll ()
		{
			Prefs.Clear ();
		}

		public static void Save ()
		{
			File.WriteAllLines (file, Prefs.Select (p => p.Key + "=" + p.Value));
		}
	}

	/// Six levels, 0 to 5.
	public static class QualitySettings
	{
		static int level = 2;

		public static int GetQualityLevel ()
		{
			return level;
		}

		public static void SetQualityLevel (int index)
		{
			level = (int)Mathf.Clamp (index, 0, 5);
		}

		public static void IncreaseLevel ()
		{
			SetQualityLevel (level + 1);
		}

		public static void DecreaseLevel ()
		{
			SetQualityLevel (level - 1);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 because there is no window, where Unity reports the real screen width.
		/// </summary>
		public static int width { get; private set; } = 1280;

		/// Only the width is kept; nothing is drawn.
		public static void SetResolution (int width, int height, bool fullscreen)
		{
			Screen.width = width;
		}
	}

	/// Editor drawing: nothing happens here.
	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawWireCube (Vector3 center, Vector3 size)
		{
		}
	}

	public static class Resources
	{
		public static Object[] FindObjectsOfTypeAll (Type type)
		{
			// Returns only components, inactive ones included; Unity's version also returns
			// GameObjects, assets and other loaded objects of the type.
			return Engine.Components<Component> (true).Where (type.IsInstanceOfType).ToArray ();
		}
	}

	public static class LayerMask
	{
		/// The project's layer names, by layer; the host gives them.
		public static readonly string[] names = new string[32];

		public static int NameToLayer (string layerName)
		{
			return Array.IndexOf (names, layerName);
		}
	}
}
