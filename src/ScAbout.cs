/*
 * Runs the About scene. Start finds the GUI buttons by name and rescales them, and Update polls
 * taps to rate, share, toggle the credits, or open web pages. OnGUI draws text on those buttons
 * plus either the privacy area or the credits. Credits scroll as m_CreditsScrollY drops each
 * frame, and the whole list is laid out again on each draw by moving the m_CreditsCurPosY cursor
 * downward. Positions are in iPad reference units, converted through GUIUtil. The list height
 * measured on the first draw sets where the scroll wraps.
 */
using UnityEngine;

public class ScAbout : ScBase {
    // scrolling speed in pixel/second
    private float m_ScrollSpeed = 50;

    /// <summary>
    /// Gap added before each category heading, in reference units, later scaled by
    /// AdaptScreenHeightFactor.
    /// </summary>
    private float m_CatSpacing = 100;

    /// <summary>
    /// Gap before the first name of a category; m_NameSpacing below is the gap before each other
    /// name.
    /// </summary>
    private float m_FirstNameSpacing = 60;

    private float m_NameSpacing = 40;

    /// <summary>
    /// Overwritten in Awake with half the reference height.
    /// </summary>
    private float m_CreditsStartPosY = 300;

    private Color m_CreditsLabelOnColor = new Color32(131, 76, 74, 255);

    private Color m_CreditsLabelOffColor = new Color(131f / 255f, 76f / 255f, 0.2f);

    /// <summary>
    /// The two button tints share a grey and differ only in alpha (0.5 on, 0.2 off), so the credits
    /// button looks dimmer while the credits are hidden.
    /// </summary>
    private Color m_CreditsBtOnColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);

    private Color m_CreditsBtOffColor = new Color(0.5f, 0.5f, 0.5f, 0.2f);

    public Font m_NonLatinFont;
    public Font m_LatinFont;

    public TextMesh m_Title;
    public TextMesh m_Content;

    public GameObject
        m_Rate = null,
        m_Share = null,
        m_Privacy = null,
        m_Credits = null,
        m_EULA = null,
        m_DBA = null,
        m_VALROVIA = null,
        m_Version = null
        ;

    // Private

    private Rect
        m_RPrivacyPolicyTitle,
        m_RPrivacyPolicy,
        m_DB2Rect,
        m_LogoRect,
        m_CreditEntryRect;

    /// <summary>
    /// m_CreditsScrollY is the scroll offset, m_CreditsCurPosY is the layout cursor, and
    /// m_CreditsPosMax is the list height, which stays 0 until the credits are first drawn.
    /// </summary>
    private float
        m_CreditsPosX,
        m_CreditsWidth,
        m_CreditsScrollY,
        m_CurScrollSpeed,
        m_CreditsPosMax,
        m_CreditsCurPosY;

    private bool
        m_DisplayCredits;

    private Texture2D
        m_TexDB2Logo,
        m_TexVALROVIALogo;

    public Font m_DefaultFont;

    /// <summary>
    /// Rescales the found object's GUITexture inset to the screen; when nothing has that name it
    /// returns null without rescaling.
    /// </summary>
    private GameObject FindObject(string name) {
        GameObject gao = GameObject.Find(name);
        if (gao != null) {
            gao.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(gao.guiTexture.pixelInset);
        }

        return gao;
    }

    public override void Awake () {
        FontMgrUtil.SetSystemFont(m_LatinFont, m_NonLatinFont, m_Title, m_Content);
        CreateScBackButton( "Intro" );
        // The credits fill the right half of the reference screen; a 1024-wide screen gives x 512
        // and width 512.
        m_CreditsWidth = GUIUtil.IpadScreen.x / 2;
        m_CreditsPosX = GUIUtil.IpadScreen.x - m_CreditsWidth;
        m_TexDB2Logo = Resources.Load("Images/MenuAbout/db2") as Texture2D;
        m_TexVALROVIALogo = Resources.Load("Images/MenuAbout/valrovia") as Texture2D;

        m_CreditsStartPosY = GUIUtil.IpadScreen.y / 2;
        m_RPrivacyPolicyTitle = new Rect(
            GUIUtil.IpadScreen.x  * 0.333f,
            GUIUtil.IpadScreen.y * 0.24f,
            GUIUtil.IpadScreen.x * 0.666f,
            GUIUtil.IpadScreen.y * 0.5f);
        // The title keeps a fifth of its half-screen height, which is 10% of the reference height.
        m_RPrivacyPolicyTitle.height *= 0.2f;
        m_RPrivacyPolicyTitle = GUIUtil.AdaptToScreenR(m_RPrivacyPolicyTitle);

        m_RPrivacyPolicy = new Rect(
            GUIUtil.IpadScreen.x  * 0.333f,
            0.0f,
            GUIUtil.IpadScreen.x * 0.666f,
            GUIUtil.IpadScreen.y * 0.5f);
        m_RPrivacyPolicy.y = m_RPrivacyPolicyTitle.y + 10;
        m_RPrivacyPolicy = GUIUtil.AdaptToScreenR(m_RPrivacyPolicy);

        // Both logo rects are centred in the credits column (column x + width/2 - texture
        // width/2); y is set on each draw.
        m_DB2Rect = new Rect(
            m_CreditsPosX + m_CreditsWidth / 2 - m_TexDB2Logo.width / 2,
            0, m_TexDB2Logo.width, m_TexDB2Logo.height);
        m_DB2Rect = GUIUtil.AdaptToScreenR(m_DB2Rect);

        m_CreditEntryRect = new Rect(m_CreditsPosX, 0, m_CreditsWidth, 100);
        m_CreditEntryRect = GUIUtil.AdaptToScreenR(m_CreditEntryRect);

        m_LogoRect = new Rect(
            m_CreditsPosX + m_CreditsWidth / 2 - m_TexVALROVIALogo.width / 2,
            0, m_TexVALROVIALogo.width, m_TexVALROVIALogo.height);
        m_LogoRect = GUIUtil.AdaptToScreenR(m_LogoRect);
    }

    void Start() {
        FindAndAdaptToScreenR("Background", false);
        m_Rate = FindObject("Rate");
        m_Share = FindObject("Share");
        // Rate and Share are shown only when available; Update and OnGUI check the same conditions
        // again before using them.
        m_Rate.SetActive(RateApp.CanShowRateApp());
        m_Share.SetActive(VALROVIA.Facebook.CanFeatureFacebookShare());
        m_Privacy = FindObject("Privacy");
        m_Credits = FindObject("Credits");
        m_EULA = FindObject("EULA");
        m_DBA = FindObject("DBA");
        m_VALROVIA = FindObject("VALROVIA");
        m_Version = FindObject("Version");
    }

    private void UpdateCredits() {
        // At 50 units per second and 60 frames per second, the offset falls by about 0.83 per
        // frame.
        m_CreditsScrollY -= m_CurScrollSpeed * Time.deltaTime;
        // The wrap waits until the height is known. Resetting to half the reference height puts
        // the first entry at the bottom edge: with a height of 768, the start of 384 plus 384
        // gives 768.
        if (m_CreditsPosMax != 0 && m_CreditsScrollY <= -(m_CreditsPosMax)) {
            m_CreditsScrollY = GUIUtil.IpadScreen.y / 2;
        }
    }

    public void Update() {
        // When the base DoUpdate returns true, the rest of this frame's input handling is skipped.
        if (DoUpdate()) {
            return;
        }
        // Holding anywhere on the screen pauses the scroll until release.
        if (MouseFinger.TestButton(new Rect(0, 0, Screen.width, Screen.height))) {
            m_CurScrollSpeed = 0.0f;
        } else  {
            m_CurScrollSpeed = m_ScrollSpeed;
        }

        if (m_DisplayCredits) {
            UpdateCredits();
        }

        if (RateApp.CanShowRateApp() && MouseFinger.TestButtonDown(m_Rate.guiTexture)) {
            PlayClickButtonSound();
            RateApp.OpenRateDialog();
        }

        if (VALROVIA.Facebook.CanFeatureFacebookShare() && MouseFinger.TestButtonDown(m_Share.guiTexture)) {
            PlayClickButtonSound();
            string caption = string.Empty;
            string name = string.Empty;
            string description = string.Empty;
            string link = string.Empty;
            // Caption, name, description and link are passed as empty strings.
            VALROVIA.Facebook.OpenFacebookShare(
                    "YOUR_FACEBOOK_APP_ID",
                    "http://gamesite.example/",
                    caption,
                    name,
                    description,
                    link,
                    "http://www.gamesite.example/fbresponse.php"
            );
        }

        // Privacy reacts only while the credits are hidden, matching OnGUI, which draws its label
        // only then.
        if (!m_DisplayCredits && MouseFinger.TestButtonDown(m_Privacy.guiTexture)) {
            PlayClickButtonSound();
            ScIntro.OpenUrl("http://studio.example/privacy", "DragonBox");
        }

        if (MouseFinger.TestButtonDown(m_Credits.guiTexture)) {
            PlayClickButtonSound();
            // The scroll offset is not reset, so reopening the credits resumes where they stopped.
            m_DisplayCredits = !m_DisplayCredits;
        }

        if (MouseFinger.TestButtonDown(m_EULA.guiTexture)) {
            PlayClickButtonSound();
            ScIntro.OpenUrl("http://studio.example/eula", "DragonBox");
        }

        if (MouseFinger.TestButtonDown(m_DBA.guiTexture)) {
            PlayClickButtonSound();
            ScIntro.OpenUrl("http://www.gamesite.example/", "DragonBox");
        }

        if (MouseFinger.TestButtonDown(m_VALROVIA.guiTexture)) {
            PlayClickButtonSound();
            ScIntro.OpenUrl("http://www.studio.example/", "DragonBox");
        }
    }

    // drawText

    public void DrawButtonText(
            GameObject _Button,
            string _txt,
            Vector2 _Offset,
            float _AngleRotation = 0,
            bool _Localized = true) {
        // Starts from the texture's screen rectangle. A non-zero offset is given in reference
        // units and adapted before it is added, so (0, -50) moves the label up. The centred
        // drawing is handed to ActionFirstPage.
        Rect    lBtRect = _Button.guiTexture.GetScreenRect();
        if( _Offset != Vector2.zero )
        {
            _Offset = GUIUtil.AdaptToScreen( _Offset );
            lBtRect.x += _Offset.x;
            lBtRect.y += _Offset.y;
        }
        ActionFirstPage.DrawButtonText(
            lBtRect,
            _txt,
            _AngleRotation,
            ActionFirstPage.TextAlignment.Centered,
            0.0f,
            _Localized );
    }

    private void DrawCreditsButton() {
        Color backupColor = GUI.color;
        // Label colour and texture tint follow the credits state; GUI.color is restored afterwards
        // so later labels keep their colour.
        GUI.color = m_DisplayCredits ? m_CreditsLabelOnColor : m_CreditsLabelOffColor;
        m_Credits.guiTexture.color = m_DisplayCredits ? m_CreditsBtOnColor : m_CreditsBtOffColor;
        DrawButtonText( m_Credits, "About.Credits", Vector2.zero, -2.0f );
        GUI.color = backupColor;
    }

    protected override void OnGUI() {
        base.OnGUI();
        if (LeavingScene()) {
            return;
        }
        // Skin and font are saved here and restored at the end so other scenes keep their GUI
        // settings.
        GUISkin backupSkin = GUI.skin;
        Font backupFont = GUI.skin.font;
        // The title font is set before the branches. The credits drawing swaps fonts and restores
        // the skin and its font when it ends.
        GUI.skin.font = FontMgr.GetFontTitle(2).font;
        if (m_DisplayCredits) {
            DrawScrollingCredits();
        } else {
            DrawPrivacyPolicy();
        }

        DrawButtonText(
            m_DBA,
            "About.dbacom",
            Vector2.zero,
            -2.0f,
            true );

        DrawButtonText(
            m_VALROVIA,
            "About.wwtkcom",
            Vector2.zero,
            2.0f,
            true );

        if (RateApp.CanShowRateApp()) {
            DrawButtonText( m_Rate,     "RateApp",  new Vector2(0, -50));
        }

        if (VALROVIA.Facebook.CanFeatureFacebookShare()) {
            DrawButtonText( m_Share,     "Share",  new Vector2(0, -50));
        }

        DrawCreditsButton();
        if (!m_DisplayCredits) {
            DrawButtonText( m_Privacy,  "About.Privacy", Vector2.zero);
        }
        DrawButtonText( m_EULA,     "About.EULA", Vector2.zero, 2.0f);
        GUI.skin = backupSkin;
        GUI.skin.font = backupFont;

        // The button manager draws after the skin is restored, so it uses the original font.
        ButtonMgr.getSingleton().BtMgrOnGUI();
    }

    private void DrawPrivacyPolicy() {
        m_CamPopup.Render();
        Color backupColor = GUI.color;
        GUI.color = Color.white;
        GUI.color = backupColor;
    }


    private float ComputeScrollPosY() {
        // Cursor plus scroll offset, scaled to screen height; a cursor of 384, an offset of -100
        // and a factor of 1.5 give 426.
        return (m_CreditsCurPosY + m_CreditsScrollY) * GUIUtil.AdaptScreenHeightFactor();
    }
    private void DrawScrollingCredits() {
        // The cursor restarts on each call, so entries keep fixed spacing and only the scroll
        // offset moves them.
        m_CreditsCurPosY = m_CreditsStartPosY;
        GUISkin backupSkin = GUI.skin;
        Font backupFont = GUI.skin.font;
        TextAnchor backupAnchor = GUI.skin.label.alignment;
        GUI.skin.label.alignment = TextAnchor.MiddleCenter;

        // Db2 logo
        m_DB2Rect.y = ComputeScrollPosY();
        GUI.DrawTexture(m_DB2Rect, m_TexDB2Logo);
        // Advances past the logo plus a margin of 30 before the version line.
        m_CreditsCurPosY += m_TexDB2Logo.height + 30;

        // version number
        m_CreditEntryRect.y = ComputeScrollPosY();
        GUI.skin.font = m_DefaultFont;
        GUI.Label(m_CreditEntryRect, "version: " + PrefMgr.GetFullDisplayVersionNumber());
        m_CreditsCurPosY += 30;

        m_CreditEntryRect.y = ComputeScrollPosY();
        GUI.Label(m_CreditEntryRect, "created by");

        // The logo sits one category gap below the "created by" line.
        m_CreditsCurPosY += m_CatSpacing;
        m_LogoRect.y = ComputeScrollPosY();

        // VALROVIA logo
        GUI.DrawTexture(m_LogoRect, m_TexVALROVIALogo);
        GUI.skin.font = FontMgr.GetFontTitle(2).font;
        // Each category that follows adds its own gap on top of this 50.
        m_CreditsCurPosY += 50;
        DrawCreditsCategory("Programming");
        DrawCreditsName("Alex Martin", true);
        DrawCreditsName("Sam Dupont", false);
        DrawCreditsName("Chris Weber", false);
        DrawCreditsName("Nico Laurent", false);

        DrawCreditsCategory("Game & Level Design");
        DrawCreditsName("Jules Moreau", true);
        DrawCreditsName("Max Bernard", false);

        DrawCreditsCategory("Graphic Design");
        DrawCreditsName("Leo Garnier", true);
        DrawCreditsName("Remi Fontaine", false);
        DrawCreditsName("Lea Fontaine", false);

        DrawCreditsCategory("Music/Sound Design");
        DrawCreditsName("Marc Silva", true);

        DrawCreditsCategory("Special Thanks");
        DrawCreditsName("Claire Dubois", true);
        DrawCreditsName("Tom", false);
        DrawCreditsName("Hugo", false);
        DrawCreditsName("Noah", false);
        DrawCreditsName("Pablo Rivera (trailer)", false);
        DrawCreditsName("Mia", false);
        DrawCreditsName("Eva", false);
        DrawCreditsName("Nina", false);
        DrawCreditsName("Carlos", false);
        DrawCreditsName("Lucia", false);
        DrawCreditsName("Omar", false);
        DrawCreditsName("Sara", false);

        GUI.skin.label.alignment = backupAnchor;
        GUI.skin = backupSkin;
        GUI.skin.font = backupFont;
        // Set only on the first draw as the final cursor plus 50. Once the offset reaches minus
        // this value, the last name sits 50 units above the top of the reference screen, and
        // UpdateCredits then wraps.
        if (m_CreditsPosMax == 0) {
            m_CreditsPosMax = m_CreditsCurPosY + 50;
        }
    }
    private void DrawCreditsCategory(string _Name) {
        // Each category heading switches to tutorial font 3, moves the cursor down one category
        // gap, then draws at the scaled position.
        GUI.skin.font = FontMgr.GetFontTuto(3).font;
        m_CreditsCurPosY += m_CatSpacing;
        m_CreditEntryRect.y = ComputeScrollPosY();
        GUI.Label(m_CreditEntryRect, _Name);
    }

    private void DrawCreditsName(string _Name, bool _IsFirstName = false) {
        // Names use tutorial font 2; the larger gap before a first name separates it from the
        // heading above.
        GUI.skin.font = FontMgr.GetFontTuto(2).font;
        m_CreditsCurPosY += _IsFirstName ? m_FirstNameSpacing : m_NameSpacing;
        m_CreditEntryRect.y = ComputeScrollPosY();
        GUI.Label(m_CreditEntryRect, _Name);
    }
}
