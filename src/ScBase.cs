/*
 * Base MonoBehaviour for scenes: it builds shared Back and Options buttons registered with
 * ButtonMgr, turns the Escape key into a back action, and changes scenes, optionally behind a
 * fade. One static fader GameObject is created on first use and shared by every instance across
 * loads. LoadLevel sets the leaving flag, clears all buttons, starts the fade out, and a coroutine
 * polls every 0.05 seconds until the fade completes before calling Application.LoadLevel.
 * Subclasses call DoUpdate each frame and skip their own logic when it returns true.
 */
using UnityEngine;
using org.apache.log4j;
using System.Collections;

public class ScBase : MonoBehaviour {

	public Button m_BtReplayLevel;
	
	public Button m_BtUndoMove;
	public Button m_BtBack;
	public Button m_BtOptions;
	
	protected Texture2D m_TexBackButtonUp;
	protected Texture2D m_TexBackButtonDown;
		
	public Texture2D m_TexReplayButtonUp;
	public Texture2D m_TexReplayButtonDown;
	public Texture2D m_TexUndoButtonUp;
	public Texture2D m_TexUndoButtonDown;
	public Texture2D m_TexHintButton;
	public Texture2D m_TexReportBugButton;
	
	public Texture2D m_TexOptionButtonUp;
	public Texture2D m_TexOptionButtonDown;
		
	public Rect m_RButtonReplay;
	public Rect m_RButtonUndo;
	public Rect m_RButtonOption;

	public Rect m_RButtonHint;
	
	protected string m_SceneToLoadBack;
	
	/// <summary>
	/// Static, so it outlives each scene instance; LoadLevel creates it lazily and marks it
	/// DontDestroyOnLoad.
	/// </summary>
	private static GameObject fader;
	private static FadeInOutTexture fadeInOutTexture;

	protected Color m_Color = Color.white;
    protected Logger m_Logger;	
    /// <summary>
    /// Set by LoadLevel and LoadLevelAsync; only ScAwake resets it, so it stays true for the rest
    /// of the scene.
    /// </summary>
    protected bool _LeavingScene = false;
	
	public Camera m_CamPopup;

	/// <summary>
	/// Static override target; empty means none, and it is used only when
	/// BackButtonReturnsWhereItBelongs returns true.
	/// </summary>
	protected static string m_SceneToLoadBackOnReturn = string.Empty;

    protected ScBase()
    {
        // The logger is keyed by the concrete subclass type, not by ScBase.
        m_Logger = LogManager.getLogger(GetType(), Level.Error);
    }
	
	public virtual void Awake() {
		ScAwake();
	}
	
	public virtual void Kill() {
	}

	void OnDisable() {
		
		Kill();
	}

	public virtual void ScAwake () {

		_LeavingScene = false;

		m_TexOptionButtonUp = Resources.Load("Images/IntroDB2/btnOptions") as Texture2D;
		m_TexOptionButtonDown = Resources.Load("Images/IntroDB2/btnOptions") as Texture2D;
		
		// Places the Options rect at the bottom-left with a 15-pixel margin in iPad reference
		// coordinates, then scales it to the screen; a 64-pixel-high texture gives y = reference
		// height - 79.
		m_RButtonOption = GUIUtil.AdaptToScreenR(new Rect(15, GUIUtil.IpadScreen.y - m_TexOptionButtonUp.height - 15, m_TexOptionButtonUp.width, m_TexOptionButtonUp.height) );

	}
	
	/// <summary>
	/// Returns the object even when it has no GUITexture, and null when no object has that name.
	/// </summary>
	protected static GameObject FindAndAdaptToScreenR(string _GOName, bool _KeepRatio = false) {
		
		GameObject go = GameObject.Find(_GOName);
		
		if (go != null) {
			GUITexture goTex = go.guiTexture;
			
			if (goTex != null) {
				goTex.pixelInset = _KeepRatio ? GUIUtil.AdaptToScreenRKeepRatio(goTex.pixelInset) : GUIUtil.AdaptToScreenR(goTex.pixelInset);
			}
		}
		
		return go;
	}
	
	protected virtual void OnButtonBackClicked() {
		
		if (LeavingScene())
			return;

		m_Color = Color.black;
		
		if (m_SceneToLoadBackOnReturn != string.Empty && BackButtonReturnsWhereItBelongs())
			LoadLevel(m_SceneToLoadBackOnReturn);
		else
			LoadLevel(m_SceneToLoadBack);
		
		// The click sound plays after LoadLevel has already started the fade.
		PlayClickButtonSound();
	}

	protected void CreateScBackButton(string _SceneToLoad) {
		m_TexBackButtonUp = Resources.Load("Images/HUD/MenuBtnU") as Texture2D;
		m_TexBackButtonDown = Resources.Load("Images/HUD/MenuBtnD") as Texture2D;
		
		int textureWidth = m_TexBackButtonUp.width;
		int textureHeight = m_TexBackButtonUp.height;
		
		// Small screens enlarge the button by 1.5, truncated by the int cast: 75 becomes 112.
		if (PrefMgr.m_Screen == PrefMgr.Screen.Small) {
			textureWidth = (int) (textureWidth * 1.5);
			textureHeight = (int) (textureHeight * 1.5);
		}	
		
		m_SceneToLoadBack = _SceneToLoad;
		
		// Only one "Back" button is registered; if one exists, m_BtBack is left unset, but the
		// back target above is still updated.
		if (ButtonMgr.getSingleton().GetBt("Back") == null) {
			Vector2 pos = new Vector2(0, 0);
			Vector2 size = new Vector2(textureWidth, textureHeight);
			
			m_BtBack = new Button("Back", pos, size, m_TexBackButtonUp, null, m_TexBackButtonDown);
			m_BtBack.m_BtPixelInset = new Vector2(size.x / 2, size.y / 2);
			m_BtBack.InputUp += OnButtonBackClicked;
			ButtonMgr.getSingleton().AddBouton(m_BtBack);
		}
	}
	
	protected void CreateOptionsButton() {
		
		if (ButtonMgr.getSingleton().GetBt("Options") == null) {
			Vector2 anchor = new Vector2(0, 1);
			Vector2 size = new Vector2(m_TexOptionButtonUp.width, m_TexOptionButtonUp.height);
			
			m_BtOptions = new Button("Options", anchor, size, m_TexOptionButtonUp, null, m_TexOptionButtonDown);
			// Anchored at (0,1) and offset inward by half its size plus the 15-pixel margin.
			m_BtOptions.m_BtPixelInset = new Vector2(size.x / 2 + 15, -size.y / 2 - 15);
			m_BtOptions.InputUp += OnOptionBtnClicked;
			ButtonMgr.getSingleton().AddBouton(m_BtOptions);
		}
	}
	
	public void DrawHintButton()
	{
		if (m_TexHintButton != null)
		{
			GUI.DrawTexture(m_RButtonHint, m_TexHintButton);
		}
	}
	
	protected virtual void OnOptionBtnClicked() {
		
		PlayClickButtonSound();
		
		LoadLevel("ScOption");
	}
		
	protected bool IsUserTriggersBack() {
		return Input.GetKeyDown(KeyCode.Escape);
	}
	
	protected virtual bool BackButtonReturnsWhereItBelongs() {
		return false;
	}
	
	/// <summary>
	/// True means the frame is consumed: either the scene is already leaving or Escape triggered a
	/// back navigation.
	/// </summary>
	protected virtual bool HandleOnScBackButton() {
		
		if (LeavingScene())
			return true;

		if (IsUserTriggersBack())
		{
			OnButtonBackClicked();
			
			return true;
		}
		
		return false;
	}
	
	public static void PlayClickButtonSound() {
		GOMusicMgr.PlayClip2D("Sons/SndEff_click_sound", 1f);
	}
	
	public bool LeavingScene() {
		return _LeavingScene;
	}
		
	public static void SetDefaultFadeTexture() {
		if (fader != null) {
			fader.GetComponent<FadeInOutTexture>().SetDefaultTexture();
		}
	}
	
	protected void LoadLevel(string level, bool _DoFading = true, bool _FastFading = false, Texture2D _FadeTex = null)
	{
	    // A repeated call only warns and then proceeds with a second load.
	    if (LeavingScene())
	    {
	        Debug.LogWarning(string.Format("Trying to load level {0} while leaving scene", level));
	    }

	    _LeavingScene = true;
	
		if(_DoFading)
		{
		    if (fader == null)
		    {
		        fader = new GameObject("FaderGO");
				fadeInOutTexture = fader.AddComponent("FadeInOutTexture") as FadeInOutTexture;
		        fadeInOutTexture.SetDefaultTexture();

				DontDestroyOnLoad(fader);
			}
			
		    // These settings go to the shared fader, so a custom texture stays in effect for later
		    // fades until SetDefaultFadeTexture restores the default.
		    fadeInOutTexture.SetFastFading(_FastFading);
		    if (_FadeTex != null)
		    {
		        fadeInOutTexture.SetTexture(_FadeTex);
		    }
			
			// FadeOut clears every ButtonMgr button, so the old scene's buttons stop reacting
			// during the fade.
			FadeOut();
			
			try
			{
				StartCoroutine(LoadLevelAfterFading(level));
			}
			catch (System.Exception ex)
			{
				Debug.Log("exception : " + ex.ToString());
				m_Logger.Error("Failure to load level: {0}", level, ex);
			}
		}
		else
		{
			DoLoadLevel(level);
		}
	}

    private bool IsFadeCompleted()
    {
        try
        {
            if (fader == null)
            {
                m_Logger.Error("Null fader");
            }
            if (fadeInOutTexture == null)
            {
                m_Logger.Error("Null fadeInOutTexture");
            }
            return fadeInOutTexture.IsFadeCompleted();
        }
        catch (System.Exception ex)
        {
            // Any exception, such as a null fadeInOutTexture, yields false, so the coroutine keeps
            // waiting.
            m_Logger.Error("Failure to load level: {0}", ex);
            return false; 
        }
    }

    private IEnumerator LoadLevelAfterFading(string level)
    {
        while (!IsFadeCompleted())
        {
            yield return new WaitForSeconds(0.05f);
        }
        DoLoadLevel(level);
    }

    private void DoLoadLevel(string level)
    {
        m_Logger.Debug("Loading scene: {0}", level);
        Application.LoadLevel(level);
    }

	public void FadeOut()
	{
		ButtonMgr.getSingleton().ClearAllBt();
		ButtonMgr.getSingleton().ClearCache();
		fadeInOutTexture.FadeOut();
	}
	
	/// <summary>
	/// Skips fading and button clearing; the caller drives the returned operation.
	/// </summary>
	protected AsyncOperation LoadLevelAsync(string level) {
		_LeavingScene = true;
		
		return Application.LoadLevelAsync(level);
	}
	
	/// <summary>
	/// The button and debug managers update even while leaving; only back handling is skipped.
	/// </summary>
	protected bool DoUpdate() {
		

        ButtonMgr.getSingleton().Update();
        DebugMgr.Update();
		
		if (LeavingScene())
			return true;
		
		if (HandleOnScBackButton())
			return true;
		
		return false;
	}
	
	protected virtual void OnGUI () {
		// Debug GUI output stops once a scene change has begun.
		if (LeavingScene())
			return;
		
		DebugMgr.OnGUI();
	}
}
