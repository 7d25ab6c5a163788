using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Comic viewer page: shows a sequence of full-screen panels that slide left or right, fades in
/// from and out to black, and hands off to the title or game page after the last panel.
/// </summary>
public class CPage_Comic : CPage, FMultiTouchableInterface
{
    /// <summary>
    /// Index of the panel currently sitting at x = 0; starts at 0, so the first panel is the one
    /// left on screen in Start.
    /// </summary>
    private int _comicsCurrent;
    /// <summary>
    /// Debounce for controller menu input: set to 0.15 seconds on a controller press and counted
    /// down each frame in UpdateNav, while keyboard presses ignore it.
    /// </summary>
    private float _menuTimer;

    /// <summary>
    /// Duration in seconds of each panel slide tween, used for both the outgoing and incoming panel
    /// so they move in step.
    /// </summary>
    private float _panSpeed = 0.35f;

    /// <summary>
    /// Holds the four black bars built in Start on PC, which frame the visible area so panels
    /// parked at plus or minus the gutter width stay hidden.
    /// </summary>
    private FContainer _gutters = new FContainer();
    public FCamObject _fcam = new FCamObject();
    /// <summary>
    /// Full-screen fade overlay: faded out at start and faded back in before leaving the page.
    /// </summary>
    private FSprite _black = new FSprite("black");

    private CAnimatedButton _comicsPrevButton = new CAnimatedButton(6, "hud-backarrow-small", false, true, 0.08f);
    private CAnimatedButton _comicsNextButton = new CAnimatedButton(6, "hud-backarrow-small", false, true, 0.08f);
    public FSprite _menuNavCursor = new FSprite("enemy-flybabby-1");
    /// <summary>
    /// One container per comic panel, in panel order; the container, not the sprite, is what gets
    /// positioned and tweened.
    /// </summary>
    private List<FContainer> _comicsListContainers = new List<FContainer>();
    private List<FSprite> _comicsListItems = new List<FSprite>();

    /// <summary>
    /// Navigation grid indexed as [x][y]: the outer list is columns, the inner lists are rows; here
    /// it holds a single column with only the next button.
    /// </summary>
    public List<List<FButton>> _menuNav = new List<List<FButton>>();
    /// <summary>
    /// Selected cell in _menuNav, stored as floats and cast to int for indexing.
    /// </summary>
    public Vector2 _menuNavActive = new Vector2(0, 0);

    /// <summary>
    /// True until the exit fade starts; guards against a second exit and stops UpdateNav from
    /// reading input during the fade.
    /// </summary>
    private bool _menuActive = true;


	public CPage_Comic()
    {

    }

    public override void HandleAddedToStage()
    {
        // Each subscription here is undone in HandleRemovedFromStage; without the matching
        // removals HandleUpdate would keep running after the page leaves the stage.
        Futile.touchManager.AddMultiTouchTarget(this);

        Futile.instance.SignalUpdate += HandleUpdate;
        Futile.screen.SignalResize += HandleResize;

        base.HandleAddedToStage();
    }

    public override void HandleRemovedFromStage()
    {
        Futile.touchManager.RemoveMultiTouchTarget(this);

        Futile.instance.SignalUpdate -= HandleUpdate;
        Futile.screen.SignalResize -= HandleResize;

        base.HandleRemovedFromStage();
    }

    public override void Start()
    {
        // Both atlases must be loaded before the comic FSprites below are created by element name;
        // they are unloaded again in the exit callback of the next button.
        Futile.atlasManager.LoadAtlas("Atlases/Comics2");
        Futile.atlasManager.LoadAtlas("Atlases/Comics3");

        Main._stage.AddChild(_fcam);

        _comicsPrevButton.anchorX = 0f;
        _comicsPrevButton.anchorY = 0f;
        _comicsPrevButton.x = -Main._gutterHalfWidth + 10f;
        _comicsPrevButton.y = -Main._gutterHalfHeight + 10f;
        _comicsPrevButton.SignalPress += HandleMenuButtonPress;
        _comicsPrevButton.SignalRelease += HandleMenuButtonRelease;
        _comicsPrevButton.SignalReleaseOutside += HandleMenuButtonReleaseOutside;
        _comicsPrevButton.SignalRelease += HandleComicsPrevButtonRelease;

        // Negative X scale mirrors the shared back-arrow artwork so it points right.
        _comicsNextButton.scaleX = -1f * Futile.resourceScale;
        _comicsNextButton.anchorX = 0f;
        _comicsNextButton.anchorY = 0f;
        _comicsNextButton.x = Main._gutterHalfWidth - 10f;
        _comicsNextButton.y = -Main._gutterHalfHeight + 10f;
        _comicsNextButton.SignalPress += HandleMenuButtonPress;
        _comicsNextButton.SignalRelease += HandleMenuButtonRelease;
        _comicsNextButton.SignalReleaseOutside += HandleMenuButtonReleaseOutside;
        _comicsNextButton.SignalRelease += HandleComicsNextButtonRelease;

		// Ending
		if (PlayerPrefs.GetInt ("playerComic") == 1) {
            _comicsListItems.Add(new FSprite("comic-ending-1"));
            _comicsListItems.Add(new FSprite("comic-ending-2"));
            _comicsListItems.Add(new FSprite("comic-ending-3"));
		} else {
            _comicsListItems.Add(new FSprite("comic-intro-1"));
            _comicsListItems.Add(new FSprite("comic-intro-2"));
            _comicsListItems.Add(new FSprite("comic-intro-3"));
            _comicsListItems.Add(new FSprite("comic-intro-4"));
            _comicsListItems.Add(new FSprite("comic-intro-5"));
            _comicsListItems.Add(new FSprite("comic-intro-6"));
            _comicsListItems.Add(new FSprite("comic-intro-7"));
            _comicsListItems.Add(new FSprite("comic-intro-8"));
        }

        _comicsListContainers = new List<FContainer>();
        
        Main._stage.AddChild(_comicsNextButton);

        // Every panel gets its own container, and all but the current one are parked one gutter
        // width to the right, ready to slide in. With eight panels, panel 0 sits at x = 0 and
        // panels 1 to 7 at x = gutter width.
        for (int i = 0; i < _comicsListItems.Count; i++)
        {
                FContainer container = new FContainer();
                if (Main._gutterHeight < 850f) {
                }
                container.AddChild(_comicsListItems[i]);
                if (i != _comicsCurrent) {
                    container.x = Main._gutterWidth;
                }
                Main._stage.AddChild(container);
                _comicsListContainers.Add(container);
        }

        // The grid has one column holding one row, so every navigation direction resolves to the
        // next button.
        _menuNav.Add(new List<FButton>());
        _menuNav[0].Add(_comicsNextButton);
        _menuNavActive = new Vector2(0f, 0f);

        if (Main._platformPC)
        {
            // The cursor starts at a random x just below the bottom edge, so the forced UpdateNav
            // after the fade visibly flies it onto its first target.
            Main._stage.AddChild(_menuNavCursor);
            _menuNavCursor.anchorY = 0.35f;
            _menuNavCursor.x = UnityEngine.Random.Range(-Main._gutterHalfWidth, Main._gutterHalfWidth);
            _menuNavCursor.y = -Main._gutterHalfHeight - 25f;
        }

        _black.alpha = 1;
        // Scaled far beyond the screen so a single black sprite covers the whole view at any
        // resolution.
        _black.scale = 10f * Futile.resourceScale;
        Main._stage.AddChild(_black);

        // One second fade from black; the completion callback forces a cursor move so the cursor
        // lands on the selected button even with no input.
        Go.to(_black, 1, new TweenConfig().floatProp("alpha", 0f).onComplete((tween) => {
            UpdateNav(true);
        }));
        
        if (Main._platformPC) {
            // g1 and g2 sit fully outside the left and right edges, g3 and g4 above and below; the
            // horizontal bars are 1.5 times the width and the side bars 1.5 times the height so
            // the corners are covered too.
            FSprite g1 = new FSprite("black");
            g1.width = Main._gutterWidth;
            g1.height = Main._gutterHeight * 1.5f;
            g1.anchorX = 1f;
            g1.x = -Main._gutterHalfWidth;
            FSprite g2 = new FSprite("black");
            g2.width = Main._gutterWidth;
            g2.height = Main._gutterHeight * 1.5f;
            g2.anchorX = 0f;
            g2.x = Main._gutterHalfWidth;
            FSprite g3 = new FSprite("black");
            g3.width = Main._gutterWidth * 1.5f;
            g3.height = Main._gutterHeight;
            g3.anchorY = 0f;
            g3.y = Main._gutterHalfHeight;
            FSprite g4 = new FSprite("black");
            g4.width = Main._gutterWidth * 1.5f;
            g4.height = Main._gutterHeight;
            g4.anchorY = 1f;
            g4.y = -Main._gutterHalfHeight;
            _gutters.AddChild(g1);
            _gutters.AddChild(g2);
            _gutters.AddChild(g3);
            _gutters.AddChild(g4);
            stage.AddChild(_gutters);
        }
    }

    /// <summary>
    /// Press feedback: dims an enabled button to half alpha; the release handlers below restore it
    /// to full.
    /// </summary>
    public void HandleMenuButtonPress(FButton button)
    {
        if (button.isEnabled) {
            button.alpha = 0.5f;
        }
    }

    public void HandleMenuButtonRelease(FButton button)
    {
        if (button.isEnabled) {
            button.alpha = 1f;
        }
    }

    public void HandleMenuButtonReleaseOutside(FButton button)
    {
        if (button.isEnabled) {
            button.alpha = 1f;
        }
    }

    /// <summary>
    /// Steps back one panel, wrapping from the first to the last. With eight panels and current 0,
    /// last becomes 7; with current 2, last becomes 1.
    /// </summary>
    public void HandleComicsPrevButtonRelease(FButton button)
    {
        int last = _comicsListContainers.Count - 1;

        if (_comicsCurrent > 0) {
            last = _comicsCurrent - 1;
        }

        CSoundPlayer.PlayUIClick(0.8f);

        // Parks the target panel off the left edge first, so it slides in from the left while the
        // current panel slides out to the right.
        _comicsListContainers[last].x = -Main._gutterWidth;

        Go.to(_comicsListContainers[_comicsCurrent], _panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth));
        Go.to(_comicsListContainers[last], _panSpeed, new TweenConfig().floatProp("x", 0f));

        // The index is updated right away, not when the tween ends, so a quick second press works
        // from the new panel.
        _comicsCurrent = last;
    }

    /// <summary>
    /// Advances one panel, or, when already on the last panel, fades to black and leaves the page.
    /// </summary>
    public void HandleComicsNextButtonRelease(FButton button)
    {
        int next = 0;

        if (_comicsCurrent + 1 >= _comicsListContainers.Count) {
            // Only the first press on the last panel starts the exit; later presses are ignored
            // because _menuActive is now false.
            if (_menuActive) {
                _menuActive = false;
                _black.alpha = 0f;

                Go.to(_black, 1f, new TweenConfig().floatProp("alpha", 1f).onComplete((tween) => {
                    // The stage is cleared before the atlases are unloaded, so no panel sprite is
                    // still displayed when its atlas goes away.
                    Main.instance.Stage_Clear();
                    Futile.atlasManager.UnloadAtlas("Atlases/Comics2");
                    Futile.atlasManager.UnloadAtlas("Atlases/Comics3");
					// Ending comics, and intro comics opened with the return flag set, go back to
					// the title, and the return flag is reset. A first-time intro leads into the
					// game.
					if (PlayerPrefs.GetInt("playerComic") == 1 || PlayerPrefs.GetInt("playerComicReturn") == 1) {
                        PlayerPrefs.SetInt("playerComicReturn", 0);
                        Main.instance.GoToPage(PageType.CPage_Title);
                    } else {
                        Main.instance.GoToPage(PageType.CPage_Game);
                    }
                }));

            }
        }
        else
        {
            if (_comicsCurrent + 1 < _comicsListContainers.Count) {
                next = _comicsCurrent + 1;
            }

            CSoundPlayer.PlayUIClick(0.8f);

            // Parks the incoming panel off the right edge; the current panel then slides out to
            // the left.
            _comicsListContainers[next].x = Main._gutterWidth;

            Go.to(_comicsListContainers[_comicsCurrent], _panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth));
            // Sound and shake cues play once the incoming panel has settled, and only for the
            // intro comic.
            Go.to(_comicsListContainers[next], _panSpeed, new TweenConfig().floatProp("x", 0f).onComplete((tween) => {
			    if (PlayerPrefs.GetInt ("playerComic") == 1) {
               
			    } else {
                    // By the time this runs, _comicsCurrent has already been set to next, so the
                    // case is the panel that just arrived. Moving from panel 3 to 4 runs case 4,
                    // which shakes the camera and plays the nuke sound.
                    switch (_comicsCurrent) {
                        case 0:
                            // Nothing
                            break;
                        case 1:
                            // Nothing
                            break;
                        case 2:
                            // Nothing
                            break;
                        case 3:
                            CSoundPlayer.PlayVoiceBossAttack();
                            break;
                        case 4:
                            // Nuke
                            _fcam.shake(15f, 1);
                            CSoundPlayer.PlayWeaponNuke();
                            break;
                        case 5:
                            CSoundPlayer.PlayVoiceBossLaugh();
                            break;
                        case 6:
                            CSoundPlayer.PlayItemHealth();
                            break;
                        case 7:
                            CSoundPlayer.PlayUIEngine();
                            break;
                    }
			    }
            }));

            _comicsCurrent = next;
        }
    }

    /// <summary>
    /// Subscribed to screen resize but does nothing, so panel and gutter positions computed in
    /// Start are not recalculated.
    /// </summary>
    protected void HandleResize(bool wasOrientationChange)
    {
    }

    /// <summary>
    /// Called every frame through SignalUpdate, so menu input is polled continuously.
    /// </summary>
    protected void HandleUpdate()
    {
        UpdateNav();
    }
        
    /// <summary>
    /// Polls menu input and moves the cursor over the _menuNav grid. Passing true forces the cursor
    /// to be repositioned even without input. It runs only on PC and only while the page is active.
    /// </summary>
    public void UpdateNav(bool moveCursor = false)
    {
        if (Main._platformPC && _menuActive) {
            bool menuLeft = false;
            bool menuRight = false;
            bool menuUp = false;
            bool menuDown = false;
            bool menuConfirm = false;
            bool menuBack = false;

            // Menu Navigation Input
            if (_menuTimer > 0)
            {
                _menuTimer -= Time.deltaTime;
            }

            if (cInput.GetKeyDown("KeyboardMenuLeft"))
            {
                menuLeft = true;
            }
            // Controllers are numbered from 1 to Main._numControllers inclusive; their presses
            // count only once the debounce timer has run out, and each one restarts it.
            for (int i = 1; i <= Main._numControllers; i++)
            {
                if (cInput.GetKeyDown("Controller" + i + "MenuLeft") && _menuTimer <= 0)
                {
                    menuLeft = true;
                    _menuTimer = 0.15f;
                }
            }

            if (cInput.GetKeyDown("KeyboardMenuRight"))
            {
                menuRight = true;
            }
            for (int i = 1; i <= Main._numControllers; i++)
            {
                if (cInput.GetKeyDown("Controller" + i + "MenuRight") && _menuTimer <= 0)
                {
                    menuRight = true;
                    _menuTimer = 0.15f;
                }
            }

            if (cInput.GetKeyDown("KeyboardMenuUp"))
            {
                menuUp = true;
            }
            for (int i = 1; i <= Main._numControllers; i++)
            {
                if (cInput.GetKeyDown("Controller" + i + "MenuUp") && _menuTimer <= 0)
                {
                    menuUp = true;
                    _menuTimer = 0.15f;
                }
            }

            if (cInput.GetKeyDown("KeyboardMenuDown"))
            {
                menuDown = true;
            }
            for (int i = 1; i <= Main._numControllers; i++)
            {
                if (cInput.GetKeyDown("Controller" + i + "MenuDown") && _menuTimer <= 0)
                {
                    menuDown = true;
                    _menuTimer = 0.15f;
                }
            }

            if (cInput.GetKeyDown("KeyboardMenuConfirm"))
            {
                menuConfirm = true;
            }
            for (int i = 1; i <= Main._numControllers; i++)
            {
                if (cInput.GetKeyDown("Controller" + i + "MenuConfirm") && _menuTimer <= 0)
                {
                    menuConfirm = true;
                    _menuTimer = 0.15f;
                }
            }

            if (cInput.GetKeyDown("KeyboardMenuBack"))
            {
                menuBack = true;
            }
            for (int i = 1; i <= Main._numControllers; i++)
            {
                if (cInput.GetKeyDown("Controller" + i + "MenuBack") && _menuTimer <= 0)
                {
                    menuBack = true;
                    _menuTimer = 0.15f;
                }
            }

            // Back is not part of this condition, so it alone neither clicks nor moves the cursor.
            // A forced move plays the click too, including the first call after the fade-in.
            if (menuLeft || menuRight || menuUp || menuDown || menuConfirm || moveCursor)
            {
                CSoundPlayer.PlayUIClick(0.5f);
                List<List<FButton>> menuNavigation = new List<List<FButton>>();
                Vector2 menuNavigationActive = new Vector2(0, 0);

                // The list is the same object as _menuNav, but the Vector2 is a struct copy;
                // changes to the selection only take effect when written back after a cursor move.
                menuNavigation = _menuNav;
                menuNavigationActive = _menuNavActive;

                // Menu Navigation
                if (menuLeft)
                {
                    // Moves one column left when that cell exists, otherwise wraps to the
                    // rightmost column with a button in this row. In the single-column grid both
                    // paths leave x at 0.
                    if (menuNavigationActive.x - 1 >= 0 && menuNavigation[(int)menuNavigationActive.x - 1][(int)menuNavigationActive.y] != null)
                    {
                        menuNavigationActive.x--;
                        moveCursor = true;
                    }
                    else
                    {
                        int tempInt = menuNavigation.Count - 1;
                        while(menuNavigation[tempInt][(int)menuNavigationActive.y] == null)
                        {
                            tempInt--;
                        }
                        menuNavigationActive.x = tempInt;
                        moveCursor = true;
                    }
                }
                // Mirror of left: one column right if possible, else wrap to the leftmost column
                // with a button in this row.
                if (menuRight)
                {
                    if (menuNavigationActive.x + 1 < menuNavigation.Count && menuNavigation[(int)menuNavigationActive.x + 1][(int)menuNavigationActive.y] != null)
                    {
                        menuNavigationActive.x++;
                        moveCursor = true;
                    }
                    else
                    {
                        int tempInt = 0;
                        while(menuNavigation[tempInt][(int)menuNavigationActive.y] == null)
                        {
                            tempInt++;
                        }
                        menuNavigationActive.x = tempInt;
                        moveCursor = true;
                    }
                }
                // Changes row, wrapping within the current column, then walks left until a column
                // has a button in that row, so rows missing from some columns are skipped.
                if (menuUp)
                {
                    if (menuNavigationActive.y - 1 >= 0)
                    {
                        menuNavigationActive.y--;
                    }
                    else
                    {
                        menuNavigationActive.y = menuNavigation[(int)menuNavigationActive.x].Count - 1;
                    }
                    int tempInt = (int)menuNavigationActive.x;
                    while(menuNavigation[tempInt][(int)menuNavigationActive.y] == null)
                    {
                        tempInt--;
                    }
                    menuNavigationActive.x = tempInt;
                    moveCursor = true;
                }
                if (menuDown)
                {
                    if (menuNavigationActive.y + 1 < menuNavigation[(int)menuNavigationActive.x].Count)
                    {
                        menuNavigationActive.y++;
                    }
                    else
                    {
                        menuNavigationActive.y = 0;
                    }
                    int tempInt = (int)menuNavigationActive.x;
                    while(menuNavigation[tempInt][(int)menuNavigationActive.y] == null)
                    {
                        tempInt--;
                    }
                    menuNavigationActive.x = tempInt;
                    moveCursor = true;
                }
        
                if (moveCursor) {
                    _menuNavCursor.MoveToFront();
                    // The cursor targets the selected button, shifted by anchor. A horizontally
                    // centred button moves the target left by half its width. A top or bottom
                    // anchored button moves it to the vertical middle. The next button, anchored
                    // at 0,0, targets its own x and y plus half the sprite height.
                    FButton fakeTouchTarget = menuNavigation[(int)menuNavigationActive.x][(int)menuNavigationActive.y];
                    float tempX = fakeTouchTarget.x;
                    float tempY = fakeTouchTarget.y;
                    if (fakeTouchTarget.anchorX == 0.5f) {
                        tempX = fakeTouchTarget.x - fakeTouchTarget.sprite.width / 2f;
                    }
                    if (fakeTouchTarget.anchorY == 1f) {
                        tempY = fakeTouchTarget.y - fakeTouchTarget.sprite.height / 2f;
                    } else if (fakeTouchTarget.anchorY == 0f) {
                        tempY = fakeTouchTarget.y + fakeTouchTarget.sprite.height / 2f;
                    }
                    // A very short tween makes the cursor glide rather than jump.
                    Go.to(_menuNavCursor, 0.05f, new TweenConfig().floatProp("x", tempX).floatProp("y", tempY));
                    _menuNav = menuNavigation;
                    _menuNavActive = menuNavigationActive;
                }

                // Menu Confirm
                if (menuConfirm)
                {
                    // Acts on the selected button as if a touch had ended on it, so keyboard and
                    // controller reach the same release handlers as touch.
                    menuNavigation[(int)menuNavigationActive.x][(int)menuNavigationActive.y].HandleFakeTouchEnded();
                }
            }

            // Menu Exit
            if (menuBack)
            {
            }
        }
    }

	#region FMultiTouchableInterface implementation

	/// <summary>
	/// Receives touches because the page registers as a multi-touch target when added to the stage,
	/// but does nothing with them.
	/// </summary>
	public void HandleMultiTouch (FTouch[] touches)
	{
	}

	#endregion
}
