/*
 * Makes at most one speech bubble per player after a chance roll, with a random line for the event
 * type, and removes bubbles once they set their _remove flag. Two parallel lists keep each bubble
 * and its player at the same index, which both the one-per-player check and the removal rely on.
 */
using System.Collections.Generic;
using UnityEngine;

// makes and owns the players' speech bubbles (CSpeechBubble, in CScore.cs)
public class CSpeechBubbleController
{
	private FContainer _container;
	
	/// <summary>
	/// Index i in both lists refers to the same bubble; every add and removal touches both
	/// together.
	/// </summary>
	private List<CSpeechBubble> _cspeechbubbles = new List<CSpeechBubble>();
	private List<CPlayer> _cspeechbubblesPlayers = new List<CPlayer>();
	
	//offsets from the car
	private float _bubbleX = 70.0f;
	private float _bubbleY = 70.0f;
	
	public CSpeechBubbleController(FContainer container)
	{
		_container = container;
	}
	
	public void CSpeechBubble_Create(CPlayer player, string type, float chance)
	{
		// chance is a probability that Random.value must fall below: 0.3 shows a bubble about 30%
		// of the time and 0 never does; a null player gets nothing.
		if (player == null || UnityEngine.Random.value >= chance)
		{
			return;
		}
		
		//one bubble a player
		if (_cspeechbubblesPlayers.Contains(player))
		{
			return;
		}
		
		string[] lines;
		
		// An unknown type returns without a bubble.
		switch (type)
		{
			case "damaged":
				lines = new string[] { "OUCH!", "MY PAINT!", "NOT THE FACE!", "THAT STINGS" };
				break;
			case "spread":
				lines = new string[] { "SHARE IT!", "EAT BUCKSHOT", "SPRAY AND PRAY" };
				break;
			case "minigun":
				lines = new string[] { "BRRRRRT!", "SPIN IT UP!", "LEAD RAIN!" };
				break;
			case "plasma":
				lines = new string[] { "HOT STUFF!", "FEEL THE BURN", "GLOW UP!" };
				break;
			case "missile":
				lines = new string[] { "FIRE AWAY!", "SPECIAL MAIL", "HOMING IN!" };
				break;
			case "laser":
				lines = new string[] { "PEW PEW!", "SEE THE LIGHT", "ZAP TIME!" };
				break;
			case "coin":
				lines = new string[] { "CHA-CHING!", "GAS MONEY!", "SHINY!", "TOLL PAID" };
				break;
			case "godhand":
				lines = new string[] { "HALLELUJAH!", "SMITE TIME!", "HOLY MOLY!" };
				break;
			case "health":
				lines = new string[] { "MUCH BETTER", "GOOD AS NEW", "PATCHED UP" };
				break;
			case "nuke":
				lines = new string[] { "BIG RED BUTTON", "NUKE THEM ALL", "DOOMSDAY!" };
				break;
			case "bomb":
				lines = new string[] { "TICK TOCK", "KABOOM LATER", "HANDLE GENTLY" };
				break;
			case "shield":
				lines = new string[] { "BUBBLE WRAP!", "SAFETY FIRST", "TRY ME NOW" };
				break;
			case "killed":
				lines = new string[] { "ROADKILL!", "BACK TO HELL!", "NEXT!", "TOO EASY" };
				break;
			default:
				return;
		}
		
		string text = lines[UnityEngine.Random.Range(0, lines.Length)];
		
		//keep it on screen: left of the car on the right side of the road, else right of it
		int placement = 1;
		
		if (player._cplayerCarContainer.x > 0)
		{
			placement = 0;
		}
		
		// Both offset pairs are passed, (70, 70) and (-70, 70), together with placement.
		CSpeechBubble cspeechbubble = new CSpeechBubble(player, placement, text, _bubbleX, _bubbleY, -_bubbleX, _bubbleY);
		
		_cspeechbubbles.Add(cspeechbubble);
		_cspeechbubblesPlayers.Add(player);
		_container.AddChild(cspeechbubble);
	}
	
	public void CSpeechBubble_Update()
	{
		// Walks backwards so RemoveAt does not skip the next bubble; freeing the player entry lets
		// that player get a new bubble.
		for (int i = _cspeechbubbles.Count-1; i >= 0; i--)
		{
			CSpeechBubble cspeechbubble = _cspeechbubbles[i];
			
			if (cspeechbubble._remove)
			{
				_container.RemoveChild(cspeechbubble);
				_cspeechbubbles.RemoveAt(i);
				_cspeechbubblesPlayers.RemoveAt(i);
			}
		}
	}
}
