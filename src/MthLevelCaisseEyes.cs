/*
 * Makes a randomly chosen x box blink at intervals, using static timing and one shared
 * ActionCaisseEyes that is handed to each chosen card. StartEyes schedules the first blink, and
 * FixedUpdate calls RepeatEyes once Time.time passes m_NextTime.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every 13 to 16 seconds, makes a random x box blink its eyes.
/// </summary>
public class MthLevelCaisseEyes {

    #region ActionEyes
    static float m_StartTime;
    static float m_NextTime;

    private static ActionCaisseEyes m_ACE = new ActionCaisseEyes();
    public static void StartEyes()
    {
        // Random.Range with int arguments excludes the upper bound, so the first blink comes 18 or
        // 19 seconds after this call.
        m_NextTime = Time.time + 15f + Random.Range(3, 5);
    }

	public static void RepeatEyes()
	{
        List < MthCardBase > _LCardX = MthLevelFunc.FindAllX();
        // With no x card, m_NextTime is not moved, so FixedUpdate retries on every step.
        if (_LCardX.Count > 0)
        {
            int _Idx = Random.Range(0, _LCardX.Count);

            // check if current X is correct type
            MthCardEltStr mceX = _LCardX[_Idx] as MthCardEltStr;
            if ((mceX != null) && (mceX.m_Pto.m_CardType == MthCardPto.CardType.X))
            {
                m_ACE.m_IsCardNegative = mceX.m_StrValue == "-x";
                m_ACE.ComputeNameTex();

                m_ACE.m_LaCaisse = _LCardX[_Idx];
                m_ACE.StartAction();

                mceX.m_ActionDraw = m_ACE;
            }

            // The next blink comes 13 to 16 seconds later, whether or not the picked card could
            // blink.
            m_NextTime = Time.time + 5f + Random.Range(8, 12);
        }

	}

    public static void FixedUpdate()
    {
        if ((Time.time - m_NextTime) > 0)
        {
            RepeatEyes();
        }
    }

    #endregion
}
