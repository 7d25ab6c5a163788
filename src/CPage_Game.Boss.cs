/*
 * Runs the boss encounter as a per-frame state machine inside Boss_Update. A chain of boolean
 * stage switches, _bossSummonTimer1Switch through _bossSummonTimer10Switch, each counts its own
 * timer down by Time.deltaTime, then clears itself and raises the next, so the stages run in
 * order. Because the checks sit in sequence in one method, a stage raised earlier in a call is
 * already processed later in that same call. The stages cover the paused intro (skip button,
 * summoner, typed speech, fireball), the reveal of the boss monster, the fight with per-level
 * attack rules, and the death and cleanup; some hand-offs happen only in tween completion
 * callbacks. Each standalone tween is both added to _tweensGame and started with Go.addTween, and
 * the one tween chain is kept in _tweenChainsGame.
 */
using System;
using UnityEngine;

using System.Collections.Generic;

public partial class CPage_Game : CPage, FMultiTouchableInterface
{
	// MISC //
	private void Boss_Update()
	{
		// The skip button exists only while _bossCanSkip is true: it is set when the button is
		// built in stage 1 and cleared where stage 6 removes the button.
		if(_bossCanSkip)
		{
			bool keyPress = false;

			if(cInput.GetKeyDown("KeyboardMenuConfirm"))
			{
				keyPress = true;
			}

			// Controllers are numbered from 1 and the bound is inclusive, so with two controllers
			// the keys checked are Controller1MenuConfirm and Controller2MenuConfirm; a press on
			// any of them, or on the keyboard, counts once.
			for(int index = 1; index <= Main._numControllers; index++)
			{
				if(cInput.GetKeyDown(string.Concat("Controller", index, "MenuConfirm")))
				{
					keyPress = true;
				}
			}

			if(keyPress)
			{
				// A key press is fed to the skip button as a simulated touch end, rather than
				// calling the release handler directly.
				_bossSkip.HandleFakeTouchEnded();
			}
		}
		
		if(_bossSummonTimer1Switch)
		{
			_bossSummonTimer1 -= Time.deltaTime;

			// Stage 1: when its timer expires, the one-time setup below builds every sprite, label
			// and monster the later stages use.
			if(_bossSummonTimer1 <= 0)
			{
				// _bossStart limits the setup to one run and is cleared at the end of the block;
				// the stage hand-off after it runs whether or not setup happened.
				if(_bossStart)
				{
					// Gameplay stays paused and player guns stay off from here until stage 7
					// restores both.
					_gameplayPaused = true;

					for(int index = 0; index < _numPlayers; index++)
					{
						_cplayers[index]._cplayerGunner._isShooting = false;
					}

					_hudController.HUD_Hide(true);
					
					_bossSkip = new FButton("hud-button-blank-small");
					_bossSkip.AddLabel("Eurostile_Small", "SKIP", (new CColor("orange-hud", 1)).color);
					_bossSkip.label.alignment = FLabelAlignment.Center;
					
					_bossSkip.y = -Main._gutterHalfHeight + 40;
					
					_bossSkip.SignalRelease += HandleBossSkipButtonRelease;

					_cameraContainer.AddChild(_bossSkip);

					_bossCanSkip = true;

					// Only levels 1 to 4 get a small boss. Level 5 leaves _bossSmall unset, and
					// each later use of it in this method sits behind a level check.
					switch(_currentLevel)
					{
						case 1: _bossSmall = new CAnimatedSprite(4, "enemy-slime", false, true, 0.05f, (new CColor("white", 1)).color, false, 0, 0, 1, false, false, 0, 0, 0, 0, false, 0); break;
						case 2: _bossSmall = new CAnimatedSprite(4, "enemy-flydaddy", false, true, 0.05f, (new CColor("white", 1)).color, false, 0, 0, 1, false, false, 0, 0, 0, 0, false, 0); break;
						case 3: _bossSmall = new CAnimatedSprite(7, "enemy-gasbaron", true, false, 0.05f, (new CColor("white", 1)).color, false, 0, 0, 1, false, false, 0, 0, 0, 0, false, 0); break;
						case 4: _bossSmall = new CAnimatedSprite(5, "enemy-stormrider", true, false, 0.05f, (new CColor("white", 1)).color, false, 0, 0, 1, false, false, 0, 10, 0, 0, false, 0); break;
					}
					
					// The summoner starts fully transparent and is faded in later, either after
					// the small boss arrives or at once on level 5.
					_bossSummon = new CAnimatedSprite(1, "enemy-boss5", false, false, 0.05f, (new CColor("white", 1)).color, false, 0, 0, 1, false, true, 0, 0, 0, 0, false, 0);
					_bossSummon.alpha = 0;
					_cmonstersContainer.AddChild(_bossSummon);
					_bossSummon.MoveToFront();
					
					// The fireball is parked at the gutter corner and kept inactive until stage 4
					// activates it and moves it next to the summoner.
					_bossFireball = new CAnimatedSprite(6, "enemy-projectile-boss5", true, false, 0.05f, (new CColor("white", 1)).color, false, 0, 0, 1, false, false, 0, 0, 0, 0, false, 0);
					_bossFireball._active = false;
					_bossFireball.x = Main._gutterWidth;
					_bossFireball.y = Main._gutterHeight;
					_cmonstersContainer.AddChild(_bossFireball);
					
					switch(_currentLevel)
					{
						// The monster is created at the same corner and deactivated below; stage 6
						// moves it to _bossPosX/_bossPosY and activates it. A level outside 1 to 5
						// assigns nothing here.
						case 1: _bossMonster = CMonster_Create("boss1", Main._gutterWidth, Main._gutterHeight); break;
						case 2: _bossMonster = CMonster_Create("boss2", Main._gutterWidth, Main._gutterHeight); break;
						case 3: _bossMonster = CMonster_Create("boss3", Main._gutterWidth, Main._gutterHeight);
							_bossMonster.AddChild(new FSprite("enemy-boss3-armor-1"));
						break;
						case 4: _bossMonster = CMonster_Create("boss4", Main._gutterWidth, Main._gutterHeight); break;
						case 5: _bossMonster = CMonster_Create("boss5", Main._gutterWidth, Main._gutterHeight);
							_boss5Flash = new FSprite("enemy-boss5-appear");
							_boss5Flash.alpha = 0;
						break;
					}

					_bossMonster._active = false;
					
					// The speech label starts empty; stage 3 types _txtBossTalk into it one
					// character at a time.
					_lblBossTalk = new FLabel("Aachen_Boss", "");
					_lblBossTalk.anchorY = 1;
					_lblBossTalk.y = -150;
					_lblBossTalk.text = "";
					_lblBossTalk.alpha = 1;
					
					_cspeechbubblesContainer.AddChild(_lblBossTalk);

					if(_currentLevel == 5)
					{
						_cmonstersContainer.AddChild(_boss5Flash);
					}

					switch(_currentLevel)
					{
						case 1: _txtBossTalk = "OH HO HO HO!\nOOZE GOING TO SAVE\nYOU NOW?? PREPARE TO\nGET MUCKED UP!!"; break;
						case 2: _txtBossTalk = "OH HO HO HO!\nWANNA GET BUZZED,\nDADDY-O?? THIS\nFLY'S YOUR GUY!"; break;
						case 3: _txtBossTalk = "OH HO HO HO!\nYOU HAVIN' A\nGAS, MATE??\nSMOKE ON THIS!!"; break;
						case 4: _txtBossTalk = "OH HO HO HO!\nCAN YOU WEATHER\nTHIS STORM?? YOU'RE\nIN FOR A SHOCK!!"; break;
						case 5: _txtBossTalk = "OH HO HO HO!\nYOU WANNA LOCK\nHORNS?? IN A\nPIG'S EYE!!"; break;
					}
					
					_bossTalkCount = 0;
					
					_bossSpawnPowerups = true;
					_bossSpawnMonsters = true;
					
					// The small boss starts at _bossPosY's far side, 150 units past the gutter's
					// half height, and tweens over 4 seconds to _bossPosY.
					if(_currentLevel != 5)
					{
						_bossSmall.x = 0;
						_bossSmall.y = Main._gutterHalfHeight + 150;
						_cmonstersContainer.AddChild(_bossSmall);
						
						Tween cTween = new Tween(_bossSmall, 4, new TweenConfig().floatProp("y", _bossPosY).onComplete(delegate(AbstractTween tween)
						{
							// Toggle "summoning" effect sprite
							if(_currentLevel != 5 && !_bossSkipEffects)
							{
								// The summoner fade-in waits for the small boss to arrive and is
								// dropped when _bossSkipEffects is set; the inner level check
								// always passes, since this tween is only built for levels other
								// than 5.
								Tween jTween = new Tween(_bossSummon, 2, new TweenConfig().setDelay(0.5f).floatProp("alpha", 1));
								_tweensGame.Add(jTween);
								Go.addTween(jTween);
								
								CSoundPlayer.PlayBossFadeIn();
							}
						}));
						_tweensGame.Add(cTween);
						Go.addTween(cTween);
					}
					
					if(_currentLevel == 5)
					{
						// Level 5 has no small-boss arrival to wait for, so stage 2 is cut by 5
						// seconds; if the timer held 7 it now holds 2.
						_bossSummonTimer2 -= 5; // Change effect time if Boss 5
						
						Tween cTween = new Tween(_bossSummon, 2, new TweenConfig().floatProp("alpha", 1));
						_tweensGame.Add(cTween);
						Go.addTween(cTween);
						
						CSoundPlayer.PlayBossFadeIn();
					}
					
					_bossStart = false;
				}

				// These run even when setup was already done, so stage 1 always hands over to
				// stage 2 once its timer expires.
				_bossSummonTimer1Switch = false;
				_bossSummonTimer2Switch = true;
			}
		}
		
		if(_bossSummonTimer2Switch)
		{
			// Stage 2 re-places the summoner at a random offset within 3 units of the origin every
			// frame, which reads as a shake; it keeps its last offset after the stage ends.
			_bossSummon.x = UnityEngine.Random.Range(-3f, 3f);
			_bossSummon.y = UnityEngine.Random.Range(-3f, 3f);
			
			_bossSummonTimer2 -= Time.deltaTime;
			
			if(_bossSummonTimer2 <= 0)
			{
				// Animation: Evil Crackle
				_bossSummon._spriteName = "enemy-boss5";
				_bossSummon._numFrames = 3;
				_bossSummon._animationLoop = false;
				_bossSummon._animationPingPong = true;
				_bossSummon._permanent = false;
				_bossSummon.Reset();
				
				_bossSummonTimer2Switch = false;
				_bossSummonTimer3Switch = true;
			}
		}
		
		if(_bossSummonTimer3Switch)
		{
			// _bossSummonTimer3 is not counted down in this method; the speech branch sets it to 0
			// once all text is shown, so stage 3 lasts as long as the typing takes.
			if(_bossSummonTimer3 <= 0)
			{
				// Animation: Normal
				_bossSummon._spriteName = "enemy-boss5";
				_bossSummon._numFrames = 3;
				_bossSummon._animationLoop = false;
				_bossSummon._animationPingPong = true;
				_bossSummon._permanent = false;
				_bossSummon._startFrame = 4;
				_bossSummon.Reset();
				
				// The label holds for 2 seconds, fades over 1, then Boss_TalkEnd runs; stage 4
				// starts counting at once and does not wait for this fade.
				Tween cTween = new Tween(_lblBossTalk, 1, new TweenConfig().setDelay(2).floatProp("alpha", 0).onComplete(delegate(AbstractTween tween)
				{
					Boss_TalkEnd();
				}));
				_tweensGame.Add(cTween);
				Go.addTween(cTween);
				
				_bossSummonTimer3Switch = false;
				_bossSummonTimer4Switch = true;
			}
			else
			{
				// SPEECH // SPEECH // SPEECH // SPEECH
				
				_bossTalkTimer -= Time.deltaTime;
				
				// One character is added each time _bossTalkTimer runs out; at a _bossTalkTime of
				// 0.05 s a 60-character line takes about 3 seconds. The tick after the last
				// character is what ends the stage.
				if(_bossTalkTimer <= 0)
				{
					// The laugh plays only on the first tick, before any character is shown.
					if(_bossTalkCount == 0)
					{
						CSoundPlayer.PlayVoiceBossLaugh();
					}
					
					// Characters include the embedded newlines, which split the speech into lines
					// as it types.
					if(_bossTalkCount < _txtBossTalk.Length)
					{
						_lblBossTalk.text += _txtBossTalk[_bossTalkCount];
						_bossTalkCount++;
					}
					else
					{
						_bossSummonTimer3 = 0;
					}
					
					_bossTalkTimer = _bossTalkTime;
				}
			}
		}
		
		if(_bossSummonTimer4Switch)
		{
			// Stage 4: after its timer, the summoner plays its longer animation and throws the
			// fireball.
			_bossSummonTimer4 -= Time.deltaTime;

			if(_bossSummonTimer4 <= 0)
			{
				// Animation: Fire Arm
				_bossSummon._spriteName = "enemy-boss5";
				_bossSummon._numFrames = 15;
				_bossSummon._animationLoop = false;
				_bossSummon._animationPingPong = false;
				_bossSummon._permanent = false;
				_bossSummon._startFrame = 7;
				_bossSummon.Reset();
				
				// Activate "Fireball"
				_bossFireball._active = true;
				// The fireball starts 27 right and 116 down from the summoner's current, possibly
				// jittered, position; phase 1 projectiles use the same offset from the monster.
				_bossFireball.x = _bossSummon.x + 27;
				_bossFireball.y = _bossSummon.y - 116;
				_bossFireball.MoveToFront();
				
				// The fireball flies for 2 seconds to the boss position, and stage 5 is raised
				// only from this completion callback.
				Tween cTween = new Tween(_bossFireball, 2, new TweenConfig().floatProp("x", _bossPosX).floatProp("y", _bossPosY).onComplete(delegate(AbstractTween tween)
				{
					_ceffectsController.Effect_New("bullet", 4, "weapon-godhand", false, false, 0.05f, _bossFireball.x, _bossFireball.y, (new CColor("white", 1)).color, false, 0, 0, false, 0, "top", UnityEngine.Random.value > 0.5f ? true : false, 1, "bottom", false, 0, 0);
					
					Boss_FireballEnd();
					
					_ceffectsController.Particles_Blast("aqua", _bossPosX, _bossPosY, "shock");
					
					Boss_SummonEnd();
					
					// Flash Screen
					Flash_Start("white");
					
					// Boss Flash Screen
					Flash_Start("shock-boss", _bossPosX, _bossPosY);
					
					_fcam.shake(15, 0.5f);
					
					CSoundPlayer.PlayPlayerShock();
					CSoundPlayer.PlayBossTransform();
					
					_bossSummonTimer5Switch = true;
				}));
				_tweensGame.Add(cTween);
				Go.addTween(cTween);
				
				CSoundPlayer.PlayMonsterShock();
				
				// The switch drops straight away, so no stage runs during the fireball's flight.
				_bossSummonTimer4Switch = false;
			}
		}
		
		if(_bossSummonTimer5Switch)
		{
			// Transformation for all levels except Level 5
			
			if(_currentLevel == 5)
			{
				// Level 5 has no small boss to transform, so stage 5 hands straight to stage 6
				// within the same call.
				_bossSummonTimer5Switch = false;
				_bossSummonTimer6Switch = true;
			}
			else
			{
				// The small boss is re-placed within 5 units of the boss position each frame, a
				// tighter shake than stage 6's 10 units.
				_bossSmall.x = UnityEngine.Random.Range(_bossPosX - 5, _bossPosX + 5);
				_bossSmall.y = UnityEngine.Random.Range(_bossPosY - 5, _bossPosY + 5);
				
				_bossSparkTimer -= Time.deltaTime;
				
				if(_bossSparkTimer <= 0)
				{
					string particleType = "aqua";
					float effectX = UnityEngine.Random.Range(_bossPosX - 50, _bossPosX + 50);
					float effectY = UnityEngine.Random.Range(_bossPosY - 50, _bossPosY + 50);
					
					_ceffectsController.Particles_Blast(particleType, effectX, effectY, "boss");
					
					_ceffectsController.Effect_New("bullet", 4, "weapon-godhand", false, false, 0.05f, effectX, effectY, (new CColor("lightening", 1)).color, false, 0, 0, false, 0, "top", UnityEngine.Random.value > 0.5f ? true : false, 1, "bottom", false, 0, 0);
					
					// Spark intervals get a random spread of plus or minus 0.1 s, so a
					// _bossSparkTimerMax of 0.3 gives gaps between 0.2 and 0.4 s.
					_bossSparkTimer = _bossSparkTimerMax + UnityEngine.Random.Range(-0.1f, 0.1f);
				}
				
				_bossSummonTimer5 -= Time.deltaTime;

				if(_bossSummonTimer5 <= 0)
				{
					// Flash Screen
					Flash_Start("white");
					_fcam.shake(15, 0.5f);
					
					// Doubling the small boss's scale marks the start of stage 6.
					_bossSmall._scale = 2;
					
					_bossSummonTimer5Switch = false;
					_bossSummonTimer6Switch = true;
				}
			}
		}
		
		if(_bossSummonTimer6Switch)
		{
			// Level 5 reveals the monster on the first frame of stage 6 without using
			// _bossSummonTimer6.
			if(_currentLevel == 5)
			{
				// Show Boss 5 Monster //
				
				// Flash Screen
				Flash_Start("white");
				
				_hudController.HUD_Show();
				
				_bossMonster._active = true;
				_bossMonster.x = _bossPosX;
				_bossMonster.y = _bossPosY;
				// _radius is the monster's distance from the origin; at (0, 200) it is 200. Phase
				// 1 of level 5 uses it as the radius of the circle it reappears on.
				_bossMonster._radius = Vector2.Distance(_bossMonster.GetPosition(), new UnityEngine.Vector2(0, 0));
				
				_ceffectsController.Particles_Blast(_bossMonster._particleType, _bossMonster.x, _bossMonster.y, "big");
				
				_fcam.shake(15, 1.5f);

				_bossSummonTimer6Switch = false;
				_bossSummonTimer7Switch = true;
				
				// Removing the skip button here ends skipping for the rest of the encounter.
				_cameraContainer.RemoveChild(_bossSkip);
				_bossCanSkip = false;
			}
			else
			{
				// Skip effects for cur boss if hit skip button
				if(!_bossSkipEffects)
				{
					// Boss Sparks
					
					_bossSmall.x = UnityEngine.Random.Range(_bossPosX - 10, _bossPosX + 10);
					_bossSmall.y = UnityEngine.Random.Range(_bossPosY - 10, _bossPosY + 10);
					
					_bossSparkTimer -= Time.deltaTime;
					
					if(_bossSparkTimer <= 0)
					{
						string particleType = "aqua";
						float effectX = UnityEngine.Random.Range(_bossPosX - 100, _bossPosX + 100);
						float effectY = UnityEngine.Random.Range(_bossPosY - 100, _bossPosY + 100);
						
						_ceffectsController.Particles_Blast(particleType, effectX, effectY, "boss");
						
						_ceffectsController.Effect_New("bullet", 4, "weapon-godhand", false, false, 0.05f, effectX, effectY, (new CColor("lightening", 1)).color, false, 0, 0, false, 0, "top", UnityEngine.Random.value > 0.5f ? true : false, 1, "bottom", false, 0, 0);
						
						_bossSparkTimer = _bossSparkTimerMax + UnityEngine.Random.Range(-0.1f, 0.1f);
					}
				}
				
				// The stage timer still counts when effects are skipped; only the shaking and
				// sparks are left out.
				_bossSummonTimer6 -= Time.deltaTime;

				if(_bossSummonTimer6 <= 0)
				{
					// Flash Screen
					Flash_Start("white");
					
					// Boss Flash Screen
					Flash_Start("shock-boss", _bossPosX, _bossPosY);

					_hudController.HUD_Show();

					_bossMonster.x = _bossPosX;
					_bossMonster.y = _bossPosY;
					_bossMonster._active = true;
					_bossMonster._radius = Vector2.Distance(_bossMonster.GetPosition(), new UnityEngine.Vector2(0, 0));
					
					Boss_SmallEnd();
					
					_ceffectsController.Particles_Blast("aqua", _bossMonster.x, _bossMonster.y, "big");
					
					_fcam.shake(15, 1.5f);
					
					_bossSummonTimer6Switch = false;
					_bossSummonTimer7Switch = true;
					
					_cameraContainer.RemoveChild(_bossSkip);
					_bossCanSkip = false;
				}
			}
		}
		
		if(_bossSummonTimer7Switch)
		{
			_bossSummonTimer7 -= Time.deltaTime;
			
			if(_bossSummonTimer7 <= 0)
			{
				// Stage 7 is the last paused stage: after its timer the fight starts, guns fire
				// again and the boss health display appears.
				_gameplayPaused = false;
				
				for(int index = 0; index < _numPlayers; index++)
				{
					_cplayers[index]._cplayerGunner._isShooting = true;
				}
				
				_cscore.Display_UpdateBossHealth(_bossMonster._health, _bossMonster._healthMax);
				
				_cscore.Display_ShowBoss();
				
				_bossSummonTimer7Switch = false;
				_bossSummonTimer8Switch = true;
			}
		}
		
		// Boss Clones
		if(_currentLevel == 4 && _bossSummonTimer8Switch)
		{
			float posX = _bossMonster.x;
			float posY = _bossMonster.y;
			// The degree value is turned straight back into radians, so angleR equals the Atan2
			// result: the direction from the origin to the boss.
			float angleD = UnityEngine.Mathf.Atan2(posY, posX) * 180 / (float)System.Math.PI;
			float angleR = angleD * ((float)System.Math.PI / 180.0f);
			// Clones sit on that ray near the edge: with a _gutterHalfHeight of 384 the distance
			// is 374, but a _cvehicleMovementRange of 300 makes it 290.
			float newDistance = Main._gutterHalfHeight - 10;
			
			if(_cvehicleMovementRange < newDistance)
			{
				newDistance = _cvehicleMovementRange - 10;
			}

			// Clones appear at 90, 70 and 40 percent health, each once thanks to its flag. One
			// large hit crossing several thresholds spawns several clones in one frame, each 50
			// units nearer the origin.
			if(_bossMonster._health <= _bossMonster._healthMax * 0.9f && !_bossClone1Switch)
			{
				// New Clone Position
				posX = (newDistance) * (float)System.Math.Cos(angleR);
				posY = (newDistance) * (float)System.Math.Sin(angleR);							
				
				_bossClone1 = CMonster_Create("boss4clone", posX, posY);
				_bossClone1.scale = 0.5f * Futile.resourceScale;
				_bossClone1Switch = true;
				
				// Flash Screen
				Flash_Start("white");
			}
			
			if(_bossMonster._health <= _bossMonster._healthMax * 0.7f && !_bossClone2Switch)
			{
				// New Clone Position
				posX = (newDistance - 50) * (float)System.Math.Cos(angleR);
				posY = (newDistance - 50) * (float)System.Math.Sin(angleR);							

				_bossClone2 = CMonster_Create("boss4clone", posX, posY);
				_bossClone2.scale = 0.5f * Futile.resourceScale;
				_bossClone2Switch = true;
				
				// Flash Screen
				Flash_Start("white");
			}
			
			if(_bossMonster._health <= _bossMonster._healthMax * 0.4f && !_bossClone3Switch)
			{
				// New Clone Position
				posX = (newDistance - 100) * (float)System.Math.Cos(angleR);
				posY = (newDistance - 100) * (float)System.Math.Sin(angleR);							

				_bossClone3 = CMonster_Create("boss4clone", posX, posY);
				_bossClone3.scale = 0.5f * Futile.resourceScale;
				_bossClone3Switch = true;
				
				// Flash Screen
				Flash_Start("white");
			}	
		}
		
		// If Boss is still fighting, check status
		if(_bossSummonTimer8Switch && _bossMonster._health > 0)
		{
			// Boss Firing Delay
			if(_bossProjectileTimer > 0)
			{
				// Once _bossProjectileTimer runs out, _bossProjectileCount is reset to 0; it stays
				// at 0 or below until something else raises it.
				_bossProjectileTimer -= Time.deltaTime;

				if(_bossProjectileTimer <= 0)
				{
					_bossProjectileCount = 0;
				}
			}
			
			// Level 5 //
			
			if(_currentLevel == 5 && _bossPhase2)
			{	
				// Update early body damage
				
				float healthPercent = (_bossMonster._health / _bossMonster._healthMax) * 100;
				
				// The phase 2 body picture changes with health: 50 percent falls through to the
				// under-60 branch and shows body-3. At 80 percent or more this code picks none, so
				// the body keeps its current picture.
				if(healthPercent < 15)
				{
					_bossBody.element = Futile.atlasManager.GetElementWithName("enemy-boss5b-body-6");	
				}
				else if(healthPercent < 30)
				{
					_bossBody.element = Futile.atlasManager.GetElementWithName("enemy-boss5b-body-5");	
				}
				else if(healthPercent < 45)
				{
					_bossBody.element = Futile.atlasManager.GetElementWithName("enemy-boss5b-body-4");	
				}
				else if(healthPercent < 60)
				{
					_bossBody.element = Futile.atlasManager.GetElementWithName("enemy-boss5b-body-3");	
				}
				else if(healthPercent < 80)
				{
					_bossBody.element = Futile.atlasManager.GetElementWithName("enemy-boss5b-body-2");	
				}
				
				// Main Actions
				
				if(!_bossMonster._sprite._stage2)
				{
					// While the sprite's _stage2 is false, its shot timer counts down; raising
					// _stage2 starts an attack cycle that this method does not step, and it only
					// reacts when _stage3 is raised.
					_bossMonster._sprite._shotTimer -= Time.deltaTime;
					
					if(_bossMonster._sprite._shotTimer <= 0)
					{
						_bossMonster._sprite._shotTimer = _bossMonster._sprite._shotTimerMax;
						_bossMonster._sprite._stage2 = true;
						
						// Will the boss charge or shoot twice?
						if(_bossMonster._sprite._charge)
						{
							_bossMonster._sprite._charge = false;
						}
						else
						{
							// A charge follows a 25 percent roll but never comes twice in a row,
							// because a cycle after a charge always clears it.
							_bossMonster._sprite._charge = UnityEngine.Random.value >= 0.75f ? true : false;
						}
					}
				}
				
				if(_bossMonster._sprite._stage3)
				{
					// A volley fires only when _shotCount is already above zero, but the count
					// goes up on every raise and _stage3 is cleared, so each raise is handled
					// once.
					if(_bossMonster._sprite._shotCount > 0)
					{
						// A normal volley is three projectiles from 110 units below the monster; a
						// charge adds three more and a white flash.
						CMonster_Create("projectile-boss5", _bossMonster.x, _bossMonster.y - 110, "boss5");
						CMonster_Create("projectile-boss5", _bossMonster.x, _bossMonster.y - 110, "boss5");
						CMonster_Create("projectile-boss5", _bossMonster.x, _bossMonster.y - 110, "boss5");
						
						if(_bossMonster._sprite._charge)
						{
							CMonster_Create("projectile-boss5", _bossMonster.x, _bossMonster.y - 110, "boss5");
							CMonster_Create("projectile-boss5", _bossMonster.x, _bossMonster.y - 110, "boss5");
							CMonster_Create("projectile-boss5", _bossMonster.x, _bossMonster.y - 110, "boss5");
							
							Flash_Start("white");
						}
						
						_ceffectsController.Particles_Blast("aqua", _bossMonster.x, _bossMonster.y - 110, "big");
						
						CSoundPlayer.PlayVoiceBossAttack();
					}

					_bossMonster._sprite._stage3 = false;
					_bossMonster._sprite._shotCount++;
				}
			}
			
			// Level 5 Phase 1 //
			
			else if(_currentLevel == 5 && _bossPhase1 && _bossMonster._health > 0)
			{	
				// Phase 1 alternates between a visible monster that fires and teleports on timers,
				// and a hidden one waiting on _bossShowTimer to reappear.
				if(_bossMonster._active)
				{
					_bossShotTimer -= Time.deltaTime;
					
					if(_bossShotTimer <= 0)
					{
						CMonster_Create("projectile-boss5", _bossMonster.x + 27, _bossMonster.y - 116, "boss5");
						CMonster_Create("projectile-boss5", _bossMonster.x + 27, _bossMonster.y - 116, "boss5");
						CMonster_Create("projectile-boss5", _bossMonster.x + 27, _bossMonster.y - 116, "boss5");
						
						_ceffectsController.Particles_Blast("aqua", _bossMonster.x + 27, _bossMonster.y - 116, "shock");
						
						// The shot interval is reset from _bossMoveTimerMax, so firing is paced by
						// the move timer's maximum.
						_bossShotTimer = _bossMoveTimerMax;
						
						CSoundPlayer.PlayVoiceBossAttack();
					}
					
					_bossMoveTimer -= Time.deltaTime;
					
					if(_bossMoveTimer <= 0)
					{
						Boss5_Teleport();
					}
				}
				else
				{
					_bossShowTimer -= Time.deltaTime;
					
					if(_bossShowTimer <= 0)
					{
						// The reappearance point lies on a circle of the current _radius at a
						// random angle, with newVert choosing the y sign: a radius of 200 at 30
						// degrees gives (173.2, 100) or (173.2, -100).
						bool newVert = UnityEngine.Random.value <= 0.5f ? true : false;
						float bossAngle = UnityEngine.Random.Range(0f, 360f);
						float newX = _bossMonster._radius * UnityEngine.Mathf.Cos(bossAngle * ((float)System.Math.PI / 180.0f));
						float newY = _bossMonster._radius * UnityEngine.Mathf.Sin(bossAngle * ((float)System.Math.PI / 180.0f)) * (newVert ? 1 : -1);

						_boss5Flash.x = newX;
						_boss5Flash.y = newY;
						
						// The flash sprite blinks on and off three times: six 0.01 s tweens and
						// five 0.05 s delays, about 0.31 s in all.
						TweenChain cTweenChain = new TweenChain();
						cTweenChain.append(new Tween(_boss5Flash, 0.01f, new TweenConfig().floatProp("alpha", 1)))
						.appendDelay(0.05f).append(new Tween(_boss5Flash, 0.01f, new TweenConfig().floatProp("alpha", 0))).appendDelay(0.05f)
						.append(new Tween(_boss5Flash, 0.01f, new TweenConfig().floatProp("alpha", 1))).appendDelay(0.05f).append(new Tween(_boss5Flash, 0.01f, new TweenConfig().floatProp("alpha", 0))).appendDelay(0.05f)
						.append(new Tween(_boss5Flash, 0.01f, new TweenConfig().floatProp("alpha", 1))).appendDelay(0.05f).append(new Tween(_boss5Flash, 0.01f, new TweenConfig().floatProp("alpha", 0)));
						cTweenChain.play();
						// The monster's move is committed only after the blinks end; _radius
						// becomes 250, so every later reappearance point uses a radius of 250.
						cTweenChain.setOnCompleteHandler(delegate(AbstractTween tween)
						{
							_bossMonster._vert = newVert;
							_bossMonster._radius = 250;
							
							_bossMonster.x = newX;
							_bossMonster.y = newY;
							
							_bossMonster._radians = bossAngle * (float)System.Math.PI / 180;
							
							// Reset
							_bossMonster._stage2 = true;
							_bossMonster._active = true;
							
							// Flash Screen
							Flash_Start("white");
							
							_fcam.shake(15, 1);
						});
						_tweenChainsGame.Add(cTweenChain);
						
						// Permanently decrease show timer each phase
						if(_bossMonster._health <= (_bossMonster._healthMax * 0.25f))
						{
							// The next wait shrinks as health drops: with a _bossShowTimerMax of 4
							// and health at 40 percent, the 50 percent branch sets 2.6 seconds.
							_bossShowTimer = _bossShowTimerMax * 0.5f;
						}
						else if(_bossMonster._health <= (_bossMonster._healthMax * 0.5f))
						{
							_bossShowTimer = _bossShowTimerMax * 0.65f;
						}
						else if(_bossMonster._health <= (_bossMonster._healthMax * 0.75f))
						{
							_bossShowTimer = _bossShowTimerMax * 0.8f;
						}
						else
						{
							_bossShowTimer = _bossShowTimerMax;
						}
					}
				}
			}
			
			// Below 60 percent health the boss bleeds: five blood blasts within 40 units of it
			// each time _bossDamageTimer runs out.
			if((_bossMonster._health / _bossMonster._healthMax) < 0.6f)
			{
				_bossDamageTimer -= Time.deltaTime;
				
				if(_bossDamageTimer <= 0)
				{
					for(int index = 0; index < 5; index++)
					{
						_ceffectsController.Particles_Blast("blood", UnityEngine.Random.Range(_bossMonster.x - 40, _bossMonster.x + 40), UnityEngine.Random.Range(_bossMonster.y - 40, _bossMonster.y + 40), "boss");
					}
					
					if((_bossMonster._health / _bossMonster._healthMax) < 0.1f)
					{
						// The wait between bleeds is picked by health band: under 10 percent uses
						// _bossDamageTimer3, under 35 percent _bossDamageTimer2, otherwise
						// _bossDamageTimer1.
						_bossDamageTimer = _bossDamageTimer3;
					}
					else if((_bossMonster._health / _bossMonster._healthMax) < 0.35f)
					{
						_bossDamageTimer = _bossDamageTimer2;
					}
					else
					{
						_bossDamageTimer = _bossDamageTimer1;
					}
				}
			}
		}
		
		// When boss has just died
		if(_bossSummonTimer8Switch && _bossMonster._health <= 0)
		{
			// On level 5 with both phase flags cleared, this runs once thanks to
			// _bossMovedPlayers: movement stops, cars glide to 200 units below their home spots
			// over 3 seconds, and the closing speech is queued after a 3-second wait.
			if(_currentLevel == 5 && !_bossPhase1 && !_bossPhase2 && !_bossMovedPlayers)
			{
				CPlayer_SetMovement(false);

				for(int index = 0; index < _numPlayers; index++)
				{
					Tween cTween = new Tween(_cplayers[index]._cplayerCarContainer, 3, new TweenConfig().floatProp("x", _cplayers[index]._homePosition.x).floatProp("y", _cplayers[index]._homePosition.y - 200));
					_tweensGame.Add(cTween);
					Go.addTween(cTween);
				}

				_bossMovedPlayers = true;
			
				_bossTalkTimer = 3;
				_bossTalkCount = 0;
				_txtBossTalk = "OH NO NO NO!\nHOW CAN THIS BE??\nYOU'RE NOTHING\nCOMPARED TO ME!!";
				_lblBossTalk.x = 0;
				_lblBossTalk.y = -150;
				_lblBossTalk.text = "";
				_lblBossTalk.alpha = 1;
				
				CSoundPlayer.PlayVoiceBossDeath2();
			}
			
			if(_currentLevel == 5 && !_bossPhase1 && !_bossPhase2)
			{
				// Explosions, flashes and nuke sounds play only while the monster is fully opaque.
				if(_bossMonster.alpha == 1)
				{
					_bossSparkTimer -= Time.deltaTime;

					if(_bossSparkTimer <= 0)
					{
						string particleType = "aqua";
						float effectX = UnityEngine.Random.Range(_bossMonster.x - 50, _bossMonster.x + 50);
						float effectY = UnityEngine.Random.Range(_bossMonster.y - 50, _bossMonster.y + 50);
						
						// Effect
						_ceffectsController.Effect_New("monster", 8, "enemy-explosion", false, false, 0.05f, effectX, effectY, _bossMonster._colorEffect);
						_ceffectsController.Particles_Blast(particleType, effectX, effectY, "boss");
						_ceffectsController.Effect_New("bullet", 4, "weapon-godhand", false, false, 0.05f, effectX, effectY, (new CColor("lightening", 1)).color, false, 0, 0, false, 0, "top", UnityEngine.Random.value > 0.5f ? true : false, 1, "bottom", false, 0, 0);
						
						CSoundPlayer.PlayWeaponNuke();
						
						_bossSparkTimer = _bossSparkTimerMax + UnityEngine.Random.Range(-0.1f, 0.1f);
						
						if(UnityEngine.Random.value <= 0.25)
						{
							Flash_Start("white");
						}
					}
				}
				
				_bossTalkTimer -= Time.deltaTime;
				
				// The closing speech types with no stage hand-off, so it simply stops once every
				// character has been added.
				if(_bossTalkTimer <= 0)
				{
					if(_bossTalkCount < _txtBossTalk.Length)
					{
						_lblBossTalk.text += _txtBossTalk[_bossTalkCount];
						_bossTalkCount++;
					}
					
					_bossTalkTimer = _bossTalkTime * 1.5f; // Slower speech speed on level end
				}
			}
			
			// Just beaten Level 5 Phase 1
			if(_currentLevel == 5 && !_bossPhase2)
			{
				// Leaving phase 1 runs once, because _bossPhase1 is cleared at the end of this
				// block while the tweens carry on the transition.
				if(_bossPhase1)
				{
					_hudController.HUD_Hide(true);

					_bossMonster._active = false;
					_bossMonster._sprite.color = (new CColor("white", 1)).color;
					
					_cmonstersClear = true;
					
					// The defeated form drifts for 10 seconds to 522 units below the gutter's half
					// height, then hides while the transform animation plays.
					Tween cTween = new Tween(_bossMonster, 10, new TweenConfig().floatProp("x", _bossPosX).floatProp("y", Main._gutterHalfHeight - 522).onComplete(delegate(AbstractTween tween)
					{			
						_bossMonster.alpha = 0;
						
						// Animation: Transform
						_boss5Transform = new CAnimatedSprite(8, "enemy-boss5-transform", false, false, 0.1f, (new CColor("white", 1)).color, false, 0, 0, 1, false, true);
						_boss5Transform.anchorY = 1;
						_boss5Transform.y = Main._gutterHalfHeight;
						_cmonstersContainer.AddChild(_boss5Transform);
						
						CSoundPlayer.PlayBossTransform();
						CSoundPlayer.PlayVoiceBossTransform();
						
						// The transform animation shows for 3 seconds, then fades in 0.1 s, and
						// its completion builds phase 2.
						Tween jTween = new Tween(_boss5Transform, 0.1f, new TweenConfig().setDelay(3).floatProp("alpha", 0).onComplete(delegate(AbstractTween tweeny)
						{
							// Flash Screen
							Flash_Start("white");

							if(_bossMonster == null)
							{
								_bossMonster = CMonster_Create("boss5-2", _bossPosX, Main._gutterHalfHeight - 310);
							}
							
							_bossMonster._type = "boss5-2";
							// The same monster object is reused as boss5-2 and reset with the
							// player count, difficulty and movement range, so its health returns
							// above zero.
							_bossMonster.Reset(_numPlayers, _currentDifficulty, false, _cvehicleMovementRange);
							
							_bossMonster._radians = 0;
							_bossMonster.x = _bossPosX;
							_bossMonster.y = Main._gutterHalfHeight - 310;
							_bossMonster._posY = _bossMonster.y;
							_bossMonster._stage2 = false;
							// The sprite's _stage2 starts true, so the phase 2 shot timer does not
							// count until the sprite's own cycle clears it.
							_bossMonster._sprite._stage2 = true;
							_bossMonster.MoveToFront();
							_bossMonster._active = true;							
							_bossMonster.alpha = 1;
							
							// Level 5 Phase 2 Body
							_bossBody = new FSprite("enemy-boss5b-body-1");
							_bossBody.anchorY = 1;
							_bossBody.y = Main._gutterHalfHeight;
							_bossBody.scale = 0;
							
							_bossMonster.AddChild(_bossBody);
							_bossBody.MoveToBack();
							
							// Level 5 Phase 2 Head Topper
							_bossHeadTopper = new FSprite("enemy-boss5b-head-topper");
							_bossHeadTopper.anchorY = 0;
							_bossHeadTopper.y = Main._gutterHalfHeight - 310 + 311;
							
							_bossMonster.AddChild(_bossHeadTopper);
							_bossHeadTopper.MoveToFront();
							
							CSoundPlayer.PlayMusic(-1);
							// The music choice of -1 is also saved under playerCurrentMusic.
							PlayerPrefs.SetInt("playerCurrentMusic", -1);

							_bossPhase2 = true;
							_bossShotTimer = 4;
							_bossShotTimerMax = 4;
							_endPowerups = false;
							_endMonsters = false;
							_bossSpawnMonsters = true;
							_bossSpawnPowerups = true;
							
							_ceffectsController.Particles_Blast(_bossMonster._particleType, _bossMonster.x, _bossMonster.y, "big");

							_hudController.HUD_Show(true);
							
							CPlayer_SetMovement(true);
							CPlayer_SetShooting(true);
							
							_gameplayPaused = false;
							
							Boss_TalkEnd();
							
							Tween jjTween = new Tween(_bossBody, 1, new TweenConfig().floatProp("scale", 1));
							_tweensGame.Add(jjTween);
							Go.addTween(jjTween);
						}));
						_tweensGame.Add(jTween);
						Go.addTween(jTween);
					}));
					_tweensGame.Add(cTween);
					Go.addTween(cTween);
					
					_bossPhase1 = false;
				}
			}
			else
			{
				// This branch covers levels 1 to 4 and a level 5 monster that dies in phase 2: the
				// boss shakes within 10 units each frame while explosions go off around it.
				_bossMonster.x = UnityEngine.Random.Range(_bossMonster.x - 10, _bossMonster.x + 10);
				_bossMonster.y = UnityEngine.Random.Range(_bossMonster.y - 10, _bossMonster.y + 10);
				
				_bossSparkTimer -= Time.deltaTime;
				
				if(_bossSparkTimer <= 0)
				{
					float effectX = UnityEngine.Random.Range(_bossMonster.x - 40, _bossMonster.x + 40);
					float effectY = UnityEngine.Random.Range(_bossMonster.y - 40, _bossMonster.y + 40);
					
					// Effect
					_ceffectsController.Effect_New("monster", 8, "enemy-explosion", false, false, 0.05f, effectX, effectY, _bossMonster._colorEffect);
					_ceffectsController.Particles_Blast(_bossMonster._particleType, effectX, effectY, "boss");
					
					CSoundPlayer.PlayWeaponNuke();
	
					_bossSparkTimer = _bossSparkTimerMax + UnityEngine.Random.Range(-0.1f, 0.1f);
					
					if(UnityEngine.Random.value <= 0.25)
					{
						Flash_Start("white");
					}
				}
				
				_bossSummonTimer8 -= Time.deltaTime;

				if(_bossSummonTimer8 <= 0)
				{
					// After _bossSummonTimer8 expires the boss fades over 5 seconds while stage 9
					// keeps the explosions going; the fade's completion and stage 9's own timer
					// can each raise the cleanup stage.
					Tween cTween = new Tween(_bossMonster, 5, new TweenConfig().floatProp("alpha", 0).onComplete(delegate(AbstractTween tween)
					{
						_bossSummonTimer10Switch = true;
					}));
					_tweensGame.Add(cTween);
					Go.addTween(cTween);
					
					_bossSummonTimer8Switch = false;
					_bossSummonTimer9Switch = true;
					
					// Check for trophy: No Libra!
					if(_currentLevel == 5)
					{
						CSoundPlayer.PlayVoiceBossDeath();
						
						// The Libra check counts as failed if any player's vehicle has that type;
						// trophy 4 is given only when none does.
						bool castaway = false;
						
						for(int index = 0; index < _numPlayers; index++)
						{
							if(_cplayers[index]._cvehicle._type == "Libra")
							{
								castaway = true;
							}
						}
						
						if(!castaway)
						{
							_ctrophiesController.IncrementTrophy(4);
						}
					}
				}
			}
		}
		
		if(_bossSummonTimer9Switch)
		{
			// Stage 9 repeats the death shake and explosions until its timer hands over to
			// cleanup.
			_bossMonster.x = UnityEngine.Random.Range(_bossMonster.x - 10, _bossMonster.x + 10);
			_bossMonster.y = UnityEngine.Random.Range(_bossMonster.y - 10, _bossMonster.y + 10);
			
			_bossSparkTimer -= Time.deltaTime;
			
			if(_bossSparkTimer <= 0)
			{
				float effectX = UnityEngine.Random.Range(_bossMonster.x - 40, _bossMonster.x + 40);
				float effectY = UnityEngine.Random.Range(_bossMonster.y - 40, _bossMonster.y + 40);
				
				// Effect
				_ceffectsController.Effect_New("monster", 8, "enemy-explosion", false, false, 0.05f, effectX, effectY, _bossMonster._colorEffect);
				_ceffectsController.Particles_Blast(_bossMonster._particleType, effectX, effectY, "boss");
				
				CSoundPlayer.PlayWeaponNuke();

				_bossSparkTimer = _bossSparkTimerMax + UnityEngine.Random.Range(-0.1f, 0.1f);
				
				if(UnityEngine.Random.value <= 0.25)
				{
					Flash_Start("white");
				}
			}
			
			_bossSummonTimer9 -= Time.deltaTime;

			if(_bossSummonTimer9 <= 0)
			{
				_bossSummonTimer9Switch = false;
				_bossSummonTimer10Switch = true;
			}
		}
		
		// When boss cleanup needed
		if(_bossSummonTimer10Switch)
		{
			// Cleanup hides the boss health display, removes the monster from both the monster
			// list and its container, and sets the end flags for powerups and monsters.
			_cscore.Display_HideBoss();
			
			_cmonsters.Remove(_bossMonster);
			_cmonstersContainer.RemoveChild(_bossMonster);

			_endPowerups = true;
			_endMonsters = true;
			
			_bossSummonTimer10Switch = false;
			
			// Beat the boss! Give trophy.
			if(_currentLevel == 5)
			{
				// Beating level 5 gives a trophy by difficulty: 1 gives trophy 0 up to 4 giving
				// trophy 3; any other difficulty gives none.
				switch(_currentDifficulty)
				{
					case 1: _ctrophiesController.IncrementTrophy(0); break; // Give Bronze
					case 2: _ctrophiesController.IncrementTrophy(1); break;
					case 3: _ctrophiesController.IncrementTrophy(2); break;
					case 4: _ctrophiesController.IncrementTrophy(3); break; // Give Gold
				}
			}
		}
	}
}
