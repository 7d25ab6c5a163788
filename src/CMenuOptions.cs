/*
 * Two menu panels that slide horizontally: one picks the difficulty and, on PC, the player count
 * for a new game, and the other is a hub that opens the settings sub-panels. Each panel follows
 * the same cycle. Build positions its widgets, wires their handlers and calls NavBuild. Fill adds
 * the widgets to the panel's container. MoveIn tweens the container to x = 0 and, once the tween
 * ends, sets CMenu._currentMenu, calls NavSet and refreshes navigation. Moving out tweens the
 * container off-screen, and some exits then call Empty. Choices are written to shared fields on
 * CMenu (_tempPlayers, _tempDifficulty), and every tween uses CMenu._panSpeed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panel for starting a new game. It offers four difficulty buttons, each with an enemy sprite
/// beside it, and on PC a row of player-count buttons plus a message about the controller setup.
/// </summary>
public class CPanelNewGame
{
	public CPanelNewGame(HUDController hudController, CMenu cmenu)
	{
		this._cmenu = cmenu;
	}

	public void Build()
	{
		this._newgameButton1 = new FButton("font-difficulty-normal");
		this._newgameButton2 = new FButton("font-difficulty-hard");
		this._newgameButton3 = new FButton("font-difficulty-hell");
		this._newgameButton4 = new FButton("font-difficulty-chaos");
		// BuildBackButton receives the existing field and the back handler, and its return value
		// replaces the field.
		this._newgameBackButton = this._cmenu.BuildBackButton(this._newgameBackButton, new FButton.ButtonSignalDelegate(this.HandleNewGameBackButtonRelease));
		this._newgameButton1.y = 150f;
		// Each difficulty button gets CMenu's shared press, release and release-outside handlers,
		// and then this panel's own release handler is added to SignalRelease after CMenu's.
		_newgameButton1.SignalPress += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonPress);
		this._newgameButton1.SignalRelease += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonRelease);
		this._newgameButton1.SignalReleaseOutside += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonReleaseOutside);
		this._newgameButton1.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleNewGameButton1Release);
		// The sprite sits 150 units left of its button and takes its y from the button, so moving
		// the button moves the sprite with it.
		this._newgameSprite1 = new CAnimatedSprite(4, "enemy-buzz", false, true, 0.05f, new CColor("white", 1f).color, false, 0f, 0f, 1.6f, false, false, 0f, 0, 0f, 0f, false, 0f);
		this._newgameSprite1.x = -150f;
		this._newgameSprite1.y = this._newgameButton1.y;
		this._newgameButton2.y = 0f;
		_newgameButton2.SignalPress += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonPress);
		this._newgameButton2.SignalRelease += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonRelease);
		this._newgameButton2.SignalReleaseOutside += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonReleaseOutside);
		this._newgameButton2.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleNewGameButton2Release);
		this._newgameSprite2 = new CAnimatedSprite(4, "enemy-flydaddy", false, true, 0.05f, new CColor("white", 1f).color, false, 0f, 0f, 1.5f, false, false, 0f, 0, 0f, 0f, false, 0f);
		this._newgameSprite2.x = -150f;
		// This sprite sits 5 units above its button instead of level with it.
		this._newgameSprite2.y = this._newgameButton2.y + 5f;
		this._newgameButton3.y = -150f;
		_newgameButton3.SignalPress += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonPress);
		this._newgameButton3.SignalRelease += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonRelease);
		this._newgameButton3.SignalReleaseOutside += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonReleaseOutside);
		this._newgameButton3.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleNewGameButton3Release);
		this._newgameSprite3 = new CAnimatedSprite(6, "enemy-swarmlord", true, false, 0.05f, new CColor("white", 1f).color, false, 0f, 0f, 1.25f, false, false, 0f, 0, 0f, 0f, false, 0f);
		this._newgameSprite3.x = -125f;
		this._newgameSprite3.y = this._newgameButton3.y;
		this._newgameButton4.y = -300f;
		_newgameButton4.SignalPress += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonPress);
		this._newgameButton4.SignalRelease += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonRelease);
		this._newgameButton4.SignalReleaseOutside += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonReleaseOutside);
		this._newgameButton4.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleNewGameButton4Release);
		this._newgameSprite4 = new CAnimatedSprite(13, "enemy-boss2", true, false, 0.05f, new CColor("white", 1f).color, false, 0f, 0f, 0.75f, false, false, 0f, 0, 0f, 0f, false, 0f);
		this._newgameSprite4.x = -150f;
		// This y is hard-coded, not read from the button: it is the button's -300 plus 5, so
		// changing the button's y will not move the sprite.
		this._newgameSprite4.y = -295f;
		// The player-count row and the controller message are only positioned here on PC, and Fill
		// only adds them to the container on PC.
		if (Main._platformPC)
		{
			this._newgamePlayers.x = -95f;
			this._newgamePlayers.y = 255f;
			this._newgamePlayers1.x = 87f;
			this._newgamePlayers1.y = 255f;
			this._newgamePlayers1.AddLabel("Aachen_Big", "1", new CColor("white", 1f).color);
			_newgamePlayers1.SignalRelease += new FButton.ButtonSignalDelegate(this.HandlePlayers1ButtonRelease);
			this._newgamePlayers2.x = 125f;
			this._newgamePlayers2.y = 255f;
			this._newgamePlayers2.AddLabel("Aachen_Big", "2", new CColor("white", 1f).color);
			// Buttons 2 to 4 start dimmed to alpha 0.5; UpdatePlayersButtons later raises only the
			// selected count to full alpha.
			this._newgamePlayers2.label.alpha = 0.5f;
			_newgamePlayers2.SignalRelease += new FButton.ButtonSignalDelegate(this.HandlePlayers2ButtonRelease);
			this._newgamePlayers3.x = 175f;
			this._newgamePlayers3.y = 255f;
			this._newgamePlayers3.AddLabel("Aachen_Big", "3", new CColor("white", 1f).color);
			this._newgamePlayers3.label.alpha = 0.5f;
			_newgamePlayers3.SignalRelease += new FButton.ButtonSignalDelegate(this.HandlePlayers3ButtonRelease);
			this._newgamePlayers4.x = 220f;
			this._newgamePlayers4.y = 255f;
			this._newgamePlayers4.AddLabel("Aachen_Big", "4", new CColor("white", 1f).color);
			this._newgamePlayers4.label.alpha = 0.5f;
			_newgamePlayers4.SignalRelease += new FButton.ButtonSignalDelegate(this.HandlePlayers4ButtonRelease);
			// On screens shorter than 900 units the message is anchored by its top-right corner 10
			// units in from the top-right of the screen. Otherwise its bottom edge sits at y 305,
			// just above the player row at 255.
			if (Main._gutterHeight < 900f)
			{
				this._newgameControllerMessage1.anchorX = 1f;
				this._newgameControllerMessage1.anchorY = 1f;
				this._newgameControllerMessage1.x = Main._gutterHalfWidth - 10f;
				this._newgameControllerMessage1.y = Main._gutterHalfHeight - 10f;
			}
			else
			{
				this._newgameControllerMessage1.anchorY = 0f;
				this._newgameControllerMessage1.y = 305f;
			}
		}
		// The container starts one screen width to the right, so MoveIn's tween to x = 0 slides it
		// in from the right.
		this._newgameContainer.x = Main._gutterWidth;
		Main._stage.AddChild(this._newgameContainer);
		this.NavBuild();
	}

	/// <summary>
	/// Builds a navigation grid indexed as _menuNav[x][y]. Column 0 holds, from top to bottom, the
	/// back button, player button 1 and difficulties 1 to 4. Columns 1 to 3 hold only player
	/// buttons 2 to 4 in row 1, with nulls in the other rows so that every column has six rows and
	/// row indexes line up.
	/// </summary>
	public void NavBuild()
	{
		this._menuNav.Add(new List<FButton>());
		this._menuNav.Add(new List<FButton>());
		this._menuNav.Add(new List<FButton>());
		this._menuNav.Add(new List<FButton>());
		this._menuNav[0].Add(this._newgameBackButton);
		this._menuNav[1].Add(null);
		this._menuNav[2].Add(null);
		this._menuNav[3].Add(null);
		this._menuNav[0].Add(this._newgamePlayers1);
		this._menuNav[1].Add(this._newgamePlayers2);
		this._menuNav[2].Add(this._newgamePlayers3);
		this._menuNav[3].Add(this._newgamePlayers4);
		this._menuNav[0].Add(this._newgameButton1);
		this._menuNav[1].Add(null);
		this._menuNav[2].Add(null);
		this._menuNav[3].Add(null);
		this._menuNav[0].Add(this._newgameButton2);
		this._menuNav[1].Add(null);
		this._menuNav[2].Add(null);
		this._menuNav[3].Add(null);
		this._menuNav[0].Add(this._newgameButton3);
		this._menuNav[1].Add(null);
		this._menuNav[2].Add(null);
		this._menuNav[3].Add(null);
		this._menuNav[0].Add(this._newgameButton4);
		this._menuNav[1].Add(null);
		this._menuNav[2].Add(null);
		this._menuNav[3].Add(null);
	}

	public void NavSet()
	{
		// Position (0, 2) is _menuNav[0][2], the first difficulty button, so it starts
		// highlighted.
		this._menuNavActive = new Vector2(0f, 2f);
	}

	/// <summary>
	/// Resets the player count to 1 on every showing and re-adds the widgets that Empty removed. On
	/// PC it first disables player buttons 2 to 4 and colours them red, then enables only as many
	/// as the detected controllers allow.
	/// </summary>
	public void Fill()
	{
		this._cmenu._tempPlayers = 1;
		this._newgameContainer.AddChild(this._newgameBackButton);
		this._newgameContainer.AddChild(this._newgameButton1);
		this._newgameContainer.AddChild(this._newgameButton2);
		this._newgameContainer.AddChild(this._newgameButton3);
		this._newgameContainer.AddChild(this._newgameButton4);
		this._newgameContainer.AddChild(this._newgameSprite1);
		this._newgameContainer.AddChild(this._newgameSprite2);
		this._newgameContainer.AddChild(this._newgameSprite3);
		this._newgameContainer.AddChild(this._newgameSprite4);
		if (Main._platformPC)
		{
			this._newgameContainer.AddChild(this._newgamePlayers);
			this._newgameContainer.AddChild(this._newgamePlayers1);
			this._newgameContainer.AddChild(this._newgamePlayers2);
			this._newgameContainer.AddChild(this._newgamePlayers3);
			this._newgameContainer.AddChild(this._newgamePlayers4);
			this._newgamePlayers2.isEnabled = false;
			this._newgamePlayers3.isEnabled = false;
			this._newgamePlayers4.isEnabled = false;
			this._newgamePlayers2.label.color = new CColor("red", 1f).color;
			this._newgamePlayers3.label.color = new CColor("red", 1f).color;
			this._newgamePlayers4.label.color = new CColor("red", 1f).color;
			this._newgamePlayers2.label.alpha = 0.5f;
			this._newgamePlayers3.label.alpha = 0.5f;
			this._newgamePlayers4.label.alpha = 0.5f;
			// Player 1 is counted on top of the controllers. When the controls setting is 2,
			// player 1 uses a controller, so that controller adds no extra player. For example, 2
			// controllers give 3 players in settings 0 or 1 but 2 players in setting 2. With 0
			// controllers in setting 2 the count is 0, the loop never runs and only one player can
			// be chosen.
			int maxPlayers = Main._numControllers + 1;
			if (PlayerPrefs.GetInt("optionsControlsComputer") == 2)
			{
				maxPlayers--;
			}
			if (maxPlayers > 4)
			{
				maxPlayers = 4;
			}
			// The loop starts at 2 because button 1 is never disabled.
			for (int i = 2; i <= maxPlayers; i++)
			{
				switch (i)
				{
					case 2:
						this._newgamePlayers2.isEnabled = true;
						this._newgamePlayers2.label.color = new CColor("white", 1f).color;
						break;
					case 3:
						this._newgamePlayers3.isEnabled = true;
						this._newgamePlayers3.label.color = new CColor("white", 1f).color;
						break;
					case 4:
						this._newgamePlayers4.isEnabled = true;
						this._newgamePlayers4.label.color = new CColor("white", 1f).color;
						break;
				}
			}
			// Because _tempPlayers was just set to 1, this highlights button 1.
			this.UpdatePlayersButtons();
			// If the controls setting is not 0, 1 or 2, the message keeps no player-1 line and can
			// hold only the note below.
			this._newgameControllerMessage1.text = string.Empty;
			if (PlayerPrefs.GetInt("optionsControlsComputer") == 0)
			{
				this._newgameControllerMessage1.text = "PLAYER 1 USING KEYBOARD & MOUSE";
			}
			else if (PlayerPrefs.GetInt("optionsControlsComputer") == 1)
			{
				this._newgameControllerMessage1.text = "PLAYER 1 USING KEYBOARD";
			}
			if (PlayerPrefs.GetInt("optionsControlsComputer") == 2)
			{
				this._newgameControllerMessage1.text = "PLAYER 1 USING CONTROLLER 1";
			}
			// The note to plug in more controllers appears whenever fewer than four players are
			// possible, including when the cap of 4 was not reached only because player 1 uses
			// controller 1.
			if (maxPlayers < 4)
			{
				this._newgameControllerMessage1.text += "\nPLEASE PLUG IN MORE CONTROLLERS AND\nRESTART GAME TO ENABLE NEW CONTROLLERS";
			}
			this._newgameContainer.AddChild(this._newgameControllerMessage1);
		}
	}

	/// <summary>
	/// Removes every child from the container, so Fill must run again before the panel is shown.
	/// </summary>
	private void Empty()
	{
		this._newgameContainer.RemoveAllChildren();
	}

	/// <summary>
	/// y is reset to 0 because GoNewGame moves the container down by a screen height when it
	/// leaves. Navigation is set only after the slide finishes.
	/// </summary>
	public void MoveIn()
	{
		this._newgameContainer.y = 0f;
		Go.to(_newgameContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", 0f, false).onComplete(delegate (AbstractTween tween)
		{
			this._cmenu._currentMenu = "newgame";
			this.NavSet();
			this._cmenu.UpdateNav(true);
		}));
	}

	/// <summary>
	/// Slides the panel off to the right and then empties it. Unlike the options panel, it leaves
	/// CMenu._currentMenu unchanged.
	/// </summary>
	private void MoveOut_Right()
	{
		Go.to(_newgameContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth, false).onComplete(delegate (AbstractTween tween)
		{
			this.Empty();
		}));
	}

	/// <summary>
	/// Slides the panel off to the left while the garage panel is filled and slides in at the same
	/// time. When the slide ends the container is also moved down one screen height, but its
	/// children are kept.
	/// </summary>
	private void GoNewGame()
	{
		Go.to(_newgameContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth, false).onComplete(delegate (AbstractTween tween)
		{
			this._newgameContainer.y = -Main._gutterHeight;
		}));
		this._cmenu._cpanelGarage.Fill();
		this._cmenu._cpanelGarage.MoveIn();
	}

	/// <summary>
	/// On consoles, or on PC once at least one game has been played, the back button returns to the
	/// main menu, which brings back the social buttons and fades the gray layer out. On PC before
	/// the first game it returns to the how-to-play panel instead.
	/// </summary>
	private void HandleNewGameBackButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIBack();
		this.MoveOut_Right();
		if (!Main._platformPC || PlayerPrefs.GetInt("playerGameCount") != 0)
		{
			this._cmenu.Gray_FadeOut();
			this._cmenu.Social_Show();
			this._cmenu._cpanelMain.MoveIn();
			return;
		}
		this._cmenu._cpanelHowToPlay.MoveIn();
	}

	private void HandleNewGameButton1Release(FButton button)
	{
		CSoundPlayer.PlayUIForward();
		// Difficulty 1 to 4 follows the button order, and it is stored on CMenu before GoNewGame
		// fills the garage panel.
		this._cmenu._tempDifficulty = 1;
		this.GoNewGame();
	}

	private void HandleNewGameButton2Release(FButton button)
	{
		CSoundPlayer.PlayUIForward();
		this._cmenu._tempDifficulty = 2;
		this.GoNewGame();
	}

	private void HandleNewGameButton3Release(FButton button)
	{
		CSoundPlayer.PlayUIForward();
		this._cmenu._tempDifficulty = 3;
		this.GoNewGame();
	}

	private void HandleNewGameButton4Release(FButton button)
	{
		CSoundPlayer.PlayUIForward();
		this._cmenu._tempDifficulty = 4;
		this.GoNewGame();
	}

	/// <summary>
	/// Player button 1 has no enabled check, since Fill never disables it.
	/// </summary>
	private void HandlePlayers1ButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIClick(0.8f);
		this._cmenu._tempPlayers = 1;
		this.UpdatePlayersButtons();
	}

	private void HandlePlayers2ButtonRelease(FButton button)
	{
		// The release is ignored unless the button is enabled, so counts above the available
		// controllers cannot be chosen.
		if (button.isEnabled)
		{
			CSoundPlayer.PlayUIClick(0.8f);
			this._cmenu._tempPlayers = 2;
			this.UpdatePlayersButtons();
		}
	}

	private void HandlePlayers3ButtonRelease(FButton button)
	{
		if (button.isEnabled)
		{
			CSoundPlayer.PlayUIClick(0.8f);
			this._cmenu._tempPlayers = 3;
			this.UpdatePlayersButtons();
		}
	}

	private void HandlePlayers4ButtonRelease(FButton button)
	{
		if (button.isEnabled)
		{
			CSoundPlayer.PlayUIClick(0.8f);
			this._cmenu._tempPlayers = 4;
			this.UpdatePlayersButtons();
		}
	}

	/// <summary>
	/// Dims all four buttons and then raises the selected one to full alpha. A _tempPlayers value
	/// outside 1 to 4 leaves all four dimmed.
	/// </summary>
	private void UpdatePlayersButtons()
	{
		this._newgamePlayers1.label.alpha = 0.5f;
		this._newgamePlayers2.label.alpha = 0.5f;
		this._newgamePlayers3.label.alpha = 0.5f;
		this._newgamePlayers4.label.alpha = 0.5f;
		switch (this._cmenu._tempPlayers)
		{
			case 1:
				this._newgamePlayers1.label.alpha = 1f;
				return;
			case 2:
				this._newgamePlayers2.label.alpha = 1f;
				return;
			case 3:
				this._newgamePlayers3.label.alpha = 1f;
				return;
			case 4:
				this._newgamePlayers4.label.alpha = 1f;
				return;
			default:
				return;
		}
	}

	private CMenu _cmenu;

	private FButton _newgameButton1;

	private FButton _newgameButton2;

	private FButton _newgameButton3;

	private FButton _newgameButton4;

	private CAnimatedSprite _newgameSprite1;

	private CAnimatedSprite _newgameSprite2;

	private CAnimatedSprite _newgameSprite3;

	private CAnimatedSprite _newgameSprite4;

	public bool _newgameMenu;

	/// <summary>
	/// Holds every widget of this panel; the tweens and Empty act on it as a whole.
	/// </summary>
	private FContainer _newgameContainer = new FContainer();

	public CAnimatedButton _newgameBackButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);

	private FLabel _newgamePlayers = new FLabel("Aachen_Big", "PLAYERS");

	private FButton _newgamePlayers1 = new FButton("hud-button-blank-single");

	private FButton _newgamePlayers2 = new FButton("hud-button-blank-single");

	private FButton _newgamePlayers3 = new FButton("hud-button-blank-single");

	private FButton _newgamePlayers4 = new FButton("hud-button-blank-single");

	private FLabel _newgameControllerMessage1 = new FLabel("Eurostile_Small", string.Empty);

	/// <summary>
	/// Navigation grid filled by NavBuild, indexed as [x][y], with null where a column has no
	/// button in that row.
	/// </summary>
	public List<List<FButton>> _menuNav = new List<List<FButton>>();

	/// <summary>
	/// Replaced by NavSet each time MoveIn completes.
	/// </summary>
	public Vector2 _menuNavActive = new Vector2(1f, 1f);
}

/// <summary>
/// Options hub panel. It shows a column of buttons; each one fills its sub-panel on CMenu, slides
/// this panel out to the left and slides the sub-panel in.
/// </summary>
public class CPanelOptions
{
	public CPanelOptions(HUDController hudController, CMenu cmenu)
	{
		this._hudController = hudController;
		this._cmenu = cmenu;
	}

	/// <summary>
	/// PC gets four buttons at y 150, 50, -50 and -150, with Sound and Display labels taken from
	/// the language manager. Other platforms get Sound, Aim Controls and Item Controls at 50, -50
	/// and -150.
	/// </summary>
	public void Build()
	{
		this._optionsBackButton = this._cmenu.BuildBackButton(this._optionsBackButton, new FButton.ButtonSignalDelegate(this.HandleOptionsBackButtonRelease));
		if (Main._platformPC)
		{
			this._optionsSoundButton = this._cmenu.BuildMenuButton(this._optionsSoundButton, 150f, Main.instance.languageManager.GetTextValue("Options.Sound").ToUpper(), new FButton.ButtonSignalDelegate(this.HandleOptionsSoundButtonRelease), 0f, false, 0f, 0.5f, 0f);
			this._optionsDisplayButton = this._cmenu.BuildMenuButton(this._optionsDisplayButton, 50f, Main.instance.languageManager.GetTextValue("Options.Display").ToUpper(), new FButton.ButtonSignalDelegate(this.HandleOptionsDisplayButtonRelease), 0f, false, 0f, 0.5f, 0f);
			this._optionsComputerButton = this._cmenu.BuildMenuButton(this._optionsComputerButton, -50f, "CONTROLS", new FButton.ButtonSignalDelegate(this.HandleOptionsComputerButtonRelease), 0f, false, 0f, 0.5f, 0f);
			this._optionsGameplayButton = this._cmenu.BuildMenuButton(this._optionsGameplayButton, -150f, "GAMEPLAY", new FButton.ButtonSignalDelegate(this.HandleOptionsGameplayButtonRelease), 0f, false, 0f, 0.5f, 0f);
		}
		else
		{
			this._optionsSoundButton = this._cmenu.BuildMenuButton(this._optionsSoundButton, 50f, Main.instance.languageManager.GetTextValue("Options.Sound").ToUpper(), new FButton.ButtonSignalDelegate(this.HandleOptionsSoundButtonRelease), 0f, false, 0f, 0.5f, 0f);
			this._optionsAimControlsButton = this._cmenu.BuildMenuButton(this._optionsAimControlsButton, -50f, Main.instance.languageManager.GetTextValue("Options.AimControls").ToUpper(), new FButton.ButtonSignalDelegate(this.HandleOptionsAimControlsButtonRelease), 0f, false, 0f, 0.5f, 0f);
			this._optionsItemControlsButton = this._cmenu.BuildMenuButton(this._optionsItemControlsButton, -150f, Main.instance.languageManager.GetTextValue("Options.ItemControls").ToUpper(), new FButton.ButtonSignalDelegate(this.HandleOptionsItemControlsButtonRelease), 0f, false, 0f, 0.5f, 0f);
		}
		this._optionsContainer.x = Main._gutterWidth;
		// The container goes onto the stage on the title screen and into the pause container in
		// game. For any other _type it is added to no parent.
		if (this._cmenu._type == "title")
		{
			Main._stage.AddChild(this._optionsContainer);
		}
		else if (this._cmenu._type == "game")
		{
			this._hudController._pauseContainer.AddChild(this._optionsContainer);
		}
		this.NavBuild();
	}

	/// <summary>
	/// A single navigation column: back at row 0, then Sound, Display, Controls and Gameplay in
	/// rows 1 to 4.
	/// </summary>
	public void NavBuild()
	{
		this._menuNav.Add(new List<FButton>());
		this._menuNav[0].Add(this._optionsBackButton);
		this._menuNav[0].Add(this._optionsSoundButton);
		this._menuNav[0].Add(this._optionsDisplayButton);
		this._menuNav[0].Add(this._optionsComputerButton);
		this._menuNav[0].Add(this._optionsGameplayButton);
	}

	public void NavSet()
	{
		// Row 1 of column 0 is the Sound button, so it starts highlighted.
		this._menuNavActive = new Vector2(0f, 1f);
	}

	/// <summary>
	/// PC adds its three extra buttons and returns early; other platforms add the aim and item
	/// buttons instead.
	/// </summary>
	public void Fill()
	{
		this._optionsContainer.AddChild(this._optionsBackButton);
		this._optionsContainer.AddChild(this._optionsSoundButton);
		if (Main._platformPC)
		{
			this._optionsContainer.AddChild(this._optionsDisplayButton);
			this._optionsContainer.AddChild(this._optionsComputerButton);
			this._optionsContainer.AddChild(this._optionsGameplayButton);
			return;
		}
		this._optionsContainer.AddChild(this._optionsAimControlsButton);
		this._optionsContainer.AddChild(this._optionsItemControlsButton);
	}

	private void Empty()
	{
		this._optionsContainer.RemoveAllChildren();
	}

	public void MoveIn()
	{
		Go.to(_optionsContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", 0f, false).onComplete(delegate (AbstractTween tween)
		{
			this._cmenu._currentMenu = "options";
			this.NavSet();
			this._cmenu.UpdateNav(true);
		}));
	}

	/// <summary>
	/// Clears _currentMenu before the slide starts and keeps the container's children, so a later
	/// MoveIn can slide the panel back from the left without calling Fill again.
	/// </summary>
	public void MoveOut_Left()
	{
		this._cmenu._currentMenu = string.Empty;
		Go.to(this._optionsContainer, this._cmenu._panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth, false));
	}

	/// <summary>
	/// Slides off to the right and then calls Empty, so this exit needs a Fill before the panel is
	/// shown again.
	/// </summary>
	public void MoveOut_Right()
	{
		this._cmenu._currentMenu = string.Empty;
		Go.to(_optionsContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth, false).onComplete(delegate (AbstractTween tween)
		{
			this.Empty();
		}));
	}

	/// <summary>
	/// Returns to the main menu: the social buttons are shown again and this panel slides out to
	/// the right, where it is emptied.
	/// </summary>
	private void HandleOptionsBackButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIBack();
		this._cmenu.Social_Show();
		this.MoveOut_Right();
		this._cmenu._cpanelMain.MoveIn();
	}

	/// <summary>
	/// The target panel is filled before it slides in, and this panel leaves to the left with its
	/// children kept so it can come back. The other sub-panel handlers follow the same order.
	/// </summary>
	private void HandleOptionsSoundButtonRelease(FButton button)
	{
		this._cmenu._cpanelSound.Fill();
		CSoundPlayer.PlayUIForward();
		this.MoveOut_Left();
		this._cmenu._cpanelSound.MoveIn();
	}

	private void HandleOptionsDisplayButtonRelease(FButton button)
	{
		this._cmenu._cpanelDisplay.Fill();
		CSoundPlayer.PlayUIForward();
		this.MoveOut_Left();
		this._cmenu._cpanelDisplay.MoveIn();
	}

	private void HandleOptionsGameplayButtonRelease(FButton button)
	{
		this._cmenu._cpanelGameplay.Fill();
		CSoundPlayer.PlayUIForward();
		this.MoveOut_Left();
		this._cmenu._cpanelGameplay.MoveIn();
	}

	private void HandleOptionsAimControlsButtonRelease(FButton button)
	{
		this._cmenu._cpanelAimControls.Fill();
		CSoundPlayer.PlayUIForward();
		this.MoveOut_Left();
		this._cmenu._cpanelAimControls.MoveIn();
	}

	private void HandleOptionsItemControlsButtonRelease(FButton button)
	{
		this._cmenu._cpanelItemControls.Fill();
		CSoundPlayer.PlayUIForward();
		this.MoveOut_Left();
		this._cmenu._cpanelItemControls.MoveIn();
	}

	private void HandleOptionsComputerButtonRelease(FButton button)
	{
		this._cmenu._cpanelComputer.Fill();
		CSoundPlayer.PlayUIForward();
		this.MoveOut_Left();
		this._cmenu._cpanelComputer.MoveIn();
	}

	private HUDController _hudController;

	private CMenu _cmenu;

	public bool _optionsMenu;

	private FContainer _optionsContainer = new FContainer();

	public CAnimatedButton _optionsBackButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);

	private FButton _optionsSoundButton = new FButton("hud-button-blank");

	private FButton _optionsDisplayButton = new FButton("hud-button-blank");

	private FButton _optionsGameplayButton = new FButton("hud-button-blank");

	private FButton _optionsAimControlsButton = new FButton("hud-button-blank");

	private FButton _optionsItemControlsButton = new FButton("hud-button-blank");

	private FButton _optionsComputerButton = new FButton("hud-button-blank");

	public List<List<FButton>> _menuNav = new List<List<FButton>>();

	/// <summary>
	/// Replaced by NavSet each time MoveIn completes.
	/// </summary>
	public Vector2 _menuNavActive = new Vector2(1f, 0f);
}
