/*
 * Builds one player car from its name: a switch sets stars, handling, gunner seat and special for
 * each car, and any name not listed falls to the Libra. With applyBoosts, the boosts bought for
 * the run are read from PlayerPrefs and added, and damage and slots are capped. The star ratings
 * are then turned into play values, and the car, driver, brake lights, nitro, hit box and wheel
 * particle points are built and placed from the car sprite's size.
 */
using UnityEngine;

public class CVehicle
{
	// Setup
	public string	_type;
	public Color	_color;
	// Sprites
	public CAnimatedSprite	_car;
	public CAnimatedSprite	_driver;
	public FSprite	_brakeLightLeft;
	public FSprite	_brakeLightRight;
	public FSprite	_nitro;
	public FSprite	_collision;
	public Vector2	_particleLeft;
	public Vector2	_particleRight;
	// Gunner seat
	public float	_playerX;
	public float	_playerY;
	public float	_playerRotate;
	public bool		_showPlayer = true;
	// Garage
	public int		_statHealth;
	/// <summary>
	/// Garage star ratings; the constructor derives _health, _damage, _weapon and _duration from
	/// them after any boosts.
	/// </summary>
	public int		_statDamage;
	public int		_statDuration;
	public string	_statSize;
	public string	_abilityName;
	public string	_description;
	public string	_description2;
	// Gameplay
	public int		_health;
	/// <summary>
	/// Item slot count, capped at 6 only when boosts are applied.
	/// </summary>
	public int		_slots;
	public float	_speed;
	public float	_liquidSpeed;
	public float	_weight;
	public float	_damage;
	public float	_duration;
	public string	_weapon;
	// Ability
	public string	_abilityType;
	public bool		_ability;
	/// <summary>
	/// _abilityLength and _abilityTimer are set to 0 and _abilityTime at build time;
	/// _abilityLengthMax and _abilityTime are per-car settings, e.g. 4 and 25 for Aries.
	/// </summary>
	public float	_abilityLength;
	public float	_abilityLengthMax;
	public float	_abilityTimer;
	public float	_abilityTime;

	public CVehicle(string type, bool applyBoosts)
	{
		// Stars, handling and special per car
		switch (type)
		{
		// Each case sets the same group of fields; a new car that skips one leaves it at the C#
		// default (0 or null).
		case "Aries":
			this._type = "Aries";
			this._color = new CColor("vehicle2").color;
			this._statHealth = 3;
			this._statDamage = 4;
			this._statDuration = 2;
			this._slots = 3;
			this._statSize = "MEDIUM";
			this._speed = 1.05f;
			this._liquidSpeed = 0.6f;
			this._weight = 2.5f;
			this._playerX = 0f;
			this._playerY = -8f;
			this._playerRotate = -20f;
			this._abilityType = "burst";
			this._abilityName = "BURST FIRE";
			this._abilityLengthMax = 4f;
			this._abilityTime = 25f;
			this._description = "HEADSTRONG, HOT-BLOODED, ALWAYS FIRST IN.";
			this._description2 = "LETS RIP A HAIL OF RAPID FIRE SHOTS.";
			break;
		case "Aquarius":
			this._type = "Aquarius";
			this._color = new CColor("vehicle6").color;
			this._statHealth = 3;
			this._statDamage = 3;
			this._statDuration = 4;
			this._slots = 3;
			this._statSize = "MEDIUM";
			this._speed = 1f;
			this._liquidSpeed = 0.95f; // swims through sludge
			this._weight = 2f;
			this._playerX = 0f;
			this._playerY = -6f;
			this._playerRotate = 15f;
			this._abilityType = "bubble";
			this._abilityName = "BUBBLE SHIELD";
			this._abilityLengthMax = 8f;
			this._abilityTime = 30f;
			this._description = "GLIDES THROUGH SLUDGE LIKE IT'S BATHWATER.";
			this._description2 = "A BUBBLE THAT KEEPS YOU AND YOUR MATES SAFE.";
			break;
		case "Taurus":
			this._type = "Taurus";
			this._color = new CColor("vehicle4").color;
			this._statHealth = 5;
			this._statDamage = 3;
			this._statDuration = 2;
			this._slots = 4;
			this._statSize = "LARGE";
			this._speed = 0.85f;
			this._liquidSpeed = 0.5f;
			this._weight = 3.5f; // bumps everyone
			this._playerX = 0f;
			this._playerY = -14f;
			this._playerRotate = -10f;
			this._abilityType = "polarity";
			this._abilityName = "POLARITY";
			this._abilityLengthMax = 6f;
			this._abilityTime = 30f;
			this._description = "BUILT LIKE A BULL. SOMETIMES SHRUGS OFF SHOTS.";
			this._description2 = "SOAKS UP HITS, THEN SPITS THEM ALL BACK.";
			break;
		case "Gemini":
			this._type = "Gemini";
			this._color = new CColor("vehicle7").color;
			this._statHealth = 4;
			this._statDamage = 4;
			this._statDuration = 3;
			this._slots = 4;
			this._statSize = "MEDIUM";
			this._speed = 1f;
			this._liquidSpeed = 0.6f;
			this._weight = 2f;
			this._playerX = 0f;
			this._playerY = -4f;
			this._playerRotate = 25f;
			this._abilityType = "sentry";
			this._abilityName = "SENTRY TWIN";
			this._abilityLengthMax = 10f;
			this._abilityTime = 35f;
			this._description = "TWO OF EVERYTHING, EXCEPT THE DRIVER.";
			this._description2 = "DROPS A TWIN TURRET THAT SHOOTS ON ITS OWN.";
			break;
		case "Scorpio":
			this._type = "Scorpio";
			this._color = new CColor("vehicle8").color;
			this._statHealth = 3;
			this._statDamage = 4;
			this._statDuration = 5;
			this._slots = 4;
			this._statSize = "SMALL";
			this._speed = 1.25f;
			this._liquidSpeed = 0.7f;
			this._weight = 1.5f;
			this._playerX = 0f;
			this._playerY = -10f;
			this._playerRotate = -30f;
			this._abilityType = "kers";
			this._abilityName = "KERS BOOST";
			this._abilityLengthMax = 5f;
			this._abilityTime = 20f;
			this._description = "LIGHT, QUICK AND SIPS ITS NITRO SLOWLY.";
			this._description2 = "DUMPS STORED BRAKE ENERGY FOR A SPEED RUSH.";
			break;
		case "Leo":
			this._type = "Leo";
			this._color = new CColor("vehicle3").color;
			this._statHealth = 4;
			this._statDamage = 5;
			this._statDuration = 3;
			this._slots = 5;
			this._statSize = "LARGE";
			this._speed = 0.95f;
			this._liquidSpeed = 0.55f;
			this._weight = 3f;
			this._playerX = 0f;
			this._playerY = -12f;
			this._playerRotate = 10f;
			this._abilityType = "swarmers";
			this._abilityName = "SWARMERS";
			this._abilityLengthMax = 3f; // ends when the swarm is out
			this._abilityTime = 30f;
			this._description = "THE KING OF THE HIGHWAY TO HELL.";
			this._description2 = "LETS LOOSE A PRIDE OF HOMING SWARMERS.";
			break;
		case "Virgo":
			this._type = "Virgo";
			this._color = new CColor("vehicle9").color;
			this._statHealth = 4;
			this._statDamage = 4;
			this._statDuration = 5;
			this._slots = 6;
			this._statSize = "MEDIUM";
			this._speed = 1.05f;
			this._liquidSpeed = 0.65f;
			this._weight = 2f;
			this._playerX = 0f;
			this._playerY = -6f;
			this._playerRotate = -15f;
			this._abilityType = "gold";
			this._abilityName = "MIDAS TOUCH";
			this._abilityLengthMax = 0.1f; // instant
			this._abilityTime = 45f;
			this._description = "PRISTINE, PRICEY AND PURE GOLD INSIDE.";
			this._description2 = "TURNS EVERY MONSTER ON SCREEN INTO COINS.";
			break;
		case "Zodiac":
			this._type = "Zodiac";
			this._color = new CColor("vehicle10").color;
			this._statHealth = 5;
			this._statDamage = 5;
			this._statDuration = 5;
			this._slots = 6;
			this._statSize = "MEDIUM";
			this._speed = 1.15f;
			this._liquidSpeed = 0.75f;
			this._weight = 2.5f;
			this._playerX = 0f;
			this._playerY = -8f;
			this._playerRotate = 30f;
			this._abilityType = "orbital";
			this._abilityName = "ORBITALS";
			this._abilityLengthMax = 0.1f; // instant
			this._abilityTime = 20f;
			this._description = "EVERY STAR SIGN BOLTED TO ONE CHASSIS.";
			this._description2 = "SIX ORBITALS RING OUT AND SMASH ALL NEAR.";
			break;
		// Libra shares the default case, so a misspelt or empty name still builds a Libra with
		// _type "Libra".
		case "Libra":
		default:
			// Fresh install, survival: the Libra
			this._type = "Libra";
			this._color = new CColor("vehicle1").color;
			this._statHealth = 3;
			this._statDamage = 3;
			this._statDuration = 2;
			this._slots = 2;
			this._statSize = "MEDIUM";
			this._speed = 1f;
			this._liquidSpeed = 0.6f;
			this._weight = 2f;
			this._playerX = 0f;
			this._playerY = -8f;
			this._playerRotate = 0f;
			this._abilityType = "prox";
			this._abilityName = "PROX MINES";
			this._abilityLengthMax = 0.1f; // instant
			this._abilityTime = 25f;
			this._description = "A BALANCED RIDE FOR A BALANCED MIND.";
			this._description2 = "SCATTERS FIVE MINES THAT BITE ON CONTACT.";
			break;
		}

		// Boosts bought for this run: 1 health, 2 power, 3 slot, 4 duration, 5 all, 6 special (double one)
		if (applyBoosts)
		{
			// Boost 5 adds the same +1 as each single boost but does not stack with it: boost 1
			// and boost 5 together still give one extra health star, because the tests are joined
			// by or.
			if (PlayerPrefs.GetInt("playerBoost1") == 1 || PlayerPrefs.GetInt("playerBoost5") == 1)
			{
				this._statHealth++;
			}
			if (PlayerPrefs.GetInt("playerBoost2") == 1 || PlayerPrefs.GetInt("playerBoost5") == 1)
			{
				this._statDamage++;
			}
			if (PlayerPrefs.GetInt("playerBoost3") == 1 || PlayerPrefs.GetInt("playerBoost5") == 1)
			{
				this._slots++;
			}
			if (PlayerPrefs.GetInt("playerBoost4") == 1 || PlayerPrefs.GetInt("playerBoost5") == 1)
			{
				this._statDuration++;
			}
			// playerBoost6 picks the stat that gets +2; any value other than 1-4 adds nothing.
			switch (PlayerPrefs.GetInt("playerBoost6"))
			{
			case 1:
				this._statHealth += 2;
				break;
			case 2:
				this._statDamage += 2;
				break;
			case 3:
				this._slots += 2;
				break;
			case 4:
				this._statDuration += 2;
				break;
			}
			// Best gun is 7 stars, six item slots
			if (this._statDamage > 7)
			{
				// Only damage and slots are capped; health and duration stars can go past 5.
				// Example: Leo has 5 damage, +1 from boost 2 and +2 from boost 6 make 8, cut to 7.
				this._statDamage = 7;
			}
			if (this._slots > 6)
			{
				this._slots = 6;
			}
		}

		// Stars into play values
		this._health = 6 + this._statHealth * 2;
		// Health is 6 plus 2 per star, so 3 stars give 12 and 8 boosted stars give 22. Damage is
		// 0.325 per star above 1: 1 star gives 0, 4 give 0.975, the 7 star cap gives 1.95.
		this._damage = 0.325f * (this._statDamage - 1);
		this._weapon = "normal";
		// 4 stars and up change the weapon name to the star count, e.g. "5stars"; 1-3 stars keep
		// "normal".
		if (this._statDamage >= 4)
		{
			this._weapon = this._statDamage + "stars";
		}
		// Duration moves 0.15 per star away from 3 stars: 2 stars give 0.85, 3 give 1, 5 give 1.3.
		this._duration = 1f + (this._statDuration - 3) * 0.15f;
		// Special charges up first
		this._ability = false;
		this._abilityLength = 0f;
		// The timer starts at the full _abilityTime, e.g. 25 for Libra.
		this._abilityTimer = this._abilityTime;

		// Body and driver
		string spriteName = "player-" + this._type.ToLower();
		// Sprite names come from the lowercased type, e.g. player-aries and player-aries-driver,
		// so each car needs both frame sets.
		this._car = new CAnimatedSprite(
			3,
			spriteName,
			true, // loop
			false, // ping pong
			0.05f, // frame rate
			this._color
		);
		// The driver is tinted white rather than the car color and ping-pongs instead of looping.
		this._driver = new CAnimatedSprite(
			3,
			spriteName + "-driver",
			false, // loop
			true, // ping pong
			0.15f, // frame rate
			new CColor("white").color
		);
		// Every part below is placed from the body's size, read once the body sprite exists.
		// Example: a 40 by 60 body puts the brake lights at x ±12, y -27, makes a 32 by 48 hit box
		// and sets the wheel points to (±20, -18).
		float carWidth = this._car.width;
		float carHeight = this._car.height;
		// Brake lights, rear corners
		this._brakeLightLeft = new FSprite("player-brakelight");
		this._brakeLightLeft.x = -carWidth * 0.3f;
		this._brakeLightLeft.y = -carHeight / 2f + 3f;
		this._brakeLightLeft.color = new CColor("red").color;
		// Brake lights and nitro start at alpha 0, invisible.
		this._brakeLightLeft.alpha = 0f;
		this._brakeLightRight = new FSprite("player-brakelight");
		this._brakeLightRight.x = carWidth * 0.3f;
		this._brakeLightRight.y = this._brakeLightLeft.y;
		// The right light copies the left's y and color so the pair match.
		this._brakeLightRight.color = this._brakeLightLeft.color;
		this._brakeLightRight.alpha = 0f;
		// Nitro flame, under the rear
		this._nitro = new CAnimatedSprite(
			4,
			"player-nitro",
			true, // loop
			false, // ping pong
			0.05f, // frame rate
			new CColor("cyan").color
		);
		// anchorY 1 puts the sprite's top edge at its y, so the flame hangs below the rear edge at
		// -carHeight/2.
		this._nitro.anchorY = 1f;
		this._nitro.y = -carHeight / 2f;
		this._nitro.alpha = 0f;
		// Hit box, never seen
		this._collision = new FSprite("white");
		// The hit box covers 80% of the body's width and height, centred on the car.
		this._collision.width = carWidth * 0.8f;
		this._collision.height = carHeight * 0.8f;
		this._collision.alpha = 0f;
		// Rear wheels: grind, splash, dust
		this._particleLeft = new Vector2(-carWidth / 2f, -carHeight * 0.3f);
		this._particleRight = new Vector2(carWidth / 2f, -carHeight * 0.3f);
	}
}
