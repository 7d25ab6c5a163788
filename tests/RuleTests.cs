// The rules the game's own classes carry, run in this process (inside Game.Seed: its lock and a fresh home)
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
	// Futile as Main starts it, once in this process
	private static void FutileStart()
	{
		// Init runs only while Futile.instance is null, so later tests in this process reuse the
		// first instance.
		if (Futile.instance == null)
		{
			PlayerLoop.Create<Futile>();
			FutileParams fparams = new FutileParams(false, false, false, false);
			fparams.AddResolutionLevel(1920f, 1, 1, string.Empty);
			Futile.instance.Init(fparams);
		}
	}

	[Fact]
	public void WaveFile_LinesBecomeCWavesInOrder()
	{
		Game.Seed(() =>
		{
			FutileStart();
			CPage page = new CPage();
			page._currentLevel = 2;
			page._currentWave = 3;
			// The wave comes from the files for _currentLevel and _currentWave: 2-3.txt for the
			// name, 2-3-1.txt for the lines.
			page.CWave_Start(false);

			// Powerup lines `time,tier,types`, a blank line, then monster lines `time,types`
			string[] blocks = File.ReadAllText(AppContext.BaseDirectory + "Resources/Waves/PC/2-3-1.txt").Trim().Split("\n\n");
			Assert.Equal(blocks[0].Split('\n'), page._cwavepowerups.Select(w => w._time + "," + w._tier + "," + w._type));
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
			// A target of at least 2 leaves the trophy locked until the last increment of the
			// loop.
			Assert.True(target > 1);
			for (int i = 1; i < target; i++)
			{
				game.IncrementTrophy(id);
			}
			Assert.False(menu.IsTrophyUnlocked(id));
			game.IncrementTrophy(id);
			Assert.True(menu.IsTrophyUnlocked(id));
			// One more increment past the target: the count stays at it and no unlock sound plays.
			int sounds = FSoundManager.soundsPlayed.Count;
			game.IncrementTrophy(id);
			Assert.Equal(target, CryptoPlayerPrefs.GetInt("trophyCount" + id));
			Assert.Equal(sounds, FSoundManager.soundsPlayed.Count);
		});
	}

	// Frames count from the 1-based start frame, after a Reset too; an effect is mirrored, and a pooled one takes the new call's reverse and drift
	[Fact]
	public void Effects_StartFrameMirrorAndPooledReuse()
	{
		Game.Seed(() =>
		{
			FutileStart();
			CAnimatedSprite stormrider = new CMonsterItem("stormrider")._animatedSprite;
			// The stormrider's start frame is 10, and Reset goes back to it, not to frame 1.
			Assert.Equal("enemy-stormrider-10", stormrider.element.name);
			stormrider.Reset();
			Assert.Equal("enemy-stormrider-10", stormrider.element.name);

			CEffectsController effects = new CEffectsController(null, null);
			effects.Effect_New("bullet", 4, "weapon-godhand", false, false, 0.05f, 0f, 0f, Color.white, flipX: true);
			// The newest effect is the last child of the bullet container.
			CAnimatedSprite bolt = (CAnimatedSprite)effects._cbulletEffectsContainer.GetChildAt(effects._cbulletEffectsContainer.GetChildCount() - 1);
			Assert.True(bolt.scaleX < 0f);
			bolt._remove = true;
			// With _remove set, the update frees the bolt, and the next Effect_New of the same
			// kind reuses that same object.
			effects.CEffects_Update();
			effects.Effect_New("bullet", 4, "weapon-godhand", false, false, 0.05f, 0f, 0f, Color.white, reverse: true, speedX: 50f);
			Assert.True(bolt._active);
			// This call passes no flipX, so the reused bolt is no longer mirrored.
			Assert.True(bolt.scaleX > 0f);
			Assert.Equal(50f, bolt._speedX);
			bolt.ResetIndex();
			Assert.Equal("weapon-godhand-4", bolt.element.name);
		});
	}
}
