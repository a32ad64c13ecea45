/*
 * Button that opens the more-games popup. Each frame it puts itself back at m_ViewPortAnchor of
 * the main camera with local z -10. While no popup is open and the optional m_ActOpenable handlers
 * allow it, a left-button press and release that both ray-hit its collider count as a click, which
 * activates m_Popup and calls Show(true) on it. Start chooses the title font through FontMgrUtil
 * from the Latin and non-Latin fonts.
 */
using UnityEngine;

namespace VALROVIA
{
    namespace MoreGames
    {
        public class BT_OpenPopup : MonoBehaviour 
        {
            public delegate bool BoolAction();
			/// <summary>
			/// With no handler attached the button is always usable; with several, invoking the
			/// event returns only the last handler's result.
			/// </summary>
			public event BoolAction m_ActOpenable;
			
			public Font m_NonLatinFont;
            public Font m_LatinFont;
            public TextMesh m_Title;



            Vector3 m_MouseDown = Vector3.zero;
		    public Vector3 m_ViewPortAnchor;
		    public GameObject m_Popup;

			// Use this for initialization
			void Start () 
            {
                FontMgrUtil.SetSystemFont(m_LatinFont,  m_NonLatinFont,new TextMesh[]{m_Title});

            
			}
	
			void Update () 
            {


                // Repositioning every frame keeps the button on the same screen spot when the
                // screen size or the camera changes.
                UpdateButtonPosition();
				UpdateButtonVisibility();

			
			}

            void UpdateButtonPosition()
            {


                Camera currentCamera = Camera.main;
                transform.position = currentCamera.ViewportToWorldPoint(m_ViewPortAnchor);
                Vector3 temp = transform.localPosition;
                temp.z = -10;
                transform.localPosition = temp;
            }

            void UpdateButtonVisibility()
            {
                // Clicks are ignored while any popup is open, so the open button cannot fire
                // behind the popup.
                if (!MoreGamesPopup.m_IsOpen)
                {
                    if (m_ActOpenable == null || m_ActOpenable())
                    {
                        if (Input.GetMouseButtonDown(0))
                        {

                            // The press position is kept so that the release can check that both
                            // ends of the gesture were on this button.
                            m_MouseDown = Input.mousePosition;
                        }
                        if (Input.GetMouseButtonUp(0))
                        {
                            Ray ray = Camera.main.ScreenPointToRay(m_MouseDown);
                            Ray rayup = Camera.main.ScreenPointToRay(Input.mousePosition);
                            RaycastHit hit;
                            if (collider.Raycast(ray, out hit, 1000.0f))
                            {
                                if (hit.collider == collider)
                                {
                                    if (collider.Raycast(rayup, out hit, 1000.0f))
                                    {
                                        if (hit.collider == collider)
                                        {
                                            m_Popup.SetActive(true);
                                            m_Popup.GetComponent<MoreGamesPopup>().Show(true);
                                        }

                                    }
                                }
                            }

                        }
                    }
                }
            }



        }
    }
}
