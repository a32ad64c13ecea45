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
	/// A game that can be bought on a store, by its name.
	/// </summary>
	public interface IApp
	{
		string GetAppName();
	}

	/// <summary>
	/// Gives the running game's own AppConfig.
	/// </summary>
	public interface IAppConfigService
	{
		AppConfig GetAppConfig();
	}
}
