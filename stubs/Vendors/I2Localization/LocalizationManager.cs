// Stands in for I2 Localization's LocalizationManager (I2.Loc): languages and terms read from Resources/I2Terms.txt.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// The terms file is tab separated: a header "Key" then one column per language (the first is
	/// the fallback), then one line per term. The chosen language is kept in PlayerPrefs, as I2 does.
	/// </summary>
	public static class LocalizationManager
	{
		private const string _TERMS_FILE = "I2Terms";
		private const string _PREF_LANGUAGE = "I2 Language";

		private static List<string> _languages;
		private static Dictionary<string, string[]> _terms;

		/// <summary>
		/// Setting a language the terms file does not list leaves the current one.
		/// </summary>
		public static string CurrentLanguage
		{
			get
			{
				Load();
				string saved = PlayerPrefs.GetString(_PREF_LANGUAGE, string.Empty);
				if (_languages.Contains(saved))
				{
					return saved;
				}
				return _languages.Count > 0 ? _languages[0] : string.Empty;
			}
			set
			{
				Load();
				if (!_languages.Contains(value))
				{
					return;
				}
				PlayerPrefs.SetString(_PREF_LANGUAGE, value);
			}
		}

		public static List<string> GetAllLanguages()
		{
			Load();
			return new List<string>(_languages);
		}

		internal static string GetTermTranslation(string term)
		{
			Load();
			string[] texts;
			if (term == null || !_terms.TryGetValue(term, out texts))
			{
				return null;
			}
			int index = _languages.IndexOf(CurrentLanguage);
			if (index >= 0 && index < texts.Length && texts[index].Length > 0)
			{
				return texts[index];
			}
			return texts.Length > 0 ? texts[0] : string.Empty;
		}

		private static void Load()
		{
			if (_terms != null)
			{
				return;
			}
			_languages = new List<string>();
			_terms = new Dictionary<string, string[]>();

			TextAsset file = Resources.Load<TextAsset>(_TERMS_FILE);
			if (file == null)
			{
				return;
			}
			string[] lines = file.text.Replace("\r", string.Empty).Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i].Length == 0)
				{
					continue;
				}
				string[] columns = lines[i].Split('\t');
				if (_languages.Count == 0 && columns[0] == "Key")
				{
					for (int c = 1; c < columns.Length; c++)
					{
						_languages.Add(columns[c]);
					}
					continue;
				}
				string[] texts = new string[columns.Length - 1];
				for (int c = 1; c < columns.Length; c++)
				{
					texts[c - 1] = columns[c].Replace("\\n", "\n");
				}
				_terms[columns[0]] = texts;
			}
		}
	}
}
