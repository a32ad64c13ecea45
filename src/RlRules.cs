using UnityEngine;

//****************************************************************************
// The rules of play the tools hold. Each is switched on by the levels that name
// it; what a rule does to the equation is not part of this build.
//****************************************************************************
public class RlRuleKill0 : RlRuleBase { }
public class RlRuleKillBubble : RlRuleBase { }
public class RlRuleKillBubble2 : RlRuleBase { }
public class RlRuleAntiCreateCard : RlRuleBase { }
public class RlRuleSplitN : RlRuleBase { }
public class RlRuleTurnInMult : RlRuleBase { }
public class RlRuleTurnOnlyCard : RlRuleBase { }
public class RlRuleTurnInDeck : RlRuleBase { }
public class RlRuleCardDestruction : RlRuleBase { }
public class RlRuleCreateAOnA : RlRuleBase { }
public class RlRuleDeckToHole : RlRuleBase { }
public class RlRuleDeckToBubble : RlRuleBase { }
public class RlRuleAppears1 : RlRuleBase { }
public class RlRuleChangeSide : RlRuleBase { }
public class RlRuleDenoToCardHole : RlRuleBase { }
public class RlRuleXMinusX : RlRuleBase { }
public class RlRuleXDivX : RlRuleBase { }
public class RlRuleNMultN : RlRuleBase { }
public class RlRuleNAddN : RlRuleBase { }
public class RlRuleNXAddNX : RlRuleBase { }
public class RlRuleMoveInMult : RlRuleBase { }
public class RlRuleMoveInAdd : RlRuleBase { }
public class RlRuleDistribute3 : RlRuleBase { }
public class RlRuleMoveToBubble : RlRuleBase { }
public class RlRuleMoveInBoard : RlRuleBase { }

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
	}

	/// <summary>
	/// The cards the player can make, in a row above the toolbar, fading in.
	/// </summary>
	public void GUIDraw()
	{
		Color aOldColor = GUI.color;
		GUI.color = new Color(1f, 1f, 1f, Mathf.Min(1f, (Time.time - m_StartTime) * 4f));
		Rect aRect = new Rect(RlToolMgr.m_Inst.m_RToolBar.x, RlToolMgr.m_Inst.m_RToolBar.y - PrefMgr.m_CardSize, PrefMgr.m_CardSize, PrefMgr.m_CardSize);
		foreach (MthCardBase aCard in MthLevelInst.m_Instance.m_LDeckCard)
		{
			GUI.Box(GUIUtil.AdaptToScreenR(aRect, false), aCard.Print());
			aRect.x += aRect.width;
		}
		GUI.color = aOldColor;
	}
}
