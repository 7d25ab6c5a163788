// Stand-in for Futile (2D framework; drawing not rebuilt, scene graph kept): FSprite, a node showing one atlas
// element; its size and rects come from the element (a blank placeholder here).
using System;
using System.Collections.Generic;
using UnityEngine;

public class FSprite : FNode
{
	private FAtlasElement _element;
	private Color _color = Color.white;
	private float _anchorX = 0.5f;
	private float _anchorY = 0.5f;
	private Rect _localRect;

	public FSprite(string elementName)
	{
		SetElementByName(elementName);
	}

	public FAtlasElement element
	{
		get { return _element; }
		set
		{
			_element = value;
			UpdateLocalVertices();
		}
	}

	public void SetElementByName(string elementName)
	{
		FAtlasManager atlasManager = Futile.atlasManager != null ? Futile.atlasManager : FAtlasManager._fallback;
		element = atlasManager.GetElementWithName(elementName);
	}

	public Color color { get { return _color; } set { _color = value; } }

	// Shown size: the element's size times the scale; setting it changes the scale (a mirrored sprite stays mirrored).
	public float width
	{
		get { return _element._width * Math.Abs(scaleX); }
		set { scaleX = (scaleX < 0f ? -value : value) / _element._width; }
	}

	public float height
	{
		get { return _element._height * Math.Abs(scaleY); }
		set { scaleY = (scaleY < 0f ? -value : value) / _element._height; }
	}

	// Pivot, 0..1 of the element's size (0.5 = centre).
	public float anchorX
	{
		get { return _anchorX; }
		set
		{
			_anchorX = value;
			UpdateLocalVertices();
		}
	}

	public float anchorY
	{
		get { return _anchorY; }
		set
		{
			_anchorY = value;
			UpdateLocalVertices();
		}
	}

	// The quad in the sprite's own space: moved by the anchor, not scaled.
	public Rect textureRect { get { return _localRect; } }

	public Rect localRect { get { return _localRect; } }

	public virtual void UpdateLocalVertices()
	{
		float elementWidth = _element._width;
		float elementHeight = _element._height;
		_localRect = new Rect(-_anchorX * elementWidth, -_anchorY * elementHeight, elementWidth, elementHeight);
	}
}
