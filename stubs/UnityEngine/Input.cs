// Stand-in for Unity's UnityEngine (engine not rebuilt): Input, KeyCode, TouchPhase and ScreenOrientation.
// Input holds what the player (run/ or a test) sets: keys and buttons held by name, axes, mouse position, joysticks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Return,
		Pause,
		Escape,
		Space,
		BackQuote,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, I, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		RightShift, LeftShift,
		RightControl, LeftControl,
		RightAlt, LeftAlt,
		Mouse0, Mouse1
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum ScreenOrientation
	{
		LandscapeLeft
	}

	public static class Input
	{
		private static readonly HashSet<string> _held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private static readonly HashSet<string> _previous = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);
		private static string[] _joystickNames = new string[0];

		public static Vector3 mousePosition { get; private set; }

		// Set by the player: a key (KeyCode name or short name, or "Joystick1Button0"…) held down or let go.
		public static void SetKey(string name, bool down)
		{
			string key = Canonical(name);
			if (down)
			{
				_held.Add(key);
			}
			else
			{
				_held.Remove(key);
			}
		}

		public static void SetAxis(string name, float value)
		{
			_axes[name] = value;
		}

		public static void SetMousePosition(Vector3 pixels)
		{
			mousePosition = pixels;
		}

		public static void SetJoystickNames(string[] names)
		{
			_joystickNames = names == null ? new string[0] : (string[])names.Clone();
		}

		public static bool GetKey(KeyCode key)
		{
			return _held.Contains(key.ToString());
		}

		public static bool GetKey(string name)
		{
			return _held.Contains(Canonical(name));
		}

		public static bool GetKeyDown(string name)
		{
			return IsDown(Canonical(name));
		}

		public static bool GetMouseButton(int button)
		{
			return _held.Contains(MouseName(button));
		}

		public static bool GetMouseButtonDown(int button)
		{
			return IsDown(MouseName(button));
		}

		public static bool GetMouseButtonUp(int button)
		{
			string key = MouseName(button);
			return _previous.Contains(key) && !_held.Contains(key);
		}

		public static float GetJoystickAxis(string name)
		{
			float value;
			return _axes.TryGetValue(name, out value) ? value : 0f;
		}

		public static string[] GetJoystickNames()
		{
			return (string[])_joystickNames.Clone();
		}

		// Called by PlayerLoop at the end of a frame: what is held now is "previous" for the next frame.
		internal static void EndFrame()
		{
			_previous.Clear();
			_previous.UnionWith(_held);
		}

		private static bool IsDown(string key)
		{
			return _held.Contains(key) && !_previous.Contains(key);
		}

		private static string MouseName(int button)
		{
			return "Mouse" + button;
		}

		// KeyCode name for a name given by the scripts or the player: "0".."9" are Alpha0..9, "`" is BackQuote,
		// KeyCode names in any case; anything else (joystick buttons) is kept as it is.
		private static string Canonical(string name)
		{
			string trimmed = (name ?? "").Trim();
			if (trimmed.Length == 1 && trimmed[0] >= '0' && trimmed[0] <= '9')
			{
				return "Alpha" + trimmed;
			}
			if (trimmed == "`")
			{
				return KeyCode.BackQuote.ToString();
			}
			KeyCode code;
			if (trimmed.Length > 0 && char.IsLetter(trimmed[0]) && Enum.TryParse(trimmed, true, out code) && Enum.IsDefined(code))
			{
				return code.ToString();
			}
			return trimmed;
		}
	}
}
