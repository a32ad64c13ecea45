using System.Collections.Generic;
using UnityEngine;

//****************************************************************************
// The hint radar: a ring widening around an x card, and the cards around it
// lit, for a few seconds
//****************************************************************************
public class ActionRadarDetector : ActionBase
{
	public float m_Duration = 3f;

	Vector2 m_Center;
	List<Rect> m_LBlock = new List<Rect>();
	float m_StartTime;
	Texture2D m_TexRing = Resources.Load("Images/Fx/haloN") as Texture2D;

	public void SetCenter(Vector2 _Center)
	{
		m_Center = _Center;
	}

	/// <summary>
	/// The card may move while the radar shows.
	/// </summary>
	public void UpdateCenter(Vector2 _Center)
	{
		m_Center = _Center;
	}

	/// <summary>
	/// The rects of the cards to light, in iPad units.
	/// </summary>
	public void SetLBlock(List<Rect> _LBlock)
	{
		m_LBlock = _LBlock;
	}

	public override void StartAction()
	{
		m_StartTime = Time.time;
	}

	public override bool DoAction()
	{
		return Time.time - m_StartTime < m_Duration;
	}

	public override bool OnGUI()
	{
		float aRadius = PrefMgr.m_CardSize * (1f + 2f * ((Time.time - m_StartTime) % 1f));
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(new Rect(m_Center.x - aRadius, m_Center.y - aRadius, aRadius * 2, aRadius * 2), false), m_TexRing);
		foreach (Rect aBlock in m_LBlock)
		{
			GUI.Box(GUIUtil.AdaptToScreenR(aBlock, false), "");
		}
		return DoAction();
	}
}
