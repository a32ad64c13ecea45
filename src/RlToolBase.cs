/*
 * Base class for toolbar tools. A tool holds on and off textures, the button rect that RlToolMgr
 * assigns, and the rules it offers, grouped into separate lists for click, long click, double
 * click and drag. Enabling, disabling and availability work across those four lists. A tool counts
 * as available when at least one of its rules reports active. Subclasses override Start and the
 * draw and update hooks, while RlToolMgr decides which tool is current and where each button is
 * placed.
 */
using UnityEngine;
using System.Collections.Generic;

//****************************************************************************
// Imperatif constructeur
//****************************************************************************
public class RlToolBase
{
    protected Texture2D m_TexOn;
    protected Texture2D m_TexOff;

    public bool m_IsCurrentTool;
    public bool m_IsAvailable = true;

    public Rect m_Where = new Rect();
    
    public List<RlRuleBase> m_LRuleClic		= new List<RlRuleBase>();
    public List<RlRuleBase> m_LRuleLongClic	= new List<RlRuleBase>();
    public List<RlRuleBase> m_LRuleDoubleClic= new List<RlRuleBase>();
    public List<RlRuleBase> m_LRuleDrag    	= new List<RlRuleBase>();
    public List<RlRuleBase> m_LRules			= new List<RlRuleBase>();
    
//****************************************************************************
// API
//****************************************************************************
    public virtual void Start()
    {
        // Entering a tool hides the deck by default; RlToolNormal overrides Start to show it
        // instead.
        MthLevelInst.m_Instance.m_DeckIsVisible = false;
    }
//****************************************************************************
    public virtual void GUIDrawButton( Rect _where , bool _IsOn  )
    {
        if( _IsOn )
        {
            GUI.DrawTexture( GUIUtil.AdaptToScreenR(_where,false)  , m_TexOn ) ;
        }
        else
        {
            GUI.DrawTexture( GUIUtil.AdaptToScreenR(_where,false)  , m_TexOff ) ;
        }

    }
//****************************************************************************
    public virtual void GUIDraw()
    {
    }
//****************************************************************************
    public virtual bool IsTurnInDeckActive()
    {
        return false;
    }
//****************************************************************************
    public virtual void UpdateWaiting()
    { }
//****************************************************************************
    public virtual void Update()
    {
    }
//****************************************************************************
    //Returns the LRules inside the separated l_rules
    public List<RlRuleBase> GetAllRules()
    {
        return CollectionsUtil.AddLists(m_LRuleClic, m_LRuleLongClic, m_LRuleDoubleClic, m_LRuleDrag);
    }
 //****************************************************************************
    //Disables a set of rules
    private void DisableAll_LL( List<RlRuleBase> _LRule )
    {
        for( int i = 0 ; i < _LRule.Count ; i++ )
        {
            _LRule[i].m_IsActive = false;
        }
    }
//****************************************************************************
    //Enables a set of rules
    private void EnableAll_LL( List<RlRuleBase> _LRule )
    {
        for( int i = 0 ; i < _LRule.Count; i++ )
        {
            _LRule[i].m_IsActive = true;
        }
    }
//****************************************************************************
    // Disable all rules
    public virtual  void DisableAll()
    {
        // Unlike ComputeAvailability, this forces the tool unavailable without consulting any
        // rule.
        m_IsAvailable=false;
        DisableAll_LL( m_LRuleClic      );
        DisableAll_LL( m_LRuleDoubleClic);
        DisableAll_LL( m_LRuleLongClic  );
        DisableAll_LL( m_LRuleDrag      );
    }
//****************************************************************************
    // Enable all rules
    public virtual void EnableAll()
    {
        m_IsAvailable=true;
        EnableAll_LL( m_LRuleClic       );
        EnableAll_LL( m_LRuleDoubleClic );
        EnableAll_LL( m_LRuleLongClic   );
        EnableAll_LL( m_LRuleDrag       );
    }
//****************************************************************************
    // Check if the tool is available by looking if one rule is available in this tool
    private void ComputeAvailability_LL( List<RlRuleBase> _LRule )
    {
        // Stops at the first active rule. This helper only ever sets availability to true, so the
        // caller must reset it to false first.
        for( int i = 0 ; i < _LRule.Count ; i ++ )
        {
            if( _LRule[i].IsActive()==true )
            {
                m_IsAvailable=true;
                return;
            }
        }
    }
//****************************************************************************
    public virtual void ComputeAvailability()
    {
        // Reset first, then any list can raise it. For example, if only a drag rule is active, the
        // first three lists leave it false and the drag list sets it true.
        m_IsAvailable=false;
        ComputeAvailability_LL( m_LRuleClic       );
        ComputeAvailability_LL( m_LRuleDoubleClic );
        ComputeAvailability_LL( m_LRuleLongClic   );
        ComputeAvailability_LL( m_LRuleDrag       );
    }
//****************************************************************************
}
