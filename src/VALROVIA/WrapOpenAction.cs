namespace VALROVIA.MoreGames
{
	/// <summary>
	/// Runs an open action, or wraps it (say, behind the age gate).
	/// </summary>
	public delegate void WrapOpenAction(System.Action _OpenAction);
}
