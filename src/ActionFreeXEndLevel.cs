/*
 * End-of-level card action. In the Dream game the constructor replaces both the card's texture and
 * its Pto image with happySquirrel. DoAction ends and returns false whenever m_DoAction is false,
 * which StartAction sets.
 */
using UnityEngine;
/*
 * 
 * Action to display a xLevel is finish
 * 
 */
public class ActionFreeXEndLevel : ActionCardBase
{
    public bool			m_DoAction;
    ActionCardFadeTex 	m_ActFade;
	
	public ActionFreeXEndLevel (MthCardBase _card)
	{
		SetCard(_card);

		if(PrefMgr.m_Game == PrefMgr.Game.Dream)
		{
			((MthCardEltStr)m_Card).m_Tex = Resources.Load("Images/Cartes/happySquirrel") as Texture2D;
			((MthCardEltStr)m_Card).m_Pto.m_TexIma = Resources.Load("Images/Cartes/happySquirrel") as Texture2D;
		}
	}
	
	public override void StartAction()
	{
        m_DoAction = false;
	}
	
	public override bool DoAction()
	{
        if (!m_DoAction) { EndAction(); return false; }
        if (!m_ActFade.DoAction()) m_DoAction = false;
        return true;
	}

    public override void EndAction()
    {
        
    }
}
