using System;
using UnityEngine;

/// <summary>
/// Player gun sprite. It shows one idle frame, or loops three firing frames while _isShooting is
/// set, and only advances while the game page is unpaused.
/// </summary>
public class CPlayerGunner : FSprite
{
	// Frames
	private FAtlasElement[] _frameElementsIdle;
	private int _numFramesIdle = 1;

	private FAtlasElement[] _frameElementsFiring;
	private int _numFramesFiring = 3;

	private int _frameIndex;
	private float _frameSpeed = 0.025f;
	private float _frameTimer;

	// Types
	public bool _isShooting {get;set;}
	public string _type {get;set;}
	public string _name {get;set;}
	public string _description {get;set;}

	public CPlayerGunner(string type = "gunner1"): base("blank")
	{
		// Set Fields
		_isShooting = false;
		FAtlasManager atlasManager = Futile.atlasManager;

		// Animate Frames
		_frameElementsIdle = new FAtlasElement[_numFramesIdle];
		_frameElementsIdle[0] = atlasManager.GetElementWithName("player-" + type + "-1");

		_frameElementsFiring = new FAtlasElement[_numFramesFiring];
		// Firing slot 0 reuses idle element "-1", so a firing loop passes back through the idle
		// pose.
		_frameElementsFiring[0] = atlasManager.GetElementWithName("player-" + type + "-1");
		_frameElementsFiring[1] = atlasManager.GetElementWithName("player-" + type + "-2");
		_frameElementsFiring[2] = atlasManager.GetElementWithName("player-" + type + "-3");

		// Set Type
		_type = type;
		// An unlisted type leaves _name and _description null, while the atlas lookups above still
		// use the raw type string.
		switch(type)
		{
			case "gunner1":
			{
				_name = "Gunner 1";
				_description = "Gunner description \ngoes here";
				break;
			}
			case "gunner2":
			{
				_name = "Gunner 2";
				_description = "Gunner description \ngoes here";
				break;
			}
			case "gunner3":
			{
				_name = "Gunner 3";
				_description = "Gunner description \ngoes here";
				break;
			}
			case "gunner4":
			{
				_name = "Gunner 4";
				_description = "Gunner description \ngoes here";
				break;
			}
			case "gunner5":
			{
				_name = "Gunner 5";
				_description = "Gunner description \ngoes here";
				break;
			}
		}
	}

	/* Redraw
	 * @override Redraw
	 * Override method. Called before every frame is rendered. Sets current animation frame element.
	 */
	public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
	{
		// Casts the current page to CPage_Game, so this sprite may only be redrawn while the game
		// page is current.
		if(!((CPage_Game)Main.instance.Current_Page())._isPaused)
		{
			// Animate Frame
			_frameTimer -= UnityEngine.Time.deltaTime;
			if(_frameTimer <= 0)
			{
				if(_isShooting)
				{
					// _frameIndex is shared by both modes. Idle keeps it at 0 (modulo 1), so
					// starting to fire shows slot 1 ("-2") first.
					_frameIndex = (_frameIndex + 1) % _numFramesFiring;
					element = _frameElementsFiring[_frameIndex];
				}
				// Not Shooting
				else
				{
					_frameIndex = (_frameIndex + 1) % _numFramesIdle;
					element = _frameElementsIdle[_frameIndex];
				}

				// At 0.025 s per frame, one three-frame firing loop takes 0.075 s, about 13 loops
				// per second.
				_frameTimer = _frameSpeed;
			}
		}

		// Call Parent Method
		base.Redraw(shouldForceDirty, shouldUpdateDepth);
	}

	/* RotateLeft
	 * Rotates sprite left by 360 degrees per second scaled to optional field.
	 */
	public void RotateLeft(float scale = 1.0f)
	{
		// Scaled by delta time, so at 60 fps and scale 1 each call turns 6 degrees, or 360 per
		// second when called every frame.
		this.rotation -= 360.0f * scale * UnityEngine.Time.deltaTime;
	}

	/* RotateRight
	 * Rotates sprite right by 360 degrees per second scaled to optional field.
	 */
	public void RotateRight(float scale = 1.0f)
	{
		this.rotation += 360.0f * scale * UnityEngine.Time.deltaTime;
	}
}
