/// <summary>
/// Stops and gives back the player's input to the cards, as long actions and popups need.
/// </summary>
public class ActionBlockInput : ActionBase
{
	public static void ForceBlockInput()
	{
		MouseUtil.m_InputBlocked = true;
		DebugMgr.NotifyBlockInput(true, "ActionBlockInput");
	}

	public static void ForceUnblockInput()
	{
		MouseUtil.m_InputBlocked = false;
		DebugMgr.NotifyBlockInput(false, "ActionBlockInput");
	}
}
