/*
 * Plays a storyboard of seven scene objects named storyboard0 to storyboard6, showing one at a
 * time for three seconds, then loads chapter 0's first sub-level in the MathPlay scene. Start
 * sizes each frame to the screen and hides all but the first. Update advances frames on the timer
 * and watches the skip button. m_IsFinished stops the load from repeating.
 */
using UnityEngine;

public class ScIntroDream : ScBase
{
    GameObject[] m_AStoryBoard = new GameObject[7];
    private float TimeStart;
    private int icurrent;
    private bool m_IsFinished;
    public GameObject m_ButSkip;

    private void Start()
    {
        for (int i = 0; i < m_AStoryBoard.Length;++i )
        {
            m_AStoryBoard[i] = GameObject.Find("storyboard" + i);
            // Example: on a screen twice the standard width, the frame is full width and 0.753 ×
            // standard height × 2 tall, centred by the negative half offsets.
            float factorScreen = (float)Screen.width / ScreenMgr.ScreenStandard.width ;
            float height = ScreenMgr.ScreenStandard.height * 0.753f* factorScreen;
            m_AStoryBoard[i].guiTexture.pixelInset = new Rect(-Screen.width/2, -height / 2, Screen.width, height);

            if (i > 0)
            {
                m_AStoryBoard[i].SetActive(false);
            }

            TimeStart = Time.time;
            icurrent = 0;
        }
        m_ButSkip.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButSkip.guiTexture.pixelInset);
    }

    public void Update()
    {
        if (Time.time > TimeStart + 3.0f)
        {

            // After the last frame, icurrent keeps rising each frame because TimeStart is no
            // longer reset.
            ++icurrent;
            if (icurrent < m_AStoryBoard.Length)
            {
                m_AStoryBoard[icurrent - 1].SetActive(false);
                m_AStoryBoard[icurrent].SetActive(true);
                TimeStart = Time.time;
            }
            else if (!m_IsFinished)
            {
                // load new scene
                LoadFirstLevel();
                m_IsFinished = true;
            }
        }
        // Skip also sets m_IsFinished, so neither a second skip nor the timer loads it again.
        if (!m_IsFinished && m_ButSkip != null && MouseFinger.TestButtonDown(m_ButSkip.guiTexture))
        {
            LoadFirstLevel();
            m_IsFinished = true;
        }
    }

    protected override void OnGUI()
    {
        base.OnGUI();
        ActionFirstPage.DrawButtonText(m_ButSkip, "Skip", ActionFirstPage.TextAlignment.Centered, 0, true,  3, false);
    }

    private void LoadFirstLevel()
    {
        MthChapterBk.GetInstance().Start();
        ScMenuChap_DB2.StartChapter_LL(0);
        ScInfoMgr.m_LevelToLoad = MthLevelBk.GetSubLevelFilename(0, 0);

        LoadLevel("MathPlay");
    }
}
