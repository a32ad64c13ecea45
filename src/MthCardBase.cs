using UnityEngine;

/// <summary>
/// A card of the equation: its rect local to its parent (m_WL2) and on the screen (m_WG2).
/// </summary>
public class MthCardBase
{
	public Rect m_WL2;
	public Rect m_WG2;
}
