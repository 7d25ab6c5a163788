// Stand-in for GoKit (the tween library, not rebuilt): Go, AbstractTween, Tween, TweenChain, TweenConfig and EaseType,
// written from how the game's scripts call them. Tweens move float members of their targets every frame of the
// UnityEngine stand-in's player loop, from the value at their start to the end value, and call their handlers when done.
using System;
using System.Collections.Generic;
using System.Reflection;

public enum EaseType
{
	Linear,
	BackInOut,
	BounceIn,
	BounceOut,
	ElasticIn,
	ElasticOut
}

public static class Go
{
	private static List<AbstractTween> _running = new List<AbstractTween>();
	private static GoUpdater _updater;

	// Creates a tween and starts it at once
	public static Tween to(object target, float duration, TweenConfig config)
	{
		Tween tween = new Tween(target, duration, config);
		addTween(tween);
		return tween;
	}

	// Starts a tween made with new Tween(...)
	public static void addTween(AbstractTween tween)
	{
		tween.play();
	}

	internal static void Register(AbstractTween tween)
	{
		if (_updater == null)
		{
			_updater = UnityEngine.PlayerLoop.Create<GoUpdater>();
		}
		if (!_running.Contains(tween))
		{
			_running.Add(tween);
		}
	}

	internal static void Unregister(AbstractTween tween)
	{
		_running.Remove(tween);
	}

	// One frame: a handler may start tweens, pause others or change the page, so work on a copy
	internal static void Step(float deltaTime)
	{
		AbstractTween[] running = _running.ToArray();
		for (int i = 0; i < running.Length; i++)
		{
			AbstractTween tween = running[i];
			if (!tween._isRunning || tween._isPaused)
			{
				continue;
			}
			float time = deltaTime;
			tween.Advance(ref time);
		}
	}
}

// The behaviour that advances the running tweens and chains each frame
internal sealed class GoUpdater : UnityEngine.MonoBehaviour
{
	private void Update()
	{
		Go.Step(UnityEngine.Time.deltaTime);
	}
}

public abstract class AbstractTween
{
	// Frame times add up with float error: a step this close to its end counts as finished
	internal const float Tolerance = 0.0001f;

	internal bool _isRunning;
	internal bool _isPaused;
	internal bool _isComplete;

	// Starts the tween (or chain), or resumes it after pause(); a finished one stays finished
	public void play()
	{
		_isPaused = false;
		if (_isRunning || _isComplete)
		{
			return;
		}
		Restart();
		_isRunning = true;
		Go.Register(this);
	}

	// Keeps the tween but stops advancing it until play()
	public void pause()
	{
		_isPaused = true;
	}

	// Back to the beginning: values are taken again when it starts moving
	internal abstract void Restart();

	// Uses up time; returns true when finished, with the time left over in time
	internal abstract bool Advance(ref float time);

	// Leaves the running list before the handler runs
	protected void Finish(Action<AbstractTween> handler)
	{
		_isComplete = true;
		if (_isRunning)
		{
			_isRunning = false;
			Go.Unregister(this);
		}
		if (handler != null)
		{
			handler(this);
		}
	}
}

public class Tween : AbstractTween
{
	private object _target;
	private float _duration;
	private float _delay;
	private EaseType _easeType;
	private Action<AbstractTween> _onComplete;
	private List<TweenMember> _members = new List<TweenMember>();
	private float _elapsed;
	private bool _started;

	// The scripts pass no handler of their own here (null): the config's onComplete is the one called
	public Tween(object target, float duration, TweenConfig config, Action<AbstractTween> onComplete = null)
	{
		if (target == null)
		{
			throw new ArgumentNullException("target");
		}
		if (config == null)
		{
			config = new TweenConfig();
		}
		_target = target;
		_duration = Math.Max(0f, duration);
		_delay = Math.Max(0f, config._delay);
		_easeType = config._easeType;
		_onComplete = config._onComplete;
		for (int i = 0; i < config._properties.Count; i++)
		{
			TweenConfig.FloatProperty property = config._properties[i];
			_members.Add(new TweenMember(target, property.name, property.endValue));
		}
	}

	internal override void Restart()
	{
		_elapsed = 0f;
		_started = false;
	}

	internal override bool Advance(ref float time)
	{
		_elapsed += time;
		time = 0f;
		if (!_started)
		{
			if (_elapsed < _delay - Tolerance)
			{
				return false;
			}
			for (int i = 0; i < _members.Count; i++)
			{
				_members[i].TakeStart(_target);
			}
			_started = true;
		}
		float moving = Math.Max(0f, _elapsed - _delay);
		if (moving < _duration - Tolerance)
		{
			Apply(Ease.Value(_easeType, moving / _duration));
			return false;
		}
		Apply(1f);
		time = Math.Max(0f, moving - _duration);
		Finish(_onComplete);
		return true;
	}

	private void Apply(float eased)
	{
		for (int i = 0; i < _members.Count; i++)
		{
			_members[i].Apply(_target, eased);
		}
	}
}

public class TweenChain : AbstractTween
{
	private List<AbstractTween> _items = new List<AbstractTween>();
	private int _iterations = 1;
	private int _iterationsDone;
	private int _index;
	private Action<AbstractTween> _onComplete;

	// Runs the tween after the ones already appended
	public TweenChain append(AbstractTween tween)
	{
		_items.Add(tween);
		return this;
	}

	// Waits this long after the ones already appended
	public TweenChain appendDelay(float seconds)
	{
		_items.Add(new ChainDelay(seconds));
		return this;
	}

	// -1 repeats the chain forever
	public TweenChain setIterations(int iterations)
	{
		_iterations = iterations;
		return this;
	}

	public TweenChain setOnCompleteHandler(Action<AbstractTween> handler)
	{
		_onComplete = handler;
		return this;
	}

	internal override void Restart()
	{
		_iterationsDone = 0;
		_index = 0;
		if (_items.Count > 0)
		{
			_items[0].Restart();
		}
	}

	internal override bool Advance(ref float time)
	{
		bool wrapped = false;
		while (_index < _items.Count)
		{
			if (!_items[_index].Advance(ref time))
			{
				return false;
			}
			_index++;
			if (_index >= _items.Count)
			{
				_iterationsDone++;
				if (_iterations >= 0 && _iterationsDone >= _iterations)
				{
					break;
				}
				_index = 0;
				if (wrapped)
				{
					// At most one new round a frame, so a chain of empty steps cannot spin
					_items[0].Restart();
					return false;
				}
				wrapped = true;
			}
			_items[_index].Restart();
		}
		Finish(_onComplete);
		return true;
	}

	// A wait inside a chain
	private sealed class ChainDelay : AbstractTween
	{
		private float _seconds;
		private float _elapsed;

		public ChainDelay(float seconds)
		{
			_seconds = seconds;
		}

		internal override void Restart()
		{
			_elapsed = 0f;
		}

		internal override bool Advance(ref float time)
		{
			_elapsed += time;
			time = 0f;
			if (_elapsed < _seconds - Tolerance)
			{
				return false;
			}
			time = Math.Max(0f, _elapsed - _seconds);
			return true;
		}
	}
}

public class TweenConfig
{
	internal struct FloatProperty
	{
		public string name;
		public float endValue;
	}

	internal List<FloatProperty> _properties = new List<FloatProperty>();
	internal float _delay;
	internal EaseType _easeType = EaseType.Linear;
	internal Action<AbstractTween> _onComplete;

	// Moves the float property or field of that name to endValue (the scripts never ask for a relative move)
	public TweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
	{
		FloatProperty property = new FloatProperty();
		property.name = propertyName;
		property.endValue = endValue;
		_properties.Add(property);
		return this;
	}

	public TweenConfig setDelay(float seconds)
	{
		_delay = seconds;
		return this;
	}

	public TweenConfig setEaseType(EaseType easeType)
	{
		_easeType = easeType;
		return this;
	}

	// The scripts ask for one round only
	public TweenConfig setIterations(int iterations)
	{
		return this;
	}

	public TweenConfig onComplete(Action<AbstractTween> handler)
	{
		_onComplete = handler;
		return this;
	}
}

// One member a tween moves, found by name on the target: a property or a field, public or not
internal sealed class TweenMember
{
	private static Dictionary<string, MemberInfo> _found = new Dictionary<string, MemberInfo>();

	private PropertyInfo _property;
	private FieldInfo _field;
	private float _endValue;
	private float _start;

	public TweenMember(object target, string name, float endValue)
	{
		MemberInfo member = Find(target.GetType(), name);
		_property = member as PropertyInfo;
		_field = member as FieldInfo;
		_endValue = endValue;
	}

	public void TakeStart(object target)
	{
		_start = Read(target);
	}

	public void Apply(object target, float eased)
	{
		Write(target, _start + (_endValue - _start) * eased);
	}

	private float Read(object target)
	{
		object value = _property != null ? _property.GetValue(target, null) : _field.GetValue(target);
		return Convert.ToSingle(value);
	}

	private void Write(object target, float value)
	{
		Type type = _property != null ? _property.PropertyType : _field.FieldType;
		object boxed = type == typeof(float) ? (object)value : Convert.ChangeType(value, type);
		if (_property != null)
		{
			_property.SetValue(target, boxed, null);
		}
		else
		{
			_field.SetValue(target, boxed);
		}
	}

	// The most derived declaration wins, so a member hidden with `new` is not ambiguous
	private static MemberInfo Find(Type targetType, string name)
	{
		string cacheKey = targetType.FullName + "." + name;
		MemberInfo member;
		if (_found.TryGetValue(cacheKey, out member))
		{
			return member;
		}
		BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type type = targetType; type != null && member == null; type = type.BaseType)
		{
			PropertyInfo property = type.GetProperty(name, flags);
			if (property != null && property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
			{
				member = property;
			}
			else
			{
				member = type.GetField(name, flags);
			}
		}
		if (member == null)
		{
			throw new ArgumentException("GoKit: " + targetType.Name + " has no float property or field named '" + name + "'");
		}
		_found[cacheKey] = member;
		return member;
	}
}

// Easing curves: t runs 0..1, the result is the share of the way from start to end
internal static class Ease
{
	public static float Value(EaseType easeType, float t)
	{
		switch (easeType)
		{
			case EaseType.BackInOut:
				return BackInOut(t);
			case EaseType.BounceIn:
				return 1f - BounceOut(1f - t);
			case EaseType.BounceOut:
				return BounceOut(t);
			case EaseType.ElasticIn:
				return ElasticIn(t);
			case EaseType.ElasticOut:
				return ElasticOut(t);
			default:
				return t;
		}
	}

	// Pulls back a little before leaving and overshoots a little before settling
	private static float BackInOut(float t)
	{
		const float overshoot = 1.70158f * 1.525f;
		if (t < 0.5f)
		{
			float u = 2f * t;
			return u * u * ((overshoot + 1f) * u - overshoot) / 2f;
		}
		float v = 2f * t - 2f;
		return (v * v * ((overshoot + 1f) * v + overshoot) + 2f) / 2f;
	}

	// A ball dropped onto the end value: one fall, then three shrinking bounces
	private static float BounceOut(float t)
	{
		const float g = 7.5625f;
		if (t < 1f / 2.75f)
		{
			return g * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return g * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return g * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return g * t * t + 0.984375f;
	}

	// A spring: a growing wobble that snaps to the end
	private static float ElasticIn(float t)
	{
		if (t <= 0f || t >= 1f)
		{
			return t <= 0f ? 0f : 1f;
		}
		return -(float)(Math.Pow(2.0, 10.0 * t - 10.0) * Math.Sin((10.0 * t - 10.75) * (2.0 * Math.PI / 3.0)));
	}

	// A spring: shoots past the end and wobbles down onto it
	private static float ElasticOut(float t)
	{
		if (t <= 0f || t >= 1f)
		{
			return t <= 0f ? 0f : 1f;
		}
		return (float)(Math.Pow(2.0, -10.0 * t) * Math.Sin((10.0 * t - 0.75) * (2.0 * Math.PI / 3.0)) + 1.0);
	}
}
