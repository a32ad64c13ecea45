/*
 * Finds which of three reference layouts, each 1024 wide, matches the device aspect ratio, and
 * passes that size to GUIUtil as the standard screen. Awake fills two static lists, kept in step
 * by index, with ratios and rectangles, then runs detection. Update repeats detection every frame
 * unless m_ForceIpadScreen pins the 4:3 layout. The static getters read this shared static state,
 * so before Awake they fall back to the aspect-scaled rectangle.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenMgr : MonoBehaviour
{
    public static ScreenMgr m_Inst = null;

    public enum RATIO
    {
        W4H3,
        W16H9,
        W16H10,
        Unknown,
    };
    public static ScreenMgr.RATIO m_Ratio = ScreenMgr.RATIO.W4H3;

    private static Rect m_ScreenRct_4I3 = new Rect(0, 0, 1024, 768);
    private static Rect m_ScreenRct_16I9 = new Rect(0, 0, 1024, 576);
    private static Rect m_ScreenRct_16I10 = new Rect(0, 0, 1024, 640);

    public static Rect ScreenStandard
    {
        get
        {
            // Each read refreshes the cached copy that ScreenStandardCached returns.
            m_StdScreenCached = GetScreenStandard();
            return m_StdScreenCached;
        }
    }

    /// <summary>
    /// Returns what the last ScreenStandard read stored, which is a zero-sized rectangle until the
    /// first read.
    /// </summary>
    public static Rect ScreenStandardCached { get { return m_StdScreenCached; } }

    public static Rect ScreenReal
    {
        get
        {
            return GetScreenReal();
        }
    }

    public static Rect ScreenDevice
    {
        get
        {
            return GetScreenDevice();
        }
    }

    public static UnityEngine.Vector2 ScreenStandardToIpadRatio
    {
        get
        {
            UnityEngine.Rect lRect = ScreenMgr.ScreenStandard;
            // Scale relative to the 1024x768 layout. For example, 16:9 gives (1, 0.75).
            return new UnityEngine.Vector2(lRect.width / 1024, lRect.height / 768);
        }
    }

    private static Rect m_ScreenReal = new Rect(0, 0, 0, 0);
    private static Rect m_ScreenDevice = new Rect(0, 0, 0, 0);
    private static Rect m_StdScreenCached = new Rect(0, 0, 0, 0);

    private static List<ScreenMgr.RATIO> m_LRatio = new List<ScreenMgr.RATIO>();
    private static List<Rect> m_LScreen = new List<Rect>();

    public static bool m_ForceIpadScreen = false;

    void Awake()
    {
        m_Inst = this;

        // Index i of m_LRatio must match index i of m_LScreen, because detection returns a ratio
        // and GetScreenStandard looks its rectangle up by position.
        m_LRatio.Add(ScreenMgr.RATIO.W4H3);
        m_LRatio.Add(ScreenMgr.RATIO.W16H9);
        m_LRatio.Add(ScreenMgr.RATIO.W16H10);
        m_LScreen.Add(m_ScreenRct_4I3);
        m_LScreen.Add(m_ScreenRct_16I9);
        m_LScreen.Add(m_ScreenRct_16I10);

        DetectResolution();
    }

    void Update()
    {
        if (m_ForceIpadScreen)
        {
            ForceIpadStd();
        }
        else
        {
            DetectResolution();
        }
    }

    public void DetectResolution()
    {
        m_Ratio = DetectScreenRatio();
        GUIUtil.SetIpadScreen(GeometryUtil.GetSizeFromRect(GetScreenStandard()));
    }

    private ScreenMgr.RATIO DetectScreenRatio()
    {
        // The cast comes before the division so integer division does not truncate the ratio.
        float lRatioScreenSystem = (float)Screen.width / Screen.height;

        for (int index = 0; index < m_LScreen.Count; ++index)
        {
            float lRatio = m_LScreen[index].width / m_LScreen[index].height;
            // A tolerance of 0.01 accepts 1366x768 (about 1.7786) as 16:9 (about 1.7778). 1280x800
            // gives exactly 1.6 and matches 16:10.
            if (Mathf.Abs(lRatio - lRatioScreenSystem) <= 0.01f)
            {
                return m_LRatio[index];
            }
        }
        return ScreenMgr.RATIO.Unknown;
    }

    public void ForceIpadStd()
    {
        m_Ratio = ScreenMgr.RATIO.W4H3;
        GUIUtil.SetIpadScreen(new Vector2(1024, 768));
    }

    public static Rect GetScreenStandard()
    {
        for (int index = 0; index < m_LRatio.Count; ++index)
        {
            if (m_Ratio == m_LRatio[index])
            {
                return m_LScreen[index];
            }
        }
        // Used for an Unknown ratio or empty lists. Width stays 1024 and height follows the device
        // aspect, so 2436x1125 gives 1024/2436*1125, about 472.9.
        return new Rect(0, 0, 1024, 1024.0f / Screen.width * Screen.height);
    }

    public static Rect GetScreenReal()
    {
        m_ScreenReal = GUIUtil.AdaptScreenToReal(ScreenMgr.GetScreenDevice());
        return m_ScreenReal;
    }

    public static Rect GetScreenDevice()
    {
        // Rect is a struct, so each caller receives a copy of this reused static field.
        m_ScreenDevice.x = m_ScreenDevice.y = 0;
        m_ScreenDevice.width = Screen.width;
        m_ScreenDevice.height = Screen.height;
        return m_ScreenDevice;
    }
};
