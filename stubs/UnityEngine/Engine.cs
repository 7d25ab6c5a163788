// Stand-in for Unity's UnityEngine (engine not rebuilt): Object, MonoBehaviour and the player loop that drives it,
// Time, Debug, Application, Resources/TextAsset, Camera, Screen and SystemInfo. No rendering; run/ calls PlayerLoop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
	}

	public class MonoBehaviour : Object
	{
		private readonly List<KeyValuePair<string, double>> _invokes = new List<KeyValuePair<string, double>>();

		// Calls the named method of this behaviour (any visibility, no arguments) once, `time` seconds from now.
		public void Invoke(string methodName, float time)
		{
			double due = Time.now + time;
			int index = _invokes.Count;
			while (index > 0 && _invokes[index - 1].Value > due)
			{
				index--;
			}
			_invokes.Insert(index, new KeyValuePair<string, double>(methodName, due));
		}

		// Runs the Invoke calls that are due now, in order; calls they schedule wait for a later frame.
		internal void RunDueInvokes()
		{
			int count = 0;
			while (count < _invokes.Count && _invokes[count].Value <= Time.now + 1e-6)
			{
				count++;
			}
			if (count == 0)
			{
				return;
			}
			List<KeyValuePair<string, double>> due = _invokes.GetRange(0, count);
			_invokes.RemoveRange(0, count);
			foreach (KeyValuePair<string, double> call in due)
			{
				if (!CallMethod(call.Key))
				{
					Console.Error.WriteLine("Invoke: " + GetType().Name + " has no method " + call.Key + "()");
				}
			}
		}

		// Calls a parameterless method declared by this behaviour's class or a base class, if there is one.
		// Exceptions from the method reach the caller as they were thrown.
		internal bool CallMethod(string name)
		{
			for (Type type = GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
					return true;
				}
			}
			return false;
		}
	}

	// Unity's player loop, driven by run/ (and tests): creation, frames and quitting.
	public static class PlayerLoop
	{
		private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		private static bool _quitDone;

		public static bool quitting { get; internal set; }

		public static T Create<T>() where T : MonoBehaviour, new()
		{
			T behaviour = new T();
			_behaviours.Add(behaviour);
			behaviour.CallMethod("Awake");
			behaviour.CallMethod("Start");
			return behaviour;
		}

		public static void Frame()
		{
			Time.Advance(1f / 60f);
			int count = _behaviours.Count;
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour behaviour = _behaviours[i];
				behaviour.RunDueInvokes();
				behaviour.CallMethod("Update");
			}
			Input.EndFrame();
		}

		public static void Quit()
		{
			if (_quitDone)
			{
				return;
			}
			_quitDone = true;
			quitting = true;
			foreach (MonoBehaviour behaviour in _behaviours.ToArray())
			{
				behaviour.CallMethod("OnApplicationQuit");
			}
			PlayerPrefs.Save();
		}
	}

	public static class Time
	{
		internal static double now { get; private set; }

		public static float deltaTime { get; private set; } = 1f / 60f;

		internal static void Advance(float seconds)
		{
			deltaTime = seconds;
			now += seconds;
		}
	}

	public static class Debug
	{
		// Standard output is the player's screen, so the log goes to standard error.
		public static void Log(object message)
		{
			Console.Error.WriteLine(message == null ? "Null" : message.ToString());
		}
	}

	public static class Application
	{
		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("open " + url);
		}

		// Only asks to quit; run/ sees PlayerLoop.quitting and calls PlayerLoop.Quit().
		public static void Quit()
		{
			PlayerLoop.quitting = true;
		}
	}

	public class TextAsset : Object
	{
		internal TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	public static class Resources
	{
		// The file <build folder>/Resources/<path> itself, or with any extension; null when there is none.
		public static Object Load(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('\\', '/'));
			if (File.Exists(full))
			{
				return new TextAsset(File.ReadAllText(full));
			}
			string folder = Path.GetDirectoryName(full);
			string name = Path.GetFileName(full);
			if (!Directory.Exists(folder))
			{
				return null;
			}
			List<string> matches = new List<string>();
			foreach (string file in Directory.GetFiles(folder))
			{
				if (Path.GetFileNameWithoutExtension(file) == name && Path.GetExtension(file) != ".meta")
				{
					matches.Add(file);
				}
			}
			if (matches.Count == 0)
			{
				return null;
			}
			matches.Sort(StringComparer.Ordinal);
			return new TextAsset(File.ReadAllText(matches[0]));
		}
	}

	public class Camera : Object
	{
		private static Camera _main;

		public float orthographicSize;

		private Camera()
		{
		}

		public static Camera main
		{
			get
			{
				if (_main == null)
				{
					_main = new Camera();
					_main.orthographicSize = Screen.height / 2f;
				}
				return _main;
			}
		}

		// Screen pixels (origin bottom-left) to world units centred on the screen, orthographicSize being half its height.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = orthographicSize * 2f / Screen.height;
			return new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
		}
	}

	public static class Screen
	{
		public static Resolution currentResolution
		{
			get { return new Resolution { width = 1920, height = 1080 }; }
		}

		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool showCursor { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class SystemInfo
	{
		public static bool supportsGyroscope
		{
			get { return false; }
		}
	}
}
