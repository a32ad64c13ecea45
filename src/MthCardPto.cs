using UnityEngine;

/// <summary>
/// What a card looks like: its type and its picture.
/// </summary>
public class MthCardPto
{
	public enum CardType
	{
		Transparent,
		X
	}

	public CardType m_CardType;
	public Texture2D m_TexIma;

	public MthCardPto(CardType _Type)
	{
		m_CardType = _Type;
	}
}
