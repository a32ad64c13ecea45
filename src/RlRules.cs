using System.Collections.Generic;
using UnityEngine;

//****************************************************************************
// The rules of play the tools hold. Each is switched on by the levels that name
// it; a rule that no level switches on does nothing.
//****************************************************************************
public class RlRuleKillBubble : RlRuleBase { }
public class RlRuleKillBubble2 : RlRuleBase { }
public class RlRuleTurnInMult : RlRuleBase { }
public class RlRuleTurnOnlyCard : RlRuleBase { }
public class RlRuleTurnInDeck : RlRuleBase { }
public class RlRuleCardDestruction : RlRuleBase { }
public class RlRuleCreateAOnA : RlRuleBase { }
public class RlRuleDeckToHole : RlRuleBase { }
public class RlRuleDeckToBubble : RlRuleBase { }
public class RlRuleAppears1 : RlRuleBase { }
public class RlRuleDenoToCardHole : RlRuleBase { }
public class RlRuleXMinusX : RlRuleBase { }
public class RlRuleXDivX : RlRuleBase { }
public class RlRuleNMultN : RlRuleBase { }
public class RlRuleNXAddNX : RlRuleBase { }
public class RlRuleMoveInMult : RlRuleBase { }
public class RlRuleDistribute3 : RlRuleBase { }
public class RlRuleMoveToBubble : RlRuleBase { }
public class RlRuleMoveInBoard : RlRuleBase { }

//****************************************************************************
// The rules the levels switch on
//****************************************************************************
public class RlRuleKill0 : RlRuleBase
{
	/// <summary>
	/// A 0 in a sum of more than one term goes.
	/// </summary>
	public override bool Execute(MthCardBase _Card, MthCardBase _Target)
	{
		float aValue;
		MthCardGroupAdd aSum = _Card.m_Parent as MthCardGroupAdd;
		if (!IsNumber(_Card, out aValue) || aValue != 0f || aSum == null || aSum.m_LEqtGroupElt.Count < 2)
		{
			return false;
		}
		Remove(_Card);
		return true;
	}
}

public class RlRuleSplitN : RlRuleBase
{
	/// <summary>
	/// A whole number above 1 splits into two terms of its sum with its sign: one less, then 1.
	/// </summary>
	public override bool Execute(MthCardBase _Card, MthCardBase _Target)
	{
		float aValue;
		MthCardGroupAdd aSum = _Card.m_Parent as MthCardGroupAdd;
		if (!IsNumber(_Card, out aValue) || aValue <= 1f || aValue != Mathf.Floor(aValue) || aSum == null)
		{
			return false;
		}
		MthCardGroupBase.EqtGroupElt aElt = EltOf(_Card);
		MthCardEltNum aOne = new MthCardEltNum(1f, RlRuleMgr.PreferedCardType);
		Replace(_Card, new MthCardEltNum(aValue - 1f, RlRuleMgr.PreferedCardType), aElt.m_IsPositiv);
		AddToGroup(aOne, aElt.m_IsPositiv, aSum);
		MoveElt(EltOf(aOne), aSum.m_LEqtGroupElt.IndexOf(aElt) + 1);
		return true;
	}
}

public class RlRuleChangeSide : RlRuleBase
{
	/// <summary>
	/// A term dropped on the other side leaves its own side and joins the other with the opposite
	/// sign.
	/// </summary>
	public override bool Execute(MthCardBase _Card, MthCardBase _Target)
	{
		MthCardGroupBase aSide = MthLevelFunc.SideOf(_Card);
		MthCardGroupBase aOtherSide = MthLevelFunc.SideOf(_Target);
		if (aSide == null || _Card.m_Parent != aSide || aOtherSide == null || aOtherSide == aSide)
		{
			return false;
		}
		bool aIsPositiv = EltOf(_Card).m_IsPositiv;
		Remove(_Card);
		AddToGroup(_Card, !aIsPositiv, aOtherSide);
		return true;
	}
}

public class RlRuleNAddN : RlRuleBase
{
	/// <summary>
	/// A number dropped on another number of its sum: the two become one card, their signed sum.
	/// </summary>
	public override bool Execute(MthCardBase _Card, MthCardBase _Target)
	{
		float aValue, aOther;
		if (!IsNumber(_Card, out aValue) || !IsNumber(_Target, out aOther) || _Card == _Target || _Target.m_Parent != _Card.m_Parent || !(_Card.m_Parent is MthCardGroupAdd))
		{
			return false;
		}
		float aSum = (EltOf(_Card).m_IsPositiv ? aValue : -aValue) + (EltOf(_Target).m_IsPositiv ? aOther : -aOther);
		Replace(_Target, new MthCardEltNum(Mathf.Abs(aSum), RlRuleMgr.PreferedCardType), aSum >= 0f);
		Remove(_Card);
		return true;
	}
}

public class RlRuleMoveInAdd : RlRuleBase
{
	/// <summary>
	/// A term dropped on another term of its own sum moves to that place.
	/// </summary>
	public override bool Execute(MthCardBase _Card, MthCardBase _Target)
	{
		MthCardGroupAdd aSum = _Card.m_Parent as MthCardGroupAdd;
		MthCardBase aTerm = _Target;
		while (aTerm != null && aTerm.m_Parent != aSum)
		{
			aTerm = aTerm.m_Parent;
		}
		if (aSum == null || aTerm == null || aTerm == _Card)
		{
			return false;
		}
		MoveElt(EltOf(_Card), aSum.m_LEqtGroupElt.IndexOf(EltOf(aTerm)));
		return true;
	}
}

public class RlRuleAntiCreateCard : RlRuleBase
{
	/// <summary>
	/// Each card the create-card rule made, with the one it made on the other side.
	/// </summary>
	public static Dictionary<MthCardBase, MthCardBase> m_DTwin = new Dictionary<MthCardBase, MthCardBase>();

	/// <summary>
	/// A card made by the create-card rule goes from both sides again, while both are there.
	/// </summary>
	public override bool Execute(MthCardBase _Card, MthCardBase _Target)
	{
		MthCardBase aTwin;
		if (!m_DTwin.TryGetValue(_Card, out aTwin) || EltOf(_Card) == null || EltOf(aTwin) == null)
		{
			return false;
		}
		Remove(_Card);
		Remove(aTwin);
		m_DTwin.Remove(_Card);
		m_DTwin.Remove(aTwin);
		return true;
	}
}

public class RlRuleKill1 : RlRuleBase
{
	/// <summary>
	/// True when a swipe on a card counts as well as a tap.
	/// </summary>
	public bool m_AcceptSwipe = false;
}

public class RlRuleFactorize3 : RlRuleBase
{
	/// <summary>
	/// The slot shown while the player picks the factor; null when none is shown.
	/// </summary>
	public ActionBase m_ActionShowSlot = null;
}

//****************************************************************************
// The rules that play a card of the deck
//****************************************************************************
public class RlRuleDeck : RlRuleBase
{
	/// <summary>
	/// Seconds the deck waits, untouched, before its cards show that they want to go.
	/// </summary>
	const float WAIT_BEFORE_AURA = 5f;

	/// <summary>
	/// While the rule is on and the deck shows, its cards glow once the level has waited long
	/// enough for a move.
	/// </summary>
	public void UpdateDeckCardWantsToGo()
	{
		MthLevelInst aLevel = MthLevelInst.m_Instance;
		if (IsActive() && aLevel.m_DeckIsVisible && Time.time - aLevel.m_LastMoveTime > WAIT_BEFORE_AURA)
		{
			aLevel.m_DeckWantsToGo = true;
		}
	}
}

public class RlRuleDeckToAdd : RlRuleDeck { }
public class RlRuleDeckToDiv : RlRuleDeck { }
public class RlRuleDeckToMult : RlRuleDeck { }

//****************************************************************************
// The create-card tool's rule: the cards of the deck become the ones to make
//****************************************************************************
public class RlRuleCreateCard : RlRuleBase
{
	float m_StartTime;

	public void Start()
	{
		m_StartTime = Time.time;
		PlaceRow();
	}

	/// <summary>
	/// The cards the player can make, the cards of the deck, in a row above the toolbar; the one
	/// being dragged stays where it is.
	/// </summary>
	void PlaceRow()
	{
		Vector2 aPos = new Vector2(RlToolMgr.m_Inst.m_RToolBar.x, RlToolMgr.m_Inst.m_RToolBar.y - PrefMgr.m_CardSize);
		foreach (MthCardBase aCard in MthLevelInst.m_Instance.m_LDeckCard)
		{
			if (aCard != RlRuleMgr.m_Inst.m_CardDragged)
			{
				aCard.Layout(aPos, Vector2.one);
			}
			aPos.x += PrefMgr.m_CardSize;
		}
	}

	/// <summary>
	/// The card of the row under _Pos (iPad units); null when none.
	/// </summary>
	public MthCardBase FindCard(Vector2 _Pos)
	{
		PlaceRow();
		return MthLevelInst.m_Instance.m_LDeckCard.Find(c => c.m_WG2.Contains(_Pos));
	}

	/// <summary>
	/// A card of the row dropped on a side is added to both sides, with its sign.
	/// </summary>
	public override bool Execute(MthCardBase _Card, MthCardBase _Target)
	{
		float aValue;
		if (MthLevelFunc.SideOf(_Target) == null || !MthLevelInst.m_Instance.m_LDeckCard.Contains(_Card))
		{
			return false;
		}
		bool aIsNumber = IsNumber(_Card, out aValue);
		MthCardBase[] aMade = new MthCardBase[2];
		MthCardLine aLine = MthLevelFunc.GetEqtLine();
		for (int i = 0; i < 2; i++)
		{
			aMade[i] = aIsNumber ? new MthCardEltNum(Mathf.Abs(aValue), RlRuleMgr.PreferedCardType) : _Card.Clone();
			AddToGroup(aMade[i], aValue >= 0f, (MthCardGroupBase)(i == 0 ? aLine.m_LeftSide : aLine.m_RightSide));
		}
		RlRuleAntiCreateCard.m_DTwin[aMade[0]] = aMade[1];
		RlRuleAntiCreateCard.m_DTwin[aMade[1]] = aMade[0];
		return true;
	}

	/// <summary>
	/// The row, fading in.
	/// </summary>
	public void GUIDraw()
	{
		Color aOldColor = GUI.color;
		GUI.color = new Color(1f, 1f, 1f, Mathf.Min(1f, (Time.time - m_StartTime) * 4f));
		PlaceRow();
		foreach (MthCardBase aCard in MthLevelInst.m_Instance.m_LDeckCard)
		{
			GUI.Box(GUIUtil.AdaptToScreenR(aCard.m_WG2, false), aCard.Print());
		}
		GUI.color = aOldColor;
	}
}
