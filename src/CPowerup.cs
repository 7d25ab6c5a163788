/*
 * Moves a pickup sprite along a heading on each unpaused frame, either free with a glow following
 * it or hidden inside a crate that sets its speed. Reset maps _type to a tint, a particle name and
 * a list of atlas frames, and Redraw steps through those frames on a timer. Nothing moves or
 * animates until a caller sets _active, and Redraw expects the current page to be a CPage_Game.
 */
using System;
using UnityEngine;

public class CPowerup : FSprite
{
	// Properties
	private float _moveSpeed = 125.0f;
	/// <summary>
	/// Heading in radians: Redraw adds cos to x and sin to y, so -π/2 moves the powerup straight
	/// down the screen.
	/// </summary>
	public float _radians {get;set;}
	public CPowerupCrate _crate {get;set;}
	public CAnimatedSprite _glow {get;set;}

	// Animation
	private FAtlasElement[] _frameElements;
	/// <summary>
	/// Reset sets this to 12 for coins and 16 for every other type, and sizes _frameElements to
	/// match, so Redraw's modulo always stays inside the array.
	/// </summary>
	private int _numFrames = 16;

	private int _frameIndex;
	/// <summary>
	/// Seconds each frame stays shown: 16 frames at 0.07 s loop in about 1.12 s, and a 12-frame
	/// coin in 0.84 s.
	/// </summary>
	public float _frameSpeed = 0.07f;
	public float _frameTimer;

	// Types
	public string _type {get;set;}
	public int _value {get;set;}
	public bool _active {get;set;}
	public Color _colorEffect {get;set;}
	public string _particleType {get;set;}

	public float _posY;

	public CPowerup(float radians = 0, string type = "spread", CPowerupCrate crate = null, CAnimatedSprite glow = null): base("blank")
	{
		// Set Type, Crate, Glow
		_type = type;
		_crate = crate;
		_glow = glow;

		// Inactive until placed
		_value = 0;
		_active = false;

		// Determine Movement Speed
		this._particleType = string.Empty;
		if(Main._platformPC)
		{
			// The PC build moves 25% faster, so 125 becomes 156.25 units per second.
			_moveSpeed *= 1.25f;
		}

		// Reset
		Reset();

		// Other
		_radians = radians;
	}

	/* Reset
	 * Sets colour effect, particle type and animation frames for the current type.
	 */
	public void Reset()
	{
		// Obtain Atlas Manager
		FAtlasManager atlasManager = Futile.atlasManager;

		// Set Properties
		this._numFrames = 16;
		// A type not listed here keeps its previous colour and particle name (default Color and an
		// empty string on the first call), gets 16 frames and still looks up item-<type>-N
		// elements.
		if(this._type == "coin")
		{
			this._colorEffect = new CColor("yellow", 1.0f).color;
			this._particleType = "yellow";
			// Coins use a straight strip, item-coin-1 to item-coin-12.
			this._numFrames = 12;
		}
		else if(this._type == "spread")
		{
			this._colorEffect = new CColor("orange", 1.0f).color;
			this._particleType = "orange";
		}
		else if(this._type == "minigun")
		{
			this._colorEffect = new CColor("green", 1.0f).color;
			this._particleType = "green";
		}
		else if(this._type == "plasma")
		{
			this._colorEffect = new CColor("blue-light", 1.0f).color;
			this._particleType = "bluelight";
		}
		else if(this._type == "missile")
		{
			this._colorEffect = new CColor("yellow", 1.0f).color;
			this._particleType = "yellow";
		}
		else if(this._type == "laser")
		{
			this._colorEffect = new CColor("purple", 1.0f).color;
			this._particleType = "purpledark";
		}
		else if(this._type == "nuke")
		{
			this._colorEffect = new CColor("lime", 1.0f).color;
			this._particleType = "lime";
		}
		else if(this._type == "bomb")
		{
			this._colorEffect = new CColor("red", 1.0f).color;
			this._particleType = "red";
		}
		else if(this._type == "shield")
		{
			this._colorEffect = new CColor("cyan", 1.0f).color;
			this._particleType = "cyan";
		}
		else if(this._type == "godhand")
		{
			this._colorEffect = new CColor("purple", 1.0f).color;
			this._particleType = "purple";
		}
		else if(this._type == "health")
		{
			this._colorEffect = new CColor("pink-light", 1.0f).color;
			this._particleType = "pink";
		}
		
		// Create Animation
		if(this._type == "coin")
		{
			this._frameElements = new FAtlasElement[this._numFrames];
			for(int i = 0 ; i < this._numFrames ; i++)
			{
				this._frameElements[i] = atlasManager.GetElementWithName("item-" + this._type + "-" + (i + 1));
			}
		}
		else
		{
			// Other types have 16 slots but only eight distinct elements: slots 0-7 get frames
			// 1-8, and slots 8-15 all repeat frame 8 (_numFrames - 8). The sprite plays its eight
			// frames and then rests on the last one for eight more ticks.
			this._frameElements = new FAtlasElement[this._numFrames];
			for(int i = 0 ; i < this._numFrames - 8 ; i++)
			{
				this._frameElements[i] = atlasManager.GetElementWithName("item-" + this._type + "-" + (i + 1));
			}
			this._frameElements[8] = atlasManager.GetElementWithName("item-" + this._type + "-" + (this._numFrames - 8));
			this._frameElements[9] = atlasManager.GetElementWithName("item-" + this._type + "-" + (this._numFrames - 8));
			this._frameElements[10] = atlasManager.GetElementWithName("item-" + this._type + "-" + (this._numFrames - 8));
			this._frameElements[11] = atlasManager.GetElementWithName("item-" + this._type + "-" + (this._numFrames - 8));
			this._frameElements[12] = atlasManager.GetElementWithName("item-" + this._type + "-" + (this._numFrames - 8));
			this._frameElements[13] = atlasManager.GetElementWithName("item-" + this._type + "-" + (this._numFrames - 8));
			this._frameElements[14] = atlasManager.GetElementWithName("item-" + this._type + "-" + (this._numFrames - 8));
			this._frameElements[15] = atlasManager.GetElementWithName("item-" + this._type + "-" + (this._numFrames - 8));
		}
	}

	/* Redraw
	 * @override Redraw
	 * Override method. Called before every frame is rendered. Moves the powerup with or without its crate and animates it.
	 */
	public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
	{
		// A paused or inactive powerup neither moves nor animates, but still goes through the base
		// redraw.
		if(!((CPage_Game)Main.instance.Current_Page())._isPaused && this._active)
		{
			// Update Crate Movement
			if(this._crate == null)
			{
				// On PC only health and coin powerups drift sideways; every other type moves only
				// vertically.
				if(!Main._platformPC || this._type == "health" || this._type == "coin")
				{
					this.x += UnityEngine.Time.deltaTime * this._moveSpeed * (float)Math.Cos(this._radians);
				}
				this.y += UnityEngine.Time.deltaTime * this._moveSpeed * (float)Math.Sin(this._radians);

				// Update Glow Position
				this._glow.alpha = 1.0f;
				// The glow is shown and follows a free powerup, so _glow must be set whenever
				// _crate is null.
				this._glow.x = this.x;
				this._glow.y = this.y;
			}
			// Within Crate
			else
			{
				if(!Main._platformPC || this._type == "health" || this._type == "coin")
				{
					// Inside a crate the powerup moves at the crate's _moveSpeed (75, or 93.75 on
					// PC) but along its own _radians, and its glow is hidden.
					this.x += UnityEngine.Time.deltaTime * this._crate._moveSpeed * (float)Math.Cos(this._radians);
				}
				this.y += UnityEngine.Time.deltaTime * this._crate._moveSpeed * (float)Math.Sin(this._radians);

				// Update Glow Visibility
				this._glow.alpha = 0.0f;
			}

			// Animate Frame
			this._frameTimer -= UnityEngine.Time.deltaTime;
			if(this._frameTimer <= 0)
			{
				// After the last frame the index wraps, so 15 goes to 0. The timer restarts at the
				// full _frameSpeed rather than carrying over any overshoot.
				this._frameIndex = (this._frameIndex + 1) % this._numFrames;
				this.element = this._frameElements[this._frameIndex];
				this._frameTimer = this._frameSpeed;
			}
		}

		// Call Parent Method
		base.Redraw(shouldForceDirty, shouldUpdateDepth);
	}
}
