/*
 * Close button for the more-games popup. Start places it at a viewport anchor of the camera named
 * "Main Camera" and sets its local z to -12. While the static MoreGamesPopup.m_IsOpen flag is set,
 * it remembers where the left mouse button went down; on release it casts rays from both the press
 * point and the release point against its own collider, and only if both hit does it call
 * Show(false) on the linked popup. A press that starts elsewhere or slides off the button closes
 * nothing.
 */
using UnityEngine;

namespace VALROVIA
{
    namespace MoreGames
    {
        public class BT_ClosePopup : MonoBehaviour 
        {
            public GameObject m_MoreGamesPopup;
		    public Vector3 m_ViewPortAnchor;
	        Vector3 m_MouseDown = Vector3.zero;

            public BT_ClosePopup()
            {
                

            }

			// Use this for initialization
			void Start () 
            {
               Camera currentCamera = GameObject.Find("Main Camera").camera;		
		       // Viewport coordinates run from 0 to 1 across the screen and z is the distance from
		       // the camera, so an anchor of (1, 1, 10) lands in the top-right corner, 10 units in
		       // front.
		       transform.position = currentCamera.ViewportToWorldPoint(m_ViewPortAnchor);
               Vector3 temp = transform.localPosition;
			   temp.z = -12;
			   transform.localPosition = temp;
			 




		   }
	
			void Update () 
            {
    
                if( MoreGamesPopup.m_IsOpen)
                {
                
                if(Input.GetMouseButtonDown(0))
                {
                   
                    m_MouseDown= Input.mousePosition;
                }
                if (Input.GetMouseButtonUp(0)) 
                {

                  
                    {


                        // The ray is built from the stored press position, not the current one, so
                        // the press point is checked as well as the release point.
                        Ray ray = Camera.main.ScreenPointToRay(m_MouseDown);
                        Ray rayUp = Camera.main.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit;
                        if (collider.Raycast(ray, out hit, 1000.0f))
                        {
                            if (hit.collider == collider)
                            {
                                if (collider.Raycast(rayUp, out hit, 1000.0f))
                                {
                                    if (hit.collider == collider)
                                    {
                                        m_MoreGamesPopup.GetComponent<MoreGamesPopup>().Show(false);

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
