// Issue 6: a campaign from NEW GAME to the ending, played through the start (run/)
using System;
using System.Text;
using UnityEngine;
using Xunit;

public class CampaignTests
{
	// Main menu, then CONTINUE
	private const string ToContinue = Game.ToMainMenu + "click -452 300\nwait 2\n";

	// Holds the left button while the crosshair goes round the car (the monsters come at the car from every side)
	private static string Sweep(int rounds, bool screens = false)
	{
		StringBuilder script = new StringBuilder();
		// These are eight points on a circle of radius 150 round the car. 106 is 150 × cos 45° ≈
		// 106.07, so the diagonals sit on the same circle.
		string[] points = { "0 -150", "106 -106", "150 0", "106 106", "0 150", "-106 106", "-150 0", "-106 -106" };
		for (int r = 0; r < rounds; r++)
		{
			foreach (string p in points)
			{
				// Each point is held 0.5 s, so a round takes 4 s and Sweep(6) fires for 24 s.
				script.Append("mouse " + p + "\nhold Mouse0 0.5\n" + (screens ? "screen\n" : ""));
			}
		}
		return script.ToString();
	}

	private static string[] Screens(string output)
	{
		// Element 0 is whatever was printed before the first screen. screens[1] is therefore the
		// first "screen" command's output.
		return output.Split("page: ");
	}

	// 1. NEW GAME the first time: MenuTests.NewGame_FirstEverGoesThroughHowToPlayAndComic plays it to level 1 wave 1

	// 2. A wave: the title card, then the HUD; shots at the monsters score with popups and count the kills
	[Fact]
	public void Wave_TitleCardHudAndKillsScore()
	{
		// The screen at 3 s should show the title card and the one at 6 s the HUD. Sweep prints a
		// screen after each aim so passing popups get caught.
		string output = Game.Play(ToContinue + "wait 3\nscreen\nwait 3\nscreen\n" + Sweep(6, true) + "prefs enemyCountslime enemyCountnovawasp playerContinueScore0\n",
			Game.Continue(1, 1));
		string[] screens = Screens(output);
		Assert.Contains("label \"THE OUTSKIRTS\"", screens[1]);
		Assert.Contains("label \"FARM ROAD\"", screens[1]);
		Assert.Contains("label \"SCORE\"", screens[2]);
		Assert.Contains("label \"X1\"", screens[2]);
		Assert.Contains("button \"PAUSE\"", screens[2]);
		// The score label sits at x -156, as in Continue_AfterQuitAndAfterSaveAndExit. The
		// lookahead skips it, so only a number shown elsewhere counts as a popup.
		Assert.Matches("label \"[1-9][0-9]*\" at (?!-156 )", output);
		Assert.Matches("enemyCount(slime|novawasp) = [1-9]", output);
		// The trailing space makes "= 0" match the value 0 only. The same holds for every "= n "
		// check below, so "= 1 " is not met by 10.
		Assert.DoesNotContain("playerContinueScore0 = 0 ", output);
	}

	// 6. Wave end: resumed after the spawn lists, the wave ends; the stats screen, the save, and GO! (Return) opens wave 2
	[Fact]
	public void WaveEnd_StatsSaveAndGoToNextWave()
	{
		string home = Game.Continue(1, 1, () =>
		{
			// A saved time of 45 s resumes the wave past its spawns, so 30 s is enough to reach
			// its end.
			PlayerPrefs.SetFloat("playerContinueTime", 45f);
			PlayerPrefs.SetInt("playerContinueNukes0", 1);
		});
		string[] screens = Screens(Game.Play(ToContinue + "wait 30\nscreen\n" +
			"prefs playerContinue playerContinueLevel playerContinueWave playerContinueNukes0\npress Return\nwait 3\nscreen\n", home));
		foreach (string item in new string[] { "COMPLETED!", "KILL STREAK:", "WAVE SCORE:", "HITS TAKEN:", "COINS EARNED:", "YOU HAVE" })
		{
			Assert.Contains("label \"" + item + "\"", screens[1]);
		}
		Assert.Contains("button \"GO!\"", screens[1]);
		Assert.Contains("playerContinue = 1 ", screens[1]);
		Assert.Contains("playerContinueLevel = 1 ", screens[1]);
		Assert.Contains("playerContinueWave = 2 ", screens[1]);
		// The nuke bought before the wave is still held in the save that the wave end writes.
		Assert.Contains("playerContinueNukes0 = 1 ", screens[1]);
		Assert.Contains("label \"MUD FLATS\"", screens[2]);
	}

	// 4. Items and extras: F nitro drains the multiplier; Space, Ctrl, Shift use a nuke, a bomb, a shield; Alt honks;
	// E fires the special once "SPECIAL!" popped, and it pops again after the recharge (in a boss wave, which lasts)
	[Fact]
	public void Items_NitroNukeBombShieldAndAbility()
	{
		// Wave 5 is the boss wave. It lasts long enough for the 35 s waits twice over that the
		// special's recharge needs.
		string home = Game.Continue(1, 5, () =>
		{
			PlayerPrefs.SetString("playerContinueVehicle0", "Aries");
			PlayerPrefs.SetInt("playerContinueNukes0", 1);
			PlayerPrefs.SetInt("playerContinueBombs0", 1);
			PlayerPrefs.SetInt("playerContinueShields0", 1);
			PlayerPrefs.SetInt("playerContinueMultiplier0", 2);
			PlayerPrefs.SetInt("playerContinueMultiplierCount0", 50);
		});
		StringBuilder waits = new StringBuilder();
		// 70 × 0.5 s is 35 s of screens. The same waits run before and after E.
		for (int i = 0; i < 70; i++)
		{
			waits.Append("wait 0.5\nscreen\n");
		}
		string output = Game.Play(ToContinue + "wait 6\npress Return\nwait 1\nhold A 1.5\nhold F 0.5\nprefs playerContinueMultiplier0 playerContinueMultiplierCount0\n" +
			"hold S 1\npress Space\nwait 0.5\npress LeftControl\nwait 0.5\npress LeftShift\nwait 0.5\npress LeftAlt\nwait 0.5\n" +
			"prefs playerContinueNukes0 playerContinueBombs0 playerContinueShields0 powerupCountnuke powerupCountbomb powerupCountshield\n" +
			waits + "press E\nprefs ABILITY\n" + waits, home);
		Assert.Contains("playerContinueMultiplier0 = 2 ", output);
		// The count starts at 50. 0 to 49 means nitro drained it without dropping the multiplier
		// below 2.
		Assert.Matches("playerContinueMultiplierCount0 = [1-4]?[0-9] ", output);
		foreach (string item in new string[] { "Nukes0", "Bombs0", "Shields0" })
		{
			Assert.Contains("playerContinue" + item + " = 0 ", output);
		}
		foreach (string item in new string[] { "nuke", "bomb", "shield" })
		{
			Assert.Contains("powerupCount" + item + " = 1 ", output);
		}
		Assert.Matches("sounds: .*FX/horn-1", output);
		// halves[0] is before E and halves[1] after it. SPECIAL! must show in both, once ready and
		// once recharged.
		string[] halves = output.Split("ABILITY = ");
		Assert.Contains("label \"SPECIAL!\"", halves[0]);
		Assert.Contains("label \"SPECIAL!\"", halves[1]);
	}

	// 5. Multiplier and high score: a kill fills the last bar to X5; passing playerHighScore saves it with "NEW HIGH SCORE!"
	[Fact]
	public void Multiplier_UpToFiveAndNewHighScore()
	{
		string home = Game.Continue(1, 1, () =>
		{
			PlayerPrefs.SetInt("playerContinueMultiplier0", 4);
			// At 99 the bomb's kill of the first slime fills the last bar, so the multiplier
			// reaches X5.
			PlayerPrefs.SetInt("playerContinueMultiplierCount0", 99);
			PlayerPrefs.SetInt("playerContinueShields0", 1);
			PlayerPrefs.SetInt("playerContinueBombs0", 1);
			// A high score of 10 is passed by the first points the wave scores.
			PlayerPrefs.SetFloat("playerHighScore", 10f);
		});
		// Under the shield no hit takes the multiplier; the bomb kills the first slime
		StringBuilder script = new StringBuilder(ToContinue + "wait 5\npress LeftShift\nwait 3\npress LeftControl\n");
		// That is 8 × 0.25 s, 2 s of screens, so the short popups are seen.
		for (int i = 0; i < 8; i++)
		{
			script.Append("wait 0.25\nscreen\n");
		}
		string output = Game.Play(script + "prefs playerHighScore playerContinueMultiplier0\n", home);
		Assert.Contains("label \"MULTIPLIER UP!\\nSHOT SPEED+++++\"", output);
		Assert.Contains("label \"X5\"", output);
		Assert.Contains("label \"NEW HIGH SCORE!\"", output);
		Assert.Contains("playerContinueMultiplier0 = 5 ", output);
		Assert.Matches("playerHighScore = [1-9][0-9]+", output);
		Assert.DoesNotContain("playerHighScore = 10 ", output);
	}

	// 8. Continue: after a quit mid-wave and after SAVE & EXIT, CONTINUE's label tells level, wave, difficulty and score,
	// and it reopens that wave with the saved score, health and items
	[Fact]
	public void Continue_AfterQuitAndAfterSaveAndExit()
	{
		string home = Game.Continue(1, 2, () =>
		{
			PlayerPrefs.SetFloat("playerContinueScore0", 500f);
			PlayerPrefs.SetInt("playerContinueHealth0", 7);
			PlayerPrefs.SetInt("playerContinueNukes0", 1);
		});
		// The first game quits mid-wave after 20 s. The second reuses the same home, so it starts
		// from what that quit saved.
		Game.Play(ToContinue + "wait 20\n", home);
		string[] screens = Screens(Game.Play(Game.ToMainMenu + "screen\nprefs playerContinueHealth0\nclick -452 300\nwait 7\nscreen\n" +
			"press Escape\nwait 1\nclick -452 -275\nwait 3\npress Return\nwait 2\nscreen\nprefs playerContinue playerContinueNukes0 playerDoContinue\n", home));
		Assert.Contains("label \"LEVEL 1 - WAVE 2 - NORMAL \\nSCORE: 500\"", screens[1]);
		// Hits in those 20 s may lower the health from 7, but never to 0 while the wave is still
		// continuable.
		Assert.Matches("playerContinueHealth0 = [1-7] ", screens[1]);
		// screens[2] is the wave reopened by CONTINUE. The score label at -156 499 still shows the
		// saved 500.
		Assert.Contains("label \"500\" at -156 499", screens[2]);
		Assert.Contains("button \"CONTINUE\"", screens[3]);
		Assert.Contains("label \"LEVEL 1 - WAVE 2 - NORMAL \\nSCORE: 500\"", screens[3]);
		Assert.Contains("playerContinue = 1 ", screens[3]);
		Assert.Contains("playerContinueNukes0 = 1 ", screens[3]);
		Assert.Contains("playerDoContinue = 2 ", screens[3]);
	}

	// 7. Boss wave: the intro with SKIP (Return skips), the BOSS bar, six nukes from a Virgo kill Goomaster (300, deflects
	// plain shots), enemyCountboss1 counts it, and GO! opens level 2
	[Fact]
	public void Boss_SkipKillNextLevel()
	{
		StringBuilder script = new StringBuilder(ToContinue + "wait 6\nscreen\npress Return\nwait 1\nscreen\nmouse 0 250\n");
		for (int i = 0; i < 6; i++)
		{
			script.Append("press Space\nwait 1\n");
		}
		// Sixteen seconds let the boss's death and the stats screen come up before the screen is
		// taken.
		script.Append("wait 16\nscreen\nprefs enemyCountboss1\npress Return\nwait 3\nscreen\n");
		string[] screens = Screens(Game.Play(script + "prefs playerContinueLevel playerContinueWave\n", Game.Continue(1, 5, () =>
		{
			PlayerPrefs.SetString("playerContinueVehicle0", "Virgo");
			PlayerPrefs.SetInt("playerContinueNukes0", 6);
		})));
		Assert.Contains("button \"SKIP\"", screens[1]);
		Assert.Contains("label \"BOSS\"", screens[2]);
		Assert.Contains("label \"COMPLETED!\"", screens[3]);
		Assert.Contains("label \"GOO LAGOON\"", screens[3]);
		Assert.Contains("enemyCountboss1 = 1 ", screens[3]);
		Assert.Contains("label \"THE CITY\"", screens[4]);
		Assert.Contains("playerContinueLevel = 2 ", screens[4]);
		Assert.Contains("playerContinueWave = 1 ", screens[4]);
	}

	// Porkyhorn's second form rises 2324 frames into the script below and sweeps along y 230 at 115 px/s, turning at
	// x 412 and -412; a mouse line a frame keeps the crosshair where it will be when a shot from the car (0, -200, where
	// the first form's death leaves it) gets there at about 805 px/s
	private static string TrackBossFive(int startFrame, float seconds)
	{
		// With startFrame 2294 the lead is 30 frames: half a second before the second form rises.
		int lead = 2324 - startFrame;
		int frames = (int)(seconds * 60);
		// 120 extra frames keep the look-ahead index in range. The longest flight, at x ±412, is
		// (√(412² + 430²) − 33) / 805 ≈ 0.70 s ≈ 42 frames.
		float[] xs = new float[frames + 120];
		bool right = true;
		for (int f = 1; f < xs.Length; f++)
		{
			// 115 / 60 ≈ 1.92 px a frame, so a sweep from 0 to 412 takes about 215 frames.
			xs[f] = xs[f - 1] + (right ? 115f : -115f) / 60f;
			if (xs[f] >= 412f || xs[f] <= -412f)
			{
				right = !right;
			}
		}
		StringBuilder script = new StringBuilder();
		for (int f = 0; f < frames; f++)
		{
			float flight = 0.5f;
			int k = 0;
			// The flight time depends on where the boss will be, and that depends on the flight
			// time. Five passes from 0.5 s settle it.
			for (int i = 0; i < 5; i++)
			{
				// Frames before the second form rises clamp to 0, where xs is 0, so the crosshair
				// waits above the car.
				k = Math.Max(0, f - lead + (int)(flight * 60));
				// 430 is the height from the car's y -200 to the boss's y 230. At x 0 the flight
				// is (430 − 33) / 805 ≈ 0.49 s, about 30 frames.
				flight = (float)(Math.Sqrt(xs[k] * xs[k] + 430f * 430f) - 33f) / 805f;
			}
			k = Math.Max(0, f - lead + (int)Math.Round(flight * 60));
			// The invariant culture writes the decimal point as ".", whatever the test machine's
			// locale.
			script.Append("mouse " + xs[k].ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + " 230\n");
		}
		return script.ToString();
	}

	// 7. The level 5 boss from a saved continue at level 5 wave 5: the Zodiac (every trophy earned) with six nukes, X5 shot
	// speed and auto-fire. The nukes kill Porkyhorn's first form before his first teleport; the crosshair then
	// follows his second form until it dies. That sets playerDoEnding; GO! shows the 3-page ending comic, then the title
	// without CONTINUE, where EXTRAS now has ENDING, which plays that comic again and goes back to the title.
	[Fact]
	public void BossFive_BothFormsBeatenThenEndingAndTitle()
	{
		StringBuilder script = new StringBuilder(ToContinue + "wait 6\nscreen\npress Return\nwait 1\nmouse 0 250\n");
		for (int i = 0; i < 6; i++)
		{
			script.Append("press Space\nwait 0.4\n");
		}
		// 1543 frames so far; wait till half a second before the second form
		script.Append("wait 12.5167\n" + TrackBossFive(2294, 50) + "wait 20\nscreen\nprefs playerDoEnding enemyCountboss5\n");
		// Return goes through the 3 comic pages (screens 3 to 5). After the last one, 14 s pass
		// before the title's Return.
		script.Append("press Return\nwait 2\nscreen\npress Return\nwait 2\nscreen\npress Return\nwait 2\nscreen\npress Return\nwait 14\npress Return\nwait 2\nscreen\n");
		script.Append("prefs playerContinue\nclick -440 0\nwait 1\nscreen\nclick -436 -300\nwait 2\nscreen\npress Return\nwait 1\npress Return\nwait 1\npress Return\nwait 5\nscreen\n");
		string[] screens = Screens(Game.Play(script.ToString(), Game.Continue(5, 5, () =>
		{
			// Every trophy unlocked makes the Zodiac available, as the comment above says.
			for (int i = 0; i < 40; i++)
			{
				CryptoPlayerPrefs.SetInt("trophyLock" + i, 1);
			}
			CryptoPlayerPrefs.SetInt("playerVehicle8", 1);
			PlayerPrefs.SetString("playerContinueVehicle0", "Zodiac");
			PlayerPrefs.SetInt("playerContinueNukes0", 6);
			PlayerPrefs.SetInt("playerContinueMultiplier0", 5);
			PlayerPrefs.SetInt("optionsAutoFire", 0);
		})));
		Assert.Contains("button \"SKIP\"", screens[1]);
		Assert.Contains("label \"COMPLETED!\"", screens[2]);
		Assert.Contains("label \"THE PALACE\"", screens[2]);
		Assert.Contains("enemyCountboss5 = 1 ", screens[2]);
		Assert.Contains("playerDoEnding = 1 ", screens[2]);
		Assert.StartsWith("CPage_Comic", screens[3]);
		Assert.StartsWith("CPage_Comic", screens[5]);
		Assert.StartsWith("CPage_Title", screens[6]);
		Assert.Contains("button \"NEW GAME\"", screens[6]);
		Assert.DoesNotContain("CONTINUE", screens[6]);
		Assert.Contains("playerContinue = 2 ", screens[6]);
		// The same place is clicked before screens[8]. This check also proves that the click hit
		// ENDING.
		Assert.Contains("button \"ENDING\" at -436 -300", screens[7]);
		Assert.StartsWith("CPage_Comic", screens[8]);
		Assert.StartsWith("CPage_Title", screens[9]);
	}

	// 3. Powerups: a crate is shot open and the powerup in it taken. On PC crates fall straight down (x never changes), the
	// first one of a game on the left half of the lane; L1W4's lane is narrow and its first powerup is a plasma crate,
	// which a continue at 16 s (resumed at 6) drops at once. With a pad (axes stay put) the car rides down at the crate's
	// speed from under the top, firing straight up and edging left so slowly that it stays under the crate's column until
	// the crate breaks and the plasma falls onto it (a crate is never picked up: only shots open it, no bomb is held)
	[Fact]
	public void Powerup_CrateShotOpenThenWeaponTaken()
	{
		string home = Game.Continue(1, 4, () =>
		{
			PlayerPrefs.SetFloat("playerContinueTime", 16f);
			PlayerPrefs.SetInt("optionsControlsComputer", 2);
			PlayerPrefs.SetInt("playerContinueShields0", 1);
		});
		// The pad is set up before the game starts, so it is there from the first frame.
		StringBuilder script = new StringBuilder("pads 1\n" + Game.ToMainMenu + "click -452 300\nwait 0.5\n" +
			"axis 1 5 -1\naxis 1 2 -1\naxis 1 1 1\nwait 4\naxis 1 2 0\naxis 1 1 -1\nwait 0.6\naxis 1 1 0\nwait 0.5\n" +
			"prefs powerupCountplasma\nbutton 1 3\naxis 1 2 0.225\naxis 1 1 -0.064\n");
		// 26 × 0.5 s is 13 s of screens while the car fires up under the crate.
		for (int i = 0; i < 26; i++)
		{
			script.Append("wait 0.5\nscreen\n");
		}
		// halves[1] is the output between the two counts. "(none)" shows no plasma was taken
		// before the crate was shot, and halves[2] shows one taken after.
		string[] halves = Game.Play(script + "prefs powerupCountplasma\n", home).Split("powerupCountplasma = ");
		Assert.StartsWith("(none)", halves[1]);
		Assert.Contains("label \"PLASMA\"", halves[1]);
		Assert.StartsWith("1 ", halves[2]);
	}
}
