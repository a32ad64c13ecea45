using UnityEngine;

//****************************************************************************
// The play scene "MathPlay": it loads the level ScInfoMgr names and joins its
// parts: the equation and deck, the toolbar and its rules, the x boxes and
// chains, the gauge and timer, the tutorial and new power the level names, the
// popup that asks before leaving, and once the level is won, its result and the
// win window of the game being played
//****************************************************************************
public class ScPlayHelp : ScPlayBase
{
	public RlToolMgr m_ToolMgr;
	public MthDrawX m_DrawX;
	public MthGauge m_Gauge = new MthGauge();
	public MthTimer m_Timer = new MthTimer();
	public MouseUtil m_MouseUtil = new MouseUtil();
	public ActionPopup m_Popup;
	public MthTutoBase m_Tuto;
	public ActionNewPower m_NewPower;
	public MthMenuWinBase m_MenuWin;

	Texture2D m_TexBackground;

//****************************************************************************
// Start
//****************************************************************************
	public override void Awake()
	{
		base.Awake();
		m_CurrentScene = this;
		// Opening this scene directly skips the menus, so the managers, the first chapter and its
		// first level stand in for what they would have set.
		if (!ScIntro.m_WasAwaken)
		{
			ScIntro.AwakeAllMgr();
		}
		if (MthChapterMgr.m_ChapterCurrent == null)
		{
			MthChapterMgr.StartChapter(0);
		}
		MthLevelBk.GetInstance().StartChapter(MthChapterMgr.m_ChapterCurrent.m_Pto);
		if (ScInfoMgr.m_LevelToLoad == null)
		{
			ScInfoMgr.m_LevelToLoad = MthLevelBk.GetSubLevelFilename(0, 0);
		}
	}

	void Start()
	{
		m_CurrentLevelStringId = ScInfoMgr.m_LevelToLoad;
		m_CurrentLevelIntIdx = MthLevelBk.GetInstance().FindLevelIdx(m_CurrentLevelStringId);
		m_LvlInstance = new MthLevelInst(MthLevelBk.GetInstance().LoadLevelById(m_CurrentLevelStringId));
		m_LvlResult = new MelmezaLevelResult();
		TextureUtil.LoadFromBytes(ref m_TexBackground, "Images/fond/" + MthChapterMgr.m_ChapterCurrent.m_Pto.m_BackgroundImage, TextureUtil.DoUponMissing.JUST_WARN);

		m_ToolMgr = new RlToolMgr();
		new RlRuleMgr(m_ToolMgr, m_LvlInstance.m_Pto.m_LRule);
		m_ToolMgr.m_CurrentTool.Start();

		m_DrawX = new MthDrawX(m_LvlInstance);
		m_DrawX.FxBoxInit(MthLevelFunc.FindAllX());
		m_DrawX.XParticleCompute(MthLevelFunc.FindAllX());
		m_Gauge.Start();
		m_Timer.StartTimer();
		MthLevelCaisseEyes.StartEyes();
		(PrefMgr.m_Game == PrefMgr.Game.Dream ? MelmezaDecorAvatar.GetInstance() : MthDecorAvatar.GetInstance()).Start();
		if (PrefMgr.GetShowTuto())
		{
			StartTutorials();
		}

		ButtonMgr.getSingleton().ClearAllBt();
		CreateScBackButton(PrefMgr.m_Game_MenuChapitre);
		ScInfoMgr.SetChapter(MthChapterMgr.m_ChapterCurrentID);
	}

	/// <summary>
	/// The tutorial the level names and the new power it brings.
	/// </summary>
	void StartTutorials()
	{
		MthLevelPto aPto = m_LvlInstance.m_Pto;
		if (aPto.m_TutoName != string.Empty)
		{
			m_Tuto = (MthTutoBase)System.Activator.CreateInstance(System.Type.GetType("MthTuto" + aPto.m_TutoName));
			m_Tuto.StartAction();
		}
		if (aPto.m_NewPowerKey != string.Empty)
		{
			m_NewPower = new ActionNewPower();
			m_NewPower.StartAction();
		}
	}

	/// <summary>
	/// The level's recorded solution plays, a move at a time.
	/// </summary>
	public void PlaySolution()
	{
		m_LvlInstance.m_Reader.Start();
	}

	/// <summary>
	/// The level after this one in the chapter; null after its last level.
	/// </summary>
	string NextLevelId()
	{
		return m_CurrentLevelIntIdx + 1 < MthLevelBk.GetInstance().NbLevels() ? MthLevelBk.GetInstance().FindLevelId(m_CurrentLevelIntIdx + 1) : null;
	}

	/// <summary>
	/// Keeps the result in the player's progress (the best stars, the next level opened, or the
	/// chapter finished after its last level) and opens the win window of the game being played.
	/// </summary>
	void LevelWon()
	{
		m_LvlInstance.m_State = MthLevelInst.State.Won;
		m_LvlResult.Compute(m_LvlInstance);
		int aChapter = MthChapterMgr.m_ChapterCurrentID;
		PlPlayerStatus aPlayer = PlPlayerMgr.m_CurrentPlayer;
		PlPlayerStatus.LevelStatus aStatus = aPlayer.GetOrCreateLevelStatus(aChapter, m_CurrentLevelStringId);
		bool aFirstWin = !aStatus.IsWon();
		aStatus.SetWon(Mathf.Max(aStatus.GetNbStar(), m_LvlResult.m_NbStar));
		string aNext = NextLevelId();
		if (aNext != null)
		{
			PlPlayerStatus.LevelStatus aNextStatus = aPlayer.GetOrCreateLevelStatus(aChapter, aNext);
			if (aNextStatus.IsLocked())
			{
				aNextStatus.Unlock();
			}
		}
		else
		{
			aPlayer.GetOrCreateChapterStatus(aChapter).m_LastLevelWon = true;
			if (aChapter + 1 < MthChapterBk.GetInstance().GetNbChapter())
			{
				aPlayer.VerifyChapterUnlock(aChapter + 1);
			}
		}
		PlPlayerMgr.SaveCurrentPlayer();
		AllMgrPref.m_NbrLevelSolved++;
		m_DrawX.FxBoxStartDisappear();
		ActionFreeXEndLevel aFreeX = new ActionFreeXEndLevel(MthLevelFunc.FindAllX()[0]);
		aFreeX.StartAction();
		aFreeX.DoAction();

		if (PrefMgr.m_Game == PrefMgr.Game.Dream)
		{
			m_MenuWin = m_LvlInstance.m_Pto.m_NewPowerKey != string.Empty ? (MthMenuWinBase)new MelmezaMenuWin2(this) : new MelmezaMenuWin(this);
			m_MenuWin.Open(MthLevelBk.GetLevel(m_CurrentLevelStringId) + 1, aFirstWin);
		}
		else
		{
			MthMenuWin3 aMenuWin = new MthMenuWin3(this);
			aMenuWin.Open(MthLevelBk.GetLevel(m_CurrentLevelStringId) + 1, aFirstWin);
			aMenuWin.ActivateHaloOpen();
			aMenuWin.ActivateMenuDisplay();
			aMenuWin.ActivateDragonDisplay();
			m_MenuWin = aMenuWin;
		}
	}

	/// <summary>
	/// The win window's play button: the next level, or after the chapter's last one its win screen.
	/// </summary>
	void NextLevel()
	{
		string aNext = NextLevelId();
		if (aNext == null)
		{
			LoadLevel("ScWin1");
			return;
		}
		ScInfoMgr.m_LevelToLoad = aNext;
		LoadLevel("MathPlay");
	}

	/// <summary>
	/// A level left goes back to the menu that opened it, when one did.
	/// </summary>
	protected override bool BackButtonReturnsWhereItBelongs()
	{
		return true;
	}

	/// <summary>
	/// Back asks first: the level is left only when the player says so.
	/// </summary>
	protected override void OnButtonBackClicked()
	{
		if (m_Popup != null || LeavingScene())
		{
			return;
		}
		m_Popup = new ActionPopup(TextMgr.Get("Play.ConfirmLeave"), base.OnButtonBackClicked, () => m_LvlInstance.m_State = MthLevelInst.State.Playing);
		m_Popup.StartAction();
	}

//****************************************************************************
// Update
//****************************************************************************
	public void Update()
	{
		// The popup runs on while the scene is left, so that it gives the input back.
		if (m_Popup != null && !m_Popup.DoAction())
		{
			m_Popup = null;
		}
		if (DoUpdate())
		{
			return;
		}

		m_MouseUtil.Update();
		if (m_MouseUtil.m_DoEmit && m_LvlInstance.m_State == MthLevelInst.State.Playing)
		{
			ReceiveGesture(m_MouseUtil.m_CurrentEvt);
		}
		m_ToolMgr.Update();
		m_ToolMgr.UpdateWaiting();
		m_LvlInstance.Update();
		if (m_Tuto != null && !m_Tuto.DoAction())
		{
			m_Tuto = null;
		}
		if (m_NewPower != null && !m_NewPower.DoAction())
		{
			m_NewPower = null;
		}
		if (m_LvlInstance.m_State == MthLevelInst.State.Playing && MthLevelFunc.IsWon())
		{
			LevelWon();
		}
		if (m_MenuWin != null && m_MenuWin.HasFinished() && m_MenuWin.IsButtonPlayerEnabled() && MouseFinger.TestButtonDown(GameObject.Find("ButPlay")))
		{
			NextLevel();
		}

		m_DrawX.UpdateRadar(m_LvlInstance.m_NbMove, m_LvlInstance.m_Pto.m_NbMoveBest, MthLevelFunc.FindAllX());
		m_DrawX.FxBoxUpdate(MthLevelFunc.FindAllX());
		m_DrawX.XParticleMove(MthLevelFunc.FindAllX());
		m_Timer.UpdateTime();
		m_Gauge.UpdateGauge(m_Timer.m_PercentRemaining);
	}

	/// <summary>
	/// A gesture of the player, or of the level's recorded solution: it stops the tutorial's hand; a
	/// tap on the toolbar switches tools, a drag moves a card, and the rules take the rest.
	/// </summary>
	public void ReceiveGesture(MouseUtil.Evt _Evt)
	{
		if (m_Tuto is MthTutoControl)
		{
			((MthTutoControl)m_Tuto).Touch();
		}
		if (_Evt.m_Type == MouseUtil.Type.DragStart || _Evt.m_Type == MouseUtil.Type.DragMove || _Evt.m_Type == MouseUtil.Type.DragEnd)
		{
			RlRuleMgr.DragCard(_Evt);
		}
		else if (_Evt.m_Type != MouseUtil.Type.Clic || !(m_ToolMgr.ReceiveClic(_Evt) || m_ToolMgr.ClicIsInsideATool(_Evt)))
		{
			RlRuleMgr.m_Inst.ReceiveEvt(_Evt);
		}
	}

	void FixedUpdate()
	{
		MthLevelCaisseEyes.FixedUpdate();
		MthDecorAvatar.GetInstance().FixedUpdate();
	}

//****************************************************************************
// Draw
//****************************************************************************
	protected override void OnGUI()
	{
		base.OnGUI();
		if (LeavingScene())
		{
			return;
		}
		if (m_TexBackground != null)
		{
			GUI.depth = 10;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_TexBackground);
			GUI.depth = 0;
		}
		m_LvlInstance.Draw();
		m_DrawX.OnGUIDrawBoxChain(MthLevelFunc.FindAllX());
		m_DrawX.DrawRadar();
		m_ToolMgr.GUIDraw();
		if (m_Tuto != null)
		{
			m_Tuto.OnGUI();
		}
		if (m_NewPower != null)
		{
			m_NewPower.OnGUI();
		}
		if (m_MenuWin != null)
		{
			m_MenuWin.OnGUI();
		}
		MthDecorAvatar.GetInstance().OnGUI();
		ButtonMgr.getSingleton().BtMgrOnGUI();
		if (m_Popup != null)
		{
			m_Popup.OnGUI();
		}
	}

	void OnDestroy()
	{
		if (m_MenuWin != null)
		{
			m_MenuWin.OnDestroy();
		}
	}

	public override void Kill()
	{
		base.Kill();
		m_DrawX.FxBoxKill();
		TextureUtil.DestroyTex(ref m_TexBackground);
	}
}
