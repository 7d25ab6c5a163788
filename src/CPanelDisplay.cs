/*
 * Builds and runs a display-settings panel with landscape and portrait resolution buttons and a
 * windowed on/off pair. Build positions every widget, attaches the container off-screen to the
 * right and builds a three-column grid for controller navigation; Fill adds the widgets to the
 * container, MoveIn slides it into view and MoveOut_Right slides it back and removes them. Picking
 * a resolution writes width, height and windowed state to Main._configFile and dims every other
 * resolution button. The windowed buttons apply the change at once with Screen.SetResolution,
 * rewrite the same file and store the mode in PlayerPrefs under "currentWindowed".
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class CPanelDisplay
{
	/// <summary>
	/// Provides the pause container that holds this panel when the menu type is "game".
	/// </summary>
	private HUDController _hudController;
	/// <summary>
	/// Owning menu; supplies margins, pan speed, menu type, the back-button factory and the options
	/// panel that the back button returns to.
	/// </summary>
	private CMenu _cmenu;

	/// <summary>
	/// Parent of every widget on this panel; tweening its x slides the whole panel in and out.
	/// </summary>
	private FContainer _displayContainer = new FContainer();
	/// <summary>
	/// Replaced in Build by the button that _cmenu.BuildBackButton returns, so other code should
	/// read this field only after Build.
	/// </summary>
	public CAnimatedButton _displayBackButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);
	private FLabel _displayWindowedLabel = new FLabel("Aachen_Medium", "WINDOWED MODE");
	private FButton _displayWindowedButtonOn = new FButton("hud-button-blank-small");
	private FButton _displayWindowedButtonOff = new FButton("hud-button-blank-small");
	/// <summary>
	/// Shown because a picked resolution is only written to the config file; nothing here resizes
	/// the screen for it.
	/// </summary>
	private FLabel _displayRestartMessage = new FLabel("Eurostile_Small", "YOU MUST RESTART THE GAME TO APPLY RESOLUTION CHANGES");
	private FLabel _displayResolutionLandscape = new FLabel("Aachen_Medium", "LANDSCAPE RESOLUTIONS");
	/// <summary>
	/// One button per fixed landscape size; Build places them in rows of three and each has its own
	/// release handler.
	/// </summary>
	private FButton _displayonResolution1920x1080 = new FButton("hud-button-blank");
	private FButton _displayonResolution1920x1200 = new FButton("hud-button-blank");
	private FButton _displayonResolution1680x1050 = new FButton("hud-button-blank");
	private FButton _displayonResolution1600x900 = new FButton("hud-button-blank");
	private FButton _displayonResolution1440x900 = new FButton("hud-button-blank");
	private FButton _displayonResolution1366x768 = new FButton("hud-button-blank");
	private FButton _displayonResolution1360x768 = new FButton("hud-button-blank");
	private FButton _displayonResolution1280x1024 = new FButton("hud-button-blank");
	private FButton _displayonResolution1280x800 = new FButton("hud-button-blank");
	private FButton _displayonResolution1280x720 = new FButton("hud-button-blank");
	private FButton _displayonResolution1024x768 = new FButton("hud-button-blank");

	private FLabel _displayResolutionPortrait = new FLabel("Aachen_Medium", "PORTRAIT RESOLUTIONS");
	/// <summary>
	/// Portrait buttons mirror the landscape set with width and height swapped, laid out in the
	/// same rows-of-three grid lower on the panel.
	/// </summary>
	private FButton _displayonResolution1080x1920 = new FButton("hud-button-blank");
	private FButton _displayonResolution1200x1920 = new FButton("hud-button-blank");
	private FButton _displayonResolution1050x1680 = new FButton("hud-button-blank");
	private FButton _displayonResolution900x1600 = new FButton("hud-button-blank");
	private FButton _displayonResolution900x1440 = new FButton("hud-button-blank");
	private FButton _displayonResolution768x1366 = new FButton("hud-button-blank");
	private FButton _displayonResolution768x1360 = new FButton("hud-button-blank");
	private FButton _displayonResolution1024x1280 = new FButton("hud-button-blank");
	private FButton _displayonResolution800x1280 = new FButton("hud-button-blank");
	private FButton _displayonResolution720x1280 = new FButton("hud-button-blank");
	private FButton _displayonResolution768x1024 = new FButton("hud-button-blank");
	/// <summary>
	/// Navigation grid indexed [column][row]: three columns of ten entries, with null where a cell
	/// has no button.
	/// </summary>
	public List<List<FButton>> _menuNav = new List<List<FButton>>();
	/// <summary>
	/// Current position in _menuNav; NavSet replaces it with (0, 1) once the panel has slid in.
	/// </summary>
	public Vector2 _menuNavActive = new Vector2(1, 0);

	/// <summary>
	/// Resolution picked in this panel; both stay 0 until a resolution button is released, which
	/// SaveWindowed reads as "nothing picked yet".
	/// </summary>
	private int _newWidth;
	private int _newHeight;

	//Constructor.
	public CPanelDisplay(HUDController hudController, CMenu cmenu)
	{
		//Store.
		_hudController = hudController;
		// Only stores references; nothing is placed or shown until Build and Fill run.
		_cmenu = cmenu;
	}

	//Build menu.
	public void Build()
	{
		//Back button.
		_displayBackButton = _cmenu.BuildBackButton(_displayBackButton, HandleDisplayBackButtonRelease);

		// Only y is set, so the message keeps its default x and anchor.
		_displayRestartMessage.y = 265;
        
		// Left-anchored at the same left margin as every button, so the headings and the button
		// columns line up.
		_displayResolutionLandscape.anchorX = 0;
		_displayResolutionLandscape.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
		_displayResolutionLandscape.y = 200;
		_displayResolutionLandscape.color = new CColor("cyan", 1.0f).color;

        // Columns sit at offsets 0, 200 and 400 from the left margin and rows step down by 35,
        // e.g. 1280x720 is the fourth row's first cell at offset 0, y 50.
        _displayonResolution1920x1080 = ResolutionButton(_displayonResolution1920x1080, 0, 155, "1920x1080", HandleDisplay1920x1080);
        _displayonResolution1920x1200 = ResolutionButton(_displayonResolution1920x1200, 200, 155, "1920x1200", HandleDisplay1920x1200);
        _displayonResolution1680x1050 = ResolutionButton(_displayonResolution1680x1050, 400, 155, "1680x1050", HandleDisplay1680x1050);
        _displayonResolution1600x900  = ResolutionButton(_displayonResolution1600x900,  0,   120, "1600x900",  HandleDisplay1600x900);
        _displayonResolution1440x900  = ResolutionButton(_displayonResolution1440x900,  200, 120, "1440x900",  HandleDisplay1440x900);
        _displayonResolution1366x768  = ResolutionButton(_displayonResolution1366x768,  400, 120, "1366x768",  HandleDisplay1366x768);
        _displayonResolution1360x768  = ResolutionButton(_displayonResolution1360x768,  0,   85,  "1360x768",  HandleDisplay1360x768);
        _displayonResolution1280x1024 = ResolutionButton(_displayonResolution1280x1024, 200, 85,  "1280x1024", HandleDisplay1280x1024);
        _displayonResolution1280x800  = ResolutionButton(_displayonResolution1280x800,  400, 85,  "1280x800",  HandleDisplay1280x800);
        _displayonResolution1280x720  = ResolutionButton(_displayonResolution1280x720,  0,   50,  "1280x720",  HandleDisplay1280x720);
        _displayonResolution1024x768  = ResolutionButton(_displayonResolution1024x768,  200, 50,  "1024x768",  HandleDisplay1024x768);

        // The portrait heading uses the same left alignment as the landscape heading, 225 units
        // lower at y -25.
        _displayResolutionPortrait.anchorX = 0;
        _displayResolutionPortrait.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
        _displayResolutionPortrait.y = -20f + -5f;
        _displayResolutionPortrait.color = new CColor("cyan", 1.0f).color;

        // Portrait rows start at y -70 and step down by 35 to -175, the same column offsets as the
        // landscape block.
        _displayonResolution1080x1920 = ResolutionButton(_displayonResolution1080x1920, 0,   -70,  "1080x1920", HandleDisplay1080x1920);
        _displayonResolution1200x1920 = ResolutionButton(_displayonResolution1200x1920, 200, -70,  "1200x1920", HandleDisplay1200x1920);
        _displayonResolution1050x1680 = ResolutionButton(_displayonResolution1050x1680, 400, -70,  "1050x1680", HandleDisplay1050x1680);
        _displayonResolution900x1600 =  ResolutionButton(_displayonResolution900x1600 , 0,   -105, "900x1600",  HandleDisplay900x1600);
        _displayonResolution900x1440 =  ResolutionButton(_displayonResolution900x1440 , 200, -105, "900x1440",  HandleDisplay900x1440);
        _displayonResolution768x1366 =  ResolutionButton(_displayonResolution768x1366 , 400, -105, "768x1366",  HandleDisplay768x1366);
        _displayonResolution768x1360 =  ResolutionButton(_displayonResolution768x1360 , 0,   -140, "768x1360",  HandleDisplay768x1360);
        _displayonResolution1024x1280 = ResolutionButton(_displayonResolution1024x1280, 200, -140, "1024x1280", HandleDisplay1024x1280);
        _displayonResolution800x1280 =  ResolutionButton(_displayonResolution800x1280 , 400, -140, "800x1280",  HandleDisplay800x1280);
        _displayonResolution720x1280 =  ResolutionButton(_displayonResolution720x1280 , 0,   -175, "720x1280",  HandleDisplay720x1280);
        _displayonResolution768x1024 =  ResolutionButton(_displayonResolution768x1024 , 200, -175, "768x1024",  HandleDisplay768x1024);

        // Windowed mode
        _displayWindowedLabel.anchorX = 0;
        _displayWindowedLabel.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
        _displayWindowedLabel.y = -250f;
        _displayWindowedLabel.color = new CColor("cyan", 1.0f).color;

        // The ON button sits in the first column at y -310; OFF is 190 units to its right, 60
        // units below the heading.
        _displayWindowedButtonOn.anchorX = 0;
        _displayWindowedButtonOn.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
        _displayWindowedButtonOn.y = -310f;
        _displayWindowedButtonOn.AddLabel("Aachen_Big", "ON", new Color(1f, 1f, 1f));
        // The "ON" given to AddLabel is replaced with the localized text for "General.On",
        // upper-cased.
        _displayWindowedButtonOn.label.text = Main.instance.languageManager.GetTextValue("General.On").ToUpper();
        _displayWindowedButtonOn.label.anchorX = 0;
        _displayWindowedButtonOn.label.x = 0;
        // ON and OFF both get their handler only once, here in Build.
        _displayWindowedButtonOn.SignalRelease += HandleDisplayWindowedButtonOnRelease;

        _displayWindowedButtonOff.anchorX = 0;
        // The extra 190 puts OFF beside ON on the same row.
        _displayWindowedButtonOff.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 190f;
        _displayWindowedButtonOff.y = -310f;
        _displayWindowedButtonOff.AddLabel("Aachen_Big", "OFF", new Color(1f, 1f, 1f));
        _displayWindowedButtonOff.label.text = Main.instance.languageManager.GetTextValue("General.Off").ToUpper();
        _displayWindowedButtonOff.label.anchorX = 0;
        _displayWindowedButtonOff.label.x = 0;
        _displayWindowedButtonOff.SignalRelease += HandleDisplayWindowedButtonOffRelease;

        //Add to stage.
        _displayContainer.x = Main._gutterWidth;
		// Title menus attach the panel to the stage and in-game menus to the pause container; any
		// other _cmenu._type leaves the container unattached.
		if (_cmenu._type == "title") {
			Main._stage.AddChild(_displayContainer);
		} else if (_cmenu._type == "game") {
			_hudController._pauseContainer.AddChild(_displayContainer);
		}

        // Dims every resolution button except the one matching the stored width and height; if no
        // button matches, all 22 stay dimmed.
        ResolutionButtonsReset(PlayerPrefs.GetInt("currentResolutionWidth"), PlayerPrefs.GetInt("currentResolutionHeight"));

        // Run after every button has been assigned, because the grid stores references to the
        // buttons as they are at that moment.
        NavBuild();
	}

	//Nav build
	public void NavBuild()
	{
		//Set.
		_menuNav.Add(new List<FButton>());
		// Each call appends three more columns, so running NavBuild a second time would give six.
		_menuNav.Add(new List<FButton>());
		_menuNav.Add(new List<FButton>());
		
		//left
		_menuNav[0].Add(_displayBackButton);
		// Column 0 holds the back button, the first landscape and portrait buttons of each row,
		// then windowed ON in the last row.
		_menuNav[0].Add(_displayonResolution1920x1080);
		_menuNav[0].Add(_displayonResolution1600x900);
		_menuNav[0].Add(_displayonResolution1360x768);
		_menuNav[0].Add(_displayonResolution1280x720);
		_menuNav[0].Add(_displayonResolution1080x1920);
		_menuNav[0].Add(_displayonResolution900x1600);
		_menuNav[0].Add(_displayonResolution768x1360);
		_menuNav[0].Add(_displayonResolution720x1280);
		_menuNav[0].Add(_displayWindowedButtonOn);
        
		//middle
		_menuNav[1].Add(null);
		// Row 0 of the middle column is null because the back button has no neighbour; the last
		// row holds windowed OFF.
		_menuNav[1].Add(_displayonResolution1920x1200);
		_menuNav[1].Add(_displayonResolution1440x900);
		_menuNav[1].Add(_displayonResolution1280x1024);
		_menuNav[1].Add(_displayonResolution1024x768);
		_menuNav[1].Add(_displayonResolution1200x1920);
		_menuNav[1].Add(_displayonResolution900x1440);
		_menuNav[1].Add(_displayonResolution1024x1280);
		_menuNav[1].Add(_displayonResolution768x1024);
		_menuNav[1].Add(_displayWindowedButtonOff);
		
		//right
		_menuNav[2].Add(null);
		// The right column only has buttons where a row of three is full.
		_menuNav[2].Add(_displayonResolution1680x1050);
		_menuNav[2].Add(_displayonResolution1366x768);
		_menuNav[2].Add(_displayonResolution1280x800);
		// Null because the fourth landscape row has only two buttons (1280x720 and 1024x768).
		_menuNav[2].Add(null);
		_menuNav[2].Add(_displayonResolution1050x1680);
		_menuNav[2].Add(_displayonResolution768x1366);
		_menuNav[2].Add(_displayonResolution800x1280);
		// Null for the short last portrait row, and the final null because the windowed row has
		// only two buttons.
		_menuNav[2].Add(null);
		_menuNav[2].Add(null);
	}

    //Nav set
    public void NavSet()
	{
		// Row 1 of column 0 is the 1920x1080 button, the first resolution button, skipping the
		// back button in row 0.
		_menuNavActive = new Vector2(0, 1);
	}

    //Fill menu.
    public void Fill()
	{
		// Alphas for ON and OFF are set from PlayerPrefs each time the panel is filled, so they
		// follow a change made on an earlier visit.
		UpdateWindowedButtons();
        
		//Build.
        _displayContainer.AddChild(_displayBackButton);

        // Widgets are added here rather than in Build because MoveOut_Right removes them all
        // through Empty, so Fill must run again before each MoveIn.
        _displayContainer.AddChild(_displayRestartMessage);

        _displayContainer.AddChild(_displayResolutionLandscape);
        _displayContainer.AddChild(_displayonResolution1920x1080);
        _displayContainer.AddChild(_displayonResolution1920x1200);
        _displayContainer.AddChild(_displayonResolution1680x1050);
        _displayContainer.AddChild(_displayonResolution1600x900);
        _displayContainer.AddChild(_displayonResolution1440x900);
        _displayContainer.AddChild(_displayonResolution1366x768);
        _displayContainer.AddChild(_displayonResolution1360x768);
        _displayContainer.AddChild(_displayonResolution1280x1024);
        _displayContainer.AddChild(_displayonResolution1280x800);
        _displayContainer.AddChild(_displayonResolution1280x720);
        _displayContainer.AddChild(_displayonResolution1024x768);

        _displayContainer.AddChild(_displayResolutionPortrait);
        _displayContainer.AddChild(_displayonResolution1080x1920);
        _displayContainer.AddChild(_displayonResolution1200x1920);
        _displayContainer.AddChild(_displayonResolution1050x1680);
        _displayContainer.AddChild(_displayonResolution900x1600);
        _displayContainer.AddChild(_displayonResolution900x1440);
        _displayContainer.AddChild(_displayonResolution768x1366);
        _displayContainer.AddChild(_displayonResolution768x1360);
        _displayContainer.AddChild(_displayonResolution1024x1280);
        _displayContainer.AddChild(_displayonResolution800x1280);
        _displayContainer.AddChild(_displayonResolution720x1280);
        _displayContainer.AddChild(_displayonResolution768x1024);

        _displayContainer.AddChild(_displayWindowedLabel);
        _displayContainer.AddChild(_displayWindowedButtonOn);
        _displayContainer.AddChild(_displayWindowedButtonOff);
    }

	//Empty menu.
	private void Empty()
	{
		// Removes the widgets from the container but keeps the container itself attached where
		// Build put it.
		_displayContainer.RemoveAllChildren();
	}
				
	//Move in.
	public void MoveIn()
	{
		// The slide takes _cmenu._panSpeed; the navigation state changes only when it completes.
		Go.to(_displayContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", 0).onComplete(delegate(AbstractTween tween)
        {
			// Marks this panel as the current menu before navigation is reset and refreshed.
			_cmenu._currentMenu = "display";
			NavSet();
			_cmenu.UpdateNav(true);
        }));
    }
				
	//Move out.
	public void MoveOut_Right()
	{
		// Slides back to the off-screen x set in Build, then empties the container.
		Go.to(_displayContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth).onComplete(delegate(AbstractTween tween)
        {	
			Empty();
        }));
    }

    /// <summary>
    /// Lays out one resolution button relative to the left margin, adds its white label and
    /// handler, halves its scale, and returns the same instance.
    /// </summary>
    private FButton ResolutionButton(FButton button, float x, float y, string label, FButton.ButtonSignalDelegate function)
    {
        button.anchorX = 0;
        button.x = -Main._gutterHalfWidth + _cmenu._leftMargin + x;
        button.y = y;
        button.AddLabel("Aachen_Big", label, new Color(1f, 1f, 1f));
        button.label.anchorX = 0;
        button.label.x = 0;
        // Adds to SignalRelease; calling this twice on one button would run the handler twice per
        // release.
        button.SignalRelease += function;

        // Half scale lets three resolution buttons fit on a row 200 units apart.
        button.scale = 0.5f;

        return button;
    }


    /// <summary>
    /// Each button is dimmed to 0.5 unless both width and height match its own size; this method
    /// never raises alpha, so callers restore the chosen button themselves.
    /// </summary>
    private void ResolutionButtonsReset(int width, int height)
    {
        // Uses OR so a button keeps its alpha only when both dimensions match; e.g. 1920x1200 dims
        // 1920x1080 because the heights differ.
        if (width != 1920 || height != 1080) {_displayonResolution1920x1080.alpha = 0.5f;}
        if (width != 1920 || height != 1200) {_displayonResolution1920x1200.alpha = 0.5f;}
        if (width != 1680 || height != 1050) {_displayonResolution1680x1050.alpha = 0.5f;}
        if (width != 1600 || height !=  900) {_displayonResolution1600x900 .alpha = 0.5f;}
        if (width != 1440 || height !=  900) {_displayonResolution1440x900 .alpha = 0.5f;}
        if (width != 1366 || height !=  768) {_displayonResolution1366x768 .alpha = 0.5f;}
        if (width != 1360 || height !=  768) {_displayonResolution1360x768 .alpha = 0.5f;}
        if (width != 1280 || height != 1024) {_displayonResolution1280x1024.alpha = 0.5f;}
        if (width != 1280 || height !=  800) {_displayonResolution1280x800 .alpha = 0.5f;}
        if (width != 1280 || height !=  720) {_displayonResolution1280x720 .alpha = 0.5f;}
        if (width != 1024 || height !=  768) {_displayonResolution1024x768 .alpha = 0.5f;}
        if (width != 1080 || height != 1920) {_displayonResolution1080x1920.alpha = 0.5f;}
        if (width != 1200 || height != 1920) {_displayonResolution1200x1920.alpha = 0.5f;}
        if (width != 1050 || height != 1680) {_displayonResolution1050x1680.alpha = 0.5f;}
        if (width !=  900 || height != 1600) {_displayonResolution900x1600 .alpha = 0.5f;}
        if (width !=  900 || height != 1440) {_displayonResolution900x1440 .alpha = 0.5f;}
        if (width !=  768 || height != 1366) {_displayonResolution768x1366 .alpha = 0.5f;}
        if (width !=  768 || height != 1360) {_displayonResolution768x1360 .alpha = 0.5f;}
        if (width != 1024 || height != 1280) {_displayonResolution1024x1280.alpha = 0.5f;}
        if (width !=  800 || height != 1280) {_displayonResolution800x1280 .alpha = 0.5f;}
        if (width !=  720 || height != 1280) {_displayonResolution720x1280 .alpha = 0.5f;}
        if (width !=  768 || height != 1024) {_displayonResolution768x1024 .alpha = 0.5f;}
    }

	//Back button released.
	private void HandleDisplayBackButtonRelease(FButton button)
	{
        // The options panel slides in while this one slides out, and this panel is emptied when
        // its slide completes.
        CSoundPlayer.PlayUIBack();
        MoveOut_Right();
        _cmenu._cpanelOptions.MoveIn();
    }

    /// <summary>
    /// Overwrites the config file with the picked size, keeping the windowed flag from PlayerPrefs;
    /// the PlayerPrefs resolution keys are left unchanged.
    /// </summary>
    private void SaveResolution(int width, int height)
    {
        // The false argument truncates the file, so each save leaves just three lines.
        using (System.IO.StreamWriter file = new System.IO.StreamWriter(Main._configFile, false))
        {
            file.WriteLine("screen width : " + width);
            file.WriteLine("screen height : " + height);
            // PlayerPrefs.GetInt returns 0 for a missing key, so with no stored mode "false" is
            // written.
            file.WriteLine("windowed : " + (PlayerPrefs.GetInt("currentWindowed") == 1 ? "true" : "false"));
        }

        // Kept so a later windowed toggle writes this pick instead of the size stored in
        // PlayerPrefs.
        _newWidth = width;
        _newHeight = height;

        // Dims every other button; the calling handler then raises the picked one to full alpha.
        ResolutionButtonsReset(width, height);
    }

    /// <summary>
    /// Rewrites the config file with the new windowed flag and the latest picked resolution, then
    /// stores the flag in PlayerPrefs.
    /// </summary>
    private void SaveWindowed(int windowed)
    {
        // Falls back to the stored size when no resolution has been picked since this panel was
        // created.
        int width = PlayerPrefs.GetInt("currentResolutionWidth");
        int height = PlayerPrefs.GetInt("currentResolutionHeight");

        // Both must be non-zero; they are set together in SaveResolution, so they are either both
        // 0 or both set.
        if (_newWidth != 0 && _newHeight != 0) {
            width = _newWidth;
            height = _newHeight;
        }

        // Same three-line format as SaveResolution, so either save leaves a complete file.
        using (System.IO.StreamWriter file = new System.IO.StreamWriter(Main._configFile, false))
        {
            file.WriteLine("screen width : " + width);
            file.WriteLine("screen height : " + height);
            file.WriteLine("windowed : " + (windowed == 1 ? "true" : "false"));
        }

        // Updated after the file write, so UpdateWindowedButtons and SaveResolution then read the
        // new mode.
        PlayerPrefs.SetInt("currentWindowed", windowed);
    }


    /// <summary>
    /// Each of the 22 resolution handlers follows this pattern: play a click, save its own size,
    /// then set its own button to full alpha.
    /// </summary>
    private void HandleDisplay1920x1080(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        // Saving first matters: ResolutionButtonsReset dims every other button, e.g. a previously
        // chosen 1280x720 drops to 0.5 when 1920x1080 is picked.
        SaveResolution(1920, 1080);

        // Needed because ResolutionButtonsReset never raises alpha and this button may still be
        // dimmed from Build.
        _displayonResolution1920x1080.alpha = 1;
    }
    private void HandleDisplay1920x1200(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(1920, 1200);

        _displayonResolution1920x1200.alpha = 1;
    }
    private void HandleDisplay1680x1050(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(1680, 1050);

        _displayonResolution1680x1050.alpha = 1;
    }
    private void HandleDisplay1600x900(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(1600, 900);

        _displayonResolution1600x900.alpha = 1;
    }
    private void HandleDisplay1440x900(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(1440, 900);

        _displayonResolution1440x900.alpha = 1;
    }
    private void HandleDisplay1366x768(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(1366, 768);

        _displayonResolution1366x768.alpha = 1;
    }
    private void HandleDisplay1360x768(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(1360, 768);

        _displayonResolution1360x768.alpha = 1;
    }
    private void HandleDisplay1280x1024(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(1280, 1024);

        _displayonResolution1280x1024.alpha = 1;
    }
    private void HandleDisplay1280x800(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(1280, 800);

        _displayonResolution1280x800.alpha = 1;
    }
    private void HandleDisplay1280x720(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(1280, 720);

        _displayonResolution1280x720.alpha = 1;
    }
    private void HandleDisplay1024x768(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(1024, 768);

        _displayonResolution1024x768.alpha = 1;
    }
    /// <summary>
    /// Portrait handlers pass width and height in the same order their labels show, e.g. 1080 then
    /// 1920.
    /// </summary>
    private void HandleDisplay1080x1920(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(1080, 1920);

        _displayonResolution1080x1920.alpha = 1;
    }
    private void HandleDisplay1200x1920(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(1200, 1920);

        _displayonResolution1200x1920.alpha = 1;
    }
    private void HandleDisplay1050x1680(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(1050, 1680);

        _displayonResolution1050x1680.alpha = 1;
    }
    private void HandleDisplay900x1600(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(900, 1600);

        _displayonResolution900x1600.alpha = 1;
    }
    private void HandleDisplay900x1440(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(900, 1440);

        _displayonResolution900x1440.alpha = 1;
    }
    private void HandleDisplay768x1366(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(768, 1366);

        _displayonResolution768x1366.alpha = 1;
    }
    private void HandleDisplay768x1360(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(768, 1360);

        _displayonResolution768x1360.alpha = 1;
    }
    private void HandleDisplay1024x1280(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(1024, 1280);

        _displayonResolution1024x1280.alpha = 1;
    }
    private void HandleDisplay800x1280(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(800, 1280);

        _displayonResolution800x1280.alpha = 1;
    }
    private void HandleDisplay720x1280(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(720, 1280);

        _displayonResolution720x1280.alpha = 1;
    }
    private void HandleDisplay768x1024(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        SaveResolution(768, 1024);

        _displayonResolution768x1024.alpha = 1;
    }

    //Windowed on button released.
    private void HandleDisplayWindowedButtonOnRelease(FButton button)
	{
        //Sound.
        CSoundPlayer.PlayUIClick(0.8f);
				
		// Does nothing when the stored mode is already windowed, so repeated presses neither
		// resize nor rewrite the file.
		if (PlayerPrefs.GetInt("currentWindowed") != 1)
		{
			// The third argument is fullscreen, so false switches to windowed; the size comes from
			// PlayerPrefs, not from a resolution picked in this panel.
			Screen.SetResolution(PlayerPrefs.GetInt("currentResolutionWidth"), PlayerPrefs.GetInt("currentResolutionHeight"), false);

			// Stores 1 so the guard above and UpdateWindowedButtons see the new mode.
			SaveWindowed(1);

			// Highlights ON and dims OFF to match the mode just stored.
			UpdateWindowedButtons();
        }
    }

	//Windowed off button released.
	private void HandleDisplayWindowedButtonOffRelease(FButton button)
	{
		//Sound.
		CSoundPlayer.PlayUIClick(0.8f);
				
		// A missing "currentWindowed" key reads as 0, so OFF does nothing until windowed mode has
		// been stored as on.
		if (PlayerPrefs.GetInt("currentWindowed") != 0)
		{
			// Passing true for fullscreen leaves windowed mode at the size stored in PlayerPrefs.
			Screen.SetResolution(PlayerPrefs.GetInt("currentResolutionWidth"), PlayerPrefs.GetInt("currentResolutionHeight"), true);

			SaveWindowed(0);

			UpdateWindowedButtons();
		}
    }

    /// <summary>
    /// Full alpha marks the active mode and 0.5 the other, matching how resolution buttons show the
    /// current pick.
    /// </summary>
    private void UpdateWindowedButtons()
    {
		// Any stored value other than 0 counts as windowed here, while the ON handler only skips
		// when the value is exactly 1.
		if (PlayerPrefs.GetInt("currentWindowed") == 0)
        {
            _displayWindowedButtonOn.alpha = 0.5f;
			_displayWindowedButtonOff.alpha = 1;
        }
        else
        {
            _displayWindowedButtonOn.alpha = 1;
			_displayWindowedButtonOff.alpha = 0.5f;
		}
    }
}
