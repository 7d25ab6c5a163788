/*
 * Builds the credits panel: a logo button, two name labels and three text buttons, and the logo
 * and all three text buttons open web pages through Application.OpenURL. Build adapts the layout
 * to gutter width and platform, parks the panel one gutter width to the right and fills its single
 * nav list. Fill adds the widgets, and MoveIn pans to x 0, then makes this the current menu with
 * nav set. The back arrow slides the panel right, empties it on arrival and brings the extras
 * panel in at the same time.
 */
using System.Collections.Generic;

using UnityEngine;

public class CPanelCredits
{
	public CPanelCredits(HUDController hudController, CMenu cmenu)
	{
		_hudController = hudController;
		_cmenu = cmenu;
	}
	
	public void Build()
	{
		_creditsBackButton = _cmenu.BuildBackButton(_creditsBackButton, HandleCreditsBackButtonRelease);
		
		// Gutter widths of 770 or less get the narrower logo asset.
		if (Main._gutterWidth <= 770f) {
			_creditsLogo = new FButton("DALTEVEL-Logo-620");
		} else {
			_creditsLogo = new FButton("DALTEVEL-Logo");
		}
		_creditsLogo.y = 200;
		_creditsLogo.SignalRelease += HandleCreditsLogoButtonRelease;
		
		_creditsAuthorLeft = new FLabel("Aachen_Medium", "ALEX MORROW");
		_creditsAuthorLeft.color = new CColor("orange-hud", 1f).color;
		_creditsAuthorLeft.x = -200;
		_creditsAuthorLeft.y = 75;
		
		_creditsAuthorRight = new FLabel("Aachen_Medium", "SAM KELLER");
		_creditsAuthorRight.color = new CColor("orange-hud", 1f).color;
		_creditsAuthorRight.x = 200;
		_creditsAuthorRight.y = 75;
		
		// Below a gutter width of 820 the two names are centred instead of side by side. The
		// second drops 50, from y 75 to 25, so it sits under the first.
		if (Main._gutterWidth < 820) {
			_creditsAuthorLeft.x = 0;
			_creditsAuthorRight.x = 0;
			_creditsAuthorRight.y -= 50;
		}
		
		// Each text button is a blank button with an added label, stacked in a column below the
		// names.
		_creditsGameForge.AddLabel("Aachen_Medium", "THANKS TO EVERYONE AT\nTHE PHILLY GAME FORGE!", new CColor("orange-hud", 1f).color);
		_creditsGameForge.y = -100;
		_creditsGameForge.SignalRelease += HandleCreditsGameForgeButtonRelease;
		
		_creditsSpecialThanks.AddLabel("Aachen_Medium", "SPECIAL THANKS TO JORDAN BLAKE", new CColor("orange-hud", 1f).color);
		_creditsSpecialThanks.y = -250;
		_creditsSpecialThanks.SignalRelease += HandleCreditsFutileButtonRelease;
		
		_creditsSpecialFutile.AddLabel("Aachen_Medium", "BUILT WITH FUTILE", new CColor("orange-hud", 1f).color);
		_creditsSpecialFutile.y = -300;
		_creditsSpecialFutile.SignalRelease += HandleCreditsFutileButtonRelease;
		
		// Off PC the thanks line is split over two lines, so the last button moves down 75, from y
		// -300 to -375, to clear it.
		if (!Main._platformPC) {
			_creditsSpecialThanks.label.text = "SPECIAL THANKS\nTO JORDAN BLAKE";
			_creditsSpecialFutile.y -= 75;
		}
		
		_creditsContainer.x = Main._gutterWidth;
		Main._stage.AddChild(_creditsContainer);
		
		NavBuild();
	}
	
	public void NavBuild()
	{
		// One list holds every navigable widget in screen order, from the back arrow down.
		_menuNav.Add(new List<FButton>());
		
		_menuNav[0].Add(_creditsBackButton);
		_menuNav[0].Add(_creditsLogo);
		_menuNav[0].Add(_creditsGameForge);
		_menuNav[0].Add(_creditsSpecialThanks);
		_menuNav[0].Add(_creditsSpecialFutile);
	}
	
	public void NavSet()
	{
		// Resets the nav position to the field's starting value each time the panel arrives.
		_menuNavActive = new Vector2(0, 1);
	}
	
	public void Fill()
	{
		_creditsContainer.AddChild(_creditsBackButton);
		_creditsContainer.AddChild(_creditsLogo);
		_creditsContainer.AddChild(_creditsAuthorLeft);
		_creditsContainer.AddChild(_creditsAuthorRight);
		_creditsContainer.AddChild(_creditsGameForge);
		_creditsContainer.AddChild(_creditsSpecialThanks);
		_creditsContainer.AddChild(_creditsSpecialFutile);
	}
	
	private void Empty()
	{
		_creditsContainer.RemoveAllChildren();
	}
	
	public void MoveIn()
	{
		Go.to(_creditsContainer, _cmenu._panSpeed, new TweenConfig()
			.floatProp("x", 0, false)
			.onComplete((AbstractTween tween) => {
				_cmenu._currentMenu = "credits";
				
				NavSet();
				_cmenu.UpdateNav(true);
				
				return;
			})
		);
	}
	
	public void MoveOut_Left()
	{
		// Clears the current-menu name at once, unlike MoveIn, which sets it only after arriving.
		// This left move does not empty the panel, so its widgets stay attached.
		_cmenu._currentMenu = "";
		
		Go.to(_creditsContainer, _cmenu._panSpeed, new TweenConfig()
			.floatProp("x", -Main._gutterWidth, false)
		);
	}
	
	public void MoveOut_Right()
	{
		// The right move empties the panel on completion, so Fill must run again before the next
		// MoveIn.
		_cmenu._currentMenu = "";
		
		Go.to(_creditsContainer, _cmenu._panSpeed, new TweenConfig()
			.floatProp("x", Main._gutterWidth, false)
			.onComplete((AbstractTween tween) => {
				Empty();
				return;
			})
		);
	}
	
	void HandleCreditsBackButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIBack();
		
		MoveOut_Right();
		
		// Both pans start together, so the two panels slide in step.
		_cmenu._cpanelExtras.MoveIn();
	}
	
	void HandleCreditsLogoButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIClick(0.8f);
		
		Application.OpenURL("http://studio.example/");
	}
	
	void HandleCreditsFutileButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIClick(0.8f);
		
		Application.OpenURL("http://futile.example/");
	}
	
	void HandleCreditsGameForgeButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIClick(0.8f);
		
		Application.OpenURL("http://phillygameforge.com/");
	}
	
	private HUDController _hudController;
	private CMenu _cmenu;
	
	public CAnimatedButton _creditsBackButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f);
	FLabel _creditsAuthorLeft;
	FLabel _creditsAuthorRight;
	FButton _creditsLogo;
	FButton _creditsGameForge = new FButton("hud-button-blank");
	FButton _creditsSpecialThanks = new FButton("hud-button-blank");
	FButton _creditsSpecialFutile = new FButton("hud-button-blank");
	private FContainer _creditsContainer = new FContainer();
	
	public List<List<FButton>> _menuNav = new List<List<FButton>>();
	public Vector2 _menuNavActive = new Vector2(0, 1);
}
