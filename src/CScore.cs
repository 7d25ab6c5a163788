/*
 * Builds and updates the per-player game HUD, keeping each player's score, multiplier level and
 * multiplier progress in lists indexed by player number. Changes go through Score_Update and
 * ScoreMultiplier_UpdateLabels, which redraw the labels and bars and copy values into PlayerPrefs
 * for continues, best times and high scores. Floating text is made by CScorePopup_Create; each
 * CScorePopup rises, grows and fades in its own Redraw and flags itself, and CScorePopup_Update
 * must then be called to detach flagged ones. CSpeechBubble follows a player's car and runs a
 * tween chain that opens it, holds it, shrinks it and flags it for removal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CScore {

    CPage_Game _game;
    bool _platformPC = false;
    int _numPlayers;

    /// <summary>
    /// Running score per player; the constructor may preload it from the continue keys in
    /// PlayerPrefs.
    /// </summary>
    public List<float> _score = new List<float>();

    // Display Elements
    public List<FLabel> _lblScore = new List<FLabel>();
    public List<FLabel> _lblMultiplierNumber = new List<FLabel>();
    public List<FLabel> _lblScoreNumber = new List<FLabel>();
    List<CScorePopup> _cscorepopups = new List<CScorePopup>();
    public FContainer _cscorepopupsContainer = new FContainer();
    public List<FLabel> _lblHealth = new List<FLabel>();
    public List<FLabel> _lblMultiplier = new List<FLabel>();
    public FContainer _displayBossContainer = new FContainer();
    public FContainer _displayContainer = new FContainer();
    public List<FContainer> _hudDisplayContainer = new List<FContainer>();
    public List<FSprite> _hudDisplay = new List<FSprite>();
    public List<FSprite> _hudDisplaySpecial = new List<FSprite>();
    public List<FSprite> _hudHealthBar = new List<FSprite>();
    public List<FSprite> _hudMultiplierBar1 = new List<FSprite>();
    public List<FSprite> _hudMultiplierBar2 = new List<FSprite>();
    public List<FSprite> _hudMultiplierBar3 = new List<FSprite>();
    public List<FSprite> _hudMultiplierBar4 = new List<FSprite>();
    public List<FSprite> _hudMultiplierBar5 = new List<FSprite>();
    /// <summary>
    /// Full width of one multiplier bar in pixels; it drops to 105 when the constructor subtracts
    /// offsetWide.
    /// </summary>
    float _hudMultiplierBarWidth = 201;
    public List<FSprite> _hudPowerupBar = new List<FSprite>();
    public List<FSprite> _hudPowerupBar2 = new List<FSprite>();
    /// <summary>
    /// Full powerup bar width; 440, or 344 after the wide offset.
    /// </summary>
    float _hudPowerupBarWidth = 440;

    FLabel _lblBossHealth = new FLabel("Eurostile_HUD", "BOSS");
    FSprite _hudBossDisplay = new FSprite("hud-container-2");
    FSprite _hudBossHealthBar = new FSprite("hud-containerbar-1");
    /// <summary>
    /// Full boss health bar width; the bar's x is placed so that its right end sits 13 px inside
    /// the screen edge.
    /// </summary>
    float _hudBossWidth = 220;
    /// <summary>
    /// Full player health bar width; 386, or 290 after the wide offset.
    /// </summary>
    float _hudBarWidth = 386;

    // Multiplier logic
    public List<int> _scoreMultiplier = new List<int>();
    public int _scoreMultiplierMax = 5;
    /// <summary>
    /// Progress toward the next multiplier level; it goes back to 0 when it reaches
    /// _scoreMultiplierCountMax.
    /// </summary>
    public List<int> _scoreMultiplierCount = new List<int>();
    public int _scoreMultiplierCountMax = 100;

    /// <summary>
    /// _game._cplayers must already hold a vehicle for every index below numPlayers, because the
    /// constructor reads each car's colour.
    /// </summary>
    public CScore(CPage_Game game, bool platformPC, int numPlayers) {
        _game = game;
        _platformPC = platformPC;
        _numPlayers = numPlayers;
        float offsetWide  = 96;
        bool iPad = false;

        // detect ipad
        if(Main._platformPC) {
            iPad = true;
            // offset hud width
            _hudBarWidth -= offsetWide;
            _hudMultiplierBarWidth -= offsetWide;
            _hudPowerupBarWidth -= offsetWide;
        }

        // setup hud containers
        for(int i = 0; i < _numPlayers; i++) {
            _score.Add(0);
            // grab scores from continue
            if(PlayerPrefs.GetInt("playerContinue") == 1) {
                _score[i] = PlayerPrefs.GetFloat("playerContinueScore"+i);
            }
            _scoreMultiplier.Add(1);
            _scoreMultiplierCount.Add(0);

            if(iPad) {
                _hudDisplay.Add(new FSprite("hud-container-3"));
            } else {
                _hudDisplay.Add(new FSprite("hud-container-1"));
            }
            if(Main._platformPC) {
                _hudDisplaySpecial.Add(new FSprite("hud-container-special"));
            } else {
                _hudDisplaySpecial.Add(new FSprite("hud-container-special-2"));
            }
            _hudDisplayContainer.Add(new FContainer());
            // Players take corners in order: 0 top-left, 1 top-right, 2 bottom-left, 3
            // bottom-right, each inset 10 px. Sprites use anchor (0,1), so the right corners
            // subtract the sprite width and the bottom corners add its height. Indices above 3
            // match no case and keep the container's initial position.
            switch(i) {
                case 0: _hudDisplayContainer[i].x = -Main._gutterHalfWidth+10; _hudDisplayContainer[i].y = (Main._gutterHalfHeight-10); break;
                case 1: _hudDisplayContainer[i].x = (Main._gutterHalfWidth-_hudDisplay[i].width-10); _hudDisplayContainer[i].y = (Main._gutterHalfHeight-10); break;
                case 2: _hudDisplayContainer[i].x = -Main._gutterHalfWidth+10; _hudDisplayContainer[i].y = -Main._gutterHalfHeight + _hudDisplay[i].height+10; break;
                case 3: _hudDisplayContainer[i].x = (Main._gutterHalfWidth-_hudDisplay[i].width-10); _hudDisplayContainer[i].y = -Main._gutterHalfHeight + _hudDisplay[i].height+10; break;
            }
            _hudDisplay[i].anchorX = 0;
            _hudDisplay[i].anchorY = 1;
            _hudDisplayContainer[i].AddChild(_hudDisplay[i]);
            _hudDisplaySpecial[i].anchorX = _hudDisplay[i].anchorX;
            _hudDisplaySpecial[i].anchorY = _hudDisplay[i].anchorY;
            // The special overlay takes the player's car colour and starts invisible; nothing in
            // this class makes it visible.
            _hudDisplaySpecial[i].color = _game._cplayers[i]._cvehicle._car.color;
            _hudDisplaySpecial[i].alpha = 0;
            _hudDisplayContainer[i].AddChild(_hudDisplaySpecial[i]);

            _hudHealthBar.Add(new FSprite("hud-containerbar-1"));
            _hudHealthBar[i].anchorX = 0;
            _hudHealthBar[i].anchorY = 1;
            _hudHealthBar[i].x = 57;
            _hudHealthBar[i].y = -3;
            if(_platformPC) {
                _hudHealthBar[i].color = _game._cplayers[i]._cvehicle._car.color;
            } else {
                _hudHealthBar[i].color = new CColor("muscle").color;
            }
            _hudDisplayContainer[i].AddChild(_hudHealthBar[i]);

            // The five multiplier bars share one position. Each is added after the last, so higher
            // levels draw on top. All start at zero width, and ScoreMultiplier_UpdateLabels
            // decides which ones show.
            _hudMultiplierBar1.Add(new FSprite("hud-containerbar-1"));
            _hudMultiplierBar1[i].anchorX = 0;
            _hudMultiplierBar1[i].anchorY = 1;
            _hudMultiplierBar1[i].x = 57;
            _hudMultiplierBar1[i].y = -29;
            _hudMultiplierBar1[i].scaleX = 0;
            _hudMultiplierBar1[i].color = new CColor("multi1").color;
            _hudDisplayContainer[i].AddChild(_hudMultiplierBar1[i]);
            _hudMultiplierBar2.Add(new FSprite("hud-containerbar-1"));
            _hudMultiplierBar2[i].anchorX = 0;
            _hudMultiplierBar2[i].anchorY = 1;
            _hudMultiplierBar2[i].x = 57;
            _hudMultiplierBar2[i].y = -29;
            _hudMultiplierBar2[i].scaleX = 0;
            _hudMultiplierBar2[i].color = new CColor("multi2").color;
            _hudDisplayContainer[i].AddChild(_hudMultiplierBar2[i]);
            _hudMultiplierBar3.Add(new FSprite("hud-containerbar-1"));
            _hudMultiplierBar3[i].anchorX = 0;
            _hudMultiplierBar3[i].anchorY = 1;
            _hudMultiplierBar3[i].x = 57;
            _hudMultiplierBar3[i].y = -29;
            _hudMultiplierBar3[i].scaleX = 0;
            _hudMultiplierBar3[i].color = new CColor("multi3").color;
            _hudDisplayContainer[i].AddChild(_hudMultiplierBar3[i]);
            _hudMultiplierBar4.Add(new FSprite("hud-containerbar-1"));
            _hudMultiplierBar4[i].anchorX = 0;
            _hudMultiplierBar4[i].anchorY = 1;
            _hudMultiplierBar4[i].x = 57;
            _hudMultiplierBar4[i].y = -29;
            _hudMultiplierBar4[i].scaleX = 0;
            _hudMultiplierBar4[i].color = new CColor("multi4").color;
            _hudDisplayContainer[i].AddChild(_hudMultiplierBar4[i]);
            _hudMultiplierBar5.Add(new FSprite("hud-containerbar-1"));
            _hudMultiplierBar5[i].anchorX = 0;
            _hudMultiplierBar5[i].anchorY = 1;
            _hudMultiplierBar5[i].x = 57;
            _hudMultiplierBar5[i].y = -29;
            _hudMultiplierBar5[i].scaleX = 0;
            _hudMultiplierBar5[i].color = new CColor("multi5").color;
            _hudDisplayContainer[i].AddChild(_hudMultiplierBar5[i]);

            _lblHealth.Add(new FLabel("Eurostile_HUD", "LIFE"));
            _lblHealth[i].anchorX = 0;
            _lblHealth[i].anchorY = 1;
            _lblHealth[i].x = 4;
            _lblHealth[i].y = -5;
            _hudDisplayContainer[i].AddChild(_lblHealth[i]);

            _lblMultiplier.Add(new FLabel("Eurostile_HUD", "MULTI"));
            _lblMultiplier[i].anchorX = 0;
            _lblMultiplier[i].anchorY = 1;
            _lblMultiplier[i].x = 4;
            _lblMultiplier[i].y = -31;
            _hudDisplayContainer[i].AddChild(_lblMultiplier[i]);
            _lblMultiplierNumber.Add(new FLabel("Eurostile_HUD", "X1"));
            _lblMultiplierNumber[i].anchorX = 0;
            _lblMultiplierNumber[i].anchorY = 1;
            _lblMultiplierNumber[i].x = 281;
            _lblMultiplierNumber[i].y = -31;
            _lblMultiplierNumber[i].alignment = FLabelAlignment.Right;
            _hudDisplayContainer[i].AddChild(_lblMultiplierNumber[i]);
            // Right-side labels move left by offsetWide to stay aligned with the narrower bars.
            if(iPad) {
                _lblMultiplierNumber[i].x -= offsetWide;
            }

            _lblScore.Add(new FLabel("Eurostile_HUD", "SCORE"));
            // In survival mode the number label shows elapsed time (see Score_Update), so the
            // caption changes to match.
            if(_game._isSurvival) {
                _lblScore[i].text = "TIME";
            }
            _lblScore[i].anchorX = 0;
            _lblScore[i].anchorY = 1;
            _lblScore[i].x = 295;
            _lblScore[i].y = -31;
            _hudDisplayContainer[i].AddChild(_lblScore[i]);
            if(iPad) {
                _lblScore[i].x -= offsetWide;
            }

            _lblScoreNumber.Add(new FLabel("Eurostile_HUD", "0"));
            _lblScoreNumber[i].anchorX = 0;
            _lblScoreNumber[i].anchorY = 1;
            _lblScoreNumber[i].x = 442;
            _lblScoreNumber[i].y = -31;
            _lblScoreNumber[i].alignment = FLabelAlignment.Right;
            _hudDisplayContainer[i].AddChild(_lblScoreNumber[i]);
            if(iPad) {
                _lblScoreNumber[i].x -= offsetWide;
            }

            // Powerup bars exist only when _platformPC; otherwise the lists stay empty, so every
            // powerup method checks the flag before indexing.
            if(_platformPC) {
                _hudPowerupBar.Add(new FSprite("hud-containerbar-1"));
                _hudPowerupBar[i].anchorX = 0;
                _hudPowerupBar[i].anchorY = 1;
                _hudPowerupBar[i].x = 4;
                _hudPowerupBar[i].y = -52;
                _hudPowerupBar[i].width = _hudPowerupBarWidth;
                _hudPowerupBar[i].scaleY = 0.5f*Futile.resourceScale;
                _hudPowerupBar[i].alpha = 0;
                _hudDisplayContainer[i].AddChild(_hudPowerupBar[i]);
                _hudPowerupBar2.Add(new FSprite("hud-containerbar-1"));
                _hudPowerupBar2[i].anchorX = 0;
                _hudPowerupBar2[i].anchorY = 1;
                _hudPowerupBar2[i].x = 4;
                _hudPowerupBar2[i].y = -63;
                _hudPowerupBar2[i].width = _hudPowerupBarWidth;
                _hudPowerupBar2[i].scaleY = 0.5f*Futile.resourceScale;
                _hudPowerupBar2[i].alpha = 0;
                _hudDisplayContainer[i].AddChild(_hudPowerupBar2[i]);

                // With several players, the top players' powerup bars move below the HUD (y
                // -100/-111) and the bottom players' bars move above it (y 60/71).
                if(_numPlayers > 1) {
                    switch(i) {
                        case 0: case 1: _hudPowerupBar[i].x = 4; _hudPowerupBar[i].y = -100; _hudPowerupBar2[i].x = 4; _hudPowerupBar2[i].y = -111; break;
                        case 2: case 3: _hudPowerupBar[i].x = 4; _hudPowerupBar[i].y = 60; _hudPowerupBar2[i].x = 4; _hudPowerupBar2[i].y = 71; break;
                    }
                }
            }

            _displayContainer.AddChild(_hudDisplayContainer[i]);
        }
        // The boss bar is built only for a single player with _platformPC. It starts hidden
        // through the container alpha and is shown by Display_ShowBoss.
        if(_platformPC && _numPlayers == 1) {
            _hudBossDisplay.anchorX = 1;
            _hudBossDisplay.anchorY = 1;
            _hudBossDisplay.x = Main._gutterHalfWidth-10;
            _hudBossDisplay.y = Main._gutterHalfHeight-10;
            _displayBossContainer.AddChild(_hudBossDisplay);

            _hudBossHealthBar.anchorX = 0;
            _hudBossHealthBar.anchorY = 1;
            // Example: the bar starts at gutterHalfWidth-233 and spans 220 px, so its right end is
            // at gutterHalfWidth-13.
            _hudBossHealthBar.x = Main._gutterHalfWidth-13-_hudBossWidth;
            _hudBossHealthBar.y = Main._gutterHalfHeight-13;
            _hudBossHealthBar.width = _hudBossWidth;
            _hudBossHealthBar.color = new CColor("red").color;
            _displayBossContainer.AddChild(_hudBossHealthBar);

            _lblBossHealth.anchorX = 0;
            _lblBossHealth.anchorY = 1;
            _lblBossHealth.x = Main._gutterHalfWidth-290;
            _lblBossHealth.y = Main._gutterHalfHeight-15;
            _displayBossContainer.AddChild(_lblBossHealth);

            _displayBossContainer.alpha = 0;
            _displayContainer.AddChild(_displayBossContainer);
        }

        // add hud to game
        if(PlayerPrefs.GetInt("optionsDisplayScore") == 0) {
            _game._flabelContainer.AddChild(_displayContainer);
        }
    }

    // Display Updater -----------------------------
    public void Display_UpdatePowerupBar(int player, float timer, float max, bool second = false) {
        if(_platformPC) {
            if(timer <= 0) {
                Display_HidePowerupBar(player, second);
            } else {
                float pct = timer/max;
                if(second) {
                    _hudPowerupBar2[player].width = _hudPowerupBarWidth*pct;
                } else {
                    _hudPowerupBar[player].width = _hudPowerupBarWidth*pct;
                }
            }
        }
    }
    /// <summary>
    /// Only colour and alpha change here; the width stays as it was until the next
    /// Display_UpdatePowerupBar call.
    /// </summary>
    public void Display_ShowPowerupBar(int player, Color color, bool second = false) {
        if(_platformPC) {
            if(second) {
                _hudPowerupBar2[player].color = color;
                _hudPowerupBar2[player].alpha = 1;
            } else {
                _hudPowerupBar[player].color = color;
                _hudPowerupBar[player].alpha = 1;
            }
        }
    }
    public void Display_HidePowerupBar(int player, bool second = false) {
        if(_platformPC) {
            if(second) {
                _hudPowerupBar2[player].alpha = 0;
            } else {
                _hudPowerupBar[player].alpha = 0;
            }
        }
    }

    /// <summary>
    /// The float casts avoid integer division, which would give 0 for any health below max.
    /// </summary>
    public void Display_UpdateHealth(int health, int max, int player) {
        float pct = (float)health/(float)max;
        // Colour bands apply only when Main._platformPC is false; e.g. 30/100 = 0.3 falls in the
        // "orange-red" band.
        if(!Main._platformPC) {
            if(pct < 0.2f) {
                _hudHealthBar[player].color = new CColor("red").color;
            } else if(pct < 0.4f) {
                _hudHealthBar[player].color = new CColor("orange-red").color;
            } else if(pct < 0.6f) {
                _hudHealthBar[player].color = new CColor("yellow").color;
            } else if(pct < 0.8f) {
                _hudHealthBar[player].color = new CColor("pea").color;
            } else {
                _hudHealthBar[player].color = new CColor("muscle").color;
            }
        }
        // Zero or negative health collapses the bar through scaleX; otherwise width is
        // proportional, e.g. 50/100 on 386 gives 193 px.
        if(health <= 0) {
            _hudHealthBar[player].scaleX = 0;
        } else {
            _hudHealthBar[player].width = _hudBarWidth*pct;
        }
    }

    /// <summary>
    /// Same scaling as the player bar, but only when _platformPC, the only case in which the boss
    /// bar was built.
    /// </summary>
    public void Display_UpdateBossHealth(float health, float max) {
        if(_platformPC) {
            if(health <= 0) {
                _hudBossHealthBar.scaleX = 0;
            } else {
                float pct = health/max;
                _hudBossHealthBar.width = _hudBossWidth*pct;
            }
        }
    }

    public void Display_ShowBoss() {
        if(_platformPC) {
            _displayBossContainer.alpha = 1;
        }
    }

    public void Display_HideBoss() {
        if(_platformPC) {
            _displayBossContainer.alpha = 0;
        }
    }

    // Scoring and popups -------------------------------
    public void SetScore(float points, int player) {
        _score[player] = points;
        Score_Update(player);
    }
    /// <summary>
    /// Clears both the displayed score and the per-wave running total kept in PlayerPrefs.
    /// </summary>
    public void ResetScore(int player) {
        PlayerPrefs.SetFloat("waveScore"+player, 0);
        _score[player] = 0;
        Score_Update(player);
    }
    public void IncrementScore(float points, int player) {
        // store plays score to calc survival score
        PlayerPrefs.SetFloat("waveScore"+player, PlayerPrefs.GetFloat("waveScore"+player)+points*_scoreMultiplier[player]);
        _score[player] += points*_scoreMultiplier[player];
        Score_Update(player);
        // Trophy 13 is requested on every increment once the score is at or above 300000, not only
        // on the first crossing.
        if(_score[player] >= 300000) {
            _game._ctrophiesController.IncrementTrophy(13);
        }
    }
    /// <summary>
    /// Refreshes one player's label and updates stored records; all the score methods call it after
    /// changing _score.
    /// </summary>
    public void Score_Update(int player) {
        if(_game._isSurvival) {
            // Formats survival time as minutes:seconds, e.g. 125.7 s gives "2:05".
            TimeSpan t = TimeSpan.FromSeconds(_game._survivalTimer);
            _lblScoreNumber[player].text = string.Format("{0}:{1:D2}", (int)t.TotalMinutes, t.Seconds);
            // The best time is stored per level. The popup shows only while
            // "playerHighSurvivalPop" is 0, and then the flag is set so later records do not
            // repeat it.
            if(_game._survivalTimer > PlayerPrefs.GetFloat("playerSurvivalTime"+_game._currentLevel)) {
                PlayerPrefs.SetFloat("playerSurvivalTime"+_game._currentLevel, _game._survivalTimer);
                if(PlayerPrefs.GetInt("playerHighSurvivalPop") == 0) {
                    CScorePopup_Create(0, _game._cplayers[player]._cplayerCarContainer.x, _game._cplayers[player]._cplayerCarContainer.y, false, "NEW BEST TIME!");
                    PlayerPrefs.SetInt("playerHighSurvivalPop", 1);
                }
            }
        } else {
            // Thousands-separated with no decimals, e.g. 1234567 shows "1,234,567".
            _lblScoreNumber[player].text = _score[player].ToString("#,##0");

            // store score in playerprefs for continue
            PlayerPrefs.SetFloat("playerContinueScore"+player, _score[player]);
            // high score?
            if(_score[player] > PlayerPrefs.GetFloat("playerHighScore")) {
                PlayerPrefs.SetFloat("playerHighScore", _score[player]);
                if(PlayerPrefs.GetInt("playerHighScorePop") == 0) {
                    CScorePopup_Create(0, _game._cplayers[player]._cplayerCarContainer.x, _game._cplayers[player]._cplayerCarContainer.y, false, "NEW HIGH SCORE!");
                    PlayerPrefs.SetInt("playerHighScorePop", 1);
                }

            }
        }
    }

    /// <summary>
    /// Drops the multiplier by one level and keeps its progress count, e.g. X3 with count 40
    /// becomes X2 with 40%. Already at X1, it clears the progress instead. The sound and popup
    /// happen only when a level is actually lost.
    /// </summary>
    public void ScoreMultiplier_Reset(CPlayer player) {
        if(_scoreMultiplier[player._playerNum] > 1) {
            CSoundPlayer.PlayPlayerMultiplierLost();
            CScorePopup_Create(0, player._cplayerCarContainer.x, player._cplayerCarContainer.y, false, "MULTIPLIER LOST!");
        }
        
        if(_scoreMultiplier[player._playerNum] > 1) {
            _scoreMultiplier[player._playerNum]--;
        } else {
            _scoreMultiplierCount[player._playerNum] = 0;
        }
        ScoreMultiplier_UpdateLabels(player._playerNum);
    }

    /// <summary>
    /// Returns the player straight to X1 with no progress, with no sound or popup.
    /// </summary>
    public void ScoreMultiplier_Clear(CPlayer player) {
        _scoreMultiplier[player._playerNum] = 1;
        _scoreMultiplierCount[player._playerNum] = 0;
        ScoreMultiplier_UpdateLabels(player._playerNum);
    }

    /// <summary>
    /// Does nothing at the maximum level. Otherwise it adds multiPoints; e.g. count 90 plus 25
    /// gives 115, which is at least 100, so the level rises and the count resets to 0, dropping the
    /// extra 15. The default of 0 only refreshes the bars.
    /// </summary>
    public void ScoreMultiplier_Build(CPlayer player, int multiPoints = 0) {
        if(_scoreMultiplier[player._playerNum] < _scoreMultiplierMax) {
            _scoreMultiplierCount[player._playerNum] += multiPoints;
            if(_scoreMultiplierCount[player._playerNum] >= _scoreMultiplierCountMax) {
                _scoreMultiplier[player._playerNum]++;
                _scoreMultiplierCount[player._playerNum] = 0;
                // The explosion effect takes the new level's "multi" colour, matching the bar that
                // just filled.
                _game._ceffectsController.Effect_New("monster", 8, "enemy-explosion", false, false, 0.05f, player._cplayerCarContainer.x, player._cplayerCarContainer.y, new CColor("multi"+_scoreMultiplier[player._playerNum]).color, false, 0, 0, false, 0, "", false, 0.5f, "middle");
                string plusses = "";
                // One "+" per new multiplier level, e.g. reaching X3 gives "+++".
                for(int q = 0; q < _scoreMultiplier[player._playerNum]; q++) {
                    plusses += "+";
                }
                CScorePopup_Create(0, player._cplayerCarContainer.x, player._cplayerCarContainer.y, false, "MULTIPLIER UP!\nSHOT SPEED"+plusses);
                CSoundPlayer.PlayPlayerMultiplier();
            }
            ScoreMultiplier_UpdateLabels(player._playerNum);
        }
    }

    /// <summary>
    /// Bars below the current level are drawn full, the current level's bar fills by count/max, and
    /// higher bars are zeroed. Example: X3 with count 50 gives bars 1 and 2 full, bar 3 at 100.5 px
    /// of 201, and bars 4 and 5 empty. The literal 5 matches the default _scoreMultiplierMax.
    /// </summary>
    public void ScoreMultiplier_UpdateLabels(int player) {
        // if multi >= 5, show containers
        if(_scoreMultiplier[player] >= 5) {
            _hudMultiplierBar5[player].width = _hudMultiplierBarWidth;
            _hudMultiplierBar4[player].width = _hudMultiplierBarWidth;
        } else {
            _hudMultiplierBar5[player].width = 0;
        }
        if(_scoreMultiplier[player] >= 4) {
            _hudMultiplierBar3[player].width = _hudMultiplierBarWidth;
        } else {
            _hudMultiplierBar4[player].scaleX = 0;
        }
        if(_scoreMultiplier[player] >= 3) {
            _hudMultiplierBar2[player].width = _hudMultiplierBarWidth;
        } else {
            _hudMultiplierBar3[player].scaleX = 0;
        }
        if(_scoreMultiplier[player] >= 2) {
            _hudMultiplierBar1[player].width = _hudMultiplierBarWidth;
        } else {
            _hudMultiplierBar2[player].scaleX = 0;
        }

        _lblMultiplierNumber[player].text = "X"+_scoreMultiplier[player];
        // At X5 every bar is already full, so there is no partial bar to size.
        switch(_scoreMultiplier[player]) {
            case 1: _hudMultiplierBar1[player].width = _hudMultiplierBarWidth*((float)_scoreMultiplierCount[player]/(float)_scoreMultiplierCountMax); break;
            case 2: _hudMultiplierBar2[player].width = _hudMultiplierBarWidth*((float)_scoreMultiplierCount[player]/(float)_scoreMultiplierCountMax); break;
            case 3: _hudMultiplierBar3[player].width = _hudMultiplierBarWidth*((float)_scoreMultiplierCount[player]/(float)_scoreMultiplierCountMax); break;
            case 4: _hudMultiplierBar4[player].width = _hudMultiplierBarWidth*((float)_scoreMultiplierCount[player]/(float)_scoreMultiplierCountMax); break;
            case 5: break;
        }

        // Saves the multiplier state for continues, although the constructor does not read these
        // keys back.
        PlayerPrefs.SetInt("playerContinueMultiplier"+player, _scoreMultiplier[player]);
        PlayerPrefs.SetInt("playerContinueMultiplierCount"+player, _scoreMultiplierCount[player]);
    }

    /// <summary>
    /// Keeps the popup in a list and in _cscorepopupsContainer; that container is not added to any
    /// display by this class.
    /// </summary>
    public void CScorePopup_Create(float points, float posX, float posY, bool white = false, string words = "") {
        CScorePopup cscorepopup = new CScorePopup(points, posX, posY, white, words);
        _cscorepopups.Add(cscorepopup);
        _cscorepopupsContainer.AddChild(cscorepopup);
    }
    /// <summary>
    /// Walks backwards so that removing an entry does not skip the next one. Popups only flag
    /// themselves, so this must be called regularly or flagged popups stay attached.
    /// </summary>
    public void CScorePopup_Update() {
        for(int i = _cscorepopups.Count-1; i >= 0; i--) {
            CScorePopup popup = _cscorepopups[i];
            if(popup._remove) {
                _cscorepopupsContainer.RemoveChild(popup);
                _cscorepopups.Remove(popup);
            }
        }
    }

}

/// <summary>
/// Floating score text that animates itself in Redraw and sets _remove when its life runs out.
/// </summary>
public class CScorePopup : FLabel {
    float _colorTimer = 0.5f;
    float _lifeTimer = 2f;
    string _words = "";
    /// <summary>
    /// Non-empty words take priority over points for the displayed text.
    /// </summary>
    public CScorePopup(float points, float posX, float posY, bool white = false, string words = "") : base("Eurostile_Small", "0") {
        _words = words;
        if(_words != "") {
            this.text = _words;
        } else {
            this.text = points.ToString();
        }
        this.x = posX;
        this.y = posY;
        this.color = new Color(1, 1, 1);
        this._remove = false;
    }
    public bool _remove { get; set; }
    public override void Redraw (bool shouldForceDirty, bool shouldUpdateDepth) {
        // Casts the current page to CPage_Game, so popups may only be redrawn while the game page
        // is current; nothing animates while paused.
        if(!((CPage_Game)Main.instance.Current_Page())._isPaused) {
            _colorTimer -= Time.deltaTime;
            // Full opacity for 0.5 s, then alpha falls by 2 per second, so it is transparent about
            // 0.5 s later.
            if(_colorTimer <= 0) {
                alpha -= 2*Time.deltaTime;
            }
            // Grows by 2*resourceScale per second and rises 180 px per second, about 360 px over
            // its 2 s life.
            scale += 2*Time.deltaTime*Futile.resourceScale;
            y += 180*Time.deltaTime;
            _lifeTimer -= Time.deltaTime;
            if(_lifeTimer <= 0) {
                _remove = true;
            }
        }
        base.Redraw(shouldForceDirty, shouldUpdateDepth);
    }
}

/// <summary>
/// Speech bubble pinned to a player's car at one of two offsets, with a scale tween chain that ends
/// by setting _remove.
/// </summary>
public class CSpeechBubble : FContainer {
    FSprite _bubble = new FSprite("speech-bubble");
    FLabel _label = new FLabel("Eurostile_Bubble", "");
    float _lifeTimer = 1;
    CPlayer _player;
    int _placement;
    float _rightX;
    float _rightY;
    float _leftX;
    float _leftY;
    public CSpeechBubble(CPlayer player, int placement, string text, float rightX, float rightY, float leftX, float leftY) {
        // With a null player nothing is set up and no tween starts.
        if(player != null) {
            this.scale = 0;
            this._remove = false;
            this._placement = placement;
            this._rightX = rightX;
            this._rightY = rightY;
            this._leftX = leftX;
            this._leftY = leftY;
            this._player = player;
            // Placement 1 uses the right offsets and mirrors the bubble sprite; any other value
            // uses the left offsets.
            if(placement == 1) {
                _bubble.scaleX *= -1;
            }
            _label.text = text;
            // Lifts the text 5 px within the bubble.
            _label.y = 5;
            if(_placement == 1) {
                this.x = _player._cplayerCarContainer.x+_rightX;
                this.y = _player._cplayerCarContainer.y+_rightY;
            } else {
                this.x = _player._cplayerCarContainer.x+_leftX;
                this.y = _player._cplayerCarContainer.y+_leftY;
            }
            AddChild(_bubble);
            AddChild(_label);
            // Opens in 0.35 s to the resource scale, holds for _lifeTimer (1 s), then shrinks to 0
            // in 0.35 s and flags removal, about 1.7 s in all.
            Tween open = new Tween(this,0.35f, new TweenConfig().setEaseType(EaseType.ElasticOut).floatProp("scale", 1f*Futile.resourceScale));  
            Tween fade = new Tween(this,0.35f, new TweenConfig().setEaseType(EaseType.ElasticIn).floatProp("scale", 0).onComplete(delegate {
                    this._remove = true;
            }));
            TweenChain chain = new TweenChain();
            // The chain is registered in the game page's _tweenChainsGame list.
            chain.append(open).appendDelay(_lifeTimer).append(fade);
            chain.play();
            ((CPage_Game)Main.instance.Current_Page())._tweenChainsGame.Add(chain);
        }
    }
    public bool _remove { get; set; }
    /// <summary>
    /// Follows the car each frame, using the same offsets as the constructor, except while the game
    /// is paused.
    /// </summary>
    public override void Redraw (bool shouldForceDirty, bool shouldUpdateDepth) {
        if(!((CPage_Game)Main.instance.Current_Page())._isPaused) {
            if(_placement == 1) {
                this.x = _player._cplayerCarContainer.x+_rightX;
                this.y = _player._cplayerCarContainer.y+_rightY;
            } else {
                this.x = _player._cplayerCarContainer.x+_leftX;
                this.y = _player._cplayerCarContainer.y+_leftY;
            }
        }
        base.Redraw(shouldForceDirty, shouldUpdateDepth);
    }
}
