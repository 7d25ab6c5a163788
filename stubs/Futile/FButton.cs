// Stand-in for Futile (2D framework; drawing not rebuilt, scene graph kept): FButton, a container with a sprite
// (and an optional label) that takes the touches landing on its sprite and signals press and release.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FButton : FContainer
{
	public delegate void ButtonSignalDelegate(FButton button);

	public event ButtonSignalDelegate SignalPress;
	public event ButtonSignalDelegate SignalRelease;
	public event ButtonSignalDelegate SignalReleaseOutside;

	// The sprite's element when up, and while a touch holds the button down.
	protected FAtlasElement _upElement;
	protected FAtlasElement _downElement;

	// Free for the game's own use.
	public int _dataInt;

	private FSprite _sprite;
	private FLabel _label;
	private bool _isEnabled = true;

	public FButton(string upElementName)
	{
		_sprite = new FSprite(upElementName);
		_upElement = _sprite.element;
		_downElement = _sprite.element;
		AddChild(_sprite);
	}

	public FSprite sprite { get { return _sprite; } }

	// Null until AddLabel.
	public FLabel label { get { return _label; } }

	// A disabled button takes no touches.
	public bool isEnabled { get { return _isEnabled; } set { _isEnabled = value; } }

	public float anchorX { get { return _sprite.anchorX; } set { _sprite.anchorX = value; } }
	public float anchorY { get { return _sprite.anchorY; } set { _sprite.anchorY = value; } }

	public FLabel AddLabel(string fontName, string text)
	{
		return AddLabel(fontName, text, Color.white);
	}

	// A label centred on the button's origin, on top of its sprite (it replaces an earlier one).
	public FLabel AddLabel(string fontName, string text, Color color)
	{
		if (_label != null)
		{
			RemoveChild(_label);
		}
		_label = new FLabel(fontName, text);
		_label.color = color;
		AddChild(_label);
		return _label;
	}

	// A touch ending on the button without a touch (keyboard or controller confirm): the release signal.
	public void HandleFakeTouchEnded()
	{
		ShowElement(_upElement);
		if (SignalRelease != null)
		{
			SignalRelease(this);
		}
	}

	// Whether a point on the screen (stage points) falls inside the sprite's rect.
	internal bool HitTest(Vector2 globalPoint)
	{
		return _sprite.localRect.Contains(_sprite.GlobalToLocal(globalPoint));
	}

	internal void HandleTouchBegan()
	{
		ShowElement(_downElement);
		if (SignalPress != null)
		{
			SignalPress(this);
		}
	}

	internal void HandleTouchEnded(Vector2 globalPoint)
	{
		ShowElement(_upElement);
		if (HitTest(globalPoint))
		{
			if (SignalRelease != null)
			{
				SignalRelease(this);
			}
		}
		else if (SignalReleaseOutside != null)
		{
			SignalReleaseOutside(this);
		}
	}

	private void ShowElement(FAtlasElement shownElement)
	{
		if (shownElement != null && _sprite.element != shownElement)
		{
			_sprite.element = shownElement;
		}
	}
}
