// Stand-in for Unity's UnityEngine (engine not rebuilt): PlayerPrefs, int/float/string values by key,
// kept in memory and in a text file under the user's home folder (loaded on first use, written by Save).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.Ordinal);
		private static bool _loaded;

		private static string FilePath
		{
			// Unity on Linux keeps prefs as XML in a file named prefs in this folder; this stub
			// writes its own tab-separated prefs.txt instead, so neither can read the other's
			// file.
			get { return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile, Environment.SpecialFolderOption.DoNotVerify) + "/.config/unity3d/ZenroNia/DriveToHell/prefs.txt"; }
		}

		public static bool HasKey(string key)
		{
			Load();
			return _values.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			Load();
			object value;
			return _values.TryGetValue(key, out value) && value is int i ? i : 0;
		}

		public static float GetFloat(string key)
		{
			Load();
			object value;
			return _values.TryGetValue(key, out value) && value is float f ? f : 0f;
		}

		public static string GetString(string key)
		{
			Load();
			object value;
			return _values.TryGetValue(key, out value) && value is string s ? s : "";
		}

		public static void SetInt(string key, int value)
		{
			Load();
			_values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Load();
			_values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Load();
			_values[key] = value ?? "";
		}

		public static void DeleteAll()
		{
			_loaded = true;
			_values.Clear();
		}

		// One line per key: type<TAB>key<TAB>value, key and value escaped.
		public static void Save()
		{
			// Unity also writes prefs to disk when the application quits; in this stub nothing
			// reaches the file unless Save is called.
			Load();
			List<string> keys = new List<string>(_values.Keys);
			keys.Sort(StringComparer.Ordinal);
			StringBuilder sb = new StringBuilder();
			foreach (string key in keys)
			{
				object value = _values[key];
				string type;
				string text;
				if (value is int i)
				{
					type = "int";
					text = i.ToString(CultureInfo.InvariantCulture);
				}
				else if (value is float f)
				{
					type = "float";
					text = f.ToString("R", CultureInfo.InvariantCulture);
				}
				else
				{
					type = "string";
					text = (string)value;
				}
				sb.Append(type).Append('\t').Append(Escape(key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, sb.ToString());
		}

		private static void Load()
		{
			if (_loaded)
			{
				return;
			}
			_loaded = true;
			string path = FilePath;
			if (!File.Exists(path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Unescape(parts[1]);
				string text = Unescape(parts[2]);
				switch (parts[0])
				{
					case "int":
						int i;
						if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
						{
							_values[key] = i;
						}
						break;
					case "float":
						float f;
						if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
						{
							_values[key] = f;
						}
						break;
					case "string":
						_values[key] = text;
						break;
				}
			}
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					i++;
					switch (s[i])
					{
						case 't': sb.Append('\t'); break;
						case 'n': sb.Append('\n'); break;
						case 'r': sb.Append('\r'); break;
						default: sb.Append(s[i]); break;
					}
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}
}
