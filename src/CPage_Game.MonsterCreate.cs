/*
 * Spawns one monster or projectile of a named type. It picks a spawn point, a heading and a target
 * point, takes an instance from one of two pools, configures it, and adds it to _cmonsters.
 * Control runs through several switches in order: the first places the monster, the badPos block
 * is a fallback placement, the second picks the target, defaultAim is a fallback heading, and the
 * third sets facing and lane flags. The _last*Pos fields carry spawn points between calls, so
 * back-to-back spawns are spread apart. Formations and boss clone shots are built by recursive
 * calls, and some types spawn child monsters after the parent is registered.
 */
using UnityEngine;
using System;
using System.Linq;

public partial class CPage_Game : CPage, FMultiTouchableInterface
{
    /// <summary>
    /// Returns the configured monster, or null when the boss-stage rule blocks the spawn. A caller
    /// passing posX and posY both 0 is treated as "no position given" by the boss4 and nova cases.
    /// angle is used only for fireballs on PC, and monsterNum only marks odd-numbered novabeetle
    /// formation members.
    /// </summary>
    private CMonster CMonster_Create ( string monster = "", float posX = 0, float posY = 0, string killType = "", float angle = 0, CPlayer player = null, int monsterNum = 0 ) {
		
		// if boss spawn projectiles, then don't spawn
		bool lbMonsterDoSpawn = true;
		// On wave 5 with a boss present, levels 2 and 3 block their own boss projectile type until
		// the boss sprite reaches _stage3. The method then skips everything and returns null.
		if ( _currentWave == 5 && _bossMonster != null ) {
			if ( _currentLevel == 2 ) {
				if ( _bossMonster._sprite._stage3 == false && monster == "projectile-boss2" ) {
					lbMonsterDoSpawn = false;
				}
			}
			else if ( _currentLevel == 3 ) {
				if ( _bossMonster._sprite._stage3 == false && monster == "projectile-boss3" ) {
					lbMonsterDoSpawn = false;
				}
			}
		}
		
		if ( lbMonsterDoSpawn == true ) {
			// CPlayer
			if ( player == null ) {
				// The integer Random.Range excludes its upper bound, so the index runs from 0 to
				// _numPlayers-1.
				player = _cplayers[UnityEngine.Random.Range ( 0, _numPlayers )];
			}

			// The loop keeps overwriting the choice, so it ends on the last living non-ghost
			// player. If every player is dead or a ghost, the original choice stays.
			if ( player._cplayerDead || player._ghost ) {
				for ( int i = 0; i < _numPlayers; i++ ) {
					if ( _cplayers[i]._cplayerDead == false && _cplayers[i]._ghost == false ) {
						player = _cplayers[i];
					}
				}
			}

			// Vars
			float angleR = 0;
			float angleD = 0;
			
			// The target starts at the origin. Headings computed in the first switch therefore
			// point at screen centre until the second switch replaces playerX and playerY.
			float playerX = 0;
			float playerY = 0;
			
			float limit;
			
			bool badPos = false;
			bool defaultPos = false;
			bool defaultAim = false;
			
			switch ( monster ) {
				// WASPS - SIDES
				case "slime" :
				// Slimes use the fallback placement off PC, and also when the vehicle range equals
				// the full-width value. Otherwise they spawn 100 beyond the top edge, or beyond
				// the bottom on a coin flip, with x kept 10 inside the vehicle range.
				if ( Main._platformPC == false || _cvehicleMovementRange == (Main._gutterHalfWidth+10) ) {
					badPos = true;
				}
				else {
					limit = 100;
					posX = UnityEngine.Random.Range ( -_cvehicleMovementRange+10, _cvehicleMovementRange-10 );
					posY = Main._gutterHalfHeight+limit;
					
					if ( UnityEngine.Random.value <= 0.5f ) {
						posY *= -1;
					}
					
					// Slimes record their spawn in _lastDefaultPos, so the next flying or fallback
					// spawn can avoid this spot.
					_lastDefaultPos = new Vector2 ( posX, posY );
					angleD = Mathf.Atan2(playerY-posY,playerX-posX) * 180 / Mathf.PI;
					angleR = angleD * Mathf.Deg2Rad;
				}
				break;
				case "lizard" :
				case "salamander" :
				if ( Main._platformPC == false || _cvehicleMovementRange == (Main._gutterHalfWidth+10) ) {
					posX = UnityEngine.Random.Range ( -Main._gutterHalfWidth+100, Main._gutterHalfWidth-100 );
				}
				else {
					posX = UnityEngine.Random.Range ( -_cvehicleMovementRange+10, _cvehicleMovementRange-10 );
				}
				
				// Lizards and salamanders spawn below the screen only on non-PC from level 3
				// onward, and then only half the time. Otherwise they spawn 100 above the top.
				if ( UnityEngine.Random.value <= 0.5f && _currentLevel > 2 && Main._platformPC == false ) {
					posY = -Main._gutterHalfHeight-100;
				}
				else {
					posY = Main._gutterHalfHeight+100;
				}
				
				// Spawns are mirrored across x when they land within 150 of the previous lizard.
				// Example: the last spawn was at (200, 700) and the new one rolls (180, 700); the
				// distance is 20, so x becomes -180.
				if ( Vector2.Distance ( new Vector2 ( posX, posY ), _lastLizardPos ) < 150 ) {
					posX *= -1;
				}
				
				_lastLizardPos = new Vector2 ( posX, posY );
				break;
				
				// PROJECTILES
				case "projectile-shock" :
				// The shock projectile keeps the caller's coordinates. Its heading comes from the
				// second switch.
				_ceffectsController.Particles_Blast ( "cyan", posX, posY, "shock", 0, 0 );
				CSoundPlayer.PlayMonsterShock ();
				break;
				
				case "projectile-boss1" :
				// Boss projectiles start at a fixed offset from the boss. The heading set here
				// aims at the origin, and the second switch recomputes it toward the player's car.
				posX = _bossMonster.x-80;
				posY = _bossMonster.y+60;
				
				_ceffectsController.Particles_Blast ( "purple", posX, posY, "shock", 0, 0 );
				
				angleD = Mathf.Atan2 ( playerY-posY, playerX-posX ) * 180 / Mathf.PI;
				angleR = angleD * Mathf.Deg2Rad;
				
				CSoundPlayer.PlayMonsterShock ();
				break;
				
				case "projectile-boss2" :
				posX = _bossMonster.x;
				posY = _bossMonster.y-25;
				
				_ceffectsController.Particles_Blast ( "pink", posX, posY, "shock", 0, 0 );
				
				angleD = Mathf.Atan2 ( playerY-posY, playerX-posX ) * 180 / Mathf.PI;
				angleR = angleD * Mathf.Deg2Rad;
				
				CSoundPlayer.PlayMonsterShock ();
				break;
				
				case "projectile-boss3" :
				posX = _bossMonster.x;
				posY = _bossMonster.y+30;
				
				_ceffectsController.Particles_Blast ( "yellow", posX, posY, "shock", 0, 0 );
				
				angleD = Mathf.Atan2 ( playerY-posY, playerX-posX ) * 180 / Mathf.PI;
				angleR = angleD * Mathf.Deg2Rad;
				
				CSoundPlayer.PlayMonsterShock ();
				break;
				
				case "projectile-boss4" :
				// With no position given, this call spawns one projectile 50 below each existing
				// clone through recursion, then uses a point 60 below the boss for itself. The
				// recursive calls pass the clone's coordinates, so they skip this block unless
				// those coordinates are both zero. Each call also advances _bossProjectileCount in
				// the second switch, so the clone shots take the earlier fan offsets.
				if ( posX == 0 && posY == 0 ) {
					if ( _bossClone1 != null ) {
						CMonster_Create ( "projectile-boss4", _bossClone1.x, _bossClone1.y-50 );
						_ceffectsController.Particles_Blast ( "bluelight", _bossClone1.x, _bossClone1.y-50, "shock", 0, 0 );
					}
					if ( _bossClone2 != null ) {
						CMonster_Create ( "projectile-boss4", _bossClone2.x, _bossClone2.y-50 );
						_ceffectsController.Particles_Blast ( "bluelight", _bossClone2.x, _bossClone2.y-50, "shock", 0, 0 );
					}
					if ( _bossClone3 != null ) {
						CMonster_Create ( "projectile-boss4", _bossClone3.x, _bossClone3.y-50 );
						_ceffectsController.Particles_Blast ( "bluelight", _bossClone3.x, _bossClone3.y-50, "shock", 0, 0 );
					}

					posX = _bossMonster.x;
					posY = _bossMonster.y-60;
					
					_ceffectsController.Particles_Blast ( "bluelight", posX, posY, "shock", 0, 0 );
				}
				
				// The normal yellow blast plays for every boss4 projectile, including those from
				// recursive clone calls.
				_ceffectsController.Particles_Blast ( "yellow", posX, posY, "normal", 0, 0 );
				
				angleD = Mathf.Atan2 ( playerY-posY, playerX-posX ) * 180 / Mathf.PI;
				angleR = angleD * Mathf.Deg2Rad;
				
				CSoundPlayer.PlayMonsterShock ();
				break;
				
				case "projectile-boss5" :
				_ceffectsController.Particles_Blast ( "aqua", posX, posY, "shock", 0, 0 );
				
				angleD = Mathf.Atan2 ( playerY-posY, playerX-posX ) * 180 / Mathf.PI;
				angleR = angleD * Mathf.Deg2Rad;
				
				CSoundPlayer.PlayMonsterShock ();
				break;
				
				// WASPS - EVENT
				case "shockjockey" :
				case "stormrider" :
				// On PC these spawn off to the left or right, at least 100 from centre. If x ends
				// more than 50 past an edge, y is random between 200 and 100 beyond the top.
				// Otherwise the spawn sits just above the top. Non-PC uses the fallback.
				if ( Main._platformPC == true ) {
					if ( UnityEngine.Random.value > 0.5f ) {
						posX = UnityEngine.Random.Range ( -Main._gutterHalfWidth-150, -100 );
					}
					else {
						posX = UnityEngine.Random.Range ( 100, Main._gutterHalfWidth+150 );
					}
					
					if ( posX < -Main._gutterHalfWidth-50 || posX > Main._gutterHalfWidth+50 ) {
						posY = UnityEngine.Random.Range ( 200, Main._gutterHalfHeight+100 );
					}
					else {
						posY = Main._gutterHalfHeight+100;
					}
					
					if ( Vector2.Distance ( new Vector2 ( posX, posY ), _lastJockPos ) < 150 ) {
						posX *= -1;
					}
					
					_lastJockPos = new Vector2 ( posX, posY );
					
					// The second switch does not recompute the heading for these types, so this
					// value is the one stored in _radians.
					angleD = Mathf.Atan2(posY-playerY,posX-playerX) * 180 / Mathf.PI; 
					angleR = angleD * Mathf.Deg2Rad;
				}
				else {
					badPos = true;
				}
				
				break;
				
				case "soulcagesilver" :
				case "soulcagegold" :
				// Cages spawn 100 outside the left or right edge at any height within 100 beyond
				// the screen. They are mirrored to the other side when within 150 of the last
				// cage.
				if ( Main._platformPC == true ) {
					if ( UnityEngine.Random.value > 0.5f ) {
						posX = -Main._gutterHalfWidth-100;
					}
					else {
						posX = Main._gutterHalfWidth+100;
					}
					
					posY = UnityEngine.Random.Range ( -Main._gutterHalfHeight-100, Main._gutterHalfHeight+100 );
					
					if ( Vector2.Distance ( new Vector2 ( posX, posY ), _lastCagePos ) < 150 ) {
						posX *= -1;
					}
					
					_lastCagePos = new Vector2 ( posX, posY );
					
					angleD = Mathf.Atan2 ( playerY-posY, playerX-posX ) * 180 / Mathf.PI;
					angleR = angleD * Mathf.Deg2Rad;
				}
				else {
					badPos = true;
				}
				
				break;
				
				case "novawasp" :
				case "novabeetle" :
				if ( Main._platformPC == true ) {
					bool spawned = false;
					
					// Only a call with no position given (both coordinates 0) builds a formation.
					// The formation members are spawned with explicit coordinates, so their own
					// calls keep the position passed in.
					if ( posX == 0 && posY == 0 ) {
						spawned = true;
					}
					
					if ( spawned == true ) {
						if ( monster == "novawasp" ) {
							posX = UnityEngine.Random.Range ( -Main._gutterHalfWidth+100, -110 );
						}
						else {
							posX = UnityEngine.Random.Range ( -Main._gutterHalfWidth+100, -35 );
						}

						posY = Main._gutterHalfHeight+100;
						
						if ( monster == "novawasp" ) {
							// If the previous leader of the same kind was on the left, this one
							// moves to the right half, so formations alternate sides.
							if ( _lastNovaWaspPos.x < 0 ) {
								posX *= -1;
							}
							
							_lastNovaWaspPos = new Vector2 ( posX, posY );
						}
						else {
							if ( _lastNovaBeetlePos.x < 0 ) {
								posX *= -1;
							}
							
							_lastNovaBeetlePos = new Vector2 ( posX, posY );
						}
						
						// A wasp leader gets 2 followers and a beetle leader gets 4. Followers are
						// stacked 65 higher per step and are created before the leader is
						// configured.
						int length = 2;
						
						if ( monster == "novabeetle" ) {
							length = 4;
						}
						
						for ( int p = 1; p <= length; p++ ) {
							float posX2 = posX;
							
							if ( monster == "novawasp" ) {
								// Wasp followers step 65 per index toward centre. Example: a
								// leader at x = -300 puts followers at -235 and -170. Beetle
								// followers zig-zag: odd indices go 30 left and even indices go 30
								// right.
								if ( posX > 0 ) {
									posX2 -= (p*65);
								}
								else {
									posX2 += (p*65);
								}
							}
							else {
								if ( p % 2 == 0 ) {
									posX2 += 30;
								}
								else {
									posX2 -= 30;
								}
							}
							
							CMonster_Create ( monster, posX2, posY + ( p*65), string.Empty, 0, null, p );
						}
						
						// The beetle leader moves 30 right, matching the even followers' column.
						if ( monster == "novabeetle" ) {
							posX += 30;
						}
					}
				}
				else {
					badPos = true;
				}
				
				break;
				
				// FLYING
				case "buzz" :
				case "flydaddy" :
				case "swarmlord" :
				//if screenwidth < screenheight then top/bottom, else left/right
				
				float radius = 100;
				
				// Radius sets how far outside the screen edge the spawn lies: 200 for the larger
				// types and 100 for buzz.
				if ( monster == "flydaddy" || monster == "swarmlord" ) {
					radius = 200;
				}
				
				// A taller than wide screen spawns above or below, with x across the widened
				// width, and a near-repeat mirrors x. A wider screen spawns left or right, with y
				// random, and a near-repeat mirrors y.
				if ( Main._gutterHalfWidth < Main._gutterHalfHeight ) {
					posX = UnityEngine.Random.Range ( -Main._gutterHalfWidth-radius, Main._gutterHalfWidth+radius );
					
					if ( UnityEngine.Random.value <= 0.5f ) {
						posY = -Main._gutterHalfHeight-radius;
					}
					else {
						posY = Main._gutterHalfHeight+radius;
					}
					
					if ( Vector2.Distance ( new Vector2 ( posX, posY ), _lastDefaultPos ) < 150 ) {
						posX *= -1;
					}
				}
				else {
					if ( UnityEngine.Random.value <= 0.5f ) {
						posX = -Main._gutterHalfWidth-radius;
					}
					else {
						posX = Main._gutterHalfWidth+radius;
					}
					
					posY = UnityEngine.Random.Range ( -Main._gutterHalfHeight-radius, Main._gutterHalfHeight+radius );
					
					if ( Vector2.Distance ( new Vector2 ( posX, posY ), _lastDefaultPos ) < 150 ) {
						posY *= -1;
					}
				}
				
				_lastDefaultPos = new Vector2 ( posX, posY );
				
				angleD = Mathf.Atan2(playerY-posY,playerX-posX) * 180 / Mathf.PI;
				angleR = angleD * Mathf.Deg2Rad;
				break;
				
				// BOSS
				case "boss1" :
				case "boss2" :
				case "boss3" :
				case "boss4" :
				case "boss4clone" :
				case "boss5" :
				case "boss5-2" :
				case "slimebabby" :
				case "projectile-fireball1" :
				case "projectile-fireball2" :
				case "projectile-fireball3" :
				case "projectile-fireball4" :
				// Bosses, slimebabby and fireballs keep the caller's coordinates and skip the
				// fallback placement.
				break;
				
				default :
				// Every other type, including medipus and unknown names, takes the fallback
				// placement below.
				badPos = true;
				break;
			}
			
			// The fallback is the same edge placement as the flying case with a fixed radius of
			// 100. The difference is that a coin flip, not the screen's shape, picks top/bottom or
			// left/right.
			if ( badPos == true ) {
				float radius = 100;
				
				if ( UnityEngine.Random.value <= 0.5f ) {
					posX = UnityEngine.Random.Range ( -Main._gutterHalfWidth-radius, Main._gutterHalfWidth+radius );
					
					if ( UnityEngine.Random.value <= 0.5f ) {
						posY = -Main._gutterHalfHeight-radius;
					}
					else {
						posY = Main._gutterHalfHeight+radius;
					}
					
					if ( Vector2.Distance ( new Vector2 ( posX, posY ), _lastDefaultPos ) < 150 ) {
						posX *= -1;
					}
				}
				else {
					if ( UnityEngine.Random.value <= 0.5f ) {
						posX = -Main._gutterHalfWidth-radius;
					}
					else {
						posX = Main._gutterHalfWidth+radius;
					}
					
					posY = UnityEngine.Random.Range ( -Main._gutterHalfHeight-radius, Main._gutterHalfHeight+radius );
					
					if ( Vector2.Distance ( new Vector2 ( posX, posY ), _lastDefaultPos ) < 150 ) {
						posY *= -1;
					}
				}
				
				_lastDefaultPos = new Vector2 ( posX, posY );
				
				angleD = Mathf.Atan2(playerY-posY,playerX-posX) * 180 / Mathf.PI;
				angleR = angleD * Mathf.Deg2Rad;
			}
			
			
			switch ( monster ) {
				// AIM FOR VEHICLE
				case "lizard" :
				case "salamander" :
				// On PC the heading aims at the car. The stored target is then pushed twice the
				// gutter height further along that heading, so the monster keeps moving past the
				// car.
				if ( Main._platformPC == true ) {
					playerX = player._cplayerCarContainer.x;
					playerY = player._cplayerCarContainer.y;
					
					angleD = Mathf.Atan2(playerY-posY,playerX-posX) * 180 / Mathf.PI;
					angleR = angleD * Mathf.Deg2Rad;
					
					playerX = posX + (Main._gutterHeight*2)*Mathf.Cos( angleR );
					playerY = posY + (Main._gutterHeight*2)*Mathf.Sin( angleR );
				}
				else {
					defaultPos = true;
				}
				break;
				
				case "soulcagesilver" :
				case "soulcagegold" :
				if ( Main._platformPC == true ) {
					// The PC target stays on the spawn's side of the screen: at least 150 from
					// centre horizontally and 25 inside every edge.
					if ( posX > 0 ) {
						playerX = UnityEngine.Random.Range ( 150, Main._gutterHalfWidth-25 );
					}
					else {
						playerX = UnityEngine.Random.Range ( -Main._gutterHalfWidth+25, -150 );
					}
					
					playerY = UnityEngine.Random.Range ( -Main._gutterHalfHeight+25, Main._gutterHalfHeight-25 );
				}
				else {
					if ( UnityEngine.Random.value > 0.5f ) {
						// Off PC the target is placed 150 to 250 units left or right of the car,
						// and 150 to 350 units above or below it.
						playerX = UnityEngine.Random.Range ( player._cplayerCarContainer.x-150, player._cplayerCarContainer.x-250 );
					}
					else {
						playerX = UnityEngine.Random.Range ( player._cplayerCarContainer.x+150, player._cplayerCarContainer.x+250 );
					}

					if ( UnityEngine.Random.value > 0.5f ) {
						playerY = UnityEngine.Random.Range ( player._cplayerCarContainer.y-150, player._cplayerCarContainer.y-350 );
					}	
					else {
						playerY = UnityEngine.Random.Range ( player._cplayerCarContainer.y+150, player._cplayerCarContainer.y+350 );
					}
				}
				break;
				
				case "novawasp" :
				case "novabeetle" :
				if ( Main._platformPC == true ) {
					// The PC target has the same x at twice the gutter height below the origin, so
					// the column flies straight down and off the screen.
					playerX = posX;
					
					playerY = -(Main._gutterHeight*2);
				}
				else {
					if ( UnityEngine.Random.value > 0.5f ) {
						playerX = UnityEngine.Random.Range ( player._cplayerCarContainer.x-150, player._cplayerCarContainer.x-250 );
					}
					else {
						playerX = UnityEngine.Random.Range ( player._cplayerCarContainer.x+150, player._cplayerCarContainer.x+250 );
					}

					if ( UnityEngine.Random.value > 0.5f ) {
						playerY = UnityEngine.Random.Range ( player._cplayerCarContainer.y-150, player._cplayerCarContainer.y-350 );
					}	
					else {
						playerY = UnityEngine.Random.Range ( player._cplayerCarContainer.y+150, player._cplayerCarContainer.y+350 );
					}
				}
				break;
				
				case "shockjockey" :
				case "stormrider" :
				if ( Main._platformPC == true ) {
					// The PC target stays on the spawn's side. Its height is 100 above the bottom
					// edge for shockjockey and 300 above it for stormrider.
					if ( posX < 0 ) {
						playerX = UnityEngine.Random.Range ( -Main._gutterHalfWidth, -100 );
					}
					else {
						playerX = UnityEngine.Random.Range ( 100, Main._gutterHalfWidth );
					}
					
					if ( monster == "shockjockey" ) {
						playerY = -Main._gutterHalfHeight+100;
					}
					else {
						playerY = -Main._gutterHalfHeight+300;
					}
				}
				else {
					playerX = UnityEngine.Random.Range ( player._cplayerCarContainer.x-250, player._cplayerCarContainer.x+250 );
					
					// This test uses the absolute x, not the offset from the car. Only targets
					// within 100 of the origin are forced 150 to 350 above or below the car.
					if ( playerX < -100 || playerX > 100 ) {
						playerY = UnityEngine.Random.Range ( player._cplayerCarContainer.y-350, player._cplayerCarContainer.y+350 );
					}
					else {
						if ( UnityEngine.Random.value > 0.5f ) {
							playerY = UnityEngine.Random.Range ( player._cplayerCarContainer.y-350, player._cplayerCarContainer.y-150 );
						}
						else {
							playerY = UnityEngine.Random.Range ( player._cplayerCarContainer.y+150, player._cplayerCarContainer.y+350 );
						}
					}
				}
				break;
				
				case "buzz" :
				case "flydaddy" :
				case "swarmlord" :
				if ( Main._platformPC == true ) {
					playerX = UnityEngine.Random.Range ( -100f, 100f );
					playerY = UnityEngine.Random.Range ( -100f, 100f );
				}
				else {
					defaultPos = true;
				}
				break;
				
				case "slimebabby" :
				// The heading to the car is rotated by a whole number of degrees from 100 to 259,
				// so babies scatter roughly away from the car. The target lies twice the gutter
				// width and height along that heading.
				angleD = Mathf.Atan2 ( player._cplayerCarContainer.y-posY, player._cplayerCarContainer.x-posX ) * 180 / Mathf.PI;
				angleD += UnityEngine.Random.Range ( 100, 260 );
				angleR = angleD * Mathf.Deg2Rad;
				
				playerX = posX + (Main._gutterWidth*2)*Mathf.Cos( angleR );
				playerY = posY + (Main._gutterHeight*2)*Mathf.Sin( angleR );
				
				// When the vehicle range is not the full-width value, a target strictly inside the
				// vertical half-height is pushed out to plus or minus the gutter height. Example:
				// playerY 200 within the half-height becomes gutterHeight. A target at exactly 0
				// is unchanged.
				if ( _cvehicleMovementRange != (Main._gutterHalfWidth+10) ) {
					if ( ( playerY < 0 && playerY > -Main._gutterHalfHeight ) || ( playerY > 0 && playerY < Main._gutterHalfHeight ) ) {
						if ( playerY > 0 ) {
							playerY = Main._gutterHeight;
						}
						else {
							playerY = -Main._gutterHeight;
						}
					}
				}
				break;
				
				case "medipus" :
				case "projectile-fireball1" :
				case "projectile-fireball2" :
				case "projectile-fireball3" :
				case "projectile-fireball4" :
				case "projectile-shock" :
				case "projectile-boss1" :
				case "projectile-boss2" :
				case "projectile-boss3" :
				case "projectile-boss4" :
				case "projectile-boss5" :
				// Medipus aims at a random point within 200 of centre, boss projectiles aim
				// exactly at the car, and other projectiles aim within 125 of it.
				if ( monster == "medipus" ) {
					playerX = UnityEngine.Random.Range ( -200f, 200f );
					playerY = UnityEngine.Random.Range ( -200f, 200f );
				}
				else if ( monster.Contains ( "projectile-boss" ) ) {
					playerX = player._cplayerCarContainer.x;
					playerY = player._cplayerCarContainer.y;
				}
				else {
					playerX = UnityEngine.Random.Range ( player._cplayerCarContainer.x-125, player._cplayerCarContainer.x+125 );
					playerY = UnityEngine.Random.Range ( player._cplayerCarContainer.y-125, player._cplayerCarContainer.y+125 );
				}
				
				angleD = Mathf.Atan2 ( playerY-posY, playerX-posX ) * 180 / Mathf.PI;
				
				if ( monster.Contains ( "projectile-boss" ) ) {
					// Boss shots fan out by counter: 1→+10°, 2→-10°, 3→+20°, 4→-20°, 5→+30°,
					// 6→-30°. A counter of 0 or above 6 gives no offset. Each shot advances the
					// counter and sets the timer to 1.
					switch ( _bossProjectileCount ) {
						case 1 :
						angleD += 10;
						break;
						
						case 2 :
						angleD -= 10;
						break;
						
						case 3 :
						angleD += 20;
						break;
						
						case 4 :
						angleD -= 20;
						break;
						
						case 5 :
						angleD += 30;
						break;
						
						case 6 :
						angleD -= 30;
						break;
					}
					
					_bossProjectileCount++;
					_bossProjectileTimer = 1f;
				}
				
				// On PC, fireballs replace the computed heading with the caller's angle, ignoring
				// the fan and the aim point.
				if ( Main._platformPC == true ) {
					if ( monster == "projectile-fireball1" || monster == "projectile-fireball2" || monster == "projectile-fireball3" || monster == "projectile-fireball4" ) {
						angleD = angle;
					}
				}
				
				angleR = angleD * Mathf.Deg2Rad;
				
				// The stored target becomes a point twice the gutter height along the final
				// heading.
				playerX = posX + (Main._gutterHeight*2)*Mathf.Cos( angleR );
				playerY = posY + (Main._gutterHeight*2)*Mathf.Sin( angleR );
				break;
				
				default :
				defaultAim = true;
				break;
			}
			
			// Types with no case above keep a target of (0,0). Their heading aims at a random
			// point within 100 of centre on PC, or at the car otherwise.
			if ( defaultAim == true ) {
				if ( Main._platformPC == true ) {
					angleD = Mathf.Atan2(UnityEngine.Random.Range ( -100f, 100f )-posY,UnityEngine.Random.Range ( -100f, 100f )-posX) * 180 / Mathf.PI; 
					angleR = angleD * Mathf.Deg2Rad;
				}
				else {
					angleD = Mathf.Atan2(player._cplayerCarContainer.y-posY,player._cplayerCarContainer.x-posX) * 180 / Mathf.PI; 
					angleR = angleD * Mathf.Deg2Rad;
				}
			}
			
			// don't + collect boss
			bool ignoreScore = false;
			
			// Only ordinary monsters can roll the ignoreScore flag, which is passed to Reset.
			// Medipus, slimebabby and any name containing "projectile" or "boss" cannot. The
			// chance is 1%, 3%, 4% or 6% for difficulties 1 to 4; any other difficulty never sets
			// it.
			if ( monster != "medipus" && monster != "slimebabby" && monster.Contains ( "projectile" ) == false && monster.Contains ( "boss" ) == false ) {
				switch ( _currentDifficulty ) {
					case 1 :
					if ( UnityEngine.Random.value <= 0.01f ) {
						ignoreScore = true;
					}
					break;
					
					case 2 :
					if ( UnityEngine.Random.value <= 0.03f ) {
						ignoreScore = true;
					}
					break;
					
					case 3 :
					if ( UnityEngine.Random.value <= 0.04f ) {
						ignoreScore = true;
					}
					break;
					
					case 4 :
					if ( UnityEngine.Random.value <= 0.06f ) {
						ignoreScore = true;
					}
					break;
				}
			}
			
			CMonster newMonster;
			
			// Projectile names draw from the projectile pool and all others from the main pool. An
			// empty pool is grown by one before an entry is taken.
			if ( monster.Contains ( "projectile" ) ) {
				if ( _cmonstersProjectilePool.Count == 0 ) {
					CMonster_AddProjectile ();
				}

				newMonster = _cmonstersProjectilePool.Unshift ();
			}
			else {
				if ( _cmonstersPool.Count == 0 ) {
					CMonster_Add ();
				}
				
				newMonster = _cmonstersPool.Unshift ();
			}
			
			// _type is assigned before Reset, and the spawn fields are assigned after it.
			newMonster._type = monster;
			newMonster.Reset ( _numPlayers, _currentDifficulty, ignoreScore, _cvehicleMovementRange );
			newMonster._player = player;
			
			newMonster.x = posX;
			newMonster.y = posY;
			
			newMonster._radians = angleR;
			
			// _radius is half the larger gutter dimension plus 200.
			if ( Main._gutterHeight > Main._gutterWidth ) {
				newMonster._radius = Main._gutterHalfHeight+200;
			}
			else {
				newMonster._radius = Main._gutterHalfWidth+200;
			}
			
			// _initX and _initY record the spawn point before any movement.
			newMonster._initX = newMonster.x;
			newMonster._initY = newMonster.y;
			
			newMonster._posX = playerX;
			newMonster._posY = playerY;
			
			// Bosses are not marked active here and keep whatever _active state Reset leaves.
			if ( newMonster._boss == false ) {
				newMonster._active = true;
			}
			
			newMonster.MoveToFront ();
			
			if ( killType != string.Empty ) {
				newMonster._killType = killType;
			}
			
			switch ( monster ) {
				// CARS
				case "lizard" :
				case "salamander" :
				// On PC, a lizard's scaleX is -1 when its target is to the right, while a
				// salamander's is -1 when its target is to the left. Salamanders also get
				// _movingRight set on both the monster and its sprite.
				if ( Main._platformPC == true ) {
					if ( monster == "lizard" ) {
						if ( newMonster._posX > newMonster.x ) {
							newMonster.scaleX = -1;
						}
						else {
							newMonster.scaleX = 1;
						}
					}
					else {
						if ( newMonster._posX < newMonster.x ) {
							newMonster.scaleX = -1;
						}
						else {
							newMonster.scaleX = 1;
						}
					
						newMonster._movingRight = true;
						newMonster._sprite._movingRight = true;
					}
				}
				else {
					// Off PC the monster crosses horizontally: starting left of centre it targets
					// twice the gutter width to the right, otherwise the same distance to the
					// left. _posY equal to y keeps the height fixed. _movingDown is true when it
					// starts at or above y 0.
					if ( newMonster.x < 0 ) {
						newMonster._movingRight = true;
						
						newMonster._posX = Main._gutterWidth * 2; // right
					}
					else {
						newMonster._movingRight = false;
						
						newMonster._posX = (Main._gutterWidth * 2) * -1; // left
					}
				
					if ( newMonster.y < 0 ) {
						newMonster._movingDown = false;
					}
					else {
						newMonster._movingDown = true;
					}
					
					newMonster._posY = newMonster.y;
				}
				break;
				
				case "novawasp" :
				case "novabeetle" :
				if ( playerX > newMonster.x ) {
					newMonster._sprite.scaleX = -1;
				}

				// Odd-numbered beetle followers (1 and 3) get _horiz. The leader passes monsterNum
				// 0 and does not.
				if ( monster == "novabeetle" && ( monsterNum % 2 ) == 1 ) {
					newMonster._horiz = true;
				}
				break;
				
				case "projectile-fireball1" :
				case "projectile-fireball2" :
				case "projectile-fireball3" :
				case "projectile-fireball4" :
				case "projectile-shock" :
				case "projectile-boss1" :
				case "projectile-boss2" :
				case "projectile-boss3" :
				case "projectile-boss4" :
				case "projectile-boss5" :
				// A projectile whose target lies to the right of its start is flagged _horiz and
				// mirrored with scaleX -1.
				if ( playerX > posX ) {
					newMonster._horiz = true;
					newMonster.scaleX = -1;
				}
				break;
			}
			
			_cmonsters.Add ( newMonster );
			
			// Bosses and boss4clone are also added to _cmonstersContainer. boss5-2 is not in this
			// list.
			switch ( monster ) {
				// BOSS
				case "boss1" :
				case "boss2" :
				case "boss3" :
				case "boss4" :
				case "boss4clone" :
				case "boss5" :
				_cmonstersContainer.AddChild ( newMonster );
				break;
			}
			
			// MONSTER SPIDER 'N' SPIDER BABBIES
			if ( monster == "flydaddy" ) {
				// Get hypotenuse
				float hypotenuse = (float)Math.Sqrt ( Math.Pow ( newMonster.x, 2 ) + Math.Pow ( newMonster.y, 2 ) );

				// For each 5 children..
				for ( int p = 1; p <= 5; p++ ) {
					// The % 360 applies only to the parent's heading in degrees. The five
					// flybabies then sit 10° to 50° below it on a circle through the parent's
					// spawn distance from the origin. Example: a heading of 90° gives polar angles
					// 80, 70, 60, 50 and 40.
					float eachAngle = ( -10 * p + angleR * Mathf.Rad2Deg % 360 ) * Mathf.Deg2Rad;

					if ( _cmonstersPool.Count == 0 ) {
						CMonster_Add ();
					}
					
					CMonster newChildMonster = _cmonstersPool.Unshift ();
					
					newChildMonster._type = "flybabby";
					newChildMonster.Reset ( _numPlayers, _currentDifficulty, false, _cvehicleMovementRange );
					newChildMonster._player = player;
					
					newChildMonster.x = hypotenuse * (float)Math.Cos ( eachAngle );
					newChildMonster.y = hypotenuse * (float)Math.Sin ( eachAngle );

					newChildMonster._radians = eachAngle;
					
					// Flybabies copy the parent's _radius and target, and are linked through
					// _parent and _children.
					newChildMonster._radius = newMonster._radius;
					
					newChildMonster._posX = newMonster._posX;
					newChildMonster._posY = newMonster._posY;
					
					newChildMonster._parent = newMonster;
					newChildMonster._parentType = "flydaddy";
					
					newChildMonster._active = true;
					newChildMonster.MoveToFront ();
					
					newMonster._children.Add ( newChildMonster );
					_cmonsters.Add ( newChildMonster );
					
					_cmonsterCount++;
				}
			}
			else if ( monster == "swarmlord" ) {
				float m = 100;

				// For each 5 children..
				for ( int p = 1; p <= 5; p++ ) {
					// Five buzz children sit on a ring of radius 100 around the swarmlord, at 72°
					// steps. They target the swarmlord's spawn point.
					float eachAngle = ( (p*72) * Mathf.Deg2Rad );

					if ( _cmonstersPool.Count == 0 ) {
						CMonster_Add ();
					}
					
					CMonster newChildMonster = _cmonstersPool.Unshift ();
					
					newChildMonster._type = "buzz";
					newChildMonster.Reset ( _numPlayers, _currentDifficulty, false, _cvehicleMovementRange );
					newChildMonster._player = player;
					
					newChildMonster.x = newMonster.x + m * (float)Math.Cos ( eachAngle );
					newChildMonster.y = newMonster.y + m * (float)Math.Sin ( eachAngle );

					newChildMonster._radians = eachAngle;
					
					newChildMonster._radius = 100;
					
					newChildMonster._posX = newMonster.x;
					newChildMonster._posY = newMonster.y;
					
					newChildMonster._parent = newMonster;
					newChildMonster._parentType = "swarmlord";
					newChildMonster._active = true;
					newChildMonster.MoveToFront ();
					
					newMonster._children.Add ( newChildMonster );
					_cmonsters.Add ( newChildMonster );
					
					_cmonsterCount++;
				}
			}
			else if ( monster == "boss2" ) {
				float m = 100;
				
				// For each 10 children..
				for ( int p = 1; p <= 10; p++ ) {
					// boss2 gets ten buzz children on a 100-unit ring at 36° steps. Each buzz in
					// turn gets ten flybabies at 36° steps, with radius 50 and targeting that
					// buzz's position. That is 110 extra monsters, each counted in _cmonsterCount.
					float eachAngle = ( (p*36) * Mathf.Deg2Rad );

					if ( _cmonstersPool.Count == 0 ) {
						CMonster_Add ();
					}
					
					CMonster newChildMonster = _cmonstersPool.Unshift ();
					
					newChildMonster._type = "buzz";
					newChildMonster.Reset ( _numPlayers, _currentDifficulty, false, _cvehicleMovementRange );
					newChildMonster._player = player;
					
					newChildMonster.x = newMonster.x + m * (float)Math.Cos ( eachAngle );
					newChildMonster.y = newMonster.y + m * (float)Math.Sin ( eachAngle );

					newChildMonster._radians = eachAngle;
					
					newChildMonster._radius = 100;
					
					newChildMonster._posX = newMonster.x;
					newChildMonster._posY = newMonster.y;
					
					newChildMonster._parent = newMonster;
					newChildMonster._parentType = "boss2";
					newChildMonster._active = true;
					newChildMonster.MoveToFront ();
					
					newMonster._children.Add ( newChildMonster );
					_cmonsters.Add ( newChildMonster );
					
					_cmonsterCount++;

					float hypotenuse1 = (float)Math.Sqrt ( Math.Pow ( newChildMonster.x, 2 ) + Math.Pow ( newChildMonster.y, 2 ) );
					
					for ( int g = 1; g <= 10; g++ ) {
						float eachAngle2 = ( (g*36) * Mathf.Deg2Rad );

						if ( _cmonstersPool.Count == 0 ) {
							CMonster_Add ();
						}
						
						CMonster newChildMonster2 = _cmonstersPool.Unshift ();
						
						newChildMonster2._type = "flybabby";
						newChildMonster2.Reset ( _numPlayers, _currentDifficulty, false, _cvehicleMovementRange );
						newChildMonster2._player = player;

						newChildMonster2._radians = eachAngle2;
						
						newChildMonster2._radius = 50;
						
						newChildMonster2._posX = newChildMonster.x;
						newChildMonster2._posY = newChildMonster.y;
						
						newChildMonster2._parent = newChildMonster;
						newChildMonster2._parentType = "boss2";
						newChildMonster2._active = true;
						newChildMonster2.MoveToFront ();
						
						newChildMonster._children.Add ( newChildMonster2 );
						_cmonsters.Add ( newChildMonster2 );
						
						_cmonsterCount++;
					}
				}
			}

			// This counts the monster returned here. Children were counted in their own loops, and
			// recursively spawned monsters are counted by their own calls.
			_cmonsterCount++;
			
			return newMonster;
		}
		
		// Reached only when the wave 5 boss rule blocked the spawn. Nothing is taken from a pool
		// and nothing is counted.
		return null;
    }
}
