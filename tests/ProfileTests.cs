/*
 * Works on player profiles through PlPlayerMgr and PlPlayerStatus: creating, listing and deleting
 * them, renaming, chapter unlocks, diplomas, progress derived when a file is read, and taking a
 * server profile into the first slot. Reload reads a profile file into a new status bound to the
 * AppDB2 level design, so it sees only what was written to disk.
 */
using System.Collections.Generic;
using Xunit;

public class ProfileTests : GameTest
{
	private static PlPlayerStatus Reload(string _File)
	{
		PlPlayerStatus aStatus = new PlPlayerStatus();
		aStatus.SetCurrentLevelDesign("AppDB2");
		aStatus.Load(_File);
		return aStatus;
	}

	[Fact]
	public void ProfilesAreCreatedListedAndDeleted()
	{
		PlPlayerMgr.Start();
		// With no profile created, the default avatar is current and no player counts as selected.
		Assert.Equal("Joe", PlPlayerMgr.m_CurrentPlayerAvatar.m_Name);
		Assert.False(PlPlayerMgr.m_IsPlayerSelected);

		int aSaves = 0;
		// Creating a profile must save prefs exactly once. The listener is removed at once so
		// later calls are not counted.
		NotifyMgr.AfterSavePrefsListener aListener = () => aSaves++;
		NotifyMgr.Instance.AfterSavePrefs += aListener;
		PlPlayerMgr.CreatePlayer("Ann", 3);
		NotifyMgr.Instance.AfterSavePrefs -= aListener;
		Assert.Equal(1, aSaves);
		PlPlayerMgr.SetCurrentLevelDesign();
		PlPlayerAvatar aAnn = PlPlayerMgr.GetLPlayer().Find(a => a.m_Name == "Ann");
		Assert.Equal(3, aAnn.m_TexNum);

		PlPlayerMgr.DestroyCurrentPlayer();
		Assert.DoesNotContain(PlPlayerMgr.GetLPlayer(), a => a.m_Name == "Ann");
	}

	[Fact]
	public void RenamingMovesTheProgressAndAnUnchangedEditKeepsIt()
	{
		PlPlayerMgr.CreatePlayer("Ann", 3);
		PlPlayerMgr.SetCurrentLevelDesign();
		PlPlayerMgr.m_CurrentPlayer.OpenChapter(4);
		PlPlayerMgr.SaveCurrentPlayer();

		// An edit with the same name and texture keeps the progress in its file. An edit with new
		// ones moves chapter 4 to the new file, and the old file then reads back with chapter 4
		// locked.
		PlPlayerMgr.ModifyCurrentPlayer("Ann", 3);
		Assert.False(Reload(PlPlayerAvatar.GetFileName("Ann", 3)).GetOrCreateChapterStatus(4).IsLocked());

		PlPlayerMgr.ModifyCurrentPlayer("Bob", 5);
		Assert.False(Reload(PlPlayerAvatar.GetFileName("Bob", 5)).GetOrCreateChapterStatus(4).IsLocked());
		Assert.True(Reload(PlPlayerAvatar.GetFileName("Ann", 3)).GetOrCreateChapterStatus(4).IsLocked());
	}

	[Fact]
	public void NextChapterOpensOnlyOnceTheLastLevelIsWon()
	{
		PlPlayerMgr.CreatePlayer("Ann", 3);
		PlPlayerMgr.SetCurrentLevelDesign();
		PlPlayerStatus aStatus = PlPlayerMgr.m_CurrentPlayer;
		// Chapter 1 stays locked until chapter 0's m_LastLevelWon is set. After that,
		// VerifyChapterUnlock opens chapter 1 together with its first level "00".
		aStatus.VerifyChapterUnlock(1);
		Assert.True(aStatus.GetOrCreateChapterStatus(1).IsLocked());

		aStatus.GetOrCreateChapterStatus(0).m_LastLevelWon = true;
		aStatus.VerifyChapterUnlock(1);
		Assert.True(aStatus.GetOrCreateChapterStatus(1).IsOpen());
		Assert.False(aStatus.GetOrCreateLevelStatus(1, "00").IsLocked());
	}

	[Fact]
	public void DiplomasUnlockWithTheirChapters()
	{
		PlPlayerMgr.CreatePlayer("Ann", 3);
		PlPlayerMgr.SetCurrentLevelDesign();
		// The intermediate diploma follows chapter 4 being open. The full diploma needs chapter
		// 9's last level won.
		Assert.False(ScDiploma.IsDiplomaInterUnlocked());
		PlPlayerMgr.m_CurrentPlayer.OpenChapter(4);
		Assert.True(ScDiploma.IsDiplomaInterUnlocked());
		Assert.False(ScDiploma.IsDiplomaUnlocked());
		PlPlayerMgr.m_CurrentPlayer.GetOrCreateChapterStatus(9).m_LastLevelWon = true;
		Assert.True(ScDiploma.IsDiplomaUnlocked());
	}

	[Fact]
	public void AStuckProfileIsRepairedWhenRead()
	{
		PlPlayerMgr.CreatePlayer("Ann", 3);
		PlPlayerMgr.SetCurrentLevelDesign();
		PlPlayerStatus aStatus = PlPlayerMgr.m_CurrentPlayer;
		// Only level wins are saved here and no chapter flags are set. The copy read back has
		// chapter 0 marked won and chapter 1 open, so these must be derived while reading.
		foreach (string aLevel in new[] { "00", "10", "20" })
		{
			aStatus.GetOrCreateLevelStatus(0, aLevel).SetWon(1);
		}
		PlPlayerMgr.SaveCurrentPlayer();

		PlPlayerStatus aRead = Reload(PlPlayerMgr.m_CurrentPlayerAvatar.GetFileName());
		Assert.True(aRead.GetOrCreateChapterStatus(0).m_LastLevelWon);
		Assert.True(aRead.GetOrCreateChapterStatus(1).IsOpen());
	}

	[Fact]
	public void TheServersProfileBecomesTheFirstSlot()
	{
		PlPlayerMgr.CreatePlayer("Ann", 3);
		PlPlayerMgr.SetCurrentLevelDesign();
		PlPlayerMgr.m_CurrentPlayer.OpenChapter(2);
		// The profile is serialized with French as its language and then destroyed, so the JSON is
		// the only source left.
		string aJson = UserGameStatus.Serialize(new UserGameStatus("French", PlPlayerMgr.m_CurrentPlayerAvatar, PlPlayerMgr.m_CurrentPlayer));
		PlPlayerMgr.DestroyCurrentPlayer();
		PlPlayerMgr.SetNoPlayer();

		// A null remote status leaves slot 0 empty. The deserialized one fills slot 0, sets the
		// language, lists the profile again and writes its file with chapter 2 open.
		PrefMgr.LoadRemotePrefs(null);
		Assert.Null(PrefMgr.m_ASlotAvatarName[0]);
		PrefMgr.LoadRemotePrefs(UserGameStatus.Deserialize(aJson));
		Assert.Equal("Ann", PrefMgr.m_ASlotAvatarName[0]);
		Assert.Equal(TextMgr.Language.French, PrefMgr.GetCurrentLanguage());
		Assert.Contains(PlPlayerMgr.GetLPlayer(), a => a.m_Name == "Ann");
		Assert.False(Reload(PlPlayerAvatar.GetFileName("Ann", 3)).GetOrCreateChapterStatus(2).IsLocked());
	}
}
