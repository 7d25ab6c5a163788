/*
 * Handles monster deaths and the pooled powerup pickups on the game page. CMonster_Killed branches
 * on whether a player made the kill. A credited kill marks the monster dead, spawns type-specific
 * offspring or explosions, awards score, updates persisted kill counters and trophies, and may
 * drop a coin through CPowerup_Create; other kills only play effects. Powerups draw from four
 * parallel pools (powerup, glow, coin glow, crate) that CPowerup_Add fills together and
 * CPowerup_Trim shrinks together. CPowerup_Update recycles active powerups that leave the play
 * bounds. The stage handlers subscribe the page to touch, update and resize signals and
 * unsubscribe it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CPage_Game : CPage, FMultiTouchableInterface
{

	//METHODS
	
	//MONSTERS
	
	public void CMonster_Killed (CMonster cmonster, CPlayer player, bool playerKilled = true, bool shieldKilled = false, bool bubbleKilled = false, bool polarityKilled = false, bool deflected = false)
	{
		// The full death path runs once per monster: _isDead is set just below, so a repeat call
		// for the same monster skips rewards and offspring. Calls with playerKilled false fall to
		// the effects-only branch.
		if (playerKilled == true && cmonster._isDead == false)
		{			
			cmonster._isDead = true;
			
			if (cmonster._boss == false)
			{
				_cspeechbubblesController.CSpeechBubble_Create(player, "killed", 0.02f);
			}
			
			// When no player is credited, playerNum stays 0, so the PlayerPrefs kill counters
			// below are charged to slot 0.
			int playerNum = 0;
			
			if (player != null)
			{
				playerNum = player._playerNum;
			}
			
			// Non-champion slimes split into 3 to 5 babies, because the int Random.Range excludes
			// its upper bound. The babies are spread evenly from a random start angle: 4 babies
			// with offset 30 head at 30, 120, 210 and 300 degrees.
			if (cmonster._type == "slime" && cmonster._champion == false)
			{
				float angleOffset = UnityEngine.Random.Range(0f, 360f);
				int babies = UnityEngine.Random.Range(3, 6);
				
				for (int i = 0; i < babies; i++)
				{
					float angle = (360f / babies * i) + angleOffset;
					
					CMonster_Create("slimebabby", cmonster.x, cmonster.y, cmonster._type, angle, player);
				}
			}
			else if (cmonster._type == "gasbag" && cmonster._champion == false)
			{
				_ceffectsController.Particles_Blast("orange", cmonster.x, cmonster.y, "gas");
				
				_ceffectsController.Effect_New("monster", 8, "enemy-explosion", false, false, 0.05f, cmonster.x, cmonster.y, new CColor("orange").color);
				
				// The area explosion is credited to the killing player, with the monster's own
				// damage and radius.
				_ceffectsController.CExplosion_Create(player, cmonster._explodeDamage, cmonster._explodeRadius, cmonster.x, cmonster.y, false, cmonster._type);
			 
				_fcam.shake(10.0f, 0.5f);
				
				CSoundPlayer.PlayMonsterExplode();
				
				// On PC a ring of 5 fireballs is also launched, created with a null player.
				if (Main._platformPC)
				{
					float angleOffset = UnityEngine.Random.Range(0f, 360f);
					int babies = 5;
					
					for (int i = 0; i < babies; i++)
					{
						float angle = (360f / babies * i) + angleOffset;
						
						CMonster_Create("projectile-fireball1", cmonster.x, cmonster.y, cmonster._type, angle, null);
					}
				}
			}
			else if (cmonster._type == "gasbaron" && cmonster._champion == false)
			{
				_ceffectsController.Particles_Blast("cyan", cmonster.x, cmonster.y, "gas");
				
				_ceffectsController.Effect_New("monster", 8, "enemy-explosion", false, false, 0.05f, cmonster.x, cmonster.y, new CColor("cyan").color);
				
				_ceffectsController.CExplosion_Create(player, cmonster._explodeDamage, cmonster._explodeRadius, cmonster.x, cmonster.y, false, cmonster._type);
			 
				_fcam.shake(10.0f, 0.5f);

				if (Main._platformPC)
				{
					float angleOffset = UnityEngine.Random.Range(0f, 360f);
					int babies = 7;
					
					for (int i = 0; i < babies; i++)
					{
						float angle = (360f / babies * i) + angleOffset;
						
						CMonster_Create("projectile-fireball2", cmonster.x, cmonster.y, cmonster._type, angle, null);
					}
				}
			}
			else if (cmonster._champion == true)
			{
				// The earlier slime, gasbag and gasbaron branches exclude champions, so every
				// champion reaches this trophy. Only PC adds the explosion and the 12-fireball
				// ring.
				_ctrophiesController.IncrementTrophy(29);
				
				if (Main._platformPC)
				{
					_ceffectsController.Particles_Blast("yellow", cmonster.x, cmonster.y, "gas");
					
					_ceffectsController.Effect_New("monster", 8, "enemy-explosion", false, false, 0.05f, cmonster.x, cmonster.y, new CColor("yellow").color);
					
					_ceffectsController.CExplosion_Create(player, cmonster._explodeDamage, cmonster._explodeRadius, cmonster.x, cmonster.y, false, cmonster._type);
				 
					_fcam.shake(10.0f, 0.5f);
					
					float angleOffset = UnityEngine.Random.Range(0f, 360f);
					int babies = 12;
					
					for (int i = 0; i < babies; i++)
					{
						float angle = (360f / babies * i) + angleOffset;
						
						CMonster_Create("projectile-fireball4", cmonster.x, cmonster.y, cmonster._type, angle, null);
					}
				}
			}
			else if (cmonster._boss == false)
			{
				// An ordinary non-boss death gets a randomly rotated death animation plus gib
				// particles keyed by monster type. Non-champion bosses get no effect here.
				_ceffectsController.Effect_New("monster", 11, "enemy-death", false, false, 0.05f, cmonster.x, cmonster.y, new CColor("white").color, false, 0f, 0f, true, UnityEngine.Random.Range(-180, 180));
				
				_ceffectsController.Particles_Blast(cmonster._type, cmonster.x, cmonster.y, "gib");
			}
			
			// Score and multiplier are given only when a player is credited and the monster is
			// worth points. Survival mode still scores but shows no popup. With a multiplier above
			// 1 the popup text reads like "50x3".
			if (player != null && cmonster._points > 0)
			{
				_cscore.IncrementScore(cmonster._points, playerNum);
				
				_cscore.ScoreMultiplier_Build(player, cmonster._multiplier);
					
				if (_isSurvival == false)
				{
					if (_cscore._scoreMultiplier[playerNum] > 1)
					{
						_cscore.CScorePopup_Create(cmonster._points, cmonster.x, cmonster.y, false, cmonster._points + "x" + _cscore._scoreMultiplier[playerNum]);
					}
					else
					{
						_cscore.CScorePopup_Create(cmonster._points, cmonster.x, cmonster.y);
					}
				}
			}
						
			// waveKills counts kills per player slot, and waveStreak keeps the highest waveKills
			// value seen. PlayerPrefs.GetInt returns 0 for a missing key, so the first kill stores
			// 1.
			PlayerPrefs.SetInt("waveKills" + playerNum, PlayerPrefs.GetInt("waveKills" + playerNum) + 1);
			
			if (PlayerPrefs.GetInt("waveKills" + playerNum) > PlayerPrefs.GetInt("waveStreak" + playerNum))
			{
				PlayerPrefs.SetInt("waveStreak" + playerNum, PlayerPrefs.GetInt("waveKills" + playerNum));
			}
			
			// The coin drop chance falls one point per extra player: 6% solo, then 5%, 4% and 3%
			// for four players; any other player count keeps 6%. Survival overrides this to 1%,
			// and champions always drop a coin.
			float powerupChance = 0.06f;
			
			switch(_numPlayers)
			{
				case 2:
					powerupChance = 0.05f;
					break;
				case 3:
					powerupChance = 0.04f;
					break;
				case 4:
					powerupChance = 0.03f;
					break;
			}
			
			if (_isSurvival == true)
			{
				powerupChance = 0.01f;
			}
			
			if (UnityEngine.Random.value <= powerupChance || cmonster._champion == true)
			{
				CPowerup_Create("coin", cmonster.x, cmonster.y, "");
			}
			
			// A flydaddy dying with exactly five children earns trophy 32; one dying with none
			// (null or empty) earns 33. The two can never fire together.
			if (cmonster._type == "flydaddy" && cmonster._children != null && cmonster._children.Count == 5)
			{
				_ctrophiesController.IncrementTrophy(32);
			}
			
			if (cmonster._type == "flydaddy")
			{
				if (cmonster._children == null || cmonster._children.Count == 0)
				{
					_ctrophiesController.IncrementTrophy(33);
				}
			}
			
			if (cmonster._type == "swarmlord")
			{
				if (cmonster._children == null || cmonster._children.Count == 0)
				{
					_ctrophiesController.IncrementTrophy(35);
				}
			}

			// Every non-boss, non-projectile kill on wave 5 counts toward trophy 38, whatever the
			// level.
			if (_currentWave == 5 && cmonster._boss == false && cmonster._projectile == false)
			{
				_ctrophiesController.IncrementTrophy(38);
			}
		}
		else if (cmonster._boss == false && cmonster._isDead == false)
		{
			// Kills without player credit only show visuals, and deflected kills show nothing. The
			// flags are tested in the order bubble, polarity, shield, so the first true one picks
			// the effect.
			if (deflected == false)
			{
				if (bubbleKilled == true)
				{
					_ceffectsController.Particles_Blast("purple", cmonster.x, cmonster.y, "normal");
					
					_ceffectsController.Effect_New("monster", 6, "weapon-carshieldhit", false, false, 0.05f, cmonster.x, cmonster.y, new CColor("purple").color, false, 0f, 0f, true, UnityEngine.Random.Range(-180, 180), "", false, 2.0f);
					
					_fcam.shake(15.0f, 0.5f);
				}
				else if (polarityKilled == true)
				{
					// The polarity kill is tallied on the passed player.
					player._polarityCount++;
					
					_ceffectsController.Particles_Blast("pink", cmonster.x, cmonster.y, "normal");
				
					_ceffectsController.Effect_New("monster", 6, "weapon-carshieldhit", false, false, 0.05f, cmonster.x, cmonster.y, new CColor("magenta").color, false, 0f, 0f, true, UnityEngine.Random.Range(-180, 180), "", false, 2.0f);
					
					_fcam.shake(15.0f, 0.5f);
				}
				else if (shieldKilled == true)
				{
					_ceffectsController.Particles_Blast("cyan", cmonster.x, cmonster.y, "normal");
				
					_ceffectsController.Effect_New("monster", 6, "weapon-carshieldhit", false, false, 0.05f, cmonster.x, cmonster.y, new CColor("white").color, false, 0f, 0f, true, UnityEngine.Random.Range(-180, 180), "", false, 2.0f);
					
					_fcam.shake(15.0f, 0.5f);
				}
				else
				{
					_ceffectsController.Effect_New("monster", 11, "enemy-death", false, false, 0.05f, cmonster.x, cmonster.y, new CColor("white").color, false, 0f, 0f, true, UnityEngine.Random.Range(-180, 180));
				}
			}
		}
		
		// This check sits outside the dead-check, so a medipus drops health on every call,
		// credited or not.
		if (cmonster._type == "medipus")
		{
			CPowerup_Create("health", cmonster.x, cmonster.y, "");
		}
		
		// Non-boss monsters return to their pool on every call, but the death sound and lifetime
		// tally happen only for player kills. A boss is not recycled here; instead boss-driven
		// powerup and monster spawning stop, and _cmonstersClear is raised.
		if (cmonster._boss == false)
		{	
			CMonster_Recycle(cmonster);
			
			if (playerKilled == true)
			{
				CSoundPlayer.PlayMonsterDeath();
				
				CMonster_CountUp(cmonster._type);
			}
		}
		else
		{
			_bossSpawnPowerups = false;
			_bossSpawnMonsters = false;
			
			_cmonstersClear = true;
		}
	}
	
	public void CMonster_CountUp (string type)
	{
		// Holds a lifetime per-type kill tally; the first kill creates the key with 1.
		if (PlayerPrefs.HasKey("enemyCount" + type) == false)
		{
			PlayerPrefs.SetInt("enemyCount" + type, 1);			
		}
		else
		{
			PlayerPrefs.SetInt("enemyCount" + type, PlayerPrefs.GetInt("enemyCount" + type) + 1);
		}
	}
	
	//POWERUPS
	
	public void CPowerup_Start ()
	{
		// Seeds each of the four pools with three entries.
		for (int i = 0; i < 3; i++)
		{
			CPowerup_Add();
		}
	}
	
	public void CPowerup_Add ()
	{
		// Creates one entry for each pool and parks it inactive at the gutter corner. Each entry
		// is added to the shared container here, so later spawns only reposition and activate it.
		CPowerup cpowerup = new CPowerup(0.0f, "health");
		
		cpowerup.x = Main._gutterWidth;
		cpowerup.y = Main._gutterHeight;
		cpowerup._active = false;
		
		_cpowerupsPool.Add(cpowerup);		
		_cpowerupsContainer.AddChild(cpowerup);
				
		CAnimatedSprite cpowerupglow = new CAnimatedSprite(6, "weapon-glow", false, true, 0.05f, new CColor("white", 1.0f).color);
		
		cpowerupglow.x = Main._gutterWidth;
		cpowerupglow.y = Main._gutterHeight;
		cpowerupglow._active = false;
		
		_cpowerupglowPool.Add(cpowerupglow);		
		_cpowerupsContainer.AddChild(cpowerupglow);

		CAnimatedSprite cpowerupcoinglow = new CAnimatedSprite(12, "item-coinglow", true, false, 0.05f, new CColor("green", 1.0f).color);
		
		cpowerupcoinglow.x = Main._gutterWidth;
		cpowerupcoinglow.y = Main._gutterHeight;
		cpowerupcoinglow._active = false;
		
		_cpowerupcoinglowPool.Add(cpowerupcoinglow);		
		_cpowerupsContainer.AddChild(cpowerupcoinglow);
		
		CPowerupCrate cpowerupcrate = new CPowerupCrate(0.0f, "gold");
		
		cpowerupcrate.x = Main._gutterWidth;
		cpowerupcrate.y = Main._gutterHeight;
		cpowerupcrate._active = false;

		_cpowerupcratesPool.Add(cpowerupcrate);		
		_cpowerupsContainer.AddChild(cpowerupcrate);
	}
	
	public void CPowerup_Trim ()
	{
		// Each pool is shrunk from the end back to three entries. Every removed entry leaves both
		// its list and the display container.
		for (int i = _cpowerupsPool.Count-1; i >= 3; i--)
		{
			_cpowerupsContainer.RemoveChild(_cpowerupsPool[i]);
			_cpowerupsPool.Remove(_cpowerupsPool[i]);
		}
		
		for (int i = _cpowerupglowPool.Count-1; i >= 3; i--)
		{
			_cpowerupsContainer.RemoveChild(_cpowerupglowPool[i]);
			_cpowerupglowPool.Remove(_cpowerupglowPool[i]);
		}
		
		for (int i = _cpowerupcoinglowPool.Count-1; i >= 3; i--)
		{
			_cpowerupsContainer.RemoveChild(_cpowerupcoinglowPool[i]);
			_cpowerupcoinglowPool.Remove(_cpowerupcoinglowPool[i]);
		}
		
		for (int i = _cpowerupcratesPool.Count-1; i >= 3; i--)
		{
			_cpowerupsContainer.RemoveChild(_cpowerupcratesPool[i]);
			_cpowerupcratesPool.Remove(_cpowerupcratesPool[i]);
		}
	}
	
	public void CPowerup_Update ()
	{		
		//powerup timers and trails
		for (int p = 0; p < _numPlayers; p++)
		{
			// Per-player powerup timers run before the world powerups are checked.
			_cplayers[p].CPowerup_Update();			
		}
		
		//update owned powerups
		for (int p = _cpowerups.Count-1; p >= 0; p--)
		{
			CPowerup cpowerup = _cpowerups[p];

			// A powerup past the gutter extent on either axis is recycled and counts toward trophy
			// 20. Iterating from the end keeps indices valid if recycling removes it from
			// _cpowerups.
			if (cpowerup.x > Main._gutterWidth || cpowerup.x < -Main._gutterWidth || cpowerup.y > Main._gutterHeight || cpowerup.y < -Main._gutterHeight)
			{
				CPowerup_Recycle(cpowerup);				
				
				_ctrophiesController.IncrementTrophy(20);
			}
		}
	}
	
	public void CPowerup_Bomb (CPlayer player)
	{
		// The radius of 10000 centred on the origin reaches the whole field. Crates are then hit
		// separately with the same damage.
		_ceffectsController.CExplosion_Create(player, _bombDamage, 10000, 0f, 0f, false, "bomb");
		
		for (int p = _cpowerups.Count-1; p >= 0; p--)
		{
			CPowerup cpowerup = _cpowerups[p];
			
			if (cpowerup._crate != null)
			{
				CBullet_DamageCrate(cpowerup, _bombDamage, cpowerup.x, cpowerup.y);
			}
		}
	}
	
	public void CPowerup_Create (string powerup = "", float setPosX = 0, float setPosY = 0, string crate = "")
	{
		// When the pool is empty, one new set is added on demand, so the check below normally
		// passes.
		if (_cpowerupsPool.Count == 0)
		{
			CPowerup_Add();
		}
		
		if (_cpowerupsPool.Count > 0)
		{			
			bool canSpawn = true;
			
			// On level 2 wave 5 with a boss present, powerups are held back until the boss sprite
			// reports _stage3.
			if (_currentLevel == 2 && _currentWave == 5 && _bossMonster != null)
			{
				canSpawn = false;	
				
				if (_bossMonster._sprite._stage3 == true)
				{
					canSpawn = true;
				}
			}
			
			if (canSpawn == true)
			{
				float angleY = 0;
				float newX = 0;
				float newY = 0;
				float dirX = 0;
				float dirY = 0;
				float outradians = 0;
				
				// An explicit position is used when either coordinate is nonzero, so an exact
				// (0,0) counts as unset.
				if (setPosX != 0 || setPosY != 0)
				{
					newX = setPosX;
					newY = setPosY;
				}
				else if (Main._platformPC == true && powerup != "health" && powerup != "coin")
				{
					// On PC, weapon powerups start above the top edge at a random x in the left
					// part of the vehicle range. The x is mirrored right when the previous spawn
					// was left of centre, so spawns alternate sides.
					newX = UnityEngine.Random.Range(-_cvehicleMovementRange + 25, 0f);
					newY = Main._gutterHalfHeight + 100;
					
					if (_lastPowerupPos.x < 0)
					{
						newX *= -1;
					}
					
					_lastPowerupPos = new Vector2(newX, newY);
				}
				else
				{
					// Otherwise a random point inside the half-extents is picked. The angle from
					// it toward the origin is projected onto an ellipse 200 units past the edges.
					// For example, the point (100, 0) gives 180 degrees, so the spawn lands at
					// (-(halfWidth+200), 0).
					newX = UnityEngine.Random.Range(-Main._gutterHalfWidth, Main._gutterHalfWidth);		
					newY = UnityEngine.Random.Range(-Main._gutterHalfHeight, Main._gutterHalfHeight);
					
					angleY = Mathf.Atan2(dirY - newY, dirX - newX) * 180 / 3.1415927f;		
					outradians = angleY * Mathf.Deg2Rad;
					
					newX = (Main._gutterHalfWidth + 200) * (float)Math.Cos(outradians);
					newY = (Main._gutterHalfHeight + 200) * (float)Math.Sin(outradians);
				}
				
				//determine dir to push powerup
				dirX = -newX + UnityEngine.Random.Range(-200, 200);
				// The target is roughly the mirrored point (-newX, -newY) jittered by -200..199 on
				// each axis. The heading from the spawn toward it becomes _radians, so the pickup
				// drifts across the field.
				dirY = -newY + UnityEngine.Random.Range(-200, 200);
															
				angleY = Mathf.Atan2(dirY - newY, dirX - newX) * 180 / 3.1415927f;		
				outradians = angleY * Mathf.Deg2Rad;
				
				CPowerup cpowerup = _cpowerupsPool.Unshift();
							
				cpowerup._type = powerup;
				
				cpowerup._radians = outradians;
							
				cpowerup.Reset();
							
				cpowerup.x = newX;
				cpowerup.y = newY;
				cpowerup._posY = cpowerup.y;				
				cpowerup._active = true;
				
				//add glow
				CAnimatedSprite cpowerupglow;
				
				if (powerup == "coin")
				{
					// Coin value is base 10, plus 2, 4 or 6 for difficulty 2 to 4, plus wave-1 and
					// 5 per level above 1. For example, difficulty 3, wave 4, level 2 gives
					// 10+4+3+5 = 22.
					int coinValue = 10;
					
					switch(_currentDifficulty)
					{
						case 2:
							coinValue += 2;
							break;
						case 3:
							coinValue += 4;
							break;
						case 4:
							coinValue += 6;
							break;
					}
					
					coinValue += (_currentWave-1);
					coinValue += ((_currentLevel-1)*5);
					
					// The random bonus is +50 with a 2% chance, +25 at 8%, +10 at 20%, +5 at 30%,
					// and nothing at 40%. A roll of 0.95 turns 22 into 47.
					float coinChance = UnityEngine.Random.value;
					
					if (coinChance >= 0.98f)
					{
						coinValue += 50;
					}
					else if (coinChance >= 0.9f)
					{
						coinValue += 25;
					}
					else if (coinChance >= 0.7f)
					{
						coinValue += 10;
					}
					else if (coinChance >= 0.4f)
					{
						coinValue += 5;
					}
					
					// The colour tier comes from the value before any halving, so 47 is pink even
					// if it is later halved.
					if (coinValue <= 15)
					{
						cpowerup._colorEffect = new CColor("yellow").color;
						cpowerup._particleType = "yellow";
					}
					else if (coinValue <= 30)
					{
						cpowerup._colorEffect = new CColor("green").color;
						cpowerup._particleType = "green";
					}
					else if (coinValue <= 45)
					{
						cpowerup._colorEffect = new CColor("blue").color;
						cpowerup._particleType = "cyan";
					}
					else if (coinValue <= 60)
					{
						cpowerup._colorEffect = new CColor("pink").color;
						cpowerup._particleType = "pink";
					}
					else if (coinValue <= 70)
					{
						cpowerup._colorEffect = new CColor("red").color;
						cpowerup._particleType = "red";
					}
					else if (coinValue <= 80)
					{
						cpowerup._colorEffect = new CColor("orange").color;
						cpowerup._particleType = "orange";
					}
					else
					{
						cpowerup._colorEffect = new CColor("white").color;
						cpowerup._particleType = "white";
					}
					
					if (Main._platformPC == false && CryptoPlayerPrefs.GetInt("itemsDoubler") == 0)
					{
						// coinValue / 2 is integer division, so 47 becomes 23.
						coinValue = (int)Mathf.Floor(coinValue / 2);
					}
					
					cpowerup._value = coinValue;
					
					cpowerupglow = _cpowerupcoinglowPool.Unshift();
				}
				else
				{
					cpowerupglow = _cpowerupglowPool.Unshift();
				}

				// Coins use the tier colour above; other powerups tint their glow with whatever
				// _colorEffect they already hold.
				cpowerupglow.color = cpowerup._colorEffect;
				
				cpowerupglow.x = newX;
				cpowerupglow.y = newY;
				cpowerupglow._active = true;
				
				cpowerup._glow = cpowerupglow;
							
				// The glow is brought forward first and then the powerup, so the powerup draws
				// over its glow. A crate brought forward later draws over both.
				cpowerup._glow.MoveToFront();
				cpowerup.MoveToFront();
				
				_cpowerups.Add(cpowerup);
				
				//add crate, if specified
				if (crate != "")
				{
					// The crate takes the powerup's spawn point and heading so the two travel
					// together. The _crate link is what CPowerup_Bomb uses to damage it.
					CPowerupCrate cpowerupcrate = _cpowerupcratesPool.Unshift();
										
					cpowerupcrate._type = crate;
					
					cpowerupcrate._radians = outradians;
					
					cpowerupcrate.Reset();
					
					cpowerupcrate.x = newX;
					cpowerupcrate.y = newY;
					cpowerupcrate._posY = cpowerupcrate.y;
					cpowerupcrate._active = true;
					
					_cpowerupcrates.Add(cpowerupcrate);
						
					cpowerup._crate = cpowerupcrate;
					
					cpowerup._crate.MoveToFront();
				}				
				
				// Counts every successful spawn, whatever the type.
				_cpowerupCount++;
			}
		}
	}
	
	public void CPowerup_CountUp (string type)
	{
		// Holds a per-type powerup tally, built the same way as the monster kill tally.
		if (PlayerPrefs.HasKey("powerupCount" + type) == false)
		{
			PlayerPrefs.SetInt("powerupCount" + type, 1);
		}
		else
		{
			PlayerPrefs.SetInt("powerupCount" + type, PlayerPrefs.GetInt("powerupCount" + type) + 1);
		}
	}
	
	//APP
	
	public override void HandleAddedToStage () {
		// Each registration here is undone in HandleRemovedFromStage, so the page gets no touches
		// or updates while off stage.
		Futile.touchManager.AddMultiTouchTarget (this);
		
		Futile.instance.SignalUpdate += HandleUpdate;
		
		Futile.screen.SignalResize += HandleResize;

		base.HandleAddedToStage();
	}
	public override void HandleRemovedFromStage () {
		Futile.touchManager.RemoveMultiTouchTarget (this);
		
		Futile.instance.SignalUpdate -= HandleUpdate;
		
		Futile.screen.SignalResize -= HandleResize;
		
		base.HandleRemovedFromStage();
	}
	
	/// <summary>
	/// Empty, but subscribed so the resize signal has a handler.
	/// </summary>
	protected void HandleResize (bool wasOrientationChange) {

	}

}
