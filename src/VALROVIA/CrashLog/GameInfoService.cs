using VALROVIA.App.Mgr;

namespace VALROVIA.CrashLog
{
	/// <summary>
	/// The game's own info for error reports. The user is not identified, as SystemInfoUtil wants.
	/// </summary>
	public class GameInfoService : IGameInfoService
	{
		public string GetFullProductName()
		{
			return DirectoryService._AppConfigService.GetAppConfig().m_FullProductName;
		}

		public string GetFullVersionNumber()
		{
			return BuildEnv.instance.GetFullVersionNumber();
		}

		public string GetUserID()
		{
			return SystemInfoUtil.GetDeviceUniqueIdentifier();
		}
	}
}
