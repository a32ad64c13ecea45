/*
 * Builds the running game's AppConfig from the JSON in the "AppConfig" text resource on the first
 * request, and returns that same object on later requests.
 */
using System.Collections.Generic;
using UnityEngine;
using VALROVIA.MoreGames;

namespace VALROVIA.Store
{
	/// <summary>
	/// Reads the running game's AppConfig from the "AppConfig" resource once.
	/// </summary>
	public class AppConfigService : IAppConfigService
	{
		private AppConfig m_Config;

		public AppConfig GetAppConfig()
		{
			if (m_Config == null)
			{
				// The resource must exist and hold a JSON object at its root.
				Dictionary<string, object> aData = (Dictionary<string, object>)MiniJSON.Json.Deserialize(((TextAsset)Resources.Load("AppConfig")).text);
				JSONRequest aRequest = new JSONRequest(aData);
				m_Config = ScriptableObject.CreateInstance<AppConfig>();
				// A key the JSON lacks leaves that field an empty string.
				m_Config.m_AppName = aRequest.DecodeOptionalString("m_AppName", "");
				m_Config.m_FullProductName = aRequest.DecodeOptionalString("m_FullProductName", "");
				m_Config.m_AppIdIOS = aRequest.DecodeOptionalString("m_AppIdIOS", "");
				m_Config.m_AppIdOSX = aRequest.DecodeOptionalString("m_AppIdOSX", "");
				m_Config.m_AppIdMetro = aRequest.DecodeOptionalString("m_AppIdMetro", "");
				m_Config.m_AppIdAndroid = aRequest.DecodeOptionalString("m_AppIdAndroid", "");
			}
			return m_Config;
		}
	}
}
