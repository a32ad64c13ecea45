//****************************************************************************
// The card bank: the key card, and the card textures loaded for play, of which
// this build loads none
//****************************************************************************
public class MthCardBk
{
	public static MthCardBase m_CardKey;

	public static void Start()
	{
		if (m_CardKey == null)
		{
			m_CardKey = new MthCardEltStr("Key", MthCardPto.CardType.Transparent);
		}
	}

	/// <summary>
	/// Frees every card texture, as scenes with big pictures do before loading them.
	/// </summary>
	public static void FlushAllTexture()
	{
	}
}
