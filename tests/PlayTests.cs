using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	private static ScPlayHelp StartLevel()
	{
		Engine.LoadScene("MathPlay");
		Engine.Frames(2);
		return (ScPlayHelp)ScPlayBase.m_CurrentScene;
	}

	[Fact]
	public void TheFirstLevelLoadsWithItsEquationDeckToolbarAndXBox()
	{
		ScPlayHelp aPlay = StartLevel();
		Assert.Equal("00", aPlay.m_CurrentLevelStringId);
		Assert.True(Shows("box \"x\" (372, 250, 80x80)"));
		Assert.True(Shows("label \"=\""));
		Assert.True(Shows("box \"3\""));
		Assert.True(Shows("box \"1\" (341, 608, 80x80)"));
		Assert.True(Shows("texture ToolCreateCardOff"));
		Assert.True(Shows("texture chain01"));
		Assert.True(Shows("texture FxBox"));
		Key(KeyCode.R);
		Assert.True(Shows("texture haloN"));
	}

	[Fact]
	public void TheToolbarSwitchesToolsAndShowsOnlyWhenThereIsAChoice()
	{
		ScPlayHelp aPlay = StartLevel();
		Click(56, 650);
		Engine.Frames(10);
		Assert.True(Shows("texture ToolCreateCardOn"));
		Assert.False(aPlay.m_LvlInstance.m_DeckIsVisible);

		RlRuleMgr.m_Inst.SetRuleAttribute("CreateCard", false, false);
		Engine.Frames(1);
		Assert.False(Shows("texture ToolCreateCard"));
	}

	[Fact]
	public void ADraggedCardFollowsThePointerAndGoesBackWhenDropped()
	{
		StartLevel();
		Engine.SetMouse(412, 290);
		Engine.SetButton(true);
		Engine.Frames(2);
		Engine.SetMouse(412, 450);
		Engine.Frames(2);
		Assert.True(Shows("box \"x\" (372, 350, 80x80)"));
		Engine.SetButton(false);
		Engine.Frames(2);
		Assert.True(Shows("box \"x\" (372, 250, 80x80)"));
	}

	[Fact]
	public void TheGaugeEmptiesWithTheTimer()
	{
		ScPlayHelp aPlay = StartLevel();
		Engine.Frames(100);
		Assert.Equal(0.8f, aPlay.m_Timer.m_PercentRemaining, 1);
		Assert.Contains(Engine.ScreenLines(), l => l.StartsWith("guitexture JaugeMiddle JaugeMiddle (931, 19"));
	}

	[Fact]
	public void LeavingALevelAsksFirst()
	{
		ScPlayHelp aPlay = StartLevel();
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
		string[] aLines = { "x=2", "3=x", "-x=2", "x=2+x", "x+1=3" };
		bool[] aWon = { true, true, false, false, false };
		for (int i = 0; i < aLines.Length; i++)
		{
			aLevel.SetEqtLine(aLevel.m_Pto.ParseLine(aLines[i]));
			Assert.Equal(aWon[i], MthLevelFunc.IsWon());
		}
	}
}
