/*
 * Carousel arrow: a click that is released on this collider moves the shared index of the linked
 * MoreGameScript one step right or left, wrapping around its item list.
 */
using UnityEngine;

public class BT_MoreGame_Arrow : MonoBehaviour 
{
	public enum Direction
	{
		Left,
		Right
	}
	public Direction m_Direction;
	public MoreGameScript mgs;

    public BT_MoreGame_Arrow()
    {
        
    }

	// Use this for initialization
	void Start ()
    {


	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}


    void OnMouseUpAsButton()
    {

        if( m_Direction == Direction.Right )
        {
            mgs. m_CurrentIndex ++ ;
        }
        if (m_Direction == Direction.Left )
        {
            mgs.m_CurrentIndex --;


        }

        // Adding Count before the modulo keeps the index non-negative: with 4 items, 0 minus 1
        // gives -1, then 3, and 3 % 4 stays 3.
        mgs.m_CurrentIndex += mgs.m_LGo.Count;
        mgs.m_CurrentIndex %= mgs.m_LGo.Count;
        


        
    }

}
