// Replacement for the SmartLocalization runtime, written from this game's calls: the current language's texts
// come from one plain file per language, src/Resources/Localization/<code>.txt, with one key=value a line.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

	public class LanguageManager
	{
		static LanguageManager instance;
		Dictionary<string, string> texts = new Dictionary<string, string>();

		public event ChangeLanguageEventHandler OnChangeLanguage;

		public static LanguageManager Instance { get { return instance ?? (instance = new LanguageManager()); } }
		public static bool HasInstance { get { return instance != null; } }
		internal static void Reset() { instance = null; }

		LanguageManager()
		{
			Load("en");
		}

		public void ChangeLanguage(string languageCode)
		{
			if (Load(languageCode) && OnChangeLanguage != null) OnChangeLanguage(this);
		}

		public string GetTextValue(string key)
		{
			string value;
			return texts.TryGetValue(key, out value) ? value : null;
		}

		bool Load(string languageCode)
		{
			TextAsset file = Resources.Load("Localization/" + languageCode, typeof(TextAsset)) as TextAsset;
			if (file == null)
			{
				Debug.LogWarning("no texts for language " + languageCode);
				return false;
			}
			texts = new Dictionary<string, string>();
			StringReader reader = new StringReader(file.text);
			for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
			{
				int eq = line.IndexOf('=');
				if (eq > 0) texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
			return true;
		}
	}
}
