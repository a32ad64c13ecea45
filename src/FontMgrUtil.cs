using UnityEngine;

public class FontMgrUtil
{
	/// <summary>
	/// Gives the text meshes the Latin font, or the non-Latin one for the current language.
	/// </summary>
	public static void SetSystemFont(Font _LatinFont, Font _NonLatinFont, params TextMesh[] _Meshes)
	{
		Font aFont = TextMgr.IsLatinLanguage(PrefMgr.GetCurrentLanguage()) ? _LatinFont : _NonLatinFont;
		foreach (TextMesh aMesh in _Meshes)
		{
			aMesh.font = aFont;
			if (aMesh.renderer != null)
			{
				aMesh.renderer.material = aFont.material;
			}
		}
	}
}
