/*
 * Builds an end-of-level victory window from a prefab and animates it on each OnGUI call, using
 * the time since Open. The constructor loads the prefab and textures, finds the three star objects
 * and the play button by name, and scales their pixel insets to the screen. It keeps the scaled
 * star rects as targets for the animation. Open hides the window textures, records the start time
 * and starts the explosion action. After tempo seconds, OnGUI draws three message lines with tick
 * marks and dotted separators, then reveals each earned star one tempo apart and slides it into
 * place with MoveStar.
 */
using System;
using UnityEngine;

public class MelmezaMenuWin : MelmezaMenuWinBase
{
    private GameObject m_Etoile1;
    private GameObject m_Etoile2;
    private GameObject m_Etoile3;
    private GameObject m_ButPlay;
    private Rect m_REtoile1;
    private Rect m_REtoile2;
    private Rect m_REtoile3;
    private AudioClip m_AudioVlan;
    private AudioClip m_AudioVlan3;
    private bool m_LastVlan;
    private float m_StartTime;
    private Texture2D m_PointilleTex;
    private Texture2D m_TickTex;
    private Texture2D m_CrossTex;
    private ActionAnimExplosion m_ActionAnimExplosion;
    private int m_SizeFontForMessage;

    public ScPlayBase m_RootScene; // Pour avoir le niveau atteint
	
	public MelmezaMenuWin()
	{
        UnityEngine.Object.Instantiate(Resources.Load("Prefab/MenuWin"));
        m_PointilleTex = (Texture2D)Resources.Load("Images/Fx/pointill");
        m_TickTex = (Texture2D)Resources.Load("Images/Fx/Tick64");
        m_CrossTex = (Texture2D)Resources.Load("Images/Fx/Cross64");
        
		m_Etoile1 = GameObject.Find("Etoile1");
        // The chained assignment writes the scaled inset back to the star and keeps a copy as the
        // final rect that MoveStar snaps to.
        m_REtoile1 = m_Etoile1.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_Etoile1.guiTexture.pixelInset, false);
		m_Etoile2 = GameObject.Find("Etoile2");
        m_REtoile2 = m_Etoile2.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_Etoile2.guiTexture.pixelInset, false);
		m_Etoile3 = GameObject.Find("Etoile3");
        m_REtoile3 = m_Etoile3.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_Etoile3.guiTexture.pixelInset, false);
		m_ButPlay = GameObject.Find("ButPlay");
        m_ButPlay.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButPlay.guiTexture.pixelInset, false);
        m_RButtonPlayNext = m_ButPlay.guiTexture.GetScreenRect();
        // Flips y from a bottom-origin screen rect to top-origin GUI space. For example, with
        // screen height 768, y 100 and height 80, the new y is 768 - 100 - 80 = 588.
        m_RButtonPlayNext.y = Screen.height - m_RButtonPlayNext.y - m_RButtonPlayNext.height;
		m_AudioVlan = (AudioClip)Resources.Load("Sons/SndEff_A_SnapDetected_star_sound");
		m_AudioVlan3 = (AudioClip)Resources.Load("Sons/SndEff_A_3rd_star_sound");

        m_ActionAnimExplosion = new ActionAnimExplosion();
        // -1 means no font size has been chosen yet. OnGUI picks one on its first draw after tempo
        // and then reuses it for the life of this instance, across later Opens as well.
        m_SizeFontForMessage = -1;
    }

    public MelmezaMenuWin(ScPlayBase _ScRoot)
        : this()
    {
        m_RootScene = _ScRoot;
    }

    public override void Open(int _Level, bool _DoTransform)
    {
        m_LastVlan = false;
        // The stars must be hidden here because OnGUI treats guiTexture.enabled as the "already
        // revealed" flag. Without this, a reopened window would skip each star's reveal sound and
        // snap straight to the final rects.
        HideMenuWinTextures();
        m_StartTime = Time.time;
        
        // The explosion action gets its OnGUI call at the end of every OnGUI here, and OnDestroy
        // ends it.
        m_ActionAnimExplosion.StartAction(_Level, _DoTransform);
    }

    public override void Close()
	{
        if (m_Etoile1 == null) // Bug lors d'un niveau totem rejoué deux fois pendant la pub
        {
            return;
        }
        HideMenuWinTextures();
	}

    private void HideMenuWinTextures()
    {
        m_Etoile1.guiTexture.enabled = false;
        m_Etoile2.guiTexture.enabled = false;
        m_Etoile3.guiTexture.enabled = false;
        m_ButPlay.guiTexture.enabled = false;
    }
	
	public override bool HasFinished()
	{
		float DT = Time.time - m_StartTime;
		// With tempo at 0.2 this turns true 0.2 s after Open, the moment the messages appear. The
		// star animations continue after that point.
		return (DT > tempo);
	}
	
	/// <summary>
	/// Time step in seconds. The messages and star 1 start at 0.2 s, star 2 at 0.4 s and star 3 at
	/// 0.6 s, and each star's slide lasts one tempo.
	/// </summary>
	private float tempo = 0.2f;

	/// <summary>
	/// DT2 is the animation progress, where 0 is the start and 1 is the end. Below 1 the star sits
	/// right of and below its target, offset by (1-DT2)*200 horizontally and (1-DT2)*600 vertically.
	/// For example, DT2 = 0.5 places it 100 right and 300 lower in pixelInset space, which measures
	/// y from the bottom. From 1 onward it snaps to finalRect.
	/// </summary>
	public void MoveStar(float DT2, GUITexture theguitexture, Rect finalRect)
	{
		if (DT2 >= 1)
		{
			theguitexture.pixelInset = finalRect;
			return;
		}
		Rect R = theguitexture.pixelInset;
		R.x = finalRect.x + (1-DT2) * 200;
		R.y = finalRect.y - (1-DT2) * 600;
		theguitexture.pixelInset = R;
	}

    private Rect TickOrCrossTextureRect(Rect _RMessage)
    {
        // Places the mark just past the right edge of the message rect, at the same top. Its size
        // comes from the tick texture scaled to the screen, whichever texture is drawn there.
        return new Rect(_RMessage.x + _RMessage.width, _RMessage.y, m_TickTex.width * GUIUtil.AdaptScreenWidthFactor(), m_TickTex.height * GUIUtil.AdaptScreenHeightFactor());
    }

    private float MeasureThreeMessages()
    {
        // Each width is measured with whatever GUI.skin.font is active, so FindGoodSkinForMessage
        // sets the font before every call.
        float[] _TableauValeurs = { GUIUtil.MeasureString(TextMgr.Get("LevelComplete")).x, GUIUtil.MeasureString(TextMgr.Get("UselessMoves")).x, GUIUtil.MeasureString(TextMgr.Get("UselessCards")).x};
        return Mathf.Max(_TableauValeurs);
    }

    private int FindGoodSkinForMessage(Rect RMessage)
    {
        // Tries title font 3 first and steps down until the widest message fits RMessage.width or
        // index 0 is reached. If fonts 3 and 2 are too wide but 1 fits, it returns 1. Index 0 is
        // returned even if it still overflows, and GUI.skin.font is left set to the chosen font.
        int i = 3;
        GUI.skin.font = FontMgr.GetFontTitle(i).font;
        while (i > 0 && MeasureThreeMessages() > RMessage.width)
        {
            i--;
            GUI.skin.font = FontMgr.GetFontTitle(i).font;
        }
        return i;
    }
	
	public override void OnGUI()
	{
		float DT = Time.time - m_StartTime;
        MelmezaLevelResult LvlRes = m_RootScene.m_LvlResult;

		// Like in Close, this guards against a null star object before any window texture is
		// touched.
		if (m_Etoile1 == null)  // Bug lors d'un niveau totem rejoué deux fois pendant la pub
		{
			return;
		}

        if (DT > tempo)
        {
            // Message block: x 50, width 380 and height 200 are scaled to the screen, while the
            // top is a third of the screen height (integer division) minus 30 unscaled pixels.
            Rect R = new Rect(50 * GUIUtil.AdaptScreenWidthFactor(), (Screen.height / 3) - 30, 380 * GUIUtil.AdaptScreenWidthFactor(), 200 * GUIUtil.AdaptScreenHeightFactor());
            GUISkin SaveSkin = GUI.skin;
            Font SaveFont = GUI.skin.font;
            // Font selection runs only once, on the first frame past tempo, because the -1 marker
            // is never reset.
            if (m_SizeFontForMessage == -1)
            {
                m_SizeFontForMessage = FindGoodSkinForMessage(R);
            }
            GUI.skin.font = FontMgr.GetFontTitle(m_SizeFontForMessage).font;
            GUI.Label(R, TextMgr.Get("LevelComplete"));
            Rect RForPointilles = R;
            // The LevelComplete line always gets a tick.
            GUI.DrawTexture(TickOrCrossTextureRect(R), TickOrCrossTexture(true));
            // The three lines sit 100 scaled pixels apart, in the order LevelComplete,
            // UselessCards, UselessMoves.
            R.y += 100 * GUIUtil.AdaptScreenHeightFactor();
            Rect RForPointilles2 = R;
            GUI.Label(R, TextMgr.Get("UselessCards"));
            if (LvlRes.WasFullySimplified())
            {
                GUI.DrawTexture(TickOrCrossTextureRect(R), m_TickTex);
            }
            R.y += 100 * GUIUtil.AdaptScreenHeightFactor();
            GUI.Label(R, TextMgr.Get("UselessMoves"));
            // The third tick needs full simplification as well as no useless moves, so it never
            // shows without the second tick.
            if (LvlRes.WasFullySimplified() && LvlRes.HadNoUselessMoves())
            {
                GUI.DrawTexture(TickOrCrossTextureRect(R), m_TickTex);
            }

            // Two dotted separators are drawn 80 scaled pixels below the tops of the first and
            // second lines, each sized to the dotted texture.
            RForPointilles.y += 80 * GUIUtil.AdaptScreenHeightFactor();
            RForPointilles.width = m_PointilleTex.width * GUIUtil.AdaptScreenWidthFactor();
            RForPointilles.height = m_PointilleTex.height * GUIUtil.AdaptScreenHeightFactor();
            GUI.DrawTexture(RForPointilles, m_PointilleTex);
            RForPointilles2.y += 80 * GUIUtil.AdaptScreenHeightFactor();
            RForPointilles2.width = m_PointilleTex.width * GUIUtil.AdaptScreenWidthFactor();
            RForPointilles2.height = m_PointilleTex.height * GUIUtil.AdaptScreenHeightFactor();
            GUI.DrawTexture(RForPointilles2, m_PointilleTex);

            m_ButPlay.guiTexture.enabled = true;
            ActionFirstPage.DrawButtonText(m_ButPlay, "Win.PlayNext", ActionFirstPage.TextAlignment.Centered, 0.0f, true, 3, false);
            // Restores the skin and the font that were in place before the font change.
            GUI.skin = SaveSkin;
            GUI.skin.font = SaveFont;
        }

		// Star n is revealed once DT passes n * tempo, and only if m_NbStar is at least n. Its
		// sound plays once per Open because enabled stays true after the reveal.
		if (DT > tempo && !m_Etoile1.guiTexture.enabled && LvlRes.m_NbStar >= 1)
		{
			m_Etoile1.guiTexture.enabled = true;
            GOMusicMgr.PlayClip2D(m_AudioVlan, 1.0f);
		}
		// Progress is (DT - tempo) / tempo. For example, DT = 0.3 gives 0.5, halfway through the
		// slide, and from DT = 0.4 the star stays on its target.
		if (m_Etoile1.guiTexture.enabled)
			MoveStar((DT-tempo)/tempo, m_Etoile1.guiTexture, m_REtoile1);

		if (DT > tempo*2 && !m_Etoile2.guiTexture.enabled && LvlRes.m_NbStar >= 2)
		{
			m_Etoile2.guiTexture.enabled = true;
            GOMusicMgr.PlayClip2D(m_AudioVlan, 1.0f);
		}
		if (m_Etoile2.guiTexture.enabled)
			MoveStar((DT-tempo*2)/tempo, m_Etoile2.guiTexture, m_REtoile2);

		if (DT > tempo*3 && !m_Etoile3.guiTexture.enabled && LvlRes.m_NbStar >= 3)
		{
			m_Etoile3.guiTexture.enabled = true;
			// Only the third star uses the separate clip.
			GOMusicMgr.PlayClip2D(m_AudioVlan3, 1.0f);
		}
		if (m_Etoile3.guiTexture.enabled)
			MoveStar((DT-tempo*3)/tempo, m_Etoile3.guiTexture, m_REtoile3);
		
        // The explosion is drawn on every call, including before tempo has passed.
        m_ActionAnimExplosion.OnGUI();
	}

    private Texture2D TickOrCrossTexture(bool success)
    {
        if (success)
        {
            return m_TickTex;
        }
        return m_CrossTex;
    }

    /// <summary>
    /// Fonction appelée à la destruction du menu win
    /// </summary>
    public override void OnDestroy()
    {
        // Ends the explosion action only if one was created.
        if( m_ActionAnimExplosion != null )
            m_ActionAnimExplosion.EndAction();
    }
}
