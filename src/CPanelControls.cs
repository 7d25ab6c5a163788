/*
 * Builds a menu panel that pages through three control-scheme diagrams, each a sprite with a
 * caption, and slides them sideways with prev and next arrows. Build runs once to place the fixed
 * widgets and park the panel one gutter width to the right. Fill then adds those widgets and a
 * fresh container per scheme, starting on the index saved under optionsControlsComputer. MoveIn
 * pans the panel to x 0 and, on arrival, makes it the current menu with nav set. _controlsCurrent
 * is the shared index both arrow handlers read and advance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class CPanelControls
{
	public CPanelControls(HUDController hudController, CMenu cmenu)
	{
		_cmenu = cmenu;
	}
	
	public void Build()
	{
		_controlsBackButton = _cmenu.BuildBackButton(_controlsBackButton, HandleControlsBackButtonRelease);
		
		_controlsTitleLabel.y = -Main._gutterHalfHeight + 40;
		
		_controlsPrevButton.anchorX = 0;
		_controlsPrevButton.anchorY = 0;
		_controlsPrevButton.x = -Main._gutterHalfWidth + 10;
		_controlsPrevButton.y = -Main._gutterHalfHeight + 10;
		_controlsPrevButton.SignalPress += _cmenu.HandleMenuButtonPress;
		_controlsPrevButton.SignalRelease += _cmenu.HandleMenuButtonRelease;
		_controlsPrevButton.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
		_controlsPrevButton.SignalRelease += HandleControlsPrevButtonRelease;
		
		// A negative x scale mirrors the shared back-arrow sprite so this copy points the other
		// way, at the bottom-right corner.
		_controlsNextButton.scaleX = -1*Futile.resourceScale;
		_controlsNextButton.anchorX = 0;
		_controlsNextButton.anchorY = 0;
		_controlsNextButton.x = Main._gutterHalfWidth - 10;
		_controlsNextButton.y = -Main._gutterHalfHeight + 10;
		_controlsNextButton.SignalPress += _cmenu.HandleMenuButtonPress;
		_controlsNextButton.SignalRelease += _cmenu.HandleMenuButtonRelease;
		_controlsNextButton.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
		_controlsNextButton.SignalRelease += HandleControlsNextButtonRelease;
		
		// Sprites and captions are matched by index in Fill, so a new scheme needs an entry in
		// both lists at the same position.
		_controlsListItems.Add(new FSprite("hud-controls-detail-mouse"));
		_controlsListItems.Add(new FSprite("hud-controls-detail-keyboard"));
		_controlsListItems.Add(new FSprite("hud-controls-detail-controller"));
		
		_controlsListLabels.Add("MOUSE & KEYBOARD");
		_controlsListLabels.Add("KEYBOARD");
		_controlsListLabels.Add("CONTROLLER");
		
		// Starting one gutter width to the right keeps the panel offscreen until MoveIn tweens x
		// to 0.
		_controlsContainer.x = Main._gutterWidth;
		Main._stage.AddChild(_controlsContainer);
		
		NavBuild();
	}
	
	public void NavBuild()
	{
		// Two parallel lists form the nav grid, and the null keeps them index-aligned. Prev and
		// next then both sit at index 1, while back has no partner in the second list.
		_menuNav.Add(new List<FButton>());
		_menuNav.Add(new List<FButton>());
		
		_menuNav[0].Add(_controlsBackButton);
		_menuNav[1].Add(null);
		
		_menuNav[0].Add(_controlsPrevButton);
		_menuNav[1].Add(_controlsNextButton);
	}
	
	public void NavSet()
	{
		_menuNavActive = new Vector2(1, 1);
	}
	
	public void Fill()
	{
		// A new list on each call, because Empty removed the previous containers from the panel.
		// The sprites themselves are reused and added to the new containers.
		_controlsListContainers = new List<FContainer>();
		
		_controlsContainer.AddChild(_controlsBackButton);
		_controlsContainer.AddChild(_controlsTitleLabel);
		_controlsContainer.AddChild(_controlsPrevButton);
		_controlsContainer.AddChild(_controlsNextButton);
		
		// Unity returns 0 for a missing key, so the first scheme shows by default. The value
		// indexes the containers, so it is expected within 0 to 2.
		_controlsCurrent = PlayerPrefs.GetInt("optionsControlsComputer");
		
		for (int i = 0; i < _controlsListItems.Count; i++)
		{
			FContainer item = new FContainer();
			
			FLabel label = new FLabel("Aachen_Big", _controlsListLabels[i].ToUpper());
			_controlsListItems[i].y = 35;
			label.color = new CColor("cyan", 1.0f).color;
			label.anchorY = 0;
			// The third caption sits 20 units higher than the other two.
			if (i == 2) {
				label.y = -240;
			} else {
				label.y = -260;
			}
			
			item.AddChild(_controlsListItems[i]);
			item.AddChild(label);
			
			// Only the saved scheme starts at x 0. The rest wait one gutter width to the right,
			// where the next arrow places incoming items anyway.
			if (i != _controlsCurrent) {
				item.x = Main._gutterWidth;
			}
			_controlsContainer.AddChild(item);
			_controlsListContainers.Add(item);
		}
	}
	
	private void Empty()
	{
		_controlsContainer.RemoveAllChildren();
	}
	
	public void MoveIn()
	{
		Go.to(_controlsContainer, _cmenu._panSpeed, new TweenConfig()
			.floatProp("x", 0, false)
			.onComplete((AbstractTween tween) => {
				// Set only once the pan finishes, so the panel becomes the current menu and gets
				// nav only after it has arrived.
				_cmenu._currentMenu = "controls";
				
				NavSet();
				_cmenu.UpdateNav(true);
				
				return;
			})
		);
	}
	
	public void MoveOut_Right()
	{
		Go.to(_controlsContainer, _cmenu._panSpeed, new TweenConfig()
			.floatProp("x", Main._gutterWidth, false)
			.onComplete((AbstractTween tween) => {
				Empty();
				return;
			})
		);
	}
	
	void HandleControlsBackButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIBack();
		
		// The next arrow leaves items parked at -_gutterWidth. As the container slides right by
		// one gutter width, such an item would end at x 0 and sweep across the view, so every
		// hidden item is moved to the right side first.
		for (int i = 0; i < _controlsListContainers.Count; i++)
		{
			if (i != _controlsCurrent) {
				_controlsListContainers[i].x = Main._gutterWidth;
			}
		}
		
		MoveOut_Right();
		
		_cmenu._cpanelComputer.MoveIn();
	}
	
	public void HandleControlsPrevButtonRelease(FButton button)
	{
		// Steps back with wraparound: with three items and current 0, next becomes 2.
		int next = _controlsListContainers.Count-1;
		if (_controlsCurrent > 0) {
			next = _controlsCurrent-1;
		}
		
		CSoundPlayer.PlayUIClick(0.8f);
		
		// The incoming item starts on the left so it enters from that side while the current one
		// leaves to the right.
		_controlsListContainers[next].x = -Main._gutterWidth;
		
		Go.to(_controlsListContainers[_controlsCurrent], _cmenu._panSpeed, new TweenConfig()
			.floatProp("x", Main._gutterWidth, false)
		);
		Go.to(_controlsListContainers[next], _cmenu._panSpeed, new TweenConfig()
			.floatProp("x", 0, false)
		);
		
		// Updated only after both tweens are started, since they index the old current item.
		_controlsCurrent = next;
	}
	
	public void HandleControlsNextButtonRelease(FButton button)
	{
		// Steps forward with wraparound: with three items and current 2, 3 is not below 3, so next
		// stays 0.
		int next = 0;
		if (_controlsCurrent+1 < _controlsListContainers.Count) {
			next = _controlsCurrent+1;
		}
		
		CSoundPlayer.PlayUIClick(0.8f);
		
		// The incoming item is placed on the right so it enters from there while the current one
		// exits left.
		_controlsListContainers[next].x = Main._gutterWidth;
		
		Go.to(_controlsListContainers[_controlsCurrent], _cmenu._panSpeed, new TweenConfig()
			.floatProp("x", -Main._gutterWidth, false)
		);
		Go.to(_controlsListContainers[next], _cmenu._panSpeed, new TweenConfig()
			.floatProp("x", 0, false)
		);
		
		_controlsCurrent = next;
	}
	
	private CMenu _cmenu;
	
	public CAnimatedButton _controlsBackButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f);
	private FContainer _controlsContainer = new FContainer();
	
	private FLabel _controlsTitleLabel = new FLabel("Aachen_Medium", "CONTROLS");
	
	public CAnimatedButton _controlsPrevButton = new CAnimatedButton(6, "hud-backarrow-small", false, true, 0.08f);
	public CAnimatedButton _controlsNextButton = new CAnimatedButton(6, "hud-backarrow-small", false, true, 0.08f);
	
	private int _controlsCurrent;
	private List<FContainer> _controlsListContainers = new List<FContainer>();
	private List<FSprite> _controlsListItems = new List<FSprite>();
	private List<string> _controlsListLabels = new List<string>();
	
	public List<List<FButton>> _menuNav = new List<List<FButton>>();
	public Vector2 _menuNavActive = new Vector2(1, 1);
}
