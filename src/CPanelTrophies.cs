/*
 * Shows the trophy grid on two pages, with half of the trophy list on each page, plus a name and
 * description readout and prev and next arrows that swap pages. Build runs once to place the fixed
 * widgets, wire the arrows and put the container on the stage off-screen to the right. Fill
 * rebuilds both pages' buttons and nav grids from _cmenu._ctrophiesController on every call, and
 * MoveIn slides the panel in and gives CMenu the grid for the current page. _trophiesCurrent, 1 or
 * 2, is the shared state that decides which page container sits at x 0 and which nav grid is live.
 */
using System.Collections.Generic;

public class CPanelTrophies
{
	private CMenu _cmenu;
	private FContainer _trophiesContainer = new FContainer();

	/// <summary>
	/// Build replaces this with the result of BuildBackButton; prev and next share one arrow art,
	/// and next is mirrored in Build.
	/// </summary>
	public CAnimatedButton _trophiesBackButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);
	public CAnimatedButton _trophiesPrevButton = new CAnimatedButton(6, "hud-backarrow-small", false, true, 0.08f, 0, string.Empty);
	public CAnimatedButton _trophiesNextButton = new CAnimatedButton(6, "hud-backarrow-small", false, true, 0.08f, 0, string.Empty);

	/// <summary>
	/// Page shown, 1 or 2; it is kept between visits, so the panel reopens on the last page viewed.
	/// </summary>
	private int _trophiesCurrent = 1;

	/// <summary>
	/// One container per page; the hidden one is parked a gutter width to either side.
	/// </summary>
	private FContainer _trophiesContainerList1 = new FContainer();
	private FContainer _trophiesContainerList2 = new FContainer();

	private FLabel _trophiesName = new FLabel("Aachen_Medium", string.Empty);
	private FLabel _trophiesMessage = new FLabel("Eurostile_Small", "CLICK A TROPHY TO SEE ITS DESCRIPTION");
	private FLabel _trophiesMessage2 = new FLabel("Eurostile_Small", "GET THEM ALL TO UNLOCK A MYSTERY VEHICLE!");

	/// <summary>
	/// Every trophy button from both pages in trophy order, so a button's list index equals its
	/// _dataInt.
	/// </summary>
	private List<FButton> _trophiesButtons = new List<FButton>();

	/// <summary>
	/// Fill points this at _menuNav1 or _menuNav2, replacing the small grid built by NavBuild.
	/// </summary>
	public List<List<FButton>> _menuNav = new List<List<FButton>>();
	public List<List<FButton>> _menuNav1 = new List<List<FButton>>();
	public List<List<FButton>> _menuNav2 = new List<List<FButton>>();
	public UnityEngine.Vector2 _menuNavActive = new UnityEngine.Vector2(0, 0);

	// ================= TROPHIES PANEL ======================
	public CPanelTrophies(HUDController hudController, CMenu cmenu)
	{
		_cmenu = cmenu;
	}

	public void Build()
	{
		// BACK
		_trophiesBackButton = _cmenu.BuildBackButton(_trophiesBackButton, HandleTrophiesBackButtonRelease);

		// MESSAGE
		_trophiesName.y = 245f;
		_trophiesName.color = new CColor("cyan", 1f).color;

		// MESSAGE
		_trophiesMessage.y = 210f;

		// MESSAGE2
		_trophiesMessage2.y = 185f;
		_trophiesMessage2.color = new CColor("green-menu", 1f).color;

		// PREVIOUS
		_trophiesPrevButton.anchorX = 0f;
		_trophiesPrevButton.anchorY = 0f;
		// Anchored at 0,0 and inset 10 from the bottom-left corner.
		_trophiesPrevButton.x = -Main._gutterHalfWidth + 10;
		_trophiesPrevButton.y = -Main._gutterHalfHeight + 10;
		_trophiesPrevButton.SignalPress += _cmenu.HandleMenuButtonPress;
		_trophiesPrevButton.SignalRelease += _cmenu.HandleMenuButtonRelease;
		_trophiesPrevButton.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
		_trophiesPrevButton.SignalRelease += HandleTrophiesPrevButtonRelease;

		// NEXT
		_trophiesNextButton.scaleX = -1f * Futile.resourceScale;
		// Because of the negative scaleX above, anchor 0 makes the arrow extend left from x, which
		// puts it inset 10 from the bottom-right corner.
		_trophiesNextButton.anchorX = 0f;
		_trophiesNextButton.anchorY = 0f;
		_trophiesNextButton.x = Main._gutterHalfWidth - 10;
		_trophiesNextButton.y = -Main._gutterHalfHeight + 10;
		_trophiesNextButton.SignalPress += _cmenu.HandleMenuButtonPress;
		_trophiesNextButton.SignalRelease += _cmenu.HandleMenuButtonRelease;
		_trophiesNextButton.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
		_trophiesNextButton.SignalRelease += HandleTrophiesNextButtonRelease;

		// Starts one gutter width to the right, off-screen, until MoveIn slides it to 0.
		_trophiesContainer.x = Main._gutterWidth;

		Main._stage.AddChild(_trophiesContainer);

		NavBuild();
	}

	public void NavBuild()
	{
		// Two columns: back above prev on the left, and a null gap above next on the right.
		_menuNav.Add(new List<FButton>());
		_menuNav.Add(new List<FButton>());

		_menuNav[0].Add(_trophiesBackButton);
		_menuNav[1].Add(null);
		_menuNav[0].Add(_trophiesPrevButton);
		_menuNav[1].Add(_trophiesNextButton);
	}

	public void NavSet()
	{
		_menuNavActive = new UnityEngine.Vector2(0, 0);
	}

	public void Fill()
	{
		// LISTS
		_trophiesButtons = new List<FButton>();
		// Clears the pages and rebuilds the grids so that repeated Fill calls do not stack old
		// buttons.
		_trophiesContainerList1.RemoveAllChildren();
		_trophiesContainerList2.RemoveAllChildren();
		// Five columns match the five grid positions; row 0 holds the back button in column 0 and
		// null in the others.
		_menuNav1 = new List<List<FButton>>();
		_menuNav1.Add(new List<FButton>());
		_menuNav1.Add(new List<FButton>());
		_menuNav1.Add(new List<FButton>());
		_menuNav1.Add(new List<FButton>());
		_menuNav1.Add(new List<FButton>());

		_menuNav2 = new List<List<FButton>>();
		_menuNav2.Add(new List<FButton>());
		_menuNav2.Add(new List<FButton>());
		_menuNav2.Add(new List<FButton>());
		_menuNav2.Add(new List<FButton>());
		_menuNav2.Add(new List<FButton>());

		_menuNav1[0].Add(_trophiesBackButton);
		_menuNav1[1].Add(null);
		_menuNav1[2].Add(null);
		_menuNav1[3].Add(null);
		_menuNav1[4].Add(null);

		_menuNav2[0].Add(_trophiesBackButton);
		_menuNav2[1].Add(null);
		_menuNav2[2].Add(null);
		_menuNav2[3].Add(null);
		_menuNav2[4].Add(null);

		_trophiesContainer.AddChild(_trophiesBackButton);
		_trophiesContainer.AddChild(_trophiesName);
		_trophiesContainer.AddChild(_trophiesMessage);
		_trophiesContainer.AddChild(_trophiesMessage2);

		_trophiesContainer.AddChild(_trophiesPrevButton);
		_trophiesContainer.AddChild(_trophiesNextButton);

		// Integer half: with 21 trophies, page 1 gets 10 and page 2 gets 11.
		int trophiesListCount = _cmenu._ctrophiesController._trophiesListName.Count;
		int trophiesListCount2 = _cmenu._ctrophiesController._trophiesListName.Count / 2;

		// LIST1 BUTTONS
		// Start Count
		int trophiesButtonsC = 2;
		// Five per row: gridX runs from -2 to 2 and maps to nav column gridX+2. Each row after the
		// first lowers trophiesButtonsC, so y is 110, 0, -110 for rows 0, 1, 2; trophy 7 has gridX
		// 0 in row 1, so it lands at x 0, y 0.
		for(int i = 0; i < trophiesListCount2; i++)
		{
			var gridX = (i % 5) - 2;
			if(i > 0 && gridX == -2)
			{
				trophiesButtonsC -= 1;
			}

			// The art name comes from the trophy name in lower case with spaces turned to hyphens,
			// so Big Air becomes trophy-big-air.
			var trophiesButton1 = new FButton("trophy-" + _cmenu._ctrophiesController._trophiesListName[i].ToLower().Replace(" ","-"));

			// Global trophy index, used by the release handler to look up the name, description
			// and counts.
			trophiesButton1._dataInt = i;

			trophiesButton1.SignalRelease += HandleTrophiesButtonRelease;

			// Locked trophies are drawn at quarter alpha but still respond to release.
			if(!_cmenu._ctrophiesController.IsTrophyUnlocked(i))
			{
				trophiesButton1.alpha = 0.25f;
			}

			_trophiesButtons.Add(trophiesButton1);

			_menuNav1[gridX + 2].Add(trophiesButton1);

			trophiesButton1.x = gridX * 110;
			trophiesButton1.y = (trophiesButtonsC - 1) * 110;

			_trophiesContainerList1.AddChild(trophiesButton1);
		}

		// LIST2 BUTTONS
		// Start Count
		trophiesButtonsC = 2;
		// Page 2 repeats the layout with indices offset by the half count, so its first trophy
		// again sits top-left.
		for(int i = trophiesListCount2; i < trophiesListCount; i++)
		{
			var gridX = ((i - trophiesListCount2) % 5) - 2;
			if(i > trophiesListCount2 && gridX == -2)
			{
				trophiesButtonsC -= 1;
			}

			var trophiesButton2 = new FButton("trophy-" + _cmenu._ctrophiesController._trophiesListName[i].ToLower().Replace(" ","-"));

			trophiesButton2._dataInt = i;

			trophiesButton2.SignalRelease += HandleTrophiesButtonRelease;

			if(!_cmenu._ctrophiesController.IsTrophyUnlocked(i))
			{
				trophiesButton2.alpha = 0.25f;
			}

			_trophiesButtons.Add(trophiesButton2);

			_menuNav2[gridX + 2].Add(trophiesButton2);

			trophiesButton2.x = gridX * 110;
			trophiesButton2.y = (trophiesButtonsC - 1) * 110;

			_trophiesContainerList2.AddChild(trophiesButton2);
		}

		// Bottom row: prev under column 0 and next under column 1. Columns holding fewer trophies
		// are shorter, so this row's index can differ from column to column.
		_menuNav1[0].Add(_trophiesPrevButton);
		_menuNav1[1].Add(_trophiesNextButton);
		_menuNav1[2].Add(null);
		_menuNav1[3].Add(null);
		_menuNav1[4].Add(null);

		_menuNav2[0].Add(_trophiesPrevButton);
		_menuNav2[1].Add(_trophiesNextButton);
		_menuNav2[2].Add(null);
		_menuNav2[3].Add(null);
		_menuNav2[4].Add(null);

		// The live grid follows the current page, and the hidden page is parked off-screen to the
		// right.
		if(_trophiesCurrent == 1)
		{
			_menuNav = _menuNav1;
			_trophiesContainerList2.x = Main._gutterWidth;
		}
		else
		{
			_menuNav = _menuNav2;
			_trophiesContainerList1.x = Main._gutterWidth;
		}

		_trophiesContainer.AddChild(_trophiesContainerList1);
		_trophiesContainer.AddChild(_trophiesContainerList2);
	}

	private void Empty()
	{
		_trophiesContainer.RemoveAllChildren();
	}

	public void MoveIn()
	{
		Go.to(_trophiesContainer, _cmenu._panSpeed, new TweenConfig().
		      floatProp("x", 0, false).
		      onComplete(delegate(AbstractTween tween) {
					_cmenu._currentMenu = "trophies";
					NavSet();
					// Selects the grid for the current page again, alongside NavSet's reset to (0,
					// 0).
					if(_trophiesCurrent == 1)
						_menuNav = _menuNav1;
					else
						_menuNav = _menuNav2;
					_cmenu.UpdateNav(true);
				}));
	}

	public void MoveOut_Right()
	{
		// The gray fade starts at once, while the slide and Empty wait for the tween.
		_cmenu.Gray_FadeOut();
		Go.to(_trophiesContainer, _cmenu._panSpeed, new TweenConfig().
		      floatProp("x", Main._gutterWidth, false).
		      onComplete(delegate(AbstractTween tween) {
					Empty();
				}));
	}

	private void HandleTrophiesButtonRelease(FButton button)
	{
		// Resets every button, putting locked ones back to 0.25 alpha and all back to scale 1,
		// which undoes the previous selection; the list index serves as the trophy index because
		// Fill adds buttons in trophy order.
		for(int i = 0; i < _trophiesButtons.Count; i++)
		{
			if(!_cmenu._ctrophiesController.IsTrophyUnlocked(i))
			{
				_trophiesButtons[i].alpha = 0.25f;
			}
			_trophiesButtons[i].scale = 1.0f;
		}

		_trophiesName.text = _cmenu._ctrophiesController._trophiesListName[button._dataInt].ToUpper();
		_trophiesMessage.text = _cmenu._ctrophiesController._trophiesListDesc[button._dataInt].ToUpper();

		// Progress is appended only for multi-step trophies not yet complete, so a stored count of
		// 3 with a target of 10 appends (3/10).
		if(CryptoPlayerPrefs.GetInt("trophyCount" + button._dataInt) < _cmenu._ctrophiesController._trophiesListCount[button._dataInt] && _cmenu._ctrophiesController._trophiesListCount[button._dataInt] > 1)
		{
			_trophiesMessage.text += "  (" + CryptoPlayerPrefs.GetInt("trophyCount" + button._dataInt) + "/" + _cmenu._ctrophiesController._trophiesListCount[button._dataInt] + ")";
		}

		// The selected button goes to full alpha even when locked, is drawn above its neighbours
		// and bounces to scale 1.5 over 0.25 s.
		button.alpha = 1.0f;
		button.MoveToFront();

		Go.to(button, 0.25f, new TweenConfig().floatProp("scale", 1.5f, false).setEaseType(EaseType.BounceOut));
	}

	private void HandleTrophiesBackButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIBack();
		// Parks the hidden page on the right so that it is not carried across the view as the
		// container slides right; a page left at minus one gutter width would pass through the
		// screen.
		if(_trophiesCurrent == 1)
		{
			_trophiesContainerList2.x = Main._gutterWidth;
		}
		else
		{
			_trophiesContainerList1.x = Main._gutterWidth;
		}
		MoveOut_Right();
		_cmenu._cpanelExtras.MoveIn();
	}

	public void HandleTrophiesPrevButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIClick(0.8f);
		// With two pages, prev and next both toggle pages; prev sends the shown page right and
		// brings the other in from the left.
		if(_trophiesCurrent == 1)
		{
			_trophiesContainerList2.x = -Main._gutterWidth;
			Go.to(_trophiesContainerList1, _cmenu._panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth, false));
			Go.to(_trophiesContainerList2, _cmenu._panSpeed, new TweenConfig().
			      floatProp("x", 0, false).
			      onComplete(delegate(AbstractTween tween) {
						_menuNav = _menuNav2;
						_cmenu.UpdateNav(true);
					}));
			// _trophiesCurrent changes at once, but the nav grid swaps only when the slide
			// completes.
			_trophiesCurrent = 2;
		}
		else
		{
			_trophiesContainerList1.x = -Main._gutterWidth;
			Go.to(_trophiesContainerList2, _cmenu._panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth, false));
			Go.to(_trophiesContainerList1, _cmenu._panSpeed, new TweenConfig().
			      floatProp("x", 0, false).
			      onComplete(delegate(AbstractTween tween) {
						_menuNav = _menuNav1;
						_cmenu.UpdateNav(true);
					}));
			_trophiesCurrent = 1;
		}
	}

	public void HandleTrophiesNextButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIClick(0.8f);
		// Mirrors prev: the other page starts on the right and the shown page slides off to the
		// left.
		if(_trophiesCurrent == 1)
		{
			_trophiesContainerList2.x = Main._gutterWidth;
			Go.to(_trophiesContainerList1, _cmenu._panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth, false));
			Go.to(_trophiesContainerList2, _cmenu._panSpeed, new TweenConfig().
			      floatProp("x", 0, false).
			      onComplete(delegate(AbstractTween tween) {
						_menuNav = _menuNav2;
						_cmenu.UpdateNav(true);
					}));
			_trophiesCurrent = 2;
		}
		else
		{
			_trophiesContainerList1.x = Main._gutterWidth;
			Go.to(_trophiesContainerList2, _cmenu._panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth, false));
			Go.to(_trophiesContainerList1, _cmenu._panSpeed, new TweenConfig().
			      floatProp("x", 0, false).
			      onComplete(delegate(AbstractTween tween) {
						 _menuNav = _menuNav1;
						 _cmenu.UpdateNav(true);
					 }));
			_trophiesCurrent = 1;
		}
	}
}
