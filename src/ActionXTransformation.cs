using UnityEngine;

//****************************************************************************
// An x card turns into its symbol: it blinks between its picture and the new one,
// then keeps the new one if asked
//****************************************************************************
public class ActionXTransformation : ActionCardBase
{
	float m_Duration;
	Texture2D m_Tex;
	int m_NbBlink;
	bool m_KeepTex;
	Texture2D m_OldTex;
	float m_StartTime;

	public ActionXTransformation(MthCardBase _Card, float _Duration, Texture2D _Tex, int _NbBlink, bool _KeepTex)
	{
		SetCard(_Card);
		m_Duration = _Duration;
		m_Tex = _Tex;
		m_NbBlink = _NbBlink;
		m_KeepTex = _KeepTex;
	}

	MthCardEltStr Card()
	{
		return (MthCardEltStr)m_Card;
	}

	public override void StartAction()
	{
		m_StartTime = Time.time;
		m_OldTex = Card().m_Tex;
	}

	public override bool DoAction()
	{
		float aPart = (Time.time - m_StartTime) / m_Duration;
		if (aPart >= 1f)
		{
			Card().m_Tex = m_KeepTex ? m_Tex : m_OldTex;
			return false;
		}
		Card().m_Tex = (int)(aPart * m_NbBlink * 2) % 2 == 0 ? m_Tex : m_OldTex;
		return true;
	}
}
