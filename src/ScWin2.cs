/*
 * Runs an end-of-chapter win screen. Start marks the chapter's last level as won, checks the next
 * chapter's unlock, saves the player, sizes the dragon and the two buttons, and plays a win sound.
 * Each frame the dragon grows with a damped wobble toward its final rect. A tap on the rate or
 * share button first opens an age-gate popup whose callback does the action, and any other press
 * returns to the chapter menu. A back press closes an open gate.
 */
using UnityEngine;

public class ScWin2 : ScBase
{
    private GameObject m_Dragon = null;

    /// <summary>
    /// The dragon's starting rect is 2 by 2 and centred on the origin, adapted to the screen in
    /// Start.
    /// </summary>
    private Rect m_DragonRect = new Rect(-1f, -1f, 2f, 2f);

    private GUISkin m_TextSkin;
    private float m_StartTime;
    private Rect m_DragonRectFinal;
    /// <summary>
    /// The chapter number is 1-based, so the chapter status and the share text arrays are indexed
    /// with m_NumChapter - 1.
    /// </summary>
    public int m_NumChapter = 1;

    public GameObject m_ButRate;
    public GameObject m_ButFB;
    public Color m_TextColor = new Color(1.0f, 0.75f, 0.0f);
    private Rect m_RectRate;
    private Rect m_RectFB;

    public AgeGatePopUp m_AgeGatePopUp;

    // Text of the message sent on facebook
    private static string[] FBNames = new string[]
                                      {
                                          "Playing a game...",
                                          "But... But...",
                                          "Why didn't anyone told me",
                                          "Algebra is easy!",
                                          "I rule Algebra!"
                                      };

    /// <summary>
    /// Indexed by chapter - 1 like FBNames, so both arrays cover chapters 1 to 5 only.
    /// </summary>
    private static string[] FBCaptions = new string[]
                                         {
                                             "... and learning at the same time",
                                             "this was Maths!",
                                             "that Maths is just like a game ?",
                                             "I wish more games like this!",
                                             "I am done with my Algebra homework. And you?"
                                         };

    // Use this for initialization
    private void Start()
    {
        m_TextSkin = FontMgr.GetFontTitle(3);
        // Chapter statuses are 0-based, so chapter 1 uses status 0.
        PlPlayerStatus.ChapterStatus cs = PlPlayerMgr.m_CurrentPlayer.GetOrCreateChapterStatus(m_NumChapter - 1);
        cs.m_LastLevelWon = true;
        PlPlayerMgr.m_CurrentPlayer.VerifyChapterUnlock(m_NumChapter);
        PlPlayerMgr.SaveCurrentPlayer();

        ScMenuChapBase.SetCurrentIsleCurrentLevelDesign(m_NumChapter);

        m_Dragon = GameObject.Find("Dragon");

        float size = 1.0f;
        if (PrefMgr.m_Screen == PrefMgr.Screen.Small)
        {
            // On small screens the dragon is drawn at twice its texture size.
            size = 2.0f;
        }

        if (m_Dragon != null)
        {
            m_DragonRectFinal.width = m_Dragon.guiTexture.texture.width * size;
            m_DragonRectFinal.height = m_Dragon.guiTexture.texture.height * size;
            // Centres the final rect on the origin. For example, a 256 by 128 texture at size 1
            // gives x = -128 and y = -64.
            m_DragonRectFinal.x = -m_DragonRectFinal.width / 2.0f;
            m_DragonRectFinal.y = -m_DragonRectFinal.height / 2.0f;
            m_DragonRectFinal = GUIUtil.AdaptToScreenR(m_DragonRectFinal, false);

            m_Dragon.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_DragonRect, false);
        }

        m_ButRate = GameObject.Find("ButRate");
        // Each button is shown only when its feature is allowed, and its tap area is expanded at
        // the bottom for easier touches.
        m_ButRate.SetActive(RateApp.CanShowRateApp());
        m_ButRate.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButRate.guiTexture.pixelInset, false);
		m_RectRate = GUIUtil.ExpandRectAtBottom(m_ButRate.guiTexture.GetScreenRect());

        m_ButFB = GameObject.Find("ButFacebook");
        m_ButFB.SetActive(VALROVIA.Facebook.CanFeatureFacebookShare());
        m_ButFB.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButFB.guiTexture.pixelInset, false);
		m_RectFB = GUIUtil.ExpandRectAtBottom(m_ButFB.guiTexture.GetScreenRect());

        FindAndAdaptToScreenR("Background", false);

        // Start time for the dragon animation and for the 0.1 second tap delay in UpdateScWin.
        m_StartTime = Time.time;

        AudioClip sound = Resources.Load("Sons/win_chapter_alt") as AudioClip;
        GOMusicMgr.PlayClip2D(sound);

        m_AgeGatePopUp = new AgeGatePopUp();
    }

    private void UpdateScWin()
    {
        float dt = Time.time - m_StartTime;

        float k = 6.0f;
        float t = 0.6f;
        // Gives f = 1 at dt 0, then a decaying wobble around 1. For example, dt = 0.26 gives about
        // 1 - 0.65 * 1 = 0.35, dt = 0.79 gives about 1 - 0.27 * (-1) = 1.27, and f settles to 1 as
        // the exponential fades.
        float f = 1.0f - Mathf.Exp(-dt / t) * Mathf.Sin(dt * k);
        Rect rect = new Rect();
        // Position is scaled together with size, so all four values of the final rect grow and
        // shrink by the same factor.
        rect.x = m_DragonRectFinal.x * f;
        rect.y = m_DragonRectFinal.y * f;
        rect.width = m_DragonRectFinal.width * f;
        rect.height = m_DragonRectFinal.height * f;

        m_Dragon.guiTexture.pixelInset = rect;
        m_Dragon.guiTexture.enabled = true;

        // Taps in the first 0.1 s are ignored so the touch that closed the level doesn't instantly
        // skip this screen, and taps while the age gate is open are left to the gate.
        if (dt > 0.1f && !m_AgeGatePopUp.IsOpened)
        {
            if (RateApp.CanShowRateApp() && MouseFinger.TestButtonDown(m_RectRate))
            {
                ScBase.PlayClickButtonSound();
                m_AgeGatePopUp.Open(() => {HandleRateButton();});
            }
            else if (VALROVIA.Facebook.CanFeatureFacebookShare() && MouseFinger.TestButtonDown(m_RectFB))
            {
                ScBase.PlayClickButtonSound();
                m_AgeGatePopUp.Open(() => {HandleFBButton(m_NumChapter);});
            }
            else if (Input.GetButtonDown("Fire1"))
            {
                // Any press outside the enabled button areas leaves for the chapter menu.
                LoadLevel(PrefMgr.m_Game_MenuChapitre, true);
            }
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // With the gate closed, a true result from the base update skips the win-screen logic this
        // frame, and while the gate is open the base update is not run.
        if (!m_AgeGatePopUp.IsOpened && base.DoUpdate())
        {
            return;
        }

        UpdateScWin();

        if (IsUserTriggersBack() && m_AgeGatePopUp.IsOpened)
        {
            // Close AgeGate
            m_AgeGatePopUp.Reset();
        }
    }

    /// <summary>
    /// Runs as the age gate's callback. It releases card textures and unused assets before opening
    /// the rate dialog.
    /// </summary>
    public static void HandleRateButton()
    {
        MthCardBk.FlushAllTexture();

        // Clean the resources to minimize the memory's stain.
        Resources.UnloadUnusedAssets();

        // Call the OS rate diaog
        RateApp.OpenRateDialog();
    }

    public static void HandleFBButton(int _Chapter)
    {
        MthCardBk.FlushAllTexture();

        // Clean the resources to minimize the memory's stain.
        Resources.UnloadUnusedAssets();

        // The image name, title and caption all depend on the chapter number, and a number outside
        // 1 to 5 throws on the array index.
        string link = "http://game-share.example/img/DB_Screenshot_Chapter" + _Chapter + ".png";
        string name = FBNames[_Chapter-1];
        string caption = FBCaptions[_Chapter-1];
        string message = "I completed DragonBox Chapter " + _Chapter + "!";
        VALROVIA.Facebook.OpenFacebookShare("YOUR_FACEBOOK_APP_ID", "http://game-share.example/", link, name, caption, message,
            "http://www.game-share.example/fbresponse.php");
    }

    protected override void OnGUI()
    {
        base.OnGUI();

        // Nothing is drawn while the scene is being left.
        if (LeavingScene())
        {
            return;
        }

        GUISkin saveSkin = GUI.skin;
        Color saveColor = GUI.color;

        GUI.skin.font = m_TextSkin.font;
        GUI.color = m_TextColor;

        float offsetY = 10.0f;

        throw new System.Exception("This class isn't in use. If we ever reenable it, we should fix the text localization below to use parametrized values");
    }

    /// <summary>
    /// Detaches the dragon texture before destroying it, so the guiTexture keeps no reference to a
    /// destroyed texture.
    /// </summary>
    private void OnDestroy()
    {
        if (m_Dragon != null)
        {
            Texture2D tex = (Texture2D) m_Dragon.guiTexture.texture;
            m_Dragon.guiTexture.texture = null;
            if (tex != null)
            {
                TextureUtil.DestroyTex(ref tex);
            }
        }
    }
}
