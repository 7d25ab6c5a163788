using Xunit;

public class StartTests
{
	[Fact]
	public void Start_ReachesTheMainMenu()
	{
		// The logo hands over to the title's splash by itself
		string screen = Game.Play("wait 1\nscreen\nwait 11\nscreen\npress Return\nwait 2\nscreen\n");
		string[] screens = screen.Split("page: ");
		Assert.StartsWith("CPage_Logo", screens[1]);
		Assert.StartsWith("CPage_Title", screens[2]);
		Assert.Contains("label \"CLICK TO START\"", screens[2]);
		screen = screens[3];
		foreach (string item in new string[] { "NEW GAME", "SURVIVAL", "EXTRAS", "OPTIONS", "HOW TO PLAY", "EXIT GAME" })
		{
			Assert.Contains("button \"" + item + "\"", screen);
		}
		// A fresh home has no saved campaign, so no CONTINUE.
		Assert.DoesNotContain("CONTINUE", screen);
	}

	// Awake writes config.txt; Start seeds the defaults and counts each start in playerBoots
	[Fact]
	public void Start_WritesConfigAndCountsBoots()
	{
		string home = Game.NewHome();
		Game.Play("wait 1\n", home);
		// A second start in the same home prints what the first one saved.
		string screen = Game.Play("wait 1\nprefs playerBoots optionsAutoFire\n", home);
		Assert.Contains("playerBoots = 1", screen);
		Assert.Contains("optionsAutoFire = 1", screen);
		// These are the defaults; Options_DisplayRewritesConfig checks them being rewritten.
		Assert.Equal(new string[] { "screen width : 1920", "screen height : 1080", "windowed : false" },
			System.IO.File.ReadAllLines(home + "/Documents/ZenroNia/DriveToHell/config.txt"));
	}
}
