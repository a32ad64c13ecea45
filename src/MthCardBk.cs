using System.Collections.Generic;
using UnityEngine;

//****************************************************************************
// The card bank: the key card and the card textures loaded for play
//****************************************************************************
public class MthCardBk
{
	public static MthCardBase m_CardKey;

	static Dictionary<string, Texture2D> m_DTexture = new Dictionary<string, Texture2D>();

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
		foreach (Texture2D aTex in m_DTexture.Values)
		{
			Object.Destroy(aTex);
		}
		m_DTexture.Clear();
	}
}
