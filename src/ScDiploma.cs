//----------------------------------------------------------------------------
// Script for page Diploma
//----------------------------------------------------------------------------

using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using MiniJSON;

/// <summary>
/// Drives the diploma page in two steps. First it shows the diploma title and a "get diploma"
/// button. Pressing that button opens the age gate, and passing the gate switches to a form for
/// player and parent details. A valid send marks the diploma claimed, posts the details as JSON,
/// stores them in a local file and leaves the page.
/// </summary>
public class ScDiploma : ScBase
{
	/// <summary>
	/// m_CrtState starts at GetDiploma, the enum's default first value. DisplayDiploma is the only
	/// place that sets EnterInfo, and nothing here switches back, so only reloading the scene
	/// returns to the first step.
	/// </summary>
	private enum DiplomaState
	{
		GetDiploma,
		EnterInfo
	}
	
	private string m_ServerUrl = "https://diploma-server.example/certificates.php";
	
	/// <summary>
	/// Public, so it can be set per scene instance. It picks the title key and the light colour, is
	/// copied into m_PlayerInfo in Start, and is passed to every stats event.
	/// </summary>
	public bool m_IsMasterDiploma = true;
	private DiplomaState m_CrtState;

	/// <summary>
	/// These static flags persist across scene loads. InitDiplomaUnlocked snapshots them, and
	/// CheckDiplomaJustUnlocked only ever turns them from false to true, so each unlock
	/// notification fires at most once per run.
	/// </summary>
	private static bool m_IsBasicDiplomaUnlocked;
	private static bool m_IsMasterDiplomaUnlocked;
	
	// Datas
	public class PlayerInfo
	{ 
		/// <summary>
		/// This is the form data. One static instance is edited by the text fields in OnGUI,
		/// checked by ComputeFormIsValid, serialized by GenerateJson and restored from
		/// DiplomaInfo.txt.
		/// </summary>
		public bool m_SendNewsLetter;
		public string m_NameValue = string.Empty;
		/// <summary>
		/// Stays at -1 only until Start overwrites it with the current avatar's texture number.
		/// </summary>
		public int m_AvatarIdx = -1;
		public string m_NicknameValue = string.Empty;
		public string m_ParentNameValue = string.Empty;
		public string m_EMailValue = string.Empty;
		public bool m_IsMasterDiploma = true;
		public string m_LanguageName = "English";
		
		/// <summary>
		/// Builds a newline-separated plain-text summary of every field. SendData sends
		/// GenerateJson output, not this text.
		/// </summary>
		public override string ToString()
		{
			string _str = "Please send me my DragonBox Algebra diploma.\nHere are my personal information:\n";
			_str += "PlayerName : " + m_NameValue + 
					"\nPlayer Avatar : " + m_AvatarIdx + 
					"\nPlayer Nickname : " + m_NicknameValue +
					"\nParent Name : " + m_ParentNameValue +
					"\nEmail : " + m_EMailValue + 
					"\nSend NewsLetter : " + m_SendNewsLetter.ToString() +
					"\nIs Master Diploma : " + m_IsMasterDiploma + 
					"\nLanguage Name : " + m_LanguageName;
			return _str;
		}

		/// <summary>
		/// Any non-empty text counts as valid, even a single space. The nickname and parent-name
		/// checks below follow the same rule.
		/// </summary>
		public bool IsNameValid()
		{
			return m_NameValue != string.Empty;
		}

		public bool IsNicknameValid()
		{
			return m_NicknameValue != string.Empty;
		}

		public bool IsParentNameValid()
		{
			return m_ParentNameValue != string.Empty;
		}

		/// <summary>
		/// Only requires an '@' and a '.' somewhere in the text, in any order. For example "a.b@c"
		/// passes, while "name@host" fails.
		/// </summary>
		public bool IsEmailValid()
		{
			return m_EMailValue.Contains("@") && m_EMailValue.Contains(".");
		}
		
		/// <summary>
		/// Keys match the field names that LoadFromJson looks for, so a file written by SendData
		/// can be read back in Start.
		/// </summary>
		public string GenerateJson()
		{
			Dictionary<string, object> dict = new Dictionary<string, object>()
			{ 	{ "m_NameValue", m_NameValue },
				{ "m_AvatarIdx", m_AvatarIdx },
				{ "m_NicknameValue",	m_NicknameValue },
				{ "m_ParentNameValue", m_ParentNameValue },
				{ "m_EMailValue", m_EMailValue },
				{ "m_SendNewsLetter", m_SendNewsLetter },
				{ "m_IsMasterDiploma", m_IsMasterDiploma },
				{ "m_LanguageName", m_LanguageName }
			};
			return Json.Serialize(dict, true);
		}

		/// <summary>
		/// Each key is optional, and a missing key leaves the current value untouched. Master flag
		/// and language are not read because Start overwrites them anyway. Convert.ToInt32 accepts
		/// whatever numeric type the parser produced. The newsletter flag goes through ToString, so
		/// a parsed true becomes "True", which Boolean.Parse accepts.
		/// </summary>
		void LoadFromJson(IDictionary _Json)
		{
			if(_Json.Contains("m_NameValue"))
				m_NameValue = _Json["m_NameValue"].ToString();
			if(_Json.Contains("m_AvatarIdx"))
				m_AvatarIdx = Convert.ToInt32(_Json["m_AvatarIdx"]);
			if(_Json.Contains("m_NicknameValue"))
				m_NicknameValue = _Json["m_NicknameValue"].ToString();
			if(_Json.Contains("m_ParentNameValue"))
				m_ParentNameValue = _Json["m_ParentNameValue"].ToString();
			if(_Json.Contains("m_EMailValue"))
				m_EMailValue = _Json["m_EMailValue"].ToString();
			if(_Json.Contains("m_SendNewsLetter"))
				m_SendNewsLetter = Boolean.Parse(_Json["m_SendNewsLetter"].ToString());
		}

		/// <summary>
		/// Text that does not parse to a JSON object gives null, and then no field is changed.
		/// </summary>
		public void LoadFromFile(string _DataStr)
		{
			IDictionary _Json = Json.Deserialize(_DataStr) as IDictionary;
			if(_Json == null)
				return;
			LoadFromJson(_Json);
		}
	}
	/// <summary>
	/// Static, so typed answers survive leaving and re-entering the scene. Start creates it only
	/// when it is still null.
	/// </summary>
	static PlayerInfo m_PlayerInfo = null;
	
	// Form Info
	private Color m_FormCol = new Color(0.56862745f, 0.85882354f, 0.8862745f, 1.0f);
	/// <summary>
	/// Used for a field's label once a send has failed and that field is still invalid.
	/// </summary>
	private Color m_FormErrCol = new Color(0.972549f, 0.1764706f, 0.1764706f, 1.0f);
	/// <summary>
	/// Text-field rects. Start flips their y to a top-left origin because GUI.TextField draws in
	/// GUI coordinates.
	/// </summary>
	private Rect m_TFPlayerNameRect = new Rect();
	private Rect m_TFPlayerNicknameRect = new Rect();
	private Rect m_TFParentNameRect = new Rect();
	private Rect m_TFEmailRect = new Rect();

	// Buttons
	private Button m_BtValidate;

	// Debug
	private Texture2D m_DebugTex;
	
	// Images
	private GameObject m_BtnValidateGao;
	private GameObject m_BlackFilterGao;
	private GameObject m_SendBtGao;
	private GameObject m_CheckBoxGao;
	private GameObject m_FormBgGao;
	private GameObject m_DBTitleGao;
	
	// Textes
	private Rect m_RValidate;
	private Rect m_RGetDiploma;
	private Rect m_RTitleDiploma;
	private Rect m_RTitleAwardedTo;
	private Rect m_RTitleName;
	private Rect m_RTitleFor;
	private Rect m_RBtSend;
	private Rect m_RBtSendText;
	private Rect m_RBtCheckBox;
	private Rect m_RFormHelp;
	private Rect m_RPlayerInfo;
	private Rect m_RParentalInfo;
	private Rect m_RNotifyText;
	private Rect m_RPlayerInfoName;
	private Rect m_RPlayerInfoNickname;
	private Rect m_RParentalInfoName;
	private Rect m_RParentalInfoEmail;
	private Color m_GetDiplomaCol = new Color(0.99607843f, 0.99607843f, 0.99607843f, 1.0f);
	private Color m_DiplomaDarkCol = new Color(0.15686275f, 0.09019608f, 0.007843138f);
	private Color m_MasterDiplomaLightCol = new Color(0.2980392f, 0.1686275f, 0.0f);
	private Color m_DiplomaLightCol = new Color(0.5803922f, 0.2509804f, 0.14901961f);

	// CheckBox
	private bool m_IsCheckBoxTicked;
	private Texture2D m_CheckBoxOnTex;
	private Texture2D m_CheckBoxOffTex;

	// booleans
	private bool m_NotifyMe;
	/// <summary>
	/// Set by the first failed send so labels can turn red, and cleared by a successful send. The
	/// per-field flags below are recomputed every EnterInfo frame.
	/// </summary>
	private bool m_DisplayInvalidFields;
	private bool m_AreInfoValid;
	
	private bool m_IsPlayerNameValid;
	private bool m_IsPlayerNicknameValid;
	private bool m_IsParentNameValid;
	private bool m_IsEmailValid;
	
	// AgeGatePopUp
	public AgeGatePopUp m_AgeGatePopUp;
	
	// Utils -- 
	
	public static void InitDiplomaUnlocked()
	{
		// Takes a snapshot of the current unlock state, so later calls to CheckDiplomaJustUnlocked
		// report only transitions that happen after this point.
		m_IsBasicDiplomaUnlocked = IsDiplomaInterUnlocked();
		m_IsMasterDiplomaUnlocked = IsDiplomaUnlocked();
	}
	
	public static void CheckDiplomaJustUnlocked()
	{
		// Only a flag that is still false is re-tested. Once it is true, the notification cannot
		// fire again.
		if(!m_IsBasicDiplomaUnlocked)
		{
			bool _IsUnlocked = IsDiplomaInterUnlocked();	// Owned
			if(m_IsBasicDiplomaUnlocked != _IsUnlocked)
			{
				m_IsBasicDiplomaUnlocked = _IsUnlocked;
				GamingStatsMgr.GetInstance().NotifyBasicDiplomaUnlocked();
			}
		}
		
		if(!m_IsMasterDiplomaUnlocked)
		{
			bool _IsUnlocked = IsDiplomaUnlocked();	// Owned
			if(m_IsMasterDiplomaUnlocked != _IsUnlocked)
			{
				m_IsMasterDiplomaUnlocked = _IsUnlocked;
				GamingStatsMgr.GetInstance().NotifyMasterDiplomaUnlocked();
			}
		}	
	}
	
	/// <summary>
	/// The master diploma unlocks when chapter 9 is finished.
	/// </summary>
	public static bool IsDiplomaUnlocked()
	{
		return PlPlayerMgr.m_CurrentPlayer.HasFinishedChapter(9);
	}

	/// <summary>
	/// The basic diploma unlocks when chapter 4's status is open. GetOrCreateChapterStatus creates
	/// that status if the player has none yet.
	/// </summary>
	public static bool IsDiplomaInterUnlocked()
	{
		PlPlayerStatus.ChapterStatus _CrtChapter = PlPlayerMgr.m_CurrentPlayer.GetOrCreateChapterStatus(4);
		return _CrtChapter.IsOpen();
	}
	
	// -- Start / Update
	void Start()
	{
		// The player manager is started first, because everything below reads the current player
		// and avatar.
		PlPlayerMgr.Start();
		
		if(m_PlayerInfo == null)
			m_PlayerInfo = new PlayerInfo();

		// Check just unlocked
		CheckDiplomaJustUnlocked();
			
		// Get DiplomaInfo, Load previous for avatar and continue
		String _FileName = Application.persistentDataPath + "/DiplomaInfo.txt";
		string _DataStr = string.Empty;
		if (File.Exists(_FileName))
			_DataStr = FileUtil.LoadFileInTxt(_FileName, false);
		// An absent file leaves _DataStr empty, so no earlier answers are loaded.
		if(_DataStr != string.Empty)
			m_PlayerInfo.LoadFromFile(_DataStr);
		
		// Data fix
		m_PlayerInfo.m_NicknameValue = PlPlayerMgr.m_CurrentPlayerAvatar.m_Name;
		m_PlayerInfo.m_AvatarIdx = PlPlayerMgr.m_CurrentPlayerAvatar.m_TexNum;
		m_PlayerInfo.m_IsMasterDiploma = m_IsMasterDiploma;
		m_PlayerInfo.m_LanguageName = PrefMgr.GetCurrentLanguage().ToString();
		
		// The checkbox starts at the restored newsletter choice.
		m_IsCheckBoxTicked = m_PlayerInfo.m_SendNewsLetter;

		// Screen
		CreateScBackButton("Intro");
		FindAndAdaptToScreenR("Background");
		
		// Buttons
		m_BtnValidateGao = FindAndAdaptToScreenR("BtnValidate");
		// Rect is a struct, so m_RGetDiploma keeps the unflipped rect, which is then zoomed 2x for
		// drawing the button text. m_RValidate is flipped for hit testing: with Screen.height 768,
		// y 100 and height 50, the new y is 768 - 100 - 50 = 618.
		m_RGetDiploma = m_RValidate = m_BtnValidateGao.guiTexture.GetScreenRect();
		m_RValidate.y = Screen.height - m_RValidate.y - m_RValidate.height;
		m_RGetDiploma = GeometryUtil.ZoomRect(m_RGetDiploma, 2.0f);

		m_DBTitleGao = FindAndAdaptToScreenR("TitleDB");
		TextMesh _DBMesh = m_DBTitleGao.GetComponent<TextMesh>();
		_DBMesh.text = TextMgr.Get("Diploma.DragonBox");
		_DBMesh.color = m_IsMasterDiploma ? m_MasterDiplomaLightCol : m_DiplomaLightCol;

		// Name tag
		GameObject _TitleDiploma = FindAndAdaptToScreenR("TitleDiploma");
		m_RTitleDiploma = _TitleDiploma.guiTexture.GetScreenRect();
		
		GameObject _TitleAwardedTo = FindAndAdaptToScreenR("TitleAwardedTo");
		m_RTitleAwardedTo = _TitleAwardedTo.guiTexture.GetScreenRect();
		
		GameObject _TitleName = FindAndAdaptToScreenR("TitleName");
		m_RTitleName = _TitleName.guiTexture.GetScreenRect();
	
		GameObject _TitleFor = FindAndAdaptToScreenR("TitleFor");
		m_RTitleFor = _TitleFor.guiTexture.GetScreenRect();
	
		// Avatar
		GameObject _Avatar = FindAndAdaptToScreenR("Avatar");
		_Avatar.guiTexture.texture = PlPlayerMgr.GetCurrentAvatarIntroTex();
		
		// Black filter
		m_BlackFilterGao = FindAndAdaptToScreenR("BlackFilter");
		
		m_FormBgGao = FindAndAdaptToScreenR("FormBg");

		// SendBt
		m_SendBtGao = FindAndAdaptToScreenR("BtnSend");
		m_RBtSendText = m_SendBtGao.guiTexture.GetScreenRect();
		// A copy keeps the hit rect m_RBtSend separate from the text rect. Only the hit rect is
		// flipped. The text rect is zoomed by 0.5 and then raised by 10% of its new height; with a
		// height of 40 that moves y up by 4.
		m_RBtSend = new Rect(m_RBtSendText);
		m_RBtSend.y = Screen.height - m_RBtSend.y - m_RBtSend.height;
		m_RBtSendText = GeometryUtil.ZoomRect(m_RBtSendText, 0.5f);
		m_RBtSendText.y = m_RBtSendText.y - m_RBtSendText.height * 0.1f;
		
		
		
		// CheckBox
		m_CheckBoxGao = FindAndAdaptToScreenR("BtnCheckBox");
		m_RBtCheckBox = m_CheckBoxGao.guiTexture.GetScreenRect();
		// The zoom happens before the flip, so the flip uses the enlarged height, giving the
		// checkbox a 1.5x tap area.
		m_RBtCheckBox = GeometryUtil.ZoomRect(m_RBtCheckBox, 1.5f);
		m_RBtCheckBox.y = Screen.height - m_RBtCheckBox.y - m_RBtCheckBox.height;
		
		// FormHelp
		GameObject _FormHelp = FindAndAdaptToScreenR("FormHelp");
		m_RFormHelp = _FormHelp.guiTexture.GetScreenRect();

		// PlayerInfo
		GameObject _PlayerInfo = FindAndAdaptToScreenR("PlayerInfo");
		m_RPlayerInfo = _PlayerInfo.guiTexture.GetScreenRect();

		// ParentalInfo
		GameObject _ParentalInfo = FindAndAdaptToScreenR("ParentalInfo");
		m_RParentalInfo = _ParentalInfo.guiTexture.GetScreenRect();
		
		// NotifyText
		GameObject _NotifyText = FindAndAdaptToScreenR("NotifyText");
		m_RNotifyText = _NotifyText.guiTexture.GetScreenRect();
		
		// PlayerInfoName
		GameObject _PlayerInfoName = FindAndAdaptToScreenR("PlayerInfoName");
		m_RPlayerInfoName = _PlayerInfoName.guiTexture.GetScreenRect();
		
		// PlayerInfoNickname
		GameObject _PlayerInfoNickname = FindAndAdaptToScreenR("PlayerInfoNickname");
		m_RPlayerInfoNickname = _PlayerInfoNickname.guiTexture.GetScreenRect();

		// ParentalInfoName
		GameObject _ParentalInfoName = FindAndAdaptToScreenR("ParentalInfoName");
		m_RParentalInfoName = _ParentalInfoName.guiTexture.GetScreenRect();

		// ParentalInfoEmail
		GameObject _ParentalInfoEmail = FindAndAdaptToScreenR("ParentalInfoEmail");
		m_RParentalInfoEmail = _ParentalInfoEmail.guiTexture.GetScreenRect();

		// TF playerinfo name
		GameObject _TF_PlayerInfoName = FindAndAdaptToScreenR("TFPlayerInfoName");
		m_TFPlayerNameRect = _TF_PlayerInfoName.guiTexture.GetScreenRect();
		m_TFPlayerNameRect.y = Screen.height - m_TFPlayerNameRect.y - m_TFPlayerNameRect.height;

		// TF playerinfo nickname
		GameObject _TF_PlayerInfoNickname = FindAndAdaptToScreenR("TFPlayerInfoNickname");
		m_TFPlayerNicknameRect = _TF_PlayerInfoNickname.guiTexture.GetScreenRect();
		m_TFPlayerNicknameRect.y = Screen.height - m_TFPlayerNicknameRect.y - m_TFPlayerNicknameRect.height;

		// TF parent info name
		GameObject _TF_ParentalInfoName = FindAndAdaptToScreenR("TFParentalInfoName");
		m_TFParentNameRect = _TF_ParentalInfoName.guiTexture.GetScreenRect();
		m_TFParentNameRect.y = Screen.height - m_TFParentNameRect.y - m_TFParentNameRect.height;

		// TF parent info email
		GameObject _TF_ParentalInfoEmail = FindAndAdaptToScreenR("TFParentalInfoEmail");
		m_TFEmailRect = _TF_ParentalInfoEmail.guiTexture.GetScreenRect();
		m_TFEmailRect.y = Screen.height - m_TFEmailRect.y - m_TFEmailRect.height;

		// Textures
		m_DebugTex = Resources.Load<Texture2D>("Images/Fx/DebugRect");
		m_CheckBoxOnTex = Resources.Load<Texture2D>("Images/Diploma/tickOn");
		m_CheckBoxOffTex = Resources.Load<Texture2D>("Images/Diploma/tickOff");

		// Sendform default value
		m_CheckBoxGao.guiTexture.texture = m_IsCheckBoxTicked ? m_CheckBoxOnTex : m_CheckBoxOffTex;
	}
	
	void Update()
	{
		// Page input and button updates run only while the age gate is closed, so taps cannot
		// reach the page behind the popup.
		if (!m_AgeGatePopUp.IsOpened)
		{
			// Lock back button if scene loading
			if (DoUpdate())
				return;
	
			// Switch on state
			switch(m_CrtState)
			{
				case DiplomaState.GetDiploma:
					// User press
					if(MouseFinger.TestButtonDown(m_RValidate))
					{
						OnPressGetDiploma();
					}
					break;
				
				// Recomputed every frame, so the flags reflect the latest text-field edits made in
				// OnGUI.
				case DiplomaState.EnterInfo:
					// Calculate if none empty fields
					ComputeFormIsValid();

					// CheckBox
					if(MouseFinger.TestButtonDown(m_RBtCheckBox))
					{
						OnCheckBox();
					}
					
					// User press send button
					else if(MouseFinger.TestButtonDown(m_RBtSend))
					{
						OnSendForm();
					}
					break;
			}
			
			ButtonMgr.getSingleton().Update();
		}
		
		//Handle close age gate
		if(IsUserTriggersBack() && m_AgeGatePopUp.IsOpened)
		{
			m_AgeGatePopUp.Reset ();

		}
	}

	// -- GUI

	protected override void OnGUI()
	{
		base.OnGUI ();
		
		// Nothing is drawn while the scene is being left.
		if(LeavingScene ())
		{
			return;
		}



		// Each label below sets its own colour, so the caller's colour is saved here and restored
		// after the switch.
		Color _OldColor = GUI.color;
		
		// Switch on state
		switch(m_CrtState)
		{
			case DiplomaState.GetDiploma:
				// Title text
				GUI.color = m_DiplomaDarkCol;
				// The master diploma uses the main title key. The other one uses the intermediate
				// title key.
				string _TitleKey = m_IsMasterDiploma ? "Diploma.Title" : "Diploma.TitleInter";
				ActionFirstPage.DrawButtonText(m_RTitleDiploma, _TitleKey, 0, ActionFirstPage.TextAlignment.Centered, 0.0f, true, 2, true, FontMgr.Type.Title);
				
				// Title text
				GUI.color = m_IsMasterDiploma ? m_MasterDiplomaLightCol : m_DiplomaLightCol;
				ActionFirstPage.DrawButtonText(m_RTitleAwardedTo, "Diploma.AwardedTo", 0, ActionFirstPage.TextAlignment.Centered, 0.0f, true, 1, false, FontMgr.Type.Title);
	
				// Title text
				GUI.color = m_DiplomaDarkCol;
				ActionFirstPage.DrawButtonText(m_RTitleName, "Diploma.YourName", 0, ActionFirstPage.TextAlignment.Centered, 0.0f, true, 3, true, FontMgr.Type.Title);
				
				// Title text
				GUI.color = m_IsMasterDiploma ? m_MasterDiplomaLightCol : m_DiplomaLightCol;
				ActionFirstPage.DrawButtonText(m_RTitleFor, "Diploma.For", 0, ActionFirstPage.TextAlignment.Centered, 0.0f, true, 1, false, FontMgr.Type.Title);
	
				// Validate
				GUI.color = m_GetDiplomaCol;
				ActionFirstPage.DrawButtonText(m_RGetDiploma, "Diploma.GetDiploma", -6, ActionFirstPage.TextAlignment.Centered, 0.0f, true, 3, false, FontMgr.Type.Title, true);
				
				break;
			
			case DiplomaState.EnterInfo:
				
				// Form help text
				GUI.color = m_FormCol;
				ActionFirstPage.DrawButtonText(m_RFormHelp, "Diploma.FormHelp", 0.0f, ActionFirstPage.TextAlignment.Centered, 0, true, 1, true, FontMgr.Type.Title);
				
				// Player info text
				ActionFirstPage.DrawButtonText(m_RPlayerInfo, "Diploma.PlayerInfo", 0.0f, ActionFirstPage.TextAlignment.Centered, 0, true, 2, true, FontMgr.Type.Title);
				
				// Parental info text
				ActionFirstPage.DrawButtonText(m_RParentalInfo, "Diploma.ParentalInfo", 0.0f, ActionFirstPage.TextAlignment.Centered, 0, true, 2, true, FontMgr.Type.Title);
				
				// PlayerInfo name text
				GUI.color = m_DisplayInvalidFields && !m_IsPlayerNameValid ? m_FormErrCol : m_FormCol;
				// This label, and the three that follow, turn red only after a failed send and
				// while that field is still invalid.
				ActionFirstPage.DrawButtonText(m_RPlayerInfoName, "Diploma.Name", 0.0f, ActionFirstPage.TextAlignment.Centered, 0, true, 1, true, FontMgr.Type.Title);
				
				// PlayerInfo nickname text
				GUI.color = m_DisplayInvalidFields && !m_IsPlayerNicknameValid ? m_FormErrCol : m_FormCol;
				ActionFirstPage.DrawButtonText(m_RPlayerInfoNickname, "Diploma.Nickname", 0.0f, ActionFirstPage.TextAlignment.Centered, 0, true, 1, true, FontMgr.Type.Title);
				
				// ParentalInfo name text
				GUI.color = m_DisplayInvalidFields && !m_IsParentNameValid ? m_FormErrCol : m_FormCol;
				ActionFirstPage.DrawButtonText(m_RParentalInfoName, "Diploma.Name", 0.0f, ActionFirstPage.TextAlignment.Centered, 0, true, 1, true, FontMgr.Type.Title);
				
				// ParentalInfo email text
				GUI.color = m_DisplayInvalidFields && !m_IsEmailValid ? m_FormErrCol : m_FormCol;
				ActionFirstPage.DrawButtonText(m_RParentalInfoEmail, "Diploma.Email", 0.0f, ActionFirstPage.TextAlignment.Centered, 0, true, 1, true, FontMgr.Type.Title);
				
				// Reset gui color
				GUI.color = Color.white;
		
				// Handle textfield user input
		        m_PlayerInfo.m_NameValue = GUI.TextField(m_TFPlayerNameRect, m_PlayerInfo.m_NameValue);
		        // Each GUI.TextField call returns this pass's edited text, which is written
		        // straight into m_PlayerInfo. That is how typing reaches ComputeFormIsValid in the
		        // next Update and GenerateJson on send.
		        m_PlayerInfo.m_NicknameValue = GUI.TextField(m_TFPlayerNicknameRect, m_PlayerInfo.m_NicknameValue);
		        m_PlayerInfo.m_EMailValue = GUI.TextField(m_TFEmailRect, m_PlayerInfo.m_EMailValue);
		        m_PlayerInfo.m_ParentNameValue = GUI.TextField(m_TFParentNameRect, m_PlayerInfo.m_ParentNameValue);
				
				
				ActionFirstPage.DrawButtonText(m_RNotifyText, "Diploma.Notify", 0.0f, ActionFirstPage.TextAlignment.Centered, 0, true, 0, true, FontMgr.Type.Title);
				
				// Validate
				GUI.color = Color.black;
				ActionFirstPage.DrawButtonText(m_RBtSendText, "Diploma.Send", 0.0f, ActionFirstPage.TextAlignment.Centered, 0, true, 2, true, FontMgr.Type.Title, true);
				
				break;
		}	
		
		// Restore GUI color
		GUI.color = _OldColor;
		
		// The button manager draws after the colour restore, so it uses the original GUI colour.
		ButtonMgr.getSingleton().BtMgrOnGUI();
		
		if (m_CamPopup != null)
		{
			m_CamPopup.Render();
		}
	}
	
	protected override bool BackButtonReturnsWhereItBelongs()
	{
		return true;
	}

	// -- Callbacks

	private void OnPressGetDiploma()
	{
		// DisplayDiploma runs only when the age gate calls back. The press event below is reported
		// immediately, whether or not the gate is passed.
		m_AgeGatePopUp.Open(
			delegate(){
				DisplayDiploma();
			}
		);
		GamingStatsMgr.GetInstance().NotifyDiplomaRequestPressed(m_IsMasterDiploma);
	}

	/// <summary>
	/// Switches to the form step by hiding the validate button and the title, and enabling the
	/// filter, form background, send button and checkbox textures that the form step draws over.
	/// </summary>
	private void DisplayDiploma ()
	{
		// Switch to EnterInfo
		m_CrtState = DiplomaState.EnterInfo;
		
		// Hide Validate button
		m_BtnValidateGao.SetActive(false);
		
		// Display bg filter and send button
		m_BlackFilterGao.guiTexture.enabled = true;
		m_SendBtGao.guiTexture.enabled = true;
		m_CheckBoxGao.guiTexture.enabled = true;
		m_FormBgGao.guiTexture.enabled = true;
		
		m_DBTitleGao.SetActive(false);

		GamingStatsMgr.GetInstance().NotifyDiplomaAgeGateValidation(m_IsMasterDiploma);
	}
	
	private void OnCheckBox()
	{
		// The flag, the checkbox image and the stored newsletter choice are changed together so
		// they never disagree.
		m_IsCheckBoxTicked = !m_IsCheckBoxTicked;
		m_CheckBoxGao.guiTexture.texture = m_IsCheckBoxTicked ? m_CheckBoxOnTex : m_CheckBoxOffTex;
		m_PlayerInfo.m_SendNewsLetter = m_IsCheckBoxTicked;
	}
	
	private void OnSendForm()
	{
		// Check forms value
		if(!m_AreInfoValid)
		{
			Debug.Log("invalid form info!");
			m_DisplayInvalidFields = true;
			PlayClickButtonSound();
			return;
		}
		
		Debug.Log("send form!");
		m_DisplayInvalidFields = false;
		
		// The claim is set and the player saved before the request, so the claim is recorded
		// whatever the request's outcome.
		PlPlayerMgr.m_CurrentPlayer.SetDiplomaClaimed(true);
		
		// Save current player
		PlPlayerMgr.SaveCurrentPlayer();
		
		// Build datas and send
		
		SendData();
		
		// Send event
		GamingStatsMgr.GetInstance().NotifyDiplomaFormSent(m_IsMasterDiploma);
	
		// Reset scene
		OnButtonBackClicked();
	}
	
	private void ComputeFormIsValid()
	{
		// A field's flag and the combined flag are true only when its PlayerInfo check passes. The
		// combined flag needs all four checks to pass.
		m_IsPlayerNameValid = m_PlayerInfo.IsNameValid();
		m_IsPlayerNicknameValid = m_PlayerInfo.IsNicknameValid();
		m_IsParentNameValid = m_PlayerInfo.IsParentNameValid();
		m_IsEmailValid = m_PlayerInfo.IsEmailValid();
		m_AreInfoValid = m_IsPlayerNameValid && m_IsPlayerNicknameValid && m_IsParentNameValid && m_IsEmailValid;
	}

	//------------ Send data -------
	
	private void SendData()
	{	
		// Send Json
		// Generate our string datas
		string _DataStr = m_PlayerInfo.GenerateJson();
		
		// Send datas
		System.Text.Encoding _Encoding = new System.Text.UTF8Encoding();
		// Content-Length is the UTF-8 byte count, not the character count; "é" counts as 2 bytes.
		byte[] _DataBytes = _Encoding.GetBytes(_DataStr);
		Dictionary<string,string> _WwwHeaders = new Dictionary<string,string>();
		_WwwHeaders.Add("Content-Type", "text/json");
		_WwwHeaders.Add("Content-Length", _DataBytes.Length.ToString());
		// Passing post data makes WWW issue a POST to m_ServerUrl with these headers.
		WWW _Www = new WWW(m_ServerUrl, _DataBytes, _WwwHeaders);
		
		
		// Blocks the calling frame until the request completes, logging on every spin.
		while(!_Www.isDone)
		{
			Debug.Log("sending...");
		}
		
		// A null or empty error means the request went through, and the server's reply text is
		// logged.
		if (_Www.error != null && _Www.error != String.Empty)
		{
			Debug.Log("Certificate Request failed: " + _Www.error);
		}
		else
		{
			Debug.Log("Certificate Request sent: " + _Www.text);
		}
		
		// Backup player info in file
		FileUtil.SaveTxtInFile(_DataStr, Application.persistentDataPath + "/DiplomaInfo.txt", false);
	}
}
