using System.Reflection;
using UnityEngine;
using VALROVIA;
using VALROVIA.CrashLog;
using VALROVIA.MoreGames;
using VALROVIA.UI;

//****************************************************************************
// The scenes and prefabs: the objects each scene's scripts look up, with their
// inspector fields set, as the engine's editor would have saved them.
//****************************************************************************
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Init", BuildInit);
		Engine.RegisterScene("Intro", BuildIntro);
		Engine.RegisterScene("ScOption", BuildOption);
		Engine.RegisterScene("ScGameExpired", BuildGameExpired);
		Engine.RegisterScene("ScTestScene", () => { Managers(); new GameObject("ScTestScene").AddComponent<ScTestScene>(); });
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

	/// <summary>A GUITexture: its anchor at a viewport position, its rect in iPad pixels around it.</summary>
	public static GUITexture Tex(string _Name, float _X, float _Y, string _Texture, Rect _Inset)
	{
		GameObject aGO = new GameObject(_Name);
		aGO.transform.position = new Vector3(_X, _Y, 0);
		aGO.transform.localScale = Vector3.zero;
		GUITexture aTex = aGO.AddComponent<GUITexture>();
		aTex.texture = Resources.Load(_Texture) as Texture2D;
		aTex.pixelInset = _Inset;
		return aTex;
	}

	/// <summary>A GUITexture as big as its texture, centred on a viewport position.</summary>
	public static GUITexture Tex(string _Name, float _X, float _Y, string _Texture)
	{
		Texture2D aTexture = Resources.Load(_Texture) as Texture2D;
		return Tex(_Name, _X, _Y, _Texture, new Rect(-aTexture.width / 2, -aTexture.height / 2, aTexture.width, aTexture.height));
	}

	/// <summary>A world object under the camera with a box collider and a renderer.</summary>
	public static GameObject Box(GameObject _Parent, string _Name, float _X, float _Y, float _W, float _H)
	{
		GameObject aGO = _Parent == null ? new GameObject(_Name) : Child(_Parent, _Name);
		aGO.transform.localPosition = new Vector3(_X, _Y, 0);
		aGO.AddComponent<BoxCollider>().size = new Vector3(_W, _H, 1);
		aGO.AddComponent<Renderer>();
		return aGO;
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

	/// <summary>The persistent managers, held by every scene: a copy is put in only while GOAllMgr keeps none.</summary>
	public static void Managers()
	{
		if (GOAllMgr.m_Inst == null)
		{
			Object.Instantiate(Resources.Load("Prefab/GOAllMgrPref"));
		}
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
		Managers();
		GameObject aInit = new GameObject("Init");
		aInit.AddComponent<GameServerController>();
		aInit.AddComponent<ScInit>();
	}

	/// <summary>The main menu: the buttons ActionFirstPage finds, the ten islands and the popups.</summary>
	public static void BuildIntro()
	{
		MainCamera();
		Managers();
		Tex("Fond", 0, 0, "Images/IntroDB2/fondA", new Rect(0, 0, 1024, 768));
		Tex("ButQuit", 0.95f, 0.05f, "Images/Fx/Cross64");
		Tex("ButPlay", 0.5f, 0.2f, "Images/MenuWin2/BtnSuivant");
		Tex("AvatarTex", 0.5f, 0.45f, "Images/Avatars/avatarNeutre");
		Tex("ButPractice", 0.7f, 0.2f, "Images/MenuWin2/BtnSuivant");
		Tex("ButCreateProfile", 0.5f, 0.65f, "Images/Fx/Tick64");
		Tex("ButModifyProfile", 0.6f, 0.65f, "Images/Fx/Tick64");
		Tex("ButNextProfile", 0.65f, 0.45f, "Images/IntroDB2/suivant");
		Tex("ButPrevProfile", 0.35f, 0.45f, "Images/IntroDB2/precedent");
		Tex("ButEditor", 0.05f, 0.95f, "Images/Fx/DebugRect");
		Tex("ButWeb", 0.05f, 0.05f, "Images/Fx/Tick64");
		for (int i = 0; i < 10; i++)
		{
			Tex("Island" + (i + 1), 0.1f + 0.08f * i, 0.8f, "Images/MenuChapter/ile" + (i % 5 + 1), new Rect(-40, -30, 80, 60));
		}
		GameObject aIntro = new GameObject("ScIntro");
		ScIntro aScIntro = aIntro.AddComponent<ScIntro>();
		aScIntro.m_AvatTex = GameObject.Find("AvatarTex").guiTexture;
		aScIntro.m_AgeGatePopUp = BuildAgeGate();

		new GameObject("MoreGamesData").AddComponent<MoreGamesMgr>().AllGames = new AppConfig[0];
		GameObject aMoreGames = new GameObject("MoreGamesPopup");
		MoreGamesPopup aPopup = aMoreGames.AddComponent<MoreGamesPopup>();
		aMoreGames.AddComponent<MoreGameScript>();
		aPopup.m_BtOpenPopup = Box(null, "BtOpenMoreGames", 0, 0, 1, 1);
		aPopup.m_ColliderBlockInput = Box(aMoreGames, "BlockInput", 0, 0, 20, 20);
		aPopup.m_BtCloseRender = Box(aMoreGames, "BtClose", 3, 3, 1, 1);
		aPopup.m_BtCloseRender.AddComponent<BT_ClosePopup>().m_MoreGamesPopup = aMoreGames;
		aPopup.m_GameItem = Child(aMoreGames, "GameItem");
		Child(aPopup.m_GameItem, "Icon").AddComponent<Renderer>();
		Box(aPopup.m_GameItem, "Buy", 0, -1, 2, 1).AddComponent<BT_BuyApp>();
		Child(aPopup.m_GameItem, "BackGroundItem").AddComponent<Renderer>();
		BT_OpenPopup aOpenMore = aPopup.m_BtOpenPopup.AddComponent<BT_OpenPopup>();
		aOpenMore.m_Popup = aMoreGames;
		aOpenMore.m_Title = Mesh(aPopup.m_BtOpenPopup, "Title");
		aOpenMore.m_ViewPortAnchor = new Vector3(0.9f, 0.9f, 10);
		aScIntro.m_BtOpenMoreGames = aOpenMore;
		aScIntro.m_MoreGamesPopup = aPopup;

		GameObject aExtras = new GameObject("ExtrasPopup");
		ExtrasPopup aExtrasPopup = aExtras.AddComponent<ExtrasPopup>();
		aExtrasPopup.m_BtOpenPopup = Box(null, "BtOpenExtras", 0, 0, 1, 1);
		aExtrasPopup.m_ColliderBlockInput = Box(aExtras, "BlockInput", 0, 0, 20, 20);
		aExtrasPopup.m_BtCloseRender = Box(aExtras, "BtClose", 3, 3, 1, 1);
		aExtrasPopup.m_ButtonsGao = Child(aExtras, "Buttons");
		string[] aScenes = { "ScDiploma", "ChangeSide" };
		for (int i = 0; i < aScenes.Length; i++)
		{
			GameObject aButton = Box(aExtrasPopup.m_ButtonsGao, "BT" + aScenes[i], 0, 1 - 2 * i, 4, 1.5f);
			Child(aButton, "ExtrasBTRender").AddComponent<Renderer>();
			Child(aButton, "DiplomaNotifRender").AddComponent<Renderer>();
			BT_PopupExtras aBt = aButton.AddComponent<BT_PopupExtras>();
			aBt.m_Title = Mesh(aButton, "Title");
			aBt.m_ScName = aScenes[i];
			aBt.m_Popup = aExtras;
		}
		BT_OpenPopupExtras aOpenExtras = aExtrasPopup.m_BtOpenPopup.AddComponent<BT_OpenPopupExtras>();
		aOpenExtras.m_Popup = aExtrasPopup;
		aOpenExtras.m_ViewPortAnchor = new Vector3(0.1f, 0.9f, 10);
		aScIntro.m_ExtrasPopup = aExtrasPopup;
		aScIntro.m_BtOpenExtra = aOpenExtras;
	}

	/// <summary>The parental gate: hold on it to go on; its locker behind closes it.</summary>
	public static AgeGatePopUp BuildAgeGate()
	{
		GameObject aGate = Box(null, "AgeGatePopUp", 0, 0, 6, 4);
		aGate.transform.position = new Vector3(0, 0, 1);
		AgeGatePopUp aPopUp = aGate.AddComponent<AgeGatePopUp>();
		aPopUp.m_LatinFont = NewFont(24);
		aPopUp.m_NonLatinFont = NewFont(24);
		aPopUp.m_Title = Mesh(aGate, "Title");
		aPopUp.m_Content = Mesh(aGate, "Content");
		GameObject aLocker = Box(aGate, "AgeGateLocker", 0, 0, 30, 30);
		aLocker.transform.localPosition = new Vector3(0, 0, 2);
		aLocker.AddComponent<AgeGateLocker>().m_AgeGate = aPopUp;
		return aPopUp;
	}

	/// <summary>The options: language flags, volumes and the work-build toggles.</summary>
	public static void BuildOption()
	{
		MainCamera();
		Managers();
		string[] aTexts = { "LanguageTxt", "LanguageVal", "LevelDesignTxt", "LevelDesignVal", "LevelDesignVal2", "OptionTutoTxt", "OptionTutoVal", "MusicTxt", "MusicVal", "SoundTxt", "SoundVal", "EditorModeTxt", "EditorModeVal" };
		float aY = 0.85f;
		foreach (string aName in aTexts)
		{
			aY -= aName.EndsWith("Txt") ? 0.07f : 0f;
			Text(aName, aName.EndsWith("Txt") ? 0.1f : aName.EndsWith("2") ? 0.5f : 0.3f, aY);
		}
		Tex("MusicMinus", 0.45f, 0.4f, "Images/Fx/Cross64");
		Tex("MusicPlus", 0.55f, 0.4f, "Images/Fx/Tick64");
		Tex("SoundMinus", 0.45f, 0.3f, "Images/Fx/Cross64");
		Tex("SoundPlus", 0.55f, 0.3f, "Images/Fx/Tick64");
		new GameObject("ScOption").AddComponent<ScOption>();
	}

	public static void BuildGameExpired()
	{
		MainCamera();
		Managers();
		new GameObject("ScGameExpired").AddComponent<ScGameExpired>();
		Text("StopDate", 0.3f, 0.55f);
	}
}
