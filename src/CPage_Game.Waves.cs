/*
 * Runs the wave loop of the game page: CWave_Update, fed frame time, walks two timed spawn lists,
 * one for powerups and one for monsters, speeds both up over time in survival, and decides when a
 * wave is over. When the end countdown runs out it calls CWave_End, which freezes play, opens the
 * wave menu, trims objects and awards wave trophies, then moves the level and wave counters on and
 * saves continue data to PlayerPrefs. CWave_Begin either fades out and reloads the page on a level
 * change or restarts play, and the title tweens from CWave_TitleCreate finish in CWave_CleanUp,
 * which lifts the pause again.
 */
using System;
using UnityEngine;

public partial class CPage_Game : CPage, FMultiTouchableInterface
{
// WAVES
public void CWave_Update ()
{
	// Nothing advances while every player is dead, so the spawn clocks and the end countdown stay
	// frozen until someone is alive.
	if (!CPlayer_IsDead())
	{
		// _cwaveTimer is the wave's running time and is what gets saved as playerContinueTime;
		// _cwaveKillTimer counts seconds since the last spawn, because every spawn below sets it
		// back to 0, and more than 15 of them can end the wave.
		_cwaveTimer += Time.deltaTime;
		_cwaveKillTimer += Time.deltaTime;

		// In story waves the powerup clock runs at real time.
		if (!_isSurvival)
		{
			_cwaveTimerPowerup += Time.deltaTime;
		}
		else 
		{
			// Survival speeds the powerup clock up by 0.25 for each full 90 seconds of
			// _survivalTimer, capped at 5 times from 1440 on. Example: at _survivalTimer 500 the
			// 450 step applies, so a 0.02 second frame adds 0.045.
			if (_survivalTimer >= 1440)
			{ 
				_cwaveTimerPowerup += Time.deltaTime * 5;
			}
			else if (_survivalTimer >= 1350)
			{
				_cwaveTimerPowerup += Time.deltaTime * 4.75f;
			}
			else if (_survivalTimer >= 1260)
			{
				_cwaveTimerPowerup += Time.deltaTime * 4.5f;
			}
			else if (_survivalTimer >= 1170)
			{
				_cwaveTimerPowerup += Time.deltaTime * 4.25f;
			}
			else if (_survivalTimer >= 1080)
			{
				_cwaveTimerPowerup += Time.deltaTime * 4;
			}
			else if (_survivalTimer >= 990)
			{
				_cwaveTimerPowerup += Time.deltaTime * 3.75f;
			}
			else if (_survivalTimer >= 900)
			{
				_cwaveTimerPowerup += Time.deltaTime * 3.5f;
			}
			else if (_survivalTimer >= 810)
			{
				_cwaveTimerPowerup += Time.deltaTime * 3.25f;
			}
			else if (_survivalTimer >= 720)
			{
				_cwaveTimerPowerup += Time.deltaTime * 3;
			}
			else if (_survivalTimer >= 630)
			{
				_cwaveTimerPowerup += Time.deltaTime * 2.75f;
			}
			else if (_survivalTimer >= 540)
			{
				_cwaveTimerPowerup += Time.deltaTime * 2.5f;
			}
			else if (_survivalTimer >= 450)
			{
				_cwaveTimerPowerup += Time.deltaTime * 2.25f;
			}
			else if (_survivalTimer >= 360)
			{
				_cwaveTimerPowerup += Time.deltaTime * 2;
			}
			else if (_survivalTimer >= 270)
			{
				_cwaveTimerPowerup += Time.deltaTime * 1.75f;
			}
			else if (_survivalTimer >= 180)
			{
				_cwaveTimerPowerup += Time.deltaTime * 1.5f;
			}
			else if (_survivalTimer >= 90)
			{
				_cwaveTimerPowerup += Time.deltaTime * 1.25f;
			}
			else
			{
				// Under 90 seconds survival also runs at real time.
				_cwaveTimerPowerup += Time.deltaTime;
			}
		}

		// _cwavepowerupIndex points at the next scheduled entry; entries fire strictly in list
		// order, at most one per frame, and the base list's count decides when the schedule is
		// finished.
		if (_cwavepowerupIndex < _cwavepowerups.Count)
		{
			if (_cwaveTimerPowerup > _cwavepowerups[_cwavepowerupIndex]._time)
			{
				// An entry's _type holds one or more powerup names joined by '|'; one of them is
				// picked at random when the drop is made.
				String[] powerupTypes = _cwavepowerups[_cwavepowerupIndex]._type.Split(char.Parse("|"));

				String powerupTier = String.Empty;

				// Story tiers map "1" to normal and "2" to gold; any other value leaves the tier
				// empty.
				if (!_isSurvival)
				{
					if (_cwavepowerups[_cwavepowerupIndex]._tier == "1")
					{
						powerupTier = "normal";
					}
					else if (_cwavepowerups[_cwavepowerupIndex]._tier == "2")
					{
						powerupTier = "gold";
					}
				}

				if (_isSurvival)
				{
					// Survival rolls which list to draw from: 0.75 and up uses _cwavepowerups4,
					// 0.50 up to 0.75 list 3, 0.25 up to 0.50 list 2, and below 0.25 keeps the
					// base entry already split above.
					CWave cwaveSurvival = null;

					float powerupTierRNG = UnityEngine.Random.value;

					if (powerupTierRNG >= 0.75f)
					{
						// The index is driven by the base list, so it can run past a shorter
						// alternate list; then index and clock both restart at 0 and that list's
						// first entry is used.
						if (_cwavepowerupIndex >= _cwavepowerups4.Count)
						{
							_cwavepowerupIndex = 0;
							_cwaveTimerPowerup = 0;
						}

						cwaveSurvival = _cwavepowerups4[_cwavepowerupIndex];
					}
					else if (powerupTierRNG >= 0.50f)
					{
						if (_cwavepowerupIndex >= _cwavepowerups3.Count)
						{
							_cwavepowerupIndex = 0;
							_cwaveTimerPowerup = 0;
						}

						cwaveSurvival = _cwavepowerups3[_cwavepowerupIndex];
					}
					else if (powerupTierRNG >= 0.25f)
					{
						if (_cwavepowerupIndex >= _cwavepowerups2.Count)
						{
							_cwavepowerupIndex = 0;
							_cwaveTimerPowerup = 0;
						}

						cwaveSurvival = _cwavepowerups2[_cwavepowerupIndex];
					}

					if (cwaveSurvival != null)
					{
						powerupTypes = cwaveSurvival._type.Split(char.Parse("|"));
						// Survival drops get an empty tier whichever list was picked, since the
						// normal and gold mapping above is skipped in survival.
						powerupTier = String.Empty;
					}
				}

				bool spawnPowerup = true;

				// In the boss wave drops are held back until _bossSpawnPowerups is set (Boss_Reset
				// clears it), but the index still advances below, so a held entry is used up.
				if (_currentWave == 5)
				{
					if (!_bossSpawnPowerups)
					{
						spawnPowerup = false;
					}
				}

				if (spawnPowerup)
				{
					CPowerup_Create(powerupTypes[UnityEngine.Random.Range(0, powerupTypes.Length)], 0, 0, powerupTier);

					// On PC each player beyond the first gets a 75% chance of one more drop,
					// re-rolled from the same type list; an extra that rolls godhand is dropped,
					// so only the first drop of an entry can be a godhand. With 4 players one
					// entry can give up to 4 powerups.
					if (Main._platformPC)
					{
						if (_numPlayers >= 2)
						{
							if (UnityEngine.Random.value <= 0.75f)
							{
								string powerupType = powerupTypes[UnityEngine.Random.Range(0, powerupTypes.Length)];

								if (powerupType != "godhand")
								{
									CPowerup_Create(powerupType, 0, 0, powerupTier);
								}
							}
						}

						if (_numPlayers >= 3)
						{
							if (UnityEngine.Random.value <= 0.75f)
							{
								string powerupType = powerupTypes[UnityEngine.Random.Range(0, powerupTypes.Length)];

								if (powerupType != "godhand")
								{
									CPowerup_Create(powerupType, 0, 0, powerupTier);
								}
							}
						}

						if (_numPlayers >= 4)
						{
							if (UnityEngine.Random.value <= 0.75f)
							{
								string powerupType = powerupTypes[UnityEngine.Random.Range(0, powerupTypes.Length)];

								if (powerupType != "godhand")
								{
									CPowerup_Create(powerupType, 0, 0, powerupTier);
								}
							}
						}
					}

					// Only a drop that actually happened resets the idle count, so in a boss wave
					// with drops held back the 15 second count keeps running.
					_cwaveKillTimer = 0;
				}

				_cwavepowerupIndex++;
			}
		}
		else 
		{
			// At the end of the list the boss wave and survival loop back to the first entry with
			// a fresh clock; waves 1-4 instead set _endPowerups, which the end check below needs.
			if (_currentWave == 5 || _isSurvival)
			{
				_cwaveTimerPowerup = 0;
				_cwavepowerupIndex = 0;
			}
			else 
			{
				_endPowerups = true;
			}
		}

		if (!_isSurvival)
		{
			_cwaveTimerMonster += Time.deltaTime;
		}
		else 
		{
			// Same 90 second steps and cap as the powerup clock, so both schedules speed up
			// together.
			if (_survivalTimer >= 1440)
			{ 
				_cwaveTimerMonster += Time.deltaTime * 5;
			}
			else if (_survivalTimer >= 1350)
			{
				_cwaveTimerMonster += Time.deltaTime * 4.75f;
			}
			else if (_survivalTimer >= 1260)
			{
				_cwaveTimerMonster += Time.deltaTime * 4.5f;
			}
			else if (_survivalTimer >= 1170)
			{
				_cwaveTimerMonster += Time.deltaTime * 4.25f;
			}
			else if (_survivalTimer >= 1080)
			{
				_cwaveTimerMonster += Time.deltaTime * 4;
			}
			else if (_survivalTimer >= 990)
			{
				_cwaveTimerMonster += Time.deltaTime * 3.75f;
			}
			else if (_survivalTimer >= 900)
			{
				_cwaveTimerMonster += Time.deltaTime * 3.5f;
			}
			else if (_survivalTimer >= 810)
			{
				_cwaveTimerMonster += Time.deltaTime * 3.25f;
			}
			else if (_survivalTimer >= 720)
			{
				_cwaveTimerMonster += Time.deltaTime * 3;
			}
			else if (_survivalTimer >= 630)
			{
				_cwaveTimerMonster += Time.deltaTime * 2.75f;
			}
			else if (_survivalTimer >= 540)
			{
				_cwaveTimerMonster += Time.deltaTime * 2.5f;
			}
			else if (_survivalTimer >= 450)
			{
				_cwaveTimerMonster += Time.deltaTime * 2.25f;
			}
			else if (_survivalTimer >= 360)
			{
				_cwaveTimerMonster += Time.deltaTime * 2;
			}
			else if (_survivalTimer >= 270)
			{
				_cwaveTimerMonster += Time.deltaTime * 1.75f;
			}
			else if (_survivalTimer >= 180)
			{
				_cwaveTimerMonster += Time.deltaTime * 1.5f;
			}
			else if (_survivalTimer >= 90)
			{
				_cwaveTimerMonster += Time.deltaTime * 1.25f;
			}
			else
			{
				_cwaveTimerMonster += Time.deltaTime;
			}
		}

		// Works like the powerup schedule: same survival list roll and wraparound, same boss wave
		// hold, here through _bossSpawnMonsters.
		if (_cwavemonsterIndex < _cwavemonsters.Count)
		{
			if (_cwaveTimerMonster > _cwavemonsters[_cwavemonsterIndex]._time)
			{
				String[] monsterTypes = _cwavemonsters[_cwavemonsterIndex]._type.Split(char.Parse("|"));

				if (_isSurvival)
				{
					CWave cwaveSurvival = null;

					float monsterTypeRNG = UnityEngine.Random.value;

					if (monsterTypeRNG >= 0.75f)
					{
						if (_cwavemonsterIndex >= _cwavemonsters4.Count)
						{
							_cwavemonsterIndex = 0;
							_cwaveTimerMonster = 0;
						}

						cwaveSurvival = _cwavemonsters4[_cwavemonsterIndex];
					}
					else if (monsterTypeRNG >= 0.50f)
					{
						if (_cwavemonsterIndex >= _cwavemonsters3.Count)
						{
							_cwavemonsterIndex = 0;
							_cwaveTimerMonster = 0;
						}

						cwaveSurvival = _cwavemonsters3[_cwavemonsterIndex];
					}
					else if (monsterTypeRNG >= 0.25f)
					{
						if (_cwavemonsterIndex >= _cwavemonsters2.Count)
						{
							_cwavemonsterIndex = 0;
							_cwaveTimerMonster = 0;
						}

						cwaveSurvival = _cwavemonsters2[_cwavemonsterIndex];
					}

					if (cwaveSurvival != null)
					{
						monsterTypes = cwaveSurvival._type.Split(char.Parse("|"));
					}
				}

				bool spawnMonster = true;

				if (_currentWave == 5)
				{
					if (!_bossSpawnMonsters)
					{
						spawnMonster = false;
					}
				}

				if (spawnMonster)
				{
					String monsterType = monsterTypes[UnityEngine.Random.Range(0, monsterTypes.Length)];

					CMonster_Create(monsterType, 0, 0, String.Empty, 0, null, 0);

					// Extra copies are PC only and skip any type whose name contains "projectile".
					// Difficulty 2, 3 and 4 add a 5%, 10% or 15% chance; any other difficulty adds
					// none.
					if (Main._platformPC && !monsterType.Contains("projectile"))
					{
						float extraSpawnChance = 0;

						switch (_currentDifficulty)
						{
							case 2:
								extraSpawnChance = 0.05f;
								break;
							case 3:
								extraSpawnChance = 0.10f;
								break;
							case 4:
								extraSpawnChance = 0.15f;
								break;
						}

						// One bonus copy at the difficulty chance, never for medipus; then each
						// player beyond the first rolls 25% plus that chance. Example: difficulty
						// 3 with 4 players gives a 10% bonus and three 35% rolls, so up to five
						// monsters from one entry.
						if (UnityEngine.Random.value <= extraSpawnChance && monsterType != "medipus")
						{
							CMonster_Create(monsterType, 0, 0, String.Empty, 0, null, 0);
						}

						if (_numPlayers >= 2)
						{
							if (UnityEngine.Random.value <= 0.25f + extraSpawnChance)
							{
								CMonster_Create(monsterType, 0, 0, String.Empty, 0, null, 0);
							}
						}

						if (_numPlayers >= 3)
						{
							if (UnityEngine.Random.value <= 0.25f + extraSpawnChance)
							{
								CMonster_Create(monsterType, 0, 0, String.Empty, 0, null, 0);
							}
						}

						if (_numPlayers >= 4)
						{
							if (UnityEngine.Random.value <= 0.25f + extraSpawnChance)
							{
								CMonster_Create(monsterType, 0, 0, String.Empty, 0, null, 0);
							}
						}
					}
						
					// The continue time is saved on every monster spawn, not only at wave end.
					PlayerPrefs.SetFloat("playerContinueTime", _cwaveTimer);

					_cwaveKillTimer = 0;
				}

				_cwavemonsterIndex++;
			}
		}
		else 
		{
			if (_currentWave == 5 || _isSurvival)
			{
				_cwaveTimerMonster = 0;
				_cwavemonsterIndex = 0;
			}
			else 
			{
				_endMonsters = true;
			}
		}

		// Waves 1-4 end normally when both schedules are done and no monsters and no powerups are
		// left on screen.
		bool endWave = false;

		if (_currentWave < 5)
		{
			if (_endPowerups && _endMonsters && _cmonsters.Count == 0 && _cpowerups.Count == 0)
			{
				endWave = true;
			}
		}
		else 
		{
			// The boss wave ignores leftover powerups but also needs the boss absent or dead, and
			// on level 5 also needs _bossPhase2.
			if (_endPowerups && _endMonsters && _cmonsters.Count == 0)
			{
				if (_bossMonster == null || _bossMonster._isDead)
				{
					if (_currentLevel < 5 || _bossPhase2)
					{
						endWave = true;
					}
				}
			}
		}

		// More than 15 seconds without a spawn also ends waves 1-4, even with monsters left; in
		// the boss wave that shortcut still waits for the boss to be dead and, on level 5, for
		// phase 2.
		if (_currentWave < 5 && _cwaveKillTimer > 15)
		{
			endWave = true;
		}
		else if (_currentWave == 5)
		{
			if (_bossMonster == null || _bossMonster._isDead)
			{
				if (_cwaveKillTimer > 15)
				{
					if (_currentLevel < 5 || _bossPhase2)
					{
						endWave = true;
					}
				}
			}
		}

		if (endWave)
		{
			if (CPlayer_IsDead())
			{
				endWave = false;
			}
		}

		// Survival never ends through this path.
		if (_isSurvival)
		{
			endWave = false;
		}

		if (endWave)
		{
			// The countdown only runs on frames where the end conditions hold; CWave_Begin refills
			// it to _cwaveEndTimerMax.
			_cwaveEndTimer -= Time.deltaTime;

			if (_cwaveEndTimer <= 0)
			{
				if (_currentWave < 5)
				{
					// CWave_End is called before the counters move, so its menu and analytics see
					// the wave that just finished.
					CWave_End(_currentLevel, _currentWave, _currentLevelName, _currentWaveName, false);

					_currentWave = _currentWave + 1;
				}
				else 
				{
					CWave_End(_currentLevel, _currentWave, _currentLevelName, _currentWaveName, true);

					// After the boss wave play goes to wave 1 of the next level; finishing level 5
					// leaves the level at 5 and sets playerDoEnding, which CWave_Begin turns into
					// the comic page.
					_currentWave = 1;

					if (_currentLevel < 5)
					{
						_currentLevel++;
					}
					else 
					{
						PlayerPrefs.SetInt("playerDoEnding", 1);
					}
				}

				// Continue data points at the next wave to play: ending level 2 wave 5 saves level
				// 3 wave 1. The saved time is 0 because CWave_End has just cleared _cwaveTimer.
				PlayerPrefs.SetInt("playerContinue", 1);
				PlayerPrefs.SetInt("playerContinueLevel", _currentLevel);
				PlayerPrefs.SetInt("playerContinueWave", _currentWave);
				PlayerPrefs.SetFloat("playerContinueTime", _cwaveTimer);

				// Scores and player states are saved per player under indices 0 to _numPlayers -
				// 1.
				for (int i = 0; i < _numPlayers; i++)
				{
					PlayerPrefs.SetFloat("playerContinueScore" + i, _cscore._score[i]);

					_cplayers[i].SaveState();
				}
			}
		}
	}
}

/// <summary>
/// Freezes play for the wave menu; levelName and waveName describe the wave just finished, and
/// changelevel is passed to the menu.
/// </summary>
public void CWave_End(int level, int wave, string levelName, string waveName, bool changelevel = false)
{
	SaveTime();

	// Boss_Reset turns the boss spawn flags off and clears _bossMonster, so the next boss wave
	// starts from its defaults.
	Boss_Reset();

	_gameplayPaused = true;
	_bossPaused = true;

	_hudController.HUD_Hide(false);

	_hudController.HUD_PauseHide();

	CPlayer_HideCrosshair();

	// These events read the per-wave prefs that CWave_Begin zeroes, so they cover only the wave
	// just played.
	GA.API.Design.NewEvent("WaveStats:" + _currentLevel + "-" + _currentWave, _currentDifficulty, PlayerPrefs.GetInt("waveCoins"), PlayerPrefs.GetFloat("waveScore0"), PlayerPrefs.GetInt("waveHits0"));

	GA.API.Design.NewEvent("CoinStats", CryptoPlayerPrefs.GetInt("itemsCoins"), _currentLevel, _currentWave, _currentDifficulty);

	_cmenu = new CMenu(_hudController, "wave", level, wave, levelName, waveName, changelevel);
	_gutters.MoveToFront();

	_isWave = true;

	_cmenu._currentMenu = "wave";
	_cmenu.NavSet();

	CBullet_Trim();
	CPowerup_Trim();
	CMonster_Trim();

	_ceffectsController.CEffects_Trim();

	// All wave clocks and the saved continue time restart at 0 for the next wave.
	_cwaveTimer = 0;

	_cwaveTimerMonster = 0;
	_cwaveTimerPowerup = 0;

	PlayerPrefs.SetFloat("playerContinueTime", 0);

	_cwaveKillTimer = 0;

	CPlayer_SetMovement(false);

	// Each player loses wave weapons, stops firing, ends any running special and drives back to
	// _homePosition over 3 seconds; the tween is also kept in _tweensGame.
	for (int i = 0; i < _numPlayers; i++)
	{
		_cplayers[i].CPowerup_ResetWeapon(true, true);

		_cplayers[i]._cplayerGunner._isShooting = false;

		if (_cplayers[i]._cvehicle._ability)
		{
			_cplayers[i].AbilityEnd();
		}

		Tween t = new Tween(_cplayers[i]._cplayerCarContainer, 3, new TweenConfig()
			.floatProp("x", _cplayers[i]._homePosition.x)
			.floatProp("y", _cplayers[i]._homePosition.y));
		_tweensGame.Add(t);
		Go.addTween(t);

		_cplayers[i].GrindStop();
	}

	// Trophy 14 needs any player still alive with 1 health or under 25%. Example: 2 of 10 health
	// is 20% and counts; 3 of 10 is 30% and does not.
	bool lowHealthCheck = false;

	for (int i = 0; i < _numPlayers; i++)
	{
		float healthPercent = ((float)_cplayers[i]._healthCount / (float)_cplayers[i]._healthCountMax) * 100;

		if (_cplayers[i]._healthCount > 0 && (_cplayers[i]._healthCount == 1 || healthPercent < 25))
		{
			lowHealthCheck = true;
		}

		// When every player is dead the check is cleared, whatever the health values were.
		if (CPlayer_IsDead())
		{
			lowHealthCheck = false;
		}
	}

	if (lowHealthCheck)
	{
		_ctrophiesController.IncrementTrophy(14);
	}

	// Trophies 21 and 22 need every player to still hold at least one shield, or one nuke; a
	// single player with none fails the check.
	bool shieldCheck = true;

	for (int i = 0; i < _numPlayers; i++)
	{
		if (_cplayers[i]._shieldCount <= 0)
		{
			shieldCheck = false;
		}
	}

	if (shieldCheck)
	{
		_ctrophiesController.IncrementTrophy(21);
	}

	bool nukeCheck = true;

	for (int i = 0; i < _numPlayers; i++)
	{
		if (_cplayers[i]._nukeCount <= 0)
		{
			nukeCheck = false;
		}
	}

	if (nukeCheck)
	{
		_ctrophiesController.IncrementTrophy(22);
	}
}

/// <summary>
/// Starts the next wave after the menu; with changelevel it instead fades out and reloads a page.
/// </summary>
public void CWave_Begin(bool changelevel = false)
{
	SaveTime();

	// Health and damage trophy counters restart every wave; the four weapon counters restart only
	// on a level change.
	CryptoPlayerPrefs.SetInt("trophyHealth", 0);
	CryptoPlayerPrefs.SetInt("trophyDamage", 0);

	if (changelevel)
	{
		CryptoPlayerPrefs.SetInt("trophySpread", 0);
		CryptoPlayerPrefs.SetInt("trophyMinigun", 0);
		CryptoPlayerPrefs.SetInt("trophyPlasma", 0);
		CryptoPlayerPrefs.SetInt("trophyMissile", 0);

		// A black overlay scaled by 10 times the resource scale fades to full over 1 second, and
		// only then is the stage cleared and the page switched.
		_black.alpha = 0;
		_black.scale = 10 * Futile.resourceScale;

		stage.AddChild(_black);

		Go.to(_black, 1, new TweenConfig().floatProp("alpha", 1).onComplete(delegate(AbstractTween tween)
		{
			FSoundManager.StopLoopAll();

			PlayerPrefs.SetFloat("playerContinueTime", 0);
			PlayerPrefs.SetInt("playerDoContinue", 1);

			Main.instance.Stage_Clear();

			_isPaused = false;

			// After level 5: the ending flag is cleared, the comic flagged, music 1 started and
			// continue reset to level 1 wave 1 with playerContinue 2 before the comic page opens;
			// otherwise the game page is reopened with playerDoContinue set.
			if (PlayerPrefs.GetInt("playerDoEnding") == 1)
			{
				PlayerPrefs.SetInt("playerComic", 1);
				PlayerPrefs.SetInt("playerDoEnding", 0);
				PlayerPrefs.SetInt("playerContinue", 2);

				CSoundPlayer.PlayMusic(1, false);
				PlayerPrefs.SetInt("playerCurrentMusic", 1);

				PlayerPrefs.SetInt("playerContinueLevel", 1);
				PlayerPrefs.SetInt("playerContinueWave", 1);

				Main.instance.GoToPage(PageType.CPage_Comic);
			}
			else 
			{
				Main.instance.GoToPage(PageType.CPage_Game);
			}
			
		}));
	}
	else 
	{
		// Same level: play resumes here, but CWave_TitleCreate pauses gameplay again until its
		// tweens finish.
		_isWave = false;
		if (Main._platformPC)
			Main._stage.RemoveChild(_cmenu._menuNavCursor);

		CPlayer_SetMovement(true);
		CPlayer_ShowCrosshair();

		CWave_Start(false);

		_croads.Create_PoolsLow();
		
		_croads.CRoad_Layer1();

		CWave_TitleCreate();

		for (int i = 0; i < _numPlayers; i++)
		{
			_cplayers[i].InventoryUpdate();

			// Per-wave stats are zeroed for each player, so the next CWave_End reports only the
			// coming wave.
			PlayerPrefs.SetInt("waveKills" + i, 0);
			PlayerPrefs.SetInt("waveStreak" + i, 0);
			PlayerPrefs.SetFloat("waveScore" + i, 0);
			PlayerPrefs.SetInt("waveHits" + i, 0);
		}

		PlayerPrefs.SetInt("waveCoins", 0);

		// Refill the end countdown so the next wave waits the full delay.
		_cwaveEndTimer = _cwaveEndTimerMax;

	}
}

/// <summary>
/// Shows the level and wave title, then hands over to CWave_CleanUp when the last tween ends.
/// </summary>
public void CWave_TitleCreate()
{
	// The HUD is hidden and gameplay and boss paused while the title plays; CWave_CleanUp lifts
	// this.
	_hudController.HUD_Hide(true);

	_gameplayPaused = true;
	_bossPaused = true;

	// The level name starts one gutter width to the right and slides to 0 at 0.5 s; the wave name
	// fades in at 1.5 s; the title sprite slides in from the left at 2 s; everything leaves at 4
	// s.
	FLabel txtLevel = new FLabel("Aachen_Medium", _currentLevelName);
	txtLevel.x = Main._gutterWidth;
	txtLevel.y = 245;
	_titleContainer.AddChild(txtLevel);

	// Survival replaces the wave name with SURVIVAL.
	FLabel txtWave = new FLabel("Aachen_Small", _currentWaveName);
	if (_isSurvival)
		txtWave.text = "SURVIVAL";
	txtWave.y = 200;
	txtWave.alpha = 0;
	_titleContainer.AddChild(txtWave);

	// The sprite name comes from level and wave, e.g. font-2-3 for level 2 wave 3.
	FSprite font = new FSprite("font-" + _currentLevel + "-" + _currentWave);
	font.anchorY = 1;
	font.x = -Main._gutterWidth;
	font.y = 173;
	_titleContainer.AddChild(font);

	Tween t1 = new Tween(txtLevel, 0.65f, new TweenConfig()
		.setDelay(0.5f)
		.floatProp("x", 0));

	Tween t2 = new Tween(txtWave, 0.35f, new TweenConfig()
		.setDelay(1.5f)
		.floatProp("alpha", 1));

	Tween t4 = new Tween(font, 0.65f, new TweenConfig()
		.setDelay(2)
		.floatProp("x", 0));

	Tween t5 = new Tween(txtLevel, 0.65f, new TweenConfig()
		.setDelay(4)
		.floatProp("x", -Main._gutterWidth));

	Tween t6 = new Tween(txtWave, 0.35f, new TweenConfig()
		.setDelay(4)
		.floatProp("alpha", 0));

	// t7 ends no earlier than the others (4 s delay plus 0.65 s), and its onComplete runs
	// CWave_CleanUp, so cleanup waits until every title piece has left.
	Tween t7 = new Tween(font, 0.65f, new TweenConfig()
		.setDelay(4)
		.floatProp("x", Main._gutterWidth)
		.onComplete(delegate(AbstractTween tween)
		{
			CWave_CleanUp();
		}));

	_tweensGame.Add(t1);
	_tweensGame.Add(t2);

	_tweensGame.Add(t4);

	_tweensGame.Add(t5);
	_tweensGame.Add(t6);
	_tweensGame.Add(t7);

	Go.addTween(t1);
	Go.addTween(t2);

	Go.addTween(t4);

	Go.addTween(t5);
	Go.addTween(t6);
	Go.addTween(t7);
}

public void CWave_CleanUp()
{
	// The HUD comes back only for waves 1-4.
	if (_currentWave < 5)
		_hudController.HUD_Show(true);

	// Children are removed from the last index down so each removal leaves the indices still to
	// visit unchanged.
	for (int i = _titleContainer.GetChildCount() - 1; i >= 0; i--)
	{
		_titleContainer.RemoveChild(_titleContainer.GetChildAt(i));
	}

	_croads.Create_PoolsHigh();

	// In wave 5 gameplay stays paused and players are not set shooting here; _bossPaused is lifted
	// below for every wave.
	if (_currentWave != 5)
	{
		_gameplayPaused = false;

		for (int i = 0; i < _numPlayers; i++)
		{
			_cplayers[i]._cplayerGunner._isShooting = true;
		}
	}

	_bossPaused = false;
}

// PLAYERS
public void CPlayer_Start()
{
	for (int i = 0; i < _numPlayers; i++)
	{
		_cplayers[i].HealthUpdate();

		_cplayers[i].InventoryUpdate();
	}

	// The crosshair shows on PC, or elsewhere when optionsControlsComputer is 0; its color comes
	// from the optionsReticleColor pref.
	if (Main._platformPC || PlayerPrefs.GetInt("optionsControlsComputer") == 0)
	{
		_hudCrosshair.color = new CColor(PlayerPrefs.GetString("optionsReticleColor"), 1).color;

		CPlayer_ShowCrosshair();
	}
		
	_psSmokeEmitter.shouldNewParticlesOverwriteExistingParticles = true;
}

public bool CPlayer_IsDead()
{
	// True only when every player is dead; with _numPlayers 0 the loop does nothing and it returns
	// true.
	bool allDead = true;

	for (int i = 0; i < _numPlayers; i++)
	{
		if (!_cplayers[i]._cplayerDead)
		{
			allDead = false;
		}
	}

	return allDead;
}

private void CPlayer_SetMovement(bool canMove)
{
	for (int i = 0; i < _numPlayers; i++)
	{
		_cplayers[i]._canMove = canMove;
	}
}

private void CPlayer_SetShooting(bool isShooting)
{
	for (int i = 0; i < _numPlayers; i++)
	{
		_cplayers[i]._cplayerGunner._isShooting = isShooting;
	}
}

public void CPlayer_AllowRotation()
{
	// While rotation is blocked the timer counts down by frame time; at 0 rotation is allowed
	// again and the timer is refilled to _allowRotationTime for the next block.
	if (!_allowRotation)
	{
		_allowRotationTimer -= Time.deltaTime;

		if (_allowRotationTimer <= 0)
		{
			_allowRotation = true;
			_allowRotationTimer = _allowRotationTime;
		}
	}
}

// BOSS
private void Boss_Reset()
{
	// Restores the boss state to its start values: summon timers to their max with only the first
	// switch on, no boss, clones or fireball, and both spawn flags off so wave 5 schedules hold
	// back until they are set.
	_bossStart = true;

	_bossSmall = null;

	_bossSummon = null;

	_bossFireball = null;

	_txtBossTalk = String.Empty;

	_bossTalkTimer = _bossTalkTime;

	_bossTalkCount = 0;

	_bossSummonTimer1 = _bossSummonTimer1Max;
	_bossSummonTimer1Switch = true;

	_bossSummonTimer2 = _bossSummonTimer2Max;
	_bossSummonTimer2Switch = false;

	_bossSummonTimer3 = _bossSummonTimer3Max;
	_bossSummonTimer3Switch = false;

	_bossSummonTimer4 = _bossSummonTimer4Max;
	_bossSummonTimer4Switch = false;

	_bossSummonTimer5 = _bossSummonTimer5Max;
	_bossSummonTimer5Switch = false;

	_bossSummonTimer6 = _bossSummonTimer6Max;
	_bossSummonTimer6Switch = false;

	_bossSummonTimer7 = _bossSummonTimer7Max;
	_bossSummonTimer7Switch = false;

	_bossSummonTimer8 = _bossSummonTimer8Max;
	_bossSummonTimer8Switch = false;

	_bossSummonTimer9 = _bossSummonTimer9Max;
	_bossSummonTimer9Switch = false;

	_bossSummonTimer10Switch = false;

	_bossSparkTimer = _bossSparkTimerMax;

	_bossSpawnPowerups = false;
	_bossSpawnMonsters = false;

	_bossMonster = null;

	_bossClone1 = null;

	_bossClone2 = null;

	_bossClone3 = null;
		
	_bossClone1Switch = false;
	_bossClone2Switch = false;
	_bossClone3Switch = false;

	// The damage timer starts from _bossDamageTimer1 and phase 1 is on again.
	_bossDamageTimer = _bossDamageTimer1;

	_bossPhase1 = true;

	_bossSkipEffects = false;
	_bossCanSkip = false;
	_bossPlayerDamage = false;
}

/// <summary>
/// Moves the level 5 boss away, marks it inactive and sets its next shot and move timers from its
/// health.
/// </summary>
private void Boss5_Teleport()
{
	// Particles burst at the old spot before the boss is parked at (_gutterWidth, _gutterHeight).
	_ceffectsController.Particles_Blast(_bossMonster._particleType, _bossMonster.x, _bossMonster.y, "big", 0, 0);

	_bossMonster.x = Main._gutterWidth;
	_bossMonster.y = Main._gutterHeight;
	_bossMonster._active = false;

	// Lower health gives shorter timers: 75% or less uses 0.80 of max, 50% or less 0.65, 25% or
	// less 0.50. Example: 40 of 100 health takes the 50% branch, so a 2 second shot max becomes
	// 1.3.
	if (_bossMonster._health <= _bossMonster._healthMax * 0.25f)
	{
		_bossShotTimer = _bossShotTimerMax * 0.50f;
		_bossMoveTimer = _bossMoveTimerMax * 0.50f;
	}
	else if (_bossMonster._health <= _bossMonster._healthMax * 0.50f)
	{
		_bossShotTimer = _bossShotTimerMax * 0.65f;
		_bossMoveTimer = _bossMoveTimerMax * 0.65f;
	}
	else if (_bossMonster._health <= _bossMonster._healthMax * 0.75f)
	{
		_bossShotTimer = _bossShotTimerMax * 0.80f;
		_bossMoveTimer = _bossMoveTimerMax * 0.80f;
	}
	else 
	{
		_bossShotTimer = _bossShotTimerMax;
		_bossMoveTimer = _bossMoveTimerMax;
	}

	Flash_Start("white", 0, 0);
}
}
