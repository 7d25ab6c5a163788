using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extras panel that pages through one slide per row of _powerupsListItems, sliding slides sideways
/// and wrapping around at both ends.
/// </summary>
public class CPanelPowerups
{	
	private CMenu _cmenu;
	
	// Powerups (extras)
	private FContainer  _powerupsContainer          = new FContainer();
	public CAnimatedButton _powerupsBackButton        = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);
	private FLabel      _powerupsTitleLabel         = new FLabel("Aachen_Medium", Main.instance.languageManager.GetTextValue("Extras.Powerups").ToUpper());
	public CAnimatedButton _powerupsPrevButton        = new CAnimatedButton(6, "hud-backarrow-small", false, true, 0.08f, 0, string.Empty);
	public CAnimatedButton _powerupsNextButton        = new CAnimatedButton(6, "hud-backarrow-small", false, true, 0.08f, 0, string.Empty);
	/// <summary>
	/// Index into _powerupsListContainers of the slide at x 0. It is kept across closes, so Fill
	/// reopens on the last slide viewed.
	/// </summary>
	private int         _powerupsCurrent            = 0;
	private List<FContainer>  _powerupsListContainers   = new List<FContainer>();
	/// <summary>
	/// Columns per row are [0] the sprite and PlayerPrefs key suffix, [1] the display name and [2]
	/// the description. Row order is slide order, and adding a row adds a slide.
	/// </summary>
	private string[,]   _powerupsListItems          = new string[,] {
		{
		"coin", 
		"COIN", 
		"Collect these to buy continues, new vehicles and more!"
		},
		{
		"spread", 
		"SPREAD", 
		"Super-heated lead projectiles in an expanding \narray. Slightly more powerful than normal fire, \nbut with a chance to strike many targets at once."
		},
		{
		"minigun", 
		"MINIGUN", 
		"Rapid fire, high velocity bullet rounds. Fires \nextremely quickly, allowing high damage with only \na small drop in accuracy."
		},
		{
		"plasma", 
		"PLASMA", 
		"Large plasma blobs that travel through targets, \nallowing you to hit multiple targets with each shot."
		},
		{
		"missile", 
		"MISSILE", 
		"Three small missiles that explode on impact, \npenetrating even the Lizard and Salamander shields."
		},
		{
		"laser",
		"LASER",
		"Vaporizes any foe in its path!"
		},
		{
		"nuke",
		"NUKE",
		"Fires in a straight line, creating a devastating \nexplosion upon impact. Stronger than Bomb."
		},
		{
		"bomb",
		"BOMB",
		"Damages every enemy on the screen. This will \ninstantly kill many baddies. Weaker than Nuke."
		},
		{
		"shield",
		"SHIELD",
		"Generates a temporary shield that will protect \nyou from enemies and their projectiles."
		},
		{
		"godhand",
		"GOD HAND",
		"The ability to instantly smite a foe is at your \nfingertips with this awesome power."
		},
		{
		"health",
		"HEALTH",
		"Restores some health when collected."
		}	
	};

	// customized menu navigation
	public List<List<FButton>> _menuNav = new List<List<FButton>>();
	// starting active menu button navigation
	public Vector2             _menuNavActive = new Vector2(1,1);
	
	// constructor
	public CPanelPowerups(HUDController hudController, CMenu cmenu)
		{
		_cmenu = cmenu;
		}
	
	// build gameplay menu		
	public void Build()
		{
		// POWERUPS
		_powerupsBackButton = _cmenu.BuildBackButton(_powerupsBackButton, new FButton.ButtonSignalDelegate(HandlePowerupsBackButtonRelease));
        _powerupsTitleLabel.y = -(Main._gutterHalfHeight) + 40;
        _powerupsPrevButton.anchorX = 0;
        _powerupsPrevButton.anchorY = 0;
        _powerupsPrevButton.x = -(Main._gutterHalfWidth) + 10;
        _powerupsPrevButton.y = -(Main._gutterHalfHeight) + 10;
        _powerupsPrevButton.SignalPress += _cmenu.HandleMenuButtonPress;
        _powerupsPrevButton.SignalRelease += _cmenu.HandleMenuButtonRelease;
        _powerupsPrevButton.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
        _powerupsPrevButton.SignalRelease += HandlePowerupsPrevButtonRelease;
        // Negative X scale mirrors the shared back-arrow art so it points the other way, keeping
        // its magnitude at resourceScale.
        _powerupsNextButton.scaleX = -1.0f*Futile.resourceScale;
        _powerupsNextButton.anchorX = 0;
        _powerupsNextButton.anchorY = 0;
        _powerupsNextButton.x = (Main._gutterHalfWidth) - 10;
        _powerupsNextButton.y = -(Main._gutterHalfHeight) + 10;
        _powerupsNextButton.SignalPress += _cmenu.HandleMenuButtonPress;
        _powerupsNextButton.SignalRelease += _cmenu.HandleMenuButtonRelease;
        _powerupsNextButton.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
        _powerupsNextButton.SignalRelease += HandlePowerupsNextButtonRelease;
        // The panel starts one gutter width to the right, off screen, and MoveIn tweens x to 0.
        _powerupsContainer.x = Main._gutterWidth;
        Main._stage.AddChild(_powerupsContainer);
		// NavBuild appends rows and the signal handlers above are added with +=, so Build must run
		// only once or both are doubled.
		NavBuild();
		}
	
	// build menu nav
	public void NavBuild()
		{
		// fill two main lists
		_menuNav.Add(new List<FButton>());
		_menuNav.Add(new List<FButton>());
		
		// populate Y axis of menu nav (left column)
		_menuNav[0].Add(_powerupsBackButton);
		// Both column lists must stay the same length, and null marks the empty slot beside the
		// back button.
		_menuNav[1].Add(null);
		_menuNav[0].Add(_powerupsPrevButton);
		_menuNav[1].Add(_powerupsNextButton);
		}
	
	// when Panel opens, set active menu nav item as we wish
	public void NavSet()
		{
		// no scrolling items
	    _menuNavActive = new Vector2(1,1);
		}
		
	// fill build contents
	public void Fill()
		{
		// we must Add all nontarget menu buttons up front, otherwise they will be hidden
		_powerupsListContainers = new List<FContainer>();
		_powerupsContainer.AddChild(_powerupsBackButton);
        _powerupsContainer.AddChild(_powerupsTitleLabel);
        _powerupsContainer.AddChild(_powerupsPrevButton);
        _powerupsContainer.AddChild(_powerupsNextButton);
		for (int i = 0; i < _powerupsListItems.GetLength(0); i++)
			{
			// items per slide: FContainer, CAnimatedSprite, FLabels
			FContainer powerupsContainer = new FContainer();
			FLabel powerupsName = new FLabel("Aachen_Big", _powerupsListItems[i,1].ToUpper());
			FLabel powerupsDescription = new FLabel("Eurostile_Small", _powerupsListItems[i,2].ToUpper());
			FLabel powerupsUsed = new FLabel("Aachen_Boss", string.Empty);
			CAnimatedSprite powerupsAnimation = new CAnimatedSprite(
				8,
				"item-"+_powerupsListItems[i,0],
				true,
				false,
				0.07f,
				new CColor("white", 1.0f).color);
			// Creates the counter key at 0 on first view. The label below reads it either way.
			if (!PlayerPrefs.HasKey("powerupCount"+_powerupsListItems[i,0]))
				{PlayerPrefs.SetInt("powerupCount"+_powerupsListItems[i,0], 0);}
			powerupsAnimation.x = 0;
			powerupsAnimation.y = 0;
			powerupsDescription.anchorY = 1.0f;
			powerupsDescription.y = -125;
			powerupsName.color = new CColor("cyan", 1.0f).color;
			powerupsName.anchorY = 0.0f;
			powerupsName.y = 120;
			powerupsUsed.text = "USED " + PlayerPrefs.GetInt("powerupCount"+_powerupsListItems[i,0]) + " TIMES";
			powerupsUsed.anchorY = 1.0f;
			powerupsUsed.y = -205;
			// This matches the upper-cased display name, so renaming column 1 of the coin row
			// stops this PC-only text.
			if (Main._platformPC && powerupsName.text == "COIN")
				{
				powerupsDescription.text = "USE THESE TO BUY GOODIES!";
				}
			
			powerupsContainer.AddChild(powerupsAnimation);
			powerupsContainer.AddChild(powerupsDescription);
			powerupsContainer.AddChild(powerupsName);
			powerupsContainer.AddChild(powerupsUsed);
			// Only the current slide sits at x 0, and the rest wait one gutter width to the right.
			if (i != _powerupsCurrent)
				{powerupsContainer.x = Main._gutterWidth;}
			
			_powerupsContainer.AddChild(powerupsContainer);
			_powerupsListContainers.Add(powerupsContainer);
			}
		}
	
	// empty build contents
	private void Empty()
		{
		_powerupsContainer.RemoveAllChildren();
		}
	
	// move panel into position (to see it)
	public void MoveIn()
		{
        // Menu state and nav switch only when the pan finishes, so during the tween _currentMenu
        // still names the previous panel.
        Go.to(_powerupsContainer, _cmenu._panSpeed, new TweenConfig()
            .floatProp("x", 0, false)
            .onComplete((tween) => {
                // set new menu
				_cmenu._currentMenu = "powerups";
                // set specific panel nav items
                NavSet();
                // update menu nav
                _cmenu.UpdateNav(true);
 			}));
		}
	
	// move panel out (from the right)
	public void MoveOut_Right()
		{
		// fade the gray layer
		_cmenu.Gray_FadeOut();
        Go.to(_powerupsContainer, _cmenu._panSpeed, new TweenConfig()
            .floatProp("x", Main._gutterWidth, false)
            .onComplete((tween) => {
				// Children are dropped only once the panel is off screen, so Fill must run again
				// before the next MoveIn.
				Empty();
 			}));
		}
	
	// when POWERUPS back button pressed
	private void HandlePowerupsBackButtonRelease(FButton button)
		{
		CSoundPlayer.PlayUIBack();
		
		// move back containers off to the right
		for (int i = 0; i < _powerupsListContainers.Count; i++)
			{
			// The current slide keeps x 0 so it leaves with the panel, and the others go back to
			// the waiting spot on the right.
			if (i != _powerupsCurrent)
				{_powerupsListContainers[i].x = Main._gutterWidth;}
			}
		
		// move out current panel
		MoveOut_Right();
		// move in next
		_cmenu._cpanelExtras.MoveIn();
		}
	
	// when POWERUPS prev button pressed
	public void HandlePowerupsPrevButtonRelease(FButton button)
		{
		// The default wraps to the last slide. With 11 rows, going back from 0 lands on 10.
		int nextPowerups = _powerupsListContainers.Count-1;
		// set powerups to overflow around to the last one if it is the first one
		if (_powerupsCurrent > 0)
			{
			nextPowerups = _powerupsCurrent - 1;
			}
		// The incoming slide is placed one gutter width to the left, so it enters from that side
		// while the current one exits right.
		CSoundPlayer.PlayUIClick(0.8f);
		// set next powerups to the left of the panel
		_powerupsListContainers[nextPowerups].x = -Main._gutterWidth;
		// change powerups
		Go.to(_powerupsListContainers[_powerupsCurrent], _cmenu._panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth, false));
		Go.to(_powerupsListContainers[nextPowerups], _cmenu._panSpeed, new TweenConfig().floatProp("x", 0, false));
		// set new powerups index
		_powerupsCurrent = nextPowerups;
		}
	
	// when POWERUPS next button pressed
	public void HandlePowerupsNextButtonRelease(FButton button)
		{
		// The default wraps to the first slide. With 11 rows, going on from 10 lands on 0.
		int nextPowerups = 0;
		if (_powerupsCurrent+1 < _powerupsListContainers.Count)
			{
			nextPowerups = _powerupsCurrent + 1;
			}
		// The incoming slide is placed on the right, so it enters from that side while the current
		// one exits left.
		CSoundPlayer.PlayUIClick(0.8f);
		// set next powerups to the right of the panel
		_powerupsListContainers[nextPowerups].x = Main._gutterWidth;
		// change powerups
		Go.to(_powerupsListContainers[_powerupsCurrent], _cmenu._panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth, false));
		Go.to(_powerupsListContainers[nextPowerups], _cmenu._panSpeed, new TweenConfig().floatProp("x", 0, false));
		// set new powerups index
		_powerupsCurrent = nextPowerups;
		}
	}
