/*
 * Builds textures from images stored as byte resources: LoadFromBytes fills the caller's variable
 * through ref, and DestroyTex frees that texture and clears the variable, so the caller owns each
 * texture it loads.
 */
using UnityEngine;

//****************************************************************************
// Textures made from byte assets (images kept as .bytes), freed by the caller
//****************************************************************************
public class TextureUtil
{
	public enum DoUponMissing
	{
		JUST_WARN,
		THROW
	}

	public static void LoadFromBytes(ref Texture2D _Tex, string _Path, DoUponMissing _Do)
	{
		TextAsset aAsset = Resources.Load(_Path) as TextAsset;
		if (aAsset == null)
		{
			if (_Do == DoUponMissing.THROW)
			{
				throw new System.InvalidOperationException("Texture bytes " + _Path + " not found.");
			}
			Debug.LogWarning("Texture bytes " + _Path + " not found.");
			// The variable keeps whatever it held before.
			return;
		}
		_Tex = new Texture2D(2, 2);
		_Tex.name = _Path;
		_Tex.LoadImage(aAsset.bytes);
	}

	public static void DestroyTex(ref Texture2D _Tex)
	{
		if (_Tex != null)
		{
			Object.Destroy(_Tex);
		}
		_Tex = null;
	}
}
