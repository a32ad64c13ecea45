using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A single card that shows a value: a letter, x, a number.
/// </summary>
public class MthCardEltStr : MthCardBase
{
	public string m_StrValue;
	public MthCardPto m_Pto;
	public Texture2D m_Tex;
	public ActionBase m_ActionDraw;

	public MthCardEltStr(string _Str, MthCardPto.CardType _Type)
	{
		m_StrValue = _Str;
		m_Pto = new MthCardPto(_Type);
	}

	public override MthCardBase Clone()
	{
		MthCardEltStr aClone = (MthCardEltStr)MemberwiseClone();
		aClone.m_Parent = null;
		return aClone;
	}

	public override string Print()
	{
		return m_StrValue;
	}

	public override int CountElt()
	{
		return 1;
	}

	public override void CountCard(List<MthCardBase> _LResult, MthCardEltStr _Ref, bool _Recursive)
	{
		if (m_StrValue == _Ref.m_StrValue)
		{
			_LResult.Add(this);
		}
	}

	public override Vector2 Layout(Vector2 _Pos, Vector2 _Zoom)
	{
		return Place(_Pos, new Vector2(PrefMgr.m_CardSize * _Zoom.x, PrefMgr.m_CardSize * _Zoom.y));
	}

	/// <summary>
	/// Draws its picture, or its value, scaled from iPad units to the screen, then the action drawn over it until that one is done.
	/// </summary>
	public override void Draw()
	{
		Rect aRect = GUIUtil.AdaptToScreenR(m_WG2, false);
		if (m_Tex != null)
		{
			GUI.DrawTexture(aRect, m_Tex);
		}
		else
		{
			GUI.Box(aRect, m_StrValue);
		}
		if (m_ActionDraw != null && !m_ActionDraw.OnGUI())
		{
			m_ActionDraw = null;
		}
	}
}

/// <summary>
/// A card that shows a number.
/// </summary>
public class MthCardEltNum : MthCardEltStr
{
	public MthCardEltNum(float _Val, MthCardPto.CardType _Type) : base(_Val.ToString(System.Globalization.CultureInfo.InvariantCulture), _Type)
	{
	}
}
