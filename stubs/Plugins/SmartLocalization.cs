// Stand-in for the SmartLocalization plug-in (namespace SmartLocalization): the language manager that
// hands the scripts their texts. Each language is Resources/Localization/<code>.json beside the program,
// a flat JSON object key -> text. English ("en") is loaded when the manager is first reached.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace SmartLocalization
{
	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

	/// <summary>The culture (language) whose texts are loaded.</summary>
	public class SmartCultureInfo
	{
		public string languageCode;

		public SmartCultureInfo(string languageCode)
		{
			this.languageCode = languageCode;
		}
	}

	/// <summary>
	/// Plain object, not a scene object: it lives for the whole run, so SetDontDestroyOnLoad only makes
	/// sure it exists.
	/// </summary>
	public class LanguageManager
	{
		public const string DefaultLanguage = "en";

		private static LanguageManager instance;

		private Dictionary<string, string> texts = new Dictionary<string, string>();
		private SmartCultureInfo currentCulture;

		public event ChangeLanguageEventHandler OnChangeLanguage;

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new LanguageManager();
				}
				return instance;
			}
		}

		public static bool HasInstance
		{
			get { return instance != null; }
		}

		public static void SetDontDestroyOnLoad()
		{
			LanguageManager unused = Instance;
		}

		private LanguageManager()
		{
			Dictionary<string, string> loaded = Load(DefaultLanguage);
			if (loaded == null)
			{
				Debug.Log("LanguageManager: no texts for \"" + DefaultLanguage + "\", keys are shown as they are");
				loaded = new Dictionary<string, string>();
			}
			texts = loaded;
			currentCulture = new SmartCultureInfo(DefaultLanguage);
		}

		public SmartCultureInfo CurrentlyLoadedCulture
		{
			get { return currentCulture; }
		}

		/// <summary>The text for the key in the loaded language; the key itself when the language lacks it.</summary>
		public string GetTextValue(string key)
		{
			string text;
			if (key != null && texts.TryGetValue(key, out text) && text != null)
			{
				return text;
			}
			return key;
		}

		/// <summary>Loads the language and raises OnChangeLanguage; a language without a file keeps the loaded one.</summary>
		public void ChangeLanguage(string languageCode)
		{
			Dictionary<string, string> loaded = Load(languageCode);
			if (loaded == null)
			{
				Debug.Log("LanguageManager: no texts for \"" + languageCode + "\", keeping \"" + currentCulture.languageCode + "\"");
				return;
			}
			texts = loaded;
			currentCulture = new SmartCultureInfo(languageCode);
			if (OnChangeLanguage != null)
			{
				OnChangeLanguage(this);
			}
		}

		public static string LanguageFile(string languageCode)
		{
			return Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", languageCode + ".json");
		}

		private static Dictionary<string, string> Load(string languageCode)
		{
			if (string.IsNullOrEmpty(languageCode) || languageCode.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
			{
				return null;
			}
			string path = LanguageFile(languageCode);
			if (!File.Exists(path))
			{
				return null;
			}
			try
			{
				return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
			}
			catch (JsonException e)
			{
				Debug.Log("LanguageManager: " + path + " is not a flat JSON object of texts: " + e.Message);
				return null;
			}
		}
	}
}
