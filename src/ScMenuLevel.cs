using System.Collections.Generic;
using UnityEngine;

//****************************************************************************
// The level menu (scene ScMenuLevel, and ScMenuLevel<N> from the islands): the
// current chapter's levels, each locked or open with the stars the player won
// there. A tap on an open level plays it; Back goes to the chapter menu. Other
// screens set its state: the largest level count of a chapter, and the selected
// level of each level design
//****************************************************************************
public class ScMenuLevel : ScBase
{
	public static int m_MaxNbLevels = 0;

	/// <summary>
	/// Kept per level design, keyed by its loader key, as the selected island is.
	/// </summary>
	static Dictionary<string, int> m_CurrentLevelPerLevelDesign = new Dictionary<string, int>();

	const float LEVEL_SIZE = 100f;
	const float LEVEL_GAP = 20f;

	Texture2D m_TexLock;
	Texture2D m_TexSelected;

	/// <summary>
	/// The most levels a chapter of the selected level design holds.
	/// </summary>
	public static void ComputeMaxNbLevels()
	{
		m_MaxNbLevels = 0;
		foreach (MthChapterPto aChapter in MthChapterBk.GetInstance().m_LChapterPto)
		{
			MthLevelBk aLevels = new MthLevelBk();
			aLevels.StartChapter(aChapter);
			m_MaxNbLevels = System.Math.Max(m_MaxNbLevels, aLevels.NbLevels());
		}
	}

	public static void SetCurrentLevelToCurrentLevelDesign(int _Level)
	{
		m_CurrentLevelPerLevelDesign[PrefMgr.GetSelectedLevelDesignLoaderKey()] = _Level;
	}

//****************************************************************************
// Start
//****************************************************************************
	public override void Awake()
	{
		base.Awake();
		// Opening this scene directly skips the chapter menu, so the managers and the first chapter
		// stand in for what it would have set.
		if (!ScIntro.m_WasAwaken)
		{
			ScIntro.AwakeAllMgr();
		}
		if (MthChapterMgr.m_ChapterCurrent == null)
		{
			MthChapterBk.GetInstance().Start();
			ScMenuChap.StartChapter_LL(0);
		}
		m_TexLock = Resources.Load("Images/Fx/Cadenas") as Texture2D;
		m_TexSelected = Resources.Load("Images/Fx/haloN") as Texture2D;
	}

	void Start()
	{
		CreateScBackButton(PrefMgr.m_Game_MenuChapitre);
		// A level left goes back to this menu.
		m_SceneToLoadBackOnReturn = "ScMenuLevel";
		ScMenuLevel2.StartChapterMusic();
	}

	/// <summary>
	/// Where level _Idx shows, in a row across the middle of the screen.
	/// </summary>
	Rect LevelRect(int _Idx)
	{
		int aNb = MthLevelBk.GetInstance().NbLevels();
		float aX = (GUIUtil.IpadScreen.x - aNb * LEVEL_SIZE - (aNb - 1) * LEVEL_GAP) / 2;
		return GUIUtil.AdaptToScreenR(new Rect(aX + _Idx * (LEVEL_SIZE + LEVEL_GAP), 300, LEVEL_SIZE, LEVEL_SIZE), false);
	}

	PlPlayerStatus.LevelStatus Status(int _Idx)
	{
		return PlPlayerMgr.m_CurrentPlayer.GetOrCreateLevelStatus(MthChapterMgr.m_ChapterCurrentID, MthLevelBk.GetInstance().FindLevelId(_Idx));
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
		for (int i = 0; i < MthLevelBk.GetInstance().NbLevels(); i++)
		{
			if (MouseFinger.TestButtonDown(LevelRect(i)))
			{
				if (Status(i).IsLocked())
				{
					GOMusicMgr.PlayClip2D("Sons/locked_chapter_or_level/locked_chapter3", 1);
					return;
				}
				PlayClickButtonSound();
				ScInfoMgr.m_LevelToLoad = MthLevelBk.GetInstance().FindLevelId(i);
				SetCurrentLevelToCurrentLevelDesign(i);
				LoadLevel("MathPlay");
				return;
			}
		}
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
		GUI.Label(GUIUtil.AdaptToScreenR(new Rect(412, 150, 200, 40), false), TextMgr.Get("MenuChap.ChapterX", MthChapterMgr.m_ChapterCurrentID + 1));
		int aSelected;
		m_CurrentLevelPerLevelDesign.TryGetValue(PrefMgr.GetSelectedLevelDesignLoaderKey(), out aSelected);
		for (int i = 0; i < MthLevelBk.GetInstance().NbLevels(); i++)
		{
			Rect aRect = LevelRect(i);
			PlPlayerStatus.LevelStatus aStatus = Status(i);
			if (i == aSelected)
			{
				GUI.DrawTexture(GeometryUtil.ZoomRect(aRect, 1.3f), m_TexSelected);
			}
			GUI.Box(aRect, (i + 1).ToString());
			if (aStatus.IsLocked())
			{
				GUI.DrawTexture(aRect, m_TexLock);
			}
			else if (aStatus.IsWon())
			{
				GUI.Label(new Rect(aRect.x, aRect.y + aRect.height, aRect.width, aRect.height / 2), aStatus.GetNbStar() + "/3");
			}
		}
		ButtonMgr.getSingleton().BtMgrOnGUI();
	}
}
