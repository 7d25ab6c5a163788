using System;
using UnityEngine;

/// <summary>
/// Lock crate that drifts along _radians. A powerup inside it moves at this _moveSpeed.
/// </summary>
public class CPowerupCrate : FSprite
{
	// Properties
	public float _moveSpeed {get;set;}
	public float _radians {get;set;}

	// Types
	public string _type {get;set;}
	public float _healthMax {get;set;}
	public float _health {get;set;}
	public bool _active {get;set;}
	public float _posY;

	public CPowerupCrate(float radians = 0, string type = "normal"): base("blank")
	{
		// Set Properties
		this._type = type;

		// Movement
		this._moveSpeed = 75.0f;

		// Determine Movement
		this._active = false;
		if(Main._platformPC)
		{
			// On PC the speed becomes 93.75 (75 * 1.25).
			this._moveSpeed *= 1.25f;
		}

		// Reset
		this.Reset();

		// Other
		this._radians = radians;
	}

	/* Reset
	 * Restores health for the crate type and sets its sprite element.
	 */
	public void Reset()
	{
		// Any type other than "gold" gets 5 health, but the element name still uses the raw type,
		// so "lock-<type>-1" must exist in the atlas.
		if(this._type == "gold")
		{
			this._health = 10.0f;
			this._healthMax = 10.0f;
		}
		else // normal
		{
			this._health = 5.0f;
			this._healthMax = 5.0f;
		}
		this.element = Futile.atlasManager.GetElementWithName("lock-" + this._type + "-1");
	}
	
	/* Redraw
	 * @override Redraw
	 * Override method. Called before every frame is rendered.
	 */
	public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
	{
		// Moves only while the game page is unpaused and the crate is active. On PC the horizontal
		// step is skipped.
		if(!((CPage_Game)Main.instance.Current_Page())._isPaused && this._active)
		{
			// Update Movement
			if(!Main._platformPC)
			{
				this.x += UnityEngine.Time.deltaTime * this._moveSpeed * (float)Math.Cos(this._radians);
			}
			this.y += UnityEngine.Time.deltaTime * this._moveSpeed * (float)Math.Sin(this._radians);
		}

		// Call Parent Method
		base.Redraw(shouldForceDirty, shouldUpdateDepth);
	}
}
