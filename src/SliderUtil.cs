/*
 * Estimates slide speed from a four-slot history of positions and times. SetStartingSlidePos must
 * run first, because it creates the slots. AddSlidePos shifts the oldest sample out only when more
 * than Delay seconds have passed since the newest one. ComputeSpeed measures from the oldest slot
 * to the newest.
 */
using UnityEngine;

public class SliderUtil
{
    public class SpeedInfo
    {
        public float Pos;
        public float Timer;

        public static float Delay = 0.025f;
    };

    private SpeedInfo[] m_Spif = new SpeedInfo[4];

    public SliderUtil() { }

    public void SetStartingSlidePos(float _T)
    {
        for (int i = 0; i < m_Spif.Length; ++i)
        {
            m_Spif[i] = new SpeedInfo();
            m_Spif[i].Pos = _T;
            m_Spif[i].Timer = Time.time;
        }
    }

    public void AddSlidePos(float _T)
    {
        if (Time.time > m_Spif[m_Spif.Length - 1].Timer + SpeedInfo.Delay)
        {
            for (int i = 0; i < m_Spif.Length - 1; ++i)
            {
                m_Spif[i].Pos = m_Spif[i + 1].Pos;
                m_Spif[i].Timer = m_Spif[i + 1].Timer;
            }
            m_Spif[m_Spif.Length - 1].Pos = _T;
            m_Spif[m_Spif.Length - 1].Timer = Time.time;
        }
    }

    public float ComputeSpeed()
    {
        float lDeltaTime = m_Spif[m_Spif.Length - 1].Timer - m_Spif[0].Timer;
        // Right after SetStartingSlidePos all timers are equal, so the speed is zero rather than a
        // division by zero.
        if (lDeltaTime == 0)
        {
            return 0.0f;
        }
        float lDeltaX = m_Spif[m_Spif.Length - 1].Pos - m_Spif[0].Pos;
        // Turns the per-second rate into a per-physics-step amount. Moving 1.5 over 0.075 s with a
        // 0.02 step gives 20 * 0.02 = 0.4.
        return lDeltaX / lDeltaTime * Time.fixedDeltaTime;
    }
}
