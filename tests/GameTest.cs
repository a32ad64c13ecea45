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
		m_DataPath = Path.Combine(Path.GetTempPath(), "GameTests", GetType().Name);
		if (Directory.Exists(m_DataPath))
		{
			Directory.Delete(m_DataPath, true);
		}
		Engine.SetPersistentDataPath(m_DataPath);
		Scenes.Register();
	}
}
