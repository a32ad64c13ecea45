using UnityEngine;

//****************************************************************************
// Layout is written for the iPad reference screen (1024x768 unless ScreenMgr
// sets another); these scale rects, points and text to the real screen.
//****************************************************************************
public static class GUIUtil
{
	public static Vector2 IpadScreen = new Vector2(1024, 768);

	public static void SetIpadScreen(Vector2 _Size)
	{
		IpadScreen = _Size;
	}

	public static float AdaptScreenWidthFactor()
	{
		return Screen.width / IpadScreen.x;
	}

	public static float AdaptScreenHeightFactor()
	{
		return Screen.height / IpadScreen.y;
	}

	/// <summary>
	/// Keeping the ratio scales both sides by the smaller factor; positions always follow each axis.
	/// </summary>
	public static Rect AdaptToScreenR(this Rect _R, bool _KeepRatio = true)
	{
		Vector2 aSize = AdaptToScreen(new Vector2(_R.width, _R.height), _KeepRatio);
		return new Rect(_R.x * AdaptScreenWidthFactor(), _R.y * AdaptScreenHeightFactor(), aSize.x, aSize.y);
	}

	public static Rect AdaptToScreenRKeepRatio(Rect _R)
	{
		return AdaptToScreenR(_R, true);
	}

	public static Vector2 AdaptToScreen(Vector2 _V, bool _KeepRatio = true)
	{
		float aW = AdaptScreenWidthFactor(), aH = AdaptScreenHeightFactor();
		if (_KeepRatio)
		{
			aW = aH = Mathf.Min(aW, aH);
		}
		return new Vector2(_V.x * aW, _V.y * aH);
	}

	public static Vector2 AdaptScreenToIpad(Vector2 _V, bool _KeepRatio = true)
	{
		Vector2 aFactor = AdaptToScreen(Vector2.one, _KeepRatio);
		return new Vector2(_V.x / aFactor.x, _V.y / aFactor.y);
	}

	/// <summary>
	/// A rect in screen pixels, brought back to the reference screen.
	/// </summary>
	public static Rect AdaptScreenToReal(Rect _R)
	{
		return new Rect(_R.x / AdaptScreenWidthFactor(), _R.y / AdaptScreenHeightFactor(), _R.width / AdaptScreenWidthFactor(), _R.height / AdaptScreenHeightFactor());
	}

	/// <summary>
	/// A screen rect (bottom-left origin, as GetScreenRect gives) turned into a GUI rect (top-left
	/// origin).
	/// </summary>
	public static Rect ScreenToGui(Rect _R)
	{
		return new Rect(_R.x, Screen.height - _R.y - _R.height, _R.width, _R.height);
	}

	/// <summary>
	/// A screen rect turned into a GUI rect that reaches down to the bottom of the screen, so taps
	/// below a bottom button count.
	/// </summary>
	public static Rect ExpandRectAtBottom(this Rect _R)
	{
		Rect aGui = ScreenToGui(_R);
		return new Rect(aGui.x, aGui.y, aGui.width, Screen.height - aGui.y);
	}

	public static Vector2 MeasureString(string _S)
	{
		return GUI.skin.label.CalcSize(new GUIContent(_S));
	}

	/// <summary>
	/// Draws the text centred across the screen with its top at _Y, and gives its size.
	/// </summary>
	public static Vector2 DrawTextXCentered(float _Y, string _Text)
	{
		Vector2 aSize = MeasureString(_Text);
		GUI.Label(new Rect((Screen.width - aSize.x) / 2, _Y, aSize.x, aSize.y), _Text);
		return aSize;
	}
}
