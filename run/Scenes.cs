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

	/// <summary>A world object under the camera: a box of its size (its scale) that catches clicks.</summary>
	public static GameObject Box(GameObject _Parent, string _Name, float _X, float _Y, float _W, float _H)
	{
		GameObject aGO = _Parent == null ? new GameObject(_Name) : Child(_Parent, _Name);
		aGO.transform.localPosition = new Vector3(_X, _Y, 0);
		aGO.transform.localScale = new Vector3(_W, _H, 1);
		aGO.AddComponent<BoxCollider>();
		return aGO;
	}

	/// <summary>Gives the object a renderer, with a blank placeholder material named after it.</summary>
	public static GameObject Shown(GameObject _GO)
	{
		_GO.AddComponent<Renderer>().material = new Material { name = _GO.name };
		return _GO;
	}

	/// <summary>A text mesh with the words the editor saved in it.</summary>
	public static TextMesh Mesh(GameObject _Parent, string _Name, string _Text = "")
	{
		TextMesh aMesh = Child(_Parent, _Name).AddComponent<TextMesh>();
		aMesh.gameObject.AddComponent<Renderer>();
		aMesh.text = _Text;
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
		Tex("Fond", 0.5f, 0.5f, "Images/IntroDB2/fondA", new Rect(-512, -384, 1024, 768));
		Tex("ButQuit", 0.95f, 0.05f, "Images/Fx/Cross64");
		Tex("ButPlay", 0.5f, 0.2f, "Images/MenuWin2/BtnSuivant");
		Tex("AvatarTex", 0.5f, 0.45f, "Images/Avatars/avatarNeutre");
		Tex("ButProfileName", 0.5f, 0.3f, "Images/MenuWin2/BtnSuivant");
		Tex("ButPractice", 0.7f, 0.2f, "Images/MenuWin2/BtnSuivant");
		Tex("ButCreateProfile", 0.5f, 0.65f, "Images/Fx/Tick64");
		Tex("ButModifyProfile", 0.6f, 0.65f, "Images/Fx/Tick64");
		Tex("ButNextProfile", 0.65f, 0.45f, "Images/IntroDB2/suivant");
		Tex("ButPrevProfile", 0.35f, 0.45f, "Images/IntroDB2/precedent");
		Tex("ButEditor", 0.05f, 0.95f, "Images/Fx/DebugRect");
		Tex("ButWeb", 0.2f, 0.05f, "Images/Fx/Tick64");
		for (int i = 0; i < 10; i++)
		{
			Tex("Island" + (i + 1), 0.1f + 0.08f * i, 0.8f, "Images/MenuChapter/ile" + (i % 5 + 1));
		}
		// ScIntro starts before the popups, which show the Extras button once it has selected a player.
		GameObject aIntro = new GameObject("ScIntro");
		AgeGatePopUp aAgeGate = BuildAgeGate();

		AppConfig[] aGames = { Game("Game", "Game", "", ""), Game("WordGarden", "Word Garden", "Grow words letter by letter.", "wordgarden.osx"), Game("StarMaze", "Star Maze", "Find the way between the stars.", "starmaze.osx") };
		new GameObject("MoreGamesData").AddComponent<MoreGamesMgr>().AllGames = aGames;
		GameObject aMoreGames = new GameObject("MoreGamesPopup");
		aMoreGames.transform.position = new Vector3(0, 0, 10);
		MoreGamesPopup aPopup = aMoreGames.AddComponent<MoreGamesPopup>();
		MoreGameScript aList = aMoreGames.AddComponent<MoreGameScript>();
		aPopup.m_BtOpenPopup = Shown(Box(null, "BtOpenMoreGames", 0, 0, 2, 1));
		aPopup.m_ColliderBlockInput = Box(aMoreGames, "BlockInput", 0, 0, 20, 20);
		aPopup.m_ColliderBlockInput.transform.localPosition = new Vector3(0, 0, 5);
		aPopup.m_BtCloseRender = Shown(Box(aMoreGames, "BtClose", 0, 0, 0.8f, 0.8f));
		BT_ClosePopup aClose = aPopup.m_BtCloseRender.AddComponent<BT_ClosePopup>();
		aClose.m_MoreGamesPopup = aMoreGames;
		aClose.m_ViewPortAnchor = new Vector3(0.8f, 0.8f, 10);
		// The list copies the item 6 further along z, in front of the input blocker.
		aPopup.m_GameItem = Child(aMoreGames, "GameItem");
		aPopup.m_GameItem.transform.localPosition = new Vector3(0, 0, -16);
		Shown(Box(aPopup.m_GameItem, "BackGroundItem", 0, 0.5f, 6, 4)).GetComponent<BoxCollider>().enabled = false;
		Shown(Box(aPopup.m_GameItem, "Buy", 0, -1.2f, 2, 0.8f)).AddComponent<BT_BuyApp>();
		BT_MoreGame_Arrow.Direction[] aDirections = { BT_MoreGame_Arrow.Direction.Left, BT_MoreGame_Arrow.Direction.Right };
		foreach (BT_MoreGame_Arrow.Direction aDirection in aDirections)
		{
			GameObject aArrow = Shown(Box(aMoreGames, "Arrow" + aDirection, aDirection == BT_MoreGame_Arrow.Direction.Left ? -4 : 4, 0, 1, 1));
			aArrow.transform.localPosition = new Vector3(aArrow.transform.localPosition.x, 0, -10);
			BT_MoreGame_Arrow aScript = aArrow.AddComponent<BT_MoreGame_Arrow>();
			aScript.m_Direction = aDirection;
			aScript.mgs = aList;
		}
		BT_OpenPopup aOpenMore = aPopup.m_BtOpenPopup.AddComponent<BT_OpenPopup>();
		aOpenMore.m_LatinFont = aOpenMore.m_NonLatinFont = NewFont(24);
		aOpenMore.m_Popup = aMoreGames;
		aOpenMore.m_Title = Mesh(aPopup.m_BtOpenPopup, "Title", "More games");
		aOpenMore.m_ViewPortAnchor = new Vector3(0.88f, 0.9f, 10);

		GameObject aExtras = new GameObject("ExtrasPopup");
		aExtras.transform.position = new Vector3(0, 0, 10);
		ExtrasPopup aExtrasPopup = aExtras.AddComponent<ExtrasPopup>();
		aExtrasPopup.m_BtOpenPopup = Shown(Box(null, "BtOpenExtras", 0, 0, 2, 1));
		aExtrasPopup.m_ColliderBlockInput = Box(aExtras, "BlockInput", 0, 0, 20, 20);
		aExtrasPopup.m_ColliderBlockInput.transform.localPosition = new Vector3(0, 0, 5);
		aExtrasPopup.m_BtCloseRender = Shown(Box(aExtras, "BtClose", 3, 3, 0.8f, 0.8f));
		aExtrasPopup.m_ButtonsGao = Child(aExtras, "Buttons");
		aExtrasPopup.m_ButtonsGao.transform.localPosition = Vector3.zero;
		string[] aScenes = { "ScDiploma", "ChangeSide" };
		for (int i = 0; i < aScenes.Length; i++)
		{
			GameObject aButton = Box(aExtrasPopup.m_ButtonsGao, "BT" + aScenes[i], 0, 0, 4, 1.5f);
			Child(aButton, "ExtrasBTRender").AddComponent<Renderer>().transform.localScale = new Vector3(4, 1.5f, 1);
			if (i == 0)
			{
				Shown(Child(aButton, "DiplomaNotifRender")).transform.localPosition = new Vector3(1.8f, 0.6f, -0.1f);
			}
			BT_PopupExtras aBt = aButton.AddComponent<BT_PopupExtras>();
			aBt.m_LatinFont = aBt.m_NonLatinFont = NewFont(24);
			aBt.m_Title = Mesh(aButton, "Title", i == 0 ? "Diploma" : "");
			aBt.m_ScName = aScenes[i];
			aBt.m_SelectedAction = i == 0 ? BT_PopupExtras.PopupAction.LoadScene : BT_PopupExtras.PopupAction.ChangeSide;
			aBt.m_ViewPortAnchor = new Vector3(0.5f, 0.6f - 0.2f * i, 10);
			aBt.m_Popup = aExtras;
		}
		BT_OpenPopupExtras aOpenExtras = aExtrasPopup.m_BtOpenPopup.AddComponent<BT_OpenPopupExtras>();
		Mesh(aExtrasPopup.m_BtOpenPopup, "Title", "Extras");
		aOpenExtras.m_Popup = aExtrasPopup;
		aOpenExtras.m_ViewPortAnchor = new Vector3(0.88f, 0.76f, 10);

		ScIntro aScIntro = aIntro.AddComponent<ScIntro>();
		aScIntro.m_AvatTex = GameObject.Find("AvatarTex").guiTexture;
		aScIntro.m_AgeGatePopUp = aAgeGate;
		aScIntro.m_BtOpenMoreGames = aOpenMore;
		aScIntro.m_MoreGamesPopup = aPopup;
		aScIntro.m_ExtrasPopup = aExtrasPopup;
		aScIntro.m_BtOpenExtra = aOpenExtras;
	}

	/// <summary>A game of the studio, as the More Games list holds it.</summary>
	public static AppConfig Game(string _AppName, string _FullName, string _Description, string _OsxId)
	{
		AppConfig aGame = ScriptableObject.CreateInstance<AppConfig>();
		aGame.m_AppName = _AppName;
		aGame.m_FullProductName = _FullName;
		aGame.m_DefaultDescription = _Description;
		aGame.m_AppIdOSX = _OsxId;
		aGame.m_Icon = new Texture2D(64, 64);
		return aGame;
	}

	/// <summary>The parental gate: hold on it to go on; its locker behind closes it.</summary>
	public static AgeGatePopUp BuildAgeGate()
	{
		GameObject aGate = Shown(Box(null, "AgeGatePopUp", 0, 0, 6, 4));
		aGate.transform.position = new Vector3(0, 0, -8);
		AgeGatePopUp aPopUp = aGate.AddComponent<AgeGatePopUp>();
		aPopUp.m_LatinFont = NewFont(24);
		aPopUp.m_NonLatinFont = NewFont(24);
		aPopUp.m_Title = Mesh(aGate, "Title", "Parents only");
		aPopUp.m_Title.transform.localPosition = new Vector3(0, 1.2f, -0.1f);
		aPopUp.m_Content = Mesh(aGate, "Content", "Hold for 3 seconds to go on");
		aPopUp.m_Content.transform.localPosition = new Vector3(0, -0.5f, -0.1f);
		GameObject aLocker = Shown(Box(aGate, "AgeGateLocker", 0, 0, 30, 30));
		aLocker.transform.localPosition = new Vector3(0, 0, 1);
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
