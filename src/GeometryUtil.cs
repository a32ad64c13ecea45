using UnityEngine;

public static class GeometryUtil
{
	/// <summary>
	/// The rect grown by _D on every side.
	/// </summary>
	public static Rect ExpandRect(this Rect _R, float _D)
	{
		return new Rect(_R.x - _D, _R.y - _D, _R.width + 2 * _D, _R.height + 2 * _D);
	}

	/// <summary>
	/// The rect scaled by _Zoom around its centre.
	/// </summary>
	public static Rect ZoomRect(Rect _R, float _Zoom)
	{
		Vector2 aCenter = _R.center;
		return new Rect(aCenter.x - _R.width * _Zoom / 2, aCenter.y - _R.height * _Zoom / 2, _R.width * _Zoom, _R.height * _Zoom);
	}

	public static Vector2 GetSizeFromRect(Rect _R)
	{
		return new Vector2(_R.width, _R.height);
	}
}
