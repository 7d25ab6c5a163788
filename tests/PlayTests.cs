// The jobs of the game page played through the start: pause, death, survival, co-op, trophies in play
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The scripts wait past the title card before any input, since control comes back only about 4.6 s
/// after CONTINUE.
/// </summary>
public class PlayTests
{
	// Main menu, then CONTINUE: the game opens on its title card and gives control back about 4.6 s later
	private const string ToContinue = Game.ToMainMenu + "click -452 300\n";

	// A campaign saved at level 1 wave 2 for `players` players, with these health counts (0 is full)
	private static string SeedContinue(int players, int health0, int health1 = 0, int nukes0 = 0, int nukeKills = 0)
	{
		// Game.Continue seeds the saved level and wave; the callback adds the per-player values.
		return Game.Continue(1, 2, () =>
		{
			PlayerPrefs.SetInt("playerContinuePlayers", players);
			PlayerPrefs.SetInt("playerContinueHealth0", health0);
			PlayerPrefs.SetInt("playerContinueHealth1", health1);
			PlayerPrefs.SetInt("playerContinueNukes0", nukes0);
			// Same trophy id as trophyLock17 read in Trophy_EarnedInPlay_ShowsInExtras.
			CryptoPlayerPrefs.SetInt("trophyCount17", nukeKills);
		});
	}

	private static string[] Screens(string output)
	{
		return output.Split("page: ").Skip(1).ToArray();
	}

	// A float pref as `prefs` printed it in this screen
	private static float Pref(string screen, string key)
	{
		// InvariantCulture reads "6.5" the same on any machine; the value ends at the next space.
		return float.Parse(screen.Split(key + " = ")[1].Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);
	}

	// The HUD scores, player by player: the label after each "SCORE" (a hit shakes the HUD, so not by position)
	private static string[] Scores(string screen)
	{
		string[] lines = screen.Split('\n');
		// i counts in lines.Skip(1), so lines[i] is the line before line: each label right after a
		// SCORE label is kept. ["label \"SCORE\" at 1 2", "label \"120\" at 3 4"] gives ["120"].
		return lines.Skip(1).Where((line, i) => lines[i] == "label \"SCORE\"" || lines[i].StartsWith("label \"SCORE\" at")).Select(line => line.Split('"')[1]).ToArray();
	}

	[Fact]
	public void Pause_ShowsTheMenu_OptionsApplyInGame_SaveAndExitKeepsTheCampaign()
	{
		// In the pause menu, -452 -200 opens OPTIONS and -452 -150 the gameplay panel; -490 520
		// backs out twice; -452 -125 is CONTINUE; 0 500 is the HUD's pause button and -452 -275
		// SAVE & EXIT.
		string[] screens = Screens(Game.Play(ToContinue + @"
			wait 7
			press Escape
			wait 1
			screen
			click -452 -200
			wait 1
			click -452 -150
			wait 1
			click -452 50
			click -452 -130
			prefs optionsAutoFire optionsDisplayLaser
			click -490 520
			wait 1
			click -490 520
			wait 1
			screen
			click -452 -125
			wait 1
			screen
			click 0 500
			wait 1
			click -452 -275
			wait 6
			press Return
			wait 2
			screen
			prefs playerContinue", SeedContinue(1, 0)));
		foreach (string item in new string[] { "label \"PAUSED\"", "label \"CURRENT SCORE\"", "label \"HIGH SCORE\"", "label \"YOU HAVE\"",
			"button \"CONTINUE\"", "button \"OPTIONS\"", "button \"SAVE & EXIT\"" })
		{
			Assert.Contains(item, screens[0]);
		}
		// Gameplay options from the pause menu, back to it
		Assert.Contains("optionsAutoFire = 0", screens[0]);
		Assert.Contains("optionsDisplayLaser = 1", screens[0]);
		Assert.Contains("button \"SAVE & EXIT\"", screens[1]);
		// CONTINUE: play again, the HUD back
		Assert.DoesNotContain("PAUSED", screens[2]);
		Assert.Contains("button \"PAUSE\"", screens[2]);
		// The HUD's pause button, SAVE & EXIT: the title offers the saved wave
		Assert.StartsWith("CPage_Title", screens[3]);
		Assert.Contains("LEVEL 1 - WAVE 2", screens[3]);
		Assert.Contains("playerContinue = 1", screens[3]);
	}

	// Issue 3's rule: the play time stands still while paused, and the HUD comes back as it was
	[Fact]
	public void PauseAndUnpause_LeaveTheGameAsItWas()
	{
		string[] screens = Screens(Game.Play(ToContinue + @"
			wait 7
			screen
			prefs playerTime
			press Escape
			wait 20
			click -452 -125
			screen
			prefs playerTime", SeedContinue(1, 0)));
		// Only the text above "sounds: " is compared, since the sounds played differ between the
		// two screens.
		string before = screens[0].Substring(0, screens[0].IndexOf("sounds: "));
		string after = screens[1].Substring(0, screens[1].IndexOf("sounds: "));
		Assert.Equal(before, after);
		float played = Pref(screens[1], "playerTime");
		// The 20 s spent paused do not count, so the time stays in the range of the 7 s played.
		Assert.InRange(played, 5f, 8f);
	}

	// One health point left: the first monster that reaches the car wrecks it
	[Fact]
	public void Death_GameOver_ContinueRestartsTheWave_ExitGoesToTheTitle()
	{
		// The first screen comes after 40 s, time for a monster to reach the car; 0 20 is CONTINUE
		// on GAME OVER.
		string[] screens = Screens(Game.Play(ToContinue + @"
			wait 40
			screen
			prefs playerDeathLevel playerDeathWave
			click 0 20
			wait 3
			screen
			wait 5
			screen
			prefs playerContinueHealth0 playerContinueWave", SeedContinue(1, 1)));
		foreach (string item in new string[] { "label \"GAME OVER\"", "label \"CURRENT SCORE\"", "label \"HIGH SCORE\"", " BY\"",
			"button \"CONTINUE\"", "button \"EXIT TO MENU\"" })
		{
			Assert.Contains(item, screens[0]);
		}
		Assert.Contains("playerDeathLevel = 1", screens[0]);
		Assert.Contains("playerDeathWave = 2", screens[0]);
		// The same wave again, score 0, full health
		Assert.Contains("label \"MUD FLATS\"", screens[1]);
		Assert.Contains("label \"SCORE\"", screens[2]);
		Assert.Equal(new string[] { "0" }, Scores(screens[2]));
		// Seeded at 1, health comes back as 12 after the restart.
		Assert.Contains("playerContinueHealth0 = 12", screens[2]);
		Assert.Contains("playerContinueWave = 2", screens[2]);

		// 0 -510 is EXIT TO MENU; wait 6 and Return go through the title's splash.
		string screen = Game.Play(ToContinue + "wait 40\nclick 0 -510\nwait 6\npress Return\nwait 2\nscreen\n", SeedContinue(1, 1));
		Assert.StartsWith("CPage_Title", Screens(screen)[0]);
		Assert.Contains("button \"NEW GAME\"", screen);
	}

	// Level 1 unlocked by its boss, a best time of 3 s to beat; the Libra lasts well under two minutes standing still
	[Fact]
	public void Survival_TimerBestTimeAndRestart()
	{
		string home = Game.Seed(() =>
		{
			PlayerPrefs.SetInt("playerGameCount", 1);
			PlayerPrefs.SetInt("enemyCountboss1", 1);
			PlayerPrefs.SetFloat("playerSurvivalTime1", 3f);
		});
		// The title card takes about 3 s and play runs 6 s more; the 30 screens 0.1 s apart pass
		// the best time of 3 s.
		string script = Game.ToMainMenu + "click -452 75\nwait 1\nclick 0 225\nwait 1\nclick 0 -500\nwait 3\nscreen\nwait 6\n";
		for (int i = 0; i < 30; i++)
		{
			script += "wait 0.1\nscreen\n";
		}
		script += "prefs playerSurvivalTime1\nwait 180\nscreen\nprefs playerSurvivalTime1\nclick 0 20\nwait 3\nscreen\n";
		string[] screens = Screens(Game.Play(script, home));
		Assert.Contains("label \"SURVIVAL\"", screens[0]);
		Assert.Contains(screens, s => s.Contains("label \"NEW BEST TIME!\""));
		// screens[0] plus 30 loop screens puts the last one at index 30.
		Assert.Contains("label \"TIME\"", screens[30]);
		// TIME is renamed SCORE so Scores can read the label after it.
		Assert.Equal(new string[] { "0:06" }, Scores(screens[30].Replace("\"TIME\"", "\"SCORE\"")));
		float best = Pref(screens[30], "playerSurvivalTime1");
		// The best time is saved while the run goes on, not only at death.
		Assert.InRange(best, 6f, 7f);
		// Death: the time and the best, which stops there though GAME OVER stays a while; RESTART plays the level again
		Assert.Contains("label \"CURRENT TIME\"", screens[31]);
		System.TimeSpan survived = System.TimeSpan.FromSeconds(Pref(screens[31], "playerSurvivalTime1"));
		// The time shows as m:ss, so 75.4 s reads "1:15".
		Assert.Contains(string.Format("label \"{0}:{1:D2}\" at 150", survived.Minutes, survived.Seconds), screens[31]);
		Assert.Contains("label \"BEST TIME\"", screens[31]);
		Assert.Contains("button \"RESTART\"", screens[31]);
		Assert.Contains("label \"SURVIVAL\"", screens[32]);
	}

	// Four controllers, PLAYERS 4 in New Game, then back and SURVIVAL: the four right sticks sweep round, out of step, and
	// keep a car alive past 2:00, where the difficulty steps up (the popup lasts about a second: a screen every 0.63 s)
	[Fact]
	public void Survival_CoOp_DifficultyIncreasedAtTwoMinutes()
	{
		string home = Game.Seed(() =>
		{
			PlayerPrefs.SetInt("playerGameCount", 1);
			PlayerPrefs.SetInt("enemyCountboss1", 1);
		});
		// -452 150 opens NEW GAME and 220 255 picks PLAYERS 4; Escape goes back to open SURVIVAL,
		// and each of the four players passes its own garage with a GO! click.
		string script = "pads 4\n" + Game.ToMainMenu + "click -452 150\nwait 1\nclick 220 255\nwait 0.5\npress Escape\nwait 1\n" +
			"click -452 75\nwait 1\nclick 0 225\nwait 1\nclick 0 -500\nwait 1\nclick 0 -500\nwait 1\nclick 0 -500\nwait 1\nclick 0 -500\n";
		string[] x = { "1", "0", "-1", "0" };
		string[] y = { "0", "1", "0", "-1" };
		for (int i = 0; i < 205; i++)
		{
			for (int pad = 1; pad <= 4; pad++)
			{
				// Axes 4 and 5 are each pad's right stick. (i + pad) % 4 starts each pad at a
				// different direction and turns it one step every half second.
				script += "axis " + pad + " 4 " + x[(i + pad) % 4] + "\naxis " + pad + " 5 " + y[(i + pad) % 4] + "\n";
			}
			// 205 steps of 0.5 s; the screens come only from the last 20 steps, the 10 s around
			// 2:00.
			script += "wait 0.5\n" + (i >= 185 ? "screen\n" : "");
		}
		string[] screens = Screens(Game.Play(script, home));
		Assert.Contains("label \"1:5", screens[0]);
		Assert.Contains(screens, s => s.Contains("label \"DIFFICULTY INCREASED!\"") && s.Contains("label \"2:00\"") && s.Contains("button \"PAUSE\""));
		Assert.DoesNotContain(screens, s => s.Contains("GAME OVER"));
	}

	// Two controllers, two cars: player 1 on one health point becomes a ghost, the game goes on; pad 2 aims, fires and pauses
	[Fact]
	public void CoOp_EachPadItsCar_AGhostUntilAllAreDead()
	{
		// Pad 2 holds fire for 12 s while the monsters reach player 1, then its right stick sweeps up, right, down, left, a second each.
		// A screen every half second: the ghost's message blinks for under 4 s, and the death's shake can put TO RESPAWN off the screen
		const string halfSecond = "wait 0.5\nscreen\n";
		// Each step sets one axis to 0 and the other to ±1, so the stick points straight up,
		// right, down or left.
		string[] sweep = { "axis 2 4 0\naxis 2 5 1\n", "axis 2 5 0\naxis 2 4 1\n", "axis 2 4 0\naxis 2 5 -1\n", "axis 2 5 0\naxis 2 4 -1\n" };
		string script = "pads 2\n" + ToContinue + "wait 7\n";
		for (int i = 0; i < 24; i++)
		{
			script += halfSecond;
		}
		for (int i = 0; i < 24; i++)
		{
			// Two half-second screens per direction, one second each, six laps in all.
			script += sweep[i % 4] + halfSecond + halfSecond;
		}
		// Pad 2's button 7 pauses the game.
		script += "axis 2 4 0\nbutton 2 7\nwait 1\nscreen\n";
		string[] screens = Screens(Game.Play(script, SeedContinue(2, 1)));
		Assert.Contains(screens, s => s.Contains("label \"GRAB HEALTH\"") && s.Contains("label \"TO RESPAWN\""));
		Assert.DoesNotContain(screens, s => s.Contains("GAME OVER"));
		// Player 2's score, on the right, from its own stick
		Assert.NotEqual("0", Scores(screens[71])[1]);
		Assert.Contains("label \"PAUSED\"", screens[72]);

		// Both on one health point: over when both are down
		string screen = Game.Play("pads 2\n" + ToContinue + "wait 60\nscreen\n", SeedContinue(2, 1, 1));
		Assert.Contains("label \"GAME OVER\"", screen);
	}

	// A nuke kill is the 100th: the trophy is saved and Extras > Trophies shows it earned, with no count left
	[Fact]
	public void Trophy_EarnedInPlay_ShowsInExtras()
	{
		// Player 1 has two nukes and the nuke count stands at 99, one short of the 100 target.
		string home = SeedContinue(1, 0, 0, 2, 99);
		// The mouse aims up the screen and each Space fires a nuke.
		string screen = Game.Play(ToContinue + "mouse 0 300\nwait 12\npress Space\nwait 6\npress Space\nwait 4\nprefs trophyLock17\n", home);
		Assert.Contains("trophyLock17", screen);
		// trophyLock17 is the only pref printed, so this crypto value is its own.
		Assert.Contains("| crypto 1", screen);
		// -452 0 opens EXTRAS, -452 -150 TROPHIES, and 0 -220 picks the trophy.
		screen = Game.Play(Game.ToMainMenu + "click -452 0\nwait 1\nclick -452 -150\nwait 1\nclick 0 -220\nwait 1\nscreen\n", home);
		Assert.Contains("label \"NUCLEAR\"", screen);
		Assert.Contains("label \"KILL 100 MONSTERS WITH NUKES\"", screen);
	}
}
