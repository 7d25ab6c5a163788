/*
 * Holds one player's car, gunner and all of that player's combat state, and moves it each frame
 * from keyboard, mouse or controller input. The constructor loads the saved vehicle and colour.
 * Init puts the car and gunner into the game's camera container and picks a home position, and
 * InitAbility builds the HUD blink and the ability sprites; all three run before Update, because
 * Update and the ability methods use what they create. Input methods feed MovePlayer,
 * Fire_On/Fire_Off and item triggers, while Update, BulletUpdate and CPowerup_Update count down
 * the timers for invincibility, ability, nitro, powerups and ghost mode. Health, items and score
 * multiplier are mirrored into PlayerPrefs so a continued game can restore them.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Players reach each other through _game._cplayers, so bumps, overlap checks and ghost fades read
/// and write another player's public fields directly.
/// </summary>
public class CPlayer
{
	// Setup
	public CPage_Game _game;
	//
	public CAnimatedSprite	_cplayerCar;
	/// <summary>
	/// Everything that travels with the car (vehicle parts, shield, halo, laser sight, ghost
	/// sprites) is a child of this container. Its x, y, rotation and scale are the player's
	/// position, tilt and size for movement, collisions and effects.
	/// </summary>
	public FContainer		_cplayerCarContainer = new FContainer();
	//
	public CPlayerGunner	_cplayerGunner = new CPlayerGunner("gunner1");
	//
	public int	_playerNum;
	/// <summary>
	/// Set by JoyStickNum from _playerNum; builds the "Controller"+n input names and is compared
	/// with Main._numControllers before any controller input is read.
	/// </summary>
	public int	_joystickNum;
	// Modifiers
	public bool		_invincible;
	/// <summary>
	/// Seconds of damage immunity after a survivable hit; HealthDamage reloads _invincibleTimer
	/// from it and Update counts the timer down.
	/// </summary>
	private float	_invincibleTime = 0.3f;
	private float	_invincibleTimer = 0.3f;
	/// <summary>
	/// Set by another player's MovePlayer when that car rams this one; while true, MovePlayer
	/// ignores this player's input direction and pushes along _bumpTo until _bumpTimer runs out.
	/// </summary>
	public bool		_bumped;
	public bool		_canMove = true;
	/// <summary>
	/// Counts down inside MovePlayer, not Update, so a bump only wears off on frames where
	/// MovePlayer is called.
	/// </summary>
	public float	_bumpTimer;
	public float	_bumpTime = 0.15f;
	/// <summary>
	/// 1 plus the weight difference between the rammer and this car; MovePlayer turns it into push
	/// speed (300 + 100 × amount).
	/// </summary>
	public float	_bumpAmount;
	/// <summary>
	/// Unit direction from the rammer to this car, built from cos and sin of the angle between
	/// their centres.
	/// </summary>
	public Vector2	_bumpTo = new Vector2(0f, 0f);
	//
	private CAnimatedSprite _carShield = new CAnimatedSprite(
		13,
		"weapon-carshield",
		true, // loop
		false, // ping pong
		0.05f, // frame rate
		new CColor("white").color,
		false // scroll
	);
	/// <summary>
	/// Shown while the god hand powerup is active; it does not loop, so HaloShow resets its frame
	/// index each time before showing it.
	/// </summary>
	private CAnimatedSprite _carHalo = new CAnimatedSprite(
		16,
		"weapon-godhand-halo",
		false, // loop
		false, // ping pong
		0.05f, // frame rate
		new CColor("white").color,
		false, // scroll
		0f,
		0f,
		1f,
		false,
		true
	);
	/// <summary>
	/// Aim line drawn from the gunner; only added to the car container when the display-laser
	/// option is 1, but Init and Update position it either way.
	/// </summary>
	public FSprite	_cplayerLaser = new FSprite("player-laser-1");
	//
	public float	_cplayerLastRotation;
	public float	_cplayerLastTouch;
	/// <summary>
	/// Stays true while the player is a ghost; input and pickup code check "!_cplayerDead ||
	/// _ghost" so ghosts can still drive and grab health.
	/// </summary>
	public bool		_cplayerDead;
	//
	// Ghost
	public bool		_ghost;
	/// <summary>
	/// Seconds left as a ghost; counts down in Update on PC and is shown rounded up in _ghostLabel.
	/// </summary>
	public float	_ghostTimer;
	/// <summary>
	/// Length of ghost mode in seconds; GhostOn loads it into _ghostTimer and writes it into the
	/// label as the starting countdown.
	/// </summary>
	public float	_ghostTime = 15f;
	/// <summary>
	/// Current health, 0.._healthCountMax; HealthAdd clamps it at the top, and Death acts once it
	/// is zero or less.
	/// </summary>
	public int		_healthCount;
	public int		_healthCountMax;
	// Nitro
	public bool		_nitro;
	public bool		_nitroDouble;
	/// <summary>
	/// Cleared by Nitro_Off along with _nitro and _nitroDouble.
	/// </summary>
	public float	_nitroTimer;
	public float	_nitroTime = 0.3f;
	/// <summary>
	/// Countdown between multiplier drains while nitro is on; Update reloads it from
	/// _nitroDrainTime, doubled for the Scorpio vehicle type.
	/// </summary>
	public float	_nitroDrainTimer = 0.025f;
	public float	_nitroDrainTime = 0.025f;
	// Weapon Particles
	private float _sparkTimer = 0.075f;
	/// <summary>
	/// Base gap between terrain particle bursts; GrindCheck reloads _sparkTimer with this plus up
	/// to ±0.05s jitter.
	/// </summary>
	private float _sparkTime = 0.075f;
	/// <summary>
	/// One countdown shared by every CarSmoke type, so nitro, exhaust and crater smoke share a
	/// single emission clock for this player.
	/// </summary>
	private float _smokeTimer = 0.03f;
	private float _smokeTime = 0.03f;
	//
	public int		_itemSlotCount;
	/// <summary>
	/// Nuke, bomb and shield counts share the _itemSlotCount slots; InventoryUpdate trims them when
	/// their sum exceeds it.
	/// </summary>
	public int		_nukeCount;
	public int		_bombCount;
	public int		_shieldCount;
	//
	public bool			_buttonFire;
	/// <summary>
	/// The vehicle supplies sprites, speed, weight, health, slots, powerup duration and all ability
	/// state (_ability, _abilityLength, _abilityTimer).
	/// </summary>
	public CVehicle		_cvehicle;
	/// <summary>
	/// Grind flags are set when MovePlayer pins the car against a side wall in a level with sparks;
	/// moving away from that wall clears the flag.
	/// </summary>
	public bool			_cvehicleGrindLeft;
	public bool			_cvehicleGrindRight;
	/// <summary>
	/// True when the car is in the outer band of a liquid level; slows movement by the vehicle's
	/// _liquidSpeed and makes GrindCheck emit splashes.
	/// </summary>
	private bool		_cvehicleInOuter;
	/// <summary>
	/// True when the car is in the inner band of a dirt level; GrindCheck emits dust instead of
	/// plain dirt.
	/// </summary>
	private bool		_cvehicleInInner;
	//
	public Vector2 _homePosition = new Vector2();
	// Powerup
	public float	_powerupTime = 7f;
	/// <summary>
	/// Seconds left on the current weapon powerup; every weapon pickup sets it to _powerupTime ×
	/// vehicle _duration, e.g. 7 × 1.5 = 10.5s.
	/// </summary>
	public float	_powerupWeaponTimer;
	public float	_powerupGodTimer;
	public float	_powerupShieldTimer;
	/// <summary>
	/// Base gap between god hand strikes on PC; CPowerup_Update adds a random -0.05..+0.15s, giving
	/// 0.2 to 0.4s.
	/// </summary>
	public float	_powerupGodStrikeTime = 0.25f;
	public float	_powerupGodStrikeTimer;
	public bool		_powerupSpreadEnabled;
	public bool		_powerupMinigunEnabled;
	public bool		_powerupPlasmaEnabled;
	public bool		_powerupMissileEnabled;
	public bool		_powerupLaserEnabled;
	public bool		_powerupShieldEnabled;
	public bool		_powerupGodEnabled;
	/// <summary>
	/// Debounce window on PC: a second pickup of the same category within 0.5s is ignored, so one
	/// powerup is not applied twice.
	/// </summary>
	public float	_powerupPickupTime = 0.5f;
	public float	_powerupPickupTimer;
	/// <summary>
	/// Category of the last pickup for the debounce: 1 for weapons, 2 for nuke, bomb and shield
	/// items.
	/// </summary>
	public int		_powerupPickupLast;
	// Bullet
	private float	_bulletTimer;
	/// <summary>
	/// Fire interval of the vehicle's own weapon; BulletUpdate shortens it by 0.02s per score
	/// multiplier step above 1.
	/// </summary>
	private float	_bulletDefaultTime = 0.15f;
	private float	_bulletSpreadTime = 0.25f;
	private float	_bulletMinigunTime = 0.025f;
	private float	_bulletPlasmaTime = 0.2f;
	private float	_bulletMissileTime = 0.5f;
	/// <summary>
	/// Separate from _bulletTimer so the burst ability fires alongside the current weapon.
	/// </summary>
	private float	_bulletBurstTimer;
	private float	_bulletBurstTime = 0.05f;
	/// <summary>
	/// Sentry fire timer, counted down in Update while the sentry ability is active.
	/// </summary>
	private float	_bulletSentryTimer;
	private float	_bulletSentryTime = 0.075f;
	/// <summary>
	/// BulletUpdate places collider i at (i+1) × 80 units from the gunner along the aim line, so
	/// the list length sets the laser's reach.
	/// </summary>
	public List<FSprite>	_laserColliders = new List<FSprite>();
	/// <summary>
	/// Laser beam sprite, placed and shown by BulletUpdate while the laser powerup fires and hidden
	/// otherwise.
	/// </summary>
	public CAnimatedSprite	_laserBeam = new CAnimatedSprite(
		5,
		"weapon-laser-pc",
		false, // loop
		true, // ping pong
		0.05f, // frame rate
		new CColor("white").color,
		false // scroll
	);
	public float			_powerupLaserShotDamage = 3;
	public float			_powerupLaserShotTime = 0.2f;
	/// <summary>
	/// Decreases in LaserUpdate while the laser is on; LaserEnd reloads it only after it has run
	/// out, which paces laser hits at _powerupLaserShotTime.
	/// </summary>
	public float			_powerupLaserShotTimer = 0.2f;
	/// <summary>
	/// Inventory slot sprites in slot order; InventoryUpdate fills them nukes first, then bombs,
	/// then shields, and the *Activate methods index them the same way.
	/// </summary>
	public List<FSprite>	_itemListButtons = new List<FSprite>();
	public FSprite			_itemSlot1 = new FSprite("weapon-slot-blank-1");
	public FSprite			_itemSlot2 = new FSprite("weapon-slot-blank-1");
	public FSprite			_itemSlot3 = new FSprite("weapon-slot-blank-1");
	public FSprite			_itemSlot4 = new FSprite("weapon-slot-blank-1");
	public FSprite			_itemSlot5 = new FSprite("weapon-slot-blank-1");
	public FSprite			_itemSlot6 = new FSprite("weapon-slot-blank-1");
	/// <summary>
	/// Mobile-only ability button; placed by the control-side option and popped in by AbilityReady.
	/// </summary>
	public FSprite			_specialSlot = new FSprite("weapon-slot-special-1");
	/// <summary>
	/// Holds ghost body, headband and countdown label; a child of the car container, so it moves
	/// with the car and flips with it.
	/// </summary>
	private FContainer		_ghostContainer = new FContainer();
	private CAnimatedSprite	_ghostBody = new CAnimatedSprite(
		6,
		"player-ghost",
		true, // loop
		false, // ping pong
		0.07f, // frame rate
		new CColor("white").color,
		false // scroll
	);
	private FSprite	_ghostBand = new FSprite("player-ghost-headband");
	/// <summary>
	/// Starts empty; GhostOn writes the ghost time and Update the rounded-up countdown.
	/// </summary>
	private FLabel	_ghostLabel = new FLabel("Eurostile_HUD", string.Empty);
	// Ability
	private FSprite	_abilityReady = new FSprite("weapon-special");
	/// <summary>
	/// Fade-in and fade-out tweens of the HUD special indicator; InitAbility chains them into an
	/// endless blink.
	/// </summary>
	private Tween	_tweenAbilityFadeIn;
	private Tween	_tweenAbilityFadeOut;
	/// <summary>
	/// Replaced in InitAbility; AbilityReady plays the blink, and AbilityFire and AbilityEnd pause
	/// it.
	/// </summary>
	private TweenChain _tweenAbilityFadeChain = new TweenChain();
	/// <summary>
	/// Bubble pulse tweens, built only for the bubble ability; the chain loops between scale 1.1
	/// and 1.0.
	/// </summary>
	private Tween	_tweenAbilityBubbleIn;
	private Tween	_tweenAbilityBubbleOut;
	private TweenChain _tweenAbilityBubbleChain = new TweenChain();
	/// <summary>
	/// Created only for the bubble ability; stays null for other vehicles.
	/// </summary>
	public FSprite	_bubble;
	/// <summary>
	/// Created in Init only for the kers ability; Update adds a trail particle to it every
	/// _kersTime while the ability runs.
	/// </summary>
	private FParticleSystem	_psKers;
	private float	_kersTimer;
	private float	_kersTime = 0.025f;
	/// <summary>
	/// Random base angle chosen when swarmers fire; each swarmer is offset from it by an even share
	/// of 360°.
	/// </summary>
	private float	_swarmAngle;
	/// <summary>
	/// Next swarmer number, 1.._swarmCountMax; goes past the max after the last shot, which ends
	/// the ability.
	/// </summary>
	private int		_swarmCount = 1;
	private int		_swarmCountMax = 8;
	private float	_swarmTimer;
	private float	_swarmTime = 0.25f;
	//
	public CAnimatedSprite		_sentrySprite;
	/// <summary>
	/// Current sentry target; replaced at random when it is null, inactive or dead.
	/// </summary>
	private CMonster			_sentryMonster;
	//
	private CAnimatedSprite	_polarityShield;
	/// <summary>
	/// Reset to 0 when polarity starts; AbilityEnd turns it into that many bullets times two,
	/// capped at 30.
	/// </summary>
	public int				_polarityCount;
	//
	private int[] _intersectCount = new int[4]; // frames overlapping each other player
	//
	public bool _trophyShieldHit;
	// Scratch pad
	private float	_turnSpeed = 50f;
	/// <summary>
	/// Largest tilt in degrees the car gets while steering; _turnSpeed is the tilt rate in degrees
	/// per second.
	/// </summary>
	private float	_turnAngle = 10f;

	/// <summary>
	/// Must run before Init: it creates the vehicle that Init attaches and reads this player's
	/// saved vehicle and colour names from PlayerPrefs.
	/// </summary>
	public CPlayer(CPage_Game game, int playerNum)
	{
		this._game = game;
		this._playerNum = playerNum;
		// Needs _playerNum set first, since the joystick number is derived from it.
		this.JoyStickNum();

		// Vehicle name comes from the "playerContinueVehicle"+n preference.
		this._cvehicle = new CVehicle(PlayerPrefs.GetString("playerContinueVehicle"+this._playerNum), true);
		// Reset color of vehicle
		if (PlayerPrefs.GetString("playerContinueColor"+this._playerNum) == string.Empty)
		{
			this._cvehicle._car.color = this._cvehicle._color;
		}
		else
		{
			this._cvehicle._car.color = new CColor(PlayerPrefs.GetString("playerContinueColor"+this._playerNum)).color;
		}

		// Ghost sprite offsets and translucency are only set on PC; on other platforms they keep
		// their defaults.
		if (Main._platformPC)
		{
			this._ghostBody.x = 22;
			this._ghostBody.y = 2;

			this._ghostBand.x = 22;
			this._ghostBand.y = 3;
			// The headband takes the car's current colour, so each ghost keeps its player's
			// colour.
			this._ghostBand.color = this._cvehicle._car.color;

			this._ghostLabel.x = 38;
			this._ghostLabel.y = 15;

			this._ghostContainer.alpha = 0.65f;
		}

		// Health starts full at the vehicle's health; saved continue health is not read here.
		this._healthCount = this._cvehicle._health;
		this._healthCountMax = this._cvehicle._health;
		// Slot count comes from the vehicle and caps the combined nuke, bomb and shield count.
		this._itemSlotCount = this._cvehicle._slots;

		// Shield and halo start invisible and at the back of the car container; the show methods
		// bring them forward and the hide methods send them back.
		this._carShield.alpha = 0;
		this._carShield.y = 3;
		this._cplayerCarContainer.AddChild(this._carShield);
		this._carShield.MoveToBack();

		this._carHalo.alpha = 0;
		this._carHalo.y = 3;
		this._cplayerCarContainer.AddChild(this._carHalo);
		this._carHalo.MoveToBack();
	}

	public void Init(int maxPlayers)
	{
		// _cplayerCar aliases the vehicle's car sprite; later colour and alpha changes through
		// either name affect the same sprite.
		this._cplayerCar = this._cvehicle._car; // Set vehicle

		// The kers particle system is added to the camera container before the car container, so
		// its trail sits beneath the car.
		if (this._cvehicle._abilityType == "kers")
		{
			this._psKers = new FParticleSystem(20, true);
			this._psKers.shouldNewParticlesOverwriteExistingParticles = true;
			this._game._cameraContainer.AddChild(this._psKers);
		}

		// Child order gives the draw order: brake lights and nitro flame first, then car, driver
		// and the invisible collision sprite.
		this._game._cameraContainer.AddChild(this._cplayerCarContainer); // Car container
		this._cplayerCarContainer.AddChild(this._cvehicle._brakeLightLeft);
		this._cplayerCarContainer.AddChild(this._cvehicle._brakeLightRight);
		this._cplayerCarContainer.AddChild(this._cvehicle._nitro);
		this._cplayerCarContainer.AddChild(this._cplayerCar); // Car
		this._cplayerCarContainer.AddChild(this._cvehicle._driver); // Driver
		// The collision sprite stays invisible; it is only there for pickup tests in Update.
		this._cvehicle._collision.alpha = 0;
		this._cplayerCarContainer.AddChild(this._cvehicle._collision); // Collision
		// With one player the home position stays (0, 0). With 2 players the cases give (-50, 80)
		// and (50, 80) and the next check zeroes y, so they start side by side at (-50, 0) and
		// (50, 0). With 3 or 4 players y is kept, giving a 2×2 grid.
		if (maxPlayers > 1)
		{
			switch (this._playerNum)
			{
			case 0:
				this._homePosition = new Vector2(-50, 80);
				break;
			case 1:
				this._homePosition = new Vector2(50, 80);
				break;
			case 2:
				this._homePosition = new Vector2(-50, -80);
				break;
			case 3:
				this._homePosition = new Vector2(50, -80);
				break;
			}
		}
		if (maxPlayers < 3)
		{
			this._homePosition.y = 0;
		}
		// Home position is reused by CheckIntersect and GhostOff to reset the car, so it must be
		// set here before play.
		this._cplayerCarContainer.SetPosition(this._homePosition);
		// Gunner & Gun
		this._cplayerGunner.anchorX = 0.45f;
		// The gunner is a separate child of the camera container, not of the car, and UpdateGunner
		// repositions it each frame.
		this._cplayerGunner.anchorY = 0.2f;
		this._cplayerGunner.x = this._cvehicle._playerX;
		this._cplayerGunner.y = this._cvehicle._playerY;
		this._game._cameraContainer.AddChild(this._cplayerGunner);
		//
		float angle = (this._cplayerGunner.rotation + 90) % 360;
		float angleInRadians = angle * (((float)Math.PI) / 180f);
		// Laser length is the screen diagonal less 200; anchorY 0 makes it grow out from its base
		// point.
		this._cplayerLaser.height = Main._gutterHypo - 200;
		this._cplayerLaser.anchorY = 0f;
		this._cplayerLaser.x = this._cvehicle._playerX + 33f * (float)-Math.Cos(angleInRadians); // x;
		this._cplayerLaser.y = this._cvehicle._playerY + 33f * (float)Math.Sin(angleInRadians); // y;
		this._cplayerLaser.rotation = this._cplayerGunner.rotation;
		if (PlayerPrefs.GetInt("optionsDisplayLaser") == 1)
		{
			this._cplayerCarContainer.AddChild(this._cplayerLaser);
		}
		// Ghost
		this._cplayerCarContainer.AddChild(this._ghostContainer);

		// Mobile only: the special button is placed on the side chosen by the control option (0
		// right, 1 left), 50 units in from the edge, and starts hidden at scale 0 until
		// AbilityReady.
		if (!Main._platformPC)
		{
			if (PlayerPrefs.GetInt("optionsControlsButtons") == 0) // Right
			{
				this._specialSlot.x = Main._gutterHalfWidth-50;
			}
			else if (PlayerPrefs.GetInt("optionsControlsButtons") == 1) // Left
			{
				this._specialSlot.x = -Main._gutterHalfWidth+50;
			}
			this._specialSlot.alpha = 0;
			this._specialSlot.scale = 0;
		}
	}

	/// <summary>
	/// Must run after the score object exists, since it tweens this player's HUD special indicator,
	/// and after Init, since the polarity shield and ready marker go into the car container.
	/// </summary>
	public void InitAbility()
	{
		// Fade ability ready
		this._tweenAbilityFadeIn = new Tween(
			this._game._cscore._hudDisplaySpecial[this._playerNum],
			0.35f,
			new TweenConfig().floatProp("alpha", 1.0f).setIterations(1)
		);
		// Both tweens last 0.35s, so one blink of the ready indicator takes 0.7s.
		this._tweenAbilityFadeOut = new Tween(
			this._game._cscore._hudDisplaySpecial[this._playerNum],
			0.35f,
			new TweenConfig().floatProp("alpha", 0).setIterations(1)
		);
		this._tweenAbilityFadeChain = new TweenChain();
		// -1 iterations makes the chain repeat without end until paused.
		this._tweenAbilityFadeChain.setIterations(-1);
		this._tweenAbilityFadeChain.append(this._tweenAbilityFadeIn);
		this._tweenAbilityFadeChain.append(this._tweenAbilityFadeOut);
		
		// Assign ability-specific components
		if (this._cvehicle._abilityType == "bubble")
		{
			// The bubble lives in the bullet effects container rather than the car container, so
			// AbilityFire sets its position to the car when it starts.
			this._bubble = new FSprite("weapon-bubble-1");
			this._bubble.scale = 0;
			this._bubble.alpha = 0;
			this._game._ceffectsController._cbulletEffectsContainer.AddChild(this._bubble);
			// Fade ability bubble
			this._tweenAbilityBubbleIn = new Tween(
				this._bubble,
				1.0f,
				new TweenConfig().floatProp("scale", 1.1f).setEaseType(EaseType.BounceIn).setIterations(1)
			);
			// Together with the 1.1 tween this makes the bubble throb between scale 1.1 and 1.0
			// for as long as the chain plays.
			this._tweenAbilityBubbleOut = new Tween(
				this._bubble,
				1.0f,
				new TweenConfig().floatProp("scale", 1.0f).setEaseType(EaseType.BounceIn).setIterations(1)
			);
			this._tweenAbilityBubbleChain = new TweenChain();
			this._tweenAbilityBubbleChain.setIterations(-1);
			this._tweenAbilityBubbleChain.append(this._tweenAbilityBubbleIn);
			this._tweenAbilityBubbleChain.append(this._tweenAbilityBubbleOut);
		}
		else if (this._cvehicle._abilityType == "sentry")
		{
			// The sentry sprite is also outside the car container; AbilityFire moves it away from
			// the car and Update turns it toward its target.
			this._sentrySprite = new CAnimatedSprite(
				6,
				"player-sentry",
				true, // loop
				false, // ping pong
				0.5f, // frame rate
				new CColor("white").color,
				false // scroll
			);
			this._sentrySprite.scale = 0;
			this._sentrySprite.alpha = 0;
			this._game._ceffectsController._cbulletEffectsContainer.AddChild(this._sentrySprite);
		}
		else if (this._cvehicle._abilityType == "polarity")
		{
			// The polarity shield reuses the car shield animation tinted magenta and stays hidden
			// at scale 0 until AbilityFire.
			this._polarityShield = new CAnimatedSprite(
				13,
				"weapon-carshield",
				true, // loop
				false, // ping pong
				0.05f, // frame rate
				new CColor("magenta").color,
				false // scroll
			);
			this._polarityShield.scale = 0;
			this._polarityShield.alpha = 0;
			this._cplayerCarContainer.AddChild(this._polarityShield);
			this._polarityShield.MoveToBack();
		}
		
		// Added last and then moved to the back, so the ready marker draws behind the car until
		// AbilityReady tweens it.
		this._cplayerCarContainer.AddChild(this._abilityReady);
		this._abilityReady.scale = 0;
		this._abilityReady.MoveToBack();
	}

	/*
	 * Updator
	 */
	public void Update()
	{
		// Gunner Laser
		float angle = (this._cplayerGunner.rotation + 90) % 360;
		// Repeats Init's laser placement each frame so the sight follows the gunner's rotation;
		// see Init for the worked offsets.
		float angleInRadians = angle * (((float)Math.PI) / 180f);
		this._cplayerLaser.x = this._cvehicle._playerX + 33f * (float)-Math.Cos(angleInRadians); // x;
		this._cplayerLaser.y = this._cvehicle._playerY + 33f * (float)Math.Sin(angleInRadians); // y;
		this._cplayerLaser.rotation = this._cplayerGunner.rotation;
		// Crosshair
		this._game.CPlayer_AllowRotation(); // Move heading for further firing

		// Invincibility status
		if (this._invincible)
		{
			// Counts down only while invincible; HealthDamage reloads the timer on each survivable
			// hit.
			this._invincibleTimer -= Time.deltaTime;
			if (this._invincibleTimer <= 0)
			{
				this._invincible = false;
			}
		}

		// Ability
		if (!this._game._gameplayPaused)
		{
			// The ability runs as three states: active (_ability true, _abilityLength counting
			// down), cooling down (_abilityTimer above 0), and ready (_abilityTimer set to -1 by
			// AbilityReady). A timer at or below zero but not -1 means the cooldown just ended, so
			// AbilityReady fires once and sets -1.
			if (this._cvehicle._ability)
			{
				this._cvehicle._abilityLength -= Time.deltaTime;
				// Swarmers ignore their length and end only after the last swarmer is launched.
				if (this._cvehicle._abilityLength <= 0 &&
					this._cvehicle._abilityType != "swarmers")
				{
					this.AbilityEnd();
				}
				else if (this._cvehicle._abilityType == "kers")
				{
					// Kers drops a trail particle every 0.025s at the car's position, tinted the
					// car colour and fading from half alpha to clear over 0.25s.
					this._kersTimer -= Time.deltaTime;
					if (this._kersTimer <= 0)
					{
						FParticleDefinition kersParticle = new FParticleDefinition("weapon-special-scorpio")
						{
							x = this._cplayerCarContainer.x,
							y = this._cplayerCarContainer.y,
							lifetime = 0.25f
						};
						kersParticle.startColor = new Color(this._cvehicle._car.color.r, this._cvehicle._car.color.g, this._cvehicle._car.color.b, 0.5f);
						kersParticle.endColor = new Color(this._cvehicle._car.color.r, this._cvehicle._car.color.g, this._cvehicle._car.color.b, 0);
						this._psKers.AddParticle(kersParticle);
						this._kersTimer = this._kersTime;
					}
				}
				else if (this._cvehicle._abilityType == "sentry")
				{
					// A target is kept only while it exists, is active and is not dead; otherwise
					// the sentry idles and picks a new one.
					if (this._sentryMonster != null &&
						this._sentryMonster._active &&
						!this._sentryMonster._isDead)
					{
						// Atan2 gives a counter-clockwise angle from +x; multiplying by -180/π and
						// adding 90 turns it into the rotation used here, where 0 points up.
						// Example: a target straight above gives atan2 π/2, so -90 + 90 = 0.
						float angleToTravel = Mathf.Atan2(this._sentryMonster.y - this._sentrySprite.y, this._sentryMonster.x - this._sentrySprite.x) * (-180f / ((float)Math.PI)) + 90;
						// Lerp by 7 × deltaTime eases the turn: at 60fps each frame covers about
						// 12% of the remaining angle.
						this._sentrySprite.rotation = Mathf.Lerp(this._sentrySprite.rotation, angleToTravel, 7f * Time.deltaTime);
					}
					else
					{
						// With no target the sentry creeps clockwise and retries a random monster
						// each frame until the list is non-empty.
						this._sentrySprite.rotation = Mathf.Lerp(this._sentrySprite.rotation, this._sentrySprite.rotation + 5, 3f * Time.deltaTime);
						if (this._game._cmonsters.Count > 0)
						{
							this._sentryMonster = this._game._cmonsters[UnityEngine.Random.Range(0, this._game._cmonsters.Count)];
						}
					}
					// The sentry fires every 0.075s whether or not it has a live target.
					this._bulletSentryTimer -= Time.deltaTime;
					if (this._bulletSentryTimer <= 0)
					{
						this._game.CBullet_Create("sentry", this);
						this._bulletSentryTimer = this._bulletSentryTime;
					}
				}
				else if (this._cvehicle._abilityType == "swarmers")
				{
					// After the 8th shot _swarmCount is 9, so state is reset for the next use and
					// the ability ends.
					if (this._swarmCount > this._swarmCountMax)
					{
						this._swarmAngle = 0;
						this._swarmTimer = 0;
						this._swarmCount = 1;
						this.AbilityEnd();
					}
					else
					{
						this._swarmTimer -= Time.deltaTime;
						if (this._swarmTimer <= 0)
						{
							// The first shot goes out right away because _swarmTimer is 0, then
							// one every 0.25s. Offsets are 360/8 × count, i.e. 45°, 90° … 360°, so
							// eight swarmers ring the car starting from the random base angle.
							this._game.CBullet_Create("swarmer", this, this._swarmAngle + (360f/this._swarmCountMax*this._swarmCount));
							CSoundPlayer.PlayWeaponSwarmerShot();
							this._swarmCount++;
							this._swarmTimer = this._swarmTime;
						}
					}
				}
			}
			else if (this._cvehicle._abilityTimer > 0)
			{
				this._cvehicle._abilityTimer -= Time.deltaTime;
			}
			else if (this._cvehicle._abilityTimer != -1)
			{
				// Fires once per cooldown, since AbilityReady sets _abilityTimer to -1 and the -1
				// test stops a repeat.
				this.AbilityReady();
			}
		}

		// Item pickup - Desktop only
		if (Main._platformPC)
		{
			// The pickup debounce timer counts down here, only on PC, matching where
			// CPowerup_Activate checks it.
			if (this._powerupPickupTimer > 0)
			{
				this._powerupPickupTimer -= Time.deltaTime;
			}
			// The player rectangle comes from the invisible collision sprite moved to global
			// coordinates and scaled by the display scale.
			Vector2 globalLocation = this._cvehicle._collision.LocalToGlobal(new Vector2(0, 0));
			Rect rectPlayer = this._cvehicle._collision.localRect.CloneAndOffset(
				globalLocation.x,
				globalLocation.y
			);
			rectPlayer.width *= Futile.displayScale;
			rectPlayer.height *= Futile.displayScale;
			
			// Walks powerups from the end and breaks after the first pickup, so at most one
			// powerup is taken per frame.
			for (int i = this._game._cpowerups.Count - 1; i >= 0; i--)
			{
				CPowerup cpowerup = this._game._cpowerups[i];
				//
				Vector2 globalLocationPowerup = cpowerup.LocalToGlobal(new Vector2(0, 0));
				Rect rectPowerup = cpowerup.localRect.CloneAndOffset(
					globalLocationPowerup.x,
					globalLocationPowerup.y
				);
				//
				if (cpowerup._crate == null &&
					rectPowerup.CheckIntersect(rectPlayer))
				{
					// Crated powerups (non-null _crate) are skipped above; ghosts can only take
					// health, which revives them.
					if (!this._ghost || cpowerup._type == "health")
					{
						this.CPowerup_Activate(cpowerup);
						break;
					}
				}
			}
		}

		// Nitro
		if (this._nitro)
		{
			// Nitro smoke replaces exhaust smoke while boosting, since the exhaust call below is
			// skipped when nitro is on.
			this.CarSmoke("nitro");
			// Nitro ends when there is nothing left to burn: no multiplier count and a multiplier
			// of 1 or less.
			if (this._game._cscore._scoreMultiplierCount[this._playerNum] <= 0 &&
				this._game._cscore._scoreMultiplier[this._playerNum] <= 1)
			{
				this.Nitro_Off();
			}
			else
			{
				this._nitroDrainTimer -= Time.deltaTime;
				if (this._nitroDrainTimer <= 0)
				{
					// Each drain removes one count. When the count is already 0 the multiplier
					// drops one step and the count refills first. Example: multiplier 3, count 0
					// becomes multiplier 2 with count max-1.
					if (this._game._cscore._scoreMultiplierCount[this._playerNum] <= 0)
					{
						this._game._cscore._scoreMultiplier[this._playerNum]--;
						this._game._cscore._scoreMultiplierCount[this._playerNum] = this._game._cscore._scoreMultiplierCountMax;
					}
					this._game._cscore._scoreMultiplierCount[this._playerNum]--;
					this._game._cscore.ScoreMultiplier_UpdateLabels(this._playerNum);
					// The Scorpio vehicle type drains every 0.05s instead of every 0.025s, so its
					// nitro lasts twice as long on the same multiplier.
					if (this._cvehicle._type == "Scorpio")
					{
						this._nitroDrainTimer = this._nitroDrainTime*2;
					}
					else
					{
						this._nitroDrainTimer = this._nitroDrainTime;
					}
				}
			}
		}

		// Car smoke-iness status
		if (!this._cplayerDead)
		{
			// Health as a percentage, e.g. 3 of 5 is 60%, so exhaust smoke starts at 60% and
			// below.
			float healthPercent = (float)this._healthCount/(float)this._healthCountMax*100f;
			if (healthPercent <= 60 && !this._nitro)
			{
				this.CarSmoke("exhaust", healthPercent);
			}
			// Warning status
			if (healthPercent <= 25 && !this._game._warningTriggered)
			{
				// _warningTriggered is shared by all players, so only one low-health message shows
				// until HealthAdd or HealthReset clears it. Example: 1 of 5 health is 20%, which
				// triggers it.
				if (this._game._numPlayers > 1)
				{
					this._game.CPlayer_ShowMessage("PLAYER "+(this._playerNum+1), "LOW HEALTH", new CColor("red").color, "Aachen_Big");
				}
				else
				{
					this._game.CPlayer_ShowMessage("WARNING", "LOW HEALTH", new CColor("red").color, "Aachen_Big");
				}
				this._game._warningTriggered = true;
			}
		}
		// Death smoke
		if (this._game.CPlayer_IsDead())
		{
			// Crater smoke uses the crater emitter that Death creates on the full-stop path.
			this.CarSmoke("crater");
		}

		// Desktop - Effect updator
		if (Main._platformPC)
		{
			// Car sparks
			if (this._sparkTimer >= 0)
			{
				// The timer stops once below zero; GrindCheck reloads it after emitting, which
				// paces terrain particles.
				this._sparkTimer -= Time.deltaTime;
			}
			// Liquid marks
			if (this._game._cvehicleLiquid)
			{
				// Liquid splashes start only strictly beyond ±_cvehicleMovementOuter, and ghosts
				// never splash.
				if (   !this._ghost
					&& (this._cplayerCarContainer.x < -this._game._cvehicleMovementOuter || this._cplayerCarContainer.x > this._game._cvehicleMovementOuter) )
				{
					this._cvehicleInOuter = true;
				}
				else
				{
					this._cvehicleInOuter = false;
				}
			}
			// Dirt marks
			if (this._game._cvehicleDirt)
			{
				// Dirt uses inclusive comparisons against the inner band edge and also skips
				// ghosts.
				if (   !this._ghost
					&& (this._cplayerCarContainer.x <= -this._game._cvehicleMovementInner || this._cplayerCarContainer.x >= this._game._cvehicleMovementInner) )
				{
					this._cvehicleInInner = true;
				}
				else
				{
					this._cvehicleInInner = false;
				}
			}
			// Runs every frame on PC; the particles only come out when _sparkTimer has gone
			// negative.
			this.GrindCheck();
			// Ghost status
			if (this._ghost && !this._game._cplayerReset && !this._game._gameplayPaused)
			{
				// The ghost countdown pauses while the game is resetting players or paused.
				this._ghostTimer -= Time.deltaTime;
				if (this._ghostTimer <= 0)
				{
					// GhostOff sets health to 0, so HealthAdd(2) respawns the player with 2 health
					// (capped at the maximum).
					this.GhostOff();
					this.HealthAdd(2); // put a plus 2 on health
				}
				else
				{
					// Shows whole seconds rounded up, e.g. 14.2 left reads "15".
					this._ghostLabel.text = ""+Mathf.Ceil(this._ghostTimer);
				}
			}
		}
	}

	/// <summary>
	/// Example: player 0 gets joystick 1 when the computer controls option is 2, and 0 otherwise;
	/// player 1 gets 2 or 1.
	/// </summary>
	public void JoyStickNum()
	{
		this._joystickNum = this._playerNum+1; // +1 due to cinput starting at one
		if (PlayerPrefs.GetInt("optionsControlsComputer") != 2)
		{
			this._joystickNum--;
		}
	}

	/*
	 * Death
	 */
	public void Death()
	{
		// Acts only once per death: the _cplayerDead flag blocks repeats until GhostOff clears it.
		if (this._healthCount <= 0 && !this._cplayerDead)
		{
			this._cplayerDead = true;

			// Stop items
			this.CPowerup_ResetWeapon(true, true); // reset weapon to nothing

			// Stop ability
			this.AbilityEnd();
			// Weapons, ability and nitro are stopped before the score reset so nothing keeps
			// running on a dead player.
			this.Nitro_Off();

			// Used to see stats saved for info in menu for this player
			PlayerPrefs.SetFloat("playerDeathScore"+this._playerNum, this._game._cscore._score[this._playerNum]);
			// Outside survival, the continue score and multiplier are cleared; the death score
			// saved just above keeps this run's score for the menu.
			if (!this._game._isSurvival)
			{
				PlayerPrefs.SetFloat("playerContinueScore"+this._playerNum, 0);
				PlayerPrefs.SetInt("playerContinueMultiplier"+this._playerNum, 1);
				PlayerPrefs.SetInt("playerContinueMultiplierCount"+this._playerNum, 0);
			}
			this._game._cscore.ResetScore(this._playerNum);

			// Clear multiplier count
			this._game._cscore.ScoreMultiplier_Clear(this._game._cplayers[this._playerNum]);

			// Camera cleanup
			this._game._fcam.shake(25.0f, 1.0f);
			// Camera shake, explosion, blood and car debris play on both the full-stop and the
			// ghost paths.
			this._game._ceffectsController.Effect_New("bullet", 8, "enemy-explosion", false, false, 0.05f, this._cplayerCarContainer.x, this._cplayerCarContainer.y, new CColor("white").color);
			this._game._ceffectsController.Particles_Blast("blood", this._cplayerCarContainer.x, this._cplayerCarContainer.y, "big");
			this._game._ceffectsController.Particles_Blast("car", this._cplayerCarContainer.x, this._cplayerCarContainer.y, "death");

			// On mobile every death stops the run. On PC the run stops only when CPlayer_IsDead is
			// true; otherwise this player becomes a ghost.
			if (!Main._platformPC || this._game.CPlayer_IsDead()) // if desktop and multiplayer don't stop game
			{
				// Stop everything
				this._game._speed = 0;
				// The pause button is removed once the run is stopping.
				this._game._hudController._hudPauseButton.RemoveFromContainer();
				// Start death
				this._game._cmonstersClear = true;
	
				// Despawn ghost
				for (int i = 0; i < this._game._numPlayers; i++)
				{
					// Any player still a ghost is faded out over 3 seconds, car and gunner both.
					if (this._game._cplayers[i]._ghost)
					{
						Go.to(
							this._game._cplayers[i]._cplayerCarContainer,
							3.0f,
							new TweenConfig()
							.floatProp("alpha", 0)
						);
						Go.to(
							this._game._cplayers[i]._cplayerGunner,
							3.0f,
							new TweenConfig()
							.floatProp("alpha", 0)
						);
					}
				}
				// Player crater
				FSprite kercrater = new FSprite("player-crater");
				// A crater sprite under the cars marks the spot, and a 200-particle emitter there
				// feeds CarSmoke's crater smoke.
				kercrater.x = this._cplayerCarContainer.x;
				kercrater.y = this._cplayerCarContainer.y;
				this._game._underCarContainer.AddChild(kercrater);
				this._game._psCraterEmitter = new FParticleSystem(200, true);
				this._game._psCraterEmitter.shouldNewParticlesOverwriteExistingParticles = true;
				this._game._psCraterEmitter.x = this._cplayerCarContainer.x;
				this._game._psCraterEmitter.y = this._cplayerCarContainer.y;
				this._game._ceffectsController._cmonstersEffectsContainer.AddChild(this._game._psCraterEmitter);
				// Discontinue effects
				this._cvehicleGrindLeft = false;
				this._cvehicleGrindRight = false;
				this._cvehicleInOuter = false;
				this._game._playerGrinding = false;
				FSoundManager.StopLoop(this._playerNum, 3);
				// Car and gunner are removed from the camera container and parked at minus the
				// gutter size, well off screen.
				this._game._cameraContainer.RemoveChild(this._cplayerCarContainer);
				this._game._cameraContainer.RemoveChild(this._cplayerGunner);
				this._cplayerCarContainer.SetPosition(-Main._gutterWidth, -Main._gutterHeight);
				this._cplayerGunner.SetPosition(-Main._gutterWidth, -Main._gutterHeight);
			}
			else // ghost activation
			{
				// GhostOn keeps _cplayerDead true, so the guard above still stops this from
				// running again while a ghost.
				this.GhostOn();
			}
			CSoundPlayer.PlayPlayerDeath();
		}
	}

	/*
	 * Boost
	 */
	public void InputKeyboardMovement()
	{
		// Ghosts can still drive even though _cplayerDead is true.
		if (!this._cplayerDead || this._ghost)
		{
			// While nitro is on, vertical input is forced to 1, so the car drives upward whatever
			// the key.
			float movementY = cInput.GetAxisRaw("KeyboardMoveVertical");
			if (this._nitro)
			{
				movementY = 1;
			}
			this.MovePlayer(cInput.GetAxisRaw("KeyboardMoveHorizontal"), movementY);
		}
	}
	/// <summary>
	/// Clears all nitro state and hides the flame; also called by the top boundary in MovePlayer
	/// and by Death.
	/// </summary>
	public void Nitro_Off()
	{
		this._nitro = false;
		this._nitroDouble = false;
		this._nitroTimer = 0;
		this._cvehicle._nitro.alpha = 0;
	}
	public void Nitro_On()
	{
		// Nitro needs something to burn: a positive multiplier count or a multiplier above 1;
		// Update turns it off when both run out.
		if (this._game._cscore._scoreMultiplierCount[this._playerNum] > 0 ||
			this._game._cscore._scoreMultiplier[this._playerNum] > 1)
		{
			if (!this._ghost &&
				!this._cplayerDead &&
				!this._nitro)
			{
				this._nitro = true;
				this._cvehicle._nitro.alpha = 1;

				CSoundPlayer.PlayPlayerNitro();
			}
		}
	}

	/*
	 * Ability
	 */
	public void AbilityFire()
	{
		// Fires when no ability is active and the cooldown has run out, including the ready state
		// where _abilityTimer is -1.
		if (!this._cvehicle._ability && this._cvehicle._abilityTimer <= 0)
		{
			this._cvehicle._ability = true;
			// _abilityLength is the active time counted down in Update; cooldown only starts in
			// AbilityEnd.
			this._cvehicle._abilityLength = this._cvehicle._abilityLengthMax;
			// The blink is paused and the indicator held fully visible while the ability runs;
			// AbilityEnd hides it.
			this._tweenAbilityFadeChain.pause();
			this._game._cscore._hudDisplaySpecial[this._playerNum].alpha = 1;
			// A burst in the car's colour marks activation at the car's position.
			this._game._ceffectsController.Effect_New("monster", 8, "enemy-explosion", false, false, 0.05f, this._cplayerCarContainer.x, this._cplayerCarContainer.y, this._cvehicle._car.color, false, 0, 0, false, 0f, string.Empty, false, 0.5f);
			CSoundPlayer.PlayPlayerSpecialActivate();
			// The bubble grows in over 0.5s at the car's position and only then starts its looping
			// pulse.
			if (this._cvehicle._abilityType == "bubble")
			{
				this._bubble.SetPosition(this._cplayerCarContainer.GetPosition());
				this._bubble.MoveToFront();
				Go.to(
					this._bubble,
					0.5f,
					new TweenConfig()
					.floatProp("alpha", 1.0f)
					.floatProp("scale", 1.0f)
					.setEaseType(EaseType.BounceIn)
					.onComplete(delegate(AbstractTween tween)
						{
							this._tweenAbilityBubbleChain.play();
						}
					)
				);
			}
			else if (this._cvehicle._abilityType == "burst")
			{
				// Burst only starts its sound here; BulletUpdate fires the burst bullets while the
				// ability is active.
				CSoundPlayer.PlayWeaponBurstShot(this._playerNum);
			}
			else if (this._cvehicle._abilityType == "gold")
			{
				// Gold only sets a game-wide flag and ends at once, so its cooldown starts right
				// away.
				this._game._cmonstersCoin = true;
				this.AbilityEnd();
			}
			else if (this._cvehicle._abilityType == "polarity")
			{
				// Count starts at 0 and the magenta shield shows; AbilityEnd turns the final count
				// into bullets.
				this._polarityCount = 0;
				this._polarityShield.scale = 1;
				this._polarityShield.alpha = 1;
				this._polarityShield.MoveToFront();
			}
			else if (this._cvehicle._abilityType == "prox")
			{
				// Five prox bullets at once, then the ability ends.
				this._game.CBullet_Create("prox", this);
				this._game.CBullet_Create("prox", this);
				this._game.CBullet_Create("prox", this);
				this._game.CBullet_Create("prox", this);
				this._game.CBullet_Create("prox", this);
				this.AbilityEnd();
			}
			else if (this._cvehicle._abilityType == "orbital")
			{
				// Six bullets at even 60° steps from a random start. Example: start 10 gives 10,
				// 70, 130, 190, 250 and 310 degrees.
				float _proxLoop = 6;
				float _proxAngle = UnityEngine.Random.Range(0f, 360f);
				for (int i = 0; i < _proxLoop; i++)
				{
					float _proxAngleSpawn = 360/_proxLoop*i + _proxAngle;
					this._game.CBullet_Create("orbital", this, _proxAngleSpawn);
				}
				this.AbilityEnd();
			}
			else if (this._cvehicle._abilityType == "sentry")
			{
				// The sentry moves 100 units toward the centre on each axis. Example: car at (50,
				// -80) sends it to (-50, 20).
				float toX = this._cplayerCarContainer.x+100;
				if (this._cplayerCarContainer.x > 0)
				{
					toX = this._cplayerCarContainer.x-100;
				}
				float toY = this._cplayerCarContainer.y+100;
				if (this._cplayerCarContainer.y > 0)
				{
					toY = this._cplayerCarContainer.y-100;
				}
				// Picks a random first target if there are monsters; Update keeps retargeting if
				// this leaves none.
				if (this._game._cmonsters.Count > 0)
				{
					this._sentryMonster = this._game._cmonsters[UnityEngine.Random.Range(0, this._game._cmonsters.Count)];
				}
				// Scale is reset to 0 before the tweens so the sentry pops out from the car over
				// 0.5s as it travels.
				this._sentrySprite.alpha = 1;
				this._sentrySprite.scale = 0;
				this._sentrySprite.SetPosition(this._cplayerCarContainer.GetPosition());
				CSoundPlayer.PlayWeaponSentryShot(this._playerNum);
				Go.to(
					this._sentrySprite,
					0.5f,
					new TweenConfig()
					.floatProp("x", toX)
					.floatProp("y", toY)
				);
				Go.to(
					this._sentrySprite,
					0.5f,
					new TweenConfig()
					.floatProp("scale", 1.0f)
					.setEaseType(EaseType.BounceIn)
				);
			}
			else if (this._cvehicle._abilityType == "smalls")
			{
				// Smalls shrinks car and gunner to 30%; MovePlayer widens the side boundary while
				// it runs so the smaller car can go closer to the walls.
				Go.to(
					this._cplayerCarContainer,
					1f,
					new TweenConfig()
					.floatProp("scale", 0.3f)
					.setEaseType(EaseType.BounceOut)
				);
				Go.to(
					this._cplayerGunner,
					1f,
					new TweenConfig()
					.floatProp("scale", 0.3f)
					.setEaseType(EaseType.BounceOut)
				);
			}
			else if (this._cvehicle._abilityType == "swarmers")
			{
				// Only the base angle is set here; Update launches the swarmers one by one.
				this._swarmAngle = UnityEngine.Random.Range(0f, 360f);
			}
		}
	}
	/// <summary>
	/// Called by Update when the length runs out, by the one-shot abilities themselves, and by
	/// Death.
	/// </summary>
	public void AbilityEnd()
	{
		// Does nothing when no ability is active, so repeated calls are harmless no-ops.
		if (this._cvehicle._ability)
		{
			this._cvehicle._ability = false;
			// Starts the cooldown that Update counts down before AbilityReady.
			this._cvehicle._abilityTimer = this._cvehicle._abilityTime;
			this._tweenAbilityFadeChain.pause();
			this._game._cscore._hudDisplaySpecial[this._playerNum].alpha = 0;
			// Stops loop channel 4 for this player whatever the ability type.
			FSoundManager.StopLoop(this._playerNum, 4);
			// Gold ends on the same call that started it, so its deactivate sound is skipped.
			if (this._cvehicle._abilityType != "gold")
			{
				CSoundPlayer.PlayPlayerSpecialDeactivate();
			}
			if (this._cvehicle._abilityType == "bubble")
			{
				this._tweenAbilityBubbleChain.pause();
				Go.to(
					this._bubble,
					0.5f,
					new TweenConfig()
					.floatProp("alpha", 0)
					.floatProp("scale", 0)
					.setEaseType(EaseType.BounceIn)
					.onComplete(delegate(AbstractTween tween)
						{
							this._bubble.MoveToBack();
						}
					)
				);
			}
			else if (this._cvehicle._abilityType == "burst")
			{
				CSoundPlayer.PlayWeaponBurstEnd();
			}
			else if (this._cvehicle._abilityType == "polarity")
			{
				// Random start angle for the polarity bullet ring.
				float _proxAngle = UnityEngine.Random.Range(0f, 360f);
				// Trophy 28 is added when the count before doubling is 13 or more.
				if ((this._polarityCount-1) >= 12)
				{
					this._game._ctrophiesController.IncrementTrophy(28);
				}
				// The count is doubled and capped at 30. Example: 7 becomes 14 bullets spaced
				// 360/14 ≈ 25.7° apart; 20 becomes 40 and is capped at 30; 0 fires nothing.
				this._polarityCount *= 2;
				if (this._polarityCount > 30)
				{
					this._polarityCount = 30;
				}
				for (int i = 0; i < this._polarityCount; i++)
				{
					float _proxAngleSpawn = 360f/this._polarityCount*i + _proxAngle;
					this._game.CBullet_Create("polaris", this, _proxAngleSpawn);
				}
				CSoundPlayer.PlayWeaponMissileShot();
				// Count and shield are reset so the next activation starts clean.
				this._polarityCount = 0;
				this._polarityShield.alpha = 0;
				this._polarityShield.scale = 0;
				this._polarityShield.MoveToBack();
			}
			else if (this._cvehicle._abilityType == "sentry")
			{
				// The sentry ends by exploding where it stands, with shake and sound, then hides.
				this._game._ceffectsController.CExplosion_Create(this, 10, 150, this._sentrySprite.x, this._sentrySprite.y, false, "prox");
				this._game._ceffectsController.Effect_New("bullet", 8, "enemy-explosion", false, false, 0.05f, this._sentrySprite.x, this._sentrySprite.y, new CColor("green").color, false, 0, 0, false, 0f, string.Empty, false, 0.5f);
				this._game._ceffectsController.Particles_Blast("green", this._sentrySprite.x, this._sentrySprite.y);
				this._game._fcam.shake(10f, 0.5f);
				CSoundPlayer.PlayWeaponMissile();
				this._sentrySprite.alpha = 0;
				this._sentrySprite.scale = 0;
			}
			else if (this._cvehicle._abilityType == "smalls")
			{
				// Smalls returns car and gunner to full size over 1s.
				Go.to(
					this._cplayerCarContainer,
					1f,
					new TweenConfig()
					.floatProp("scale", 1.0f)
					.setEaseType(EaseType.BounceOut)
				);
				Go.to(
					this._cplayerGunner,
					1f,
					new TweenConfig()
					.floatProp("scale", 1.0f)
					.setEaseType(EaseType.BounceOut)
				);
			}
		}
	}
	/// <summary>
	/// Runs once per cooldown from Update; on mobile it also reveals the special button.
	/// </summary>
	public void AbilityReady()
	{
		// -1 is the ready marker that Update's check and AbilityFire rely on.
		this._cvehicle._abilityTimer = -1;
		// Starts the endless HUD blink built in InitAbility.
		this._tweenAbilityFadeChain.play();
		Tween tScale = new Tween(
			this._abilityReady,
			1,
			new TweenConfig()
			.floatProp("scale", 1.5f)
			.floatProp("rotation", 180)
			.setEaseType(EaseType.BounceIn)
		);
		Tween tRotate = new Tween(
			this._abilityReady,
			2,
			new TweenConfig()
			.floatProp("rotation", 540)
		);
		// After the marker grows and spins, it fades and shrinks while spinning on; the completion
		// callback puts alpha back to 1 and scale and rotation to 0 for next time.
		Tween tDisappear = new Tween(
			this._abilityReady,
			2,
			new TweenConfig()
			.floatProp("alpha", 0)
			.floatProp("scale", 0)
			.floatProp("rotation", 900)
			.onComplete(delegate(AbstractTween tween)
				{
					this._abilityReady.alpha = 1;
					this._abilityReady.scale = 0;
					this._abilityReady.rotation = 0;
				}
			)
		);
		TweenChain tweenChain = new TweenChain()
			.append(tScale)
			.append(tDisappear);
		tweenChain.play();
		// The chain is added to the game's list of chains as well as played.
		this._game._tweenChainsGame.Add(tweenChain);
		// A score popup of 0 with the text "SPECIAL!" marks the car.
		this._game._cscore.CScorePopup_Create(0, this._cplayerCarContainer.x, this._cplayerCarContainer.y, false, "SPECIAL!");
		CSoundPlayer.PlayPlayerSpecialReady();
		// Mobile only: the special button appears and bounces up to full size.
		if (!Main._platformPC)
		{
			this._specialSlot.alpha = 1;
			Go.to(this._specialSlot, 0.5f, new TweenConfig().floatProp("scale", 1.0f).setEaseType(EaseType.BounceIn).onComplete(delegate(AbstractTween tween) { } )); // move inventory icon
		}
	}

	/// <summary>
	/// Item, ability and horn keys use GetKeyDown, so one press fires once; nitro uses GetKey, so
	/// it lasts while held and ends on release.
	/// </summary>
	public void InputKeyboardItems()
	{
		if (!this._cplayerDead)
		{
			if (cInput.GetKeyDown("KeyboardNuke"))
			{
				this.NukeFire();
			}
			if (cInput.GetKeyDown("KeyboardBomb"))
			{
				this.BombFire();
			}
			if (cInput.GetKeyDown("KeyboardShield"))
			{
				this.ShieldFire();
			}
			if (cInput.GetKeyDown("KeyboardAbility"))
			{
				this.AbilityFire();
			}
			if (cInput.GetKey("KeyboardNitro"))
			{
				this.Nitro_On();
			}
			else if (this._nitro)
			{
				this.Nitro_Off();
			}
			if (cInput.GetKeyDown("KeyboardHorn"))
			{
				this.Honk();
			}
		}
	}
	public void InputControllerItems()
	{
		// Controllers are read only when this player's joystick number is within the number of
		// connected controllers.
		if (this._joystickNum <= Main._numControllers)
		{
			if (!this._cplayerDead)
			{
				if (cInput.GetKeyDown("Controller"+this._joystickNum+"Nuke"))
				{
					this.NukeFire();
				}
				if (cInput.GetKeyDown("Controller"+this._joystickNum+"Bomb"))
				{
					this.BombFire();
				}
				if (cInput.GetKeyDown("Controller"+this._joystickNum+"Shield"))
				{
					this.ShieldFire();
				}
				if (cInput.GetKeyDown("Controller"+this._joystickNum+"Ability"))
				{
					this.AbilityFire();
				}
				if (cInput.GetKey("Controller"+this._joystickNum+"Nitro"))
				{
					this.Nitro_On();
				}
				else if (this._nitro)
				{
					this.Nitro_Off();
				}
				if (cInput.GetKeyDown("Controller"+this._joystickNum+"Horn"))
				{
					this.Honk();
				}
			}
		}
	}

	/// <summary>
	/// Counts the laser shot timer down while the laser is on; LaserEnd reloads it after it
	/// expires.
	/// </summary>
	public void LaserUpdate()
	{
		if (this._powerupLaserEnabled)
		{
			this._powerupLaserShotTimer -= Time.deltaTime;
		}
	}
	public void LaserEnd()
	{
		// Reloads only an expired timer, so calling it every frame still yields one reload per
		// 0.2s.
		if (this._powerupLaserEnabled && this._powerupLaserShotTimer <= 0)
		{
			this._powerupLaserShotTimer = this._powerupLaserShotTime;
		}
	}

	/// <summary>
	/// Writes the continue values that the item, health and score code also keeps in step.
	/// </summary>
	public void SaveState()
	{
		PlayerPrefs.SetInt("playerContinueHealth"+this._playerNum, this._healthCount);
		PlayerPrefs.SetInt("playerContinueNukes"+this._playerNum, this._nukeCount);
		PlayerPrefs.SetInt("playerContinueBombs"+this._playerNum, this._bombCount);
		PlayerPrefs.SetInt("playerContinueShields"+this._playerNum, this._shieldCount);
		PlayerPrefs.SetInt("playerContinueMultiplier"+this._playerNum, this._game._cscore._scoreMultiplier[this._playerNum]);
		PlayerPrefs.SetInt("playerContinueMultiplierCount"+this._playerNum, this._game._cscore._scoreMultiplierCount[this._playerNum]);
	}
	public void SaveDeath()
	{
		// Stores the vehicle's full health, not the current health count.
		PlayerPrefs.SetInt("playerDeathHealth"+this._playerNum, this._cvehicle._health);
		PlayerPrefs.SetInt("playerDeathNukes"+this._playerNum, this._nukeCount);
		PlayerPrefs.SetInt("playerDeathBombs"+this._playerNum, this._bombCount);
		PlayerPrefs.SetInt("playerDeathShields"+this._playerNum, this._shieldCount);
	}

	/*
	 * Smoke
	 */
	private void CarSmoke(string type = "exhaust", float healthPercent = 100)
	{
		// All three smoke types share this timer; after emitting, nitro waits 0.015s, exhaust
		// 0.03s and crater 0.06s.
		this._smokeTimer -= Time.deltaTime;
		if (this._smokeTimer <= 0)
		{
			if (type == "nitro")
			{
				FParticleDefinition carSmoke = new FParticleDefinition("weapon-smoke-1");
				carSmoke.startColor = new CColor("cyan").color;
				carSmoke.startScale = UnityEngine.Random.Range(1.0f,1.25f) * Futile.displayScale;
				carSmoke.endScale = UnityEngine.Random.Range(2.5f,3.5f) * Futile.displayScale;
				carSmoke.lifetime = UnityEngine.Random.Range(1.1f,1.25f);
				carSmoke.x = this._cplayerCarContainer.x;
				// Nitro smoke starts 25 units below the brake lights, scaled with the car so it
				// stays right when the smalls ability shrinks the car.
				carSmoke.y = this._cplayerCarContainer.y + ((this._cvehicle._brakeLightLeft.y-25)*this._cplayerCarContainer.scale);
				carSmoke.speedX = UnityEngine.Random.Range(-2.0f,2.0f);
				// Negative speedY moves the puff down the screen, behind the car.
				carSmoke.speedY = -150;
				// Colour starts fading 0.5 to 0.6s before the end of the particle's life.
				carSmoke.delayColor = carSmoke.lifetime-UnityEngine.Random.Range(0.5f, 0.6f);
				carSmoke.endColor = Color.clear;
				carSmoke.endRotation = UnityEngine.Random.Range(50f, 100f);
				this._game._psSmokeEmitter.AddParticle(carSmoke);

				this._smokeTimer = this._smokeTime/2;
			}
			else if (type == "exhaust")
			{
				FParticleDefinition carSmoke = new FParticleDefinition("weapon-smoke-1");

				// Lower health gives bigger puffs: 20% and below is largest, up to 40% is medium,
				// and above that small puffs at half alpha.
				if (healthPercent <= 20)
				{
					carSmoke.startScale = UnityEngine.Random.Range(1.75f,2.0f) * Futile.displayScale;
					carSmoke.endScale = UnityEngine.Random.Range(2.0f,2.25f) * Futile.displayScale;
					carSmoke.lifetime = UnityEngine.Random.Range(1.1f,1.25f);
				}
				else if (healthPercent <= 40)
				{
					carSmoke.startScale = UnityEngine.Random.Range(1.0f,1.25f) * Futile.displayScale;
					carSmoke.endScale = UnityEngine.Random.Range(1.25f,1.5f) * Futile.displayScale;
					carSmoke.lifetime = UnityEngine.Random.Range(1.05f,1.15f);
				}
				else
				{
					carSmoke.startScale = UnityEngine.Random.Range(1.0f,1.05f) * Futile.displayScale;
					carSmoke.endScale = UnityEngine.Random.Range(1.15f,1.35f) * Futile.displayScale;
					carSmoke.lifetime = UnityEngine.Random.Range(0.85f,1.1f);
					carSmoke.startColor = new Color(1,1,1,0.5f);
				}
				carSmoke.x = this._cplayerCarContainer.x;
				// Exhaust leaves from the brake light height, scaled by the car container.
				carSmoke.y = this._cplayerCarContainer.y + (this._cvehicle._brakeLightLeft.y*this._cplayerCarContainer.scale);
				carSmoke.speedX = UnityEngine.Random.Range(-2.0f,2.0f);
				carSmoke.speedY = -250;
				carSmoke.delayColor = carSmoke.lifetime-UnityEngine.Random.Range(0.2f, 0.3f);
				carSmoke.endColor = Color.clear;
				carSmoke.endRotation = UnityEngine.Random.Range(50f, 100f);
				this._game._psSmokeEmitter.AddParticle(carSmoke);

				this._smokeTimer = this._smokeTime;
			}
			else if (type == "crater")
			{
				FParticleDefinition carSmoke = new FParticleDefinition("weapon-smoke-1");
				carSmoke.startScale = UnityEngine.Random.Range(1.75f,2.0f) * Futile.displayScale;
				carSmoke.endScale = UnityEngine.Random.Range(2.0f,2.25f) * Futile.displayScale;
				carSmoke.speedX = UnityEngine.Random.Range(-2.0f,2.0f);
				// Crater smoke rises (positive speedY) and lives 2.5 to 3s, on the crater emitter
				// Death created.
				carSmoke.speedY = 150;
				carSmoke.lifetime = UnityEngine.Random.Range(2.5f,3f);
				carSmoke.delayColor = carSmoke.lifetime-UnityEngine.Random.Range(0.85f, 0.95f);
				carSmoke.endColor = Color.clear;
				carSmoke.endScale = UnityEngine.Random.Range(2.25f, 2.75f) * Futile.displayScale;
				carSmoke.endRotation = UnityEngine.Random.Range(50f, 100f);
				this._game._psCraterEmitter.AddParticle(carSmoke);

				this._smokeTimer = this._smokeTime*2;
			}
		}
	}

	/*
	 * Grind
	 */
	public void GrindStop()
	{
		// Clears both grind flags, the liquid flag and the game-wide grinding flag, and stops loop
		// channel 3 for this player.
		this._cvehicleGrindLeft = false;
		this._cvehicleGrindRight = false;
		this._cvehicleInOuter = false;
		this._game._playerGrinding = false;
		FSoundManager.StopLoop(this._playerNum, 3);
	}
	/// <summary>
	/// Emits one particle burst per side whenever _sparkTimer has gone negative, then reloads the
	/// timer.
	/// </summary>
	public void GrindCheck()
	{
		// LEFT
		if (!this._cplayerDead && this._sparkTimer < 0)
		{
			// Particle origin is the car position plus the vehicle's left-side particle offset,
			// scaled with the car.
			float kerParticlePositionXLeft = this._cplayerCarContainer.x + (this._cvehicle._particleLeft.x*this._cplayerCarContainer.scale);
			float kerParticlePositionYLeft = this._cplayerCarContainer.y + (this._cvehicle._particleLeft.y*this._cplayerCarContainer.scale);
			// Precedence per side: wall grind sparks, then liquid splash in the level's liquid
			// colour, then inner-band dust, else plain dirt.
			if (this._cvehicleGrindLeft)
			{
				this._game._ceffectsController.Particles_Blast("yellow", kerParticlePositionXLeft, kerParticlePositionYLeft, "grind");
			}
			else if (this._cvehicleInOuter)
			{
				this._game._ceffectsController.Particles_Blast(this._game._cvehicleLiquidColor, kerParticlePositionXLeft, kerParticlePositionYLeft, "splash");
			}
			else if (this._cvehicleInInner)
			{
				this._game._ceffectsController.Particles_Blast(string.Empty, kerParticlePositionXLeft, kerParticlePositionYLeft, "dust");
			}
			else
			{
				this._game._ceffectsController.Particles_Blast(string.Empty, kerParticlePositionXLeft, kerParticlePositionYLeft, "dirt");
			}
		}
		// RIGHT
		if (!this._cplayerDead && this._sparkTimer < 0)
		{
			// The right side follows the same rules using the right particle offset and right
			// grind flag.
			float kerParticlePositionXRight = this._cplayerCarContainer.x + (this._cvehicle._particleRight.x*this._cplayerCarContainer.scale);
			float kerParticlePositionYRight = this._cplayerCarContainer.y + (this._cvehicle._particleRight.y*this._cplayerCarContainer.scale);
			if (this._cvehicleGrindRight)
			{
				this._game._ceffectsController.Particles_Blast("yellow", kerParticlePositionXRight, kerParticlePositionYRight, "grind");
			}
			else if (this._cvehicleInOuter)
			{
				this._game._ceffectsController.Particles_Blast(this._game._cvehicleLiquidColor, kerParticlePositionXRight, kerParticlePositionYRight, "splash");
			}
			else if (this._cvehicleInInner)
			{
				this._game._ceffectsController.Particles_Blast(string.Empty, kerParticlePositionXRight, kerParticlePositionYRight, "dust");
			}
			else
			{
				this._game._ceffectsController.Particles_Blast(string.Empty, kerParticlePositionXRight, kerParticlePositionYRight, "dirt");
			}
		}
		// Reset timer
		if (this._sparkTimer < 0)
		{
			// Next burst comes after 0.025 to 0.125s so the sparks don't pulse evenly.
			this._sparkTimer = this._sparkTime+UnityEngine.Random.Range(-0.05f, 0.05f);
		}
	}

	/*
	 * Look
	 */
	public void UpdateAngle(float angle)
	{
		// Sets the gunner's rotation, where 0 points up and 90 points right; BulletUpdate and the
		// laser code read it.
		this._cplayerGunner.rotation = angle;
	}
	/// <summary>
	/// Moves the car by the input axes (-1..1), applying liquid slowdown, braking, bumps, kers and
	/// nitro, blocks moves into other players, bumps lighter cars, clamps to the play area and
	/// tilts the car.
	/// </summary>
	public void MovePlayer(float horiz, float vert)
	{
		// A car that can't move, or gets no input and isn't bumped, only eases its tilt back to
		// level.
		if (this._canMove)
		{
			if (horiz != 0 || vert != 0 || this._bumped)
			{
				// Boundaries
				float carHalfWidth = this._cvehicle._car.width/2;
				// Side limit is the movement range less half the car width. Example: range 200 and
				// car 60 wide gives ±170.
				float boundaryPlayer = this._game._cvehicleMovementRange-carHalfWidth;
				// While smalls is active the limit grows by half the width times the current
				// scale, letting the shrunken car reach closer to the edge.
				if (this._cvehicle._ability && this._cvehicle._abilityType == "smalls")
				{
					boundaryPlayer += carHalfWidth*this._cplayerCarContainer.scale;
				}
				if (this._ghost)
				{
					// Ghosts ignore the road and may roam to just past the screen edge.
					boundaryPlayer = Main._gutterHalfWidth+10;
				}

				// Terrain
				if (horiz > 0)
				{
					// Steering away from a wall clears that wall's grind flag.
					this._cvehicleGrindLeft = false;
				}
				else if (horiz < 0)
				{
					this._cvehicleGrindRight = false;
				}

				// Liquid
				float movementMultiplier = 1;
				// In the liquid band, movement is scaled by the vehicle's liquid speed.
				if (this._cvehicleInOuter)
				{
					movementMultiplier = this._cvehicle._liquidSpeed;
				}

				// Movement
				float speedX = 250*this._cvehicle._speed*Time.deltaTime*horiz * movementMultiplier;
				// Base speed is 250 units per second times the vehicle speed. Example: speed 1 at
				// 60fps with full right input moves about 4.2 units per frame.
				float speedYStart = 250;
				// Braking (down input) uses 400 instead of 250, except during nitro or a bump.
				if (vert < 0 && !this._nitro && !this._bumped)
				{
					speedYStart = 400; // Boost decel
				}
				float speedY = speedYStart*this._cvehicle._speed*Time.deltaTime*vert * movementMultiplier;
				if (this._bumped)
				{
					this._bumpTimer -= Time.deltaTime;
					if (this._bumpTimer <= 0)
					{
						this._bumped = false;
					}
					else
					{
						// A bump replaces input with a push along _bumpTo at (300 + 100 × amount)
						// × speed. Example: amount 2 gives 500 units per second.
						speedX = (300+(100*this._bumpAmount))*this._cvehicle._speed*Time.deltaTime*this._bumpTo.x * movementMultiplier;
						speedY = (300+(100*this._bumpAmount))*this._cvehicle._speed*Time.deltaTime*this._bumpTo.y * movementMultiplier;
					}
				}
				else if (this._cvehicle._ability && this._cvehicle._abilityType == "kers")
				{
					// Kers multiplies speed by 2.5 but is ignored on frames where a bump applies.
					speedX *= 2.5f;
					speedY *= 2.5f;
				}
				// Nitro forces upward movement at 4× speed.
				if (this._nitro && !this._bumped)
				{
					if (speedY < 0) // preserve Y direction
					{
						speedY *= -1;
					}
					speedY *= 4;
				}

				// Multiplayer
				bool canMove = true;
				bool foundCrash = false;
				CPlayer foundPlayer = null;
				// Only in multiplayer: the car's rectangle is moved to where this frame's step
				// would put it, and both rectangles are shrunk by 2 units before the overlap test.
				if (this._game._numPlayers > 1)
				{
					Vector2 glo = this._cvehicle._car.LocalToGlobal(new Vector2(0, 0));
					Rect rectPlayer = this._cvehicle._car.localRect.CloneAndOffset(
						glo.x+speedX,
						glo.y+speedY
					);
					rectPlayer.width = (rectPlayer.width-2)*Futile.displayScale;
					rectPlayer.height = (rectPlayer.height-2)*Futile.displayScale;

					for (int i = 0; i < this._game._numPlayers; i++)
					{
						// Ghosts neither block nor are blocked, and the player never tests against
						// itself.
						if (!this._ghost &&
							!this._game._cplayers[i]._ghost &&
							this._game._cplayers[i]._playerNum != this._playerNum)
						{
							Vector2 globalLocationOther = this._game._cplayers[i]._cvehicle._car.LocalToGlobal(new Vector2(0, 0));
							Rect rectOther = this._game._cplayers[i]._cvehicle._car.localRect.CloneAndOffset(
								globalLocationOther.x,
								globalLocationOther.y
							);
							rectOther.width = (rectOther.width-2)*Futile.displayScale;
							rectOther.height = (rectOther.height-2)*Futile.displayScale;

							// Any overlap blocks the whole move; it counts as a crash only when an
							// input axis is at least 0.5 either way, so a light nudge stops
							// without bumping.
							if (rectOther.CheckIntersect(rectPlayer))
							{
								canMove = false;
								// If more than one player overlaps, the last one found is the
								// crash target.
								if (horiz >= 0.5f || horiz <= -0.5f ||
									vert >= 0.5f || vert <= -0.5f)
								{
									foundCrash = true;
									foundPlayer = this._game._cplayers[i];
								}
							}
						}
					}
				}

				// Move
				if (canMove)
				{
					this._cplayerCarContainer.x += speedX;
					this._cplayerCarContainer.y += speedY;
					float turnSpeed = this._turnSpeed * Time.deltaTime;
					// Tilts right while moving right up to _turnAngle, left while moving left, and
					// levels off otherwise.
					if (speedX > 0 &&
						this._cplayerCarContainer.rotation <= this._turnAngle)
					{
						this.MoveAngleRight();
					}
					else if (speedX < 0 &&
						this._cplayerCarContainer.rotation >= -this._turnAngle)
					{
						this.MoveAngleLeft();
					}
					else
					{
						this.MoveAngleReset(false);
					}
				}
				else if (foundCrash)
				{
					this.MoveAngleReset(true);
					// Only a car at least as heavy bumps the other; a lighter car just stops and
					// levels.
					if (this._cvehicle._weight >= foundPlayer._cvehicle._weight)
					{
						// Bump opponent
						float angleBump = Mathf.Atan2(foundPlayer._cplayerCarContainer.y-this._cplayerCarContainer.y, foundPlayer._cplayerCarContainer.x-this._cplayerCarContainer.x) * 180/Mathf.PI;
						// Direction from this car to the other as a unit vector, so the other is
						// pushed straight away.
						float bumpToX = Mathf.Cos(angleBump * Mathf.Deg2Rad);
						float bumpToY = Mathf.Sin(angleBump * Mathf.Deg2Rad);

						foundPlayer._bumped = true;
						foundPlayer._bumpTo = new Vector2(bumpToX, bumpToY);
						foundPlayer._bumpTimer = foundPlayer._bumpTime;
						// Example: weights 3 against 2 give amount 2; equal weights give 1.
						foundPlayer._bumpAmount = 1+(this._cvehicle._weight - foundPlayer._cvehicle._weight); // diff in weight...bumps (opp - this) playerNeg.
						foundPlayer.MoveAngleReset(true);
					}
				}
				// Checked after every move so cars that stay overlapped for several frames are
				// separated.
				this.CheckIntersect();
				//
				if (horiz != 0 || this._bumped)
				{
					// LEFT
					if (this._cplayerCarContainer.x < -boundaryPlayer)
					{
						// The car is pinned at the left wall. Grinding starts only on first
						// contact and only where the level has sparks; the grind sound starts only
						// if no player is grinding already, since _playerGrinding is shared.
						this._cplayerCarContainer.x = -boundaryPlayer;
						if (!this._cvehicleGrindLeft)
						{
							if (this._game._cvehicleSparks)
							{
								this._cvehicleGrindLeft = true;
								if (!this._game._playerGrinding)
								{
									CSoundPlayer.PlayPlayerGrind(this._playerNum);
									this._game._playerGrinding = true;
								}
							}
						}
						this.MoveAngleReset(true);
					}
					// RIGHT
					else if (this._cplayerCarContainer.x > boundaryPlayer)
					{
						this._cplayerCarContainer.x = boundaryPlayer;
						if (!this._cvehicleGrindRight)
						{
							if (this._game._cvehicleSparks)
							{
								this._cvehicleGrindRight = true;
								if (!this._game._playerGrinding)
								{
									CSoundPlayer.PlayPlayerGrind(this._playerNum);
									this._game._playerGrinding = true;
								}
							}
						}
						this.MoveAngleReset(true);
					}
					// Ghost
					if (this._ghost && horiz > 0)
					{
						// The ghost flips to face its direction of travel, scaled by the resource
						// scale; the label flips with it.
						this._ghostContainer.scaleX = -1*Futile.resourceScale;
						this._ghostLabel.scaleX = -1*Futile.resourceScale;
					}
					else if (this._ghost && horiz < 0)
					{
						this._ghostContainer.scaleX = 1*Futile.resourceScale;
						this._ghostLabel.scaleX = 1*Futile.resourceScale;
					}
				}
				// Top and bottom limits stay 10 units inside the screen and apply to ghosts as
				// well.
				if (vert != 0 || this._bumped)
				{
					// TOP
					if (this._cplayerCarContainer.y > Main._gutterHalfHeight-10)
					{
						this._cplayerCarContainer.y = Main._gutterHalfHeight-10;
						// Reaching the top ends nitro, since nitro always drives upward.
						this.Nitro_Off();
					}
					// DOWN
					else if (this._cplayerCarContainer.y < -Main._gutterHalfHeight+10)
					{
						this._cplayerCarContainer.y = -Main._gutterHalfHeight+10;
					}
				}
			}
			else
			{
				this.MoveAngleReset(false);
			}
		}
		else
		{
			this.MoveAngleReset(false);
		}
		// Brake
		if (vert < 0 && !this._ghost && !this._cplayerDead)
		{
			// Brake lights show while down input is held by a living, non-ghost player, even when
			// the car can't move.
			this._cvehicle._brakeLightLeft.alpha = 1;
			this._cvehicle._brakeLightRight.alpha = 1;
		}
		else
		{
			this._cvehicle._brakeLightLeft.alpha = 0;
			this._cvehicle._brakeLightRight.alpha = 0;
		}
	}
	/// <summary>
	/// Instant mode snaps the car level; otherwise it levels at twice the turn rate without
	/// overshooting. Example: tilt 3 with step 1.6 becomes 1.4, then 0 on the next frame instead of
	/// -0.2.
	/// </summary>
	private void MoveAngleReset(bool instant = false)
	{
		if (instant)
		{
			this._cplayerCarContainer.rotation = 0;
		}
		else
		{
			float turnSpeed = this._turnSpeed * Time.deltaTime*2;
			if (this._cplayerCarContainer.rotation < 0)
			{
				if (this._cplayerCarContainer.rotation+turnSpeed > 0)
				{
					this._cplayerCarContainer.rotation = 0;
				}
				else
				{
					this._cplayerCarContainer.rotation += turnSpeed;
				}
			}
			else if (this._cplayerCarContainer.rotation > 0)
			{
				if (this._cplayerCarContainer.rotation-turnSpeed < 0)
				{
					this._cplayerCarContainer.rotation = 0;
				}
				else
				{
					this._cplayerCarContainer.rotation -= turnSpeed;
				}
			}
		}
	}
	/// <summary>
	/// Adds _turnSpeed × deltaTime up to _turnAngle. Example: at 60fps it gains about 0.83° per
	/// frame, reaching 10° in 12 frames.
	/// </summary>
	private void MoveAngleRight()
	{
		float turnSpeed = this._turnSpeed * Time.deltaTime;
		if (this._cplayerCarContainer.rotation+turnSpeed > this._turnAngle)
		{
			this._cplayerCarContainer.rotation = this._turnAngle;
		}
		else
		{
			this._cplayerCarContainer.rotation += turnSpeed;
		}
	}
	/// <summary>
	/// Mirror of MoveAngleRight toward -_turnAngle.
	/// </summary>
	private void MoveAngleLeft()
	{
		float turnSpeed = this._turnSpeed * Time.deltaTime;
		if (this._cplayerCarContainer.rotation-turnSpeed < -this._turnAngle)
		{
			this._cplayerCarContainer.rotation = -this._turnAngle;
		}
		else
		{
			this._cplayerCarContainer.rotation -= turnSpeed;
		}
	}
	/// <summary>
	/// Counts consecutive overlapping frames per other player, using the same shrunk rectangles as
	/// MovePlayer.
	/// </summary>
	public void CheckIntersect()
	{
		Vector2 glo = this._cvehicle._car.LocalToGlobal(new Vector2(0, 0));
		Rect rectPlayer = this._cvehicle._car.localRect.CloneAndOffset(
			glo.x,
			glo.y
		);
		rectPlayer.width = (rectPlayer.width-2)*Futile.displayScale;
		rectPlayer.height = (rectPlayer.height-2)*Futile.displayScale;
		//
		for (int i = 0; i < this._game._numPlayers; i++)
		{
			// Ghosts and self are skipped, so ghost overlaps never build the count.
			if (!this._ghost &&
				!this._game._cplayers[i]._ghost &&
				this._game._cplayers[i]._playerNum != this._playerNum)
			{
				Vector2 globalLocationOther = this._game._cplayers[i]._cvehicle._car.LocalToGlobal(new Vector2(0, 0));
				Rect rectOther = this._game._cplayers[i]._cvehicle._car.localRect.CloneAndOffset(
					globalLocationOther.x,
					globalLocationOther.y
				);
				rectOther.width = (rectOther.width-2)*Futile.displayScale;
				rectOther.height = (rectOther.height-2)*Futile.displayScale;
				//
				if (rectOther.CheckIntersect(rectPlayer))
				{
					// Indexed by the other player's position in _cplayers; a frame apart resets it
					// to 0.
					this._intersectCount[i]++;
				}
				else
				{
					this._intersectCount[i] = 0;
				}
				//
				if (this._intersectCount[i] > 2)
				{
					// On the third straight overlapping frame both cars snap to their home
					// positions.
					this._game._cplayers[i]._cplayerCarContainer.SetPosition(this._game._cplayers[i]._homePosition);
					this._cplayerCarContainer.SetPosition(this._homePosition);
				}
			}
		}
	}

	/// <summary>
	/// Desktop aim: the mouse is converted to world space, the crosshair follows it, and the gunner
	/// turns toward it.
	/// </summary>
	public void UpdateCrosshair()
	{
		// Skipped while paused so aim and crosshair hold still.
		if (!this._game._isPaused)
		{
			Vector2 mouseLocation = (Vector2)Camera.main.ScreenToWorldPoint(
				new Vector3(
					Input.mousePosition.x,
					Input.mousePosition.y,
					0
				)
			);
			// Angle
			float angleGunnerToMouse = Mathf.Atan2(mouseLocation.y-this._cplayerGunner.y, mouseLocation.x-this._cplayerGunner.x) * -180/Mathf.PI + 90;
			// Crosshair
			this._game._hudCrosshair.x = mouseLocation.x;
			// Angle uses the same conversion as the sentry: mouse straight above the gunner gives
			// 0, straight to the right gives 90.
			this._game._hudCrosshair.y = mouseLocation.y;
			this.UpdateAngle(angleGunnerToMouse);
		}
	}

	/*
	 * Shooting
	 */
	public void InputKeyboardFire()
	{
		//
		if (!this._cplayerDead)
		{
			// Aim keys give eight directions. Later checks overwrite earlier ones, so with left
			// and right both held right wins, and with up and down held down wins.
			int dirX = 0;
			int dirY = 0;
			bool fireKey = false;
			if (cInput.GetKey("KeyboardAimLeft"))
			{
				dirX = -1;
				fireKey = true;
			}
			if (cInput.GetKey("KeyboardAimRight"))
			{
				dirX = 1;
				fireKey = true;
			}
			if (cInput.GetKey("KeyboardAimUp"))
			{
				dirY = 1;
				fireKey = true;
			}
			if (cInput.GetKey("KeyboardAimDown"))
			{
				dirY = -1;
				fireKey = true;
			}
			//
			if (fireKey)
			{
				// -57.29578 is -180/π. Example: up and right gives atan2(1, 1) = 45°, so -45 + 90
				// = 45, aiming up-right.
				this.UpdateAngle(Mathf.Atan2(dirY, dirX) * -57.29578f + 90);
				this.Fire_On();
			}
			else
			{
				// Without autofire, releasing resets the fire timer to 0 so the next press fires
				// on the first frame.
				this.Fire_Off();
				if (!this._game._autoFire)
				{
					this._bulletTimer = 0f;
				}
			}
		}
	}
	public void InputMouseFire()
	{
		//
		if (!this._cplayerDead && !this._game._autoFire)
		{
			// Mouse fire is ignored when autofire is on.
			if (cInput.GetKey("MouseFire"))
			{
				this.Fire_On();
			}
			else
			{
				this.Fire_Off();
				// Releasing resets the fire timer so the next click shoots at once.
				this._bulletTimer = 0f;
			}
		}
	}

	public void InputControllerFire()
	{
		// Right stick aims and fires; any non-zero axis counts as firing.
		if (this._joystickNum <= Main._numControllers)
		{
			if (!this._cplayerDead)
			{
				float fireVert = 0;
				float fireHoriz = 0;
				fireHoriz = cInput.GetAxisRaw("Controller"+this._joystickNum+"AimHorizontal");
				fireVert = cInput.GetAxisRaw("Controller"+this._joystickNum+"AimVertical");
				//
				if (fireHoriz != 0 || fireVert != 0)
				{
					// Same conversion as keyboard aim, using analogue stick values.
					this.UpdateAngle(Mathf.Atan2(fireVert, fireHoriz) * -57.29578f + 90); // -Mathf.Rad2Deg
					this.Fire_On();
				}
				else
				{
					this.Fire_Off();
					if (!this._game._autoFire)
					{
						this._bulletTimer = 0f;
					}
				}
			}
		}
		// Controller movement is read here, after aiming, even when the fire guard skipped;
		// InputControllerMovement does its own checks.
		this.InputControllerMovement();
	}

	//
	public void Fire_On()
	{
		// The minigun sound starts only on the change from not firing to firing, and not under
		// autofire, where it is handled elsewhere.
		if (!this._buttonFire && this._powerupMinigunEnabled)
		{
			if (!this._game._autoFire) // prevent playing sound twice between auto/button
			{
				CSoundPlayer.PlayWeaponMinigunShot(this._playerNum);
			}
		}
		this._buttonFire = true;
	}
	/// <summary>
	/// Mirrors Fire_On: the minigun loop stops only on the change from firing to not firing.
	/// </summary>
	public void Fire_Off()
	{
		if (this._buttonFire && this._powerupMinigunEnabled)
		{
			if (!this._game._autoFire) // prevent playing sound twice between auto/button
			{
				FSoundManager.StopLoop(this._playerNum, 1);
				CSoundPlayer.PlayWeaponMinigunEnd();
			}
		}
		this._buttonFire = false;
	}

	/*
	 * Gamepad - Controller
	 */
	public void InputControllerMovement()
	{
		// Same controller count check as the other controller methods; nitro forces vertical input
		// to 1 as on the keyboard.
		if (this._joystickNum <= Main._numControllers)
		{
			if (!this._cplayerDead || this._ghost)
			{
				float moveDirForVertical = cInput.GetAxisRaw("Controller"+this._joystickNum+"MoveVertical");
				if (this._nitro)
				{
					moveDirForVertical = 1;
				}
				this.MovePlayer(cInput.GetAxisRaw("Controller"+this._joystickNum+"MoveHorizontal"),
								moveDirForVertical);
			}
		}
	}

	// Update gunner position based on car position
	public void UpdateGunner()
	{
		// First places the gunner at the seat offset scaled with the car, as if the car were
		// level.
		this._cplayerGunner.x = this._cplayerCarContainer.x+(this._cvehicle._playerX*this._cplayerCarContainer.scale);
		this._cplayerGunner.y = this._cplayerCarContainer.y+(this._cvehicle._playerY*this._cplayerCarContainer.scale);
		// Get distance between
		float dist = Vector2.Distance(this._cplayerCarContainer.GetPosition(), this._cplayerGunner.GetPosition());
		// Get angle
		float angle = Mathf.Atan2(this._cplayerGunner.y-this._cplayerCarContainer.y, this._cplayerGunner.x-this._cplayerCarContainer.x) * 180/Mathf.PI;
		// Then rotates that offset around the car centre by the car's tilt. Example: seat offset
		// (0, 20) and tilt 10 give distance 20 and angle 90 - 10 = 80, so the gunner sits at about
		// (3.5, 19.7) from the car.
		angle -= this._cplayerCarContainer.rotation;
		// Get new position
		this._cplayerGunner.x = this._cplayerCarContainer.x+dist*Mathf.Cos(angle * (((float)Math.PI)/180f));
		this._cplayerGunner.y = this._cplayerCarContainer.y+dist*Mathf.Sin(angle * (((float)Math.PI)/180f));
	}

	// Update tick
	public void BulletUpdate()
	{
		// Burst bullets come every 0.05s while the ability is active, whether or not the player is
		// aiming.
		if (!this._cplayerDead && this._cvehicle._ability && this._cvehicle._abilityType == "burst")
		{
			this._bulletBurstTimer -= Time.deltaTime;
			if (this._bulletBurstTimer <= 0)
			{
				this._bulletBurstTimer = this._bulletBurstTime;
				this._game.CBullet_Create("burst", this);
			}
		}
		// On mobile the god hand replaces normal shooting; on PC guns keep firing during it.
		if (!this._powerupGodEnabled || Main._platformPC)
		{
			// Firing depends on the gunner's _isShooting flag.
			if (!this._cplayerDead && this._cplayerGunner._isShooting)
			{
				// Weapon precedence: laser, missile, plasma, minigun, spread, then the vehicle's
				// own weapon. Pickups reset the others, so only one is normally on.
				if (this._powerupLaserEnabled)
				{
					// The beam starts 33 units out from the gunner, using the same offset as the
					// laser sight.
					float angle = (this._cplayerGunner.rotation + 90) % 360;
					float angleInRadians = angle * (((float)Math.PI) / 180f);
					this._laserBeam.x = this._cplayerGunner.x + 33f * (float)-Math.Cos(angleInRadians);
					this._laserBeam.y = this._cplayerGunner.y + 33f * (float)Math.Sin(angleInRadians);
					this._laserBeam.rotation = this._cplayerGunner.rotation;
					this._laserBeam.alpha = 1;
					for (int i = 0; i < this._laserColliders.Count; i++)
					{
						float anglePos = angle * Mathf.Deg2Rad;
						// Colliders sit every 80 units along the aim line. Example: facing right,
						// collider 0 is at +80 x and collider 2 at +240 x.
						float x = -(float)Math.Cos(anglePos) * ((i+1)*80); // i+1 times by how many you're adding
						float y = (float)Math.Sin(anglePos) * ((i+1)*80);
						this._laserColliders[i].x = this._cplayerGunner.x + x;
						this._laserColliders[i].y = this._cplayerGunner.y + y;
					}
				}
				else if (this._powerupMissileEnabled)
				{
					// Each weapon counts down the shared _bulletTimer and fires when it runs out,
					// reloading with that weapon's interval.
					this._bulletTimer -= Time.deltaTime;
					if (this._bulletTimer <= 0)
					{
						this._bulletTimer = this._bulletMissileTime;
						this._game.CBullet_Create("missile", this);
					}
				}
				else if (this._powerupPlasmaEnabled)
				{
					this._bulletTimer -= Time.deltaTime;
					if (this._bulletTimer <= 0)
					{
						this._bulletTimer = this._bulletPlasmaTime;
						this._game.CBullet_Create("plasma", this);
					}
				}
				else if (this._powerupMinigunEnabled)
				{
					this._bulletTimer -= Time.deltaTime;
					if (this._bulletTimer <= 0)
					{
						this._bulletTimer = this._bulletMinigunTime;
						this._game.CBullet_Create("minigun", this);
					}
				}
				else if (this._powerupSpreadEnabled)
				{
					this._bulletTimer -= Time.deltaTime;
					if (this._bulletTimer <= 0)
					{
						this._bulletTimer = this._bulletSpreadTime;
						this._game.CBullet_Create("spread", this);
					}
				}
				else
				{
					// The default weapon speeds up with the score multiplier: 0.15 - (m - 1) ×
					// 0.02. Example: multiplier 4 gives one shot every 0.09s; multiplier 1 gives
					// 0.15s.
					float speedAdjust = (this._game._cscore._scoreMultiplier[this._playerNum]-1)*0.02f;

					this._bulletTimer -= Time.deltaTime;
					if (this._bulletTimer <= 0)
					{
						this._bulletTimer = this._bulletDefaultTime-speedAdjust;
						this._game.CBullet_Create(this._cvehicle._weapon, this);
					}
				}
				//
				if (!this._powerupLaserEnabled)
				{
					// Hides the beam whenever a non-laser weapon is firing.
					this._laserBeam.alpha = 0;
				}
			}
		}
	}

	/*
	 * Health
	 */
	public void HealthAdd(int toAdd = 3)
	{
		// Capped at the maximum. Ghost revival passes 2 and the health pickup 3.
		this._healthCount += toAdd;
		if (this._healthCount > this._healthCountMax)
		{
			this._healthCount = this._healthCountMax;
		}
		// Clears the shared warning flag so the low-health message can show again.
		this._game._warningTriggered = false;
		this.HealthUpdate();
	}
	/// <summary>
	/// Damage is skipped while invincible, but the shake and particles below still play if the
	/// player has health left.
	/// </summary>
	public void HealthDamage(int damage)
	{
		if (!this._invincible)
		{
			this._healthCount -= damage;
			// Wave 5 damage sets the game's boss-damage flag.
			if (this._game._currentWave == 5)
			{
				this._game._bossPlayerDamage = true;
			}
			// wave stats
			PlayerPrefs.SetInt("waveHits"+this._playerNum, PlayerPrefs.GetInt("waveHits"+this._playerNum)+1);
			// Each hit adds to this player's wave hit count and zeroes the wave kill count.
			PlayerPrefs.SetInt("waveKills"+this._playerNum, 0);
			// trophy - damage
			CryptoPlayerPrefs.SetInt("trophyDamage", 1);
			// player speech bubble
			if (this._healthCount > 0)
			{
				// Only a hit the player survives shows the speech bubble, slows the game and
				// grants invincibility; reaching zero leaves Death to act, as Death checks health
				// itself.
				this._game._cspeechbubblesController.CSpeechBubble_Create(this, "damaged", 0.1f);
				if (this._game._numPlayers == 1)
				{
					// In single player a hit drops game speed to 2 below its max and sets the
					// game's slow-speed flag.
					this._game._speed = this._game._speedMax-2; // start slow
					this._game._speedLow = true;
				}
				this._invincible = true;
				this._invincibleTimer = this._invincibleTime;
			}
			// Refreshes the HUD and saves continue health even when the hit is fatal.
			this.HealthUpdate();
		}
		if (this._healthCount > 0)
		{
			this._game._fcam.shake(20f, 0.5f);
			this._game._ceffectsController.Particles_Blast("blood", this._cplayerCarContainer.x, this._cplayerCarContainer.y);
			this._game._ceffectsController.Particles_Blast("car", this._cplayerCarContainer.x, this._cplayerCarContainer.y);
		}
	}
	/// <summary>
	/// Refills health to max and clears the shared low-health warning.
	/// </summary>
	public void HealthReset()
	{
		this._healthCount = this._healthCountMax;
		this._game._warningTriggered = false;
		this.HealthUpdate();
	}
	/// <summary>
	/// Restores the car's normal colour unless a shield, god hand or ghost state is active, then
	/// updates the HUD and, outside survival, the saved continue health.
	/// </summary>
	public void HealthUpdate()
	{
		float healthUpdatePercent = (float)this._healthCount/(float)this._healthCountMax*100;
		if (!this._powerupShieldEnabled && !this._powerupGodEnabled && !this._ghost)
		{
			if (PlayerPrefs.GetString("playerContinueColor"+this._playerNum) == string.Empty)
			{
				this._cvehicle._car.color = this._cvehicle._color;
			}
			else
			{
				this._cvehicle._car.color = new CColor(PlayerPrefs.GetString("playerContinueColor"+this._playerNum)).color;
			}
		}
		// HUD health is given the count and maximum for this player's slot.
		this._game._cscore.Display_UpdateHealth(this._healthCount, this._healthCountMax, this._playerNum);
		if (!this._game._isSurvival)
		{
			PlayerPrefs.SetInt("playerContinueHealth"+this._playerNum, this._healthCount);
		}
	}
	/// <summary>
	/// Brings a ghost back at its home position with a nuke-sized explosion there. Health is set to
	/// 0 so the caller's HealthAdd sets the respawn health.
	/// </summary>
	private void GhostOff()
	{
		this.CPowerup_ResetWeapon(false);
		this._healthCount = 0;
		this._cplayerDead = false;
		this._ghost = false;
		this._ghostTimer = 0;
		// The respawn explosion is a "nuke" at the home position with damage 50 and size 350.
		this._game._ceffectsController.CExplosion_Create(this, 50, 350, this._homePosition.x, this._homePosition.y, false, "nuke");
		this._game._ceffectsController.Effect_New("bullet", 8, "enemy-explosion", false, false, 0.05f, this._homePosition.x, this._homePosition.y, new CColor("lime").color);
		this._game._ceffectsController.Particles_Blast("lime", this._homePosition.x, this._homePosition.y, "big");
		this._game._fcam.shake(20f, 0.5f);
		CSoundPlayer.PlayWeaponNuke();
		// Ghost sprites leave the container and car, driver and gunner become visible again.
		this._ghostContainer.RemoveChild(this._ghostBody);
		this._ghostContainer.RemoveChild(this._ghostBand);
		this._ghostContainer.RemoveChild(this._ghostLabel);
		this._cplayerCar.alpha = 1;
		this._cvehicle._driver.alpha = 1;
		this._cplayerGunner.alpha = 1;
		// The car snaps to its home position, so a revived player always starts from the same
		// place.
		this._cplayerCarContainer.SetPosition(this._homePosition);
	}
	/// <summary>
	/// Turns a dead player into a ghost: hides car, driver and gunner, shows the ghost sprites, and
	/// starts the 15s countdown.
	/// </summary>
	private void GhostOn()
	{
		this._cplayerCar.alpha = 0;
		this._cvehicle._driver.alpha = 0;
		this._cplayerGunner.alpha = 0;
		this._ghostContainer.AddChild(this._ghostBody);
		this._ghostContainer.AddChild(this._ghostBand);
		this._ghostLabel.text = this._ghostTime.ToString();
		this._ghostContainer.AddChild(this._ghostLabel);
		// _cplayerDead stays true; other code tells a ghost from a dead player by _ghost.
		this._ghost = true;
		this.CPowerup_ResetWeapon(false);
		// Weapons reset but the shield is left alone, and on PC the god hand too.
		this._ghostTimer = this._ghostTime;
		this._game.CPlayer_ShowMessage("GRAB HEALTH", "TO RESPAWN", new CColor("white").color, "Aachen_Big");
	}
	/// <summary>
	/// Trims items over the slot limit, then redraws every slot button in order: nukes, bombs,
	/// shields.
	/// </summary>
	public void InventoryUpdate()
	{
		// Check extra items
		int itemTotal = this._nukeCount+this._bombCount+this._shieldCount;
		// Drops one item per extra: from nukes if they outnumber bombs and shields combined, else
		// from bombs on the same rule, else a shield, else a bomb. Example: 3 slots with 2 nukes,
		// 1 bomb, 1 shield drops the shield.
		for (int i = itemTotal; i > this._itemSlotCount; i--)
		{
			if (this._nukeCount > (this._bombCount+this._shieldCount))
			{
				this._nukeCount--;
			}
			else if (this._bombCount > (this._nukeCount+this._shieldCount))
			{
				this._bombCount--;
			}
			else if (this._shieldCount > 0) // items are nearly equal...take shields away last
			{
				this._shieldCount--;
			}
			else // as many nukes as bombs, no shields
			{
				this._bombCount--;
			}
		}
		// Save inventory of players
		for (int i = 0; i < this._itemListButtons.Count; i++)
		{
			// Slots up to _itemSlotCount are shown and the rest hidden via the game's position
			// helper, then all are reset to blank.
			if (i < this._itemSlotCount)
			{
				this._game.CPlayer_UpdateWeaponPosition(this._itemListButtons[i], true);
			}
			else
			{
				this._game.CPlayer_UpdateWeaponPosition(this._itemListButtons[i], false);
			}
			this._itemListButtons[i].element = Futile.atlasManager.GetElementWithName("weapon-slot-blank-1");
		}
		// Buttons are filled in order, so index nukeCount + bombCount is the first shield; the
		// *Activate effects rely on this layout.
		for (int i = 0; i < this._nukeCount; i++)
		{
			this._itemListButtons[i].element = Futile.atlasManager.GetElementWithName("weapon-slot-nuke-1");
		}
		for (int i = 0; i < this._bombCount; i++)
		{
			this._itemListButtons[i+this._nukeCount].element = Futile.atlasManager.GetElementWithName("weapon-slot-bomb-1");
		}
		for (int i = 0; i < this._shieldCount; i++)
		{
			this._itemListButtons[i+this._nukeCount+this._bombCount].element = Futile.atlasManager.GetElementWithName("weapon-slot-shield-1");
		}
		// Mobile only: the special button is placed again on the chosen side.
		if (!Main._platformPC)
		{
			if (PlayerPrefs.GetInt("optionsControlsButtons") == 0) // Right
			{
				this._specialSlot.x = Main._gutterHalfWidth-50;
			}
			else if (PlayerPrefs.GetInt("optionsControlsButtons") == 1) // Left
			{
				this._specialSlot.x = -Main._gutterHalfWidth+50;
			}
		}
	}

	/*
	 * Shield shortcuts
	 */
	public void ShieldShow()
	{
		// Brought to the front so the shield draws over the car.
		this._carShield.MoveToFront();
		this._carShield.alpha = 1;
	}
	/// <summary>
	/// Hidden and sent back behind the car.
	/// </summary>
	public void ShieldHide()
	{
		this._carShield.alpha = 0;
		this._carShield.MoveToBack();
	}

	/*
	 * Halo shortcuts
	 */
	public void HaloShow()
	{
		// The halo does not loop, so its animation restarts from the first frame each time.
		this._carHalo.ResetIndex();
		this._carHalo.MoveToFront();
		this._carHalo.alpha = 1;
	}
	public void HaloHide()
	{
		// Fades over 1s and only moves behind the car when the fade completes.
		Go.to(
			this._carHalo,
			1.0f,
			new TweenConfig()
			.floatProp("alpha", 0)
			.onComplete(delegate(AbstractTween tween)
				{
					this._carHalo.MoveToBack();
				}
			)
		);
	}

	/*
	 * Items
	 */
	public void CPowerup_ResetWeapon(bool stopShield = false, bool stopGodHand = true)
	{
		// The shield ends only when asked, so picking up a new weapon leaves an active shield
		// running.
		if (stopShield && this._powerupShieldEnabled)
		{
			this.ShieldStop();
		}
		// End sound only for minigun or laser, matching the looping weapons.
		if (this._powerupMinigunEnabled)
		{
			CSoundPlayer.PlayWeaponMinigunEnd();
		}
		else if (this._powerupLaserEnabled)
		{
			CSoundPlayer.PlayWeaponLaserEnd();
		}

		// The god hand ends when asked, or always on mobile where it replaces the gun.
		if (stopGodHand || !Main._platformPC) // if stop or mobile...stop god hand
		{
			if (this._powerupGodEnabled)
			{
				this.HaloHide();
				this._powerupGodEnabled = false;
			}
		}
		// All weapon flags and the timer are cleared, the powerup bar hidden, and loop channel 1
		// stopped, so the default weapon takes over.
		this._laserBeam.alpha = 0;
		this._powerupWeaponTimer = 0;
		this._powerupSpreadEnabled = false;
		this._powerupMinigunEnabled = false;
		this._powerupPlasmaEnabled = false;
		this._powerupMissileEnabled = false;
		this._powerupLaserEnabled = false;
		// HUD
		this._game._cscore.Display_HidePowerupBar(this._playerNum);
		// Restores the car colour if no tint state remains.
		this.HealthUpdate();
		FSoundManager.StopLoop(this._playerNum, 1);
	}
	/// <summary>
	/// Applies a picked-up powerup by type and recycles it if used; used by Update's pickup test on
	/// PC.
	/// </summary>
	public void CPowerup_Activate(CPowerup cpowerup)
	{
		bool removeItem = false;
		// Dead players can't pick up anything, but ghosts can.
		if (!this._cplayerDead || this._ghost) // hide on death
		{
			if (cpowerup._type == "spread")
			{
				// On PC a weapon pickup is skipped if another weapon was taken less than 0.5s ago;
				// on mobile there is no debounce.
				if (!Main._platformPC || this._powerupPickupLast != 1 || this._powerupPickupTimer <= 0)
				{
					// Clears the old weapon without stopping shield or god hand.
					this.CPowerup_ResetWeapon(false, false);
					this._game._cscore.CScorePopup_Create(0, cpowerup.x, cpowerup.y, true, "SPREAD");
					// Duration is _powerupTime times the vehicle's duration factor, the same value
					// CPowerup_Update uses for the bar.
					this._powerupWeaponTimer = this._powerupTime*this._cvehicle._duration;
					this._powerupSpreadEnabled = true;
					this._game.CPowerup_CountUp(cpowerup._type);
					this._game._cspeechbubblesController.CSpeechBubble_Create(this, "spread", 0.15f);
					this._game._cscore.Display_ShowPowerupBar(this._playerNum, new CColor("yellow").color);
					CSoundPlayer.PlayVoiceSpread();
					removeItem = true;
					this._powerupPickupLast = 1;
					this._powerupPickupTimer = this._powerupPickupTime;
					// trophy - spread
					CryptoPlayerPrefs.SetInt("trophySpread", 1);
				}
			}
			else if (cpowerup._type == "minigun")
			{
				if (!Main._platformPC || this._powerupPickupLast != 1 || this._powerupPickupTimer <= 0)
				{
					this.CPowerup_ResetWeapon(false, false);
					this._game._cscore.CScorePopup_Create(0, cpowerup.x, cpowerup.y, true, "MINIGUN");
					this._powerupWeaponTimer = this._powerupTime*this._cvehicle._duration;
					this._powerupMinigunEnabled = true;
					this._game.CPowerup_CountUp(cpowerup._type);
					this._game._cspeechbubblesController.CSpeechBubble_Create(this, "minigun", 0.15f);
					this._game._cscore.Display_ShowPowerupBar(this._playerNum, new CColor("green").color);
					CSoundPlayer.PlayVoiceMinigun();
					// If the player is already firing, the minigun loop starts at once instead of
					// waiting for the next fire press.
					if (this._game._autoFire || this._buttonFire) // if is shooting already...start sound
					{
						CSoundPlayer.PlayWeaponMinigunShot(this._playerNum);
					}
					removeItem = true;
					this._powerupPickupLast = 1;
					this._powerupPickupTimer = this._powerupPickupTime;
					// trophy - minigun
					CryptoPlayerPrefs.SetInt("trophyMinigun", 1);
				}
			}
			else if (cpowerup._type == "plasma")
			{
				if (!Main._platformPC || this._powerupPickupLast != 1 || this._powerupPickupTimer <= 0)
				{
					this.CPowerup_ResetWeapon(false, false);
					this._game._cscore.CScorePopup_Create(0, cpowerup.x, cpowerup.y, true, "PLASMA");
					this._powerupWeaponTimer = this._powerupTime*this._cvehicle._duration;
					this._powerupPlasmaEnabled = true;
					this._game.CPowerup_CountUp(cpowerup._type);
					this._game._cspeechbubblesController.CSpeechBubble_Create(this, "plasma", 0.15f);
					this._game._cscore.Display_ShowPowerupBar(this._playerNum, new CColor("cyan").color);
					CSoundPlayer.PlayVoicePlasma();
					removeItem = true;
					this._powerupPickupLast = 1;
					this._powerupPickupTimer = this._powerupPickupTime;
					// trophy - plasma
					CryptoPlayerPrefs.SetInt("trophyPlasma", 1);
				}
			}
			else if (cpowerup._type == "missile")
			{
				if (!Main._platformPC || this._powerupPickupLast != 1 || this._powerupPickupTimer <= 0)
				{
					this.CPowerup_ResetWeapon(false, false);
					this._game._cscore.CScorePopup_Create(0, cpowerup.x, cpowerup.y, true, "MISSILE");
					this._powerupWeaponTimer = this._powerupTime*this._cvehicle._duration;
					this._powerupMissileEnabled = true;
					this._game.CPowerup_CountUp(cpowerup._type);
					this._game._cspeechbubblesController.CSpeechBubble_Create(this, "missile", 0.15f);
					this._game._cscore.Display_ShowPowerupBar(this._playerNum, new CColor("red").color);
					CSoundPlayer.PlayVoiceMissile();
					removeItem = true;
					this._powerupPickupLast = 1;
					this._powerupPickupTimer = this._powerupPickupTime;
					// trophy - missile
					CryptoPlayerPrefs.SetInt("trophyMissile", 1);
				}
			}
			else if (cpowerup._type == "laser")
			{
				if (!Main._platformPC || this._powerupPickupLast != 1 || this._powerupPickupTimer <= 0)
				{
					this.CPowerup_ResetWeapon(false, false);
					this._game._cscore.CScorePopup_Create(0, cpowerup.x, cpowerup.y, true, "LASER");
					this._powerupWeaponTimer = this._powerupTime*this._cvehicle._duration;
					this._powerupLaserEnabled = true;
					this._game.CPowerup_CountUp(cpowerup._type);
					this._game._cspeechbubblesController.CSpeechBubble_Create(this, "laser", 0.15f);
					this._game._cscore.Display_ShowPowerupBar(this._playerNum, new CColor("purple").color);
					//
					float angle = (this._cplayerGunner.rotation + 90) % 360;
					float angleInRadians = angle * (((float)Math.PI) / 180f);
					float posX = this._cplayerGunner.x + 33f * (float)-Math.Cos(angleInRadians);
					float posY = this._cplayerGunner.y + 33f * (float)Math.Sin(angleInRadians);
					this._game._ceffectsController.Particles_Blast("purpledark", posX, posY, "big");
					//
					CSoundPlayer.PlayVoiceLaser();
					CSoundPlayer.PlayWeaponLaserShot(this._playerNum);
					removeItem = true;

					this._powerupPickupLast = 1;
					this._powerupPickupTimer = this._powerupPickupTime;
				}
			}
			else if (cpowerup._type == "nuke")
			{
				// Nuke, bomb and shield share debounce category 2.
				if (!Main._platformPC || this._powerupPickupLast != 2 || this._powerupPickupTimer <= 0)
				{
					// The *Activate result decides removal: with full slots the item stays in
					// play.
					removeItem = this.NukeActivate(cpowerup);
					this._powerupPickupLast = 2;
					this._powerupPickupTimer = this._powerupPickupTime;
				}
			}
			else if (cpowerup._type == "bomb")
			{
				if (!Main._platformPC || this._powerupPickupLast != 2 || this._powerupPickupTimer <= 0)
				{
					removeItem = this.BombActivate(cpowerup);
					this._powerupPickupLast = 2;
					this._powerupPickupTimer = this._powerupPickupTime;
				}
			}
			else if (cpowerup._type == "shield")
			{
				if (!Main._platformPC || this._powerupPickupLast != 2 || this._powerupPickupTimer <= 0)
				{
					removeItem = this.ShieldActivate(cpowerup);
					this._powerupPickupLast = 2;
					this._powerupPickupTimer = this._powerupPickupTime;
				}
			}
			else if (cpowerup._type == "coin")
			{
				// Coins have no debounce; the popup shows the coin value and adds it to the game's
				// coins.
				this._game._cscore.CScorePopup_Create(0, cpowerup.x, cpowerup.y, true, "+"+cpowerup._value+" COINS");
				this._game.Coins_Increment(cpowerup._value);
				this._game._cspeechbubblesController.CSpeechBubble_Create(this, "coin", 0.15f);
				removeItem = true;
			}
			else if (cpowerup._type == "godhand")
			{
				// On mobile the god hand replaces the gun; on PC the gun keeps firing.
				if (!Main._platformPC)
				{
					this.CPowerup_ResetWeapon(false);
				}
				this._game._cscore.CScorePopup_Create(0, cpowerup.x, cpowerup.y, true, "GOD HAND");
				this._powerupGodEnabled = true;
				// The first strike comes 0.05s after pickup.
				this._powerupGodStrikeTimer = 0.05f;
				this._powerupGodTimer = this._powerupTime*this._cvehicle._duration;
				if (Main._platformPC)
				{
					// On PC the god hand lasts 65%: with a duration factor of 1, 7 × 0.65 = 4.55s.
					this._powerupGodTimer *= 0.65f;
				}
				this.HaloShow();
				// Tints the car; HealthUpdate puts the normal colour back when the god hand ends.
				this._cplayerCar.color = new CColor("purple-pink").color;
				this._game.CPowerup_CountUp(cpowerup._type);
				this._game._cspeechbubblesController.CSpeechBubble_Create(this, "godhand", 0.15f);
				CSoundPlayer.PlayVoiceGodHand();
				if (!Main._platformPC)
				{
					this._game._cscore.Display_ShowPowerupBar(this._playerNum, new CColor("purple-pink").color);
					this._game.CPlayer_ShowMessage("TAP TO SMITE", "TAP TO SMITE", new CColor("white").color, "Aachen_GodHand");
				}
				removeItem = true;
			}
			else if (cpowerup._type == "health")
			{
				// Trophy 27 is checked before healing, using health at 1 or below 25%.
				float healthUpdatePercent = (float)this._healthCount/(float)this._healthCountMax*100;
				// Trophy check before add
				if (this._healthCount == 1 || healthUpdatePercent < 25)
				{
					this._game._ctrophiesController.IncrementTrophy(27);
				}
				// ghost save
				if (this._ghost && this._cplayerDead)
				{
					// A ghost picking up health is revived first, so HealthAdd(3) leaves it at 3
					// health.
					this.GhostOff();
				}
				this._game._cscore.CScorePopup_Create(0, cpowerup.x, cpowerup.y, true, "HEALTH RESTORED");
				this.HealthAdd(3); // put a plus 3 on health
				this._game.CPowerup_CountUp(cpowerup._type);
				this._game._cspeechbubblesController.CSpeechBubble_Create(this, "health", 0.15f);
				CSoundPlayer.PlayItemHealth();
				removeItem = true;
				// trophy - health
				CryptoPlayerPrefs.SetInt("trophyHealth", 1);
			}
			// if should be removed
			if (removeItem)
			{
				// Coins get their own particles and sound; other items get the pickup flash and
				// the pickup or god hand sound.
				if (cpowerup._type == "coin")
				{
					this._game._ceffectsController.Particles_Blast(cpowerup._particleType, cpowerup.x, cpowerup.y, "big");
					CSoundPlayer.PlayItemCoin();
				}
				else
				{
					this._game._ceffectsController.Effect_New("bullet", 8, "item-pickup", false, false, 0.035f, cpowerup.x, cpowerup.y, new CColor("white").color);
					if (cpowerup._type == "godhand")
					{
						CSoundPlayer.PlayGodhandStart();
					}
					else
					{
						CSoundPlayer.PlayItemPickup();
					}
				}
				// Removed only when used, so a full-slot item stays on the field.
				this._game.CPowerup_Recycle(cpowerup);
			}
		}
	}

	/// <summary>
	/// Counts down active powerups: weapon, god hand and shield, each ending on its own timer.
	/// </summary>
	public void CPowerup_Update()
	{
		// One shared countdown serves whichever weapon is on.
		if (this._powerupSpreadEnabled ||
			this._powerupMinigunEnabled ||
			this._powerupPlasmaEnabled ||
			this._powerupMissileEnabled ||
			this._powerupLaserEnabled)
		{
			this._powerupWeaponTimer -= Time.deltaTime;
			if (Main._platformPC)
			{
				// Only PC shows the shrinking weapon bar from here.
				this._game._cscore.Display_UpdatePowerupBar(this._playerNum, this._powerupWeaponTimer, this._powerupTime*this._cvehicle._duration);
			}
			// On expiry only the first enabled weapon in this order is switched off.
			if (this._powerupWeaponTimer <= 0)
			{
				if (this._powerupSpreadEnabled)
				{
					this._powerupSpreadEnabled = false;
				}
				else if (this._powerupMinigunEnabled)
				{
					this._powerupMinigunEnabled = false;
					FSoundManager.StopLoop(this._playerNum, 1);
					// The minigun end sound plays only if the player was firing when it ran out.
					if (this._game._autoFire || this._buttonFire) // if is shooting already...start sound
					{
						CSoundPlayer.PlayWeaponMinigunEnd();
					}
				}
				else if (this._powerupPlasmaEnabled)
				{
					this._powerupPlasmaEnabled = false;
				}
				else if (this._powerupMissileEnabled)
				{
					this._powerupMissileEnabled = false;
				}
				else if (this._powerupLaserEnabled)
				{
					this._powerupLaserEnabled = false;
					FSoundManager.StopLoop(this._playerNum, 1);
					CSoundPlayer.PlayWeaponLaserEnd();
				}
			}
		}
		if (this._powerupGodEnabled)
		{
			this._powerupGodTimer -= Time.deltaTime;
			// Only PC strikes automatically; on mobile the god hand only counts down here.
			if (Main._platformPC && this._powerupGodEnabled)
			{
				// Strikes come every 0.2 to 0.4s and only when monsters exist. Each strike hits a
				// random point within 50 units of the screen edges, or a random monster instead if
				// that monster is within 300 units of the centre.
				this._powerupGodStrikeTimer -= Time.deltaTime;
				if (this._powerupGodStrikeTimer <= 0)
				{
					if (this._game._cmonsters.Count > 0)
					{
						float toPosX = UnityEngine.Random.Range(-Main._gutterHalfWidth+50, Main._gutterHalfWidth-50);
						float toPosY = UnityEngine.Random.Range(-Main._gutterHalfHeight+50, Main._gutterHalfHeight-50);
						// Hit real monsters
						if (this._game._cmonsters.Count > 0)
						{
							CMonster realMonster = this._game._cmonsters[UnityEngine.Random.Range(0, this._game._cmonsters.Count)];
							if (Vector2.Distance(realMonster.GetPosition(), new Vector2(0, 0)) < 300)
							{
								toPosX = realMonster.x;
								toPosY = realMonster.y;
							}
						}
						//
						this._game._ceffectsController.Effect_New("bullet", 4, "weapon-godhand", false, false, 0.05f, toPosX, toPosY, new CColor("white").color, false, 0, 0, false, 0f, "top", UnityEngine.Random.value > 0.5f ? true : false, 1f, "bottom");
						this._game._ceffectsController.Effect_New("bullet", 8, "enemy-explosion", false, false, 0.05f, toPosX, toPosY, new CColor("purple-pink").color);
						// Each strike is a god hand explosion with triple the game's god damage
						// and radius 512, plus shake and sound.
						this._game._ceffectsController.CExplosion_Create(this, this._game._powerupGodDamage*3, 512, toPosX, toPosY, false, "godhand");
						this._game._fcam.shake(20f, 0.5f);
						CSoundPlayer.PlayGodhandShot();
					}
					//
					this._powerupGodStrikeTimer = this._powerupGodStrikeTime + UnityEngine.Random.Range(-0.05f, 0.15f);
				}
			}
			// On expiry the halo fades and HealthUpdate restores the car colour.
			if (this._powerupGodTimer <= 0)
			{
				this._powerupGodEnabled = false;
				this.HaloHide();
				this.HealthUpdate();
			}
		}
		if (this._powerupShieldEnabled)
		{
			this._powerupShieldTimer -= Time.deltaTime;
			if (Main._platformPC)
			{
				this._game._cscore.Display_UpdatePowerupBar(this._playerNum, this._powerupShieldTimer, this._powerupTime*this._cvehicle._duration, true);
			}
			// The shield ends through ShieldStop, which also checks the shield trophy.
			if (this._powerupShieldTimer <= 0)
			{
				this.ShieldStop();
			}
		}
	}

	/// <summary>
	/// Adds a nuke if there is a free slot and returns true, so the caller removes the powerup;
	/// returns false when slots are full.
	/// </summary>
	public bool NukeActivate(CPowerup cpowerup)
	{
		bool removeFromPlayfield = true;
		// All three item types share the same slot total.
		if (this._nukeCount+this._bombCount+this._shieldCount < this._itemSlotCount)
		{
			this._game._cscore.CScorePopup_Create(0, cpowerup.x, cpowerup.y, true, "NUKE +1");
			// The flash sits on the next nuke slot, index _nukeCount, matching InventoryUpdate's
			// order.
			this._game._ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, this._itemListButtons[this._nukeCount].x, this._itemListButtons[this._nukeCount].y, new CColor("green").color);
			this._nukeCount += 1;
			PlayerPrefs.SetInt("playerContinueNukes"+this._playerNum, this._nukeCount);
			this._game._cspeechbubblesController.CSpeechBubble_Create(this, "nuke", 0.15f);
			CSoundPlayer.PlayVoiceNuke();
		}
		else
		{
			this._game._cscore.CScorePopup_Create(0, cpowerup.x, cpowerup.y, true, "ITEM SLOTS FULL");
			removeFromPlayfield = false;
		}
		// Runs whether or not the nuke was added, so the slot icons always match the counts.
		this.InventoryUpdate();
		return removeFromPlayfield;
	}
	public void NukeFire()
	{
		// Fires only with a nuke in stock; the count, saved value and slot icons update together.
		if (this._nukeCount > 0)
		{
			this._game.CBullet_Create("nuke", this);
			this._nukeCount -= 1;
			PlayerPrefs.SetInt("playerContinueNukes"+this._playerNum, this._nukeCount);
			this.InventoryUpdate();
			this._game.CPowerup_CountUp("nuke");
			CSoundPlayer.PlayWeaponNukeShot();
		}
	}

	public bool BombActivate(CPowerup cpowerup)
	{
		bool removeFromPlayfield = true;
		if (this._nukeCount+this._bombCount+this._shieldCount < this._itemSlotCount)
		{
			this._game._cscore.CScorePopup_Create(0, cpowerup.x, cpowerup.y, true, "BOMB +1");
			// The flash sits on the next bomb slot, after all nukes.
			this._game._ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, this._itemListButtons[this._nukeCount+this._bombCount].x, this._itemListButtons[this._nukeCount+this._bombCount].y, new CColor("red").color);
			this._bombCount += 1;
			PlayerPrefs.SetInt("playerContinueBombs"+this._playerNum, this._bombCount);
			this._game._cspeechbubblesController.CSpeechBubble_Create(this, "bomb", 0.15f);
			CSoundPlayer.PlayVoiceBomb();
		}
		else
		{
			this._game._cscore.CScorePopup_Create(0, cpowerup.x, cpowerup.y, true, "ITEM SLOTS FULL");
			removeFromPlayfield = false;
		}
		this.InventoryUpdate();
		return removeFromPlayfield;
	}
	public void BombFire()
	{
		if (this._bombCount > 0)
		{
			this._game.Flash_Start("white");
			this._game._fcam.shake(20f, 1.0f);
			// The game applies the bomb effect; a white flash and shake go with it.
			this._game.CPowerup_Bomb(this);
			this._bombCount -= 1;
			PlayerPrefs.SetInt("playerContinueBombs"+this._playerNum, this._bombCount);
			this.InventoryUpdate();
			this._game.CPowerup_CountUp("bomb");
			CSoundPlayer.PlayWeaponBomb();
		}
	}

	public bool ShieldActivate(CPowerup cpowerup)
	{
		bool removeFromPlayfield = true;
		if (this._nukeCount+this._bombCount+this._shieldCount < this._itemSlotCount)
		{
			this._game._cscore.CScorePopup_Create(0, cpowerup.x, cpowerup.y, true, "SHIELD +1");
			// The flash sits on the next shield slot, after nukes and bombs.
			this._game._ceffectsController.Effect_New("touch", 7, "weapon-slot-use", false, false, 0.08f, this._itemListButtons[this._nukeCount+this._bombCount+this._shieldCount].x, this._itemListButtons[this._nukeCount+this._bombCount+this._shieldCount].y, new CColor("blue-light").color);
			this._shieldCount += 1;
			PlayerPrefs.SetInt("playerContinueShields"+this._playerNum, this._shieldCount);
			this._game._cspeechbubblesController.CSpeechBubble_Create(this, "shield", 0.15f);
			CSoundPlayer.PlayVoiceShield();
		}
		else
		{
			this._game._cscore.CScorePopup_Create(0, cpowerup.x, cpowerup.y, true, "ITEM SLOTS FULL");
			removeFromPlayfield = false;
		}
		this.InventoryUpdate();
		return removeFromPlayfield;
	}
	public void ShieldFire()
	{
		// Uses one shield: shows the shield, tints the car and runs it for _powerupTime × duration
		// seconds.
		if (this._shieldCount > 0)
		{
			// Shield animation
			this._game._ceffectsController.Effect_New("bullet", 9, "weapon-carshieldstart", false, false, 0.05f, this._cplayerCarContainer.x, this._cplayerCarContainer.y, new CColor("white").color);
			this.ShieldShow();
			//
			this._cplayerCar.color = new CColor("blue-light").color;
			// The shield has its own timer, separate from weapon powerups.
			this._powerupShieldTimer = this._powerupTime*this._cvehicle._duration;
			this._powerupShieldEnabled = true;
			this._game._cscore.Display_ShowPowerupBar(this._playerNum, new CColor("blue-light").color, true);
			this._shieldCount -= 1;
			PlayerPrefs.SetInt("playerContinueShields"+this._playerNum, this._shieldCount);
			this.InventoryUpdate();
			this._game.CPowerup_CountUp("shield");
			CSoundPlayer.PlayWeaponShield(this._playerNum);
			// Cleared at start; ShieldStop awards trophy 19 only if it is still false when the
			// shield ends.
			this._trophyShieldHit = false;
		}
	}
	public void ShieldStop()
	{
		// Shield animation
		this._game._ceffectsController.Effect_New("bullet", 9, "weapon-carshieldend", false, false, 0.05f, this._cplayerCarContainer.x, this._cplayerCarContainer.y, new CColor("white").color);
		// Hides the shield, then HealthUpdate restores the car colour if nothing else tints it.
		this.ShieldHide();
		//
		this._powerupShieldEnabled = false;
		this.HealthUpdate();
		this._game._cscore.Display_HidePowerupBar(this._playerNum, true);
		FSoundManager.StopLoop(this._playerNum, 2);
		CSoundPlayer.PlayWeaponShieldEnd();
		// trophy - shield
		if (!this._trophyShieldHit)
		{
			// Trophy 19 when the shield ends with _trophyShieldHit still false.
			this._game._ctrophiesController.IncrementTrophy(19);
		}
	}

	public void Honk()
	{
		CSoundPlayer.PlayPlayerHorn();
	}
}
