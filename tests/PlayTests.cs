/*
 * Plays levels of the MathPlay scene through simulated clicks, drags and keys, and checks the
 * equation text, the moves, the stars, the timer gauge and the leave dialog. StartLevel picks a
 * chapter and a level id, loads the scene, waits two frames and returns the running scene as
 * ScPlayHelp. Equation prints the current line as "(left)=(right)". Click points are box centres
 * taken from the Shows lines: the x box at (292, 250, 80x80) has its centre at (332, 290).
 */
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	/// <summary>The play scene on a level of a chapter, as a menu starts it.</summary>
	private static ScPlayHelp StartLevel(int _Chapter = 0, string _LevelId = "00")
	{
		MthChapterMgr.StartChapter(_Chapter);
		ScInfoMgr.m_LevelToLoad = _LevelId;
		Engine.LoadScene("MathPlay");
		// The two frames let the scene start and build the level before m_CurrentScene is read.
		Engine.Frames(2);
		return (ScPlayHelp)ScPlayBase.m_CurrentScene;
	}

	private static string Equation()
	{
		return MthLevelFunc.GetEqtLine().Print();
	}

	/// <summary>A double tap: two clicks, the second within the double tap's delay.</summary>
	private static void DoubleClick(float _X, float _Y)
	{
		Click(_X, _Y);
		Click(_X, _Y);
		// The ten frames give the double-tap action time to finish before the equation is read.
		Engine.Frames(10);
	}

	[Fact]
	public void TheFirstLevelLoadsWithItsSignedEquationAndXBox()
	{
		StartLevel();
		// Boxes are 80 wide and signs 40 wide, so items sit 120 pixels apart: x at 292, "+" at
		// 372, the next box at 412, "-" at 492 and "=" at 612.
		Assert.True(Shows("box \"x\" (292, 250, 80x80)"));
		Assert.True(Shows("label \"+\" (372, 250, 40x80)"));
		Assert.True(Shows("label \"-\" (492, 250, 40x80)"));
		Assert.True(Shows("label \"=\" (612, 250, 40x80)"));
		Assert.True(Shows("box \"3\""));
		Assert.True(Shows("texture chain01"));
		Assert.True(Shows("texture FxBox"));
		Assert.False(Shows("texture ToolCreateCard"));
		// Pressing R makes a halo texture appear.
		Key(KeyCode.R);
		Assert.True(Shows("texture haloN"));
	}

	[Fact]
	public void TheFirstLevelIsWonByHandInItsBestMoves()
	{
		ScPlayHelp aPlay = StartLevel();
		// Level 0 starts as (x+1-1)=(3), as the drop test further down shows. Dragging the -1 box
		// (centre 532+40=572) onto the +1 turns them into +0, and clicking the 0 removes it.
		Drag(572, 290, 452, 350);
		Assert.Equal("(x+0)=(3)", Equation());
		Click(512, 290);
		Engine.Frames(10);
		Assert.Equal("(x)=(3)", Equation());
		Assert.Equal(MthLevelInst.State.Won, aPlay.m_LvlInstance.m_State);
		// Two moves equal the level's best move count, which earns three stars.
		Assert.Equal(aPlay.m_LvlInstance.m_Pto.m_NbMoveBest, aPlay.m_LvlInstance.m_NbMove);
		Assert.Equal(3, aPlay.m_LvlResult.m_NbStar);
	}

	[Fact]
	public void ATermMovesInItsSumThenChangesSide()
	{
		ScPlayHelp aPlay = StartLevel(1);
		// The first drag reorders a term inside its own sum. The second carries the +2 past "=",
		// where it becomes -2 on the right, which leaves x alone and wins the level.
		Drag(512, 290, 392, 350);
		Assert.Equal("(x+2)=(4)", Equation());
		Drag(512, 290, 632, 350);
		Assert.Equal("(x)=(4-2)", Equation());
		Assert.Equal(MthLevelInst.State.Won, aPlay.m_LvlInstance.m_State);
	}

	[Fact]
	public void ACardOfTheCreateCardRowGoesOnBothSidesAndADoubleTapTakesItOff()
	{
		// Clicking the create-card tool turns it on and hides the deck. Dragging a card into the
		// equation adds +4 to both sides, and the tool then falls back to the normal one.
		ScPlayHelp aPlay = StartLevel(1, "20");
		Assert.True(Shows("texture ToolCreateCardOff"));
		Click(56, 650);
		Engine.Frames(10);
		Assert.True(Shows("texture ToolCreateCardOn"));
		Assert.False(aPlay.m_LvlInstance.m_DeckIsVisible);
		Drag(50, 568, 400, 350);
		Assert.Equal("(x+4+4)=(8+4)", Equation());
		Assert.Same(aPlay.m_ToolMgr.m_ToolNormal, aPlay.m_ToolMgr.m_CurrentTool);

		// A double tap on the added 4 removes it from both sides and counts as the second move.
		DoubleClick(512, 290);
		Assert.Equal("(x+4)=(8)", Equation());
		Assert.Equal(2, aPlay.m_LvlInstance.m_NbMove);
	}

	[Fact]
	public void ADoubleTapSplitsANumber()
	{
		// On chapter 5 a double tap on the number at x 392 (centre 352+40) splits it into the sum
		// 5+1.
		StartLevel(5);
		DoubleClick(392, 290);
		Assert.Equal("(5+1)=(x+5)", Equation());
	}

	[Fact]
	public void ADropNoRuleTakesLeavesTheEquationAndTheMoves()
	{
		ScPlayHelp aPlay = StartLevel();
		// Moving by hand across separate frames shows the box following the pointer 100 pixels
		// down mid-drag, then returning to y 250 on release when no rule accepts the drop.
		Engine.SetMouse(332, 290);
		Engine.SetButton(true);
		Engine.Frames(2);
		Engine.SetMouse(332, 450);
		Engine.Frames(2);
		Assert.True(Shows("box \"x\" (292, 350, 80x80)"));
		Engine.SetButton(false);
		Engine.Frames(2);
		Assert.True(Shows("box \"x\" (292, 250, 80x80)"));

		// Dropping the +1 box beyond "=" is refused as well: the equation is unchanged and the
		// move count stays 0.
		Drag(452, 290, 692, 350);
		Assert.Equal("(x+1-1)=(3)", Equation());
		Assert.Equal(0, aPlay.m_LvlInstance.m_NbMove);
	}

	[Fact]
	public void TheGaugeEmptiesWithTheTimer()
	{
		ScPlayHelp aPlay = StartLevel();
		Engine.Frames(100);
		// After 100 frames the gauge should report about 0.8 remaining, checked to one decimal
		// place, and its middle texture is drawn from x 931.
		Assert.Equal(0.8f, aPlay.m_Timer.m_PercentRemaining, 1);
		Assert.Contains(Engine.ScreenLines(), l => l.StartsWith("guitexture JaugeMiddle JaugeMiddle (931, 19"));
	}

	[Fact]
	public void LeavingALevelAsksFirst()
	{
		ScPlayHelp aPlay = StartLevel();
		// Escape opens a confirm dialog and puts the level in ActionRunning. One button resumes
		// Playing. The other asks for the chapter menu and must release the input block.
		Key(KeyCode.Escape);
		Assert.True(Shows("label \"Leave this level?\""));
		Assert.Equal(MthLevelInst.State.ActionRunning, aPlay.m_LvlInstance.m_State);
		Click(608, 421);
		Engine.Frames(2);
		Assert.False(Shows("label \"Leave this level?\""));
		Assert.Equal(MthLevelInst.State.Playing, aPlay.m_LvlInstance.m_State);

		Key(KeyCode.Escape);
		Click(416, 421);
		Assert.Equal("ScMenuChap", SceneAskedFor());
		Assert.False(MouseUtil.m_InputBlocked);
	}

	[Fact]
	public void ALevelIsWonOnceXStandsAloneAndPositive()
	{
		StartLevel();
		MthLevelInst aLevel = MthLevelInst.m_Instance;
		// Each line pairs with the expected IsWon result. x alone on either side wins. -x, x on
		// both sides, or x with a term next to it does not.
		string[] aLines = { "x=2", "3=x", "-x=2", "x=2+x", "x+1=3" };
		bool[] aWon = { true, true, false, false, false };
		for (int i = 0; i < aLines.Length; i++)
		{
			aLevel.SetEqtLine(aLevel.m_Pto.ParseLine(aLines[i]));
			Assert.Equal(aWon[i], MthLevelFunc.IsWon());
		}
	}
}
