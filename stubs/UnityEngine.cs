// Stand-in for the Unity engine, not the engine: only the members that the game's code calls, enough for it to run.
// The host runs the frames (Engine.Frame) and hands over the assets (Resources.Add); nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Sdcb.SimdCodecs.Png;

namespace UnityEngine {
	public class Object {
		public string name;

		// A copy with its children and components; references inside the copy point at the copies.
		public static GameObject Instantiate(GameObject original) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, null, copies);
			foreach (Object o in copies.Values) {
				for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue(o) is Object r && copies.TryGetValue(r, out Object c)) {
							f.SetValue(o, c);
						}
					}
				}
			}
			return copy;
		}
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(original.name);
			copy.SetActive(original.activeSelf);
			copy.transform.SetParent(parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			foreach (Component c in original.components.Where(c => !(c is Transform))) {
				Component cc = c.Clone();
				cc.gameObject = copy;
				copy.components.Add(cc);
				copies[c] = cc;
			}
			foreach (Transform child in original.transform.children) {
				Copy(child.gameObject, copy.transform, copies);
			}
			return copy;
		}
		/// <summary>
		/// This takes effect at once and only for a GameObject, since any other Object fails the
		/// cast. Unity removes the object at the end of the frame and can destroy components too.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject go = (GameObject)obj;
			go.transform.SetParent(null);
			go.Leave_scene();
		}
	}

	// The host's frame loop: Start once, then Update and LateUpdate of every behaviour on an active scene object,
	// then the Invokes that fall due on scaled time. The newest objects come first.
	public static class Engine {
		public static List<GameObject> scene = new List<GameObject>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		static float time;

		public static void Frame() {
			List<MonoBehaviour> live = scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Reverse().ToList();
			foreach (MonoBehaviour b in live.Where(b => started.Add(b))) {
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in live) {
				Call(b, "Update");
			}
			foreach (MonoBehaviour b in live) {
				Call(b, "LateUpdate");
			}
			time += Time.deltaTime;
			foreach (var due in invokes.Where(i => i.time <= time).ToList()) {
				invokes.Remove(due);
				if (scene.Contains(due.target.gameObject)) {
					Call(due.target, due.method);
				}
			}
		}
		static void Call(MonoBehaviour b, string method) {
			b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);
		}
		internal static void Invoke(MonoBehaviour target, string method, float delay) {
			invokes.Add((target, method, time + delay));
		}
		// Ends every scene object and what they had pending.
		public static void Clear() {
			foreach (GameObject g in scene.Where(g => g.transform.parent == null).ToList()) {
				Object.Destroy(g);
			}
			invokes.Clear();
		}
	}

	public class GameObject : Object {
		public List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes here. Unity would also call OnEnable or OnDisable on the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}
		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}
		public T GetComponentInChildren<T>() {
			return GetComponentsInChildren<T>().FirstOrDefault();
		}
		/// <summary>
		/// Inactive objects are searched too. Unity's GetComponentsInChildren and
		/// GetComponentInChildren skip inactive children unless asked to include them.
		/// </summary>
		public T[] GetComponentsInChildren<T>() {
			return Tree().SelectMany(g => g.components.OfType<T>()).ToArray();
		}
		internal void Leave_scene() {
			foreach (GameObject g in Tree()) {
				Engine.scene.Remove(g);
			}
		}
		internal IEnumerable<GameObject> Tree() {
			return transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponentInChildren<T>() {
			return gameObject.GetComponentInChildren<T>();
		}
		protected internal virtual Component Clone() {
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke(string methodName, float time) {
			Engine.Invoke(this, methodName, time);
		}
		public static void print(object message) {
			Console.WriteLine(message);
		}
	}

	// Positions are kept relative to the parent; a rotation is kept as it was given, the parent's aside.
	public class Transform : Component {
		public Transform parent;
		public List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation;

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		public Quaternion rotation {
			get { return localRotation; }
			set { localRotation = value; }
		}
		public void SetParent(Transform p) {
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}
		public Transform Find(string n) {
			return children.Find(c => c.gameObject.name == n);
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Mathf.Clamp(t, 0, 1);
		}
		public static float Distance(Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
		}
	}

	// Keeps the Euler angles that it was made from.
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion Euler(Vector3 euler) {
			return new Quaternion { eulerAngles = euler };
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public static int RoundToInt(float f) => (int)MathF.Round(f);
		public static int FloorToInt(float f) => (int)MathF.Floor(f);
		public static float Abs(float f) => MathF.Abs(f);
		public static int Abs(int i) => Math.Abs(i);
		public static float Min(float a, float b) => MathF.Min(a, b);
		public static float Clamp(float value, float min, float max) => MathF.Max(min, MathF.Min(max, value));
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Time {
		public static float timeScale = 1f;
		/// <summary>
		/// Every frame lasts a fixed sixtieth of a second times timeScale. In Unity, deltaTime is
		/// the measured time of the last frame.
		/// </summary>
		public static float deltaTime => timeScale / 60f;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Resources {
		static Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

		// The host hands an asset over: it leaves the scene. With no path it is a prefab that only a field refers to.
		public static void Add(string path, GameObject asset) {
			asset.Leave_scene();
			if (path != null) {
				assets[path] = asset;
			}
		}
		public static T Load<T>(string path) where T : Object {
			return assets.GetValueOrDefault(path) as T;
		}
		public static T[] LoadAll<T>(string folder) where T : Object {
			return assets.Where(a => a.Key.StartsWith(folder + "/")).Select(a => a.Value).OfType<T>().ToArray();
		}
		/// <summary>
		/// Nothing is freed here. Unity unloads the assets that nothing refers to.
		/// </summary>
		public static void UnloadUnusedAssets() {
		}
	}

	// Kept in a file under Application.persistentDataPath, read again when that folder is set.
	public static class PlayerPrefs {
		internal static Dictionary<string, string> values;
		static string File_path => Path.Combine(Application.persistentDataPath, "prefs.txt");

		static Dictionary<string, string> Values() {
			if (values == null) {
				values = File.Exists(File_path) ? File.ReadAllLines(File_path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
			}
			return values;
		}
		public static int GetInt(string key, int defaultValue) {
			return Values().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
		}
		public static string GetString(string key, string defaultValue) {
			return Values().GetValueOrDefault(key, defaultValue);
		}
		public static void SetInt(string key, int value) {
			Values()[key] = value.ToString();
		}
		public static void Save() {
			File.WriteAllLines(File_path, Values().Select(p => p.Key + "=" + p.Value));
		}
	}

	public enum SystemLanguage {
		English,
		Unknown
	}

	public static class Application {
		static string data_path = ".";
		public static string persistentDataPath {
			get { return data_path; }
			set { data_path = value; PlayerPrefs.values = null; }
		}
		public static string version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString(2);
		/// <summary>
		/// Any language other than English reports Unknown, whereas Unity names the language.
		/// </summary>
		public static SystemLanguage systemLanguage => CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
		public static void OpenURL(string url) {
			Console.WriteLine("open " + url);
		}
	}

	public class Animator : Behaviour {
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) {
			parameters[name] = value;
		}
		public void SetInteger(string name, int value) {
			parameters[name] = value;
		}
		public bool GetBool(string name) {
			return parameters.GetValueOrDefault(name) is true;
		}
		public int GetInteger(string name) {
			return parameters.GetValueOrDefault(name) is int i ? i : 0;
		}
		protected internal override Component Clone() {
			Animator copy = (Animator)base.Clone();
			copy.parameters = new Dictionary<string, object>(parameters);
			return copy;
		}
	}

	// No sound is played.
	public class AudioSource : Behaviour {
		public void Play() {
		}
	}

	public class Sprite : Object {
	}

	public class RenderTexture : Object {
	}

	public class Mesh : Object {
	}

	public class Material : Object {
	}

	public class SkinnedMeshRenderer : Component {
		public Mesh sharedMesh;
		public Material sharedMaterial;
	}

	public class Rigidbody : Component {
	}

	public class CanvasGroup : Component {
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}

	// Hands each call to the active platform.
	public static class Social {
		public static ISocialPlatform Active;
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) {
			Active.ReportScore(score, board, callback);
		}
	}

	// Writes a blank picture: nothing is rendered.
	public static class ScreenCapture {
		/// <summary>
		/// The file exists before this returns. Unity writes it only after the frame has rendered.
		/// </summary>
		public static void CaptureScreenshot(string filename) {
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), PngWriter.Encode(new byte[64 * 48 * 4], 64, 48));
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// No other scene is here: its name is printed and the old scene's objects end.
		public static void LoadScene(string sceneName) {
			// The old scene ends at once, whereas Unity completes a scene load on the next frame.
			Console.WriteLine("scene " + sceneName);
			Engine.Clear();
		}
	}
}
