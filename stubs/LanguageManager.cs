// Stand-in for SmartLocalization's LanguageManager (not rebuilt): the texts of one language, read from a plain
// language file shipped under Resources/Languages/<code> (one `key=value` a line). English is loaded first.
using System;
using System.Collections.Generic;
using System.Globalization;

public class LanguageManager
{
	private const string DefaultLanguage = "en";

	private static LanguageManager _instance;

	private Dictionary<string, string> _texts = new Dictionary<string, string>();

	public static LanguageManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new LanguageManager();
				_instance.ChangeLanguage(DefaultLanguage);
			}
			return _instance;
		}
	}

	// The text for the key in the current language; the key itself when the language has no such text
	public string GetTextValue(string key)
	{
		string text;
		if (key != null && _texts.TryGetValue(key, out text))
		{
			return text;
		}
		return key ?? "";
	}

	// Switches to that language if its file exists; otherwise keeps the current one
	public void ChangeLanguage(string languageCode)
	{
		UnityEngine.TextAsset file = LoadFile(languageCode);
		if (file == null)
		{
			UnityEngine.Debug.Log("LanguageManager: no language file for '" + languageCode + "'");
			return;
		}
		_texts = Parse(file.text);
	}

	public bool IsLanguageSupported(string languageCode)
	{
		return LoadFile(languageCode) != null;
	}

	// The two-letter code of the system's language, "en" when it has none
	public string GetSystemLanguage()
	{
		string code = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
		if (string.IsNullOrEmpty(code) || CultureInfo.CurrentCulture.Equals(CultureInfo.InvariantCulture))
		{
			return DefaultLanguage;
		}
		return code;
	}

	private static UnityEngine.TextAsset LoadFile(string languageCode)
	{
		if (string.IsNullOrEmpty(languageCode))
		{
			return null;
		}
		// A code is letters with an optional region ("en", "pt-BR"), never a path
		for (int i = 0; i < languageCode.Length; i++)
		{
			char c = languageCode[i];
			if (!char.IsLetter(c) && c != '-' && c != '_')
			{
				return null;
			}
		}
		return UnityEngine.Resources.Load("Languages/" + languageCode) as UnityEngine.TextAsset;
	}

	// `key=value` a line; blank lines and lines starting with # are skipped
	private static Dictionary<string, string> Parse(string text)
	{
		Dictionary<string, string> texts = new Dictionary<string, string>();
		string[] lines = (text ?? "").TrimStart('\uFEFF').Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string line = lines[i].Trim();
			int equals = line.IndexOf('=');
			if (line.Length == 0 || line[0] == '#' || equals <= 0)
			{
				continue;
			}
			texts[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
		}
		return texts;
	}
}
