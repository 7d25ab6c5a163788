// Stand-in for Futile (2D framework; drawing not rebuilt, scene graph kept): FLabel, a node showing a line
// (or lines) of text in a font registered with FAtlasManager.LoadFont, and FLabelAlignment.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum FLabelAlignment
{
	Center,
	Left,
	Right
}

public class FLabel : FNode
{
	private string _fontName;
	private string _text;
	private Color _color = Color.white;
	private float _anchorX = 0.5f;
	private float _anchorY = 0.5f;
	private FLabelAlignment _alignment = FLabelAlignment.Center;

	public FLabel(string fontName, string text)
	{
		_fontName = fontName;
		_text = text != null ? text : string.Empty;
	}

	public string text { get { return _text; } set { _text = value != null ? value : string.Empty; } }

	public Color color { get { return _color; } set { _color = value; } }

	// Pivot of the text block, 0..1.
	public float anchorX { get { return _anchorX; } set { _anchorX = value; } }
	public float anchorY { get { return _anchorY; } set { _anchorY = value; } }

	// How the lines of the block line up with each other.
	public FLabelAlignment alignment { get { return _alignment; } set { _alignment = value; } }
}
