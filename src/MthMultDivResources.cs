using UnityEngine;

/// <summary>
/// The pictures of the multiply and divide buttons, which carry text: reset so they are made again
/// in the new language.
/// </summary>
public class MthMultDivResources
{
	static Texture2D m_TexButtonMult;

	public static void ResetButtonMult()
	{
		m_TexButtonMult = null;
	}
}
