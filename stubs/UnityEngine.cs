// A plain stand-in for the Unity engine, which isn't available here: only the members the scripts in src/ call,
// and the Host class, which plays the engine's own part for the program that runs the scene (example/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public class Transform
	{
		public Vector3 position;
	}

	public class MonoBehaviour
	{
		public GameObject gameObject;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class GameObject
	{
		public string name;
		public string tag;
		public Transform transform = new Transform();
		internal List<MonoBehaviour> components = new List<MonoBehaviour>();

		public GameObject(string name, string tag = null)
		{
			this.name = name;
			this.tag = tag;
			Host.scene.Add(this);
		}

		public MonoBehaviour AddComponent(Type type)
		{
			MonoBehaviour component = (MonoBehaviour)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : MonoBehaviour
		{
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return Host.scene.Find(g => g.name == name);
		}

		// as in the engine, from the main thread only
		public static GameObject FindGameObjectWithTag(string tag)
		{
			if (Environment.CurrentManagedThreadId != Host.main_thread)
				throw new InvalidOperationException("FindGameObjectWithTag can only be called from the main thread");
			return Host.scene.Find(g => g.tag == tag);
		}
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Host.key == key;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return Host.key == key;
		}
	}

	public static class Application
	{
		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Host.quit = true;
		}

		// no browser here: the address is printed
		public static void OpenURL(string url)
		{
			Console.WriteLine("Application.OpenURL: " + url);
		}
	}

	// kept in memory; Save() writes them to a file in the working directory that a later run reads back
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.json";
		static Dictionary<string, string> values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static string GetString(string key, string defaultValue)
		{
			return values.TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void Save()
		{
			File.WriteAllText(file, JsonSerializer.Serialize(values));
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	// The engine's side: the scene, the frame, the key held for one frame, and whether the app has quit.
	public static class Host
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static KeyCode key;
		internal static int main_thread;
		public static bool quit;
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		// the key goes down and up in the next frame
		public static void Press(KeyCode pressed)
		{
			key = pressed;
		}

		// a new scene, on the thread that builds it and runs its frames
		public static void Drop()
		{
			main_thread = Environment.CurrentManagedThreadId;
			scene.Clear();
			started.Clear();
			quit = false;
		}

		// Start once on each behaviour before its first Update, then Update on each; a script's exception is printed and the frame goes on
		public static void Frame()
		{
			List<MonoBehaviour> behaviours = scene.SelectMany(g => g.components).ToList();
			foreach (MonoBehaviour behaviour in behaviours) {
				if (started.Add(behaviour))
					Call(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				Call(behaviour, "Update");
			}
			key = 0;
		}

		static void Call(MonoBehaviour behaviour, string message)
		{
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				method?.Invoke(behaviour, null);
			} catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}
	}
}
