/*
 * Builds and runs an options panel where player 1 picks a control scheme, a crosshair shape and a
 * reticle color. Each choice is saved to PlayerPrefs and then redrawn from PlayerPrefs. Build must
 * run once first: it lays out every element, subscribes the handlers, attaches the container to
 * the stage or the pause container, and fills the navigation grid. Each time the panel is shown,
 * Fill adds the elements to the container and MoveIn slides it into place. MoveOut_Right slides it
 * out and removes the elements, so it needs another Fill before it is shown again. MoveOut_Left
 * slides it out and keeps them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CPanelComputer
{
	/// <summary>
	/// Used only in Build, when the menu type is "game", to reach the pause container that the
	/// panel is attached to.
	/// </summary>
	private HUDController _hudController;
	/// <summary>
	/// The owning menu, which supplies layout margins, pan speed, shared button handlers, the menu
	/// type and the sibling panels this panel hands control to.
	/// </summary>
	private CMenu _cmenu;
	
	/// <summary>
	/// Holds every element of the panel, so the MoveIn and MoveOut tweens slide the whole panel by
	/// tweening this container's x.
	/// </summary>
	private FContainer _computerContainer = new FContainer();
	/// <summary>
	/// Build replaces this instance with the one returned by CMenu.BuildBackButton, and NavBuild
	/// stores that returned instance.
	/// </summary>
	public CAnimatedButton _computerBackButton = new CAnimatedButton(6,"hud-backarrow",false,true,0.08f);
	FLabel _computerControlsMessage1 = new FLabel("Eurostile_Small","CONTROL OPTIONS ARE FOR PLAYER 1 ONLY");
	FLabel _computerControlsMessage2 = new FLabel("Eurostile_Small","PLAYERS 2 - 4 MUST USE A CONTROLLER");
	FLabel _computerControlsLabel = new FLabel("Aachen_Medium","SCHEME");
	FButton _computerControlsMouseButton = new FButton("hud-controls-mouse");
	FButton _computerControlsKeyboardButton = new FButton("hud-controls-keyboard");
	FButton _computerControlsControllerButton = new FButton("hud-controls-controller");
	FButton _computerControlsViewButton = new FButton("hud-button-blank");
	/// <summary>
	/// The text is looked up through Main.instance when the field is initialised, so Main.instance
	/// and its language manager must exist before this panel is constructed.
	/// </summary>
	FLabel _computerCrosshairLabel = new FLabel("Aachen_Medium",Main.instance.languageManager.GetTextValue("Options.Crosshairs").ToUpper());
	FButton _computerCrosshairButton1 = new FButton("hud-crosshair-1");
	FButton _computerCrosshairButton2 = new FButton("hud-crosshair-2");
	FButton _computerCrosshairButton3 = new FButton("hud-crosshair-3");
	FButton _computerCrosshairButton4 = new FButton("hud-crosshair-4");
	FButton _computerCrosshairButton5 = new FButton("hud-crosshair-5");
	FLabel _computerColorLabel = new FLabel("Aachen_Medium","RETICLE COLOR");
	/// <summary>
	/// Each of the ten color swatches starts as a plain "white" element, and Build resizes and
	/// tints it.
	/// </summary>
	FButton _computerColorButton1 = new FButton("white");
	FButton _computerColorButton2 = new FButton("white");
	FButton _computerColorButton3 = new FButton("white");
	FButton _computerColorButton4 = new FButton("white");
	FButton _computerColorButton5 = new FButton("white");
	FButton _computerColorButton6 = new FButton("white");
	FButton _computerColorButton7 = new FButton("white");
	FButton _computerColorButton8 = new FButton("white");
	FButton _computerColorButton9 = new FButton("white");
	FButton _computerColorButton10 = new FButton("white");
	
	/// <summary>
	/// Navigation grid indexed as _menuNav[column][row]. NavBuild fills it with 5 columns and 6
	/// rows, and a null cell means that cell has no button.
	/// </summary>
	public List<List<FButton>> _menuNav = new List<List<FButton>>();
	/// <summary>
	/// This starting value is replaced by NavSet once MoveIn finishes.
	/// </summary>
	public Vector2 _menuNavActive = new Vector2(1,0);
	
	/// <summary>
	/// Only stores the two references; no element is positioned, wired or attached until Build
	/// runs.
	/// </summary>
	public CPanelComputer (HUDController hudController, CMenu cmenu)
	{
		_hudController = hudController;
		_cmenu = cmenu;
	}
	
	/// <summary>
	/// Must be called once before Fill or MoveIn. Handlers are subscribed with +=, so a second call
	/// would add a second subscription to each event, and NavBuild would append more rows to the
	/// grid.
	/// </summary>
	public void Build ()
	{
		//########################################################
		//back button
		//########################################################
		_computerBackButton = _cmenu.BuildBackButton(_computerBackButton,new FButton.ButtonSignalDelegate(HandleComputerBackButtonRelease));
		
		//########################################################
		//controls
		//########################################################
		_computerControlsMessage1.anchorX = 0;
		// Every left-aligned element starts at -Main._gutterHalfWidth + _cmenu._leftMargin, and
		// the other columns add fixed offsets to that value.
		_computerControlsMessage1.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
		_computerControlsMessage1.y = 240;
		
		_computerControlsMessage2.anchorX = 0;
		_computerControlsMessage2.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
		_computerControlsMessage2.y = 215;
		
		_computerControlsLabel.anchorX = 0;
		_computerControlsLabel.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
		_computerControlsLabel.y = 165;
		_computerControlsLabel.color = new CColor("cyan",1).color;
		
		_computerControlsMouseButton.anchorX = 0;
		// With anchorY 1 and the y of 135, this y marks the top edge of each scheme icon, so icons
		// of different heights line up along their tops.
		_computerControlsMouseButton.anchorY = 1;
		_computerControlsMouseButton.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
		_computerControlsMouseButton.y = 135;
		_computerControlsMouseButton.SignalRelease += HandleComputerControlsMouseButtonRelease;
		
		_computerControlsKeyboardButton.anchorX = 0;
		_computerControlsKeyboardButton.anchorY = 1;
		// The scheme buttons are spaced 175 apart: mouse at +0, keyboard at +175 and controller at
		// +350.
		_computerControlsKeyboardButton.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 175;
		_computerControlsKeyboardButton.y = 135;
		_computerControlsKeyboardButton.SignalRelease += HandleComputerControlsKeyboardButtonRelease;
		
		_computerControlsControllerButton.anchorX = 0;
		_computerControlsControllerButton.anchorY = 1;
		_computerControlsControllerButton.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 350;
		_computerControlsControllerButton.y = 135;
		_computerControlsControllerButton.SignalRelease += HandleComputerControlsControllerButtonRelease;
		
		_computerControlsViewButton.anchorX = 0;
		_computerControlsViewButton.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
		_computerControlsViewButton.y = 0;
		// The button's scaleY of 0.5 combines with the label's scaleX of 0.5 below. Because the
		// label is a child of the button, its effective scale becomes 0.5 × 0.5 in both axes,
		// which draws the big font at half size.
		_computerControlsViewButton.scaleY = 0.5f;
		_computerControlsViewButton.AddLabel("Aachen_Big","VIEW CONTROL BINDINGS",new Color(1,1,1));
		_computerControlsViewButton.label.anchorX = 0;
		_computerControlsViewButton.label.x = 0;
		_computerControlsViewButton.label.scaleX = 0.5f;
		// This button also uses CMenu's shared press, release and release-outside handlers. The
		// shared release handler is subscribed before this panel's own handler, so it is invoked
		// first when the release fires.
		_computerControlsViewButton.SignalPress += _cmenu.HandleMenuButtonPress;
        _computerControlsViewButton.SignalRelease += _cmenu.HandleMenuButtonRelease;
        _computerControlsViewButton.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
		_computerControlsViewButton.SignalRelease += HandleComputerControlsViewRelease;
		
		//########################################################
		//crosshair
		//########################################################
		_computerCrosshairLabel.anchorX = 0;
		_computerCrosshairLabel.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
		_computerCrosshairLabel.y = -85;
		_computerCrosshairLabel.color = new CColor("cyan",1).color;
		
		// The crosshair buttons keep their default centre anchor. They sit 100 apart, from +30 to
		// +430, and the color swatches below reuse the same x positions.
		_computerCrosshairButton1.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 30;
		_computerCrosshairButton1.y = -135.5f;
		_computerCrosshairButton1.SignalRelease += HandleComputerCrosshair1Release;
		
		_computerCrosshairButton2.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 130;
		_computerCrosshairButton2.y = -135;
		_computerCrosshairButton2.SignalRelease += HandleComputerCrosshair2Release;
		
		_computerCrosshairButton3.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 230;
		_computerCrosshairButton3.y = -135.5f;
		_computerCrosshairButton3.SignalRelease += HandleComputerCrosshair3Release;
		
		_computerCrosshairButton4.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 330;
		_computerCrosshairButton4.y = -135.5f;
		_computerCrosshairButton4.SignalRelease += HandleComputerCrosshair4Release;
		
		_computerCrosshairButton5.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 430;
		_computerCrosshairButton5.y = -135.5f;
		_computerCrosshairButton5.SignalRelease += HandleComputerCrosshair5Release;
		
		_computerColorLabel.anchorX = 0;
		_computerColorLabel.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
		_computerColorLabel.y = -195;
		_computerColorLabel.color = new CColor("cyan",1).color;
		
		//crosshair colors
		_computerColorButton1.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 30;
		_computerColorButton1.y = -255;
		// Setting the width and height to 50 turns the white sprite into a 50×50 swatch. Its tint
		// comes from the "vehicleN" color name that its handler saves.
		_computerColorButton1.sprite.width = 50;
		_computerColorButton1.sprite.height = 50;
		_computerColorButton1.sprite.color = new CColor("vehicle1",1).color;
		_computerColorButton1.SignalRelease += HandleComputerColor1Release;
		
		_computerColorButton2.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 130;
		_computerColorButton2.y = -255;
		_computerColorButton2.sprite.width = 50;
		_computerColorButton2.sprite.height = 50;
		_computerColorButton2.sprite.color = new CColor("vehicle2",1).color;
		_computerColorButton2.SignalRelease += HandleComputerColor2Release;
		
		_computerColorButton3.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 230;
		_computerColorButton3.y = -255;
		_computerColorButton3.sprite.width = 50;
		_computerColorButton3.sprite.height = 50;
		_computerColorButton3.sprite.color = new CColor("vehicle3",1).color;
		_computerColorButton3.SignalRelease += HandleComputerColor3Release;
		
		_computerColorButton4.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 330;
		_computerColorButton4.y = -255;
		_computerColorButton4.sprite.width = 50;
		_computerColorButton4.sprite.height = 50;
		_computerColorButton4.sprite.color = new CColor("vehicle4",1).color;
		_computerColorButton4.SignalRelease += HandleComputerColor4Release;
		
		_computerColorButton5.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 430;
		_computerColorButton5.y = -255;
		_computerColorButton5.sprite.width = 50;
		_computerColorButton5.sprite.height = 50;
		_computerColorButton5.sprite.color = new CColor("vehicle5",1).color;
		_computerColorButton5.SignalRelease += HandleComputerColor5Release;
		
		//second row
		_computerColorButton6.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 30;
		// The second row of swatches sits 65 below the first (-255 to -320) and uses the same five
		// x positions, giving two rows of five.
		_computerColorButton6.y = -320;
		_computerColorButton6.sprite.width = 50;
		_computerColorButton6.sprite.height = 50;
		_computerColorButton6.sprite.color = new CColor("vehicle6",1).color;
		_computerColorButton6.SignalRelease += HandleComputerColor6Release;
		
		_computerColorButton7.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 130;
		_computerColorButton7.y = -320;
		_computerColorButton7.sprite.width = 50;
		_computerColorButton7.sprite.height = 50;
		_computerColorButton7.sprite.color = new CColor("vehicle7",1).color;
		_computerColorButton7.SignalRelease += HandleComputerColor7Release;
		
		_computerColorButton8.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 230;
		_computerColorButton8.y = -320;
		_computerColorButton8.sprite.width = 50;
		_computerColorButton8.sprite.height = 50;
		_computerColorButton8.sprite.color = new CColor("vehicle8",1).color;
		_computerColorButton8.SignalRelease += HandleComputerColor8Release;
		
		_computerColorButton9.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 330;
		_computerColorButton9.y = -320;
		_computerColorButton9.sprite.width = 50;
		_computerColorButton9.sprite.height = 50;
		_computerColorButton9.sprite.color = new CColor("vehicle9",1).color;
		_computerColorButton9.SignalRelease += HandleComputerColor9Release;
		
		_computerColorButton10.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 430;
		_computerColorButton10.y = -320;
		_computerColorButton10.sprite.width = 50;
		_computerColorButton10.sprite.height = 50;
		_computerColorButton10.sprite.color = new CColor("vehicle10",1).color;
		_computerColorButton10.SignalRelease += HandleComputerColor10Release;
		
		// Applies the saved reticle color and the selected scale to the crosshair buttons before
		// the panel is first filled. Fill calls it again on each showing.
		UpdateCrosshairButtons();
		
		//finish up
		_computerContainer.x = Main._gutterWidth;
		// The container starts at x = Main._gutterWidth, the same x that MoveOut_Right tweens to,
		// so MoveIn slides it in from the right. For a menu type other than "title" or "game", the
		// container is attached to nothing.
		if (_cmenu._type == "title")
		{
			Main._stage.AddChild(_computerContainer);
		}
		else if (_cmenu._type == "game")
		{
			_hudController._pauseContainer.AddChild(_computerContainer);	
		}
		// Runs last because it stores references to the buttons. By this point _computerBackButton
		// already holds the instance returned by BuildBackButton.
		NavBuild();
	}
	
	/// <summary>
	/// Each group of five Adds appends one row across columns 0 to 4. For example, row 1 holds
	/// mouse, keyboard and controller in columns 0 to 2 and nulls in columns 3 and 4. The method
	/// only appends and never clears.
	/// </summary>
	public void NavBuild ()
	{
		_menuNav.Add(new List<FButton>());	
		_menuNav.Add(new List<FButton>());	
		_menuNav.Add(new List<FButton>());	
		_menuNav.Add(new List<FButton>());	
		_menuNav.Add(new List<FButton>());	
		
		// Row 0 has only the back button, in column 0.
		_menuNav[0].Add(_computerBackButton);
		_menuNav[1].Add(null);
		_menuNav[2].Add(null);
		_menuNav[3].Add(null);
		_menuNav[4].Add(null);
		
		_menuNav[0].Add(_computerControlsMouseButton);
		_menuNav[1].Add(_computerControlsKeyboardButton);
		_menuNav[2].Add(_computerControlsControllerButton);
		_menuNav[3].Add(null);
		_menuNav[4].Add(null);
		
		// Row 2 has only the view-bindings button. Rows 3 to 5 then mirror the screen layout: the
		// five crosshairs, then two rows of five color swatches.
		_menuNav[0].Add(_computerControlsViewButton);
		_menuNav[1].Add(null);
		_menuNav[2].Add(null);
		_menuNav[3].Add(null);
		_menuNav[4].Add(null);
		
		_menuNav[0].Add(_computerCrosshairButton1);
		_menuNav[1].Add(_computerCrosshairButton2);
		_menuNav[2].Add(_computerCrosshairButton3);
		_menuNav[3].Add(_computerCrosshairButton4);
		_menuNav[4].Add(_computerCrosshairButton5);
		
		_menuNav[0].Add(_computerColorButton1);
		_menuNav[1].Add(_computerColorButton2);
		_menuNav[2].Add(_computerColorButton3);
		_menuNav[3].Add(_computerColorButton4);
		_menuNav[4].Add(_computerColorButton5);
		
		_menuNav[0].Add(_computerColorButton6);
		_menuNav[1].Add(_computerColorButton7);
		_menuNav[2].Add(_computerColorButton8);
		_menuNav[3].Add(_computerColorButton9);
		_menuNav[4].Add(_computerColorButton10);
	}
	
	public void NavSet ()
	{
		// In _menuNav, column 0 row 1 is the mouse scheme button. This runs from MoveIn's
		// completion callback, just before CMenu.UpdateNav.
		_menuNavActive = new Vector2(0,1);
	}
	
	/// <summary>
	/// Refreshes the highlight states from PlayerPrefs, then adds every element to the container.
	/// It pairs with Empty, which MoveOut_Right calls, and it needs Build to have run so the
	/// elements are positioned and wired.
	/// </summary>
	public void Fill ()
	{
		//update the buttons
		UpdateControlsButtons();
		UpdateCrosshairButtons();
		
		//stage it
		_computerContainer.AddChild(_computerBackButton);
		_computerContainer.AddChild(_computerControlsMessage1);
		_computerContainer.AddChild(_computerControlsMessage2);
		_computerContainer.AddChild(_computerControlsLabel);
		_computerContainer.AddChild(_computerControlsMouseButton);
		_computerContainer.AddChild(_computerControlsKeyboardButton);
		_computerContainer.AddChild(_computerControlsControllerButton);
		_computerContainer.AddChild(_computerControlsViewButton);
		_computerContainer.AddChild(_computerCrosshairLabel);
		_computerContainer.AddChild(_computerCrosshairButton1);
		_computerContainer.AddChild(_computerCrosshairButton2);
		_computerContainer.AddChild(_computerCrosshairButton3);
		_computerContainer.AddChild(_computerCrosshairButton4);
		_computerContainer.AddChild(_computerCrosshairButton5);
		_computerContainer.AddChild(_computerColorLabel);
		_computerContainer.AddChild(_computerColorButton1);
		_computerContainer.AddChild(_computerColorButton2);
		_computerContainer.AddChild(_computerColorButton3);
		_computerContainer.AddChild(_computerColorButton4);
		_computerContainer.AddChild(_computerColorButton5);
		_computerContainer.AddChild(_computerColorButton6);
		_computerContainer.AddChild(_computerColorButton7);
		_computerContainer.AddChild(_computerColorButton8);
		_computerContainer.AddChild(_computerColorButton9);
		_computerContainer.AddChild(_computerColorButton10);
	}
	
	void Empty ()
	{
		// Removes the elements from the container but keeps them built and subscribed, so a later
		// Fill can re-add them without calling Build.
		_computerContainer.RemoveAllChildren();
	}
	
	public void MoveIn ()
	{
		//move in
		_computerContainer.y = 0;
		// The y was reset to 0 just above because MoveOut_Left leaves the container at
		// -Main._gutterHeight. Current menu, NavSet and UpdateNav run only when the x tween
		// completes, so navigation switches to this panel after the slide ends.
		Go.to(_computerContainer,_cmenu._panSpeed, new TweenConfig().floatProp("x",0).onComplete(delegate(AbstractTween tween) {	
			_cmenu._currentMenu = "computer";
			NavSet();
			_cmenu.UpdateNav(true);
		}));
	}
	
	public void MoveOut_Left ()
	{	
		//move out
		Go.to(_computerContainer,_cmenu._panSpeed, new TweenConfig().floatProp("x",-Main._gutterWidth).onComplete(delegate(AbstractTween tween) {
			// After sliding left, the container is also moved down by the gutter height and keeps
			// its children. A later MoveIn restores y to 0 and tweens x back from
			// -Main._gutterWidth to 0.
			_computerContainer.y = -Main._gutterHeight;
		}));
	}
	
	public void MoveOut_Right ()
	{	
		//move out
		Go.to(_computerContainer,_cmenu._panSpeed, new TweenConfig().floatProp("x",Main._gutterWidth).onComplete(delegate(AbstractTween tween) {
			// The elements are removed only once the slide to the right ends, so the panel needs
			// Fill again before its next MoveIn.
			Empty();
		}));
	}
	
	void HandleComputerBackButtonRelease (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIBack();
		
		//move the container out
		MoveOut_Right();
		// This panel slides right while the options panel slides in over the same _panSpeed. Fill
		// is not called on the options panel here.
		_cmenu._cpanelOptions.MoveIn();
	}
	
	void HandleComputerControlsMouseButtonRelease (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetInt("optionsControlsComputer",0);
		
		//update the buttons
		UpdateControlsButtons();
	}
	
	void HandleComputerControlsKeyboardButtonRelease (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetInt("optionsControlsComputer",1);
		
		//update the buttons
		UpdateControlsButtons();
	}
	
	void HandleComputerControlsControllerButtonRelease (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetInt("optionsControlsComputer",2);
		
		//update the buttons
		UpdateControlsButtons();
	}
	
	//	-------------------------------------------------------
	void UpdateControlsButtons ()
	{
		// The chosen scheme is drawn at full alpha and the other two at 0.5. Any stored value
		// other than 1 or 2 highlights mouse, including Unity's default of 0 when the key has
		// never been set.
		if (PlayerPrefs.GetInt("optionsControlsComputer") == 2)
		{
			_computerControlsMouseButton.alpha = 0.5f;
			_computerControlsKeyboardButton.alpha = 0.5f;
			_computerControlsControllerButton.alpha = 1;		
		}
		else if (PlayerPrefs.GetInt("optionsControlsComputer") == 1)
		{
			_computerControlsMouseButton.alpha = 0.5f;
			_computerControlsKeyboardButton.alpha = 1;
			_computerControlsControllerButton.alpha = 0.5f;	
		}
		else
		{
			_computerControlsMouseButton.alpha = 1;
			_computerControlsKeyboardButton.alpha = 0.5f;
			_computerControlsControllerButton.alpha = 0.5f;	
		}
		
		//race update
		if (_cmenu._type == "game")
		{
			// Only for the in-game menu. Current_Page() is cast to CPage_Game, so in that mode the
			// current page must be a CPage_Game or the cast throws. JoyStickNum is called on each
			// of the first _numPlayers entries of _cplayers.
			for (int i=0; i<((CPage_Game)Main.instance.Current_Page())._numPlayers; i++)
			{
				((CPage_Game)Main.instance.Current_Page())._cplayers[i].JoyStickNum();
			}
		}
	}
	
	
	void HandleComputerControlsViewRelease(FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIForward();
		
		//move the container in
		MoveOut_Left();
		// The controls panel is filled before its MoveIn. This panel slides left and keeps its
		// elements, so returning to it needs only MoveIn.
		_cmenu._cpanelControls.Fill();
		_cmenu._cpanelControls.MoveIn();
	}
	
	//	-------------------------------------------------------
	void HandleComputerCrosshair1Release (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetInt("optionsControlsCrosshair",0);
		
		//update the buttons
		UpdateCrosshairButtons();
	}
	
	/// <summary>
	/// Crosshair handlers 1 to 5 store the indices 0 to 4 under "optionsControlsCrosshair". These
	/// match the branches in UpdateCrosshairButtons; for example, button 2 stores 1.
	/// </summary>
	void HandleComputerCrosshair2Release (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetInt("optionsControlsCrosshair",1);
		
		//update the buttons
		UpdateCrosshairButtons();
	}
	
	void HandleComputerCrosshair3Release (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetInt("optionsControlsCrosshair",2);
		
		//update the buttons
		UpdateCrosshairButtons();
	}
	
	void HandleComputerCrosshair4Release (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetInt("optionsControlsCrosshair",3);
		
		//update the buttons
		UpdateCrosshairButtons();
	}
	
	void HandleComputerCrosshair5Release (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetInt("optionsControlsCrosshair",4);
		
		//update the buttons
		UpdateCrosshairButtons();
	}
	
	//	-------------------------------------------------------
	void HandleComputerColor1Release (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetString("optionsReticleColor","vehicle1");
		
		//update the buttons
		UpdateCrosshairButtons();
	}
	
	/// <summary>
	/// Each color handler stores the same "vehicleN" name that Build used to tint its swatch.
	/// UpdateCrosshairButtons then tints the crosshairs with that same name.
	/// </summary>
	void HandleComputerColor2Release (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetString("optionsReticleColor","vehicle2");
		
		//update the buttons
		UpdateCrosshairButtons();
	}
	
	void HandleComputerColor3Release (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetString("optionsReticleColor","vehicle3");
		
		//update the buttons
		UpdateCrosshairButtons();
	}
	
	void HandleComputerColor4Release (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetString("optionsReticleColor","vehicle4");
		
		//update the buttons
		UpdateCrosshairButtons();
	}
	
	void HandleComputerColor5Release (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetString("optionsReticleColor","vehicle5");
		
		//update the buttons
		UpdateCrosshairButtons();
	}
	
	void HandleComputerColor6Release (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetString("optionsReticleColor","vehicle6");
		
		//update the buttons
		UpdateCrosshairButtons();
	}
	
	void HandleComputerColor7Release (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetString("optionsReticleColor","vehicle7");
		
		//update the buttons
		UpdateCrosshairButtons();
	}
	
	void HandleComputerColor8Release (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetString("optionsReticleColor","vehicle8");
		
		//update the buttons
		UpdateCrosshairButtons();
	}
	
	void HandleComputerColor9Release (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetString("optionsReticleColor","vehicle9");
		
		//update the buttons
		UpdateCrosshairButtons();
	}
	
	void HandleComputerColor10Release (FButton button)
	{
		//play a sound
		CSoundPlayer.PlayUIClick(0.8f);
		
		//assign the value
		PlayerPrefs.SetString("optionsReticleColor","vehicle10");
		
		//update the buttons
		UpdateCrosshairButtons();
	}
	
	
	//	-------------------------------------------------------
	void UpdateCrosshairButtons ()
	{	
		//assign the colors
		_computerCrosshairButton1.sprite.color = new CColor(PlayerPrefs.GetString("optionsReticleColor"),1).color;
		// All five crosshair icons get the same tint, built from the color name stored under
		// "optionsReticleColor".
		_computerCrosshairButton2.sprite.color = new CColor(PlayerPrefs.GetString("optionsReticleColor"),1).color;
		_computerCrosshairButton3.sprite.color = new CColor(PlayerPrefs.GetString("optionsReticleColor"),1).color;
		_computerCrosshairButton4.sprite.color = new CColor(PlayerPrefs.GetString("optionsReticleColor"),1).color;
		_computerCrosshairButton5.sprite.color = new CColor(PlayerPrefs.GetString("optionsReticleColor"),1).color;
		
		//grow the ones that are selected
		_computerCrosshairButton1.scale = 1;
		// Every scale is reset to 1 before the selected one grows, so a previously selected
		// crosshair snaps back at once and only one is enlarged.
		_computerCrosshairButton2.scale = 1;
		_computerCrosshairButton3.scale = 1;
		_computerCrosshairButton4.scale = 1;
		_computerCrosshairButton5.scale = 1;
		
		// The stored index picks which button tweens to scale 2 over 0.25 seconds with a bounce.
		// For example, a stored 3 grows button 4. A missing key reads as 0 and grows button 1, and
		// a value outside 0 to 4 leaves all five at scale 1.
		if (PlayerPrefs.GetInt("optionsControlsCrosshair") == 0)
		{
			Go.to(_computerCrosshairButton1,0.25f,new TweenConfig().floatProp("scale",2).setEaseType(EaseType.BounceOut));
		}
		else if (PlayerPrefs.GetInt("optionsControlsCrosshair") == 1)
		{
			Go.to(_computerCrosshairButton2,0.25f,new TweenConfig().floatProp("scale",2).setEaseType(EaseType.BounceOut));
		}
		else if (PlayerPrefs.GetInt("optionsControlsCrosshair") == 2)
		{
			Go.to(_computerCrosshairButton3,0.25f,new TweenConfig().floatProp("scale",2).setEaseType(EaseType.BounceOut));
		}
		else if (PlayerPrefs.GetInt("optionsControlsCrosshair") == 3)
		{
			Go.to(_computerCrosshairButton4,0.25f,new TweenConfig().floatProp("scale",2).setEaseType(EaseType.BounceOut));
		}
		else if (PlayerPrefs.GetInt("optionsControlsCrosshair") == 4)
		{
			Go.to(_computerCrosshairButton5,0.25f,new TweenConfig().floatProp("scale",2).setEaseType(EaseType.BounceOut));
		}
	}
}
