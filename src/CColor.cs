/*
 * Maps a color name to a Unity Color through one switch, with channels written as 0–255 values
 * divided by 255 to fit Unity's 0–1 range. Callers build a throwaway instance and read its color
 * property, as CBulletSprite and CExplosion do. Only brown, gray, liquid1, liquid3, liquid4 and
 * liquid5 pass the alpha argument. Every other entry uses the three-argument constructor, which
 * gives alpha 1. Names match exactly and case-sensitively. A name with no case leaves color at
 * default(Color), all channels zero, which is transparent black.
 */
using UnityEngine;

public class CColor
{
	/// <summary>
	/// alpha defaults to 1, so a caller who omits it gets opaque results even from the entries that
	/// pass it.
	/// </summary>
	public CColor(string name, float alpha=1)
	{
		switch(name)
		{
		case "aqua":
			// Example: 200.0f/255.0f is about 0.784, the 0–1 form of channel value 200.
			color = new Color(0, 1, 200.0f/255.0f);
			break;
		case "black":
			color = new Color(0, 0, 0);
			break;
		case "blue":
			color = new Color(0, 200.0f/255.0f, 1);
			break;
		case "blue-light":
			color = new Color(100.0f/255.0f, 200.0f/255.0f, 1f);
			break;
		case "brown":
			// Passes alpha as the fourth channel, so CColor("brown", 0.5f) gives a
			// half-transparent brown.
			color = new Color(140.0f/255.0f, 100.0f/255.0f, 70.0f/255.0f, alpha);
			break;
		case "cyan":
			color = new Color(0, 1, 1);
			break;
		case "elf":
			color = new Color(41f/255.0f, 164.0f/255.0f, 60.0f/255.0f);
			break;
		case "forest":
			color = new Color(100.0f/255.0f, 170.0f/255.0f, 15.0f/255.0f);
			break;
		case "gray":
			// All three channels are 240/255, about 0.94, a near-white gray; it takes alpha.
			color = new Color(240.0f/255.0f, 240.0f/255.0f, 240.0f/255.0f, alpha);
			break;
		case "green":
			color = new Color(0, 1, 0);
			break;
		case "green-glow":
			color = new Color(0, 1, 100.0f/255.0f);
			break;
		case "green-car-1":
			color = new Color(0, 1, 140.0f/255.0f);
			break;
		case "green-car-2":
			color = new Color(140.0f/255.0f, 1, 60.0f/255.0f);
			break;
		case "green-menu":
			color = new Color(5.0f/255.0f, 221.0f/255.0f, 51.0f/255.0f);
			break;
		case "lightening":
			color = new Color(0, 1.0f, 240.0f/255.0f);
			break;
		case "lime":
			color = new Color(200.0f/255.0f, 1, 0);
			break;
		case "magenta":
			color = new Color(1, 30.0f/255.0f, 0);
			break;
		case "muscle":
			color = new Color(0, 160.0f/255.0f, 90.0f/255.0f);
			break;
		case "orange":
			color = new Color(1, 155.0f/255.0f, 0);
			break;
		case "orange-red":
			color = new Color(1, 130.0f/255.0f, 0);
			break;
		case "orange-car":
			color = new Color(1, 140.0f/255.0f, 0);
			break;
		case "orange-light":
			color = new Color(1, 190.0f/255.0f, 0);
			break;
		case "orange-hud":
			color = new Color(248.0f/255.0f,149.0f/255.0f,42.0f/255.0f);	
			break;
		case "pea":
			color = new Color(160.0f/255.0f, 190.0f/255.0f, 0);
			break;
		case "pink":
			color = new Color(1, 0, 175.0f/255.0f);
			break;
		case "pink-dark":
			color = new Color(235.0f/255.0f, 140.0f/255.0f, 1.0f);
			break;
		case "pink-light":
			color = new Color(1.0f, 190.0f/255.0f, 215.0f/255.0f);
			break;
		case "porky":
			color = new Color(220.0f/255.0f, 123.0f/255.0f, 123.0f/255.0f);
			break;
		case "purple":
			color = new Color(130.0f/255.0f, 0f, 1.0f);
			break;
		case "purple-special":
			color = new Color(200.0f/255.0f, 0f, 1.0f);
			break;
		case "purple-pink":
			color = new Color(230.0f/255.0f, 140.0f/255.0f, 1.0f);
			break;
		case "red":
			color = new Color(1, 0, 0);
			break;	
		case "red-orange":
			color = new Color(1, 80.0f/255.0f, 0);
			break;
		case "white":
			color = new Color(1, 1, 1);
			break;	
		case "yellow":
			color = new Color(1, 240.0f/255.0f, 0);
			break;	
		case "yellow-car-1":
			color = new Color(240.0f/255.0f, 1, 0);
			break;															
		case "yellow-car-2":
			color = new Color(1, 220.0f/255.0f, 0);
			break;
		case "multi1":
			color = new Color(0, 175.0f/255.0f, 1.0f);
			break;
		case "multi2":
			color = new Color(40.0f/255.0f, 1.0645162f, 1.0f);
			break;
		case "multi3":
			color = new Color(125.0f/255.0f, 145.0f/255.0f, 1.0f);
			break;	
		case "multi4":
			color = new Color(170.0f/255.0f, 80.0f/255.0f, 1.0f);
			break;	
		case "multi5":
			color = new Color(220.0f/255.0f, 55.0f/255.0f, 1.0f);
			break;	
		case "vehicle1":
			// Same channels as red, and vehicle2 matches orange. These are separate literals, so
			// editing one key does not change its twin.
			color = new Color(1.0f, 0, 0);
			break;
		case "vehicle2":
			color = new Color(1, 155.0f/255.0f, 0);
			break;
		case "vehicle3":
			color = new Color(1.0f, 1.0625f, 0);
			break;	
		case "vehicle4":
			color = new Color(125.0f/255.0f, 240.0f/255.0f, 0);
			break;	
		case "vehicle5":
			color = new Color(0, 1.0f, 150.0f/255.0f);
			break;	
		case "vehicle6":
			color = new Color(0, 230.0f/255.0f, 240.0f/255.0f);
			break;
		case "vehicle7":
			color = new Color(130.0f/255.0f, 170.0f/255.0f, 1.0f);
			break;
		case "vehicle8":
			color = new Color(210.0f/255.0f, 135.0f/255.0f, 1.0f);
			break;
		case "vehicle9":
			color = new Color(1.0f, 150.0f/255.0f, 220.0f/255.0f);
			break;
		case "vehicle10":
			color = new Color(220.0f/255.0f, 220.0f/255.0f, 240.0f/255.0f);
			break;
		case "liquid1":
			// The liquid entries take alpha, so callers can draw them see-through.
			color = new Color(90.0f/255.0f, 200.0f/255.0f, 150.0f/255.0f, alpha);
			break;	
		case "liquid3":
			color = new Color(70.0f/255.0f, 110.0f/255.0f, 150.0f/255.0f, alpha);
			break;
		case "liquid4":
			color = new Color(1, 180.0f/255.0f, 0, alpha);
			break;
		case "liquid5":
			color = new Color(0, 1, 0, alpha);
			break;	
		case "projectile-shock":
			// Same value as cyan, kept as its own key.
			color = new Color(0, 1, 1);
			break;	
		case "projectile-boss1":
			color = new Color(205.0f/255.0f, 0, 1);
			break;	
		case "projectile-boss2":
			color = new Color(1, 0, 190.0f/255.0f);
			break;	
		case "projectile-boss3":
			color = new Color(1, 1, 0);
			break;		
		case "projectile-boss4":
			color = new Color(0, 120.0f/255.0f, 1.0f);
			break;		
		case "projectile-boss5":
			color = new Color(0, 1, 170.0f/255.0f);
			break;
		case "logo-bg":
			color = new Color(60.0f/255.0f, 67.0f/255.0f, 73.0f/255.0f);
			break;

		}
	}
	
	/// <summary>
	/// Set once by the constructor. The public setter lets a caller overwrite it, and because Color
	/// is a struct, the getter returns a copy.
	/// </summary>
	public Color color{get; set;}
}
