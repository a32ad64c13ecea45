/*
 * Plain data holder with a time value and two strings, which start empty rather than null.
 */
using System;

public class RateAppStats
{
    public float m_TimeSpent = 0.0f;

    public string m_Choice = String.Empty;
    public string m_Location = String.Empty;
}
