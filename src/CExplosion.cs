/*
 * Holds the data for one explosion: damage, radius, position, owner and flags given by the caller,
 * plus an effect color and particle name that the constructor picks from the type string. Unknown
 * or empty types fall back to a white color and "white" particles. Both status flags start true.
 */
using UnityEngine;

public class CExplosion
{
	/// <summary>
	/// Every argument except player has a default, so CExplosion(player) makes a zero-damage,
	/// zero-radius explosion at the origin with the white default effect.
	/// </summary>
	public CExplosion(CPlayer player, float damage=0, float radius=0, float posX=0, float posY=0, bool isPlayer=false, 
	string type="", bool hitMonster=false)
	{
		_damage = damage;
		_radius = radius;
		_posX = posX;
		_posY = posY;
		_statusMonster = true;
		_statusUpdate = true;
		_isPlayer = isPlayer;
		_player = player;
		_type = type;
		_hitMonster = hitMonster;

		// The particle name is chosen separately from the color, so the two can differ. Orbital,
		// polaris and soulcagesilver all use "bluelight" particles, while their colors are cyan,
		// cyan and purple.
		switch(type)
		{
			case "godhand":
				_colorEffect = new CColor("pink-dark").color;
				_particleType = "purple";
			break;
			case "missile":
				_colorEffect = new CColor("yellow").color;
				_particleType = "yellow";
			break;				
			case "nuke":
				_colorEffect = new CColor("lime").color;
				_particleType = "lime";
			break;			
			case "prox":
				_colorEffect = new CColor("pink").color;
				_particleType = "pink";		
			break;				
			case "orbital":
				_colorEffect = new CColor("cyan").color;
				_particleType = "bluelight";				
			break;
			case "swarmer":
				_colorEffect = new CColor("pink").color;
				_particleType = "pink";
			break;				
			case "sentry":
				_colorEffect = new CColor("green").color;
				_particleType = "green";				
			break;		
			case "polaris":
				_colorEffect = new CColor("cyan").color;
				_particleType = "bluelight";				
			break;		
			case "bomb":
				_colorEffect = new CColor("red").color;
				_particleType = "red";				
			break;
			case "soulcagesilver":
				_colorEffect = new CColor("purple").color;
				_particleType = "bluelight";				
			break;			
			case "soulcagegold":
				_colorEffect = new CColor("orange").color;
				_particleType = "orange";				
			break;
			case "gasbag":
				_colorEffect = new CColor("orange").color;
				_particleType = "orange";				
			break;					
			case "gasbaron":
				_colorEffect = new CColor("cyan").color;
				_particleType = "cyan";				
			break;
			default:
				_colorEffect = new CColor("white").color;	
				_particleType = "white";				
			break;
		}
	}
	

	public float _damage{ get; set; }
	public float _radius{ get; set; }
	public float _posX{ get; set; }
	public float _posY{ get; set; }
	public bool _statusMonster{ get; set; }
	public bool _statusUpdate{ get; set; }
	public bool _isPlayer{ get; set; }
	/// <summary>
	/// Stores whatever the caller passes; nothing here checks it for null.
	/// </summary>
	public CPlayer _player{ get; set; }
	public string _type{ get; set; }
	public Color _colorEffect{ get; set; }
	public string _particleType{ get; set; }
	public bool _hitMonster{get; set; }
}
