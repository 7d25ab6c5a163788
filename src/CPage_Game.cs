/*
 * Runs the main gameplay page. Start reads saved preferences to decide the player count, continue
 * or survival mode and any restored stats. It then builds the camera, road, HUD, score and effects
 * layers in a fixed stacking order and lays out each player's item slots. Each HandleUpdate call
 * reads input and menu navigation first, then advances players, road, survival timers and
 * difficulty, monsters, powerups, bullets, effects, waves and speech bubbles, and updates the boss
 * and screen flashes last. The static instance field lets helper objects and the rest of this
 * partial class reach the live page.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public partial class CPage_Game : CPage, FMultiTouchableInterface
{
    //-------------------------
    // GLOBAL VARIABLES
    //-------------------------
    public static CPage_Game instance;

    /// <summary>
    /// Pause, death and wave-screen flags; when any of them is set, HandleUpdate hands input to the
    /// menu's navigation.
    /// </summary>
    public bool _isPaused;
    public bool _isDeath;
    public bool _isWave;
    /// <summary>
    /// Accumulated play time: loaded from the "playerTime" preference in Start, advanced only while
    /// unpaused, and written back by SaveTime.
    /// </summary>
    private float _playTimer;

    private bool _gyroCapable;
    /// <summary>
    /// Set in Start from device support and the "GyroEnabled" string preference, which is written
    /// as "true" or "false".
    /// </summary>
    private bool _gyroEnabled;

    public FCamObject _fcam = new FCamObject();
    
    public int _numPlayers = 1;

    /// <summary>
    /// While _cplayerStop is true, HandleUpdate skips the per-frame CPlayer_Death check.
    /// </summary>
    public bool _cplayerReset;
    public bool _cplayerStop;

    private bool _gameOverSound;

    public FParticleSystem _psCraterEmitter;

    public bool _warningTriggered;
    /// <summary>
    /// Shared by all players; HandleUpdate clears it for each player that is grinding neither side.
    /// </summary>
    public bool _playerGrinding;

    //-------------------------
    // ROADS VARIABLES
    //-------------------------
    public bool _gameplayPaused = true;

    public CRoads _croads { get; set; }

    public FSprite _rotateCompass = new FSprite("hud-touchpad-1");
    /// <summary>
    /// A pair of fields works as a countdown and its reset value (_allowRotationTimer and
    /// _allowRotationTime), next to the flag they gate.
    /// </summary>
    private bool _allowRotation = true;
    private float _allowRotationTimer = 1f;
    private float _allowRotationTime = 1f;

    //-------------------------
    // PLAYER VARIABLES
    //-------------------------
    public List<CPlayer> _cplayers = new List<CPlayer>();
    public string _cplayerMonster = string.Empty;

    public FContainer _underCarContainer = new FContainer();

    /// <summary>
    /// Countdown for the full-screen flash. -1 means idle: Flash_Update ignores it until
    /// Flash_Start sets it to _bombFlashSpeed.
    /// </summary>
    private float _bombDamage = 10;
    private FSprite _bombFlash = new FSprite("white");
    private float _bombFlashSpeed = 0.1f;
    /// <summary>
    /// Sentinel -1 is compared exactly in Flash_Update, so it must be assigned as -1 rather than
    /// reached by subtraction.
    /// </summary>
    private float _bombFlashTimer = -1;

    private FSprite _shockFlash = new FSprite("shock");

    private float _deathTimer = 4f;
    public FParticleSystem _psSmokeEmitter = new FParticleSystem(250, true);
    public bool _autoFire = true;

    //-------------------------
    // MONSTER VARIABLES
    //-------------------------
    public List<CMonster> _cmonsters = new List<CMonster>();
    private FContainer _cmonstersContainer = new FContainer();
    private FContainer _cmonstersProjectileContainer = new FContainer();
    /// <summary>
    /// Pools kept beside the live lists so monster and projectile objects can be reused; the
    /// containers set the draw layer for each group.
    /// </summary>
    private List<CMonster> _cmonstersPool = new List<CMonster>();
    private List<CMonster> _cmonstersProjectilePool = new List<CMonster>();

    private int _cmonsterCount;
    public bool _cmonstersClear;
    public bool _cmonstersCoin;

    private Vector2 _lastNovaWaspPos = new Vector2(0f, 0f);
    private Vector2 _lastNovaBeetlePos = new Vector2(0f, 0f);
    private Vector2 _lastJockPos = new Vector2(0f, 0f);
    private Vector2 _lastLizardPos = new Vector2(0f, 0f);
    private Vector2 _lastCagePos = new Vector2(0f, 0f);
    private Vector2 _lastDefaultPos = new Vector2(0f, 0f);

    //-------------------------
    // BULLETS VARIABLES
    //-------------------------
    private List<CBullet> _cbullets = new List<CBullet>();
    private FContainer _cbulletContainer = new FContainer();
    private List<CBullet> _cbulletsPool = new List<CBullet>();

    /// <summary>
    /// Per-page bullet counter, kept as a float.
    /// </summary>
    private float cbulletID = 0;

    //-------------------------
    // POWERUPS VARIABLES
    //-------------------------
    public List<CPowerup> _cpowerups = new List<CPowerup>();
    private List<CPowerupCrate> _cpowerupcrates = new List<CPowerupCrate>();
    private FContainer _cpowerupsContainer = new FContainer();
    private List<CPowerup> _cpowerupsPool = new List<CPowerup>();
    private List<CPowerupCrate> _cpowerupcratesPool = new List<CPowerupCrate>();
    private List<CAnimatedSprite> _cpowerupglowPool = new List<CAnimatedSprite>();
    private List<CAnimatedSprite> _cpowerupcoinglowPool = new List<CAnimatedSprite>();

    private int _cpowerupCount = 0;

    private Vector2 _lastPowerupPos = new Vector2(0f, 0f);

    /// <summary>
    /// Damage value used while the god powerup is active.
    /// </summary>
    public float _powerupGodDamage = 2f;

    //-------------------------
    // BOSS VARIABLES
    //-------------------------
    private bool _bossStart = true;
    /// <summary>
    /// _bossPosX, _bossPosY and the summon, movement, shot and show timers below mostly come in
    /// pairs: a countdown and a Max value holding its starting amount. The summon timers also carry
    /// a Switch flag each.
    /// </summary>
    private float _bossPosX;
    private float _bossPosY = 250f;

    // Boss Small Sprite Animation Variables
    private CAnimatedSprite _bossSmall;

    // Boss Talk Variables
    private FLabel _lblBossTalk;
    private string _txtBossTalk = string.Empty;
    private int _bossTalkCount = 0;
    /// <summary>
    /// Typewriter delay for boss talk: a countdown and the 0.025-second value it restarts from.
    /// </summary>
    private float _bossTalkTimer = 0.025f;
    private float _bossTalkTime = 0.025f;

    // Boss Summon Sprite Animation Variables
    private CAnimatedSprite _bossSummon;

    // Boss Summon Timer Variables
    private float _bossSummonTimer1 = 0f;
    /// <summary>
    /// The skip handler zeroes summon timers one to seven, so their stored Max values are the only
    /// record of the original lengths.
    /// </summary>
    private float _bossSummonTimer1Max = 0f;
    private bool _bossSummonTimer1Switch = true;
    private float _bossSummonTimer2 = 7f;
    private float _bossSummonTimer2Max = 7f;
    private bool _bossSummonTimer2Switch = false;
    private float _bossSummonTimer3 = 2.25f;
    private float _bossSummonTimer3Max = 2.25f;
    private bool _bossSummonTimer3Switch = false;
    private float _bossSummonTimer4 = 2.5f;
    private float _bossSummonTimer4Max = 2.5f;
    private bool _bossSummonTimer4Switch = false;
    private float _bossSummonTimer5 = 2.5f;
    private float _bossSummonTimer5Max = 2.5f;
    private bool _bossSummonTimer5Switch = false;
    private float _bossSummonTimer6 = 2.5f;
    private float _bossSummonTimer6Max = 2.5f;
    private bool _bossSummonTimer6Switch = false;
    private float _bossSummonTimer7 = 0f;
    private float _bossSummonTimer7Max = 2.5f;
    private bool _bossSummonTimer7Switch = false;
    private float _bossSummonTimer8 = 2.5f;
    private float _bossSummonTimer8Max = 2.5f;
    private bool _bossSummonTimer8Switch = false;
    private float _bossSummonTimer9 = 5f;
    private float _bossSummonTimer9Max = 5f;
    private bool _bossSummonTimer9Switch = false;
    private bool _bossSummonTimer10Switch = false;
    private float _bossSparkTimer = 0.3f;
    private float _bossSparkTimerMax = 0.3f;
    private bool _bossSpawnPowerups = false;
    private bool _bossSpawnMonsters = false;
    private float _bossDamageTimer = 3f;
    /// <summary>
    /// Three staged damage delays of 3, 2 and 1 seconds beside the working _bossDamageTimer.
    /// </summary>
    private float _bossDamageTimer1 = 3f;
    private float _bossDamageTimer2 = 2f;
    private float _bossDamageTimer3 = 1f;

    // Boss Fireball Sprite Animation Variables
    private CAnimatedSprite _bossFireball;

    // Boss Clone Variables
    private CMonster _bossMonster;
    private CMonster _bossClone1;
    private CMonster _bossClone2;
    private CMonster _bossClone3;
    private bool _bossClone1Switch = false;
    private bool _bossClone2Switch = false;
    private bool _bossClone3Switch = false;

    // Boss Movement Variables
    private float _bossMoveTimer = 5f;
    private float _bossMoveTimerMax = 5f;
    private float _bossShotTimer = 2f;
    private float _bossShotTimerMax = 2f;
    private bool _bossPhase1 = true;
    private bool _bossPhase2 = false;
    private float _bossShowTimer = 2f;
    private float _bossShowTimerMax = 2f;

    // Boss Sprite Variables
    private FSprite _bossBody;
    private FSprite _bossHeadTopper;

    // Boss End and Continue Variables
    public FButton _bossSkip;
    /// <summary>
    /// _bossCanSkip and _bossSkipEffects relate to the skip button, whose release handler sets
    /// _bossSkipEffects.
    /// </summary>
    public bool _bossCanSkip = false;
    private bool _bossSkipEffects = false;
    private bool _bossMovedPlayers = false;
    private FSprite _boss5Flash;
    private CAnimatedSprite _boss5Transform;

    private int _bossProjectileCount = 0;
    private float _bossProjectileTimer = 0f;

    /// <summary>
    /// Starts true, so HandleUpdate does not call Boss_Update on wave 5 until this is cleared
    /// elsewhere.
    /// </summary>
    private bool _bossPaused = true;
    public bool _bossPlayerDamage = false;

    /// <summary>
    /// The page registers itself as the static instance when constructed. Start then passes
    /// CPage_Game.instance to HUDController, CEffectsController, CScore and each CPlayer, so a
    /// newer page replaces the reference for all later lookups.
    /// </summary>
    public CPage_Game()
    {
        instance = this;
    }

    //-------------------------
    // UI VARIABLES
    //-------------------------
    public FSprite _hudCrosshair = new FSprite("hud-crosshair-1");
    public CSpeechBubbleController _cspeechbubblesController;
    public FContainer _cspeechbubblesContainer = new FContainer();

    // Game HUD Variables
    public CScore _cscore;
    public HUDController _hudController;
    public CEffectsController _ceffectsController;

    public List<Tween> _tweensGame = new List<Tween>();
    public List<TweenChain> _tweenChainsGame = new List<TweenChain>();
    /// <summary>
    /// Trophy controller used by the survival timer checks in HandleUpdate.
    /// </summary>
    public CTrophiesController _ctrophiesController = new CTrophiesController();

    public FContainer _flabelContainer = new FContainer();
    public FContainer _titleContainer = new FContainer();

    /// <summary>
    /// Holds the four black border bars that Start builds on PC.
    /// </summary>
    public FContainer _gutters = new FContainer();

    public CMenu _cmenu;

    public override void Start()
    {
        // Start must run before HandleUpdate, because it creates _croads, _hudController, _cscore,
        // _ceffectsController and the players that each frame uses.
        _currentPageType = "game";

        // A stored 1 turns auto-fire off. Any other value, including a missing key (Unity's GetInt
        // returns 0), leaves the default of true.
        if (PlayerPrefs.GetInt("optionsAutoFire") == 1)
        {
            _autoFire = false;
        }

        _speed = 10; _speedMax = 10;

        // Resumes the total play time from preferences; a missing key yields 0.
        _playTimer = PlayerPrefs.GetFloat("playerTime");

        #region Gyro Code

        _gyroCapable = SystemInfo.supportsGyroscope;

        if (_gyroCapable)
        {
            // First run on a gyro-capable device stores "true", so the gyro defaults on. Any
            // stored value other than the exact string "true" means off.
            if (PlayerPrefs.HasKey("GyroEnabled"))
            {
                if (PlayerPrefs.GetString("GyroEnabled") == "true")
                {
                    _gyroEnabled = true;
                }
                else
                {
                    _gyroEnabled = false;
                }
            }
            else
            {
                PlayerPrefs.SetString("GyroEnabled", "true");
                _gyroEnabled = true;
            }
        }
        else
        {
            // Devices without a gyroscope always get "false" stored, whatever was saved before.
            PlayerPrefs.SetString("GyroEnabled", "false");
            _gyroEnabled = false;
        }

        #endregion

        // Player count comes first from the continue save, then the survival count overrides it
        // when a survival run is pending. Without either key it stays at 1.
        if (PlayerPrefs.HasKey("playerContinuePlayers"))
        {
            _numPlayers = PlayerPrefs.GetInt("playerContinuePlayers");
        }

        if (PlayerPrefs.GetInt("playerDoSurvival") == 1)
        {
            if (PlayerPrefs.HasKey("playerSurvivalPlayers"))
            {
                _numPlayers = PlayerPrefs.GetInt("playerSurvivalPlayers");
            }
        }
        else
        {
            // Outside survival, marks that a continue is available.
            PlayerPrefs.SetInt("playerContinue", 1);
        }

        // Players must exist before the continue block, which writes their health and item counts
        // directly.
        for (int i = 0; i < _numPlayers; i++)
        {
            _cplayers.Add(new CPlayer(instance, i));
        }

        bool doScore = false;
        bool doTime = false;
        // A flag value of exactly 1 means resume a saved run. Level, wave and difficulty are
        // copied into both the current and the skip fields.
        if (PlayerPrefs.GetInt("playerDoContinue") == 1)
        {
            #region Continue Settings

            if (PlayerPrefs.HasKey("playerContinueLevel"))
            {
                _currentLevel = PlayerPrefs.GetInt("playerContinueLevel");
                _skipLevel = PlayerPrefs.GetInt("playerContinueLevel");
            }
            if (PlayerPrefs.HasKey("playerContinueWave"))
            {
                _currentWave = PlayerPrefs.GetInt("playerContinueWave");
                _skipWave = PlayerPrefs.GetInt("playerContinueWave");
            }
            if (PlayerPrefs.HasKey("playerContinueDifficulty"))
            {
                _currentDifficulty = PlayerPrefs.GetInt("playerContinueDifficulty");
                _skipDifficulty = PlayerPrefs.GetInt("playerContinueDifficulty");
            }
            // The score itself cannot be restored here, because _cscore is only created later in
            // Start; doScore defers it.
            if (PlayerPrefs.HasKey("playerContinueScore0"))
            {
                doScore = true;
            }
            if (PlayerPrefs.HasKey("playerContinueTime"))
            {
                // Resumes 10 seconds before the saved wave time, clamped at zero. For example, a
                // saved 45 gives 35 and a saved 7 gives 0. The monster and powerup timers are
                // aligned to the same value.
                _cwaveTimer = PlayerPrefs.GetFloat("playerContinueTime") - 10;
                if (_cwaveTimer < 0)
                {
                    _cwaveTimer = 0;
                }

                _cwaveTimerMonster = _cwaveTimer;
                _cwaveTimerPowerup = _cwaveTimer;
                doTime = true;
            }

            for (int i = 0; i < _numPlayers; i++)
            {
                if (PlayerPrefs.HasKey("playerContinueHealth" + i))
                {
                    _cplayers[i]._healthCount = PlayerPrefs.GetInt("playerContinueHealth" + i);

                    // A saved health of zero or below would restart the player dead, so it is
                    // replaced with the vehicle's _health value.
                    if (_cplayers[i]._healthCount <= 0)
                    {
                        _cplayers[i]._healthCount = _cplayers[i]._cvehicle._health;
                    }
                }
                if (PlayerPrefs.HasKey("playerContinueNukes" + i))
                {
                    _cplayers[i]._nukeCount = PlayerPrefs.GetInt("playerContinueNukes" + i);
                }
                if (PlayerPrefs.HasKey("playerContinueBombs" + i))
                {
                    _cplayers[i]._bombCount = PlayerPrefs.GetInt("playerContinueBombs" + i);
                }
                if (PlayerPrefs.HasKey("playerContinueShields" + i))
                {
                    _cplayers[i]._shieldCount = PlayerPrefs.GetInt("playerContinueShields" + i);
                }
            }

            // Moves the flag off 1, so a later Start takes the fresh-start branch unless something
            // sets it back to 1.
            PlayerPrefs.SetInt("playerDoContinue", 2);

            #endregion
        }
        else
        {
            #region Fresh Start

            // Fresh start zeroes each player's wave kills, streak, score and hits, plus the shared
            // coin count.
            for (int i = 0; i < _numPlayers; i++)
            {
                PlayerPrefs.SetInt("waveKills" + i, 0);
                PlayerPrefs.SetInt("waveStreak" + i, 0);
                PlayerPrefs.SetFloat("waveScore" + i, 0);
                PlayerPrefs.SetInt("waveHits" + i, 0);
            }

            PlayerPrefs.SetInt("waveCoins", 0);

            #endregion
        }

        // Survival overrides any continued level with the survival level and moves the flag to 2,
        // so the survival setup is consumed once.
        if (PlayerPrefs.GetInt("playerDoSurvival") == 1)
        {
            _isSurvival = true;
            _currentLevel = PlayerPrefs.GetInt("playerSurvivalLevel");
            PlayerPrefs.SetInt("playerDoSurvival", 2);
        }

        CSoundPlayer.PlayMusic(_currentLevel, false);
        // Records which level's music is playing.
        PlayerPrefs.SetInt("playerCurrentMusic", _currentLevel);

        // Boss state is reset before the wave starts. doTime tells CWave_Start whether a saved
        // wave time was restored.
        Boss_Reset();

        CWave_Start(doTime);

        Main._stage.AddChild(_fcam);

        // Roads are built for the final level and wave, after any continue or survival override.
        _croads = new CRoads("game", _currentLevel, _currentWave);

        // Containers added to _cameraContainer later draw on top of earlier ones. The order below
        // places the under-car layer, players, smoke, powerups, monster sub-effects, monsters,
        // bullets, projectiles, effects and speech bubbles from bottom to top.
        _cameraContainer.AddChild(_underCarContainer);

        for (int i = 0; i < _numPlayers; i++)
        {
            _cplayers[i].Init(_numPlayers);
        }

        _cameraContainer.AddChild(_psSmokeEmitter);

        _hudController = new HUDController(CPage_Game.instance);

        _ceffectsController = new CEffectsController(CPage_Game.instance, _hudController);

        _cameraContainer.AddChild(_cpowerupsContainer);
        _cameraContainer.AddChild(_ceffectsController._cmonstersSubEffectsContainer);
        _cameraContainer.AddChild(_cmonstersContainer);
        _cameraContainer.AddChild(_cbulletContainer);
        _cameraContainer.AddChild(_cmonstersProjectileContainer);
        _cameraContainer.AddChild(_ceffectsController._cmonstersEffectsContainer);
        _cameraContainer.AddChild(_ceffectsController._cbulletEffectsContainer);
        _cameraContainer.AddChild(_cspeechbubblesContainer);

        // Brings road containers 5 to 7 in front of their siblings so they draw above the layers
        // just added.
        _croads._croadContainer5.MoveToFront();
        _croads._croadContainer6.MoveToFront();
        _croads._croadContainer7.MoveToFront();

        _cspeechbubblesController = new CSpeechBubbleController(_cspeechbubblesContainer);
        _cscore = new CScore(CPage_Game.instance, Main._platformPC, _numPlayers);

        // Restores each player's score, multiplier and multiplier count now that _cscore exists,
        // then refreshes the multiplier labels.
        if (doScore)
        {
            for (int i = 0; i < _numPlayers; i++)
            {
                _cscore.SetScore(PlayerPrefs.GetFloat("playerContinueScore" + i), i);
                _cscore._scoreMultiplier[i] = PlayerPrefs.GetInt("playerContinueMultiplier" + i);
                _cscore._scoreMultiplierCount[i] = PlayerPrefs.GetInt("playerContinueMultiplierCount" + i);
                _cscore.ScoreMultiplier_UpdateLabels(i);
            }
            doScore = false;
        }

        for (int i = 0; i < _numPlayers; i++)
        {
            _cplayers[i].InitAbility();
        }

        _flabelContainer.AddChild(_cscore._cscorepopupsContainer);

        // The rotation pad sits 160 units above the bottom edge of the play area.
        _rotateCompass.y = -Main._gutterHalfHeight + 160f;

        _flabelContainer.AddChild(_titleContainer);

        _cameraContainer.AddChild(_flabelContainer);

        _hudController.HUD_Start();

        // The rotation pad appears only on mobile with control scheme 0.
        if (!Main._platformPC && (PlayerPrefs.GetInt("optionsControlsMobile") == 0))
        {
            _hudController._touchContainer.AddChild(_rotateCompass);
        }

        for (int i = 0; i < _numPlayers; i++)
        {
            // All six slot buttons are added to the touch layer and to _itemListButtons, whatever
            // _itemSlotCount is.
            _hudController._touchContainer.AddChild(_cplayers[i]._itemSlot1);
            _hudController._touchContainer.AddChild(_cplayers[i]._itemSlot2);
            _hudController._touchContainer.AddChild(_cplayers[i]._itemSlot3);
            _hudController._touchContainer.AddChild(_cplayers[i]._itemSlot4);
            _hudController._touchContainer.AddChild(_cplayers[i]._itemSlot5);
            _hudController._touchContainer.AddChild(_cplayers[i]._itemSlot6);
            if (!Main._platformPC)
            {
                _hudController._touchContainer.AddChild(_cplayers[i]._specialSlot);
            }

            _cplayers[i]._itemListButtons.Add(_cplayers[i]._itemSlot1);
            _cplayers[i]._itemListButtons.Add(_cplayers[i]._itemSlot2);
            _cplayers[i]._itemListButtons.Add(_cplayers[i]._itemSlot3);
            _cplayers[i]._itemListButtons.Add(_cplayers[i]._itemSlot4);
            _cplayers[i]._itemListButtons.Add(_cplayers[i]._itemSlot5);
            _cplayers[i]._itemListButtons.Add(_cplayers[i]._itemSlot6);

            float it = 0f;
            // it is the offset of the first slot, (count − 1) × 50 for counts 2 to 6; a count of 1
            // or anything else gives 0. This centres the visible slots around ix.
            switch (_cplayers[i]._itemSlotCount)
            {
                case 2:
                    it = 50f;
                    break;
                case 3:
                    it = 100f;
                    break;
                case 4:
                    it = 150f;
                    break;
                case 5:
                    it = 200f;
                    break;
                case 6:
                    it = 250f;
                    break;
            }

            float ix = 0f;
            float iy = 0f;
            float innx = 100f;
            // With several players the spacing and offset are halved (floored) and the buttons
            // shrink. Each player's row goes in a corner 175 units in from the side and 85 from
            // the top or bottom: even indices on the left, indices 2 and 3 on the negative-y row.
            if (_numPlayers > 1)
            {
                float scale = 0.5f;
                innx = Mathf.Floor(innx * scale);
                it = Mathf.Floor(it * scale);
                _cplayers[i]._itemSlot1.scale = scale * Futile.resourceScale;
                _cplayers[i]._itemSlot2.scale = scale * Futile.resourceScale;
                _cplayers[i]._itemSlot3.scale = scale * Futile.resourceScale;
                _cplayers[i]._itemSlot4.scale = scale * Futile.resourceScale;
                _cplayers[i]._itemSlot5.scale = scale * Futile.resourceScale;
                _cplayers[i]._itemSlot6.scale = scale * Futile.resourceScale;

                switch (i)
                {
                    case 0:
                        ix = -Main._gutterHalfWidth + 175f;
                        iy = Main._gutterHalfHeight - 85f;
                        break;
                    case 1:
                        ix = Main._gutterHalfWidth - 175f;
                        iy = Main._gutterHalfHeight - 85f;
                        break;
                    case 2:
                        ix = -Main._gutterHalfWidth + 175f;
                        iy = -Main._gutterHalfHeight + 85f;
                        break;
                    case 3:
                        ix = Main._gutterHalfWidth - 175f;
                        iy = -Main._gutterHalfHeight + 85f;
                        break;
                }
            }
            else
            {
                // A single player's row sits 50 units above the bottom edge.
                iy = -Main._gutterHalfHeight + 50f;
            }
            // Slot j is placed at it − j × innx from the anchor. For example, one player on PC
            // with 3 slots gives it = 100 and innx = 100, so x runs 100, 0, −100, −200, −300,
            // −400. Off PC only y is set, so the row runs vertically and x keeps its existing
            // value.
            for (int j = 0; j < _cplayers[i]._itemListButtons.Count; j++)
            {
                if (Main._platformPC)
                {
                    _cplayers[i]._itemListButtons[j].x = ix + it - (j * innx);
                    _cplayers[i]._itemListButtons[j].y = iy;
                }
                else
                {
                    _cplayers[i]._itemListButtons[j].y = it - (j * innx) ;
                }
            }
        }

        // The flash sprites wait at (gutterWidth, gutterHeight), outside the ±half-gutter play
        // area, until Flash_Start moves them in.
        _bombFlash.x = Main._gutterWidth;
        _bombFlash.y = Main._gutterHeight;
        _bombFlash.alpha = 0.7f;
        _cameraContainer.AddChild(_bombFlash);

        _shockFlash.x = Main._gutterWidth;
        _shockFlash.y = Main._gutterHeight;
        _ceffectsController._cmonstersEffectsContainer.AddChild(_shockFlash);

        CWave_TitleCreate();

        // The camera container joins the stage only after all its layers are filled.
        Main._stage.AddChild(_cameraContainer);

        CPlayer_Start();
        
        // Inventory is refreshed after CPlayer_Start and before the bullet, powerup and monster
        // systems start.
        for (int i = 0; i < _numPlayers; i++)
        {
            _cplayers[i].InventoryUpdate();
        }
        CBullet_Start();
        CPowerup_Start();
        CMonster_Start();

        _hudController.HUD_Hide(false);

        // Fades in from black: the scaled black sprite's alpha tweens to 0 over one second and it
        // is then removed. The null check guards the removal if _black was cleared meanwhile.
        _black.scale = 10 * Futile.resourceScale;
        stage.AddChild(_black);
        Go.to(_black, 1.0f, new TweenConfig().floatProp("alpha", 0f).onComplete((AbstractTween tween) =>
        {
            if (_black != null)
            {
                stage.RemoveChild(_black);
            }
        }));

        // On PC, four black bars mask everything outside the play area. Each is anchored on its
        // inner edge at the half-width or half-height boundary, and each spans 1.5 times the
        // gutter size along that edge so the corners are covered.
        if (Main._platformPC)
        {
            FSprite l = new FSprite("black");
            l.width = Main._gutterWidth;
            l.height = Main._gutterHeight * 1.5f;
            l.anchorX = 1f;
            l.x = -Main._gutterHalfWidth;

            FSprite r = new FSprite("black");
            r.width = Main._gutterWidth;
            r.height = Main._gutterHeight * 1.5f;
            r.anchorX = 0f;
            r.x = Main._gutterHalfWidth;

            FSprite t = new FSprite("black");
            t.width = Main._gutterWidth * 1.5f;
            t.height = Main._gutterHeight;
            t.anchorY = 0f;
            t.y = Main._gutterHalfHeight;

            FSprite b = new FSprite("black");
            b.width = Main._gutterWidth * 1.5f;
            b.height = Main._gutterHeight;
            b.anchorY = 1f;
            b.y = -Main._gutterHalfHeight;

            _gutters.AddChild(l);
            _gutters.AddChild(r);
            _gutters.AddChild(t);
            _gutters.AddChild(b);

            Main._stage.AddChild(_gutters);

            // The on-screen crosshair is shown only for computer control scheme 0.
            if (PlayerPrefs.GetInt("optionsControlsComputer") == 0)
            {
                Main._stage.AddChild(_hudCrosshair);
            }
        }
    }

    protected void HandleUpdate()
    {
        // Input and menu navigation run even while paused, so the pause, death and wave menus stay
        // usable.
        CPlayer_CheckInputs();

        if (_isPaused || _isDeath || _isWave)
        {
            _cmenu.UpdateNav(false);
        }

        if (!_cplayerStop)
        {
            CPlayer_Death();
        }

        if (!_isPaused)
        {
            // Everything below advances only while unpaused, including the play timer.
            _playTimer += Time.deltaTime;

            for (int i = 0; i < _numPlayers; i++)
            {
                _cplayers[i].Update();
                _cplayers[i].UpdateGunner();

                bool stopGrind = true;
                // A player grinding on neither side has its grind sound stopped on loop slot 3 of
                // its own channel.
                if (_cplayers[i]._cvehicleGrindLeft == true || _cplayers[i]._cvehicleGrindRight == true)
                {
                    stopGrind = false;
                }
                if (stopGrind)
                {
                    _playerGrinding = false;
                    FSoundManager.StopLoop(i, 3);
                }
            }

            if (!CPlayer_IsDead())
            {
                // After a slowdown, speed climbs back by 1 per second and is clamped at _speedMax.
                // For example, a speed of 4 with a max of 10 takes 6 seconds, then _speedLow
                // clears.
                if (_speedLow)
                {
                    _speed += Time.deltaTime;
                    if (_speed >= _speedMax)
                    {
                        _speed = _speedMax;
                        _speedLow = false;
                    }
                }

                // The road scrolls only while CPlayer_IsDead() is false.
                _croads.CRoad_Update();
            }

            if (!_gameplayPaused)
            {
                if (_isSurvival && !CPlayer_IsDead())
                {
                    // Survival time and score advance only during live survival gameplay.
                    _survivalTimer += Time.deltaTime;

                    for (int i = 0; i < _numPlayers; i++)
                    {
                        _cscore.Score_Update(i);
                    }

                    #region Survival Trophies Code

                    // Reaching 360 seconds awards one trophy per level: trophy 5 for level 1
                    // through trophy 9 for level 5. Clearing _survivalTrophy keeps it from being
                    // awarded again this run.
                    if (_survivalTrophy)
                    {
                        switch (_currentLevel)
                        {
                            case 1:
                                if (_survivalTimer >= 360f)
                                {
                                    _ctrophiesController.IncrementTrophy(5);
                                    _survivalTrophy = false;
                                }
                                break;
                            case 2:
                                if (_survivalTimer >= 360f)
                                {
                                    _ctrophiesController.IncrementTrophy(6);
                                    _survivalTrophy = false;
                                }
                                break;
                            case 3:
                                if (_survivalTimer >= 360f)
                                {
                                    _ctrophiesController.IncrementTrophy(7);
                                    _survivalTrophy = false;
                                }
                                break;
                            case 4:
                                if (_survivalTimer >= 360f)
                                {
                                    _ctrophiesController.IncrementTrophy(8);
                                    _survivalTrophy = false;
                                }
                                break;
                            case 5:
                                if (_survivalTimer >= 360f)
                                {
                                    _ctrophiesController.IncrementTrophy(9);
                                    _survivalTrophy = false;
                                }
                                break;
                        }
                    }

                    #endregion

                    #region Survival Difficulty Code

                    // Difficulty rises 1→2 at 120 s, 2→3 at 240 s and 3→4 at 360 s. The else-if
                    // chain allows at most one step per frame, and difficulty 4 or above is never
                    // raised. The popup shows at player 0's car in single player, otherwise at the
                    // origin.
                    if (_currentDifficulty == 1 && _survivalTimer >= 120f)
                    {
                        _currentDifficulty++;
                        if (_numPlayers == 1)
                        {
                            _cscore.CScorePopup_Create(0f, _cplayers[0]._cplayerCarContainer.x, _cplayers[0]._cplayerCarContainer.y, false, "DIFFICULTY INCREASED!");
                        }
                        else
                        {
                            _cscore.CScorePopup_Create(0f, 0f, 0f, false, "DIFFICULTY INCREASED!");
                        }
                    }
                    else if(_currentDifficulty == 2 && _survivalTimer >= 240f)
                    {
                        _currentDifficulty++;
                        if (_numPlayers == 1)
                        {
                            _cscore.CScorePopup_Create(0f, _cplayers[0]._cplayerCarContainer.x, _cplayers[0]._cplayerCarContainer.y, false, "DIFFICULTY INCREASED!!");
                        }
                        else
                        {
                            _cscore.CScorePopup_Create(0f, 0f, 0f, false, "DIFFICULTY INCREASED!!");
                        }
                    }
                    else if (_currentDifficulty == 3 && _survivalTimer >= 360f)
                    {
                        _currentDifficulty++;
                        if (_numPlayers == 1)
                        {
                            _cscore.CScorePopup_Create(0f, _cplayers[0]._cplayerCarContainer.x, _cplayers[0]._cplayerCarContainer.y, false, "DIFFICULTY INCREASED!!!");
                        }
                        else
                        {
                            _cscore.CScorePopup_Create(0f, 0f, 0f, false, "DIFFICULTY INCREASED!!!");
                        }
                    }
                    #endregion
                }

                for (int i = 0; i < _numPlayers; i++)
                {
                    // Laser updates open before the world systems update, and LaserEnd closes them
                    // after.
                    _cplayers[i].LaserUpdate();
                }

                CMonster_Update();

                CPowerup_Update();

                CBullet_Update();

                _ceffectsController.CEffects_Update();
                // Explosions are checked against the live powerup list.
                _ceffectsController.CExplosion_Update(_cpowerups);

                _cscore.CScorePopup_Update();

                CWave_Update();

                _cspeechbubblesController.CSpeechBubble_Update();

                for (int i = 0; i < _numPlayers; i++)
                {
                    _cplayers[i].LaserEnd();
                }
            }

            // The boss runs on wave 5 outside the _gameplayPaused gate, but only while a player is
            // alive and _bossPaused is cleared.
            if (_currentWave == 5 && !CPlayer_IsDead() && !_bossPaused)
            {
                Boss_Update();
            }

            // Flashes are timed here, so a flash stays on screen for as long as the game is
            // paused.
            Flash_Update();
        }
    }

    public void SaveTime()
    {
        // Persists the accumulated play time; nothing in this page calls it on its own.
        PlayerPrefs.SetFloat("playerTime", _playTimer);
    }

    /// <summary>
    /// White flash after bombing or shock flash when hit.
    /// </summary>
    public void Flash_Start(string type = "white", float x = 0, float y = 0)
    {
        // "white" moves the bomb flash to the centre at 1.25 times the play area. "shock" and
        // "shock-boss" place the shock sprite at (x, y), scale it the same way and rotate it
        // randomly, differing only in image, and only plain "shock" plays a sound. Any other type
        // moves nothing but still restarts the countdown.
        if (type == "white")
        {
            _bombFlash.MoveToFront();
            _bombFlash.x = 0;
            _bombFlash.y = 0;
            _bombFlash.width = Main._gutterWidth * 1.25f;
            _bombFlash.height = Main._gutterHeight * 1.25f;
        }
        else if (type == "shock")
        {
            _shockFlash.element = Futile.atlasManager.GetElementWithName("shock");
            _shockFlash.MoveToFront();
            _shockFlash.x = x;
            _shockFlash.y = y;
            _shockFlash.width = Main._gutterWidth * 1.25f;
            _shockFlash.height = Main._gutterHeight * 1.25f;
            _shockFlash.rotation = UnityEngine.Random.Range(0f, 360f);

            CSoundPlayer.PlayPlayerShock();
        }
        else if (type == "shock-boss")
        {
            _shockFlash.element = Futile.atlasManager.GetElementWithName("shock-aqua");
            _shockFlash.MoveToFront();
            _shockFlash.x = x;
            _shockFlash.y = y;
            _shockFlash.width = Main._gutterWidth * 1.25f;
            _shockFlash.height = Main._gutterHeight * 1.25f;
            _shockFlash.rotation = UnityEngine.Random.Range(0f, 360f);
        }
        // Both flash kinds share one 0.1-second countdown, so a new flash restarts it for
        // whichever sprite is showing.
        _bombFlashTimer = _bombFlashSpeed;
    }

    private void Flash_Update()
    {
        if (_bombFlashTimer != -1)
        {
            // Once the countdown reaches zero, both flash sprites are parked outside the play area
            // at 256×256 and the timer returns to the idle value -1.
            _bombFlashTimer -= Time.deltaTime;

            if (_bombFlashTimer <= 0)
            {
                _bombFlash.x = Main._gutterWidth;
                _bombFlash.y = Main._gutterHeight;
                _bombFlash.width = 256;
                _bombFlash.height = 256;

                _shockFlash.x = Main._gutterWidth;
                _shockFlash.y = Main._gutterHeight;
                _shockFlash.width = 256;
                _shockFlash.height = 256;

                _bombFlashTimer = -1;
            }
        }
    }

    #region Boss Event Handlers

    private void HandleBossSkipButtonRelease(FButton button)
    {
        // Zeroes summon timers one to seven, clears switches one to five and sets switch six.
        // Switches seven to ten keep their values. It then hides the fireball, summon, talk label
        // and small boss before playing the shock sound.
        _bossSummonTimer1 = 0f;
        _bossSummonTimer2 = 0f;
        _bossSummonTimer3 = 0f;
        _bossSummonTimer4 = 0f;
        _bossSummonTimer5 = 0f;
        _bossSummonTimer6 = 0f;
        _bossSummonTimer7 = 0f;

        _bossSummonTimer1Switch = false;
        _bossSummonTimer2Switch = false;
        _bossSummonTimer3Switch = false;
        _bossSummonTimer4Switch = false;
        _bossSummonTimer5Switch = false;
        _bossSummonTimer6Switch = true;

        _bossSkipEffects = true;

        Boss_FireballEnd();
        Boss_SummonEnd();
        Boss_TalkEnd();
        Boss_SmallEnd();

        CSoundPlayer.PlayPlayerShock();
    }

    private void Boss_FireballEnd()
    {
        // Parks the fireball outside the play area, fully transparent and inactive.
        _bossFireball._active = false;
        _bossFireball.alpha = 0f;
        _bossFireball.x = Main._gutterWidth;
        _bossFireball.y = Main._gutterHeight;
    }

    private void Boss_SummonEnd()
    {
        _bossSummon._active = false;
        _bossSummon.x = Main._gutterWidth;
        _bossSummon.y = Main._gutterHeight;
    }

    private void Boss_TalkEnd()
    {
        // Empties the boss talk label and moves it outside the play area.
        _lblBossTalk.text = string.Empty;
        _lblBossTalk.x = Main._gutterWidth;
        _lblBossTalk.y = Main._gutterHeight;
    }

    private void Boss_SmallEnd()
    {
        // On level 5 the small boss sprite is left as it is; on other levels it is deactivated and
        // parked outside the play area.
        if (_currentLevel != 5)
        {
            _bossSmall._active = false;
            _bossSmall.x = Main._gutterWidth;
            _bossSmall.y = Main._gutterHeight;
        }
    }

    #endregion
}
