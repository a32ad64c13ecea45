/*
 * Walks menu and result screens by clicks, drags, keys and holds: the about page, the chapter menu
 * and its island-map variant, the level menu, the rating popup, the intros, routing after a
 * chapter win, sharing, the diploma form and the options' editor-mode line. SceneAskedFor reports
 * the scene a screen asked for, so navigation is checked without waiting for the load. Age-gated
 * flows wait one frame and then pass the gate with a 3.2-second hold at the screen centre.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
	[Fact]
	public void AboutTogglesTheCreditsAndOpensItsLinks()
	{
		Engine.LoadScene("ScAbout");
		Engine.Frames(2);
		Assert.True(Shows("label \"Privacy\""));
		// The first button swaps the privacy text for the credits, which show the version. The
		// next buttons open the licence link and the share dialog, and the back corner asks for
		// Intro.
		Click(154, 230);
		Assert.True(Shows("label \"version: "));
		Assert.False(Shows("label \"Privacy\""));
		// The default skin keeps its own font once the credits are drawn.
		Assert.Equal("Arial", GUI.skin.font.name);
		Click(154, 346);
		Assert.Contains("OpenURL: http://studio.example/eula", Logs());
		Click(461, 676);
		Assert.Contains(Logs(), l => l.StartsWith("OpenURL: https://www.facebook.com/dialog/feed?app_id="));
		Click(48, 48);
		Assert.Equal("Intro", SceneAskedFor());
	}

	[Fact]
	public void TheChapterMenuScrollsAndOpensOnlyOpenChapters()
	{
		Engine.LoadScene("ScMenuChap");
		Engine.Frames(30);
		// After 30 frames a new profile's count label reads "0/9".
		Assert.True(Shows("label \"0/9\""));
		Assert.Equal("Arial", GUI.skin.font.name);
		// Clicking a locked chapter only plays its locked sound. Clicking the open centre chapter
		// asks for ScMenuLevel with chapter 0 current.
		Click(950, 380);
		Assert.Contains("last sound locked_chapter3", GOMusicMgr.m_Instance.ToString());
		Engine.Frames(10);
		Click(515, 383);
		Assert.Equal("ScMenuLevel", SceneAskedFor());
		Assert.Equal(0, MthChapterMgr.m_ChapterCurrentID);

		Engine.LoadScene("ScMenuChap");
		Engine.Frames(10);
		// Dragging 512 pixels to the left scrolls the menu away from island 0.
		Drag(800, 384, 288, 384);
		Assert.NotEqual(0, ScMenuChapBase.GetCurrentIsleCurrentLevelDesign());
	}

	[Fact]
	public void TheLevelMenuPlaysAnOpenLevelNotALockedOneAndALevelLeftComesBack()
	{
		Engine.LoadScene("ScMenuChap");
		Engine.Frames(10);
		Click(515, 383);
		Assert.Equal("ScMenuLevel", SceneAskedFor());
		// The centre level is locked, so the menu stays. The one to its left is level "00" and
		// starts MathPlay, and leaving it through Escape and the confirm button comes back to the
		// level menu.
		Click(512, 350);
		Assert.False(GameObject.Find("ScMenuLevel").GetComponent<ScMenuLevel>().LeavingScene());
		Click(392, 350);
		Assert.Equal("MathPlay", SceneAskedFor());
		Assert.Equal("00", ScInfoMgr.m_LevelToLoad);
		Key(KeyCode.Escape);
		Click(416, 421);
		Assert.Equal("ScMenuLevel", SceneAskedFor());
	}

	[Fact]
	public void AfterAChapterWinTheChapterMenuAsksForARating()
	{
		// The flag makes the menu check for the rating popup. Opening chapter 2 after the scene
		// load but before its frames is enough for the popup to show.
		ScMenuChap.m_DoRateAppPopupCheck = true;
		Engine.LoadScene("ScMenuChap");
		PlPlayerMgr.m_CurrentPlayer.OpenChapter(2);
		Engine.Frames(2);
		Assert.True(Shows("textmesh Title \"Do you like the game?\""));
		// This answer closes the question. After the age gate the store rating dialog is requested
		// and LOVE_IT is saved.
		Click(512, 461);
		Assert.False(Shows("textmesh Title \"Do you like the game?\""));
		Engine.Frames(1);
		Hold(512, 384, 3.2f);
		Assert.Contains("StoreService: rate dialog for Game (not on a store)", Logs());
		Assert.Equal(RateAppMgr.RateAction.LOVE_IT, RateAppMgr.GetInstance().m_CurrentInfo.m_RateAct);
	}

	[Fact]
	public void TheIslandMapSelectsAnOpenIslandThenOpensIt()
	{
		Engine.LoadScene("ScMenuChap_DB2");
		PlPlayerMgr.m_CurrentPlayer.OpenChapter(1);
		// The scene is loaded a second time so the map is built with chapter 1 already open, which
		// leaves three padlocks. The first click selects island 1, and the second opens its level
		// menu.
		Engine.LoadScene("ScMenuChap_DB2");
		Engine.Frames(2);
		Assert.Equal(3, Engine.ScreenLines().FindAll(l => l.StartsWith("texture Cadenas")).Count);
		Click(497, 42);
		Assert.Equal(1, ScMenuChapBase.GetCurrentIsleCurrentLevelDesign());
		Click(497, 42);
		Assert.Equal("ScMenuLevel2", SceneAskedFor());
	}

	[Fact]
	public void TheFirstLevelIntroSpellsTheGoalThenStartsTheFirstLevel()
	{
		Engine.LoadScene("IntroLevel1");
		// The goal text is spelled out over time: after 340 frames only "You " shows, and 140
		// frames later the whole sentence. The skip button then asks for MathPlay on level "00".
		Engine.Frames(340);
		Assert.True(Shows("label \"You \""));
		Engine.Frames(140);
		Assert.True(Shows("label \"You must get x alone!\""));
		Click(870, 614);
		Engine.Frames(50);
		Assert.Equal("MathPlay", SceneAskedFor());
		Assert.Equal("00", ScInfoMgr.m_LevelToLoad);
	}

	[Fact]
	public void TheDreamIntrosTellTheirStoryAndSkipToTheFirstLevel()
	{
		Engine.LoadScene("ScIntroDream");
		Engine.Frames(160);
		Assert.True(Shows("guitexture storyboard1 "));
		// Two clicks on the skip corner must reach MathPlay without a warning about loading a
		// level. The movie intro needs only one click after 260 frames.
		Click(901, 691);
		Click(901, 691);
		Assert.Equal("MathPlay", SceneAskedFor());
		Assert.DoesNotContain(Logs(), l => l.StartsWith("Warning: Trying to load level"));

		Engine.LoadScene("ScIntroDreamMovie");
		Engine.Frames(260);
		Assert.True(Shows("label \"Intro\""));
		Click(901, 691);
		Assert.Equal("MathPlay", SceneAskedFor());
	}

	[Fact]
	public void AChapterWinGoesOnToTheMenuTheDiplomaOrTheVictory()
	{
		// The arrays pair each finished chapter with the scene its win screen leads to: 0 to the
		// menu, 3 to the intermediate diploma, 9 to the final victory. The label shows the chapter
		// index plus one.
		int[] aChapters = { 0, 3, 9 };
		string[] aScenes = { "ScMenuChap", "ScDiplomaInter", "ScVictoryAll" };
		ScIntro.AwakeAllMgr();
		for (int i = 0; i < aChapters.Length; i++)
		{
			MthChapterMgr.StartChapter(aChapters[i]);
			Engine.LoadScene("ScWin1");
			Engine.Frames(2);
			Assert.True(Shows("label \"Chapter " + (aChapters[i] + 1) + " finished!\""));
			Click(870, 576);
			Assert.Equal(aScenes[i], SceneAskedFor());
		}
	}

	[Fact]
	public void TheWinScreensShareThroughTheAgeGate()
	{
		Engine.LoadScene("ScWin1");
		Engine.Frames(10);
		// The share button opens the age gate. Once the gate is passed, the share URL carries the
		// chapter's picture.
		Click(225, 707);
		Engine.Frames(1);
		Hold(512, 384, 3.2f);
		Assert.Contains(Logs(), l => l.StartsWith("OpenURL: https://www.facebook.com/dialog/feed?") && l.Contains("Chapter1.png"));

		Engine.LoadScene("ScVictoryAll");
		Engine.Frames(10);
		// The victory screen reads "0/90" and stores PracticeOpen as true in the prefs, and its
		// button asks for ScDiploma.
		Assert.True(Shows("label \"0/90\""));
		Assert.Contains("\"PracticeOpen\":true", PreviewLabs.PlayerPrefs.GetString("Prefs"));
		Click(512, 600);
		Assert.Equal("ScDiploma", SceneAskedFor());
	}

	[Fact]
	public void TheDiplomaFormOpensBehindTheAgeGateAndRefusesMissingFields()
	{
		Engine.LoadScene("ScDiplomaInter");
		Engine.Frames(2);
		Assert.True(Shows("label \"Intermediate diploma\""));
		// The form opens prefilled with the profile's nickname. Typing into the email field and
		// submitting turns that label red, keeps the typed text, claims no diploma and stays on
		// the scene.
		Click(512, 653);
		Engine.Frames(1);
		Hold(512, 384, 3.2f);
		Assert.True(Shows("label \"Fill in the form to receive the diploma.\""));
		Assert.True(Shows("field \"Joe\""));

		Click(717, 476);
		Program.Command("type ann");
		Click(512, 653);
		Assert.Contains(Engine.ScreenLines(), l => l.StartsWith("label \"Parent's email\"") && l.Contains("color (0.97, 0.18, 0.18, 1)"));
		Assert.True(Shows("field \"ann\""));
		Assert.False(PlPlayerMgr.m_CurrentPlayer.IsDiplomaClaimed());
		Assert.Equal("ScDiplomaInter", Engine.LoadedLevel);
	}

	[Fact]
	public void TheOptionsShowTheEditorModeThatIsSet()
	{
		// The editor-mode line is shown only outside production builds. Both statics are restored
		// in the finally block.
		PrefMgr.m_ProdVersion = false;
		PrefMgr.m_EditorMode = PrefMgr.EditorMode.Debug;
		try
		{
			Engine.LoadScene("ScOption");
			Engine.Frames(2);
			Assert.True(Shows("guitext EditorModeVal \"Debug\""));
		}
		finally
		{
			PrefMgr.m_ProdVersion = true;
			PrefMgr.m_EditorMode = PrefMgr.EditorMode.Normal;
		}
	}
}
