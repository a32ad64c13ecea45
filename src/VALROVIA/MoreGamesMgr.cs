/*
 * Holds the catalogue of AppConfig assets and filters it into the games to advertise on the
 * running platform, leaving out the current app by name. BuyableAppConfig adapts one AppConfig to
 * the store IApp interface by returning the matching field from each getter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA
{
    namespace MoreGames
    {
        public class MoreGamesMgr : MonoBehaviour
        {
            public AppConfig [] AllGames;



            public MoreGamesMgr()
            {
              
            }



       
            

			/// <summary>
			/// On OS X or iOS an app is kept when it has an id for that store. On Android it needs
			/// an Android id plus either the extra platform "GooglePlay", or "Amazon" with
			/// m_OnAmazon set. Any other platform gives an empty list. Example: on Android with
			/// "Amazon", an app that has an Android id but m_OnAmazon false is dropped.
			/// </summary>
			public List<AppConfig> FindMoreGamesForCurrentPlatform(string _CurrentAppName,RuntimePlatform _CurrentPlatform, string _ExtraPlatform)
			{
				List<AppConfig> _lTemp = new List<AppConfig>();
				foreach( AppConfig app in AllGames)
				{
					// Comparison is by exact app name, so the running game never advertises
					// itself.
					if(_CurrentAppName == app.m_AppName)
		                continue;

					switch(_CurrentPlatform)
					{
						case RuntimePlatform.OSXPlayer:

							if(string.IsNullOrEmpty(app.m_AppIdOSX) == false)
								_lTemp.Add(app);

							break;
						case RuntimePlatform.IPhonePlayer:
						
							if(string.IsNullOrEmpty(app.m_AppIdIOS) == false)
								_lTemp.Add(app);

							break;
						case RuntimePlatform.Android:

							if(string.IsNullOrEmpty(app.m_AppIdAndroid) == false)
							{
							
							if(_ExtraPlatform == "GooglePlay" || (_ExtraPlatform == "Amazon" && app.m_OnAmazon))
							{
                                _lTemp.Add(app);

							}

							}
								break;
					}

				}

				return(_lTemp);
			}

        }

		public class BuyableAppConfig : VALROVIA.Store.IApp
		{
			AppConfig m_AppToBuy ;
			
			public BuyableAppConfig(AppConfig _AppToBuy)
			{
				m_AppToBuy = _AppToBuy;
			}
			public string GetAppName()
			{
				return(m_AppToBuy.m_AppName);
			}
			
			public string GetAppIdIOS()
			{
				return(m_AppToBuy.m_AppIdIOS);
			}
			
			public string GetAppIdAndroid()
			{
				return(m_AppToBuy.m_AppIdAndroid);
			}
			
			public string GetAppIdOSX()
			{
				return(m_AppToBuy.m_AppIdOSX);
			}			
			/// <summary>
			/// The WinRT id comes from the m_AppIdMetro field.
			/// </summary>
			public string GetAppIdWinRT()
			{
				return(m_AppToBuy.m_AppIdMetro);
			}
			
		}


    }
}
