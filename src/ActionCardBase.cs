/// <summary>
/// An action on one card of the equation.
/// </summary>
public class ActionCardBase : ActionBase
{
	public MthCardBase m_Card;

	public void SetCard(MthCardBase _Card)
	{
		m_Card = _Card;
	}
}

/// <summary>
/// A card whose picture fades.
/// </summary>
public class ActionCardFadeTex : ActionCardBase
{
}
