/*
 * Keeps the game's settings as static state and moves them to and from one JSON text stored under
 * the "Prefs" key. EnsureLoaded reads that text once, gives each field its stored value or a
 * default, and passes the volumes, game variant and level design on to the music and game-data
 * managers. SavePrefs writes the same keys back from the current state, and ClearAll deletes the
 * key and reloads, which brings back the defaults. The other members read or change the fields in
 * memory only, so a change lasts only if SavePrefs runs later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//****************************************************************************
// The game's settings and edition flags, kept in the prefs store under "Prefs"
//****************************************************************************
public class PrefMgr
{
	public enum Game
	{
		Opening,
		Dream
	}

	public enum EditorMode
	{
		Normal,
		Debug
	}

	public enum Screen
	{
		Normal,
		Small
	}

	// Expiry: the game runs only before this date, on the real clock.
	public static readonly DateTime StopDate = new DateTime(2026, 8, 1);

	// Edition
	public static bool m_ProdVersion = true;
	public static bool m_ShowVersion = false;
	const bool SCHOOL_VERSION = false;
	const bool DIPLOMA_AVAILABLE = true;
	const bool RATE_FEEDBACK_AVAILABLE = true;
	const bool PRACTICE_AVAILABLE = true;
	/// <summary>
	/// Sets the size of both slot arrays and the number of stored slot entries EnsureLoaded reads
	/// back.
	/// </summary>
	const int MAX_ALLOWED_PROFILES = 3;
	const string VERSION = "1.0.0";
	const string BUILD = "1";

	// Game variant and its scenes
	public static Game m_Game = Game.Opening;
	public static string m_Game_MenuChapitre = "ScMenuChap";
	public static string m_Game_MenuChapPractice = "ScMenuChap";
	public static string m_Game_Suffix = "";

	// Cards and screen
	public static float m_CardSize = 80f;
	public static float m_CardFingerDistY = 60f;
	public static float m_CardZoomFactor = 1.2f;
	public static bool m_ShowRadarWhenWrong = true;
	public static Screen m_Screen = Screen.Normal;
	public static EditorMode m_EditorMode = EditorMode.Normal;

	// Avatar slots
	public static string[] m_ASlotAvatarName = new string[MAX_ALLOWED_PROFILES];
	public static int[] m_ASlotAvatarTexNum = new int[MAX_ALLOWED_PROFILES];
	public static int m_SlotSelected = 0;
	public static int m_SlotToSave = 0;

	static TextMgr.Language m_Language = TextMgr.Language.English;
	static bool m_ShowTuto = true;
	static bool m_ShowDebug = false;
	static bool m_PracticeOpen = false;
	/// <summary>
	/// Lets EnsureLoaded read the store once; ClearAll resets it to force another read.
	/// </summary>
	static bool m_Loaded = false;

//****************************************************************************
// Load and save
//****************************************************************************
	public static void EnsureLoaded()
	{
		if (m_Loaded)
		{
			return;
		}
		// The flag is set before decoding, so if decoding throws, later calls still return early
		// and do not try again.
		m_Loaded = true;
		JSONRequest aPrefs = new JSONRequest((Dictionary<string, object>)MiniJSON.Json.Deserialize(PreviewLabs.PlayerPrefs.GetString("Prefs")));
		m_Language = aPrefs.DecodeOptionalEnum("Language", TextMgr.Language.English);
		GOMusicMgr.m_MusicVol = aPrefs.OptionalFloatField("MusicVol", GOMusicMgr.m_MusicVol);
		GOMusicMgr.m_SoundEffectVol = aPrefs.OptionalFloatField("SoundVol", GOMusicMgr.m_SoundEffectVol);
		m_ShowTuto = aPrefs.DecodeOptionalBool("ShowTuto", true);
		m_ShowDebug = aPrefs.DecodeOptionalBool("ShowDebug", false);
		m_EditorMode = aPrefs.DecodeOptionalEnum("EditorMode", EditorMode.Normal);
		// Goes through SetGame rather than assigning m_Game, so the chapter menu scene names
		// follow the stored variant.
		SetGame(aPrefs.DecodeOptionalEnum("Game", Game.Opening));
		m_PracticeOpen = aPrefs.DecodeOptionalBool("PracticeOpen", false);
		// Both the selected slot and the slot to save start at the stored "Slot" value.
		m_SlotSelected = m_SlotToSave = aPrefs.OptionalIntField("Slot", 0);
		List<object> aNames = aPrefs.OptionalField("SlotNames", new List<object>()) as List<object>;
		List<object> aTexNums = aPrefs.OptionalField("SlotTexNums", new List<object>()) as List<object>;
		// Stored lists may be shorter than the slot count; missing entries become a null name and
		// texture 0. For example, with two stored names and three slots, slot 2 gets null.
		for (int i = 0; i < MAX_ALLOWED_PROFILES; i++)
		{
			m_ASlotAvatarName[i] = i < aNames.Count ? (string)aNames[i] : null;
			// Convert.ToInt32 accepts whatever numeric type the JSON decoder returns for an
			// element.
			m_ASlotAvatarTexNum[i] = i < aTexNums.Count ? Convert.ToInt32(aTexNums[i]) : 0;
		}
		GameDataMgr.Instance.SetLevelDesignOrDefault(aPrefs.DecodeOptionalString("LevelDesign", "AppDB2"));
	}

	public static void SavePrefs()
	{
		// The keys match those EnsureLoaded reads. "Slot" takes m_SlotToSave rather than
		// m_SlotSelected, and the next load gives that value to both fields.
		Dictionary<string, object> aPrefs = new Dictionary<string, object>
		{
			{ "Language", m_Language.ToString() },
			{ "MusicVol", GOMusicMgr.m_MusicVol },
			{ "SoundVol", GOMusicMgr.m_SoundEffectVol },
			{ "ShowTuto", m_ShowTuto },
			{ "ShowDebug", m_ShowDebug },
			{ "EditorMode", m_EditorMode.ToString() },
			{ "Game", m_Game.ToString() },
			{ "PracticeOpen", m_PracticeOpen },
			{ "Slot", m_SlotToSave },
			{ "SlotNames", new List<string>(m_ASlotAvatarName) },
			{ "SlotTexNums", new List<int>(m_ASlotAvatarTexNum) },
			{ "LevelDesign", GameDataMgr.Instance.SelectedLevelDesignLoaderKey() }
		};
		PreviewLabs.PlayerPrefs.SetString("Prefs", MiniJSON.Json.Serialize(aPrefs, false));
		// Setting the string does not write to storage by itself; this call does.
		PreviewLabs.PlayerPrefs.Save();
	}

	/// <summary>
	/// Forgets the stored settings: the defaults are read back on the next EnsureLoaded.
	/// </summary>
	public static void ClearAll()
	{
		PreviewLabs.PlayerPrefs.DeleteKey("Prefs");
		PreviewLabs.PlayerPrefs.Save();
		// Clearing the flag is what makes the next EnsureLoaded decode again instead of returning
		// early.
		m_Loaded = false;
		EnsureLoaded();
	}

	/// <summary>
	/// The profile the game server sends becomes the first slot's player; null when it has none.
	/// </summary>
	public static void LoadRemotePrefs(UserGameStatus _Ugs)
	{
		if (_Ugs == null)
		{
			return;
		}
		m_Language = LanguageUtil.StringToLanguage(_Ugs.language, m_Language);
		PlPlayerMgr.SavePlayerFromRemote(_Ugs.status, _Ugs.avatar);
		PlPlayerMgr.SetCurrentLevelDesign();
		// Slot 0 takes the server's avatar and becomes both the selected slot and the slot to
		// save. The result is written to the store at once.
		m_ASlotAvatarName[0] = _Ugs.avatar.m_Name;
		m_ASlotAvatarTexNum[0] = _Ugs.avatar.m_TexNum;
		m_SlotSelected = m_SlotToSave = 0;
		SavePrefs();
	}

//****************************************************************************
// Expiry and edition
//****************************************************************************
	public static bool GameCanRunNow()
	{
		// Compares the device's local clock with StopDate.
		return DateTime.Now < StopDate;
	}

	public static bool IsProdVersion() { return m_ProdVersion; }
	public static bool IsSchoolVersion() { return SCHOOL_VERSION; }
	public static bool IsDiplomaAvailable() { return DIPLOMA_AVAILABLE; }
	public static bool IsRateFeedbackAvailable() { return RATE_FEEDBACK_AVAILABLE; }
	public static bool IsPracticeAvailable() { return PRACTICE_AVAILABLE; }
	public static int GetMaxAllowedProfiles() { return MAX_ALLOWED_PROFILES; }
	public static string GetFullVersionNumber() { return VERSION + "." + BUILD; }
	public static string GetFullDisplayVersionNumber() { return VERSION + " (" + BUILD + ")"; }

	public static void OpenPractice()
	{
		// Changes memory only; the flag is stored only when SavePrefs next runs.
		m_PracticeOpen = true;
	}

//****************************************************************************
// Settings
//****************************************************************************
	public static TextMgr.Language GetCurrentLanguage() { return m_Language; }

	public static void SetCurrentLanguage(TextMgr.Language _Lang) { m_Language = _Lang; }

	public static void NextLanguage()
	{
		// If the current language is not in the list, IndexOf returns -1, and (-1 + 1) % n selects
		// the first language. From the last language, the index wraps back to 0.
		int aIdx = Array.IndexOf(TextMgr.SUPPORTED_LANGUAGES, m_Language);
		m_Language = TextMgr.SUPPORTED_LANGUAGES[(aIdx + 1) % TextMgr.SUPPORTED_LANGUAGES.Length];
	}

	public static bool GetShowTuto() { return m_ShowTuto; }
	public static void ToggleShowTuto() { m_ShowTuto = !m_ShowTuto; }
	public static bool GetShowDebug() { return m_ShowDebug; }
	public static void ToggleDebug() { m_ShowDebug = !m_ShowDebug; }
	public static EditorMode GetEditorMode() { return m_EditorMode; }

	/// <summary>
	/// The game variant, with the names of its chapter menu scenes.
	/// </summary>
	public static void SetGame(Game _Game)
	{
		m_Game = _Game;
		// Both chapter menu names get the same scene, so the practice menu and the main chapter
		// menu are always one scene.
		m_Game_MenuChapitre = m_Game_MenuChapPractice = _Game == Game.Dream ? "ScMenuChap_DB2" : "ScMenuChap";
	}

//****************************************************************************
// Level design
//****************************************************************************
	public static string GetSelectedLevelDesignLoaderKey() { return GameDataMgr.Instance.SelectedLevelDesignLoaderKey(); }
	// Each switch takes the player's progress along, so the menus and the play scene read and
	// keep the progress of the level design being played.
	public static void ToggleLevelDesign() { GameDataMgr.Instance.NextLevelDesign(); PlPlayerMgr.SetCurrentLevelDesign(); }
	public static void TogglePlayLevelDesign() { GameDataMgr.Instance.SwitchToDefault(); PlPlayerMgr.SetCurrentLevelDesign(); }
	public static void TogglePracticeLevelDesign() { GameDataMgr.Instance.SwitchToPractice(); PlPlayerMgr.SetCurrentLevelDesign(); }
}
