using System.Collections.Generic;

//****************************************************************************
// What the rules ask of the level being played: its equation, its x cards,
// which side a card is on, whether it is won
//****************************************************************************
public class MthLevelFunc
{
	public static MthCardLine GetEqtLine()
	{
		return MthLevelInst.m_Instance.GetEqtLine();
	}

	public static List<MthCardBase> FindAllX()
	{
		List<MthCardBase> aLCard = new List<MthCardBase>();
		GetEqtLine().CountCard(aLCard, VfFunc.X_CARD, true);
		return aLCard;
	}

	public static bool CardIsOnLeftBoard(MthCardBase _Card)
	{
		return SideOf(_Card) == GetEqtLine().m_LeftSide;
	}

	/// <summary>
	/// The side of the equation _Card is on, or _Card itself when it is a side; null for a card out
	/// of the equation.
	/// </summary>
	public static MthCardGroupBase SideOf(MthCardBase _Card)
	{
		while (_Card != null && _Card.m_Parent != null && !(_Card.m_Parent is MthCardLine))
		{
			_Card = _Card.m_Parent;
		}
		return _Card == null || _Card.m_Parent == null ? null : _Card as MthCardGroupBase;
	}

	/// <summary>
	/// Won once x stands alone and positive on one side, and the other side holds no x.
	/// </summary>
	public static bool IsWon()
	{
		MthCardLine aLine = GetEqtLine();
		return (IsXAlone(aLine.m_LeftSide) && !HasX(aLine.m_RightSide)) || (IsXAlone(aLine.m_RightSide) && !HasX(aLine.m_LeftSide));
	}

	static bool IsXAlone(MthCardBase _Side)
	{
		MthCardGroupBase aGroup = _Side as MthCardGroupBase;
		if (aGroup == null || aGroup.m_LEqtGroupElt.Count != 1 || !aGroup.m_LEqtGroupElt[0].m_IsPositiv)
		{
			return false;
		}
		MthCardEltStr aCard = aGroup.m_LEqtGroupElt[0].m_Value as MthCardEltStr;
		return aCard != null && aCard.m_StrValue == VfFunc.X_CARD.m_StrValue;
	}

	static bool HasX(MthCardBase _Side)
	{
		List<MthCardBase> aLCard = new List<MthCardBase>();
		_Side.CountCard(aLCard, VfFunc.X_CARD, true);
		return aLCard.Count > 0;
	}
}
