/*
 * Sets up the first menu screen from GUITexture objects found by name in the scene. It scales
 * their insets to the screen and builds the GUI-space rectangles used for hit detection. The
 * constructor does every lookup once, so "Fond" and the buttons must exist when it runs; only
 * ButProfileName and ButHallOfFame are null-checked. ChangeSide and UpdateSideButtons choose the
 * background texture and which buttons are active, based on the avatar side and whether a player
 * is selected. OnGUI resizes the background on every pass and draws text over the active buttons
 * through the static DrawButtonText overloads, saving and restoring the GUI skin, font and color
 * around its drawing.
 */
using System;
using UnityEngine;

/// Script for the first page played in the game. Like the IntroDB2 scene
/// Scene 0
public class ActionFirstPage
{

    // Textures

    GameObject TheFond;

    /// <summary>
    /// Button objects looked up by name in the constructor. The public ones let callers read their
    /// active state and positions.
    /// </summary>
    public GameObject m_ButQuit = null;
    public GameObject m_ButProfile = null;
    public GameObject m_ButProfileName = null;
    public GameObject m_ButHallOfFame = null;
    public GameObject m_ButPlay = null;
    public GameObject m_AvatarTex = null;
    public GameObject m_ButCreateProfile = null;
    public GameObject m_ButModifyProfile = null;
    public GameObject m_ButNextProfile = null;
    public GameObject m_ButPrevProfile = null;
    public GameObject m_ButEditor = null;
    public GameObject m_ButSide = null;
    public GameObject m_ButPractice = null;
    public GameObject m_ButWeb = null;

    // For hit detection
    public Rect m_RectQuit;
    /// <summary>
    /// Hit rectangles are in GUI space, with the origin at the top left, unlike the bottom-left
    /// rects that GetScreenRect returns. The constructor converts each one, and some are grown
    /// beyond the drawn texture.
    /// </summary>
    public Rect m_RectWeb;
    public Rect m_RectNextProfile;
    public Rect m_RectPrevProfile;
    public Rect m_RectCreateProfile;
    public Rect m_RectModifyProfile;
    public Rect m_RectPlay;

    /// <summary>
    /// The background inset as authored in the scene. ResizeBackgroundToActualScreen reuses its
    /// aspect ratio on every pass instead of compounding its own changes.
    /// </summary>
    Rect m_OriginalFondPixelInset;




    public ActionFirstPage()
    {

        TheFond = GameObject.Find("Fond");
        // Captured before anything else, because OnGUI overwrites this inset.
        m_OriginalFondPixelInset = TheFond.guiTexture.pixelInset;

        m_ButQuit = GameObject.Find("ButQuit");
        // Quit is hidden where CanShowQuit returns false, but its hit rect is still computed.
        m_ButQuit.guiTexture.enabled = CanShowQuit();
        m_ButQuit.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButQuit.guiTexture.pixelInset, false);
        // ExpandRectAtBottom takes the raw GetScreenRect result (bottom-left origin) and gives a
        // GUI-space rect reaching down to the bottom of the screen.
        m_RectQuit = m_ButQuit.guiTexture.GetScreenRect().ExpandRectAtBottom();

        m_ButPlay = GameObject.Find("ButPlay");
        m_ButPlay.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButPlay.guiTexture.pixelInset, false);

        m_AvatarTex = GameObject.Find("AvatarTex");
        m_AvatarTex.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_AvatarTex.guiTexture.pixelInset, false);
        m_RectPlay = m_ButPlay.guiTexture.GetScreenRect();
        // Flips y from bottom-left screen space to top-left GUI space. Example: screen height 768,
        // rect y 100 and height 80 give a GUI y of 768 - 100 - 80 = 588.
        m_RectPlay.y = Screen.height - m_RectPlay.y - m_RectPlay.height;
        m_RectPlay = GeometryUtil.ZoomRect(m_RectPlay, 0.88f);

        m_ButPractice = GameObject.Find("ButPractice");
        m_ButPractice.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButPractice.guiTexture.pixelInset, false);

        // The next and previous profile buttons only appear when more than one profile is allowed.
        bool isMultiProfile = PrefMgr.GetMaxAllowedProfiles() > 1;
        m_ButCreateProfile = GameObject.Find("ButCreateProfile");
        m_ButCreateProfile.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButCreateProfile.guiTexture.pixelInset, false);
        m_RectCreateProfile = m_ButCreateProfile.guiTexture.GetScreenRect();
        m_RectCreateProfile.y = Screen.height - m_RectCreateProfile.y - m_RectCreateProfile.height;
        m_RectCreateProfile = GeometryUtil.ZoomRect(m_RectCreateProfile, 0.85f);


        m_ButModifyProfile = GameObject.Find("ButModifyProfile");
        m_ButModifyProfile.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButModifyProfile.guiTexture.pixelInset, false);
        m_RectModifyProfile = m_ButModifyProfile.guiTexture.GetScreenRect();
        m_RectModifyProfile.y = Screen.height - m_RectModifyProfile.y - m_RectModifyProfile.height;
        // ExpandRect is given 40% of the button width, so the touch target is larger than the
        // texture. Next and previous use half their width.
        m_RectModifyProfile = m_RectModifyProfile.ExpandRect(m_RectModifyProfile.width * 0.4f);

        m_ButNextProfile = GameObject.Find("ButNextProfile");
        m_ButNextProfile.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButNextProfile.guiTexture.pixelInset, false);
        m_ButNextProfile.SetActive(isMultiProfile);
        m_RectNextProfile = m_ButNextProfile.guiTexture.GetScreenRect();
        m_RectNextProfile.y = Screen.height - m_RectNextProfile.y - m_RectNextProfile.height;
        m_RectNextProfile = m_RectNextProfile.ExpandRect(m_RectNextProfile.width / 2);

        m_ButPrevProfile = GameObject.Find("ButPrevProfile");
        m_ButPrevProfile.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButPrevProfile.guiTexture.pixelInset, false);
        m_ButPrevProfile.SetActive(isMultiProfile);
        m_RectPrevProfile = m_ButPrevProfile.guiTexture.GetScreenRect();
        m_RectPrevProfile.y = Screen.height - m_RectPrevProfile.y - m_RectPrevProfile.height;
        m_RectPrevProfile = m_RectPrevProfile.ExpandRect(m_RectPrevProfile.width / 2);

        m_ButEditor = GameObject.Find("ButEditor");
        m_ButEditor.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButEditor.guiTexture.pixelInset, false);

        m_ButWeb = GameObject.Find("ButWeb");
        m_ButWeb.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButWeb.guiTexture.pixelInset, false);
        m_RectWeb = m_ButWeb.guiTexture.GetScreenRect().ExpandRectAtBottom();

        // Looks up ButCreateProfile again, so m_ButProfile and m_ButCreateProfile are the same
        // object. OnGUI draws the "Intro.Profiles" label on it.
        m_ButProfile = GameObject.Find("ButCreateProfile");
        m_ButProfileName = GameObject.Find("ButProfileName");
        // The profile name and Hall of Fame objects may be absent from the scene. Every other
        // lookup is used without a check.
        if (m_ButProfileName != null)
        {
            m_ButProfileName.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButProfileName.guiTexture.pixelInset, false);
        }

        m_ButHallOfFame = GameObject.Find("ButHallOfFame");
        if (m_ButHallOfFame != null)
        {
            m_ButHallOfFame.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButHallOfFame.guiTexture.pixelInset, false);
        }

        // In the Dream game, play, practice, editor and both profile buttons are deactivated and
        // the side logic is skipped.
        if ((PrefMgr.m_Game == PrefMgr.Game.Dream))
        {
            m_ButEditor.SetActive(false);
            m_ButPlay.SetActive(false);
            m_ButPractice.SetActive(false);
            m_ButModifyProfile.SetActive(false);
            m_ButCreateProfile.SetActive(false);
        }
        else
        {
            // Sets the background and the Editor, Play and Practice buttons from the current side.
            // The profile buttons are set just after.
            ChangeSide();

            // Exactly one of Modify and Create profile is active, depending on whether a player is
            // selected.
            m_ButModifyProfile.SetActive(PlPlayerMgr.m_IsPlayerSelected);
            m_ButCreateProfile.SetActive(!PlPlayerMgr.m_IsPlayerSelected);
        }

    }

    //Change bg & buttons according to the side of the avatar
    public void ChangeSide()
    {
        bool isSideA = ScIntro.IsSideA();
        // Loads Images/IntroDB2/fondA or fondB. The "as Texture" cast yields null if the resource
        // is not a Texture.
        string side = isSideA ? "A" : "B";
        TheFond.guiTexture.texture = Resources.Load("Images/IntroDB2/fond" + side) as Texture;

        UpdateSideButtons();
    }

    public void UpdateSideButtons()
    {
        // Editor shows only on side B, and only outside the production version, since
        // IsFeaturedEditor returns the opposite of m_ProdVersion.
        m_ButEditor.SetActive(ScIntro.IsSideB() && IsFeaturedEditor());

        // Both Play and Practice need a selected player; Play is for side A and Practice for side
        // B.
        m_ButPlay.SetActive(PlPlayerMgr.m_IsPlayerSelected && ScIntro.IsSideA());
        m_ButPractice.SetActive(PlPlayerMgr.m_IsPlayerSelected && ScIntro.IsSideB());
    }

    private bool IsFeaturedEditor()
    {
        if (PrefMgr.m_ProdVersion)
        {
            return false;
        }

        return true;
    }

    //------------------------
    //	UPDATE
    //------------------------

    public bool Update()
    {
        // Does no per-frame work and always returns true.
        return true;
    }

    /// <summary>
    /// True when the text does not fit: at least half the width or five sixths of the height.
    /// </summary>
    static bool TextOverflowsRectangle(Vector2 _TextSize, Rect _Rect)
    {
        // Example: for a 200x60 rect and 110x30 text, 110 >= 100, so the text overflows even
        // though its height fits (30 < 50).
        return (_TextSize.x >= _Rect.width*1.0f / 2 || _TextSize.y >= _Rect.height * 5.0f / 6);
    }

    /// <summary>
    /// Sets the font on the shared GUI.skin as a side effect, so the next GUI.Label draws in it.
    /// Returns the label size of the text in that font.
    /// </summary>
    static Vector2 PrepareSkinForSize(int fontSize, string _LocalizedText, FontMgr.Type _FontChoice = FontMgr.Type.Title)
    {
        GUI.skin.font = FontMgr.GetFont(_FontChoice, fontSize).font;
        return GUI.skin.label.CalcSize(new GUIContent(_LocalizedText));
    }


    public enum TextAlignment
    {
        Centered,
        Below,
    };
    /// <summary>
    /// Created lazily and shared by all calls. Its text color is reset from GUI.color on each use.
    /// </summary>
    static GUIStyle m_MiddleCenterStyle = null;

    /// <summary>
    /// Skips inactive buttons, so callers can label every button without checking. Otherwise
    /// forwards the button's screen rect with no rotation.
    /// </summary>
    public static void DrawButtonText(GameObject _Button, string _txt,
                                      ActionFirstPage.TextAlignment _Align = ActionFirstPage.TextAlignment.Centered,
                                      float _YOffset = 0.0f, bool _IsLocalizedText = true,
                                      int _FontSize = 3, bool _ForceFontSize = false)
    {
        if (!_Button.activeSelf) return;

        var buttonRect = _Button.guiTexture.GetScreenRect();
        DrawButtonText(buttonRect, _txt, 0.0f, _Align, _YOffset, _IsLocalizedText, _FontSize, _ForceFontSize);
    }

    //Withouth text alignment
    public static void DrawButtonText(GameObject _Button, string _txt, float _RotAngle)
    {
        // The rotated variant is always centered and uses the default offset, localization and
        // font size.
        if (!_Button.activeSelf) return;

        var buttonRect = _Button.guiTexture.GetScreenRect();
        DrawButtonText(buttonRect, _txt, _RotAngle, ActionFirstPage.TextAlignment.Centered);
    }

    /// <param name="_RotAngle">_Rotation angle in degree.</param>
    /// <param name="_LocalizedText">If set to <c>true</c> _txt must be localized.</param>
    /// <param name="_Align">_Alignment.</param>
    /// <param name="_YOffset">_Vertical alignment.</param>
    /// <param name="_ForceMiddleCenterAlignement">If set to <c>true</c> forcefully puts the text in the middle of the rectangle.</param>
    public static void DrawButtonText(Rect _ButtonRect, string _txt, float _RotAngle,
                                      ActionFirstPage.TextAlignment _Align = ActionFirstPage.TextAlignment.Centered,
                                      float _YOffset = 0.0f,
                                      bool _IsLocalizedText = true, int _FontSize = 3,
                                      bool _ForceFontSize = false,
                                      FontMgr.Type _FontChoice = FontMgr.Type.Title,
                                      bool _ForceMiddleCenterAlignement = false)
    {
        // When localized, _txt is a key passed to TextMgr.Get; otherwise it is drawn as given, as
        // for profile names.
        var localizedText = _IsLocalizedText ? TextMgr.Get(_txt) : _txt;
        var textSize = PrepareSkinForSize(_FontSize, localizedText, _FontChoice);

        // Oversized text retries one font size smaller, in the same font. It tries only once, so
        // it may still overflow.
        if (!_ForceFontSize && TextOverflowsRectangle(textSize, _ButtonRect))
        {
            textSize = PrepareSkinForSize(_FontSize - 1, localizedText, _FontChoice);
        }

        Rect selfRect;

        switch (_Align)
        {
            case ActionFirstPage.TextAlignment.Centered:
                // Centers the text on the button and flips y into GUI space. Example: screen 768,
                // button y 100 and height 80, text height 20 give 768 - (100 + 40 + 10) = 618,
                // plus _YOffset.
                selfRect = new Rect(
                    _ButtonRect.x + _ButtonRect.width / 2 - textSize.x / 2,
                    Screen.height - (_ButtonRect.y + (_ButtonRect.height / 2) + (textSize.y / 2)) + _YOffset,
                    textSize.x, textSize.y);
                break;
            case ActionFirstPage.TextAlignment.Below:
                // Puts the top of the text at the button's lower edge, converted to GUI space as
                // Screen.height - y, and centers it horizontally.
                selfRect = new Rect(
                    _ButtonRect.x + _ButtonRect.width / 2 - textSize.x / 2,
                    Screen.height - _ButtonRect.y + _YOffset,
                    textSize.x, textSize.y);
                break;
            default:
                throw new Exception("Invalid state: " + _Align);
        }

        // The pivot is the label's top-left corner, not its center, so a nonzero angle swings the
        // text around that corner.
        Vector2 _RotPointPivot = new Vector2(selfRect.x, selfRect.y);

        GUIUtility.RotateAroundPivot(_RotAngle, _RotPointPivot);
        if (_ForceMiddleCenterAlignement)
        {
            if (m_MiddleCenterStyle == null)
            {
                m_MiddleCenterStyle = new GUIStyle();
                m_MiddleCenterStyle.alignment = TextAnchor.MiddleCenter;
            }

            // Follows the current GUI.color, so forced-center text gets the same color as the
            // normal path.
            m_MiddleCenterStyle.normal.textColor = GUI.color;
            GUI.Label(selfRect, localizedText, m_MiddleCenterStyle);
        }
        else
        {
            GUI.Label(selfRect, localizedText);
        }
        // Undoes the rotation with the same pivot, so later GUI calls are not rotated.
        GUIUtility.RotateAroundPivot(-_RotAngle, _RotPointPivot);
    }

    void ResizeBackgroundToActualScreen()
    {
        // Keeps the authored aspect ratio at full screen width. Example: an original inset of
        // 1024x768 on a 1280-wide screen gives a height of 960.
        float newHeight = Screen.width * m_OriginalFondPixelInset.height / m_OriginalFondPixelInset.width;

        // Relative to the texture's anchor, the inset spans the full width centered horizontally
        // and ends Screen.height/2 above the anchor. With a centered anchor, its top edge meets
        // the top of the screen.
        float newY = Screen.height / 2f - newHeight;

        Rect newFondRect = new Rect(-Screen.width / 2f, newY, Screen.width, newHeight);
        TheFond.guiTexture.pixelInset = newFondRect;
    }

    public void OnGUI()
    {
        // Runs on every GUI pass, so the background follows screen size changes.
        ResizeBackgroundToActualScreen();

        var originalSkin = GUI.skin;
        // Changes the font on the shared skin, so its font is restored with the skin below.
        var originalFont = GUI.skin.font;
        GUI.skin.font = FontMgr.GetFontTitle(3).font;

        var originalGUIColor = GUI.color;

        // Dream labels are black; other games use one fixed RGB color.
        if (PrefMgr.m_Game == PrefMgr.Game.Dream)
        {
            GUI.color = Color.black;
        }
        else
        {
            GUI.color = new Color(0.2235294f, 0.1254902f, 0.07843137f);
        }

        DrawButtonText(m_ButPlay, "Play", ActionFirstPage.TextAlignment.Centered, 10.0f);
        DrawButtonText(m_ButPractice, "Intro.Practice");
        // The Profiles label forces font size 3, so it never drops a size.
        DrawButtonText(m_ButProfile, "Intro.Profiles", ActionFirstPage.TextAlignment.Centered, 10.0f, true, 3, true);

        // The profile name is drawn unlocalized, in its own color, only when a player is selected.
        if (PlPlayerMgr.m_IsPlayerSelected && m_ButProfileName != null)
        {
            var profileName = PlPlayerMgr.m_CurrentPlayerAvatar.m_Name;

            GUI.color = new Color(0.1607843f, 0.07843137f, 0.04313726f);
            DrawButtonText(m_ButProfileName, profileName,
                           ActionFirstPage.TextAlignment.Centered, 0.0f, false);
        }

        GUI.color = originalGUIColor;


        GUI.skin = originalSkin;
        // GUI.skin is the same skin object changed above, so this line puts its font back.
        GUI.skin.font = originalFont;
    }

    public void EndAction()
    {

    }

    public static bool CanShowQuit()
    {
        // True on Android, on the Mac and Windows players and in the editor; false on every other
        // platform.
        return Application.platform == RuntimePlatform.Android
                                                   || Application.platform == RuntimePlatform.OSXPlayer //For Mac Player
                                                   || Application.platform == RuntimePlatform.WindowsPlayer //For Window Player
                                                   || Application.isEditor;


    }
}
