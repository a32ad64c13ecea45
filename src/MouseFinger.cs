using UnityEngine;

//****************************************************************************
// Tap tests on GUI rects (top-left origin), GUI elements and objects, over the
// mouse or, on a multi-touch device, over the touches that just began.
//****************************************************************************
public class MouseFinger
{
	public static bool m_IsMultiTouch = false;

	/// <summary>
	/// The pointer is held down inside the rect.
	/// </summary>
	public static bool TestButton(Rect _R)
	{
		if (m_IsMultiTouch)
		{
			return TestTouches(_R, TouchPhase.Moved) || TestTouches(_R, TouchPhase.Stationary) || TestTouches(_R, TouchPhase.Began);
		}
		return Input.GetButton("Fire1") && _R.Contains(ToGui(Input.mousePosition));
	}

	public static bool TestButtonDown(Rect _R)
	{
		if (m_IsMultiTouch)
		{
			return TestTouches(_R, TouchPhase.Began);
		}
		return Input.GetMouseButtonDown(0) && _R.Contains(ToGui(Input.mousePosition));
	}

	public static bool TestButtonUp(Rect _R)
	{
		if (m_IsMultiTouch)
		{
			return TestTouches(_R, TouchPhase.Ended);
		}
		return Input.GetMouseButtonUp(0) && _R.Contains(ToGui(Input.mousePosition));
	}

	public static bool TestButtonDown(GUIElement _E)
	{
		if (_E == null || !_E.enabled || !_E.gameObject.activeInHierarchy)
		{
			return false;
		}
		return TestButtonDown(GUIUtil.ScreenToGui(_E.GetScreenRect()));
	}

	/// <summary>
	/// The object's GUITexture or GUIText; false for none or a null object.
	/// </summary>
	public static bool TestButtonDown(GameObject _GO)
	{
		if (_GO == null)
		{
			return false;
		}
		GUIElement aElement = _GO.guiTexture;
		return TestButtonDown(aElement != null ? aElement : _GO.guiText);
	}

	/// <summary>
	/// A screen point (bottom-left origin) in GUI space (top-left origin).
	/// </summary>
	static Vector2 ToGui(Vector2 _Point)
	{
		return new Vector2(_Point.x, Screen.height - _Point.y);
	}

	static bool TestTouches(Rect _R, TouchPhase _Phase)
	{
		foreach (Touch aTouch in Input.touches)
		{
			if (aTouch.phase == _Phase && _R.Contains(ToGui(aTouch.position)))
			{
				return true;
			}
		}
		return false;
	}
}
