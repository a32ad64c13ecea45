/*
 * Builds and runs the options screen. Start finds the scene's text and button objects by name,
 * scales them to the screen, hides the work-version-only rows in production builds, lays out one
 * flag rectangle per supported language and fills the labels. Each frame, Update fades the
 * registered texts back toward white and tests clicks on the flags, toggles and volume buttons. A
 * click writes its change to PrefMgr or GOMusicMgr, refreshes the matching label and can tint it
 * red as feedback. OnGUI draws the flags, dimming all but the current language, and preferences
 * are saved when the object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScOption : ScBase {
	/// <summary>
	/// Holds each GUIText found through FindAndResizeText. ResetFont and the per-frame fade in
	/// Update walk only this list, so a text found any other way keeps its font and never fades.
	/// </summary>
	List<GUIText> m_LGUIText = new List<GUIText>();
	
	GameObject m_LanguageVal;
	GameObject m_MusicPlus;
	GameObject m_MusicMinus;
	GameObject m_SoundPlus;
	GameObject m_SoundMinus;
	
	GameObject m_LanguageTxt;
	GameObject m_LevelDesignTxt;
	GameObject m_LevelDesignVal;
	GameObject m_LevelDesignVal2;
	GameObject m_OptionTutoTxt;
	GameObject m_OptionTutoVal;
	GameObject m_MusicTxt;
	GameObject m_SoundTxt;
	GameObject m_MusicVal;
	GameObject m_SoundVal;
	GameObject m_EditorModeTxt;
	GameObject m_EditorModeVal;
	
	
	
	/// <summary>
	/// Color given to a clicked label's material; the fade loop in Update then moves it back to
	/// white over time.
	/// </summary>
	Color m_ColorAction = Color.red;
	
	/// <summary>
	/// m_LFlag, m_LRFlag and m_LRFlag2 are parallel lists indexed by position in
	/// TextMgr.SUPPORTED_LANGUAGES: the texture, the full click area, and the drawn area inset by a
	/// tenth of the cell on each side.
	/// </summary>
	List<Texture2D> m_LFlag = new List<Texture2D>();
	List<Rect> m_LRFlag = new List<Rect>();
	List<Rect> m_LRFlag2 = new List<Rect>();
	/// <summary>
	/// Top-left cell of the flag grid; its width is also the step between columns.
	/// </summary>
	Rect m_RFlag = new Rect();
	int m_NbFlagPerLine = 6;
	
	/// <summary>
	/// Tint for flags that are not the current language: full color at 30% opacity.
	/// </summary>
	Color	UnselectedFlagColor = new Color( 1.0f, 1.0f, 1.0f, 0.3f );

	/// <summary>
	/// Work-only rows are shown, and their clicks accepted, only when PrefMgr.m_ProdVersion is
	/// false.
	/// </summary>
	bool IsWorkVersion() {
		return !PrefMgr.m_ProdVersion;
	}
	
	// Use this for initialization
	void Start () {
		// Wakes all managers when ScIntro has not yet done so, before any of them is used below.
		if ( ScIntro.m_WasAwaken == false ) {
			ScIntro.AwakeAllMgr();
			MouseFingerAdv.m_EventRectForced = false;
		}
		
		GamingStatsMgr.GetInstance().NotifySelectedOption( "Options" );
		
		FindAndAdaptToScreenR( "Background", false );
		
		m_LanguageTxt		= FindAndResizeText( "LanguageTxt", FontMgr.Type.Tuto );
		m_LanguageVal		= FindAndResizeText( "LanguageVal", FontMgr.Type.Tuto );
		m_LevelDesignTxt	= FindAndResizeText( "LevelDesignTxt", FontMgr.Type.Tuto );
		m_LevelDesignVal	= FindAndResizeText( "LevelDesignVal", FontMgr.Type.Tuto );
		m_LevelDesignVal2	= FindAndResizeText( "LevelDesignVal2", FontMgr.Type.Tuto );
		// The work-only rows are still looked up, so their fields are set even in production; they
		// are only hidden, and Update also guards their clicks with IsWorkVersion.
		m_LevelDesignTxt	.SetActive( IsWorkVersion() );
		m_LevelDesignVal	.SetActive( IsWorkVersion() );
		m_LevelDesignVal2	.SetActive( IsWorkVersion() );
		
		m_OptionTutoTxt		= FindAndResizeText( "OptionTutoTxt", FontMgr.Type.Tuto );
		m_OptionTutoVal		= FindAndResizeText( "OptionTutoVal", FontMgr.Type.Tuto );
		m_OptionTutoTxt		.SetActive( IsWorkVersion() );
		m_OptionTutoVal		.SetActive( IsWorkVersion() );
		
		m_MusicTxt			= FindAndResizeText( "MusicTxt", FontMgr.Type.Tuto );
		m_SoundTxt			= FindAndResizeText( "SoundTxt", FontMgr.Type.Tuto );
		m_MusicVal			= FindAndResizeText( "MusicVal", FontMgr.Type.Tuto );
		m_SoundVal			= FindAndResizeText( "SoundVal", FontMgr.Type.Tuto );
		
		m_EditorModeTxt		= FindAndResizeText( "EditorModeTxt", FontMgr.Type.Tuto );
		m_EditorModeVal		= FindAndResizeText( "EditorModeVal", FontMgr.Type.Tuto );
		m_EditorModeTxt		.SetActive( IsWorkVersion() );
		m_EditorModeVal		.SetActive( IsWorkVersion() );
	
		m_MusicMinus		= FindAndResizeButton( "MusicMinus" );
		m_MusicPlus			= FindAndResizeButton( "MusicPlus" );
		m_SoundPlus			= FindAndResizeButton( "SoundPlus" );
		m_SoundMinus		= FindAndResizeButton( "SoundMinus" );
		
		CreateScBackButton(string.Empty);
		
		// The grid starts at 40% of the screen width and 17.5% of its height, and six cells span
		// half the width at a 4:3 ratio. On a 1024x768 screen, the integer division 1024/2/6 gives
		// cells 85 wide and 63.75 high.
		m_RFlag				.x = Screen.width * 0.4f;
		m_RFlag				.y = Screen.height * 0.175f;
		m_RFlag				.width = Screen.width / 2 / m_NbFlagPerLine;
		m_RFlag				.height = m_RFlag.width * 3.0f / 4.0f;
		
		Rect CurrentR = m_RFlag;
		
		for ( int _i = 0 ; _i < TextMgr.SUPPORTED_LANGUAGES.Length ; _i++ ) {
		
			// Resources.Load returns null for a missing path, and the "as" cast gives null for a
			// non-texture, so that flag then draws nothing.
			m_LFlag.Add(Resources.Load("Languages/Flag/Flag_" + TextMgr.GetExtension(TextMgr.SUPPORTED_LANGUAGES[_i])) as Texture2D);
			m_LRFlag.Add( CurrentR );
			Rect R2 = CurrentR;
			R2.x += CurrentR.width / 10.0f;
			R2.y += CurrentR.height / 10.0f;
			R2.width *= 4.0f/5.0f;
			R2.height *= 4.0f/5.0f;
			m_LRFlag2.Add( R2 );
			CurrentR.x += m_RFlag.width;
			// Wraps after every sixth flag: when _i is 5, x returns to the grid's left edge and y
			// moves down one cell height.
			if ( ( _i + 1 ) % m_NbFlagPerLine == 0 ) {
				CurrentR.x = m_RFlag.x;
				CurrentR.y += CurrentR.height;
			}
		}

		m_EditorModeVal.guiText.text = PrefMgr.m_EditorMode.ToString();
		
		// The labels are filled first. ResetFont then replaces the Tuto font set during lookup
		// with the title font on every registered text.
		SetLevelDesign();
		SetLanguage();
		
		ResetFont();
		
	}
	
	/// <summary>
	/// GameObject.Find returns null for an unknown name, so a missing object throws on the
	/// pixelInset access.
	/// </summary>
	GameObject FindAndResizeButton( string _GOName ) {
		GameObject GODest = GameObject.Find( _GOName );
		GODest.guiTexture.pixelInset = GUIUtil.AdaptToScreenR( GODest.guiTexture.pixelInset, false );
		return GODest;
	}
	
	/// <summary>
	/// Only objects carrying a GUIText are registered. The font set here is temporary, because
	/// ResetFont overwrites it.
	/// </summary>
	GameObject FindAndResizeText( string _GOName, FontMgr.Type _FontChoice = FontMgr.Type.Tuto ) {
		GameObject GODest = GameObject.Find( _GOName );
		if (GODest.guiText != null) {
			GODest.guiText.font = FontMgr.GetFont( _FontChoice, 3 ).font;
			m_LGUIText.Add( GODest.guiText );
		}
		return GODest;
	}
	
	/// <summary>
	/// The material is swapped along with the font so that the text renders with the new font's
	/// material. Update runs this again after a language change.
	/// </summary>
	void ResetFont() {
		Font CurrentFont = FontMgr.GetFontTitle(3).font;
		for ( int _i = 0 ; _i < m_LGUIText.Count ; _i++ ) {
			m_LGUIText[ _i ].font = CurrentFont;
			m_LGUIText[ _i ].material = CurrentFont.material;
		}
	}
	
	void SetLevelDesign() {
		m_LevelDesignVal.guiText.text = PrefMgr.GetSelectedLevelDesignLoaderKey();
		m_LevelDesignVal2.guiText.text = PrefMgr.m_Game.ToString();
	}

	/// <summary>
	/// Flips between Normal and Debug, and any mode other than Normal becomes Normal. The mode is
	/// read through GetEditorMode but written to the field directly.
	/// </summary>
	void SetEditorMode() {
		if ( PrefMgr.GetEditorMode() == PrefMgr.EditorMode.Normal ) {
			PrefMgr.m_EditorMode = PrefMgr.EditorMode.Debug;
		} else {
			PrefMgr.m_EditorMode = PrefMgr.EditorMode.Normal;
		}
		m_EditorModeVal.guiText.text = PrefMgr.m_EditorMode.ToString();
	}
	
	void SetOptionTuto() {
		if ( PrefMgr.GetShowTuto() )
			m_OptionTutoVal.guiText.text = TextMgr.Get("ON");
		else
			m_OptionTutoVal.guiText.text = TextMgr.Get("OFF");
	}
	
	/// <summary>
	/// Rewrites every translated label for the current language, including the tutorial ON/OFF
	/// value and the volume numbers, then resets the buttons handled by MthMultDivResources.
	/// </summary>
	void SetLanguage() {
		m_LanguageTxt	.guiText.text	= TextMgr.Get( "Language" );
		m_LanguageVal	.guiText.text	= TextMgr.Get( "LanguageName" );
		m_LevelDesignTxt.guiText.text	= TextMgr.Get( "LevelDesign" );
		m_OptionTutoTxt.guiText.text	= TextMgr.Get( "OptionTuto" );
		SetOptionTuto();
		m_MusicTxt		.guiText.text	= TextMgr.Get( "Music" );
		m_SoundTxt		.guiText.text	= TextMgr.Get( "Sound" );
		
		SetMusicVolumeText();
		
		MthMultDivResources.ResetButtonMult();
	}
	
	/// <summary>
	/// Volumes are shown multiplied by ten and rounded, so 0.7 is shown as 7.
	/// </summary>
	void SetMusicVolumeText() {
		m_MusicVal		.guiText.text	= Mathf.RoundToInt( GOMusicMgr.m_MusicVol * 10.0f ).ToString();
		m_SoundVal		.guiText.text	= Mathf.RoundToInt( GOMusicMgr.m_SoundEffectVol * 10.0f ).ToString();
	}
	
	public void Update () {
		
		// When the base class's DoUpdate returns true, this frame's fading and click handling are
		// skipped.
		if ( DoUpdate() )
			return;
		
		// Each channel moves toward 1 by a fraction of the remaining distance equal to deltaTime.
		// With red (1,0,0) and deltaTime 0.02, green and blue reach 0.02 after one frame, 0.0396
		// after two, and so on.
		for ( int _i = 0 ; _i < m_LGUIText.Count ; _i++ ) {
			Color CurrentColor = m_LGUIText[ _i ].material.color;
			CurrentColor.g += ( 1.0f - CurrentColor.g ) * Time.deltaTime;
			CurrentColor.b += ( 1.0f - CurrentColor.b ) * Time.deltaTime;
			CurrentColor.r += ( 1.0f - CurrentColor.r ) * Time.deltaTime;
			m_LGUIText[ _i ].material.color = CurrentColor;
		}
		
		// Each flag hit this frame sets its language, reloads the font, rewrites the labels and
		// flashes the language value red.
		GUIText CB = m_LanguageVal.guiText;
		for ( int _i = 0 ; _i < TextMgr.SUPPORTED_LANGUAGES.Length ; _i++ ) {
			if ( MouseFinger.TestButtonDown( m_LRFlag[ _i ] ) ) {
				PlayClickButtonSound();
				PrefMgr.SetCurrentLanguage( TextMgr.SUPPORTED_LANGUAGES[ _i ] );
				ResetFont();
				SetLanguage();
				CB.material.color = m_ColorAction;
			}
		}
		
		
		CB = m_EditorModeVal.guiText;
		// CB is reused for each work-only toggle. Each toggle updates its preference, refreshes
		// its own label and flashes it.
		if ( IsWorkVersion() && MouseFinger.TestButtonDown( CB ) ) {
			PlayClickButtonSound();
			SetEditorMode();
			CB.material.color = m_ColorAction;
		}

		CB = m_LevelDesignVal.guiText;
		if ( IsWorkVersion() && MouseFinger.TestButtonDown( CB ) ) {
			PlayClickButtonSound();
			PrefMgr.ToggleLevelDesign();
			SetLevelDesign();
			CB.material.color = m_ColorAction;
		}
		
		CB = m_LevelDesignVal2.guiText;
		if ( IsWorkVersion() && MouseFinger.TestButtonDown( CB ) ) {
			PlayClickButtonSound();
			// Cycles m_Game between its values 0 and 1: (0 + 1) % 2 = 1 and (1 + 1) % 2 = 0.
			PrefMgr.SetGame( (PrefMgr.Game)( ( (int)PrefMgr.m_Game + 1 ) % 2 ) );
			SetLevelDesign();
			CB.material.color = m_ColorAction;
		}
		
		CB = m_OptionTutoVal.guiText;
		if ( IsWorkVersion() && MouseFinger.TestButtonDown( CB ) ) {
			PlayClickButtonSound();
			PrefMgr.ToggleShowTuto();
			SetOptionTuto();
			CB.material.color = m_ColorAction;
		}

		GUITexture MP = m_MusicPlus.guiTexture;
		if ( MouseFinger.TestButtonDown( MP ) ) {
			PlayClickButtonSound();
			// Volumes change in steps of 0.1; any limit on the result is left to GOMusicMgr.
			GOMusicMgr.AddMusicVol( +0.1f );
			SetMusicVolumeText();
		}
		
		GUITexture MM = m_MusicMinus.guiTexture;
		if ( MouseFinger.TestButtonDown( MM ) ) {
			PlayClickButtonSound();
			GOMusicMgr.AddMusicVol( -0.1f );
			SetMusicVolumeText();
		}

		GUITexture SP = m_SoundPlus.guiTexture;
		if ( MouseFinger.TestButtonDown( SP ) ) {
			PlayClickButtonSound();
			GOMusicMgr.AddSoundEffectVol( +0.1f );
			SetMusicVolumeText();
		}
		
		GUITexture SM = m_SoundMinus.guiTexture;
		if ( MouseFinger.TestButtonDown( SM ) ) {
			PlayClickButtonSound();
			GOMusicMgr.AddSoundEffectVol( -0.1f );
			SetMusicVolumeText();
		}

		// In work versions, an invisible 30x30 area in the top-right corner toggles debug.
		if ( IsWorkVersion() && MouseFinger.TestButtonDown( new Rect( Screen.width - 30, 0, 30, 30 ) ) ) {
			PlayClickButtonSound();
			PrefMgr.ToggleDebug();
		}
	}
	
	void OnDestroy () {
		PrefMgr.SavePrefs();
	}

	protected override void OnGUI() {
		base.OnGUI();
		
		// While the scene is leaving, only the base class draws.
		if ( LeavingScene() )
			return;

		// GUI.color is saved and restored so that the flag tint does not carry over to later GUI
		// drawing.
		Color StartGuiColor = GUI.color;
		for ( int _i = 0 ; _i < TextMgr.SUPPORTED_LANGUAGES.Length ; _i++ ) {
			GUI.color = UnselectedFlagColor;
			// Highlighting depends on the Language enum value equalling the language's index in
			// SUPPORTED_LANGUAGES.
			if ( _i == (int)PrefMgr.GetCurrentLanguage() )
				GUI.color = Color.white;
			GUI.DrawTexture( m_LRFlag2[ _i ], m_LFlag[ _i ] );
		}
		GUI.color = StartGuiColor;
		
		if ( PrefMgr.GetShowDebug() )
			GUI.Label( new Rect( Screen.width - 100, 10, 100,25), "Debug " + DebugMgr.m_ShowDebug );
		
		ButtonMgr.getSingleton().BtMgrOnGUI();
	}

	protected override bool BackButtonReturnsWhereItBelongs()
	{
		return true;
	}
}
