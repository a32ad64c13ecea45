/// <summary>
/// The result of the level just won: its stars and how its moves compare with the best solution.
/// </summary>
public class MthLevelResult
{
	public static MthLevelResult m_Inst = null;

	public int m_NbStar = 0;
	public int m_NbMove = 0;
	public int m_NbMoveBest = 0;

	public MthLevelResult()
	{
		m_Inst = this;
	}

	public bool HadNoUselessMoves()
	{
		return m_NbMove <= m_NbMoveBest;
	}

	public bool BetterThanBestSolution()
	{
		return m_NbMove < m_NbMoveBest;
	}
}

/// <summary>
/// A level's result as the stars count it: one for winning, one for leaving the side facing x as
/// simple as the best solution does, one for taking no more moves than it.
/// </summary>
public class MelmezaLevelResult : MthLevelResult
{
	bool m_FullySimplified;

	public void Compute(MthLevelInst _Level)
	{
		m_NbMove = _Level.m_NbMove;
		m_NbMoveBest = _Level.m_Pto.m_NbMoveBest;
		MthCardLine aLine = _Level.GetEqtLine();
		MthCardBase aOther = MthLevelFunc.CardIsOnLeftBoard(MthLevelFunc.FindAllX()[0]) ? aLine.m_RightSide : aLine.m_LeftSide;
		m_FullySimplified = aOther.CountElt() <= (_Level.m_Pto.m_BestSolution == null ? 1 : _Level.m_Pto.m_BestSolution.CountElt());
		m_NbStar = 1 + (m_FullySimplified ? 1 : 0) + (HadNoUselessMoves() ? 1 : 0);
	}

	public bool WasFullySimplified()
	{
		return m_FullySimplified;
	}
}
