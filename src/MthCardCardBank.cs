using System.Collections.Generic;

/// <summary>
/// The deck cards a level can hand out, by name; Start empties it for a new game.
/// </summary>
public class MthCardCardBank
{
	static Dictionary<string, MthCardBase> m_DCard = new Dictionary<string, MthCardBase>();

	public static void Start()
	{
		m_DCard.Clear();
	}
}
