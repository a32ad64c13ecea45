/*
 * Builds and shows the more-games popup. Awake finds the MoreGamesData object. Start asks its
 * MoreGamesMgr for the games on this platform and clones m_GameItem once per game under this
 * popup. Each clone gets a material loaded by app name and a buy button bound to its own copy of
 * the AppConfig, and is added to the MoreGameScript on this object, which shows one item at a
 * time. Start then hides the template and the popup, and shows the open button only when there are
 * games. Show switches the popup, its input-blocking collider, the close button render and the
 * static m_IsOpen flag that both buttons read.
 */
using UnityEngine;
using System.Collections.Generic;
using VALROVIA.App.Mgr;
using VALROVIA.Store;



namespace VALROVIA
{
    namespace MoreGames
    {
        public class MoreGamesPopup : MonoBehaviour
        {
            public GameObject m_BtOpenPopup;
            public GameObject m_ColliderBlockInput;
            public GameObject m_BtCloseRender;
            public GameObject m_GameItem;
            /// <summary>
            /// Static, so it is shared by every popup instance and read by BT_OpenPopup and
            /// BT_ClosePopup without a reference.
            /// </summary>
            public static bool m_IsOpen = false;

            string m_KeyTitle = "MoreGames.Title";
		    GameObject m_MoreGamesData;
            List<AppConfig> m_Games;

            /// <summary>
            /// Optional wrapper; when set, BuyAction hands the dialog-opening action to it instead
            /// of running the action directly.
            /// </summary>
            event WrapOpenAction m_Action = null;
            
			
			public bool HasGames()
            {
                // m_Games is filled in Start, so this is only valid after Start has run.
                return (m_Games.Count > 0);
            }
            public MoreGamesPopup()
            {


				



            }

            void Awake()
            {

                m_MoreGamesData = GameObject.Find("MoreGamesData");

            }

		


            public bool IsOpened
            {
                get
                {
                    return gameObject.activeInHierarchy;
                }
            }

            public void Show(bool _Show)
            {


                // While shown, the open button's collider is off and the blocker's collider is on;
                // hiding reverses both.
                m_BtOpenPopup.collider.enabled = !_Show;
                m_ColliderBlockInput.collider.enabled = _Show;
                m_IsOpen = _Show;
                gameObject.SetActive(_Show);
                m_BtCloseRender.renderer.enabled = _Show;


            }

            void Start()
            {


                m_Games = FindGames();

                MoreGameScript mgs = GetComponent<MoreGameScript>();

                foreach (AppConfig _App in m_Games)
                {
                    // Each clone is placed 6 units further along z than the template.
                    GameObject item = GameObject.Instantiate(m_GameItem, m_GameItem.transform.position + new Vector3(0, 0, 6), m_GameItem.transform.rotation) as GameObject;
                    item.transform.parent = gameObject.transform;
					item.transform.localScale = m_GameItem.transform.localScale;

                    item.name = "Game_" + _App.m_AppName;

					GameObject go = item.transform.FindChild ("BackGroundItem").gameObject;

                // Items are added in the order the filter returned the games, so index 0 of
                // MoreGameScript is the first game found.
                mgs.m_LGo.Add(item);

						// The material path is the app name appended to GUI/Materials/MoreGames,
						// so an app named X uses GUI/Materials/MoreGamesX.
						Material m = Resources.Load<Material> ("GUI/Materials/MoreGames" + _App.m_AppName) ;
						go.renderer.material = m;

						
                    // localGame is declared inside the loop, so each button's closure captures its
                    // own game and not the one from the last pass.
                    AppConfig localGame = Instantiate(_App) as AppConfig;
                    item.transform.GetChild(1).GetComponent<VALROVIA.MoreGames.BT_BuyApp>().SetClickAction(() => { BuyAction(localGame); });




                }
                
                m_GameItem.SetActive(false);

                // The popup starts inactive; BT_OpenPopup activates it and calls Show(true).
                gameObject.SetActive(false);
                m_BtOpenPopup.SetActive(HasGames());
            }

            void BuyAction(AppConfig _App)
            {

                System.Action openDialog = () =>
                {
                    RateApp.OpenBuyAppDialog(new BuyableAppConfig(_App));
                };

                if (m_Action != null)
                {
                    m_Action(openDialog);
                }
                else
                {
                    openDialog();
                }


            }

            public void SetAction(WrapOpenAction _Action)
            {
                m_Action = _Action;
            }


            /// <summary>
            /// Inserts a newline after the first space met once at least _maxChar characters have
            /// been added since the last break, so words are never split and a line can run past
            /// _maxChar. Example with "ab cd ef" and 4: the count reaches 4 at 'c', the next space
            /// (count 6) is followed by a newline, giving "ab cd \nef".
            /// </summary>
            public string ReComputeText(string _source, int _maxChar)
            {
                int currentCount = 0;
                string processed = string.Empty;
                bool maxCountReach = false;
                for (int i = 0; i < _source.Length; ++i)
                {
                    processed += _source[i];
                    ++currentCount;

                    if (currentCount >= _maxChar && !maxCountReach)
                    {

                        maxCountReach = true;

                    }

                    if (maxCountReach && _source[i] == ' ')
                    {
                        currentCount = 0;
                        processed += '\n';
                        maxCountReach = false;


                    }


                }

                return (processed);
            }

            List<AppConfig> FindGames()
            {
                MoreGamesMgr _mgm = m_MoreGamesData.GetComponent<MoreGamesMgr>();
				// The current app is excluded by its configured name, and the extra platform is
				// the Android store's name as text.
				List<AppConfig> _Games = _mgm.FindMoreGamesForCurrentPlatform(GetAppConfigName(),Application.platform,GetExtraTargetPlatform());
				
                return (_Games);
            }

			string GetAppConfigName()
			{
				return(DirectoryService._AppConfigService.GetAppConfig().m_AppName);
			}
			
			static string GetExtraTargetPlatform()
			{
				// The store value's ToString is the text that MoreGamesMgr compares against
				// "GooglePlay" and "Amazon".
				return(ResourceBasedAndroidStoreService.GetAndroidStore().ToString());
			}






        }
    }
}
