/*
 * Runs the chapter-selection menu. Ten island images sit half a screen width apart on a horizontal
 * strip, and the shared scroll value m_T (0 to 1 across the strip) slides the background and
 * islands together. Each FixedUpdate applies scroll inertia from the base class, creates at most
 * one missing island overlay on a 0.1 s timer, and lays out islands, overlays and diploma buttons
 * with a small orbiting wobble. Update turns drags and taps into scrolling; a short tap on an open
 * island starts that chapter and loads the level menu. OnGUI draws chapter labels, per-chapter and
 * total star counts, and the avatar.
 */
using UnityEngine;
using Framework;
using System;

public class ScMenuChap : ScMenuChapBase
{

    public ScMenuChap()
             : base()
    {
    }

    public GUITexture m_Fondall;

    /// <summary>
    /// Set in Awake and cleared in Kill; because it is static, it refers to whichever menu instance
    /// woke last.
    /// </summary>
    public static ScMenuChap m_Inst;

    /// <summary>
    /// Island images indexed by chapter. Awake finds them by name, and they are positioned every
    /// FixedUpdate.
    /// </summary>
    private GUITexture[] m_AIle = new GUITexture[NB_ISLANDS];
    /// <summary>
    /// Per-island overlay objects. Entries stay null until AddOneDragon creates them one at a time,
    /// and SetGUIPosition and OnGUI skip null entries.
    /// </summary>
    private GameObject[] m_ADragon = new GameObject[NB_ISLANDS];
    /// <summary>
    /// Diploma buttons attached to islands 3 and 9. AddOneDragon sets them only when diplomas are
    /// available; otherwise they stay null and every use checks for that.
    /// </summary>
    private GUITexture m_InterDiplomaBt;
    private GUITexture m_DiplomaBt;

    public GUISkin m_Skin;

    public Texture2D m_TexEtoile;
    /// <summary>
    /// Scale applied to the star texture's pixel size before screen adaptation.
    /// </summary>
    private float m_EtoileResize = 0.6f;
    /// <summary>
    /// Time after which AddOneDragon may create the next overlay; m_Delay is the spacing between
    /// creations.
    /// </summary>
    float m_DelayTime;
    float m_Delay = 0.1f;

    public bool m_ScreenIsMoving = false;

    /// <summary>
    /// Per-island wobble state, updated in SetGUIPosition: the angle on a small circular orbit, its
    /// radius in pixels, and the radius's rate of change.
    /// </summary>
    float[] m_Theta = new float[NB_ISLANDS];
    float[] m_Radius = new float[NB_ISLANDS];
    float[] m_VRadius = new float[NB_ISLANDS];

    private Texture2D m_TexDiplomaBt;
    private Texture2D m_TexDiplomaLockedBt;

    /// <summary>
    /// One-shot flag. Start opens the rate-app popup only when this is true and clears it first, so
    /// each request shows the popup once.
    /// </summary>
    public static bool m_DoRateAppPopupCheck = false;

    public static bool m_WasAwaken = false;

    /// <summary>
    /// Starts the chapter data and the player manager. Being static, it needs no menu instance.
    /// </summary>
    public static void Awake_LL()
    {
        MthChapterBk.GetInstance().Start();
        PlPlayerMgr.Start();
        m_WasAwaken = true;
    }

    public override void Awake()
    {
        base.Awake();
        // If the intro scene never woke, the shared managers are created here, so this menu also
        // works as the first loaded scene.
        if (!ScIntro.m_WasAwaken)
        {
            GOAllMgr.Create();
            ScIntro.AwakeAllMgr();
        }
        m_Inst = this;
        Awake_LL();

        // The back button leads to the Intro scene.
        CreateScBackButton("Intro");

        CreateOptionsButton();

        if (IsFeaturedShowButtonScrolling())
        {
            InitScrollButton(new Vector2(0.52f, 0.9f), new Vector2(0.48f, 0.9f), 0.005f);
        }

        // The background and islands are found by scene object name, and their insets are adapted
        // to the screen size once here.
        m_Fondall = GameObject.Find("Fondall").guiTexture;
        m_Fondall.pixelInset = GUIUtil.AdaptToScreenR(m_Fondall.pixelInset, false);

        for (int i = 0; i < NB_ISLANDS; i++)
        {
            m_AIle[i] = GameObject.Find("ile" + (i + 1)).guiTexture;
            m_AIle[i].pixelInset = GUIUtil.AdaptToScreenR(m_AIle[i].pixelInset, false);
            // Start angles step by 0.6π per island (island 2 starts at 1.2π), so neighbours wobble
            // out of phase. Every orbit starts at 5 pixels with a random radial speed.
            m_Theta[i] = i * Mathf.PI * 3 / 5;
            m_Radius[i] = 5;
            m_VRadius[i] = UnityEngine.Random.Range(-0.1f, 0.1f);

        }
        // The first overlay can appear m_Delay (0.1 s) after Awake.
        m_DelayTime = Time.time + m_Delay;

        ScDiploma.CheckDiplomaJustUnlocked();

    }

    void Start()
    {
        // Restores the scroll to the island remembered for the current level design. Island 3 of
        // 10 gives m_T = 3 / 9 ≈ 0.333, which centres island 3 in SetGUIPosition.
        m_T = (float)GetCurrentIsleCurrentLevelDesign() / (m_AIle.Length - 1);

        MouseFingerAdv.m_EventRectForced = false;

        ScIntro.PlayMenuMusic();

        m_SceneToLoadBackOnReturn = "ScMenuChap";

        // Diploma textures are loaded only when diplomas are available; AddOneDragon chooses
        // between the unlocked and locked texture.
        if (PrefMgr.IsDiplomaAvailable())
        {
            m_TexDiplomaBt = Resources.Load<Texture2D>("Images/Diploma/btn-diplome");
            m_TexDiplomaLockedBt = Resources.Load<Texture2D>("Images/Diploma/kdo-diplome");
        }

        if (PrefMgr.IsRateFeedbackAvailable() && m_DoRateAppPopupCheck == true)
        {
            m_DoRateAppPopupCheck = false;
            RateAppMgr.GetInstance().OpenPopup();
        }
    }

    /// <summary>
    /// Returns true when the back press is consumed. During a scene exit every back press is
    /// swallowed. Otherwise an open rate popup is dismissed with FORGET_ME, else an open age gate
    /// is reset, and only when neither is open does the menu go back.
    /// </summary>
    protected override bool HandleOnScBackButton()
    {
        if (LeavingScene())
        {
            return true;
        }

        if (IsUserTriggersBack())
        {
            if (RateAppMgr.GetInstance().IsOpen)
            {
                RateAppMgr.GetInstance().OnClick(RateAppMgr.RateAction.FORGET_ME);
            }
            else if (AgeGatePopUp.Instance.IsOpened)
            {
                AgeGatePopUp.Instance.Reset();
            }
            else
                OnButtonBackClicked();
            return true;
        }

        // A back request the user did not trigger is left unhandled.
        return false;
    }

    void SetGUIPosition()
    {
        Rect pixelRect = m_Fondall.pixelInset;
        // Background x runs from -50 at m_T = 0 to 50 - Screen.width at m_T = 1. At width 1000
        // that is -50 to -950, a slower pan than the islands, which move 4500 pixels over the same
        // range.
        pixelRect.x = -50 - m_T * (Screen.width - 100);
        m_Fondall.pixelInset = pixelRect;

        for (int i = 0; i < m_AIle.Length; i++)
        {
            pixelRect = m_AIle[i].pixelInset;

            float valX = Mathf.Cos(m_Theta[i]) * m_Radius[i];
            float valY = Mathf.Sin(m_Theta[i]) * m_Radius[i];
            // Each call advances the orbit by π/500, so a full turn takes 1000 calls.
            m_Theta[i] += Mathf.PI / 500f;


            // The radial speed gets a random kick and loses a fifth of itself each call, so it
            // stays small and the radius drifts gently instead of running away.
            m_VRadius[i] += UnityEngine.Random.Range(-0.03f, 0.03f) - m_VRadius[i] / 5;
            m_Radius[i] += m_VRadius[i];

            pixelRect.y = Mathf.Floor(Screen.height / 2 - pixelRect.height / 2 + valY);
            // Islands are Screen.width / 2 apart, and the m_T term slides the whole row so that
            // m_T = i / 9 centres island i. At width 1000 and m_T = 3/9, island 3 gets 500·3 −
            // (1/3)·4500 = 0 extra offset, leaving only the wobble.
            pixelRect.x = Mathf.Floor(Screen.width / 2 - pixelRect.width / 2 + Screen.width / 2 * i - m_T * (Screen.width * (m_AIle.Length - 1) / 2) + valX);

            m_AIle[i].pixelInset = pixelRect;

            if (m_ADragon[i] != null)
            {
                // With a zero transform scale, the GUITexture's pixelInset alone sets its screen
                // rect. The overlay is centred on the island and sized by its texture times the
                // screen adapt factors.
                m_ADragon[i].transform.localScale = Vector3.zero;

                Rect pixelRectDragon = new Rect();
                pixelRectDragon.x = Mathf.Floor(pixelRect.x) + pixelRect.width / 2 - GUIUtil.AdaptScreenWidthFactor() * m_ADragon[i].guiTexture.texture.width / 2;
                pixelRectDragon.y = Mathf.Floor(pixelRect.y) + pixelRect.height / 2 - GUIUtil.AdaptScreenHeightFactor() * m_ADragon[i].guiTexture.texture.height / 2;

                pixelRectDragon.width = GUIUtil.AdaptScreenWidthFactor() * m_ADragon[i].guiTexture.texture.width;
                pixelRectDragon.height = GUIUtil.AdaptScreenHeightFactor() * m_ADragon[i].guiTexture.texture.height;

                m_ADragon[i].guiTexture.pixelInset = pixelRectDragon;
            }

            // The diploma button follows island 3. It sits at three quarters of the island's
            // height and at a third of its width when unlocked, a quarter when locked. It is
            // skipped while it has no texture.
            if (i == 3 && m_InterDiplomaBt != null && m_InterDiplomaBt.guiTexture.texture != null)
            {
                m_InterDiplomaBt.transform.localScale = Vector3.zero;

                Rect pixelRectDiploma = new Rect();
                float adjustXAxis = ScDiploma.IsDiplomaInterUnlocked() ? 0.333f : 0.25f;
                pixelRectDiploma.x = Mathf.Floor(pixelRect.x) + pixelRect.width * adjustXAxis;
                pixelRectDiploma.y = Mathf.Floor(pixelRect.y) + pixelRect.height * 3 / 4;

                pixelRectDiploma.width = GUIUtil.AdaptScreenWidthFactor() * m_InterDiplomaBt.guiTexture.texture.width;
                pixelRectDiploma.height = GUIUtil.AdaptScreenHeightFactor() * m_InterDiplomaBt.guiTexture.texture.height;

                m_InterDiplomaBt.guiTexture.pixelInset = pixelRectDiploma;
            }

            // Same placement for the island 9 diploma, keyed on IsDiplomaUnlocked instead.
            if (i == 9 && m_DiplomaBt != null && m_DiplomaBt.guiTexture.texture != null)
            {
                m_DiplomaBt.transform.localScale = Vector3.zero;

                Rect pixelRectDiploma = new Rect();
                float adjustXAxis = ScDiploma.IsDiplomaUnlocked() ? 0.333f : 0.25f;
                pixelRectDiploma.x = Mathf.Floor(pixelRect.x) + pixelRect.width * adjustXAxis;
                pixelRectDiploma.y = Mathf.Floor(pixelRect.y) + pixelRect.height * 3 / 4;

                pixelRectDiploma.width = GUIUtil.AdaptScreenWidthFactor() * m_DiplomaBt.guiTexture.texture.width;
                pixelRectDiploma.height = GUIUtil.AdaptScreenHeightFactor() * m_DiplomaBt.guiTexture.texture.height;

                m_DiplomaBt.guiTexture.pixelInset = pixelRectDiploma;
            }
        }

    }
    /// <summary>
    /// Order matters: the scroll advances first, then a missing overlay may be created, then
    /// everything is placed using the new m_T. Nothing moves while the scene is being left.
    /// </summary>
    void FixedUpdate()
    {
        if (LeavingScene())
        {
            return;
        }

        RecomputeOffsetAndSpeed();
        AddOneDragon();
        SetGUIPosition();
    }

    public override float ConvertXToT(float _X, float _CurrentT)
    {
        // Half a screen width of drag moves one island. At width 1000, a 500-pixel drag adds
        // 500/1000·2/9 = 1/9 to the value at press time.
        return _CurrentT + _X / Screen.width * 2 / (m_AIle.Length - 1);
    }

    private bool HasMoved()
    {
        // Because ConvertXToT maps half a screen width to 1/9, this test amounts to a drag of more
        // than a twelfth of the screen width, for example 100 pixels at width 1200.
        return Mathf.Abs(m_T - m_TButtonDown) / 2 * (m_AIle.Length - 1) > 1.0f / 12.0f;
    }

    protected override void UpdateMouse()
    {
        base.UpdateMouse();

        // On release, the nearest island, round(m_T·9), becomes the remembered island. The release
        // counts as a tap only if it is shorter than m_TimeMaxClic, the scroll passed the HasMoved
        // test, and the pointer drifted horizontally less than m_DistMaxClic scaled by screen
        // height.
        if (MouseFingerAdv.InputButtonUp())
        {
            int idx = Mathf.RoundToInt(m_T * (m_AIle.Length - 1));
            SetCurrentIsleCurrentLevelDesign(idx);
            float t = Time.time - m_TimeButtonDown;
            if (t < m_TimeMaxClic && !HasMoved())
            {
                if (Mathf.Abs(MouseFingerAdv.InputPos().x - m_PosButtonDown.x) < m_DistMaxClic * GUIUtil.AdaptScreenHeightFactor())
                {
                    // Every island is tested. For islands 3 and 9, a hit on an unlocked diploma
                    // button wins, and that island's own hit test is then skipped.
                    for (int i = 0; i < m_AIle.Length; i++)
                    {
                        if (i == 3 && m_InterDiplomaBt != null && ScDiploma.IsDiplomaInterUnlocked() && m_InterDiplomaBt.HitTest(MouseFingerAdv.InputPos()))
                        {
                            LoadLevel("ScDiplomaInter", true);
                        }
                        else if (i == 9 && m_DiplomaBt != null && ScDiploma.IsDiplomaUnlocked() && m_DiplomaBt.HitTest(MouseFingerAdv.InputPos()))
                        {
                            LoadLevel("ScDiploma", true);
                        }
                        else if (m_AIle[i].HitTest(MouseFingerAdv.InputPos()))
                        {
                            if (ChapterIsOpen(i))
                            {
                                // A hit on an open chapter tints its overlay dark red (red channel
                                // halved to 0.5) before starting the chapter.
                                Color color = Color.red;
                                color.r /= 2;
                                if (m_ADragon[i] != null)
                                    m_ADragon[i].guiTexture.color = color;
                                StartChapter(i);
                                ScBase.PlayClickButtonSound();
                            }
                            else
                            {
                                GOMusicMgr.PlayClip2D("Sons/locked_chapter_or_level/locked_chapter3", 1);
                            }
                        }
                    }
                }
            }

            if (MouseFinger.m_IsMultiTouch)
            {
                MouseFingerAdv.m_MasterFinger = -1;
            }
        }
    }

    public void Update()
    {
        // When DoUpdate returns true, this frame's input handling is skipped.
        if (DoUpdate())
        {
            return;
        }

        UpdateMouse();
    }

    private bool ChapterIsOpen(int _which)
    {
        PlPlayerStatus currentPlayer = PlPlayerMgr.m_CurrentPlayer;
        // The player's unlock check runs before the status is read (and created if absent), so the
        // result reflects that check.
        currentPlayer.VerifyChapterUnlock(_which);
        PlPlayerStatus.ChapterStatus CtStatus = currentPlayer.GetOrCreateChapterStatus(_which);
        if (CtStatus.IsLocked())
        {
            return false;
        }
        return true;

    }

    protected override void OnGUI()
    {
        base.OnGUI();
        if (LeavingScene())
        {
            return;
        }

        if (PrefMgr.m_ShowVersion)
            GUI.Label(new Rect(10, 10, 200, 100), "Version " + PrefMgr.GetFullDisplayVersionNumber());
        GUISkin oldSkin = GUI.skin;
        Font oldFont = GUI.skin.font;
        // Labels below use the title font; the skin and font are restored at the end.
        GUI.skin.font = FontMgr.GetFontTitle(2).font;

        // Chapter labels are hidden while the rate-app popup is open. Each label appears only once
        // its overlay exists and the chapter book has an entry for that index.
        if (!RateAppMgr.GetInstance().IsOpen)
        {
            for (int i = 0; i < m_ADragon.Length; i++)
            {
                if (m_ADragon[i] != null && i < MthChapterBk.GetInstance().m_LChapterPto.Count)
                {
                    // The star texture is loaded on first use here. Until it is loaded or assigned
                    // on the component, the total-stars block further down is not drawn.
                    if (m_TexEtoile == null)
                    {
                        m_TexEtoile = (Texture2D)Resources.Load("Images/MenuWin2/etoile");
                    }
                    PlPlayerStatus currentPlayer = PlPlayerMgr.m_CurrentPlayer;
                    PlPlayerStatus.ChapterStatus ctStatus = currentPlayer.GetOrCreateChapterStatus(i);

                    if (!ctStatus.IsLocked())
                    {
                        Rect destinationRect = new Rect();
                        Rect rectIsle = m_AIle[i].pixelInset;
                        Rect rectFirstIsle = m_AIle[0].pixelInset;
                        destinationRect.x = rectIsle.x + rectIsle.width / 3;
                        // Every label uses the first island's y, so all chapter names sit on one
                        // row below the islands; x follows a third of each island's width.
                        destinationRect.y = rectFirstIsle.y + rectFirstIsle.height;

                        float w = 200;
                        destinationRect.height = w;
                        destinationRect.width = w;
                        var parameters = new object[] { i + 1 };
                        string chapterNameLabel = TextMgr.Get("MenuChap.ChapterX", parameters);
                        GUI.Label(destinationRect, chapterNameLabel);
                        // The star icon goes one text line lower, followed by a label of stars
                        // earned over the chapter's maximum, such as 12/24.
                        destinationRect.y += GUIUtil.MeasureString(chapterNameLabel).y * 1;

                        destinationRect.width = m_TexEtoile.width * m_EtoileResize * GUIUtil.AdaptScreenWidthFactor();
                        destinationRect.height = m_TexEtoile.height * m_EtoileResize * GUIUtil.AdaptScreenHeightFactor();

                        GUI.DrawTexture(destinationRect, m_TexEtoile);

                        destinationRect.x += destinationRect.width + 10;

                        w = 200;
                        destinationRect.width = w;
                        destinationRect.height = w;
                        int nbStars = ctStatus.CountNbStars();
                        GUI.Label(destinationRect, nbStars.ToString() + "/" + MthChapterBk.GetInstance().m_LChapterPto[i].m_NbStarMax);
                    }
                }
            }
        }

        if (m_TexEtoile != null)
        {
            // The total star count is right-aligned at five sixths of the screen width by
            // subtracting its measured width, 70 scaled pixels above the bottom. The star icon
            // follows 10 scaled pixels to its right, centred vertically on the text.
            Rect destinationRect = new Rect(Screen.width * 5 / 6, Screen.height - 70 * GUIUtil.AdaptScreenHeightFactor(), 200, 100);
            int nbStars = PlPlayerMgr.m_CurrentPlayer.CountResult();
            string nbStarsStr = nbStars.ToString();
            Vector2 size = GUIUtil.MeasureString(nbStarsStr);
            destinationRect.x -= size.x;

            GUI.Label(destinationRect, nbStarsStr);

            Rect rectImage = destinationRect;
            rectImage.x += size.x + 10 * GUIUtil.AdaptScreenWidthFactor();
            rectImage.width = m_TexEtoile.width * m_EtoileResize * GUIUtil.AdaptScreenWidthFactor();
            rectImage.height = m_TexEtoile.height * m_EtoileResize * GUIUtil.AdaptScreenHeightFactor();
            rectImage.y += size.y / 2 - rectImage.height / 2;

            GUI.DrawTexture(rectImage, m_TexEtoile);

            // The avatar follows the star icon at half its texture size, raised by half its
            // height.
            Texture2D tex = PlPlayerMgr.GetCurrentAvatarTex();
            if (tex != null)
            {
                rectImage.x += rectImage.width;
                rectImage.width = tex.width * 0.5f * GUIUtil.AdaptScreenWidthFactor();
                rectImage.height = tex.height * 0.5f * GUIUtil.AdaptScreenHeightFactor();
                rectImage.y -= rectImage.height / 2;

                GUI.DrawTexture(rectImage, tex);
            }

        }

        // The skin font was changed above, so the saved skin and its font are put back before
        // other GUI draws.
        GUI.skin = oldSkin;
        GUI.skin.font = oldFont;
        // The button manager and camera popup draw after the skin is restored, so they appear over
        // the menu.
        ButtonMgr.getSingleton().BtMgrOnGUI();

        if (m_CamPopup != null)
            m_CamPopup.Render();
    }

    public static void StartChapter_LL(int which)
    {
        // The island is stored first and then read back, so the chapter manager receives the
        // stored index rather than the raw argument. The level book is then started from that
        // chapter's data.
        SetCurrentIsleCurrentLevelDesign(which);
        MthChapterMgr.StartChapter(GetCurrentIsleCurrentLevelDesign());
        MthLevelBk.GetInstance().StartChapter(MthChapterMgr.m_ChapterCurrent.m_Pto);
    }

    public void StartChapter(int which)
    {
        m_Logger.Debug("StartChapter " + which);
        // Indices at or past the chapter book's count reload the scene named by
        // PrefMgr.m_Game_MenuChapitre instead of starting a chapter. Otherwise the level menu
        // "ScMenuLevel" plus the game suffix is loaded.
        if (which >= MthChapterBk.GetInstance().GetNbChapter())
        {
            LoadLevel(PrefMgr.m_Game_MenuChapitre, true);
            return;
        }
        StartChapter_LL(which);
        string toLoad = "ScMenuLevel";
        toLoad += PrefMgr.m_Game_Suffix;
        LoadLevel(toLoad, true);
    }

    void AddOneDragon()
    {
        // At most one overlay is created per m_Delay interval, for the lowest island that has
        // none, so all ten appear over about a second.
        if (Time.time < m_DelayTime)
        {
            return;
        }
        m_DelayTime = Time.time + m_Delay;
        for (int i = 0; i < m_ADragon.Length; i++)
        {
            if (m_ADragon[i] == null)
            {

                GameObject go = new GameObject();
                go.AddComponent("GUITexture");

                // Placed at the island's position with z one higher and zero scale, so the
                // pixelInset set in SetGUIPosition gives its rect.
                go.transform.localPosition = m_AIle[i].transform.localPosition + new Vector3(0, 0, 1);
                go.transform.localScale = Vector3.zero;
                GUITexture textureGo = go.guiTexture;
                Texture2D tex = null;
                Color col = new Color();
                ComputeChapterDragon(ref tex, ref col, i);
                textureGo.guiTexture.texture = tex;
                textureGo.guiTexture.color = col;

                // Stored before the break below, so the next call moves on to the following
                // island.
                m_ADragon[i] = go;
                bool bOpen = false;
                if (i < m_ADragon.Length - 1)
                {
                    PlPlayerStatus.ChapterStatus ctStatusAfter = PlPlayerMgr.m_CurrentPlayer.GetOrCreateChapterStatus(i + 1);
                    if (ctStatusAfter.IsOpen())
                    {
                        bOpen = true;
                    }
                }
                else
                {
                    PlPlayerStatus.ChapterStatus ctStatus = PlPlayerMgr.m_CurrentPlayer.GetOrCreateChapterStatus(i);
                    if (ctStatus.CountNbStars() == MthChapterBk.GetInstance().m_LChapterPto[i].m_NbStarMax)
                    {
                        bOpen = true;
                    }
                }

                // Diploma
                if (PrefMgr.IsDiplomaAvailable())
                {
                    // When diplomas are available, islands 3 and 9 also get a child button object
                    // showing the unlocked or locked texture. SetGUIPosition places it and
                    // UpdateMouse hit-tests it.
                    if (i == 3 || i == 9)
                    {
                        GameObject diplomaGo = new GameObject();
                        diplomaGo.name = "Diploma";
                        diplomaGo.AddComponent("GUITexture");
                        diplomaGo.transform.parent = go.transform;

                        diplomaGo.transform.localPosition = m_AIle[i].transform.localPosition + new Vector3(0, 0, 2);
                        diplomaGo.transform.localScale = Vector3.zero;

                        GUITexture diplomaTextureGo = diplomaGo.guiTexture;
                        if (i == 3)
                        {
                            diplomaTextureGo.texture = ScDiploma.IsDiplomaInterUnlocked() ? m_TexDiplomaBt : m_TexDiplomaLockedBt;
                            m_InterDiplomaBt = diplomaTextureGo;
                        }
                        else
                        {
                            diplomaTextureGo.texture = ScDiploma.IsDiplomaUnlocked() ? m_TexDiplomaBt : m_TexDiplomaLockedBt;
                            m_DiplomaBt = diplomaTextureGo;
                        }
                    }
                }

                break;
            }
        }
    }

    /// <summary>
    /// Locked chapters get a dim texture (0.2 grey, half alpha) from Images/fond/kadna. Open
    /// chapters get a grey-tinted DragonsDemi texture chosen by chapter and progress: chapter index
    /// 2 with level index 5 loads DragonsDemi/L3_05. A missing texture only warns in the loader,
    /// then throws here.
    /// </summary>
    private void ComputeChapterDragon(ref Texture2D _Tex, ref Color _Col, int _Chapter)
    {
        PlPlayerStatus player = PlPlayerMgr.m_CurrentPlayer;
        player.VerifyChapterUnlock(_Chapter);
        PlPlayerStatus.ChapterStatus ctStatus = player.GetOrCreateChapterStatus(_Chapter);
        if (ctStatus.IsLocked())
        {
            _Col.r = _Col.b = _Col.g = 0.2f;
            _Col.a = 0.5f;
            _Tex = (Texture2D)Resources.Load("Images/fond/kadna");
            return;
        }

        _Col = Color.grey;
        int levelIdx = FindLastUnlockedLevelIdxForChapter(player, _Chapter);
        string resource = "DragonsDemi/L" + (_Chapter + 1) + "_0" + levelIdx;

        TextureUtil.LoadFromBytes(ref _Tex, resource, TextureUtil.DoUponMissing.JUST_WARN);
        if (_Tex == null)
        {
            throw new Exception("Resource '" + resource + "' not found");
        }
    }

    /// <summary>
    /// Returns 8 when the level design is fully open or the chapter is finished. Otherwise it
    /// returns one more than the level number of the last unlocked level, or 1 when none is found.
    /// </summary>
    public static int FindLastUnlockedLevelIdxForChapter(PlPlayerStatus Player, int ChapterId)
    {
        int levelIdx = 1;
        if (Player.IsLevelDesignFullyOpen() || Player.HasFinishedChapter(ChapterId))
        {
            levelIdx = 8;
        }
        else
        {
            PlPlayerStatus.LevelStatus levelStatus = Player.FindLastUnlockedLevelForChapter(ChapterId);
            if (levelStatus != null)
            {
                levelIdx = MthLevelBk.GetLevel(levelStatus.m_NumLevel) + 1;
            }
        }
        return levelIdx;
    }


    /// <summary>
    /// Clears the shared button manager's buttons and cache when this menu object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        ButtonMgr.getSingleton().ClearAllBt();
        ButtonMgr.getSingleton().ClearCache();
    }

    /// <summary>
    /// Tears the menu down. It clears the static instance, destroys the overlays and the islands'
    /// GUITexture components, and drops the arrays and button references. It then flushes card
    /// textures and unloads assets that are no longer referenced.
    /// </summary>
    public override void Kill()
    {
        base.Kill();
        m_Inst = null;

        m_Fondall = null;

        for (int i = 0; i < m_ADragon.Length; i++)
        {
            GameObject.Destroy(m_ADragon[i]);
            m_ADragon[i] = null;
        }
        m_ADragon = null;

        for (int i = 0; i < m_AIle.Length; i++)
        {
            GameObject.Destroy(m_AIle[i]);
            m_AIle[i] = null;
        }
        m_AIle = null;

        m_Fondall = null;
        m_BtBack = null;
        m_BtOptions = null;
        m_BtReplayLevel = null;
        m_BTScrollLeft = null;
        m_BTScrollRight = null;
        m_BtUndoMove = null;

        MthCardBk.FlushAllTexture();
        Resources.UnloadUnusedAssets();
    }
}
