using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a new player: no objects, the start's scenes and prefabs, an empty data folder.</summary>
public abstract class GameTest
{
	/// <summary>The stand-in servers, on a free port; the code's fixed addresses reach them as the proxy.</summary>
	protected static readonly StandInServer m_Servers = new StandInServer(0);

	protected readonly string m_DataPath;

	/// <summary>What the game printed during the test.</summary>
	static StringWriter m_Printed;

	static GameTest()
	{
		m_Servers.Start();
		System.Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + m_Servers.m_Port);
		System.Environment.SetEnvironmentVariable("https_proxy", "http://127.0.0.1:" + m_Servers.m_Port);
		System.Environment.SetEnvironmentVariable("SSL_CERT_FILE", StandInServer.AuthorityFile(m_Servers.m_Port));
	}

	protected GameTest()
	{
		Engine.Reset();
		m_Printed = new StringWriter();
		System.Console.SetOut(TextWriter.Synchronized(m_Printed));
		m_DataPath = Path.Combine(Path.GetTempPath(), "GameTests", System.Guid.NewGuid().ToString("N"));
		Engine.SetPersistentDataPath(m_DataPath);
		Scenes.Register();
		GOMusicMgr.m_MusicVol = GOMusicMgr.m_SoundEffectVol = 1f;
		PrefMgr.ClearAll();
		PlPlayerMgr.SetNoPlayer();
		GOAllMgr.m_IsCreated = false;
		ScIntro.m_WasAwaken = false;
		ScIntro.m_IsSideA = true;
		GameDataMgr.Instance.SwitchToDefault();
		ExtrasPopup.m_IsOpen = false;
		VALROVIA.MoreGames.MoreGamesPopup.m_IsOpen = false;
		MthChapterMgr.m_ChapterCurrent = null;
		MthChapterBk.GetInstance().ClearChapterList();
		ScMenuChap.m_DoRateAppPopupCheck = false;
		ScMenuChapBase.SetCurrentIsleCurrentLevelDesign(0);
		MouseUtil.m_InputBlocked = false;
		ScreenMgr.m_ForceIpadScreen = false;
		ButtonMgr.getSingleton().m_BtList.Clear();
		ButtonMgr.getSingleton().m_BtListToAdd.Clear();
		NotifyMgr.Instance.AfterSavePrefs = null;
		VALROVIA.GameServer.Api.GameServer.SetError(string.Empty);
		ScInfoMgr.m_LevelToLoad = null;
		typeof(ScDiploma).GetField("m_PlayerInfo", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(ScBase).GetField("m_SceneToLoadBackOnReturn", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
	}

	/// <summary>The persistent managers, as the first scene makes them, started.</summary>
	protected static GameObject StartManagers()
	{
		GOAllMgr.Create();
		Engine.Frames(1);
		return GOAllMgr.m_Inst;
	}

	/// <summary>The start's own input commands, as a player gives them.</summary>
	protected static void Click(float _X, float _Y)
	{
		Program.Command("click " + _X + " " + _Y);
	}

	protected static void Drag(float _X1, float _Y1, float _X2, float _Y2)
	{
		Program.Command("drag " + _X1 + " " + _Y1 + " " + _X2 + " " + _Y2);
	}

	protected static void Hold(float _X, float _Y, float _Seconds)
	{
		Program.Command("hold " + _X + " " + _Y + " " + _Seconds);
	}

	protected static void Key(KeyCode _Key)
	{
		Program.Command("key " + _Key);
	}

	/// <summary>Runs frames, giving the requests on other threads real time, until _Done.</summary>
	protected static void FramesUntil(System.Func<bool> _Done)
	{
		for (int i = 0; i < 1000 && !_Done(); i++)
		{
			Engine.Frames(1);
			System.Threading.Thread.Sleep(2);
		}
		Assert.True(_Done());
	}

	/// <summary>The lines the game printed during the test, its Debug lines among them, as the start shows them.</summary>
	protected static List<string> Logs()
	{
		return new List<string>(m_Printed.ToString().Split(System.Environment.NewLine));
	}

	/// <summary>True when a line of what the screen shows starts so.</summary>
	protected static bool Shows(string _Start)
	{
		return Engine.ScreenLines().Exists(l => l.StartsWith(_Start));
	}

	/// <summary>The scene a screen went to once its fade is over: the one loaded, or the one asked for that the start does not build.</summary>
	protected static string SceneAskedFor()
	{
		int aFrom = Logs().Count;
		Engine.Frames(40);
		List<string> aLogs = Logs();
		string aMissing = aLogs.GetRange(aFrom, aLogs.Count - aFrom).FindLast(l => l.StartsWith("Error: Level '"));
		return aMissing != null ? aMissing.Split('\'')[1] : Engine.LoadedLevel;
	}
}
