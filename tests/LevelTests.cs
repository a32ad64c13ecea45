/*
 * Reads the chapter list and a chapter's levels, parses equation text into card lines and checks
 * the level ids each game's layout gives. StartChapter clears the chapter bank before reading it,
 * so every test starts from the same list, then starts the chapter and hands its prototype to the
 * level bank.
 */
using System;
using Xunit;

public class LevelTests : GameTest
{
	private static MthChapterPto StartChapter(int _Id)
	{
		MthChapterBk.GetInstance().ClearChapterList();
		MthChapterBk.GetInstance().Start();
		MthChapterMgr.StartChapter(_Id);
		MthLevelBk.GetInstance().StartChapter(MthChapterMgr.m_ChapterCurrent.m_Pto);
		return MthChapterMgr.m_ChapterCurrent.m_Pto;
	}

	[Fact]
	public void AChapterListIsReadAndAChapterStarted()
	{
		// Chapter ids count from 0 and the names count from 1, so id 3 reads Chapter4 and Fond4.
		MthChapterPto aPto = StartChapter(3);
		Assert.Equal(10, MthChapterBk.GetInstance().GetNbChapter());
		Assert.Equal(3, MthChapterMgr.m_ChapterCurrentID);
		Assert.Equal("Chapter4", aPto.m_CurrentFile);
		Assert.Equal("Fond4", aPto.m_BackgroundImage);
		Assert.Equal(9, aPto.m_NbStarMax);
		Assert.Equal(3, MthLevelBk.GetNbLevel());
		Assert.Equal("20", MthLevelBk.GetInstance().FindLevelId(2));
		Assert.Equal(-1, MthLevelBk.GetInstance().FindLevelIdx("99"));

		PlPlayerMgr.CreatePlayer("Ann", 3);
		PlPlayerMgr.SetCurrentLevelDesign();
		PlPlayerMgr.m_CurrentPlayer.GetOrCreateLevelStatus(3, "10").SetWon(2);
		Assert.Equal(2, MthLevelBk.GetNbrStarsWonInCurrentChapter());
	}

	[Fact]
	public void ALevelIsBuiltFromItsConfig()
	{
		StartChapter(0);
		MthLevelPto aLevel = MthLevelBk.GetInstance().LoadLevelById("20");
		// Print puts each side in brackets, so x+3=7 comes back as (x+3)=(7), with three elements.
		Assert.Equal("(x+3)=(7)", aLevel.m_EqtLine.Print());
		Assert.Equal(MthCardPto.CardType.X, ((MthCardEltStr)((MthCardGroupAdd)aLevel.m_EqtLine.m_LeftSide).m_LEqtGroupElt[0].m_Value).m_Pto.m_CardType);
		Assert.Equal(3, aLevel.m_EqtLine.CountElt());
		Assert.Equal("(4)", aLevel.m_BestSolution.Print());
		Assert.Equal(new[] { "Drag C1 L", "Drag R1 R0", "Drag L2 L1", "Clic L1" }, aLevel.m_LSolutionStr);
		Assert.Equal(4, aLevel.m_NbMoveBest);
		Assert.Equal("CreateCard", aLevel.m_LRule[0].m_Name);
		Assert.Equal(new[] { "3", "-3" }, aLevel.m_LDeckCardStr);
		// Passing false loads the level without its equation line.
		Assert.Null(MthLevelBk.GetInstance().LoadLevelById("10", false).m_EqtLine);
	}

	[Fact]
	public void EquationsKeepTheirBracketsProductsAndSigns()
	{
		MthLevelPto aPto = new MthLevelPto();
		MthCardLine aLine = aPto.ParseLine("2*(x+1)-3/y=7");
		Assert.Equal("(2*(x+1)-3/y)=(7)", aLine.Print());
		Assert.Equal(6, aLine.CountElt());
		MthCardLine aCopy = (MthCardLine)aLine.Clone();
		((MthCardGroupAdd)aCopy.m_RightSide).Add(new MthCardEltStr("b", MthCardPto.CardType.Transparent));
		// Adding to the clone's right side leaves the original at (7), so Clone copies the inner
		// groups as well.
		Assert.Equal("(7)", aLine.m_RightSide.Print());
		// Text without '=', or with an operator that lacks its operand, is rejected.
		Assert.Throws<FormatException>(() => aPto.ParseLine("x+1"));
		Assert.Throws<FormatException>(() => aPto.ParseLine("x+=1"));
	}

	[Fact]
	public void TheEditorPrototypeHoldsItsEquationDeckAndRules()
	{
		MthCardBk.Start();
		MthLevelPto aProto = MthLevelEditor.CreateEditorProto();
		Assert.Equal("Editor", aProto.m_FullName);
		Assert.Equal("(8+b)", aProto.m_EqtLine.m_RightSide.Print());
		Assert.Equal(4, aProto.m_EqtLine.CountElt());
		Assert.Equal(8, aProto.m_LDeckCardStr.Count);
		Assert.Contains(aProto.m_LRule, r => r.m_Name == "NAddN" && r.m_Enabled);
	}

	[Fact]
	public void TheOpeningGameRenumbersLongLevelIdsIntoSevenColumns()
	{
		PrefMgr.ToggleLevelDesign();
		PrefMgr.ToggleLevelDesign();
		StartChapter(0);
		// The opening game lays out its levels in seven columns and the first has two sublevels,
		// so index 1 is 01 and index 7 reaches 60, the seventh column.
		Assert.Equal(7, MthLevelBk.GetNbLevel());
		Assert.Equal(2, MthLevelBk.GetNbSubLevel(0));
		Assert.Equal("01", MthLevelBk.GetInstance().FindLevelId(1));
		Assert.Equal("60", MthLevelBk.GetInstance().FindLevelId(7));

		PrefMgr.SetGame(PrefMgr.Game.Dream);
		StartChapter(0);
		Assert.Equal("102", MthLevelBk.GetInstance().FindLevelId(1));
	}
}
