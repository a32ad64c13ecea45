using UnityEngine;
using Xunit;

public class WinTests : GameTest
{
	/// <summary>Plays the level's recorded solution through the play scene, to its win window.</summary>
	private static ScPlayHelp PlayThrough(string _LevelId)
	{
		// The level id is set before the scene loads, so the new play scene starts on that level.
		ScInfoMgr.m_LevelToLoad = _LevelId;
		Engine.LoadScene("MathPlay");
		Engine.Frames(2);
		// The cast fails unless the scene loaded two frames earlier is a ScPlayHelp.
		ScPlayHelp aPlay = (ScPlayHelp)ScPlayBase.m_CurrentScene;
		aPlay.PlaySolution();
		// The tests rely on this fixed budget of 150 frames; a longer solution would leave the
		// assertions looking at an unfinished level.
		Engine.Frames(150);
		return aPlay;
	}

	[Fact]
	public void ALevelsSolutionPlaysToItsWinWindowAndTheProgressIsSaved()
	{
		ScPlayHelp aPlay = PlayThrough("00");
		Assert.Equal(MthLevelInst.State.Won, aPlay.m_LvlInstance.m_State);
		Assert.Equal("(x)=(3)", MthLevelFunc.GetEqtLine().Print());
		Assert.True(Shows("guitexture Medal3 "));
		// Three star textures are expected here, which matches the CountResult of 3 checked in the
		// saved data.
		Assert.Equal(3, Engine.ScreenLines().FindAll(l => l.StartsWith("guitexture EtoileM3_")).Count);

		// A fresh status object reads the avatar's file, so these checks test what was saved
		// rather than the live player state.
		PlPlayerStatus aSaved = new PlPlayerStatus();
		aSaved.SetCurrentLevelDesign("AppDB2");
		aSaved.Load(PlPlayerMgr.m_CurrentPlayerAvatar.GetFileName());
		Assert.True(aSaved.GetOrCreateLevelStatus(0, "00").IsWon());
		Assert.Equal(3, aSaved.CountResult());
		Assert.True(aSaved.GetOrCreateLevelStatus(0, "10").IsOpen());
	}

	[Fact]
	public void TheWinWindowGoesOnToTheNextLevelThenToTheChapterWinScreen()
	{
		PlayThrough("10");
		// Both win windows take the same click at (512, 614), but it leads to a different scene
		// once the chapter is finished.
		Click(512, 614);
		Assert.Equal("MathPlay", SceneAskedFor());
		Assert.Equal("20", ScInfoMgr.m_LevelToLoad);

		PlayThrough("20");
		Assert.True(PlPlayerMgr.m_CurrentPlayer.HasFinishedChapter(0));
		Click(512, 614);
		Assert.Equal("ScWin1", SceneAskedFor());
	}

	[Fact]
	public void TutorialsAndNewPowersShowOnTheLevelsThatNameThemUnlessTheOptionIsOff()
	{
		ScInfoMgr.m_LevelToLoad = "10";
		Engine.LoadScene("MathPlay");
		Engine.Frames(200);
		Assert.True(Shows("label \"Transform the box into x!\""));
		Assert.True(Shows("texture black64 (0, 0, 1024x80)"));
		ScInfoMgr.m_LevelToLoad = "20";
		Engine.LoadScene("MathPlay");
		Engine.Frames(20);
		Assert.True(Shows("label \"New power!\""));
		MthChapterMgr.StartChapter(5);
		ScInfoMgr.m_LevelToLoad = "00";
		Engine.LoadScene("MathPlay");
		Engine.Frames(60);
		Assert.True(Shows("texture Hand (352, 210, 64x64)"));

		PrefMgr.ToggleShowTuto();
		// The level to load is still "00", so this reload differs from the one before only by the
		// toggled option.
		Engine.LoadScene("MathPlay");
		Engine.Frames(60);
		Assert.False(Shows("texture Hand"));
	}

	[Fact]
	public void TheSecondGameWinsWithItsOwnWindows()
	{
		PrefMgr.SetGame(PrefMgr.Game.Dream);
		try
		{
			ScPlayHelp aPlay = PlayThrough("00");
			Assert.True(Shows("label \"Level complete!\""));
			Assert.True(Shows("guitexture Etoile3 "));
			// A window's drawing leaves the skin's font as it found it.
			Font aFont = GUI.skin.font = new Font("Test", 16);
			aPlay.m_MenuWin.OnGUI();
			Assert.Same(aFont, GUI.skin.font);
			aPlay = PlayThrough("20");
			Engine.Frames(100);
			Assert.True(Shows("guitexture VictoryPic "));
			Assert.True(Shows("label \"You can"));
			// The font is set again so this check covers only the second window's drawing.
			GUI.skin.font = aFont;
			aPlay.m_MenuWin.OnGUI();
			Assert.Same(aFont, GUI.skin.font);
		}
		finally
		{
			// This runs even when an assertion fails, so later tests never start in the Dream
			// game.
			PrefMgr.SetGame(PrefMgr.Game.Opening);
		}
	}

	[Fact]
	public void TheBatchCheckPlaysEveryLevelOfAChapterAndReports()
	{
		Engine.LoadScene("ScPlayAllHelp");
		GameObject.Find("ScPlayAllHelp").GetComponent<ScPlayAllHelp>().m_StartChapter = 9;
		// The 1600-frame budget has to cover every level of chapter 9.
		Engine.Frames(1600);
		Assert.Contains("PlayHelp: no error found", Logs());
		Assert.True(PlPlayerMgr.m_CurrentPlayer.HasFinishedChapter(9));
	}
}
