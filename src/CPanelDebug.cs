/*
 * Builds a debug panel inside the pause container that flips the PC platform flag or picks a
 * level, wave and difficulty to jump to. All game state is read and written through the current
 * page cast to CPage_Game, so the panel needs that page to be current. The PC buttons set
 * Main._platformPC and restart at the title page. The other buttons cycle the page's skip values,
 * and Go saves them under the continue keys in PlayerPrefs and reloads the game page. Build runs
 * once, Fill adds widgets, and MoveIn and MoveOut_Right pan the container.
 */
using System;

using UnityEngine;

public class CPanelDebug
{
	public CPanelDebug(HUDController hudController, CMenu cmenu)
	{
		_hudController = hudController;
		_cmenu = cmenu;
	}
	
	public void Build()
	{
		_debugBackButton = _cmenu.BuildBackButton(_debugBackButton, HandleDebugBackButtonRelease);
		
		_debugPCLabel.anchorX = 0;
		// Left-anchored at the panel's left margin, so the label and the ON button share one left
		// edge.
		_debugPCLabel.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
		_debugPCLabel.y = 160;
		_debugPCLabel.color = new CColor("cyan", 1f).color;
		
		_debugPCButtonOn.anchorX = 0;
		_debugPCButtonOn.x = -Main._gutterHalfWidth + _cmenu._leftMargin;
		_debugPCButtonOn.y = 100;
		_debugPCButtonOn.AddLabel("Aachen_Big", Main.instance.languageManager.GetTextValue("General.On").ToUpper(), new Color(1,1,1));
		_debugPCButtonOn.label.anchorX = 0;
		_debugPCButtonOn.label.x = 0;
		_debugPCButtonOn.SignalPress += HandleDebugPCButtonOnRelease;
		
		_debugPCButtonOff.anchorX = 0;
		// OFF sits 190 to the right of ON on the same row.
		_debugPCButtonOff.x = -Main._gutterHalfWidth + _cmenu._leftMargin + 190;
		_debugPCButtonOff.y = 100;
		_debugPCButtonOff.AddLabel("Aachen_Big", Main.instance.languageManager.GetTextValue("General.Off").ToUpper(), new Color(1,1,1));
		_debugPCButtonOff.label.anchorX = 0;
		_debugPCButtonOff.label.x = 0;
		_debugPCButtonOff.SignalPress += HandleDebugPCButtonOffRelease;
		
		_menuLevelLabel.anchorX = 0;
		_menuLevelLabel.anchorY = 0;
		_menuLevelLabel.x = -260;
		_menuLevelLabel.y = -100;
		
		_menuLevelButton.anchorX = 0;
		_menuLevelButton.anchorY = 0;
		_menuLevelButton.x = -205;
		_menuLevelButton.y = -115;
		// The label first shows the page's current level; after a press it shows _skipLevel.
		// Right-anchored at x 165, the number hugs the right side of the small button.
		_menuLevelButton.AddLabel("Aachen_Big", ((CPage_Game)Main.instance.Current_Page())._currentLevel.ToString(), new Color(1,1,1));
		_menuLevelButton.label.anchorX = 1;
		_menuLevelButton.label.x = 165;
		_menuLevelButton.SignalPress += _cmenu.HandleMenuButtonPress;
		_menuLevelButton.SignalRelease += _cmenu.HandleMenuButtonRelease;
		_menuLevelButton.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
		_menuLevelButton.SignalRelease += HandleMenuLevelButtonRelease;
		
		_menuWaveLabel.anchorX = 0;
		_menuWaveLabel.anchorY = 0;
		_menuWaveLabel.x = 0;
		_menuWaveLabel.y = -100;
		
		_menuWaveButton.anchorX = 0;
		_menuWaveButton.anchorY = 0;
		_menuWaveButton.x = 20;
		_menuWaveButton.y = -115;
		// Like the level button, this starts with the current wave and switches to _skipWave once
		// pressed.
		_menuWaveButton.AddLabel("Aachen_Big", ((CPage_Game)Main.instance.Current_Page())._currentWave.ToString(), new Color(1,1,1));
		_menuWaveButton.label.anchorX = 1;
		_menuWaveButton.label.x = 165;
		_menuWaveButton.SignalPress += _cmenu.HandleMenuButtonPress;
		_menuWaveButton.SignalRelease += _cmenu.HandleMenuButtonRelease;
		_menuWaveButton.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
		_menuWaveButton.SignalRelease += HandleMenuWaveButtonRelease;
		
		_menuGoButton.anchorX = 0;
		_menuGoButton.anchorY = 0;
		_menuGoButton.x = 235;
		_menuGoButton.y = -115;
		_menuGoButton.AddLabel("Aachen_Big", "GO", new Color(1,1,1));
		_menuGoButton.label.anchorX = 0;
		_menuGoButton.label.x = 0;
		_menuGoButton.SignalPress += _cmenu.HandleMenuButtonPress;
		_menuGoButton.SignalRelease += _cmenu.HandleMenuButtonRelease;
		_menuGoButton.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
		_menuGoButton.SignalRelease += HandleMenuGoButtonRelease;
		
		_menuDifficultyButton.anchorY = 0;
		_menuDifficultyButton.x = 0;
		_menuDifficultyButton.y = -175;
		// Maps difficulty 1 to 4 onto names; any other value adds no label.
		switch (((CPage_Game)Main.instance.Current_Page())._currentDifficulty)
		{
		case 1:
			_menuDifficultyButton.AddLabel("Aachen_Big", "NORMAL", new Color(1,1,1));
			break;
		case 2:
			_menuDifficultyButton.AddLabel("Aachen_Big", "HARD", new Color(1,1,1));
			break;
		case 3:
			_menuDifficultyButton.AddLabel("Aachen_Big", "HELL", new Color(1,1,1));
			break;
		case 4:
			_menuDifficultyButton.AddLabel("Aachen_Big", "CHAOS", new Color(1,1,1));
			break;
		}
		_menuDifficultyButton.SignalPress += _cmenu.HandleMenuButtonPress;
		_menuDifficultyButton.SignalRelease += _cmenu.HandleMenuButtonRelease;
		_menuDifficultyButton.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
		_menuDifficultyButton.SignalRelease += HandleMenuDifficultyButtonRelease;
		
		// Parked one gutter width to the right until MoveIn pans it to x 0.
		_menuSkipContainer.x = Main._gutterWidth;
		
		// Dims whichever option is inactive to half alpha. Either choice leaves for the title
		// page, so this state is set only here.
		UpdatePCButtons();
		
		// Unlike the other panels here, which go on Main._stage, this one is added to the pause
		// container.
		_hudController._pauseContainer.AddChild(_menuSkipContainer);
	}
	
	
	public void Fill()
	{
		_menuSkipContainer.AddChild(_debugBackButton);
		_menuSkipContainer.AddChild(_debugPCLabel);
		_menuSkipContainer.AddChild(_debugPCButtonOn);
		_menuSkipContainer.AddChild(_debugPCButtonOff);
		_menuSkipContainer.AddChild(_menuLevelLabel);
		_menuSkipContainer.AddChild(_menuLevelButton);
		_menuSkipContainer.AddChild(_menuWaveLabel);
		_menuSkipContainer.AddChild(_menuWaveButton);
		_menuSkipContainer.AddChild(_menuDifficultyButton);
		_menuSkipContainer.AddChild(_menuGoButton);
	}
	
	private void Empty()
	{
		_menuSkipContainer.RemoveAllChildren();
	}
	
	public void MoveIn()
	{
		// Set immediately rather than after the tween, and this panel sets no nav position on
		// arrival.
		_cmenu._currentMenu = "debug";
		
		Go.to(_menuSkipContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", 0, false));
	}
	
	public void MoveOut_Right()
	{
		Go.to(_menuSkipContainer, _cmenu._panSpeed, new TweenConfig()
			.floatProp("x", Main._gutterWidth, false)
			.onComplete((AbstractTween tween) => {
				Empty();
				return;
			})
		);
	}
	
	private void HandleDebugBackButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIBack();
		
		_cmenu.Social_Show();
		
		MoveOut_Right();
		
		// The slide out and the main panel's slide in start together.
		_cmenu._cpanelMain.MoveIn();
	}
	
	private void HandleDebugPCButtonOnRelease(FButton button)
	{
		Main._platformPC = true;
		
		DebugExit();
	}
	
	private void HandleDebugPCButtonOffRelease(FButton button)
	{
		Main._platformPC = false;
		
		DebugExit();
	}
	
	private void DebugExit()
	{
		// Looping sounds are stopped and the stage cleared before the page change, so the title
		// page starts from an empty stage.
		FSoundManager.StopLoopAll();
		Main.instance.Stage_Clear();
		
		Main.instance.GoToPage(PageType.CPage_Title);
	}
	
	private void UpdatePCButtons()
	{
		if (Main._platformPC) {
			_debugPCButtonOn.alpha = 1.0f;
			_debugPCButtonOff.alpha = 0.5f;
		} else {
			_debugPCButtonOn.alpha = 0.5f;
			_debugPCButtonOff.alpha = 1.0f;
		}
	}
	
	private void HandleMenuLevelButtonRelease(FButton button)
	{		
		CSoundPlayer.PlayUIClick(0.8f);
		
		((CPage_Game)Main.instance.Current_Page())._skipLevel++;
		// Cycles through 1 to 5: from 5 the increment gives 6, which wraps to 1.
		if (((CPage_Game)Main.instance.Current_Page())._skipLevel > 5) {
			((CPage_Game)Main.instance.Current_Page())._skipLevel = 1;
		}
		_menuLevelButton.label.text = ((CPage_Game)Main.instance.Current_Page())._skipLevel.ToString();
		
		// The wave is also brought into 1 to 5 and its label refreshed, so after a level press
		// both buttons show skip values.
		if (((CPage_Game)Main.instance.Current_Page())._skipWave > 5) {
			((CPage_Game)Main.instance.Current_Page())._skipWave = 1;
		}
		_menuWaveButton.label.text = ((CPage_Game)Main.instance.Current_Page())._skipWave.ToString();
	}
	
	private void HandleMenuWaveButtonRelease(FButton button)
	{		
		CSoundPlayer.PlayUIClick(0.8f);
		
		((CPage_Game)Main.instance.Current_Page())._skipWave++;
		// Same 1 to 5 cycle as the level button.
		if (((CPage_Game)Main.instance.Current_Page())._skipWave > 5) {
			((CPage_Game)Main.instance.Current_Page())._skipWave = 1;
		}
		_menuWaveButton.label.text = ((CPage_Game)Main.instance.Current_Page())._skipWave.ToString();
	}
	
	private void HandleMenuDifficultyButtonRelease(FButton button)
	{		
		CSoundPlayer.PlayUIClick(0.8f);
		
		((CPage_Game)Main.instance.Current_Page())._skipDifficulty++;
		// Cycles through 1 to 4, so CHAOS wraps back to NORMAL, and the switch below has a case
		// for each of those values.
		if (((CPage_Game)Main.instance.Current_Page())._skipDifficulty > 4) {
			((CPage_Game)Main.instance.Current_Page())._skipDifficulty = 1;
		}
		switch (((CPage_Game)Main.instance.Current_Page())._skipDifficulty)
		{		
		case 1:
			_menuDifficultyButton.label.text = "NORMAL";
			break;
		case 2:
			_menuDifficultyButton.label.text = "HARD";
			break;
		case 3:
			_menuDifficultyButton.label.text = "HELL";
			break;
		case 4:
			_menuDifficultyButton.label.text = "CHAOS";
			break;
		}
	}
	
	private void HandleMenuGoButtonRelease(FButton button)
	{
		FSoundManager.StopLoopAll();
		
		CSoundPlayer.PlayUIClick(0.8f);
		
		// Writes a continue record starting at time 0 with the chosen level, wave and difficulty,
		// for the reloaded game page to read.
		PlayerPrefs.SetInt("playerContinue", 1);
		PlayerPrefs.SetInt("playerDoContinue", 1);
		PlayerPrefs.SetFloat("playerContinueTime", 0);
		PlayerPrefs.SetInt("playerContinueLevel", ((CPage_Game)Main.instance.Current_Page())._skipLevel);
		PlayerPrefs.SetInt("playerContinueWave", ((CPage_Game)Main.instance.Current_Page())._skipWave);
		PlayerPrefs.SetInt("playerContinueDifficulty", ((CPage_Game)Main.instance.Current_Page())._skipDifficulty);
		
		// After the stage is cleared, _isPaused is reset on the page that is still current, before
		// GoToPage loads the game page again.
		Main.instance.Stage_Clear();
		
		((CPage_Game)Main.instance.Current_Page())._isPaused = false;
		
		Main.instance.GoToPage(PageType.CPage_Game);
	}
	
	private HUDController _hudController;
	private CMenu _cmenu;
	
	private FContainer _menuSkipContainer = new FContainer();
	
	private CAnimatedButton _debugBackButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f);
	/// <summary>
	/// These initializers read Main.instance.languageManager, so the panel must be created after
	/// that manager exists.
	/// </summary>
	private FLabel _menuLevelLabel = new FLabel("Aachen_Medium", Main.instance.languageManager.GetTextValue("General.Level").ToUpper());
	private FLabel _menuWaveLabel = new FLabel("Aachen_Medium", Main.instance.languageManager.GetTextValue("General.Wave").ToUpper());
	private FButton _menuLevelButton = new FButton("hud-button-blank-small");
	private FButton _menuWaveButton = new FButton("hud-button-blank-small");
	private FButton _menuDifficultyButton = new FButton("hud-button-blank");
	private FButton _menuGoButton = new FButton("hud-button-blank-small");
	
	private FLabel _debugPCLabel = new FLabel("Aachen_Medium", "PC VERSION");
	private FButton _debugPCButtonOn = new FButton("hud-button-blank-small");
	private FButton _debugPCButtonOff = new FButton("hud-button-blank-small");
}
