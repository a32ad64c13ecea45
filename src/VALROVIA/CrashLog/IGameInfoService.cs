namespace VALROVIA.CrashLog
{
	/// <summary>
	/// What an error report says of the game: its name, its version and its user.
	/// </summary>
	public interface IGameInfoService
	{
		string GetFullProductName();
		string GetFullVersionNumber();
		string GetUserID();
	}
}
