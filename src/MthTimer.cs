/*
 * Measures time elapsed since StartTimer against m_TimeMax and stores the remaining fraction,
 * which changes only when UpdateTime is called.
 */
using UnityEngine;

public class MthTimer
{
	public float		m_TimeMax			= 10.0f;
	public float		m_PercentRemaining	= 1.0f;

	private float		m_TimeSinceStart;
	private float		m_StartTime;

	public                  MthTimer()
    {

    }

	public void             OnGUI()
    {
    
    }


	public void		StartTimer()
	{
		m_StartTime = Time.time;
		m_PercentRemaining = 1.0f;
		
		UpdateTime();
	}

	public float	GetCurrentTimeSinceStart()
	{
		return Time.time - m_StartTime;
	}

	public float	GetLastUpdatedTimeSinceStart()
	{
		return m_TimeSinceStart;
	}

	public void		UpdateTime()
	{
		m_TimeSinceStart = GetCurrentTimeSinceStart();
        // With m_TimeMax 10 and 4 s elapsed, this gives 0.6; past 10 s it is clamped at 0.
        m_PercentRemaining = (1.0f - m_TimeSinceStart / m_TimeMax);
        if (m_PercentRemaining <= 0)
        {
            m_PercentRemaining = 0;
        }
	}

}
