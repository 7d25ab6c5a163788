// Stand-in for Futile (2D framework; drawing not rebuilt, scene graph kept): FAtlasManager and FAtlasElement.
// There is no art here: every element name gives a blank placeholder element of a fixed size.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FAtlasElement
{
	// Size of every placeholder element, in points.
	internal const float PlaceholderSize = 32f;

	public string name;

	internal float _width = PlaceholderSize;
	internal float _height = PlaceholderSize;

	internal FAtlasElement(string elementName)
	{
		name = elementName;
	}
}

public class FAtlasManager
{
	// Used by sprites made before Futile.Init.
	internal static FAtlasManager _fallback = new FAtlasManager();

	private Dictionary<string, FAtlasElement> _elements = new Dictionary<string, FAtlasElement>();

	internal FAtlasManager()
	{
	}

	// There is no art to load or unload.
	public void LoadAtlas(string atlasPath)
	{
	}

	public void UnloadAtlas(string atlasPath)
	{
	}

	public void LoadFont(string name, string elementName, string configPath, float offsetX, float offsetY)
	{
	}

	// The same element object for the same name, every time.
	public FAtlasElement GetElementWithName(string name)
	{
		FAtlasElement element;
		if (!_elements.TryGetValue(name, out element))
		{
			element = new FAtlasElement(name);
			_elements[name] = element;
		}
		return element;
	}
}
