/*
 * Lets the player choose between two item-button layouts, stored in the PlayerPrefs key
 * "optionsControlsButtons" (0 for left, 1 for right), and shows the choice by dimming the other
 * button. Build positions and wires the widgets and parks the container a gutter width to the
 * right, parented to the stage for the title menu or to the pause container in game. Fill adds the
 * children, and MoveIn slides them in. Back returns to the options or aim-controls panel,
 * depending on which flow opened this one, and Next, outside options, continues left to the garage
 * panel. In game, each change refreshes the first player's inventory.
 */
using UnityEngine;

public class CPanelItemControls
{		
	private HUDController _hudController;
	private CMenu _cmenu;

	private FContainer _controlsItemContainer = new FContainer();

		
	private CAnimatedButton _controlsItemBackButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);

	private FLabel _controlsItemLabel = new FLabel("Aachen_Medium", Main.instance.languageManager.GetTextValue("Options.ItemControls").ToUpper());
	private FLabel _controlsItemLeftLabel = new FLabel("Aachen_Medium", Main.instance.languageManager.GetTextValue("Options.Left").ToUpper());
	private FLabel _controlsItemRightLabel = new FLabel("Aachen_Medium", Main.instance.languageManager.GetTextValue("Options.Right").ToUpper());
	
	private FButton _controlsItemLeftButton = new FButton("player-controls-itemsleft");
	private FButton _controlsItemRightButton = new FButton("player-controls-itemsright");

	public CAnimatedButton _controlsItemNextButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);

	public FLabel _controlsItemNotice = new FLabel("Eurostile_Small", "SETTINGS CAN BE CHANGED AT ANY\nTIME FROM THE OPTIONS MENU");


   	public CPanelItemControls(HUDController hudController, CMenu cmenu)
	{
		_hudController = hudController;
		_cmenu = cmenu;
	}


	public void Build()
	{
		_controlsItemBackButton = _cmenu.BuildBackButton(_controlsItemBackButton, new FButton.ButtonSignalDelegate(HandleControlsItemBackButtonRelease));

		_controlsItemLabel.anchorY = 0;
		_controlsItemLabel.y = 155;
		_controlsItemLabel.color = new CColor("cyan", 1).color;
		
		_controlsItemLeftButton.x = -100;		
		// The choice is applied on press, not on release.
		_controlsItemLeftButton.SignalPress += new FButton.ButtonSignalDelegate(HandleControlsItemLeftButtonOnRelease);
		
		_controlsItemLeftLabel.anchorY = 1;
		_controlsItemLeftLabel.x = -100;
		_controlsItemLeftLabel.y = -155;
		
		_controlsItemRightButton.x = 100;		
		_controlsItemRightButton.SignalPress += new FButton.ButtonSignalDelegate(HandleControlsItemRightButtonOnRelease);		
		
		_controlsItemRightLabel.anchorY = 1;
		_controlsItemRightLabel.x = 100;
		_controlsItemRightLabel.y = -155;		

		_controlsItemNotice.anchorY = 1;
		_controlsItemNotice.y = -215;
		_controlsItemNotice.color = new CColor("green-menu", 1).color;		

		_controlsItemNextButton.anchorX = 1;
		_controlsItemNextButton.anchorY = 0;
		_controlsItemNextButton.scaleX = -1f * Futile.resourceScale;
		// The label is inside the mirrored button, so it is flipped again to read normally.
		_controlsItemNextButton.x = Main._gutterHalfWidth - 385;
		_controlsItemNextButton.y = -Main._gutterHalfHeight + 10;
		_controlsItemNextButton.AddLabel("Aachen_Big", Main.instance.languageManager.GetTextValue("General.Next").ToUpper(), new Color(1,1,1));
		_controlsItemNextButton.label.scaleX = -1f * Futile.resourceScale;
		_controlsItemNextButton.label.anchorX = 0;
		_controlsItemNextButton.label.anchorY = 0;
		_controlsItemNextButton.label.x = -35f;
		_controlsItemNextButton.label.y = -12;
		_controlsItemNextButton.SignalPress += new FButton.ButtonSignalDelegate(_cmenu.HandleMenuButtonPress);
		_controlsItemNextButton.SignalRelease += new FButton.ButtonSignalDelegate(_cmenu.HandleMenuButtonRelease);
		_controlsItemNextButton.SignalReleaseOutside += new FButton.ButtonSignalDelegate(_cmenu.HandleMenuButtonReleaseOutside);
		_controlsItemNextButton.SignalRelease += new FButton.ButtonSignalDelegate(HandleControlsItemNextButtonRelease);

		_controlsItemContainer.x = Main._gutterWidth;

		// For any other _type value the container is not added to any parent.
		if (_cmenu._type == "title") {
			Main._stage.AddChild(_controlsItemContainer);
		} else if (_cmenu._type == "game") {
			_hudController._pauseContainer.AddChild(_controlsItemContainer);
		}
    }

	
	public void Fill()
	{
		UpdateItemButtons();

		_controlsItemContainer.AddChild(_controlsItemBackButton);
		
		_controlsItemContainer.AddChild(_controlsItemLabel);

		_controlsItemContainer.AddChild(_controlsItemLeftLabel);
		_controlsItemContainer.AddChild(_controlsItemLeftButton);
		
		_controlsItemContainer.AddChild(_controlsItemRightLabel);
		_controlsItemContainer.AddChild(_controlsItemRightButton);

		_controlsItemContainer.AddChild(_controlsItemNotice);
		
		_controlsItemContainer.AddChild(_controlsItemNextButton);
	}

	
	private void Empty()
	{		
		_controlsItemContainer.RemoveAllChildren();
	}
	
	public void MoveIn()
	{
		_cmenu._currentMenu = "itemcontrols";
		// Reset because MoveOut_Left leaves the container a gutter height below.
		_controlsItemContainer.y = 0;
		Go.to(_controlsItemContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", 0f));
	}
	
	public void MoveOut_Left()
	{
		// Keeps the children, unlike MoveOut_Right, and moves the container down after the slide
		// so it is out of the way of the next panel.
		Go.to(_controlsItemContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth).onComplete(delegate(AbstractTween tween) {
			_controlsItemContainer.y = -Main._gutterHeight;		
		}));
	}
	
	public void MoveOut_Right()
	{	
		// Empties the container after the slide, so Fill must run again before the next MoveIn.
		Go.to(_controlsItemContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth).onComplete(delegate(AbstractTween tween) {
			Empty();	
		}));
	}
	
	private void HandleControlsItemBackButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIBack();

		MoveOut_Right();
		
		// Returns to whichever flow opened this panel: options, or the new-game aim-controls step.
		if (_cmenu._cpanelOptions._optionsMenu) {
			_cmenu._cpanelOptions.MoveIn();
		} else {
			_cmenu._cpanelAimControls.MoveIn();
		}
	}

	private void HandleControlsItemLeftButtonOnRelease(FButton button)
	{
		CSoundPlayer.PlayUIClick(0.8f);
		PlayerPrefs.SetInt("optionsControlsButtons", 0);
		UpdateItemButtons();
	}

	private void HandleControlsItemRightButtonOnRelease(FButton button)
	{
		CSoundPlayer.PlayUIClick(0.8f);
		PlayerPrefs.SetInt("optionsControlsButtons", 1);
		UpdateItemButtons();
	}

	private void UpdateItemButtons()
	{
		// PlayerPrefs.GetInt gives 0 for a missing key, so the left layout is highlighted by
		// default; any value other than 0 or 1 dims both buttons.
		if (PlayerPrefs.GetInt("optionsControlsButtons") == 1) {
			_controlsItemLeftButton.alpha = 0.5f;
			_controlsItemRightButton.alpha = 1f;
		} else if (PlayerPrefs.GetInt("optionsControlsButtons") == 0) {
			_controlsItemLeftButton.alpha = 1f;
			_controlsItemRightButton.alpha = 0.5f;
		} else {
			_controlsItemLeftButton.alpha = 0.5f;
			_controlsItemRightButton.alpha = 0.5f;
		}

		if (_cmenu._type == "game") {
			// The cast requires the current page to be a CPage_Game whenever _type is "game".
			CPage_Game page = (CPage_Game)Main.instance.Current_Page();	
			page._cplayers[0].InventoryUpdate();			
		}
	}

	private void HandleControlsItemNextButtonRelease(FButton button)
	{
		// Next does nothing when the panel was opened from the options menu.
		if (!_cmenu._cpanelOptions._optionsMenu) {
			CSoundPlayer.PlayUIForward();
			
			MoveOut_Left();
			
			_cmenu._cpanelGarage.Fill();
			_cmenu._cpanelGarage.MoveIn();
		}
	}
}
