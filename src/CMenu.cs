/*
 * Builds and runs the game's menu screens. One constructor switches on a type string and lays out
 * one of four things: the animated title splash with every title panel, the in-game pause panels,
 * the wave-complete results screen, or the game-over screen. A static instance and the string
 * _currentMenu record which menu is live, and CMenu.instance is passed to each panel's
 * constructor. On PC, UpdateNav times its controller repeat with Time.deltaTime, so it is polled
 * per frame. Each poll turns keyboard and controller input into moves over a button grid, which
 * belongs either to this class or to the panel on show, and fakes taps on the chosen button. The
 * remaining methods start, continue or advance a game by writing PlayerPrefs keys, fading to black
 * before a page change, and handle swipes and social links.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CMenu
{
	/// <summary>
	/// Overwritten by every constructor call, so it refers to the most recently built menu. Panels
	/// built inside the constructor receive this value, which is why it is set before any of them.
	/// </summary>
	public static CMenu instance;
	/// <summary>
	/// One of "title", "game", "wave" or "death". The constructor and NavBuild branch on it. Any
	/// other value builds nothing but the PC cursor.
	/// </summary>
	public string _type = string.Empty;

	private HUDController _hudController;

	/// <summary>
	/// Duration in seconds of the sideways slide tweens used when the splash, panels and the pause
	/// layer pan in or out.
	/// </summary>
	public float _panSpeed = 0.35f;

	/// <summary>
	/// Choices made before StartNewGame reads them. Player count decides how many vehicles are
	/// created: one always, plus one for each extra player up to four. The other two are the
	/// campaign difficulty and the survival level.
	/// </summary>
	public int _tempPlayers = 1;
	public int _tempDifficulty;
	public int _tempSurvival;

	/// <summary>
	/// X offset from the left screen edge for buttons placed by BuildMenuButton. The constructor
	/// lowers it to 30 on non-PC platforms.
	/// </summary>
	public int _leftMargin = 60;

	/// <summary>
	/// The logo container holds the logo and enemies art and sits inside the splash container.
	/// Panning the splash therefore moves both, while the logo container can still be emptied on
	/// its own.
	/// </summary>
	private FContainer _logoContainer = new FContainer ();
	private FContainer _splashContainer = new FContainer ();
	private CAnimatedSprite _logo;
	private CAnimatedSprite _logoFlydaddy;
	private FSprite _logoEnemies;
	private FButton _logoOverlay;
	private FSprite _logoFlybabby1;
	private FSprite _logoFlybabby2;
	private FSprite _logoFlybabby3;
	private FSprite _logoFlybabby4;
	private FSprite _logoFlybabby5;
	private FLabel _logoTap;

	/// <summary>
	/// _gray dims the scene behind menus and is shown at alpha 0.7. _black is scaled far beyond the
	/// screen and faded in to cover everything before a page change.
	/// </summary>
	public FSprite _gray = new FSprite("black");
	public FSprite _black = new FSprite("black");

	private FButton _socialCrab = new FButton("hud-social-crab");
	private FButton _socialFacebook = new FButton("hud-social-facebook");
	private FButton _socialTwitter = new FButton("hud-social-twitter");
	private FButton _socialLinkWebsite = new FButton("hud-button-blank-medium");
	private FButton _socialLinkTwitter = new FButton("hud-button-blank-medium");
	private FLabel _socialLinkHash;
	/// <summary>
	/// Holds every social button and label, so Social_Hide and Social_Show can fade and move them
	/// as one unit.
	/// </summary>
	public FContainer _socialContainer = new FContainer();

	/// <summary>
	/// Panel objects are created only for the screen types that need them, so for a given _type
	/// many stay null. UpdateNav and the swipe handlers reach them by _currentMenu.
	/// </summary>
	public CPanelMain _cpanelMain;
	public CPanelNewGame _cpanelNewGame;
	public CPanelSurvival _cpanelSurvival;
	public CPanelExtras _cpanelExtras;
	public CPanelBoost _cpanelBoost;
	public CPanelGarage _cpanelGarage;
	public CPanelGarage _cpanelGarage2;
	public CPanelGarage _cpanelGarage3;
	public CPanelGarage _cpanelGarage4;
	public CPanelPowerups _cpanelPowerups;
	public CPanelEnemies _cpanelEnemies;
	public CPanelTrophies _cpanelTrophies;
	public CPanelCredits _cpanelCredits;
	public CPanelOptions _cpanelOptions;
	public CPanelSound _cpanelSound;
	public CPanelDisplay _cpanelDisplay;
	public CPanelGameplay _cpanelGameplay;
	public CPanelAimControls _cpanelAimControls;
	public CPanelItemControls _cpanelItemControls;
	public CPanelComputer _cpanelComputer;
	public CPanelHowToPlay _cpanelHowToPlay;
	public CPanelControls _cpanelControls;
	public CPanelDebug _cpanelDebug;

	/// <summary>
	/// State for the wave-complete screen. _changelevel picks the level-change path in GoNext, the
	/// next button and the trophy checks. _level and _wave name the number sprite, and _waveCoins
	/// is the coin count shown. _waveDone turns true only after the next button has faded in.
	/// </summary>
	private bool _changelevel;
	private int _level;
	private int _wave;
	private int _waveCoins;
	private CWidgetCoins _cwidgetCoins;
	private CAnimatedButton _nextButton;
	private bool _waveDone;

	/// <summary>
	/// Key naming the screen on show. UpdateNav, its back handling and the swipe handlers dispatch
	/// on it, and an empty string makes all of them do nothing.
	/// </summary>
	public string _currentMenu = string.Empty;
	private CAnimatedSprite _monsterSprite;
	private string _monsterType = string.Empty;
	private string _monsterName = string.Empty;
	/// <summary>
	/// Repeat delay for controllers. Each accepted controller input sets it to 0.15 seconds and
	/// UpdateNav counts it down by Time.deltaTime, so a held stick moves at most about once per
	/// 0.15 seconds. Keyboard presses never check it.
	/// </summary>
	private float _menuTimer;
	private FLabel _pauseLabel = new FLabel ("Aachen_Big", "GAME OVER");
	private FLabel _messageScoreLabel = new FLabel ("Aachen_Small", "CURRENT SCORE");
	private FLabel _messageHighLabel = new FLabel ("Aachen_Small", "HIGH SCORE");
	private FLabel _messageScore = new FLabel ("Eurostile_Small", String.Empty);
	private FLabel _messageHigh = new FLabel ("Eurostile_Small", String.Empty);
	private FLabel _messageDeath = new FLabel ("Aachen_Medium", String.Empty);
	private FLabel _messageDeathMonster = new FLabel ("Aachen_Medium", String.Empty);
	private FButton _menuContinueButton = new FButton ("hud-button-blank");
	private FLabel _menuContinueLabel = new FLabel ("Aachen_Small", "FOR X COINS");
	private FButton _menuExitButton = new FButton ("hud-button-blank");
	/// <summary>
	/// One verb is picked at random for the game-over line, for example "WRECKED BY" followed by
	/// the monster name.
	/// </summary>
	private string[] _verbs = { "CREAMED", "WRECKED", "DESTROYED", "KILLED", "DENIED", "SMASHED", "EXPLODED", "DEFEATED", "SLAUGHTERED", "TERMINATED", "DEMOLISHED", "CRUSHED" };

	/// <summary>
	/// _menuNavCursor marks the selection on PC. _menuNav is this class's own grid for the death
	/// and wave screens, indexed [column][row]. A null cell is a gap that navigation skips.
	/// _menuNavActive holds the selected cell, with x as the column and y as the row.
	/// </summary>
	public FSprite _menuNavCursor = new FSprite ("enemy-flybabby-1");
	public List<List<FButton>> _menuNav = new List<List<FButton>> ();
	public Vector2 _menuNavActive = new Vector2 (0f, 0f);
	/// <summary>
	/// Gates all of UpdateNav's PC input. StartNewGame clears it so that its own body runs only
	/// once.
	/// </summary>
	public bool _menuActive = true;

	public CTrophiesController _ctrophiesController = new CTrophiesController ();

	/// <summary>
	/// Single-use latch, so the next and continue handlers act only on their first release.
	/// </summary>
	private bool _canClick = true;

	/// <summary>
	/// Builds the screen for the given type. level and wave pick the results number sprite, and
	/// changelevel picks the level-change path. levelName is the level title on the wave screen but
	/// the killer's monster key on the death screen. waveName is the wave subtitle.
	/// </summary>
	public CMenu(HUDController hudController, string type, int level = 0, int wave = 0, string levelName = "", string waveName = "", bool changelevel = false)
	{
		instance = this;
		_hudController = hudController;
		_type = type;
		if (!Main._platformPC) {
			_leftMargin = 30;
		}

		// The title splash sets the gray up invisible on the stage, oversized to 1.25 times the
		// screen, so Gray_FadeIn can dim the title later.
		if (_type == "title") {
			_cpanelNewGame = new CPanelNewGame (_hudController, CMenu.instance);
			_gray.width = Main._gutterWidth * 1.25f;
			_gray.height = Main._gutterHeight * 1.25f;
			_gray.alpha = 0f;
			Main._stage.AddChild (_gray);
			// The logo starts one screen height up and is dropped into place by the bounce tween
			// below.
			_logo = new CAnimatedSprite(7, "font-title" , false, true, 0.075f, new CColor("white", 1f).color, false, 0f, 0f, 1f, false, false, 0f, 0, 0f, 0f, false, 0f);
			_logo.y = Main._gutterHeight;

			// The enemies art starts one screen height down and rises to y -75 in the elastic
			// tween below.
			_logoEnemies = new FSprite ("title-enemies-1");
			_logoEnemies.x = -10f;
			_logoEnemies.y = -Main._gutterHeight;

			// An invisible 600 by 550 button starts the game when released. It begins one screen
			// height up and moves to y 0 only when the enemies tween finishes, together with
			// _currentMenu becoming "logo". Taps and PC confirms therefore work only once the
			// intro has landed.
			_logoOverlay = new FButton ("white");
			_logoOverlay.y = Main._gutterHeight;
			_logoOverlay.sprite.width = 600f;
			_logoOverlay.sprite.height = 550f;
			_logoOverlay.alpha = 0f;
			_logoOverlay.SignalRelease += HandleStartButtonRelease;

			// All six flying monsters share the flydaddy's height of -25, so
			// HandleStartButtonRelease can send them off along the same path.
			_logoFlydaddy = new CMonsterItem("flydaddy", 1.5f)._animatedSprite;
			_logoFlydaddy.y = -25f;
			_logoFlybabby1 = new CMonsterItem("flybabby", 1.0f)._animatedSprite;
			_logoFlybabby1.y = _logoFlydaddy.y;
			_logoFlybabby2 = new CMonsterItem("flybabby", 1.0f)._animatedSprite;
			_logoFlybabby2.y = _logoFlydaddy.y;
			_logoFlybabby3 = new CMonsterItem("flybabby", 1.0f)._animatedSprite;
			_logoFlybabby3.y = _logoFlydaddy.y;
			_logoFlybabby4 = new CMonsterItem("flybabby", 1.0f)._animatedSprite;
			_logoFlybabby4.y = _logoFlydaddy.y;
			_logoFlybabby5 = new CMonsterItem("flybabby", 1.0f)._animatedSprite;
			_logoFlybabby5.y = _logoFlydaddy.y;

			// The start prompt uses platform wording, sits near the bottom and fades in later.
			_logoTap = new FLabel("Eurostile_Small", "TAP TO START");
			if (Main._platformPC) {
				_logoTap.text = "CLICK TO START";
			}
			_logoTap.y = -300f;
			_logoTap.color = new CColor("orange-hud", 1f).color;
			_logoTap.alpha = 0f;

			// Children are added back to front: the flybabbies from 5 down to 1, then the flydaddy
			// drawn over them, the prompt, and last the invisible overlay, which sits on top to
			// catch taps.
			_logoContainer.AddChild(_logoEnemies);
			_logoContainer.AddChild(_logo);
			_splashContainer.AddChild(_logoContainer);
			_splashContainer.AddChild(_logoFlybabby5);
			_splashContainer.AddChild(_logoFlybabby4);
			_splashContainer.AddChild(_logoFlybabby3);
			_splashContainer.AddChild(_logoFlybabby2);
			_splashContainer.AddChild(_logoFlybabby1);
			_splashContainer.AddChild(_logoFlydaddy);
			_splashContainer.AddChild(_logoTap);
			_splashContainer.AddChild(_logoOverlay);
			Main._stage.AddChild (_splashContainer);

			// Timeline: the logo falls to y 75 starting at 0.5 s, the enemies rise to y -75
			// starting at 1 s and then enable starting, and the prompt fades in starting at 3 s.
			Go.to(_logo, 1f, new TweenConfig().setDelay(0.5f).floatProp("y", 75f, false).setEaseType(EaseType.BounceOut));
			Go.to(_logoEnemies, 1f, new TweenConfig().setDelay(1f).floatProp("y", -75f, false).setEaseType(EaseType.ElasticOut).onComplete((tween) => {
				_logoOverlay.y = 0f;
				_currentMenu = "logo";
			}));
			Go.to (_logoTap, 1f, new TweenConfig ().setDelay (3f).floatProp ("alpha", 1f, false));

			// All five boss atlases are loaded while the title is showing.
			Futile.atlasManager.LoadAtlas("Atlases/Boss1");
			Futile.atlasManager.LoadAtlas("Atlases/Boss2");
			Futile.atlasManager.LoadAtlas("Atlases/Boss3");
			Futile.atlasManager.LoadAtlas("Atlases/Boss4");
			Futile.atlasManager.LoadAtlas("Atlases/Boss5");
		} else if (_type == "game" || _type == "wave"|| _type == "death") {
			// In-game screens first empty the pause container and detach any earlier gray. They
			// then add a 70% gray, twice the screen size, to the camera container and bring the
			// pause layer above it.
			Menu_Clear ();
			_gray.width = Main._gutterWidth * 2f;
			_gray.height = Main._gutterHeight * 2f;
			_gray.alpha = 0.7f;
			_hudController._game._cameraContainer.AddChild (_gray);
			_hudController._pauseContainer.MoveToFront ();
		}

		// The main panel is created for both the title and the pause menu, since UpdateNav serves
		// "main" and "pause" from it.
		if (_type == "title" || _type == "game") {
			_cpanelMain = new CPanelMain (_hudController, CMenu.instance);
		}

		if (_type == "title") {
			// The title builds every panel reachable from it. The four garage panels receive 1 to
			// 4 in Build, one per player. StartNewGame reads each one's current car for the
			// matching player.
			_cpanelNewGame = new CPanelNewGame (_hudController, CMenu.instance);
			_cpanelNewGame.Build ();
			_cpanelSurvival = new CPanelSurvival (_hudController, CMenu.instance);
			_cpanelSurvival.Build ();
			_cpanelExtras = new CPanelExtras (_hudController, CMenu.instance);
			_cpanelExtras.Build ();
			_cpanelGarage = new CPanelGarage (_hudController, CMenu.instance);
			_cpanelGarage.Build (1);
			_cpanelGarage2 = new CPanelGarage (_hudController, CMenu.instance);
			_cpanelGarage2.Build (2);
			_cpanelGarage3 = new CPanelGarage (_hudController, CMenu.instance);
			_cpanelGarage3.Build (3);
			_cpanelGarage4 = new CPanelGarage (_hudController, CMenu.instance);
			_cpanelGarage4.Build (4);
			_cpanelPowerups = new CPanelPowerups (_hudController, CMenu.instance);
			_cpanelPowerups.Build ();
			_cpanelEnemies = new CPanelEnemies (_hudController, CMenu.instance);
			_cpanelEnemies.Build ();
			_cpanelTrophies = new CPanelTrophies (_hudController, CMenu.instance);
			_cpanelTrophies.Build ();
			_cpanelCredits = new CPanelCredits (_hudController, CMenu.instance);
			_cpanelCredits.Build ();
			_cpanelHowToPlay = new CPanelHowToPlay (_hudController, CMenu.instance);
			_cpanelHowToPlay.Build ();
			// The boost panel is told the screen type, because the title, wave and death screens
			// each build their own.
			_cpanelBoost = new CPanelBoost (_hudController, CMenu.instance, _type);
			_cpanelBoost.Build ();
		} else if(_type == "game" && Main._debug) {
			_cpanelDebug = new CPanelDebug (_hudController, CMenu.instance);
			_cpanelDebug.Build ();
		}

		if (_type == "title" || _type == "game") {
			// Options and its sub-panels are built for both the title and the pause menu.
			_cpanelOptions = new CPanelOptions (_hudController, CMenu.instance);
			_cpanelOptions.Build ();
			_cpanelSound = new CPanelSound (_hudController, CMenu.instance);
			_cpanelSound.Build ();
			_cpanelDisplay = new CPanelDisplay (_hudController, CMenu.instance);
			_cpanelDisplay.Build ();
			_cpanelGameplay = new CPanelGameplay (_hudController, CMenu.instance);
			_cpanelGameplay.Build ();
			_cpanelAimControls = new CPanelAimControls (_hudController, CMenu.instance);
			_cpanelAimControls.Build ();
			_cpanelItemControls = new CPanelItemControls (_hudController, CMenu.instance);
			_cpanelItemControls.Build ();
			_cpanelComputer = new CPanelComputer (_hudController, CMenu.instance);
			_cpanelComputer.Build ();
			_cpanelControls = new CPanelControls (_hudController, CMenu.instance);
			_cpanelControls.Build ();
		} else if (_type == "wave") {
			// Wave-complete screen. The boost panel is built first, because on non-PC level
			// changes the NEXT button opens it.
			_cpanelBoost = new CPanelBoost (_hudController, CMenu.instance, _type);
			_cpanelBoost.Build ();

			_level = level;
			_wave = wave;
			// Coins earned this wave are read and then zeroed in PlayerPrefs, so each wave's coins
			// appear on this screen only once.
			_waveCoins = PlayerPrefs.GetInt ("waveCoins");
			_changelevel = changelevel;

			PlayerPrefs.SetInt ("waveCoins", 0);

			// Trophy checks at wave end. Trophy 12 needs a slot 0 wave score of at least 50000.
			// Trophies 15 and 16 need flags that StartNewGame resets to 0 to still be 0. Trophies
			// 23 to 26 need the weapon flags still at 0 and also a level change.
			if (PlayerPrefs.GetFloat ("waveScore0") >= 50000) {
				_ctrophiesController.IncrementTrophy (12);
			}
			if(CryptoPlayerPrefs.GetInt("trophyHealth") == 0) {
				_ctrophiesController.IncrementTrophy (15);
			}
			if(CryptoPlayerPrefs.GetInt("trophyDamage") == 0) {
				_ctrophiesController.IncrementTrophy (16);
			}
			if(CryptoPlayerPrefs.GetInt("trophyMissile") == 0 && _changelevel) {
				_ctrophiesController.IncrementTrophy (23);
			}
			if(CryptoPlayerPrefs.GetInt("trophyMinigun") == 0 && _changelevel) {
				_ctrophiesController.IncrementTrophy (24);
			}
			if(CryptoPlayerPrefs.GetInt("trophyPlasma") == 0 && _changelevel) {
				_ctrophiesController.IncrementTrophy (25);
			}
			if(CryptoPlayerPrefs.GetInt("trophySpread") == 0 && _changelevel) {
				_ctrophiesController.IncrementTrophy (26);
			}

			// Base height for the title block is 233. It rises to 353 on a level change with a
			// screen at least 900 tall. Below that height a level change halves the number sprite
			// and moves it to 241.
			int _yLevel = 233;
			if (_changelevel && Main._gutterHeight >= 900f) {
				_yLevel += 120;
			}
			// The level name starts one screen width to the right and slides to the centre in 0.65
			// s, while the subtitle fades in over the same time.
			FLabel lblLevel = new FLabel ("Aachen_Medium", levelName);
			lblLevel.x = Main._gutterWidth;
			lblLevel.y = _yLevel+70f;
			_hudController._pauseContainer.AddChild (lblLevel);

			FLabel lblWave = new FLabel ("Aachen_Small", waveName);
			lblWave.x = 0f;
			lblWave.y = _yLevel+25f;
			lblWave.alpha = 0f;
			_hudController._pauseContainer.AddChild (lblWave);

			// The sprite name joins level and wave; level 2 wave 3 gives "font-2-3".
			FSprite lblNumber = new FSprite ("font-" + _level + "-" + _wave);
			if (_changelevel && Main._gutterHeight < 900f) {
				lblNumber.scale = 0.5f;
				_yLevel += 8;
			}
			lblNumber.anchorY = 1f;
			// The number starts one screen width to the left and slides in alongside the level
			// name.
			lblNumber.x = -Main._gutterWidth;
			lblNumber.y = _yLevel;
			_hudController._pauseContainer.AddChild (lblNumber);

			FLabel lblCompleted = new FLabel ("Aachen_Big", "COMPLETED!");
			lblCompleted.anchorY = 1f;
			lblCompleted.x = 0f;
			lblCompleted.y = 150f;
			lblCompleted.alpha = 0f;
			_hudController._pauseContainer.AddChild (lblCompleted);

			Go.to (lblLevel, 0.65f, new TweenConfig ().floatProp ("x", 0f, false));
			Go.to (lblWave, 0.65f, new TweenConfig ().floatProp ("alpha", 1f, false));
			// When the number lands, the explosion sound, the COMPLETED! label and a camera shake
			// fire together.
			Go.to (lblNumber, 0.65f, new TweenConfig ().floatProp ("x", 0f, false).onComplete ((tween) => {
				CSoundPlayer.PlayMonsterExplode();
				lblCompleted.alpha = 1f;
				_hudController._game._fcam.shake(20f, 0.5f);
			}));

			// Four stat rows sit at y 75, 25, -25 and -75. Each has a cyan caption right-anchored
			// 10 left of centre and a value left-anchored 10 right of it. All start invisible, and
			// the values come from the slot 0 keys.
			FLabel lblStreakText = new FLabel ("Aachen_Small", "KILL STREAK:");
			lblStreakText.anchorX = 1f;
			lblStreakText.anchorY = 1f;
			lblStreakText.x = -10f;
			lblStreakText.y = 75f;
			lblStreakText.color = new CColor("cyan", 1f).color;
			lblStreakText.alpha = 0f;
			_hudController._pauseContainer.AddChild (lblStreakText);

			FLabel lblStreakNum = new FLabel ("Aachen_Small", PlayerPrefs.GetInt ("waveStreak0").ToString());
			lblStreakNum.anchorX = 0f;
			lblStreakNum.anchorY = 1f;
			lblStreakNum.x = 10f;
			lblStreakNum.y = 75f;
			lblStreakNum.alpha = 0f;
			_hudController._pauseContainer.AddChild (lblStreakNum);

			FLabel lblStatScoreText = new FLabel ("Aachen_Small", "WAVE SCORE:");
			lblStatScoreText.anchorX = 1f;
			lblStatScoreText.anchorY = 1f;
			lblStatScoreText.x = -10f;
			lblStatScoreText.y = 25f;
			lblStatScoreText.color = new CColor("cyan", 1f).color;
			lblStatScoreText.alpha = 0f;
			_hudController._pauseContainer.AddChild (lblStatScoreText);

			// The score is rounded and shown with the current culture's group separators; 12345.6
			// shows as "12,346".
			FLabel lblStatScoreNum = new FLabel ("Aachen_Small", PlayerPrefs.GetFloat ("waveScore0").ToString("#,##0"));
			lblStatScoreNum.anchorX = 0f;
			lblStatScoreNum.anchorY = 1f;
			lblStatScoreNum.x = 10f;
			lblStatScoreNum.y = 25f;
			lblStatScoreNum.alpha = 0f;
			_hudController._pauseContainer.AddChild (lblStatScoreNum);

			FLabel lblStatHitsText = new FLabel ("Aachen_Small", "HITS TAKEN:");
			lblStatHitsText.anchorX = 1f;
			lblStatHitsText.anchorY = 1f;
			lblStatHitsText.x = -10f;
			lblStatHitsText.y = -25f;
			lblStatHitsText.color = new CColor("cyan", 1f).color;
			lblStatHitsText.alpha = 0f;
			_hudController._pauseContainer.AddChild (lblStatHitsText);

			FLabel lblStatHitsNum = new FLabel ("Aachen_Small", PlayerPrefs.GetInt ("waveHits0").ToString());
			lblStatHitsNum.anchorX = 0f;
			lblStatHitsNum.anchorY = 1f;
			lblStatHitsNum.x = 10f;
			lblStatHitsNum.y = -25f;
			lblStatHitsNum.alpha = 0f;
			_hudController._pauseContainer.AddChild (lblStatHitsNum);

			FLabel lblStatCoinsText = new FLabel ("Aachen_Small", "COINS EARNED:");
			lblStatCoinsText.anchorX = 1f;
			lblStatCoinsText.anchorY = 1f;
			lblStatCoinsText.x = -10f;
			lblStatCoinsText.y = -75f;
			lblStatCoinsText.color = new CColor("cyan", 1f).color;
			lblStatCoinsText.alpha = 0f;
			_hudController._pauseContainer.AddChild (lblStatCoinsText);

			FLabel lblStatCoinsNum = new FLabel ("Aachen_Small", _waveCoins.ToString());
			lblStatCoinsNum.anchorX = 0f;
			lblStatCoinsNum.anchorY = 1f;
			lblStatCoinsNum.x = 10f;
			lblStatCoinsNum.y = -75f;
			lblStatCoinsNum.alpha = 0f;
			_hudController._pauseContainer.AddChild (lblStatCoinsNum);

			// Created here so the last reveal callback can fade it in. It is configured further
			// down, before any of those tweens fire.
			_nextButton = new CAnimatedButton (6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);

			// Each caption and value appears 0.4 s after the previous one, from 1.4 s to 4.2 s,
			// alternating two shot sounds.
			Go.to (lblStreakText, 0.05f, new TweenConfig ().setDelay (1.4f).floatProp ("alpha", 1f, false).onComplete ((tween) => {
				CSoundPlayer.PlayWeaponNormalShot();
			}));
			Go.to (lblStreakNum, 0.05f, new TweenConfig ().setDelay (1.8f).floatProp ("alpha", 1f, false).onComplete ((tween) => {
				CSoundPlayer.PlayWeaponSpreadShot();
			}));
			Go.to (lblStatScoreText, 0.05f, new TweenConfig ().setDelay (2.2f).floatProp ("alpha", 1f, false).onComplete ((tween) => {
				CSoundPlayer.PlayWeaponNormalShot();
			}));
			Go.to (lblStatScoreNum, 0.05f, new TweenConfig ().setDelay (2.6f).floatProp ("alpha", 1f, false).onComplete ((tween) => {
				CSoundPlayer.PlayWeaponSpreadShot();
			}));
			Go.to (lblStatHitsText, 0.05f, new TweenConfig ().setDelay (3.0f).floatProp ("alpha", 1f, false).onComplete ((tween) => {
				CSoundPlayer.PlayWeaponNormalShot();
			}));
			Go.to (lblStatHitsNum, 0.05f, new TweenConfig ().setDelay (3.4f).floatProp ("alpha", 1f, false).onComplete ((tween) => {
				CSoundPlayer.PlayWeaponSpreadShot();
			}));
			Go.to (lblStatCoinsText, 0.05f, new TweenConfig ().setDelay (3.8f).floatProp ("alpha", 1f, false).onComplete ((tween) => {
				CSoundPlayer.PlayWeaponNormalShot();
			}));
			// The last value brings the coin sound, a shake and a coin burst, then schedules the
			// next button and shows the coin widget.
			Go.to (lblStatCoinsNum, 0.05f, new TweenConfig ().setDelay (4.2f).floatProp ("alpha", 1f, false).onComplete ((tween) => {
				CSoundPlayer.PlayItemCoin();
				_hudController._game._fcam.shake(20f, 0.5f);
				// 400 particles start just right of and below the coin value. New ones may
				// overwrite old ones, and accelY of -1200 pulls them downward.
				FParticleSystem ps2 = new FParticleSystem (400, false);
				ps2.shouldNewParticlesOverwriteExistingParticles = true;
				ps2.accelY = -1200f;
				ps2.x = lblStatCoinsNum.x + 20f;
				ps2.y = lblStatCoinsNum.y - 10f;
				_hudController._pauseContainer.AddChild (ps2);
				for (int k = 0; k < 400; k++) {
					// Each particle gets a random speed of 300–1000 and a heading of 0–360
					// degrees, turned into a velocity with y negated. At 90 degrees and speed 500,
					// speedX is about 0 and speedY is -500. It lives 0.5–1 s and starts fading to
					// clear 0.15 s before it ends.
					float speed = UnityEngine.Random.Range (300f, 1000f);
					float rotation = UnityEngine.Random.Range (0f, 360f);
					FParticleDefinition pd = new FParticleDefinition ("particle-yellow");
					pd.startScale = UnityEngine.Random.Range (0.8f, 1f) * Futile.displayScale;
					pd.speedX = Mathf.Cos (rotation * Mathf.PI / 180) * speed;
					pd.speedY = -Mathf.Sin (rotation * Mathf.PI / 180) * speed;
					pd.lifetime = UnityEngine.Random.Range (0.5f, 1f);
					pd.delayColor = pd.lifetime - 0.15f;
					pd.endColor = UnityEngine.Color.clear;
					ps2.AddParticle (pd);
				}

				// The next button fades in after a further 1 s. Only then does _waveDone let
				// UpdateNav act on the wave screen, and UpdateNav(true) places the cursor on the
				// button without any input.
				Go.to (_nextButton, 1f, new TweenConfig ().setDelay (1f).floatProp ("alpha", 1f, false).onComplete ((tweeny) => {
					_waveDone = true;
					UpdateNav(true);
				}));
				_cwidgetCoins.Show();
			}));

			// Assigned well before the 4.2 s callback runs, so the lambda's _cwidgetCoins.Show()
			// finds the field set.
			_cwidgetCoins = new CWidgetCoins(_hudController._pauseContainer, 0f, -250f, true);

			// The back-arrow art is mirrored with a negative scaleX so it points forward. Its
			// label is mirrored again below so the text reads normally inside the flipped button.
			_nextButton.scaleX = -1f * Futile.resourceScale;
			_nextButton.anchorX = 1f;
			_nextButton.anchorY = 0f;
			_nextButton.x = Main._gutterHalfWidth - 385f;
			_nextButton.y = -Main._gutterHalfHeight + 10f;
			// On non-PC with a level change the button reads NEXT and opens the boost panel. In
			// every other case it reads GO! and goes to GoNext through the click latch.
			if (!Main._platformPC && _changelevel) {
				_nextButton.AddLabel ("Aachen_Big", "NEXT", new Color (1f, 1f, 1f));
				_nextButton.label.x = -30f;
				_nextButton.SignalRelease += HandleBoostButtonRelease;
			} else {
				_nextButton.AddLabel ("Aachen_Big", "GO!", new Color (1f, 1f, 1f));
				_nextButton.label.x = -100f;
				_nextButton.SignalRelease += HandleNextButtonRelease;
			}
			_nextButton.label.scaleX = -1f * Futile.resourceScale;
			_nextButton.label.anchorX = 0f;
			_nextButton.label.anchorY = 0f;
			_nextButton.label.y = -12f;
			_nextButton.alpha = 0f;
			// Press dimming is attached after the action handler, so on release the action runs
			// before the alpha reset.
			_nextButton.SignalPress += HandleMenuButtonPress;
			_nextButton.SignalRelease += HandleMenuButtonRelease;
			_nextButton.SignalReleaseOutside += HandleMenuButtonReleaseOutside;
			_hudController._pauseContainer.AddChild (_nextButton);
			// The next button becomes the only cell of this screen's grid.
			NavBuild ();
		} else if (_type == "death") {
			_cpanelBoost = new CPanelBoost (_hudController, CMenu.instance, _type);
			_cpanelBoost.Build ();

			// On the death screen levelName carries the killer's key. Projectile keys of a boss
			// show that boss, and any unknown key falls back to a red slime named MONSTER.
			_monsterType = levelName;
			switch (_monsterType) {
			case "slime":
				_monsterName = "SLIME";
				_monsterSprite = new CMonsterItem("slime", 1.0f)._animatedSprite;
				break;
			case "medipus":
				_monsterName = "MEDIPUS";
				_monsterSprite = new CMonsterItem("medipus", 1.0f)._animatedSprite;
				break;
			case "buzz":
				_monsterName = "BUZZ";
				_monsterSprite = new CMonsterItem("buzz", 1.0f)._animatedSprite;
				break;
			case "flydaddy":
				_monsterName = "FLYDADDY";
				_monsterSprite = new CMonsterItem("flydaddy", 1.0f)._animatedSprite;
				break;
			case "flybabby":
				_monsterName = "FLYBABBY";
				_monsterSprite = new CMonsterItem("flybabby", 2.0f)._animatedSprite;
				break;
			case "swarmlord":
				_monsterName = "SWARM LORD";
				_monsterSprite = new CMonsterItem("swarmlord", 1.0f)._animatedSprite;
				break;
			case "gasbag":
				_monsterName = "GAS BAG";
				_monsterSprite = new CMonsterItem("gasbag", 1.0f)._animatedSprite;
				break;
			case "gasbaron":
				_monsterName = "GAS BARON";
				_monsterSprite = new CMonsterItem("gasbaron", 1.0f)._animatedSprite;
				break;
			case "shockjockey":
				_monsterName = "SHOCK JOCKEY";
				_monsterSprite = new CMonsterItem("shockjockey", 1.0f)._animatedSprite;
				break;
			case "stormrider":
				_monsterName = "STORM RIDER";
				_monsterSprite = new CMonsterItem("stormrider", 1.0f)._animatedSprite;
				break;
			case "lizard":
				_monsterName = "LIZARD";
				_monsterSprite = new CMonsterItem("lizard", 1.0f)._animatedSprite;
				break;
			case "salamander":
				_monsterName = "SALAMADER";
				_monsterSprite = new CMonsterItem("salamander", 1.0f)._animatedSprite;
				break;
			case "soulcagesilver":
				_monsterName = "SILVER SOULCAGE";
				_monsterSprite = new CMonsterItem("soulcagesilver", 1.0f)._animatedSprite;
				break;
			case "soulcagegold":
				_monsterName = "GOLDEN SOULCAGE";
				_monsterSprite = new CMonsterItem("soulcagegold", 1.0f)._animatedSprite;
				break;
			case "novawasp":
				_monsterName = "NOVA WASP";
				_monsterSprite = new CMonsterItem("novawasp", 1.0f)._animatedSprite;
				break;
			case "novabeetle":
				_monsterName = "NOVA BEETLE";
				_monsterSprite = new CMonsterItem("novabeetle", 1.0f)._animatedSprite;
				break;
			case "boss1":
			case "projectile-boss1":
				_monsterName = "GOOMASTER";
				_monsterSprite = new CMonsterItem("boss1", 0.5f)._animatedSprite;
				break;
			case "boss2":
			case "projectile-boss2":
				_monsterName = "BEELZEBEARD";
				_monsterSprite = new CMonsterItem("boss2", 0.5f)._animatedSprite;
				break;
			case "boss3":
			case "projectile-boss3":
				_monsterName = "SMILEYPUS";
				_monsterSprite = new CMonsterItem("boss3", 0.5f)._animatedSprite;
				break;
			case "boss4":
			case "projectile-boss4":
				_monsterName = "THUNDERBRO";
				_monsterSprite = new CMonsterItem("boss4", 0.5f)._animatedSprite;
				break;
			case "boss5":
			case "boss5-2":
			case "projectile-boss5":
				_monsterName = "PORKYHORN";
				_monsterSprite = new CMonsterItem("boss5", 0.5f)._animatedSprite;
				break;
			default:
				_monsterName = "MONSTER";
				_monsterSprite = new CAnimatedSprite(4, "enemy-slime", false, true, 0.05f, new CColor("red", 1f).color, false, 0f, 0f, 1f, false, false, 0f, 0, 0f, 0f, false, 0f);
				break;
			}

			// Game-over heading at the top, then two columns 150 either side of centre: the
			// current value on the right and the best value on the left.
			_pauseLabel.anchorY = 1f;
			_pauseLabel.y = Main._gutterHalfHeight - 80f;
			_pauseLabel.color = new CColor ("cyan", 1f).color;
			_hudController._pauseContainer.AddChild (_pauseLabel);

			_messageScoreLabel.anchorY = 1f;
			_messageScoreLabel.x = 150f;
			_messageScoreLabel.y = Main._gutterHalfHeight - 160f;
			_messageScoreLabel.color = new CColor ("cyan", 1f).color;
			// Survival runs relabel both columns as times.
			if (_hudController._game._isSurvival) {
				_messageScoreLabel.text = "CURRENT TIME";
			}
			_hudController._pauseContainer.AddChild (_messageScoreLabel);

			_messageHighLabel.anchorY = 1f;
			_messageHighLabel.x = -150f;
			_messageHighLabel.y = Main._gutterHalfHeight - 160f;
			_messageHighLabel.color = new CColor ("cyan", 1f).color;
			if (_hudController._game._isSurvival) {
				_messageHighLabel.text = "BEST TIME";
			}
			_hudController._pauseContainer.AddChild (_messageHighLabel);

			_messageScore.anchorY = 1f;
			_messageScore.x = 150f;
			_messageScore.y = Main._gutterHalfHeight - 200f;
			// The score column shows slot 0's death score. In survival it shows elapsed time as
			// whole minutes and zero-padded seconds, so 125 s gives "2:05" and 3725 s gives
			// "62:05".
			_messageScore.text = PlayerPrefs.GetFloat ("playerDeathScore0").ToString("#,##0");
			if (_hudController._game._isSurvival) {
				TimeSpan survival = TimeSpan.FromSeconds(_hudController._game._survivalTimer);
				_messageScore.text = string.Format ("{0}:{1:D2}", (int)survival.TotalMinutes, survival.Seconds);
			}
			_hudController._pauseContainer.AddChild (_messageScore);

			_messageHigh.anchorY = 1f;
			_messageHigh.x = -150f;
			_messageHigh.y = Main._gutterHalfHeight - 200f;
			_messageHigh.text = PlayerPrefs.GetFloat ("playerHighScore").ToString("#,##0");
			if (_hudController._game._isSurvival) {
				// The best survival time is stored per level under "playerSurvivalTime" followed
				// by the current level number.
				TimeSpan survival = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("playerSurvivalTime"+_hudController._game._currentLevel));
				_messageHigh.text = string.Format ("{0}:{1:D2}", (int)survival.TotalMinutes, survival.Seconds);
			}
			_hudController._pauseContainer.AddChild (_messageHigh);

			_messageDeath.anchorY = 1f;
			_messageDeath.x = 0f;
			_messageDeath.y = Main._gutterHalfHeight - 250f;
			// Range with int bounds excludes the upper bound, so any of the 12 verbs can be
			// picked.
			_messageDeath.text = _verbs[UnityEngine.Random.Range(0, _verbs.Length)] + " BY";
			_messageDeath.color = new CColor ("cyan", 1f).color;
			_hudController._pauseContainer.AddChild (_messageDeath);

			_messageDeathMonster.anchorY = 1f;
			_messageDeathMonster.x = 0f;
			_messageDeathMonster.y = Main._gutterHalfHeight - 300f;
			_messageDeathMonster.text = _monsterName;
			_messageDeathMonster.color = new CColor ("cyan", 1f).color;
			_hudController._pauseContainer.AddChild (_messageDeathMonster);

			// The monster name pulses to 1.5 times resource scale and back over 0.35 s each way.
			// The chain's -1 iteration count repeats this forever.
			Tween monsterTextTweenChain1 = new Tween (_messageDeathMonster, 0.35f, new TweenConfig ().floatProp ("scale", 1.5f * Futile.resourceScale, false).setIterations (1), null);
			Tween monsterTextTweenChain2 = new Tween (_messageDeathMonster, 0.35f, new TweenConfig ().floatProp ("scale", 1.0f * Futile.resourceScale, false).setIterations (1), null);
			TweenChain chain = new TweenChain ();
			chain.setIterations (-1);
			chain.append (monsterTextTweenChain1).append (monsterTextTweenChain2);
			chain.play ();

			_monsterSprite.x = 0f;
			_monsterSprite.y = Main._gutterHalfHeight - 425f;
			// Every boss5 key, including "boss5-2", gets a different vertical anchor for its
			// sprite.
			if (_monsterType.Contains ("boss5")) {
				_monsterSprite.anchorY = 0.55f;
			}
			_hudController._pauseContainer.AddChild (_monsterSprite);

			_menuContinueButton.anchorY = 1f;
			_menuContinueButton.y = Main._gutterHalfHeight - 500f;
			_menuContinueButton.AddLabel ("Aachen_Big", "CONTINUE", new Color (1f, 1f, 1f));
			if (_hudController._game._isSurvival) {
				_menuContinueButton.label.text = "RESTART";
			}
			_menuContinueButton.SignalPress += HandleMenuButtonPress;
			_menuContinueButton.SignalRelease += HandleMenuButtonRelease;
			_menuContinueButton.SignalReleaseOutside += HandleMenuButtonReleaseOutside;
			// On PC the button continues at once. Other platforms open the boost panel through
			// HandleBoostButtonRelease.
			if (Main._platformPC) {
				_menuContinueButton.SignalRelease += HandleContinueButtonRelease;
			} else {
				_menuContinueButton.SignalRelease += HandleBoostButtonRelease;
			}
			_hudController._pauseContainer.AddChild (_menuContinueButton);

			// The price shown on non-PC matches the 100 coins that ContinueGame deducts on those
			// platforms outside survival.
			if (!Main._platformPC) {
				_menuContinueLabel.anchorY = 1f;
				_menuContinueLabel.x = 0f;
				_menuContinueLabel.y = Main._gutterHalfHeight - 560f;
				_menuContinueLabel.text = "FOR 100 COINS";
				_hudController._pauseContainer.AddChild (_menuContinueLabel);

				var coinWidget = new CWidgetCoins(_hudController._pauseContainer, 0f, -250f, false);
			}

			// The exit button sits at the bottom edge and returns to the title through
			// HandleMenuExitButtonRelease.
			_menuExitButton.anchorY = 0f;
			_menuExitButton.y = -Main._gutterHalfHeight + 10f;
			_menuExitButton.AddLabel ("Aachen_Big", "EXIT TO MENU", new Color (1f, 1f, 1f));
			_menuExitButton.SignalPress += HandleMenuButtonPress;
			_menuExitButton.SignalRelease += HandleMenuButtonRelease;
			_menuExitButton.SignalReleaseOutside += HandleMenuButtonReleaseOutside;
			_menuExitButton.SignalRelease += HandleMenuExitButtonRelease;
			_hudController._pauseContainer.AddChild (_menuExitButton);
			// Continue and exit form one column, in that order, for PC navigation.
			NavBuild ();
		}

		// On PC the cursor starts at a random x just above the top edge, so its first placement
		// tweens it in from off screen.
		if (Main._platformPC) {
			Main._stage.AddChild (_menuNavCursor);
			_menuNavCursor.anchorY = 0.35f;
			_menuNavCursor.x = UnityEngine.Random.Range(-Main._gutterHalfWidth, Main._gutterHalfWidth);
			_menuNavCursor.y = Main._gutterHalfHeight + 25f;
		}
	}

	public void Update()
	{
	}

	/// <summary>
	/// Fills this class's own grid for the two screens it owns. Death gets one column with continue
	/// in row 0 and exit in row 1, and wave gets a single cell. Each call appends another column.
	/// </summary>
	public void NavBuild()
	{
		if (_type == "death") {
			_menuNav.Add (new List<FButton> ());
			_menuNav [0].Add (_menuContinueButton);
			_menuNav [0].Add (_menuExitButton);
		} else if (_type == "wave") {
			_menuNav.Add (new List<FButton> ());
			_menuNav [0].Add (_nextButton);
		}
	}

	/// <summary>
	/// Resets the selection to column 0, row 0.
	/// </summary>
	public void NavSet()
	{
		_menuNavActive = new Vector2 (0f, 0f);
	}

	/// <summary>
	/// Does nothing unless on PC with _menuActive set. It gathers left, right, up, down, confirm
	/// and back from the keyboard and every controller. It then moves the selection on the grid of
	/// the current menu, tweens the cursor there and fakes a release on confirm. Passing moveCursor
	/// as true places the cursor even without input.
	/// </summary>
	public void UpdateNav(bool moveCursor = false)
	{
		if(Main._platformPC) {
			if(_menuActive) {
				// On the logo any confirm fakes a release of the invisible overlay, which runs
				// HandleStartButtonRelease. Controllers check the repeat timer here but do not
				// reset it.
				if(_currentMenu == "logo") {
					bool logoConfirm = false;
					if(cInput.GetKeyDown("KeyboardMenuConfirm")) {
						logoConfirm = true;
					}
					for(int i = 1; i <= Main._numControllers; i++) {
						if(cInput.GetKeyDown("Controller"+i+"MenuConfirm")) {
							if(_menuTimer <= 0f) {
								logoConfirm = true;
							}
						}
					}					
					if(logoConfirm) {
						_logoOverlay.HandleFakeTouchEnded();
					}
				}

				bool navLeft = false;
				bool navRight = false;
				bool navUp = false;
				bool navDown = false;
				bool navConfirm = false;
				bool navBack = false;
				// Counted down before the checks below, so a timer set in this frame blocks the
				// next 0.15 s of controller input.
				if(_menuTimer > 0f) {
					_menuTimer -= Time.deltaTime;
				}
				if(cInput.GetKeyDown("KeyboardMenuLeft")) {
					navLeft = true;
				}
				for(int i = 1; i <= Main._numControllers; i++) {
					// A stick pushed past 0.75 in a direction counts as a press. One accepted
					// input sets the timer, which blocks the same direction on the other
					// controllers in that frame. Negative vertical is treated as up.
					if(cInput.GetAxisRaw("Controller"+i+"MenuHorizontal") < -0.75f) {
						if(_menuTimer <= 0f) {
							navLeft = true;
							_menuTimer = 0.15f;
						}
					}
				}
				if(cInput.GetKeyDown("KeyboardMenuRight")) {
					navRight = true;
				}
				for(int i = 1; i <= Main._numControllers; i++) {
					if(cInput.GetAxisRaw("Controller"+i+"MenuHorizontal") > 0.75f) {
						if(_menuTimer <= 0f) {
							navRight = true;
							_menuTimer = 0.15f;
						}
					}
				}
				if(cInput.GetKeyDown("KeyboardMenuUp")) {
					navUp = true;
				}
				for(int i = 1; i <= Main._numControllers; i++) {
					if(cInput.GetAxisRaw("Controller"+i+"MenuVertical") < -0.75f) {
						if(_menuTimer <= 0f) {
							navUp = true;
							_menuTimer = 0.15f;
						}
					}
				}
				if(cInput.GetKeyDown("KeyboardMenuDown")) {
					navDown = true;
				}
				for(int i = 1; i <= Main._numControllers; i++) {
					if(cInput.GetAxisRaw("Controller"+i+"MenuVertical") > 0.75f) {
						if(_menuTimer <= 0f) {
							navDown = true;
							_menuTimer = 0.15f;
						}
					}
				}
				if(cInput.GetKeyDown("KeyboardMenuConfirm")) {
					navConfirm = true;
				}
				for(int i = 1; i <= Main._numControllers; i++) {
					if(cInput.GetKeyDown("Controller"+i+"MenuConfirm")) {
						if(_menuTimer <= 0f) {
							navConfirm = true;
							_menuTimer = 0.15f;
						}
					}
				}
				if(cInput.GetKeyDown("KeyboardMenuBack")) {
					navBack = true;
				}
				for(int i = 1; i <= Main._numControllers; i++) {
					if(cInput.GetKeyDown("Controller"+i+"MenuBack")) {
						if(_menuTimer <= 0f) {
							navBack = true;
							_menuTimer = 0.15f;
						}
					}
				}
				// Only the menus listed here respond to direction and confirm. The wave screen
				// also waits for _waveDone. Other values, including "logo" and empty, skip
				// navigation entirely.
				if(_currentMenu == "main" || _currentMenu == "pause" || _currentMenu == "death" || (_currentMenu == "wave" && _waveDone) || _currentMenu == "options" || _currentMenu == "sound" || _currentMenu == "display" || _currentMenu == "credits" || _currentMenu == "computer" || _currentMenu == "gameplay" || _currentMenu == "controls" || _currentMenu == "howtoplay" || _currentMenu == "extras" || _currentMenu == "powerups" || _currentMenu == "enemies" || _currentMenu == "trophies" || _currentMenu == "garage1" || _currentMenu == "garage2" || _currentMenu == "garage3" || _currentMenu == "garage4" || _currentMenu == "newgame" || _currentMenu == "survival") {
					if(navLeft || navRight || navUp || navDown || navConfirm || moveCursor) {
						CSoundPlayer.PlayUIClick(0.5f);
						// The active grid and selection are copied into locals, changed, and
						// written back below. The write-back matters because Vector2 is a struct,
						// so currentNavActive is a separate copy.
						List<List<FButton>> currentNav = new List<List<FButton>>();
						Vector2 currentNavActive = new Vector2(0, 0);
						switch(_currentMenu) {
							case "death":
							case "wave":
								currentNav = _menuNav;
								currentNavActive = _menuNavActive;
								break;
							case "main":
							case "pause":
								currentNav = _cpanelMain._menuNav;
								currentNavActive = _cpanelMain._menuNavActive;
								break;
							case "options":
								currentNav = _cpanelOptions._menuNav;
								currentNavActive = _cpanelOptions._menuNavActive;
								break;
							case "sound":
								currentNav = _cpanelSound._menuNav;
								currentNavActive = _cpanelSound._menuNavActive;
								break;
							case "display":
								currentNav = _cpanelDisplay._menuNav;
								currentNavActive = _cpanelDisplay._menuNavActive;
								break;
							case "computer":
								currentNav = _cpanelComputer._menuNav;
								currentNavActive = _cpanelComputer._menuNavActive;
								break;
							case "gameplay":
								currentNav = _cpanelGameplay._menuNav;
								currentNavActive = _cpanelGameplay._menuNavActive;
								break;
							case "controls":
								currentNav = _cpanelControls._menuNav;
								currentNavActive = _cpanelControls._menuNavActive;
								break;
							case "howtoplay":
								currentNav = _cpanelHowToPlay._menuNav;
								currentNavActive = _cpanelHowToPlay._menuNavActive;
								break;
							case "extras":
								currentNav = _cpanelExtras._menuNav;
								currentNavActive = _cpanelExtras._menuNavActive;
								break;
							case "powerups":
								currentNav = _cpanelPowerups._menuNav;
								currentNavActive = _cpanelPowerups._menuNavActive;
								break;
							case "enemies":
								currentNav = _cpanelEnemies._menuNav;
								currentNavActive = _cpanelEnemies._menuNavActive;
								break;
							case "trophies":
								currentNav = _cpanelTrophies._menuNav;
								currentNavActive = _cpanelTrophies._menuNavActive;
								break;
							case "credits":
								currentNav = _cpanelCredits._menuNav;
								currentNavActive = _cpanelCredits._menuNavActive;
								break;
							case "garage1":
								currentNav = _cpanelGarage._menuNav;
								currentNavActive = _cpanelGarage._menuNavActive;
								break;
							case "garage2":
								currentNav = _cpanelGarage2._menuNav;
								currentNavActive = _cpanelGarage2._menuNavActive;
								break;
							case "garage3":
								currentNav = _cpanelGarage3._menuNav;
								currentNavActive = _cpanelGarage3._menuNavActive;
								break;
							case "garage4":
								currentNav = _cpanelGarage4._menuNav;
								currentNavActive = _cpanelGarage4._menuNavActive;
								break;
							case "newgame":
								currentNav = _cpanelNewGame._menuNav;
								currentNavActive = _cpanelNewGame._menuNavActive;
								break;
							case "survival":
								currentNav = _cpanelSurvival._menuNav;
								currentNavActive = _cpanelSurvival._menuNavActive;
								break;
						}

						// Left moves one column when that cell holds a button, otherwise it wraps
						// to the rightmost column with a button in this row. With three columns
						// and a null in column 2's current row, left from column 0 scans from
						// column 2 downward and lands on column 1.
						if(navLeft) {
							if(currentNavActive.x-1 >= 0 && currentNav[(int)currentNavActive.x-1][(int)currentNavActive.y] != null) {
								currentNavActive.x = currentNavActive.x-1;
								moveCursor = true;
							} else {
								int nav = currentNav.Count-1;
								while(currentNav[nav][(int)currentNavActive.y] == null) {
									nav--;
								}
								currentNavActive.x = nav;
								moveCursor = true;
							}
						}
						// Right mirrors left: one column if a button is there, otherwise it wraps
						// to the first column with a button in this row.
						if(navRight) {
							if(currentNavActive.x+1 < currentNav.Count && currentNav[(int)currentNavActive.x+1][(int)currentNavActive.y] != null) {
								currentNavActive.x = currentNavActive.x+1;
								moveCursor = true;
							} else {
								int nav = 0;
								while(currentNav[nav][(int)currentNavActive.y] == null) {
									nav++;
								}
								currentNavActive.x = nav;
								moveCursor = true;
							}
						}
						// Up and down change the row, wrapping within the current column's row
						// count. They then step left to the nearest column with a button in the
						// new row. In the death grid of one column and two rows, down from row 1
						// wraps to row 0 and up from row 0 wraps to row 1.
						if(navUp) {
							if(currentNavActive.y-1 >= 0) {
								currentNavActive.y = currentNavActive.y-1;
							} else {
								currentNavActive.y = currentNav[(int)currentNavActive.x].Count-1;
							}
							int nav = (int)currentNavActive.x;
							while(currentNav[nav][(int)currentNavActive.y] == null) {
								nav--;
							}
							currentNavActive.x = nav;
							moveCursor = true;
						}
						if(navDown) {
							if(currentNavActive.y+1 < currentNav[(int)currentNavActive.x].Count) {
								currentNavActive.y = currentNavActive.y+1;
							} else {
								currentNavActive.y = 0;
							}
							int nav = (int)currentNavActive.x;
							while(currentNav[nav][(int)currentNavActive.y] == null) {
								nav--;
							}
							currentNavActive.x = nav;
							moveCursor = true;
						}
						// The cursor goes to the button's left edge when the button is centred
						// horizontally. Vertically it goes to the centre when the button is
						// anchored top or bottom. A top-anchored button at y 100 with a 60-tall
						// sprite gives y 70.
						if(moveCursor) {
							_menuNavCursor.MoveToFront();
							FButton nextButton = currentNav[(int)currentNavActive.x][(int)currentNavActive.y];
							float posX = nextButton.x;
							float posY = nextButton.y;
							if(nextButton.anchorX == 0.5f) {
								posX = nextButton.x - nextButton.sprite.width/2;
							}
							if(nextButton.anchorY == 1.0f) {
								posY = nextButton.y - nextButton.sprite.height/2;
							} else if(nextButton.anchorY == 0) {
								posY = nextButton.y + nextButton.sprite.height/2;
							}
							// The state is written back only when moveCursor is set. Every
							// direction sets it, so a bare confirm leaves the stored selection
							// untouched.
							Go.to (_menuNavCursor, 0.05f, new TweenConfig().floatProp("x", posX, false).floatProp("y", posY, false));
							switch(_currentMenu) {
								case "death":
								case "wave":
									_menuNav = currentNav;
									_menuNavActive = currentNavActive;
									break;
								case "main":
								case "pause":
									_cpanelMain._menuNav = currentNav;
									_cpanelMain._menuNavActive = currentNavActive;
									break;
								case "options":
									_cpanelOptions._menuNav = currentNav;
									_cpanelOptions._menuNavActive = currentNavActive;
									break;
								case "sound":
									_cpanelSound._menuNav = currentNav;
									_cpanelSound._menuNavActive = currentNavActive;
									break;
								case "display":
									_cpanelDisplay._menuNav = currentNav;
									_cpanelDisplay._menuNavActive = currentNavActive;
									break;
								case "computer":
									_cpanelComputer._menuNav = currentNav;
									_cpanelComputer._menuNavActive = currentNavActive;
									break;
								case "gameplay":
									_cpanelGameplay._menuNav = currentNav;
									_cpanelGameplay._menuNavActive = currentNavActive;
									break;
								case "controls":
									_cpanelControls._menuNav = currentNav;
									_cpanelControls._menuNavActive = currentNavActive;
									break;
								case "howtoplay":
									_cpanelHowToPlay._menuNav = currentNav;
									_cpanelHowToPlay._menuNavActive = currentNavActive;
									break;
								case "extras":
									_cpanelExtras._menuNav = currentNav;
									_cpanelExtras._menuNavActive = currentNavActive;
									break;
								case "powerups":
									_cpanelPowerups._menuNav = currentNav;
									_cpanelPowerups._menuNavActive = currentNavActive;
									break;
								case "enemies":
									_cpanelEnemies._menuNav = currentNav;
									_cpanelEnemies._menuNavActive = currentNavActive;
									break;
								case "trophies":
									_cpanelTrophies._menuNav = currentNav;
									_cpanelTrophies._menuNavActive = currentNavActive;
									break;
								case "credits":
									_cpanelCredits._menuNav = currentNav;
									_cpanelCredits._menuNavActive = currentNavActive;
									break;
								case "garage1":
									_cpanelGarage._menuNav = currentNav;
									_cpanelGarage._menuNavActive = currentNavActive;
									break;
								case "garage2":
									_cpanelGarage2._menuNav = currentNav;
									_cpanelGarage2._menuNavActive = currentNavActive;
									break;
								case "garage3":
									_cpanelGarage3._menuNav = currentNav;
									_cpanelGarage3._menuNavActive = currentNavActive;
									break;
								case "garage4":
									_cpanelGarage4._menuNav = currentNav;
									_cpanelGarage4._menuNavActive = currentNavActive;
									break;
								case "newgame":
									_cpanelNewGame._menuNav = currentNav;
									_cpanelNewGame._menuNavActive = currentNavActive;
									break;
								case "survival":
									_cpanelSurvival._menuNav = currentNav;
									_cpanelSurvival._menuNavActive = currentNavActive;
									break;
							}
						}
						// Confirm acts on the selection after any movement in the same frame, by
						// faking the selected button's release.
						if(navConfirm) {
							currentNav[(int)currentNavActive.x][(int)currentNavActive.y].HandleFakeTouchEnded();
						}
					}
					// Back is handled even without direction input and presses the back button of
					// the panel on show. It does nothing on pause, main, death and wave.
					if(navBack) {
						switch(_currentMenu) {
							case "pause":
								break;
							case "options":
								_cpanelOptions._optionsBackButton.HandleFakeTouchEnded();
								break;
							case "sound":
								_cpanelSound._soundBackButton.HandleFakeTouchEnded();
								break;
							case "display":
								_cpanelDisplay._displayBackButton.HandleFakeTouchEnded();
								break;
							case "computer":
								_cpanelComputer._computerBackButton.HandleFakeTouchEnded();
								break;
							case "gameplay":
								_cpanelGameplay._gameplayBackButton.HandleFakeTouchEnded();
								break;
							case "controls":
								_cpanelControls._controlsBackButton.HandleFakeTouchEnded();
								break;
							case "howtoplay":
								_cpanelHowToPlay._howtoplayBackButton.HandleFakeTouchEnded();
								break;
							case "extras":
								_cpanelExtras._extrasBackButton.HandleFakeTouchEnded();
								break;
							case "powerups":
								_cpanelPowerups._powerupsBackButton.HandleFakeTouchEnded();
								break;
							case "enemies":
								_cpanelEnemies._enemiesBackButton.HandleFakeTouchEnded();
								break;
							case "trophies":
								_cpanelTrophies._trophiesBackButton.HandleFakeTouchEnded();
								break;
							case "credits":
								_cpanelCredits._creditsBackButton.HandleFakeTouchEnded();
								break;
							case "garage1":
								_cpanelGarage._garageBackButton.HandleFakeTouchEnded();
								break;
							case "garage2":
								_cpanelGarage2._garageBackButton.HandleFakeTouchEnded();
								break;
							case "garage3":
								_cpanelGarage3._garageBackButton.HandleFakeTouchEnded();
								break;
							case "garage4":
								_cpanelGarage4._garageBackButton.HandleFakeTouchEnded();
								break;
							case "newgame":
								_cpanelNewGame._newgameBackButton.HandleFakeTouchEnded();
								break;
							case "survival":
								_cpanelSurvival._survivalBackButton.HandleFakeTouchEnded();
								break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// With a level change the next wave begins at once. Otherwise the results fade out over 1 s
	/// and then the next wave is set up.
	/// </summary>
	public void GoNext()
	{
		if(_changelevel) {
			((CPage_Game)Main.instance.Current_Page ()).CWave_Begin(_changelevel);
		} else {
			Go.to (_hudController._pauseContainer, 1f, new TweenConfig ().floatProp ("alpha", 0f, false).onComplete ((tween) => {
				// The pause layer gets full alpha back and is then emptied, ready for the next
				// menu. After that, each player's gunner resumes shooting, gameplay unpauses, the
				// crosshair shows, the HUD pause position resets, and the wave begins.
				_hudController._pauseContainer.alpha = 1f;
				Menu_Clear();
				for(int i = 0; i < ((CPage_Game)Main.instance.Current_Page ())._numPlayers; i++) {
					((CPage_Game)Main.instance.Current_Page ())._cplayers [i]._cplayerGunner._isShooting = true;
				}
				((CPage_Game) Main.instance.Current_Page ())._gameplayPaused = false;
				((CPage_Game) Main.instance.Current_Page ()).CPlayer_ShowCrosshair ();
				_hudController.HUD_PausePosition();
				((CPage_Game)Main.instance.Current_Page ()).CWave_Begin (_changelevel);
			}));
		}
	}

	public void Gray_FadeIn()
	{
		// Fades to the same 0.7 alpha the constructor uses for in-game menus, over 0.5 s.
		Go.to (_gray, 0.5f, new TweenConfig().floatProp("alpha", 0.7f, false));
	}

	public void Gray_FadeOut()
	{
		Go.to (_gray, 0.5f, new TweenConfig().floatProp("alpha", 0f, false));
	}

	/// <summary>
	/// Lays out the social links and icons along the bottom edge inside _socialContainer. The
	/// website text and the crab icon share one handler, and the text link and the small icon share
	/// another. Each call attaches handlers again and starts new endless tweens.
	/// </summary>
	public void Social_Build()
	{
		_socialLinkWebsite.anchorX = 0f;
		_socialLinkWebsite.AddLabel ("Eurostile_Small", "ZENRONIA.COM", new CColor("orange-hud", 1f).color);
		_socialLinkWebsite.label.alignment = FLabelAlignment.Left;
		_socialLinkWebsite.label.anchorX = 0f;
		_socialLinkWebsite.label.x = 0f;
		_socialLinkWebsite.x = -Main._gutterHalfWidth + 60f;
		_socialLinkWebsite.y = -Main._gutterHalfHeight + 40f;
		_socialLinkWebsite.SignalPress += HandleMenuButtonPress;
		_socialLinkWebsite.SignalRelease += HandleMenuButtonRelease;
		_socialLinkWebsite.SignalReleaseOutside += HandleMenuButtonReleaseOutside;
		_socialLinkWebsite.SignalRelease += HandleSocialCrabButtonRelease;

		_socialLinkTwitter.anchorX = 1f;
		_socialLinkTwitter.AddLabel ("Eurostile_Small", "@ZENRONIA", new CColor("orange-hud", 1f).color);
		_socialLinkTwitter.label.alignment = FLabelAlignment.Right;
		_socialLinkTwitter.label.anchorX = 1f;
		_socialLinkTwitter.label.x = 0f;
		_socialLinkTwitter.x = Main._gutterHalfWidth - 15f;
		_socialLinkTwitter.y = -Main._gutterHalfHeight + 40f;
		_socialLinkTwitter.SignalPress += HandleMenuButtonPress;
		_socialLinkTwitter.SignalRelease += HandleMenuButtonRelease;
		_socialLinkTwitter.SignalReleaseOutside += HandleMenuButtonReleaseOutside;
		_socialLinkTwitter.SignalRelease += HandleSocialTwitterButtonRelease;

		_socialLinkHash = new FLabel ("Eurostile_Small", "#DRIVETOHELL");
		_socialLinkHash.alpha = 0f;
		_socialLinkHash.anchorX = 1f;
		_socialLinkHash.color = new CColor("orange-hud", 1f).color;
		_socialLinkHash.x = Main._gutterHalfWidth - 50f;
		_socialLinkHash.y = -Main._gutterHalfHeight + 40f;

		_socialCrab.anchorX = 0f;
		_socialCrab.anchorY = 0f;
		_socialCrab.x = -Main._gutterHalfWidth + 15f;
		_socialCrab.y = -Main._gutterHalfHeight + 30f;
		_socialCrab.SignalPress += HandleMenuButtonPress;
		_socialCrab.SignalRelease += HandleMenuButtonRelease;
		_socialCrab.SignalReleaseOutside += HandleMenuButtonReleaseOutside;
		_socialCrab.SignalRelease += HandleSocialCrabButtonRelease;

		_socialTwitter.anchorX = 1f;
		_socialTwitter.anchorY = 0f;
		_socialTwitter.x = Main._gutterHalfWidth - 220f;
		_socialTwitter.y = -Main._gutterHalfHeight + 17f;
		_socialTwitter.SignalPress += HandleMenuButtonPress;
		_socialTwitter.SignalRelease += HandleMenuButtonRelease;
		_socialTwitter.SignalReleaseOutside += HandleMenuButtonReleaseOutside;
		_socialTwitter.SignalRelease += HandleSocialTwitterButtonRelease;

		_socialFacebook.anchorX = 1f;
		_socialFacebook.anchorY = 0f;
		_socialFacebook.x = Main._gutterHalfWidth - 282f;
		_socialFacebook.y = -Main._gutterHalfHeight + 17f;
		_socialFacebook.SignalPress += HandleMenuButtonPress;
		_socialFacebook.SignalRelease += HandleMenuButtonRelease;
		_socialFacebook.SignalReleaseOutside += HandleMenuButtonReleaseOutside;
		_socialFacebook.SignalRelease += HandleSocialFacebookButtonRelease;

		_socialContainer.AddChild (_socialLinkWebsite);
		_socialContainer.AddChild (_socialLinkTwitter);
		_socialContainer.AddChild (_socialLinkHash);
		_socialContainer.AddChild (_socialCrab);
		_socialContainer.AddChild (_socialTwitter);
		_socialContainer.AddChild (_socialFacebook);

		// The text link and the hashtag label alternate at the bottom right. Each chain waits 3 s,
		// fades for 0.5 s, waits 3 s and fades back, and repeats forever. The link fades out while
		// the hashtag fades in.
		Tween linkChainHide = new Tween (_socialLinkTwitter, 0.5f, new TweenConfig ().floatProp ("alpha", 0f, false).setIterations (1), null);
		Tween linkChainShow = new Tween (_socialLinkTwitter, 0.5f, new TweenConfig ().floatProp ("alpha", 1f, false).setIterations (1), null);
		TweenChain linkChangeTween = new TweenChain ();
		linkChangeTween.setIterations (-1);
		linkChangeTween.appendDelay(3).append (linkChainHide).appendDelay(3).append (linkChainShow);
		linkChangeTween.play ();

		Tween hashChainShow = new Tween (_socialLinkHash, 0.5f, new TweenConfig ().floatProp ("alpha", 1f, false).setIterations (1), null);
		Tween hashChainHide = new Tween (_socialLinkHash, 0.5f, new TweenConfig ().floatProp ("alpha", 0f, false).setIterations (1), null);
		TweenChain hashChangeTween = new TweenChain ();
		hashChangeTween.setIterations (-1);
		hashChangeTween.appendDelay(3).append (hashChainShow).appendDelay(3).append (hashChainHide);
		hashChangeTween.play ();
	}

	public void Social_Hide()
	{
		// After fading out, the container is parked one screen width to the right.
		Go.to (_socialContainer, 0.25f, new TweenConfig ().floatProp ("alpha", 0f, false).onComplete ((tween) => {
			_socialContainer.x = Main._gutterWidth;
		}));
	}

	public void Social_Show()
	{
		// Brought back to x 0 at zero alpha first, so it fades in from invisible even after
		// Social_Hide.
		_socialContainer.alpha = 0f;
		_socialContainer.x = 0f;
		Go.to (_socialContainer, 0.25f, new TweenConfig ().floatProp ("alpha", 1f, false).onComplete ((tween) => {
		}));
	}

	/// <summary>
	/// Commits the chosen setup and leaves the title. It runs only while _menuActive is set and
	/// clears it, so repeat calls do nothing and PC navigation stops. Vehicles come from each
	/// garage panel's current selection for as many players as chosen, and each vehicle type is
	/// saved under its slot.
	/// </summary>
	public void StartNewGame()
	{
		if (_menuActive) {
			_menuActive = false;
			// The engine sound is skipped only for the very first campaign game.
			if (PlayerPrefs.GetInt ("playerGameCount") > 0 || _cpanelSurvival._survivalMenu) {
				CSoundPlayer.PlayUIEngine ();
			}
			_cpanelBoost.SetBoosts ();
			var vehicle1 = new CVehicle (_cpanelGarage._garageCarsList [_cpanelGarage._garageCurrent]._type, true);
			PlayerPrefs.SetString ("playerContinueVehicle0", vehicle1._type);
			CVehicle vehicle2 = null;
			CVehicle vehicle3 = null;
			CVehicle vehicle4 = null;
			if (_tempPlayers >= 2) {
				vehicle2 = new CVehicle (_cpanelGarage2._garageCarsList [_cpanelGarage2._garageCurrent]._type, true);
				PlayerPrefs.SetString ("playerContinueVehicle1", vehicle2._type);
			} 
			if (_tempPlayers >= 3) {
				vehicle3 = new CVehicle (_cpanelGarage3._garageCarsList [_cpanelGarage3._garageCurrent]._type, true);
				PlayerPrefs.SetString ("playerContinueVehicle2", vehicle3._type);
			} 
			if (_tempPlayers >= 4) {
				vehicle4 = new CVehicle (_cpanelGarage4._garageCarsList [_cpanelGarage4._garageCurrent]._type, true);
				PlayerPrefs.SetString ("playerContinueVehicle3", vehicle4._type);
			}
			// Survival stores its own level and player count. A campaign restarts at level 1, wave
			// 1, with each vehicle's starting health. It zeroes scores, items, multiplier counts
			// and wave stats for all four slots, with the multiplier set to 1.
			if (_cpanelSurvival._survivalMenu) {
				PlayerPrefs.SetInt ("playerHighSurvivalPop", 0);
				PlayerPrefs.SetInt ("playerDoSurvival", 1);
				PlayerPrefs.SetInt ("playerSurvivalLevel", _tempSurvival);
				PlayerPrefs.SetInt ("playerSurvivalPlayers", _tempPlayers);
			} else {
				PlayerPrefs.SetInt ("playerContinueHealth0", vehicle1._health);
				if (_tempPlayers >= 2) {
					PlayerPrefs.SetInt ("playerContinueHealth1", vehicle2._health);
				} 
				if (_tempPlayers >= 3) {
					PlayerPrefs.SetInt ("playerContinueHealth2", vehicle3._health);
				} 
				if (_tempPlayers >= 4) {
					PlayerPrefs.SetInt ("playerContinueHealth3", vehicle4._health);
				}
				PlayerPrefs.SetInt ("playerHighScorePop", 0);
				PlayerPrefs.SetInt ("playerContinue", 1);
				PlayerPrefs.SetInt ("playerDoContinue", 1);
				PlayerPrefs.SetInt ("playerContinueLevel", 1);
				PlayerPrefs.SetInt ("playerContinueWave", 1);
				PlayerPrefs.SetInt ("playerContinueDifficulty", _tempDifficulty);
				PlayerPrefs.SetInt ("playerContinuePlayers", _tempPlayers);
				PlayerPrefs.SetFloat ("playerContinueTime", 0f);
				for (int i = 0; i < 4; i++) {
					PlayerPrefs.SetFloat ("playerContinueScore" + i, 0f);
					PlayerPrefs.SetInt ("playerContinueNukes" + i, 0);
					PlayerPrefs.SetInt ("playerContinueBombs" + i, 0);
					PlayerPrefs.SetInt ("playerContinueShields" + i, 0);
					PlayerPrefs.SetInt ("playerContinueMultiplier"+i, 1);
					PlayerPrefs.SetInt ("playerContinueMultiplierCount"+i, 0);
					PlayerPrefs.SetInt ("waveKills" + i, 0);
					PlayerPrefs.SetInt ("waveStreak" + i, 0);
					PlayerPrefs.SetFloat ("waveScore" + i, 0f);
					PlayerPrefs.SetInt ("waveHits" + i, 0);
				}
			}
			//trophies
			CryptoPlayerPrefs.SetInt("trophyMarathon", 0);
			// Resetting the flags to 0 lets the wave screen award the trophies whose flags are
			// still 0 when a wave ends.
			CryptoPlayerPrefs.SetInt("trophyHealth", 0);
			CryptoPlayerPrefs.SetInt("trophyDamage", 0);
			CryptoPlayerPrefs.SetInt("trophySpread", 0);
			CryptoPlayerPrefs.SetInt("trophyMinigun", 0);
			CryptoPlayerPrefs.SetInt("trophyPlasma", 0);
			CryptoPlayerPrefs.SetInt("trophyMissile", 0);

			// The black cover fades in over 1 s, and the page change happens only once the screen
			// is fully black.
			_black.alpha = 0f;
			_black.scale = 10f * Futile.resourceScale;
			Main._stage.AddChild (_black);
			Go.to(_black, 1f, new TweenConfig().floatProp("alpha", 1f, false).onComplete((tween) => {
				Main.instance.Stage_Clear();
				Futile.atlasManager.UnloadAtlas("Atlases/Comics1");
				// The first campaign game goes to the comic page with the comic index reset. The
				// game count is read before it is incremented, and survival runs never increment
				// it.
				if (PlayerPrefs.GetInt ("playerGameCount") == 0 && !_cpanelSurvival._survivalMenu) {
					PlayerPrefs.SetInt ("playerComic", 0);
					Main.instance.GoToPage (PageType.CPage_Comic);
				} else {
					Main.instance.GoToPage (PageType.CPage_Game);
				}
				if (!_cpanelSurvival._survivalMenu) {
					PlayerPrefs.SetInt ("playerGameCount", PlayerPrefs.GetInt ("playerGameCount") + 1);
				}
			}));
		}
	}

	/// <summary>
	/// Configures the given button in place and returns it. Unless setX is true, x becomes the left
	/// edge plus _leftMargin, so a half width of 480 gives -420 on PC. The shared press dimming is
	/// attached before the given release handler, so both run on release in that order.
	/// </summary>
	public FButton BuildMenuButton(FButton button, float y, string label, FButton.ButtonSignalDelegate function, float x = 0, bool setX = false, float anchorX = 0, float anchorY = 0.5f, float labelAnchorX = 0)
	{
		if (!setX) {
			x = -Main._gutterHalfWidth + _leftMargin;
		}
		button.anchorX = anchorX;
		button.anchorY = anchorY;
		button.x = x;
		button.y = y;
		button.AddLabel("Aachen_Big", label, new Color(1f, 1f, 1f));
		button.label.anchorX = labelAnchorX;
		button.label.x = 0f;
		button.SignalPress += HandleMenuButtonPress;
		button.SignalRelease += HandleMenuButtonRelease;
		button.SignalReleaseOutside += HandleMenuButtonReleaseOutside;
		button.SignalRelease += function;
		return button;
	}

	/// <summary>
	/// Places the button at the top-left with a localized "back" text in upper case, its label set
	/// 135 to the right. It adds the shared dimming before the given handler.
	/// </summary>
	public CAnimatedButton BuildBackButton(CAnimatedButton button, FButton.ButtonSignalDelegate function)
	{
		button.anchorX = 0f;
		button.anchorY = 1f;
		button.x = -Main._gutterHalfWidth + 10f;
		button.y = Main._gutterHalfHeight - 8f;
		button.AddLabel ("Aachen_Big", Main.instance.languageManager.GetTextValue("General.Back").ToUpper(), new Color (1f, 1f, 1f));
		button.label.anchorX = 0f;
		button.label.anchorY = 1f;
		button.label.x = 135f;
		button.SignalPress += HandleMenuButtonPress;
		button.SignalRelease += HandleMenuButtonRelease;
		button.SignalReleaseOutside += HandleMenuButtonReleaseOutside;
		button.SignalRelease += function;
		return button;
	}

	/// <summary>
	/// Disabled buttons keep their alpha. Enabled ones drop to half while held and return to full
	/// on release inside or outside.
	/// </summary>
	public void HandleMenuButtonPress(FButton button)
	{
		if(button.isEnabled) {
			button.alpha = 0.5f;
		}
	}

	public void HandleMenuButtonRelease(FButton button)
	{
		if(button.isEnabled) {
			button.alpha = 1f;
		}
	}

	public void HandleMenuButtonReleaseOutside(FButton button)
	{
		if(button.isEnabled) {
			button.alpha = 1f;
		}
	}

	/// <summary>
	/// Only the first release reaches GoNext.
	/// </summary>
	private void HandleNextButtonRelease(FButton button)
	{
		if (_canClick) {
			_canClick = false;
			GoNext ();
		}
	}

	/// <summary>
	/// Leaves the splash for the main panel. Clearing _currentMenu stops the logo confirm path in
	/// UpdateNav. The monsters fly to twice the screen width at one shared random height, 0.2 s
	/// apart, with the last leaving after 2 s; its completion empties the splash. The splash pans
	/// one width left and then empties the logo container. On screens narrower than 875, the logo
	/// and enemies also shift left by half a width.
	/// </summary>
	private void HandleStartButtonRelease(FButton button)
	{
		_currentMenu = String.Empty;
		float flyAwayY = UnityEngine.Random.Range (-Main._gutterHalfHeight, Main._gutterHalfHeight);
		Go.to (_logoFlydaddy, 2f, new TweenConfig ().floatProp ("x", Main._gutterWidth * 2f, false).floatProp ("y", flyAwayY, false));
		Go.to (_logoFlybabby1, 2f, new TweenConfig ().setDelay (0.2f).floatProp ("x", Main._gutterWidth * 2f, false).floatProp ("y", flyAwayY, false));
		Go.to (_logoFlybabby2, 2f, new TweenConfig ().setDelay (0.4f).floatProp ("x", Main._gutterWidth * 2f, false).floatProp ("y", flyAwayY, false));
		Go.to (_logoFlybabby3, 2f, new TweenConfig ().setDelay (0.6f).floatProp ("x", Main._gutterWidth * 2f, false).floatProp ("y", flyAwayY, false));
		Go.to (_logoFlybabby4, 2f, new TweenConfig ().setDelay (0.8f).floatProp ("x", Main._gutterWidth * 2f, false).floatProp ("y", flyAwayY, false));
		Go.to (_logoFlybabby5, 2f, new TweenConfig ().setDelay (2f).floatProp ("x", Main._gutterWidth * 2f, false).floatProp ("y", flyAwayY, false).onComplete ((tween) => {
			_splashContainer.RemoveAllChildren();
		}));
		if (Main._gutterWidth < 875f) {
			Go.to (_logo, _panSpeed, new TweenConfig ().floatProp ("x", -Main._gutterHalfWidth, false));
			Go.to (_logoEnemies, _panSpeed, new TweenConfig ().floatProp ("x", -Main._gutterHalfWidth, false));
		}
		Go.to (_splashContainer, _panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth, false).onComplete((tween) => {
			_logoContainer.RemoveAllChildren();
		}));

		_cpanelMain.Fill();
		_cpanelMain.MoveIn ();
		CSoundPlayer.PlayItemHealth ();
	}

	/// <summary>
	/// Wired only on PC. Only the first release continues.
	/// </summary>
	private void HandleContinueButtonRelease(FButton button)
	{
		if (_canClick) {
			ContinueGame ();
			_canClick = false;
		}
	}

	/// <summary>
	/// Slides the results layer one width left while the boost panel is filled and moved in.
	/// </summary>
	private void HandleBoostButtonRelease(FButton button)
	{
		_cpanelBoost.Fill();
		Go.to (_hudController._pauseContainer, _panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth, false));
		_cpanelBoost.MoveIn ();
	}

	/// <summary>
	/// On non-PC outside survival, 100 coins are deducted at once, before the fade. After the 1 s
	/// fade, survival only sets its flag. Otherwise the death snapshot is copied into the continue
	/// keys: level, wave, time, and per-slot health, nukes, bombs and shields for all four slots.
	/// Then the stage clears and the game page loads.
	/// </summary>
	public void ContinueGame()
	{
		if (!Main._platformPC && !_hudController._game._isSurvival) {
			CryptoPlayerPrefs.SetInt ("itemsCoins", CryptoPlayerPrefs.GetInt ("itemsCoins") - 100);
		}
		_black.alpha = 0f;
		_black.scale = 10f * Futile.resourceScale;
		Main._stage.AddChild (_black);
		Go.to(_black, 1f, new TweenConfig().floatProp("alpha", 1f, false).onComplete((tween) => {
			if (_hudController._game._isSurvival) {
				PlayerPrefs.SetInt ("playerDoSurvival", 1);
			} else {
				PlayerPrefs.SetInt ("playerContinue", 1);
				PlayerPrefs.SetInt ("playerDoContinue", 1);
				PlayerPrefs.SetInt ("playerContinueLevel", PlayerPrefs.GetInt("playerDeathLevel"));
				PlayerPrefs.SetInt ("playerContinueWave", PlayerPrefs.GetInt("playerDeathWave"));
				PlayerPrefs.SetFloat ("playerContinueTime", PlayerPrefs.GetFloat("playerDeathTime"));
				for (int i = 0; i < 4; i++) {
					PlayerPrefs.SetInt ("playerContinueHealth"+i, PlayerPrefs.GetInt("playerDeathHealth"+i));
					PlayerPrefs.SetInt ("playerContinueNukes"+i, PlayerPrefs.GetInt("playerDeathNukes"+i));
					PlayerPrefs.SetInt ("playerContinueBombs"+i, PlayerPrefs.GetInt("playerDeathBombs"+i));
					PlayerPrefs.SetInt ("playerContinueShields"+i, PlayerPrefs.GetInt("playerDeathShields"+i));
				}
			}
			Main.instance.Stage_Clear();
			Main.instance.GoToPage (PageType.CPage_Game);
		}));
	}

	private void HandleSocialCrabButtonRelease(FButton button)
	{
		// Opens a fixed website address in the browser. The website text link uses this handler
		// too.
		Application.OpenURL("http://zenronia.com/");
	}

	private void HandleSocialTwitterButtonRelease(FButton button)
	{
		// Opens a fixed social profile address. The text link and its icon both use it.
		Application.OpenURL("https://twitter.com/ZenroNia");
	}

	private void HandleSocialFacebookButtonRelease(FButton button)
	{
		// Opens a fixed address for the other social icon.
		Application.OpenURL("http://facebook.com/");
	}

	/// <summary>
	/// Plays the click sound, but acts only while the game page reports paused: it saves the time
	/// and then unpauses through the HUD.
	/// </summary>
	public void HandleMenuContinuePauseButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIClick (0.8f);
		if (((CPage_Game)Main.instance.Current_Page ())._isPaused) {
			((CPage_Game)Main.instance.Current_Page ()).SaveTime ();
			_hudController.UnPauseGame();
		}
	}

	/// <summary>
	/// Stops looping sounds, saves time, clears the stage and clears the paused flag before
	/// returning to the title page.
	/// </summary>
	public void HandleMenuExitButtonRelease(FButton button)
	{
		FSoundManager.StopLoopAll ();
		CSoundPlayer.PlayUIExit ();
		((CPage_Game)Main.instance.Current_Page ()).SaveTime ();
		Main.instance.Stage_Clear ();
		((CPage_Game)Main.instance.Current_Page ())._isPaused = false;
		Main.instance.GoToPage (PageType.CPage_Title);
	}

	/// <summary>
	/// A right swipe acts as the previous button of the panel on show. For garages, the first
	/// garage panel flagged as current handles it, checked in order 1 to 4.
	/// </summary>
	public void Swipe_Right()
	{
		if (_currentMenu.StartsWith ("garage")) {
			if (_cpanelGarage._currentGaragePanel) {
				_cpanelGarage.HandleGaragePrevButtonRelease (_cpanelGarage._garagePrevButton);
			} else if(_cpanelGarage2._currentGaragePanel) {
				_cpanelGarage2.HandleGaragePrevButtonRelease (_cpanelGarage2._garagePrevButton);
			} else if(_cpanelGarage3._currentGaragePanel) {
				_cpanelGarage3.HandleGaragePrevButtonRelease (_cpanelGarage3._garagePrevButton);
			} else if(_cpanelGarage4._currentGaragePanel) {
				_cpanelGarage4.HandleGaragePrevButtonRelease (_cpanelGarage4._garagePrevButton);
			}
		} else if (_currentMenu == "enemies") {
			_cpanelEnemies.HandleEnemiesPrevButtonRelease (_cpanelEnemies._enemiesPrevButton);
		} else if (_currentMenu == "powerups") {
			_cpanelPowerups.HandlePowerupsPrevButtonRelease (_cpanelPowerups._powerupsPrevButton);
		} else if (_currentMenu == "trophies") {
			_cpanelTrophies.HandleTrophiesPrevButtonRelease (_cpanelTrophies._trophiesPrevButton);
		} else if (_currentMenu == "howtoplay") {
			_cpanelHowToPlay.HandleHowToPlayPrevButtonRelease (_cpanelHowToPlay._howtoplayPrevButton);
		}
	}

	/// <summary>
	/// A left swipe acts as the next button, chosen the same way as in Swipe_Right.
	/// </summary>
	public void Swipe_Left()
	{
		if (_currentMenu.StartsWith ("garage")) {
			if (_cpanelGarage._currentGaragePanel) {
				_cpanelGarage.HandleGarageNextButtonRelease (_cpanelGarage._garageNextButton);
			} else if(_cpanelGarage2._currentGaragePanel) {
				_cpanelGarage2.HandleGarageNextButtonRelease (_cpanelGarage2._garageNextButton);
			} else if(_cpanelGarage3._currentGaragePanel) {
				_cpanelGarage3.HandleGarageNextButtonRelease (_cpanelGarage3._garageNextButton);
			} else if(_cpanelGarage4._currentGaragePanel) {
				_cpanelGarage4.HandleGarageNextButtonRelease (_cpanelGarage4._garageNextButton);
			}
		} else if (_currentMenu == "enemies") {
			_cpanelEnemies.HandleEnemiesNextButtonRelease (_cpanelEnemies._enemiesNextButton);
		} else if (_currentMenu == "powerups") {
			_cpanelPowerups.HandlePowerupsNextButtonRelease (_cpanelPowerups._powerupsNextButton);
		} else if (_currentMenu == "trophies") {
			_cpanelTrophies.HandleTrophiesNextButtonRelease (_cpanelTrophies._trophiesNextButton);
		} else if (_currentMenu == "howtoplay") {
			_cpanelHowToPlay.HandleHowToPlayNextButtonRelease (_cpanelHowToPlay._howtoplayNextButton);
		}
	}

	/// <summary>
	/// Empties the pause layer, sends it behind other HUD content and detaches the gray from the
	/// camera container. It leaves the gray object itself for reuse.
	/// </summary>
	public void Menu_Clear()
	{
		_hudController._pauseContainer.RemoveAllChildren ();
		_hudController._pauseContainer.MoveToBack ();
		_hudController._game._cameraContainer.RemoveChild (_gray);
	}
}
