using UnityEngine;

//****************************************************************************
// The decor avatar says a line for a time
//****************************************************************************
public class ActionAvatarSpeak : ActionBase
{
	string m_TextKey;
	float m_Duration;
	Vector2 m_Pos;
	int m_FontSize;
	bool m_KeepText;
	float m_TextDuration;
	bool m_ShowAvatar;
	float m_StartTime;

	public ActionAvatarSpeak(string _TextKey, float _Duration, float _X, float _Y)
		: this(_TextKey, _Duration, _X, _Y, 3, false, _Duration, false)
	{
	}

	/// <param name="_X">Where the line starts, in iPad units: it is centred in the rest of the width.</param>
	/// <param name="_KeepText">True when the line stays once the action is over, for the rest of its time.</param>
	/// <param name="_TextDuration">Seconds the whole line shows.</param>
	/// <param name="_ShowAvatar">True when the avatar shows while it speaks.</param>
	public ActionAvatarSpeak(string _TextKey, float _Duration, float _X, float _Y, int _FontSize, bool _KeepText, float _TextDuration, bool _ShowAvatar)
	{
		m_TextKey = _TextKey;
		m_Duration = _Duration;
		m_Pos = new Vector2(_X, _Y);
		m_FontSize = _FontSize;
		m_KeepText = _KeepText;
		m_TextDuration = _TextDuration;
		m_ShowAvatar = _ShowAvatar;
	}

	public override void StartAction()
	{
		m_StartTime = Time.time;
		MthDecorAvatar.GetInstance().Speak(TextMgr.Get(m_TextKey), m_Pos, m_FontSize, 0f, m_TextDuration);
		if (m_ShowAvatar)
		{
			MthDecorAvatar.GetInstance().m_ShowAvatar = true;
		}
	}

	public override bool DoAction()
	{
		return Time.time - m_StartTime < m_Duration;
	}

	/// <summary>
	/// The line is drawn by the decor avatar; this only tells whether it is still spoken.
	/// </summary>
	public override bool OnGUI()
	{
		return DoAction();
	}

	public override void EndAction()
	{
		if (!m_KeepText)
		{
			MthDecorAvatar.GetInstance().HideText();
		}
	}
}
