// The rules the game's own classes carry, run in this process (inside Game.Seed: its lock and a fresh home)
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void WaveFile_LinesBecomeCWavesInOrder()
	{
		Game.Seed(() =>
		{
			if (Futile.instance == null)
			{
				PlayerLoop.Create<Futile>();
				FutileParams fparams = new FutileParams(false, false, false, false);
				fparams.AddResolutionLevel(1920f, 1, 1, string.Empty);
				Futile.instance.Init(fparams);
			}
			CPage page = new CPage();
			page._currentLevel = 2;
			page._currentWave = 3;
			page.CWave_Start(false);

			// Powerup lines `time,tier,types`, a blank line, then monster lines `time,types`
			string[] blocks = File.ReadAllText(AppContext.BaseDirectory + "Resources/Waves/PC/2-3-1.txt").Trim().Split("\n\n");
			Assert.Equal(blocks[0].Split('\n'), page._cwavepowerups.Select(w => w._time + "," + w._field1 + "," + w._type));
			Assert.Equal(blocks[1].Split('\n'), page._cwavemonsters.Select(w => w._time + "," + w._type));
			Assert.Equal(File.ReadAllLines(AppContext.BaseDirectory + "Resources/Waves/PC/2-3.txt")[0], page._currentLevelName);
		});
	}

	// Two controllers (menu and game) share the count through the prefs; the trophy unlocks at its target, once
	[Fact]
	public void Trophy_UnlocksAtItsTargetOnlyOnce()
	{
		Game.Seed(() =>
		{
			CTrophiesController menu = new CTrophiesController();
			CTrophiesController game = new CTrophiesController();
			int id = (int)CTrophiesController.TROPHIES.DEFLECT;
			int target = menu._trophiesListCount[id];
			Assert.True(target > 1);
			for (int i = 1; i < target; i++)
			{
				game.IncrementTrophy(id);
			}
			Assert.False(menu.IsTrophyUnlocked(id));
			game.IncrementTrophy(id);
			Assert.True(menu.IsTrophyUnlocked(id));
			int sounds = FSoundManager.soundsPlayed.Count;
			game.IncrementTrophy(id);
			Assert.Equal(target, CryptoPlayerPrefs.GetInt("trophyCount" + id));
			Assert.Equal(sounds, FSoundManager.soundsPlayed.Count);
		});
	}
}
