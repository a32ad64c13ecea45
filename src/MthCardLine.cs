using System.Collections.Generic;
using UnityEngine;

//****************************************************************************
// An equation: its left side, the equal sign and its right side
//****************************************************************************
public class MthCardLine : MthCardBase
{
	public MthCardBase m_LeftSide;
	public MthCardBase m_RightSide;

	Rect m_REqual;

	public override MthCardBase Clone()
	{
		MthCardLine aClone = new MthCardLine();
		aClone.m_LeftSide = m_LeftSide.Clone();
		aClone.m_RightSide = m_RightSide.Clone();
		aClone.m_LeftSide.m_Parent = aClone;
		aClone.m_RightSide.m_Parent = aClone;
		return aClone;
	}

	public override string Print()
	{
		return m_LeftSide.Print() + "=" + m_RightSide.Print();
	}

	public override int CountElt()
	{
		return m_LeftSide.CountElt() + m_RightSide.CountElt();
	}

	public override void CountCard(List<MthCardBase> _LResult, MthCardEltStr _Ref, bool _Recursive)
	{
		m_LeftSide.CountCard(_LResult, _Ref, _Recursive);
		m_RightSide.CountCard(_LResult, _Ref, _Recursive);
	}

	/// <summary>
	/// Lays the equation out on one line from _Pos (screen pixels), the cards _Zoom times their size.
	/// </summary>
	public void ComputeEqtPosZoom(Vector2 _Zoom, Vector2 _Pos)
	{
		Layout(_Pos, _Zoom);
	}

	public override Vector2 Layout(Vector2 _Pos, Vector2 _Zoom)
	{
		m_WG2 = new Rect(_Pos.x, _Pos.y, 0, 0);
		Vector2 aLeft = m_LeftSide.Layout(_Pos, _Zoom);
		float aEqualWidth = MthCardLineList.m_ShowEqual ? PrefMgr.m_CardSize * _Zoom.x / 2 : 0;
		m_REqual = new Rect(_Pos.x + aLeft.x, _Pos.y, aEqualWidth, aLeft.y);
		Vector2 aRight = m_RightSide.Layout(new Vector2(_Pos.x + aLeft.x + aEqualWidth, _Pos.y), _Zoom);
		return Place(_Pos, new Vector2(aLeft.x + aEqualWidth + aRight.x, Mathf.Max(aLeft.y, aRight.y)));
	}

	public void DrawLine()
	{
		Draw();
	}

	public override void Draw()
	{
		m_LeftSide.Draw();
		if (MthCardLineList.m_ShowEqual)
		{
			GUI.Label(GUIUtil.AdaptToScreenR(m_REqual, false), "=");
		}
		m_RightSide.Draw();
	}
}

/// <summary>
/// How the lines of equations are drawn: with or without their equal sign.
/// </summary>
public class MthCardLineList
{
	public static bool m_ShowEqual = true;
}
