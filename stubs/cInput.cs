// Stand-in for cInput (the input-binding plug-in, not rebuilt): actions bound by name to one or two inputs, axes made
// of two actions, read through the UnityEngine stand-in's Input. An input is a key name ("A", "Escape", "Mouse0",
// "Joystick1Button0" …) or half of a controller axis ("Joy1 Axis 2+" is its positive part, "Joy1 Axis 2-" its
// negative part as a positive number).
using System;
using System.Collections.Generic;

public static class cInput
{
	// An axis half counts as held from this value on
	private const float AxisPressed = 0.5f;

	private static Dictionary<string, string[]> _actions = new Dictionary<string, string[]>();
	private static Dictionary<string, string[]> _axes = new Dictionary<string, string[]>();
	private static cInputSampler _sampler;

	// Binds an action to one input, or two
	public static void SetKey(string action, string primary, string secondary = null)
	{
		List<string> inputs = new List<string>();
		if (!string.IsNullOrEmpty(primary))
		{
			inputs.Add(primary);
		}
		if (!string.IsNullOrEmpty(secondary))
		{
			inputs.Add(secondary);
		}
		_actions[action] = inputs.ToArray();
		if (_sampler == null)
		{
			_sampler = UnityEngine.PlayerLoop.Create<cInputSampler>();
		}
	}

	// An axis from two bound actions: the negative one counts -1, the positive one +1
	public static void SetAxis(string axisName, string negativeAction, string positiveAction)
	{
		_axes[axisName] = new string[] { negativeAction, positiveAction };
	}

	// True while one of the action's inputs is held; false for an action never bound
	public static bool GetKey(string action)
	{
		string[] inputs;
		if (action == null || !_actions.TryGetValue(action, out inputs))
		{
			return false;
		}
		for (int i = 0; i < inputs.Length; i++)
		{
			if (InputValue(inputs[i]) >= AxisPressed)
			{
				return true;
			}
		}
		return false;
	}

	// True on the frame one of the action's inputs goes down; false for an action never bound
	public static bool GetKeyDown(string action)
	{
		string[] inputs;
		if (action == null || !_actions.TryGetValue(action, out inputs))
		{
			return false;
		}
		for (int i = 0; i < inputs.Length; i++)
		{
			string input = inputs[i];
			if (IsAxisHalf(input))
			{
				if (InputValue(input) >= AxisPressed && _sampler.PreviousValue(input) < AxisPressed)
				{
					return true;
				}
			}
			else if (UnityEngine.Input.GetKeyDown(input))
			{
				return true;
			}
		}
		return false;
	}

	// The axis unsmoothed: positive action minus negative action, -1..1; 0 for an axis never set
	public static float GetAxisRaw(string axisName)
	{
		string[] actions;
		if (axisName == null || !_axes.TryGetValue(axisName, out actions))
		{
			return 0f;
		}
		float value = ActionValue(actions[1]) - ActionValue(actions[0]);
		return Math.Max(-1f, Math.Min(1f, value));
	}

	// The strongest of the action's inputs: 1 for a key held, the amount for an axis half
	private static float ActionValue(string action)
	{
		string[] inputs;
		if (action == null || !_actions.TryGetValue(action, out inputs))
		{
			return 0f;
		}
		float value = 0f;
		for (int i = 0; i < inputs.Length; i++)
		{
			value = Math.Max(value, InputValue(inputs[i]));
		}
		return value;
	}

	internal static bool IsAxisHalf(string input)
	{
		return input.StartsWith("Joy", StringComparison.Ordinal) && input.Contains(" Axis ")
			&& (input.EndsWith("+", StringComparison.Ordinal) || input.EndsWith("-", StringComparison.Ordinal));
	}

	// The value of one input now: 0 or 1 for a key, 0..1 for an axis half
	internal static float InputValue(string input)
	{
		if (IsAxisHalf(input))
		{
			float axis = UnityEngine.Input.GetJoystickAxis(input.Substring(0, input.Length - 1));
			float half = input.EndsWith("+", StringComparison.Ordinal) ? axis : -axis;
			return Math.Max(0f, Math.Min(1f, half));
		}
		return UnityEngine.Input.GetKey(input) ? 1f : 0f;
	}


	internal static IEnumerable<string> BoundAxisHalves()
	{
		foreach (string[] inputs in _actions.Values)
		{
			for (int i = 0; i < inputs.Length; i++)
			{
				if (IsAxisHalf(inputs[i]))
				{
					yield return inputs[i];
				}
			}
		}
	}
}

// Keeps each bound axis half's value of the last two frames, so GetKeyDown can tell the frame it passes the mark.
// Whether it updates before or after the game in a frame, the value from the frame before is the one it hands out.
internal sealed class cInputSampler : UnityEngine.MonoBehaviour
{
	private Dictionary<string, float> _current = new Dictionary<string, float>();
	private Dictionary<string, float> _previous = new Dictionary<string, float>();
	private double _currentTime = double.NaN;

	private void Update()
	{
		double now = UnityEngine.Time.now;
		if (now == _currentTime)
		{
			return;
		}
		Dictionary<string, float> taken = new Dictionary<string, float>();
		foreach (string input in cInput.BoundAxisHalves())
		{
			taken[input] = cInput.InputValue(input);
		}
		_previous = _current;
		_current = taken;
		_currentTime = now;
	}

	// The input's value in the frame before this one (0 if not known)
	public float PreviousValue(string input)
	{
		Dictionary<string, float> values = UnityEngine.Time.now == _currentTime ? _previous : _current;
		float value;
		return values.TryGetValue(input, out value) ? value : 0f;
	}
}
