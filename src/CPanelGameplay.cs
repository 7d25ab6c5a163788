/*
 * Builds and runs the gameplay options panel: a back button plus On/Off button pairs for auto-fire
 * and laser sights, with each choice saved in PlayerPrefs. Build lays out the widgets, wires their
 * release handlers and parks the container one gutter width to the right, then NavBuild records
 * the buttons in a two-column grid for navigation. Fill shows which button of each pair is
 * selected and attaches the widgets. MoveIn slides the container to x 0 and hands navigation to
 * this panel, while MoveOut_Right slides it back and empties it, so Fill must run again before the
 * next MoveIn.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class CPanelGameplay
{
    private HUDController _hudController;
    private CMenu         _cmenu;
    
	private FContainer _gameplayContainer = new FContainer();
    
    /// <summary>
    /// Replaced in Build by whatever _cmenu.BuildBackButton returns.
    /// </summary>
    public CAnimatedButton _gameplayBackButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f);
    
    private FLabel  _gameplayAutoFireLabel      = new FLabel("Aachen_Medium", "AUTO-FIRE");
    private FButton _gameplayAutoFireButtonOn   = new FButton("hud-button-blank-small");
    private FButton _gameplayAutoFireButtonOff  = new FButton("hud-button-blank-small");
    
    private FLabel  _gameplayLaserLabel         = new FLabel("Aachen_Medium", "LASER SIGHTS");
    private FButton _gameplayLaserButtonOn      = new FButton("hud-button-blank-small");
    private FButton _gameplayLaserButtonOff     = new FButton("hud-button-blank-small");
    
    /// <summary>
    /// Outer index 0 is the left column (back, auto-fire On, laser On) and index 1 the right column
    /// (a null gap beside back, then the Off buttons), so the same inner index is the same row in
    /// both columns.
    /// </summary>
    public List<List<FButton>> _menuNav = new List<List<FButton>>();
	/// <summary>
	/// Overwritten by NavSet with (0,1) once the panel has finished sliding in.
	/// </summary>
	public Vector2 _menuNavActive = new Vector2(1,0);

    public CPanelGameplay(HUDController hudController, CMenu cmenu)
    {
        _hudController = hudController;
        _cmenu = cmenu;
    }
    
    public void Build()
    {
        _gameplayBackButton = _cmenu.BuildBackButton(_gameplayBackButton, HandleGameplayBackButtonRelease);
		
        _gameplayAutoFireLabel.anchorX  = 0.0f;
        // With anchorX 0 the label's left edge sits at the menu's left margin, measured from the
        // container's centre.
        _gameplayAutoFireLabel.x        = -Main._gutterHalfWidth + _cmenu._leftMargin;
        _gameplayAutoFireLabel.y        = 110;
		_gameplayAutoFireLabel.color    = new CColor("cyan").color;

		_gameplayAutoFireButtonOn.anchorX = 0.0f;
		_gameplayAutoFireButtonOn.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
		_gameplayAutoFireButtonOn.y = 50;
		_gameplayAutoFireButtonOn.AddLabel("Aachen_Big", Main.instance.languageManager.GetTextValue("General.On").ToUpper(), Color.white);
		_gameplayAutoFireButtonOn.label.anchorX = 0.0f;
		_gameplayAutoFireButtonOn.label.x = 0;
		_gameplayAutoFireButtonOn.SignalRelease += HandleComputerAutoFireButtonOnRelease;

		_gameplayAutoFireButtonOff.anchorX = 0.0f;
		// The extra 190 places Off to the right of On, in the same row at y 50.
		_gameplayAutoFireButtonOff.x = -Main._gutterHalfWidth + _cmenu._leftMargin+190;
		_gameplayAutoFireButtonOff.y = 50;
		_gameplayAutoFireButtonOff.AddLabel("Aachen_Big", Main.instance.languageManager.GetTextValue("General.Off").ToUpper(), Color.white);
		_gameplayAutoFireButtonOff.label.anchorX = 0.0f;
		_gameplayAutoFireButtonOff.label.x = 0;
		_gameplayAutoFireButtonOff.SignalRelease += HandleComputerAutoFireButtonOffRelease;

        
        _gameplayLaserLabel.anchorX  = 0.0f;
        _gameplayLaserLabel.x        = -Main._gutterHalfWidth + _cmenu._leftMargin;
        _gameplayLaserLabel.y        = (0 - 70);
		_gameplayLaserLabel.color    = new CColor("cyan").color;
		
		_gameplayLaserButtonOn.anchorX = 0.0f;
		_gameplayLaserButtonOn.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
		_gameplayLaserButtonOn.y = (0 - 130);
		_gameplayLaserButtonOn.AddLabel("Aachen_Big", Main.instance.languageManager.GetTextValue("General.On").ToUpper(), Color.white);
		_gameplayLaserButtonOn.label.anchorX = 0.0f;
		_gameplayLaserButtonOn.label.x = 0;
		_gameplayLaserButtonOn.SignalRelease += HandleDisplayLaserButtonOnRelease;
		
		_gameplayLaserButtonOff.anchorX = 0.0f;
		_gameplayLaserButtonOff.x = -Main._gutterHalfWidth + _cmenu._leftMargin+190;
		_gameplayLaserButtonOff.y = (0 - 130);
		_gameplayLaserButtonOff.AddLabel("Aachen_Big", Main.instance.languageManager.GetTextValue("General.Off").ToUpper(), Color.white);
		_gameplayLaserButtonOff.label.anchorX = 0.0f;
		_gameplayLaserButtonOff.label.x = 0;
		_gameplayLaserButtonOff.SignalRelease += HandleDisplayLaserButtonOffRelease;

        // Starts one gutter width to the right, out of view; MoveIn tweens x to 0.
        _gameplayContainer.x = Main._gutterWidth;
        // On the title menu the panel goes straight onto the stage, in-game inside the HUD's pause
        // container; any other _type leaves it unattached.
        if(_cmenu._type == "title")
        {
            Main._stage.AddChild(_gameplayContainer);
        }
        else if(_cmenu._type == "game")
        {
            _hudController._pauseContainer.AddChild(_gameplayContainer);

        }
        
        NavBuild();
    }
    
    public void NavBuild()
    {
		// Appends to whatever _menuNav already holds, filling both columns in step so each index
		// stays one row.
		_menuNav.Add(new List<FButton>());
		_menuNav.Add(new List<FButton>());
		
		_menuNav[0].Add(_gameplayBackButton);
		// Placeholder that keeps the back button's row aligned across both columns.
		_menuNav[1].Add(null);

		_menuNav[0].Add(_gameplayAutoFireButtonOn);
		_menuNav[1].Add(_gameplayAutoFireButtonOff);

		_menuNav[0].Add(_gameplayLaserButtonOn);
		_menuNav[1].Add(_gameplayLaserButtonOff);
    }

	public void NavSet()
	{
		// If x picks the column and y the row, this lands on the auto-fire On button rather than
		// the back button.
		_menuNavActive = new Vector2(0,1);
	}

    public void Fill()
    {
		// Alphas are set before the buttons are attached, so they appear with the saved choice
		// already shown.
		UpdateAutoFireButtons();
		UpdateLaserButtons();
		
        _gameplayContainer.AddChild(_gameplayBackButton);
        	
		_gameplayContainer.AddChild(_gameplayAutoFireLabel);
		_gameplayContainer.AddChild(_gameplayAutoFireButtonOn);
		_gameplayContainer.AddChild(_gameplayAutoFireButtonOff);
		
		_gameplayContainer.AddChild(_gameplayLaserLabel);
		_gameplayContainer.AddChild(_gameplayLaserButtonOn);
		_gameplayContainer.AddChild(_gameplayLaserButtonOff);
		

    }
    
    private void Empty()
    {
        // Only detaches the widgets; they stay in their fields and Fill re-adds them.
        _gameplayContainer.RemoveAllChildren();
    }
    
    public void MoveIn() 
    {
        // Navigation switches to this panel only in onComplete, after the slide has ended.
        Go.to(_gameplayContainer, _cmenu._panSpeed, new TweenConfig()
            .floatProp("x", 0)
            .onComplete(delegate(AbstractTween tween){
                _cmenu._currentMenu = "gameplay";
				NavSet();
				_cmenu.UpdateNav(true);
            }));
    }
    
    public void MoveOut_Right() 
    {
        Go.to(_gameplayContainer, _cmenu._panSpeed, new TweenConfig()
            .floatProp("x", Main._gutterWidth)
            .onComplete(delegate(AbstractTween tween){
                // Children are removed only after the slide-out ends, so the panel stays visible
                // while it moves.
                Empty();
            }));
    }
    
    private FButton ResolutionButton(FButton button, float x, float y, string label, FButton.ButtonSignalDelegate function)
    {
        button.anchorX = 0.0f;
        button.x = -Main._gutterHalfWidth + _cmenu._leftMargin + x;
        button.y = y;
        button.AddLabel("Aachen_Big", label, Color.white);
        button.label.anchorX = 0.0f;
        button.label.x = 0;
        button.SignalPress += function;
        button.scale = 0.5f;

        return button;
    }
	
	
    private void HandleGameplayBackButtonRelease(FButton button)
    {
        // This panel slides right while the options panel slides in at the same time.
        CSoundPlayer.PlayUIBack();
        MoveOut_Right();
        _cmenu._cpanelOptions.MoveIn();
    } 
    
    private void HandleComputerAutoFireButtonOnRelease(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        // In a running level the current page is cast to CPage_Game, so the change applies at once
        // as well as being saved.
        if(_cmenu._type == "game") {((CPage_Game)Main.instance.Current_Page())._autoFire = true;}//"On-level" setting
        // Auto-fire is stored inverted: 0 means On, 1 means Off.
        PlayerPrefs.SetInt("optionsAutoFire", 0);

        
        UpdateAutoFireButtons();
    }  
    
    private void HandleComputerAutoFireButtonOffRelease(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        if(_cmenu._type == "game") {((CPage_Game)Main.instance.Current_Page())._autoFire = false;}//"On-level" setting
      	PlayerPrefs.SetInt("optionsAutoFire", 1);

        UpdateAutoFireButtons();
    }  
    
    private void UpdateAutoFireButtons()
    {

        // PlayerPrefs.GetInt returns 0 for a missing key, so with nothing saved auto-fire shows as
        // On; the selected button is drawn at full alpha and the other at 0.5.
        if(PlayerPrefs.GetInt("optionsAutoFire") == 1)
        {
            _gameplayAutoFireButtonOn.alpha = 0.5f;
            _gameplayAutoFireButtonOff.alpha = 1.0f;
        }
        else
        {
            _gameplayAutoFireButtonOn.alpha = 1.0f;
            _gameplayAutoFireButtonOff.alpha = 0.5f;
        }
        
    }     
    
     
    
    private void HandleDisplayLaserButtonOnRelease(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        // In-game the HUD's laser display is also refreshed through Menu_UpdateLaser.
        if(_cmenu._type == "game") {_hudController.Menu_UpdateLaser();}//"On-level" display setting      	
        // Unlike auto-fire, laser is stored directly: 1 means On.
        PlayerPrefs.SetInt("optionsDisplayLaser", 1);

        
        UpdateLaserButtons();
    }  
    
    private void HandleDisplayLaserButtonOffRelease(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        if(_cmenu._type == "game") {_hudController.Menu_UpdateLaser();}//"On-level" display setting      	
      	PlayerPrefs.SetInt("optionsDisplayLaser", 0);

        UpdateLaserButtons();
    }  
    
    private void UpdateLaserButtons()
    {

        // A missing key reads as 0 here, so laser sights show as Off until first turned on, the
        // opposite default to auto-fire.
        if(PlayerPrefs.GetInt("optionsDisplayLaser") == 0)
        {
            _gameplayLaserButtonOn.alpha = 0.5f;
            _gameplayLaserButtonOff.alpha = 1.0f;
        }
        else
        {
            _gameplayLaserButtonOn.alpha = 1.0f;
            _gameplayLaserButtonOff.alpha = 0.5f;
        }
    } 

    
}
