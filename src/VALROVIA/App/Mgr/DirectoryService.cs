/*
 * Holds static store and app-configuration services, created once by the static constructor before
 * first use.
 */
using VALROVIA.Store;

namespace VALROVIA.App.Mgr
{
	public class DirectoryService
	{
		public static IStoreService _StoreService;
		public static IAppConfigService _AppConfigService;

		static DirectoryService()
		{
			_StoreService = new StoreService();
			_AppConfigService = new AppConfigService();
		}
	}
}
