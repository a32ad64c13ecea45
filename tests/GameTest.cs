using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a new player: no objects, the start's scenes and prefabs, an empty data folder.</summary>
public abstract class GameTest
{
	protected readonly string m_DataPath;

	protected GameTest()
	{
		Engine.Reset();
		m_DataPath = Path.Combine(Path.GetTempPath(), "GameTests", System.Guid.NewGuid().ToString("N"));
		Engine.SetPersistentDataPath(m_DataPath);
		Scenes.Register();
		PrefMgr.ClearAll();
		PlPlayerMgr.SetNoPlayer();
		GOAllMgr.m_IsCreated = false;
		ScIntro.m_WasAwaken = false;
		ScIntro.m_IsSideA = true;
		GameDataMgr.Instance.SwitchToDefault();
		ExtrasPopup.m_IsOpen = false;
		VALROVIA.MoreGames.MoreGamesPopup.m_IsOpen = false;
	}

	/// <summary>The persistent managers, as the first scene makes them, started.</summary>
	protected static GameObject StartManagers()
	{
		GOAllMgr.Create();
		Engine.Frames(1);
		return GOAllMgr.m_Inst;
	}
}
