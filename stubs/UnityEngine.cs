// A plain stand-in for the Unity engine, which cannot run here: only the members that src/ and the
// start program call. Engine is the player loop that the start program drives in Unity's place.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float Step = 0.02f;
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static int Scene;
		public static bool Quit;
		static Action<int> setup;
		internal static int? next;
		internal static readonly List<(GameObject obj, float at)> destroys = new List<(GameObject, float)>();
		internal static readonly List<Call> calls = new List<Call>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		internal class Call { public MonoBehaviour by; public string name; public float at, every; }

		/// <summary>Starts the game afresh: setup(i) creates what scene i holds.</summary>
		public static void Begin(Action<int> setup)
		{
			Engine.setup = setup;
			Quit = false;
			Time.time = 0;
			Time.timeScale = 1;
			AudioListener.pause = false;
			Load(0);
		}

		static void Load(int scene)
		{
			Objects.Clear();
			destroys.Clear();
			calls.Clear();
			next = null;
			Scene = scene;
			setup(scene);
		}

		public static void Press(KeyCode key) => keys.Add(key);

		public static void Frame()
		{
			foreach (var b in Behaviours().Where(b => !b.started)) {
				b.started = true;
				Send(b, "Start");
			}
			foreach (var b in Behaviours())
				Send(b, "Update");
			keys.Clear();
			foreach (var c in calls.Where(c => c.at <= Time.time && Objects.Contains(c.by.gameObject)).ToList()) {
				c.at += c.every;
				Send(c.by, c.name);
			}
			foreach (var d in destroys.Where(d => d.at <= Time.time).ToList()) {
				destroys.Remove(d);
				Objects.Remove(d.obj);
			}
			Time.time += Time.deltaTime;
			if (next is int scene)
				Load(scene);
		}

		static List<MonoBehaviour> Behaviours() =>
			Objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();

		internal static void Send(MonoBehaviour b, string name, params object[] args) =>
			b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
	}

	public class Object
	{
		public string name;

		public static GameObject Instantiate(GameObject original)
		{
			var copy = original.Copy();
			Engine.Objects.Add(copy);
			return copy;
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(GameObject obj, float t = 0f) => Engine.destroys.Add((obj, Time.time + t));
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform;
		List<Component> components = new List<Component>();

		/// <summary>A prefab is not in the scene until it is instantiated.</summary>
		public GameObject(string name, bool prefab = false)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			if (!prefab)
				Engine.Objects.Add(this);
		}

		public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.activeSelf && o.name == name);

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public void SendMessage(string methodName, object value = null)
		{
			// A method that no behaviour has is skipped silently here, where Unity's SendMessage
			// by default logs an error for a message without a receiver.
			foreach (var b in GetComponents<MonoBehaviour>())
				Engine.Send(b, methodName, value == null ? null : new[] { value });
		}

		internal GameObject Copy()
		{
			var copy = (GameObject)MemberwiseClone();
			copy.name += "(Clone)";
			copy.components = components.Select(c => c.CopyTo(copy)).ToList();
			copy.transform = copy.GetComponent<Transform>();
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		internal bool started;

		internal Component CopyTo(GameObject obj)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = obj;
			copy.started = false;
			return copy;
		}
	}

	public class MonoBehaviour : Component
	{
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.calls.Add(new Engine.Call { by = this, name = methodName, at = Time.time + time, every = repeatRate });
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;

		public void Translate(Vector3 translation) =>
			position = new Vector3(position.x + translation.x, position.y + translation.y, position.z + translation.z);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward => new Vector3(0, 0, 1);

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
	}

	public struct Quaternion { }

	public class Collision
	{
		public Collider collider;
	}

	public class Collider : Component { }

	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float deltaTime => Engine.Step * timeScale;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

		public static float Range(float minInclusive, float maxInclusive) =>
			minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		public static string identifier, companyName;

		public static void Quit() => Engine.Quit = true;

		/// <summary>A plain stand-in for the device's browser: it writes a line with the URL.</summary>
		public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);
	}

	/// <summary>Kept in memory, and in a file once Load names one.</summary>
	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, int> All = new SortedDictionary<string, int>();
		static string file;

		public static void Load(string path)
		{
			file = path;
			if (File.Exists(path))
				foreach (var line in File.ReadAllLines(path))
					All[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
		}

		public static int GetInt(string key) => All.TryGetValue(key, out var value) ? value : 0;

		public static void SetInt(string key, int value)
		{
			if (All.TryGetValue(key, out var old) && old == value)
				return;
			All[key] = value;
			// Each change is written to the file at once, where Unity's PlayerPrefs write to disk
			// on Save or when the application quits.
			if (file != null)
				File.WriteAllLines(file, All.Select(kv => kv.Key + "=" + kv.Value));
		}

		/// <summary>
		/// Clears only the in-memory values and leaves a loaded file untouched, where Unity deletes
		/// all stored preferences.
		/// </summary>
		public static void DeleteAll() => All.Clear();
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	/// <summary>A plain speaker: it writes a line naming the clip.</summary>
	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip)
		{
			if (!AudioListener.pause)
				Console.WriteLine("sound: " + clip.name);
		}
	}

	// Blank placeholders: no art or sound.
	public class AudioClip : Object { }

	public class Texture : Object { }

	public class Sprite : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Button : Component
	{
		public bool interactable = true;
		public Image image;
	}

	public class Text : Component
	{
		public string text;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => Engine.next = sceneBuildIndex;

		/// <summary>
		/// Returns nothing and loads just like LoadScene, where Unity returns an AsyncOperation for
		/// a background load.
		/// </summary>
		public static void LoadSceneAsync(int sceneBuildIndex) => LoadScene(sceneBuildIndex);
	}
}
