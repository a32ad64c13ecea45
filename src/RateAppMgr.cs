/*
 * Shows a rate-the-app popup and stores the player's last answer as JSON in the app's persistent
 * data folder. One instance is kept across scene loads. Awake loads the saved RateAppInfo and
 * hides the popup. OpenPopup asks any m_DisplayAllowed handlers, passing the saved info, then
 * shows the popup in front of the main camera. Each RateButton reports its click through OnClick,
 * which records the choice, hides the popup and opens the rating dialog or forum behind the age
 * gate. OnClick then saves the data and raises m_OnPopupDisappears.
 */
using UnityEngine;
using System.Collections.Generic;

public class RateAppMgr : MonoBehaviour
{
	#region Enum
	public enum RateAction
	{
		LOVE_IT,
		NEED_WORKS,
		MAYBE_LATER,
		FORGET_ME,
		CLOSE
	};
	#endregion

	#region RateAppInfo
	public class RateAppInfo
	{
		public RateAction m_RateAct;
		public string m_GameVersion = "-1";
		public System.DateTime m_DateTime;
		public float m_ElapsedTime = -1;
		public int m_ClosedCount = 0;
		#region Json
		/// <summary>
		/// Only four fields are written; m_ElapsedTime is not saved, so a reloaded record keeps its
		/// default of -1. The date uses the invariant culture so DecodeJSON can parse it back on
		/// any device locale.
		/// </summary>
		public Dictionary<string, object> ToJSON()
		{
			Dictionary<string, object> res = new Dictionary<string, object>
			{
				{ "m_RateAct", m_RateAct.ToString() },
				{ "m_GameVersion", m_GameVersion },
				{ "m_DateTime", m_DateTime.ToString(System.Globalization.CultureInfo.InvariantCulture) },
				{ "m_ClosedCount", m_ClosedCount.ToString() },
			};
			return res;
		}
		/// <summary>
		/// Every key is optional, and an absent key leaves the field at its default. An unknown
		/// action name makes Enum.Parse throw.
		/// </summary>
		public static RateAppInfo DecodeJSON(Dictionary<string, object> _data)
		{
			RateAppInfo res = new RateAppInfo();
			if (_data.ContainsKey("m_RateAct"))
			{
				res.m_RateAct = (RateAction)System.Enum.Parse(typeof(RateAction), _data["m_RateAct"].ToString());
			}
			if (_data.ContainsKey("m_GameVersion"))
			{
				res.m_GameVersion = _data["m_GameVersion"].ToString();
			}
			if (_data.ContainsKey("m_DateTime"))
			{
				res.m_DateTime = System.DateTime.Parse(_data["m_DateTime"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
			}
			if (_data.ContainsKey("m_ClosedCount"))
			{
				res.m_ClosedCount = int.Parse(_data["m_ClosedCount"].ToString());
			}
			return res;
		}
		#endregion
	}
	#endregion

	#region Delegate
	public delegate bool BoolAct(RateAppInfo _info);
	#endregion

	#region Singleton
	static RateAppMgr m_Instance;
	/// <summary>
	/// Creates the manager from the "RateAppMgr" prefab in Resources the first time it is needed;
	/// that object's Awake then finds m_Instance already set.
	/// </summary>
	public static RateAppMgr GetInstance()
	{
		if (m_Instance == null)
		{
			GameObject aInstance = (GameObject)Instantiate(Resources.Load("RateAppMgr"));
			m_Instance = aInstance.GetComponent<RateAppMgr>();
		}
		return m_Instance;
	}
	#endregion

	#region PublicVariables
	public System.Action m_OnPopupAppears;
	public System.Action m_OnPopupDisappears;
	public RateAppInfo m_CurrentInfo;
	public GameObject m_Collider;
	public GameObject m_Background;
	public GameObject m_Logo;
	public RateButton m_BTLoveIt;
	public RateButton m_BTLater;
	public RateButton m_BTWorks;
	public RateButton m_BTForget;

	public TextMesh m_Title;
	public TextMesh m_Message;

	public Font m_Font;
	public Camera m_RateCam;
	public string m_GameVersion = "V-1";
	public string m_ForumUrl="http://support.example/forums/166049-general";
	#endregion

	#region PrivateVariables
	AgeGatePopUp m_AGP;
	float m_StartTime;
	bool m_IsOpen;
	string m_FilePath = string.Empty;
	float m_TimeStamp;
	#endregion

	#region Accessors
	public bool IsOpen
	{
		get
		{
			return m_IsOpen;
		}
	}
	/// <summary>
	/// With several subscribers, invoking the event returns only the last handler's result, and
	/// that result decides whether the popup opens.
	/// </summary>
	public event BoolAct m_DisplayAllowed;
	#endregion
	#region VirtualFunctions
	void Awake()
	{
		m_FilePath = Application.persistentDataPath + "/RateInfo.txt";
		
		// Kept across scene loads; only the first instance to wake becomes m_Instance.
		DontDestroyOnLoad(this.gameObject);
		if (m_Instance == null)
		{
			m_Instance = this;
		}
		
		// Every text reference must be assigned in the inspector, because each one is given the
		// shared font here.
		m_Title.font=m_Font;
		m_Message.font=m_Font;
		m_BTLoveIt.m_Text.font=m_Font;
		m_BTLater.m_Text.font=m_Font;
		m_BTWorks.m_Text.font=m_Font;
		m_BTForget.m_Text.font=m_Font;
		
		// Loading comes before hiding, so m_CurrentInfo stays null when no saved file exists yet.
		LoadData();
		DisplayPopup(false);
	}
	
	
	#endregion
	#region ManageData
	void LoadData()
	{
		if (System.IO.File.Exists(m_FilePath))
		{
			string aData = System.IO.File.ReadAllText(m_FilePath);
			Dictionary<string, object> data = (Dictionary<string, object>)(MiniJSON.Json.Deserialize(aData));
			m_CurrentInfo = RateAppInfo.DecodeJSON(data);
		}
	}
	void SaveData()
	{
		// Nothing is written until an answer has been recorded.
		if (m_CurrentInfo != null)
		{
			string aData = MiniJSON.Json.Serialize(m_CurrentInfo.ToJSON(), true);
			System.IO.File.WriteAllText(m_FilePath, aData);
		}
	}
	#endregion

	#region OpenClosePopup
	/// <summary>
	/// The collider and all visuals are switched together, and m_IsOpen mirrors the result.
	/// </summary>
	void DisplayPopup(bool _show)
	{
		m_IsOpen = _show;
		m_Collider.SetActive(_show);
		m_Background.SetActive(_show);
		m_Logo.SetActive(_show);
		m_Title.gameObject.SetActive(_show);
		m_Message.gameObject.SetActive(_show);
		m_BTLoveIt.gameObject.SetActive(_show);
		m_BTLater.gameObject.SetActive(_show);
		m_BTWorks.gameObject.SetActive(_show);
		m_BTForget.gameObject.SetActive(_show);
	}
	public bool OpenPopup()
	{
		// The timestamp is taken before the permission check; OnClick measures m_ElapsedTime from
		// here.
		m_TimeStamp = Time.time;
		if (m_DisplayAllowed != null)
		{
			if (!m_DisplayAllowed(m_CurrentInfo))
			{
				return false;
			}
		}
		Camera aCam = Camera.main;
		// Places the popup 3 units along world z from the main camera's position.
		transform.position = aCam.transform.position + new Vector3(0, 0, 3);
		DisplayPopup(true);
		if (m_OnPopupAppears != null)
		{
			m_OnPopupAppears();
		}
		m_StartTime = Time.time;
		return true;
	}
	public void OnClick(RateAction _rAct)
	{
		if(m_AGP==null){m_AGP=AgeGatePopUp.Instance;}
		if (m_CurrentInfo == null)
		{
			m_CurrentInfo = new RateAppInfo();
		}
		m_CurrentInfo.m_RateAct = _rAct;
		m_CurrentInfo.m_GameVersion = m_GameVersion;
		m_CurrentInfo.m_DateTime = System.DateTime.Now;
		// The time, in seconds, from the last OpenPopup call to this click.
		m_CurrentInfo.m_ElapsedTime = Time.time - m_TimeStamp;
		DisplayPopup(false);
		switch (_rAct)
		{
		case RateAction.CLOSE:
			m_CurrentInfo.m_ClosedCount++;
			break;
		// For LOVE_IT and NEED_WORKS, the rating dialog or the forum page opens only from the age
		// gate's callback.
		case RateAction.LOVE_IT:
			m_AGP.Open(()=>{
				RateApp.OpenRateDialog();	
			});
			break;
		case RateAction.NEED_WORKS:
			m_AGP.Open(()=>{
				Application.OpenURL(m_ForumUrl);
			});			
			break;
		// MAYBE_LATER and FORGET_ME only record the choice.
		case RateAction.MAYBE_LATER:
			break;
		}
		// m_ClosedCount is saved, so the second CLOSE, and any later click, stores FORGET_ME; for
		// example, counts of 1 then 2 give CLOSE then FORGET_ME.
		if (m_CurrentInfo.m_ClosedCount >= 2)
		{
			//Too many , forget him
			m_CurrentInfo.m_RateAct = RateAction.FORGET_ME;
		}
		SaveData();
		if (m_OnPopupDisappears != null)
		{
			m_OnPopupDisappears();
		}
	}
	#endregion
}
