using System;
using System.Collections.Generic;
using UnityEngine;

//****************************************************************************
// Translations: one file a supported language, Resources/Languages/<extension>
//****************************************************************************
public class TextMgr
{
	public enum Language
	{
		English,
		French,
		Russian,
		Korean
	}

	public static Language[] SUPPORTED_LANGUAGES = { Language.English, Language.French };

	static readonly string[] EXTENSIONS = { "en", "fr", "ru", "ko" };
	static Dictionary<Language, Dictionary<string, string>> m_Texts = new Dictionary<Language, Dictionary<string, string>>();

	public static string GetExtension(Language _Lang)
	{
		return EXTENSIONS[(int)_Lang];
	}

	/// <summary>
	/// Languages written in the Latin alphabet; the others take the non-Latin fonts.
	/// </summary>
	public static bool IsLatinLanguage(Language _Lang)
	{
		return _Lang < Language.Russian;
	}

	/// <summary>
	/// The current language's text for _Key, formatted with _Args; a key the file lacks gives the key.
	/// </summary>
	public static string Get(string _Key, params object[] _Args)
	{
		Language aLang = PrefMgr.GetCurrentLanguage();
		Dictionary<string, string> aTexts;
		if (!m_Texts.TryGetValue(aLang, out aTexts))
		{
			TextAsset aFile = Resources.Load("Languages/" + GetExtension(aLang)) as TextAsset;
			aTexts = aFile == null ? new Dictionary<string, string>() : TranslationParser.parse(aFile.text);
			m_Texts[aLang] = aTexts;
		}
		string aText;
		if (!aTexts.TryGetValue(_Key, out aText))
		{
			return _Key;
		}
		return _Args.Length == 0 ? aText : String.Format(aText, _Args);
	}
}
