using VALROVIA.MoreGames;

namespace VALROVIA.Store
{
	/// <summary>
	/// The store the game is sold on: whether it is there, its rating page, and other games' pages.
	/// </summary>
	public interface IStoreService
	{
		bool IsOnStore(AppConfig _Config);
		void OpenRateDialog(AppConfig _Config);
		void OpenBuyAppDialog(IApp _App);
	}

	/// <summary>
	/// A game that can be bought on a store: its name and its id on each platform.
	/// </summary>
	public interface IApp
	{
		string GetAppName();
		string GetAppIdIOS();
		string GetAppIdAndroid();
		string GetAppIdOSX();
		string GetAppIdWinRT();
	}

	/// <summary>
	/// Gives the running game's own AppConfig.
	/// </summary>
	public interface IAppConfigService
	{
		AppConfig GetAppConfig();
	}
}
