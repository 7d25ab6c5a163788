// Stand-in for Futile (2D framework; drawing not rebuilt, scene graph kept): FSoundManager. Sound is a device
// and nothing is played: it keeps what would play, the music's name, and the mutes.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FSoundManager
{
	// The music playing ("" if none); it is heard only while isMusicMuted is false.
	public static string musicName = string.Empty;
	public static bool isSoundMuted;
	public static bool isMusicMuted;

	// Every sound that would have played, in order.
	public static List<string> soundsPlayed = new List<string>();

	public static void PlaySound(string resourceName, float volume = 1f)
	{
		if (!isSoundMuted)
		{
			soundsPlayed.Add(resourceName);
		}
	}

	// Replaces the music; kept while muted, so that it is heard again on UnMuteMusic.
	public static void PlayMusic(string resourceName, float volume)
	{
		musicName = resourceName != null ? resourceName : string.Empty;
	}

	// A sound that loops in the player's slot until stopped.
	public static void PlayLoop(int player, string resourceName, float volume, int slot)
	{
	}

	public static void StopLoop(int player, int slot)
	{
	}

	public static void StopLoopAll()
	{
	}

	public static void MuteSound()
	{
		isSoundMuted = true;
	}

	public static void UnMuteSound()
	{
		isSoundMuted = false;
	}

	public static void MuteMusic()
	{
		isMusicMuted = true;
	}

	public static void UnMuteMusic()
	{
		isMusicMuted = false;
	}
}
