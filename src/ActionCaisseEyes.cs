using UnityEngine;

//****************************************************************************
// An x box blinks its eyes, drawn over its card for a moment
//****************************************************************************
public class ActionCaisseEyes : ActionBase
{
	public float m_Duration = 0.4f;
	public bool m_IsCardNegative;
	public MthCardBase m_LaCaisse;

	string m_NameTex;
	Texture2D m_Tex;
	float m_StartTime;

	/// <summary>
	/// A box of -x has eyes of its own.
	/// </summary>
	public void ComputeNameTex()
	{
		m_NameTex = m_IsCardNegative ? "Images/Fx/EyesNeg" : "Images/Fx/Eyes";
	}

	public override void StartAction()
	{
		m_StartTime = Time.time;
		m_Tex = Resources.Load(m_NameTex) as Texture2D;
	}

	public override bool DoAction()
	{
		return Time.time - m_StartTime < m_Duration;
	}

	public override bool OnGUI()
	{
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(m_LaCaisse.m_WG2, false), m_Tex);
		return DoAction();
	}
}
