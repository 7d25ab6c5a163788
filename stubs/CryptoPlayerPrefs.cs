// Stand-in for CryptoPlayerPrefs (the ZKW plug-in, not rebuilt): int values kept in UnityEngine.PlayerPrefs under their
// own keys, but encoded rather than in plain text. Each value and a check number are XORed with bytes derived from the
// key's name and written as Base64, so a value copied to another key or edited by hand reads 0.
using System;

public static class CryptoPlayerPrefs
{
	private const uint Salt = 0x5A17C0DEu;

	public static bool HasKey(string key)
	{
		return UnityEngine.PlayerPrefs.HasKey(key);
	}

	// The decoded value; 0 when the key is missing or its value does not check out
	public static int GetInt(string key)
	{
		if (!UnityEngine.PlayerPrefs.HasKey(key))
		{
			return 0;
		}
		int value;
		return Decode(key, UnityEngine.PlayerPrefs.GetString(key), out value) ? value : 0;
	}

	public static void SetInt(string key, int value)
	{
		UnityEngine.PlayerPrefs.SetString(key, Encode(key, value));
	}

	public static void Save()
	{
		UnityEngine.PlayerPrefs.Save();
	}

	private static string Encode(string key, int value)
	{
		byte[] data = new byte[8];
		WriteUInt(data, 0, (uint)value);
		WriteUInt(data, 4, Check(key, (uint)value));
		Scramble(key, data);
		return Convert.ToBase64String(data);
	}

	private static bool Decode(string key, string encoded, out int value)
	{
		value = 0;
		byte[] data;
		try
		{
			data = Convert.FromBase64String(encoded ?? "");
		}
		catch (FormatException)
		{
			return false;
		}
		if (data.Length != 8)
		{
			return false;
		}
		Scramble(key, data);
		uint raw = ReadUInt(data, 0);
		if (ReadUInt(data, 4) != Check(key, raw))
		{
			return false;
		}
		value = (int)raw;
		return true;
	}

	// XOR with a stream of bytes seeded by the key's name (applying it twice gives the data back)
	private static void Scramble(string key, byte[] data)
	{
		uint state = Hash(key, Salt);
		for (int i = 0; i < data.Length; i++)
		{
			state ^= state << 13;
			state ^= state >> 17;
			state ^= state << 5;
			data[i] ^= (byte)(state >> 24);
		}
	}

	private static uint Check(string key, uint value)
	{
		uint hash = Hash(key, Salt ^ 0xFFFFFFFFu);
		for (int shift = 0; shift < 32; shift += 8)
		{
			hash ^= (value >> shift) & 0xFFu;
			hash *= 16777619u;
		}
		return hash;
	}

	// FNV-1a over the key's characters, never 0 (the byte stream needs a non-zero seed)
	private static uint Hash(string key, uint seed)
	{
		uint hash = 2166136261u ^ seed;
		string text = key ?? "";
		for (int i = 0; i < text.Length; i++)
		{
			hash ^= text[i];
			hash *= 16777619u;
		}
		return hash == 0u ? 1u : hash;
	}

	private static void WriteUInt(byte[] data, int offset, uint value)
	{
		for (int i = 0; i < 4; i++)
		{
			data[offset + i] = (byte)(value >> (8 * i));
		}
	}

	private static uint ReadUInt(byte[] data, int offset)
	{
		uint value = 0u;
		for (int i = 0; i < 4; i++)
		{
			value |= (uint)data[offset + i] << (8 * i);
		}
		return value;
	}
}
