using UnityEngine;

//****************************************************************************
// The chapter's dragon bursting out of a halo when a level is won; it grows to
// its next stage when the win is the level's first
//****************************************************************************
public class ActionAnimExplosion : ActionBase
{
	public float m_Duration = 1.5f;

	Texture2D m_TexHalo = Resources.Load("Images/MenuWin2/FondWin") as Texture2D;
	Texture2D m_TexDragon;
	Texture2D m_TexNextDragon;
	float m_StartTime;

	/// <param name="_Level">The dragon's stage, 1 to 8.</param>
	/// <param name="_DoTransform">True when the dragon grows to the next stage.</param>
	public void StartAction(int _Level, bool _DoTransform)
	{
		EndAction();
		m_StartTime = Time.time;
		string aPath = "DragonsDemi/L" + (MthChapterMgr.m_ChapterCurrentID + 1) + "_0";
		TextureUtil.LoadFromBytes(ref m_TexDragon, aPath + _Level, TextureUtil.DoUponMissing.JUST_WARN);
		if (_DoTransform && _Level < 8)
		{
			TextureUtil.LoadFromBytes(ref m_TexNextDragon, aPath + (_Level + 1), TextureUtil.DoUponMissing.JUST_WARN);
		}
	}

	public override bool DoAction()
	{
		return Time.time - m_StartTime < m_Duration;
	}

	/// <summary>
	/// The halo widens and fades; the dragon stays once it is over.
	/// </summary>
	public override bool OnGUI()
	{
		float aPart = Mathf.Min(1f, (Time.time - m_StartTime) / m_Duration);
		Color aOldColor = GUI.color;
		GUI.color = new Color(1f, 1f, 1f, 1f - aPart);
		GUI.DrawTexture(Centered(m_TexHalo, 0.5f + aPart), m_TexHalo);
		GUI.color = aOldColor;
		Texture2D aDragon = aPart >= 0.5f && m_TexNextDragon != null ? m_TexNextDragon : m_TexDragon;
		if (aDragon != null)
		{
			GUI.DrawTexture(Centered(aDragon, 1f), aDragon);
		}
		return DoAction();
	}

	static Rect Centered(Texture2D _Tex, float _Zoom)
	{
		return GUIUtil.AdaptToScreenR(new Rect(GUIUtil.IpadScreen.x / 2 - _Tex.width * _Zoom / 2, GUIUtil.IpadScreen.y / 2 - _Tex.height * _Zoom / 2, _Tex.width * _Zoom, _Tex.height * _Zoom), false);
	}

	public override void EndAction()
	{
		TextureUtil.DestroyTex(ref m_TexDragon);
		TextureUtil.DestroyTex(ref m_TexNextDragon);
	}
}

/// <summary>
/// The first game's win window plays the same burst.
/// </summary>
public class ActionAnimExplosion2 : ActionAnimExplosion
{
}
