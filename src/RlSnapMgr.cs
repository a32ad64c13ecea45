using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The places a dragged card snaps to; drawn as boxes by the debug overlay.
/// </summary>
public class RlSnapMgr
{
	public static List<Rect> m_LSnapRect = new List<Rect>();

	public static void OnGUI()
	{
		foreach (Rect aRect in m_LSnapRect)
		{
			GUI.Box(aRect, "snap");
		}
	}
}
