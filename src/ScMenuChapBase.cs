/*
 * Holds the scroll model shared by the chapter menus. A static position m_T has 0 and 1 at the
 * strip ends, and a velocity m_vx decays each step and is pushed back when m_T overshoots. A
 * remembered island is kept per level design. UpdateMouse turns a drag into m_T through
 * ConvertXToT, which subclasses override, and seeds m_vx from the slider's measured speed so a
 * flick keeps moving after release. Optional scroll buttons set m_vx directly while held.
 */
using UnityEngine;
using Framework;
using System.Collections.Generic;

public class ScMenuChapBase : ScBase
{
    public static readonly int NB_ISLANDS = 10;

    public float m_TimeButtonDown = 0.0f;
    public float m_TButtonDown = 0.0f;
    public bool m_ButtonIsDown = false;

    /// <summary>
    /// Tap limits: a release within 0.2 s and within 80 units of travel counts as a click;
    /// ScMenuChap scales the distance by screen height.
    /// </summary>
    public static float m_TimeMaxClic = 0.2f;
    public static float m_DistMaxClic = 80.0f;

    /// <summary>
    /// Static, so the scroll position carries over between menu instances.
    /// </summary>
    public static float m_T = 0.0f;
    public static float m_v = 0.02f;
    public double m_vx = 0;
    /// <summary>
    /// Velocity multiplier per step: after 1000 steps about 0.37 of the speed remains.
    /// </summary>
    public float m_decreaseVx = 0.999f;

    public Button m_BTScrollRight;
    public Button m_BTScrollLeft;

    public Texture2D m_TxtScrollLeftUp;
    public Texture2D m_TxtScrollLeftDown;
    public Texture2D m_TxtScrollRightUp;
    public Texture2D m_TxtScrollRightDown;

    public SliderUtil m_SliderUtil = new SliderUtil();

    /// <summary>
    /// -1 means no press has been recorded yet; UpdateMouse ignores held input until a press sets a
    /// real position.
    /// </summary>
    public Vector3 m_LastPosition = new Vector3(-1, -1, -1);
    public Vector3 m_PosButtonDown = new Vector3(-1, -1, -1);

    /// <summary>
    /// Remembered island per level-design key; a missing key reads as 0.
    /// </summary>
    private static Dictionary<string, int> m_CurrentIslePerLevelDesign = new Dictionary<string, int>();

    public static int GetCurrentIsleCurrentLevelDesign()
    {
        int result = 0;

        if (m_CurrentIslePerLevelDesign.ContainsKey(PrefMgr.GetSelectedLevelDesignLoaderKey()))
        {
            result = m_CurrentIslePerLevelDesign[PrefMgr.GetSelectedLevelDesignLoaderKey()];
        }

        return result;
    }

    public static void SetCurrentIsleCurrentLevelDesign(int _NewCurrentIsle)
    {
        // Keyed by the selected level design, so each design keeps its own island.
        m_CurrentIslePerLevelDesign[PrefMgr.GetSelectedLevelDesignLoaderKey()] = MathUtil.Within(_NewCurrentIsle, 0, NB_ISLANDS - 1);
    }

    /// <summary>
    /// Moves m_T by m_vx, clamps it to -0.05 to 1.05, then damps the speed. Below 0 the speed is
    /// replaced by +0.001 per step, pulling the strip back. Past 1.02 it loses 0.001 each step, so
    /// a rightward overshoot slows, reverses and drifts back.
    /// </summary>
    protected void RecomputeOffsetAndSpeed()
    {
        m_T += (float)m_vx;
        if (m_T < -0.05f)
        {
            m_T = -0.05f;
        }
        if (m_T > 1.05f)
        {
            m_T = 1.05f;
        }
        m_vx *= m_decreaseVx;
        if (m_T < 0)
        {
            m_vx = 1.0f / 1000;
        }
        if (m_T > 1.02f)
        {
            m_vx = m_vx - 1.0f / 1000;
        }
    }

    public static bool IsFeaturedShowButtonScrolling()
    {
        return false;
    }

    /// <summary>
    /// Builds left and right scroll buttons at the given positions, each shifted outward by one
    /// texture width, and registers them with the button manager. While held, each sets m_vx to
    /// ±_speed and pulses its scale between 0.75 and 1.25; release or pointer exit restores scale
    /// 1.
    /// </summary>
    public void InitScrollButton(Vector2 _posBt1, Vector2 _posBt2, float _speed)
    {
        m_TxtScrollLeftUp = (Texture2D)Resources.Load("Images/IntroDB2/precedent");
        m_TxtScrollLeftDown = (Texture2D)Resources.Load("Images/IntroDB2/precedent");
        m_TxtScrollRightUp = (Texture2D)Resources.Load("Images/IntroDB2/suivant");
        m_TxtScrollRightDown = (Texture2D)Resources.Load("Images/IntroDB2/suivant");

        m_BTScrollRight = new Button("ScrollRight", _posBt1, new Vector2(m_TxtScrollRightUp.width, m_TxtScrollRightUp.height), m_TxtScrollRightUp, null, m_TxtScrollRightDown);
        m_BTScrollRight.m_BtPixelInset.x += m_TxtScrollRightUp.width;
        m_BTScrollLeft = new Button("ScrollLeft", _posBt2, new Vector2(m_TxtScrollLeftUp.width, m_TxtScrollLeftUp.height), m_TxtScrollLeftUp, null, m_TxtScrollLeftDown);
        m_BTScrollLeft.m_BtPixelInset.x -= m_TxtScrollLeftUp.width;

        m_BTScrollLeft.m_ReleaseTime = 0;
        m_BTScrollRight.m_ReleaseTime = 0;

        m_BTScrollLeft.Input += delegate ()
                {
                    m_vx = -_speed;
                    m_BTScrollLeft.m_Scale.x = m_BTScrollLeft.m_Scale.y = 1 + Mathf.Sin(Time.time * 10) * 0.25f;
                };
        m_BTScrollLeft.InputUp += delegate ()
                {
                    m_BTScrollLeft.m_Scale.x = m_BTScrollLeft.m_Scale.y = 1;
                };
        m_BTScrollLeft.OnInputExit += delegate ()
                {
                    m_BTScrollLeft.m_Scale.x = m_BTScrollLeft.m_Scale.y = 1;
                };
        m_BTScrollRight.Input += delegate ()
                {
                    m_vx = _speed;
                    m_BTScrollRight.m_Scale.x = m_BTScrollRight.m_Scale.y = 1 + Mathf.Sin(Time.time * 10) * 0.25f;
                };
        m_BTScrollRight.InputUp += delegate ()
                {
                    m_BTScrollRight.m_Scale.x = m_BTScrollRight.m_Scale.y = 1;
                };
        m_BTScrollRight.OnInputExit += delegate ()
                {
                    m_BTScrollRight.m_Scale.x = m_BTScrollRight.m_Scale.y = 1;
                };
        ButtonMgr.getSingleton().AddBouton(m_BTScrollLeft);
        ButtonMgr.getSingleton().AddBouton(m_BTScrollRight);
    }

    /// <summary>
    /// Default mapping: a drag of one full screen width spans the whole strip.
    /// </summary>
    public virtual float ConvertXToT(float _X, float _CurrentT)
    {
        return _CurrentT + _X / Screen.width;
    }

    protected virtual void UpdateMouse()
    {
        if (MouseFingerAdv.InputButtonDown())
        {
            // The press position, time, m_T and slider start recorded here serve as the drag
            // origin and feed the tap tests on release.
            m_PosButtonDown = m_LastPosition = (Vector3)MouseFingerAdv.InputPos();
            m_TimeButtonDown = Time.time;
            m_TButtonDown = m_T;
            m_SliderUtil.SetStartingSlidePos(m_T);
        }

        // Reset on every call, so it is true only on calls where a held drag was applied.
        m_ButtonIsDown = false;
        if (!IsFeaturedShowButtonScrolling())
        {
            if (MouseFingerAdv.InputButton() && m_LastPosition.x != -1)
            {
                m_LastPosition = (Vector3)MouseFingerAdv.InputPos();
                // The offset is press x minus current x, so dragging left raises m_T and brings
                // later islands into view.
                m_T = ConvertXToT(m_PosButtonDown.x - m_LastPosition.x, m_TButtonDown);
                m_ButtonIsDown = true;

                m_SliderUtil.AddSlidePos(m_T);
                // Velocity comes from the slider's recorded positions. After release m_vx keeps
                // its last value and decays in RecomputeOffsetAndSpeed.
                m_vx = m_SliderUtil.ComputeSpeed();
            }
        }
    }
}
