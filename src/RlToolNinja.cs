/*
 * Tool that only loads its ninja textures; it registers no rules, so ComputeAvailability leaves it
 * unavailable.
 */
using UnityEngine;

//****************************************************************************
// Imperatif constructeur
//****************************************************************************
public class RlToolNinja : RlToolBase
{
    public RlRuleDeckToAdd m_RuleNinja;

//****************************************************************************
    public RlToolNinja()
    {
        m_TexOn = Resources.Load( "Images/Fx/Tools/ToolNinjaOn" ) as Texture2D;
        m_TexOff= Resources.Load( "Images/Fx/Tools/ToolNinjaOff") as Texture2D;
    }
//****************************************************************************
}
