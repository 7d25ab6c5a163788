// Stand-in for Futile (2D framework, not rebuilt): its List<T> helper Unshift, with which the game takes its bullets,
// monsters, powerups, glows, crates, effects and roads from pools.
using System.Collections.Generic;

public static class ListExtensions
{
	// take the first one out of the pool (callers refill it first when empty)
	public static T Unshift<T>(this List<T> list)
	{
		T item = list[0];
		list.RemoveAt(0);
		
		return item;
	}
}
