using UnityEngine;
using Xunit;

public class IntroTests : GameTest
{
	/// <summary>The Intro, behind the expiry check: the check asks for ScGameExpired, and the test drops that scene change.</summary>
	private static ScIntro StartIntro()
	{
		Engine.LoadScene("Intro");
		ScIntro aIntro = ScIntro.m_Inst;
		// The coroutines are stopped before ScAwake so the pending change does not go ahead;
		// ScAwake then builds the screen again, and two frames let it draw.
		Assert.True(aIntro.LeavingScene());
		aIntro.StopAllCoroutines();
		aIntro.ScAwake();
		Engine.Frames(2);
		return aIntro;
	}

	/// <summary>Two saved profiles, Ann in the first slot and Bob in the second.</summary>
	private static void TwoProfiles()
	{
		PlPlayerMgr.CreatePlayer("Ann", 3);
		// The current player is cleared after each creation, and the slot names and avatar numbers
		// are then set in PrefMgr by hand to match the two profiles.
		PlPlayerMgr.SetNoPlayer();
		PlPlayerMgr.CreatePlayer("Bob", 5);
		PlPlayerMgr.SetNoPlayer();
		PrefMgr.m_ASlotAvatarName[0] = "Ann";
		PrefMgr.m_ASlotAvatarTexNum[0] = 3;
		PrefMgr.m_ASlotAvatarName[1] = "Bob";
		PrefMgr.m_ASlotAvatarTexNum[1] = 5;
	}

	[Fact]
	public void TheArrowsGoThroughTheProfileSlots()
	{
		TwoProfiles();
		StartIntro();
		Assert.True(Shows("guitexture AvatarTex avata3 "));
		Assert.True(Shows("label \"Ann\""));

		// The right arrow moves to slot 1, and the Prefs string already holds that slot before any
		// further frame runs.
		Click(666, 422);
		Assert.True(Shows("guitexture AvatarTex avata5 "));
		Assert.True(Shows("label \"Bob\""));
		Assert.Contains("\"Slot\":1", PreviewLabs.PlayerPrefs.GetString("Prefs"));

		Click(358, 422);
		Assert.True(Shows("label \"Ann\""));
	}

	[Fact]
	public void PlayGoesToTheFirstLevelIntroUntilAStarIsWon()
	{
		TwoProfiles();
		StartIntro();
		Click(512, 614);
		Assert.Equal("IntroLevel1", SceneAskedFor());

		// Two stars won on level 00 of chapter 0, once saved, make Play lead to the chapter menu
		// instead of the first level's intro.
		PlPlayerMgr.m_CurrentPlayer.GetOrCreateLevelStatus(0, "00").SetWon(2);
		PlPlayerMgr.SaveCurrentPlayer();
		StartIntro();
		Click(512, 614);
		Assert.Equal(PrefMgr.m_Game_MenuChapitre, SceneAskedFor());
	}

	[Fact]
	public void PracticeShowsOnSideBAndOpensThePracticeMenu()
	{
		TwoProfiles();
		// Set before StartIntro, so the screen is built for side B, where Practice replaces Play.
		ScIntro.m_IsSideA = false;
		StartIntro();
		Assert.True(Shows("label \"Practice\""));
		Assert.False(Shows("label \"Play\""));
		Click(717, 614);
		Assert.Equal(PrefMgr.m_Game_MenuChapPractice, SceneAskedFor());
		Assert.Equal("Practice", PrefMgr.GetSelectedLevelDesignLoaderKey());
	}

	[Fact]
	public void AProfileIsMadeOnTheProfileScreenAndShowsInItsSlot()
	{
		StartIntro();
		Assert.True(Shows("label \"Profiles\""));
		Click(512, 269);
		Assert.Equal("ScProfile3", SceneAskedFor());
		// With no profile yet, the first confirm at (512, 530) leaves nothing; after Ann is typed
		// and one more click is made it does, and the new profile shows with avatar 2.
		Click(512, 530);
		Assert.False(ScMenuProfile2.m_Inst.LeavingScene());
		Click(582, 400);
		Program.Command("type Ann");
		Click(646, 244);
		Click(512, 530);
		Assert.True(ScMenuProfile2.m_Inst.LeavingScene());

		StartIntro();
		Assert.True(Shows("label \"Ann\""));
		Assert.True(Shows("guitexture AvatarTex avata2 "));
	}

	[Fact]
	public void TheOptionsButtonOpensTheOptions()
	{
		StartIntro();
		Click(63, 705);
		Assert.Equal("ScOption", SceneAskedFor());
	}

	[Fact]
	public void AboutOpensOnlyAfterTheAgeGateIsHeld()
	{
		StartIntro();
		Assert.False(Shows("renderer AgeGatePopUp"));
		Click(205, 730);
		Assert.True(Shows("renderer AgeGatePopUp AgeGatePopUp (282, 230, 461x307)"));
		Assert.True(Shows("textmesh Title \"Parents only\""));

		// A plain click, at the centre or elsewhere, only closes the age gate; only a 3.2-second
		// hold at its centre opens About.
		Click(512, 384);
		Assert.False(Shows("renderer AgeGatePopUp"));
		Click(205, 730);
		Click(100, 600);
		Assert.False(Shows("renderer AgeGatePopUp"));
		Assert.False(ScIntro.m_Inst.LeavingScene());

		Click(205, 730);
		Hold(512, 384, 3.2f);
		Assert.Equal("ScAbout", SceneAskedFor());
	}

	[Fact]
	public void QuitAsksFirst()
	{
		StartIntro();
		Click(973, 730);
		Assert.True(Shows("box \"Do you really want to quit?\""));
		// The button at (632, 464) cancels and keeps the Intro state; the one at (392, 464) quits.
		Click(632, 464);
		Assert.False(Shows("box \"Do you really want to quit?\""));
		Assert.Equal(ScIntro.State.Intro, ScIntro.m_Inst.m_State);

		Click(973, 730);
		Click(392, 464);
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void EscapeClosesTheTopmostPopupThenAsksToQuit()
	{
		TwoProfiles();
		StartIntro();
		Click(901, 77);
		Click(512, 475);
		Assert.True(Shows("renderer AgeGatePopUp"));
		// Each Escape closes one popup, topmost first: the age gate, then the More Games list,
		// then Extras; only with none open does it ask to quit.
		Key(KeyCode.Escape);
		Assert.False(Shows("renderer AgeGatePopUp"));
		Assert.True(Shows("renderer BackGroundItem"));
		Key(KeyCode.Escape);
		Assert.False(Shows("renderer BackGroundItem"));
		Click(901, 184);
		Assert.True(Shows("renderer ExtrasBTRender"));
		Key(KeyCode.Escape);
		Assert.False(Shows("renderer ExtrasBTRender"));
		Key(KeyCode.Escape);
		Assert.True(Shows("box \"Do you really want to quit?\""));
	}

	[Fact]
	public void MoreGamesListsTheOtherGamesAndBuysThroughTheAgeGate()
	{
		TwoProfiles();
		StartIntro();
		Click(901, 77);
		Assert.True(Shows("renderer BackGroundItem MoreGamesWordGarden "));
		// Two clicks to the right still show the same game, so the list is expected not to move
		// past its end; one click to the left shows the other game.
		Click(819, 384);
		Click(819, 384);
		Assert.True(Shows("renderer BackGroundItem MoreGamesWordGarden "));
		Click(205, 384);
		Assert.True(Shows("renderer BackGroundItem MoreGamesStarMaze "));
		// With More Games shown, the Extras button does nothing; the click at (818, 153) closes
		// the list.
		Click(901, 184);
		Assert.False(Shows("renderer ExtrasBTRender"));
		Click(818, 153);
		Assert.False(Shows("renderer BackGroundItem"));

		Click(901, 77);
		Click(512, 475);
		Hold(512, 384, 3.2f);
		Assert.Contains("StoreService: buy dialog for StarMaze (not on a store, nothing bought)", Logs());
		Assert.False(Shows("renderer BackGroundItem"));
	}

	[Fact]
	public void ExtrasOpenTheirScenesAndTheDiplomaOnceUnlocked()
	{
		TwoProfiles();
		StartIntro();
		Click(901, 184);
		Assert.True(Shows("renderer ExtrasBTRender ExtrasPopUpBtLocked "));
		Assert.True(Shows("textmesh Title \"Side B\""));
		Click(901, 77);
		Assert.False(Shows("renderer BackGroundItem"));
		Click(512, 307);
		Assert.True(Shows("renderer ExtrasBTRender ExtrasPopUpBtLocked "));
		Assert.False(ScIntro.m_Inst.LeavingScene());

		// Until chapter 4 is open the Extras buttons stay locked and the diploma click stays on
		// the title screen; opening it unlocks them, shows the diploma notice and makes the same
		// click go to ScDiplomaInter.
		PlPlayerMgr.m_CurrentPlayer.OpenChapter(4);
		PlPlayerMgr.SaveCurrentPlayer();
		StartIntro();
		Click(901, 184);
		Assert.True(Shows("renderer ExtrasBTRender ExtrasPopUpBt "));
		Assert.True(Shows("renderer DiplomaNotifRender"));
		Click(512, 307);
		Assert.Equal("ScDiplomaInter", SceneAskedFor());

		StartIntro();
		Click(901, 184);
		Click(512, 461);
		Assert.Equal(PrefMgr.m_Game_MenuChapPractice, SceneAskedFor());
	}

	[Fact]
	public void SideBShowsAndKeepsThePracticeProgressApart()
	{
		TwoProfiles();
		StartIntro();
		// The two stars go to the main level design: the practice menu shows 0/9, playing the
		// solution gives 3 in practice, and toggling back shows the main total of 2.
		PlPlayerMgr.m_CurrentPlayer.GetOrCreateLevelStatus(0, "00").SetWon(2);
		Click(901, 184);
		Click(512, 461);
		Assert.Equal("ScMenuChap", SceneAskedFor());
		Assert.True(Shows("label \"0/9\""));

		ScInfoMgr.m_LevelToLoad = "00";
		Engine.LoadScene("MathPlay");
		Engine.Frames(2);
		((ScPlayHelp)ScPlayBase.m_CurrentScene).PlaySolution();
		Engine.Frames(150);
		Assert.Equal(3, PlPlayerMgr.m_CurrentPlayer.CountResult());
		PrefMgr.TogglePlayLevelDesign();
		Assert.Equal(2, PlPlayerMgr.m_CurrentPlayer.CountResult());
	}
}
