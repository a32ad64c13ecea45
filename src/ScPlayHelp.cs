using UnityEngine;

//****************************************************************************
// The play scene "MathPlay": it loads the level ScInfoMgr names and joins its
// parts: the equation and deck, the toolbar and its rules, the x boxes and
// chains, the gauge and timer, and the popup that asks before leaving
//****************************************************************************
public class ScPlayHelp : ScPlayBase
{
	public RlToolMgr m_ToolMgr;
	public RlRuleMgr m_RuleMgr;
	public MthDrawX m_DrawX;
	public MthGauge m_Gauge = new MthGauge();
	public MthTimer m_Timer = new MthTimer();
	public MouseUtil m_MouseUtil = new MouseUtil();
	public ActionPopup m_Popup;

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
			PlPlayerMgr.SetCurrentLevelDesign();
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
		m_RuleMgr = new RlRuleMgr(m_ToolMgr, m_LvlInstance.m_Pto.m_LRule);
		m_ToolMgr.m_CurrentTool.Start();

		m_DrawX = new MthDrawX(m_LvlInstance);
		m_DrawX.FxBoxInit(MthLevelFunc.FindAllX());
		m_DrawX.XParticleCompute(MthLevelFunc.FindAllX());
		m_Gauge.Start();
		m_Timer.StartTimer();
		MthLevelCaisseEyes.StartEyes();
		MthDecorAvatar.GetInstance().Start();

		ButtonMgr.getSingleton().ClearAllBt();
		CreateScBackButton(PrefMgr.m_Game_MenuChapitre);
		ScInfoMgr.SetChapter(MthChapterMgr.m_ChapterCurrentID);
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
			MouseUtil.Evt aEvt = m_MouseUtil.m_CurrentEvt;
			if (aEvt.m_Type == MouseUtil.Type.Clic)
			{
				m_ToolMgr.ReceiveClic(aEvt);
			}
			else if (aEvt.m_Type == MouseUtil.Type.DragStart || aEvt.m_Type == MouseUtil.Type.DragMove || aEvt.m_Type == MouseUtil.Type.DragEnd)
			{
				RlRuleMgr.DragCard(aEvt);
			}
		}
		m_ToolMgr.Update();
		m_ToolMgr.UpdateWaiting();
		m_LvlInstance.Update();

		m_DrawX.UpdateRadar(m_LvlInstance.m_NbMove, m_LvlInstance.m_Pto.m_NbMoveBest, MthLevelFunc.FindAllX());
		m_DrawX.FxBoxUpdate(MthLevelFunc.FindAllX());
		m_DrawX.XParticleMove(MthLevelFunc.FindAllX());
		m_Timer.UpdateTime();
		m_Gauge.UpdateGauge(m_Timer.m_PercentRemaining);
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
		MthDecorAvatar.GetInstance().OnGUI();
		ButtonMgr.getSingleton().BtMgrOnGUI();
		if (m_Popup != null)
		{
			m_Popup.OnGUI();
		}
	}

	public override void Kill()
	{
		base.Kill();
		m_DrawX.FxBoxKill();
		TextureUtil.DestroyTex(ref m_TexBackground);
	}
}
