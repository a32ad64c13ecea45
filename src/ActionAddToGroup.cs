/*
 * Adds the action's card to its card group with the given positive flag, in one step: DoAction
 * returns false after its first call, so the action ends at once.
 */
using UnityEngine;

public class ActionAddToGroup : ActionCardBase
{
  public MthCardGroupBase m_Group;
  public bool m_IsPositiv = true;

  public ActionAddToGroup(MthCardBase _Card,bool _IsPositiv,MthCardGroupBase _Group)
  {
    SetCard(_Card);
    m_IsPositiv = _IsPositiv;
    m_Group = _Group;
  }

  public override void StartAction()
  {
  }
  void AddToSide(MthCardBase _Card,MthCardBase _Side)
  {
    if (_Side is MthCardGroupAdd)
    {
      MthCardGroupAdd aAdd = (MthCardGroupAdd)_Side;
      aAdd.Add(_Card);
      _Card.m_WG2 = _Card.m_WL2;
    }
  }
  public override bool DoAction()
  {
    m_Group.Add(m_Card, m_IsPositiv, false);
    return false;
  }
}
