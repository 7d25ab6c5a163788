/*
 * Picks invisible collision shapes and animated display sprites for monsters, bosses and
 * projectiles, keyed by the same kind of type string. CMonsterCollider is a sprite with alpha 0:
 * its Reset reads _type, chooses a collision element from the Futile atlas manager, sets a scale,
 * and for some types moves the sprite by a local x/y offset. After that, projectile types get a
 * larger scale when Main._platformPC is false. CMonsterItem builds one or two CAnimatedSprite
 * instances for a name and exposes them as properties; names with no case leave both null.
 */
using System;
using UnityEngine;

/// <summary>
/// The sprite is drawn but never seen, because Reset sets alpha to 0, so only its element shape,
/// scale and offset matter to whatever tests collisions against it.
/// </summary>
public class CMonsterCollider : FSprite
{
	/// <summary>
	/// The base starts on the "blank" element. The default empty type matches no branch in Reset,
	/// so such a collider keeps "blank" at scale 1.
	/// </summary>
	public CMonsterCollider ( string type = "") : base("blank")
	{
		// _type must be assigned before Reset runs, because Reset chooses everything from it.
		_type = type;
		Reset();
	}

	/// <summary>
	/// Because the setter is public, a caller can change the type and call Reset again to reshape
	/// an existing collider.
	/// </summary>
	public string _type {get; set;}

	/// <summary>
	/// Sets alpha and scale on every call. x and y are written only by branches that have an
	/// offset, so types without one keep their current position. _type must not be null: the ==
	/// checks let null fall through, but the Contains call at the end would throw
	/// NullReferenceException.
	/// </summary>
	public void Reset()
	{
		FAtlasManager _atlasManager = Futile.atlasManager;
		// Scale goes back to 1 first, so the projectile multiplier below never compounds across
		// repeated Reset calls.
		alpha = 0.0f;
		scale = 1.0f;

		// The first matching branch wins and no later branch is checked. An unmatched string
		// leaves the element as it was before the call.
		if (_type == "slime") 
		{
			element = _atlasManager.GetElementWithName("collision-slime-1");
		}
		else if (_type == "slimebabby")
		{
			element = _atlasManager.GetElementWithName("collision-slime-1");
			// This uses the slime shape scaled by resource scale, unlike the other branches, which
			// keep 1. For example, resourceScale 2 gives 0.5 × 2 = 1.0, and resourceScale 1 gives
			// 0.5.
			scale =0.5f*Futile.resourceScale;
		}
		else if (_type == "medipus")
		{
			element = _atlasManager.GetElementWithName("collision-medipus-1");
			// The offsets in these branches move the shape relative to the collider's parent.
			// Here, medipus sits 12 units up.
			y = 12.0f;
		}
		else if (_type == "buzz")
		{
			element = _atlasManager.GetElementWithName("collision-buzz-1");
		}		
		else if (_type == "flydaddy")
		{
			element = _atlasManager.GetElementWithName("collision-flydaddy-1");
			y = -5.0f;
		}
		else if (_type == "flybabby")
		{
			element = _atlasManager.GetElementWithName("collision-flybabby-1");
			x = 1.0f; 
			y = -2.0f;
		}
		else if (_type == "swarmlord")
		{
			element = _atlasManager.GetElementWithName("collision-swarmlord-1");
			x = -19.0f;
			y = 14.0f;
		}	
		else if (_type == "gasbag")
		{
			element = _atlasManager.GetElementWithName("collision-gasbag-1");
		}
		else if (_type == "gasbaron")
		{
			element = _atlasManager.GetElementWithName("collision-gasbaron-1");
			x = -1.0f;
			y = 19.0f;
		}
		else if (_type == "shockjockey")
		{
			element = _atlasManager.GetElementWithName("collision-shockjockey-1");
			y = -15.0f;
		}
		else if (_type == "stormrider")
		{
			element = _atlasManager.GetElementWithName("collision-stormrider-1");
			y = -15.0f;
		}	
		else if (_type == "projectile-shock")
		{
			element = _atlasManager.GetElementWithName("collision-projectile-shock-1");
		}
		else if (_type == "projectile-fireball1" || 
				 _type == "projectile-fireball2" || 
				 _type == "projectile-fireball3" || 
				 _type == "projectile-fireball4")
		{
			// All four fireball variants share one collision shape.
			element = _atlasManager.GetElementWithName("collision-projectile-fireball-1");
		}					
		else if (_type == "lizard")
		{
			element = _atlasManager.GetElementWithName("collision-lizard-1");
		}	
		else if (_type == "salamander")
		{
			element = _atlasManager.GetElementWithName("collision-salamander-1");
		}
		else if (_type == "soulcagesilver")
		{
			element = _atlasManager.GetElementWithName("collision-soulcagesilver-1");
		}
		else if (_type == "soulcagegold")
		{
			element = _atlasManager.GetElementWithName("collision-soulcagegold-1");
		}
		else if (_type == "novawasp")
		{
			element = _atlasManager.GetElementWithName("collision-novawasp-1");
		}
		else if (_type == "novabeetle")
		{
			element =  _atlasManager.GetElementWithName("collision-novabeetle-1");
		}
		else if (_type == "boss1")
		{
			element = _atlasManager.GetElementWithName("collision-boss1-1");
			x = -77.0f;
			y = 58.0f;
		}
		else if (_type == "boss1Alt")
		{
			element = _atlasManager.GetElementWithName("collision-boss1Alt-1");
			y = -35.0f;
		}
		else if (_type == "boss2")
		{
			element = _atlasManager.GetElementWithName("collision-boss2-1");
			y = -20.0f;
		}
		else if (_type == "boss2Alt")
		{
			element = _atlasManager.GetElementWithName("collision-boss2Alt-1");
		}
		else if (_type == "boss3")
		{
			element = _atlasManager.GetElementWithName("collision-boss3-1");
			y = 40.0f;
		}
		else if (_type == "boss3Alt")
		{
			element = _atlasManager.GetElementWithName("collision-boss3Alt-1");
			y = 30.0f;
		}
		else if (_type == "boss4" || _type == "boss4clone")
		{
			// The clone shares the boss4 shape and offset. The Alt branch below pairs boss4Alt
			// with boss4cloneAlt in the same way.
			element = _atlasManager.GetElementWithName("collision-boss4-1");
			y = -30.0f;
		}
		else if (_type == "boss4Alt" || _type == "boss4cloneAlt")
		{
			element = _atlasManager.GetElementWithName("collision-boss4Alt-1");
			y = -60.0f;
		}
		else if (_type == "boss5" || _type == "boss5Alt")
		{
			// boss5 and boss5Alt get an identical shape and the same offset of (-5, 68).
			element = _atlasManager.GetElementWithName("collision-boss5-1");
			x = -5.0f;
			y = 68.0f;
		}
		else if (_type == "boss5-2" || _type == "boss5-2Alt")
		{
			// This element name follows the "collision-enemy-" pattern rather than
			// "collision-...-1" like the other branches.
			element = _atlasManager.GetElementWithName("collision-enemy-boss5b");
			y = 25.0f;
		}		
		else if (_type == "projectile-boss1")
		{
			// Each of the five boss projectiles reuses the shock projectile's collision shape.
			element = _atlasManager.GetElementWithName("collision-projectile-shock-1");
		}
		else if (_type == "projectile-boss2")
		{
			element = _atlasManager.GetElementWithName("collision-projectile-shock-1");
		}	
		else if (_type == "projectile-boss3")
		{
			element = _atlasManager.GetElementWithName("collision-projectile-shock-1");
		}
		else if (_type == "projectile-boss4")
		{
			element = _atlasManager.GetElementWithName("collision-projectile-shock-1");
		}
		else if (_type == "projectile-boss5")
		{
			element = _atlasManager.GetElementWithName("collision-projectile-shock-1");
		}

		// PLATFORM OVERRIDES
		if (!Main._platformPC && _type.Contains("projectile"))
		{
			// This runs after the type branch, so every type containing "projectile" (shock,
			// fireballs, boss projectiles) grows from scale 1 to 1.5 off PC. Other types are left
			// as the branch set them.
			scale *= 1.5f;
		}
	}
}

/// <summary>
/// Holds the animated sprites for one monster name. It only constructs them; positioning and adding
/// them to the display are up to the caller.
/// </summary>
public class CMonsterItem
{
	/// <summary>
	/// scale is passed to every sprite created here. Both properties start null, so a name with no
	/// case yields an item whose sprites are both null, and callers must check before use.
	/// </summary>
	public CMonsterItem ( string name, float scale = 1) 
	{
		_animatedSprite = null;
		_animatedSpriteAlt = null;
		
		// No default case exists, and names such as slimebabby, fireballs, Alt bosses and boss5-2,
		// which CMonsterCollider handles, produce no sprite here.
		switch (name)
			{
			case "slime": 
				_animatedSprite = new CAnimatedSprite(4, "enemy-slime", false, true, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f ,scale, false, false, 0f, 0, 0, 0, false, 0);
				break;
			case "medipus": 
				_animatedSprite = new CAnimatedSprite(4, "enemy-medipus", false, true, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;
			case "buzz": 
				_animatedSprite = new CAnimatedSprite(4, "enemy-buzz", false, true, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;
			case "flydaddy": 
				_animatedSprite = new CAnimatedSprite(4, "enemy-flydaddy", false, true, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;
			case "flybabby": 
				_animatedSprite = new CAnimatedSprite(1, "enemy-flybabby", false, false, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, true, 0f, 0, 0, 0, false, 0);
				break;
			case "swarmlord": 
				_animatedSprite = new CAnimatedSprite(6, "enemy-swarmlord", true, false, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;
			case "gasbag": 
				_animatedSprite = new CAnimatedSprite(7, "enemy-gasbag", true, false, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;	
			case "gasbaron": 
				_animatedSprite = new CAnimatedSprite(7, "enemy-gasbaron", true, false, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;
			case "shockjockey": 
				_animatedSprite = new CAnimatedSprite(5, "enemy-shockjockey", true, false, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 10, 0, 0, false, 0);
				break;
			case "stormrider": 
				_animatedSprite = new CAnimatedSprite(5, "enemy-stormrider", true, false, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 10, 0, 0, false, 0);
				break;

			case "projectile-shock": 
				// projectile-shock builds exactly the same sprite as stormrider, with the same
				// frame argument and the "enemy-stormrider" name.
				_animatedSprite = new CAnimatedSprite(5, "enemy-stormrider", true, false, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 10, 0, 0, false, 0);
				break;
			case "lizard": 
				_animatedSprite = new CAnimatedSprite(4, "enemy-lizard", false, true, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;
			case "salamander": 
				_animatedSprite = new CAnimatedSprite(4, "enemy-salamander", false, true, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;
			case "soulcagesilver": 
				_animatedSprite = new CAnimatedSprite(21, "enemy-soulcagesilver", true, false, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;
			case "soulcagegold": 
				_animatedSprite = new CAnimatedSprite(21, "enemy-soulcagegold", true, false, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;
			case "novawasp": 
				_animatedSprite = new CAnimatedSprite(6, "enemy-novawasp", true, false, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;
			case "novabeetle": 
				_animatedSprite = new CAnimatedSprite(6, "enemy-novabeetle", true, false, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;
			case "boss1": 
				_animatedSprite = new CAnimatedSprite(12, "enemy-boss1", true, false, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;
			case "boss2": 
				_animatedSprite = new CAnimatedSprite(13, "enemy-boss2", true, false, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;
			case "boss3": 
				_animatedSprite = new CAnimatedSprite(8, "enemy-boss3", true, false, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				// boss3 is the only name that also fills the alternate sprite, using the
				// "enemy-boss3-lit" frames.
				_animatedSpriteAlt = new CAnimatedSprite(17, "enemy-boss3-lit", true, false, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;
			case "boss4":
				_animatedSprite = new CAnimatedSprite(16, "enemy-boss4", true, false, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;				
			case "boss5":
				_animatedSprite = new CAnimatedSprite(3, "enemy-boss5", false, true, .05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, scale, false, false, 0f, 0, 0, 0, false, 0);
				break;
			}
	}

	/// <summary>
	/// This is the main animated sprite for the name, or null when the name matched no case.
	/// </summary>
	public CAnimatedSprite _animatedSprite {get; set;}
	/// <summary>
	/// This is a second sprite that is set only for boss3 and null for every other name.
	/// </summary>
	public CAnimatedSprite _animatedSpriteAlt {get; set;}
}
