/*
 * Shows a pop-up that stays across scene loads and runs a stored callback once the pointer has
 * been held down on it for three seconds. Start makes the newest instance the static Instance and
 * destroys any earlier one. Each frame, Update matches the collider and all renderers to the open
 * flag and fires the action when the hold time has passed. Releasing the press closes the pop-up,
 * and leaving the collider during a press cancels it.
 */
using UnityEngine;

public class AgeGatePopUp : MonoBehaviour {
	public static AgeGatePopUp Instance = null;
	
	public Font m_NonLatinFont;
	public Font m_LatinFont;
	public TextMesh m_Title;
	public TextMesh m_Content;
	
	public delegate void PassThroughAction();
	
	private event PassThroughAction m_Action;
	
	private Renderer[] m_ARenderer;
	
	private const float m_InputDuration = 3f;       // seconds
	private float m_StartInputTime = 0f;
	
	private bool m_IsOpened = false;
	
	public bool IsOpened {
		get {
			return m_IsOpened;
		}
	}
	
	void Start() {
		if (Instance != null)
		{
			GameObject.Destroy(Instance.gameObject);
		}
		DontDestroyOnLoad(this.gameObject);
		Instance = this;
		
		FontMgrUtil.SetSystemFont(m_LatinFont, m_NonLatinFont, new TextMesh[] { m_Title, m_Content });
		m_ARenderer = GetComponentsInChildren<Renderer>();
		
	}
	
	public void Open(PassThroughAction _Action) {
		m_Action = _Action;
		m_IsOpened = true;
	}
	
	public void Update() {
		collider.enabled = IsOpened;
		renderer.enabled = IsOpened;
		
		foreach(Renderer r in m_ARenderer) {
			r.enabled = IsOpened; 
		}
		
		
		// A start time of zero means no press is in progress. For example, a press at t=10 runs
		// the action on the first frame after t=13, and Reset then closes the pop-up so the action
		// runs only once.
		if (m_StartInputTime != 0 && m_StartInputTime + m_InputDuration < Time.time) {
			m_Action();
			Reset();
		}
	}
	
	public void Reset() {
		m_IsOpened = false;
		m_StartInputTime = 0f;
		m_Action = null;
	}
	
	void OnMouseUp() {
		Reset();
	}
	
	void OnMouseExit() {
		if (m_StartInputTime != 0f) {
			Reset();
		}
	}
	
	void OnMouseDown() {
		if (m_StartInputTime == 0f) {
			m_StartInputTime = Time.time;
		}
	}
}
