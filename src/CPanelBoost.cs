/*
 * Builds the boost shop screen: six toggleable boost buttons with price labels, coin icons, glow
 * highlights and a pulsing Go button, all in one container that pans in from the right. Slot 6 is
 * a "special" copy of one of boosts 1–4, chosen at random and kept in PlayerPrefs for ten minutes,
 * so reopening the screen soon afterwards shows the same offer. Each press only flips the public
 * _tempBoost flags and glows, with two exclusion rules: boost 5 cannot be combined with boosts
 * 1–4, and the special cannot be combined with the boost it copies. SetBoosts copies the flags
 * into PlayerPrefs, and the Go handler then continues according to the menu type given to the
 * constructor. Build must run before Fill and MoveIn; MoveOut_Right clears the container again.
 */
using System;
using UnityEngine;
using System.Xml.XPath;
using System.Xml.Serialization;
public class CPanelBoost
{
    private HUDController _hudController;
    private CMenu _cmenu;
    /// <summary>
    /// Compared with "wave" and "death" to choose where the Back and Go buttons lead; any other
    /// value falls through to the garage or new-game paths.
    /// </summary>
    private string _menuType;

    private FContainer _boostContainer = new FContainer();
    private CAnimatedButton _boostBackButton = new CAnimatedButton(6, "hud-backarrow", false, true, 0.08f, 0, string.Empty);

    private FLabel _boostTitleLabel;

    private FButton _boostButton1;
    private FButton _boostButton2;
    private FButton _boostButton3;
    private FButton _boostButton4;
    private FButton _boostButton5;
    private FButton _boostButton6;

    private FSprite _boostGlow1;
    private FSprite _boostGlow2;
    private FSprite _boostGlow3;
    private FSprite _boostGlow4;
    private FSprite _boostGlow5;
    private FSprite _boostGlow6;

    private FLabel _boostPrice1 = new FLabel("Eurostile_Small", "2000");
    private FLabel _boostPrice2 = new FLabel("Eurostile_Small", "2000");
    private FLabel _boostPrice3 = new FLabel("Eurostile_Small", "1000");
    private FLabel _boostPrice4 = new FLabel("Eurostile_Small", "3000");
    private FLabel _boostPrice5 = new FLabel("Eurostile_Small", "7000");
    private FLabel _boostPrice6 = new FLabel("Eurostile_Small", "4000");

    private FSprite _boostCoin1;
    private FSprite _boostCoin2;
    private FSprite _boostCoin3;
    private FSprite _boostCoin4;
    private FSprite _boostCoin5;
    private FSprite _boostCoin6;

    /// <summary>
    /// Current, unsaved selection for boosts 1 to 6; only SetBoosts writes these to PlayerPrefs.
    /// </summary>
    public bool _tempBoost1;
    public bool _tempBoost2;
    public bool _tempBoost3;
    public bool _tempBoost4;
    public bool _tempBoost5;
    public bool _tempBoost6;

    private FButton _boostGoButton = new FButton("hud-button-blank-small");

    private FSprite _boostOffer;
    private CAnimatedSprite _boostFlydaddy;

    /// <summary>
    /// Which of boosts 1 to 4 the special slot 6 copies; Build sets it either from PlayerPrefs or
    /// by a fresh roll.
    /// </summary>
    public int _boostSpecial;

    public CPanelBoost(HUDController hudController, CMenu cmenu, string menuType)
    {
        this._hudController = hudController;
        this._cmenu = cmenu;
        this._menuType = menuType;
    }

    void SpecialReset()
    {
        // Unity's integer Random.Range excludes the upper bound, so the result is 1, 2, 3 or 4.
        this._boostSpecial = UnityEngine.Random.Range(1, 5);
        // The time is saved as text so Build can later measure how old the roll is and decide
        // whether to keep it.
        PlayerPrefs.SetString("boostSpecialTime", DateTime.Now.ToString());
        PlayerPrefs.SetInt("boostSpecialValue", this._boostSpecial);
    }

    public void Build()
    {
        // With either key missing there is no earlier roll to reuse, so a new special is rolled.
        if (!PlayerPrefs.HasKey("boostSpecialTime") || !PlayerPrefs.HasKey("boostSpecialValue"))
        {
            this.SpecialReset();
        }
        else
        {
            try
            {
                // Minutes since the last roll: a saved time 3 minutes ago gives 3 and keeps the
                // stored special, while one 15 minutes ago gives 15 and triggers a new roll.
                double boostMinutes = (DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("boostSpecialTime"))).TotalMinutes;
                // The lower bound of -10 also rerolls when the saved time lies more than ten
                // minutes in the future, as happens when the device clock has been set back.
                if (boostMinutes < -10 || boostMinutes > 10)
                {
                    this.SpecialReset();
                }
                else
                {
                    this._boostSpecial = PlayerPrefs.GetInt("boostSpecialValue");
                }
            }
            catch
            {
                // A stored time string that DateTime.Parse cannot read throws here and is handled
                // by simply rolling a new special.
                this.SpecialReset();
            }
        }

        this._boostButton1 = new FButton("booster-health");
        this._boostButton2 = new FButton("booster-power");
        this._boostButton3 = new FButton("booster-slot");
        this._boostButton4 = new FButton("booster-duration");
        this._boostButton5 = new FButton("booster-all");

        // Slot 6 shows the "-special" sprite of the boost it copies, matching the values 1 to 4
        // that SpecialReset can roll.
        switch (this._boostSpecial)
        {
            case 1:
                this._boostButton6 = new FButton("booster-health-special"); break;
            case 2:
                this._boostButton6 = new FButton("booster-power-special"); break;
            case 3:
                this._boostButton6 = new FButton("booster-slot-special"); break;
            case 4:
                this._boostButton6 = new FButton("booster-duration-special"); break;
        }

        this._boostGlow1 = new FSprite("booster-glow");
        this._boostGlow2 = new FSprite("booster-glow");
        this._boostGlow3 = new FSprite("booster-glow");
        this._boostGlow4 = new FSprite("booster-glow");
        this._boostGlow5 = new FSprite("booster-glow");
        this._boostGlow6 = new FSprite("booster-glow");

        this._boostCoin1 = new FSprite("coin-30x30");
        this._boostCoin2 = new FSprite("coin-30x30");
        this._boostCoin3 = new FSprite("coin-30x30");
        this._boostCoin4 = new FSprite("coin-30x30");
        this._boostCoin5 = new FSprite("coin-30x30");
        this._boostCoin6 = new FSprite("coin-30x30");

        this._boostOffer = new FSprite("booster-offer-1");
        this._boostFlydaddy = new CAnimatedSprite(4, "enemy-flydaddy", false, true, 0.05f, new CColor("white", 1f).color, false, 0, 0, 1, false, false, 0, 0, 0, 0, false, 0);

        this._boostBackButton = this._cmenu.BuildBackButton(this._boostBackButton, this.HandleBoostBackButtonRelease);

        this._boostTitleLabel = new FLabel("Aachen_Medium", "SELECT YOUR BOOSTS");
        this._boostTitleLabel.y = 225;
        this._boostTitleLabel.color = new CColor("cyan", 1f).color;

        // Boosts 1 to 4 form a top row at y = 100 and x = -225, -75, 75, 225; boosts 6 and 5 form
        // a lower row at y = -100, x = -80 and 80.
        this._boostButton1.x = -225;
        this._boostButton1.y = 100;
        // Each boost button gets the shared CMenu press, release and release-outside handlers,
        // plus its own release handler that toggles the selection.
        this._boostButton1.SignalPress += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonPress);
        this._boostButton1.SignalRelease += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonRelease);
        this._boostButton1.SignalReleaseOutside += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonReleaseOutside);
        this._boostButton1.SignalRelease += this.HandleBoostButton1Release;

        this._boostButton2.x = -75;
        this._boostButton2.y = 100;
        this._boostButton2.SignalPress += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonPress);
        this._boostButton2.SignalRelease += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonRelease);
        this._boostButton2.SignalReleaseOutside += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonReleaseOutside);
        this._boostButton2.SignalRelease += this.HandleBoostButton2Release;

        this._boostButton3.x = 75;
        this._boostButton3.y = 100;
        this._boostButton3.SignalPress += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonPress);
        this._boostButton3.SignalRelease += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonRelease);
        this._boostButton3.SignalReleaseOutside += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonReleaseOutside);
        this._boostButton3.SignalRelease += this.HandleBoostButton3Release;

        this._boostButton4.x = 225;
        this._boostButton4.y = 100;
        this._boostButton4.SignalPress += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonPress);
        this._boostButton4.SignalRelease += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonRelease);
        this._boostButton4.SignalReleaseOutside += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonReleaseOutside);
        this._boostButton4.SignalRelease += this.HandleBoostButton4Release;

        this._boostButton5.x = 80;
        this._boostButton5.y = -100;
        this._boostButton5.SignalPress += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonPress);
        this._boostButton5.SignalRelease += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonRelease);
        this._boostButton5.SignalReleaseOutside += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonReleaseOutside);
        this._boostButton5.SignalRelease += this.HandleBoostButton5Release;

        this._boostButton6.x = -80;
        this._boostButton6.y = -100;
        this._boostButton6.SignalPress += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonPress);
        this._boostButton6.SignalRelease += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonRelease);
        this._boostButton6.SignalReleaseOutside += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonReleaseOutside);
        this._boostButton6.SignalRelease += this.HandleBoostButton6Release;

        // Each glow sits exactly on its button and starts hidden; the toggle handlers show a
        // selection by setting its alpha to 1.
        this._boostGlow1.alpha = 0;
        this._boostGlow1.x = this._boostButton1.x;
        this._boostGlow1.y = this._boostButton1.y;

        this._boostGlow2.alpha = 0;
        this._boostGlow2.x = this._boostButton2.x;
        this._boostGlow2.y = this._boostButton2.y;

        this._boostGlow3.alpha = 0;
        this._boostGlow3.x = this._boostButton3.x;
        this._boostGlow3.y = this._boostButton3.y;

        this._boostGlow4.alpha = 0;
        this._boostGlow4.x = this._boostButton4.x;
        this._boostGlow4.y = this._boostButton4.y;

        this._boostGlow5.alpha = 0;
        this._boostGlow5.x = this._boostButton5.x;
        this._boostGlow5.y = this._boostButton5.y;

        this._boostGlow6.alpha = 0;
        this._boostGlow6.x = this._boostButton6.x;
        this._boostGlow6.y = this._boostButton6.y;

        // Prices sit just under each button: button 1 at (-225, 100) puts its price at (-210, 8).
        this._boostPrice1.x = this._boostButton1.x + 15;
        this._boostPrice1.y = this._boostButton1.y - 92;
        this._boostPrice1.color = new CColor("green-menu", 1f).color;

        this._boostPrice2.x = this._boostButton2.x + 15;
        this._boostPrice2.y = this._boostButton2.y - 92;
        this._boostPrice2.color = new CColor("green-menu", 1f).color;

        this._boostPrice3.x = this._boostButton3.x + 15;
        this._boostPrice3.y = this._boostButton3.y - 92;
        this._boostPrice3.color = new CColor("green-menu", 1f).color;

        this._boostPrice4.x = this._boostButton4.x + 15;
        this._boostPrice4.y = this._boostButton4.y - 92;
        this._boostPrice4.color = new CColor("green-menu", 1f).color;

        this._boostPrice5.x = this._boostButton5.x + 15;
        this._boostPrice5.y = this._boostButton5.y - 92;
        this._boostPrice5.color = new CColor("green-menu", 1f).color;

        this._boostPrice6.x = this._boostButton6.x + 15;
        this._boostPrice6.y = this._boostButton6.y - 92;
        this._boostPrice6.color = new CColor("green-menu", 1f).color;

        // Coins sit left of the price: button 1 at (-225, 100) puts its coin at (-255, 10), beside
        // the price at (-210, 8).
        this._boostCoin1.x = this._boostButton1.x - 30;
        this._boostCoin1.y = this._boostButton1.y - 90;
        this._boostCoin2.x = this._boostButton2.x - 30;
        this._boostCoin2.y = this._boostButton2.y - 90;
        this._boostCoin3.x = this._boostButton3.x - 30;
        this._boostCoin3.y = this._boostButton3.y - 90;
        this._boostCoin4.x = this._boostButton4.x - 30;
        this._boostCoin4.y = this._boostButton4.y - 90;
        this._boostCoin5.x = this._boostButton5.x - 30;
        this._boostCoin5.y = this._boostButton5.y - 90;
        this._boostCoin6.x = this._boostButton6.x - 30;
        this._boostCoin6.y = this._boostButton6.y - 90;


        // The flydaddy sprite sits 120 left of slot 6, at (-200, -100), and the offer sprite above
        // it at (-165, -38), both marking the special slot.
        this._boostFlydaddy.x = this._boostButton6.x - 120;
        this._boostFlydaddy.y = this._boostButton6.y;

        this._boostOffer.x = this._boostFlydaddy.x + 35;
        this._boostOffer.y = this._boostFlydaddy.y + 62;

        this._boostGoButton.y = -Main._gutterHalfHeight + 35;
        this._boostGoButton.AddLabel("Aachen_Big", Main.instance.languageManager.GetTextValue("General.Go").ToUpper(), new UnityEngine.Color(1f, 1f, 1f));
        this._boostGoButton.SignalPress += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonPress);
        this._boostGoButton.SignalRelease += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonRelease);
        this._boostGoButton.SignalReleaseOutside += new FButton.ButtonSignalDelegate(this._cmenu.HandleMenuButtonReleaseOutside);
        this._boostGoButton.SignalRelease += this.HandleBoostGoButtonRelease;

        // Starting at 0.75 × resourceScale, the chain grows the Go button to 1.25 × over 0.35 s
        // and back over another 0.35 s; -1 iterations repeats the pulse without end.
        this._boostGoButton.scale = 0.75f * Futile.resourceScale;
        Tween shrink = new Tween(this._boostGoButton, 0.35f, new TweenConfig().floatProp("scale", 1.25f * Futile.resourceScale, false).setIterations(1), null);
        Tween grow = new Tween(this._boostGoButton, 0.35f, new TweenConfig().floatProp("scale", 0.75f * Futile.resourceScale, false).setIterations(1), null);
        TweenChain shrinkAndGrow = new TweenChain();
        shrinkAndGrow.setIterations(-1);
        shrinkAndGrow.append(shrink).append(grow);
        shrinkAndGrow.play();

        // Starts one gutter width to the right, off screen, until MoveIn tweens it to x = 0.
        this._boostContainer.x = Main._gutterWidth;

        // This panel attaches to the stage for every menu type.
        Main._stage.AddChild(this._boostContainer);
    }

    public void Fill()
    {
        this._boostContainer.AddChild(this._boostBackButton);
        this._boostContainer.AddChild(this._boostTitleLabel);

        // Glows are added before the buttons so the buttons are drawn over them and the glow shows
        // as a halo behind each selected boost.
        this._boostContainer.AddChild(this._boostGlow1);
        this._boostContainer.AddChild(this._boostGlow2);
        this._boostContainer.AddChild(this._boostGlow3);
        this._boostContainer.AddChild(this._boostGlow4);
        this._boostContainer.AddChild(this._boostGlow5);
        this._boostContainer.AddChild(this._boostGlow6);

        this._boostContainer.AddChild(this._boostButton1);
        this._boostContainer.AddChild(this._boostButton2);
        this._boostContainer.AddChild(this._boostButton3);
        this._boostContainer.AddChild(this._boostButton4);
        this._boostContainer.AddChild(this._boostButton5);
        this._boostContainer.AddChild(this._boostButton6);

        this._boostContainer.AddChild(this._boostCoin1);
        this._boostContainer.AddChild(this._boostCoin2);
        this._boostContainer.AddChild(this._boostCoin3);
        this._boostContainer.AddChild(this._boostCoin4);
        this._boostContainer.AddChild(this._boostCoin5);
        this._boostContainer.AddChild(this._boostCoin6);

        this._boostContainer.AddChild(this._boostPrice1);
        this._boostContainer.AddChild(this._boostPrice2);
        this._boostContainer.AddChild(this._boostPrice3);
        this._boostContainer.AddChild(this._boostPrice4);
        this._boostContainer.AddChild(this._boostPrice5);
        this._boostContainer.AddChild(this._boostPrice6);

        this._boostContainer.AddChild(this._boostFlydaddy);
        this._boostContainer.AddChild(this._boostOffer);

        // Passes the container and the position (0, -275) to CWidgetCoins; this class keeps no
        // reference to the widget it creates.
        CWidgetCoins coinsWidget = new CWidgetCoins(this._boostContainer, 0, -275, false);

        // The Go button is added last, so it is drawn above everything else on the panel.
        this._boostContainer.AddChild(this._boostGoButton);
    }

    private void Empty()
    {
        this._boostContainer.RemoveAllChildren();
    }

    public void MoveIn()
    {
        this._cmenu._currentMenu = "boost";
        Go.to(this._boostContainer, this._cmenu._panSpeed, new TweenConfig().floatProp("x", 0, false));
    }

    public void MoveOut_Right()
    {
        // Children are removed only once the pan ends, so Fill has to run again before the next
        // MoveIn.
        Go.to(this._boostContainer, this._cmenu._panSpeed, new TweenConfig().floatProp("x", Main._gutterWidth, false).onComplete(delegate
        {
            this.Empty();
        }));
    }

    /// <summary>
    /// Writes 1 or 0 for boosts 1 to 5; slot 6 stores the value of _boostSpecial instead of 1, so a
    /// nonzero playerBoost6 also says which boost the special copies.
    /// </summary>
    public void SetBoosts()
    {
        if (this._tempBoost1)
        {
            PlayerPrefs.SetInt("playerBoost1", 1);
        }
        else
        {
            PlayerPrefs.SetInt("playerBoost1", 0);
        }
        if (this._tempBoost2)
        {
            PlayerPrefs.SetInt("playerBoost2", 1);
        }
        else
        {
            PlayerPrefs.SetInt("playerBoost2", 0);
        }
        if (this._tempBoost3)
        {
            PlayerPrefs.SetInt("playerBoost3", 1);
        }
        else
        {
            PlayerPrefs.SetInt("playerBoost3", 0);
        }
        if (this._tempBoost4)
        {
            PlayerPrefs.SetInt("playerBoost4", 1);
        }
        else
        {
            PlayerPrefs.SetInt("playerBoost4", 0);
        }
        if (this._tempBoost5)
        {
            PlayerPrefs.SetInt("playerBoost5", 1);
        }
        else
        {
            PlayerPrefs.SetInt("playerBoost5", 0);
        }
        if (this._tempBoost6)
        {
            // For example, with special 3 selected, playerBoost6 becomes 3; unselected it is 0.
            PlayerPrefs.SetInt("playerBoost6", this._boostSpecial);
        }
        else
        {
            PlayerPrefs.SetInt("playerBoost6", 0);
        }
    }

    void HandleBoostBackButtonRelease(FButton button)
    {
        CSoundPlayer.PlayUIBack();
        this.MoveOut_Right();
        // In a wave or death menu the boost screen was opened from the pause container, so Back
        // slides that container back to x = 0 instead of opening a garage.
        if (this._menuType == "wave" || this._menuType == "death")
        {
            Go.to(this._hudController._pauseContainer, this._cmenu._panSpeed, new TweenConfig().floatProp("x", 0, false));
        }
        else
        {
            // The garage panel that reopens depends on _tempPlayers; a value outside 1 to 4 moves
            // no panel in, so only this panel slides out.
            switch (this._cmenu._tempPlayers)
            {
                case 1:
                    this._cmenu._cpanelGarage.MoveIn();
                    break;
                case 2:
                    this._cmenu._cpanelGarage2.MoveIn();
                    break;
                case 3:
                    this._cmenu._cpanelGarage3.MoveIn();
                    break;
                case 4:
                    this._cmenu._cpanelGarage4.MoveIn();
                    break;
            }
        }
    }

    /// <summary>
    /// Handlers 1 to 4 share one rule: a press toggles that boost, and turning it on also clears
    /// boost 5 and, if the special copies this boost, clears slot 6.
    /// </summary>
    void HandleBoostButton1Release(FButton button)
    {
        if (this._tempBoost1)
        {
            this._boostGlow1.alpha = 0;
            this._tempBoost1 = false;
        }
        else
        {
            this._boostGlow1.alpha = 1;
            this._tempBoost1 = true;

            this._boostGlow5.alpha = 0;
            this._tempBoost5 = false;

            // Example: with _boostSpecial 1, picking boost 1 clears the special; with
            // _boostSpecial 3 the special stays selected alongside boost 1.
            if (this._boostSpecial == 1)
            {
                this._boostGlow6.alpha = 0;
                this._tempBoost6 = false;
            }
        }
    }
    void HandleBoostButton2Release(FButton button)
    {
        if (this._tempBoost2)
        {
            this._boostGlow2.alpha = 0;
            this._tempBoost2 = false;
        }
        else
        {
            this._boostGlow2.alpha = 1;
            this._tempBoost2 = true;

            this._boostGlow5.alpha = 0;
            this._tempBoost5 = false;

            if (this._boostSpecial == 2)
            {
                this._boostGlow6.alpha = 0;
                this._tempBoost6 = false;
            }
        }
    }
    void HandleBoostButton3Release(FButton button)
    {
        if (this._tempBoost3)
        {
            this._boostGlow3.alpha = 0;
            this._tempBoost3 = false;
        }
        else
        {
            this._boostGlow3.alpha = 1;
            this._tempBoost3 = true;

            this._boostGlow5.alpha = 0;
            this._tempBoost5 = false;

            if (this._boostSpecial == 3)
            {
                this._boostGlow6.alpha = 0;
                this._tempBoost6 = false;
            }
        }
    }
    void HandleBoostButton4Release(FButton button)
    {
        if (this._tempBoost4)
        {
            this._boostGlow4.alpha = 0;
            this._tempBoost4 = false;
        }
        else
        {
            this._boostGlow4.alpha = 1;
            this._tempBoost4 = true;

            this._boostGlow5.alpha = 0;
            this._tempBoost5 = false;

            if (this._boostSpecial == 4)
            {
                this._boostGlow6.alpha = 0;
                this._tempBoost6 = false;
            }
        }
    }
    /// <summary>
    /// Turning on boost 5 clears boosts 1 to 4 but leaves slot 6 as it is.
    /// </summary>
    void HandleBoostButton5Release(FButton button)
    {
        if (this._tempBoost5)
        {
            this._boostGlow5.alpha = 0;
            this._tempBoost5 = false;
        }
        else
        {
            this._boostGlow5.alpha = 1;
            this._tempBoost5 = true;

            this._boostGlow1.alpha = 0;
            this._boostGlow2.alpha = 0;
            this._boostGlow3.alpha = 0;
            this._boostGlow4.alpha = 0;

            this._tempBoost1 = false;
            this._tempBoost2 = false;
            this._tempBoost3 = false;
            this._tempBoost4 = false;
        }
    }
    void HandleBoostButton6Release(FButton button)
    {
        if (this._tempBoost6)
        {
            this._boostGlow6.alpha = 0;
            this._tempBoost6 = false;
        }
        else
        {
            this._boostGlow6.alpha = 1;
            this._tempBoost6 = true;

            // Turning on the special clears only the boost it copies, so with _boostSpecial 2
            // boost 2 is cleared while boosts 1, 3, 4 and 5 keep their state.
            switch (this._boostSpecial)
            {
                case 1:
                    this._boostGlow1.alpha = 0;
                    this._tempBoost1 = false;
                    break;
                case 2:
                    this._boostGlow2.alpha = 0;
                    this._tempBoost2 = false;
                    break;
                case 3:
                    this._boostGlow3.alpha = 0;
                    this._tempBoost3 = false;
                    break;
                case 4:
                    this._boostGlow4.alpha = 0;
                    this._tempBoost4 = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Only the "wave" branch calls SetBoosts here; the "death" and new-game branches continue
    /// without saving the current selection in this handler.
    /// </summary>
    void HandleBoostGoButtonRelease(FButton button)
    {
        if (this._menuType == "wave")
        {
            SetBoosts();

            // Triggered by boost 1, boost 5, or the special when it copies boost 1 (the one drawn
            // with "booster-health-special"); otherwise no continue-health values are written.
            if (this._tempBoost1 || this._tempBoost5 || (this._tempBoost6 && this._boostSpecial == 1))
            {
                // For each active player it creates a new CVehicle of that player's vehicle type
                // and stores the new vehicle's _health under playerContinueHealth0 to 3; with two
                // players only keys 0 and 1 are written.
                CVehicle attachPlayer1 = new CVehicle(((CPage_Game)Main.instance.Current_Page())._cplayers[0]._cvehicle._type, false);
                PlayerPrefs.SetInt("playerContinueHealth0", attachPlayer1._health);

                if (this._hudController._game._numPlayers >= 2)
                {
                    attachPlayer1 = new CVehicle(((CPage_Game)Main.instance.Current_Page())._cplayers[1]._cvehicle._type, false);
                    PlayerPrefs.SetInt("playerContinueHealth1", attachPlayer1._health);
                }
                if (this._hudController._game._numPlayers >= 3)
                {
                    attachPlayer1 = new CVehicle(((CPage_Game)Main.instance.Current_Page())._cplayers[2]._cvehicle._type, false);
                    PlayerPrefs.SetInt("playerContinueHealth2", attachPlayer1._health);
                }
                if (this._hudController._game._numPlayers >= 4)
                {
                    attachPlayer1 = new CVehicle(((CPage_Game)Main.instance.Current_Page())._cplayers[3]._cvehicle._type, false);
                    PlayerPrefs.SetInt("playerContinueHealth3", attachPlayer1._health);
                }
            }

            // Runs on the "wave" path whether or not any health values were written above.
            this._cmenu.GoNext();
        }
        else if (this._menuType == "death")
        {
            this._cmenu.ContinueGame();
        }
        else if (this._cmenu._cpanelNewGame._newgameMenu || this._cmenu._cpanelSurvival._survivalMenu)
        {
            // Outside wave and death menus, a new game starts only if the new-game or survival
            // panel flag is set; with both false, pressing Go does nothing.
            this._cmenu.StartNewGame();
        }
    }
}
