/*
 * Builds and runs a panel with On/Off button pairs for sound effects and music, and keeps each
 * choice in a PlayerPrefs key where 1 means off and 0 means on. Build runs once: it places the
 * widgets, wires the release handlers, attaches the container and records the navigation grid.
 * Fill then re-reads the stored values to dim the inactive button and adds every widget to the
 * container. MoveIn slides the panel to x = 0 and activates its navigation. MoveOut_Right slides
 * it back off and strips its children, so Fill has to run again before the next MoveIn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CPanelSound
{
	/// <summary>
	/// Only used by Build, to reach the pause container when the menu type is "game".
	/// </summary>
	private HUDController	_hudController;
	private CMenu	_cmenu;	
	
	// Sound
	private FContainer  _soundContainer             = new FContainer();
	/// <summary>
	/// Public and reassigned in Build, because CMenu.BuildBackButton returns the button that the
	/// panel keeps.
	/// </summary>
	public CAnimatedButton _soundBackButton           = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);
	private FLabel      _soundEffectsLabel          = new FLabel("Aachen_Medium", Main.instance.languageManager.GetTextValue("Options.SoundEffects").ToUpper());
	/// <summary>
	/// Each setting is a pair of On and Off buttons. The one matching the stored value gets alpha
	/// 1.0 and the other gets 0.5.
	/// </summary>
	private FButton     _soundEffectsButtonOn       = new FButton("hud-button-blank-small");
	private FButton     _soundEffectsButtonOff      = new FButton("hud-button-blank-small");
	private FLabel      _soundMusicLabel            = new FLabel("Aachen_Medium", Main.instance.languageManager.GetTextValue("Options.Music").ToUpper());
	private FButton     _soundMusicButtonOn         = new FButton("hud-button-blank-small");
	private FButton     _soundMusicButtonOff        = new FButton("hud-button-blank-small");

	// customized menu navigation
	public List<List<FButton>> _menuNav = new List<List<FButton>>();
	// starting active menu button navigation
	public Vector2             _menuNavActive = new Vector2(1,0);
	
	public CPanelSound(HUDController hudController, CMenu cmenu)
		{
		_hudController = hudController;
		_cmenu = cmenu;
		}
	
	// build gameplay menu		
	public void Build()
		{
		// The back handler is passed here and not added below, so CMenu.BuildBackButton does the
		// signal wiring for this button.
		_soundBackButton = _cmenu.BuildBackButton(_soundBackButton, new FButton.ButtonSignalDelegate(HandleSoundBackButtonRelease));
        _soundEffectsLabel.anchorX = 0;
        // anchorX = 0 puts the left edge at the panel's left side plus CMenu's margin. The On
        // buttons share this x, and each Off button sits 190 units further right.
        _soundEffectsLabel.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
        _soundEffectsLabel.y = 110;
        _soundEffectsLabel.color = new CColor("cyan", 1.0f).color;
        _soundEffectsButtonOn.anchorX = 0;
        _soundEffectsButtonOn.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
        _soundEffectsButtonOn.y = 50;
        _soundEffectsButtonOn.AddLabel("Aachen_Big", Main.instance.languageManager.GetTextValue("General.On").ToUpper());
        _soundEffectsButtonOn.label.anchorX = 0;
        _soundEffectsButtonOn.label.x = 0;
        _soundEffectsButtonOn.SignalRelease += HandleSoundEffectsButtonOnRelease;
        _soundEffectsButtonOff.anchorX = 0;
        _soundEffectsButtonOff.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 190;
        _soundEffectsButtonOff.y = 50;
        _soundEffectsButtonOff.AddLabel("Aachen_Big", Main.instance.languageManager.GetTextValue("General.Off").ToUpper());
        _soundEffectsButtonOff.label.anchorX = 0;
        _soundEffectsButtonOff.label.x = 0;
        _soundEffectsButtonOff.SignalRelease += HandleSoundEffectsButtonOffRelease;
        _soundMusicLabel.anchorX = 0;
        _soundMusicLabel.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
        _soundMusicLabel.y = -70;
        _soundMusicLabel.color = new CColor("cyan", 1.0f).color;
        _soundMusicButtonOn.anchorX = 0;
        _soundMusicButtonOn.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
        _soundMusicButtonOn.y = -130;
        _soundMusicButtonOn.AddLabel("Aachen_Big", Main.instance.languageManager.GetTextValue("General.On").ToUpper());
        _soundMusicButtonOn.label.anchorX = 0;
        _soundMusicButtonOn.label.x = 0;
        _soundMusicButtonOn.SignalRelease += HandleSoundMusicButtonOnRelease;
        _soundMusicButtonOff.anchorX = 0;
        _soundMusicButtonOff.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 190;
        _soundMusicButtonOff.y = -130;
        _soundMusicButtonOff.AddLabel("Aachen_Big", Main.instance.languageManager.GetTextValue("General.Off").ToUpper());
        _soundMusicButtonOff.label.anchorX = 0;
        _soundMusicButtonOff.label.x = 0;
        _soundMusicButtonOff.SignalRelease += HandleSoundMusicButtonOffRelease;
        // Starts one gutter width to the right, off screen, so that MoveIn can tween x down to 0.
        _soundContainer.x = Main._gutterWidth;
		// A title menu draws on the main stage and a game menu draws inside the HUD pause
		// container. Any other type leaves the container unattached.
		if (_cmenu._type == "title")
			{Main._stage.AddChild(_soundContainer);}
		else if (_cmenu._type == "game")
			{_hudController._pauseContainer.AddChild(_soundContainer);}
		NavBuild();
		}
	
	// build menu nav
	public void NavBuild()
		{
		// fill two main lists
		_menuNav.Add(new List<FButton>());
		// The outer list is the column and the inner list is the row. Rows are back, effects and
		// music.
		_menuNav.Add(new List<FButton>());
		
		// populate Y axis of menu nav (left column)
		_menuNav[0].Add(_soundBackButton);
		// The back button has no right-hand partner, so this cell is null.
		_menuNav[1].Add(null);
		_menuNav[0].Add(_soundEffectsButtonOn);
		_menuNav[1].Add(_soundEffectsButtonOff);
		_menuNav[0].Add(_soundMusicButtonOn);
		_menuNav[1].Add(_soundMusicButtonOff);
		}
	
	// when Panel opens, set active menu nav item as we wish
	public void NavSet()
		{
		// no scrolling items
	    _menuNavActive = new Vector2(0,1);
		}
		
	// fill build contents
	public void Fill()
		{
		// update button highlight
		UpdateSoundButtons();
		// Alpha comes from PlayerPrefs each time, so reopening the panel shows the stored state.
		UpdateMusicButtons();
		
		// we must Add all nontarget menu buttons up front, otherwise they will be hidden
		_soundContainer.AddChild(_soundBackButton);
        _soundContainer.AddChild(_soundEffectsLabel);
        _soundContainer.AddChild(_soundEffectsButtonOn);
        _soundContainer.AddChild(_soundEffectsButtonOff);
        _soundContainer.AddChild(_soundMusicLabel);
        _soundContainer.AddChild(_soundMusicButtonOn);
        _soundContainer.AddChild(_soundMusicButtonOff);
		}
	
	// empty build contents
	private void Empty()
		{
		// Runs only from MoveOut_Right's tween completion, once the panel is off screen.
		_soundContainer.RemoveAllChildren();
		}
	
	// move panel into position (to see it)
	public void MoveIn()
		{
        // The current menu name and navigation change only when the slide ends. Input routed by
        // menu name does not reach this panel while it is still moving.
        Go.to(_soundContainer, _cmenu._panSpeed, new TweenConfig()
            .floatProp("x", 0, false)
            .onComplete((tween) => {
                // set new menu
				_cmenu._currentMenu = "sound";
                // set specific panel nav items
                NavSet();
                // update menu nav
                _cmenu.UpdateNav(true);
 			}));
		}
	
	// move panel out (from the right)
	public void MoveOut_Right()
		{
        Go.to(_soundContainer, _cmenu._panSpeed, new TweenConfig()
            .floatProp("x", Main._gutterWidth, false)
            .onComplete((tween) => {
				// Removing the children here is the reason Fill re-adds them on every open.
				Empty();
 			}));
		}
	
	
	/////////////// X SOUND X ///////////////
	
	// when SOUND back button pressed
	private void HandleSoundBackButtonRelease(FButton button)
		{
		// The options panel slides in while this one slides out. Both tweens use CMenu's
		// _panSpeed.
		CSoundPlayer.PlayUIBack();
	    // move out current panel
		MoveOut_Right();
		// move in next
		_cmenu._cpanelOptions.MoveIn();
		}
	
	// when SOUND EFFECTS button pressed
	private void HandleSoundEffectsButtonOnRelease(FButton button)
		{
		// Unmutes before the click plays, then stores 0 (on).
		FSoundManager.UnMuteSound();
		CSoundPlayer.PlayUIClick(0.8f);
		// Stores 0 for on. UpdateSoundButtons treats every value other than 1 as on.
		PlayerPrefs.SetInt("optionsSoundEffects", 0);
		UpdateSoundButtons();
		}
	
	// when SOUND EFFECTS button pressed
	private void HandleSoundEffectsButtonOffRelease(FButton button)
		{
		// Mutes before the click plays, then stores 1 (off).
		FSoundManager.MuteSound();
		// cancel any sound loop that is ongoing to prevent lockups
		FSoundManager.StopLoopAll();
		CSoundPlayer.PlayUIClick(0.8f);
		PlayerPrefs.SetInt("optionsSoundEffects", 1);
		UpdateSoundButtons();
		}
	
	// update lit state of text
	private void UpdateSoundButtons()
		{
		// PlayerPrefs.GetInt returns 0 when the key is missing, so with no stored choice On is lit
		// and Off is dimmed.
		if (PlayerPrefs.GetInt("optionsSoundEffects") == 1)
			{
			_soundEffectsButtonOn.alpha = 0.5f;
			_soundEffectsButtonOff.alpha = 1.0f;
			}
		else
			{
			_soundEffectsButtonOn.alpha = 1.0f;
			_soundEffectsButtonOff.alpha = 0.5f;
			}
		}
	
	// when MUSIC button pressed
	private void HandleSoundMusicButtonOnRelease(FButton button)
		{
		// Mirrors the effects On handler and uses its own "optionsSoundMusic" key.
		FSoundManager.UnMuteMusic();
		CSoundPlayer.PlayUIClick(0.8f);
		PlayerPrefs.SetInt("optionsSoundMusic", 0);
		UpdateMusicButtons();
		}
		
	// when MUSIC button pressed
	private void HandleSoundMusicButtonOffRelease(FButton button)
		{
		// Unlike the effects Off handler, no loops are stopped here. Only music is muted.
		FSoundManager.MuteMusic();
		CSoundPlayer.PlayUIClick(0.8f);
		PlayerPrefs.SetInt("optionsSoundMusic", 1);
		UpdateMusicButtons();
		}
	
	// update lit state of text
	private void UpdateMusicButtons()
		{
		// Same rule as the effects buttons: only a stored 1 lights Off, and a missing key shows
		// On.
		if (PlayerPrefs.GetInt("optionsSoundMusic") == 1)
			{
			_soundMusicButtonOn.alpha = 0.5f;
			_soundMusicButtonOff.alpha = 1.0f;
			}
		else
			{
			_soundMusicButtonOn.alpha = 1.0f;
			_soundMusicButtonOff.alpha = 0.5f;
			}
		}
	}
