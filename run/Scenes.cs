using System.Reflection;
using UnityEngine;
using VALROVIA;
using VALROVIA.CrashLog;

//****************************************************************************
// The scenes and prefabs: the objects each scene's scripts look up, with their
// inspector fields set, as the engine's editor would have saved them.
//****************************************************************************
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Init", BuildInit);
		Engine.RegisterScene("ScGameExpired", BuildGameExpired);
		Engine.RegisterScene("ScTestScene", () => new GameObject("ScTestScene").AddComponent<ScTestScene>());
		Engine.RegisterPrefab("Prefab/GOAllMgrPref", BuildAllMgr);
		Engine.RegisterPrefab("RateAppMgr", BuildRateAppMgr);
		Engine.RegisterPrefab("NotificationMgr", go => go.AddComponent<NotificationMgr>());
	}

//****************************************************************************
// Helpers
//****************************************************************************
	public static GameObject Child(GameObject _Parent, string _Name)
	{
		GameObject aGO = new GameObject(_Name);
		aGO.transform.parent = _Parent.transform;
		return aGO;
	}

	public static Font NewFont(int _Size)
	{
		return new Font("Arial" + _Size, _Size);
	}

	public static GUISkin[] Skins(int _Base)
	{
		GUISkin[] aSkins = new GUISkin[5];
		for (int i = 0; i < aSkins.Length; i++)
		{
			aSkins[i] = ScriptableObject.CreateInstance<GUISkin>();
			aSkins[i].font = NewFont(_Base + 4 * i);
		}
		return aSkins;
	}

	/// <summary>A GUIText at a viewport position (0..1, bottom-left origin).</summary>
	public static GUIText Text(string _Name, float _X, float _Y, string _Text = "")
	{
		GameObject aGO = new GameObject(_Name);
		aGO.transform.position = new Vector3(_X, _Y, 0);
		GUIText aText = aGO.AddComponent<GUIText>();
		aText.text = _Text;
		aText.font = NewFont(24);
		return aText;
	}

	public static TextMesh Mesh(GameObject _Parent, string _Name)
	{
		TextMesh aMesh = Child(_Parent, _Name).AddComponent<TextMesh>();
		aMesh.gameObject.AddComponent<Renderer>();
		return aMesh;
	}

	public static void SetPrivate(object _Target, string _Field, object _Value)
	{
		_Target.GetType().GetField(_Field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_Target, _Value);
	}

	public static Camera MainCamera()
	{
		GameObject aGO = new GameObject("Main Camera");
		aGO.tag = "MainCamera";
		aGO.transform.position = new Vector3(0, 0, -10);
		return aGO.AddComponent<Camera>();
	}

//****************************************************************************
// Prefabs
//****************************************************************************
	/// <summary>The persistent managers, made once by GOAllMgr.</summary>
	public static void BuildAllMgr(GameObject _GO)
	{
		_GO.AddComponent<GOAllMgr>();
		FontMgr aFonts = _GO.AddComponent<FontMgr>();
		aFonts.m_SkinTitle = Skins(20);
		aFonts.m_SkinTuto = Skins(14);
		aFonts.m_SkinKorean = Skins(14);
		aFonts.m_SkinCBOGreen = aFonts.m_SkinTuto[1];
		aFonts.m_SkinCBOBlue = aFonts.m_SkinTuto[1];
		_GO.AddComponent<ScreenMgr>();
		_GO.AddComponent<GOMusicMgr>();
		NotificationMgr aNotif = _GO.AddComponent<NotificationMgr>();
		GameObject aRate = Child(_GO, "RateAppMgr");
		BuildRateAppMgr(aRate);
		AllMgrPref aAll = _GO.AddComponent<AllMgrPref>();
		aAll.m_RAMgr = aRate.GetComponent<RateAppMgr>();
		aAll.m_NotMgr = aNotif;
		SetPrivate(_GO.AddComponent<CrashReporterScript>(), "appID", "game");
		_GO.AddComponent<CompositeErrorReporter>();
	}

	/// <summary>The rate-app popup: title, message and four answer buttons.</summary>
	public static void BuildRateAppMgr(GameObject _GO)
	{
		RateAppMgr aMgr = _GO.AddComponent<RateAppMgr>();
		aMgr.m_Font = NewFont(24);
		aMgr.m_Title = Mesh(_GO, "Title");
		aMgr.m_Message = Mesh(_GO, "Message");
		aMgr.m_Collider = Child(_GO, "Collider");
		aMgr.m_Background = Child(_GO, "Background");
		aMgr.m_Logo = Child(_GO, "Logo");
		aMgr.m_RateCam = Child(_GO, "RateCam").AddComponent<Camera>();
		RateAppMgr.RateAction[] aActions = { RateAppMgr.RateAction.LOVE_IT, RateAppMgr.RateAction.MAYBE_LATER, RateAppMgr.RateAction.NEED_WORKS, RateAppMgr.RateAction.FORGET_ME };
		RateButton[] aButtons = new RateButton[aActions.Length];
		for (int i = 0; i < aActions.Length; i++)
		{
			GameObject aButton = Child(_GO, "BT" + aActions[i]);
			aButton.transform.localPosition = new Vector3(0, -1 - i, 0);
			aButton.AddComponent<BoxCollider>().size = new Vector3(4, 0.8f, 1);
			aButtons[i] = aButton.AddComponent<RateButton>();
			aButtons[i].m_RAMgr = aMgr;
			aButtons[i].m_RateAction = aActions[i];
			aButtons[i].m_Text = Mesh(aButton, "Text");
		}
		aMgr.m_BTLoveIt = aButtons[0];
		aMgr.m_BTLater = aButtons[1];
		aMgr.m_BTWorks = aButtons[2];
		aMgr.m_BTForget = aButtons[3];
	}

//****************************************************************************
// Scenes
//****************************************************************************
	/// <summary>The first scene: ScInit and GameServerController, with the persistent managers.</summary>
	public static void BuildInit()
	{
		MainCamera();
		if (GOAllMgr.m_Inst == null)
		{
			Object.Instantiate(Resources.Load("Prefab/GOAllMgrPref"));
		}
		GameObject aInit = new GameObject("Init");
		aInit.AddComponent<GameServerController>();
		aInit.AddComponent<ScInit>();
	}

	public static void BuildGameExpired()
	{
		MainCamera();
		new GameObject("ScGameExpired").AddComponent<ScGameExpired>();
		Text("StopDate", 0.3f, 0.55f);
	}
}
