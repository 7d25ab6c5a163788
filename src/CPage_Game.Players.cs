/*
 * Handles, for the game page, per-frame player input, the death and game-over sequence, blinking
 * warning messages, the crosshair, weapon icon placement and the bullet pool. Input is read only
 * on PC and only while some player is alive; the saved "optionsControlsComputer" value picks
 * mouse, keyboard or controller for player 0, and other players always use controllers.
 * CPlayer_Death is called repeatedly: its one-time save work is guarded by _cplayerReset, and
 * after _deathTimer runs out it opens the death menu and sets _cplayerStop. Bullets move between
 * the active list _cbullets and the idle list _cbulletsPool through CBullet_Add, CBullet_Recycle
 * and CBullet_Trim.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CPage_Game : CPage, FMultiTouchableInterface
{
    //////////////////////////////////////////////////
    // CPLAYER FUNCTIONS
    //////////////////////////////////////////////////

    private void CPlayer_CheckInputs()
    {
        // All input is ignored once CPlayer_IsDead reports the game lost, so the death sequence
        // cannot be interrupted by pause or fire keys.
        if (!CPlayer_IsDead())
        {
            // Every branch below is inside this PC check, so on other platforms this method reads
            // no input at all.
            if (Main._platformPC)
            {
                // The keyboard "Pause" binding goes through the HUD pause button handler, so it
                // acts exactly like releasing that button; it is skipped while gameplay is already
                // paused.
                if (!_gameplayPaused && cInput.GetKeyDown("Pause"))
                {
                    _hudController.HandlePauseButtonRelease(_hudController._hudPauseButton);
                }
                bool b_noControls = false;

                if (!b_noControls)
                {
                    for (int i = 0; i < _numPlayers; i++)
                    {
                        // Player 0 checks a controller pause only in controller mode (value 2);
                        // players 1 and up always do. The binding name is built from the joystick
                        // number, e.g. joystick 2 gives "Controller2Pause".
                        if (i > 0 || PlayerPrefs.GetInt("optionsControlsComputer") == 2)
                        {
                            if (!_gameplayPaused && cInput.GetKeyDown("Controller" + _cplayers[i]._joystickNum + "Pause"))
                            {
                                _hudController.HandlePauseButtonRelease(_hudController._hudPauseButton);
                            }
                        }
                    }
                }

                // _isPaused blocks all movement and fire input, while _gameplayPaused, checked
                // inside, only blocks item use.
                if (!_isPaused)
                {
                    for (int i = 0; i < _numPlayers; i++)
                    {
                        if (!_gameplayPaused)
                        {
                            // Values 0 and 1 give player 0 keyboard items and movement, value 2
                            // gives controller items. For example with value 1, player 0 gets
                            // keyboard items, movement and fire, while player 1 gets controller
                            // items and fire and no keyboard movement call.
                            if ((i == 0 && (PlayerPrefs.GetInt("optionsControlsComputer") == 0 || PlayerPrefs.GetInt("optionsControlsComputer") == 1)) || b_noControls)
                            {
                                _cplayers[i].InputKeyboardItems();
                            }
                            else if (i > 0 || PlayerPrefs.GetInt("optionsControlsComputer") == 2 || b_noControls)
                            {
                                // Controller players get no separate movement call in this method;
                                // only items here and fire below.
                                _cplayers[i].InputControllerItems();
                            }
                        }

                        // Movement is read even when _gameplayPaused is set, unlike item input
                        // above.
                        if ((i == 0 && (PlayerPrefs.GetInt("optionsControlsComputer") == 0 || PlayerPrefs.GetInt("optionsControlsComputer") == 1)) || b_noControls)
                        {
                            _cplayers[i].InputKeyboardMovement();
                        }

                        // Value 0 is mouse mode: the crosshair sprite is moved before the mouse
                        // fire input is read in the same frame.
                        if ((i == 0 && PlayerPrefs.GetInt("optionsControlsComputer") == 0) || b_noControls)
                        {
                            _cplayers[i].UpdateCrosshair();
                            _cplayers[i].InputMouseFire();
                        }
                        else if (i == 0 && PlayerPrefs.GetInt("optionsControlsComputer") == 1 || b_noControls)
                        {
                            // Value 1 is keyboard-only mode, so player 0 fires from keys with no
                            // crosshair update.
                            _cplayers[i].InputKeyboardFire();
                        }
                        else if (i > 0 || PlayerPrefs.GetInt("optionsControlsComputer") == 2 || b_noControls)
                        {
                            _cplayers[i].InputControllerFire();
                        }
                    }

                    // Debug keys: digits 0 to 9 spawn one powerup type each at (0, 0), with Left
                    // Shift giving the "normal" variant, Left Alt "gold" and neither an empty
                    // variant. Shift is tested first, so holding both gives "normal".
                    if (Main._debug)
                    {
                        if (Input.GetKeyDown("0"))
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                CPowerup_Create("godhand", 0, 0, "normal");
                            }
                            else if (Input.GetKey(KeyCode.LeftAlt))
                            {
                                CPowerup_Create("godhand", 0, 0, "gold");
                            }
                            else
                            {
                                CPowerup_Create("godhand", 0, 0, "");
                            }
                        }

                        if (Input.GetKeyDown("1"))
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                CPowerup_Create("spread", 0, 0, "normal");
                            }
                            else if (Input.GetKey(KeyCode.LeftAlt))
                            {
                                CPowerup_Create("spread", 0, 0, "gold");
                            }
                            else
                            {
                                CPowerup_Create("spread", 0, 0, "");
                            }
                        }

                        if (Input.GetKeyDown("2"))
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                CPowerup_Create("minigun", 0, 0, "normal");
                            }
                            else if (Input.GetKey(KeyCode.LeftAlt))
                            {
                                CPowerup_Create("minigun", 0, 0, "gold");
                            }
                            else
                            {
                                CPowerup_Create("minigun", 0, 0, "");
                            }
                        }

                        if (Input.GetKeyDown("3"))
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                CPowerup_Create("plasma", 0, 0, "normal");
                            }
                            else if (Input.GetKey(KeyCode.LeftAlt))
                            {
                                CPowerup_Create("plasma", 0, 0, "gold");
                            }
                            else
                            {
                                CPowerup_Create("plasma", 0, 0, "");
                            }
                        }

                        if (Input.GetKeyDown("4"))
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                CPowerup_Create("missile", 0, 0, "normal");
                            }
                            else if (Input.GetKey(KeyCode.LeftAlt))
                            {
                                CPowerup_Create("missile", 0, 0, "gold");
                            }
                            else
                            {
                                CPowerup_Create("missile", 0, 0, "");
                            }
                        }

                        if (Input.GetKeyDown("5"))
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                CPowerup_Create("laser", 0, 0, "normal");
                            }
                            else if (Input.GetKey(KeyCode.LeftAlt))
                            {
                                CPowerup_Create("laser", 0, 0, "gold");
                            }
                            else
                            {
                                CPowerup_Create("laser", 0, 0, "");
                            }
                        }

                        if (Input.GetKeyDown("6"))
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                CPowerup_Create("nuke", 0, 0, "normal");
                            }
                            else if (Input.GetKey(KeyCode.LeftAlt))
                            {
                                CPowerup_Create("nuke", 0, 0, "gold");
                            }
                            else
                            {
                                CPowerup_Create("nuke", 0, 0, "");
                            }
                        }

                        if (Input.GetKeyDown("7"))
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                CPowerup_Create("bomb", 0, 0, "normal");
                            }
                            else if (Input.GetKey(KeyCode.LeftAlt))
                            {
                                CPowerup_Create("bomb", 0, 0, "gold");
                            }
                            else
                            {
                                CPowerup_Create("bomb", 0, 0, "");
                            }
                        }

                        if (Input.GetKeyDown("8"))
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                CPowerup_Create("shield", 0, 0, "normal");
                            }
                            else if (Input.GetKey(KeyCode.LeftAlt))
                            {
                                CPowerup_Create("shield", 0, 0, "gold");
                            }
                            else
                            {
                                CPowerup_Create("shield", 0, 0, "");
                            }
                        }

                        if (Input.GetKeyDown("9"))
                        {
                            if (Input.GetKey(KeyCode.LeftShift))
                            {
                                CPowerup_Create("health", 0, 0, "normal");
                            }
                            else if (Input.GetKey(KeyCode.LeftAlt))
                            {
                                CPowerup_Create("health", 0, 0, "gold");
                            }
                            else
                            {
                                CPowerup_Create("health", 0, 0, "");
                            }
                        }

                        // The backtick key spawns a coin, which has no variant choice.
                        if (Input.GetKeyDown("`"))
                        {
                            CPowerup_Create("coin", 0, 0, "");
                        }


                        // Letter keys spawn one monster type each at (0, 0) with default
                        // arguments.
                        if (Input.GetKeyDown("p"))
                        {
                            CMonster_Create("medipus", 0, 0, "", 0.0f, null, 0);
                        }

                        if (Input.GetKeyDown("m"))
                        {
                            CMonster_Create("slime", 0, 0, "", 0.0f, null, 0);
                        }

                        if (Input.GetKeyDown("g"))
                        {
                            CMonster_Create("buzz", 0, 0, "", 0.0f, null, 0);
                        }

                        if (Input.GetKeyDown("r"))
                        {
                            CMonster_Create("flydaddy", 0, 0, "", 0.0f, null, 0);
                        }

                        if (Input.GetKeyDown("t"))
                        {
                            CMonster_Create("swarmlord", 0, 0, "", 0.0f, null, 0);
                        }

                        if (Input.GetKeyDown("y"))
                        {
                            CMonster_Create("gasbag", 0, 0, "", 0.0f, null, 0);
                        }

                        if (Input.GetKeyDown("u"))
                        {
                            CMonster_Create("gasbaron", 0, 0, "", 0.0f, null, 0);
                        }

                        if (Input.GetKeyDown("i"))
                        {
                            CMonster_Create("shockjockey", 0, 0, "", 0.0f, null, 0);
                        }

                        if (Input.GetKeyDown("o"))
                        {
                            CMonster_Create("stormrider", 0, 0, "", 0.0f, null, 0);
                        }

                        if (Input.GetKeyDown("z"))
                        {
                            CMonster_Create("lizard", 0, 0, "", 0.0f, null, 0);
                        }

                        if (Input.GetKeyDown("x"))
                        {
                            CMonster_Create("salamander", 0, 0, "", 0.0f, null, 0);
                        }

                        if (Input.GetKeyDown("c"))
                        {
                            CMonster_Create("soulcagesilver", 0, 0, "", 0.0f, null, 0);
                        }

                        if (Input.GetKeyDown("v"))
                        {
                            CMonster_Create("soulcagegold", 0, 0, "", 0.0f, null, 0);
                        }

                        if (Input.GetKeyDown("b"))
                        {
                            CMonster_Create("novawasp", 0, 0, "", 0.0f, null, 0);
                        }

                        if (Input.GetKeyDown("n"))
                        {
                            CMonster_Create("novabeetle", 0, 0, "", 0.0f, null, 0);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each player's Death runs on every call, even after the death menu is open; the rest runs
    /// only once all players are dead and until _cplayerStop is set.
    /// </summary>
    public void CPlayer_Death()
    {
        for (int i = 0; i < _numPlayers; i++)
        {
            _cplayers[i].Death();
        }

        if (CPlayer_IsDead() && !_cplayerStop)
        {
            // SaveTime runs on every call during the countdown, not only on the first.
            SaveTime();

            // _cplayerReset makes the save, analytics and HUD work below happen once per death.
            if (!_cplayerReset)
            {
                if (Main._platformPC)
                {
                    // On PC the wave timer is zeroed here, before it is stored, so
                    // "playerDeathTime" below is saved as 0 on PC.
                    _cwaveTimer = 0;

                    for (int i = 0; i < _numPlayers; i++)
                    {
                    }
                }

                if (!_isSurvival)
                {
                    // Campaign deaths send a design event named after the killing monster, e.g.
                    // "Death:slime", with play time, level, wave and difficulty.
                    GA.API.Design.NewEvent("Death:" + _cplayerMonster, _playTimer, _currentLevel, _currentWave, _currentDifficulty);

                    PlayerPrefs.SetInt("playerDeathLevel", _currentLevel);
                    PlayerPrefs.SetInt("playerDeathWave", _currentWave);
                    PlayerPrefs.SetInt("playerDeathDifficulty", _currentDifficulty);
                    PlayerPrefs.SetFloat("playerDeathTime", _cwaveTimer);

                    for (int i = 0; i < _numPlayers; i++)
                    {
                        _cplayers[i].SaveDeath();
                    }

                    // On PC the continue data is kept, with the time reset and each current
                    // player's vehicle health stored.
                    if (Main._platformPC)
                    {
                        PlayerPrefs.SetFloat("playerContinueTime", 0.0f);

                        for (int i = 0; i < _numPlayers; i++)
                        {
                            PlayerPrefs.SetInt("playerContinueHealth" + i, _cplayers[i]._cvehicle._health);
                        }
                    }
                    else
                    {
                        // On other platforms the continue is reset to level 1 wave 1, and all four
                        // player slots are wiped no matter how many players are in the game.
                        PlayerPrefs.SetInt("playerContinue", 2);
                        PlayerPrefs.SetInt("playerDoContinue", 2);
                        PlayerPrefs.SetInt("playerContinueLevel", 1);
                        PlayerPrefs.SetInt("playerContinueWave", 1);
                        PlayerPrefs.SetFloat("playerContinueTime", 0.0f);

                        for (int i = 0; i < 4; i++)
                        {
                            PlayerPrefs.SetInt("playerContinueHealth" + i, 0);
                            PlayerPrefs.SetFloat("playerContinueScore" + i, 0.0f);
                            PlayerPrefs.SetInt("playerContinueNukes" + i, 0);
                            PlayerPrefs.SetInt("playerContinueBombs" + i, 0);
                            PlayerPrefs.SetInt("playerContinueShields" + i, 0);
                        }
                    }

                    // All six boost slots are cleared after a campaign death; survival deaths
                    // leave them alone.
                    PlayerPrefs.SetInt("playerBoost1", 0);
                    PlayerPrefs.SetInt("playerBoost2", 0);
                    PlayerPrefs.SetInt("playerBoost3", 0);
                    PlayerPrefs.SetInt("playerBoost4", 0);
                    PlayerPrefs.SetInt("playerBoost5", 0);
                    PlayerPrefs.SetInt("playerBoost6", 0);
                }
                else
                {
                    // Survival deaths report the survival timer and a wave of 0 instead of the
                    // campaign wave.
                    GA.API.Design.NewEvent("DeathSurvival:" + _cplayerMonster, _survivalTimer, _currentLevel, 0, _currentDifficulty);
                }

                _hudController.HUD_Hide(true);

                _cplayerReset = true;
            }

            // The countdown steps by frame time, so its length is in seconds. For example,
            // starting from 3.0, the game-over voice plays after about one second and the menu
            // opens after three.
            _deathTimer -= Time.deltaTime;

            // _gameOverSound keeps the voice from replaying on each later frame where the timer
            // stays at or below 2.
            if (_deathTimer <= 2.0f && !_gameOverSound)
            {
                CSoundPlayer.PlayVoiceGameOver();

                _gameOverSound = true;
            }

            if (_deathTimer <= 0)
            {
                // Setting _cplayerStop first makes this block, and the whole dead branch, run only
                // once.
                _cplayerStop = true;

                CPlayer_HideCrosshair();

                // The death menu is built with the killing monster so it can be shown on that
                // screen.
                _cmenu = new CMenu(_hudController, "death", 0, 0, _cplayerMonster, "", false);

                // The gutters are moved to the front after the menu is created.
                _gutters.MoveToFront();

                _isDeath = true;
                _cmenu._currentMenu = "death";
                _cmenu.NavSet();
                _cmenu.UpdateNav(true);

                CSoundPlayer.PlayVoiceContinue();
            }
        }
    }

    /// <summary>
    /// Clearing _underCarContainer first means a new message replaces any message still blinking;
    /// the old chains may still run but their labels are gone from the container.
    /// </summary>
    public void CPlayer_ShowMessage(string messageTop, string messageBottom, Color messageColor, string messageFont)
    {
        _underCarContainer.RemoveAllChildren();

        FLabel lblWarningTop = new FLabel(messageFont, messageTop);
        lblWarningTop.alpha = 0;
        lblWarningTop.color = messageColor;
        // The top label hangs from its top edge just under the upper gutter edge; the bottom label
        // sits on its bottom edge just above the lower one.
        lblWarningTop.anchorY = 1;
        lblWarningTop.y = Main._gutterHalfHeight - 75;

        if (Main._platformPC)
        {
            lblWarningTop.y = Main._gutterHalfHeight - 90;
        }

        _underCarContainer.AddChild(lblWarningTop);

        FLabel lblWarningBottom = new FLabel(messageFont, messageBottom);
        lblWarningBottom.alpha = 0;
        lblWarningBottom.color = messageColor;
        lblWarningBottom.anchorY = 0;
        lblWarningBottom.y = -Main._gutterHalfHeight + 20;

        if (Main._platformPC)
        {
            // On PC the bottom label is raised to 80 for one player or three and more; with two
            // players it stays at 20.
            if (_numPlayers == 1 || _numPlayers >= 3)
            {
                lblWarningBottom.y = -Main._gutterHalfHeight + 80;
            }
        }

        _underCarContainer.AddChild(lblWarningBottom);

        // tween1 fades in and tween2 fades out; tween3 also fades out but then removes the label.
        TweenConfig config1 = new TweenConfig().floatProp("alpha", 1.0f, false);
        Tween tween1 = new Tween(lblWarningTop, 0.5f, config1);

        TweenConfig config2 = new TweenConfig().floatProp("alpha", 0.0f, false);
        Tween tween2 = new Tween(lblWarningTop, 0.5f, config2);

        TweenConfig config3 = new TweenConfig().floatProp("alpha", 0.0f, false).onComplete(delegate(AbstractTween tween){
            _underCarContainer.RemoveChild(lblWarningTop);
        });
        Tween tween3 = new Tween(lblWarningTop, 0.5f, config3);

        TweenChain tweenChain1 = new TweenChain();
        // Blinks three times: 0.5 s in, 0.2 s hold, 0.5 s out, 0.1 s gap, ending with the removing
        // fade. Total time is 3 × 0.5 + 3 × 0.5 + 3 × 0.2 + 2 × 0.1 = 3.8 seconds.
        tweenChain1.append(tween1).appendDelay(0.2f).append(tween2).appendDelay(0.1f).append(tween1).appendDelay(0.2f).append(tween2).appendDelay(0.1f).append(tween1).appendDelay(0.2f).append(tween3);
        tweenChain1.play();

        // Both chains are kept in _tweenChainsGame with the page's other game tweens.
        _tweenChainsGame.Add(tweenChain1);


        TweenConfig config4 = new TweenConfig().floatProp("alpha", 1.0f, false);
        Tween tween4 = new Tween(lblWarningBottom, 0.5f, config4);

        TweenConfig config5 = new TweenConfig().floatProp("alpha", 0.0f, false);
        Tween tween5 = new Tween(lblWarningBottom, 0.5f, config5);

        TweenConfig config6 = new TweenConfig().floatProp("alpha", 0.0f, false).onComplete(delegate(AbstractTween tween){
            _underCarContainer.RemoveChild(lblWarningBottom);
        });
        Tween tween6 = new Tween(lblWarningBottom, 0.5f, config6);

        TweenChain tweenChain2 = new TweenChain();
        // Same blink timing as the top label, so both labels appear and vanish together.
        tweenChain2.append(tween4).appendDelay(0.2f).append(tween5).appendDelay(0.1f).append(tween4).appendDelay(0.2f).append(tween5).appendDelay(0.1f).append(tween4).appendDelay(0.2f).append(tween6);
        tweenChain2.play();

        _tweenChainsGame.Add(tweenChain2);
    }

    public void CPlayer_ShowCrosshair()
    {
        // Only control value 0 (mouse) shows a crosshair; keyboard or controller modes hide it
        // instead.
        if (PlayerPrefs.GetInt("optionsControlsComputer") != 0)
        {
            CPlayer_HideCrosshair();
        }
        else
        {
            FAtlasManager _atlasHUD = Futile.atlasManager;

            // Styles 0 to 4 pick "hud-crosshair-1" to "hud-crosshair-5"; any other value keeps the
            // current element.
            if (PlayerPrefs.GetInt("optionsControlsCrosshair") == 0)
            {
                _hudCrosshair.element = _atlasHUD.GetElementWithName("hud-crosshair-1");
            }
            else if (PlayerPrefs.GetInt("optionsControlsCrosshair") == 1)
            {
                _hudCrosshair.element = _atlasHUD.GetElementWithName("hud-crosshair-2");
            }
            else if (PlayerPrefs.GetInt("optionsControlsCrosshair") == 2)
            {
                _hudCrosshair.element = _atlasHUD.GetElementWithName("hud-crosshair-3");
            }
            else if (PlayerPrefs.GetInt("optionsControlsCrosshair") == 3)
            {
                _hudCrosshair.element = _atlasHUD.GetElementWithName("hud-crosshair-4");
            }
            else if (PlayerPrefs.GetInt("optionsControlsCrosshair") == 4)
            {
                _hudCrosshair.element = _atlasHUD.GetElementWithName("hud-crosshair-5");
            }

            // The tint comes from the colour string saved in "optionsReticleColor", converted
            // through CColor.
            _hudCrosshair.color = new CColor(PlayerPrefs.GetString("optionsReticleColor")).color;

            if (Main._platformPC)
            {
                // The system cursor is hidden so only the crosshair sprite marks the aim; both
                // steps are PC only.
                Screen.showCursor = false;
                _hudCrosshair.alpha = 1;
            }
        }
    }

    /// <summary>
    /// Undoes CPlayer_ShowCrosshair on PC: the sprite is made invisible and the system cursor comes
    /// back. It does nothing on other platforms.
    /// </summary>
    public void CPlayer_HideCrosshair()
    {
        if (Main._platformPC)
        {
            _hudCrosshair.alpha = 0;
            Screen.showCursor = true;
        }
    }

    /// <summary>
    /// Hiding moves the icon a full gutter width to the left, off screen. Showing repositions it
    /// only on non-PC platforms, 50 units in from the left or right edge by the
    /// "optionsControlsButtons" value; on PC, or with other values, x is left as it was.
    /// </summary>
    public void CPlayer_UpdateWeaponPosition(FSprite weapon, bool visible)
    {
        if (visible)
        {
            if (!Main._platformPC)
            {
                if (PlayerPrefs.GetInt("optionsControlsButtons") == 0)
                {
                    weapon.x = (-Main._gutterHalfWidth) + 50;
                }
                else if (PlayerPrefs.GetInt("optionsControlsButtons") == 1)
                {
                    weapon.x = Main._gutterHalfWidth - 50;
                }
            }
        }
        else
        {
            weapon.x = -Main._gutterWidth;
        }
    }

    //////////////////////////////////////////////////
    // CBULLET FUNCTIONS
    //////////////////////////////////////////////////

    public void CBullet_Start()
    {
        // Each player's laser beam is anchored at its base and starts invisible.
        for (int i = 0; i < _numPlayers; i++)
        {
            _cplayers[i]._laserBeam.anchorY = 0;
            _cplayers[i]._laserBeam.alpha = 0;

            // _gutterHypo is used as the gutter's diagonal; a beam shorter than that is flagged to
            // be sized to it plus 100, so it can reach across the play area at any angle.
            if (_cplayers[i]._laserBeam.height < Main._gutterHypo)
            {
                _cplayers[i]._laserBeam._setSize = true;
                _cplayers[i]._laserBeam._scale = Main._gutterHypo + 100;
            }

            // Each player gets 8 invisible laser collision sprites, or 14 on PC, stored in
            // _laserColliders.
            for (int j = 0; j < (Main._platformPC == false ? 8 : 14); j++)
            {
                FSprite sprite = new FSprite("collision-laser-1");
                sprite.alpha = 0;
                _cbulletContainer.AddChild(sprite);

                _cplayers[i]._laserColliders.Add(sprite);
            }

            // The beam is added after its colliders, so it is drawn above them.
            _cbulletContainer.AddChild(_cplayers[i]._laserBeam);
        }

        // Ten idle bullets are created at the start so firing does not need to allocate right
        // away.
        for (int i = 0; i < 10; i++)
        {
            CBullet_Add();
        }
    }

    /// <summary>
    /// The cap counts active bullets: 100, or 500 on PC. At the cap no bullet is created; instead
    /// the oldest active bullet, _cbullets[0], is returned to the pool for reuse.
    /// </summary>
    public void CBullet_Add()
    {
        if (_cbullets.Count >= (Main._platformPC == false ? 100 : 500))
        {
            CBullet_Recycle(_cbullets[0]);
        }
        else
        {
            CBullet sprite = new CBullet(0, "normal");
            // New bullets are parked at the far corner (gutter width, gutter height), inactive,
            // until they are taken from the pool.
            sprite.x = Main._gutterWidth;
            sprite.y = Main._gutterHeight;
            sprite._active = false;
            _cbulletContainer.AddChild(sprite);

            _cbulletsPool.Add(sprite);
        }
    }

    public void CBullet_Trim()
    {
        // Walks down from the end so removals do not shift the indexes still to visit, and stops
        // at index 10, keeping the first ten. For example, a pool of 25 loses indexes 24 to 10,
        // fifteen bullets, and keeps ten.
        for (int i = _cbulletsPool.Count - 1; i >= 10; i--)
        {
            // Trimmed bullets are also taken out of the container, so they are no longer drawn.
            _cbulletContainer.RemoveChild(_cbulletsPool[i]);
            _cbulletsPool.Remove(_cbulletsPool[i]);
        }
    }

    public void CBullet_Recycle(CBullet cbullet)
    {
        // Only active bullets are moved, so recycling the same bullet twice never adds it to the
        // pool twice.
        if (cbullet._active)
        {
            cbullet._active = false;
            // The bullet is parked at the same off-screen corner as a new one before it joins the
            // pool again.
            cbullet.x = Main._gutterWidth;
            cbullet.y = Main._gutterHeight;

            _cbullets.Remove(cbullet);
            _cbulletsPool.Add(cbullet);
        }
    }
}
