/*
 * Keeps a list of item objects and a current index; every frame, only the item at that index shows
 * its first child's renderer and enables its second child's collider.
 */
using UnityEngine;
using System.Collections.Generic;


public class MoreGameScript : MonoBehaviour 
{
	public int m_CurrentIndex = 0;
	public List<GameObject> m_LGo = new List<GameObject>();
	
	
	public MoreGameScript()
    {
        
    }

	// Use this for initialization
	void Start ()
    {
	

	}
	
	// Update is called once per frame
	void Update ()
    {
		for( int i = 0; i < m_LGo.Count ; ++ i )
		{
			m_LGo[i].transform.GetChild(0).renderer.enabled = (i == m_CurrentIndex);
			m_LGo[i].transform.GetChild (1).collider.enabled = (i == m_CurrentIndex);
	
		}
	}
}
