using UnityEngine;
using VALROVIA.MoreGames;

namespace VALROVIA.Store
{
	/// <summary>
	/// Stand-in for the platform store: this build is not on a store and nothing is bought. Only a
	/// test's own call sets m_OnStore.
	/// </summary>
	public class StoreService : IStoreService
	{
		public static bool m_OnStore = false;

		public bool IsOnStore(AppConfig _Config)
		{
			return m_OnStore;
		}

		public void OpenRateDialog(AppConfig _Config)
		{
			Debug.Log("StoreService: rate dialog for " + _Config.m_AppName + (m_OnStore ? "" : " (not on a store)"));
		}

		public void OpenBuyAppDialog(IApp _App)
		{
			Debug.Log("StoreService: buy dialog for " + _App.GetAppName() + " (not on a store, nothing bought)");
		}
	}
}
