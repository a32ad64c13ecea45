using UnityEngine;
using System;
using MthLevelRecorder;
#if SAMPLE_DEFINE_HAS_PARSE
using ParsePackage;
#endif

public class ScWin1 : ScBase {
    private GameObject m_Dragon;
    private GameObject m_Background;
    private GameObject m_Halo;
    private GUISkin m_TextSkin1;
    private GUISkin m_TextSkin2;
    private float m_StartTime;
    private float m_ScreenDisplayDuration = 4.5f;
    private float m_HaloAppearDelay = 1f;
    private float m_HaloAppearsDuration = 1f;
    
    Rect m_DragonRectFinal; 
    public GameObject m_ButRate;
    public GameObject m_ButFB;
    Rect m_RectRate;
    Rect m_RectFB;
    public AgeGatePopUp m_AgeGatePopUp;
   
    Rect m_DragonRect = new Rect(-1, -1, 2, 2);
    public int m_NumChapter = 1;
	public bool m_ClickDone = false;
    public Color m_TextColor = Color.white;

    private Texture2D m_TexEtoile;
	private Texture2D m_FlagTex;
	private Rect  m_FlagRect;	
	
    float m_EtoileResize = 0.8f;
	
	private Texture2D m_TheTexFrontL;
	private Texture2D m_TheTexFrontR;
	private Rect m_RectTexFrontL;
	private Rect m_RectTexFrontR;

	private Texture2D m_BgTex;
	
	static string[] FBNames =  {"Ohh Dragons!", "Wait a minute...sneaky game...is this math?", "I'm well on my way to becoming a math superhero!", "I'm doing math and I'm not bored!", 
		"Who knew I remembered algebra?", "I just solved a fractional equation...", "I think I'm about to be...wait for it", "Pssshhh...algebra is easy",
		"Solving algebraic equations", "Blowing my mind...just played a game"};
	static string[] FBCaptions = {
		"... and learning at the same time", "Sneaky!!!!!", "I wish more games like this!",  "Incredible!",
		"Amazing!", "can YOU do that?", "...a math genius!", "I wish I had DragonBox in my math class!",
		"like a dragon ninja!", "and actually learned algebra!" };

	private void Start () {
          CreateScBackButton(string.Empty);
	    m_TextSkin1 = FontMgr.GetFontTitle(3);
        m_TextSkin2 = FontMgr.GetFontTitle(2);	
		
		m_ClickDone = false;
        //Background
        m_Background = GameObject.Find("Background");	
		if (m_Background != null)
		{
			GUITexture guitex = m_Background.GetComponent<GUITexture>();
			string RealBackgroundFile = MthChapterMgr.m_ChapterCurrent.m_Pto.m_BackgroundImage;
			TextureUtil.LoadFromBytes(ref m_BgTex, "Images/fond/"+RealBackgroundFile, TextureUtil.DoUponMissing.JUST_WARN);			
			guitex.texture = m_BgTex;    
			
			// Chapter World
			RealBackgroundFile = RealBackgroundFile.TrimEnd('b');
			TextureUtil.LoadFromBytes(ref m_TheTexFrontL, "Images/fond/"+RealBackgroundFile+"Plan1", TextureUtil.DoUponMissing.JUST_WARN);	
			TextureUtil.LoadFromBytes(ref m_TheTexFrontR, "Images/fond/"+RealBackgroundFile+"Plan2", TextureUtil.DoUponMissing.JUST_WARN);
			float fact = GUIUtil.AdaptScreenWidthFactor();
			if ( m_TheTexFrontL != null )
			{
				m_RectTexFrontL = new Rect(
					0.0f, 
					0.0f, 
					fact*m_TheTexFrontL.width, 
					fact*m_TheTexFrontL.height
					);
			}
			if ( m_TheTexFrontR != null )
			{
				m_RectTexFrontR = new Rect(
					Screen.width - fact*m_TheTexFrontR.width, 
					0.0f,
					fact*m_TheTexFrontR.width, 
					fact*m_TheTexFrontR.height
					);	
			}
		} 
		
		// halo
        m_Halo = GameObject.Find("Halo");
        m_Halo.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_Halo.guiTexture.pixelInset);
		Color color = m_Halo.guiTexture.color;
		color.a = 0;
		m_Halo.guiTexture.color = color;
		
		m_FlagTex = Resources.Load("Images/Tutorial/NewPowerN") as Texture2D;
		m_FlagRect = new Rect(GUIUtil.IpadScreen.x/2-m_FlagTex.width/2, -10, m_FlagTex.width, m_FlagTex.height);
		m_NumChapter = MthChapterMgr.m_ChapterCurrentID+1;
		
		Texture2D texNext=Resources.Load("Images/MenuWin2/BtnSuivant") as Texture2D;
		Button butNext = new Button("WinChapNext", new Vector2(0.85f, 0.75f), new Vector2(texNext.width, texNext.height), texNext, null, null);
		butNext.InputDown += OnBtnSkipPressed;
		ButtonMgr.getSingleton().AddBouton(butNext);
		
		m_TexEtoile =Resources.Load("Images/MenuWin2/etoile") as Texture2D;
        //The Dragon
        m_Dragon = GameObject.Find("Dragon");

		string prefix = "Dragons";
		if (PrefMgr.m_Screen == PrefMgr.Screen.Small)
		{
			prefix = prefix + "Demi";
		}
		Texture2D tex = null; 
		TextureUtil.LoadFromBytes(ref tex, prefix+"/L"+m_NumChapter+"_08", TextureUtil.DoUponMissing.JUST_WARN);
		m_Dragon.guiTexture.texture = tex;
	
		float factScreenSmall = 1;
		if (PrefMgr.m_Screen == PrefMgr.Screen.Small)
		{
			factScreenSmall = 2;
		}
		
		if ((m_Dragon.guiTexture.texture == null) && (PrefMgr.m_Screen!=PrefMgr.Screen.Small))
		{
			prefix+="Demi";
			Texture2D tex2 = null;
			TextureUtil.LoadFromBytes(ref tex2, prefix+"/L"+m_NumChapter+"_08", TextureUtil.DoUponMissing.JUST_WARN);
			m_Dragon.guiTexture.texture = tex2;
			factScreenSmall = 2;
		}
    
        if (m_Dragon != null)
        {  
			if (m_Dragon.guiTexture.texture != null) 
			{
		        m_DragonRectFinal.width =  m_Dragon.guiTexture.texture.width* factScreenSmall;
				m_DragonRectFinal.height =  m_Dragon.guiTexture.texture.height* factScreenSmall;
				m_DragonRectFinal.x =  -m_DragonRectFinal.width/2;
				m_DragonRectFinal.y = -m_DragonRectFinal.height/2;
				m_DragonRectFinal 	=  GUIUtil.AdaptToScreenR(m_DragonRectFinal);
				m_Dragon.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_DragonRect);
			}
			
        }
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

        // sound
        AudioClip clip = (AudioClip)Resources.Load("Sons/win_chapter_alt");
        GOMusicMgr.PlayClip2D(clip, 1);

        // purge boutons
        ButtonMgr.getSingleton().ClearAllBt();
        ButtonMgr.getSingleton().ClearCache();
        SetDefaultFadeTexture();
    }

	private void OnBtnSkipPressed()		
	{
		if(LeavingScene())
		{
			return;
		}
		if (ScIntro.IsSideA())
		{
			if (m_NumChapter==4)
			{
				m_SceneToLoadBackOnReturn="ScMenuChap";
				LoadLevel("ScDiplomaInter");
			}
			else if (m_NumChapter == 10)
			{
				LoadLevel("ScVictoryAll");
			}
			else
			{
                // The user just won this level, the next time he goes back to this level we have to check the rate apps, 
                // set the following static flag to true.
                ScMenuChap.m_DoRateAppPopupCheck = true;
				LoadLevel(PrefMgr.m_Game_MenuChapitre);			
			}
		}
		else
		{
			LoadLevel(PrefMgr.m_Game_MenuChapPractice);
		}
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
                m_AgeGatePopUp.Open(delegate() { HandleFBButton(m_NumChapter); });
            }
        }

        if (InputInfoReader.m_SolutionTester && !m_ClickDone)
        {
            if (InputInfoReader.m_SolutionTester)
            {
                ScTest2.Next();
				m_ClickDone = true;
            }
            else
            {

                if (ScIntro.IsSideA())
                {
                    LoadLevel(PrefMgr.m_Game_MenuChapitre);
                }
                else
                {
                    LoadLevel(PrefMgr.m_Game_MenuChapPractice);
                }
            }
        }
    }

    void UpdateScWin()
    {
        float timeScreen = Time.time - m_StartTime;

        if (ScIntro.IsSideA())
        {
            // animation d'apparition
            float factor = 1 - Mathf.Exp(-timeScreen / 0.6f) * Mathf.Sin(timeScreen * 6);
            Rect rectScale = new Rect();
            rectScale.x = m_DragonRectFinal.x * factor;
            rectScale.y = m_DragonRectFinal.y * factor;
            rectScale.width = m_DragonRectFinal.width * factor;
            rectScale.height = m_DragonRectFinal.height * factor;
            m_Dragon.guiTexture.pixelInset = rectScale;
            m_Dragon.guiTexture.enabled = true;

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
    }

 

    // ---------------- Obligatoires



    /// <summary>
    /// Allow detection of update pulsation
    /// </summary>
    public void Update()
    {
        if ( m_AgeGatePopUp.IsOpened || !DoUpdate() )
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

    public static void HandleRateButton()
    {
        // Release memory before going to other screens 
        MthCardBk.FlushAllTexture();
        Resources.UnloadUnusedAssets();

        RateApp.OpenRateDialog();
    }
    private static bool IsLastChapter(int _Chapter)
    {
        return _Chapter == ScMenuChapBase.NB_ISLANDS;
    }
    public static void HandleFBButton(int _Chapter)
    {
        // Release memory before going to other screens 
        MthCardBk.FlushAllTexture();
        Resources.UnloadUnusedAssets();

        OpenFacebookForChapter(_Chapter);

    }
    public static void OpenFacebookForChapter(int _Chapter)
    {
        string url = "http://play.example/fb/img/DB2_Screenshot_Chapter" + _Chapter.ToString() + ".png";

        string titleStr = FBNames[_Chapter - 1];
        string headStr = FBCaptions[_Chapter - 1];
        string messStr = "I just finished DragonBox Chapter " + _Chapter.ToString();
        if (!IsLastChapter(_Chapter))
        {
            messStr += "... bring on chapter " + (_Chapter + 1).ToString() + ".";
        }

        VALROVIA.Facebook.OpenFacebookShare("YOUR_FACEBOOK_APP_ID", "http://play.example/", url, titleStr, headStr, messStr, "http://www.play.example/fbresponse.php");
        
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
		
		Rect rectFlag = GUIUtil.AdaptToScreenR( m_FlagRect );		
		GUIUtility.RotateAroundPivot(180f,rectFlag.center);
		GUI.DrawTexture(rectFlag, m_FlagTex);
		GUIUtility.RotateAroundPivot(-180f,rectFlag.center);
		
		GUI.skin.font = m_TextSkin1.font;
		GUI.color = m_TextColor;
		float y = 55*GUIUtil.AdaptScreenHeightFactor();
		Vector2 vectorSizeText = GUIUtil.DrawTextXCentered(y, TextMgr.Get("ChapterWin.ChapterXFinished",m_NumChapter));
	
		float ym = (vectorSizeText.y - y) ;
	
		// Congrats text
		GUI.skin.font =  m_TextSkin2.font;
        GUIUtil.DrawTextXCentered(y + vectorSizeText.y + ym / 4, TextMgr.Get("ChapterWin.Congrats"));
		GUI.color = oldColor;
		GUI.skin.font = m_TextSkin1.font;
		if (m_TexEtoile!=null)
		{
			 Rect rectpos = new Rect(Screen.width/2, Screen.height-100*GUIUtil.AdaptScreenHeightFactor(),200,100);
			int count = PlPlayerMgr.m_CurrentPlayer.CountResult();
			string str = count.ToString();
			Vector2 size = GUIUtil.MeasureString(str);
			rectpos.x -= size.x;
			GUI.Label(rectpos, str);
			
			Rect rectStar = rectpos;
			rectStar.x += size.x+10*GUIUtil.AdaptScreenWidthFactor();
			rectStar.width = m_TexEtoile.width*m_EtoileResize*GUIUtil.AdaptScreenWidthFactor();
			rectStar.height = m_TexEtoile.height*m_EtoileResize*GUIUtil.AdaptScreenHeightFactor();
			rectStar.y += size.y/2-rectStar.height/2;
			
			GUI.DrawTexture(rectStar, m_TexEtoile);
		}
		
		GUI.skin = oldSkin;
		GUI.skin.font = oldFont;
		if( m_TheTexFrontR != null)
		{
			GUI.DrawTexture(m_RectTexFrontR,m_TheTexFrontR);
		}
		if( m_TheTexFrontL != null)
		{
			GUI.DrawTexture(m_RectTexFrontL,m_TheTexFrontL);
		}
        ButtonMgr.getSingleton().BtMgrOnGUI();
        if (m_CamPopup != null)
        {
            m_CamPopup.Render();
        }
		
	}

    private void OnDestroy()
    {
        if (m_Dragon != null && m_Dragon.guiTexture.texture != null)
        {
            Texture2D t = m_Dragon.guiTexture.texture as Texture2D;
            m_Dragon.guiTexture.texture = null;
            TextureUtil.DestroyTex(ref t);
        }
    }

    override public void Kill() {
        base.Kill();
        TextureUtil.DestroyTex(ref m_BgTex);
        TextureUtil.DestroyTex(ref m_TheTexFrontL);
        TextureUtil.DestroyTex(ref m_TheTexFrontR);
    }
    protected override bool BackButtonReturnsWhereItBelongs() { return true; }
}
