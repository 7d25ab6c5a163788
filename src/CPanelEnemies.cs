/*
 * Shows a paged list of monsters inside the menu. Each row of a fixed table becomes one
 * full-screen page with an animated sprite, a name, a description and a kill count read from
 * PlayerPrefs. Build places the shared buttons, parks the panel one gutter width to the right and
 * registers the navigation grid. Fill then creates the pages each time the panel opens, and MoveIn
 * slides the panel to x 0 before naming it the current menu. Prev and next slide pages sideways
 * with wraparound; back slides the whole panel right, where MoveOut_Right removes all its
 * children, and brings the extras panel in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CPanelEnemies
{
	#region Variables

	/// <summary>
	/// Owning menu; supplies the button builders, the pan speed, the current menu name, the gray
	/// overlay and the extras panel this panel returns to.
	/// </summary>
	private CMenu _cmenu;
	/// <summary>
	/// Root of the panel; everything Fill adds goes here, and its x moves between Main._gutterWidth
	/// (offscreen right) and 0 (shown).
	/// </summary>
	private FContainer _enemiesContainer = new FContainer();
	/// <summary>
	/// Public, and replaced in Build by whatever _cmenu.BuildBackButton returns, so the instance
	/// that goes on stage is the returned one.
	/// </summary>
	public CAnimatedButton _enemiesBackButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);
	private FLabel _enemiesTitleLabel = new FLabel("Aachen_Medium", Main.instance.languageManager.GetTextValue("Extras.Monsters").ToUpper());
	/// <summary>
	/// Both paging buttons use the same small arrow sprite; Build mirrors the next button
	/// horizontally.
	/// </summary>
	public CAnimatedButton _enemiesPrevButton = new CAnimatedButton(6, "hud-backarrow-small", false, true, 0.08f, 0, string.Empty);
	public CAnimatedButton _enemiesNextButton = new CAnimatedButton(6, "hud-backarrow-small", false, true, 0.08f, 0, string.Empty);
	/// <summary>
	/// One container per table row, in row order, so list index equals row index; the paging
	/// handlers index into this list.
	/// </summary>
	private List<FContainer> _enemiesListContainers = new List<FContainer>();
	/// <summary>
	/// Each row holds three columns. Column 0 is the id used for the PlayerPrefs kill key and the
	/// CMonsterItem sprite, column 1 is the display name, and column 2 is the description with its
	/// own line breaks. Row order is page order, and any id containing "boss" gets the other sprite
	/// variant in Fill.
	/// </summary>
	private string[,] _enemiesListItems = new string[,]
	{
		{ "slime", "SLIME", "A lowly creature. When a human dies in Hell, \nthe body sinks into the ground, liquefies, \nand emerges as this pest. They're easily killed, \njust make sure you don't become one yourself." },
		{ "novawasp", "NOVA WASP", "When a fly dies in hot soup, it is reborn in \nHell as this nuisance. With its shell still \nburnt red and fragile, one shot with any weapon \nwill be enough to end a Nova Wasp skirmish. \nThough weak, they may attack in groups to \ntry and overwhelm you." },
		{ "novabeetle", "NOVA BEETLE", "When a Nova Wasp survives an extended time in \nHell, its shell heals, hardens, and grows twice \nas strong. It behaves like Nova Wasp, often \nattemping to swarm the player to compensate for \nits lack of vitality." },
		{ "medipus", "MEDIPUS", "A skittish creature that would rather float \naround and eat raspberries than fight Hell's \nintruders. It won't attack, but don't let that \nstop you! When a Medipus perishes, a health \nitem will appear." },

		{ "buzz", "BUZZ", "A demon that waits under children's beds at night, \nwaiting to bite their toes should they leave to \ngo to bathroom or get a drink of water. Parents \nshould warn their offspring to check for the smell \nof bad breath before they set foot out of bed \nat night lest they feel the pinch of rotten, \ncrooked teeth." },
		{ "flydaddy", "FLYDADDY", "This menace sends bees and wasps after children \nand pets, disparaging the crude methods of its \ncousin, Buzz. When faced head-on, a FlyDaddy will \nbe trailed by FlyBabbies. Make him feel the \nsting of your bullets!" },
		{ "flybabby", "FLYBABBY", "FlyDaddies in training who can only assert \ninfluence over mosquitoes and gnats. They \nwill follow FlyDaddy around until he dies, \nafter which they will scatter. You may want to \ndispatch a few of them before their leader." },
		{ "swarmlord", "SWARMLORD", "When a FlyDaddy has caused enough suffering, \nit not only gains the power to send jellyfish \nand crabs after happy ocean swimmers, but can \nalso command it's fellow biting demons. You'll \nhave to blast your way through a Buzz barrier to \nget to this monster." },

		{ "gasbag", "GAS BAG", "A floating mischief maker who wilts flowers, \nturns grass brown, and changes the water \ntemperature up and down while humans shower. \nWhen you pop this baddie it will explode, \ndamaging your nearby foes. Timing their death \nto harm other enemies is key." },
		{ "gasbaron", "GAS BARON", "When a Gas Bag has absorbed enough human cries, \nit evolves into this lover of sour milk and \ntraffic jams. While slower than Gas Bag, it has \nmuch tougher skin and should not be ignored. Its \nexplosion has more power than that of Gas Bag." },
		{ "lizard", "LIZARD", "Born when a snake sneaks into a coffin and \nconsumes the corpse. The Lizard's shield will \ndeflect most weapons, so you'll have to attack when \nthe shield is facing away from your position. \nDeflected shots can harm other eneimes." },
		{ "salamander", "SALAMANDER", "A Lizard hardened by battling other monsters in \nThe Pit emerges as this guardian of Hell. Its \nshield works like a Lizard's, but he's much tougher \nto bring down. Don't let this one get too close \nbefore taking some shots." },
		{ "soulcagesilver", "SILVER SOULCAGE", "Gathers fear, doubt, children's tears, left socks, \nlost wallets, and lost sleep, then distributes it \nto Hell's citizens for their power. If it hangs \naround too long, the Silver Soulcage's power will \noverload and cause it to detonate. Make sure you get \nrid of it before it explodes near you." },
		{ "soulcagegold", "GOLDEN SOULCAGE", "Stronger than its Silver brother, the Golden Soulcage \ncarries lost ambition, broken dreams, and deathbed \nregrets to the boss creatures who require more power \nthan regular demons. It explodes like the Silver \nversion, so beware." },

		{ "shockjockey", "SHOCK JOCKEY", "Raining on weddings and blowing trees onto \nhouses are favorite activites of this terror. \nIt will fly in and charge up before unleashing \ndamaging projectiles. Deflect its lightning \nballs with your weapons." },
		{ "stormrider", "STORM RIDER", "Tornado spinners, hurricane surfers... whatever \nyou call them, the Storm Riders are the worst \nnormal foes you will face. Their armor and firing \nspeed is superior to a Shock Jockey, so you'll \nhave to choose between chipping away at their health \nand defending yourself from other threats." },
		
		{ "boss1", "GOOMASTER", "It has been said that Goomaster is the result of a \nmass grave in Hell, where many bodies came to form \none. You'll need special weapons to deal damage to \nGoomaster through his weak point: Lil' Blob the Slime \nRider. Lil' Blob can fire lightning balls, so keep \nyour eye on him." },
		{ "boss2", "BEELZEBEARD", "The crowned prince of pestilence and high king of \nsting. All Buzzes, FlyDaddies, and Swarmlords \nwould bow before him if they had torsos. \nBeelzebeard won't show you his weak point until \nyou completely destroy the cloud of monsters that \nsurround him. When he opens his mouth you'll have \nto look out for his lightning ball attack." },
		{ "boss3", "SMILEYPUS", "The happiest member of Hell. This mutated Gas Baron \nhides behind a suit of magic armor that delfects most \nweapons. You'll have to use explosions to destroy his \narmor before you can get to the Fume Tychoon's weak \npoint. When his armor disappears, stay on watch for \nhis vicious lightning ball attacks." },
		{ "boss4", "THUNDERBRO", "A cursed piece of armor absorbed the life essence of \n100 Storm Riders, giving birth to this demon. His weak \npoint is not hidden, but you'll have to choose the \ncorrect form to fire upon when Thunderbro splits himself \ninto multiple copies. Thunderbro and his clones all fire \nlightning balls, so be ready to defend from all sides." },
		{ "boss5", "PORKYHORN", "Not much is known about the pink emperor Porkyhorn. He \nuses his powers to transform other creatures... what \nwill happen when he uses it on himself?" }
	};
	/// <summary>
	/// Index of the page on screen; Fill does not reset it, so reopening the panel shows the page
	/// viewed last.
	/// </summary>
	private int _enemiesCurrent = 0;
	/// <summary>
	/// Navigation grid handed to CMenu and filled by NavBuild; _menuNavActive picks a cell in it.
	/// </summary>
	public List<List<FButton>> _menuNav = new List<List<FButton>>();
	public Vector2 _menuNavActive = new Vector2(1, 1);
	
	#endregion Variables
	
	#region Constructor

	/// <summary>
	/// Only the menu reference is kept; nothing is placed or wired until Build runs.
	/// </summary>
	public CPanelEnemies(HUDController hudController, CMenu cmenu)
	{
		_cmenu = cmenu;	
	}

	#endregion Constructor
	
	#region Methods
	
	/// <summary>
	/// Must run once before Fill and before either paging handler. It wires the button signals,
	/// lays out the buttons against the gutter edges and adds the still-empty container to the
	/// stage offscreen.
	/// </summary>
	public void Build()
	{
		_enemiesBackButton = _cmenu.BuildBackButton(_enemiesBackButton, HandleEnemiesBackButtonRelease);

		// The title sits 40 units above -Main._gutterHalfHeight, the same baseline the paging
		// buttons use with an inset of 10.
		_enemiesTitleLabel.y = -Main._gutterHalfHeight + 40;

		// Anchored at its bottom-left corner and inset 10 from the left and bottom gutter edges.
		_enemiesPrevButton.anchorX = 0;
		_enemiesPrevButton.anchorY = 0;
		_enemiesPrevButton.x = -Main._gutterHalfWidth + 10;
		_enemiesPrevButton.y = -Main._gutterHalfHeight + 10;
		// A release runs the menu's shared handlers and then this panel's paging handler, in the
		// order they are subscribed.
		_enemiesPrevButton.SignalPress += _cmenu.HandleMenuButtonPress;
		_enemiesPrevButton.SignalRelease += _cmenu.HandleMenuButtonRelease;
		_enemiesPrevButton.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
		_enemiesPrevButton.SignalRelease += HandleEnemiesPrevButtonRelease;
		
		// A scaleX of -Futile.resourceScale mirrors the shared arrow so it points the other way,
		// at the resource scale's size.
		_enemiesNextButton.scaleX = -1 * Futile.resourceScale;
		_enemiesNextButton.anchorX = 0;
		_enemiesNextButton.anchorY = 0;
		// Right edge inset by 10; with the mirror, anchorX 0 makes the sprite extend leftwards
		// from this point.
		_enemiesNextButton.x = Main._gutterHalfWidth - 10;
		_enemiesNextButton.y = -Main._gutterHalfHeight + 10;
		_enemiesNextButton.SignalPress += _cmenu.HandleMenuButtonPress;
		_enemiesNextButton.SignalRelease += _cmenu.HandleMenuButtonRelease;
		_enemiesNextButton.SignalReleaseOutside += _cmenu.HandleMenuButtonReleaseOutside;
		_enemiesNextButton.SignalRelease += HandleEnemiesNextButtonRelease;

		// Starts one gutter width to the right so MoveIn can slide it into view.
		_enemiesContainer.x = Main._gutterWidth;
		Main._stage.AddChild(_enemiesContainer);
		
		NavBuild();
	}
	
	/// <summary>
	/// Appends two lists: list 0 gets back then prev, and list 1 gets a null placeholder then next.
	/// Back therefore has no neighbour in list 1, while prev and next share entry 1.
	/// </summary>
	public void NavBuild()
	{
		_menuNav.Add(new List<FButton>());
		_menuNav.Add(new List<FButton>());
		_menuNav[0].Add(_enemiesBackButton);
		_menuNav[1].Add(null);
		_menuNav[0].Add(_enemiesPrevButton);
		_menuNav[1].Add(_enemiesNextButton);
	}

	/// <summary>
	/// Resets the selection to list 1, entry 1, the next button, each time the panel finishes
	/// moving in.
	/// </summary>
	public void NavSet()
	{
		_menuNavActive = new Vector2(1, 1);
	}
	
	/// <summary>
	/// Rebuilds every page from the table each time the panel opens. MoveOut_Right removes all
	/// children, including the buttons, so they are added again here.
	/// </summary>
	public void Fill()
	{
		// A new list each time, so list index again equals row index.
		_enemiesListContainers = new List<FContainer>();

		// Add to Stage
		_enemiesContainer.AddChild(_enemiesBackButton);
		_enemiesContainer.AddChild(_enemiesTitleLabel);
		_enemiesContainer.AddChild(_enemiesPrevButton);
		_enemiesContainer.AddChild(_enemiesNextButton);

		// Build List
		for (int i = 0; i < _enemiesListItems.GetLength(0); i++)
		{		
			FContainer _tempContainer = new FContainer();
			FLabel _enemiesTextLabel = new FLabel("Aachen_Big", _enemiesListItems[i, 1].ToUpper());
			FLabel _enemiesDescriptionTextLabel = new FLabel("Eurostile_Small", _enemiesListItems[i, 2].ToUpper());
			FLabel _enemiesCountLabel = new FLabel("Aachen_Boss", "");
			CAnimatedSprite _tempAnimatedSprite = null;
			CAnimatedSprite _tempAnimatedSpriteAlt = null;

			// Initialize PlayerPrefs
			if (!PlayerPrefs.HasKey("enemyCount" + _enemiesListItems[i, 0]))
			{
				PlayerPrefs.SetInt("enemyCount" + _enemiesListItems[i, 0], 0);
			}

			// Enemy Sprite
			if (_enemiesListItems[i, 0].Contains("boss"))
			{
				_tempAnimatedSprite = new CMonsterItem(_enemiesListItems[i, 0], 1)._animatedSprite;
			}
			else
			{
				_tempAnimatedSprite = new CMonsterItem(_enemiesListItems[i, 0], 2)._animatedSprite;
			}
			_tempAnimatedSpriteAlt = new CMonsterItem(_enemiesListItems[i, 0], 1)._animatedSpriteAlt;
			// The sprite and its alternate share the page position, 50 above the container origin.
			_tempAnimatedSprite.x = 0;
			_tempAnimatedSprite.y = 50;
			if (_tempAnimatedSpriteAlt != null)
			{
				_tempAnimatedSpriteAlt.x = 0;
				_tempAnimatedSpriteAlt.y = 50;
			}
			// Only boss5 gets a custom vertical anchor; every other sprite keeps its default.
			switch (_enemiesListItems[i, 0])
			{
				case "boss5":
					_tempAnimatedSprite.anchorY = 0.55f;
					break;
			}

			// Description
			_enemiesDescriptionTextLabel.anchorY = 1;
			// The description hangs down from y -75 and the name rises from y 170, leaving the
			// sprite between them.
			_enemiesDescriptionTextLabel.y = -75;

			// Name
			_enemiesTextLabel.color = new CColor("cyan").color;
			_enemiesTextLabel.anchorY = 0;
			_enemiesTextLabel.y = 170;
			
			// Count
			int enemyCount = PlayerPrefs.GetInt("enemyCount" + _enemiesListItems[i, 0]);
			// boss5 shows the count stored under enemyCountboss5-2 instead of its own key.
			if (_enemiesListItems[i, 0] == "boss5")
			{
				enemyCount = PlayerPrefs.GetInt("enemyCountboss5-2");
			}
			// With zero kills the label keeps its empty text. For example, a count of 1 gives
			// "KILLED 1 TIME" and a count of 3 gives "KILLED 3 TIMES".
			if (enemyCount > 0)
			{
				_enemiesCountLabel.text = "KILLED " + enemyCount + " TIME";
				if (enemyCount > 1)
				{
					_enemiesCountLabel.text += "S";
				}
				_enemiesCountLabel.anchorY = 1;
				_enemiesCountLabel.y = -235;
			}
			
			// Add to Stage
			_tempContainer.AddChild(_tempAnimatedSprite);
			if (_tempAnimatedSpriteAlt != null)
			{
				_tempContainer.AddChild(_tempAnimatedSpriteAlt);
			}
			_tempContainer.AddChild(_enemiesDescriptionTextLabel);
			_tempContainer.AddChild(_enemiesTextLabel);
			_tempContainer.AddChild(_enemiesCountLabel);
			// Only the page at _enemiesCurrent starts at x 0; the rest wait one gutter width to
			// the right. For example, with _enemiesCurrent at 4, page 4 shows while pages 0–3 and
			// 5–20 sit offscreen.
			if (i != _enemiesCurrent)
			{
				_tempContainer.x = Main._gutterWidth;
			}
			_enemiesContainer.AddChild(_tempContainer);
			_enemiesListContainers.Add(_tempContainer);
		}
	}

	/// <summary>
	/// Detaches everything, buttons and pages alike; Fill must run again before the panel is shown.
	/// </summary>
	private void Empty()
	{
		_enemiesContainer.RemoveAllChildren();
	}

	/// <summary>
	/// Slides the panel to x 0 over _cmenu._panSpeed. Only when the tween ends does the menu mark
	/// this panel current and refresh navigation, so selection starts after the slide.
	/// </summary>
	public void MoveIn()
	{
		Go.to(_enemiesContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", 0, false)
			.onComplete((tween) =>
			{
				_cmenu._currentMenu = "enemies";
				NavSet();
				_cmenu.UpdateNav(true);
			}));
	}
	/// <summary>
	/// Clears the current menu name and fades the gray overlay out at once. It then slides the
	/// panel offscreen to the right and empties it when the tween completes.
	/// </summary>
	public void MoveOut_Right()
	{
		// Deactivate current menu panel
		_cmenu._currentMenu = string.Empty;
		_cmenu.Gray_FadeOut();	

		Go.to(_enemiesContainer, _cmenu._panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth, false)
			.onComplete((tween) =>
			{
				Empty();
			}));
	}
	
	/// <summary>
	/// Puts every page except the visible one back at the right-hand offset, then slides this panel
	/// out to the right and the extras panel in.
	/// </summary>
	private void HandleEnemiesBackButtonRelease(FButton button)
	{
		CSoundPlayer.PlayUIBack();
		for (int i = 0; i < _enemiesListContainers.Count; i++)
		{
			if (i != _enemiesCurrent)
			{
				_enemiesListContainers[i].x = Main._gutterWidth;
			}
		}
		MoveOut_Right();
		_cmenu._cpanelExtras.MoveIn();
	}

	/// <summary>
	/// Wraps to the last page from page 0: with 21 rows, index 0 goes to 20 and index 5 goes to 4.
	/// The target is parked one gutter width to the left, then slides to 0 while the current page
	/// slides off to the right. Fill must have run first, since this indexes the page list.
	/// </summary>
	public void HandleEnemiesPrevButtonRelease(FButton button)
	{
		int _tempCurrent = _enemiesListContainers.Count - 1;
		if (_enemiesCurrent > 0)
		{
			_tempCurrent = _enemiesCurrent - 1;
		}
		CSoundPlayer.PlayUIClick(0.8f);		
		_enemiesListContainers[_tempCurrent].x = -Main._gutterWidth;
		Go.to(_enemiesListContainers[_enemiesCurrent], _cmenu._panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth, false));
		Go.to(_enemiesListContainers[_tempCurrent], _cmenu._panSpeed, new TweenConfig().floatProp("x", 0, false));
		// Updated at once, before the tweens finish, so a quick second press starts from the new
		// page.
		_enemiesCurrent = _tempCurrent;
	}
	/// <summary>
	/// Mirrors the previous handler: from the last page it wraps to 0, so index 20 goes to 0 with
	/// 21 rows. The target is parked on the right, and the current page slides off to the left.
	/// </summary>
	public void HandleEnemiesNextButtonRelease(FButton button)
	{
		int _tempCurrent = 0;
		if (_enemiesCurrent + 1 < _enemiesListContainers.Count)
		{
			_tempCurrent = _enemiesCurrent + 1;
		}
		CSoundPlayer.PlayUIClick(0.8f);
		_enemiesListContainers[_tempCurrent].x = Main._gutterWidth;
		Go.to(_enemiesListContainers[_enemiesCurrent], _cmenu._panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth, false));
		Go.to(_enemiesListContainers[_tempCurrent], _cmenu._panSpeed, new TweenConfig().floatProp("x", 0, false));
		_enemiesCurrent = _tempCurrent;
	}

	#endregion Methods
}
