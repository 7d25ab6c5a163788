/*
 * Shows a set of instruction pages inside one container that slides in and out sideways with Go
 * tweens. Build wires the buttons, creates the page sprites (one on PC, five otherwise) and parks
 * the container a gutter width to the right; Fill must then add the children for the current
 * context before MoveIn slides the container to x = 0. Behaviour branches on whether the new-game
 * flow is active: there, Prev stops at the first page, and Next on the last page or Skip hands off
 * to another panel instead of wrapping. A page is shown at x = 0 and hidden at plus or minus the
 * gutter width, and _howtoplayCurrent indexes the shown one.
 */
using System.Collections.Generic;
using UnityEngine;

public class CPanelHowToPlay 
{
	private CMenu _cmenu;
	
	private FContainer _howtoplayContainer = new FContainer();	

	public CAnimatedButton _howtoplayBackButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);

	public CAnimatedButton _howtoplayPrevButton = new CAnimatedButton(6, "hud-backarrow-small", false, true, 0.08f, 0, string.Empty);

	/// <summary>
	/// Uses the same small arrow art as the Prev button; Build mirrors it with a negative scaleX so
	/// it points the other way.
	/// </summary>
	public CAnimatedButton _howtoplayNextButton = new CAnimatedButton(6, "hud-backarrow-small", false, true, 0.08f, 0, string.Empty);

	private List<FSprite> _howtoplayListItems = new List<FSprite>();
		
	/// <summary>
	/// Index into _howtoplayListItems of the page sitting at x = 0; every other page is kept
	/// off-screen.
	/// </summary>
	private int _howtoplayCurrent;

	private FButton _howtoplaySkipButton = new FButton("hud-button-blank-small");
			
	/// <summary>
	/// Rows of buttons for directional navigation; a null entry marks an empty cell in the grid.
	/// </summary>
	public List<List<FButton>> _menuNav = new List<List<FButton>>();

	/// <summary>
	/// Selected cell in _menuNav, set by NavSet; in the new-game grid, element 1 of row 1 is the
	/// Next button.
	/// </summary>
	public Vector2 _menuNavActive = new Vector2(1, 1);
		
	public CPanelHowToPlay(HUDController hudController, CMenu cmenu)
	{
		_cmenu = cmenu;
	}

	public void Build()
	{
		_howtoplayBackButton = _cmenu.BuildBackButton(_howtoplayBackButton, new FButton.ButtonSignalDelegate(HandleHowToPlayBackButtonRelease));
		
		_howtoplayPrevButton.anchorX = 0;
		_howtoplayPrevButton.anchorY = 0;
		_howtoplayPrevButton.x = -Main._gutterHalfWidth + 10;
		_howtoplayPrevButton.y = -Main._gutterHalfHeight + 10;
		_howtoplayPrevButton.SignalPress += new FButton.ButtonSignalDelegate(_cmenu.HandleMenuButtonPress);
		_howtoplayPrevButton.SignalRelease += new FButton.ButtonSignalDelegate(_cmenu.HandleMenuButtonRelease);
		_howtoplayPrevButton.SignalReleaseOutside += new FButton.ButtonSignalDelegate(_cmenu.HandleMenuButtonReleaseOutside);
		_howtoplayPrevButton.SignalRelease += new FButton.ButtonSignalDelegate(HandleHowToPlayPrevButtonRelease);

		// Negative scaleX flips the arrow art, and the factor keeps the button at the resource
		// scale.
		_howtoplayNextButton.scaleX = -1f * Futile.resourceScale;
		_howtoplayNextButton.anchorX = 0;
		_howtoplayNextButton.anchorY = 0;
		_howtoplayNextButton.x = Main._gutterHalfWidth - 10;
		_howtoplayNextButton.y = -Main._gutterHalfHeight + 10;
		_howtoplayNextButton.SignalPress += new FButton.ButtonSignalDelegate(_cmenu.HandleMenuButtonPress);
		_howtoplayNextButton.SignalRelease += new FButton.ButtonSignalDelegate(_cmenu.HandleMenuButtonRelease);
		_howtoplayNextButton.SignalReleaseOutside += new FButton.ButtonSignalDelegate(_cmenu.HandleMenuButtonReleaseOutside);
		_howtoplayNextButton.SignalRelease += new FButton.ButtonSignalDelegate(HandleHowToPlayNextButtonRelease);
		
		_howtoplaySkipButton.y = -Main._gutterHalfHeight + 35; 
		_howtoplaySkipButton.AddLabel("Aachen_Big", "SKIP", new Color(1,1,1));
		_howtoplaySkipButton.SignalPress += new FButton.ButtonSignalDelegate(_cmenu.HandleMenuButtonPress);
		_howtoplaySkipButton.SignalRelease += new FButton.ButtonSignalDelegate(_cmenu.HandleMenuButtonRelease);
		_howtoplaySkipButton.SignalReleaseOutside += new FButton.ButtonSignalDelegate(_cmenu.HandleMenuButtonReleaseOutside);	
		_howtoplaySkipButton.SignalRelease += new FButton.ButtonSignalDelegate(HandleHowToPlaySkipButtonRelease);

		_howtoplayCurrent = 0;
		// Replacing the list means a second Build starts from no pages rather than appending to
		// the old ones.
		_howtoplayListItems = new List<FSprite>();

		if (Main._platformPC) {			
			_howtoplayListItems.Add(new FSprite("comic-controls-1"));
		} else {
			for (int i = 1; i <= 5; i ++) {
				FSprite sprite = new FSprite("comic-howtoplay-" + i);	
				_howtoplayListItems.Add(sprite);
			}
		}
		    
		// Starts off-screen to the right; MoveIn tweens it to 0.
		_howtoplayContainer.x = Main._gutterWidth;
	
		Main._stage.AddChild(_howtoplayContainer);
	}
	
	public void NavBuild()
	{
		_menuNav = new List<List<FButton>>();
		
		// New-game grid: row 0 holds Back and Next, row 1 holds an empty cell and Next.
		if (_cmenu._cpanelNewGame._newgameMenu) { // HTP but in the begining of the game
			_menuNav.Add(new List<FButton>());
			_menuNav.Add(new List<FButton>());
			_menuNav[0].Add(_howtoplayBackButton);
			_menuNav[1].Add(null);
			_menuNav[0].Add(_howtoplayNextButton);
			_menuNav[1].Add(_howtoplayNextButton);
		} else {
			_menuNav.Add(new List<FButton>());
			_menuNav[0].Add(_howtoplayBackButton);
		}
	}
	
	public void NavSet()
	{
		if (_cmenu._cpanelNewGame._newgameMenu) { // HTP but in the begining of the game
			_menuNavActive = new Vector2(1, 1);
		} else {
			_menuNavActive = new Vector2(0, 0);
		}
	}
	
	public void Fill()
	{
		NavBuild();

		_howtoplayContainer.AddChild(_howtoplayBackButton);
		
		
		
		// The new-game flow always restarts at the first page; elsewhere the last viewed page is
		// kept.
		if (_cmenu._cpanelNewGame._newgameMenu) {
			_howtoplayCurrent = 0;
		}
			
		for (int i = 0; i < _howtoplayListItems.Count; i ++) {			
			if (i != _howtoplayCurrent) {
				_howtoplayListItems[i].x = Main._gutterWidth;
			} else {
				_howtoplayListItems[i].x = 0;
			}	
			// A page taller than the gutter height minus 80 is bottom-anchored 10 above the bottom
			// edge and shrunk to fit, e.g. gutter height 640 and page height 700 gives scale ×
			// 560/700 = 0.8.
			if (_howtoplayListItems[i].height > Main._gutterHeight - 80f) {
				_howtoplayListItems[i].anchorY = 0;
				_howtoplayListItems[i].y = -Main._gutterHalfHeight + 10f;
				_howtoplayListItems[i].scale *= (Main._gutterHeight - 80f) / _howtoplayListItems[i].height;
			}	
			_howtoplayContainer.AddChild(_howtoplayListItems[i]);		
		}
		
		if (!Main._platformPC) {		
			_howtoplayContainer.AddChild(_howtoplayPrevButton);
		}
		
		// On PC there is only one page, so Next is added only in the new-game flow, where it
		// continues to the next panel.
		if (!Main._platformPC || _cmenu._cpanelNewGame._newgameMenu) {				
			_howtoplayContainer.AddChild(_howtoplayNextButton);
		}
				
		if (_cmenu._cpanelNewGame._newgameMenu) {
			// Dimmed because the new-game flow starts on page 0, where Prev does nothing.
			_howtoplayPrevButton.alpha = 0.5f;	
			if (!Main._platformPC) {			
				_howtoplayContainer.AddChild(_howtoplaySkipButton);
			}
		} else {
			_howtoplayPrevButton.alpha = 1f;
		}
	}
	
	private void Empty()
	{
		_howtoplayContainer.RemoveAllChildren();
	}

	public void MoveIn()
	{		
		// The current menu and the navigation are set only after the slide finishes.
		Go.to(_howtoplayContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", 0f).onComplete(delegate(AbstractTween tween) {
			_cmenu._currentMenu = "howtoplay";
			NavSet();
			_cmenu.UpdateNav(true);
		}));	
	}

	public void MoveOut_Right()
	{		
		Go.to(_howtoplayContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth).onComplete(delegate(AbstractTween tween) {
			Empty();
		}));
	}

	private void HandleHowToPlayBackButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIBack();

		// Hidden pages go back to the right edge so a later Fill or Next starts from a known
		// layout.
		for (int i = 0; i < _howtoplayListItems.Count; i ++) {			
			if (i != _howtoplayCurrent) {
				_howtoplayListItems[i].x = Main._gutterWidth;
			}			
		}
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so a first-time player is treated as
		// having no games.
		if (!_cmenu._cpanelNewGame._newgameMenu || PlayerPrefs.GetInt("playerGameCount") == 0) {
			_cmenu.Gray_FadeOut();
			_cmenu.Social_Show();
		}
		
		MoveOut_Right();
		
		// With prior games the new-game panel comes back; otherwise the main panel does.
		if (_cmenu._cpanelNewGame._newgameMenu && PlayerPrefs.GetInt("playerGameCount") > 0) {			
			_cmenu._cpanelNewGame.MoveIn();
		} else {
			_cmenu._cpanelMain.MoveIn();
		}		
	}

	public void HandleHowToPlayPrevButtonRelease(FButton button)
	{	
		// Outside the new-game flow Prev wraps, e.g. with 5 pages on page 0 it goes to page 4;
		// inside it, Prev does nothing on page 0.
		if ((_cmenu._cpanelNewGame._newgameMenu && _howtoplayCurrent > 0) || !_cmenu._cpanelNewGame._newgameMenu) {
			int i = _howtoplayListItems.Count - 1;
			
			if (_howtoplayCurrent > 0) {
				i = _howtoplayCurrent - 1;
			}

			CSoundPlayer.PlayUIClick(0.8f);

			// The incoming page is placed on the left so it slides in while the current page
			// slides out to the right.
			_howtoplayListItems[i].x = -Main._gutterWidth;

			Go.to(_howtoplayListItems[_howtoplayCurrent], _cmenu._panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth));
			Go.to(_howtoplayListItems[i], _cmenu._panSpeed, new TweenConfig().floatProp("x", 0));

			_howtoplayCurrent = i;
		}
		
		if (_cmenu._cpanelNewGame._newgameMenu && _howtoplayCurrent == 0) {
			_howtoplayPrevButton.alpha = 0.5f;	
		}
	}

	public void HandleHowToPlayNextButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIClick(0.8f);
		
		// Next on the last page of the new-game flow slides the whole container left and opens the
		// next setup panel instead of wrapping.
		if (_cmenu._cpanelNewGame._newgameMenu && _howtoplayCurrent + 1 >= _howtoplayListItems.Count) {
			
			for (int i = 0; i < _howtoplayListItems.Count; i ++) {			
				if (i != _howtoplayCurrent) {
					// The other pages move to the left edge so they stay out of view as the
					// container leaves to the left.
					_howtoplayListItems[i].x = -Main._gutterWidth;
				}			
			}
			
			Go.to(_howtoplayContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth));
	
			if (Main._platformPC) {		
				_cmenu._cpanelNewGame.Fill();
				_cmenu._cpanelNewGame.MoveIn();
			} else {
				_cmenu._cpanelAimControls.Fill();
				_cmenu._cpanelAimControls.MoveIn();
			}
		} else {		
			// Wraps to page 0 after the last page; the incoming page starts on the right and
			// slides in.
			int i = 0;
			
			if (_howtoplayCurrent + 1 < _howtoplayListItems.Count) {
				i = _howtoplayCurrent + 1;
			}

			_howtoplayListItems[i].x = Main._gutterWidth;

			Go.to(_howtoplayListItems[_howtoplayCurrent], _cmenu._panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth));
			Go.to(_howtoplayListItems[i], _cmenu._panSpeed, new TweenConfig().floatProp("x", 0));

			_howtoplayCurrent = i;
			
			// Restores the full Prev look once there is a page to go back to.
			if (_cmenu._cpanelNewGame._newgameMenu && _howtoplayCurrent > 0) {
				_howtoplayPrevButton.alpha = 1f;
			}
		}
	}

	/// <summary>
	/// Does the same hand-off as Next on the last page, but from any page.
	/// </summary>
	private void HandleHowToPlaySkipButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIClick(0.8f);
			
		for (int i = 0; i < _howtoplayListItems.Count; i ++) {			
			if (i != _howtoplayCurrent) {
				_howtoplayListItems[i].x = -Main._gutterWidth;
			}			
		}
		
		Go.to(_howtoplayContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth));

		if (Main._platformPC) {		
			_cmenu._cpanelNewGame.Fill();
			_cmenu._cpanelNewGame.MoveIn();
		} else {
			_cmenu._cpanelAimControls.Fill();
			_cmenu._cpanelAimControls.MoveIn();
		}
	}
}
