/*
 * Test scene behaviour that makes sure stored preferences are loaded when the scene starts, and
 * can log a line before running a supplied action.
 */
using UnityEngine;
using VALROVIA;
using System;




public class ScTestScene : MonoBehaviour {


   

  
    GameObject m_MoreGamesPopup = null;

   

    public ScTestScene()
    {
       
       
    }

    void Awake()
    {
       

    }

    void Start()
    {

        PrefMgr.EnsureLoaded();
       


    }
    void WrapOpen(Action _T)
    {
        Debug.Log("Wrapp..:");
        _T();
    }

}
