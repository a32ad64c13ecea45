using UnityEngine;

//****************************************************************************
// The player's avatar in the corner of a scene, and the line it speaks
//****************************************************************************
public class MthDecorAvatar
{
	public bool m_ShowAvatar = true;
	public Color m_TextColor = Color.white;

	protected static MthDecorAvatar m_Inst = null;

	Texture2D m_AvatarTex;
	string m_Text;
	Rect m_RText;
	int m_FontSize;
	float m_NbLetterPerSec;
	float m_SpeakTime;
	float m_HideTime;

	public static MthDecorAvatar GetInstance()
	{
		if (m_Inst == null)
		{
			m_Inst = new MthDecorAvatar();
		}
		return m_Inst;
	}

	/// <summary>
	/// Takes the current player's avatar, shown, and says nothing.
	/// </summary>
	public void Start()
	{
		m_AvatarTex = PlPlayerMgr.m_CurrentPlayerAvatar == null ? null : PlPlayerMgr.GetCurrentAvatarTex();
		m_ShowAvatar = true;
		m_TextColor = Color.white;
		HideText();
	}

	/// <summary>
	/// _Pos is in iPad units; the line is centred in the width right of it, and goes after _Duration
	/// seconds.
	/// </summary>
	public void Speak(string _Text, Vector2 _Pos, int _FontSize, float _NbLetterPerSec, float _Duration = float.PositiveInfinity)
	{
		m_HideTime = Time.time + _Duration;
		m_Text = _Text;
		m_RText = GUIUtil.AdaptToScreenR(new Rect(_Pos.x, _Pos.y, GUIUtil.IpadScreen.x - _Pos.x, 100), false);
		m_FontSize = _FontSize;
		m_NbLetterPerSec = _NbLetterPerSec;
		m_SpeakTime = Time.time;
	}

	public void HideText()
	{
		m_Text = null;
	}

	/// <summary>
	/// The spoken line goes once its time is over.
	/// </summary>
	public void FixedUpdate()
	{
		if (Time.time > m_HideTime)
		{
			HideText();
		}
	}

	public void OnGUI()
	{
		if (m_ShowAvatar && m_AvatarTex != null)
		{
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(new Rect(GUIUtil.IpadScreen.x - m_AvatarTex.width - 20, GUIUtil.IpadScreen.y - m_AvatarTex.height - 20, m_AvatarTex.width, m_AvatarTex.height)), m_AvatarTex);
		}
		if (m_Text != null)
		{
			string aText = ActionShowText.Revealed(m_Text, Time.time - m_SpeakTime, m_NbLetterPerSec);
			Color aOldColor = GUI.color;
			GUI.color = m_TextColor;
			FontMgr.GUILabelCenteredInRect(m_RText, aText, FontMgr.Type.Title, m_FontSize, false);
			GUI.color = aOldColor;
		}
	}
}
