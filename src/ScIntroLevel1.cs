/*
 * Plays a timed intro sequence as a state machine, then loads the first level of chapter 0. Update
 * moves m_CurState forward when Time.time passes m_TimeStart plus the current phase's duration,
 * resets m_TimeStart on each change and animates alpha values. OnGUI draws the forest until
 * loading begins, scrolls it during ForestMove, and builds and draws the text and skip button
 * during DisplayText. Start caches the scene objects, colours and forest rectangle that both loops
 * read. The skip button jumps to FadeOut, after which LoadFirstLevel sets up the chapter and loads
 * the play scene.
 */
using UnityEngine;

//================================================================================
public class ScIntroLevel1 : ScBase
{

	/// <summary>
	/// Phase lengths in seconds; each is compared with Time.time minus m_TimeStart, and several
	/// also set per-frame alpha rates as 1/duration.
	/// </summary>
	float m_ForestMoveDuration = 1.2f;
	float m_HaloAppearsDuration		= 0.25f;
	float m_EyesAppearsDuration		= 2;
	float m_EyesBeforeAppearsDuration = 1;
	float m_FadeToBlackDuration		= 1;
    float m_BoxDisappearsDuration	= 1;
	float m_DisplayTextDuration		= 8;
    float m_DisplaySkipBtnDelay     = 2.5f;

	/// <summary>
	/// Starts as Start, the enum's default value, so the sequence begins without explicit
	/// initialisation.
	/// </summary>
	State m_CurState;
	/// <summary>
	/// Time.time when the current phase began; reset at every state change.
	/// </summary>
	float m_TimeStart;

	GameObject m_Background;
	GameObject m_Box;
    GameObject m_Eyes;
	GameObject m_Halo;
    GameObject m_FadeToBlack;

	GUITexture m_HaloGuiTex;
	GUITexture m_FadeGuiTex;

	/// <summary>
	/// Set on entering FadeOut; OnGUI draws the black overlay only once it is true.
	/// </summary>
	bool	m_StartFade;

	Texture2D m_ForestTex1;
	Rect m_ForestRect1;
	/// <summary>
	/// DrawFadeToBlack raises this alpha, while m_FadeBoxCol's alpha falls during DisapearBox and
	/// is applied to both box and halo.
	/// </summary>
	Color m_FadeCol;
    Color m_FadeBoxCol;

    Button m_ButNext;
	
	/// <summary>
	/// Created lazily by OnGUI on the first DisplayText frame; Update calls DoAction on it in the
	/// same state.
	/// </summary>
	ActionShowText m_ActionShowText;

	enum State
	{
		Start,
		ForestMove,
		HaloAppears,
		EyesAppears,
		DisapearBox,
		DisplayText,
		FadeOut,
		LoadingScene
	}

	//--------------------------------------------------------------------------------
	void Start()
	{
		m_Background = GameObject.Find( "Background" );
		m_Box		 = GameObject.Find( "Box" );
		m_Eyes 		 = GameObject.Find( "BoxEyes" );
        m_Halo       = GameObject.Find( "Halo" );
		m_FadeToBlack = GameObject.Find( "FadeToBlack");
		
		m_HaloGuiTex  = m_Halo.guiTexture;
		m_FadeGuiTex  = m_FadeToBlack.guiTexture;
		m_FadeCol	  = m_FadeGuiTex.color;
		m_FadeBoxCol  = m_Box.guiTexture.color;
		
		// Every texture's inset goes through the same GUIUtil conversion that DrawForest applies
		// to the forest rectangle.
		m_Background.guiTexture.pixelInset = GUIUtil.AdaptToScreenR( m_Background.guiTexture.pixelInset );
		m_Box.		 guiTexture.pixelInset = GUIUtil.AdaptToScreenR( m_Box.		guiTexture.pixelInset );
        m_Eyes.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_Eyes.guiTexture.pixelInset);
        m_Halo.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_Halo.guiTexture.pixelInset);
        m_FadeToBlack.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_FadeToBlack.guiTexture.pixelInset);

        // Eyes, halo and fade overlay stay hidden until their phases enable them.
        m_Eyes.guiTexture.enabled = false;
        m_Halo.guiTexture.enabled = false;
		m_FadeGuiTex.enabled = false;
		
		m_ForestTex1 = GameObject.Find("Forest").guiTexture.texture as Texture2D;
        // Puts the forest's bottom edge at the bottom of GUIUtil.IpadScreen (y = height of that
        // screen minus texture height, plus 1); ForestMove then pushes it down.
        m_ForestRect1 = new Rect(0, GUIUtil.IpadScreen.y - m_ForestTex1.height + 1, m_ForestTex1.width, m_ForestTex1.height);

		// The Start phase waits one second from this moment.
		m_TimeStart = Time.time;
		
		ScMenuLevel2.StartChapterMusic();
	}

	//--------------------------------------------------------------------------------
	public void Update() 
	{
		switch( m_CurState )
		{
			case State.Start:
				if( Time.time > m_TimeStart + 1 )
				{
					m_CurState = State.ForestMove;
					m_TimeStart = Time.time;
				}
			break;
			
			case State.ForestMove:
				if( Time.time > m_TimeStart + m_ForestMoveDuration ) // Finished ? 
				{
					// The halo is enabled at zero alpha so HaloAppears fades it in from
					// transparent.
					m_Halo.guiTexture.enabled = true;
					Color c = m_HaloGuiTex.color;
					c.a = 0;
					m_HaloGuiTex.color = c;
					
					m_CurState = State.HaloAppears;
					
					m_TimeStart = Time.time;
				}
			break;
			
			case State.HaloAppears:
				//Halo
				Color cc = m_HaloGuiTex.color;
				// Adds 1/duration per second: with 0.25 s that is 4 per second, so alpha reaches
				// about 1 when the phase ends.
				cc.a += 1 / m_HaloAppearsDuration * Time.deltaTime;
				m_HaloGuiTex.color = cc;
				
				if( Time.time > m_TimeStart + m_HaloAppearsDuration )
				{
					m_CurState = State.EyesAppears;
					m_TimeStart = Time.time;
				}
				
			break;
			
			case State.EyesAppears:
				// Yeux
				if (m_Eyes.guiTexture.enabled == false 
					&& Time.time > m_TimeStart + m_EyesBeforeAppearsDuration)
				{
					m_Eyes.guiTexture.enabled = true;
				}
				else if (m_Eyes.guiTexture.enabled == true 
					     && Time.time > m_TimeStart + m_EyesBeforeAppearsDuration+m_EyesAppearsDuration)
				{
                    m_Eyes.guiTexture.enabled = false;
					
					m_CurState = State.DisapearBox;
					m_TimeStart = Time.time;
				}
			break;
			
			
			case State.DisapearBox:
                // Fades from the box's original alpha at 1 per second; the halo receives the box's
                // whole colour, not just its alpha.
                m_FadeBoxCol.a -= 1 / m_BoxDisappearsDuration * Time.deltaTime;
                m_Box.guiTexture.color = m_FadeBoxCol;
                m_HaloGuiTex.color = m_FadeBoxCol;

                if (m_Box.guiTexture.enabled
                    && Time.time > m_TimeStart + m_BoxDisappearsDuration)
                {
                    m_Box.guiTexture.enabled = false;

                    m_CurState = State.DisplayText;
                    m_TimeStart = Time.time;
                }
			break;
			
			case State.DisplayText:
				m_ActionShowText.DoAction();

                // The skip button is built once, 2.5 s into the text phase; the null check stops a
                // second one being added.
                if (m_ButNext == null && Time.time > m_TimeStart + m_DisplaySkipBtnDelay)
                {
                    Texture2D tex = Resources.Load("Images/MenuWin2/BtnSuivant") as Texture2D;
                    m_ButNext = new Button("introNext", new Vector2(0.85f, 0.8f), new Vector2(tex.width, tex.height), tex, null, null);
                    m_ButNext.InputDown += new Button.BtEvent(OnBtnSkipPressed);

                    ButtonMgr.getSingleton().AddBouton(m_ButNext);
                }
				
				// After 8 s, or earlier through OnBtnSkipPressed, the fade begins.
				if( Time.time > m_TimeStart + m_DisplayTextDuration )
				{
					m_CurState = State.FadeOut;
					m_TimeStart = Time.time;
				}
			break;
			
			case State.FadeOut:
				if( !m_StartFade )
				{
					m_StartFade = true;
				}
				if( Time.time > m_TimeStart + m_FadeToBlackDuration )
				{
                    m_CurState = State.LoadingScene;

                    m_TimeStart = Time.time;

                    // Shows the overlay as a GUITexture with the alpha DrawFadeToBlack reached, so
                    // the screen stays dark once OnGUI stops drawing it; leaving FadeOut makes
                    // LoadFirstLevel run once.
                    m_FadeGuiTex.color = m_FadeCol;
                    m_FadeGuiTex.enabled = true;

                    LoadFirstLevel();
				}
			break;
			
			case State.LoadingScene:
				//nothing to do...
			break;
			
			default:
			break;
		}
		
		// Runs in every state, so the skip button takes input as soon as it is added.
		ButtonMgr.getSingleton().Update();
	}
	
	//--------------------------------------------------------------------------------
	private void DrawForest()
	{
		// Draws the strip, then again rotated 180° about the screen centre, giving an upside-down
		// copy on the opposite edge.
		GUI.DrawTexture( GUIUtil.AdaptToScreenR( m_ForestRect1 ), m_ForestTex1 );
		
		Vector2 PivotPoint = new Vector2( Screen.width / 2, Screen.height/ 2 );
		GUIUtility.RotateAroundPivot( 180, PivotPoint );
		GUI.DrawTexture( GUIUtil.AdaptToScreenR( m_ForestRect1 ), m_ForestTex1 );
		// Undoes the rotation so later GUI drawing is not turned.
		GUIUtility.RotateAroundPivot( -180, PivotPoint );
	}
		
	private void DrawFadeToBlack()
	{
		Color oldCol = GUI.color;
		// GUI.color is restored afterwards so other GUI calls are not tinted.
		m_FadeCol.a += 1 / m_FadeToBlackDuration * Time.deltaTime;
		GUI.color = m_FadeCol;
		GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height ), m_FadeGuiTex.texture );
		GUI.color = oldCol;
	}

    private void OnBtnSkipPressed()
    {
        // Also resets the phase clock so the full fade still runs before loading.
        m_CurState = State.FadeOut;
        m_TimeStart = Time.time;
    }

	protected override void OnGUI()
	{
		base.OnGUI();
		
		// The forest stops drawing once loading starts.
		if( m_CurState != State.LoadingScene )
		{
			DrawForest();
		}

		switch( m_CurState )
		{

			case State.Start:
			break;
			
			case State.ForestMove:
				// Moves the forest down 30% of its height over the phase: a 200 px texture moves
				// 60 px in 1.2 s, 50 px per second.
				m_ForestRect1.y += 0.3f * m_ForestTex1.height /  m_ForestMoveDuration * Time.deltaTime;
			break;
			
			case State.HaloAppears:
			break;
			
			case State.EyesAppears:
			break;
			
			case State.DisplayText:
				// Measures the text in title font size 3, converts it to iPad coordinates, then
				// centres it horizontally at a quarter of the height.
				if( m_ActionShowText == null )
				{
					string displayedText = TextMgr.Get("Goal.YouMust");
					GUI.skin.font = FontMgr.GetFontTitle(3).font;
					Vector2 s = GUIUtil.AdaptScreenToIpad( GUIUtil.MeasureString(displayedText) );
					Rect r = new Rect(GUIUtil.IpadScreen.x/2 - s.x/2 , GUIUtil.IpadScreen.y/4 - s.y/2, s.x, s.y);
					
					m_ActionShowText = new ActionShowText(r, FontMgr.Type.Title, 3, "Goal.YouMust", m_DisplayTextDuration, Color.black, true);
					m_ActionShowText.m_NbLetterPerSec = 20;
					m_ActionShowText.m_CenterInRect = false;
					m_ActionShowText.StartAction();
				}
				
				m_ActionShowText.OnGUI();
				
				// Buttons are drawn only in this phase.
				ButtonMgr.getSingleton().BtMgrOnGUI();
				
			break;
			
			case State.FadeOut:
				if( m_StartFade )
				{
					DrawFadeToBlack();
				}
			break;
			
			default:
				break;
		}
	}

	//--------------------------------------------------------------------------------
	private void LoadFirstLevel() 
	{
		// Prepares chapter 0 and sub-level (0, 0), makes "ScMenuLevel" the return scene, then
		// loads "MathPlay".
		MthChapterBk.GetInstance().Start();
		ScMenuChap_DB2.StartChapter_LL( 0 );
		
		ScInfoMgr.m_LevelToLoad = MthLevelBk.GetSubLevelFilename( 0, 0);
		
		ScBase.m_SceneToLoadBackOnReturn = "ScMenuLevel";
		ScInfoMgr.SetChapter( 0 );
		LoadLevel("MathPlay", true, false, null );
		
	}	
	
}
