/*
 * Runs the game against the local test servers at m_Servers.m_Port and checks what they store: the
 * profile posted after creation and read back on another machine, the failure banner, error
 * reports and diploma requests. FramesUntil advances frames until its condition holds, so the
 * tests wait on replies rather than for a fixed count.
 */
using UnityEngine;
using Xunit;

public class ServerTests : GameTest
{
	private string ServerUrl()
	{
		return "http://127.0.0.1:" + m_Servers.m_Port;
	}

	[Fact]
	public void ASavedProfileIsPostedAndReadBackAtTheNextStart()
	{
		Engine.LoadScene("Init");
		Program.ConnectServer(ServerUrl());
		// The "TEXT:{}" log line shows the start-up fetch was answered with an empty object.
		// Creating the profile then posts the user game status.
		FramesUntil(() => Logs().Contains("TEXT:{}"));
		PlPlayerMgr.CreatePlayer("Ann", 3);
		FramesUntil(() => m_Servers.Stored("/api/user_game_data/Game/UserGameStatus") != null);
		Assert.Contains("\"name\":\"Ann\"", m_Servers.Stored("/api/user_game_data/Game/UserGameStatus"));

		// The next start, on another machine.
		Engine.Reset();
		// A new persistent path means no local files exist. Clearing prefs, the player, the save
		// listeners and m_IsCreated makes a cold start, so slot 0 can only be filled from the
		// server.
		Engine.SetPersistentDataPath(m_DataPath + "2");
		PrefMgr.ClearAll();
		PlPlayerMgr.SetNoPlayer();
		NotifyMgr.Instance.AfterSavePrefs = null;
		GOAllMgr.m_IsCreated = false;
		Engine.LoadScene("Init");
		Program.ConnectServer(ServerUrl());
		FramesUntil(() => PrefMgr.m_ASlotAvatarName[0] == "Ann");
		Assert.Equal(3, PrefMgr.m_ASlotAvatarTexNum[0]);
	}

	[Fact]
	public void AFailedRequestShowsItsBannerAndPlayGoesOn()
	{
		Engine.LoadScene("Init");
		// The "/down" path makes the request fail. The banner appears and start-up still goes on
		// to the expired screen.
		Program.ConnectServer(ServerUrl() + "/down");
		FramesUntil(() => Shows("label \"Failed to retrieve profile data from server."));
		Engine.Frames(60);
		Assert.Equal("ScGameExpired", Engine.LoadedLevel);
	}

	[Fact]
	public void AnErrorReportReachesTheReportServerAfterASceneChange()
	{
		StartManagers();
		Engine.LoadScene("ScTestScene");
		// The exception is logged after a scene change, and its report must still arrive. The
		// stored condition puts the exception type name before the message.
		Debug.LogException(new System.InvalidOperationException("boom"));
		FramesUntil(() => m_Servers.Stored("/report_bug") != null && m_Servers.Stored("/report_bug").Contains("boom"));
		JSONRequest aReport = new JSONRequest((System.Collections.Generic.Dictionary<string, object>)MiniJSON.Json.Deserialize(m_Servers.Stored("/report_bug")));
		Assert.Equal("InvalidOperationException: boom", aReport.DecodeOptionalString("Condition", null));
		Assert.Equal("Game", aReport.DecodeOptionalString("Game", null));
	}

	[Fact]
	public void ADiplomaRequestReachesTheDiplomaServer()
	{
		Engine.LoadScene("ScDiploma");
		Engine.Frames(2);
		Click(512, 653);
		Engine.Frames(1);
		Hold(512, 384, 3.2f);
		// Each entry is "x y text". Splitting into at most three parts keeps spaces inside the
		// text, and each point is clicked before its text is typed.
		string[] aFields = { "307 346 Ann Smith", "717 346 Bob Smith", "717 476 bob@mail.org" };
		foreach (string aField in aFields)
		{
			string[] aWords = aField.Split(' ', 3);
			Click(float.Parse(aWords[0]), float.Parse(aWords[1]));
			Program.Command("type " + aWords[2]);
		}
		Click(512, 653);
		JSONRequest aRequest = new JSONRequest((System.Collections.Generic.Dictionary<string, object>)MiniJSON.Json.Deserialize(m_Servers.Stored("/certificates.php")));
		Assert.Equal("Ann Smith", aRequest.DecodeOptionalString("m_NameValue", null));
		Assert.Equal("Joe", aRequest.DecodeOptionalString("m_NicknameValue", null));
		Assert.Equal("bob@mail.org", aRequest.DecodeOptionalString("m_EMailValue", null));
		// ScDiploma sends a master diploma request. The nickname comes from the default profile
		// rather than from the form.
		Assert.True(aRequest.DecodeOptionalBool("m_IsMasterDiploma", false));
		Assert.True(PlPlayerMgr.m_CurrentPlayer.IsDiplomaClaimed());
		Assert.Contains(Logs(), l => l.StartsWith("Certificate Request sent: "));
	}
}
