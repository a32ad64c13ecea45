/*
 * Reports this button's RateAction to the manager when a mouse press and its release both raycast,
 * through the rate camera within 100 units, onto this button's collider.
 */
using UnityEngine;

public class RateButton : MonoBehaviour
{
	public RateAppMgr m_RAMgr;
	public RateAppMgr.RateAction m_RateAction = RateAppMgr.RateAction.FORGET_ME;
	public TextMesh m_Text;
	Vector3 m_MouseDown = Vector3.zero;

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			m_MouseDown = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp(0))
		{
			Ray aLaser = m_RAMgr.m_RateCam.ScreenPointToRay(m_MouseDown);
			Ray aLaser2 = m_RAMgr.m_RateCam.ScreenPointToRay(Input.mousePosition);
			RaycastHit aHit;

			if (collider.Raycast(aLaser, out aHit, 100) && aHit.collider == collider
					&& collider.Raycast(aLaser2, out aHit, 100) && aHit.collider == collider)
			{
				m_RAMgr.OnClick(m_RateAction);
			}
		}
	}
}
