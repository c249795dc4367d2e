// Stand-in for Unity's engine services (Time, Input, Screen, Debug, Application, Resources,
// coroutine waits, the Android Java bridge): only what the game's scripts, the example and the
// tests call.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The host sets the touches of the coming frame.</summary>
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Screen {
		public static int width = 1080;
		public static int height = 1920;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application {
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in");

		/// <summary>A per-user data folder; the host may point it elsewhere.</summary>
		public static string persistentDataPath {
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	/// <summary>Loads from the Resources folder beside the program. A .txt file gives a TextAsset;
	/// any other file is blank art, a placeholder object with a MeshRenderer.</summary>
	public static class Resources {
		public static Object Load(string path) {
			return Load<Object>(path);
		}

		public static T Load<T>(string path) where T : Object {
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
			if (file == null) {
				return null;
			}
			if (Path.GetExtension(file) == ".txt") {
				return new TextAsset { text = File.ReadAllText(file) } as T;
			}
			GameObject go = new GameObject(Path.GetFileName(full), false);
			go.AddComponent<MeshRenderer>();
			if (typeof(Component).IsAssignableFrom(typeof(T))) {
				return go.GetComponent<T>() ?? (T)(Object)go.AddComponent((Component)Activator.CreateInstance(typeof(T)));
			}
			return go as T;
		}
	}

	public class Coroutine {
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>The device's Java bridge: only java.util.Locale's default language, from this
	/// machine's culture. Any other class or method throws, as a missing Java class would.</summary>
	public class AndroidJavaObject {
		protected readonly string className;

		public AndroidJavaObject(string className) { this.className = className; }

		public T Call<T>(string methodName) {
			if (className == "java.util.Locale" && methodName == "getLanguage") {
				return (T)(object)CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
			}
			throw new InvalidOperationException("No Java method " + className + "." + methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {}

		public T CallStatic<T>(string methodName) {
			if (className == "java.util.Locale" && methodName == "getDefault") {
				return (T)(object)new AndroidJavaObject(className);
			}
			throw new InvalidOperationException("No Java method " + className + "." + methodName);
		}
	}
}
