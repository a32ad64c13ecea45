using UnityEngine;

//****************************************************************************
// Lays equations out on the screen
//****************************************************************************
public class DplMgr
{
	public static DplMgr m_Inst = new DplMgr();

	/// <summary>
	/// Lays the line out on one row from where it stands.
	/// </summary>
	public void InlineProcess(MthCardLine _Line)
	{
		_Line.ComputeEqtPosZoom(Vector2.one, _Line.GetGlobalPos());
	}

	/// <summary>
	/// Lays the line out centred in _R, shrunk to fit it.
	/// </summary>
	public static void PlaceEqtInRect(MthCardLine _Line, Rect _R)
	{
		Vector2 aSize = _Line.Layout(Vector2.zero, Vector2.one);
		float aZoom = Mathf.Min(1f, Mathf.Min(_R.width / aSize.x, _R.height / aSize.y));
		_Line.ComputeEqtPosZoom(new Vector2(aZoom, aZoom), new Vector2(_R.center.x - aSize.x * aZoom / 2, _R.center.y - aSize.y * aZoom / 2));
	}
}
