/*
 * Tool that only loads its power textures; it registers no rules, so ComputeAvailability leaves it
 * unavailable.
 */
using UnityEngine;

//****************************************************************************
// Imperatif constructeur
//****************************************************************************
public class RlToolPower : RlToolBase
{
    public RlRuleDeckToAdd m_RulePower;

//****************************************************************************
    public RlToolPower()
    {
        m_TexOn = Resources.Load( "Images/Fx/Tools/ToolPowerOn" ) as Texture2D;
        m_TexOff= Resources.Load( "Images/Fx/Tools/ToolPowerOff") as Texture2D;
    }
//****************************************************************************
}
