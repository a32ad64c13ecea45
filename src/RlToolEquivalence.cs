/*
 * Tool that only loads its equivalence textures; it registers no rules, so ComputeAvailability
 * leaves it unavailable.
 */
using UnityEngine;

//****************************************************************************
// Imperatif constructeur
//****************************************************************************
public class RlToolEquivalence : RlToolBase
{
    public RlRuleDeckToAdd m_RuleEquivalence;

//****************************************************************************
    public RlToolEquivalence()
    {
        m_TexOn = Resources.Load( "Images/Fx/Tools/ToolEquivalenceOn" ) as Texture2D;
        m_TexOff= Resources.Load( "Images/Fx/Tools/ToolEquivalenceOff") as Texture2D;
    }
//****************************************************************************
}
