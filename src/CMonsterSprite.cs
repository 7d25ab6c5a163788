/*
 * Gives each enemy and enemy projectile a looping flip-book animation, picked by a type string.
 * The constructor and Reset load one, two or three frame tracks from the Futile atlas for that
 * type and set the starting state, the tint and the scale. Redraw runs every frame: while the game
 * page is not paused, it counts down a timer, and when the timer expires it moves one frame
 * forward on the track chosen by the type and the stage or direction flags. A few types change
 * those flags themselves as their tracks play. All tracks share one frame index, which the modulo
 * arithmetic keeps in range for whichever track is active.
 */
using UnityEngine;

/// <summary>
/// The sprite's element is the only thing drawn, and nothing here sets it until Redraw first
/// advances a frame, so a new sprite shows the "blank" element passed to the base constructor until
/// then.
/// </summary>
public class CMonsterSprite : FSprite
{
	/// <summary>
	/// Frame counts for the main track and the two alternate tracks; Redraw wraps the shared index
	/// by whichever count matches the track it is reading.
	/// </summary>
	private int _numFrames;
	private int _numFramesAlt1;
	private int _numFramesAlt2;
	/// <summary>
	/// Three frame tracks. Most types fill only the main one; several fill the first alternate, and
	/// three fill both alternates.
	/// </summary>
	private FAtlasElement[] _frameElements;
	private FAtlasElement[] _frameElementsAlt1;
	private FAtlasElement[] _frameElementsAlt2;
	/// <summary>
	/// Seconds left before the next frame advance. It starts at zero, so the first unpaused Redraw
	/// advances at once and the first frame shown is index 1, not 0. Reset does not touch it.
	/// </summary>
	public float _frameTimer;
	/// <summary>
	/// Starting value for the shot countdown; Reset copies it into _shotTimer, so a change here
	/// takes effect at the next Reset.
	/// </summary>
	public float _shotTimerMax = 2f;
    /// <summary>
    /// One index shared by every track. A change of stage or direction keeps the old value, and the
    /// next advance wraps it by the new track's length.
    /// </summary>
    public int _frameIndex { get; set; }
    public string _type { get; set; }
    public float _frameSpeed { get; set; }
    /// <summary>
    /// Picks the track for the two direction-aware types. The mapping is opposite between them:
    /// "lizard" uses the first alternate track when true, "salamander" uses the main track when
    /// true.
    /// </summary>
    public bool _movingRight { get; set; }
    /// <summary>
    /// Stage flags, tested from highest to lowest by Redraw, so a set higher stage wins even while
    /// lower ones stay set. Reset sets only stage 1; "boss2" and "boss5-2" raise stage 3
    /// themselves.
    /// </summary>
    public bool _stage1 { get; set; }
    public bool _stage2 { get; set; }
    public bool _stage3 { get; set; }
    public bool _stage4 { get; set; }
    /// <summary>
    /// Set only by the boss branches of Reset and cleared at the start of each Reset.
    /// </summary>
    public bool _boss { get; set; }
    /// <summary>
    /// For "boss5-2", picks the longer first alternate track over the main track when its stage 2
    /// plays.
    /// </summary>
    public bool _charge { get; set; }
    /// <summary>
    /// Shot countdown and count; Reset restores them to _shotTimerMax and zero.
    /// </summary>
    public float _shotTimer { get; set; }
    public int _shotCount { get; set; }
    /// <summary>
    /// Holds the champion flag given to the last Reset; it chooses the red tint over white.
    /// </summary>
    public bool _champion { get; set; }

    /// <summary>
    /// An omitted type is the empty string, which matches no branch in Reset.
    /// </summary>
    public CMonsterSprite(string type = "") : base("blank")
	{
		_type = type;
        _champion = false;
		// The constructor always resets as non-PC and non-champion; callers who need other values
		// must call Reset again.
		this.Reset(false, false);
	}

	/// <summary>
	/// Rebuilds all animation and state for the current _type. platformPC matters only for the two
	/// "nova" types, where it flips the sprite upside down. Reset does not change the displayed
	/// element or the frame timer.
	/// </summary>
	public void Reset(bool platformPC, bool champion)
	{
		FAtlasManager atlasManager = Futile.atlasManager;
		this._numFrames = 1;
		this._numFramesAlt1 = 1;
		this._numFramesAlt2 = 1;
		// Every track starts as a one-slot array with an unfilled entry, so a type that fills no
		// alternate track, or matches no branch at all, keeps these one-slot arrays. The alternate
		// arrays are sized with _numFrames, which is 1 at this point.
		this._frameElements = new FAtlasElement[this._numFrames];
		this._frameElementsAlt1 = new FAtlasElement[this._numFrames];
		this._frameElementsAlt2 = new FAtlasElement[this._numFrames];
		this._frameIndex = 0;
		// Default delay of 0.05 s between frames. At 60 render frames per second (0.0167 s each)
		// the timer goes below zero on the third call, so a frame lasts about 3 render frames.
		this._frameSpeed = 0.05f;
        this._movingRight = false;
        // Every reset starts at stage 1 with the higher stages off.
        _stage1 = true;
        _stage2 = false;
        _stage3 = false;
        _stage4 = false;
        this._boss = false;
        this._charge = false;
        this._shotTimer = _shotTimerMax;
        this._shotCount = 0;

		// All three scale assignments use the same resource factor; later branches may still
		// replace scaleY.
		this.scaleX = 1f * Futile.resourceScale;
		this.scaleY = 1f * Futile.resourceScale;
		this.scale = 1f * Futile.resourceScale;
        _champion = champion;
        // The tint is set before the type branches, so the projectile branch at the end replaces
        // it, champion or not.
        if (_champion)
			this.color = new CColor("red", 1f).color;
		else
			this.color = new CColor("white", 1f).color;

		// Each branch sets the frame count, allocates an array of that size and fills it by atlas
		// name. The count and the number of assignments must match, or an index goes out of range
		// or a slot stays empty.
		if (_type == "slime")
		{
			// Six slots for four drawings, played 1-2-3-4-3-2, so the loop swings back and forth
			// without a jump from the last drawing to the first. Several types below use the same
			// pattern.
			_numFrames = 6;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-slime-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-slime-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-slime-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-slime-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-slime-3");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-slime-2");
		}
		else if (_type == "slimebabby")
		{
			_numFrames = 6;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-slime-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-slime-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-slime-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-slime-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-slime-3");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-slime-2");
		}
		else if (_type == "medipus")
		{
			_numFrames = 6;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-medipus-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-medipus-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-medipus-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-medipus-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-medipus-3");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-medipus-2");
		}
		else if (_type == "buzz")
		{
			_numFrames = 6;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-buzz-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-buzz-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-buzz-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-buzz-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-buzz-3");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-buzz-2");
		}
		else if (_type == "flydaddy")
		{
			_numFrames = 6;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-flydaddy-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-flydaddy-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-flydaddy-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-flydaddy-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-flydaddy-3");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-flydaddy-2");
		}
		else if (_type == "flybabby")
		{
			// A single frame: each advance wraps to index 0, so the element never changes.
			_numFrames = 1;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-flybabby-1");
		}
		else if (_type == "swarmlord")
		{
			_numFrames = 6;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-swarmlord-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-swarmlord-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-swarmlord-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-swarmlord-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-swarmlord-5");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-swarmlord-6");
		}
		else if (_type == "gasbag")
		{
			_numFrames = 7;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-gasbag-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-gasbag-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-gasbag-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-gasbag-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-gasbag-5");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-gasbag-6");
			_frameElements[6] = atlasManager.GetElementWithName("enemy-gasbag-7");
		}
		else if (_type == "gasbaron")
		{
			_numFrames = 7;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-gasbaron-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-gasbaron-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-gasbaron-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-gasbaron-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-gasbaron-5");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-gasbaron-6");
			_frameElements[6] = atlasManager.GetElementWithName("enemy-gasbaron-7");
		}
		else if (_type == "shockjockey")
		{
			// Stage 1 holds one frame, stage 2 plays 9 frames and stage 3 plays 4; the stage flags
			// choose between them in Redraw.
			_numFrames = 1;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-shockjockey-1");

			// The first alternate track holds drawings 2 to 10 of this type.
			_numFramesAlt1 = 9;
			_frameElementsAlt1 = new FAtlasElement[_numFramesAlt1];
			_frameElementsAlt1[0] = atlasManager.GetElementWithName("enemy-shockjockey-2");
			_frameElementsAlt1[1] = atlasManager.GetElementWithName("enemy-shockjockey-3");
			_frameElementsAlt1[2] = atlasManager.GetElementWithName("enemy-shockjockey-4");
			_frameElementsAlt1[3] = atlasManager.GetElementWithName("enemy-shockjockey-5");
			_frameElementsAlt1[4] = atlasManager.GetElementWithName("enemy-shockjockey-6");
			_frameElementsAlt1[5] = atlasManager.GetElementWithName("enemy-shockjockey-7");
			_frameElementsAlt1[6] = atlasManager.GetElementWithName("enemy-shockjockey-8");
			_frameElementsAlt1[7] = atlasManager.GetElementWithName("enemy-shockjockey-9");
			_frameElementsAlt1[8] = atlasManager.GetElementWithName("enemy-shockjockey-10");

			// The second alternate track holds drawings 11 to 14.
			_numFramesAlt2 = 4;
			_frameElementsAlt2 = new FAtlasElement[_numFramesAlt2];
			_frameElementsAlt2[0] = atlasManager.GetElementWithName("enemy-shockjockey-11");
			_frameElementsAlt2[1] = atlasManager.GetElementWithName("enemy-shockjockey-12");
			_frameElementsAlt2[2] = atlasManager.GetElementWithName("enemy-shockjockey-13");
			_frameElementsAlt2[3] = atlasManager.GetElementWithName("enemy-shockjockey-14");
		}
		else if (_type == "stormrider")
		{
			_numFrames = 1;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-stormrider-1");

			_numFramesAlt1 = 9;
			_frameElementsAlt1 = new FAtlasElement[_numFramesAlt1];
			_frameElementsAlt1[0] = atlasManager.GetElementWithName("enemy-stormrider-2");
			_frameElementsAlt1[1] = atlasManager.GetElementWithName("enemy-stormrider-3");
			_frameElementsAlt1[2] = atlasManager.GetElementWithName("enemy-stormrider-4");
			_frameElementsAlt1[3] = atlasManager.GetElementWithName("enemy-stormrider-5");
			_frameElementsAlt1[4] = atlasManager.GetElementWithName("enemy-stormrider-6");
			_frameElementsAlt1[5] = atlasManager.GetElementWithName("enemy-stormrider-7");
			_frameElementsAlt1[6] = atlasManager.GetElementWithName("enemy-stormrider-8");
			_frameElementsAlt1[7] = atlasManager.GetElementWithName("enemy-stormrider-9");
			_frameElementsAlt1[8] = atlasManager.GetElementWithName("enemy-stormrider-10");

			_numFramesAlt2 = 4;
			_frameElementsAlt2 = new FAtlasElement[_numFramesAlt2];
			_frameElementsAlt2[0] = atlasManager.GetElementWithName("enemy-stormrider-11");
			_frameElementsAlt2[1] = atlasManager.GetElementWithName("enemy-stormrider-12");
			_frameElementsAlt2[2] = atlasManager.GetElementWithName("enemy-stormrider-13");
			_frameElementsAlt2[3] = atlasManager.GetElementWithName("enemy-stormrider-14");
		}
		else if (_type == "projectile-fireball1")
		{
			_numFrames = 5;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-projectile-fireball1-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-projectile-fireball1-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-projectile-fireball1-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-projectile-fireball1-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-projectile-fireball1-5");
		}
		else if (_type == "projectile-fireball2")
		{
			_numFrames = 5;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-projectile-fireball2-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-projectile-fireball2-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-projectile-fireball2-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-projectile-fireball2-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-projectile-fireball2-5");
		}
		else if (_type == "projectile-fireball3")
		{
			_numFrames = 5;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-projectile-fireball3-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-projectile-fireball3-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-projectile-fireball3-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-projectile-fireball3-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-projectile-fireball3-5");
		}
		else if (_type == "projectile-fireball4")
		{
			_numFrames = 5;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-projectile-fireball4-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-projectile-fireball4-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-projectile-fireball4-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-projectile-fireball4-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-projectile-fireball4-5");
		}
		else if (_type == "lizard")
		{
            // Walking in one direction uses drawings 1 to 4 as a 6-frame back-and-forth loop, and
            // the first alternate track does the same with drawings 5 to 8 for the other
            // direction.
            _numFrames = 6;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-lizard-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-lizard-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-lizard-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-lizard-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-lizard-3");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-lizard-2");

			// Same length as the main track, so a change of direction keeps the shared index valid
			// without wrapping.
			_numFramesAlt1 = 6;
			_frameElementsAlt1 = new FAtlasElement[_numFramesAlt1];
			_frameElementsAlt1[0] = atlasManager.GetElementWithName("enemy-lizard-5");
			_frameElementsAlt1[1] = atlasManager.GetElementWithName("enemy-lizard-6");
			_frameElementsAlt1[2] = atlasManager.GetElementWithName("enemy-lizard-7");
			_frameElementsAlt1[3] = atlasManager.GetElementWithName("enemy-lizard-8");
			_frameElementsAlt1[4] = atlasManager.GetElementWithName("enemy-lizard-7");
			_frameElementsAlt1[5] = atlasManager.GetElementWithName("enemy-lizard-6");
		}
		else if (_type == "salamander")
		{
			_numFrames = 6;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-salamander-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-salamander-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-salamander-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-salamander-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-salamander-3");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-salamander-2");

			_numFramesAlt1 = 6;
			_frameElementsAlt1 = new FAtlasElement[_numFramesAlt1];
			_frameElementsAlt1[0] = atlasManager.GetElementWithName("enemy-salamander-5");
			_frameElementsAlt1[1] = atlasManager.GetElementWithName("enemy-salamander-6");
			_frameElementsAlt1[2] = atlasManager.GetElementWithName("enemy-salamander-7");
			_frameElementsAlt1[3] = atlasManager.GetElementWithName("enemy-salamander-8");
			_frameElementsAlt1[4] = atlasManager.GetElementWithName("enemy-salamander-7");
			_frameElementsAlt1[5] = atlasManager.GetElementWithName("enemy-salamander-6");
		}
		else if (_type == "soulcagesilver")
		{
			// 21 frames played once each in order, then wrapped back to the start.
			_numFrames = 21;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-soulcagesilver-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-soulcagesilver-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-soulcagesilver-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-soulcagesilver-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-soulcagesilver-5");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-soulcagesilver-6");
			_frameElements[6] = atlasManager.GetElementWithName("enemy-soulcagesilver-7");
			_frameElements[7] = atlasManager.GetElementWithName("enemy-soulcagesilver-8");
			_frameElements[8] = atlasManager.GetElementWithName("enemy-soulcagesilver-9");
			_frameElements[9] = atlasManager.GetElementWithName("enemy-soulcagesilver-10");
			_frameElements[10] = atlasManager.GetElementWithName("enemy-soulcagesilver-11");
			_frameElements[11] = atlasManager.GetElementWithName("enemy-soulcagesilver-12");
			_frameElements[12] = atlasManager.GetElementWithName("enemy-soulcagesilver-13");
			_frameElements[13] = atlasManager.GetElementWithName("enemy-soulcagesilver-14");
			_frameElements[14] = atlasManager.GetElementWithName("enemy-soulcagesilver-15");
			_frameElements[15] = atlasManager.GetElementWithName("enemy-soulcagesilver-16");
			_frameElements[16] = atlasManager.GetElementWithName("enemy-soulcagesilver-17");
			_frameElements[17] = atlasManager.GetElementWithName("enemy-soulcagesilver-18");
			_frameElements[18] = atlasManager.GetElementWithName("enemy-soulcagesilver-19");
			_frameElements[19] = atlasManager.GetElementWithName("enemy-soulcagesilver-20");
			_frameElements[20] = atlasManager.GetElementWithName("enemy-soulcagesilver-21");
		}
		else if (_type == "soulcagegold")
		{
			_numFrames = 21;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-soulcagegold-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-soulcagegold-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-soulcagegold-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-soulcagegold-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-soulcagegold-5");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-soulcagegold-6");
			_frameElements[6] = atlasManager.GetElementWithName("enemy-soulcagegold-7");
			_frameElements[7] = atlasManager.GetElementWithName("enemy-soulcagegold-8");
			_frameElements[8] = atlasManager.GetElementWithName("enemy-soulcagegold-9");
			_frameElements[9] = atlasManager.GetElementWithName("enemy-soulcagegold-10");
			_frameElements[10] = atlasManager.GetElementWithName("enemy-soulcagegold-11");
			_frameElements[11] = atlasManager.GetElementWithName("enemy-soulcagegold-12");
			_frameElements[12] = atlasManager.GetElementWithName("enemy-soulcagegold-13");
			_frameElements[13] = atlasManager.GetElementWithName("enemy-soulcagegold-14");
			_frameElements[14] = atlasManager.GetElementWithName("enemy-soulcagegold-15");
			_frameElements[15] = atlasManager.GetElementWithName("enemy-soulcagegold-16");
			_frameElements[16] = atlasManager.GetElementWithName("enemy-soulcagegold-17");
			_frameElements[17] = atlasManager.GetElementWithName("enemy-soulcagegold-18");
			_frameElements[18] = atlasManager.GetElementWithName("enemy-soulcagegold-19");
			_frameElements[19] = atlasManager.GetElementWithName("enemy-soulcagegold-20");
			_frameElements[20] = atlasManager.GetElementWithName("enemy-soulcagegold-21");
		}
		else if (_type == "novawasp")
		{
			// A shorter 0.03 s frame delay makes these loops faster than the 0.05 s default.
			_frameSpeed = 0.03f;
			_numFrames = 6;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-novawasp-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-novawasp-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-novawasp-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-novawasp-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-novawasp-5");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-novawasp-6");
			// A negative scaleY mirrors the sprite vertically; this is done only when platformPC
			// is true.
			if (platformPC)
				this.scaleY = -1f * Futile.resourceScale;
		}
		else if (_type == "novabeetle")
		{
			_frameSpeed = 0.03f;
			_numFrames = 6;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-novabeetle-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-novabeetle-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-novabeetle-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-novabeetle-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-novabeetle-5");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-novabeetle-6");
			if (platformPC)
				this.scaleY = -1f * Futile.resourceScale;
		}
		else if (_type == "boss1")
		{
			// Bosses set _boss at the end of their branch, after the frames are loaded.
			_numFrames = 12;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-boss1-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-boss1-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-boss1-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-boss1-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-boss1-5");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-boss1-6");
			_frameElements[6] = atlasManager.GetElementWithName("enemy-boss1-7");
			_frameElements[7] = atlasManager.GetElementWithName("enemy-boss1-8");
			_frameElements[8] = atlasManager.GetElementWithName("enemy-boss1-9");
			_frameElements[9] = atlasManager.GetElementWithName("enemy-boss1-10");
			_frameElements[10] = atlasManager.GetElementWithName("enemy-boss1-11");
			_frameElements[11] = atlasManager.GetElementWithName("enemy-boss1-12");
			_boss = true;
		}
		else if (_type == "boss2")
		{
			// Boss 2 has three tracks: stage 1 loops 13 frames, stage 2 plays 10 frames once and
			// then switches itself to stage 3, and stage 3 loops 13 frames.
			_numFrames = 13;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-boss2-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-boss2-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-boss2-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-boss2-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-boss2-5");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-boss2-6");
			_frameElements[6] = atlasManager.GetElementWithName("enemy-boss2-7");
			_frameElements[7] = atlasManager.GetElementWithName("enemy-boss2-8");
			_frameElements[8] = atlasManager.GetElementWithName("enemy-boss2-9");
			_frameElements[9] = atlasManager.GetElementWithName("enemy-boss2-10");
			_frameElements[10] = atlasManager.GetElementWithName("enemy-boss2-11");
			_frameElements[11] = atlasManager.GetElementWithName("enemy-boss2-12");
			_frameElements[12] = atlasManager.GetElementWithName("enemy-boss2-13");

			// Drawings 14 to 23 form the stage 2 track.
			_numFramesAlt1 = 10;
			_frameElementsAlt1 = new FAtlasElement[_numFramesAlt1];
			_frameElementsAlt1[0] = atlasManager.GetElementWithName("enemy-boss2-14");
			_frameElementsAlt1[1] = atlasManager.GetElementWithName("enemy-boss2-15");
			_frameElementsAlt1[2] = atlasManager.GetElementWithName("enemy-boss2-16");
			_frameElementsAlt1[3] = atlasManager.GetElementWithName("enemy-boss2-17");
			_frameElementsAlt1[4] = atlasManager.GetElementWithName("enemy-boss2-18");
			_frameElementsAlt1[5] = atlasManager.GetElementWithName("enemy-boss2-19");
			_frameElementsAlt1[6] = atlasManager.GetElementWithName("enemy-boss2-20");
			_frameElementsAlt1[7] = atlasManager.GetElementWithName("enemy-boss2-21");
			_frameElementsAlt1[8] = atlasManager.GetElementWithName("enemy-boss2-22");
			_frameElementsAlt1[9] = atlasManager.GetElementWithName("enemy-boss2-23");

			// Drawings 24 to 36 form the stage 3 track.
			_numFramesAlt2 = 13;
			_frameElementsAlt2 = new FAtlasElement[_numFramesAlt2];
			_frameElementsAlt2[0] = atlasManager.GetElementWithName("enemy-boss2-24");
			_frameElementsAlt2[1] = atlasManager.GetElementWithName("enemy-boss2-25");
			_frameElementsAlt2[2] = atlasManager.GetElementWithName("enemy-boss2-26");
			_frameElementsAlt2[3] = atlasManager.GetElementWithName("enemy-boss2-27");
			_frameElementsAlt2[4] = atlasManager.GetElementWithName("enemy-boss2-28");
			_frameElementsAlt2[5] = atlasManager.GetElementWithName("enemy-boss2-29");
			_frameElementsAlt2[6] = atlasManager.GetElementWithName("enemy-boss2-30");
			_frameElementsAlt2[7] = atlasManager.GetElementWithName("enemy-boss2-31");
			_frameElementsAlt2[8] = atlasManager.GetElementWithName("enemy-boss2-32");
			_frameElementsAlt2[9] = atlasManager.GetElementWithName("enemy-boss2-33");
			_frameElementsAlt2[10] = atlasManager.GetElementWithName("enemy-boss2-34");
			_frameElementsAlt2[11] = atlasManager.GetElementWithName("enemy-boss2-35");
			_frameElementsAlt2[12] = atlasManager.GetElementWithName("enemy-boss2-36");
			_boss = true;
		}
		else if (_type == "boss3")
		{
			_numFrames = 8;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-boss3-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-boss3-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-boss3-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-boss3-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-boss3-5");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-boss3-6");
			_frameElements[6] = atlasManager.GetElementWithName("enemy-boss3-7");
			_frameElements[7] = atlasManager.GetElementWithName("enemy-boss3-8");
			_boss = true;
		}
		else if (_type == "boss4" || _type == "boss4clone")
		{
			// "boss4clone" loads exactly the same 16 frames as "boss4".
			_numFrames = 16;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-boss4-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-boss4-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-boss4-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-boss4-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-boss4-5");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-boss4-6");
			_frameElements[6] = atlasManager.GetElementWithName("enemy-boss4-7");
			_frameElements[7] = atlasManager.GetElementWithName("enemy-boss4-8");
			_frameElements[8] = atlasManager.GetElementWithName("enemy-boss4-9");
			_frameElements[9] = atlasManager.GetElementWithName("enemy-boss4-10");
			_frameElements[10] = atlasManager.GetElementWithName("enemy-boss4-11");
			_frameElements[11] = atlasManager.GetElementWithName("enemy-boss4-12");
			_frameElements[12] = atlasManager.GetElementWithName("enemy-boss4-13");
			_frameElements[13] = atlasManager.GetElementWithName("enemy-boss4-14");
			_frameElements[14] = atlasManager.GetElementWithName("enemy-boss4-15");
			_frameElements[15] = atlasManager.GetElementWithName("enemy-boss4-16");
			_boss = true;
		}
		else if (_type == "boss5")
		{
			// Four slots for three drawings: 1-2-3-2, a back-and-forth loop.
			_numFrames = 4;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-boss5-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-boss5-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-boss5-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-boss5-2");
			_boss = true;
		}
		else if (_type == "boss5-2")
		{
			// The main track is a 10-frame back-and-forth loop over head drawings 1 to 6; the
			// first alternate track goes out to drawing 15 and back in 28 frames. Redraw plays
			// each of them once per stage 2 pass.
			_numFrames = 10;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-boss5b-head-1");
			_frameElements[1] = atlasManager.GetElementWithName("enemy-boss5b-head-2");
			_frameElements[2] = atlasManager.GetElementWithName("enemy-boss5b-head-3");
			_frameElements[3] = atlasManager.GetElementWithName("enemy-boss5b-head-4");
			_frameElements[4] = atlasManager.GetElementWithName("enemy-boss5b-head-5");
			_frameElements[5] = atlasManager.GetElementWithName("enemy-boss5b-head-6");
			_frameElements[6] = atlasManager.GetElementWithName("enemy-boss5b-head-5");
			_frameElements[7] = atlasManager.GetElementWithName("enemy-boss5b-head-4");
			_frameElements[8] = atlasManager.GetElementWithName("enemy-boss5b-head-3");
			_frameElements[9] = atlasManager.GetElementWithName("enemy-boss5b-head-2");

			// Index 14 here is the peak drawing, 15, which Redraw uses as the point to raise stage
			// 3.
			_numFramesAlt1 = 28;
			_frameElementsAlt1 = new FAtlasElement[_numFramesAlt1];
			_frameElementsAlt1[0] = atlasManager.GetElementWithName("enemy-boss5b-head-1");
			_frameElementsAlt1[1] = atlasManager.GetElementWithName("enemy-boss5b-head-2");
			_frameElementsAlt1[2] = atlasManager.GetElementWithName("enemy-boss5b-head-3");
			_frameElementsAlt1[3] = atlasManager.GetElementWithName("enemy-boss5b-head-4");
			_frameElementsAlt1[4] = atlasManager.GetElementWithName("enemy-boss5b-head-5");
			_frameElementsAlt1[5] = atlasManager.GetElementWithName("enemy-boss5b-head-6");
			_frameElementsAlt1[6] = atlasManager.GetElementWithName("enemy-boss5b-head-7");
			_frameElementsAlt1[7] = atlasManager.GetElementWithName("enemy-boss5b-head-8");
			_frameElementsAlt1[8] = atlasManager.GetElementWithName("enemy-boss5b-head-9");
			_frameElementsAlt1[9] = atlasManager.GetElementWithName("enemy-boss5b-head-10");
			_frameElementsAlt1[10] = atlasManager.GetElementWithName("enemy-boss5b-head-11");
			_frameElementsAlt1[11] = atlasManager.GetElementWithName("enemy-boss5b-head-12");
			_frameElementsAlt1[12] = atlasManager.GetElementWithName("enemy-boss5b-head-13");
			_frameElementsAlt1[13] = atlasManager.GetElementWithName("enemy-boss5b-head-14");
			_frameElementsAlt1[14] = atlasManager.GetElementWithName("enemy-boss5b-head-15");
			_frameElementsAlt1[15] = atlasManager.GetElementWithName("enemy-boss5b-head-14");
			_frameElementsAlt1[16] = atlasManager.GetElementWithName("enemy-boss5b-head-13");
			_frameElementsAlt1[17] = atlasManager.GetElementWithName("enemy-boss5b-head-12");
			_frameElementsAlt1[18] = atlasManager.GetElementWithName("enemy-boss5b-head-11");
			_frameElementsAlt1[19] = atlasManager.GetElementWithName("enemy-boss5b-head-10");
			_frameElementsAlt1[20] = atlasManager.GetElementWithName("enemy-boss5b-head-9");
			_frameElementsAlt1[21] = atlasManager.GetElementWithName("enemy-boss5b-head-8");
			_frameElementsAlt1[22] = atlasManager.GetElementWithName("enemy-boss5b-head-7");
			_frameElementsAlt1[23] = atlasManager.GetElementWithName("enemy-boss5b-head-6");
			_frameElementsAlt1[24] = atlasManager.GetElementWithName("enemy-boss5b-head-5");
			_frameElementsAlt1[25] = atlasManager.GetElementWithName("enemy-boss5b-head-4");
			_frameElementsAlt1[26] = atlasManager.GetElementWithName("enemy-boss5b-head-3");
			_frameElementsAlt1[27] = atlasManager.GetElementWithName("enemy-boss5b-head-2");
			_boss = true;
		}
		else if (
			_type == "projectile-shock" ||
			_type == "projectile-boss1" ||
			_type == "projectile-boss2" ||
			_type == "projectile-boss3" ||
			_type == "projectile-boss4" ||
			_type == "projectile-boss5"
		)
		{
			// Every listed projectile type shares one single-frame drawing and is told apart only
			// by its color.
			_numFrames = 1;
			_frameElements = new FAtlasElement[_numFrames];
			_frameElements[0] = atlasManager.GetElementWithName("enemy-projectile-shock-bottom-1");
			// The type string itself is the color name, and this replaces the champion or white
			// tint set earlier.
			this.color = new CColor(_type, 1f).color;
		}
	}

	/// <summary>
	/// Runs on every draw call. It advances at most one frame per call, and the timer is reset to
	/// the full delay rather than carrying over the overshoot, so a long frame never skips
	/// animation frames.
	/// </summary>
	public override void Redraw(bool shouldForceDirty, bool shouldUpdateDepth)
	{
		// The current page is cast directly to CPage_Game, so this throws InvalidCastException
		// whenever the sprite is redrawn while another page type is current.
		CPage_Game p = (CPage_Game)Main.instance.Current_Page();
    	// While paused the timer stays frozen, but the base redraw below still runs so the sprite
    	// keeps drawing.
    	if (!p._isPaused)
		{
			// Time.deltaTime is Unity's seconds since the last frame, so the frame timing does not
			// depend on frame rate.
			_frameTimer -= Time.deltaTime;
			if (_frameTimer <= 0.0f)
			{
				// The type is chosen first, then the flags; types without a branch here take the
				// plain loop at the end.
				if (_type == "lizard")
				{
					// Lizard: moving right plays the first alternate track, otherwise the main
					// track.
					if (_movingRight)
					{
						_frameIndex = (_frameIndex + 1) % _numFramesAlt1;
						element = _frameElementsAlt1[_frameIndex];
					}
					else
					{
						_frameIndex = (_frameIndex + 1) % _numFrames;
						element = _frameElements[_frameIndex];
					}
				}
				else if (_type == "salamander")
				{
					// Salamander: the reverse of lizard, with moving right playing the main track.
					if (_movingRight)
					{
						_frameIndex = (_frameIndex + 1) % _numFrames;
						element = _frameElements[_frameIndex];
					}
					else
					{
						_frameIndex = (_frameIndex + 1) % _numFramesAlt1;
						element = _frameElementsAlt1[_frameIndex];
					}
				}
				else if (_type == "shockjockey" || _type == "stormrider")
				{
					// Stage 3 is tested before stage 2 and stage 2 before stage 1. If none is set,
					// the element stays but the timer below is still reset.
					if (_stage3)
					{
						_frameIndex = (_frameIndex + 1) % _numFramesAlt2;
						element = _frameElementsAlt2[_frameIndex];
					}
					else if (_stage2)
					{
						_frameIndex = (_frameIndex + 1) % _numFramesAlt1;
						element = _frameElementsAlt1[_frameIndex];
					}
					else if (_stage1)
					{
						_frameIndex = (_frameIndex + 1) % _numFrames;
						element = _frameElements[_frameIndex];
					}
				}
				else if (_type == "boss2")
				{
					// Boss 2 moves from stage 2 to stage 3 by itself once the stage 2 track has
					// played through.
					if (_stage3)
					{
						_frameIndex = (_frameIndex + 1) % _numFramesAlt2;
						element = _frameElementsAlt2[_frameIndex];
					}
					else if (_stage2)
					{
						// At index 9, the last of 10, it raises stage 3 and zeroes the index
						// without changing the element. The next tick takes the stage 3 path and
						// shows the second-track frame at index 1. The test is for equality, so an
						// index of 10 or 11 carried over from stage 1 wraps first, and the full
						// stage 2 track then plays before the switch.
						if ((_frameIndex + 1) == _numFramesAlt1)
						{
							_stage3 = true;
							_frameIndex = 0;
						}
						else
						{
							_frameIndex = (_frameIndex + 1) % _numFramesAlt1;
							element = _frameElementsAlt1[_frameIndex];
						}
					}
					else if (_stage1)
					{
						_frameIndex = (_frameIndex + 1) % _numFrames;
						element = _frameElements[_frameIndex];
					}
				}
				else if (_type == "boss5-2")
				{
					// Boss 5-2 animates only while stage 2 is set; at other times its element
					// stays on the last frame shown. Each pass plays one track once and then
					// clears stage 2 itself.
					if (_stage2)
					{
						bool stop = false;
						// While charging, the 28-frame alternate track plays; otherwise the
						// 10-frame main track plays.
						if (_charge == true)
						{
                            // The wrap is detected before the increment. From index 27, stop
                            // becomes true, the index wraps to 0, and element 0 is shown as stage
                            // 2 ends.
                            if (_frameIndex + 1 >= _numFramesAlt1)
                            {
								stop = true;
                            }
							_frameIndex = (_frameIndex + 1) % _numFramesAlt1;
							element = _frameElementsAlt1[_frameIndex];
							// Index 14 is reached 14 ticks after starting from 0, about 0.7 s at
							// the 0.05 s default. Stage 3 is raised here and is not cleared in
							// this method; only Reset clears it.
							if (_frameIndex == 14)
							{
								_stage3 = true;
							}
							// Clearing stage 2 ends the pass, and the zeroed index makes the next
							// pass begin from its first frame.
							if (stop == true)
							{
								_stage2 = false;
								_frameIndex = 0;
							}
						}
						else
						{
							// The same wrap detection on the 10-frame track: from index 9, stop
							// becomes true.
							if ( (_frameIndex + 1) >= _numFrames)
							{
								stop = true;
							}
							_frameIndex = (_frameIndex + 1) % _numFrames;
							element = _frameElements[_frameIndex];
							// Index 5 is head drawing 6, the peak of the short back-and-forth
							// loop, where stage 3 is raised.
							if (_frameIndex == 5)
							{
								_stage3 = true;
							}
							if (stop == true)
							{
								_stage2 = false;
								_frameIndex = 0;
							}
						}
					}
				}
				else
				{
					// Default loop for every other type: step forward and wrap around the main
					// track.
					_frameIndex = (_frameIndex + 1) % _numFrames;
					element = _frameElements[_frameIndex];
				}
				// The delay is restored only after an advance, using the current _frameSpeed, so a
				// speed change takes effect from the next frame.
				_frameTimer = _frameSpeed;
			}
		}
		// The base redraw always runs, paused or not, so the element chosen above is the one
		// drawn.
		base.Redraw(shouldForceDirty, shouldUpdateDepth);
	}
}
