// Stand-in for the Unity engine: only the members the game calls, and Engine, the player's frame
// loop (Awake, OnEnable, Start, Update, then coroutines) that the start and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation){
			GameObject o = Copy(original);
			o.transform.position = position;
			Engine.Wake(o);
			return o;
		}

		static GameObject Copy(GameObject original){
			GameObject o = new GameObject(original.name) { activeSelf = original.activeSelf };
			// MemberwiseClone copies fields shallowly, so a list, or a reference to another part
			// of the original, stays shared with it. Unity instead clones serialized fields and
			// points references inside the copied hierarchy at the copy.
			o.components = original.components.Select(c => c.CopyTo(o)).ToList();
			o.transform = o.GetComponent<Transform>();
			o.transform.children = original.transform.children.Select(t => Copy(t.gameObject).transform).ToList();
			return o;
		}

		public static void Destroy(Object o){
			// Marks the object destroyed at once, unlike Unity, which destroys it only after the
			// current Update loop.
			o.destroyed = true;
			if (o is GameObject g) {
				g.components.ForEach(c => c.destroyed = true);
				Engine.objects.Remove(g);
			}
		}
	}

	public class GameObject : Object
	{
		public List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf = true;

		public GameObject(string name = ""){
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Calls no Awake or OnEnable, unlike Unity, which calls them at once on an active object;
		/// here they come only at Load or Wake.
		/// </summary>
		public T AddComponent<T>() where T : Component, new(){
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Deactivating calls no OnDisable, unlike Unity.
		/// </summary>
		public void SetActive(bool value){
			bool enabling = value && !activeSelf;
			activeSelf = value;
			if (enabling && Engine.loaded)
				Engine.Wake(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal Component CopyTo(GameObject o){
			Component c = (Component)MemberwiseClone();
			c.gameObject = o;
			return c;
		}
	}

	public class Transform : Component
	{
		public Vector3 position, localScale, eulerAngles;
		public List<Transform> children = new List<Transform>();
		public Transform GetChild(int index) => children[index];
		public void Rotate(float x, float y, float z) => eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal float wait;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds){ this.seconds = seconds; }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(string methodName) => Run(methodName, (IEnumerator)Engine.Method(this, methodName).Invoke(this, null));
		public Coroutine StartCoroutine(IEnumerator routine) => Run(null, routine);
		public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(c => c.owner == this && c.name == methodName);
		public void StopAllCoroutines() => Engine.routines.RemoveAll(c => c.owner == this);

		Coroutine Run(string methodName, IEnumerator routine){
			Coroutine c = new Coroutine { owner = this, name = methodName, routine = routine };
			Engine.routines.Add(c);
			Engine.Step(c);
			return c;
		}
	}

	/// <summary>The Unity player's part: the scene's objects and the frame loop.</summary>
	public static class Engine
	{
		public const float frameTime = 1 / 60f;
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static bool loaded;

		/// <summary>Starts a new scene: no objects, no coroutines, time running.</summary>
		public static void Reset(){
			objects.Clear();
			routines.Clear();
			loaded = false;
			Time.timeScale = 1;
			Application.quitting = false;
		}

		/// <summary>Takes a prefab out of the scene: only its copies take part in the frames.</summary>
		public static void Prefab(GameObject o) => objects.Remove(o);

		/// <summary>Loads the built scene: every Awake, then every OnEnable.</summary>
		public static void Load(){
			List<MonoBehaviour> all = Behaviours();
			all.ForEach(Awaken);
			loaded = true;
			all.ForEach(b => Call(b, "OnEnable"));
		}

		internal static void Wake(GameObject o){
			// Children are woken even when this object is inactive, unlike Unity, which does not
			// awaken objects under an inactive parent.
			o.transform.children.ForEach(t => Wake(t.gameObject));
			if (!o.activeSelf)
				return;
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList()) {
				Awaken(b);
				Call(b, "OnEnable");
			}
		}

		static void Awaken(MonoBehaviour b){
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake");
			}
		}

		public static void Run(float seconds){
			for (int i = 0; i < seconds / frameTime && !Application.quitting; i++)
				Frame();
		}

		public static void Frame(){
			Time.deltaTime = frameTime * Time.timeScale;
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && b != null) {
					b.started = true;
					Call(b, "Start");
				}
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b != null)
					Call(b, "Update");
			// Coroutines of an inactive but undestroyed owner keep running here, unlike Unity,
			// which stops them when the object is deactivated.
			foreach (Coroutine c in routines.ToList()) {
				if (!routines.Contains(c))
					continue;
				if (c.owner == null)
					routines.Remove(c);
				else if ((c.wait -= Time.deltaTime) <= 0)
					Step(c);
			}
			Input.Clear();
		}

		internal static void Step(Coroutine c){
			if (c.routine.MoveNext())
				c.wait = c.routine.Current is WaitForSeconds w ? w.seconds : 0;
			else
				routines.Remove(c);
		}

		static List<MonoBehaviour> Behaviours() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		internal static MethodInfo Method(object o, string name) => o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

		static void Call(MonoBehaviour b, string name) => Method(b, name)?.Invoke(b, null);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t){
			t = Math.Clamp(t, 0f, 1f);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1){ this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color clear => new Color(0, 0, 0, 0);
	}

	public enum TextAnchor { LowerCenter }
	public enum KeyCode { Escape }

	public static class Mathf
	{
		public static int Min(int a, int b) => Math.Min(a, b);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>The last frame's length, scaled by timeScale.</summary>
		public static float deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		/// <summary>Set by Quit; the start stops reading commands, the process itself goes on.</summary>
		public static bool quitting;
		public static void Quit(){
			quitting = true;
			Debug.Log("application: quit");
		}
		public static void OpenURL(string url) => Debug.Log("open url: " + url);
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		static bool tapped;
		static KeyCode? pressed;

		/// <summary>A tap at a screen point, for one frame.</summary>
		public static void Tap(Vector3 point){
			mousePosition = point;
			tapped = true;
		}
		/// <summary>A key press, for one frame.</summary>
		public static void Press(KeyCode key) => pressed = key;
		public static bool GetMouseButtonDown(int button) => tapped && button == 0;
		public static bool GetKeyDown(KeyCode key) => pressed == key;
		internal static void Clear(){
			tapped = false;
			pressed = null;
		}
	}

	/// <summary>The screen is the world: a point on screen is the same point in the scene.</summary>
	public class Camera
	{
		public static Camera main = new Camera();
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>Kept as key=value lines in a file in the working folder.</summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, string> Read() => System.IO.File.Exists(file) ? System.IO.File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		static void Write(string key, string value){
			Dictionary<string, string> all = Read();
			all[key] = value;
			System.IO.File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value));
		}

		public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
		public static string GetString(string key, string defaultValue) => Read().TryGetValue(key, out string v) ? v : defaultValue;
		public static void SetInt(string key, int value) => Write(key, value.ToString());
		public static void SetString(string key, string value) => Write(key, value);
		public static void DeleteAll() => System.IO.File.Delete(file);
	}

	/// <summary>The leaderboard: keeps the best reported score.</summary>
	public static class Social
	{
		public static long best;
		public static void ReportScore(long score, string board, Action<bool> callback){
			best = Math.Max(best, score);
			Debug.Log("leaderboard " + board + ": reported " + score);
			callback(true);
		}
		public static void ShowLeaderboardUI() => Debug.Log("leaderboard: best " + best);
	}
}

namespace UnityEngine.UI { class Imported { } }
namespace UnityEngine.SceneManagement { class Imported { } }
namespace UnityEngine.SocialPlatforms { class Imported { } }
