/*
 * Drives whole scenes end to end. It checks the start-up chain from Init, the options screen's
 * return and saved settings, the share URL built for the feed dialog, the FPS counter in
 * non-production builds, small-screen detection, and prefs loading in the test scene. Tests that
 * change static flags or the screen size restore them in a finally block.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SceneTests : GameTest
{
	[Fact]
	public void TheGameStartsAndStopsOnTheExpiredScreen()
	{
		Engine.LoadScene("Init");
		// 100 frames let Init run through the intro and finish on the expired screen, and the
		// intro's m_WasAwaken flag shows it ran.
		Engine.Frames(100);
		Assert.Equal("ScGameExpired", Engine.LoadedLevel);
		Assert.True(ScIntro.m_WasAwaken);
	}

	[Fact]
	public void OptionsGoBackWhereTheyWereOpenedAndKeepTheSettings()
	{
		// The Intro names itself as the scene to go back to before it opens the options.
		typeof(ScBase).GetField("m_SceneToLoadBackOnReturn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, "Intro");
		Engine.LoadScene("ScOption");
		Engine.Frames(2);
		Assert.Contains(Engine.ScreenLines(), l => l.StartsWith("guitext MusicTxt \"Music\""));

		// These two clicks lower the music one step, from 1 to 0.9, and switch the text to French.
		// The back button then returns to Intro after the 40-frame transition, and the saved prefs
		// JSON holds the new volume.
		Click(460, 460);
		Click(537, 166);
		Assert.Equal(0.9f, GOMusicMgr.m_MusicVol, 3);
		Assert.Contains(Engine.ScreenLines(), l => l.StartsWith("guitext MusicTxt \"Musique\""));
		Click(48, 48);
		Engine.Frames(40);
		Assert.Equal("Intro", Engine.LoadedLevel);
		Assert.Contains("\"MusicVol\":0.9", PreviewLabs.PlayerPrefs.GetString("Prefs"));

		// The next start, on the same data.
		Engine.Reset();
		// The language, volume, m_IsCreated and m_Loaded are reset to imitate a cold start, so "9"
		// (the volume in tenths) and the French label can only come from saved prefs.
		GOAllMgr.m_IsCreated = false;
		PrefMgr.SetCurrentLanguage(TextMgr.Language.English);
		GOMusicMgr.AddMusicVol(1f);
		typeof(PrefMgr).GetField("m_Loaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		Engine.LoadScene("ScOption");
		Engine.Frames(2);
		Assert.Contains(Engine.ScreenLines(), l => l.StartsWith("guitext MusicVal \"9\""));
		Assert.Contains(Engine.ScreenLines(), l => l.StartsWith("guitext MusicTxt \"Musique\""));
		// Puts the volume back to full for later tests.
		GOMusicMgr.AddMusicVol(1f);
	}

	[Fact]
	public void FacebookShareOpensTheFeedDialog()
	{
		List<string> aLogs = new List<string>();
		// The log callback collects the "OpenURL:" line. In the expected URL each parameter is
		// form-encoded: ':' becomes %3A, '/' becomes %2F and spaces become '+'.
		Application.RegisterLogCallback((c, s, t) => aLogs.Add(c));
		Assert.True(VALROVIA.Facebook.CanFeatureFacebookShare());
		VALROVIA.Facebook.OpenFacebookShare("42", "http://play.example/", "http://play.example/p.png", "My game", "Chapter 2", "I won", "http://play.example/done");
		Assert.Contains("OpenURL: https://www.facebook.com/dialog/feed?app_id=42&link=http%3A%2F%2Fplay.example%2F&picture=http%3A%2F%2Fplay.example%2Fp.png&name=My+game&caption=Chapter+2&description=I+won&redirect_uri=http%3A%2F%2Fplay.example%2Fdone", aLogs);
	}

	[Fact]
	public void WorkBuildsCountFramesPerSecond()
	{
		// The counter runs only when m_ProdVersion is false. After 30 frames its text ends in "
		// fps".
		PrefMgr.m_ProdVersion = false;
		try
		{
			GameObject aGO = new GameObject("FPS");
			GUIText aText = aGO.AddComponent<GUIText>();
			aGO.AddComponent<FPSCounter>();
			Engine.Frames(30);
			Assert.EndsWith(" fps", aText.text);
		}
		finally
		{
			PrefMgr.m_ProdVersion = true;
		}
	}

	[Fact]
	public void SmallScreensAreToldByTheirSizeInInches()
	{
		try
		{
			// The default 1024x768 screen is not judged small, while 400x300 is.
			Assert.False(HardwareUtil.isSmallMobileDevice());
			Engine.SetScreenSize(400, 300);
			Assert.True(HardwareUtil.isSmallMobileDevice());
		}
		finally
		{
			Engine.SetScreenSize(1024, 768);
		}
	}

	[Fact]
	public void TheTestSceneLoadsTheSavedSettings()
	{
		PrefMgr.SetCurrentLanguage(TextMgr.Language.French);
		PrefMgr.SavePrefs();
		PrefMgr.SetCurrentLanguage(TextMgr.Language.English);
		// m_Loaded is cleared as in PrefsTests, so loading ScTestScene is what brings the saved
		// French back.
		typeof(PrefMgr).GetField("m_Loaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		Engine.LoadScene("ScTestScene");
		Engine.Frames(1);
		Assert.Equal(TextMgr.Language.French, PrefMgr.GetCurrentLanguage());
	}
}
