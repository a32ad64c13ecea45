using System.Collections.Generic;
using UnityEngine;

//****************************************************************************
// A card of the equation, or a group of them. m_WL2 is its rect in its
// parent, m_WG2 its rect on the screen.
//****************************************************************************
public abstract class MthCardBase
{
	public Rect m_WL2;
	public Rect m_WG2;
	public MthCardBase m_Parent;
	public bool m_IsRecto = true;

	public abstract MthCardBase Clone();

	/// <summary>
	/// The equation as text, as a player would write it.
	/// </summary>
	public abstract string Print();

	/// <summary>
	/// The number of single cards in it.
	/// </summary>
	public abstract int CountElt();

	/// <summary>
	/// Adds to _LResult every single card that shows the same value as _Ref.
	/// </summary>
	public abstract void CountCard(List<MthCardBase> _LResult, MthCardEltStr _Ref, bool _Recursive);

	/// <summary>
	/// Lays the card out from _Pos, each single card _Zoom times the card size; gives its size.
	/// </summary>
	public abstract Vector2 Layout(Vector2 _Pos, Vector2 _Zoom);

	public abstract void Draw();

	/// <summary>
	/// Places the card at _Pos with _Size on the screen (m_WG2) and in its parent (m_WL2); gives _Size.
	/// </summary>
	protected Vector2 Place(Vector2 _Pos, Vector2 _Size)
	{
		m_WG2 = new Rect(_Pos.x, _Pos.y, _Size.x, _Size.y);
		m_WL2 = m_Parent == null ? m_WG2 : new Rect(_Pos.x - m_Parent.m_WG2.x, _Pos.y - m_Parent.m_WG2.y, _Size.x, _Size.y);
		return _Size;
	}

	public Vector2 GetGlobalPos()
	{
		return new Vector2(m_WG2.x, m_WG2.y);
	}

	public Vector2 GetGlobalSize()
	{
		return new Vector2(m_WG2.width, m_WG2.height);
	}

	public Rect GetVisibleCardRect()
	{
		return m_WG2;
	}
}
