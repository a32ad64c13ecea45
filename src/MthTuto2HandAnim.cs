using UnityEngine;

//****************************************************************************
// The tutorials' pointing hand, drawn with its tip at a point (iPad units)
//****************************************************************************
public class MthTuto2HandAnim : ActionBase
{
	public Vector2 m_StartPos;
	public float m_Duration = 1f;

	protected float m_StartTime;
	Texture2D m_TexHand = Resources.Load("Images/Tutorial/Hand") as Texture2D;

	public override void StartAction()
	{
		m_StartTime = Time.time;
	}

	public override bool DoAction()
	{
		return Time.time - m_StartTime < m_Duration;
	}

	/// <summary>
	/// How far through the animation it is, 0 to 1.
	/// </summary>
	protected float Part()
	{
		return Mathf.Clamp((Time.time - m_StartTime) / m_Duration, 0f, 1f);
	}

	protected void DrawHand(Vector2 _Pos, float _Zoom, float _Alpha)
	{
		Color aOldColor = GUI.color;
		GUI.color = new Color(1f, 1f, 1f, _Alpha);
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(new Rect(_Pos.x, _Pos.y, m_TexHand.width * _Zoom, m_TexHand.height * _Zoom), false), m_TexHand);
		GUI.color = aOldColor;
	}

	public override bool OnGUI()
	{
		DrawHand(m_StartPos, 1f, 1f);
		return DoAction();
	}
}

/// <summary>
/// The hand moves from its start to its end.
/// </summary>
public class MthTuto2MoveHandAnim : MthTuto2HandAnim
{
	public Vector2 m_EndPos;

	public override bool OnGUI()
	{
		DrawHand(m_StartPos + (m_EndPos - m_StartPos) * Part(), 1f, 1f);
		return DoAction();
	}
}

/// <summary>
/// The hand taps its point, m_NbClic times.
/// </summary>
public class MthTuto2ClickHandAnim : MthTuto2HandAnim
{
	public int m_NbClic = 1;

	public override bool OnGUI()
	{
		DrawHand(m_StartPos, (int)(Part() * m_NbClic * 2) % 2 == 0 ? 1f : 0.9f, 1f);
		return DoAction();
	}
}

/// <summary>
/// The hand stays a while, then fades out.
/// </summary>
public class MthTuto2FadePointingAnim : MthTuto2HandAnim
{
	public float m_WaitBeforeFadeDuration = 0f;

	public override bool DoAction()
	{
		return Time.time - m_StartTime < m_WaitBeforeFadeDuration + m_Duration;
	}

	public override bool OnGUI()
	{
		DrawHand(m_StartPos, 1f, 1f - Mathf.Clamp((Time.time - m_StartTime - m_WaitBeforeFadeDuration) / m_Duration, 0f, 1f));
		return DoAction();
	}
}
