/*
 * Scrolling background piece: while _active, Redraw slides it down by the page's scroll speed and,
 * if it was built with frames, steps through them on a timer. Type "title" uses CPage_Title's
 * speed and ignores pausing, type "game" uses CPage_Game's speed and halts while paused, and any
 * other type stays still. CRoads creates, pools and places these pieces and sets _speedModifier
 * for each layer.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class CRoad : FSprite
{
	// Properties
	public string _type {get;set;}
	public float _speedModifier {get;set;}
	public float _creationDelay {get;set;}
	public bool _active {get;set;}
	public bool _added {get;set;}
	public int _spriteNum {get;set;}
	/// <summary>
	/// Length of _frameElements: _numFrames, or 2n-2 for ping-pong. For example, 5 frames give 8
	/// entries that play 1,2,3,4,5,4,3,2 and then wrap to 1.
	/// </summary>
	private int _numFramesTotal;

	// Animation
	private int _frameIndex;
	private FAtlasElement[] _frameElements;
	private int _numFrames;
	private string _spriteName;
	private bool _animationPingPong;
	private float _frameSpeed;
	private float _frameTimer;

	// Other
	public List<string> _elements = new List<string>();

	/* Constructor
	 * @override
	 * */
	public CRoad(string type, int numFrames = 0, string spriteName = "", bool animationLoop = false, bool animationPingPong = false, float frameSpeed = 0): base("blank")
	{
		// Type
		this._type = type;

		// Speed
		this._speedModifier = 1.0f;
		this._creationDelay = 0.0f;
		
		// Animation
		this._numFrames = numFrames;
		this._spriteName = spriteName;
		this._animationPingPong = animationPingPong;
		this._frameSpeed = frameSpeed;
		this._frameTimer = 0.0f;
		// With numFrames 0 no frames are loaded, Redraw skips animation, and the sprite keeps
		// whatever element is set on it.
		if(this._numFrames > 0)
		{
			FAtlasManager atlasManager = Futile.atlasManager;

			int j = 0;
			if(this._animationPingPong)
			{
				this._numFramesTotal = this._numFrames + (this._numFrames - 2);
				this._frameElements = new FAtlasElement[this._numFramesTotal];
				for(int i = 0 ; i < this._numFrames ; i++)
				{
					this._frameElements[j] = atlasManager.GetElementWithName(this._spriteName + "-" + (i + 1));
					j++;
				}
				// Walks back from frame n-1 down to frame 2, leaving out both ends so that neither
				// frame n nor frame 1 shows twice in a row.
				for(int i = this._numFrames - 1 ; i > 1 ; i--)
				{
					this._frameElements[j] = atlasManager.GetElementWithName(this._spriteName + "-" + (i));
					j++;
				}
			}
			else
			{
				this._numFramesTotal = this._numFrames;
				this._frameElements = new FAtlasElement[this._numFrames];
				for(int i = 0 ; i < this._numFrames ; i++)
				{
					this._frameElements[j] = atlasManager.GetElementWithName(this._spriteName + "-" + (i + 1));
					j++;
				}
			}
		}

		// Other
		this._active = false;
		this._added = false;
		this._spriteNum = 0;
	}

	/* Redraw
	 * @override Redraw
	 * Override method. Called per frame. Updates road movement and animation.
	 */
	public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
	{
		// If Active
		if(this._active)
		{
			// If Animated
			if(this._numFrames > 0)
			{
				// For Title
				if(this._type == "title")
				{
					this._frameTimer -= UnityEngine.Time.deltaTime;
					if(this._frameTimer <= 0)
					{
						this._frameIndex = (this._frameIndex + 1) % this._numFramesTotal;
						this.element = this._frameElements[this._frameIndex];
						this._frameTimer = this._frameSpeed;
					}
				}
				// For Game
				else
				{
					// If Game is Resumed
					if(this._type == "game" && !((CPage_Game)Main.instance.Current_Page())._isPaused)
					{
						this._frameTimer -= UnityEngine.Time.deltaTime;
						if(this._frameTimer <= 0)
						{
							// Animate Frame
							this._frameIndex = (this._frameIndex + 1) % this._numFramesTotal;
							this.element = this._frameElements[this._frameIndex];
							this._frameTimer = this._frameSpeed;
						}
					}
				}
			}

			// For Title
			if(this._type == "title")
			{
				// Mathf.Ceil rounds each step up to a whole unit. With speed 2, modifier 1.1 and a
				// 1/60 s frame, 2 × 1.1 × 60 × 1/60 is 2.2, so the piece moves 3; _speed works as
				// units per 60 fps frame.
				this.y -= Mathf.Ceil(((CPage_Title)Main.instance.Current_Page())._speed * this._speedModifier * 60 * UnityEngine.Time.deltaTime);
			}
			// For Game
			else
			{
				// If Game is Resumed
				if(this._type == "game" && !((CPage_Game)Main.instance.Current_Page())._isPaused)
				{
					// Set Movement
					this.y -= Mathf.Ceil(((CPage_Game)Main.instance.Current_Page())._speed * this._speedModifier * 60 * UnityEngine.Time.deltaTime);
				}
			}
		}

		// Call Parent Method
		base.Redraw(shouldForceDirty, shouldUpdateDepth);
	}
}
