/*
 * Shows the extras menu, a column of buttons leading to the garage, powerup, monster, trophy and
 * credits panels and to the story and ending comics. Build lays out and wires the buttons once,
 * choosing the layout by whether the enemyCountboss5-2 count is positive or Main._debug is set,
 * and Fill adds them to the container. Opening a sub panel slides this one out left and moves it
 * down while keeping its children, so returning needs only MoveIn. Going back to the main panel
 * slides it out right and removes its children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CPanelExtras
{
	#region Variables
	
	/// <summary>
	/// Owning menu; supplies the button builders, the pan speed, the gray and black overlays and
	/// the sibling panels this panel opens.
	/// </summary>
	private CMenu _cmenu;
	private FContainer _extrasContainer = new FContainer();
	public CAnimatedButton _extrasBackButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);
	private FButton _extrasGarageButton = new FButton("hud-button-blank");
	private FButton _extrasPowerupsButton = new FButton("hud-button-blank");
	private FButton _extrasEnemiesButton = new FButton("hud-button-blank");
	private FButton _extrasTrophiesButton = new FButton("hud-button-blank");
	private FButton _extrasComic1Button = new FButton("hud-button-blank");
	/// <summary>
	/// Stays null unless Build creates it, which happens only when addPadding is positive; NavBuild
	/// and Fill skip it when it is null.
	/// </summary>
	private FButton _extrasComic2Button;
	private FButton _extrasCreditsButton = new FButton("hud-button-blank");
	public List<List<FButton>> _menuNav = new List<List<FButton>>();
	public Vector2 _menuNavActive = new Vector2(0, 1);
	
	#endregion Variables
	
	#region Constructor

	public CPanelExtras(HUDController hudController, CMenu cmenu)
	{
		_cmenu = cmenu;	
	}

	#endregion Constructor
	
	#region Methods
	
	/// <summary>
	/// Must run before Fill and any navigation.
	/// </summary>
	public void Build()
	{
		// A positive enemyCountboss5-2 count or debug mode adds the ending button and shifts the
		// layout up. Without it, the buttons sit at y 150, 50, -50, -150 and -250, with credits at
		// -350. With addPadding at 50 they sit at 200, 100, 0, -100 and -200, with ending at -300
		// and credits at -400.
		int addPadding = 0;
		if (PlayerPrefs.GetInt("enemyCountboss5-2") > 0 || Main._debug)
		{
			addPadding = 50;
		}
		_extrasBackButton = _cmenu.BuildBackButton(_extrasBackButton, HandleExtrasBackButtonRelease);
		_extrasGarageButton = _cmenu.BuildMenuButton(_extrasGarageButton, 150 + addPadding, Main.instance.languageManager.GetTextValue("Extras.Garage").ToUpper(), HandleExtrasGarageButtonRelease);
		_extrasPowerupsButton = _cmenu.BuildMenuButton(_extrasPowerupsButton, 50 + addPadding, Main.instance.languageManager.GetTextValue("Extras.Powerups").ToUpper(), HandleExtrasPowerupsButtonRelease);
		_extrasEnemiesButton = _cmenu.BuildMenuButton(_extrasEnemiesButton, -50 + addPadding, Main.instance.languageManager.GetTextValue("Extras.Monsters").ToUpper(), HandleExtrasEnemiesButtonRelease);
		_extrasTrophiesButton = _cmenu.BuildMenuButton(_extrasTrophiesButton, -150 + addPadding, Main.instance.languageManager.GetTextValue("Extras.Trophies").ToUpper(), HandleExtrasTrophiesButtonRelease);
		_extrasComic1Button = _cmenu.BuildMenuButton(_extrasComic1Button, -250 + addPadding, "STORY", HandleExtrasComic1ButtonRelease);
		if (addPadding > 0)
		{
			// A fresh FButton is built here because the field starts null.
			_extrasComic2Button = _cmenu.BuildMenuButton(new FButton("hud-button-blank"), -350 + addPadding, "ENDING", HandleExtrasComic2ButtonRelease);
		}
		_extrasCreditsButton = _cmenu.BuildMenuButton(_extrasCreditsButton, -350 - addPadding, "CREDITS", HandleExtrasCreditsButtonRelease);

		// Parked one gutter width to the right so MoveIn slides it in.
		_extrasContainer.x = Main._gutterWidth;
		Main._stage.AddChild(_extrasContainer);
		
		NavBuild();
	}
	
	/// <summary>
	/// One list in on-screen order with the back button first; the ending button appears only when
	/// Build created it.
	/// </summary>
	public void NavBuild()
	{
		_menuNav.Add(new List<FButton>());
		_menuNav[0].Add(_extrasBackButton);
		_menuNav[0].Add(_extrasGarageButton);
		_menuNav[0].Add(_extrasPowerupsButton);
		_menuNav[0].Add(_extrasEnemiesButton);
		_menuNav[0].Add(_extrasTrophiesButton);
		_menuNav[0].Add(_extrasComic1Button);
		if (_extrasComic2Button != null)
		{
			_menuNav[0].Add(_extrasComic2Button);
		}
		_menuNav[0].Add(_extrasCreditsButton);
	}

	/// <summary>
	/// Selects list 0, entry 1, the garage button, rather than the back button at entry 0.
	/// </summary>
	public void NavSet()
	{
		_menuNavActive = new Vector2(0, 1);
	}
	
	public void Fill()
	{
		// Add to Stage
		_extrasContainer.AddChild(_extrasBackButton);
		_extrasContainer.AddChild(_extrasGarageButton);
		_extrasContainer.AddChild(_extrasPowerupsButton);
		_extrasContainer.AddChild(_extrasEnemiesButton);
		_extrasContainer.AddChild(_extrasTrophiesButton);
		_extrasContainer.AddChild(_extrasComic1Button);
		if (_extrasComic2Button != null)
		{
			_extrasContainer.AddChild(_extrasComic2Button);
		}
		_extrasContainer.AddChild(_extrasCreditsButton);
	}

	private void Empty()
	{
		_extrasContainer.RemoveAllChildren();
	}

	public void MoveIn()
	{
		// Undoes the downward offset MoveOut_Left leaves on the container, so returning from a sub
		// panel shows it again.
		_extrasContainer.y = 0;
		Go.to(_extrasContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", 0, false)
			.onComplete((tween) =>
			{
				_cmenu._currentMenu = "extras";
				NavSet();
				_cmenu.UpdateNav(true);
		}));
	}

	/// <summary>
	/// Keeps the children, so no Fill is needed on return; after the slide the container is also
	/// moved one gutter height down.
	/// </summary>
	public void MoveOut_Left()
	{
		Go.to(_extrasContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth, false)
			.onComplete((tween) =>
			{
				_extrasContainer.y = -Main._gutterHeight;
			}));
	}
	
	/// <summary>
	/// Used when returning to the main panel; children are removed once the slide ends, so Fill
	/// must run before the next MoveIn.
	/// </summary>
	public void MoveOut_Right()
	{
		Go.to(_extrasContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth, false)
			.onComplete((tween) =>
			{
				Empty();
			}));
	}
	
	private void HandleExtrasBackButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIBack();
		// Shows the social controls again, then swaps this panel for the main panel.
		_cmenu.Social_Show();
		MoveOut_Right();
		_cmenu._cpanelMain.MoveIn();
	}

	/// <summary>
	/// Each sub panel handler follows one order: forward sound, gray overlay in, this panel out
	/// left, then Fill before MoveIn so the sub panel has its contents before it slides in.
	/// </summary>
	private void HandleExtrasGarageButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIForward();
		_cmenu.Gray_FadeIn();
		MoveOut_Left();
		_cmenu._cpanelGarage.Fill();
		_cmenu._cpanelGarage.MoveIn();
	}
	
	private void HandleExtrasPowerupsButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIForward();
		_cmenu.Gray_FadeIn();
		MoveOut_Left();
		_cmenu._cpanelPowerups.Fill();
		_cmenu._cpanelPowerups.MoveIn();
	}
	
	private void HandleExtrasEnemiesButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIForward();
		_cmenu.Gray_FadeIn();
		MoveOut_Left();
		_cmenu._cpanelEnemies.Fill();
		_cmenu._cpanelEnemies.MoveIn();
	}
	
	private void HandleExtrasTrophiesButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIForward();
		_cmenu.Gray_FadeIn();
		MoveOut_Left();
		_cmenu._cpanelTrophies.Fill();
		_cmenu._cpanelTrophies.MoveIn();
	}
	
	private void HandleExtrasComic1ButtonRelease(FButton button)
	{
		// The flag is cleared at once and not restored here, so a second press during the
		// one-second fade does nothing.
		if (_cmenu._menuActive)
		{
			_cmenu._menuActive = false;

			// The black overlay starts transparent, is scaled up by 10 times the resource scale
			// and added last to the stage. It then fades to opaque before the stage is cleared.
			_cmenu._black.alpha = 0;
			_cmenu._black.scale = 10 * Futile.resourceScale;
			Main._stage.AddChild(_cmenu._black);
			
			Go.to(_cmenu._black, 1f, new TweenConfig().floatProp("alpha", 1, false)
				.onComplete((tween) =>
				{
					Main.instance.Stage_Clear();
					
					// Story writes comic 0 here and the ending handler writes comic 1; the other
					// two values match, and all three are written before the page change.
					PlayerPrefs.SetInt("playerComic", 0);
					PlayerPrefs.SetInt("playerComicReturn", 1);
					PlayerPrefs.SetInt("playerCurrentMusic", 1);
					Main.instance.GoToPage(PageType.CPage_Comic);
				}));
		}
	}
	
	private void HandleExtrasComic2ButtonRelease(FButton button)
	{
		if (_cmenu._menuActive)
		{
			_cmenu._menuActive = false;

			_cmenu._black.alpha = 0;
			_cmenu._black.scale = 10 * Futile.resourceScale;
			Main._stage.AddChild(_cmenu._black);
			
			Go.to(_cmenu._black, 1f, new TweenConfig().floatProp("alpha", 1, false)
				.onComplete((tween) =>
				{
					Main.instance.Stage_Clear();
					
					// Same sequence as the story handler, except playerComic is 1.
					PlayerPrefs.SetInt("playerComic", 1);
					PlayerPrefs.SetInt("playerComicReturn", 1);
					PlayerPrefs.SetInt("playerCurrentMusic", 1);
					Main.instance.GoToPage(PageType.CPage_Comic);
				}));
		}
	}
	
	private void HandleExtrasCreditsButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIForward();
		_cmenu.Gray_FadeIn();
		MoveOut_Left();
		_cmenu._cpanelCredits.Fill();
		_cmenu._cpanelCredits.MoveIn();
	}
	
	#endregion Methods
}
