/*
 * Builds one menu panel whose layout depends on the owning CMenu's _type: "title" gives the main
 * title menu, and "game" gives the in-game pause screen with score and high-score readouts. The
 * constructor positions the widgets, replaces each button with the one CMenu.BuildMenuButton
 * returns, and builds the keyboard/pad navigation list. It then attaches the container to the
 * stage for "title", or to the HUD pause container for "game". For "game" the panel is filled at
 * once; for "title" Fill adds the widgets, and MoveIn slides the container in from the right. Each
 * release handler slides this panel out to the left and fills and shows a sibling panel reached
 * through the shared CMenu, or fades to black and switches page.
 */
using System.Collections.Generic;
using UnityEngine;
public class CPanelMain
{

    #region Variables
    private HUDController _hudController;
    public FContainer _menuContainer = new FContainer();
    private FButton _menuContinueButton = new FButton("hud-button-blank");
    private FLabel _menuContinueLabel = new FLabel("Aachen_Small", string.Empty);
    private FButton _menuNewGameButton = new FButton("hud-button-blank");
    private FButton _menuSurvivalButton = new FButton("hud-button-blank");
    private FButton _menuExtrasButton = new FButton("hud-button-blank");
    private FButton _menuOptionsButton = new FButton("hud-button-blank");
    private FButton _menuExitButton = new FButton("hud-button-blank");
    public FButton _menuContinuePauseButton = new FButton("hud-button-blank");
    private FButton _menuHowToPlayButton = new FButton("hud-button-blank");
    private FButton _menuResetButton = new FButton("hud-button-blank");
    private FButton _menuQuitButton = new FButton("hud-button-blank");
    private FButton _menuDebugButton = new FButton("hud-button-blank-small");
    /// <summary>
    /// The text is looked up when the field is initialised, so Main.instance and its language
    /// manager must already exist when a CPanelMain is constructed.
    /// </summary>
    private FLabel _pauseLabel = new FLabel("Aachen_Big", Main.instance.languageManager.GetTextValue("Pause.Paused").ToUpper());
    private FLabel _messageScoreLabel = new FLabel("Aachen_Small", "CURRENT SCORE");
    private FLabel _messageHighLabel = new FLabel("Aachen_Small", "HIGH SCORE");
    private FLabel _messageScore = new FLabel("Eurostile_Small", string.Empty);
    private FLabel _messageHigh = new FLabel("Eurostile_Small", string.Empty);
    /// <summary>
    /// Rows of navigable buttons. NavBuild only ever adds entries to row 0, in top-to-bottom screen
    /// order, so the reset and debug buttons are never reachable by navigation.
    /// </summary>
    public List<List<FButton>> _menuNav = new List<List<FButton>>();
    /// <summary>
    /// Reset to (0,0) by NavSet each time MoveIn finishes.
    /// </summary>
    public Vector2 _menuNavActive = new Vector2(0, 0);
    private CMenu _cmenu;
    #endregion
    #region Constructor/Destructor
    public CPanelMain(HUDController hudController, CMenu cmenu)
    {
        this._hudController = hudController;
        this._cmenu = cmenu;
        // Any other _type builds no widgets here, and NavBuild and Fill add nothing for it either.
        if (this._cmenu._type == "title")
        {
            //  Continue
            this._menuContinueButton.anchorX = 0;
            // With anchorX 0 the button's left edge sits at the screen's left gutter plus the menu
            // margin, so labels line up on the left instead of centring.
            this._menuContinueButton.x = -Main._gutterHalfWidth + this._cmenu._leftMargin;
            this._menuContinueButton.y = 300f;
            this._menuContinueButton.AddLabel("Aachen_Big", Main.instance.languageManager.GetTextValue("MainMenu.Continue").ToUpper(), new Color(1, 1, 1));
            this._menuContinueButton.label.anchorX = 0;
            this._menuContinueButton.label.x = 0;
            // Unlike the other buttons, Continue is wired by hand: it gets CMenu's shared press,
            // release and release-outside handlers, plus this panel's own release handler.
            this._menuContinueButton.SignalPress += this._cmenu.HandleMenuButtonPress;
            this._menuContinueButton.SignalRelease += this._cmenu.HandleMenuButtonRelease;
            this._menuContinueButton.SignalReleaseOutside += this._cmenu.HandleMenuButtonReleaseOutside;
            this._menuContinueButton.SignalRelease += this.HandleMenuContinueButtonRelease;
            // The summary label is only filled when a saved run exists; Fill and NavBuild check
            // the same preference, so the button and label appear together.
            if (PlayerPrefs.GetInt("playerContinue") == 1)
            {
                this._menuContinueLabel.anchorX = 0;
                this._menuContinueLabel.x = -Main._gutterHalfWidth + 100f;
                this._menuContinueLabel.y = 230f;
                string difficultyName = string.Empty;
                // Values 1 to 4 map to a difficulty name; any other value leaves the name empty
                // and the line ends in " - ".
                switch (PlayerPrefs.GetInt("playerContinueDifficulty"))
                {
                    case 1: difficultyName = "NORMAL"; break;
                    case 2: difficultyName = "HARD"; break;
                    case 3: difficultyName = "HELL"; break;
                    case 4: difficultyName = "CHAOS"; break;
                }
                // Example: level 3, wave 2, difficulty 2 gives "LEVEL 3 - WAVE 2 - HARD " followed
                // by a newline, with the words taken from the language manager and uppercased.
                this._menuContinueLabel.text = Main.instance.languageManager.GetTextValue("General.Level").ToUpper() + " " + PlayerPrefs.GetInt("playerContinueLevel") + " - " + Main.instance.languageManager.GetTextValue("General.Wave").ToUpper() + " " + PlayerPrefs.GetInt("playerContinueWave") + " - " + difficultyName + " \n";
                // "#,##0" rounds to a whole number with thousands separators, so a saved score of
                // 12345.6 shows as "12,346".
                if (PlayerPrefs.GetFloat("playerContinueScore0") > 0)
                {
                    this._menuContinueLabel.text += Main.instance.languageManager.GetTextValue("General.Score").ToUpper() + ": " + PlayerPrefs.GetFloat("playerContinueScore0").ToString("#,##0");
                }
                else
                {
                    // A single space keeps a second line after the newline when there is no score
                    // to show.
                    this._menuContinueLabel.text += " ";
                }
            }
            // New game
            this._menuNewGameButton = this._cmenu.BuildMenuButton(this._menuNewGameButton, 150f, Main.instance.languageManager.GetTextValue("MainMenu.NewGame").ToUpper(), new FButton.ButtonSignalDelegate(this.HandleMenuNewGameButtonRelease));
            // Survival
            this._menuSurvivalButton = this._cmenu.BuildMenuButton(this._menuSurvivalButton, 75f, Main.instance.languageManager.GetTextValue("MainMenu.Survival").ToUpper(), new FButton.ButtonSignalDelegate(this.HandleMenuSurvivalButtonRelease));
            // Extras
            this._menuExtrasButton = this._cmenu.BuildMenuButton(this._menuExtrasButton, 0f, Main.instance.languageManager.GetTextValue("MainMenu.Extras").ToUpper(), new FButton.ButtonSignalDelegate(this.HandleMenuExtrasButtonRelease));
            // OptionsButton
            this._menuOptionsButton = this._cmenu.BuildMenuButton(this._menuOptionsButton, -75f, Main.instance.languageManager.GetTextValue("MainMenu.Options").ToUpper(), new FButton.ButtonSignalDelegate(this.HandleMenuOptionsButtonRelease));
            // How To Play Button
            this._menuHowToPlayButton = this._cmenu.BuildMenuButton(this._menuHowToPlayButton, -150f, Main.instance.languageManager.GetTextValue("MainMenu.HowToPlay").ToUpper(), new FButton.ButtonSignalDelegate(this.HandleMenuHowToPlayButtonRelease));
            // QuitButton
            this._menuQuitButton = this._cmenu.BuildMenuButton(this._menuQuitButton, -225f, "EXIT GAME", new FButton.ButtonSignalDelegate(this.HandleMenuQuitButtonRelease));
            // ResetButton
            this._menuResetButton = this._cmenu.BuildMenuButton(this._menuResetButton, Main._gutterHalfHeight, "RESET DATA", new FButton.ButtonSignalDelegate(this.HandleMenuResetButtonRelease), Main._gutterHalfWidth - 10f, true, 1f, 1f, 1f);
        }
        else if (this._cmenu._type == "game")
        {
            // Paused
            this._pauseLabel.anchorY = 1f;
            // With anchorY 1 the label hangs down from 10 units below the top gutter edge.
            this._pauseLabel.y = Main._gutterHalfHeight - 10f;
            this._pauseLabel.color = new CColor("cyan").color;
            // Score
            this._messageScoreLabel.anchorY = 1f;
            this._messageScoreLabel.x = -150f;
            this._messageScoreLabel.y = 160f;
            // Survival runs are timed, so both headings switch from score to time.
            if (this._hudController._game._isSurvival)
            {
                this._messageScoreLabel.text = "CURRENT TIME";
            }
            this._messageScoreLabel.color = new CColor("cyan").color;

            // High
            this._messageHighLabel.anchorY = 1f;
            this._messageHighLabel.x = 150f;
            this._messageHighLabel.y = 160f;
            if (this._hudController._game._isSurvival)
            {
                this._messageHighLabel.text = "BEST TIME";
            }
            this._messageHighLabel.color = new CColor("cyan").color;
            // Score
            this._messageScore.anchorY = 1f;
            this._messageScore.x = -150f;
            this._messageScore.y = 120f;
            // The pause screen shows the saved continue score, not a live value from the game.
            this._messageScore.text = PlayerPrefs.GetFloat("playerContinueScore0").ToString("#,##0");
            if (this._hudController._game._isSurvival)
            {
                // Seconds are shown as whole minutes and two-digit seconds: 125.7 s gives
                // TotalMinutes 2.095, printed as 2, and Seconds 5, so "2:05".
                System.TimeSpan t = System.TimeSpan.FromSeconds(this._hudController._game._survivalTimer);
                this._messageScore.text = string.Format("{0}:{1:D2}", (int)t.TotalMinutes, t.Seconds);
            }
            // High
            this._messageHigh.anchorY = 1f;
            this._messageHigh.x = 150f;
            this._messageHigh.y = 120f;
            this._messageHigh.text = PlayerPrefs.GetFloat("playerHighScore").ToString("#,##0");

                if (this._hudController._game._isSurvival)
                {
                    // The best survival time is stored per level under "playerSurvivalTime" plus
                    // the level number, for example "playerSurvivalTime3".
                    System.TimeSpan t2 = System.TimeSpan.FromSeconds(PlayerPrefs.GetFloat("playerSurvivalTime" + this._hudController._game._currentLevel));
                    this._messageHigh.text = string.Format("{0}:{1:D2}", (int)t2.TotalMinutes, t2.Seconds);
                }
            // Buttons
            this._menuContinuePauseButton = this._cmenu.BuildMenuButton(this._menuContinuePauseButton, -125f, "CONTINUE", new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuContinuePauseButtonRelease));
            // Reuses the same Options handler as the title menu. That handler leaves the new-game
            // flag alone when _type is "game".
            this._menuOptionsButton = this._cmenu.BuildMenuButton(this._menuOptionsButton, -200f, Main.instance.languageManager.GetTextValue("MainMenu.Options").ToUpper(), new FButton.ButtonSignalDelegate(this.HandleMenuOptionsButtonRelease));
            this._menuExitButton = this._cmenu.BuildMenuButton(this._menuExitButton, -275f, "SAVE & EXIT", new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuExitButtonRelease));
            if (this._hudController._game._isSurvival)
            {
                // Survival runs are not saved, so the exit label drops "SAVE".
                this._menuExitButton.label.text = "EXIT TO MENU";
            }
            // Placed near the top of the screen. Fill only adds it to the container when
            // Main._debug is set, and it is not in the navigation list.
            this._menuDebugButton = this._cmenu.BuildMenuButton(this._menuDebugButton, Main._gutterHalfHeight - 45f, "DEBUG", new FButton.ButtonSignalDelegate(this.HandleMenuDebugButtonRelease));

            // The following lines cast the current page to CPage_Game, which throws
            // InvalidCastException on any other page. They copy its current level, wave and
            // difficulty into its skip fields while paused.
            this._menuContainer.x = 0;
            ((CPage_Game)Main.instance.Current_Page())._skipLevel = ((CPage_Game)Main.instance.Current_Page())._currentLevel;
            ((CPage_Game)Main.instance.Current_Page())._skipWave = ((CPage_Game)Main.instance.Current_Page())._currentWave;
            ((CPage_Game)Main.instance.Current_Page())._skipDifficulty = ((CPage_Game)Main.instance.Current_Page())._currentDifficulty;
        }
        // Runs for both types before the social container is attached below.
        this._cmenu.Social_Build();
        // The navigation lists hold whatever button references the fields contain at this point,
        // so this must run after BuildMenuButton has assigned them.
        this.NavBuild();
        if (this._cmenu._type == "title")
        {
            // The title container starts one gutter width to the right, off screen; MoveIn tweens
            // it to x 0. Its widgets are not added here but by Fill.
            this._menuContainer.x = Main._gutterWidth;
            Main._stage.AddChild(this._menuContainer);
            Main._stage.AddChild(this._cmenu._socialContainer);
        }
        else if (this._cmenu._type == "game")
        {
            this._menuContainer.x = 0;
            // The pause variant lives under the HUD's pause container and is filled immediately,
            // since it has no slide-in.
            this._hudController._pauseContainer.AddChild(this._menuContainer);
            this._hudController._pauseContainer.AddChild(this._cmenu._socialContainer);
            this.Fill();
        }
    }
    #endregion
    #region Public Methods

    /// <summary>
    /// Each call appends a new empty row but always adds buttons to row 0. Continue is included
    /// only when a saved run exists, and Quit only on PC, matching what Fill shows.
    /// </summary>
    public void NavBuild()
    {
        if (this._cmenu._type == "title")
        {
            this._menuNav.Add(new List<FButton>());
            if (PlayerPrefs.GetInt("playerContinue") == 1)
            {
                this._menuNav[0].Add(this._menuContinueButton);
            }
            this._menuNav[0].Add(this._menuNewGameButton);
            this._menuNav[0].Add(this._menuSurvivalButton);
            this._menuNav[0].Add(this._menuExtrasButton);
            this._menuNav[0].Add(this._menuOptionsButton);
            this._menuNav[0].Add(this._menuHowToPlayButton);
            if (Main._platformPC)
            {
                this._menuNav[0].Add(this._menuQuitButton);
            }
        }
        else if (this._cmenu._type == "game")
        {
            this._menuNav.Add(new List<FButton>());
            this._menuNav[0].Add(this._menuContinuePauseButton);
            this._menuNav[0].Add(this._menuOptionsButton);
            this._menuNav[0].Add(this._menuExitButton);
        }
    }

    public void NavSet()
    {
        this._menuNavActive = new Vector2(0, 0);
    }

    /// <summary>
    /// Adds the widgets to the container; for "game" the labels are added before the buttons. The
    /// continue, quit and reset entries depend on the same preference and platform/debug flags as
    /// the navigation list.
    /// </summary>
    public void Fill()
    {
        if (this._cmenu._type == "title")
        {
            if (PlayerPrefs.GetInt("playerContinue") == 1)
            {
                this._menuContainer.AddChild(this._menuContinueButton);
                this._menuContainer.AddChild(this._menuContinueLabel);
            }
            this._menuContainer.AddChild(this._menuNewGameButton);
            this._menuContainer.AddChild(this._menuSurvivalButton);
            this._menuContainer.AddChild(this._menuExtrasButton);
            this._menuContainer.AddChild(this._menuOptionsButton);
            this._menuContainer.AddChild(this._menuHowToPlayButton);
            if (Main._platformPC)
            {
                this._menuContainer.AddChild(this._menuQuitButton);
            }
            if (Main._debug)
            {
                this._menuContainer.AddChild(this._menuResetButton);
            }
        }
        else if (this._cmenu._type == "game")
        {
            this._menuContainer.AddChild(this._pauseLabel);
            this._menuContainer.AddChild(this._messageScoreLabel);
            this._menuContainer.AddChild(this._messageHighLabel);
            this._menuContainer.AddChild(this._messageScore);
            this._menuContainer.AddChild(this._messageHigh);
            // The coin widget is given the container directly; the local variable itself is never
            // read.
            CWidgetCoins coins = new CWidgetCoins(this._menuContainer, 0, 0, false);
            this._menuContainer.AddChild(this._menuContinuePauseButton);
            this._menuContainer.AddChild(this._menuOptionsButton);
            this._menuContainer.AddChild(this._menuExitButton);
            if (Main._debug)
            {
                this._menuContainer.AddChild(this._menuDebugButton);
            }
        }
    }

    public void MoveIn()
    {
        // MoveOut_Left parks the container one screen height up when it finishes, so y is put back
        // to 0 before sliding in horizontally.
        this._menuContainer.y = 0;
        Go.to(this._menuContainer,
              this._cmenu._panSpeed,
              new TweenConfig()
              .floatProp("x", 0f, false)
              .onComplete(delegate (AbstractTween tween)
        {
            // Only once the slide ends does CMenu treat "main" as the current menu, and navigation
            // is reset to the first entry and refreshed.
            this._cmenu._currentMenu = "main";
            this.NavSet();
            this._cmenu.UpdateNav(true);
        })
          );
    }

    /// <summary>
    /// Slides the container one gutter width to the left over CMenu's pan speed, then also moves it
    /// up by the screen height so it sits fully off screen until MoveIn restores y.
    /// </summary>
    public void MoveOut_Left()
    {
        Go.to(this._menuContainer,
              this._cmenu._panSpeed,
              new TweenConfig()
              .floatProp("x", -Main._gutterWidth, false).onComplete(delegate (AbstractTween tween)
              {
                  this._menuContainer.y = -Main._gutterHeight;
              })
        );
    }
    #endregion
    #region Event Handlers
    /// <summary>
    /// Fades a black overlay, scaled up so it covers the screen, from transparent to opaque over
    /// one second before switching pages.
    /// </summary>
    private void HandleMenuContinueButtonRelease(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        this._cmenu._black.alpha = 0.0f;
        this._cmenu._black.scale = 10 * Futile.resourceScale;
        Main._stage.AddChild(this._cmenu._black);
        Go.to(this._cmenu._black, 1.0f,
            new TweenConfig()
            .floatProp("alpha", 1f)
            .onComplete(delegate (AbstractTween tween)
            {
                // The continue flag is stored before the stage is cleared and the game page is
                // loaded. The comics atlas is unloaded first so it is not kept in memory during
                // play.
                PlayerPrefs.SetInt("playerDoContinue", 1);
                Main.instance.Stage_Clear();
                Futile.atlasManager.UnloadAtlas("Atlases/Comics1");
                Main.instance.GoToPage(PageType.CPage_Game);
            })
        );

    }
    /// <summary>
    /// The release flags mark the new-game flow as active and the options and survival flows as
    /// inactive before any sibling panel is filled.
    /// </summary>
    private void HandleMenuNewGameButtonRelease(FButton button)
    {
        CSoundPlayer.PlayUIForward();
        this._cmenu._cpanelNewGame._newgameMenu = true;
        this._cmenu._cpanelOptions._optionsMenu = false;
        this._cmenu._cpanelSurvival._survivalMenu = false;
        // A player with no finished game count sees How To Play first instead of the new-game
        // panel; off PC the temporary difficulty is also forced to 1.
        bool firstGame = PlayerPrefs.GetInt("playerGameCount") == 0;
        if (firstGame)
        {
            if (!Main._platformPC)
            {
                this._cmenu._tempDifficulty = 1;
            }
            this._cmenu._cpanelHowToPlay.Fill();
        }
        else
        {
            this._cmenu._cpanelNewGame.Fill();
        }
        this._cmenu.Social_Hide();
        this._cmenu.Gray_FadeIn();
        this.MoveOut_Left();
        // The control panels are shared with Options, which hides their Next buttons and notices,
        // so the new-game flow turns them back on and enables the buttons.
        this._cmenu._cpanelAimControls._controlsAimNextButton.alpha = 1f;
        this._cmenu._cpanelAimControls._controlsAimNextButton.isEnabled = true;
        this._cmenu._cpanelItemControls._controlsItemNextButton.alpha = 1f;
        this._cmenu._cpanelItemControls._controlsItemNextButton.isEnabled = true;
        this._cmenu._cpanelAimControls._controlsAimNotice.alpha = 1f;
        this._cmenu._cpanelItemControls._controlsItemNotice.alpha = 1f;
        // Reads the preference again instead of using firstGame, but the condition is the same, so
        // the panel that was filled is the one moved in.
        if (PlayerPrefs.GetInt("playerGameCount") == 0)
        {
            this._cmenu._cpanelHowToPlay.MoveIn();
        }
        else
        {
            this._cmenu._cpanelNewGame.MoveIn();
        }
    }
    /// <summary>
    /// Hides the social icons and fades in the gray backdrop before sliding this panel out and
    /// bringing in the survival panel.
    /// </summary>
    private void HandleMenuSurvivalButtonRelease(FButton button)
    {
        CSoundPlayer.PlayUIForward();
        this._cmenu._cpanelNewGame._newgameMenu = false;
        this._cmenu._cpanelSurvival._survivalMenu = true;
        this._cmenu.Social_Hide();
        this._cmenu.Gray_FadeIn();
        this.MoveOut_Left();
        this._cmenu._cpanelSurvival.Fill();
        this._cmenu._cpanelSurvival.MoveIn();
    }
    /// <summary>
    /// Unlike New Game and Survival, Extras does not fade in the gray backdrop.
    /// </summary>
    private void HandleMenuExtrasButtonRelease(FButton button)
    {
        CSoundPlayer.PlayUIForward();
        this._cmenu._cpanelNewGame._newgameMenu = false;
        this._cmenu.Social_Hide();
        this.MoveOut_Left();
        this._cmenu._cpanelExtras.Fill();
        this._cmenu._cpanelExtras.MoveIn();
    }
    /// <summary>
    /// On the pause menu the new-game flag is left as it is; only the title menu clears it.
    /// </summary>
    private void HandleMenuOptionsButtonRelease(FButton button)
    {
        CSoundPlayer.PlayUIForward();
        if (this._cmenu._type == "title")
        {
            this._cmenu._cpanelNewGame._newgameMenu = false;
        }
        this._cmenu._cpanelOptions._optionsMenu = true;
        this._cmenu.Social_Hide();
        this.MoveOut_Left();
        // Options reuses the aim and item control panels for viewing only, so their Next buttons
        // are hidden and disabled and their notices are made transparent.
        this._cmenu._cpanelAimControls._controlsAimNextButton.alpha = 0f;
        this._cmenu._cpanelAimControls._controlsAimNextButton.isEnabled = false;
        this._cmenu._cpanelItemControls._controlsItemNextButton.alpha = 0f;
        this._cmenu._cpanelItemControls._controlsItemNextButton.isEnabled = false;
        this._cmenu._cpanelAimControls._controlsAimNotice.alpha = 0f;
        this._cmenu._cpanelItemControls._controlsItemNotice.alpha = 0f;
        this._cmenu._cpanelOptions.Fill();
        this._cmenu._cpanelOptions.MoveIn();
    }
    private void HandleMenuHowToPlayButtonRelease(FButton button)
    {
        CSoundPlayer.PlayUIForward();
        this._cmenu._cpanelNewGame._newgameMenu = false;
        this._cmenu.Social_Hide();
        this.MoveOut_Left();
        this._cmenu._cpanelHowToPlay.Fill();
        this._cmenu._cpanelHowToPlay.MoveIn();
    }
    /// <summary>
    /// The trophy value is written through CryptoPlayerPrefs before quitting. This button only
    /// exists in the PC title menu.
    /// </summary>
    private void HandleMenuQuitButtonRelease(FButton button)
    {
        CryptoPlayerPrefs.SetInt("trophyMarathon", 1);
        Application.Quit();
    }
    /// <summary>
    /// Only reachable when Main._debug is set, since Fill adds the button only in that case.
    /// </summary>
    private void HandleMenuDebugButtonRelease(FButton button)
    {
        CSoundPlayer.PlayUIForward();
        this._cmenu.Social_Hide();
        this.MoveOut_Left();
        this._cmenu._cpanelDebug.Fill();
        this._cmenu._cpanelDebug.MoveIn();
    }
    /// <summary>
    /// Uses the same fade-to-black as Continue, then wipes all stored preferences after the fade
    /// completes.
    /// </summary>
    private void HandleMenuResetButtonRelease(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        this._cmenu._black.alpha = 0.0f;
        this._cmenu._black.scale = 10 * Futile.resourceScale;
        Main._stage.AddChild(this._cmenu._black);
        Go.to(this._cmenu._black, 1.0f,
            new TweenConfig()
            .floatProp("alpha", 1f)
            .onComplete(delegate (AbstractTween tween)
            {
                // PlayerPrefs_Default runs straight after DeleteAll so the title page reloads with
                // default values instead of missing keys.
                PlayerPrefs.DeleteAll();
                Main.instance.PlayerPrefs_Default();
                Main.instance.Stage_Clear();
                Main.instance.GoToPage(PageType.CPage_Title);
            })
        );

    }
    #endregion
    #region Static Methods
    #endregion
}
