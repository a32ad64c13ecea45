/*
 * Moves a particle emitter in a widening spiral around a screen point for a fixed time. The
 * constructor converts the center from standard-screen coordinates to world units. StartAction
 * records the start time and places the emitter on the circle. Each DoAction turns emission on and
 * advances the angle and radius, and EndAction turns emission off.
 */
using UnityEngine;

public class ActionParticleWizz : ActionBase
{
    GameObject m_Emitter;
    float m_HowLong;
    float m_StartTime;

    // circular movement information
    Vector3 m_Center;
    float m_Radius;
    float m_Theta;
	
	public ActionParticleWizz( GameObject _Emitter, float _HowLong, Vector2 _Center ) {
        m_Emitter = _Emitter;
        m_HowLong = _HowLong;

        // Convert coordinates to world coordinates.
        m_Center.x = (_Center.x - ScreenMgr.ScreenStandardCached.width / 2) * 11.4f / ScreenMgr.ScreenStandardCached.width * Screen.width / Screen.height;
        // Negated because screen y grows downward while world y grows upward.
        m_Center.y = -(_Center.y - ScreenMgr.ScreenStandardCached.height / 2) * 11.4f / ScreenMgr.ScreenStandardCached.height;
        m_Center.z = 0;

        // The spiral starts at -120 degrees on a radius of 0.75.
        m_Theta = -Mathf.PI * 2 / 3;
        m_Radius = 0.75f;
	}
	
	public override void StartAction()
	{
        m_StartTime = Time.time;

        Vector3 wizzPosition = m_Center;
        wizzPosition.x += m_Radius * Mathf.Cos(m_Theta);
        wizzPosition.y += m_Radius * Mathf.Sin(m_Theta);

        m_Emitter.transform.localPosition = wizzPosition;
	}
	
	public override bool DoAction() {
        // Once m_HowLong seconds have passed since StartAction, stops emission and returns false.
        if (Time.time > m_StartTime + m_HowLong) {
            EndAction();
            return false;
        }

        m_Emitter.particleEmitter.emit = true;
        // 5π rad/s is 2.5 turns per second. The radius grows by 0.1 per second, so a 2-second run
        // ends at 0.95.
        m_Theta += Time.deltaTime * Mathf.PI * 5;
        m_Radius += .1f * Time.deltaTime;

        Vector3 wizzPosition = m_Center;
        wizzPosition.x += m_Radius * Mathf.Cos(m_Theta);
        wizzPosition.y += m_Radius * Mathf.Sin(m_Theta);
        m_Emitter.transform.localPosition = wizzPosition;
        
        return true;
    }

    public override void EndAction()
    {
        m_Emitter.particleEmitter.emit = false;
    }
}
