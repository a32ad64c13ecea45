using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The textures loaded for play, kept by path; Start empties it.
/// </summary>
public class TextureBk
{
	static Dictionary<string, Texture2D> m_Textures = new Dictionary<string, Texture2D>();

	public static void Start()
	{
		m_Textures.Clear();
	}
}
