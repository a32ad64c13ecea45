/*
 * Tracks a player's progress for each level design. Each design holds a list of chapters, and each
 * chapter holds level statuses keyed by a level id string, along with diploma and fully-open flags
 * for the design. Most accessors work on the current design set by SetCurrentLevelDesign and throw
 * when none is set; methods that cover every design switch the current key for a while and then
 * restore it. Chapters and levels are created on demand, and while a design is fully open, any
 * status fetched through the public getters is unlocked on the way out. The whole structure is
 * turned into JSON with MiniJSON and stored in PreviewLabs PlayerPrefs under "PlayerStatus_" plus
 * the player's file name.
 */
using System;
using System.Collections.Generic;

using MiniJSON;
using PreviewLabs;
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class PlPlayerStatus
{
	public bool m_UnlockedPractice = false;
	private string m_CurrentLevelDesign = null;
	/// <summary>
	/// Keyed by level design. An entry is created and put in its starting state the first time
	/// CurrentLevelDesignStatus is asked for that key.
	/// </summary>
	private Dictionary<string, LevelDesignStatus> m_LevelDesignStatuses = new Dictionary<string, LevelDesignStatus>();
	
	/// <summary>
	/// Needs GameDataMgr.Instance to exist. Puts every known design in its starting state, and
	/// since m_CurrentLevelDesign is still null, it is restored to null afterwards.
	/// </summary>
	public PlPlayerStatus() {
		CloseAllLevelDesigns();
	}
	
	public void SetCurrentLevelDesign(string _LevelDesign) {
		m_CurrentLevelDesign = _LevelDesign;
	}
	
	internal class LevelDesignStatus {
		internal bool m_IsDiplomaClaimed = false;
		internal bool m_FullyOpen = false;
		internal List<ChapterStatus> m_LChapterStatuses = new List<ChapterStatus>(); 
		
		public void Clear() {
			m_IsDiplomaClaimed = false;
			m_FullyOpen = false;
			m_LChapterStatuses.Clear();
		}
	}
	
	List<ChapterStatus> ChapterStatusesForCurrentLevelDesign() {
		return CurrentLevelDesignStatus().m_LChapterStatuses;
	}
	
	/// <summary>
	/// A new entry is stored before CloseAllCurrent runs, so when CloseAllCurrent calls back into
	/// this method it finds the entry and the recursion stops after one step.
	/// </summary>
	LevelDesignStatus CurrentLevelDesignStatus() {
		if (m_CurrentLevelDesign == null) {
			throw new Exception("No Current Level Design selected");
		}
		LevelDesignStatus status;
		if (m_LevelDesignStatuses.ContainsKey(m_CurrentLevelDesign)) {
			status = m_LevelDesignStatuses[m_CurrentLevelDesign];
		} else {
			status = new LevelDesignStatus();
			m_LevelDesignStatuses[m_CurrentLevelDesign] = status;
			CloseAllCurrent();
		}
		return status;
	}
	
	/// <summary>
	/// Relies on OpenChapter inside CloseAllLevelDesigns having already created level "00" of
	/// chapter 0, because GetLevelStatus does not create levels. Marks four levels as won with two
	/// stars each.
	/// </summary>
	public void FakeExample() {
		CloseAllLevelDesigns();
		GetLevelStatus(0, "00").SetWon(2);
		GetOrCreateLevelStatus(0, "01").SetWon(2);
		GetOrCreateLevelStatus(0, "10").SetWon(2);
		GetOrCreateLevelStatus(0, "11").SetWon(2);
	}
	
	/// <summary>
	/// Saves and restores the current key so the caller's selection survives the loop.
	/// </summary>
	public void CloseAllLevelDesigns() {
		string k = m_CurrentLevelDesign;
		List<string> levelDesignKeys = GameDataMgr.Instance.GetLevelDesignLoadersKeys(); 
		
		foreach (string levelDesign in levelDesignKeys) {
			SetCurrentLevelDesign(levelDesign);
			CloseAllCurrent();			
		}
		
		SetCurrentLevelDesign(k);
	}
	
	/// <summary>
	/// Leaves the current design with chapter 0 open and its first level unlocked, and with
	/// chapters 1 to NB_ISLANDS-1 created, locked and empty. Clearing comes first so that levels
	/// from earlier progress are dropped.
	/// </summary>
	void CloseAllCurrent() {
		CurrentLevelDesignStatus().Clear();
		
		OpenChapter(0);
		for (int i=1; i < ScMenuChapBase.NB_ISLANDS; i++) {
			GetOrCreateChapterStatus(i).Lock();
		}
		
		CurrentLevelDesignStatus().m_FullyOpen = false;
	}
	
	/// <summary>
	/// Walks the levels in the order of m_LLevelStatus.Values and returns the last one before the
	/// first locked level. Returns null when the chapter does not exist or its first level is
	/// locked.
	/// </summary>
	public LevelStatus FindLastUnlockedLevelForChapter(int _ChapterID)
	{
		LevelStatus LResult = null;
		ChapterStatus ChapterStatus = FindChapter(_ChapterID, false);
		
		if (ChapterStatus != null) {
			foreach (LevelStatus LevelStatus in ChapterStatus.m_LLevelStatus.Values) {
				if (LevelStatus.IsLocked())
					break;
				LResult = LevelStatus;
			}
		}
		return LResult;
	}

	/// <summary>
	/// A chapter that does not exist counts as not finished.
	/// </summary>
	public bool HasFinishedChapter(int _ChapterID){
		ChapterStatus ChapterStatus = FindChapter(_ChapterID, false);
		if (ChapterStatus != null) {
			return ChapterStatus.m_LastLevelWon;
		}
		return false;
	}

	/// <summary>
	/// The chapter is the number of consecutively finished chapters counted from 0, checking at
	/// most 10. The level is the index of the last level before the first locked one, or -1. For
	/// example, with chapters 0 and 1 finished and chapter 2 holding open, won and locked levels,
	/// the result is chap=2 and lvl=1.
	/// </summary>
	public void GetProgression(out int _chap, out int _lvl){
		int chap = 0;
		for (int i=0; i<10; i++) {
			if(HasFinishedChapter(chap)){
				chap++;
			}
			else{
				break;
			}
		}
		ChapterStatus ChapterStatus = FindChapter(chap, false);
		int lvl = -1;
		if (ChapterStatus != null) {
			foreach (LevelStatus LevelStatus in ChapterStatus.m_LLevelStatus.Values) {
				if (LevelStatus.IsLocked())
					break;
				lvl++;
			}
		}
		_chap = chap;
		_lvl = lvl;
	}
	
	
	/// <summary>
	/// Each design is cleared, has chapters 0 to NB_ISLANDS-1 opened and is marked fully open. The
	/// current key is restored afterwards.
	/// </summary>
	public void OpenAllLevelDesigns() {
		string k = m_CurrentLevelDesign;
		List<string> levelDesignKeys = GameDataMgr.Instance.GetLevelDesignLoadersKeys(); 
		
		foreach (string levelDesign in levelDesignKeys) {
			SetCurrentLevelDesign(levelDesign);
			OpenAllUpToChapter(ScMenuChapBase.NB_ISLANDS);
		}
		
		SetCurrentLevelDesign(k);
	}
	
	public void OpenAllChapter0() {
		OpenAllUpToChapter(1);
	} 
	
	/// <summary>
	/// Clearing first removes any chapters at or beyond _MaxChapter instead of locking them.
	/// m_FullyOpen is set last, and from then on the public getters unlock every status they
	/// return.
	/// </summary>
	public void OpenAllUpToChapter(int _MaxChapter) {
		CurrentLevelDesignStatus().Clear();
				
		for(int i=0; i<_MaxChapter; i++) {
			OpenChapter(i);
		}
		
		CurrentLevelDesignStatus().m_FullyOpen = true;
	}
	
	/// <summary>
	/// The chapter changes only if it is locked, so a won chapter stays won. Its first level, "0"
	/// in the Dream game and "00" otherwise, is always set to Opened with zero stars, even if it
	/// had been won.
	/// </summary>
	public void OpenChapter(int _NumChapter) {
		ChapterStatus ChapterStatus =  GetOrCreateChapterStatus(_NumChapter);
		if (ChapterStatus.IsLocked()) ChapterStatus.Unlock();
		
		if (PrefMgr.m_Game == PrefMgr.Game.Dream) {
			GetOrCreateLevelStatus(_NumChapter, "0").Unlock();
		} else {
			GetOrCreateLevelStatus(_NumChapter, "00").Unlock();
		}
	}
	
	/// <summary>
	/// Searches the current design's list linearly by m_Index. New chapters are appended, so the
	/// list is in creation order, which may differ from index order.
	/// </summary>
	ChapterStatus FindChapter(int _ChapterID, bool _DoCreate){
		foreach (ChapterStatus chapterStatus in ChapterStatusesForCurrentLevelDesign()) {
			if (chapterStatus.m_Index == _ChapterID)
				return chapterStatus;
		}
		if (_DoCreate) {
			ChapterStatus ChapterStatus = new ChapterStatus(_ChapterID);
			ChapterStatusesForCurrentLevelDesign().Add(ChapterStatus);
			return ChapterStatus;
		}
		return null;
	}
	
	/// <summary>
	/// Throws when the chapter is null. When _DoCreate is set, a missing level is created and added
	/// under _LevelID.
	/// </summary>
	LevelStatus FindLevel(ChapterStatus _Chap, string _LevelID, bool _DoCreate){
		if(_Chap == null)
			throw new Exception("null _Chap");
		if (_Chap.m_LLevelStatus.ContainsKey(_LevelID)) {
			return (LevelStatus) _Chap.m_LLevelStatus[_LevelID];
		}
		if (_DoCreate) {
			LevelStatus LevelStatus =  new LevelStatus(_LevelID);
			_Chap.m_LLevelStatus.Add(_LevelID,LevelStatus);
			
			if (!_Chap.m_LLevelStatus.ContainsKey(_LevelID)) {
				throw new Exception("BUG");
			}

			return LevelStatus;
		}
		return null;
	}
	
	public void SetDiplomaClaimed(bool _Value = true) {
		CurrentLevelDesignStatus().m_IsDiplomaClaimed = _Value; 
	}
	
	public bool IsDiplomaClaimed() {
		return CurrentLevelDesignStatus().m_IsDiplomaClaimed;
	}

	public bool IsLevelDesignFullyOpen() {
		return CurrentLevelDesignStatus().m_FullyOpen;
	}
	
	/// <summary>
	/// Ignores null, and only moves Locked to Opened, so won statuses are never touched.
	/// </summary>
	void UnlockIfFullyOpen(Status status) {
		if (status != null && IsLevelDesignFullyOpen() && status.IsLocked()) {
			status.Unlock();
		}
	}
		
	/// <summary>
	/// Creates the chapter when it is missing, so this never returns null.
	/// </summary>
	public ChapterStatus GetOrCreateChapterStatus(int _ChapterID){
		ChapterStatus status = FindChapter(_ChapterID, true);
		UnlockIfFullyOpen(status);
		return status;
	}
	
	/// <summary>
	/// Returns null when the chapter or the level does not exist.
	/// </summary>
	public LevelStatus GetLevelStatus(int _ChapterID, string _LevelID){
		LevelStatus status = GetLevelStatus(_ChapterID, _LevelID, false);
		UnlockIfFullyOpen(status);
		return status;
	}
	
	public LevelStatus GetOrCreateLevelStatus(int _ChapterID, string _LevelID){
		LevelStatus status = GetLevelStatus(_ChapterID, _LevelID, true);
		UnlockIfFullyOpen(status);
		return status;
	}
	
	LevelStatus GetLevelStatus(int _ChapterID, string _LevelID, bool _DoCreate){
		ChapterStatus ChapterStatus = FindChapter(_ChapterID, _DoCreate);
		if(ChapterStatus != null){
			return FindLevel(ChapterStatus,_LevelID,_DoCreate);
		}
		return null;
	}
	
	/// <summary>
	/// Creates the chapter and level when needed, then copies the lock state and stars. Unlike the
	/// GetOrCreate methods, it skips the fully-open unlock.
	/// </summary>
	public void SetLevelStatus(int _ChapterID, string _LevelID, LevelStatus _NewStatus){
		ChapterStatus ChapterStatus = FindChapter(_ChapterID, true);
		LevelStatus LevelStatus = FindLevel(ChapterStatus, _LevelID, true);
		LevelStatus.CopyStatus(_NewStatus);
	}

	/// <summary>
	/// Chapter 0 and chapters already Opened are left as they are. Otherwise the chapter opens only
	/// once the previous chapter has m_LastLevelWon set. IsOpen is false for won chapters, so they
	/// go through this check as well.
	/// </summary>
	public void VerifyChapterUnlock(int _NumChapter){
		ChapterStatus ChapterStatus = GetOrCreateChapterStatus(_NumChapter);
		
		if (!(_NumChapter == 0 || ChapterStatus.IsOpen()))
		{
			ChapterStatus PrevStatus = GetOrCreateChapterStatus(_NumChapter - 1);
			if (!PrevStatus.m_LastLevelWon)
				return;
			
			OpenChapter(_NumChapter);
		}
	}

	
	/// <summary>
	/// Adds up the stars for the current design only.
	/// </summary>
	public int CountResult(){
		int NbStar = 0;
		
		foreach (ChapterStatus chapterStatus in ChapterStatusesForCurrentLevelDesign()) {
			NbStar += chapterStatus.CountNbStars();
		}
		
		return NbStar;
	}

	/// <summary>
	/// Shared by chapters and levels. Starts Locked with zero stars, and both Unlock and Lock reset
	/// the star count to 0.
	/// </summary>
	public class Status {
		private int m_NbStar = 0;
		private LockState m_LockState = LockState.Locked;
		
		#region Json
		
		internal LockState GetLockState() {
			return m_LockState;
		}
		
		internal int GetNbStar() {
			return m_NbStar;
		}
		
		#endregion
		#region tmp
		
		internal void Unlock() {
			SetStatus(LockState.Opened, 0);
		}

		internal bool IsWon() {
			return m_LockState == LockState.Won;
		}
		
		internal bool IsOpen() {
			return m_LockState == LockState.Opened;
		}
		
		internal bool IsLocked() {
			return m_LockState == LockState.Locked;
		}

		internal void Lock() {
			SetStatus(LockState.Locked, 0);
		}
		
		internal void CopyStatus(Status _NewStatus) {
			SetStatus(_NewStatus.m_LockState, _NewStatus.GetNbStar());
		}
		
		internal void SetStatus(LockState _LockState, int _NbStar){
			m_LockState = _LockState;
			m_NbStar = _NbStar;
		}
		
		
		internal void SetWon(int _NbStar){
			SetStatus(LockState.Won, _NbStar);
		}
		
		public override string ToString() {
			return "Status: "+ m_LockState+" stars:"+ m_NbStar;
		}
		
		#endregion
		
	}
	
	/// <summary>
	/// The saved JSON stores these as integers (Won=0, Locked=1, Opened=2), so reordering the
	/// members would change what stored data means.
	/// </summary>
	public enum LockState{
		Won,
		Locked,
		Opened
	}
	
	public class LevelStatus : Status {
		public readonly string m_NumLevel;
		
		internal LevelStatus(string _NumLevel){
			this.m_NumLevel = _NumLevel;
		}

		public override string ToString() {
			return "LevelStatus: "+ m_NumLevel +" "+ base.ToString();
		}
	}
	
	public class ChapterStatus : Status {
		
		
		internal readonly int m_Index = -1;
		public bool m_LastLevelWon = false;
		/// <summary>
		/// Level statuses keyed by level id. The order of its Values decides the results of
		/// FindLastUnlockedLevelForChapter, GetProgression and LastCompletedLevelIntIdx.
		/// </summary>
		public UglySortedList m_LLevelStatus = new UglySortedList(); 
		public ChapterStatus(int _Index){
			m_Index = _Index;
		}
		
		/// <summary>
		/// A chapter stores -1 as its own star count; its real total is worked out from its levels
		/// by CountNbStars.
		/// </summary>
		private static int NB_STARS_ALWAYS_RECOMPUTED = -1;

		internal void SetStatus(LockState m_LockState) {
			SetStatus(m_LockState, NB_STARS_ALWAYS_RECOMPUTED);
		}

		/// <summary>
		/// Counts stars only from won levels. Stars on a level that is not won are logged as an
		/// error and left out.
		/// </summary>
		public int CountNbStars(){
			int NbStar = 0;
			foreach(LevelStatus LevelStatus in m_LLevelStatus.Values){
				if (LevelStatus.IsWon())
					NbStar+= LevelStatus.GetNbStar();
				else if(LevelStatus.GetNbStar()>0){
					Debug.LogError("st invalid state: " + LevelStatus);
				}
			}
			return NbStar;
		}

		public override string ToString() {
			return "ChapterStatus : "+ m_LastLevelWon +" "+ base.ToString()+" - "+ CountNbStars();
		}
	}
	
	#region Json stuff
	
	/// <summary>
	/// Starts from a fresh status, with every design in its starting state, and then lays the
	/// dictionary's data over it.
	/// </summary>
	public static PlPlayerStatus FromJsonDict(Dictionary<string, object> dict) {
		PlPlayerStatus status = new PlPlayerStatus();
		status.ResetFromJsonDict(dict);
		return status;
	}
	
	/// <summary>
	/// Writes one entry per design under "Chapters_" plus its key, and adds "UnlockedPractice".
	/// ResetFromJsonDict reads back this same layout.
	/// </summary>
	public Dictionary<string, object> ToJsonDict() {
		Dictionary<string, object> dict = new Dictionary<string, object>(m_LevelDesignStatuses.Count);
		foreach (string levelDesign in m_LevelDesignStatuses.Keys) {
			LevelDesignStatus ldStatus = m_LevelDesignStatuses[levelDesign];
			Dictionary<string, object> ldDict = LevelDesignStatusToJsonDict(ldStatus);
			dict.Add("Chapters_" + levelDesign, ldDict);
		}
		dict.Add("UnlockedPractice", m_UnlockedPractice);
		return dict;
	}
	
	public string AsJson() {
		return Json.Serialize(ToJsonDict(), false);
	}
	
	/// <summary>
	/// Also removes the "Chapters_" and "Levels_" keys for this file name. Nothing is flushed here;
	/// PlPlayerMgr.Save calls PlayerPrefs.Save afterwards.
	/// </summary>
	public void Save(string _filename) {
		PlayerPrefs.SetString("PlayerStatus_"+ _filename, AsJson());
		PlayerPrefs.DeleteKey("Chapters_"+ _filename);
		PlayerPrefs.DeleteKey("Levels_"+ _filename);
	}

	private Dictionary<string, object> LevelDesignStatusToJsonDict(LevelDesignStatus levelDesignStatus) {
		List<Dictionary<string, object>> chapters = new List<Dictionary<string, object>>(levelDesignStatus.m_LChapterStatuses.Count);
		foreach (ChapterStatus chapterStatus in levelDesignStatus.m_LChapterStatuses) {
			Dictionary<string, object> chapterDict = new Dictionary<string, object>(ScMenuChapBase.NB_ISLANDS);
			chapterDict.Add("Index", chapterStatus.m_Index);
			chapterDict.Add("LockState", (int) chapterStatus.GetLockState());
			chapterDict.Add("LastLevelWon", chapterStatus.m_LastLevelWon);
			
			List<Dictionary<string,object>> levels = new List<Dictionary<string, object>>();
			foreach (LevelStatus levelStatus in chapterStatus.m_LLevelStatus.Values) {
				Dictionary<string, object> levelDict = new Dictionary<string, object>(3);
				levelDict.Add("NumLevel", levelStatus.m_NumLevel);
				levelDict.Add("LockState", (int) levelStatus.GetLockState());
				levelDict.Add("NbStar", levelStatus.GetNbStar());
				levels.Add(levelDict);
			}
			chapterDict.Add("Levels", levels);
			chapters.Add(chapterDict);
		}
		Dictionary<string, object> levelDesigndict = new Dictionary<string, object>(2) {
			{ "Chapters", chapters },
			{ "FullyOpen", levelDesignStatus.m_FullyOpen },
			{ "IsDiplomaClaimed", levelDesignStatus.m_IsDiplomaClaimed }
		};

		return levelDesigndict;
	}
	
	/// <summary>
	/// Deletes only the status key; the "Players" list is handled by PlPlayerMgr.
	/// </summary>
	public static void Destroy(string _filename) {
			PlayerPrefs.DeleteKey("PlayerStatus_"+ _filename);
	}
	
	/// <summary>
	/// Renaming onto the same name keeps the data as it is.
	/// </summary>
	public static void  Rename(string _newfilename, string _oldfilename) {
		// Copies the raw JSON string to the new key without parsing it, then deletes the old key.
		if (_newfilename == _oldfilename)
			return;
		String str = PlayerPrefs.GetString("PlayerStatus_"+ _oldfilename);
		PlayerPrefs.SetString("PlayerStatus_"+ _newfilename,str);
		PlayerPrefs.DeleteKey("PlayerStatus_"+ _oldfilename);
	}
	
	/// <summary>
	/// A missing or empty entry leaves the status untouched. Designs that are not in the stored
	/// JSON also keep their current state.
	/// </summary>
	public void Load(string _filename) {
		Debug.Log("Loading "+ _filename);
		String str= PlayerPrefs.GetString("PlayerStatus_"+ _filename);
		
		if (str == null || str.Length == 0) {
			return;
		}
		
		Dictionary<string,object> dict = Json.Deserialize(str) as Dictionary<string,object>;
		ResetFromJsonDict(dict);
	}
	
	/// <summary>
	/// Only keys beginning with "Chapters_" are read as designs. Each one is cleared before
	/// loading, so stored data replaces the old state instead of merging with it. The previous
	/// current key is restored afterwards, and UnlockedPractice defaults to false when it is
	/// absent.
	/// </summary>
	public void ResetFromJsonDict(Dictionary<string,object> statuses) {
		string prevLevelDesign = m_CurrentLevelDesign; 
		
		// Each levelDesign has its own key for now
		foreach (string key in statuses.Keys) {
			if (!key.StartsWith("Chapters_")) {
				continue;
			}
			string levelDesign = key.Substring("Chapters_".Length);
			Dictionary<string, object>  levelDesignStatus = (Dictionary<string, object>) statuses[key];
			
			SetCurrentLevelDesign(levelDesign);
			CurrentLevelDesignStatus().Clear();
			
			LoadStatusesForLevelDesign(levelDesignStatus);
			// Only for the "AppDB2" design, a repair pass runs. Its exceptions are logged and
			// swallowed so loading carries on.
			if ("AppDB2" == levelDesign) {
				TryUnlockingStuckUsersForLevelDesign();
			}
		}
		
		SetCurrentLevelDesign(prevLevelDesign);
		
		m_UnlockedPractice = GetUnlockedPractice(statuses);
	}
	
	
	private void TryUnlockingStuckUsersForLevelDesign() {
		try {
			UnlockStuckUsersForLevelDesign();
		} catch(Exception ex) { Debug.LogException(ex); }
	}
	
	/// <summary>
	/// Finds the first chapter in list order whose m_LastLevelWon is not set and uses its position
	/// as the chapter index for MthChapterBk and OpenChapter. If the count of leading won levels
	/// reaches the chapter's level count, the chapter is marked finished and the next one is
	/// opened. For example, a chapter at position 2 with 10 levels that are all won gives 10 &gt;=
	/// 10, so chapter 3 opens.
	/// </summary>
	private void UnlockStuckUsersForLevelDesign() {
		List<ChapterStatus> chapters = ChapterStatusesForCurrentLevelDesign();
		ChapterStatus lastWonChapter = null;
		int lastWonIdx = 0;
		foreach(ChapterStatus chapter in chapters) {
			if(!chapter.m_LastLevelWon) {
				lastWonChapter = chapter;
				break;
			}
			lastWonIdx++;
		}
		if(lastWonChapter != null) {
			MthChapterBk Chapters = new MthChapterBk();
			Chapters.Start();
			// Stops when the position is beyond the chapters that MthChapterBk knows about, which
			// also keeps the m_LChapterPto lookup in range.
			if(lastWonIdx >= Chapters.GetNbChapter()) {
				return;
			}
			int lastCompletedLevelIdx = LastCompletedLevelIntIdx(lastWonChapter);
			int levelCount = CountLevelsInChapter(Chapters, lastWonIdx); 
			if(lastCompletedLevelIdx >= levelCount) {
				Debug.Log("*** Fixing stuck chapter " + lastWonIdx + " and opening next. (LevelCount=" + levelCount + ", LastCompletedLevelIdx=" + lastCompletedLevelIdx);
				lastWonChapter.m_LastLevelWon = true;
				OpenChapter(lastWonIdx + 1);
			}
		}
	}
	
	/// <summary>
	/// Counts the won levels at the start of the list, in Values order. For example, won, won,
	/// open, won gives 2.
	/// </summary>
	private static int LastCompletedLevelIntIdx(ChapterStatus _Chapter){
		int idx = 0;
		for (; idx< _Chapter.m_LLevelStatus.Values.Count; idx++) {
			LevelStatus LevelStatus = (LevelStatus)_Chapter.m_LLevelStatus.Values[idx];
			if(!LevelStatus.IsWon()){
				break;
			}
		}
		return idx;
	}
	
	private static int CountLevelsInChapter(MthChapterBk Chapters, int ChapterIdx) {
		MthLevelBk levels = new MthLevelBk();
		levels.StartChapter(Chapters.m_LChapterPto[ChapterIdx]);
		return levels.NbLevels();
	}
	
	
	/// <summary>
	/// Returns false when the key is missing.
	/// </summary>
	private bool GetUnlockedPractice(Dictionary<string, object> statuses) {
		bool unlocked = false;
		if (statuses.ContainsKey("UnlockedPractice")) {
			unlocked = (bool) statuses["UnlockedPractice"];
		}
		return unlocked;
	}
	
	/// <summary>
	/// Only IsDiplomaClaimed is optional; any other missing key throws. m_FullyOpen is set before
	/// the chapters load, so the GetOrCreate calls below may unlock a status first, but SetStatus
	/// then overwrites it with the stored state.
	/// </summary>
	private void LoadStatusesForLevelDesign(Dictionary<string, object>  _LevelDesignStatus) {
		bool isDiplomaClaimed = false;
		if (_LevelDesignStatus.ContainsKey("IsDiplomaClaimed")) {
			isDiplomaClaimed = (bool) _LevelDesignStatus["IsDiplomaClaimed"];
		}
		CurrentLevelDesignStatus().m_IsDiplomaClaimed = isDiplomaClaimed;
		
		bool fullyOpen = (bool) _LevelDesignStatus["FullyOpen"];
		CurrentLevelDesignStatus().m_FullyOpen = fullyOpen;
		
		List<object> tabChapters = (List<object>) _LevelDesignStatus["Chapters"];
		foreach(object chapterO in tabChapters) {
			Dictionary<string, object> chapter = (Dictionary<string, object>) chapterO;
			int index = IntOf(chapter["Index"]);
			ChapterStatus chapterStatus = GetOrCreateChapterStatus(index);
			chapterStatus.SetStatus((LockState) IntOf(chapter["LockState"]));
			chapterStatus.m_LastLevelWon = (bool) chapter["LastLevelWon"];

			List<object> levels = (List<object>) chapter["Levels"];
			foreach(object levelO in levels) {
				Dictionary<string, object> level = (Dictionary<string, object>) levelO;
				string numLevel = (string) level["NumLevel"];
				LockState lockState = (LockState) IntOf(level["LockState"]);
				int nbStar = IntOf(level["NbStar"]);
				LevelStatus levelStatus = GetOrCreateLevelStatus(index, numLevel);
				levelStatus.SetStatus(lockState, nbStar);
			}
		}
	}

	private int IntOf(object int32) {
		return (int) int32;
	}
	
	
	#endregion Json stuff
}
