// Stand-in for the Unity engine, which is not on these machines: only the members the scripts
// call, and the engine's own part around them (frames, Invoke, coroutines, scene loading),
// driven by a host through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum KeyCode { None, Escape }

	public struct Quaternion { public float x, y, z, w; }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		// Turns a toward b by the part t of the angle between them, its length going from a's to b's.
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			float ma = a.magnitude, mb = b.magnitude;
			// a zero or parallel vector has no arc: straight line
			if (ma == 0 || mb == 0) return a + (b - a) * t;
			Vector3 ua = a * (1 / ma), ub = b * (1 / mb);
			float dot = Math.Clamp(ua.x * ub.x + ua.y * ub.y + ua.z * ub.z, -1f, 1f);
			Vector3 side = ub - ua * dot;
			if (side.magnitude < 1e-6f) return a + (b - a) * t;
			float angle = MathF.Acos(dot) * t;
			return (ua * MathF.Cos(angle) + side * (MathF.Sin(angle) / side.magnitude)) * (ma + (mb - ma) * t);
		}
	}

	public class Object
	{
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			// Only name, tag, active state, position and rotation are carried over; Unity also
			// clones every component and child, which this copy lacks.
			var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			copy.SetActive(original.activeSelf);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>(); // the scene's objects
		internal readonly List<Component> components = new List<Component>();
		public string name, tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			AddComponent<Transform>();
		}
		public GameObject gameObject => this;
		public Transform transform => GetComponent<Transform>();
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(o => o.activeSelf && o.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		readonly List<Transform> children = new List<Transform>();
		/// <summary>
		/// Only adds to the new parent's list: the old parent keeps this child and a null parent
		/// throws, where Unity detaches it and makes it a root.
		/// </summary>
		public void SetParent(Transform parent) => parent.children.Add(this);
		public Transform GetChild(int index) => children[index];
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
		// Runs to the first yield now, then one yield a frame.
		public void StartCoroutine(IEnumerator routine)
		{
			// Whatever is yielded, the stub waits one frame, where Unity honors wait objects such
			// as WaitForSeconds; no Coroutine is returned either.
			if (routine.MoveNext()) Engine.coroutines.Add(routine);
		}
		internal void Call(string method) =>
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		internal static KeyCode down;
		public static bool GetKeyDown(KeyCode key) => key == down;
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
		public static void SetInt(string key, int value) => ints[key] = value;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application
	{
		public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
		public static string loadedLevelName => SceneManager.GetActiveScene().name;
		/// <summary>
		/// Only switches the active index and keeps every object, where Unity destroys the old
		/// scene's objects on loading.
		/// </summary>
		public static void LoadLevel(string name) => SceneManager.active = Array.IndexOf(SceneManager.scenes, name);
	}

	public class AsyncOperation
	{
		internal int scene, frames;
		public float progress { get; private set; }
		public bool isDone { get; private set; }
		public bool allowSceneActivation = true;
		// Loads a tenth a frame up to 0.9, then makes the scene active once allowed.
		internal void Step()
		{
			if (progress < 0.9f) progress = ++frames / 10f;
			else if (allowSceneActivation) { SceneManager.active = scene; isDone = true; }
		}
	}

	// The host's side: a clean start with its build list, and one frame of the engine's loop.
	public static class Engine
	{
		internal static float time; // scaled time
		internal static readonly List<(MonoBehaviour behaviour, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

		public static void Reset(string[] scenes, int active)
		{
			GameObject.all.Clear();
			invokes.Clear();
			coroutines.Clear();
			loads.Clear();
			PlayerPrefs.ints.Clear();
			time = 0;
			Time.timeScale = 1;
			SceneManager.scenes = scenes;
			SceneManager.active = active;
		}

		// One frame of the given length, with key held down during it.
		public static void Frame(float seconds, KeyCode key = KeyCode.None)
		{
			Input.down = key;
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			var live = GameObject.all.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in live.Where(b => !b.started))
			{
				b.started = true;
				// Only Start and Update are ever called here; Awake and OnEnable, which Unity
				// runs, never run.
				b.Call("Start");
			}
			foreach (var b in live) b.Call("Update");
			foreach (var i in invokes.Where(i => i.at <= time).OrderBy(i => i.at).ToList())
			{
				invokes.Remove(i);
				i.behaviour.Call(i.method);
			}
			foreach (var l in loads.ToList())
			{
				l.Step();
				if (l.isDone) loads.Remove(l);
			}
			coroutines.RemoveAll(c => !c.MoveNext());
			Input.down = KeyCode.None;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public int buildIndex; public string name; }

	public static class SceneManager
	{
		internal static string[] scenes; // the build list
		internal static int active;
		public static Scene GetActiveScene() => new Scene { buildIndex = active, name = scenes[active] };
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			var load = new AsyncOperation { scene = sceneBuildIndex };
			Engine.loads.Add(load);
			return load;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text; }

	public class Image : Component { public float fillAmount = 1; }
}
