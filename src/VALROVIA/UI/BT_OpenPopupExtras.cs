using UnityEngine;
using VALROVIA.MoreGames;

namespace VALROVIA.UI
{
	/// <summary>
	/// The button that opens the Extras popup: it follows its viewport anchor, and a press and release
	/// on its collider open the popup, unless a gate says no.
	/// </summary>
	public class BT_OpenPopupExtras : MonoBehaviour
	{
		public event BT_OpenPopup.BoolAction m_ActOpenable;

		public Vector3 m_ViewPortAnchor;
		public ExtrasPopup m_Popup;

		Vector3 m_MouseDown = Vector3.zero;

		void Update()
		{
			transform.position = Camera.main.ViewportToWorldPoint(m_ViewPortAnchor);
			if (m_Popup.IsOpened || (m_ActOpenable != null && !m_ActOpenable()))
			{
				return;
			}
			if (Input.GetMouseButtonDown(0))
			{
				m_MouseDown = Input.mousePosition;
			}
			RaycastHit aHit;
			if (Input.GetMouseButtonUp(0)
				&& collider.Raycast(Camera.main.ScreenPointToRay(m_MouseDown), out aHit, 1000.0f)
				&& collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out aHit, 1000.0f))
			{
				m_Popup.Show(true);
			}
		}
	}
}
