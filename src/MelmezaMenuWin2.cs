/*
 * Builds an alternate victory window that adds a victory picture and, when the level unlocks a new
 * power, rotating rays and avatar text. The constructor instantiates the prefab, takes the rays
 * texture from its child and computes the rays rect in GUIUtil.IpadScreen space. It also finds the
 * stars, play button and picture by name and scales their insets to the screen. Open hides the
 * textures, records the start time and flags a new power when the level's key differs from
 * string.Empty. OnGUI shows the button and picture after tempo, reveals stars the same way as
 * MelmezaMenuWin, and from 8 tempo onward spins the rays and sends the power key to the avatar
 * text once. Close and OnDestroy hide that text when the power flag is set.
 */
using System;
using UnityEngine;

/// <summary>
/// Fenêtre de victoire en fin de niveau pour Dream Bridge
/// </summary>
public class MelmezaMenuWin2 : MelmezaMenuWinBase
{
    private GameObject m_MenuWinGao;
    private GameObject m_VictoryPic;
    private GameObject m_VictoryRays;
    private GameObject m_Etoile1;
    private GameObject m_Etoile2;
    private GameObject m_Etoile3;
    private GameObject m_ButPlay;
    private Rect m_REtoile1;
    private Rect m_REtoile2;
    private Rect m_REtoile3;
    private Rect m_RVictoryRays;
    private AudioClip m_AudioVlan;
    private AudioClip m_AudioVlan3;
    private float m_StartTime;
    private float m_VictoryRaysRotSpeed = 10.0f;
    private float m_VictoryRaysRot;
    private Texture2D m_VictoryRaysTex;
    private int m_SizeFontForMessage;
    private bool m_IsTextDisplayed;

    public bool m_IsNewPowerUnlocked;
    public ScPlayBase m_RootScene; // Pour avoir le niveau atteint

    public MelmezaMenuWin2()
    {
        GameObject _MenuWinGao = UnityEngine.Object.Instantiate(Resources.Load("Prefab/MenuWinDream")) as GameObject;
        m_VictoryRays = (_MenuWinGao.transform.FindChild("VictoryRays").gameObject);
        GUITexture VictoryRaysGUITex = m_VictoryRays.GetComponent<GUITexture>();
        m_VictoryRaysTex = VictoryRaysGUITex.texture as Texture2D;
        // Centers the rays horizontally on the reference screen. For example, a width of 1200
        // against IpadScreen.x of 1024 gives -(176) / 2 = -88.
        float xvalue = -(VictoryRaysGUITex.pixelInset.width - GUIUtil.IpadScreen.x) / 2.0f;
        // Dividing by 1.8 instead of 2 shifts the rays above true center. For example, a height of
        // 1200 against IpadScreen.y of 768 gives -432 / 1.8 = -240 instead of -216. The rect stays
        // in reference space and is scaled with AdaptToScreenR at draw time.
        float yvalue = -(VictoryRaysGUITex.pixelInset.height - GUIUtil.IpadScreen.y) / 1.8f;
        m_RVictoryRays = new Rect(xvalue,
                                    yvalue,
                                    VictoryRaysGUITex.pixelInset.width,
                                    VictoryRaysGUITex.pixelInset.height);

        m_Etoile1 = GameObject.Find("Etoile1");
        // The scaled inset is written back to the star and kept as MoveStar's final rect.
        m_REtoile1 = m_Etoile1.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_Etoile1.guiTexture.pixelInset, false);
        m_Etoile2 = GameObject.Find("Etoile2");
        m_REtoile2 = m_Etoile2.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_Etoile2.guiTexture.pixelInset, false);
        m_Etoile3 = GameObject.Find("Etoile3");
        m_REtoile3 = m_Etoile3.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_Etoile3.guiTexture.pixelInset, false);
        m_ButPlay = GameObject.Find("ButPlay");
        m_ButPlay.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButPlay.guiTexture.pixelInset, false);
        m_VictoryPic = GameObject.Find("VictoryPic");
        m_VictoryPic.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_VictoryPic.guiTexture.pixelInset, false);
        m_AudioVlan = (AudioClip)Resources.Load("Sons/SndEff_A_SnapDetected_star_sound");
        m_AudioVlan3 = (AudioClip)Resources.Load("Sons/SndEff_A_3rd_star_sound");
        // -1 marks the message font as not yet chosen. It is picked once, on the first draw after
        // tempo, and kept for this instance.
        m_SizeFontForMessage = -1;
    }

    public MelmezaMenuWin2(ScPlayBase _ScRoot)
        : this()
    {
        m_RootScene = _ScRoot;
    }

    /// <summary>
    /// Afficher la fenêtre de victoire
    /// </summary>
    /// <param name="_Level">Numéro du niveau</param>
    public override void Open(int _Level, bool _DoTransform)
    {
        // Clears the enabled flags that OnGUI uses to track revealed stars, so a reopened window
        // replays the reveals and their sounds.
        HideMenuWinTextures();
        m_StartTime = Time.time;
        // Reset so that the avatar text is sent once per Open.
        m_IsTextDisplayed = false;

        // On regarde s'il y a de quoi afficher dans la zone de new powers.
        if (m_RootScene.m_LvlInstance.m_Pto.m_NewPowerKey != string.Empty)
        {
            // Only Open sets this flag to true and only Close clears it, so it stays set across
            // calls until Close runs.
            m_IsNewPowerUnlocked = true;
        }
    }

    /// <summary>
    /// Close the window
    /// </summary>
    public override void Close()
    {
        if (m_Etoile1 == null) // Bug lors d'un niveau totem rejou2 deux fois pendant la pub
        {
            return;
        }
        HideMenuWinTextures();
        // The avatar text is hidden only when this window may have shown it. The flag is then
        // cleared, so the next Open starts from false.
        if (m_IsNewPowerUnlocked)
        {
            MelmezaDecorAvatar.GetInstance().HideText();
        }
        m_IsNewPowerUnlocked = false;
    }

    /// <summary>
    /// Hide all textures of this window
    /// </summary>
    private void HideMenuWinTextures()
    {
        m_Etoile1.guiTexture.enabled = false;
        m_Etoile2.guiTexture.enabled = false;
        m_Etoile3.guiTexture.enabled = false;
        m_ButPlay.guiTexture.enabled = false;
        m_VictoryPic.guiTexture.enabled = false;
    }

    public override bool HasFinished()
    {
        float DT = Time.time - m_StartTime;
        // Turns true 0.2 s after Open, when the button and picture appear.
        return (DT > tempo);
    }

    /// <summary>
    /// Stars appear at 0.2 s, 0.4 s and 0.6 s, and the rays start at 8 * 0.2 = 1.6 s.
    /// </summary>
    private float tempo = 0.2f;

    /// <summary>
    /// Same slide as MelmezaMenuWin.MoveStar. For example, DT2 = 0.25 puts the star 150 pixels
    /// right and 450 pixels lower than its target, and from 1 onward it snaps to finalRect.
    /// </summary>
    public void MoveStar(float DT2, GUITexture theguitexture, Rect finalRect)
    {
        if (DT2 >= 1)
        {
            theguitexture.pixelInset = finalRect;
            return;
        }
        Rect R = theguitexture.pixelInset;
        R.x = finalRect.x + (1 - DT2) * 200;
        R.y = finalRect.y - (1 - DT2) * 600;
        theguitexture.pixelInset = R;
    }

    private float MeasureThreeMessages() // Copied of MelmezaMenuWin
    {
        float[] _TableauValeurs = { GUIUtil.MeasureString(TextMgr.Get("LevelComplete")).x, GUIUtil.MeasureString(TextMgr.Get("UselessMoves")).x, GUIUtil.MeasureString(TextMgr.Get("UselessCards")).x };
        return Mathf.Max(_TableauValeurs);
    }

    private int FindGoodSkinForMessage(Rect RMessage) // Copied of MelmezaMenuWin
    {
        int i = 3;
        GUI.skin.font = FontMgr.GetFontTitle(i).font;
        // Steps down from title font 3 until the widest of the three messages fits RMessage.width,
        // stopping at 0 even if it still overflows.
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

        if (m_Etoile1 == null)  // Bug lors d'un niveau totem rejou2 deux fois pendant la pub
        {
            return;
        }

        if (DT > tempo)
        {
            // Same rect as the first window. Here it only feeds font selection, because no message
            // labels are drawn.
            Rect R = new Rect(50 * GUIUtil.AdaptScreenWidthFactor(), (Screen.height / 3) - 30, 380 * GUIUtil.AdaptScreenWidthFactor(), 200 * GUIUtil.AdaptScreenHeightFactor());
            GUISkin SaveSkin = GUI.skin;
            Font SaveFont = GUI.skin.font;
            if (m_SizeFontForMessage == -1)
            {
                m_SizeFontForMessage = FindGoodSkinForMessage(R);
            }
            // The chosen font is active while the button is drawn, then restored by the lines
            // below.
            GUI.skin.font = FontMgr.GetFontTitle(m_SizeFontForMessage).font;

            m_ButPlay.guiTexture.enabled = true;
            ActionFirstPage.DrawButtonText(m_ButPlay, string.Empty, ActionFirstPage.TextAlignment.Centered, 0.0f, true, 3, false);
            // Restores the skin and the font that were in place before the font change.
            GUI.skin = SaveSkin;
            GUI.skin.font = SaveFont;
            // The victory picture is re-enabled on each frame once past tempo.
            m_VictoryPic.guiTexture.enabled = true;
        }


        // Star n is revealed once DT passes n * tempo and m_NbStar is at least n. The enabled
        // check keeps the sound to one play per Open.
        if (DT > tempo && !m_Etoile1.guiTexture.enabled && LvlRes.m_NbStar >= 1)
        {
            m_Etoile1.guiTexture.enabled = true;
            GOMusicMgr.PlayClip2D(m_AudioVlan, 1.0f);
        }
        // Progress is (DT - tempo) / tempo. DT = 0.3 gives 0.5, and from DT = 0.4 the star rests
        // on its target.
        if (m_Etoile1.guiTexture.enabled)
            MoveStar((DT - tempo) / tempo, m_Etoile1.guiTexture, m_REtoile1);

        if (DT > tempo * 2 && !m_Etoile2.guiTexture.enabled && LvlRes.m_NbStar >= 2)
        {
            m_Etoile2.guiTexture.enabled = true;
            GOMusicMgr.PlayClip2D(m_AudioVlan, 1.0f);
        }
        if (m_Etoile2.guiTexture.enabled)
            MoveStar((DT - tempo * 2) / tempo, m_Etoile2.guiTexture, m_REtoile2);

        if (DT > tempo * 3 && !m_Etoile3.guiTexture.enabled && LvlRes.m_NbStar >= 3)
        {
            m_Etoile3.guiTexture.enabled = true;
            GOMusicMgr.PlayClip2D(m_AudioVlan3, 1.0f);
        }
        if (m_Etoile3.guiTexture.enabled)
            MoveStar((DT - tempo * 3) / tempo, m_Etoile3.guiTexture, m_REtoile3);

        // Only runs when the level flagged a new power, starting 1.6 s after Open.
        if (DT > tempo * 8 && m_IsNewPowerUnlocked)
        {
            // First rotate and draw
            m_VictoryRaysRot += m_VictoryRaysRotSpeed * Time.deltaTime;
            // The angle grows by 10 degrees per second of frame time, whatever the frame rate. The
            // pivot is the center of the screen-scaled rect, and rotating back by the negated
            // angle keeps later GUI drawing upright.
            Rect RVictoryRays = GUIUtil.AdaptToScreenR(m_RVictoryRays, false);
            GUIUtility.RotateAroundPivot(m_VictoryRaysRot, RVictoryRays.center);
            GUI.DrawTexture(GUIUtil.AdaptToScreenR(m_RVictoryRays, false), m_VictoryRaysTex);
            // Revert rotation
            GUIUtility.RotateAroundPivot(-m_VictoryRaysRot, RVictoryRays.center);

            // Draw text
            if (!m_IsTextDisplayed)
            {
                // The text is shown with an infinite duration, so it stays until HideText runs in
                // Close or OnDestroy. The flag below keeps it to one call per Open.
                MelmezaDecorAvatar.GetInstance().SetText(m_RootScene.m_LvlInstance.m_Pto.m_NewPowerKey, float.PositiveInfinity, Color.black, 0.0f, 10.0f, 3, true, 10.0f);
                m_IsTextDisplayed = true;
            }
        }
    }

    public override void OnDestroy()
    {
        // Hides the avatar text only when this window flagged a new power.
        if (m_IsNewPowerUnlocked)
        {
            MelmezaDecorAvatar.GetInstance().HideText();
        }
    }
}
