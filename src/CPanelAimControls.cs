/*
 * Builds the aim-controls settings panel, where the player picks one of three aim schemes
 * (rotation, analogue, slide), and slides it on and off screen. The chosen scheme is stored in the
 * PlayerPrefs key optionsControlsMobile, and the three buttons are dimmed or lit from that key.
 * Build must run once first to lay out the widgets and attach the container, either to the stage
 * for the title menu or to the HUD pause container in game. Fill then adds the widgets and MoveIn
 * pans the panel into view. MoveOut_Right removes the children again once its pan ends.
 */
using System;
using UnityEngine;
using System.Xml.XPath;
using System.Xml.Serialization;
public class CPanelAimControls
{
    private HUDController _hudController;
    private CMenu _cmenu;

    /// <summary>
    /// Parent for every widget on this panel, so one x tween moves the whole panel; Build starts it
    /// one gutter width to the right, off screen.
    /// </summary>
    private FContainer _controlsAimContainer = new FContainer();

    /// <summary>
    /// Placeholder only: Build replaces it with whatever CMenu.BuildBackButton returns for it.
    /// </summary>
    private CAnimatedButton _controlsAimBackButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);

    private FLabel _controlsAimLabel = new FLabel("Aachen_Medium", Main.instance.languageManager.GetTextValue("Options.AimControls").ToUpper());
    private FLabel _controlsAimAnalogueLabel = new FLabel("Aachen_Small", Main.instance.languageManager.GetTextValue("Options.Analogue").ToUpper());
    private FLabel _controlsAimRotateLabel = new FLabel("Aachen_Small", Main.instance.languageManager.GetTextValue("Options.Rotation").ToUpper());
    private FLabel _controlsAimSlideLabel = new FLabel("Aachen_Small", Main.instance.languageManager.GetTextValue("Options.Slide").ToUpper());
    private FButton _controlsAimAnalogueButton = new FButton("player-controls-analogue");
    private FButton _controlsAimRotateButton = new FButton("player-controls-rotation");
    private FButton _controlsAimSlideButton = new FButton("player-controls-slide");

    /// <summary>
    /// Uses the same back-arrow sprite as the back button; Build mirrors it horizontally so it
    /// points forward.
    /// </summary>
    public CAnimatedButton _controlsAimNextButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);

    public FLabel _controlsAimNotice = new FLabel("Eurostile_Small", "SETTINGS CAN BE CHANGED AT ANY\nTIME FROM THE OPTIONS MENU");

    public CPanelAimControls(HUDController hudController, CMenu cmenu)
    {
        this._hudController = hudController;
        this._cmenu = cmenu;
    }

    public void Build()
    {
        // The returned button is stored, so the release handler is wired onto the instance that
        // Fill later adds to the container.
        this._controlsAimBackButton = this._cmenu.BuildBackButton(this._controlsAimBackButton, HandleControlsAimBackButtonRelease);

        this._controlsAimLabel.anchorY = 0;
        this._controlsAimLabel.y = 185;
        this._controlsAimLabel.color = new CColor("cyan", 1f).color;

        // The three scheme buttons sit in a row at x = -190, 0 and 190, each with its caption at
        // the same x and y = -185.
        this._controlsAimRotateButton.x = -190;
        // Wired to SignalPress, not SignalRelease, so the choice takes effect as soon as the
        // button is pressed, despite the handler names.
        this._controlsAimRotateButton.SignalPress += HandleControlsAimRotateButtonOnRelease;
        this._controlsAimRotateLabel.anchorY = 1;
        this._controlsAimRotateLabel.x = -190;
        this._controlsAimRotateLabel.y = -185;

        this._controlsAimAnalogueButton.x = 0;
        this._controlsAimAnalogueButton.SignalPress += HandleControlsAimAnalogueButtonOnRelease;
        this._controlsAimAnalogueLabel.anchorY = 1;
        this._controlsAimAnalogueLabel.x = 0;
        this._controlsAimAnalogueLabel.y = -185;

        this._controlsAimSlideButton.x = 190;
        this._controlsAimSlideButton.SignalPress += HandleControlsAimSlideButtonOnRelease;
        this._controlsAimSlideLabel.anchorY = 1;
        this._controlsAimSlideLabel.x = 190;
        this._controlsAimSlideLabel.y = -185;

        this._controlsAimNotice.anchorY = 1;
        this._controlsAimNotice.y = -235;
        this._controlsAimNotice.color = new CColor("green-menu", 1f).color;

        this._controlsAimNextButton.anchorX = 1;
        this._controlsAimNextButton.anchorY = 0;
        // A negative scaleX mirrors the arrow sprite; multiplying by Futile.resourceScale keeps
        // the size the same as the other sprites at the current resource scale.
        this._controlsAimNextButton.scaleX = -1 * Futile.resourceScale;
        this._controlsAimNextButton.x = Main._gutterHalfWidth - 385;
        this._controlsAimNextButton.y = -Main._gutterHalfHeight + 10;
        this._controlsAimNextButton.AddLabel("Aachen_Big", Main.instance.languageManager.GetTextValue("General.Next").ToUpper(), new UnityEngine.Color(1f, 1f, 1f));
        // The label is a child of the mirrored button, so its own scale is negated too; the two
        // flips cancel and the text reads left to right.
        this._controlsAimNextButton.label.scaleX = -1 * Futile.resourceScale;
        this._controlsAimNextButton.label.x = -(35);
        this._controlsAimNextButton.label.y = -(12);
        this._controlsAimNextButton.SignalPress += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonPress);
        this._controlsAimNextButton.SignalRelease += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonRelease);
        this._controlsAimNextButton.SignalReleaseOutside += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonReleaseOutside);
        // Subscribed after the shared CMenu handlers, so this panel's own navigation is attached
        // as an extra release handler.
        this._controlsAimNextButton.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleControlsAimNextButtonRelease);
        this._controlsAimNextButton.label.anchorX = 0;
        this._controlsAimNextButton.label.anchorY = 0;

        // Starts one gutter width to the right, so MoveIn's tween to x = 0 slides the panel in
        // from the right.
        this._controlsAimContainer.x = Main._gutterWidth;

        // Only the "title" and "game" menu types attach the container; for any other type it is
        // built but never added to a parent.
        if (this._cmenu._type == "title")
        {
            Main._stage.AddChild(this._controlsAimContainer);
        }
        else if (this._cmenu._type == "game")
        {
            this._hudController._pauseContainer.AddChild(this._controlsAimContainer);
        }
    }

    public void Fill()
    {
        // Runs before the widgets are added, so the button alphas already reflect the stored
        // scheme when the panel first shows.
        this.UpdateAimButtons();

        this._controlsAimContainer.AddChild(this._controlsAimBackButton);
        this._controlsAimContainer.AddChild(this._controlsAimLabel);
        this._controlsAimContainer.AddChild(this._controlsAimRotateLabel);
        this._controlsAimContainer.AddChild(this._controlsAimRotateButton);
        this._controlsAimContainer.AddChild(this._controlsAimAnalogueLabel);
        this._controlsAimContainer.AddChild(this._controlsAimAnalogueButton);
        this._controlsAimContainer.AddChild(this._controlsAimSlideLabel);
        this._controlsAimContainer.AddChild(this._controlsAimSlideButton);
        this._controlsAimContainer.AddChild(this._controlsAimNotice);
        this._controlsAimContainer.AddChild(this._controlsAimNextButton);
    }

    private void Empty()
    {
        this._controlsAimContainer.RemoveAllChildren();
    }

    public void MoveIn()
    {
        this._cmenu._currentMenu = "aimcontrols";
        // Tweens x to 0 over the menu's shared pan speed; it sets _currentMenu first so the menu
        // knows this panel is active.
        Go.to(this._controlsAimContainer, this._cmenu._panSpeed, new TweenConfig().floatProp("x", 0, false));
    }

    public void MoveOut_Left()
    {
        // Unlike MoveOut_Right, this leaves the children attached when the pan ends.
        Go.to(this._controlsAimContainer, this._cmenu._panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth, false).onComplete(delegate
        {

        }));
    }

    public void MoveOut_Right()
    {
        // Children are removed only after the pan completes, so the panel stays visible while it
        // slides away and Fill must run again before the next MoveIn.
        Go.to(this._controlsAimContainer, this._cmenu._panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth, false).onComplete(delegate
        {
            this.Empty();
        }));
    }

    private void HandleControlsAimBackButtonRelease(FButton button)
    {
        CSoundPlayer.PlayUIBack();
        this.MoveOut_Right();

        // Returns to the options panel when the options flag is set; otherwise the panel was
        // reached from how-to-play and goes back there.
        if (this._cmenu._cpanelOptions._optionsMenu)
        {
            this._cmenu._cpanelOptions.MoveIn();
        }
        else
        {
            this._cmenu._cpanelHowToPlay.MoveIn();
        }
    }

    void HandleControlsAimAnalogueButtonOnRelease(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);

        // Only in a running game is the HUD told about the new scheme; the title menu just stores
        // the preference.
        if (this._cmenu._type == "game")
        {
            this._hudController.Menu_UpdateButtons("analogue");
        }
        // Stored values are 0 for analogue, 1 for slide and 2 for rotation.
        PlayerPrefs.SetInt("optionsControlsMobile", 0);
        this.UpdateAimButtons();
    }
    void HandleControlsAimRotateButtonOnRelease(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);

        if (this._cmenu._type == "game")
        {
            this._hudController.Menu_UpdateButtons("rotate");
        }
        PlayerPrefs.SetInt("optionsControlsMobile", 2);
        this.UpdateAimButtons();
    }
    void HandleControlsAimSlideButtonOnRelease(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);

        if (this._cmenu._type == "game")
        {
            this._hudController.Menu_UpdateButtons("slide");
        }
        PlayerPrefs.SetInt("optionsControlsMobile", 1);
        this.UpdateAimButtons();
    }
    private void UpdateAimButtons()
    {
        // Exactly one button is fully opaque and the other two are at half alpha; a missing key
        // reads as 0 in Unity, so analogue shows as chosen, and any value other than 0 or 1 lights
        // rotation.
        if (PlayerPrefs.GetInt("optionsControlsMobile") == 1)
        {
            this._controlsAimRotateButton.alpha = 0.5f;
            this._controlsAimAnalogueButton.alpha = 0.5f;
            this._controlsAimSlideButton.alpha = 1f;
        }
        else if (PlayerPrefs.GetInt("optionsControlsMobile") == 0)
        {
            this._controlsAimRotateButton.alpha = 0.5f;
            this._controlsAimAnalogueButton.alpha = 1f;
            this._controlsAimSlideButton.alpha = 0.5f;
        }
        else
        {
            this._controlsAimRotateButton.alpha = 1f;
            this._controlsAimAnalogueButton.alpha = 0.5f;
            this._controlsAimSlideButton.alpha = 0.5f;
        }
    }

    void HandleControlsAimNextButtonRelease(FButton button)
    {
        // Acts only outside the options menu: it fills the item-controls panel before it pans in,
        // slides this panel out to the left and moves the item panel in.
        if (!this._cmenu._cpanelOptions._optionsMenu)
        {
            this._cmenu._cpanelItemControls.Fill();
            CSoundPlayer.PlayUIForward();
            this.MoveOut_Left();
            this._cmenu._cpanelItemControls.MoveIn();
        }
    }
}
