/// <summary>
/// The places a dragged card snaps to, drawn by the debug overlay; a card dropped here goes to the
/// rules instead, so there are none to draw.
/// </summary>
public class RlSnapMgr
{
	public static void OnGUI()
	{
	}
}
