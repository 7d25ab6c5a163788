/*
 * Builds and runs the survival level-select menu. It has five level rows, and each row unlocks
 * when its PlayerPrefs progress key is above zero or when Main._debug is set. Build must run once
 * first: it creates the widgets, wires handlers only for unlocked rows, places everything, puts
 * the container on the stage off-screen to the right and builds the nav column. Fill then adds the
 * widgets to the container, MoveIn slides it to x 0 and hands navigation to CMenu, and
 * MoveOut_Right or GoNewGame slide it away again. The chosen level reaches the garage panel
 * through _cmenu._tempSurvival.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CPanelSurvival
{
	/// <summary>
	/// Owning menu; it supplies the back-button builder, the shared press handlers, the pan speed
	/// and the other panels this one hands over to.
	/// </summary>
	private CMenu _cmenu;
	/// <summary>
	/// Cleared in MoveOut_Right once the slide-out tween completes.
	/// </summary>
	public bool _survivalMenu;

	private FContainer _survivalContainer = new FContainer();
	/// <summary>
	/// Build replaces this with whatever _cmenu.BuildBackButton returns, passing this instance in.
	/// </summary>
	public CAnimatedButton _survivalBackButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);

	/// <summary>
	/// Build creates each one with either the level art or the shared locked art, so their look
	/// depends on the lock flags at Build time.
	/// </summary>
	private FButton _survivalButton1;
	private FButton _survivalButton2;
	private FButton _survivalButton3;
	private FButton _survivalButton4;
	private FButton _survivalButton5;

	/// <summary>
	/// Hint for locked levels; Fill adds it whether or not any level is locked.
	/// </summary>
	private FLabel _survivalMessage1 = new FLabel("Eurostile_Small", "BEAT A LEVEL IN THE CAMPAIGN TO\nUNLOCK IT FOR SURVIVAL MODE!");

	private CAnimatedSprite _survivalSprite1;
	private CAnimatedSprite _survivalSprite2;
	private CAnimatedSprite _survivalSprite3;
	private CAnimatedSprite _survivalSprite4;
	private CAnimatedSprite _survivalSprite5;

	/// <summary>
	/// true means locked; Build resets all five to true before reading progress, so each Build
	/// starts from the same state.
	/// </summary>
	private bool _survival1Locked = true;
	private bool _survival2Locked = true;
	private bool _survival3Locked = true;
	private bool _survival4Locked = true;
	private bool _survival5Locked = true;

	/// <summary>
	/// Best-time labels keep this text when the stored time is zero or the key is missing.
	/// </summary>
	private FLabel _survivalTime1 = new FLabel("Eurostile_Small", "NO TIME SET");
	private FLabel _survivalTime2 = new FLabel("Eurostile_Small", "NO TIME SET");
	private FLabel _survivalTime3 = new FLabel("Eurostile_Small", "NO TIME SET");
	private FLabel _survivalTime4 = new FLabel("Eurostile_Small", "NO TIME SET");
	private FLabel _survivalTime5 = new FLabel("Eurostile_Small", "NO TIME SET");

	/// <summary>
	/// Navigation grid read by CMenu; the outer index is the column, as the trophies panel fills it
	/// by horizontal grid position, and NavBuild makes a single column here.
	/// </summary>
	public List<List<FButton>> _menuNav = new List<List<FButton>>();
	/// <summary>
	/// Current nav position; NavSet replaces it with (0, 1) once the panel has slid in.
	/// </summary>
	public Vector2 _menuNavActive = new Vector2(1, 1);

	// =============================== CONSTRUCT CLASS ================================
	public CPanelSurvival(HUDController hudController, CMenu cmenu)
	{
		_cmenu = cmenu;
	}

	public void Build()
	{
		_survival1Locked = true;
		_survival2Locked = true;
		_survival3Locked = true;
		_survival4Locked = true;
		_survival5Locked = true;

		// A missing PlayerPrefs key reads as 0, so that level stays locked; level 5 reads a
		// differently named key from the other four.
		if(PlayerPrefs.GetInt("enemyCountboss1") > 0 || Main._debug)
			_survival1Locked = false;
		if(PlayerPrefs.GetInt("enemyCountboss2") > 0 || Main._debug)
			_survival2Locked = false;
		if(PlayerPrefs.GetInt("enemyCountboss3") > 0 || Main._debug)
			_survival3Locked = false;
		if(PlayerPrefs.GetInt("enemyCountboss4") > 0 || Main._debug)
			_survival4Locked = false;
		if(PlayerPrefs.GetInt("enemyCountboss5-2") > 0 || Main._debug)
			_survival5Locked = false;

		// Locked rows get the locked art here and no signal handlers below, so none of this
		// panel's or CMenu's handlers fire for them.
		if(!_survival1Locked)
			_survivalButton1 = new FButton("font-survival-level1");
		else
			_survivalButton1 = new FButton("font-difficulty-locked");

		if(!_survival2Locked)
			_survivalButton2 = new FButton("font-survival-level2");
		else
			_survivalButton2 = new FButton("font-difficulty-locked");

		if(!_survival3Locked)
			_survivalButton3 = new FButton("font-survival-level3");
		else
			_survivalButton3 = new FButton("font-difficulty-locked");

		if(!_survival4Locked)
			_survivalButton4 = new FButton("font-survival-level4");
		else
			_survivalButton4 = new FButton("font-difficulty-locked");

		if(!_survival5Locked)
			_survivalButton5 = new FButton("font-survival-level5");
		else
			_survivalButton5 = new FButton("font-difficulty-locked");

		// BACK
		_survivalBackButton = _cmenu.BuildBackButton(_survivalBackButton, HandleSurvivalBackButtonRelease);

		// PLAY
		_survivalButton1.y = 225f;

		// Unlocked rows register CMenu's shared press, release and release-outside handlers, plus
		// this row's own release handler, which starts the game.
		if(!_survival1Locked)
		{
			_survivalButton1.SignalPress += _cmenu.HandleMenuButtonPress;
			_survivalButton1.SignalRelease += _cmenu.HandleMenuButtonRelease;
			_survivalButton1.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
			_survivalButton1.SignalRelease += HandleSurvivalButton1Release;
		}

		// Enemy sprite drawn at x -150 to the left of the row; Fill adds it only for unlocked
		// levels.
		_survivalSprite1 = new CAnimatedSprite(4, "enemy-slime", false, true, 0.05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, 1.5f, false, false, 0.0f, 0, 0.0f, 0.0f, false, 0.0f);
		_survivalSprite1.x = -150f;
		_survivalSprite1.y = 225f;

		// Right-anchored at x 75 and 27 above its button, so the text ends at the same x on every
		// row whatever its length.
		_survivalTime1.anchorX = 1f;
		_survivalTime1.x = 75f;
		_survivalTime1.y = _survivalButton1.y + 27;
		// A stored 125.4 seconds gives Minutes 2 and Seconds 5, shown as BEST 2:05; the D2 format
		// pads the seconds to two digits.
		float time1 = PlayerPrefs.GetFloat("playerSurvivalTime1");
		if(time1 > 0){
			TimeSpan timeA1 = TimeSpan.FromSeconds(time1);
			_survivalTime1.text = string.Format("BEST {0}:{1:D2}", timeA1.Minutes, timeA1.Seconds);
		}

		// PLAY
		_survivalButton2.y = 90f;

		if(!_survival2Locked)
		{
			_survivalButton2.SignalPress += _cmenu.HandleMenuButtonPress;
			_survivalButton2.SignalRelease += _cmenu.HandleMenuButtonRelease;
			_survivalButton2.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
			_survivalButton2.SignalRelease += HandleSurvivalButton2Release;
		}

		// Rows are 135 apart (225, 90, -45, -180, -315); each sprite sits on its button's y,
		// except sprite 2, which is 5 higher, and sprite 4, which is 5 lower.
		_survivalSprite2 = new CAnimatedSprite(4, "enemy-salamander", false, true, 0.05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, 1.2f, false, false, 0.0f, 0, 0.0f, 0.0f, false, 0.0f);
		_survivalSprite2.x = -150f;
		_survivalSprite2.y = 95f;

		_survivalTime2.anchorX = 1f;
		_survivalTime2.x = 75f;
		_survivalTime2.y = _survivalButton2.y + 27;
		float time2 = PlayerPrefs.GetFloat("playerSurvivalTime2");
		if(time2 > 0){
			TimeSpan timeA2 = TimeSpan.FromSeconds(time2);
			_survivalTime2.text = string.Format("BEST {0}:{1:D2}", timeA2.Minutes, timeA2.Seconds);
		}

		// PLAY
		_survivalButton3.y = -45f;

		if(!_survival3Locked)
		{
			_survivalButton3.SignalPress += _cmenu.HandleMenuButtonPress;
			_survivalButton3.SignalRelease += _cmenu.HandleMenuButtonRelease;
			_survivalButton3.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
			_survivalButton3.SignalRelease += HandleSurvivalButton3Release;
		}

		_survivalSprite3 = new CAnimatedSprite(7, "enemy-gasbag", true, false, 0.05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, 1.2f, false, false, 0.0f, 0, 0.0f, 0.0f, false, 0.0f);
		_survivalSprite3.x = -150f;
		_survivalSprite3.y = -45f;

		_survivalTime3.anchorX = 1f;
		_survivalTime3.x = 75f;
		_survivalTime3.y = _survivalButton3.y + 27;
		float time3 = PlayerPrefs.GetFloat("playerSurvivalTime3");
		if(time3 > 0){
			TimeSpan timeA3 = TimeSpan.FromSeconds(time3);
			_survivalTime3.text = string.Format("BEST {0}:{1:D2}", timeA3.Minutes, timeA3.Seconds);
		}

		// PLAY
		_survivalButton4.y = -180f;

		if(!_survival4Locked)
		{
			_survivalButton4.SignalPress += _cmenu.HandleMenuButtonPress;
			_survivalButton4.SignalRelease += _cmenu.HandleMenuButtonRelease;
			_survivalButton4.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
			_survivalButton4.SignalRelease += HandleSurvivalButton4Release;
		}

		_survivalSprite4 = new CAnimatedSprite(5, "enemy-shockjockey", true, false, 0.05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, 1.2f, false, false, 0.0f, 10, 0.0f, 0.0f, false, 0.0f);
		_survivalSprite4.x = -150f;
		_survivalSprite4.y = -185f;

		_survivalTime4.anchorX = 1f;
		_survivalTime4.x = 75f;
		_survivalTime4.y = _survivalButton4.y + 27;
		float time4 = PlayerPrefs.GetFloat("playerSurvivalTime4");
		if(time4 > 0){
			TimeSpan timeA4 = TimeSpan.FromSeconds(time4);
			_survivalTime4.text = string.Format("BEST {0}:{1:D2}", timeA4.Minutes, timeA4.Seconds);
		}

		// PLAY
		_survivalButton5.y = -315f;

		if(!_survival5Locked)
		{
			_survivalButton5.SignalPress += _cmenu.HandleMenuButtonPress;
			_survivalButton5.SignalRelease += _cmenu.HandleMenuButtonRelease;
			_survivalButton5.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
			_survivalButton5.SignalRelease += HandleSurvivalButton5Release;
		}

		_survivalSprite5 = new CAnimatedSprite(21, "enemy-soulcagegold", true, false, 0.05f, new CColor("white", 1.0f).color, false, 0.0f, 0.0f, 1.5f, false, false, 0.0f, 0, 0.0f, 0.0f, false, 0.0f);
		_survivalSprite5.x = -150f;
		_survivalSprite5.y = -315f;

		_survivalTime5.anchorX = 1f;
		_survivalTime5.x = 75f;
		_survivalTime5.y = _survivalButton5.y + 27;
		float time5 = PlayerPrefs.GetFloat("playerSurvivalTime5");
		if(time5 > 0){
			TimeSpan timeA5 = TimeSpan.FromSeconds(time5);
			_survivalTime5.text = string.Format("BEST {0}:{1:D2}", timeA5.Minutes, timeA5.Seconds);
		}

		// Adjust for low-res resolutions
		if(Main._gutterHeight < 768f)
		{
			// Rows 1 and 2 move down and rows 4 and 5 move up around the fixed row 3, giving 205,
			// 80, -45, -170, -295, so every gap is 125 instead of 135. The time labels took their
			// y from the unshifted buttons above and are not moved here.
			_survivalButton1.y -= 20;
			_survivalSprite1.y -= 20;

			_survivalButton2.y -= 10;
			_survivalSprite2.y -= 10;

			_survivalButton4.y += 10;
			_survivalSprite4.y += 10;

			_survivalButton5.y += 20;
			_survivalSprite5.y += 20;
		}

		// On PC with a short gutter the hint is anchored to the top-right corner, inset 10 units;
		// otherwise it stays centred at y 315, above row 1.
		if(Main._platformPC && Main._gutterHeight < 850f)
		{
			_survivalMessage1.anchorX = 1f;
			_survivalMessage1.anchorY = 1f;
			_survivalMessage1.x = Main._gutterHalfWidth - 10;
			_survivalMessage1.y = Main._gutterHalfHeight - 10;
		}
		else
		{
			_survivalMessage1.y = 315;
		}

		// Starts one gutter width to the right, off-screen, so MoveIn can slide it to 0.
		_survivalContainer.x = Main._gutterWidth;

		Main._stage.AddChild(_survivalContainer);

		// NavBuild reads the buttons created above, so it must run after them.
		NavBuild();
	}

	public void NavBuild()
	{
		// One column: the back button first, then the five level buttons from top to bottom,
		// locked ones included.
		_menuNav.Add(new List<FButton>());

		_menuNav[0].Add(_survivalBackButton);
		_menuNav[0].Add(_survivalButton1);
		_menuNav[0].Add(_survivalButton2);
		_menuNav[0].Add(_survivalButton3);
		_menuNav[0].Add(_survivalButton4);
		_menuNav[0].Add(_survivalButton5);
	}

	public void NavSet()
	{
		// Column 0, entry 1 is level button 1 in the list NavBuild made, not the back button.
		_menuNavActive = new Vector2(0, 1);
	}

	public void Fill()
	{
		// All five row buttons are added whether locked or not; the sprite and best time are added
		// only for unlocked rows.
		_survivalContainer.AddChild(_survivalBackButton);

		_survivalContainer.AddChild(_survivalButton1);
		_survivalContainer.AddChild(_survivalButton2);
		_survivalContainer.AddChild(_survivalButton3);
		_survivalContainer.AddChild(_survivalButton4);
		_survivalContainer.AddChild(_survivalButton5);

		if(!_survival1Locked)
		{
			_survivalContainer.AddChild(_survivalSprite1);
			_survivalContainer.AddChild(_survivalTime1);
		}
		if(!_survival2Locked)
		{
			_survivalContainer.AddChild(_survivalSprite2);
			_survivalContainer.AddChild(_survivalTime2);
		}
		if(!_survival3Locked)
		{
			_survivalContainer.AddChild(_survivalSprite3);
			_survivalContainer.AddChild(_survivalTime3);
		}
		if(!_survival4Locked)
		{
			_survivalContainer.AddChild(_survivalSprite4);
			_survivalContainer.AddChild(_survivalTime4);
		}
		if(!_survival5Locked)
		{
			_survivalContainer.AddChild(_survivalSprite5);
			_survivalContainer.AddChild(_survivalTime5);
		}

		_survivalContainer.AddChild(_survivalMessage1);
	}

	private void Empty()
	{
		// Runs when the slide-out completes, so Fill must run again before the next MoveIn or the
		// panel slides in empty.
		_survivalContainer.RemoveAllChildren();
	}

	public void MoveIn()
	{
		// y is reset because GoNewGame leaves the container one gutter height below.
		_survivalContainer.y = 0;
		Go.to(_survivalContainer, _cmenu._panSpeed, new TweenConfig().
		      floatProp("x", 0, false).
		      onComplete(delegate(AbstractTween tween) {
					// CMenu takes this panel as current and refreshes its nav only after the slide
					// finishes.
					_cmenu._currentMenu = "survival";
					NavSet();
					_cmenu.UpdateNav(true);
				}));
	}

	public void MoveOut_Right()
	{
		// Slides back off-screen to the right; when the tween ends, the flag is cleared and the
		// children are removed.
		Go.to(_survivalContainer, _cmenu._panSpeed, new TweenConfig().
		      floatProp("x", Main._gutterWidth, false).
		      onComplete(delegate(AbstractTween tween) {
					_survivalMenu = false;
					Empty();
				}));
	}

	private void HandleSurvivalBackButtonRelease(FButton button)
	{
		// This panel slides out right while the main panel slides in, and CMenu fades its gray
		// layer and shows its social widgets.
		CSoundPlayer.PlayUIBack();
		MoveOut_Right();
		_cmenu.Gray_FadeOut();
		_cmenu.Social_Show();
		_cmenu._cpanelMain.MoveIn();
	}

	private void HandleSurvivalButton1Release(FButton button)
	{
		CSoundPlayer.PlayUIForward();
		// _tempSurvival carries the chosen level, 1 to 5, to code outside this class; GoNewGame
		// does not read it.
		_cmenu._tempSurvival = 1;
		GoNewGame();
	}

	private void HandleSurvivalButton2Release(FButton button)
	{
		CSoundPlayer.PlayUIForward();
		_cmenu._tempSurvival = 2;
		GoNewGame();
	}

	private void HandleSurvivalButton3Release(FButton button)
	{
		CSoundPlayer.PlayUIForward();
		_cmenu._tempSurvival = 3;
		GoNewGame();
	}

	private void HandleSurvivalButton4Release(FButton button)
	{
		CSoundPlayer.PlayUIForward();
		_cmenu._tempSurvival = 4;
		GoNewGame();
	}

	private void HandleSurvivalButton5Release(FButton button)
	{
		CSoundPlayer.PlayUIForward();
		_cmenu._tempSurvival = 5;
		GoNewGame();
	}

	private void GoNewGame()
	{
		// Slides the panel off-screen to the left, then drops it one gutter height down, which
		// MoveIn undoes. The garage is filled and moved in right away, so both slides run at the
		// same time.
		Go.to(_survivalContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth, false).onComplete(delegate (AbstractTween tween) {
			_survivalContainer.y = -Main._gutterHeight;
		}));
		_cmenu._cpanelGarage.Fill();
		_cmenu._cpanelGarage.MoveIn();
	}
}
