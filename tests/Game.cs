// Plays the game through the start (run/) in a process of its own, with a home folder of its own
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;

public static class Game
{
	private static readonly object _seedLock = new object();

	// A new home folder whose prefs hold what `set` writes, through this process's PlayerPrefs and CryptoPlayerPrefs
	public static string Seed(Action set)
	{
		// Seed sets the process-wide HOME and fills the static PlayerPrefs. Tests running in
		// parallel would otherwise mix one another's prefs.
		lock (_seedLock)
		{
			string home = NewHome();
			// .NET on Unix takes the user profile folder from HOME. Setting it first makes Save
			// write into the new home.
			Environment.SetEnvironmentVariable("HOME", home);
			// This drops the values of the previous Seed and marks the prefs loaded, so no earlier
			// home's file is read into this one.
			UnityEngine.PlayerPrefs.DeleteAll();
			set();
			UnityEngine.PlayerPrefs.Save();
			return home;
		}
	}

	// The homes of this test run, gone when it ends
	private static readonly string _homes = Path.Combine(Path.GetTempPath(), "drivetohell-" + Guid.NewGuid().ToString("N"));

	static Game()
	{
		// Removes every home of the run, with its prefs, when the test process exits.
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => { if (Directory.Exists(_homes)) Directory.Delete(_homes, true); };
	}

	public static string NewHome()
	{
		string home = Path.Combine(_homes, Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(home);
		return home;
	}

	// The screen the script printed; a crash of the game fails the test
	public static string Play(string script, string home = null)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "DriveToHell.dll"));
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		start.WorkingDirectory = AppContext.BaseDirectory;
		// Each game gets its own HOME and so its own prefs file. Without a home given, a new empty
		// one starts it with no prefs, as on a first start.
		start.Environment["HOME"] = home ?? NewHome();
		using (Process process = Process.Start(start))
		{
			process.StandardInput.Write(script.Replace("\t", ""));
			process.StandardInput.Close();
			// Standard error is read alongside standard output. Reading one pipe to its end while
			// the other's buffer fills could hang both processes.
			System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
			string screen = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			if (process.ExitCode != 0)
			{
				throw new Exception("the game stopped with " + process.ExitCode + ":\n" + error.Result + "\n" + screen);
			}
			return screen;
		}
	}

	// A campaign saved at level L wave W on NORMAL with one Libra, as NEW GAME or a wave end leaves it
	public static string Continue(int level, int wave, Action more = null)
	{
		return Game.Seed(() =>
		{
			PlayerPrefs.SetInt("playerGameCount", 1);
			PlayerPrefs.SetInt("playerContinue", 1);
			PlayerPrefs.SetInt("playerContinueLevel", level);
			PlayerPrefs.SetInt("playerContinueWave", wave);
			PlayerPrefs.SetInt("playerContinueDifficulty", 1);
			PlayerPrefs.SetInt("playerContinuePlayers", 1);
			PlayerPrefs.SetString("playerContinueVehicle0", "Libra");
			if (more != null)
			{
				more();
			}
		});
	}

	// From the start to the main menu: the logo plays, Return on the title splash
	public const string ToMainMenu = "wait 12\npress Return\nwait 2\n";
}
