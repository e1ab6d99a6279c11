// Stand-in for the Unity engine (UnityEngine), which can't be had here: only the members the game
// calls, and a plain frame loop (PlayerLoop.Run) in place of Unity's player loop. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
	// A destroyed object compares equal to null, as in Unity.
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }
		internal virtual bool IsGone { get { return destroyed; } }
		public static Object Instantiate(Object original) { return Prefab.Build(((Prefab)original).file); }
		public static void Destroy(Object obj, float t = 0f) { PlayerLoop.Destroy((GameObject)obj, t); }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (a is null || a.IsGone) && (b is null || b.IsGone); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool IsGone { get { return destroyed || gameObject.IsGone; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.Tree().SelectMany(g => g.components.OfType<T>()).ToArray(); }

		public T GetComponentInParent<T>() { return GetComponent<T>() != null || transform.parent == null ? GetComponent<T>() : transform.parent.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	// The loop sends a script Awake, OnEnable, OnDisable, Start, LateUpdate and OnGUI, and runs its coroutines.
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void StartCoroutine(IEnumerator routine) { PlayerLoop.StartCoroutine(this, routine); }
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform = new Transform();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform.gameObject = this;
			all.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return Tree().SelectMany(g => g.components.OfType<T>()).FirstOrDefault(); }
		internal IEnumerable<GameObject> Tree(bool activeOnly = false) { return new[] { this }.Concat(transform.children.Where(c => !activeOnly || c.gameObject.activeSelf).SelectMany(c => c.gameObject.Tree(activeOnly))); }

		// On an inactive object a new component waits until the object is activated, so fields can be set first.
		internal Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy && component is MonoBehaviour) Wake((MonoBehaviour)component);
			return component;
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was == activeInHierarchy) return;
			foreach (MonoBehaviour script in Tree(true).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
			{
				if (value) Wake(script);
				else if (script.enabled) PlayerLoop.Call(script, "OnDisable");
			}
		}

		private static void Wake(MonoBehaviour script)
		{
			if (!script.awoken) PlayerLoop.Call(script, "Awake");
			script.awoken = true;
			if (script.enabled) PlayerLoop.Call(script, "OnEnable");
		}

		// Like Unity's, it reaches no inactive object.
		public void SendMessage(string methodName, object value = null)
		{
			// A message that no script defines is silently ignored here, where Unity's SendMessage
			// by default logs an error for a missing receiver.
			if (activeInHierarchy) foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) PlayerLoop.Call(script, methodName, value);
		}

		/// <summary>
		/// A name containing '/' is matched as a plain name in this stub, whereas Unity treats it
		/// as a path.
		/// </summary>
		public static GameObject Find(string name) { return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		/// <summary>
		/// An undefined tag gives null in this stub, unlike Unity, which throws for a tag that is
		/// not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	// Positions are offsets from the parent; rotation and scale are not applied.
	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localScale, forward = new Vector3(0, 0, 1);

		// Setting the parent keeps the world position, as in Unity.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
		public void LookAt(Vector3 worldPosition) { forward = (worldPosition - position).normalized; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public Vector3 normalized { get { return this * (1 / Distance(this, zero)); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return a + b * -1; }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2 { x = v.x, y = v.y }; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Vector2
	{
		public float x, y;
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf
	{
		public static int Abs(int value) { return Math.Abs(value); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size in this stub; Unity reports the real screen or window size.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	// A plain projection: 100 pixels a unit, the camera's position at the screen's centre.
	public class Camera : Behaviour
	{
		/// <summary>
		/// With no active object tagged MainCamera this throws, whereas Unity's Camera.main gives
		/// null.
		/// </summary>
		public static Camera main { get { return GameObject.FindWithTag("MainCamera").GetComponent<Camera>(); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			return new Vector3(Screen.width / 2f + d.x * 100, Screen.height / 2f + d.y * 100, d.z);
		}
	}

	public class Collider : Component { }
	public class CapsuleCollider : Collider { public float height = 2f; }
	public class TextAsset : Object { public string text; }
	public class Font : Object { }
	public class AudioClip : Object { }

	// Plays nothing: logs what it would play.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() { PlayOneShot(clip); }
		public void Stop() { Debug.Log(name + " stops playing"); }
		public void PlayOneShot(AudioClip clip) { Debug.Log(name + " plays " + clip.name); }
	}

	// Files under Resources/ beside the program: a .prefab file gives a prefab, any other a TextAsset. No sound
	// ships with the game, so a clip is a blank placeholder named after its path.
	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance = null)
		{
			// Any path gives a clip here, even one with no file, whereas Unity's Resources.Load
			// gives null for a missing asset.
			if (systemTypeInstance == typeof(AudioClip)) return new AudioClip { name = path };
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			return file.EndsWith(".prefab") ? new Prefab { file = file } : new TextAsset { text = File.ReadAllText(file) };
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
	}

	public static class Application
	{
		/// <summary>
		/// The current working directory in this stub, whereas Unity gives a per-application folder
		/// chosen by the platform.
		/// </summary>
		public static string persistentDataPath = Directory.GetCurrentDirectory();
	}

	// A prefab file: nested <GameObject name="" active=""> elements holding one element a component,
	// named by its type, whose attributes set its fields; a field of a component type names an object of the file.
	internal class Prefab : Object
	{
		internal string file;

		internal static GameObject Build(string file)
		{
			var objects = new Dictionary<string, GameObject>();
			var fields = new List<KeyValuePair<Component, XAttribute>>();
			GameObject root = Build(XElement.Load(file), null, objects, fields);
			foreach (var field in fields)
			{
				FieldInfo info = field.Key.GetType().GetField(field.Value.Name.LocalName);
				Type type = info.FieldType;
				string value = field.Value.Value;
				info.SetValue(field.Key, type == typeof(GameObject) ? objects[value]
					: typeof(Component).IsAssignableFrom(type) ? objects[value].components.First(type.IsInstanceOfType)
					: Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
			}
			root.SetActive(true);
			return root;
		}

		private static GameObject Build(XElement element, GameObject parent, Dictionary<string, GameObject> objects, List<KeyValuePair<Component, XAttribute>> fields)
		{
			var gameObject = new GameObject((string)element.Attribute("name"));
			objects[gameObject.name] = gameObject;
			if (parent == null) gameObject.SetActive(false);
			else gameObject.transform.parent = parent.transform;
			foreach (XElement child in element.Elements())
			{
				if (child.Name == "GameObject") Build(child, gameObject, objects, fields);
				else
				{
					Component component = gameObject.AddComponent(typeof(Prefab).Assembly.GetTypes().First(t => t.Name == child.Name.LocalName));
					fields.AddRange(child.Attributes().Select(a => new KeyValuePair<Component, XAttribute>(component, a)));
				}
			}
			if ((string)element.Attribute("active") == "false") gameObject.SetActive(false);
			return gameObject;
		}
	}

	// Stands in for Unity's player loop: Run advances the game in frames of a tenth of a second.
	public static class PlayerLoop
	{
		private const float frame = 0.1f;
		private static List<Tuple<MonoBehaviour, IEnumerator, float[]>> routines = new List<Tuple<MonoBehaviour, IEnumerator, float[]>>();
		private static List<Tuple<GameObject, float>> doomed = new List<Tuple<GameObject, float>>();

		// Drops the whole scene, as loading a new one does.
		public static void Clear()
		{
			GameObject.all.Clear();
			routines.Clear();
			doomed.Clear();
		}

		// Each frame: Start for new scripts, the coroutines that are due, LateUpdate, OnGUI, then delayed destroys.
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / frame); n > 0; n--)
			{
				Time.time += frame;
				foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
				{
					script.started = true;
					Call(script, "Start");
				}
				routines.RemoveAll(r => r.Item1.IsGone);
				foreach (var routine in routines.Where(r => Due(r.Item3[0])).ToList()) Step(routine);
				foreach (MonoBehaviour script in Scripts()) Call(script, "LateUpdate");
				foreach (MonoBehaviour script in Scripts()) Call(script, "OnGUI");
				foreach (var pair in doomed.Where(d => Due(d.Item2)).ToList())
				{
					doomed.Remove(pair);
					Destroy(pair.Item1, 0);
				}
			}
		}

		private static bool Due(float time) { return Time.time >= time - frame / 100; }
		private static List<MonoBehaviour> Scripts() { return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList(); }

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var routine = Tuple.Create(owner, body, new float[1]);
			routines.Add(routine);
			Step(routine);
		}

		// Runs a coroutine to its next yield: a WaitForSeconds, or null for the next frame.
		private static void Step(Tuple<MonoBehaviour, IEnumerator, float[]> routine)
		{
			if (!routine.Item2.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			var wait = routine.Item2.Current as WaitForSeconds;
			routine.Item3[0] = Time.time + (wait == null ? frame / 2 : wait.seconds);
		}

		internal static void Destroy(GameObject gameObject, float delay)
		{
			if (delay > 0)
			{
				doomed.Add(Tuple.Create(gameObject, Time.time + delay));
				return;
			}
			foreach (GameObject part in gameObject.Tree()) part.destroyed = true;
			GameObject.all.RemoveAll(g => g.destroyed);
			gameObject.transform.parent = null;
		}

		internal static void Call(MonoBehaviour script, string method, object value = null)
		{
			MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null) info.Invoke(script, info.GetParameters().Length == 0 ? null : new[] { value });
		}
	}
}
