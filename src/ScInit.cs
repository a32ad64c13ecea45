/*
 * Boot scene controller. Awake already loads "Intro". The state machine is advanced by the
 * ReceivedCSRF and ReceivedGetData callbacks, then acted on in Update, and OnGUI shows the current
 * state.
 */
using UnityEngine;

public class ScInit : MonoBehaviour
{
	private enum State
	{
		WaitingForCSRF,
		TriggeredGetData,
		WaitingForGetData,
		Initialized,
		LoadingNext
	};
	static private ScInit _Instance;
	private State m_State;
	
	void Awake()
	{
		_Instance = this;
		LoadNextScene();
	}
	
	static public ScInit GetInstance()
	{
		return _Instance;
	}

	void SetState(State _State)
	{
		Debug.Log("ScInit SetState: " + _State);
		m_State = _State;
	}
	
	public void Update()
	{
		if(m_State == State.WaitingForGetData)
		{
			// The state is moved before CompleteInitialization is called, so the call happens once
			// even if it calls back synchronously.
			SetState(State.TriggeredGetData);
			GameServerController.GetInstance().CompleteInitialization();
		}
		if(m_State == State.Initialized)
		{
			// Switching to LoadingNext first makes the next-scene load happen only once.
			SetState(State.LoadingNext);
			LoadNextScene();
		}
	}
	
	public void ReceivedCSRF()
	{
		SetState(State.WaitingForGetData);
	}

	public void ReceivedGetData()
	{
		SetState(State.Initialized);
	}
	
	public void LoadNextScene()
	{
		Application.LoadLevel("Intro");
	}
	
	void OnGUI()
	{
		GUI.Label(new Rect (20, 20, 200, 30), "Initializing.... " + m_State);
	}
}
