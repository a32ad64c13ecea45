using UnityEngine;

//****************************************************************************
// A text shown for a time, its letters appearing one after the other
//****************************************************************************
public class ActionShowText : ActionBase
{
	/// <summary>
	/// Letters shown a second; 0 shows the whole text at once.
	/// </summary>
	public int m_NbLetterPerSec = 0;
	public bool m_CenterInRect = true;

	Rect m_Rect;
	FontMgr.Type m_FontType;
	int m_FontSize;
	string m_TextKey;
	float m_Duration;
	Color m_Color;
	float m_StartTime;

	/// <param name="_DoAdaptToScreen">True when _R is in iPad units.</param>
	public ActionShowText(Rect _R, FontMgr.Type _FontType, int _FontSize, string _TextKey, float _Duration, Color _Color, bool _DoAdaptToScreen)
	{
		m_Rect = _DoAdaptToScreen ? GUIUtil.AdaptToScreenR(_R, false) : _R;
		m_FontType = _FontType;
		m_FontSize = _FontSize;
		m_TextKey = _TextKey;
		m_Duration = _Duration;
		m_Color = _Color;
	}

	public override void StartAction()
	{
		m_StartTime = Time.time;
	}

	public override bool DoAction()
	{
		return Time.time - m_StartTime < m_Duration;
	}

	/// <summary>
	/// The first letters of _Text, _Seconds after it began showing _NbLetterPerSec a second; all of
	/// it when that is 0.
	/// </summary>
	public static string Revealed(string _Text, float _Seconds, float _NbLetterPerSec)
	{
		return _NbLetterPerSec > 0 ? _Text.Substring(0, Mathf.Min(_Text.Length, (int)(_Seconds * _NbLetterPerSec))) : _Text;
	}

	public override bool OnGUI()
	{
		string aText = Revealed(TextMgr.Get(m_TextKey), Time.time - m_StartTime, m_NbLetterPerSec);
		Color aOldColor = GUI.color;
		GUI.color = m_Color;
		if (m_CenterInRect)
		{
			FontMgr.GUILabelCenteredInRect(m_Rect, aText, m_FontType, m_FontSize, false);
		}
		else
		{
			GUI.skin.font = FontMgr.GetFont(m_FontType, m_FontSize).font;
			GUI.Label(m_Rect, aText);
		}
		GUI.color = aOldColor;
		return DoAction();
	}
}
