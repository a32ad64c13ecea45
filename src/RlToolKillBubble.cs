/*
 * Tool whose single RlRuleKillBubble2 handles both click and double click. Its availability
 * follows that rule's active state, and starting it hides the deck through the base Start.
 */
using UnityEngine;

//****************************************************************************
// Imperatif constructeur
//****************************************************************************
public class RlToolKillBubble : RlToolBase
{
    public RlRuleKillBubble2 m_RuleKillBubble= new RlRuleKillBubble2();

//****************************************************************************
// Constructor
//****************************************************************************
    public RlToolKillBubble()
    {
        m_TexOn = Resources.Load( "Images/Fx/Tools/ToolPinOn" ) as Texture2D;
        m_TexOff= Resources.Load( "Images/Fx/Tools/ToolPinOff") as Texture2D;

        // The same rule instance appears in two lists, so base enable and disable set it twice and
        // either list's availability check finds it.
        m_LRuleClic.Add( m_RuleKillBubble );
        m_LRuleDoubleClic.Add( m_RuleKillBubble );
    }
//****************************************************************************
// API
//****************************************************************************
    public override void Start()
    {
        base.Start();
    }
//****************************************************************************
    public override void GUIDraw(  )
    {
    }
//****************************************************************************
    public override  void DisableAll()
    {
        base.DisableAll();
        m_RuleKillBubble.m_IsActive=false;
    }
//****************************************************************************
    public override void ComputeAvailability()
    {
        base.ComputeAvailability();
        if( m_RuleKillBubble.IsActive() )
        {
            m_IsAvailable=true;
        }
    }
//****************************************************************************
}
