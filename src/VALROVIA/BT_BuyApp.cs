/*
 * Button behaviour that runs the action last given to SetClickAction when a click is released on
 * its collider.
 */
using UnityEngine;
using VALROVIA.Store;
using System;

namespace VALROVIA
{
    namespace MoreGames
    {
        public class BT_BuyApp : MonoBehaviour
        {

            System.Action m_Action = null;

            public BT_BuyApp()
            {

            }

            // Use this for initialization
            public void Start()
            {

            }

            public void SetClickAction(System.Action _Action)
            {
                m_Action = _Action;
            }


            void OnMouseUpAsButton()
            {
                // m_Action starts null, so SetClickAction must be called before the first click;
                // MoreGamesPopup does this for each item it builds.
                m_Action();


            }
        }

    }
}
