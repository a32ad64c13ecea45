using System.Collections.Generic;
using UnityEngine;

//****************************************************************************
// A texture drawn for a time, moving, zooming and fading through its targets
//****************************************************************************
public class ActionShowTexture : ActionBase
{
	/// <summary>
	/// Where the texture's top-left corner is, its zoom and alpha at each target's time, from the
	/// start; in between they move in a straight line.
	/// </summary>
	public List<PosTarget> m_LPosTarget = new List<PosTarget>();
	/// <summary>
	/// True when the targets are in iPad units, scaled to the screen when drawn.
	/// </summary>
	public bool m_DoAdaptToScreen = true;

	Texture2D m_Tex;
	float m_Duration;
	float m_StartTime;

	public ActionShowTexture(Vector2 _Pos, Vector2 _Zoom, Texture2D _Tex, float _Duration)
		: this(_Pos, _Zoom, 1f, 1f, _Tex, _Duration)
	{
	}

	public ActionShowTexture(Vector2 _Pos, Vector2 _Zoom, float _AlphaStart, float _AlphaEnd, Texture2D _Tex, float _Duration)
	{
		m_Tex = _Tex;
		m_Duration = _Duration;
		m_LPosTarget.Add(new PosTarget(_Pos, _Zoom, 0f, _AlphaStart));
		m_LPosTarget.Add(new PosTarget(_Pos, _Zoom, _Duration, _AlphaEnd));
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
		float aTime = Time.time - m_StartTime;
		int i = 0;
		while (i < m_LPosTarget.Count - 2 && aTime >= m_LPosTarget[i + 1].m_Time)
		{
			i++;
		}
		PosTarget aFrom = m_LPosTarget[i];
		PosTarget aTo = m_LPosTarget[Mathf.Min(i + 1, m_LPosTarget.Count - 1)];
		float aPart = aTo.m_Time > aFrom.m_Time ? (aTime - aFrom.m_Time) / (aTo.m_Time - aFrom.m_Time) : 1f;
		Vector2 aZoom = new Vector2(Mathf.Lerp(aFrom.m_Zoom.x, aTo.m_Zoom.x, aPart), Mathf.Lerp(aFrom.m_Zoom.y, aTo.m_Zoom.y, aPart));
		Rect aRect = new Rect(Mathf.Lerp(aFrom.m_P.x, aTo.m_P.x, aPart), Mathf.Lerp(aFrom.m_P.y, aTo.m_P.y, aPart), m_Tex.width * aZoom.x, m_Tex.height * aZoom.y);
		Color aOldColor = GUI.color;
		Color aColor = aOldColor;
		aColor.a = Mathf.Lerp(aFrom.m_Alpha, aTo.m_Alpha, aPart);
		GUI.color = aColor;
		GUI.DrawTexture(m_DoAdaptToScreen ? GUIUtil.AdaptToScreenR(aRect, false) : aRect, m_Tex);
		GUI.color = aOldColor;
		return DoAction();
	}
}
