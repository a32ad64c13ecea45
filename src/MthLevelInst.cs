using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using MthLevelRecorder;

//****************************************************************************
// The level being played: its equation as it stands, its deck, its moves and
// the reader of its recorded solution
//****************************************************************************
public class MthLevelInst
{
	public enum State
	{
		Playing,
		ActionRunning,
		Won
	}

	public static MthLevelInst m_Instance = null;

	public MthLevelPto m_Pto;
	public State m_State = State.Playing;
	public bool m_DeckIsVisible = true;
	public InputInfoReader m_Reader;
	public int m_NbMove = 0;
	public float m_LastMoveTime;
	public List<MthCardBase> m_LDeckCard = new List<MthCardBase>();
	/// <summary>
	/// Set while the deck's cards glow to show they can be played.
	/// </summary>
	public bool m_DeckWantsToGo = false;

	MthCardLine m_EqtLine;
	Texture2D m_TexAura;

	/// <summary>
	/// The equation's top, in iPad units.
	/// </summary>
	const float EQT_Y = 250f;

	public MthLevelInst(MthLevelPto _Pto)
	{
		m_Instance = this;
		m_Pto = _Pto;
		m_EqtLine = (MthCardLine)_Pto.m_EqtLine.Clone();
		foreach (string aCard in _Pto.m_LDeckCardStr)
		{
			float aNum;
			m_LDeckCard.Add(float.TryParse(aCard, NumberStyles.Float, CultureInfo.InvariantCulture, out aNum) ? new MthCardEltNum(aNum, RlRuleMgr.PreferedCardType) : new MthCardEltStr(aCard, RlRuleMgr.PreferedCardType));
		}
		m_Reader = new InputInfoReader(_Pto.m_LSolutionStr);
		m_TexAura = Resources.Load("Images/Fx/haloN") as Texture2D;
		m_LastMoveTime = Time.time;
		Layout();
	}

	public MthCardLine GetEqtLine()
	{
		return m_EqtLine;
	}

	/// <summary>
	/// A move: the equation becomes _Line.
	/// </summary>
	public void SetEqtLine(MthCardLine _Line)
	{
		m_EqtLine = _Line;
		m_NbMove++;
		m_LastMoveTime = Time.time;
		m_DeckWantsToGo = false;
		Layout();
	}

	/// <summary>
	/// The equation centred across the screen, the deck in a row right of the toolbar.
	/// </summary>
	public void Layout()
	{
		Vector2 aSize = m_EqtLine.Layout(Vector2.zero, Vector2.one);
		m_EqtLine.ComputeEqtPosZoom(Vector2.one, new Vector2((GUIUtil.IpadScreen.x - aSize.x) / 2, EQT_Y));
		Vector2 aPos = new Vector2(GUIUtil.IpadScreen.x / 3, GUIUtil.IpadScreen.y - PrefMgr.m_CardSize * 2);
		foreach (MthCardBase aCard in m_LDeckCard)
		{
			aPos.x += aCard.Layout(aPos, Vector2.one).x;
		}
	}

	public void Update()
	{
		m_Reader.Update();
	}

	/// <summary>
	/// The single card of the equation, or of the deck while it shows, under _Pos (iPad units),
	/// other than _Except.
	/// </summary>
	public MthCardBase FindCard(Vector2 _Pos, MthCardBase _Except)
	{
		List<MthCardBase> aLCard = new List<MthCardBase>();
		AddCards(m_EqtLine, aLCard);
		if (m_DeckIsVisible)
		{
			aLCard.AddRange(m_LDeckCard);
		}
		return aLCard.Find(c => c != _Except && c.m_WG2.Contains(_Pos));
	}

	/// <summary>
	/// The side of the equation _Pos (iPad units) is on: level with the equation, left or right of
	/// where the right side begins; null elsewhere.
	/// </summary>
	public MthCardBase FindSide(Vector2 _Pos)
	{
		Rect aLine = m_EqtLine.m_WG2;
		if (_Pos.y < aLine.y - PrefMgr.m_CardSize || _Pos.y > aLine.y + aLine.height + PrefMgr.m_CardSize)
		{
			return null;
		}
		return _Pos.x < m_EqtLine.m_RightSide.m_WG2.x ? m_EqtLine.m_LeftSide : m_EqtLine.m_RightSide;
	}

	static void AddCards(MthCardBase _Card, List<MthCardBase> _LCard)
	{
		if (_Card is MthCardLine)
		{
			AddCards(((MthCardLine)_Card).m_LeftSide, _LCard);
			AddCards(((MthCardLine)_Card).m_RightSide, _LCard);
		}
		else if (_Card is MthCardGroupBase)
		{
			foreach (MthCardGroupBase.EqtGroupElt aElt in ((MthCardGroupBase)_Card).m_LEqtGroupElt)
			{
				AddCards(aElt.m_Value, _LCard);
			}
		}
		else
		{
			_LCard.Add(_Card);
		}
	}

	public void Draw()
	{
		m_EqtLine.DrawLine();
		if (!m_DeckIsVisible)
		{
			return;
		}
		foreach (MthCardBase aCard in m_LDeckCard)
		{
			if (m_DeckWantsToGo)
			{
				GUI.DrawTexture(GUIUtil.AdaptToScreenR(GeometryUtil.ZoomRect(aCard.m_WG2, 1.3f), false), m_TexAura);
			}
			aCard.Draw();
		}
	}
}
