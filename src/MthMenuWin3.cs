/*
 * Drives the end-of-level victory screen. The constructor instantiates the MenuWin prefab, finds
 * its textures by name and fits them to the screen, and Open resets them for a new level. Callers
 * then start the stages through ActivateHaloOpen, ActivateDragonDisplay and ActivateMenuDisplay.
 * On each call, OnGUI animates whichever stages are active, timing them from each stage's start
 * time. Which medal and star set appear follows two flags on the level's Pto, and how many stars
 * are revealed follows the root scene's level result; Close hides everything again and OnDestroy
 * ends the explosion animation.
 */
using System;
using UnityEngine;

public class MthMenuWin3 : MthMenuWinBase
{
    GameObject  m_MenuWinGao;

    GameObject    m_Medal1;
    GameObject    m_Medal2;
    GameObject    m_Medal3;

    /// <summary>
    /// Fades in over m_HaloOpenDuration seconds once ActivateHaloOpen has enabled it.
    /// </summary>
    GameObject    m_VictoryHaloOpen;

    GameObject    m_EtoileM1_1;
    GameObject    m_EtoileM2_1;
    GameObject    m_EtoileM2_2;
    GameObject    m_EtoileM3_1;
    GameObject    m_EtoileM3_2;
    GameObject    m_EtoileM3_3;
    GameObject    m_ButPlay;
    GameObject m_BetterThanBest;

    /// <summary>
    /// Final on-screen rects of the stars, cached after screen adaptation because MoveStar
    /// overwrites each pixelInset while the star slides in and needs this target to land on.
    /// </summary>
    Rect    m_REtoileM1_1;
    Rect    m_REtoileM2_1;
    Rect    m_REtoileM2_2;
    Rect    m_REtoileM3_1;
    Rect    m_REtoileM3_2;
    Rect    m_REtoileM3_3;

    AudioClip   m_AudioVlan;
    AudioClip m_AudioVlan3;

    /// <summary>
    /// Set by Open; HasFinished measures from it.
    /// </summary>
    float   m_StartTime;
    /// <summary>
    /// Origin of the star, badge and play-button timeline in OnGUI, set by ActivateMenuDisplay.
    /// </summary>
    float   m_StartMenuWinTime;
    float   m_StartHaloOpenTime;

    float   m_HaloOpenDuration = 0.25f;

    /// <summary>
    /// Medal1's inset before screen adaptation, in standard-screen units; OnGUI uses it to place
    /// the medal label and adapts the result afterwards.
    /// </summary>
    Rect    m_RctMedal = new Rect(0,0,0,0);


    // Animation de départ
    // -------------------
    int m_Level;
    bool m_DoTransform;

    /// <summary>
    /// Time step of the reveal timeline, in seconds. With 0.2, star one appears at 0.2 s, star two
    /// at 0.4 s, star three at 0.6 s, the play button at 0.8 s and the badge at 1.0 s; each star
    /// slides in over one step.
    /// </summary>
    float m_Tempo = 0.2f;
    /// <summary>
    /// Raised by ActivateDragonDisplay; until then OnGUI draws neither the explosion nor the
    /// equations.
    /// </summary>
    bool m_IsActionAnimExplosionStarted;
    ActionAnimExplosion2 m_ActionAnimExplosion;
    /// <summary>
    /// Second equation drawn by OnGUI on screens other than side A; it is built in Open on side B.
    /// </summary>
    MthCardLine m_ResultEqt;

    /// <summary>
    /// Built lazily by OnGUI and reset to null by Open, so each level gets fresh actions.
    /// </summary>
    ActionParallel  m_ActionShowPlayButton;
    ActionParallel m_ActionShowBetterThanBest;

    /// <summary>
    /// Raised by ActivateMenuDisplay; it gates the stars, badge, play button and medal label in
    /// OnGUI.
    /// </summary>
    public bool m_DoMenuWinDisplay;

    /// <summary>
    /// Raised by Open when the level's Pto has a non-empty new power key. Close and OnDestroy then
    /// hide the avatar text, and only Close clears the flag.
    /// </summary>
    public bool     m_IsNewPowerUnlocked;
    public ScPlayBase m_RootScene;

    // INIT
    //
    public MthMenuWin3()
    {

        // Every lookup below finds its object by name in the scene, so it depends on this
        // instance. Each inset is replaced by its screen-adapted version here, so the adaptation
        // happens once per object.
        GameObject.Instantiate(Resources.Load("Prefab/MenuWin"));

        m_EtoileM1_1    = GameObject.Find("EtoileM1_1");
        m_REtoileM1_1   = GUIUtil.AdaptToScreenR(m_EtoileM1_1.guiTexture.pixelInset);
        m_EtoileM1_1.guiTexture.pixelInset = m_REtoileM1_1;

        m_EtoileM2_1    = GameObject.Find("EtoileM2_1");
        m_REtoileM2_1   = GUIUtil.AdaptToScreenR(m_EtoileM2_1.guiTexture.pixelInset);
        m_EtoileM2_1.guiTexture.pixelInset = m_REtoileM2_1;
        m_EtoileM2_2    = GameObject.Find("EtoileM2_2");
        m_REtoileM2_2   = GUIUtil.AdaptToScreenR(m_EtoileM2_2.guiTexture.pixelInset);
        m_EtoileM2_2.guiTexture.pixelInset = m_REtoileM2_2;

        m_EtoileM3_1    = GameObject.Find("EtoileM3_1");
        m_REtoileM3_1   = GUIUtil.AdaptToScreenR(m_EtoileM3_1.guiTexture.pixelInset);
        m_EtoileM3_1.guiTexture.pixelInset = m_REtoileM3_1;
        m_EtoileM3_2    = GameObject.Find("EtoileM3_2");
        m_REtoileM3_2   = GUIUtil.AdaptToScreenR(m_EtoileM3_2.guiTexture.pixelInset);
        m_EtoileM3_2.guiTexture.pixelInset = m_REtoileM3_2;
        m_EtoileM3_3    = GameObject.Find("EtoileM3_3");
        m_REtoileM3_3   = GUIUtil.AdaptToScreenR(m_EtoileM3_3.guiTexture.pixelInset);
        m_EtoileM3_3.guiTexture.pixelInset = m_REtoileM3_3;

        m_ButPlay           = GameObject.Find("ButPlay");
        m_ButPlay.guiTexture.pixelInset     = GUIUtil.AdaptToScreenR(m_ButPlay.guiTexture.pixelInset);

        // Aout 2019
        // ---------
        m_BetterThanBest = GameObject.Find("BetterThanBest");
        m_BetterThanBest.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_BetterThanBest.guiTexture.pixelInset);

        m_Medal1            = GameObject.Find("Medal1");
        // Unlike every other rect here, this one is captured before adaptation.
        m_RctMedal          = m_Medal1.guiTexture.pixelInset;
        m_Medal1.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_Medal1.guiTexture.pixelInset);
        m_Medal2            = GameObject.Find("Medal2");
        m_Medal2.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_Medal2.guiTexture.pixelInset);
        m_Medal3            = GameObject.Find("Medal3");
        m_Medal3.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_Medal3.guiTexture.pixelInset);

        m_VictoryHaloOpen   = GameObject.Find("VictoryHaloOpen");
        m_VictoryHaloOpen.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_VictoryHaloOpen.guiTexture.pixelInset);

        // This clip plays for the first and second stars; the third star has its own clip.
        m_AudioVlan     = Resources.Load("Sons/SndEff_A_SnapDetected_star_sound") as AudioClip;
        m_AudioVlan3 = Resources.Load("Sons/SndEff_A_3rd_star_sound") as AudioClip;

        // Animation
        // ---------
        m_ActionAnimExplosion = new ActionAnimExplosion2();
    }

    /// <summary>
    /// Chains to the default constructor so the textures exist before the root scene is stored;
    /// Open and OnGUI read the level result and Pto through m_RootScene.
    /// </summary>
    public MthMenuWin3(ScPlayBase _ScRoot) : this()
    {
        m_RootScene = _ScRoot;

    }

    // ------------------------------------------------------------------------


    public override bool IsButtonPlayerEnabled() { return m_ButPlay.guiTexture.enabled; }

    /// <summary>
    /// Must run before the Activate methods for each level: it hides all textures, restarts the
    /// time HasFinished measures and resets the flags that OnGUI reads.
    /// </summary>
    public override void    Open(int _Level, bool _DoTransform)
    {
        MthCardFunc_Bracket.GetInstance().Start(); // Init Color System

        HideMenuWinTextures();
        m_StartTime     = Time.time;
        // Cleared so that OnGUI builds fresh play-button and badge animations for this level
        // instead of replaying the previous ones.
        m_ActionShowPlayButton = null;
        m_ActionShowBetterThanBest = null;

        m_DoMenuWinDisplay = false;

        // The flag is only raised here and stays set until Close runs.
        if (m_RootScene.m_LvlInstance.m_Pto.m_NewPowerKey != String.Empty)
        {
            m_IsNewPowerUnlocked = true;
        }

        m_Level = _Level;
        m_DoTransform = _DoTransform;

        m_IsActionAnimExplosionStarted = false;

        #region add mthm  pour rappel du plus court chemin
        // On side B, this prepares the second equation that OnGUI draws under the level's own
        // equation.
        if (ScIntro.IsSideB())
        {
            MthLevelPto pto = ScPlayBase.m_CurrentScene.m_LvlInstance.m_Pto;

            // With fewer than two stars, an equation of the form x = best solution is built from
            // the Pto; otherwise the player's current equation line is cloned.
            if( m_RootScene.m_LvlResult.m_NbStar < 2 )
            {
                // Il manque le plus court chemin a l'equation du joueur , alors affiche celui du Pto
                string tempDoubleParenthesesRlevel = pto.m_BestSolution.Print();
                tempDoubleParenthesesRlevel = tempDoubleParenthesesRlevel.Substring(1, tempDoubleParenthesesRlevel.Length - 2);
                // Both sides get their parent set to the new line, then its layout is computed and
                // inline-processed, the same two steps OnGUI repeats before each draw.
                m_ResultEqt = new MthCardLine();
                m_ResultEqt.m_RightSide = pto.m_BestSolution.Clone();
                m_ResultEqt.m_RightSide.m_Parent = m_ResultEqt;
                m_ResultEqt.m_LeftSide = new MthCardGroupAdd();
                (m_ResultEqt.m_LeftSide as MthCardGroupAdd).Add(new MthCardEltStr("x", MthCardPto.CardType.Transparent));
                m_ResultEqt.m_LeftSide.m_Parent = m_ResultEqt;
                m_ResultEqt.ComputeEqtPosZoom(Vector2.one, Vector2.zero);
                DplMgr.m_Inst.InlineProcess(m_ResultEqt);
            }
            else
            {
                // Le plus court chemin a été joué par le joueur, affiche l'equation maintenue du joueur

                MthLevelInst        LvlInstance = ScPlayBase.m_CurrentScene.m_LvlInstance;
                m_ResultEqt = LvlInstance.GetEqtLine().Clone() as MthCardLine;

            }
        }
        #endregion
    }
    /// <summary>
    /// Returns early when the first star object is null, which with Unity's equality also covers a
    /// destroyed object. Otherwise it hides every texture, hides the avatar text if a new power was
    /// unlocked, and clears both flags.
    /// </summary>
    public override void    Close()
    {
        if (m_EtoileM1_1 == null) return;
        HideMenuWinTextures();

        if (m_IsNewPowerUnlocked)
        {
            MthDecorAvatar.GetInstance().HideText();
        }
        m_IsNewPowerUnlocked = false;
        m_DoMenuWinDisplay = false;
    }

    /// <summary>
    /// Only the enabled flags are cleared; colors and insets stay as they are, so ActivateHaloOpen
    /// resets the halo alpha and MoveStar resets star positions.
    /// </summary>
    void    HideMenuWinTextures()
    {
        m_EtoileM1_1.guiTexture.enabled = false;
        m_EtoileM2_1.guiTexture.enabled = false;
        m_EtoileM2_2.guiTexture.enabled = false;
        m_EtoileM3_1.guiTexture.enabled = false;
        m_EtoileM3_2.guiTexture.enabled = false;
        m_EtoileM3_3.guiTexture.enabled = false;
        m_ButPlay.guiTexture.enabled = false;
        m_BetterThanBest.guiTexture.enabled = false;

        m_Medal1.guiTexture.enabled = false;
        m_Medal2.guiTexture.enabled = false;
        m_Medal3.guiTexture.enabled = false;

        m_VictoryHaloOpen.guiTexture.enabled = false;
    }

    /// <summary>
    /// True once more than m_Tempo (0.2 s by default) has passed since the last Open.
    /// </summary>
    public override bool    HasFinished()
    {
        float   DT = Time.time - m_StartTime;
        return DT > m_Tempo;
    }


    // Privates
    //
    public void MoveStar(float DT2, GUITexture theguitexture, Rect finalRect)
    {
        // DT2 is the slide progress: 0 when the star appears and 1 one step later. Below 1, the
        // star is offset by (1 - DT2) * 200 in x and -(1 - DT2) * 600 in y, so at 0.5 it sits 100
        // right of and 300 lower in y than its final rect. From 1 on, it snaps exactly onto
        // finalRect.
        if (DT2 >= 1.0f)
        {
            // force final position
            theguitexture.pixelInset = finalRect;
        }
        else
        {
            Rect rect = theguitexture.pixelInset;
            rect.x = finalRect.x + (1 - DT2) * 200;
            rect.y = finalRect.y - (1 - DT2) * 600;
            theguitexture.pixelInset = rect;
        }

    }

    public void ActivateHaloOpen()
    {
        // This guard keeps repeated calls from restarting the fade.
        if (m_VictoryHaloOpen.guiTexture.enabled) return;

        m_StartHaloOpenTime = Time.time;
        m_VictoryHaloOpen.guiTexture.enabled = true;
        // Alpha starts at 0 so that the fade in OnGUI begins from transparent.
        Color color = m_VictoryHaloOpen.guiTexture.color;
        color.a = 0;
        m_VictoryHaloOpen.guiTexture.color = color;
    }

    /// <summary>
    /// Starts the reveal timeline and picks one medal. With neither the Yum nor the NbCoup flag it
    /// shows Medal1, with Yum alone Medal2, and in any case with NbCoup Medal3; OnGUI uses the same
    /// split for the stars.
    /// </summary>
    public void ActivateMenuDisplay()
    {
        m_StartMenuWinTime = Time.time;
        m_DoMenuWinDisplay = true;

        if (!MthLevelInst.m_Instance.m_Pto.m_ShowStarYum && !MthLevelInst.m_Instance.m_Pto.m_ShowStarNbCoup)
        {
            m_Medal1.guiTexture.enabled = true;
        }
        else if (MthLevelInst.m_Instance.m_Pto.m_ShowStarYum && !MthLevelInst.m_Instance.m_Pto.m_ShowStarNbCoup)
        {
            m_Medal2.guiTexture.enabled = true;
        }
        else
        {
            m_Medal3.guiTexture.enabled = true;
        }
    }

    /// <summary>
    /// The flag is raised on every side, but the explosion starts only on side A; on other sides
    /// OnGUI draws the two equations instead.
    /// </summary>
    public void ActivateDragonDisplay()
    {
        if (ScIntro.IsSideA()) // Ecran de Victoria-Dragon
        {
            m_ActionAnimExplosion.StartAction(m_Level, m_DoTransform);
        }
        m_IsActionAnimExplosionStarted = true;
    }

    /// <summary>
    /// Each call draws the active stages in order: halo fade, explosion or equations, then stars,
    /// badge, play button and medal label once ActivateMenuDisplay has run. All timing comes from
    /// Time.time, not from how often OnGUI is called.
    /// </summary>
    public override void    OnGUI()
    {
        if (m_VictoryHaloOpen.guiTexture.enabled)
        {
            // Alpha ramps linearly from 0 to 0.5 over the duration, so at 0.125 s of 0.25 s it is
            // 0.25. After the duration the last value set is kept.
            if (Time.time - m_StartHaloOpenTime <= m_HaloOpenDuration)
            {
                float alpha = ((Time.time - m_StartHaloOpenTime)/m_HaloOpenDuration) * 0.5f;

                Color color = m_VictoryHaloOpen.guiTexture.color;
                color.a = alpha;
                m_VictoryHaloOpen.guiTexture.color  = color;

            }
        }

        // Affiche l'explosion
        // -------------------
        if ( m_IsActionAnimExplosionStarted)
        {
            if (ScIntro.IsSideA()) // Ecran de Victoria-Dragon
            {
                m_ActionAnimExplosion.OnGUI();
            }
            else
            {
                // Save Color color
                // ----------------

                Color savColor = GUI.color;

                MthLevelPto    pto          = ScPlayBase.m_CurrentScene.m_LvlInstance.m_Pto;

                // Equations are drawn in black, and the saved GUI.color is put back afterwards.
                GUI.color = Color.black;
                MthCardLineList.m_ShowEqual = true;

                // Each equation is laid out, inline-processed and fitted into a horizontal band
                // before drawing. The level's equation goes from 5.2% to 31.2% of the standard
                // height, and the result equation from 32.5% to 58.5%.
                pto.m_EqtLine.ComputeEqtPosZoom(Vector2.one, Vector2.zero);
                DplMgr.m_Inst.InlineProcess(pto.m_EqtLine);
                Rect rEqu = new Rect(0f,
                        ScreenMgr.ScreenStandardCached.height * 0.052f,
                        ScreenMgr.ScreenStandardCached.width,
                        ScreenMgr.ScreenStandardCached.height * 0.26f);
                DplMgr.PlaceEqtInRect(pto.m_EqtLine, rEqu);
                pto.m_EqtLine.DrawLine();

                m_ResultEqt.ComputeEqtPosZoom(Vector2.one, Vector2.zero);
                DplMgr.m_Inst.InlineProcess(m_ResultEqt);
                rEqu = new Rect(0f,
                        ScreenMgr.ScreenStandardCached.height * 0.325f,
                        ScreenMgr.ScreenStandardCached.width,
                        ScreenMgr.ScreenStandardCached.height * 0.26f);
                DplMgr.PlaceEqtInRect(m_ResultEqt, rEqu);
                m_ResultEqt.DrawLine();

                GUI.color = savColor;
            }
        }

        if(m_DoMenuWinDisplay)
        {

            float   DT = Time.time - m_StartMenuWinTime;

            // This returns from the whole OnGUI, so nothing below is drawn when the star object is
            // gone.
            if(m_EtoileM1_1 == null) return;

            MthLevelResult    Result = m_RootScene.m_LvlResult;

            // Side-A levels have one star slot, Yum levels two and NbCoup levels three. Each star
            // appears only if the result earned it, and enabling it blocks its branch, so its clip
            // plays once; it then slides in through MoveStar.
            if (!MthLevelInst.m_Instance.m_Pto.m_ShowStarYum && !MthLevelInst.m_Instance.m_Pto.m_ShowStarNbCoup)
            { // Niveaux de Side A
                if (DT > m_Tempo)
                {
                    if (m_EtoileM1_1.guiTexture.enabled == false && Result.m_NbStar >= 1)
                    {
                        m_EtoileM1_1.guiTexture.enabled = true;
                        GOMusicMgr.PlayClip2D(m_AudioVlan, 1.0f);
                    }
                }

                // Progress is (DT - m_Tempo) / m_Tempo: with m_Tempo 0.2 and DT 0.3, DT2 is 0.5
                // and the star is halfway in.
                if (m_EtoileM1_1.guiTexture.enabled) MoveStar((DT - m_Tempo) / m_Tempo, m_EtoileM1_1.guiTexture, m_REtoileM1_1);
            }
            else if (MthLevelInst.m_Instance.m_Pto.m_ShowStarYum && !MthLevelInst.m_Instance.m_Pto.m_ShowStarNbCoup)
            { // Niveaux de Yum
                if (DT > m_Tempo)
                {
                    if (m_EtoileM2_1.guiTexture.enabled == false && Result.m_NbStar >= 1)
                    {
                        m_EtoileM2_1.guiTexture.enabled = true;
                        GOMusicMgr.PlayClip2D(m_AudioVlan, 1.0f);
                    }
                }

                if (m_EtoileM2_1.guiTexture.enabled) MoveStar((DT - m_Tempo) / m_Tempo, m_EtoileM2_1.guiTexture, m_REtoileM2_1);

                if (DT > m_Tempo * 2)
                {
                    if (m_EtoileM2_2.guiTexture.enabled == false && Result.m_NbStar >= 2)
                    {
                        m_EtoileM2_2.guiTexture.enabled = true;
                        GOMusicMgr.PlayClip2D(m_AudioVlan, 1.0f);
                    }
                }

                if (m_EtoileM2_2.guiTexture.enabled) MoveStar((DT - m_Tempo * 2) / m_Tempo, m_EtoileM2_2.guiTexture, m_REtoileM2_2);
            }
            else
            { // Niveaux de CoupMin
                if (DT > m_Tempo)
                {
                    if (m_EtoileM3_1.guiTexture.enabled == false && Result.m_NbStar >= 1)
                    {
                        m_EtoileM3_1.guiTexture.enabled = true;
                        GOMusicMgr.PlayClip2D(m_AudioVlan, 1.0f);
                    }
                }

                if (m_EtoileM3_1.guiTexture.enabled) MoveStar((DT - m_Tempo) / m_Tempo, m_EtoileM3_1.guiTexture, m_REtoileM3_1);

                if (DT > m_Tempo * 2)
                {
                    if (m_EtoileM3_2.guiTexture.enabled == false && Result.m_NbStar >= 2)
                    {
                        m_EtoileM3_2.guiTexture.enabled = true;
                        GOMusicMgr.PlayClip2D(m_AudioVlan, 1.0f);
                    }
                }

                if (m_EtoileM3_2.guiTexture.enabled) MoveStar((DT - m_Tempo * 2) / m_Tempo, m_EtoileM3_2.guiTexture, m_REtoileM3_2);

                if (DT > m_Tempo * 3)
                {
                    if (m_EtoileM3_3.guiTexture.enabled == false && Result.m_NbStar >= 3)
                    {
                        m_EtoileM3_3.guiTexture.enabled = true;
                        // The third star plays its own clip instead of m_AudioVlan.
                        GOMusicMgr.PlayClip2D(m_AudioVlan3, 1.0f);
                    }
                }

                if (m_EtoileM3_3.guiTexture.enabled) MoveStar((DT - m_Tempo * 3) / m_Tempo, m_EtoileM3_3.guiTexture, m_REtoileM3_3);
            }

            // Aout 2019
            // ---------
            if (Result.m_NbStar >= 3 && Result.BetterThanBestSolution())
            {
                // The badge needs three stars and a result better than the best solution. It
                // starts after five steps (1.0 s by default), and its caption follows half a step
                // later.
                if (DT > m_Tempo * 5)
                {
                    // Built once per Open, then drawn and advanced on every later call.
                    if (m_ActionShowBetterThanBest == null)
                    {
                        Rect rect = m_BetterThanBest.guiTexture.GetScreenRect();

                        m_ActionShowBetterThanBest = new ActionParallel();

                        ActionSerie serieShowBetterThanBest = new ActionSerie();

                        // This texture action gets an infinite duration, whereas the play button's
                        // gets 0.15.
                        ActionShowTexture actionShowBetterThanBest = new ActionShowTexture(rect.center, Vector2.one, m_BetterThanBest.guiTexture.texture as Texture2D, float.PositiveInfinity);
                        actionShowBetterThanBest.m_DoAdaptToScreen = false;
                        actionShowBetterThanBest.m_LPosTarget.Clear();

                        float zoomUp = 2.0f;

                        Texture2D texture = m_BetterThanBest.guiTexture.texture as Texture2D;
                        // This scale makes the texture fill the badge's screen rect: a 200 px wide
                        // rect over a 100 px texture gives 2. The first target below holds twice
                        // that scale and the second the plain scale.
                        Vector2 s_Final = new Vector2(rect.width / texture.width, rect.height / texture.height);
                        Vector2 position = new Vector2(rect.x, rect.y);

                        actionShowBetterThanBest.m_LPosTarget.Add(new PosTarget(position, s_Final * zoomUp, 0, 1.0f, 0, false));
                        actionShowBetterThanBest.m_LPosTarget.Add(new PosTarget(position, s_Final, 0.1f, 1, 0, false));

                        serieShowBetterThanBest.AddAction(actionShowBetterThanBest);

                        m_ActionShowBetterThanBest.AddAction(serieShowBetterThanBest);

                        m_ActionShowBetterThanBest.StartAction();

                    }

                    m_ActionShowBetterThanBest.OnGUI();

                    m_ActionShowBetterThanBest.DoAction();

                }

                if (DT > m_Tempo * 5.5f)
                {
                    // Save parameters
                    // ---------------

                    Color guiColor = GUI.color;
                    GUI.color = new Color(0.117f, 0.301f, 0.341f);

                    // Skin and font are saved so the caption's font change does not carry over
                    // into other GUI drawing.
                    GUISkin guiSkin = GUI.skin;
                    Font guiFont = GUI.skin.font;
                    GUI.skin.font = FontMgr.GetFont(FontMgr.Type.Tuto, 2).font;

                    string strBetterThanPossible = TextMgr.Get("Win.BetterThanPossible");
                    Vector2 sizePossible = GUIUtil.MeasureString(strBetterThanPossible);

                    Rect rect = m_BetterThanBest.guiTexture.GetScreenRect();
                    // The label starts a third of the text width left of the badge centre and is
                    // vertically centred on it.
                    Rect rLabel = new Rect(rect.center.x - sizePossible.x / 3, rect.center.y - sizePossible.y /2, sizePossible.x, sizePossible.y);

                    // Rotating by -10 degrees about the label centre tilts only this label; the
                    // +10 rotation after it restores the GUI matrix for later drawing.
                    GUIUtility.RotateAroundPivot(-10.0f, rLabel.center);

                    GUI.Label(rLabel, strBetterThanPossible);

                    GUIUtility.RotateAroundPivot(10.0f, rLabel.center);

                    // Restore parameters
                    // ------------------
                    GUI.color = guiColor;
                    GUI.skin = guiSkin;
                    GUI.skin.font = guiFont;

                }
            }

            // ---------

            if (DT > m_Tempo * 4)
            {
                // Built once per Open. The button's screen rect has a bottom-left origin, so y is
                // flipped to GUI's top-left origin: with screen height 768, y 100 and height 80,
                // the new y is 588.
                if (m_ActionShowPlayButton == null)
                {
                    m_RButtonPlayNext = m_ButPlay.guiTexture.GetScreenRect();
                    m_RButtonPlayNext.y = Screen.height - m_RButtonPlayNext.y - m_RButtonPlayNext.height;

                    m_ActionShowPlayButton = new ActionParallel();

                    ActionSerie serieShowPlayButton = new ActionSerie();

                    // The delegate added after this action in the series enables the real play
                    // button texture, which is what IsButtonPlayerEnabled reports.
                    ActionShowTexture actionShowPlayButton = new ActionShowTexture(m_RButtonPlayNext.center, Vector2.one, m_ButPlay.guiTexture.texture as Texture2D, 0.15f);
                    actionShowPlayButton.m_DoAdaptToScreen = false;
                    actionShowPlayButton.m_LPosTarget.Clear();

                    float zoomUp = 2.0f;

                    Texture2D texture = m_ButPlay.guiTexture.texture as Texture2D;
                    Vector2 s_Final = new Vector2(m_RButtonPlayNext.width / texture.width, m_RButtonPlayNext.height / texture.height);
                    Vector2 position = new Vector2(m_RButtonPlayNext.x, m_RButtonPlayNext.y);

                    actionShowPlayButton.m_LPosTarget.Add(new PosTarget(position, s_Final * zoomUp, 0, 1.0f, 0, false));
                    actionShowPlayButton.m_LPosTarget.Add(new PosTarget(position, s_Final, 0.15f, 1, 0, false));

                    serieShowPlayButton.AddAction(actionShowPlayButton);

                    ActionDelegate activePlayButton = new ActionDelegate();
                    activePlayButton.DoActionEvent += () => { m_ButPlay.guiTexture.enabled = true; return true; };

                    serieShowPlayButton.AddAction(activePlayButton);

                    m_ActionShowPlayButton.AddAction(serieShowPlayButton);

                    m_ActionShowPlayButton.StartAction();

                }

                m_ActionShowPlayButton.OnGUI();
                m_ActionShowPlayButton.DoAction();
            }

            // Medal2 or Medal3 is enabled only when the Pto has the Yum or NbCoup flag, so only
            // those levels get this label.
            if (m_Medal2.guiTexture.enabled ||
                m_Medal3.guiTexture.enabled)
            {
                // Save current color
                // ------------------

                Color guiColor = GUI.color;
                GUI.color = new Color(0.117f, 0.301f, 0.341f);

                float width  = 80.0f;
                float height = 75.0f;

                // The label box is 80 x 75 standard units, centred on the standard screen and
                // offset in y by minus the medal's unadapted y and 70% of its height. Yum-only
                // levels also shift it right by 5.37% of the standard width, and the box is then
                // adapted to the real screen.
                Vector2 posRelToMedal = new Vector2(0, -m_RctMedal.y - m_RctMedal.height * 0.7f);

                if (MthLevelInst.m_Instance.m_Pto.m_ShowStarYum && !MthLevelInst.m_Instance.m_Pto.m_ShowStarNbCoup)
                {
                    posRelToMedal              = new Vector2(ScreenMgr.ScreenStandardCached.width * 0.0537f, -m_RctMedal.y - m_RctMedal.height * 0.7f);
                }

                Rect r0 = new Rect();

                r0.x = ScreenMgr.ScreenStandard.width * 0.5f -   width  * 1 / 2   + posRelToMedal.x;
                r0.y = ScreenMgr.ScreenStandard.height * 0.5f  - height * 1 / 2 + posRelToMedal.y;
                r0.width  =  width;
                r0.height =  height;

                r0 = GUIUtil.AdaptToScreenR(r0, false);

                FontMgr.GUILabelCenteredInRect(r0, "Play.Yum", FontMgr.Type.Title, 3, true);

                GUI.color = guiColor;
            }
        }

    }


    /// <summary>
    /// Hides the avatar text for an unlocked power and ends the explosion action; unlike Close, it
    /// leaves the flag set.
    /// </summary>
    public override void    OnDestroy()
    {
        if (m_IsNewPowerUnlocked)
        {
            MthDecorAvatar.GetInstance().HideText();
        }
        // To avoid ActionParallel list for sound and animation sequence between levels 
        if( m_ActionAnimExplosion != null) m_ActionAnimExplosion.EndAction();

    }

}
