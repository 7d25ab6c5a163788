/*
 * Runs one player's vehicle-selection screen. It shows a paging list of vehicles with stat stars,
 * a ten-swatch color picker, prev/next arrows and one action button that either buys the shown
 * vehicle with coins or confirms it. The constructor fixes the vehicle list and a matching price
 * list, Build places and wires the fixed widgets, and Fill builds one page per vehicle and picks
 * the starting page from saved preferences. MoveIn and the MoveOut methods then slide the whole
 * panel on and off the stage. Four things share one index: the vehicle list, the price list, the
 * page list and the encrypted playerVehicle{i} ownership keys. _garageNum gives each instance its
 * own player, and the go and back handlers pass control to the menu's other garage, boost,
 * new-game, survival or extras panels.
 */
using System.Collections.Generic;
using UnityEngine;

public class CPanelGarage
{
    /// <summary>
    /// Root node of the whole panel. Build places it one screen width to the right, MoveIn slides
    /// it to x 0, and the MoveOut methods slide it to plus or minus Main._gutterWidth.
    /// </summary>
    private FContainer _garageContainer = new FContainer();
    /// <summary>
    /// Holds the color label and all ten swatches so they move as a block. On non-PC platforms
    /// Build raises the block by 60.
    /// </summary>
    private FContainer _garageColorContainer = new FContainer();
    public CAnimatedButton _garageBackButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);
    public CAnimatedButton _garagePrevButton = new CAnimatedButton(6, "hud-backarrow-small", false, true, 0.08f, 0, string.Empty);
    public CAnimatedButton _garageNextButton = new CAnimatedButton(6, "hud-backarrow-small", false, true, 0.08f, 0, string.Empty);
    /// <summary>
    /// One page container per vehicle, in the same order as _garageCarsList, rebuilt on every Fill.
    /// Only the page at _garageCurrent rests at x 0; the others are parked one screen width to the
    /// left or right.
    /// </summary>
    private List<FContainer> _garageListContainers = new List<FContainer>();
    public FButton _garageGoButton = new FButton("hud-button-blank-small");
    /// <summary>
    /// Text the go button shows when the current vehicle is owned. Fill sets it to OWNED, GO! or
    /// SELECT, and UpdateGoButton puts it back after a purchase.
    /// </summary>
    private string _garageSelectLabel = "SELECT";
    /// <summary>
    /// Offset of 30 added to almost every y coordinate in the panel, so the whole layout shifts
    /// together when it changes.
    /// </summary>
    private float _garageMoveUp = 30f;
    private FLabel _garagePlayerLabel = new FLabel("Eurostile_Small", "PLAYER ");
    private FLabel _garageColorLabel = new FLabel("Aachen_Medium", "VEHICLE COLOR");
    /// <summary>
    /// Ten identical swatches. Swatch N is tinted with the named color vehicleN, and its release
    /// handler saves that same name for this player.
    /// </summary>
    private FButton _garageColorButton1 = new FButton("white");
    private FButton _garageColorButton2 = new FButton("white");
    private FButton _garageColorButton3 = new FButton("white");
    private FButton _garageColorButton4 = new FButton("white");
    private FButton _garageColorButton5 = new FButton("white");
    private FButton _garageColorButton6 = new FButton("white");
    private FButton _garageColorButton7 = new FButton("white");
    private FButton _garageColorButton8 = new FButton("white");
    private FButton _garageColorButton9 = new FButton("white");
    private FButton _garageColorButton10 = new FButton("white");
    /// <summary>
    /// Controller navigation grid filled by NavBuild, indexed as _menuNav[column][row]. It has five
    /// columns of four rows, and null entries mark empty cells.
    /// </summary>
    public List<List<FButton>> _menuNav = new List<List<FButton>>();
    /// <summary>
    /// Active cell in _menuNav as (column, row). NavSet moves it to (1, 3), which is the go button.
    /// </summary>
    public Vector2 _menuNavActive = new Vector2(1f, 1f);
    private CMenu _cmenu;
    /// <summary>
    /// Vehicles in display order. Index i matches _garageCarsPrices[i], _garageListContainers[i]
    /// and the saved key playerVehicle{i}.
    /// </summary>
    public List<CVehicle> _garageCarsList;
    /// <summary>
    /// Coin price per vehicle index. The first vehicle and the unlockable ninth vehicle both cost
    /// 0.
    /// </summary>
    public List<int> _garageCarsPrices;
    /// <summary>
    /// Index of the page now shown. Fill sets it from the saved vehicle type, and the prev/next
    /// handlers change it with wraparound at both ends.
    /// </summary>
    public int _garageCurrent;
    /// <summary>
    /// Set true by MoveIn and false by either MoveOut method, marking whether this garage is the
    /// panel on screen.
    /// </summary>
    public bool _currentGaragePanel;
    /// <summary>
    /// Endless grow/shrink pulse on the go button. It plays only inside the new-game or survival
    /// flows while the shown vehicle is owned.
    /// </summary>
    private TweenChain _tweenGoButton;
    private CWidgetCoins _cwidgetCoins;
    /// <summary>
    /// 1-based player number this panel serves. Saved keys use _garageNum - 1, so player 1 reads
    /// playerContinueColor0 and playerContinueVehicle0.
    /// </summary>
    private int _garageNum = 1;

    /// <summary>
    /// Creates the eight standard vehicles and their prices. If all 40 trophy locks are set, or
    /// debug mode is on, it marks the ninth vehicle owned. The ninth vehicle joins the list only
    /// when its key playerVehicle8 reads 1.
    /// </summary>
    public CPanelGarage(HUDController hudController, CMenu cmenu)
    {
        this._cmenu = cmenu;
        this._garageCarsList = new List<CVehicle>()
    {
      new CVehicle("Libra", false),
      new CVehicle("Aries", false),
      new CVehicle("Aquarius", false),
      new CVehicle("Taurus", false),
      new CVehicle("Gemini", false),
      new CVehicle("Scorpio", false),
      new CVehicle("Leo", false),
      new CVehicle("Virgo", false)
    };
        // Prices line up with the vehicle list by index. For example, index 3 costs 3500 coins.
        this._garageCarsPrices = new List<int>()
    {
      0,
      2500,
      3000,
      3500,
      4000,
      4500,
      5000,
      6000
    };
        bool allTrophies = true;
        // A single trophyLock key from 0 to 39 that reads 0 clears the flag. The unlock is written
        // only when the flag stays true, so a value saved earlier is never reset here.
        for (int index = 0; index < 40; ++index)
        {
            if (CryptoPlayerPrefs.GetInt("trophyLock" + (object)index) == 0)
                allTrophies = false;
        }
        if (allTrophies || Main._debug)
            CryptoPlayerPrefs.SetInt("playerVehicle8", 1);
        // Returning early leaves eight vehicles. Because the ninth is added only when
        // playerVehicle8 is already 1, UpdateGoButton always sees it as owned.
        if (CryptoPlayerPrefs.GetInt("playerVehicle8") != 1)
            return;
        this._garageCarsList.Add(new CVehicle("Zodiac", false));
        this._garageCarsPrices.Add(0);
    }

    /// <summary>
    /// Places the fixed widgets, attaches their signal handlers and starts the go-button pulse. It
    /// then adds the still-empty root to the stage off-screen right and builds the navigation grid.
    /// Each call appends to the player label, the handler lists and the nav grid rather than
    /// replacing them. Fill must run afterwards to add children.
    /// </summary>
    public void Build(int garageNum = 1)
    {
        this._garageNum = garageNum;
        this._garageBackButton = this._cmenu.BuildBackButton(this._garageBackButton, new FButton.ButtonSignalDelegate(this.HandleGarageBackButtonRelease));
        // Appends the player number to the label text, so garageNum 2 gives PLAYER 2.
        this._garagePlayerLabel.text += garageNum;
        this._garagePlayerLabel.y = 240f + this._garageMoveUp;
        this._garageColorLabel.x = 155f;
        this._garageColorLabel.y = -10f + this._garageMoveUp;
        this._garageColorLabel.color = new CColor("cyan", 1f).color;
        this._garageColorLabel.scale = 0.5f * Futile.resourceScale;
        // Swatches form a 5 by 2 grid. Columns sit at x 35, 95, 155, 215 and 275 (60 apart, so
        // 50-wide squares leave gaps of 10), and rows sit at y -50 and -110 plus _garageMoveUp.
        this._garageColorButton1.x = 35f;
        this._garageColorButton1.y = -50f + this._garageMoveUp;
        this._garageColorButton1.sprite.width = 50f;
        this._garageColorButton1.sprite.height = 50f;
        this._garageColorButton1.sprite.color = new CColor("vehicle1", 1f).color;
        this._garageColorButton1.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleGarageColor1Release);
        this._garageColorButton2.x = 95f;
        this._garageColorButton2.y = -50f + this._garageMoveUp;
        this._garageColorButton2.sprite.width = 50f;
        this._garageColorButton2.sprite.height = 50f;
        this._garageColorButton2.sprite.color = new CColor("vehicle2", 1f).color;
        this._garageColorButton2.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleGarageColor2Release);
        this._garageColorButton3.x = 155f;
        this._garageColorButton3.y = -50f + this._garageMoveUp;
        this._garageColorButton3.sprite.width = 50f;
        this._garageColorButton3.sprite.height = 50f;
        this._garageColorButton3.sprite.color = new CColor("vehicle3", 1f).color;
        this._garageColorButton3.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleGarageColor3Release);
        this._garageColorButton4.x = 215f;
        this._garageColorButton4.y = -50f + this._garageMoveUp;
        this._garageColorButton4.sprite.width = 50f;
        this._garageColorButton4.sprite.height = 50f;
        this._garageColorButton4.sprite.color = new CColor("vehicle4", 1f).color;
        this._garageColorButton4.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleGarageColor4Release);
        this._garageColorButton5.x = 275f;
        this._garageColorButton5.y = -50f + this._garageMoveUp;
        this._garageColorButton5.sprite.width = 50f;
        this._garageColorButton5.sprite.height = 50f;
        this._garageColorButton5.sprite.color = new CColor("vehicle5", 1f).color;
        this._garageColorButton5.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleGarageColor5Release);
        this._garageColorButton6.x = 35f;
        this._garageColorButton6.y = -110f + this._garageMoveUp;
        this._garageColorButton6.sprite.width = 50f;
        this._garageColorButton6.sprite.height = 50f;
        this._garageColorButton6.sprite.color = new CColor("vehicle6", 1f).color;
        this._garageColorButton6.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleGarageColor6Release);
        this._garageColorButton7.x = 95f;
        this._garageColorButton7.y = -110f + this._garageMoveUp;
        this._garageColorButton7.sprite.width = 50f;
        this._garageColorButton7.sprite.height = 50f;
        this._garageColorButton7.sprite.color = new CColor("vehicle7", 1f).color;
        this._garageColorButton7.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleGarageColor7Release);
        this._garageColorButton8.x = 155f;
        this._garageColorButton8.y = -110f + this._garageMoveUp;
        this._garageColorButton8.sprite.width = 50f;
        this._garageColorButton8.sprite.height = 50f;
        this._garageColorButton8.sprite.color = new CColor("vehicle8", 1f).color;
        this._garageColorButton8.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleGarageColor8Release);
        this._garageColorButton9.x = 215f;
        this._garageColorButton9.y = -110f + this._garageMoveUp;
        this._garageColorButton9.sprite.width = 50f;
        this._garageColorButton9.sprite.height = 50f;
        this._garageColorButton9.sprite.color = new CColor("vehicle9", 1f).color;
        this._garageColorButton9.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleGarageColor9Release);
        this._garageColorButton10.x = 275f;
        this._garageColorButton10.y = -110f + this._garageMoveUp;
        this._garageColorButton10.sprite.width = 50f;
        this._garageColorButton10.sprite.height = 50f;
        this._garageColorButton10.sprite.color = new CColor("vehicle10", 1f).color;
        this._garageColorButton10.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleGarageColor10Release);
        // The swatch block is raised by 60 on non-PC platforms.
        if (!Main._platformPC)
            this._garageColorContainer.y += 60f;
        // Anchored at its lower-left corner and placed 10 in from the bottom-left of the gutter
        // area.
        this._garagePrevButton.anchorX = 0.0f;
        this._garagePrevButton.anchorY = 0.0f;
        this._garagePrevButton.x = -Main._gutterHalfWidth + 10f;
        this._garagePrevButton.y = -Main._gutterHalfHeight + 10f;
        // The menu's shared press, release and release-outside handlers are attached first. This
        // panel's own release handler is added after them, so both run on release.
        this._garagePrevButton.SignalPress += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonPress);
        this._garagePrevButton.SignalRelease += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonRelease);
        this._garagePrevButton.SignalReleaseOutside += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonReleaseOutside);
        this._garagePrevButton.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleGaragePrevButtonRelease);
        // The next arrow reuses the small back-arrow sprite, mirrored by a negative x scale, and
        // sits 10 in from the bottom-right corner.
        this._garageNextButton.scaleX = -1f * Futile.resourceScale;
        this._garageNextButton.anchorX = 0.0f;
        this._garageNextButton.anchorY = 0.0f;
        this._garageNextButton.x = Main._gutterHalfWidth - 10f;
        this._garageNextButton.y = -Main._gutterHalfHeight + 10f;
        this._garageNextButton.SignalPress += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonPress);
        this._garageNextButton.SignalRelease += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonRelease);
        this._garageNextButton.SignalReleaseOutside += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonReleaseOutside);
        this._garageNextButton.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleGarageNextButtonRelease);
        // The go button sits centered, 35 above the bottom edge, under a label that Fill and
        // UpdateGoButton later rewrite.
        this._garageGoButton.y = -Main._gutterHalfHeight + 35f;
        this._garageGoButton.AddLabel("Aachen_Big", "SELECT", new Color(1f, 1f, 1f));
        this._garageGoButton.SignalPress += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonPress);
        this._garageGoButton.SignalRelease += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonRelease);
        this._garageGoButton.SignalReleaseOutside += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonReleaseOutside);
        this._garageGoButton.SignalRelease += new FButton.ButtonSignalDelegate(this.HandleGarageGoButtonRelease);
        // Base scale is 0.75. The chain below grows the button to 1.25 and shrinks it back, each
        // leg taking 0.35 s, so one pulse lasts 0.7 s.
        this._garageGoButton.scale = 0.75f * Futile.resourceScale;
        Tween tweenGrow = new Tween(this._garageGoButton, 0.35f, new TweenConfig().floatProp("scale", 1.25f * Futile.resourceScale).setIterations(1), null);
        Tween tweenShrink = new Tween(this._garageGoButton, 0.35f, new TweenConfig().floatProp("scale", 0.75f * Futile.resourceScale).setIterations(1), null);
        this._tweenGoButton = new TweenChain();
        // An iteration count of -1 repeats the chain until something pauses it.
        this._tweenGoButton.setIterations(-1);
        this._tweenGoButton.append(tweenGrow).append(tweenShrink);
        this._tweenGoButton.play();
        // Starts one screen width to the right, where MoveIn slides it in from.
        this._garageContainer.x = Main._gutterWidth;
        Main._stage.AddChild(this._garageContainer);
        this.NavBuild();
    }

    /// <summary>
    /// Builds a grid of five columns with four rows each. Row 0 holds the back button in column 0.
    /// Rows 1 and 2 are the two swatch rows. Row 3 holds prev, go and next in columns 0 to 2.
    /// Columns 1 to 4 are null in row 0, and columns 3 and 4 are null in row 3, so navigation must
    /// skip nulls.
    /// </summary>
    public void NavBuild()
    {
        this._menuNav.Add(new List<FButton>());
        this._menuNav.Add(new List<FButton>());
        this._menuNav.Add(new List<FButton>());
        this._menuNav.Add(new List<FButton>());
        this._menuNav.Add(new List<FButton>());
        this._menuNav[0].Add(this._garageBackButton);
        this._menuNav[1].Add(null);
        this._menuNav[2].Add(null);
        this._menuNav[3].Add(null);
        this._menuNav[4].Add(null);
        // Column c gets swatch c+1 in row 1 and swatch c+6 in row 2, matching the on-screen
        // layout.
        this._menuNav[0].Add(this._garageColorButton1);
        this._menuNav[1].Add(this._garageColorButton2);
        this._menuNav[2].Add(this._garageColorButton3);
        this._menuNav[3].Add(this._garageColorButton4);
        this._menuNav[4].Add(this._garageColorButton5);
        this._menuNav[0].Add(this._garageColorButton6);
        this._menuNav[1].Add(this._garageColorButton7);
        this._menuNav[2].Add(this._garageColorButton8);
        this._menuNav[3].Add(this._garageColorButton9);
        this._menuNav[4].Add(this._garageColorButton10);
        this._menuNav[0].Add(this._garagePrevButton);
        this._menuNav[1].Add(this._garageGoButton);
        this._menuNav[2].Add(this._garageNextButton);
        this._menuNav[3].Add(null);
        this._menuNav[4].Add(null);
    }

    /// <summary>
    /// Puts navigation focus on column 1, row 3 of _menuNav, which is the go button.
    /// </summary>
    public void NavSet()
    {
        this._menuNavActive = new Vector2(1f, 3f);
    }

    /// <summary>
    /// Adds every widget to the root and builds one page per vehicle. It relies on Build having run
    /// first, because it uses the tween chain and positions set there. The page list is replaced on
    /// each call, but the root is cleared only by Empty when the panel leaves to the right.
    /// </summary>
    public void Fill()
    {
        this._garageListContainers = new List<FContainer>();
        this._garageContainer.AddChild(this._garageBackButton);
        if (Main._platformPC)
            this._garageContainer.AddChild(this._garagePlayerLabel);
        this._garageColorContainer.AddChild(this._garageColorLabel);
        this._garageColorContainer.AddChild(this._garageColorButton1);
        this._garageColorContainer.AddChild(this._garageColorButton2);
        this._garageColorContainer.AddChild(this._garageColorButton3);
        this._garageColorContainer.AddChild(this._garageColorButton4);
        this._garageColorContainer.AddChild(this._garageColorButton5);
        this._garageColorContainer.AddChild(this._garageColorButton6);
        this._garageColorContainer.AddChild(this._garageColorButton7);
        this._garageColorContainer.AddChild(this._garageColorButton8);
        this._garageColorContainer.AddChild(this._garageColorButton9);
        this._garageColorContainer.AddChild(this._garageColorButton10);
        this._garageContainer.AddChild(this._garageColorContainer);
        // The coin counter sits near the top-right on PC and below the content elsewhere.
        // UpdateCoins is called on it after a purchase.
        if (Main._platformPC)
            this._cwidgetCoins = new CWidgetCoins(this._garageContainer, Main._gutterHalfWidth - 175f, Main._gutterHalfHeight - 45f, false);
        else
            this._cwidgetCoins = new CWidgetCoins(this._garageContainer, 0.0f, -270f, false);
        this._garageContainer.AddChild(this._garagePrevButton);
        this._garageContainer.AddChild(this._garageNextButton);
        this._garageContainer.AddChild(this._garageGoButton);
        // Outside the new-game and survival flows the screen only browses, so owned vehicles read
        // OWNED. On mobile before the first game, or on PC for the last player being set up, the
        // button starts play and reads GO!. Otherwise it leads to the next step and reads SELECT.
        // For example, on PC with _tempPlayers 2, garage 1 shows SELECT and garage 2 shows GO!.
        if (!this._cmenu._cpanelNewGame._newgameMenu && !this._cmenu._cpanelSurvival._survivalMenu)
            this._garageSelectLabel = "OWNED";
        else if (!Main._platformPC && PlayerPrefs.GetInt("playerGameCount") == 0 || Main._platformPC && this._garageNum == this._cmenu._tempPlayers)
            this._garageSelectLabel = "GO!";
        else
            this._garageSelectLabel = "SELECT";
        this._garageGoButton.label.text = this._garageSelectLabel;
        // The pulse runs only inside those flows; otherwise it is paused and the scale reset to 1.
        if (this._cmenu._cpanelNewGame._newgameMenu || this._cmenu._cpanelSurvival._survivalMenu)
        {
            this._tweenGoButton.play();
        }
        else
        {
            this._tweenGoButton.pause();
            this._garageGoButton.scale = 1f;
        }
        // Restores this player's saved vehicle by matching its saved type name. With no saved key
        // or no match, _garageCurrent keeps whatever value it already had.
        for (int index = 0; index < this._garageCarsList.Count; ++index)
        {
            if (PlayerPrefs.HasKey("playerContinueVehicle" + (this._garageNum - 1)) && PlayerPrefs.GetString("playerContinueVehicle" + (this._garageNum - 1)) == this._garageCarsList[index]._type)
                this._garageCurrent = index;
        }
        // Each page holds the vehicle drawing, a stats block and text. The stats block is a
        // separate container so it can be shifted apart from the rest of the page.
        for (int index = 0; index < this._garageCarsList.Count; ++index)
        {
            FContainer carContainer = new FContainer();
            FContainer statsContainer = new FContainer();
            FContainer vehicleContainer = new FContainer();
            FLabel nameLabel = new FLabel("Aachen_Big", this._garageCarsList[index]._type.ToUpper());
            FLabel abilityTitleLabel = new FLabel("Eurostile_Small", "SPECIAL ABILITY:");
            FLabel abilityNameLabel = new FLabel("Eurostile_Small", this._garageCarsList[index]._abilityName.ToUpper());
            FLabel descriptionLabel = new FLabel("Eurostile_Small", this._garageCarsList[index]._description.ToUpper());
            FLabel description2Label = new FLabel("Eurostile_Small", this._garageCarsList[index]._description2.ToUpper());
            CAnimatedSprite garageCarsDriver = this._garageCarsList[index]._driver;
            FSprite playerSprite = new FSprite("player-gunner1-1");
            FLabel lifeLabel = new FLabel("Eurostile_Small", Main.instance.languageManager.GetTextValue("Extras.Life").ToUpper());
            FLabel firepowerLabel = new FLabel("Eurostile_Small", Main.instance.languageManager.GetTextValue("Extras.Firepower").ToUpper());
            FLabel durationLabel = new FLabel("Eurostile_Small", Main.instance.languageManager.GetTextValue("Extras.Duration").ToUpper());
            FLabel slotsLabel = new FLabel("Eurostile_Small", Main.instance.languageManager.GetTextValue("Extras.Slots").ToUpper());
            FLabel sizeLabel = new FLabel("Eurostile_Small", Main.instance.languageManager.GetTextValue("Extras.Size").ToUpper());
            FLabel sizeValueLabel = new FLabel("Eurostile_Small", this._garageCarsList[index]._statSize.ToUpper());
            // On PC the whole stats block is drawn 80 units higher.
            int offsetY = 0;
            if (Main._platformPC)
                offsetY = 80;
            playerSprite.anchorX = 0.45f;
            playerSprite.anchorY = 0.2f;
            playerSprite.x = this._garageCarsList[index]._playerX;
            playerSprite.y = this._garageCarsList[index]._playerY;
            playerSprite.rotation = this._garageCarsList[index]._playerRotate;
            vehicleContainer.x = -100f;
            vehicleContainer.y = 0.0f + this._garageMoveUp;
            vehicleContainer.scale = 2f * Futile.resourceScale;
            // When no color has been saved for this player, each car gets its own default color.
            // Otherwise every car is tinted with the saved named color.
            if (PlayerPrefs.GetString("playerContinueColor" + (this._garageNum - 1)) == string.Empty)
                this._garageCarsList[index]._car.color = this._garageCarsList[index]._color;
            else
                this._garageCarsList[index]._car.color = new CColor(PlayerPrefs.GetString("playerContinueColor" + (this._garageNum - 1)), 1f).color;
            lifeLabel.anchorX = 0.0f;
            lifeLabel.x = 100f;
            lifeLabel.y = (50 + offsetY) + this._garageMoveUp;
            // Draws one star per stat point, stepping left from x 80 by 17. For example, a value
            // of 3 puts stars at 80, 63 and 46, left of the label at x 100. The damage, duration
            // and slots rows below use the same spacing.
            for (int starIndex = 0; starIndex < this._garageCarsList[index]._statHealth; ++starIndex)
            {
                FSprite star = new FSprite("star");
                star.anchorX = 0.0f;
                star.x = 80 - starIndex * 17;
                star.y = (52 + offsetY) + this._garageMoveUp;
                star.color = new CColor("yellow", 1f).color;
                statsContainer.AddChild(star);
            }
            firepowerLabel.anchorX = 0.0f;
            firepowerLabel.x = 100f;
            firepowerLabel.y = (25 + offsetY) + this._garageMoveUp;
            for (int starIndex = 0; starIndex < this._garageCarsList[index]._statDamage; ++starIndex)
            {
                FSprite star = new FSprite("star");
                star.anchorX = 0.0f;
                star.x = 80 - starIndex * 17;
                star.y = (27 + offsetY) + this._garageMoveUp;
                star.color = new CColor("yellow", 1f).color;
                statsContainer.AddChild(star);
            }
            durationLabel.anchorX = 0.0f;
            durationLabel.x = 100f;
            durationLabel.y = (0 + offsetY) + this._garageMoveUp;
            for (int starIndex = 0; starIndex < this._garageCarsList[index]._statDuration; ++starIndex)
            {
                FSprite star = new FSprite("star");
                star.anchorX = 0.0f;
                star.x = 80 - starIndex * 17;
                star.y = (2 + offsetY) + this._garageMoveUp;
                star.color = new CColor("yellow", 1f).color;
                statsContainer.AddChild(star);
            }
            slotsLabel.anchorX = 0.0f;
            slotsLabel.x = 100f;
            slotsLabel.y = (-25 + offsetY) + this._garageMoveUp;
            for (int starIndex = 0; starIndex < this._garageCarsList[index]._slots; ++starIndex)
            {
                FSprite star = new FSprite("star");
                star.anchorX = 0.0f;
                star.x = 80 - starIndex * 17;
                star.y = (-23 + offsetY) + this._garageMoveUp;
                star.color = new CColor("yellow", 1f).color;
                statsContainer.AddChild(star);
            }
            sizeLabel.anchorX = 0.0f;
            sizeLabel.x = 100f;
            sizeLabel.y = (-50 + offsetY) + this._garageMoveUp;
            // Size is shown as right-aligned yellow text ending at x 90, in place of stars.
            sizeValueLabel.anchorX = 1f;
            sizeValueLabel.x = 90f;
            sizeValueLabel.y = (-50 + offsetY) + this._garageMoveUp;
            sizeValueLabel.color = new CColor("yellow", 1f).color;
            descriptionLabel.anchorY = 1f;
            descriptionLabel.x = 0.0f;
            descriptionLabel.y = -160f + this._garageMoveUp;
            abilityTitleLabel.anchorX = 1f;
            abilityTitleLabel.x = -5f;
            abilityTitleLabel.y = -248f + this._garageMoveUp;
            abilityNameLabel.anchorX = 0.0f;
            abilityNameLabel.color = new CColor("green", 1f).color;
            abilityNameLabel.x = 5f;
            abilityNameLabel.y = -248f + this._garageMoveUp;
            description2Label.anchorY = 1f;
            description2Label.x = 0.0f;
            description2Label.y = -260f + this._garageMoveUp;
            nameLabel.color = new CColor("cyan", 1f).color;
            nameLabel.anchorY = 0.0f;
            nameLabel.y = 155f + this._garageMoveUp;
            // On non-PC platforms the page and its stats move up, and the ability lines move up a
            // further 15.
            if (!Main._platformPC)
            {
                abilityTitleLabel.y += 15f;
                abilityNameLabel.y += 15f;
                description2Label.y += 15f;
                carContainer.y += 65f;
                statsContainer.y += 70f;
            }
            vehicleContainer.AddChild(this._garageCarsList[index]._car);
            vehicleContainer.AddChild(garageCarsDriver);
            // The gunner sprite is added only for vehicles flagged to show a player, using
            // per-vehicle offsets and rotation.
            if (this._garageCarsList[index]._showPlayer)
                vehicleContainer.AddChild(playerSprite);
            carContainer.AddChild(vehicleContainer);
            statsContainer.AddChild(lifeLabel);
            statsContainer.AddChild(firepowerLabel);
            statsContainer.AddChild(durationLabel);
            statsContainer.AddChild(slotsLabel);
            statsContainer.AddChild(sizeLabel);
            statsContainer.AddChild(sizeValueLabel);
            carContainer.AddChild(statsContainer);
            carContainer.AddChild(abilityTitleLabel);
            carContainer.AddChild(abilityNameLabel);
            carContainer.AddChild(descriptionLabel);
            carContainer.AddChild(description2Label);
            carContainer.AddChild(nameLabel);
            // Only the current vehicle's page starts at x 0. The others wait off-screen right
            // until paged in.
            if (index != this._garageCurrent)
                carContainer.x = Main._gutterWidth;
            this._garageContainer.AddChild(carContainer);
            this._garageListContainers.Add(carContainer);
        }
        // Sets the button for the current vehicle, replacing the label just written with a price
        // when that vehicle is not owned.
        this.UpdateGoButton();
    }

    /// <summary>
    /// Detaches every child of the root. It runs after the panel slides out to the right, so the
    /// next Fill adds everything once.
    /// </summary>
    private void Empty()
    {
        this._garageContainer.RemoveAllChildren();
    }

    /// <summary>
    /// Resets y, because MoveOut_Left parks the panel one screen height down, then slides the root
    /// to x 0. Only when the tween completes does it name the current menu garage plus the number,
    /// move focus to the go button and refresh navigation. Until then input still sees the previous
    /// menu.
    /// </summary>
    public void MoveIn()
    {
        this._garageContainer.y = 0.0f;
        Go.to(this._garageContainer, this._cmenu._panSpeed, new TweenConfig().floatProp("x", 0.0f).onComplete(tween =>
        {
            this._cmenu._currentMenu = "garage" + this._garageNum;
            this.NavSet();
            this._cmenu.UpdateNav(true);
        }));
        this._currentGaragePanel = true;
    }

    /// <summary>
    /// Slides the panel off to the left without clearing it, then drops it one screen height down.
    /// This is used when moving forward, so backing up later only needs MoveIn.
    /// </summary>
    private void MoveOut_Left()
    {
        Go.to(this._garageContainer, this._cmenu._panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth).onComplete(tween => this._garageContainer.y = -Main._gutterHeight));
        this._currentGaragePanel = false;
    }

    /// <summary>
    /// Slides the panel off to the right and then removes all its children. Showing it again
    /// therefore needs Fill before MoveIn.
    /// </summary>
    private void MoveOut_Right()
    {
        Go.to(this._garageContainer, this._cmenu._panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth).onComplete(tween => this.Empty()));
        this._currentGaragePanel = false;
    }

    /// <summary>
    /// Goes back one step. It resets parked pages to the right and slides this panel out right,
    /// which empties it. In the survival or new-game flow on PC, garage 1 returns to that mode's
    /// panel, and garages 2 to 4 call MoveIn on _cpanelGarage, _cpanelGarage2 and _cpanelGarage3.
    /// On mobile, new game returns to the new-game panel after the first game, or to item controls
    /// before it. Outside both flows it fades the gray overlay and shows extras.
    /// </summary>
    private void HandleGarageBackButtonRelease(FButton button)
    {
        CSoundPlayer.PlayUIBack();
        // Pages other than the current one are moved to the right side so that prev/next starts
        // from a known layout on the next visit.
        for (int index = 0; index < this._garageListContainers.Count; ++index)
        {
            if (index != this._garageCurrent)
                this._garageListContainers[index].x = Main._gutterWidth;
        }
        this.MoveOut_Right();
        if (this._cmenu._cpanelSurvival._survivalMenu)
        {
            if (Main._platformPC)
            {
                switch (this._garageNum)
                {
                    case 1:
                        this._cmenu._cpanelSurvival.MoveIn();
                        break;
                    case 2:
                        this._cmenu._cpanelGarage.MoveIn();
                        break;
                    case 3:
                        this._cmenu._cpanelGarage2.MoveIn();
                        break;
                    case 4:
                        this._cmenu._cpanelGarage3.MoveIn();
                        break;
                }
            }
            else
                this._cmenu._cpanelSurvival.MoveIn();
        }
        else if (this._cmenu._cpanelNewGame._newgameMenu)
        {
            if (Main._platformPC)
            {
                switch (this._garageNum)
                {
                    case 1:
                        this._cmenu._cpanelNewGame.MoveIn();
                        break;
                    case 2:
                        this._cmenu._cpanelGarage.MoveIn();
                        break;
                    case 3:
                        this._cmenu._cpanelGarage2.MoveIn();
                        break;
                    case 4:
                        this._cmenu._cpanelGarage3.MoveIn();
                        break;
                }
            }
            else if (PlayerPrefs.GetInt("playerGameCount") > 0)
                this._cmenu._cpanelNewGame.MoveIn();
            else
                this._cmenu._cpanelItemControls.MoveIn();
        }
        else
        {
            this._cmenu.Gray_FadeOut();
            this._cmenu._cpanelExtras.MoveIn();
        }
    }

    /// <summary>
    /// Pages backward with wraparound, so from index 0 it goes to the last page. The target is
    /// first placed off-screen left, then the current page slides right while the target slides to
    /// 0. For example, with 9 vehicles and current 0, page 8 slides in from the left.
    /// </summary>
    public void HandleGaragePrevButtonRelease(FButton button)
    {
        int index = this._garageListContainers.Count - 1;
        if (this._garageCurrent > 0)
            index = this._garageCurrent - 1;
        CSoundPlayer.PlayUIClick(0.8f);
        this._garageListContainers[index].x = -Main._gutterWidth;
        Go.to(this._garageListContainers[this._garageCurrent], this._cmenu._panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth));
        Go.to(this._garageListContainers[index], this._cmenu._panSpeed, new TweenConfig().floatProp("x", 0.0f));
        this._garageCurrent = index;
        this.UpdateGoButton();
    }

    /// <summary>
    /// Mirror of the prev handler. The last page wraps to 0, the target starts off-screen right,
    /// and the current page slides left.
    /// </summary>
    public void HandleGarageNextButtonRelease(FButton button)
    {
        int index = 0;
        if (this._garageCurrent + 1 < this._garageListContainers.Count)
            index = this._garageCurrent + 1;
        CSoundPlayer.PlayUIClick(0.8f);
        this._garageListContainers[index].x = Main._gutterWidth;
        Go.to(this._garageListContainers[this._garageCurrent], this._cmenu._panSpeed, new TweenConfig().floatProp("x", -Main._gutterWidth));
        Go.to(this._garageListContainers[index], this._cmenu._panSpeed, new TweenConfig().floatProp("x", 0.0f));
        this._garageCurrent = index;
        this.UpdateGoButton();
    }

    /// <summary>
    /// Shows the ownership state of the current vehicle. An unowned vehicle stops the pulse, fixes
    /// the scale (1 on PC, 0.5 elsewhere) and shows its price, so index 2 reads BUY FOR 3000 COINS.
    /// An owned vehicle restores _garageSelectLabel and resumes the pulse inside the setup flows.
    /// </summary>
    private void UpdateGoButton()
    {
        if (CryptoPlayerPrefs.GetInt("playerVehicle" + (object)this._garageCurrent) == 0)
        {
            if (this._cmenu._cpanelNewGame._newgameMenu || this._cmenu._cpanelSurvival._survivalMenu)
                ((AbstractTween)this._tweenGoButton).pause();
            if (Main._platformPC)
                this._garageGoButton.scale = 1f;
            else
                this._garageGoButton.scale = 0.5f;
            this._garageGoButton.label.text = "BUY FOR " + (object)this._garageCarsPrices[this._garageCurrent] + " COINS";
        }
        else
        {
            if (this._cmenu._cpanelNewGame._newgameMenu || this._cmenu._cpanelSurvival._survivalMenu)
                ((AbstractTween)this._tweenGoButton).play();
            this._garageGoButton.label.text = this._garageSelectLabel;
        }
    }

    /// <summary>
    /// Has three outcomes: buy an unowned vehicle, advance in the survival flow, or advance in the
    /// new-game flow. An owned vehicle pressed outside both flows does nothing.
    /// </summary>
    private void HandleGarageGoButtonRelease(FButton button)
    {
        if (CryptoPlayerPrefs.GetInt("playerVehicle" + (object)this._garageCurrent) == 0)
        {
            // The purchase goes through only when saved coins cover the price. Otherwise a fail
            // sound plays and nothing is changed.
            if (CryptoPlayerPrefs.GetInt("itemsCoins") >= this._garageCarsPrices[this._garageCurrent])
            {
                // A burst of 400 particles at the go button. Each particle gets a random direction
                // from 0 to 360 degrees, a speed from 300 to 1000 and a lifetime of 0.5 to 1 s. It
                // fades to clear over its last 0.15 s and falls under a y acceleration of -1200.
                FParticleSystem particleSystem = new FParticleSystem(400, false);
                particleSystem.shouldNewParticlesOverwriteExistingParticles = true;
                particleSystem.accelY = -1200f;
                particleSystem.x = this._garageGoButton.x;
                particleSystem.y = this._garageGoButton.y;
                this._garageContainer.AddChild((FNode)particleSystem);
                for (int index = 0; index < 400; ++index)
                {
                    float speed = Random.Range(300f, 1000f);
                    float angle = Random.Range(0.0f, 360f);
                    FParticleDefinition particle = new FParticleDefinition("particle-yellow");
                    particle.startScale = Random.Range(0.8f, 1f) * Futile.displayScale;
                    // Degrees are converted to radians and y is negated, so an angle of 90 sends
                    // the particle straight down at full speed.
                    particle.speedX = Mathf.Cos(angle * 3.1415927f / 180f) * speed;
                    particle.speedY = -Mathf.Sin(angle * 3.1415927f / 180f) * speed;
                    particle.lifetime = Random.Range(0.5f, 1f);
                    particle.delayColor = particle.lifetime - 0.15f;
                    particle.endColor = Color.clear;
                    particleSystem.AddParticle(particle);
                }
                // Coins are deducted and ownership written before UpdateGoButton runs. That method
                // reads the ownership key, so it then switches the button from the price to the
                // select label.
                CryptoPlayerPrefs.SetInt("itemsCoins", CryptoPlayerPrefs.GetInt("itemsCoins") - this._garageCarsPrices[this._garageCurrent]);
                CryptoPlayerPrefs.SetInt("playerVehicle" + (object)this._garageCurrent, 1);
                CSoundPlayer.PlayUIEngine();
                this._cwidgetCoins.UpdateCoins();
                this.UpdateGoButton();
                // Counts the keys playerVehicle1 to playerVehicle12 that read 1. It sends that
                // count in an analytics business event, together with the saved playerBoots and
                // playerTime values and the remaining coins.
                int ownedCount = 0;
                for (int index = 1; index < 13; ++index)
                {
                    if (CryptoPlayerPrefs.GetInt("playerVehicle" + (object)index) == 1)
                        ++ownedCount;
                }
                GA.API.Business.NewEvent("Vehicle:" + this._garageCarsList[this._garageCurrent]._type, "Coins", ownedCount, (float)PlayerPrefs.GetInt("playerBoots"), PlayerPrefs.GetFloat("playerTime"), (float)CryptoPlayerPrefs.GetInt("itemsCoins"));
                // Trophy 11 advances when every key from playerVehicle1 through playerVehicle7
                // reads nonzero.
                bool allOwned = true;
                for (int index = 1; index <= 7; ++index)
                {
                    if (CryptoPlayerPrefs.GetInt("playerVehicle" + (object)index) == 0)
                        allOwned = false;
                }
                if (allOwned)
                    this._cmenu._ctrophiesController.IncrementTrophy(11);
            }
            else
                CSoundPlayer.PlayFail();
        }
        else if (this._cmenu._cpanelSurvival._survivalMenu)
        {
            // Parks the other pages on the left to match the leftward exit. For garages 1 to 3
            // that are not the last player, it fills and shows _cpanelGarage2 to _cpanelGarage4.
            // For the last player it starts the game on PC, or opens the boost panel elsewhere.
            for (int index = 0; index < this._garageListContainers.Count; ++index)
            {
                if (index != this._garageCurrent)
                    this._garageListContainers[index].x = -Main._gutterWidth;
            }
            bool isLastPlayer = false;
            if (this._garageNum == this._cmenu._tempPlayers)
            {
                isLastPlayer = true;
            }
            else
            {
                switch (this._garageNum)
                {
                    case 1:
                        this._cmenu._cpanelGarage2.Fill();
                        this._cmenu._cpanelGarage2.MoveIn();
                        break;
                    case 2:
                        this._cmenu._cpanelGarage3.Fill();
                        this._cmenu._cpanelGarage3.MoveIn();
                        break;
                    case 3:
                        this._cmenu._cpanelGarage4.Fill();
                        this._cmenu._cpanelGarage4.MoveIn();
                        break;
                }
            }
            if (isLastPlayer)
            {
                if (Main._platformPC)
                {
                    this._cmenu.StartNewGame();
                }
                else
                {
                    this.MoveOut_Left();
                    this._cmenu._cpanelBoost.Fill();
                    this._cmenu._cpanelBoost.MoveIn();
                }
            }
            else
                this.MoveOut_Left();
            CSoundPlayer.PlayUIForward();
        }
        else
        {
            // Outside both flows an owned vehicle needs no action.
            if (!this._cmenu._cpanelNewGame._newgameMenu)
                return;
            // On mobile before the first game, choosing a vehicle starts play immediately and the
            // panel stays in place.
            if (!Main._platformPC && PlayerPrefs.GetInt("playerGameCount") == 0)
            {
                this._cmenu.StartNewGame();
            }
            else
            {
                // Same forward chain as the survival branch, except the boost panel is skipped
                // before the first game.
                for (int index = 0; index < this._garageListContainers.Count; ++index)
                {
                    if (index != this._garageCurrent)
                        this._garageListContainers[index].x = -Main._gutterWidth;
                }
                bool isLastPlayer = false;
                if (this._garageNum == this._cmenu._tempPlayers)
                {
                    isLastPlayer = true;
                }
                else
                {
                    switch (this._garageNum)
                    {
                        case 1:
                            this._cmenu._cpanelGarage2.Fill();
                            this._cmenu._cpanelGarage2.MoveIn();
                            break;
                        case 2:
                            this._cmenu._cpanelGarage3.Fill();
                            this._cmenu._cpanelGarage3.MoveIn();
                            break;
                        case 3:
                            this._cmenu._cpanelGarage4.Fill();
                            this._cmenu._cpanelGarage4.MoveIn();
                            break;
                    }
                }
                if (isLastPlayer)
                {
                    // For the last player the game starts on PC or before the first game;
                    // otherwise the boost panel comes next.
                    if (Main._platformPC || PlayerPrefs.GetInt("playerGameCount") == 0)
                    {
                        this._cmenu.StartNewGame();
                    }
                    else
                    {
                        this.MoveOut_Left();
                        this._cmenu._cpanelBoost.Fill();
                        this._cmenu._cpanelBoost.MoveIn();
                    }
                }
                else
                    this.MoveOut_Left();
                CSoundPlayer.PlayUIForward();
            }
        }
    }

    /// <summary>
    /// Saves the color name vehicle1 for this player and retints the cars. The other nine swatch
    /// handlers do the same with their own color name.
    /// </summary>
    private void HandleGarageColor1Release(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        PlayerPrefs.SetString("playerContinueColor" + (this._garageNum - 1), "vehicle1");
        this.UpdateVehicleColors();
    }

    private void HandleGarageColor2Release(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        PlayerPrefs.SetString("playerContinueColor" + (this._garageNum - 1), "vehicle2");
        this.UpdateVehicleColors();
    }

    private void HandleGarageColor3Release(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        PlayerPrefs.SetString("playerContinueColor" + (this._garageNum - 1), "vehicle3");
        this.UpdateVehicleColors();
    }

    private void HandleGarageColor4Release(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        PlayerPrefs.SetString("playerContinueColor" + (this._garageNum - 1), "vehicle4");
        this.UpdateVehicleColors();
    }

    private void HandleGarageColor5Release(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        PlayerPrefs.SetString("playerContinueColor" + (this._garageNum - 1), "vehicle5");
        this.UpdateVehicleColors();
    }

    private void HandleGarageColor6Release(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        PlayerPrefs.SetString("playerContinueColor" + (this._garageNum - 1), "vehicle6");
        this.UpdateVehicleColors();
    }

    private void HandleGarageColor7Release(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        PlayerPrefs.SetString("playerContinueColor" + (this._garageNum - 1), "vehicle7");
        this.UpdateVehicleColors();
    }

    private void HandleGarageColor8Release(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        PlayerPrefs.SetString("playerContinueColor" + (this._garageNum - 1), "vehicle8");
        this.UpdateVehicleColors();
    }

    private void HandleGarageColor9Release(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        PlayerPrefs.SetString("playerContinueColor" + (this._garageNum - 1), "vehicle9");
        this.UpdateVehicleColors();
    }

    private void HandleGarageColor10Release(FButton button)
    {
        CSoundPlayer.PlayUIClick(0.8f);
        PlayerPrefs.SetString("playerContinueColor" + (this._garageNum - 1), "vehicle10");
        this.UpdateVehicleColors();
    }

    /// <summary>
    /// Retints every vehicle, not just the shown one, so paging keeps the chosen color. It reads
    /// back the name just saved by a swatch handler.
    /// </summary>
    private void UpdateVehicleColors()
    {
        for (int index = 0; index < this._garageCarsList.Count; ++index)
            this._garageCarsList[index]._car.color = new CColor(PlayerPrefs.GetString("playerContinueColor" + (this._garageNum - 1)), 1f).color;
    }
}
