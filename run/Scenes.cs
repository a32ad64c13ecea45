using UnityEngine;

//****************************************************************************
// The scenes and prefabs: the objects each scene's scripts look up, with their
// inspector fields set, as the engine's editor would have saved them.
//****************************************************************************
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Init", BuildInit);
		Engine.RegisterPrefab("Prefab/GOAllMgrPref", BuildAllMgr);
		Engine.RegisterPrefab("NotificationMgr", go => go.AddComponent<VALROVIA.NotificationMgr>());
	}

//****************************************************************************
	/// <summary>The persistent managers, made once by GOAllMgr.</summary>
	public static void BuildAllMgr(GameObject _GO)
	{
	}

//****************************************************************************
	/// <summary>The first scene.</summary>
	public static void BuildInit()
	{
		new GameObject("Init");
	}
}
