/*
 * Default tool, holding most of the board rules. The constructor creates the rules and registers
 * them across the double-click, click and drag lists. Several instances are shared between lists,
 * and the rules built inline are reachable only through those lists. Starting this tool shows the
 * deck instead of hiding it. UpdateWaiting drives the hint timers of the three deck-drop rules,
 * and Update removes and restores the card-drag handler around the factorization slot.
 */
using UnityEngine;

//****************************************************************************
// Imperatif constructeur
//****************************************************************************
public class RlToolNormal : RlToolBase
{
    public RlRuleDeckToAdd m_RuleDeckToAdd;
    public RlRuleKill0 m_RuleKill0;
    public RlRuleKill1 m_RuleKill1;

    public RlRuleDeckToHole m_RuleDeckToHole;
    public RlRuleDeckToDiv m_RuleDeckToDiv;
    public RlRuleDeckToMult m_RuleDeckToMult;
    public RlRuleDeckToBubble m_RuleDeckToBubble;
    public RlRuleTurnInDeck m_RuleTurnInDeck;
    public RlRuleCardDestruction m_RuleCardDestruction;
    public RlRuleCreateAOnA m_RuleCreateAOnA;
    public RlRuleSplitN m_RuleSplitN;
    public RlRuleDenoToCardHole m_RuleDenoToHole;
    public RlRuleChangeSide m_RuleChangeSide;

    public RlRuleNAddN m_RuleNAddN;
    public RlRuleNXAddNX m_RuleNXAddNX;
    public RlRuleFactorize3 m_RuleFacto;
    public RlRuleAppears1 m_RuleAppears1;

    public RlRuleMoveInMult m_RuleMoveInMult;
    public RlRuleMoveInAdd m_RuleMoveInAdd;

    /// <summary>
    /// Remembers whether the drag handler is currently removed, so that SetUpCardDrag is called
    /// only on changes.
    /// </summary>
    public bool m_UpDrag;
//****************************************************************************
    public RlToolNormal()
    {
        m_TexOn = Resources.Load( "Images/Fx/Tools/ToolNormalOn" ) as Texture2D;
        m_TexOff= Resources.Load( "Images/Fx/Tools/ToolNormalOff") as Texture2D;

        m_RuleKill0 = new RlRuleKill0();
        m_RuleKill1 = new RlRuleKill1();
        // Only RlRuleKill1 is given swipe acceptance here.
        m_RuleKill1.m_AcceptSwipe = true ;
        m_RuleDeckToHole = new RlRuleDeckToHole();
        m_RuleDeckToAdd    = new RlRuleDeckToAdd();
        m_RuleDeckToDiv    = new RlRuleDeckToDiv();
        m_RuleDeckToMult    = new RlRuleDeckToMult();
        m_RuleDeckToBubble = new RlRuleDeckToBubble();
        m_RuleTurnInDeck   = new RlRuleTurnInDeck();
        m_RuleCardDestruction = new RlRuleCardDestruction();
        m_RuleChangeSide   = new RlRuleChangeSide();
        m_RuleCreateAOnA   = new RlRuleCreateAOnA();
        m_RuleSplitN = new RlRuleSplitN();
        m_RuleDenoToHole = new RlRuleDenoToCardHole();

        m_RuleNXAddNX = new RlRuleNXAddNX();
        m_RuleFacto = new RlRuleFactorize3();
        m_RuleNAddN = new RlRuleNAddN();
        m_RuleAppears1= new RlRuleAppears1();

        m_RuleMoveInMult= new RlRuleMoveInMult();
        m_RuleMoveInAdd= new RlRuleMoveInAdd();

        m_LRuleDoubleClic.Add( new RlRuleKillBubble() );
        // m_RuleKill0 and m_RuleTurnInDeck are each registered for double click, click and drag,
        // and m_RuleKill1 and m_RuleCreateAOnA for click and drag, so enabling or disabling
        // reaches them once per list.
        m_LRuleDoubleClic.Add( m_RuleKill0           );
        m_LRuleDoubleClic.Add( new RlRuleAntiCreateCard() );
        m_LRuleDoubleClic.Add( m_RuleSplitN         );
        m_LRuleDoubleClic.Add( new RlRuleTurnInMult()  );
        m_LRuleDoubleClic.Add( new RlRuleTurnOnlyCard()  );
        m_LRuleDoubleClic.Add( m_RuleTurnInDeck );

        m_LRuleClic.Add( m_RuleKill0 );
        m_LRuleClic.Add( m_RuleKill1 );
        m_LRuleClic.Add( m_RuleCardDestruction );
        m_LRuleClic.Add( m_RuleCreateAOnA );
        m_LRuleClic.Add( m_RuleTurnInDeck );

        m_LRuleDrag.Add(m_RuleKill0 );
        m_LRuleDrag.Add(m_RuleTurnInDeck );
        m_LRuleDrag.Add(m_RuleDeckToAdd   );
        m_LRuleDrag.Add(m_RuleKill1 );
        m_LRuleDrag.Add(m_RuleDeckToDiv    );
        m_LRuleDrag.Add(m_RuleDeckToMult    );
        m_LRuleDrag.Add(m_RuleDeckToBubble );
        m_LRuleDrag.Add(m_RuleAppears1 );
        m_LRuleDrag.Add(m_RuleChangeSide  );
        // Rules created inline like these have no field, so they can only be reached through the
        // rule lists.
        m_LRuleDrag.Add(new RlRuleXMinusX() );//ici upgrade les regles recu
        m_LRuleDrag.Add(new RlRuleXDivX() );//ici upgrade les regles recu
        m_LRuleDrag.Add(new RlRuleNMultN() );//ici upgrade les regles recu
        m_LRuleDrag.Add(m_RuleNAddN);//decompo a UqN
        m_LRuleDrag.Add(m_RuleNXAddNX);//decompo a UqN
        m_LRuleDrag.Add(m_RuleCreateAOnA);//decompo en trash et uq
        m_LRuleDrag.Add(m_RuleMoveInMult);//decompo UqN et UqN
        m_LRuleDrag.Add(m_RuleMoveInAdd);//decompo UqN and UqN
        m_LRuleDrag.Add(m_RuleFacto  );
        m_LRuleDrag.Add(new RlRuleDistribute3()  );
        m_LRuleDrag.Add(new RlRuleMoveToBubble() );
        m_LRuleDrag.Add(new RlRuleMoveInBoard() );
    }
//****************************************************************************
// API
//****************************************************************************
    public override void Start()
    {
        // Does not call the base Start, so the deck is shown rather than hidden.
        MthLevelInst.m_Instance.m_DeckIsVisible=true;
    }
//****************************************************************************
    public override  bool IsTurnInDeckActive()
    {
        // Turn-in-deck availability follows only whether m_RuleTurnInDeck is active.
        return( m_RuleTurnInDeck.IsActive() );
    }
//****************************************************************************
    public override void UpdateWaiting()
    {
        // timer to show an aura around card waiting to go to make more visible and find
        m_RuleDeckToAdd.UpdateDeckCardWantsToGo();
        // Only the add, divide and multiply deck rules get this per-tick hint update.
        m_RuleDeckToDiv.UpdateDeckCardWantsToGo();
        m_RuleDeckToMult.UpdateDeckCardWantsToGo();
    }

    public override void Update()
    {
        // turns card dragging off while the factorization slot is shown

        if( m_RuleFacto.m_ActionShowSlot!= null )
        {
            // When the slot appears, the handler is cleared once. When the slot disappears, it is
            // set back to RlRuleMgr.m_Inst.UpdateDragCard once, and frames with no change make no
            // call.
            if( !m_UpDrag )
            {
                m_UpDrag = true;
                RlRuleMgr.SetUpCardDrag(null);
            }
        }
        else if( m_UpDrag)
        {
            m_UpDrag = false;
            RlRuleMgr.SetUpCardDrag( RlRuleMgr.m_Inst.UpdateDragCard );
        }
    }
//****************************************************************************

}
