using System.Collections.Generic;
using UnityEngine;

//****************************************************************************
// The profile screen (scene ScProfile3): the player of the slot the Intro
// selected, with a name to type and an avatar picture to choose among the
// game's. OK makes or updates that player in the slot and goes back to the
// Intro; an empty name is refused. Back leaves without saving.
//****************************************************************************
public class ScMenuProfile2 : ScBase
{
	public static ScMenuProfile2 m_Inst = null;

	public PlPlayerAvatar[] m_AAvatarSlot = new PlPlayerAvatar[PrefMgr.GetMaxAllowedProfiles()];

	string m_Name = string.Empty;
	int m_TexNum = 1;
	Texture2D m_TexAvatar;
	bool m_DisplayInvalidName = false;

	Rect m_RAvatar;
	Rect m_RPrev;
	Rect m_RNext;
	Rect m_RNameTxt;
	Rect m_RName;
	Rect m_ROk;

//****************************************************************************
// Start
//****************************************************************************
	public override void Awake()
	{
		base.Awake();
		m_Inst = this;
		if (!ScIntro.m_WasAwaken)
		{
			ScIntro.AwakeAllMgr();
		}
		// Each slot holds the saved player of its name and picture, as the Intro's slots do.
		List<PlPlayerAvatar> aLPlayer = PlPlayerMgr.GetLPlayer();
		for (int i = 0; i < m_AAvatarSlot.Length; i++)
		{
			m_AAvatarSlot[i] = aLPlayer.Find(p => p.m_Name == PrefMgr.m_ASlotAvatarName[i] && p.m_TexNum == PrefMgr.m_ASlotAvatarTexNum[i]);
		}
		PlPlayerAvatar aAvatar = m_AAvatarSlot[PrefMgr.m_SlotSelected];
		if (aAvatar != null)
		{
			m_Name = aAvatar.m_Name;
			m_TexNum = aAvatar.m_TexNum;
		}
		m_RAvatar = GUIUtil.AdaptToScreenR(new Rect(448, 180, 128, 128), false);
		m_RPrev = GUIUtil.AdaptToScreenR(new Rect(348, 214, 60, 60), false);
		m_RNext = GUIUtil.AdaptToScreenR(new Rect(616, 214, 60, 60), false);
		m_RNameTxt = GUIUtil.AdaptToScreenR(new Rect(292, 380, 140, 40), false);
		m_RName = GUIUtil.AdaptToScreenR(new Rect(432, 380, 300, 40), false);
		m_ROk = GUIUtil.AdaptToScreenR(new Rect(452, 500, 120, 60), false);
	}

	void Start()
	{
		CreateScBackButton("Intro");
		SetAvatar(m_TexNum);
	}

	/// <summary>
	/// The avatar picture _TexNum, counted round the game's pictures.
	/// </summary>
	void SetAvatar(int _TexNum)
	{
		m_TexNum = (_TexNum + PlPlayerAvatar.GetNbTexture() - 1) % PlPlayerAvatar.GetNbTexture() + 1;
		m_TexAvatar = Resources.Load(PlPlayerAvatar.GetTextureName(m_TexNum)) as Texture2D;
	}

//****************************************************************************
// Update
//****************************************************************************
	void Update()
	{
		if (DoUpdate())
		{
			return;
		}
		if (MouseFinger.TestButtonDown(m_RPrev))
		{
			SetAvatar(m_TexNum - 1);
		}
		else if (MouseFinger.TestButtonDown(m_RNext))
		{
			SetAvatar(m_TexNum + 1);
		}
		else if (MouseFinger.TestButtonDown(m_ROk))
		{
			Validate();
		}
	}

	/// <summary>
	/// The slot's player is made, or renamed with its progress, and saved; the slot keeps it.
	/// </summary>
	void Validate()
	{
		PlayClickButtonSound();
		m_DisplayInvalidName = m_Name == string.Empty;
		if (m_DisplayInvalidName)
		{
			return;
		}
		PlPlayerAvatar aAvatar = m_AAvatarSlot[PrefMgr.m_SlotSelected];
		if (aAvatar == null)
		{
			PlPlayerMgr.SetNoPlayer();
			PlPlayerMgr.CreatePlayer(m_Name, m_TexNum);
		}
		else
		{
			PlPlayerMgr.LoadPlayer(aAvatar);
			PlPlayerMgr.DestroyCurrentPlayer();
			PlPlayerMgr.ModifyCurrentPlayer(m_Name, m_TexNum);
			PlPlayerMgr.SaveCurrentPlayer();
		}
		PrefMgr.m_ASlotAvatarName[PrefMgr.m_SlotSelected] = m_Name;
		PrefMgr.m_ASlotAvatarTexNum[PrefMgr.m_SlotSelected] = m_TexNum;
		PrefMgr.m_SlotToSave = PrefMgr.m_SlotSelected;
		PrefMgr.SavePrefs();
		LoadLevel("Intro");
	}

//****************************************************************************
// Draw
//****************************************************************************
	protected override void OnGUI()
	{
		base.OnGUI();
		if (LeavingScene())
		{
			return;
		}
		GUI.Label(GUIUtil.AdaptToScreenR(new Rect(412, 60, 200, 40), false), TextMgr.Get("Intro.Profiles"));
		GUI.DrawTexture(m_RAvatar, m_TexAvatar);
		GUI.Box(m_RPrev, "<");
		GUI.Box(m_RNext, ">");
		Color aOldColor = GUI.color;
		GUI.color = m_DisplayInvalidName ? Color.red : aOldColor;
		GUI.Label(m_RNameTxt, TextMgr.Get("Profile.Name"));
		GUI.color = aOldColor;
		m_Name = GUI.TextField(m_RName, m_Name);
		GUI.Box(m_ROk, TextMgr.Get("OK"));
		ButtonMgr.getSingleton().BtMgrOnGUI();
	}
}
