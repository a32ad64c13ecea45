/*
 * Asset describing one app that the more-games popup can offer: its icon, display texts, an app id
 * per store, and whether it is listed on Amazon.
 */
using UnityEngine;

namespace VALROVIA
{
    namespace MoreGames
    {
        
        [RequireComponent(typeof(Texture2D))]
        public class AppConfig : ScriptableObject
        {
            public Texture2D m_Icon = null;
            public string m_AppName;
            public string m_FullProductName;
            public string m_DefaultDescription;
            public string m_AppIdIOS;
            public string m_AppIdOSX;
            public string m_AppIdMetro;
            public string m_AppIdAndroid;
            public bool m_OnAmazon;


        }
    }
}
