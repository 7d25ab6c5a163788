/*
 * Holds the trophy table as three parallel lists whose position is the trophy id, and counts
 * progress toward each trophy's target. IncrementTrophy adds one to trophyCount<id> and sets
 * trophyLock<id> to 1 once the count meets the target, playing the trophy sound; IsTrophyUnlocked
 * only reads that lock.
 */
using System.Collections.Generic;

// the 40 trophies: names, descriptions and target counts
// menu and game each make one, so the progress lives only in the prefs (trophyCount<id>, trophyLock<id>)
public class CTrophiesController
{
	public enum TROPHIES
	{
		/// <summary>
		/// 31 is the Ricochet entry for deflection kills, so (int)TROPHIES.DEFLECT can be passed as
		/// an id.
		/// </summary>
		DEFLECT = 31
	}
	
	/// <summary>
	/// The three lists get one Add each per trophy, in step, so an entry's position is its id;
	/// inserting one in the middle would shift every later id, such as the 14, 21 and 22 passed at
	/// wave end.
	/// </summary>
	public List<string> _trophiesListName = new List<string>();
	public List<string> _trophiesListDesc = new List<string>();
	/// <summary>
	/// Target count: 1 for one-off trophies, otherwise the number of increments needed, e.g. 100
	/// for Nuclear.
	/// </summary>
	public List<int> _trophiesListCount = new List<int>();
	
	public CTrophiesController()
	{
		//0-3 final boss, per difficulty
		_trophiesListName.Add("Bronze");
		_trophiesListDesc.Add("Beat the game on normal");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Silver");
		_trophiesListDesc.Add("Beat the game on hard");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Electrum");
		_trophiesListDesc.Add("Beat the game on hell");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Gold");
		_trophiesListDesc.Add("Beat the game on chaos");
		_trophiesListCount.Add(1);
		
		//4
		_trophiesListName.Add("Castaway");
		_trophiesListDesc.Add("Beat the game without a Libra");
		_trophiesListCount.Add(1);
		
		//5-9 survival, 6 minutes
		_trophiesListName.Add("Survivor 1");
		_trophiesListDesc.Add("Survive 6 minutes on level 1");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Survivor 2");
		_trophiesListDesc.Add("Survive 6 minutes on level 2");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Survivor 3");
		_trophiesListDesc.Add("Survive 6 minutes on level 3");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Survivor 4");
		_trophiesListDesc.Add("Survive 6 minutes on level 4");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Survivor 5");
		_trophiesListDesc.Add("Survive 6 minutes on level 5");
		_trophiesListCount.Add(1);
		
		//10
		_trophiesListName.Add("Marathon");
		_trophiesListDesc.Add("Beat the game in one sitting");
		_trophiesListCount.Add(1);
		
		//11
		_trophiesListName.Add("Collector");
		_trophiesListDesc.Add("Buy every car in the garage");
		_trophiesListCount.Add(1);
		
		//12-16 wave end
		_trophiesListName.Add("Big Wave");
		_trophiesListDesc.Add("Score 50,000 in one wave");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Jackpot");
		_trophiesListDesc.Add("Score 300,000 points");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Last Legs");
		_trophiesListDesc.Add("Finish a wave nearly dead");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Stubborn");
		_trophiesListDesc.Add("Finish a wave without health");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Untouchable");
		_trophiesListDesc.Add("Finish a wave without a scratch");
		_trophiesListCount.Add(1);
		
		//17-20 items
		_trophiesListName.Add("Nuclear");
		_trophiesListDesc.Add("Kill 100 monsters with nukes");
		_trophiesListCount.Add(100);
		
		_trophiesListName.Add("Dud");
		_trophiesListDesc.Add("Drop a bomb that hits nothing");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Paranoid");
		_trophiesListDesc.Add("Let a shield run out untouched");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Litterbug");
		_trophiesListDesc.Add("Let 10 powerups drift away");
		_trophiesListCount.Add(10);
		
		//21-22 wave end, every player
		_trophiesListName.Add("Turtle");
		_trophiesListDesc.Add("Finish a wave with a shield spare");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Doomsday");
		_trophiesListDesc.Add("Finish a wave with a nuke spare");
		_trophiesListCount.Add(1);
		
		//23-26 level end
		_trophiesListName.Add("No Missile");
		_trophiesListDesc.Add("Finish a level without missiles");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("No Minigun");
		_trophiesListDesc.Add("Finish a level without the minigun");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("No Plasma");
		_trophiesListDesc.Add("Finish a level without plasma");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("No Spread");
		_trophiesListDesc.Add("Finish a level without the spread");
		_trophiesListCount.Add(1);
		
		//27-28
		_trophiesListName.Add("Lifesaver");
		_trophiesListDesc.Add("Grab health when nearly dead");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Magnetic");
		_trophiesListDesc.Add("Soak 13 monsters in one polarity");
		_trophiesListCount.Add(1);
		
		//29-35 kills, 36 a soulcage left to detonate
		_trophiesListName.Add("Champion");
		_trophiesListDesc.Add("Kill 10 champions");
		_trophiesListCount.Add(10);
		
		_trophiesListName.Add("Gassed");
		_trophiesListDesc.Add("Kill 25 monsters with gas blasts");
		_trophiesListCount.Add(25);
		
		_trophiesListName.Add("Ricochet");
		_trophiesListDesc.Add("Kill 25 monsters with deflections");
		_trophiesListCount.Add(25);
		
		_trophiesListName.Add("Orphans");
		_trophiesListDesc.Add("Kill a flydaddy with 5 babies alive");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Pest Control");
		_trophiesListDesc.Add("Kill 10 flydaddies after their babies");
		_trophiesListCount.Add(10);
		
		_trophiesListName.Add("Minefield");
		_trophiesListDesc.Add("Kill 50 monsters with prox mines");
		_trophiesListCount.Add(50);
		
		_trophiesListName.Add("Bug Zapper");
		_trophiesListDesc.Add("Kill 5 swarmlords after their swarm");
		_trophiesListCount.Add(5);
		
		_trophiesListName.Add("Overload");
		_trophiesListDesc.Add("Let a soulcage blow itself up");
		_trophiesListCount.Add(1);
		
		//37-39 bosses
		_trophiesListName.Add("Close Call");
		_trophiesListDesc.Add("Beat a boss when nearly dead");
		_trophiesListCount.Add(1);
		
		_trophiesListName.Add("Sideshow");
		_trophiesListDesc.Add("Kill 100 minions in boss waves");
		_trophiesListCount.Add(100);
		
		_trophiesListName.Add("Flawless");
		_trophiesListDesc.Add("Beat a boss without a scratch");
		_trophiesListCount.Add(1);
	}
	
	// count one more; unlock once when the target is reached
	public void IncrementTrophy(int id)
	{
		// Unlocked trophies return at once, so the count stops at its target and the sound plays
		// only on the unlocking call.
		if (IsTrophyUnlocked(id))
		{
			return;
		}
		
		// Example: Nuclear (17) needs 100; a call that stores 99 does nothing more, the next
		// stores 100, sets trophyLock17 and plays the sound.
		int count = CryptoPlayerPrefs.GetInt("trophyCount" + id) + 1;
		
		CryptoPlayerPrefs.SetInt("trophyCount" + id, count);
		
		// ids must be 0-39; any other id throws ArgumentOutOfRangeException here, after its count
		// pref has been written.
		if (count >= _trophiesListCount[id])
		{
			CryptoPlayerPrefs.SetInt("trophyLock" + id, 1);
			
			CSoundPlayer.PlayTrophy();
		}
	}
	
	public bool IsTrophyUnlocked(int id)
	{
		// Only a stored 1 counts as unlocked.
		return CryptoPlayerPrefs.GetInt("trophyLock" + id) == 1;
	}
}
