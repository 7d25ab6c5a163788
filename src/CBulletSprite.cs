/*
 * Bullet sprite whose look comes from a weapon type string. Reset maps the type either to one
 * still atlas element or, for plasma, nuke, prox and orbital, to a list of frames. Redraw then
 * steps through that list while the game is not paused. The constructor stores the type and calls
 * Reset. After changing _type, call Reset before the next Redraw, or the frame list and element
 * will not match the type.
 */
using UnityEngine;

public class CBulletSprite : FSprite
{
	/// <summary>
	/// Frame count of the current animation; zero for still types. Redraw uses it as the
	/// wrap-around modulus.
	/// </summary>
	private int _numFrames;
	/// <summary>
	/// Seconds each frame stays on screen; Redraw reloads the timer with this value after each
	/// frame change.
	/// </summary>
	private float _frameSpeed;
	/// <summary>
	/// Countdown in seconds to the next frame change. Starting at zero makes the first unpaused
	/// Redraw switch frames at once.
	/// </summary>
	private float _frameTimer;
	/// <summary>
	/// Position in _frameElements. Redraw advances it before showing, so starting from 0 the first
	/// frame drawn is index 1.
	/// </summary>
	private int _frameIndex;  
	/// <summary>
	/// Frames for animated types, built by Reset. Still types leave it untouched, so it can keep an
	/// array from an earlier type.
	/// </summary>
	private FAtlasElement[] _frameElements;
	
	/// <summary>
	/// Starts on the "blank" element so the sprite has a valid element before Reset picks the real
	/// one.
	/// </summary>
	public CBulletSprite(string type="normal"):
		base("blank")
	{
		_type = type;
		Reset();
	}
	
	/// <summary>
	/// Matched by exact, case-sensitive string comparison in both Reset and Redraw.
	/// </summary>
	public string _type{get; set;}
	
	/// <summary>
	/// Clears the animation state and sets the tint to white, then sets either element or the frame
	/// list from _type. Animated types do not set element here, so they keep the previous element
	/// until the first unpaused Redraw. An unknown type leaves element unchanged.
	/// </summary>
	public void Reset()
	{
		FAtlasManager am = Futile.atlasManager;
		_numFrames = 0;
		_frameSpeed = 0;
		_frameTimer = 0;
		_frameIndex = 0;
		color = new CColor("white").color;

		if(_type == "normal")
			element = am.GetElementWithName("weapon-normal-1");
		else if(_type == "4stars")
			element = am.GetElementWithName("weapon-4stars-1");
		else if(_type == "5stars")
			element = am.GetElementWithName("weapon-5stars-1");
		else if(_type == "6stars")
			element = am.GetElementWithName("weapon-6stars-1");
		else if(_type == "7stars")
			element = am.GetElementWithName("weapon-7stars-1");
		else if(_type == "spread")
			element = am.GetElementWithName("weapon-spread-1");
		else if(_type == "minigun")
			element = am.GetElementWithName("weapon-minigun-1");
		else if(_type == "plasma")
		{
			// At 0.05 s per frame, one full loop of the 8 plasma frames takes 0.4 s.
			_frameSpeed = 0.05f;
			_numFrames = 8;
			_frameElements = new FAtlasElement[_numFrames];		
			_frameElements[0] = am.GetElementWithName("weapon-plasma-1");
			_frameElements[1] = am.GetElementWithName("weapon-plasma-2");
			_frameElements[2] = am.GetElementWithName("weapon-plasma-3");
			_frameElements[3] = am.GetElementWithName("weapon-plasma-4");
			_frameElements[4] = am.GetElementWithName("weapon-plasma-5");
			_frameElements[5] = am.GetElementWithName("weapon-plasma-6");
			_frameElements[6] = am.GetElementWithName("weapon-plasma-7");
			_frameElements[7] = am.GetElementWithName("weapon-plasma-8");
		}	
		else if(_type == "missile")
			element = am.GetElementWithName("weapon-missile-1");
		else if(_type == "laser")
			element = am.GetElementWithName("weapon-laser-1");		
		else if(_type == "nuke")
		{
			_frameSpeed = 0.05f;
			_numFrames = 6;
			_frameElements = new FAtlasElement[_numFrames];		
			_frameElements[0] = am.GetElementWithName("weapon-nuke-1");
			_frameElements[1] = am.GetElementWithName("weapon-nuke-2");
			_frameElements[2] = am.GetElementWithName("weapon-nuke-3");
			_frameElements[3] = am.GetElementWithName("weapon-nuke-4");
			_frameElements[4] = am.GetElementWithName("weapon-nuke-5"); 
			_frameElements[5] = am.GetElementWithName("weapon-nuke-6");
		}
		else if(_type == "burst")
			element = am.GetElementWithName("weapon-burst-1");		
		else if(_type == "prox")
		{
			_frameSpeed = 0.05f;
			_numFrames = 10;
			_frameElements = new FAtlasElement[_numFrames];		
			// Frames run 1 up to 6 and back down to 2. Wrapping from index 9 to 0 continues the
			// back-and-forth without showing frame 1 or 6 twice in a row.
			_frameElements[0] = am.GetElementWithName("weapon-prox-1");
			_frameElements[1] = am.GetElementWithName("weapon-prox-2");
			_frameElements[2] = am.GetElementWithName("weapon-prox-3");
			_frameElements[3] = am.GetElementWithName("weapon-prox-4");
			_frameElements[4] = am.GetElementWithName("weapon-prox-5");
			_frameElements[5] = am.GetElementWithName("weapon-prox-6");
			_frameElements[6] = am.GetElementWithName("weapon-prox-5");
			_frameElements[7] = am.GetElementWithName("weapon-prox-4");
			_frameElements[8] = am.GetElementWithName("weapon-prox-3");
			_frameElements[9] = am.GetElementWithName("weapon-prox-2");			
		}
		else if(_type == "swarmer")
			element = am.GetElementWithName("weapon-swarmer-1");		
		else if(_type == "sentry")
			element = am.GetElementWithName("weapon-sentry-1");
		else if(_type == "polaris")
		{
			// Reuses the swarmer art; only the cyan tint set next tells it apart.
			element = am.GetElementWithName("weapon-swarmer-1");	
			color = new CColor("cyan").color;	
		}
		else if(_type == "orbital")
		{
			_frameSpeed = 0.05f;
			_numFrames = 10;
			_frameElements = new FAtlasElement[_numFrames];		
			// Same back-and-forth prox frames as above, tinted cyan below.
			_frameElements[0] = am.GetElementWithName("weapon-prox-1");
			_frameElements[1] = am.GetElementWithName("weapon-prox-2");
			_frameElements[2] = am.GetElementWithName("weapon-prox-3");
			_frameElements[3] = am.GetElementWithName("weapon-prox-4");
			_frameElements[4] = am.GetElementWithName("weapon-prox-5");
			_frameElements[5] = am.GetElementWithName("weapon-prox-6");
			_frameElements[6] = am.GetElementWithName("weapon-prox-5");
			_frameElements[7] = am.GetElementWithName("weapon-prox-4");
			_frameElements[8] = am.GetElementWithName("weapon-prox-3");
			_frameElements[9] = am.GetElementWithName("weapon-prox-2");		
			color = new CColor("cyan").color;	
		}

	}

	public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
	{
		// Casts the current page to CPage_Game, so this only works while the game page is current;
		// otherwise the cast throws InvalidCastException. When paused, the frame and timer freeze,
		// but base.Redraw still runs.
		if(!((CPage_Game)Main.instance.Current_Page())._isPaused)
		{
			// ANIMATION WITH SPRITE FRAME
			if(_type == "plasma" || _type == "nuke" || _type == "prox" || _type == "orbital")
			{
				_frameTimer -= Time.deltaTime;
				if(_frameTimer <= 0)
				{
					// Example: prox at index 9 gives (9+1)%10 = 0, back to the first frame.
					_frameIndex = (_frameIndex+1)%_numFrames;
					element = _frameElements[_frameIndex];

					// Reloads the full period instead of carrying the overshoot, so one long frame
					// advances at most one step.
					_frameTimer = _frameSpeed;                
				}
			}
		}
		
		base.Redraw(shouldForceDirty, shouldUpdateDepth);
	} 		
}
