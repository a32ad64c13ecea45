/*
 * Drives the game's shared managers after GameTest's StartManagers and checks their visible
 * results: screen ratio and font choice, the rate-app popup and its saved answer, reminders
 * scheduled on application pause, error-report payloads and the debug overlay. Several tests write
 * files under m_DataPath and then call Engine.Reset, so a value checked afterwards can only have
 * been read back from disk. Tests that change the screen size restore 1024x768 in a finally block,
 * so later tests start from the same screen.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.CrashLog;
using VALROVIA;
using VALROVIA.CrashLog;
using Xunit;

public class ManagerTests : GameTest
{
	[Fact]
	public void ScreenRatioAndFontSizeFollowTheScreen()
	{
		try
		{
			// 1280x720 is 16:9, so the ratio must be W16H9, and the iPad-sized reference screen
			// keeps width 1024 at the same proportion: 1024x576.
			Engine.SetScreenSize(1280, 720);
			StartManagers();
			Assert.Equal(ScreenMgr.RATIO.W16H9, ScreenMgr.m_Ratio);
			Assert.Equal(new Vector2(1024, 576), GUIUtil.IpadScreen);
			// Switching the language to Korean changes the source array from m_SkinTitle to
			// m_SkinKorean, while the requested size index stays at 1.
			Assert.Same(FontMgr.m_Inst.m_SkinTitle[1], FontMgr.GetFont(FontMgr.Type.Title, 1));
			PrefMgr.SetCurrentLanguage(TextMgr.Language.Korean);
			Assert.Same(FontMgr.m_Inst.m_SkinKorean[1], FontMgr.GetFont(FontMgr.Type.Title, 1));
			// 2048x1536 is 4:3. One frame lets the managers pick up the new size, after which a
			// request for size 1 returns element 2 of the Korean skin.
			Engine.SetScreenSize(2048, 1536);
			Engine.Frames(1);
			Assert.Equal(ScreenMgr.RATIO.W4H3, ScreenMgr.m_Ratio);
			Assert.Same(FontMgr.m_Inst.m_SkinKorean[2], FontMgr.GetFont(FontMgr.Type.Title, 1));
		}
		finally
		{
			Engine.SetScreenSize(1024, 768);
		}
	}

	[Fact]
	public void RateAppAnswerIsSavedToRateInfoAndReadBack()
	{
		StartManagers();
		Scenes.MainCamera();
		PlPlayerMgr.CreatePlayer("Ann", 3);
		PlPlayerMgr.SetCurrentLevelDesign();
		RateAppMgr aRate = RateAppMgr.GetInstance();
		// A new profile with no opened chapter does not get the popup. Opening chapter 2 makes it
		// qualify.
		Assert.False(aRate.OpenPopup());

		PlPlayerMgr.m_CurrentPlayer.OpenChapter(2);
		Assert.True(aRate.OpenPopup());
		// Mouse input stays blocked while the popup is open. Answering must both close the popup
		// and release the block.
		Assert.True(MouseUtil.m_InputBlocked);
		aRate.OnClick(RateAppMgr.RateAction.MAYBE_LATER);
		Assert.False(aRate.IsOpen);
		Assert.False(MouseUtil.m_InputBlocked);
		Assert.True(File.Exists(Path.Combine(m_DataPath, "RateInfo.txt")));

		// Reset drops the in-memory instance, so the MAYBE_LATER read afterwards must come from
		// RateInfo.txt.
		Engine.Reset();
		aRate = RateAppMgr.GetInstance();
		Assert.Equal(RateAppMgr.RateAction.MAYBE_LATER, aRate.m_CurrentInfo.m_RateAct);
	}

	[Fact]
	public void TwoClosesMeanForgetMeAndTheRateAppIsNotAskedAgain()
	{
		StartManagers();
		PlPlayerMgr.CreatePlayer("Ann", 3);
		PlPlayerMgr.SetCurrentLevelDesign();
		PlPlayerMgr.m_CurrentPlayer.OpenChapter(2);
		RateAppMgr aRate = RateAppMgr.GetInstance();
		// Two CLOSE answers in a row become FORGET_ME, and after that OpenPopup refuses even
		// though chapter 2 is open.
		aRate.OnClick(RateAppMgr.RateAction.CLOSE);
		aRate.OnClick(RateAppMgr.RateAction.CLOSE);
		Assert.Equal(RateAppMgr.RateAction.FORGET_ME, aRate.m_CurrentInfo.m_RateAct);
		Assert.False(aRate.OpenPopup());
	}

	[Fact]
	public void LeavingTheGameSchedulesTheReminders()
	{
		StartManagers();
		PlPlayerMgr.CreatePlayer("Ann", 3);
		PlPlayerMgr.SetCurrentLevelDesign();
		// One won level, the next level unlocked, notification permission accepted and a
		// solved-level count of 1 make up the state in which pausing schedules reminders.
		PlPlayerMgr.m_CurrentPlayer.GetOrCreateLevelStatus(0, "00").SetWon(2);
		PlPlayerMgr.m_CurrentPlayer.GetOrCreateLevelStatus(0, "10").Unlock();
		NotificationMgr.Instance.SetNotificationPermission(NotificationMgr.NotifState.ACCEPTED);
		AllMgrPref.m_NbrLevelSolved = 1;

		// Pausing must schedule exactly one "Engaged" and one "Lapsed" notification and write them
		// to NotifInfo.txt. Resuming then clears the pending "Engaged" one.
		Engine.SendToAll("OnApplicationPause", true);
		Assert.Single(NotificationMgr.Instance.GetNotificationFromID("Engaged"));
		Assert.Single(NotificationMgr.Instance.GetNotificationFromID("Lapsed"));
		Assert.Contains("Engaged", File.ReadAllText(Path.Combine(m_DataPath, "NotifInfo.txt")));

		Engine.SendToAll("OnApplicationPause", false);
		Assert.Empty(NotificationMgr.Instance.GetNotificationFromID("Engaged"));
	}

	[Fact]
	public void ErrorReportsCarryTheGameInfo()
	{
		StartManagers();
		Assert.True(CrashReporting.IsInitialized());
		Assert.True(ErrorReporterInit.IsInitialized());
		// The runner builds the JSON body posted for a log entry. Decoding it shows the game name,
		// the full version, the placeholder user id "N/A" and the log condition.
		ErrorReporterRunner aRunner = GameObject.Find("ErrorReporterCoroutineRunner").GetComponent<ErrorReporterRunner>();
		JSONRequest aReport = new JSONRequest((System.Collections.Generic.Dictionary<string, object>)MiniJSON.Json.Deserialize(aRunner.BuildPostData("boom", "at here", LogType.Exception)));
		Assert.Equal("Game", aReport.DecodeOptionalString("Game", null));
		Assert.Equal(PrefMgr.GetFullVersionNumber(), aReport.DecodeOptionalString("Version", null));
		Assert.Equal("N/A", aReport.DecodeOptionalString("UserID", null));
		Assert.Equal("boom", aReport.DecodeOptionalString("Condition", null));
	}

	[Fact]
	public void TheDebugOverlayShowsTheLastException()
	{
		StartManagers();
		// A play scene component is created so the overlay has a scene to draw on. One frame after
		// the toggle, the stored exception text appears as an "Error=" line.
		new GameObject("Play").AddComponent<ScPlayBase>();
		DebugMgr.NotifyLastExceptionAsString("boom");
		DebugMgr.ToggleDebug();
		Engine.Frames(1);
		Assert.Equal(DebugMgr.ShowDebugStatus.All, DebugMgr.m_ShowDebug);
		Assert.Contains(Engine.ScreenLines(), l => l.Contains("Error=boom"));
		DebugMgr.ToggleDebug();
		DebugMgr.ToggleDebug();
	}
}
