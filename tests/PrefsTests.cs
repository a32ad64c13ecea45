/*
 * Checks PrefMgr behaviour. The expired screen shows the stop date, settings survive a SavePrefs
 * followed by a reload, and the level-design toggles choose the loader key that resources are read
 * through. TextTests checks that an AutoMultiligual component rewrites its TextMesh one frame
 * after the language changes.
 */
using UnityEngine;
using Xunit;

public class PrefsTests : GameTest
{
	[Fact]
	public void ExpiredSceneShowsTheStopDate()
	{
		Engine.LoadScene("ScGameExpired");
		Engine.Frames(2);
		// "D" is .NET's long date pattern for the current culture, so the scene must use that same
		// format.
		Assert.Contains(Engine.ScreenLines(), l => l.StartsWith("guitext StopDate \"" + PrefMgr.StopDate.ToString("D") + "\""));
	}

	[Fact]
	public void SettingsAreSavedAndReadBack()
	{
		PrefMgr.SetCurrentLanguage(TextMgr.Language.French);
		PrefMgr.ToggleShowTuto();
		PrefMgr.SetGame(PrefMgr.Game.Dream);
		PrefMgr.m_ASlotAvatarName[1] = "Ann";
		PrefMgr.m_ASlotAvatarTexNum[1] = 4;
		// The slot set in m_SlotToSave is expected to come back as m_SlotSelected.
		PrefMgr.m_SlotToSave = 1;
		GOMusicMgr.AddMusicVol(-0.5f);
		PrefMgr.SavePrefs();
		PrefMgr.SetCurrentLanguage(TextMgr.Language.English);
		// The private static m_Loaded flag is cleared by reflection so that EnsureLoaded reads the
		// saved prefs again. The French it returns must then override the English set just before.
		typeof(PrefMgr).GetField("m_Loaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);

		PrefMgr.EnsureLoaded();
		Assert.Equal(TextMgr.Language.French, PrefMgr.GetCurrentLanguage());
		Assert.False(PrefMgr.GetShowTuto());
		Assert.Equal("ScMenuChap_DB2", PrefMgr.m_Game_MenuChapitre);
		Assert.Equal("Ann", PrefMgr.m_ASlotAvatarName[1]);
		Assert.Equal(4, PrefMgr.m_ASlotAvatarTexNum[1]);
		Assert.Equal(1, PrefMgr.m_SlotSelected);
		// The volume starts at 1, so adding -0.5 gives 0.5. ClearAll returns the language to
		// English and the game to Opening, and the last AddMusicVol(1f) raises the volume again
		// for later tests.
		Assert.Equal(0.5f, GOMusicMgr.m_MusicVol, 3);

		PrefMgr.ClearAll();
		Assert.Equal(TextMgr.Language.English, PrefMgr.GetCurrentLanguage());
		Assert.Equal(PrefMgr.Game.Opening, PrefMgr.m_Game);
		GOMusicMgr.AddMusicVol(1f);
	}

	[Fact]
	public void LevelDesignTogglesPickTheResourceFolders()
	{
		// The default key is AppDB2, and the practice toggle gives Practice, whose chapter
		// background text names Chapter1. The play and level-design toggles leave Practice in
		// place, a second level-design toggle gives AppStore, and ClearAll returns to AppDB2 even
		// after a save.
		Assert.Equal("AppDB2", PrefMgr.GetSelectedLevelDesignLoaderKey());
		PrefMgr.TogglePracticeLevelDesign();
		Assert.Equal("Practice", PrefMgr.GetSelectedLevelDesignLoaderKey());
		Assert.Contains("Chapter1", GameDataMgr.Instance.ReadChapterBkText());
		PrefMgr.TogglePlayLevelDesign();
		PrefMgr.ToggleLevelDesign();
		Assert.Equal("Practice", PrefMgr.GetSelectedLevelDesignLoaderKey());
		PrefMgr.ToggleLevelDesign();
		Assert.Equal("AppStore", PrefMgr.GetSelectedLevelDesignLoaderKey());
		PrefMgr.SavePrefs();
		PrefMgr.ClearAll();
		Assert.Equal("AppDB2", PrefMgr.GetSelectedLevelDesignLoaderKey());
	}
}

public class TextTests : GameTest
{
	[Fact]
	public void TextMeshesFollowTheLanguage()
	{
		GameObject aGO = new GameObject("Label");
		TextMesh aMesh = aGO.AddComponent<TextMesh>();
		AutoMultiligual aAuto = aGO.AddComponent<AutoMultiligual>();
		// The key is "Play" with at most 20 characters per line. One frame after switching to
		// French, the mesh shows the French text.
		aAuto.Key = "Play";
		aAuto.NbrMaxCharPerLine = 20;
		Engine.Frames(1);
		Assert.Equal("Play", aMesh.text);
		PrefMgr.SetCurrentLanguage(TextMgr.Language.French);
		Engine.Frames(1);
		Assert.Equal("Jouer", aMesh.text);
	}
}
