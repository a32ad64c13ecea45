using UnityEngine;

/// <summary>
/// The second game's decor avatar: the same avatar, its lines set with their look.
/// </summary>
public class MelmezaDecorAvatar : MthDecorAvatar
{
	public static new MelmezaDecorAvatar GetInstance()
	{
		if (!(m_Inst is MelmezaDecorAvatar))
		{
			m_Inst = new MelmezaDecorAvatar();
		}
		return (MelmezaDecorAvatar)m_Inst;
	}

	/// <param name="_X">Where the line starts, in iPad units.</param>
	/// <param name="_Y">Its top, in iPad units.</param>
	/// <param name="_ShowAvatar">True when the avatar shows while it speaks.</param>
	/// <param name="_NbLetterPerSec">Letters shown a second; 0 shows the whole line at once.</param>
	public void SetText(string _TextKey, float _Duration, Color _Color, float _X, float _Y, int _FontSize, bool _ShowAvatar, float _NbLetterPerSec)
	{
		Speak(TextMgr.Get(_TextKey), new Vector2(_X, _Y), _FontSize, _NbLetterPerSec, _Duration);
		m_TextColor = _Color;
		m_ShowAvatar = _ShowAvatar;
	}
}
