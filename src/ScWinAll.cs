using UnityEngine;
using MthLevelRecorder;
#if SAMPLE_DEFINE_HAS_PARSE
using ParsePackage;
#endif

public class ScWinAll : ScBase
{
    private GameObject[] m_Dragon;
    private int m_NbChapters;
    private GameObject m_Halo;
    private float m_StartTime;
    private float m_HaloAppearDelay = 0.1f;
    private float m_HaloAppearsDuration = 1f;
    
    public GameObject m_ButRate;
    public GameObject m_ButFB;
    Rect m_RectRate;
    Rect m_RectFB;
    public AgeGatePopUp m_AgeGatePopUp;
    public Color m_TextColor = Color.white;
    
    private int m_StarTot;
    private int m_StarMax;
    
    private Texture2D m_TexEtoile;
    float m_EtoileResize = 0.4f;
    float factScreenSmall;

    private void Start()
    {
        CreateScBackButton("Intro");
        
        m_NbChapters = MthChapterBk.GetInstance().m_LChapterPto.Count;
        m_Dragon = new GameObject[m_NbChapters];
        factScreenSmall = 2;
        string prefix = "DragonsDemi";
        for( int iDragon = 0 ; iDragon < m_Dragon.Length ; ++iDragon)
        {
            m_Dragon[iDragon] = new GameObject("Dragon"+(iDragon+1));
            Transform t = m_Dragon[iDragon].transform;
            t.position = new Vector3(0.5f, 0.5f, 2);
            t.localScale = new Vector3(0, 0, 1);
            GUITexture g = m_Dragon[iDragon].AddComponent<GUITexture>();
            g.pixelInset = new Rect(-220, -210, 443, 420);
            g.enabled = false;
             if (g != null)
            {
				Texture2D tex = null;
       			TextureUtil.LoadFromBytes(ref tex, prefix+"/L"+(iDragon+1)+"_08", TextureUtil.DoUponMissing.JUST_WARN);
                g.texture = tex;
				
				if((g.texture == null) && (PrefMgr.m_Screen!=PrefMgr.Screen.Small))
				{
					prefix+="Demi";
					Texture2D tex2 = null;
					TextureUtil.LoadFromBytes(ref tex2, prefix+"/L"+(iDragon+1)+"_08", TextureUtil.DoUponMissing.JUST_WARN);
					g.texture = tex2;
					factScreenSmall = 2;
				}    
                g.pixelInset = GUIUtil.AdaptToScreenR(g.pixelInset);
            }
        }
		
		m_TexEtoile = (Texture2D)Resources.Load("Images/MenuWin2/etoile");
		
        //Rate
        m_ButRate = GameObject.Find("ButRate");
		m_ButRate.SetActive(RateApp.CanShowRateApp());
        m_ButRate.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButRate.guiTexture.pixelInset);
        m_RectRate = GUIUtil.ExpandRectAtBottom(m_ButRate.guiTexture.GetScreenRect());

        //Facebook
        m_ButFB = GameObject.Find("ButFacebook");
        m_ButFB.SetActive(VALROVIA.Facebook.CanFeatureFacebookShare());
        m_ButFB.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButFB.guiTexture.pixelInset);
        m_RectFB = GUIUtil.ExpandRectAtBottom(m_ButFB.guiTexture.GetScreenRect());

        FindAndAdaptToScreenR("Background", false);

        m_StartTime = Time.time;
        AudioClip clip = (AudioClip)Resources.Load("Sons/win_game_clap");
        GOMusicMgr.PlayClip2D(clip, 1);

        // Halo
        m_Halo = GameObject.Find("Halo");
        m_Halo.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_Halo.guiTexture.pixelInset);
        Color color = m_Halo.guiTexture.color;
        color.a = 0;
        m_Halo.guiTexture.color = color;

        // calc stars
        m_StarTot = PlPlayerMgr.m_CurrentPlayer.CountResult();
        foreach (MthChapterPto chapPto in MthChapterBk.GetInstance().m_LChapterPto)
        {
            m_StarMax += chapPto.m_NbStarMax;
        }

		
        // open practice    
        PlPlayerMgr.SaveCurrentPlayer(); // calculate practice available
		if (PrefMgr.IsPracticeAvailable())
		{
            PrefMgr.OpenPractice();
        }
        PrefMgr.SavePrefs();
    }

    /// <summary>
    /// Check for the click on the following button,  reset on click
    /// </summary>
    void HandleClicks()
    {

        float timeScreen = Time.time - m_StartTime;
        const float TIME_BEFORE_CHECKING_CLICK = 0.1f;
        if (timeScreen > TIME_BEFORE_CHECKING_CLICK)
        {
            // check click on Rate
            if (RateApp.CanShowRateApp() && MouseFinger.TestButtonDown(m_RectRate))
            {
                PlayClickButtonSound();
                m_AgeGatePopUp.Open(delegate() { HandleRateButton(); });
            }
            else if (VALROVIA.Facebook.CanFeatureFacebookShare() && MouseFinger.TestButtonDown(m_RectFB))
            {
                PlayClickButtonSound();
                m_AgeGatePopUp.Open(delegate() { HandleFBButton(); });
            }

            // check screen click
			else if (Input.GetButtonDown("Fire1"))
			{
				// Finished Game : go to diploma screen
				m_SceneToLoadBackOnReturn="Intro";
				LoadLevel("ScDiploma");
			}
        }
    }





    void UpdateScWin()
    {
        float timeScreen = Time.time - m_StartTime;

        // animation d'apparition
        float factor = 1 - Mathf.Exp(-timeScreen / 0.6f) * Mathf.Sin(timeScreen * 6);
        Rect rectScale = new Rect();
        for( int iDragon = 0 ; iDragon < m_Dragon.Length ; ++iDragon)
        {
            rectScale.width = m_Dragon[iDragon].guiTexture.texture.width/2 * factor*factScreenSmall;
            rectScale.height = m_Dragon[iDragon].guiTexture.texture.height/2 * factor*factScreenSmall;
            
            float AngleEtat1 = iDragon*(Mathf.PI*2)/m_Dragon.Length;
            float AngleEtat2 = iDragon*(Mathf.PI*2)/m_Dragon.Length+(Mathf.PI*2);
            float intAction = 1 - Mathf.Exp(-timeScreen / 0.6f);
            float FinalAngle = AngleEtat1*(1-intAction)+AngleEtat2*intAction;
                
            float iDistCercle = 300*factor;
            rectScale.x =  Mathf.Cos(FinalAngle)*iDistCercle - rectScale.width /2;
            rectScale.y = Mathf.Sin(FinalAngle)*iDistCercle- rectScale.height/2;
            m_Dragon[iDragon].guiTexture.pixelInset = GUIUtil.AdaptToScreenR(rectScale);
            m_Dragon[iDragon].guiTexture.enabled = true;
        }

        // faire apparaitre le Halo
        if (timeScreen > m_HaloAppearDelay)
        {
            Color color = m_Halo.guiTexture.color;
            if (color.a < 0.5f)
            {
                color.a += (0.5f / m_HaloAppearsDuration) * Time.deltaTime;
                m_Halo.guiTexture.color = color;
            }
        }
    }

    // ---------------- Obligatoires



    /// <summary>
    /// Allow detection of update pulsation
    /// </summary>
    public void Update()
    {
        if (m_AgeGatePopUp.IsOpened || ! DoUpdate() )
        {
            UpdateScWin();
            if (!m_AgeGatePopUp.IsOpened)
            {
                HandleClicks();
            }
            if (IsUserTriggersBack() && m_AgeGatePopUp.IsOpened)
            {
                m_AgeGatePopUp.Reset();
            }
        }
    }



    private void HandleRateButton()
    {
        ScWin1.HandleRateButton();
    }


    private void HandleFBButton()
    {
        ScWin1.HandleFBButton( m_NbChapters );
    }

    protected override void OnGUI()
    {
        base.OnGUI();

        if(LeavingScene())
        {
            return;
        }
		
        GUISkin oldSkin = GUI.skin;
        Font oldFont = GUI.skin.font;
		Color oldColor = GUI.color;
        // Avatar
        Texture2D avatar = PlPlayerMgr.GetCurrentAvatarTex();
        if (avatar != null)
        {
            float fx = avatar.width * GUIUtil.AdaptScreenWidthFactor();
            float fy = avatar.height * GUIUtil.AdaptScreenHeightFactor();
            Rect rect = new Rect(Screen.width / 2 - fx / 2, Screen.height / 2 - fy / 2 + 30*GUIUtil.AdaptScreenHeightFactor(), fx, fy);
            GUI.DrawTexture(rect, avatar);
        }
        // text
        DrawText();
		
		GUI.skin.font =   FontMgr.GetFontTitle(2).font;
		GUI.color     =   m_TextColor;
			
		if (m_TexEtoile!=null)
		{
			Rect rectpos = new Rect(Screen.width*0.65f, Screen.height*0.51f,200,100);
			string str = m_StarTot.ToString()+"/"+m_StarMax;
			Vector2 size = GUIUtil.MeasureString(str);
			rectpos.x -= size.x;
			GUI.color =  m_TextColor; 
			GUI.Label(rectpos, str);
			
			Rect rectStar = rectpos;
			rectStar.x += size.x+5*GUIUtil.AdaptScreenWidthFactor();
			rectStar.width = m_TexEtoile.width*m_EtoileResize*GUIUtil.AdaptScreenWidthFactor();
			rectStar.height = m_TexEtoile.height*m_EtoileResize*GUIUtil.AdaptScreenHeightFactor();
			rectStar.y += size.y/3-rectStar.height/2;
			
			GUI.DrawTexture(rectStar, m_TexEtoile);
		}
		GUI.color = oldColor;
        
        GUI.skin = oldSkin;
        GUI.skin.font = oldFont;
        if (m_CamPopup != null)
        {
            m_CamPopup.Render();
        }
    }

    private void DrawText()
    {
        GUI.skin.font =   FontMgr.GetFontTitle(3).font;
		GUI.color	  =   m_TextColor;
        TextAnchor oldAlign = GUI.skin.label.alignment;
        GUI.skin.label.alignment = TextAnchor.MiddleCenter;

        string text = TextMgr.Get("Win.Mastered");

        Vector2 vectorSize = GUIUtil.MeasureString(text);
        float midi = Screen.height / 2 - vectorSize.y / 2 - 130*GUIUtil.AdaptScreenHeightFactor();
        GUIUtil.DrawTextXCentered(midi, text);


        GUI.skin.label.alignment = oldAlign;
    }



    private void OnDestroy()
    {
        for (int iDragon = 0; iDragon < m_Dragon.Length; ++iDragon)
        {
            m_Dragon[iDragon] = GameObject.Find("Dragon" + (iDragon + 1));
            if (m_Dragon[iDragon] == null)
            {
                continue;
            }

            GUITexture guit = m_Dragon[iDragon].guiTexture;
            if (guit != null && guit.texture != null)
            {
                Texture2D t = guit.texture as Texture2D;
                guit.texture = null;
                TextureUtil.DestroyTex(ref t);
            }
        }
    }
}
