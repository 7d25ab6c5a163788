// Stand-in for Futile (2D framework; drawing not rebuilt, scene graph kept): the Futile behaviour,
// FutileParams with its resolution levels, and FScreen.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Futile : MonoBehaviour
{
	private static Futile _instance;
	private static FStage _stage;
	private static FAtlasManager _atlasManager;
	private static FTouchManager _touchManager;
	private static FScreen _screen;
	private static float _displayScale = 1f;
	private static float _resourceScale = 1f;

	private List<Action> _updateHandlers = new List<Action>();

	public static Futile instance { get { return _instance; } }
	public static FStage stage { get { return _stage; } }
	public static FAtlasManager atlasManager { get { return _atlasManager; } }
	public static FTouchManager touchManager { get { return _touchManager; } }
	public static FScreen screen { get { return _screen; } }
	public static float displayScale { get { return _displayScale; } }
	public static float resourceScale { get { return _resourceScale; } }

	// Fired once a frame, after the touches and before the stage is redrawn.
	// A handler removed while the event fires is not called afterwards in that firing.
	public event Action SignalUpdate
	{
		add
		{
			if (value != null)
			{
				_updateHandlers.Add(value);
			}
		}
		remove
		{
			int index = _updateHandlers.LastIndexOf(value);
			if (index >= 0)
			{
				_updateHandlers.RemoveAt(index);
			}
		}
	}

	private void Awake()
	{
		_instance = this;
	}

	public void Init(FutileParams futileParams)
	{
		float longSide = Math.Max(Screen.width, Screen.height);
		FResolutionLevel chosen = null;
		foreach (FResolutionLevel level in futileParams._resLevels)
		{
			if (level.maxLength >= longSide)
			{
				chosen = level;
				break;
			}
		}
		if (chosen == null && futileParams._resLevels.Count > 0)
		{
			chosen = futileParams._resLevels[futileParams._resLevels.Count - 1];
		}
		_displayScale = chosen != null ? chosen.displayScale : 1f;
		_resourceScale = chosen != null ? chosen.resourceScale : 1f;

		_screen = new FScreen();
		_screen.UpdateSize(false);

		_atlasManager = new FAtlasManager();
		_touchManager = new FTouchManager();
		_stage = new FStage();
	}

	private void Update()
	{
		if (_stage == null)
		{
			return;
		}
		_screen.UpdateSize(true);
		_touchManager.Update();

		Action[] handlers = _updateHandlers.ToArray();
		foreach (Action handler in handlers)
		{
			if (_updateHandlers.Contains(handler))
			{
				handler();
			}
		}

		_stage.Redraw(false, false);
	}
}

public class FutileParams
{
	internal List<FResolutionLevel> _resLevels = new List<FResolutionLevel>();

	// Where the stage's origin sits on the screen (0.5, 0.5 = the centre, the only one used).
	public Vector2 origin = new Vector2(0.5f, 0.5f);

	// The four flags say which orientations a device may turn to; a desktop has none to pick.
	public FutileParams(bool supportsLandscapeLeft, bool supportsLandscapeRight, bool supportsPortrait, bool supportsPortraitUpsideDown)
	{
	}

	public void AddResolutionLevel(float maxLength, float displayScale, float resourceScale, string resourceSuffix)
	{
		FResolutionLevel level = new FResolutionLevel();
		level.maxLength = maxLength;
		level.displayScale = displayScale;
		level.resourceScale = resourceScale;
		_resLevels.Add(level);
	}
}

internal class FResolutionLevel
{
	public float maxLength;
	public float displayScale;
	public float resourceScale;
}

// The screen in points (pixels / displayScale).
public class FScreen
{
	private float _width;
	private float _height;
	private int _pixelWidth = -1;
	private int _pixelHeight = -1;

	public float width { get { return _width; } }
	public float height { get { return _height; } }
	public float halfWidth { get { return _width / 2f; } }
	public float halfHeight { get { return _height / 2f; } }

	public event Action<bool> SignalResize;

	internal FScreen()
	{
	}

	// Follows UnityEngine.Screen (and keeps Camera.main's orthographicSize in step, so ScreenToWorldPoint
	// gives stage points); fires SignalResize when the size changed since the last look.
	internal void UpdateSize(bool shouldSignal)
	{
		if (Screen.width == _pixelWidth && Screen.height == _pixelHeight)
		{
			return;
		}
		_pixelWidth = Screen.width;
		_pixelHeight = Screen.height;
		_width = _pixelWidth / Futile.displayScale;
		_height = _pixelHeight / Futile.displayScale;
		Camera.main.orthographicSize = _pixelHeight / 2f / Futile.displayScale;
		// Always passes false. In Futile the flag says the resize came from a change of
		// orientation, and this stub tracks none.
		if (shouldSignal && SignalResize != null)
		{
			SignalResize(false);
		}
	}
}
