using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// A rule of play the toolbar switches on and off.
/// </summary>
public class RlRuleBase
{
	public static bool m_ForceActivation = false;

	/// <summary>
	/// The name the levels give it: its class name less "RlRule".
	/// </summary>
	public string m_Name;
	public bool m_IsActive = false;

	public RlRuleBase()
	{
		m_Name = GetType().Name.Substring("RlRule".Length);
	}

	public bool IsActive()
	{
		return m_IsActive;
	}

	/// <summary>
	/// Changes the equation into an equal one for a gesture that starts on _Card and ends on
	/// _Target (a card, a side of the equation, or null when it ends where it started or on
	/// nothing); false, with the equation unchanged, when the rule does not apply.
	/// </summary>
	public virtual bool Execute(MthCardBase _Card, MthCardBase _Target)
	{
		return false;
	}

//****************************************************************************
// What the rules ask of the cards
//****************************************************************************
	/// <summary>
	/// The element of its group that holds _Card; null when it is in no group.
	/// </summary>
	protected static MthCardGroupBase.EqtGroupElt EltOf(MthCardBase _Card)
	{
		MthCardGroupBase aGroup = _Card == null ? null : _Card.m_Parent as MthCardGroupBase;
		return aGroup == null ? null : aGroup.m_LEqtGroupElt.Find(e => e.m_Value == _Card);
	}

	/// <summary>
	/// True for a number card, whose value is then in _Value.
	/// </summary>
	protected static bool IsNumber(MthCardBase _Card, out float _Value)
	{
		_Value = 0f;
		return _Card is MthCardEltNum && float.TryParse(((MthCardEltNum)_Card).m_StrValue, NumberStyles.Float, CultureInfo.InvariantCulture, out _Value);
	}

	/// <summary>
	/// Takes _Card out of its group; a sum left empty holds a 0.
	/// </summary>
	protected static void Remove(MthCardBase _Card)
	{
		MthCardGroupBase aGroup = (MthCardGroupBase)_Card.m_Parent;
		aGroup.m_LEqtGroupElt.Remove(EltOf(_Card));
		_Card.m_Parent = null;
		if (aGroup.m_LEqtGroupElt.Count == 0)
		{
			aGroup.Add(new MthCardEltNum(0f, RlRuleMgr.PreferedCardType), true, false);
		}
	}

	/// <summary>
	/// _New takes the place of _Card in its group, with that sign.
	/// </summary>
	protected static void Replace(MthCardBase _Card, MthCardBase _New, bool _IsPositiv)
	{
		MthCardGroupBase.EqtGroupElt aElt = EltOf(_Card);
		aElt.m_Value = _New;
		aElt.m_IsPositiv = _IsPositiv;
		_New.m_Parent = _Card.m_Parent;
		_Card.m_Parent = null;
	}

	/// <summary>
	/// The element moves to place _Idx of its group.
	/// </summary>
	protected static void MoveElt(MthCardGroupBase.EqtGroupElt _Elt, int _Idx)
	{
		List<MthCardGroupBase.EqtGroupElt> aLElt = ((MthCardGroupBase)_Elt.m_Value.m_Parent).m_LEqtGroupElt;
		aLElt.Remove(_Elt);
		aLElt.Insert(System.Math.Min(_Idx, aLElt.Count), _Elt);
	}

	/// <summary>
	/// _Card joins _Group with that sign, as the game adds a card to a group.
	/// </summary>
	protected static void AddToGroup(MthCardBase _Card, bool _IsPositiv, MthCardGroupBase _Group)
	{
		ActionAddToGroup aAction = new ActionAddToGroup(_Card, _IsPositiv, _Group);
		aAction.StartAction();
		aAction.DoAction();
	}
}
