/*
 * Runs the game page's per-frame bullet pass, creates bullets for each weapon type, damages
 * powerup crates, and manages the monster pools. CBullet_Update first lets each player update its
 * bullets. It then tests every live bullet against on-screen monsters and crates, choosing between
 * a deflection (the bullet bounces) and a hit (damage, sound, effects, possible kill and
 * recycling). It then runs trail, timeout and off-screen handling, and finally checks player
 * lasers against crates. Bullets, powerups, crates and monsters are taken from pools and handed
 * back to them, and idle ones are parked outside the visible area.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public partial class CPage_Game : CPage, FMultiTouchableInterface
{
	//////////////////////////////////
	//BULLETS/////////////////////////
	//////////////////////////////////
	
	public void CBullet_Update()
	{
		//Player Loop
		for(int p = 0; p < _numPlayers; p++)
		{
			// Players update their own bullets before the collision pass, so the checks below see
			// this frame's positions.
			_cplayers[p].BulletUpdate();
		}
		
		//Backwards Loop to Prevent Skip
		for(int c = _cbullets.Count - 1; c >= 0; c--)
		{
			//bullet
			CBullet bullet = _cbullets[c];
			// The collider's local rect is shifted by its global origin to get a world-space box.
			// Only width and height are then multiplied by Futile.displayScale; the position is
			// not.
			Vector2 colliderPosA = bullet._collider.LocalToGlobal(new Vector2(0,0));
			Rect bulletRect = bullet._collider.localRect.CloneAndOffset(colliderPosA.x, colliderPosA.y);
			bulletRect.width *= Futile.displayScale;
			bulletRect.height *= Futile.displayScale;
			
			//Lopp for Monster x Bullet collision
			for(int m = _cmonsters.Count - 1; m >= 0; m--)
			{
				//monster
				CMonster monster = _cmonsters[m];
				
				//Make sure it's alive
				if(monster._isDead == false && monster._health >= 0 && monster._active && monster.x >= -Main._gutterHalfWidth - 25 && monster.x <= Main._gutterHalfWidth + 25 && monster.y >= -Main._gutterHalfHeight - 25 && monster.y <= Main._gutterHalfHeight + 25)
				{
					//m collider
					Vector2 colliderPosB = monster._collider.LocalToGlobal(new Vector2(0,0));
					// Monsters are only tested when not dead, health is zero or more, active, and
					// within 25 units outside the gutter half-extents. Their box is built the same
					// way as the bullet's.
					Rect monsterRect = monster._collider.localRect.CloneAndOffset(colliderPosB.x, colliderPosB.y);
					monsterRect.width *= Futile.displayScale;
					monsterRect.height *= Futile.displayScale;		
					
					//Collider rules
					bool canCollide = true;
					//No projectile collision with PC player
					if(Main._platformPC == true && monster._projectile == true)
					{
						// On PC, projectile monsters never take bullet hits, however the other
						// flags are set.
						canCollide = false;
					}
										
					//Check for collision and make sure the bullet hasn't already hit this monster
					if(monsterRect.CheckIntersect(bulletRect) && monster._bullets.Contains(bullet._id) == false && monster._canCollideBullet == true && bullet._canCollide == true && canCollide == true)
					{
						// The monster keeps the ids of bullets that already hit it, so a bullet
						// that survives a hit (such as plasma) damages each monster once. Ids are
						// unique per fired bullet, so a recycled bullet with a new id can hit the
						// same monster again.
						monster._bullets.Add(bullet._id);
						
						//Weapon Conditions
						bool isDeflectible = false;
						
						//Lizard
						if(monster._type == "lizard") 
						{
							// && binds tighter than ||: a lizard moving left deflects bullets more
							// than half its sprite height below it, and one moving right deflects
							// bullets more than half its height above it.
							if(monster._movingRight == false && bullet.y < monster.y - monster._sprite.height/2 || monster._movingRight == true && bullet.y > monster.y + monster._sprite.height/2)
							{
								isDeflectible = true;
							}
						}
						//Salamander
						else if(monster._type == "salamander")
						{
							// Salamanders use the mirror rule: moving right deflects from below,
							// moving left deflects from above.
							if(monster._movingRight == true && bullet.y < monster.y - monster._sprite.height/2 || monster._movingRight == false && bullet.y > monster.y + monster._sprite.height/2)
							{
								isDeflectible = true;
							}
						}
						//Bosses
						else if(monster._type == "boss1")
						{
							//Can deflect normal bullets when he charges
							if(bullet._type == "normal" || bullet._type == "4stars" || bullet._type == "5stars" || bullet._type == "6stars" || bullet._type == "7stars")
							{
								// boss1 deflects the normal and star bullet types whatever its
								// state; every other bullet type hits it.
								isDeflectible = true;
							}
						}
						else if(monster._type == "boss2")
						{
							// boss2 deflects every bullet until its sprite reaches stage 3.
							if(monster._sprite._stage3 == false)
							{
								isDeflectible = true;
							}
						}
						else if(monster._type == "boss3")
						{
							// boss3 has the same stage 3 rule, and the line below builds a missile
							// exception around it.
							if(monster._sprite._stage3 == false)
							{
								isDeflectible = true;
							}
						}
						
						//not weapons but in case they are
						if(bullet._type == "missile" && (monster._type != "boss3" || monster._type == "boss3" && monster._sprite._stage3 == true) || (bullet._type == "nuke" || bullet._type == "prox" || bullet._type == "swarmer" || bullet._type == "polaris" || bullet._type == "orbital"))
						{
							// Explosive weapons always hit. The one exception: a missile hitting
							// boss3 before stage 3 keeps the deflectible value set above.
							isDeflectible = false;
						}
						
						if(isDeflectible == true)
						{
							//Range from min to max	
							float angle = (bullet._radians*57.29578f) % 360; //convert to degreess, 0 degrees is to the right
							if(angle < 0) 
							{
								angle += 360;
							}
							
							// Apart from the special case, every branch below gives 360 − angle,
							// which flips the sine part of the heading and keeps the cosine part.
							// Example: 30° gives rotation 60 and 30 + 180 + 120 = 330°.
							float rotation = 0;
							//Between 90 and 270
							if(Math.Floor(angle) == 180 || Math.Ceiling(angle) == 360)
							{
								// Headings in [180,181) or (359,360) are reversed outright instead
								// of mirrored. Exactly 0° falls into the next branch and comes out
								// as 360°, the same direction.
								angle += 180;
							}
							else if(angle < 180) 
							{
								if(angle < 90) 
								{
									// Example for 120°: rotation 30, new angle 120 + 180 − 60 =
									// 240°.
									rotation = 90 - angle;
									angle = angle + 180 + rotation * 2;
								}
								else 
								{
									rotation = angle - 90;
									angle = angle + 180 - rotation * 2;
								}
							}
							else if(angle < 270) 
							{
								// Example for 200°: rotation 70, new angle 200 − 180 + 140 = 160°.
								rotation = 270 - angle;
								angle = angle - 180 + rotation * 2;
							}
							else 
							{
								// Example for 300°: rotation 30, new angle 300 − 180 − 60 = 60°.
								rotation = angle - 270;
								angle = angle - 180 - rotation * 2;
							}
							
							bullet._radians = angle * Mathf.Deg2Rad;
							// The sprite rotation is kept 90° behind the heading, the same offset
							// CBullet_Create uses (heading = gunner rotation + 90).
							bullet.rotation = angle - 180 + 90;
							
							//Effects
							_ceffectsController.Particles_Blast(bullet._particleType, bullet.x, bullet.y, "deflect", monster.x + monster._collider.x, monster.y + monster._collider.y);
							
							CSoundPlayer.PlayShotDeflect();
							
							// The bullet is not recycled on a deflection, so it keeps flying. This
							// flag later grants the deflect trophy if the bullet kills something.
							bullet._deflected = true;
						}
						else
						{
							if(bullet._type == "nuke")
							{
								CSoundPlayer.PlayWeaponNuke();
							}
							else if(bullet._type == "missile" || bullet._type == "prox" || bullet._type == "swarmer" || bullet._type == "polaris" || bullet._type == "orbital")
							{
								CSoundPlayer.PlayWeaponMissile();
							}
							else
							{
								CSoundPlayer.PlayShotHit();
							}
							//Weapon
							if(bullet._type == "nuke" || bullet._type == "missile" || bullet._type == "prox" || bullet._type == "swarmer" || bullet._type == "polaris" || bullet._type == "orbital")
							{
								// Explosive types do no direct damage here; their damage and
								// radius go into an explosion created at the bullet's position.
								_ceffectsController.CExplosion_Create(bullet._player, bullet._damage, bullet._radius, bullet.x, bullet.y, false, bullet._type, true);
							}
							//PowerupShot
							else if(bullet._type == "normal" || bullet._type == "4stars" || bullet._type == "5stars" || bullet._type == "6stars" || bullet._type == "7stars")
							{
								//Damage
								monster._health -= bullet._player._cvehicle._damage;
							}
							//Bullet
							else
							{
								//Damage
								monster._health -= bullet._damage;
							}
							
							//Health
							if(monster._boss == true)
							{
								// Bosses refresh the boss health display and flash on every hit.
								// The particle colour comes from _bossMonster, not from the
								// monster that was hit.
								_cscore.Display_UpdateBossHealth(monster._health, monster._healthMax);
								_ceffectsController.Particles_Blast(_bossMonster._particleType, bullet.x, bullet.y, "normal", 0, 0);
								monster._flash = true;
							}
							
							//projectile
							if(monster._projectile == true)
							{
								// Projectiles never reach the death branch below; a hit only gives
								// a coloured burst chosen by projectile type. Types not listed
								// give no burst.
								switch(monster._type)
								{
									case "projectile-fireball1":
										_ceffectsController.Particles_Blast("orange", monster.x, monster.y, "normal", 0, 0);
										break;
									case "projectile-fireball2":
										_ceffectsController.Particles_Blast("cyan", monster.x, monster.y, "normal", 0, 0);
										break;
									case "projectile-fireball3":
										_ceffectsController.Particles_Blast("purple", monster.x, monster.y, "normal", 0, 0);
										break;
									case "projectile-fireball4":
										_ceffectsController.Particles_Blast("green", monster.x, monster.y, "normal", 0, 0);
										break;
									case "projectile-shock":
										_ceffectsController.Particles_Blast("cyan", monster.x, monster.y, "shock", 0, 0);
										break;
									case "projectile-boss1":
										_ceffectsController.Particles_Blast("purple", monster.x, monster.y, "shock", 0, 0);
										break;
									case "projectile-boss2":
										_ceffectsController.Particles_Blast("pink", monster.x, monster.y, "shock", 0, 0);
										break;
									case "projectile-boss3":
										_ceffectsController.Particles_Blast("yellow", monster.x, monster.y, "shock", 0, 0);
										break;	
									case "projectile-boss4":
										_ceffectsController.Particles_Blast("bluelight", monster.x, monster.y, "shock", 0, 0);
										break;
									case "projectile-boss5":
										_ceffectsController.Particles_Blast("aqua", monster.x, monster.y, "shock", 0, 0);
										break;	
								}
								
								if(monster._deflected == false)
								{
									// Angle in degrees from the projectile towards the origin,
									// plus an integer 140–219, so the new heading points roughly
									// away from the centre.
									float rotation = Mathf.Atan2(0 - monster.y, 0 - monster.x)*180/3.1415927f;
									rotation += UnityEngine.Random.Range(140,220);
									monster._radians = rotation * Mathf.Deg2Rad;
									// Stores a point twice the gutter height away along the new
									// heading.
									monster._posX = monster.x + (((Main._gutterHeight*2)) * Mathf.Cos(monster._radians));
									monster._posY = monster.y + (((Main._gutterHeight*2)) * Mathf.Sin(monster._radians));
									monster._deflected = true; //only want to deflect once for this item
								}
							}
							//Boss & Death
							else if(monster._health <= 0)
							{
								//Booms
								_ceffectsController.Particles_Blast(bullet._particleType, monster.x, monster.y, "normal", 0, 0);
								
								// The boss is ended before CMonster_Killed runs for the same
								// monster.
								if(monster._boss == true)
								{
									//Last Boss Kill Trophy & values will be added to stats
									Boss_End();
								}
								
								//Monster
								CMonster_Killed(monster, bullet._player, true, false, false, false, false);
								
								//Trophy check
								if(bullet._deflected == true)
								{
                    				// The trophy is only counted when the killing bullet had
                    				// already been deflected.
                    				_ctrophiesController.IncrementTrophy((int)CTrophiesController.TROPHIES.DEFLECT);
								}
									
							}
							
							//Weapon Feedback
							if(bullet._type == "nuke")
							{
								// Each explosive type gets a blast effect, particles and a camera
								// shake. Nuke uses the largest scale and shake (20), and the
								// others use half scale and shake 10.
								_ceffectsController.Effect_New("bullet", 8, "enemy-explosion", false, false, 0.05f, bullet.x, bullet.y, bullet._colorEffect, false, 0, 0, false, 0, "", false, 1, "middle", false, 0, 0);
								_ceffectsController.Particles_Blast(bullet._particleType, bullet.x, bullet.y, "big", 0, 0);
								_fcam.shake(20, 0.5f);
							}
							else if(bullet._type == "prox")
							{
								_ceffectsController.Effect_New("bullet", 8, "enemy-explosion", false, false, 0.05f, bullet.x, bullet.y, bullet._colorEffect, false, 0, 0, false, 0, "", false, 0.5f, "middle", false, 0, 0);				
								_ceffectsController.Particles_Blast(bullet._particleType, bullet.x, bullet.y, "normal", 0, 0);
								_fcam.shake(10, 0.5f);
							}
							else if(bullet._type == "swarmer")
							{
								_ceffectsController.Effect_New("bullet", 8, "enemy-explosion", false, false, 0.05f, bullet.x, bullet.y, bullet._colorEffect, false, 0, 0, false, 0, "", false, 0.5f, "middle", false, 0, 0);				
								_ceffectsController.Particles_Blast(bullet._particleType, bullet.x, bullet.y, "normal", 0, 0);
								_fcam.shake(10, 0.5f);
							}
							else if(bullet._type == "polaris")
							{
								_ceffectsController.Effect_New("bullet", 8, "enemy-explosion", false, false, 0.05f, bullet.x, bullet.y, bullet._colorEffect, false, 0, 0, false, 0, "", false, 0.5f, "middle", false, 0, 0);				
								_ceffectsController.Particles_Blast(bullet._particleType, bullet.x, bullet.y, "normal", 0, 0);
								_fcam.shake(10, 0.5f);
							}
							else if(bullet._type == "orbital")
							{
								_ceffectsController.Effect_New("bullet", 8, "enemy-explosion", false, false, 0.05f, bullet.x, bullet.y, bullet._colorEffect, false, 0, 0, false, 0, "", false, 0.5f, "middle", false, 0, 0);				
								_ceffectsController.Particles_Blast(bullet._particleType, bullet.x, bullet.y, "normal", 0, 0);
								_fcam.shake(10, 0.5f);
							}
							else
							{
								//Effect
								_ceffectsController.Effect_New("bullet", 6, "explosion-" + bullet._type, false, false, 0.05f, bullet.x, bullet.y, new CColor("white", 1).color, false, 0, 0, false, 0, "", false, 1, "middle", false, 0, 0);
							}
							
							//Missile
							if(bullet._type == "missile")
							{
								// Missiles add a second shake and six extra explosions scattered
								// up to 50 units around the impact.
								_fcam.shake(10, 0.5f);
								
								//Other Explosions
								for(int i = 0; i < 6; i++)
								{
									_ceffectsController.Effect_New("bullet", 6, "explosion-" + bullet._type, false, false, 0.05f, bullet.x + UnityEngine.Random.Range(-50, 50), bullet.y + UnityEngine.Random.Range(-50, 50), new CColor("white", 1).color, false, 0, 0, false, 0, "", false, 1, "middle", false, 0, 0);
								}
							}
							
							//Bullets Only
							//Recycle bullet
							if(bullet._type != "plasma")
							{
								// Plasma is left alive so it can pass through. The id list above
								// stops it from hitting the same monster twice.
								CBullet_Recycle(bullet);
							}
						}
						
					}
				}
				
				//Reset Monster Collider
				if(monster._canCollideBullet == false)
				{
					// This reset runs for every monster on each bullet's pass, in range or not. A
					// monster whose flag was cleared therefore skips at most the rest of the
					// current bullet's checks, and it stays off only while no bullets exist.
					monster._canCollideBullet = true;
				}
			}
			
			// Crates are checked from each powerup's _crate using crate.x and crate.y with no
			// display scaling, unlike the monster boxes.
			Rect powerupCollider = new Rect(0,0,0,0);
			//Powerups
			for(int p = _cpowerups.Count - 1; p >= 0; p--)
			{
				CPowerup powerup = _cpowerups[p];
	
				// Only powerups that still hold a crate, and lie within 25 units outside the
				// gutter, are tested. A bullet with _canCollide false skips crates as well as
				// monsters.
				if(powerup._crate != null && bullet._canCollide == true && powerup.x >= -Main._gutterHalfWidth - 25 && powerup.x <= Main._gutterHalfWidth + 25 && powerup.y >= -Main._gutterHalfHeight - 25 && powerup.y <= Main._gutterHalfHeight + 25)
				{
					CPowerupCrate crate = powerup._crate;
					powerupCollider = crate.localRect.CloneAndOffset(crate.x, crate.y);
				
					if(powerupCollider.CheckIntersect(bulletRect))
					{
						//Weapon Feedback
						if(bullet._type == "nuke" || bullet._type == "missile" || bullet._type == "prox" || bullet._type == "swarmer" || bullet._type == "polaris" || bullet._type == "orbital")
						{
							_ceffectsController.Effect_New("bullet", 8, "enemy-explosion", false, false, 0.05f, bullet.x, bullet.y, bullet._colorEffect, false, 0, 0, false, 0, "", false, 1, "middle", false, 0, 0);
							// Explosive weapons also spawn their area explosion at the crate, with
							// the last argument false, unlike the true used on monster hits.
							_ceffectsController.CExplosion_Create(bullet._player, bullet._damage, bullet._radius, bullet.x, bullet.y, false, bullet._type, false);
						}
						
						//We hit one
						CBullet_DamageCrate(powerup, bullet._damage, bullet.x, bullet.y);
							
						//Bullets Only
						//Recycle bullet
						if(bullet._type != "plasma")
						{
							// Plasma passes through crates too, so one plasma shot can damage
							// several crates in the same pass.
							CBullet_Recycle(bullet);
						}
						
						if(bullet._type == "nuke")
						{
							CSoundPlayer.PlayWeaponNuke();
						}
						else if(bullet._type == "missile" || bullet._type == "prox" || bullet._type == "swarmer" || bullet._type == "polaris" || bullet._type == "orbital")
						{
							CSoundPlayer.PlayWeaponMissile();
						}
						else
						{
							CSoundPlayer.PlayShotHit();
						}
					}
				}
			}
			
			//Player Colliding With Bullet
			if(bullet._canCollide == false)
			{
				// _canCollide is turned back on after the passes, so clearing it suppresses hits
				// for just one update.
				bullet._canCollide = true;
			}
			
			//Effects (Missile & Nuke & Proximity & Swarmer & Polaris)
			//Missile
			if(bullet._type == "missile")
			{
				// Trail timers count down by frame time. When one reaches zero it emits a smoke
				// puff and restarts at _trailGap; with a gap of 0.1 s at 60 fps that is about
				// every sixth frame.
				bullet._trailTimer -= Time.deltaTime;
				if(bullet._trailTimer <= 0)
				{
					_ceffectsController.Particles_Smoke("weapon-smoke-1", bullet.x, bullet.y, false, 0.75f, 0.75f, 0, "", "");
					bullet._trailTimer = bullet._trailGap;
				}
			}
			
			//Nuke
			if(bullet._type == "nuke")
			{
				bullet._trailTimer -= Time.deltaTime;
				if(bullet._trailTimer <= 0)
				{
					_ceffectsController.Particles_Smoke("weapon-smoke-green-1", bullet.x, bullet.y, false, 2f, 0.75f, 0, "", "");
					bullet._trailTimer = bullet._trailGap;
				}
			}
			
			//Swarmer
			if(bullet._type == "swarmer")
			{
				bullet._trailTimer -= Time.deltaTime;
				if(bullet._trailTimer <= 0)
				{
					_ceffectsController.Particles_Smoke("weapon-smoke-magenta-1", bullet.x, bullet.y, false, 2f, 0.75f, 0, "", "");
					bullet._trailTimer = bullet._trailGap;
				}
			}
			
			//Polaris
			if(bullet._type == "polaris")
			{
				bullet._trailTimer -= Time.deltaTime;
				if(bullet._trailTimer <= 0)
				{
					_ceffectsController.Particles_Smoke("weapon-smoke-cyan-1", bullet.x, bullet.y, false, 2f, 0.75f, 0, "", "");
					bullet._trailTimer = bullet._trailGap;
				}
			}
			
			//Offscreen
			if(bullet._type == "nuke")
			{
				// A nuke detonates as soon as its centre leaves the gutter half-extents, with full
				// explosion, big particles, shake 20 and the nuke sound.
				if(bullet.x > Main._gutterHalfWidth || bullet.x < -Main._gutterHalfWidth || bullet.y > Main._gutterHalfHeight || bullet.y < -Main._gutterHalfHeight)
				{
					_ceffectsController.Effect_New("bullet", 8, "enemy-explosion", false, false, 0.05f, bullet.x, bullet.y, bullet._colorEffect, false, 0, 0, false, 0, "", false, 1, "middle", false, 0, 0);
					_ceffectsController.CExplosion_Create(bullet._player, bullet._damage, bullet._radius, bullet.x, bullet.y, false, bullet._type, false);
					_ceffectsController.Particles_Blast(bullet._particleType, bullet.x, bullet.y, "big", 0, 0);
					_fcam.shake(20, 0.5f);
					CBullet_Recycle(bullet);
					CSoundPlayer.PlayWeaponNuke();
				}
			}
			//Proximity
			else if(bullet._type == "prox")
			{
				// Proximity mines and orbitals detonate once _lifeTimer reaches zero. The timer is
				// not counted down in this method.
				if(bullet._lifeTimer <= 0)
				{
					_ceffectsController.Effect_New("bullet", 8, "enemy-explosion", false, false, 0.05f, bullet.x, bullet.y, bullet._colorEffect, false, 0, 0, false, 0, "", false, 0.5f, "middle", false, 0, 0);
					_ceffectsController.CExplosion_Create(bullet._player, bullet._damage, bullet._radius, bullet.x, bullet.y, false, bullet._type, false);			
					_ceffectsController.Particles_Blast(bullet._particleType, bullet.x, bullet.y, "normal", 0, 0);
					_fcam.shake(10, 0.5f);
					CBullet_Recycle(bullet);
					CSoundPlayer.PlayWeaponMissile();
				}
			}
			//Orbital
			else if(bullet._type == "orbital")
			{
				if(bullet._lifeTimer <= 0)
				{
					_ceffectsController.Effect_New("bullet", 8, "enemy-explosion", false, false, 0.05f, bullet.x, bullet.y, bullet._colorEffect, false, 0, 0, false, 0, "", false, 0.5f, "middle", false, 0, 0);
					_ceffectsController.CExplosion_Create(bullet._player, bullet._damage, bullet._radius, bullet.x, bullet.y, false, bullet._type, false);			
					_ceffectsController.Particles_Blast(bullet._particleType, bullet.x, bullet.y, "normal", 0, 0);
					_fcam.shake(10, 0.5f);
					CBullet_Recycle(bullet);
					CSoundPlayer.PlayWeaponMissile();
				}
			}
			
			//Left to right movement
			if(bullet.x > Main._gutterHalfWidth + 50 || bullet.x < -(Main._gutterHalfWidth + 50) || bullet.y > Main._gutterHalfHeight + 50 || bullet.y < -(Main._gutterHalfHeight + 50))
			{
				// Every bullet type is recycled once it is more than 50 units outside the gutter
				// half-extents.
				CBullet_Recycle(bullet);
			}
		}
		
		
		//Separate loop for lasers
		for(int p = 0; p < _numPlayers; p++)
		{
			// Lasers are tested only while enabled and while the shot timer is at or below zero.
			// Each laser collider is then checked against every crate on screen.
			if(_cplayers[p]._powerupLaserEnabled == true && _cplayers[p]._powerupLaserShotTimer <= 0)
			{	
				for(int i = 0; i < _cplayers[p]._laserColliders.Count; i++)
				{
					for(int c = _cpowerups.Count - 1; c >= 0; c--)
					{
						CPowerup powerup = _cpowerups[c];
						
						// The crate null check runs again for each laser collider, so a crate
						// destroyed by an earlier collider in the same frame is skipped.
						if(powerup._crate != null && powerup.x >= -Main._gutterHalfWidth - 25 && powerup.x <= Main._gutterHalfWidth + 25 && powerup.y >= -Main._gutterHalfHeight - 25 && powerup.y <= Main._gutterHalfHeight + 25)
						{
							CPowerupCrate _crate = powerup._crate;
							Rect _crateRect = _crate.localRect.CloneAndOffset(_crate.x, _crate.y);
							
							// The laser box comes from the collider's textureRect offset by its x
							// and y.
							if(_crateRect.CheckIntersect(_cplayers[p]._laserColliders[i].textureRect.CloneAndOffset(_cplayers[p]._laserColliders[i].x, _cplayers[p]._laserColliders[i].y)))
							{
								// Lasers deal _powerupLaserShotDamage to a crate on every update
								// in which the conditions hold, with particles at the powerup's
								// own position.
								CBullet_DamageCrate(powerup, _cplayers[p]._powerupLaserShotDamage, powerup.x, powerup.y);
						
								//Particles
								_ceffectsController.Particles_Blast("purple", powerup.x, powerup.y, "normal", 0, 0);
							}
						}
					}
				}
			}	
		}
	}
	
	//Create Bullet
	public void CBullet_Create(string type, CPlayer player, float angle = 0)
	{
		// Fires only while auto-fire is on or the player holds fire. Nuke, burst, prox, swarmer,
		// sentry, polaris and orbital skip that gate, so callers can launch them at any time.
		if(_autoFire == true || player._buttonFire == true || type == "nuke" || type == "burst" || type == "prox" || type == "swarmer" || type == "sentry" || type == "polaris" || type == "orbital")
		{
			//Spread Shot
			if(type == "spread")
			{
				// i from −3 to 3 gives seven bullets 8° apart, from −24° to +24° around the gun's
				// heading.
				for(int i = -3; i < 4; i++)
				{
					// +90 turns the gunner's sprite rotation into the heading. C# % can return a
					// negative value, which sin and cos accept as is.
					float rotation = (player._cplayerGunner.rotation + 90 + (i*8)) % 360;
					float radians = rotation*Mathf.Deg2Rad;
					
					// When the pool is empty, CBullet_Add is called before a bullet is taken, so
					// Unshift is never called on an empty pool here.
					if(_cbulletsPool.Count == 0)
					{
						CBullet_Add();
					}
					CBullet cbullet = _cbulletsPool.Unshift();
					// The type is assigned before Reset, so it is already set when Reset runs.
					cbullet._type = type;
					cbullet.Reset();
					cbullet._radians = radians;
					cbullet._player = player;
					cbullet._active = true;
					// Spawns 33 units out from the gunner along the heading, scaled by the car
					// scale. Example: a 90° heading gives cos 0 and sin 1, so the bullet appears
					// 33 × scale above the gunner.
					cbullet.x = player._cplayerGunner.x + 33 * -Mathf.Cos(radians)*player._cplayerCarContainer.scale;
					cbullet.y = player._cplayerGunner.y + 33 * Mathf.Sin(radians)*player._cplayerCarContainer.scale;
					cbullet.rotation = player._cplayerGunner.rotation;
					// The counter is raised before use, so each bullet gets an id one higher than
					// the last; monster hit lists depend on this.
					cbulletID++;
					cbullet._id = cbulletID;
					_cbullets.Add(cbullet);
				}
				
				CSoundPlayer.PlayWeaponSpreadShot();
			}
			//Missile
			else if(type == "missile")
			{
				// Three missiles at −12°, 0° and +12° around the gun's heading.
				for(int i = -1; i < 2; i++)
				{
					float rotation = (player._cplayerGunner.rotation + 90 + (i*12)) % 360;
					float radians = rotation*Mathf.Deg2Rad;
					
					if(_cbulletsPool.Count == 0)
					{
						CBullet_Add();
					}
					CBullet cbullet = _cbulletsPool.Unshift();
					cbullet._type = type;
					cbullet.Reset();
					cbullet._radians = radians;
					cbullet._player = player;
					cbullet._active = true;
					cbullet.x = player._cplayerGunner.x + 33 * -Mathf.Cos(radians)*player._cplayerCarContainer.scale;
					cbullet.y = player._cplayerGunner.y + 33 * Mathf.Sin(radians)*player._cplayerCarContainer.scale;
					cbullet.rotation = player._cplayerGunner.rotation;
					cbulletID++;
					cbullet._id = cbulletID;
					_cbullets.Add(cbullet);
				}
				
				CSoundPlayer.PlayWeaponMissileShot();
			}
			//Rocket Barrage
			else if(type == "burst")
			{
				//4 up down
				for(int i = 0; i < 4; i++)
				{
					// Burst fires four rockets from the car's corners, with no sound played here.
					if(_cbulletsPool.Count == 0)
					{
						CBullet_Add();
					}
					
					float rotation = 0;
					CBullet cbullet = _cbulletsPool.Unshift();
					cbullet._type = type;
					cbullet.Reset();
					
					//Top Right
					switch(i)
					{
						// Cases 0 and 1 sit at the top edge, at −(half width) + 5 and +(half
						// width) − 5, heading 90°. Cases 2 and 3 mirror them on the bottom edge,
						// heading 270°.
						case 0:
							rotation = 90;
							cbullet.x = player._cplayerCarContainer.x + (Mathf.Floor(-player._cvehicle._car.width/2) + 5) * player._cplayerCarContainer.scale;
							cbullet.y = player._cplayerCarContainer.y + (Mathf.Floor(player._cvehicle._car.height/2) - 1) * player._cplayerCarContainer.scale;		
							break;
							
						//Top Left
						case 1:
							rotation = 90;
							cbullet.x = player._cplayerCarContainer.x + (Mathf.Floor(+player._cvehicle._car.width/2) - 5) * player._cplayerCarContainer.scale;
							cbullet.y = player._cplayerCarContainer.y + (Mathf.Floor(player._cvehicle._car.height/2) - 1) * player._cplayerCarContainer.scale;
							break;
							
						//Bottom Left
						case 2:
							rotation = 270;
							cbullet.x = player._cplayerCarContainer.x + (Mathf.Floor(+player._cvehicle._car.width/2) - 5) * player._cplayerCarContainer.scale;
							cbullet.y = player._cplayerCarContainer.y + (Mathf.Floor(-player._cvehicle._car.height/2) - 1) * player._cplayerCarContainer.scale;
							break;
							
						//Bottom Right
						case 3:
							rotation = 270;
							cbullet.x = player._cplayerCarContainer.x + (Mathf.Floor(-player._cvehicle._car.width/2) + 5) * player._cplayerCarContainer.scale;
							cbullet.y = player._cplayerCarContainer.y + (Mathf.Floor(-player._cvehicle._car.height/2) - 1) * player._cplayerCarContainer.scale;	
							break;	
					}
					
					
					float radians = rotation*Mathf.Deg2Rad;
					
					cbullet._radians = radians;
					cbullet._player = player;
					cbullet._active = true;
					// Sprite rotation is heading − 90: 90° becomes 0 and 270° becomes 180,
					// matching the offset used for gunner shots.
					cbullet.rotation = rotation - 90; //barely anything works off radians, just rotation

					cbulletID++;
					cbullet._id = cbulletID;
					_cbullets.Add(cbullet);
				}
			}
			//Proximity Mine
			else if(type == "prox")
			{
				// Mines take a random heading from 0 to 360° and spawn at the car's centre with
				// sprite rotation 0.
				float rotation = UnityEngine.Random.Range(0f, 360f);
				float radians = rotation*Mathf.Deg2Rad;
				
				if(_cbulletsPool.Count == 0)
				{
					CBullet_Add();
				}
				
				CBullet cbullet = _cbulletsPool.Unshift();
				cbullet._type = type;
				cbullet.Reset();
				cbullet._radians = radians;
				cbullet._player = player;
				cbullet._active = true;
				
				cbullet.x = player._cplayerCarContainer.x;
				cbullet.y = player._cplayerCarContainer.y;
				cbullet.rotation = 0;

				cbulletID++;
				cbullet._id = cbulletID;
				_cbullets.Add(cbullet);
			}
			//Swarmer or Polaris or Orbital
			else if(type == "swarmer" || type == "polaris" || type == "orbital")
			{
				if(_cbulletsPool.Count == 0)
				{
					CBullet_Add();
				}
				
				CBullet cbullet = _cbulletsPool.Unshift();
				cbullet._type = type;
				cbullet.Reset();
				// These types take their heading from the caller's angle argument, in degrees.
				cbullet._radians = angle*Mathf.Deg2Rad;
				
				if(type == "swarmer" && _cmonsters.Count > 0)
				{
					// The integer Random.Range excludes its maximum, so the index is always valid.
					// With no monsters, _monster is not assigned.
					cbullet._monster = _cmonsters[UnityEngine.Random.Range(0, _cmonsters.Count)];
				}
				
				cbullet._player = player;
				cbullet._active = true;
				cbullet.x = player._cplayerCarContainer.x;
				cbullet.y = player._cplayerCarContainer.y;

				cbulletID++;
				cbullet._id = cbulletID;
				_cbullets.Add(cbullet);
			}
			//Sentry
			else if(type == "sentry")
			{
				// Sentry shots aim from the sentry sprite, with the same +90 offset and 33-unit
				// muzzle distance but no car scaling.
				float rotation = (player._sentrySprite.rotation+90) % 360;
				float radians = rotation*Mathf.Deg2Rad;
				
				if(_cbulletsPool.Count == 0)
				{
					CBullet_Add();
				}
				CBullet cbullet = _cbulletsPool.Unshift();
				cbullet._type = type;
				cbullet.Reset();
				cbullet._radians = radians;
				cbullet._player = player;
				cbullet._active = true;
				cbullet.x = player._sentrySprite.x + 33 * -Mathf.Cos(radians);
				cbullet.y = player._sentrySprite.y + 33 * Mathf.Sin(radians);
				cbullet.rotation = player._sentrySprite.rotation;

				cbulletID++;
				cbullet._id = cbulletID;
				_cbullets.Add(cbullet);
			}
			//Normal, Minigun, 4stars
			else
			{
				// This branch covers every type not handled above, including minigun and plasma.
				float rotation = (player._cplayerGunner.rotation + 90) % 360;
				if(type == "minigun") //minigun is less accurate
				{
					// The integer Random.Range(−4,4) adds −4 to 3 degrees of spread.
					rotation += UnityEngine.Random.Range(-4,4);
				}
				float radians = rotation*Mathf.Deg2Rad;
				
				if(_cbulletsPool.Count == 0)
				{
					CBullet_Add();
				}
				CBullet cbullet = _cbulletsPool.Unshift();
				cbullet._type = type;
				cbullet.Reset();
				cbullet._radians = radians;
				cbullet._player = player;
				cbullet._active = true;
				cbullet.x = player._cplayerGunner.x + 33 * -Mathf.Cos(radians)*player._cplayerCarContainer.scale;
				cbullet.y = player._cplayerGunner.y + 33 * Mathf.Sin(radians)*player._cplayerCarContainer.scale;
				cbullet.rotation = player._cplayerGunner.rotation;

				cbulletID++;
				cbullet._id = cbulletID;
				_cbullets.Add(cbullet);
				
				//Play Sound
				switch(cbullet._type)
				{
					case "normal":
					case "4stars":
					case "5stars":
					case "6stars":
					case "7stars":
						// Normal and star shots only make a sound on PC; plasma always does, and
						// other types fall through silently.
						if(Main._platformPC)
						{
							CSoundPlayer.PlayWeaponNormalShot();
						}
						break;
					
					case "plasma":
						CSoundPlayer.PlayWeaponPlasmaShot();
						break;
				}
			}
		}
	}
	
	//Damage Crate
	public void CBullet_DamageCrate(CPowerup cpowerup, float damage, float posX, float posY)
	{
		//update health, bullet damage
		cpowerup._crate._health -= damage;
		// Gold crates burst yellow and every other crate bursts light blue.
		if(cpowerup._crate._type == "gold")
		{
			_ceffectsController.Particles_Blast("yellow", posX, posY, "normal", 0, 0);
		}
		else
		{
			_ceffectsController.Particles_Blast("bluelight", posX, posY, "normal", 0, 0);
		}
		
		//Lock effects
		if(cpowerup._crate._health <= 0)
		{
			//Remove Bullet & remove reference from crate
			CPowerup_RecycleCrate(cpowerup);
		}
		//Damage Feedback
		else
		{
			// The sprite changes with remaining health. Example: max 30 and health 15 gives 0.5,
			// below 0.666, so "lock-<type>-2" is shown. Above two thirds the sprite is left as it
			// is.
			if(cpowerup._crate._health / cpowerup._crate._healthMax < 0.333f)
			{
				FAtlasManager _am = Futile.atlasManager;
				cpowerup._crate.element = _am.GetElementWithName("lock-" + cpowerup._crate._type + "-3");
			}
			else if(cpowerup._crate._health / cpowerup._crate._healthMax < 0.666f)
			{
				FAtlasManager _am = Futile.atlasManager;
				cpowerup._crate.element = _am.GetElementWithName("lock-" + cpowerup._crate._type + "-2");
			}
		}
	}
	
	//Recycle Powerup
	public void CPowerup_Recycle(CPowerup cpowerup)
	{
		//Recycle Crate
		if(cpowerup._crate != null)
		{
			// The crate has to be handled first, because CPowerup_RecycleCrate reads
			// cpowerup._crate.
			CPowerup_RecycleCrate(cpowerup);
		}
		
		//Glow
		cpowerup._glow._active = false;
		// Idle glows and powerups are parked at (gutter width, gutter height), outside the visible
		// area.
		cpowerup._glow.x = Main._gutterWidth;
		cpowerup._glow.y = Main._gutterHeight;
		
		//Keep glows in separate pools because we want their variety of powerup types to be checked quickly
		if(cpowerup._type == "coin")
		{
			_cpowerupcoinglowPool.Add(cpowerup._glow);
		}
		else
		{
			_cpowerupglowPool.Add(cpowerup._glow);
		}
		
		// The reference is cleared so the pooled glow is owned only by its pool.
		cpowerup._glow = null;
		
		//Reset Powerup Options
		cpowerup._active = false;
		cpowerup.x = Main._gutterWidth;
		cpowerup.y = Main._gutterHeight;
		_cpowerupsPool.Add(cpowerup);
		// The powerup is added to the pool and then removed from the active list; the two calls go
		// together.
		_cpowerups.Remove(cpowerup);
	}
	
	//Recycle Powerup Crate
	public void CPowerup_RecycleCrate(CPowerup cpowerup)
	{
		// Needs a non-null _crate. The crate is unregistered, parked, pooled and then unlinked so
		// the powerup no longer reports one.
		_cpowerupcrates.Remove(cpowerup._crate);
		cpowerup._crate._active = false;
		cpowerup._crate.x = Main._gutterWidth;
		cpowerup._crate.y = Main._gutterHeight;
		_cpowerupcratesPool.Add(cpowerup._crate);
		cpowerup._crate = null;
	}
	
	//////////////////////////////////
	//MONSTER/////////////////////////
	//////////////////////////////////
	
	//Start With 10 Monsters
	public void CMonster_Start()
	{
		// 10 per pool, 25 on PC. Each pass adds one regular and one projectile monster, so 20 or
		// 50 objects in all.
		int _monsterPoolAmt = 10;
		if(Main._platformPC)
		{
			_monsterPoolAmt = 25;
		}
		
		for(int i = 0; i < _monsterPoolAmt; i++)
		{
			CMonster_Add();
			CMonster_AddProjectile();
		}
	}
	
	//Add Monster
	public void CMonster_Add()
	{
		// Pooled monsters are created as generic slime, parked at the negative gutter corner, and
		// added to the stage container at once, so they stay children of it while idle.
		CMonster monster = new CMonster(0,"slime", false);
		
		monster.x = -Main._gutterWidth;
		monster.y = -Main._gutterHeight;
		_cmonstersPool.Add(monster);
		
		//Stage
		_cmonstersContainer.AddChild(monster);
	}
	//Add Monster Projectile
	public void CMonster_AddProjectile()
	{
		// Projectile monsters are pooled and staged in their own list and container.
		CMonster monster = new CMonster(0, "projectile-shock", true);
		
		monster.x = -Main._gutterWidth;
		monster.y = -Main._gutterHeight;
		_cmonstersProjectilePool.Add(monster);
		
		//Stage
		_cmonstersProjectileContainer.AddChild(monster);
	}
	
	//Trim Pool
	public void CMonster_Trim()
	{
		//First 10 max
		int _monsterPoolAmt = 10;
		// Trim keeps 10 per pool, or 50 on PC, more than CMonster_Start creates there, so a PC
		// pool only shrinks once it has grown beyond 50.
		if(Main._platformPC)
		{
			_monsterPoolAmt = 50;
		}
		
		// Walks down from the end so that removing entries does not shift the indices still to
		// visit. Each removed monster is also taken off its container.
		for(int i = _cmonstersPool.Count - 1; i >= _monsterPoolAmt; i--)
		{
			_cmonstersContainer.RemoveChild(_cmonstersPool[i]);
			_cmonstersPool.Remove(_cmonstersPool[i]);
		}
		
		//Proj
		for(int i = _cmonstersProjectilePool.Count - 1; i >= _monsterPoolAmt; i--)
		{
			_cmonstersProjectileContainer.RemoveChild(_cmonstersProjectilePool[i]);
			_cmonstersProjectilePool.Remove(_cmonstersProjectilePool[i]);
		}
	}
	
	//Recycle Monster
	public void CMonster_Recycle(CMonster cmonster)
	{
		cmonster._active = false;
		// Both collision flags are cleared. The update loop only turns _canCollideBullet back on
		// for monsters in _cmonsters, and this monster leaves that list below.
		cmonster._canCollideBullet = false;
		cmonster._canCollidePlayer = false;
		cmonster.x = -Main._gutterWidth;
		cmonster.y = -Main._gutterHeight;
		// Children and parent are reset before the monster goes back into a pool.
		cmonster.ResetChildren();
		cmonster.ResetParent();
		_cmonsters.Remove(cmonster);
		
		// _projectile decides the pool, so a monster returns to the same kind of pool it was
		// created for.
		if(cmonster._projectile == true)
		{
			_cmonstersProjectilePool.Add(cmonster);
		}
		else
		{
			_cmonstersPool.Add(cmonster);
		}
	}
}
