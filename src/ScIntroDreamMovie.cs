/*
 * Plays an intro where two avatar speech lines are queued behind a wait action in one series,
 * which the action manager advances each fixed update. A skip button ends the intro early. On
 * finish, the static launch flag chooses the destination: either chapter 0 is set up and the
 * MathPlay scene loads its first sub-level, or the current island's level menu loads.
 */
using UnityEngine;

public class ScIntroDreamMovie : ScBase {

    public ActionMgr m_ActionMgr ;
    public GameObject m_ButSkip ;
	/// <summary>
	/// Static, so it holds its value across scene loads; true routes the finish to chapter 0's
	/// first sub-level, false back to the island's level menu.
	/// </summary>
	public static bool m_IsLaunchedFromProfile=true;
	private bool	m_HasFinished=false;
    private MthDecorAvatar   m_DecorAvatar;
    private ActionSerie m_ASerie;

    public override void Awake()
    {
        m_ButSkip.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButSkip.guiTexture.pixelInset);
        m_ActionMgr = new ActionMgr();
        m_ActionMgr.Start();

        // Fetched here so that Start can call it, since Awake runs before Start.
        m_DecorAvatar = MthDecorAvatar.GetInstance();
    }
    private void Start()
    {
		m_DecorAvatar.Start();
        m_ASerie = new ActionSerie();
        // Speech is placed 100 units above the bottom of the iPad reference height.
        float ypos = GUIUtil.IpadScreen.y - 100;
		MthDecorAvatar.GetInstance().m_ShowAvatar=false;
        ActionAvatarSpeak l_ActionAvatar0 = new ActionAvatarSpeak("Intro.IntroVideo", 3, 0, ypos);
        ActionAvatarSpeak l_ActionAvatar1 = new ActionAvatarSpeak("Intro.IntroVideo2", 3, 0, ypos);
        m_ASerie.AddAction(new ActionWait(5));
        m_ASerie.AddAction(l_ActionAvatar0);
        m_ASerie.AddAction(l_ActionAvatar1);
        m_ASerie.StartAction();
        m_ActionMgr.Add(m_ASerie);

    }
    public void FixedUpdate()
    {
        m_ActionMgr.FixedUpdate();
        m_DecorAvatar.FixedUpdate();
    }
    public void Update()
    {
        // The m_HasFinished guard stops a second press from triggering a second scene load.
        if (!m_HasFinished && m_ButSkip != null && MouseFinger.TestButtonDown(m_ButSkip.guiTexture))
        {
            MthDecorAvatar.GetInstance().HideText();
            // Removing the series stops any speech actions that have not yet played.
            m_ActionMgr.Remove(m_ASerie);
			LoadFirstLevel();
        }
    }
	
	
	protected override void OnGUI ()
	{
		base.OnGUI ();

		if (m_HasFinished==false)
		{
			m_DecorAvatar.OnGUI();
			ActionFirstPage.DrawButtonText(m_ButSkip, "Skip", ActionFirstPage.TextAlignment.Centered, 0, true,3);
		}
	}
	void LoadFirstLevel()
	{
		m_HasFinished=true;
		if ( m_IsLaunchedFromProfile )
		{
		        // The order matters: the chapter book and level count are prepared before chapter
		        // 0 starts, and the sub-level filename is read only after StartChapter_LL has run.
		        MthChapterBk.GetInstance().Start();
				ScMenuLevel.ComputeMaxNbLevels();
		        ScMenuChap_DB2.StartChapter_LL(0);
		        ScInfoMgr.m_LevelToLoad = MthLevelBk.GetSubLevelFilename(0, 0);
		        
		        LoadLevel("MathPlay");

		}
		else
		{
			LoadLevel("ScMenuLevel"+(ScMenuChapBase.GetCurrentIsleCurrentLevelDesign()+1)+ PrefMgr.m_Game_Suffix);
		}
	}
}
