/*
 * Runs the in-game HUD for a CPage_Game. HUD_Start puts two layers on Main._stage: a touch layer
 * that holds the pause button (and, on mobile, the analogue aim pad), and above it the pause-menu
 * layer. Hiding and showing either set or tween the alpha of the score display and the touch
 * layer. The tweens go into the game's tween list so that a pause holds them. Releasing the pause
 * button pauses play, saves the HUD alphas, hides the HUD and crosshair and opens a CMenu.
 * UnPauseGame undoes these steps, applies the laser option again and resumes the tweens.
 */
using UnityEngine;

public class HUDController
{
	// Setup
	public CPage_Game _game;
	// Layers over the game
	public FContainer	_pauseContainer = new FContainer();
	public FContainer	_touchContainer = new FContainer();
	// Pause button
	public FButton	_hudPauseButton = new FButton("hud-button-blank-small");
	// Before the pause
	private float	_pauseScoreAlpha = 1f;
	/// <summary>
	/// Saved when pausing, so UnPauseGame brings back whatever alpha the HUD had. For example, a
	/// HUD already hidden comes back at 0, not forced to 1.
	/// </summary>
	private float	_pauseTouchAlpha = 1f;

	public HUDController(CPage_Game game)
	{
		this._game = game;

		this._hudPauseButton.AddLabel("Eurostile_Small", "PAUSE", new CColor("orange-hud").color);
		// This fires when a touch ends over the button's sprite, or on HandleFakeTouchEnded from a
		// keyboard or controller confirm.
		this._hudPauseButton.SignalRelease += this.HandlePauseButtonRelease;
	}

	/*
	 * HUD
	 */
	public void HUD_Start()
	{
		// Pause button, top middle
		this.HUD_PausePosition();
		this._touchContainer.AddChild(this._hudPauseButton);
		// Menus above the touch layer
		Main._stage.AddChild(this._touchContainer);
		// AddChild appends, so the pause container is added second to be drawn above the touch
		// layer.
		Main._stage.AddChild(this._pauseContainer);
	}

	public void HUD_Hide(bool fade)
	{
		// Score display and touch layer (item slots, pause button)
		if (fade)
		{
			this.HUD_Fade(0f);
		}
		else
		{
			this._game._cscore._displayContainer.alpha = 0f;
			this._touchContainer.alpha = 0f;
		}
	}

	public void HUD_Show(bool fade = false)
	{
		// Keep the HUD over the game
		this._touchContainer.MoveToFront();
		// MoveToFront only reorders a node within its own container, so it is called only when the
		// crosshair sits directly on the stage.
		if (this._game._hudCrosshair.container == Main._stage)
		{
			this._game._hudCrosshair.MoveToFront();
		}
		if (fade)
		{
			this.HUD_Fade(1f);
		}
		else
		{
			this._game._cscore._displayContainer.alpha = 1f;
			this._touchContainer.alpha = 1f;
		}
	}

	private void HUD_Fade(float alpha)
	{
		// Game tweens, so a pause holds them
		Tween t1 = new Tween(this._game._cscore._displayContainer, 0.25f, new TweenConfig()
			.floatProp("alpha", alpha));
		Tween t2 = new Tween(this._touchContainer, 0.25f, new TweenConfig()
			.floatProp("alpha", alpha));
		// Registering the tweens here lets HandlePauseButtonRelease pause them and UnPauseGame
		// play them on.
		this._game._tweensGame.Add(t1);
		this._game._tweensGame.Add(t2);
		Go.addTween(t1);
		Go.addTween(t2);
	}

	public void HUD_PauseHide()
	{
		// Off the top, no clicks
		this._hudPauseButton.isEnabled = false;
		this._hudPauseButton.alpha = 0f;
		// The button sits 140 points along y from its place in HUD_PausePosition, and it stays
		// there until that method runs again.
		this._hudPauseButton.y = Main._gutterHalfHeight + 100f;
	}

	public void HUD_PausePosition()
	{
		this._hudPauseButton.x = 0f;
		this._hudPauseButton.y = Main._gutterHalfHeight - 40f;
		this._hudPauseButton.alpha = 1f;
		this._hudPauseButton.isEnabled = true;
	}

	/*
	 * Pause
	 */
	public void HandlePauseButtonRelease(FButton button)
	{
		// Only in play
		if (this._game._isPaused || this._game._isDeath || this._game._isWave || this._game._gameplayPaused || this._game.CPlayer_IsDead())
		{
			// Returns during death, a wave transition or a gameplay hold, and on a second press
			// while already paused.
			return;
		}
		CSoundPlayer.PlayUIPause();
		this._game._isPaused = true;

		// Hold the game tweens
		for (int i = 0; i < this._game._tweensGame.Count; i++)
		{
			this._game._tweensGame[i].pause();
		}
		for (int i = 0; i < this._game._tweenChainsGame.Count; i++)
		{
			this._game._tweenChainsGame[i].pause();
		}

		// Hide the HUD, remember it
		this._pauseScoreAlpha = this._game._cscore._displayContainer.alpha;
		// These are read before HUD_Hide(false) sets both alphas to 0.
		this._pauseTouchAlpha = this._touchContainer.alpha;
		this.HUD_Hide(false);
		this.HUD_PauseHide();
		this._game.CPlayer_HideCrosshair();

		// Pause menu
		this._game._cmenu = new CMenu(this, "game");
		this._game._gutters.MoveToFront();
		this._game._cmenu._currentMenu = "pause";
		this._game._cmenu._cpanelMain.NavSet();
		this._game._cmenu.NavSet();
		this._game._cmenu.UpdateNav(true);
	}

	public void UnPauseGame()
	{
		if (!this._game._isPaused)
		{
			return;
		}
		CSoundPlayer.PlayUIUnpause();

		// Close the menu
		this._game._cmenu.Menu_Clear();
		this._game._cmenu._currentMenu = string.Empty;
		if (Main._platformPC)
		{
			Main._stage.RemoveChild(this._game._cmenu._menuNavCursor);
		}
		this._game._isPaused = false;

		// HUD as it was
		this._game._cscore._displayContainer.alpha = this._pauseScoreAlpha;
		this._touchContainer.alpha = this._pauseTouchAlpha;
		this.HUD_PausePosition();
		this._game.CPlayer_ShowCrosshair();

		// Laser sights as the options left them
		bool laserOn = PlayerPrefs.GetInt("optionsDisplayLaser") == 1;
		// Brings each player's laser in line with the stored option: it is added when the option
		// is on and the laser is detached, and removed when the option is off and the laser is
		// attached. A change made in the pause menu therefore shows on resume.
		for (int i = 0; i < this._game._numPlayers; i++)
		{
			CPlayer player = this._game._cplayers[i];
			if (laserOn && player._cplayerLaser.container == null)
			{
				player._cplayerCarContainer.AddChild(player._cplayerLaser);
			}
			else if (!laserOn && player._cplayerLaser.container != null)
			{
				player._cplayerCarContainer.RemoveChild(player._cplayerLaser);
			}
		}

		// Play the game tweens on
		for (int i = 0; i < this._game._tweensGame.Count; i++)
		{
			this._game._tweensGame[i].play();
		}
		for (int i = 0; i < this._game._tweenChainsGame.Count; i++)
		{
			this._game._tweenChainsGame[i].play();
		}
	}

	/*
	 * Options in game
	 */
	public void Menu_UpdateLaser()
	{
		// Pref not written yet: flip from it
		bool laserOn = PlayerPrefs.GetInt("optionsDisplayLaser") == 1;
		// The test here is the reverse of UnPauseGame's: with the pref at 1, an attached laser is
		// removed, and with any other value a detached laser is added.
		for (int i = 0; i < this._game._numPlayers; i++)
		{
			CPlayer player = this._game._cplayers[i];
			if (laserOn && player._cplayerLaser.container != null)
			{
				player._cplayerCarContainer.RemoveChild(player._cplayerLaser);
			}
			else if (!laserOn && player._cplayerLaser.container == null)
			{
				player._cplayerCarContainer.AddChild(player._cplayerLaser);
			}
		}
	}

	public void Menu_UpdateButtons(string mode)
	{
		// Mobile aim: the analogue pad only for "analogue"
		if (Main._platformPC)
		{
			// On PC the touch layer is left unchanged.
			return;
		}
		if (mode == "analogue")
		{
			if (this._game._rotateCompass.container == null)
			{
				this._touchContainer.AddChild(this._game._rotateCompass);
			}
		}
		else if (this._game._rotateCompass.container != null)
		{
			this._touchContainer.RemoveChild(this._game._rotateCompass);
		}
	}
}
