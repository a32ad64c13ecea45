/*
 * Shows a message that blocks mouse input while it is up. Start records the time, sends the text
 * through the translation component and fits the popup to the main camera. The object destroys
 * itself and releases the input block after m_Timer seconds, or at once when clicked.
 */
using UnityEngine;

public class Popup : MonoBehaviour
{
	public string m_MyMessage;
	public TextMesh m_Message;
	public GameObject m_Render;
	public AutoMultiligual m_AutoTrad;

	float m_TimeStamp;
	public float m_Timer = 1;

	void Start()
	{
		m_TimeStamp = Time.time;
		SetMessage(m_MyMessage, true);

		if(Camera.main != null)
		{
			// Sits 2 units in front of the camera along z. Scale follows orthographicSize, so size
			// 5 gives 5 by 4 and the popup fills the same share of the view at any zoom.
			this.transform.position = Camera.main.transform.position + new Vector3(0,0, 2);
			float FOV = Camera.main.orthographicSize;
			this.transform.localScale = new Vector3(FOV, FOV*0.8f, 1);
		}

		MouseUtil.m_InputBlocked= true;
	}

	public void SetMessage(string _message, bool _useTextMgr = false)
	{
		m_MyMessage = _message;
		m_AutoTrad.Key = _message;
		m_AutoTrad.m_UseTextMgr = _useTextMgr;
		m_AutoTrad.SetText(_message);
	}

	void Kill()
	{
		UnityEngine.Object.Destroy(this.gameObject);
		MouseUtil.m_InputBlocked = false;
	}

	void Update()
	{
		if(Time.time - m_TimeStamp > m_Timer)
		{
			Kill();
		}
	}

	void OnMouseUpAsButton()
	{
		Kill();
	}
}
