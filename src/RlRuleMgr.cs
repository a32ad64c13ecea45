using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rules of play a level allows: it switches the toolbar's rules on or off by the level's list,
/// moves the card the player drags, and hands each gesture to the current tool's rules for it.
/// </summary>
public class RlRuleMgr
{
	public delegate void DragCardHandler(MouseUtil.Evt _Evt);

	/// <summary>
	/// A rule of a level, by name, and whether it is on; the rules have no button of their own to show.
	/// </summary>
	public class RuleInfo
	{
		public string m_Name;
		public bool m_Enabled;

		public RuleInfo(string _Name, bool _Enabled, bool _Visible)
		{
			m_Name = _Name;
			m_Enabled = _Enabled;
		}
	}

	public static RlRuleMgr m_Inst = null;

	/// <summary>
	/// The type the cards the level makes take.
	/// </summary>
	public static MthCardPto.CardType PreferedCardType = MthCardPto.CardType.Transparent;

	static DragCardHandler m_DragCardHandler = null;

	/// <summary>
	/// A rule the player has begun and must finish before switching tools; null when none.
	/// </summary>
	public RlRuleBase m_NonAutoRule = null;

	/// <summary>
	/// The card the player drags, null when none.
	/// </summary>
	public MthCardBase m_CardDragged = null;

	RlToolMgr m_ToolMgr;
	List<RlRuleBase> m_LRule = new List<RlRuleBase>();
	Vector2 m_DragOffset;

	/// <summary>
	/// Switches on the tools' rules that the level names, and every other one off.
	/// </summary>
	public RlRuleMgr(RlToolMgr _ToolMgr, List<RuleInfo> _LRuleInfo)
	{
		m_Inst = this;
		m_ToolMgr = _ToolMgr;
		foreach (RlToolBase aTool in _ToolMgr.m_LTool)
		{
			foreach (RlRuleBase aRule in aTool.GetAllRules())
			{
				aRule.m_IsActive = false;
				if (!m_LRule.Contains(aRule))
				{
					m_LRule.Add(aRule);
				}
			}
		}
		foreach (RuleInfo aInfo in _LRuleInfo)
		{
			SetRuleAttribute(aInfo.m_Name, aInfo.m_Enabled, false);
		}
		RlRuleAntiCreateCard.m_DTwin.Clear();
		SetUpCardDrag(UpdateDragCard);
	}

	/// <summary>
	/// Switches the rules of that name on or off; the toolbar then shows the tools with a rule on.
	/// </summary>
	public void SetRuleAttribute(string _RuleName, bool _Enabled, bool _Visible)
	{
		foreach (RlRuleBase aRule in m_LRule)
		{
			if (aRule.m_Name == _RuleName)
			{
				aRule.m_IsActive = _Enabled;
			}
		}
		m_ToolMgr.ComputeAvailability();
	}

	/// <summary>
	/// The code that moves a dragged card; null stops cards from being dragged.
	/// </summary>
	public static void SetUpCardDrag(DragCardHandler _Handler)
	{
		m_DragCardHandler = _Handler;
	}

	/// <summary>
	/// Hands a drag of the pointer to the code set up for it.
	/// </summary>
	public static void DragCard(MouseUtil.Evt _Evt)
	{
		if (m_DragCardHandler != null)
		{
			m_DragCardHandler(_Evt);
		}
	}

	/// <summary>
	/// A card follows the pointer while the current tool has a drag rule on. Dropped, it goes to the
	/// drag rules with the card, or else the side, under its centre; it is laid back in its place
	/// when none applies.
	/// </summary>
	public void UpdateDragCard(MouseUtil.Evt _Evt)
	{
		switch (_Evt.m_Type)
		{
			case MouseUtil.Type.DragStart:
				m_CardDragged = m_ToolMgr.m_CurrentTool.m_LRuleDrag.Exists(r => r.IsActive()) ? FindCard(_Evt.m_StartPos) : null;
				if (m_CardDragged != null)
				{
					m_DragOffset = m_CardDragged.GetGlobalPos() - _Evt.m_StartPos;
				}
				break;
			case MouseUtil.Type.DragMove:
				if (m_CardDragged != null)
				{
					Vector2 aPos = _Evt.m_Pos + m_DragOffset;
					m_CardDragged.m_WG2 = new Rect(aPos.x, aPos.y, m_CardDragged.m_WG2.width, m_CardDragged.m_WG2.height);
				}
				break;
			case MouseUtil.Type.DragEnd:
				if (m_CardDragged != null)
				{
					MthCardBase aCard = m_CardDragged;
					m_CardDragged = null;
					DebugMgr.RecordLastMovedCardPosition(aCard);
					MthLevelInst aLevel = MthLevelInst.m_Instance;
					Vector2 aDrop = aCard.m_WG2.center;
					Execute(m_ToolMgr.m_CurrentTool.m_LRuleDrag, aCard, aLevel.FindCard(aDrop, aCard) ?? aLevel.FindSide(aDrop), _Evt, "Drag");
					aLevel.Layout();
				}
				break;
		}
	}

	/// <summary>
	/// A tap, double tap or long press on a card goes to the current tool's rules for it.
	/// </summary>
	public void ReceiveEvt(MouseUtil.Evt _Evt)
	{
		RlToolBase aTool = m_ToolMgr.m_CurrentTool;
		switch (_Evt.m_Type)
		{
			case MouseUtil.Type.Clic:
				Execute(aTool.m_LRuleClic, FindCard(_Evt.m_Pos), null, _Evt, "Clic");
				break;
			case MouseUtil.Type.DoubleClic:
				Execute(aTool.m_LRuleDoubleClic, FindCard(_Evt.m_Pos), null, _Evt, "DoubleClic");
				break;
			case MouseUtil.Type.LongClic:
				Execute(aTool.m_LRuleLongClic, FindCard(_Evt.m_Pos), null, _Evt, "LongClic");
				break;
		}
	}

	/// <summary>
	/// The card under _Pos (iPad units): of the create-card tool's row while that tool is current,
	/// else of the equation or the deck.
	/// </summary>
	MthCardBase FindCard(Vector2 _Pos)
	{
		RlToolCreateCard aTool = m_ToolMgr.m_CurrentTool as RlToolCreateCard;
		MthCardBase aCard = aTool != null ? aTool.m_RuleCreateCard.FindCard(_Pos) : null;
		return aCard ?? MthLevelInst.m_Instance.FindCard(_Pos, null);
	}

	/// <summary>
	/// The first active rule of the list that applies changes the equation: the move is recorded and
	/// counted, and the normal tool is current again.
	/// </summary>
	void Execute(List<RlRuleBase> _LRule, MthCardBase _Card, MthCardBase _Target, MouseUtil.Evt _Evt, string _ClicType)
	{
		if (_Card == null)
		{
			return;
		}
		foreach (RlRuleBase aRule in _LRule)
		{
			if (aRule.IsActive() && aRule.Execute(_Card, _Target))
			{
				DebugMgr.RegisterRuleExecute(aRule, _Evt, _ClicType);
				MthLevelInst.m_Instance.SetEqtLine(MthLevelInst.m_Instance.GetEqtLine());
				if (m_ToolMgr.m_CurrentTool != m_ToolMgr.m_ToolNormal)
				{
					m_ToolMgr.SetTool(m_ToolMgr.m_ToolNormal.GetType().Name);
				}
				return;
			}
		}
	}
}
