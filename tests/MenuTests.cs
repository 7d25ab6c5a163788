// The title menus (issue 5): each job played through the start, from the main menu
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the built game with a text script of input commands (press, click, drag, pads,
/// axis, button, wait) and inspects what the `screen` and `prefs` commands print. A test that
/// passes a home directory shares saved prefs and files between runs. One without a home starts
/// from whatever state Game.Play gives it.
/// </summary>
public class MenuTests
{
	// The screens the script printed, without what came before the first one
	private static string[] Screens(string script, string home = null)
	{
		// Splitting on "page: " leaves the output before the first `screen` command in element 0,
		// so dropping it makes index 0 the first screen printed. If a script prints no screen, the
		// array is empty and any s[0] throws.
		string[] screens = Game.Play(script, home).Split("page: ");
		return screens[1..];
	}

	/// <summary>
	/// Only the main menu shows NEW GAME, so this marker tells the main menu apart from every panel
	/// opened over it.
	/// </summary>
	private const string MainMenu = "button \"NEW GAME\"";

	[Fact]
	public void Navigation_KeysControllerAndMouse()
	{
		// Keys: Up from NEW GAME wraps to EXIT GAME, one more Up is HOW TO PLAY; Escape goes back from nested panels
		string[] s = Screens(Game.ToMainMenu + "press UpArrow\npress UpArrow\npress Return\nwait 1\nscreen\npress Escape\nwait 1\n" +
			"click -440 -75\nwait 1\npress Return\nwait 1\nscreen\npress Escape\nwait 1\nscreen\npress Escape\nwait 1\nscreen\n");
		// The indices follow the script's `screen` commands in order. s[0] is the panel opened by
		// Return. s[1] is the one opened by the click plus Return. s[2] is one Escape back, which
		// shows DISPLAY. s[3] is a second Escape, back at the main menu.
		Assert.DoesNotContain(MainMenu, s[0]);
		Assert.Contains("button \"BACK\"", s[0]);
		Assert.Contains("label \"SOUND EFFECTS\"", s[1]);
		Assert.Contains("button \"DISPLAY\"", s[2]);
		Assert.Contains(MainMenu, s[3]);

		// A controller: A on the splash, stick down and A opens SURVIVAL, B goes back; a click opens EXTRAS
		s = Screens("pads 1\nwait 12\nbutton 1 0\nwait 2\naxis 1 2 1\naxis 1 2 0\nwait 0.2\nbutton 1 0\nwait 1\nscreen\n" +
			"wait 0.2\nbutton 1 1\nwait 1\nscreen\nclick -440 0\nwait 1\nscreen\n");
		// This script skips Game.ToMainMenu and starts with "pads 1", so the splash and menus are
		// passed with controller button 0 alone. Axis 2 is pushed to 1 and released before the
		// press.
		Assert.Contains("UNLOCK IT FOR SURVIVAL MODE!", s[0]);
		Assert.Contains(MainMenu, s[1]);
		Assert.Contains("button \"TROPHIES\"", s[2]);
	}

	// A drag pages the garage (it tested "garage", the garage sets "garage1".."garage4") and the other lists
	[Fact]
	public void Navigation_DragPagesGarageAndLists()
	{
		// Dragging from x 200 to x -200 moves forward one page, so s[0] shows ARIES, the car after
		// LIBRA in the order Garage_BrowseColourAndBuy checks. The reverse drag brings LIBRA back
		// in s[1]. s[2] repeats the forward drag on another list.
		string[] s = Screens(Game.ToMainMenu + "click -440 0\nwait 1\nclick -440 150\nwait 1\ndrag 200 300 -200 300\nwait 1\nscreen\n" +
			"drag -200 300 200 300\nwait 1\nscreen\npress Escape\nwait 1\nclick -440 50\nwait 1\ndrag 200 300 -200 300\nwait 1\nscreen\n");
		Assert.Contains("label \"ARIES\"", s[0]);
		Assert.Contains("label \"LIBRA\"", s[1]);
		Assert.Contains("label \"SPREAD\"", s[2]);
	}

	[Fact]
	public void Options_SoundOffHoldsAtNextStart()
	{
		// Both runs below use this home, so the second run sees the prefs and files the first one
		// saved.
		string home = Game.NewHome();
		string[] s = Screens(Game.ToMainMenu + "click -440 -75\nwait 1\nclick -440 150\nwait 1\nclick -250 50\nclick -250 -130\nscreen\n", home);
		Assert.Contains("sound muted | music muted", s[0]);
		string screen = Game.Play(Game.ToMainMenu + "screen\nprefs optionsSoundEffects optionsSoundMusic\n" +
			"click -440 -75\nwait 1\nclick -440 150\nwait 1\nclick -440 50\nclick -440 -130\nscreen\n", home);
		// Split without Screens, so s[1] is the first screen of this run. It is taken before any
		// click and shows that the mute survived the restart. s[2] follows two more clicks and
		// shows both back on.
		s = screen.Split("page: ");
		Assert.Contains("sound muted | music muted", s[1]);
		Assert.Contains("optionsSoundEffects = 1", s[1]);
		Assert.Contains("optionsSoundMusic = 1", s[1]);
		Assert.Contains("sound on | music on", s[2]);
	}

	[Fact]
	public void Options_DisplayRewritesConfig()
	{
		string home = Game.NewHome();
		// The last click writes config.txt at once. The file holds exactly these three lines, in
		// this order.
		Game.Play(Game.ToMainMenu + "click -440 -75\nwait 1\nclick -440 50\nwait 1\nclick -440 50\nclick -440 -310\n", home);
		Assert.Equal(new string[] { "screen width : 1280", "screen height : 720", "windowed : true" },
			File.ReadAllLines(home + "/Documents/ZenroNia/DriveToHell/config.txt"));
		// This run never reaches the menu: one second after start is enough for the saved display
		// values to be loaded. The windowed flag reads back as the integer 1.
		string screen = Game.Play("wait 1\nprefs currentResolutionWidth currentResolutionHeight currentWindowed\n", home);
		Assert.Contains("currentResolutionWidth = 1280", screen);
		Assert.Contains("currentResolutionHeight = 720", screen);
		Assert.Contains("currentWindowed = 1", screen);
	}

	[Fact]
	public void Options_ControlsSavedAndBindingsPage()
	{
		// The prefs line is printed before the first screen, so its values are checked against the
		// whole output string. The trailing " |" in each expected value stops a longer value such
		// as 12 from matching 1.
		string screen = Game.Play(Game.ToMainMenu + "click -440 -75\nwait 1\nclick -440 -50\nwait 1\n" +
			"click -265 120\nclick -222 -136\nclick -222 -255\nprefs optionsControlsComputer optionsControlsCrosshair optionsReticleColor\n" +
			"click -440 0\nwait 1\nscreen\nclick 502 -530\nwait 1\nscreen\nclick 502 -530\nwait 1\nscreen\n");
		Assert.Contains("optionsControlsComputer = 1 |", screen);
		Assert.Contains("optionsControlsCrosshair = 2 |", screen);
		Assert.Contains("optionsReticleColor = vehicle3 |", screen);
		// Clicking 502 -530, the same point that steps through the garage cars, moves the bindings
		// gallery forward one page. Three screens show the wrap back to the first page.
		string[] s = screen.Split("page: ");
		// The gallery opens on the scheme just picked and wraps round
		Assert.Contains("label \"KEYBOARD\"", s[1]);
		Assert.Contains("label \"CONTROLLER\"", s[2]);
		Assert.Contains("label \"MOUSE & KEYBOARD\"", s[3]);
	}

	[Fact]
	public void Options_GameplaySaved()
	{
		// Each click flips one option. Start_WritesConfigAndCountsBoots shows optionsAutoFire
		// starting at 1, so it ends at 0 here, and optionsDisplayLaser ends at 1.
		string screen = Game.Play(Game.ToMainMenu + "click -440 -75\nwait 1\nclick -440 -150\nwait 1\n" +
			"click -440 50\nclick -440 -130\nprefs optionsAutoFire optionsDisplayLaser\n");
		Assert.Contains("optionsAutoFire = 0 |", screen);
		Assert.Contains("optionsDisplayLaser = 1 |", screen);
	}

	[Fact]
	public void HowToPlay_FromMainMenuAndBack()
	{
		string[] s = Screens(Game.ToMainMenu + "click -440 -150\nwait 1\nscreen\npress Escape\nwait 1\nscreen\n");
		Assert.DoesNotContain(MainMenu, s[0]);
		Assert.Contains("button \"BACK\"", s[0]);
		Assert.Contains(MainMenu, s[1]);
	}

	// Browse the cars, pick a colour; buy Aries (2500) with 3000 coins, and with none
	[Fact]
	public void Garage_BrowseColourAndBuy()
	{
		string script = Game.ToMainMenu + "click -440 0\nwait 1\nclick -440 150\nwait 1\nclick 155 -20\nscreen\n";
		// Nine steps from LIBRA pass the eight other cars, ZODIAC included, and wrap back to
		// LIBRA. That gives ten screens for the ten names in cars.
		for (int i = 0; i < 9; i++)
		{
			script += "click 502 -530\nwait 0.6\nscreen\n";
		}
		// All 40 trophies add the ninth car, Zodiac, for free
		string home = Game.Seed(() =>
		{
			// Setting trophyLock0 to trophyLock39 marks all 40 trophies unlocked, the condition
			// the comment above gives for ZODIAC.
			for (int i = 0; i < 40; i++)
			{
				CryptoPlayerPrefs.SetInt("trophyLock" + i, 1);
			}
		});
		string screen = Game.Play(script, home);
		string[] s = screen.Split("page: ");
		string[] cars = { "LIBRA", "ARIES", "AQUARIUS", "TAURUS", "GEMINI", "SCORPIO", "LEO", "VIRGO", "ZODIAC", "LIBRA" };
		for (int i = 0; i < cars.Length; i++)
		{
			// s[i + 1] because element 0 of this split is the output before the first screen.
			Assert.Contains("label \"" + cars[i] + "\" at 0 185", s[i + 1]);
			Assert.Contains("label \"SPECIAL ABILITY:\"", s[i + 1]);
			Assert.Contains("label \"FIREPOWER\" at 100", s[i + 1]);
		}
		// s[1] is LIBRA, owned from the start. s[2] is ARIES at 2500. s[8] is VIRGO at 6000. s[9]
		// is ZODIAC, owned through the seeded trophies rather than bought.
		Assert.Contains("button \"OWNED\"", s[1]);
		Assert.Contains("button \"BUY FOR 2500 COINS\"", s[2]);
		Assert.Contains("button \"BUY FOR 6000 COINS\"", s[8]);
		Assert.Contains("button \"OWNED\"", s[9]);

		// One step forward from LIBRA selects ARIES, then the buy button is clicked. The same
		// script runs twice below, with and without coins.
		string buy = Game.ToMainMenu + "click -440 0\nwait 1\nclick -440 150\nwait 1\nclick 155 -20\nclick 502 -530\nwait 0.6\n" +
			"click 0 -505\nwait 0.5\nscreen\nprefs itemsCoins playerVehicle1 playerContinueColor0\n";
		// 3000 coins minus the 2500 price leaves the 500 shown in the label and saved in
		// itemsCoins.
		home = Game.Seed(() => { CryptoPlayerPrefs.SetInt("itemsCoins", 3000); });
		screen = Game.Play(buy, home);
		Assert.Contains("button \"OWNED\"", screen);
		Assert.Contains("label \"X 500\"", screen);
		Assert.Contains("itemsCoins = ", screen);
		// Only the first line after each key is searched, so the "| crypto" value can't be matched
		// from another pref's line.
		Assert.Contains("| crypto 500", screen.Split("itemsCoins = ")[1].Split('\n')[0]);
		Assert.Contains("| crypto 1", screen.Split("playerVehicle1 = ")[1].Split('\n')[0]);
		Assert.Contains("playerContinueColor0 = vehicle3 |", screen);

		// No coins are seeded here, and the label shows X 0. The purchase is refused: the button
		// still offers the car and playerVehicle1 stays 0.
		screen = Game.Play(buy);
		Assert.Contains("button \"BUY FOR 2500 COINS\"", screen);
		Assert.Contains("label \"X 0\"", screen);
		Assert.Contains("| crypto 0", screen.Split("playerVehicle1 = ")[1].Split('\n')[0]);
	}

	[Fact]
	public void Extras_PowerupsAndMonstersCountsFromPrefs()
	{
		// These counts use plain PlayerPrefs, unlike the trophy and coin values, which go through
		// CryptoPlayerPrefs.
		string home = Game.Seed(() =>
		{
			PlayerPrefs.SetInt("powerupCountspread", 3);
			PlayerPrefs.SetInt("enemyCountslime", 5);
		});
		string[] s = Screens(Game.ToMainMenu + "click -440 0\nwait 1\nclick -440 50\nwait 1\nclick 502 -530\nwait 1\nscreen\n" +
			"press Escape\nwait 1\nclick -440 -50\nwait 1\nscreen\nclick 502 -530\nwait 1\nscreen\n", home);
		Assert.Contains("label \"SPREAD\"", s[0]);
		Assert.Contains("label \"USED 3 TIMES\"", s[0]);
		Assert.Contains("label \"SLIME\"", s[1]);
		Assert.Contains("label \"KILLED 5 TIMES\"", s[1]);
		// Only slime has a seeded kill count, and the next monster page shows no KILLED label at
		// all.
		Assert.DoesNotContain("KILLED", s[2]);
	}

	// Bronze is unlocked; Gassed (page 2) is 7 of 25 on its way; a second visit lists each trophy once
	[Fact]
	public void Extras_TrophiesShowNameDescriptionAndProgress()
	{
		string home = Game.Seed(() =>
		{
			CryptoPlayerPrefs.SetInt("trophyLock0", 1);
			CryptoPlayerPrefs.SetInt("trophyCount30", 7);
		});
		// Trophies is opened, left with Escape and opened again before the first screen. If the
		// second visit added its entries again, the Single check below would see a duplicate
		// bronze button.
		string[] s = Screens(Game.ToMainMenu + "click -440 0\nwait 1\nclick -440 -150\nwait 1\npress Escape\nwait 1\nclick -440 -150\nwait 1\n" +
			"click -220 110\nwait 0.5\nscreen\n" +
			"click 502 -530\nwait 1\nclick -220 -110\nwait 0.5\nscreen\n", home);
		Assert.Contains("label \"BRONZE\"", s[0]);
		Assert.Single(s[0].Split('\n'), line => line.StartsWith("button trophy-bronze "));
		Assert.Contains("label \"BEAT THE GAME ON NORMAL\"", s[0]);
		Assert.Contains("label \"GASSED\"", s[1]);
		Assert.Contains("label \"KILL 25 MONSTERS WITH GAS BLASTS  (7/25)\"", s[1]);
	}

	[Fact]
	public void Extras_StoryReturnsToTitleAndCreditsOpenLinks()
	{
		// The first screen is the credits, and the three clicks on it each print an open line.
		// Escape and the story button start the comic. Eight Returns and five seconds carry it
		// back to the title.
		string script = Game.ToMainMenu + "click -440 0\nwait 1\nclick -440 -350\nwait 1\nscreen\n" +
			"click 0 200\nclick 0 -100\nclick 0 -300\npress Escape\nwait 1\nclick -440 -250\nwait 2\nscreen\n";
		for (int i = 0; i < 8; i++)
		{
			script += "press Return\nwait 1\n";
		}
		script += "wait 5\nscreen\nprefs playerComicReturn\n";
		string screen = Game.Play(script);
		string[] s = screen.Split("page: ");
		Assert.Contains("label \"ALEX MORROW\"", s[1]);
		Assert.Contains("open http://studio.example/", s[1]);
		Assert.Contains("open http://phillygameforge.com/", s[1]);
		Assert.Contains("open http://futile.example/", s[1]);
		Assert.StartsWith("CPage_Comic", s[2]);
		Assert.StartsWith("CPage_Title", s[3]);
		Assert.Contains("label \"CLICK TO START\"", s[3]);
		Assert.Contains("playerComicReturn = 0 |", s[3]);
	}

	// The social strip: the Facebook icon opens Facebook (it opened Twitter), the Twitter icon Twitter
	[Fact]
	public void Title_SocialIconsOpenTheirLinks()
	{
		string screen = Game.Play(Game.ToMainMenu + "click 215 -510\nclick 280 -510\nclick -490 -500\n");
		// The three opens must appear consecutively and in click order.
		Assert.Contains("open http://facebook.com/\nopen https://twitter.com/ZenroNia\nopen http://zenronia.com/", screen);
	}

	// The first game ever: How To Play first, then players, difficulty and garage, GO!, the intro comic, the game
	[Fact]
	public void NewGame_FirstEverGoesThroughHowToPlayAndComic()
	{
		// With no game counted yet, NEW GAME first shows How To Play (s[0]). The next-page click
		// leads to the players page (s[1]). Only the keyboard is present there, so player count 2
		// is off.
		string script = Game.ToMainMenu + "click -440 150\nwait 1\nscreen\nclick 502 -530\nwait 1\nscreen\n" +
			"click 0 0\nwait 1\nclick 95 -20\nclick 0 -505\nwait 2\nscreen\n" +
			"prefs playerContinue playerContinueLevel playerContinueWave playerContinueDifficulty playerContinuePlayers playerContinueVehicle0 playerContinueColor0 playerGameCount\n";
		for (int i = 0; i < 8; i++)
		{
			script += "press Return\nwait 1\n";
		}
		script += "wait 3\nscreen\n";
		string[] s = Screens(script);
		Assert.DoesNotContain("PLAYERS", s[0]);
		Assert.Contains("label \"PLAYER 1 USING KEYBOARD & MOUSE\\nPLEASE PLUG IN MORE CONTROLLERS", s[1]);
		Assert.Contains("button \"2\" (off)", s[1]);
		Assert.StartsWith("CPage_Comic", s[2]);
		// playerContinue is 1 for a campaign. Survival_LockedUntilTheBossIsBeaten expects 2 after
		// a survival start.
		foreach (string pref in new string[] { "playerContinue = 1 |", "playerContinueLevel = 1 |", "playerContinueWave = 1 |",
			"playerContinueDifficulty = 2 |", "playerContinuePlayers = 1 |", "playerContinueVehicle0 = Libra |",
			"playerContinueColor0 = vehicle2 |", "playerGameCount = 1 |" })
		{
			Assert.Contains(pref, s[2]);
		}
		Assert.StartsWith("CPage_Game", s[3]);
		Assert.Contains("label \"THE OUTSKIRTS\"", s[3]);
	}

	// A later game with two controllers: PLAYERS 2, CHAOS, a garage each, GO! opens the game
	[Fact]
	public void NewGame_TwoPlayersWithControllers()
	{
		// With playerGameCount already 1, How To Play is skipped, so s[0] is the players page
		// itself. GO! leads straight to CPage_Game without the comic seen in the first-ever run.
		// The count ends at 2.
		string home = Game.Seed(() => { PlayerPrefs.SetInt("playerGameCount", 1); });
		string[] s = Screens("pads 2\n" + Game.ToMainMenu + "click -440 150\nwait 1\nscreen\nclick 125 255\nclick 0 -300\nwait 1\n" +
			"click 95 -20\nclick 0 -505\nwait 1\nscreen\nclick 275 -80\nclick 0 -505\nwait 3\nscreen\n" +
			"prefs playerContinueDifficulty playerContinuePlayers playerContinueVehicle1 playerContinueColor0 playerContinueColor1 playerGameCount\n", home);
		// Two pads enable player count 2 but not 3. Player 1 is reported as using controller 1
		// instead of the keyboard.
		Assert.Contains("label \"PLAYER 1 USING CONTROLLER 1", s[0]);
		Assert.Contains("button \"2\" at", s[0]);
		Assert.Contains("button \"3\" (off)", s[0]);
		Assert.Contains("label \"PLAYER 2\"", s[1]);
		Assert.Contains("button \"GO!\"", s[1]);
		Assert.StartsWith("CPage_Game", s[2]);
		Assert.Contains("label \"THE OUTSKIRTS\"", s[2]);
		foreach (string pref in new string[] { "playerContinueDifficulty = 4 |", "playerContinuePlayers = 2 |", "playerContinueVehicle1 = Libra |",
			"playerContinueColor0 = vehicle2 |", "playerContinueColor1 = vehicle10 |", "playerGameCount = 2 |" })
		{
			Assert.Contains(pref, s[2]);
		}
	}

	// Level 1 opens once its boss has been beaten, then the garage and survival with the car picked there; level 2 stays locked
	[Fact]
	public void Survival_LockedUntilTheBossIsBeaten()
	{
		// A recorded boss1 kill opens the first survival level. playerVehicle1 set to 1 makes
		// ARIES owned, so one step forward in the garage can select it.
		string home = Game.Seed(() =>
		{
			PlayerPrefs.SetInt("enemyCountboss1", 1);
			CryptoPlayerPrefs.SetInt("playerVehicle1", 1);
		});
		string[] s = Screens(Game.ToMainMenu + "click -440 75\nwait 1\nscreen\nclick 0 90\nwait 1\nscreen\nclick 0 225\nwait 1\nscreen\n" +
			"click 502 -530\nwait 0.6\nclick 0 -505\nwait 3\nscreen\nprefs playerDoSurvival playerSurvivalLevel playerContinue playerContinueVehicle0\n", home);
		Assert.Contains("label \"NO TIME SET\"", s[0]);
		// The button at y 90 is drawn locked and clicking it gives the unlock message in s[1]. The
		// one at y 225 is not locked and leads to the garage in s[2].
		Assert.Contains("button font-difficulty-locked at 0 90", s[0]);
		Assert.DoesNotContain("button font-difficulty-locked at 0 225", s[0]);
		Assert.Contains("UNLOCK IT FOR SURVIVAL MODE!", s[1]);
		Assert.Contains("label \"PLAYER 1\"", s[2]);
		Assert.Contains("button \"GO!\"", s[2]);
		Assert.StartsWith("CPage_Game", s[3]);
		Assert.Contains("label \"SURVIVAL\"", s[3]);
		Assert.Contains("playerSurvivalLevel = 1 |", s[3]);
		Assert.Contains("playerContinue = 2 |", s[3]);
		Assert.Contains("playerContinueVehicle0 = Aries |", s[3]);
	}

	[Fact]
	public void ExitGame_QuitsAndSavesMarathon()
	{
		string home = Game.NewHome();
		// The run quits before its screen command prints, so no page appears. The second run in
		// the same home reads the trophyMarathon value saved on the way out.
		string screen = Game.Play(Game.ToMainMenu + "click -440 -225\nwait 1\nscreen\n", home);
		Assert.DoesNotContain("page:", screen);
		Assert.Contains("| crypto 1", Game.Play("prefs trophyMarathon\n", home));
	}
}
