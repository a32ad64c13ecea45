/*
 * Draws a chapter-select map of five islands, each shown open or padlocked according to the
 * current player's chapter status, with a bobbing marker above the selected island. A click on an
 * open island moves the marker there. A second click on the island already marked starts its
 * chapter and loads that island's level menu. Clicks on locked islands are ignored.
 * StartChapter_LL is static, so another scene can start a chapter without this map being shown.
 */
using UnityEngine;

public class ScMenuChap_DB2 : ScMenuChapBase
{

    public Island[] m_LIsland;
    public Vector2[] m_IslandsPos;
    public Texture2D m_Fond;
    public Texture2D m_AvatarRepereTxt;
    public Rect m_AvatarRepereRect;
    /// <summary>
    /// The 0-based index of the island under the marker; a click on this same index starts the
    /// chapter instead of moving the marker.
    /// </summary>
    public int  m_ActualIslandIndex;

    public override void Awake()
    {

        // Positions are in reference coordinates and go through AdaptToScreenR when drawn or
        // hit-tested; there must be at least as many as islands.
        m_IslandsPos = new Vector2[5];
        m_IslandsPos[0] = new Vector2(42, 30);
        m_IslandsPos[1] = new Vector2(457, 12);
        m_IslandsPos[2] = new Vector2(45, 316);
        m_IslandsPos[3] = new Vector2(285, 589);
        m_IslandsPos[4] = new Vector2(640, 430);

        // Both are started before the islands are built, because each Island constructor reads the
        // current player's chapter status.
        MthChapterBk.GetInstance().Start();
        PlPlayerMgr.Start();

        
        if (m_Fond == null) m_Fond = Resources.Load("Images/fond/water") as Texture2D;
        m_LIsland = new Island[5];

        for (int i = 0; i < m_LIsland.Length; i++)
        {
            // Island numbers are 1-based (texture ile1 for i = 0), so m_ChapterIndex - 1 gives the
            // 0-based chapter.
            m_LIsland[i] = new Island(i + 1);
            m_LIsland[i].SetPos(m_IslandsPos[i]);
        }

        this.CreateScBackButton("Intro");

        m_AvatarRepereTxt = Resources.Load("Images/fx/AvatarRepere") as Texture2D;
        m_AvatarRepereRect = new Rect(0, 0, m_AvatarRepereTxt.width, m_AvatarRepereTxt.height);

        SetAvatarOnIsland(ScMenuChap_DB2.GetCurrentIsleCurrentLevelDesign());
    }


    public void SetAvatarOnIsland(int _IslandIndex)
    {
        // Centres the marker horizontally and rests its bottom on the island centre; e.g. centre
        // (200, 150) with a 40×60 marker gives x = 180, y = 90.
        m_AvatarRepereRect.x = m_LIsland[_IslandIndex].m_IslandRect.center.x - m_AvatarRepereTxt.width / 2.0f;
        m_AvatarRepereRect.y = m_LIsland[_IslandIndex].m_IslandRect.center.y - m_AvatarRepereTxt.height;
        m_ActualIslandIndex = _IslandIndex;
        SetCurrentIsleCurrentLevelDesign(_IslandIndex);

    }
    void Start()
    {
    }
    public void Update()
    {
        DoUpdate();
        // Adds a value between -1 and 1 every frame, so y drifts up and down around its base
        // position.
        m_AvatarRepereRect.y += Mathf.Sin(Time.time * 10);
        for (int i = 0; i < m_LIsland.Length; i++)
        {
            // The break means only the first clicked island is handled, even when that island is
            // locked.
            if (m_LIsland[i].Clicked() == true)
            {
                if (m_LIsland[i].m_State == PlPlayerStatus.LockState.Opened)
                {
                    if (m_ActualIslandIndex != i)
                    {
                        SetAvatarOnIsland(m_LIsland[i].m_ChapterIndex - 1);
                    }
                    else
                    {
                       StartChapter_LL(m_LIsland[i].m_ChapterIndex - 1);
						LoadLevel("ScMenuLevel"+(ScMenuChapBase.GetCurrentIsleCurrentLevelDesign()+1)+ PrefMgr.m_Game_Suffix);
                    }
                }
                break;
            }
        }
    }

    protected override void OnGUI()
    {
		base.OnGUI ();
		// Nothing is drawn once the scene is being left.
		if (LeavingScene())
			return;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_Fond);
        for (int i = 0; i < m_LIsland.Length; i++)
        {
            m_LIsland[i].Draw();
        }
        GUI.DrawTexture(GUIUtil.AdaptToScreenR(m_AvatarRepereRect), m_AvatarRepereTxt);
    }

    // Called when player comes from sc_intro
    public static void StartChapter_LL(int which)
    {
        // Steps run in order: store the island, reset to level 0, start the chapter, then feed the
        // level book the m_Pto of the chapter that was just started.
        SetCurrentIsleCurrentLevelDesign(which);
        ScMenuLevel.SetCurrentLevelToCurrentLevelDesign(0);
        MthChapterMgr.StartChapter(which);
        MthLevelBk.GetInstance().StartChapter(MthChapterMgr.m_ChapterCurrent.m_Pto);
    }
    public class Island
    {
        /// <summary>
        /// Static, so the padlock texture is loaded once and shared by every island.
        /// </summary>
        public static Texture2D m_txtCadenas = Resources.Load("Images/Fx/Cadenas") as Texture2D;
        public Texture2D m_IslandTxt;
        public int m_ChapterIndex;
        public Rect m_IslandRect;
        public Rect m_CadenasRect;
        public PlPlayerStatus.LockState m_State = PlPlayerStatus.LockState.Locked;


        public Island(int _index)
        {
            m_ChapterIndex = _index;
            m_IslandTxt = Resources.Load("Images/MenuChapter/ile" + m_ChapterIndex) as Texture2D;
            m_IslandRect = new Rect(0, 0, m_IslandTxt.width, m_IslandTxt.height);
            // Centres the padlock on the island rect, which is still at (0, 0) here; SetPos
            // recomputes it once the island is placed.
            m_CadenasRect = new Rect(m_IslandRect.center.x - m_txtCadenas.width / 2.0f,
                                    m_IslandRect.center.y - m_txtCadenas.height / 2.0f,
                                    m_txtCadenas.width, m_txtCadenas.height);
            
            // Lock state is read once at construction and does not change while the map is open.
            m_State = (ChapterIsOpen(m_ChapterIndex - 1) == true) ? PlPlayerStatus.LockState.Opened : PlPlayerStatus.LockState.Locked;

        }
        public void SetPos(Vector2 _pos)
        {
            m_IslandRect.x = _pos.x;
            m_IslandRect.y = _pos.y;

            m_CadenasRect.x = m_IslandRect.center.x - m_txtCadenas.width / 2.0f;
            m_CadenasRect.y = m_IslandRect.center.y - m_txtCadenas.height / 2.0f;
        }

        public void InitWithPlayerPref()
        {
        }

        public bool Clicked()
        {
            if (MouseFingerAdv.InputButtonDown(GUIUtil.AdaptToScreenR(m_IslandRect)) == true)
            {
                // Once a hit is reported, the master finger is cleared to -1.
                MouseFingerAdv.m_MasterFinger = -1;
                return (true);
            }
            return (false);
        }

        public void Update()
        {
        }

        public void Draw()
        {

            GUI.DrawTexture(GUIUtil.AdaptToScreenR(m_IslandRect), m_IslandTxt);
            if (m_State == PlPlayerStatus.LockState.Locked)
            {
                GUI.DrawTexture(GUIUtil.AdaptToScreenR(m_CadenasRect), m_txtCadenas);
            }

        }

        private bool ChapterIsOpen(int _which)
        {
            PlPlayerStatus l_Pp = PlPlayerMgr.m_CurrentPlayer;
            // The unlock check runs before the status is fetched.
            l_Pp.VerifyChapterUnlock(_which);
            PlPlayerStatus.ChapterStatus l_ChapStatus = l_Pp.GetOrCreateChapterStatus(_which);
            if (l_ChapStatus.IsLocked() == true)
                return false;
            return true;
        }

    }
}
