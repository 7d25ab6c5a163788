// Stand-in for Futile (2D framework; drawing not rebuilt, scene graph kept): FNode, the base of every node:
// its transform, visibility, place in its container and on the stage.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FNode
{
	// Counts the stage's redraws; a node remembers the last one it was redrawn in, so that it gets one a frame.
	internal static int _redrawFrameCount;
	internal int _redrawFrame;

	private float _x;
	private float _y;
	private float _rotation;
	private float _scaleX = 1f;
	private float _scaleY = 1f;
	private float _alpha = 1f;
	private bool _isVisible = true;
	internal FContainer _container;

	// The stage this node is on, null while it is off the stage.
	protected FStage _stage;

	public float x { get { return _x; } set { _x = value; } }
	public float y { get { return _y; } set { _y = value; } }

	// Degrees, clockwise.
	public float rotation { get { return _rotation; } set { _rotation = value; } }

	public float scaleX { get { return _scaleX; } set { _scaleX = value; } }
	public float scaleY { get { return _scaleY; } set { _scaleY = value; } }

	// Sets both scales; reads scaleX.
	public float scale
	{
		get { return _scaleX; }
		set
		{
			_scaleX = value;
			_scaleY = value;
		}
	}

	// Opacity, 0..1 (multiplied down the tree when drawn).
	public float alpha { get { return _alpha; } set { _alpha = Math.Max(0f, Math.Min(1f, value)); } }

	public bool isVisible { get { return _isVisible; } set { _isVisible = value; } }

	public FContainer container { get { return _container; } }

	public FStage stage { get { return _stage; } }

	public Vector2 GetPosition()
	{
		return new Vector2(_x, _y);
	}

	public void SetPosition(Vector2 position)
	{
		_x = position.x;
		_y = position.y;
	}

	public void SetPosition(float newX, float newY)
	{
		_x = newX;
		_y = newY;
	}

	// A point in this node's space, in the stage's parent space (the screen, in points): through this node
	// and every container above it, each scaling, then turning clockwise, then moving.
	public Vector2 LocalToGlobal(Vector2 localPoint)
	{
		Vector2 point = localPoint;
		for (FNode node = this; node != null; node = node._container)
		{
			point = node.ToParent(point);
		}
		return point;
	}

	// The inverse of LocalToGlobal.
	public Vector2 GlobalToLocal(Vector2 globalPoint)
	{
		List<FNode> chain = new List<FNode>();
		for (FNode node = this; node != null; node = node._container)
		{
			chain.Add(node);
		}
		Vector2 point = globalPoint;
		for (int i = chain.Count - 1; i >= 0; i--)
		{
			point = chain[i].FromParent(point);
		}
		return point;
	}

	private Vector2 ToParent(Vector2 point)
	{
		float px = point.x * _scaleX;
		float py = point.y * _scaleY;
		float radians = _rotation * Mathf.Deg2Rad;
		float cos = Mathf.Cos(radians);
		float sin = Mathf.Sin(radians);
		return new Vector2(px * cos + py * sin + _x, -px * sin + py * cos + _y);
	}

	private Vector2 FromParent(Vector2 point)
	{
		float px = point.x - _x;
		float py = point.y - _y;
		float radians = _rotation * Mathf.Deg2Rad;
		float cos = Mathf.Cos(radians);
		float sin = Mathf.Sin(radians);
		return new Vector2((px * cos - py * sin) / _scaleX, (px * sin + py * cos) / _scaleY);
	}

	// To the end of its container's children (drawn on top).
	public void MoveToFront()
	{
		if (_container != null)
		{
			_container.MoveChild(this, true);
		}
	}

	// To the start of its container's children (drawn behind).
	public void MoveToBack()
	{
		if (_container != null)
		{
			_container.MoveChild(this, false);
		}
	}

	public void RemoveFromContainer()
	{
		if (_container != null)
		{
			_container.RemoveChild(this);
		}
	}

	// Called when this node, or a container above it, is added to the stage.
	public virtual void HandleAddedToStage()
	{
		_stage = _container != null ? _container.stage : null;
	}

	// Called when this node, or a container above it, leaves the stage.
	public virtual void HandleRemovedFromStage()
	{
		_stage = null;
	}

	// Called once a frame for every node on the stage.
	public virtual void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
	{
	}
}
