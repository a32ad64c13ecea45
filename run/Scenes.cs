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
		Engine.RegisterScene("ScAbout", BuildAbout);
		Engine.RegisterScene("ScMenuChap", BuildMenuChap);
		Engine.RegisterScene("ScMenuChap_DB2", () => { MainCamera(); Managers(); new GameObject("ScMenuChap_DB2").AddComponent<ScMenuChap_DB2>(); });
		Engine.RegisterScene("IntroLevel1", BuildIntroLevel1);
		Engine.RegisterScene("ScIntroDream", BuildIntroDream);
		Engine.RegisterScene("ScIntroDreamMovie", BuildIntroDreamMovie);
		Engine.RegisterScene("ScWin1", BuildWin1);
		Engine.RegisterScene("ScVictoryAll", BuildVictoryAll);
		Engine.RegisterScene("ScDiploma", () => BuildDiploma(true));
		Engine.RegisterScene("ScDiplomaInter", () => BuildDiploma(false));
		Engine.RegisterScene("ScTestFacebook", () => { Managers(); new GameObject("ScTestFacebook").AddComponent<ScTestFacebook>(); });
		Engine.RegisterScene("ScProfile3", () => { MainCamera(); Managers(); new GameObject("ScMenuProfile2").AddComponent<ScMenuProfile2>(); });
		// The chapter menus open the level menu as ScMenuLevel, the island maps as ScMenuLevel<N>.
		for (int i = 0; i <= ScMenuChapBase.NB_ISLANDS; i++)
		{
			Engine.RegisterScene("ScMenuLevel" + (i == 0 ? "" : i.ToString()), () => { MainCamera(); Managers(); new GameObject("ScMenuLevel").AddComponent<ScMenuLevel>(); });
		}
		Engine.RegisterScene("MathPlay", BuildMathPlay);
		Engine.RegisterScene("ScPlayAllHelp", () => new GameObject("ScPlayAllHelp").AddComponent<ScPlayAllHelp>());
		Engine.RegisterPrefab("Prefab/MenuWin", BuildMenuWin);
		Engine.RegisterPrefab("Prefab/MenuWinDream", BuildMenuWinDream);
		Engine.RegisterPrefab("Prefab/GOAllMgrPref", BuildAllMgr);
		Engine.RegisterPrefab("Anims/FxBox/FxBoxPrefab", go => go.AddComponent<FxBox>().m_Tex = Resources.Load("Anims/FxBox/FxBox") as Texture2D);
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

	/// <summary>A GUITexture with no texture: the rect the script lays something out in.</summary>
	public static GUITexture Area(string _Name, float _X, float _Y, float _W, float _H)
	{
		return Tex(_Name, _X, _Y, "", new Rect(-_W / 2, -_H / 2, _W, _H));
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

	/// <summary>A text mesh with the words the editor saved in it, on its parent.</summary>
	public static TextMesh Mesh(GameObject _Parent, string _Name, string _Text = "")
	{
		TextMesh aMesh = Child(_Parent, _Name).AddComponent<TextMesh>();
		aMesh.transform.localPosition = Vector3.zero;
		aMesh.gameObject.AddComponent<Renderer>();
		aMesh.text = _Text;
		return aMesh;
	}

	public static void SetPrivate(object _Target, string _Field, object _Value)
	{
		_Target.GetType().GetField(_Field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_Target, _Value);
	}

	/// <summary>The persistent managers, held by every scene: made once, kept from then on.</summary>
	public static void Managers()
	{
		GOAllMgr.Create();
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
		_GO.AddComponent<GameServerController>();
	}

	/// <summary>The rate-app popup: title, message and four answer buttons.</summary>
	public static void BuildRateAppMgr(GameObject _GO)
	{
		RateAppMgr aMgr = _GO.AddComponent<RateAppMgr>();
		aMgr.m_Font = NewFont(24);
		aMgr.m_Title = Mesh(_GO, "Title", "Do you like the game?");
		aMgr.m_Title.transform.localPosition = new Vector3(0, 2, 0);
		aMgr.m_Message = Mesh(_GO, "Message", "Tell us what you think of it.");
		aMgr.m_Message.transform.localPosition = new Vector3(0, 1, 0);
		aMgr.m_Collider = Box(_GO, "Collider", 0, 0, 20, 20);
		aMgr.m_Collider.transform.localPosition = new Vector3(0, 0, 1);
		aMgr.m_Background = Shown(Box(_GO, "Background", 0, -1, 7, 7));
		aMgr.m_Background.GetComponent<BoxCollider>().enabled = false;
		aMgr.m_Logo = Shown(Child(_GO, "Logo"));
		aMgr.m_Logo.transform.localPosition = new Vector3(-2.5f, 2, 0);
		aMgr.m_RateCam = Child(_GO, "RateCam").AddComponent<Camera>();
		aMgr.m_RateCam.depth = -1;
		RateAppMgr.RateAction[] aActions = { RateAppMgr.RateAction.LOVE_IT, RateAppMgr.RateAction.MAYBE_LATER, RateAppMgr.RateAction.NEED_WORKS, RateAppMgr.RateAction.FORGET_ME };
		string[] aWords = { "Love it", "Maybe later", "Needs work", "Forget me" };
		RateButton[] aButtons = new RateButton[aActions.Length];
		for (int i = 0; i < aActions.Length; i++)
		{
			GameObject aButton = Child(_GO, "BT" + aActions[i]);
			aButton.transform.localPosition = new Vector3(0, -1 - i, 0);
			aButton.AddComponent<BoxCollider>().size = new Vector3(4, 0.8f, 1);
			aButtons[i] = aButton.AddComponent<RateButton>();
			aButtons[i].m_RAMgr = aMgr;
			aButtons[i].m_RateAction = aActions[i];
			aButtons[i].m_Text = Mesh(aButton, "Text", aWords[i]);
		}
		aMgr.m_BTLoveIt = aButtons[0];
		aMgr.m_BTLater = aButtons[1];
		aMgr.m_BTWorks = aButtons[2];
		aMgr.m_BTForget = aButtons[3];
	}

//****************************************************************************
// Scenes
//****************************************************************************
	/// <summary>The first scene: ScInit, with the persistent managers (GameServerController among them).</summary>
	public static void BuildInit()
	{
		MainCamera();
		Managers();
		new GameObject("Init").AddComponent<ScInit>();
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

	/// <summary>About: the credits, the links and the privacy text its popup camera shows.</summary>
	public static void BuildAbout()
	{
		MainCamera();
		Managers();
		Tex("Background", 0.5f, 0.5f, "Images/IntroDB2/fond", new Rect(-512, -384, 1024, 768));
		string[] aButtons = { "Privacy", "Credits", "EULA", "DBA", "VALROVIA", "Rate", "Share" };
		for (int i = 0; i < aButtons.Length; i++)
		{
			Tex(aButtons[i], i < 5 ? 0.15f : 0.3f + 0.15f * (i - 5), i < 5 ? 0.85f - 0.15f * i : 0.12f, "Images/Fx/Tick64");
		}
		Area("Version", 0.15f, 0.05f, 100, 20);
		ScAbout aAbout = new GameObject("ScAbout").AddComponent<ScAbout>();
		aAbout.m_LatinFont = aAbout.m_NonLatinFont = aAbout.m_DefaultFont = NewFont(20);
		aAbout.m_CamPopup = new GameObject("CamPopup").AddComponent<Camera>();
		GameObject aPolicy = new GameObject("PrivacyPolicy");
		aPolicy.transform.position = new Vector3(2, 0, 0);
		aAbout.m_Title = Mesh(aPolicy, "Title", "Privacy");
		aAbout.m_Title.transform.localPosition = new Vector3(0, 2.5f, 0);
		aAbout.m_Content = Mesh(aPolicy, "Content", "Read our privacy policy on the studio's website.");
	}

	/// <summary>The chapter menu: the background and the ten islands it scrolls. ScMenuChap makes the persistent managers itself.</summary>
	public static void BuildMenuChap()
	{
		MainCamera();
		Tex("Fondall", 0, 0, "Images/fond/water", new Rect(-50, 0, 2048, 768));
		for (int i = 0; i < 10; i++)
		{
			Tex("ile" + (i + 1), 0, 0, "Images/MenuChapter/ile" + (i % 5 + 1), new Rect(0, 0, 300, 225));
		}
		BuildAgeGate();
		new GameObject("ScMenuChap").AddComponent<ScMenuChap>();
	}

	/// <summary>The cinematic before the first level: forest, halo, box and its eyes, and the fade.</summary>
	public static void BuildIntroLevel1()
	{
		MainCamera();
		Managers();
		Tex("Background", 0.5f, 0.5f, "Images/fond/water", new Rect(-512, -384, 1024, 768));
		Tex("Forest", 0.5f, 0.5f, "Images/IntroLevel1/forest", new Rect(-512, -384, 1024, 256)).enabled = false;
		Tex("Halo", 0.5f, 0.45f, "Images/Fx/haloN");
		Tex("Box", 0.5f, 0.45f, "Images/IntroLevel1/box");
		Tex("BoxEyes", 0.5f, 0.47f, "Images/IntroLevel1/eyes");
		Tex("FadeToBlack", 0.5f, 0.5f, "Images/Fx/black64", new Rect(-512, -384, 1024, 768));
		new GameObject("ScIntroLevel1").AddComponent<ScIntroLevel1>();
	}

	/// <summary>The second game's storyboard: seven frames and a skip button.</summary>
	public static void BuildIntroDream()
	{
		MainCamera();
		Managers();
		for (int i = 0; i < 7; i++)
		{
			Tex("storyboard" + i, 0.5f, 0.5f, "Images/IntroDream/storyboard");
		}
		new GameObject("ScIntroDream").AddComponent<ScIntroDream>().m_ButSkip = Tex("ButSkip", 0.88f, 0.1f, "Images/MenuWin2/BtnSuivant").gameObject;
	}

	/// <summary>The second game's intro movie: the avatar speaks, with a skip button.</summary>
	public static void BuildIntroDreamMovie()
	{
		MainCamera();
		Managers();
		new GameObject("ScIntroDreamMovie").AddComponent<ScIntroDreamMovie>().m_ButSkip = Tex("ButSkip", 0.88f, 0.1f, "Images/MenuWin2/BtnSuivant").gameObject;
	}

	/// <summary>
	/// What the screens after a level rely on: the play scene leaves a player loaded and a chapter
	/// started. A win screen started on its own gets the first chapter of the selected player.
	/// </summary>
	static void ChapterPlayed()
	{
		if (MthChapterMgr.m_ChapterCurrent == null)
		{
			ScIntro.AwakeAllMgr();
			MthChapterMgr.StartChapter(0);
		}
	}

	/// <summary>The win screens' objects: background, halo, rate and share buttons, and the age gate they open.</summary>
	static AgeGatePopUp WinScreen()
	{
		MainCamera();
		Managers();
		ChapterPlayed();
		Tex("Background", 0.5f, 0.5f, "Images/fond/water", new Rect(-512, -384, 1024, 768));
		Tex("Halo", 0.5f, 0.5f, "Images/Fx/haloN");
		Tex("ButRate", 0.1f, 0.08f, "Images/Fx/Tick64");
		Tex("ButFacebook", 0.22f, 0.08f, "Images/Fx/Tick64");
		return BuildAgeGate();
	}

	/// <summary>A chapter's win screen, loaded by the play scene after the chapter's last level.</summary>
	public static void BuildWin1()
	{
		AgeGatePopUp aGate = WinScreen();
		Area("Dragon", 0.5f, 0.5f, 0, 0).enabled = false;
		new GameObject("ScWin1").AddComponent<ScWin1>().m_AgeGatePopUp = aGate;
	}

	/// <summary>The whole game's win screen, after the last chapter.</summary>
	public static void BuildVictoryAll()
	{
		AgeGatePopUp aGate = WinScreen();
		new GameObject("ScWinAll").AddComponent<ScWinAll>().m_AgeGatePopUp = aGate;
	}

	/// <summary>A diploma, master or intermediate: the diploma itself, then the form behind the age gate.</summary>
	public static void BuildDiploma(bool _IsMaster)
	{
		MainCamera();
		Managers();
		Tex("Background", 0.5f, 0.5f, "Images/IntroDB2/fond", new Rect(-512, -384, 1024, 768));
		Tex("BtnValidate", 0.5f, 0.15f, "Images/MenuWin2/BtnSuivant");
		Mesh(new GameObject("Diploma"), "TitleDB").transform.localPosition = new Vector3(0, -0.3f, 0);
		Area("TitleDiploma", 0.5f, 0.85f, 600, 80);
		Area("TitleAwardedTo", 0.5f, 0.74f, 400, 40);
		Area("TitleName", 0.5f, 0.64f, 500, 60);
		Area("TitleFor", 0.5f, 0.54f, 600, 40);
		Tex("Avatar", 0.5f, 0.38f, "Images/Avatars/avatarNeutre");
		// The form's layers, hidden until the age gate is passed, in front of the diploma.
		GUITexture[] aForm = { Tex("BlackFilter", 0.5f, 0.5f, "Images/Fx/black64", new Rect(-512, -384, 1024, 768)), Tex("FormBg", 0.5f, 0.5f, "Images/MenuWin2/FondWin", new Rect(-400, -300, 800, 600)), Tex("BtnSend", 0.5f, 0.15f, "Images/MenuWin2/BtnSuivant"), Tex("BtnCheckBox", 0.25f, 0.27f, "Images/Diploma/tickOff") };
		for (int i = 0; i < aForm.Length; i++)
		{
			aForm[i].enabled = false;
			aForm[i].transform.position += new Vector3(0, 0, 1 + System.Math.Min(i, 2));
		}
		Area("FormHelp", 0.5f, 0.82f, 700, 40);
		Area("PlayerInfo", 0.3f, 0.72f, 300, 40);
		Area("ParentalInfo", 0.7f, 0.72f, 300, 40);
		Area("NotifyText", 0.5f, 0.27f, 400, 30);
		string[] aFields = { "PlayerInfoName", "PlayerInfoNickname", "ParentalInfoName", "ParentalInfoEmail" };
		for (int i = 0; i < aFields.Length; i++)
		{
			float aX = i < 2 ? 0.3f : 0.7f, aY = i % 2 == 0 ? 0.62f : 0.45f;
			Area(aFields[i], aX, aY, 300, 30);
			Area("TF" + aFields[i], aX, aY - 0.07f, 300, 36);
		}
		ScDiploma aDiploma = new GameObject("ScDiploma").AddComponent<ScDiploma>();
		aDiploma.m_IsMasterDiploma = _IsMaster;
		aDiploma.m_AgeGatePopUp = BuildAgeGate();
	}

	/// <summary>The play scene: the gauge, the x boxes' particles and ScPlayHelp, which builds the rest from the level.</summary>
	public static void BuildMathPlay()
	{
		MainCamera();
		Managers();
		string[] aGauge = { "JaugeFond", "JaugeBottom", "JaugeMiddle", "JaugeTop" };
		float[] aY = { 0, 0, 64, 464 };
		float[] aHeight = { 528, 64, 400, 64 };
		for (int i = 0; i < aGauge.Length; i++)
		{
			Tex(aGauge[i], 0.94f, 0.25f, i < 3 ? "Anims/Jauge/" + aGauge[i] : "Anims/Jauge/J_a0001", new Rect(-32, aY[i], 64, aHeight[i])).transform.position += new Vector3(0, 0, i);
		}
		new GameObject("ParticleCaisseAll");
		GameObject aParticle = new GameObject("ParticleCaisseSeule");
		aParticle.AddComponent<ParticleEmitter>();
		aParticle.AddComponent<ParticleAnimator>();
		new GameObject("ScPlayHelp").AddComponent<ScPlayHelp>();
	}

	/// <summary>A GUITexture of a prefab, under its root, hidden until its window shows it.</summary>
	static GUITexture Part(GameObject _Root, string _Name, float _X, float _Y, string _Texture)
	{
		GUITexture aTex = Tex(_Name, _X, _Y, _Texture);
		aTex.transform.parent = _Root.transform;
		aTex.enabled = false;
		return aTex;
	}

	/// <summary>The win windows of the first game (medals and stars by star type) and of the second (three stars).</summary>
	public static void BuildMenuWin(GameObject _GO)
	{
		Part(_GO, "VictoryHaloOpen", 0.5f, 0.55f, "Images/MenuWin2/FondWin");
		for (int i = 1; i <= 3; i++)
		{
			Part(_GO, "Medal" + i, 0.5f, 0.55f, "Images/MenuWin2/Medal");
			Part(_GO, "Etoile" + i, 0.3f + 0.1f * i, 0.8f, "Images/MenuWin2/etoile");
			for (int j = 1; j <= i; j++)
			{
				Part(_GO, "EtoileM" + i + "_" + j, 0.5f + 0.08f * (j - (i + 1) / 2f), 0.55f, "Images/MenuWin2/etoile");
			}
		}
		Part(_GO, "BetterThanBest", 0.75f, 0.7f, "Images/MenuWin2/BetterThanBest");
		Part(_GO, "ButPlay", 0.5f, 0.2f, "Images/MenuWin2/BtnSuivant");
	}

	/// <summary>The second game's win window for a level that brings a new power.</summary>
	public static void BuildMenuWinDream(GameObject _GO)
	{
		Part(_GO, "VictoryRays", 0.5f, 0.5f, "Images/MenuWin2/VictoryRays");
		Part(_GO, "VictoryPic", 0.5f, 0.55f, "Images/MenuWin2/VictoryPic");
		for (int i = 1; i <= 3; i++)
		{
			Part(_GO, "Etoile" + i, 0.3f + 0.1f * i, 0.8f, "Images/MenuWin2/etoile");
		}
		Part(_GO, "ButPlay", 0.5f, 0.2f, "Images/MenuWin2/BtnSuivant");
	}
}
