// Stand-in for Futile (2D framework; drawing not rebuilt, scene graph kept): FTouch, FMultiTouchableInterface
// and FTouchManager, which turns the mouse into touches and hands them to the multi-touch targets and buttons.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FTouch
{
	// In stage points (origin at the screen centre, y up).
	public Vector2 position;
	public Vector2 deltaPosition;
	public TouchPhase phase;
}

public interface FMultiTouchableInterface
{
	void HandleMultiTouch(FTouch[] touches);
}

public class FTouchManager
{
	private List<FMultiTouchableInterface> _multiTouchTargets = new List<FMultiTouchableInterface>();
	private Vector2 _lastPosition;
	private FButton _touchedButton;

	internal FTouchManager()
	{
	}

	public void AddMultiTouchTarget(FMultiTouchableInterface target)
	{
		if (target != null && !_multiTouchTargets.Contains(target))
		{
			_multiTouchTargets.Add(target);
		}
	}

	public void RemoveMultiTouchTarget(FMultiTouchableInterface target)
	{
		_multiTouchTargets.Remove(target);
	}

	// Once a frame (Futile.Update): the mouse's left button is the one touch there is.
	internal void Update()
	{
		Vector3 mouse = Input.mousePosition;
		Vector2 position = new Vector2((mouse.x - Screen.width / 2f) / Futile.displayScale, (mouse.y - Screen.height / 2f) / Futile.displayScale);
		Vector2 delta = new Vector2(position.x - _lastPosition.x, position.y - _lastPosition.y);
		_lastPosition = position;

		FTouch touch = null;
		if (Input.GetMouseButtonDown(0))
		{
			touch = NewTouch(position, new Vector2(0f, 0f), TouchPhase.Began);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			touch = NewTouch(position, delta, TouchPhase.Ended);
		}
		else if (Input.GetMouseButton(0))
		{
			touch = NewTouch(position, delta, (delta.x != 0f || delta.y != 0f) ? TouchPhase.Moved : TouchPhase.Stationary);
		}
		if (touch == null)
		{
			return;
		}

		FTouch[] touches = new FTouch[] { touch };
		FMultiTouchableInterface[] targets = _multiTouchTargets.ToArray();
		foreach (FMultiTouchableInterface target in targets)
		{
			if (_multiTouchTargets.Contains(target))
			{
				target.HandleMultiTouch(touches);
			}
		}

		if (touch.phase == TouchPhase.Began)
		{
			_touchedButton = FindButtonAt(touch.position);
			if (_touchedButton != null)
			{
				_touchedButton.HandleTouchBegan();
			}
		}
		else if (touch.phase == TouchPhase.Ended && _touchedButton != null)
		{
			FButton button = _touchedButton;
			_touchedButton = null;
			if (button.stage != null)
			{
				button.HandleTouchEnded(touch.position);
			}
		}
	}

	private static FTouch NewTouch(Vector2 position, Vector2 deltaPosition, TouchPhase phase)
	{
		FTouch touch = new FTouch();
		touch.position = position;
		touch.deltaPosition = deltaPosition;
		touch.phase = phase;
		return touch;
	}

	// The topmost (last drawn) enabled, visible button on the stage whose sprite is under the point.
	private static FButton FindButtonAt(Vector2 globalPoint)
	{
		FButton found = null;
		FindButtonAt(Futile.stage, globalPoint, ref found);
		return found;
	}

	private static void FindButtonAt(FNode node, Vector2 globalPoint, ref FButton found)
	{
		if (node == null || !node.isVisible)
		{
			return;
		}
		FButton button = node as FButton;
		if (button != null && button.isEnabled && button.HitTest(globalPoint))
		{
			found = button;
		}
		FContainer container = node as FContainer;
		if (container != null)
		{
			int count = container.GetChildCount();
			for (int i = 0; i < count; i++)
			{
				FindButtonAt(container.GetChildAt(i), globalPoint, ref found);
			}
		}
	}
}
