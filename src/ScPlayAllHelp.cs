/*
 * Drives the game without a player through its menus and every level, replaying each level's
 * recorded solution and recording the levels where the replay does not win or makes more moves
 * than expected. State advances Intro, ScProfile3, ScMenuChap, ScMenuLevel1, MathPlay, loading the
 * scene of the same name, with each step spaced by m_WaitDelay from m_StartTime. In MathPlay,
 * PlayState cycles NotPlaying, Playing, Waiting once per level, then the level and chapter
 * advance. After the last chapter the process exits with code -1 if any error was recorded,
 * otherwise 0.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

using VALROVIA.Shared.Utils;

public class ScPlayAllHelp : MonoBehaviour
{
	/// <summary>
	/// Zero-based start position; the name strings below add 1 for display.
	/// </summary>
	public int m_StartChapter;
	public int m_StartLevel;
	/// <summary>
	/// When true, m_CurrentLevel never advances, so the same level replays indefinitely.
	/// </summary>
	public bool m_RepeatLevelForever;
	
	// internal states
	float m_StartTime;
	float m_StartWaitTime;
	State m_State = State.Intro;
	PlayState m_PlayState = PlayState.NotPlaying;
	int m_CurrentChapter;
	int m_CurrentLevel;
	bool m_ChapterPrepared;
	
	string m_PlayAllHelpRootDir = "target/Records";
	
	/// <summary>
	/// Seconds between automated steps. The end-of-level wait below gives time for tutorial text.
	/// </summary>
	float m_WaitDelay = 1.2f;
	float m_WaitForEndOfLevel = 2.0f;
	
	List<string> m_LRecordError = new List<string>();

	/// <summary>
	/// Enum order is the visit order, because UpdateStd increments m_State, and each name doubles
	/// as the scene name passed to LoadLevel.
	/// </summary>
	enum State
	{
		Intro,
		ScProfile3,
		ScMenuChap,
		ScMenuLevel1,
		MathPlay,
		Max
	}
	
	enum PlayState
	{
		NotPlaying,
		Playing,
		Waiting
	}
	
	public static GameObject m_GOInst = null;

	// Awake is called when the script is being loaded.
	void Awake()
	{
		m_GOInst = gameObject;

		// We do not destroy this gameObject when the level changes.
		DontDestroyOnLoad(m_GOInst);
	}
	
	void Start ()
	{
		// Each run starts from cleared preferences, in English, at the intro.
		PrefMgr.ClearAll();
		StartLanguage(TextMgr.Language.English);
		
		m_CurrentLevel = m_StartLevel;
	}
	
	void StartLanguage(TextMgr.Language _Lang)
	{
		PrefMgr.SetCurrentLanguage(_Lang);
		Application.LoadLevel("Intro");
		m_StartTime = Time.time;
		m_State = State.Intro;
		
		m_ChapterPrepared = false;
	}

	void UpdateStd ()
	{
		if (Time.time > m_StartTime + m_WaitDelay)
		{
			State PrevState = m_State;
			// When the new state is MathPlay, the level id is computed before the scene loads.
			m_State++;
			
			if( PrevState != m_State && m_State == State.MathPlay )
			{
				ComputeLevelToLoad();
			}
			Application.LoadLevel(m_State.ToString());
			
			m_StartTime = Time.time;
			
			// A -10 step pushes both volumes far down on every scene change.
			GOMusicMgr.AddMusicVol( -10.0f );
			GOMusicMgr.AddSoundEffectVol( -10.0f );
		}
	}
	
	void UpdateScMenuChap()
	{
		if (Time.time > m_StartTime + m_WaitDelay)
		{
			m_State++;
			// Depends on ScMenuChap.m_Inst having been set by the chapter menu scene loaded
			// earlier.
			ScMenuChap.m_Inst.StartChapter( m_StartChapter );
			m_CurrentChapter = m_StartChapter;
			m_StartTime = Time.time;
		}
	}
	
	string CurrentChapterAsString()
	{
		// Converts the zero-based index to a two-digit, one-based string: chapter 0 becomes "01".
		return (m_CurrentChapter + 1).ToString().PadLeft(2, '0');
	}

	string CurrentLevelAsString()
	{
		return (m_CurrentLevel + 1).ToString().PadLeft(2, '0');
	}
	
	string CurrentChapterAndLevelAsString()
	{
		// Chapter index 2 and level index 4 give "Ch3-Lvl5". The arguments are already strings, so
		// the "00" format does not pad them.
		return string.Format( "Ch{0:00}-Lvl{1}", ( m_CurrentChapter + 1 ).ToString(), ( m_CurrentLevel + 1 ).ToString() );
	}
	
	void LogLevelError( string _Msg )
	{
		string S = CurrentChapterAndLevelAsString();
		m_LRecordError.Add(S);
		Debug.LogError( "PlayHelp: [" + S + "] ERROR: " + _Msg);
	}
	
	void UpdateMathPlay()
	{
		// The solution starts m_WaitDelay seconds after the level loads.
		if (m_PlayState == PlayState.NotPlaying && Time.time > m_StartTime + m_WaitDelay)
		{
			m_PlayState = PlayState.Playing;
			((ScPlayHelp)ScPlayBase.m_CurrentScene).PlaySolution();
		}
		
		// Play counts as finished once the reader reports the end and at least 4 seconds beyond
		// the start delay have passed.
		if ( m_PlayState == PlayState.Playing
			&& Time.time > m_StartTime + m_WaitDelay + 4.0f
			&& MthLevelInst.m_Instance.m_Reader.ReadIsFinished() )
		{
			m_PlayState = PlayState.Waiting;
			m_StartWaitTime = Time.time;
		}
		
		// wait 2 seconds for eventual tutorial text
		if ( m_PlayState == PlayState.Waiting
			&& Time.time > m_StartWaitTime + m_WaitForEndOfLevel ) {
			m_PlayState = PlayState.NotPlaying;

			if (! MthLevelFunc.IsWon())
			{
				LogLevelError( "Solver unable to solve level within timeout" );
			}

			if (! MthLevelResult.m_Inst.HadNoUselessMoves())
			{
				LogLevelError( "Solver had more moves than expected" );
			}
			
			m_StartTime = Time.time;
			if ( m_RepeatLevelForever == false )
				m_CurrentLevel++;
			// Levels are counted in the current chapter's book; past the last one, play moves to
			// level 0 of the next chapter.
			int TotalNbLevel = MthLevelBk.CountAllSubLevel();
			if ( m_CurrentLevel >= TotalNbLevel ) {
				m_CurrentChapter++;
				m_CurrentLevel = 0;
				if (m_CurrentChapter >= MthChapterBk.GetInstance().m_LChapterPto.Count)
				{
					m_State++;
					
					int ret = 0;
					if (m_LRecordError.Count > 0)
					{
						ret = -1;
						
						StringBuilder sb = new StringBuilder();
						sb.Append("PlayHelp: please check solution recording for levels: ");
						sb.Append(string.Join(", ", m_LRecordError.ToArray()));
						Debug.LogError(sb.ToString());
					}
					else
					{
						Debug.Log("PlayHelp: no error found");
					}
						
					// The exit code tells the calling batch process whether any level failed.
					BatchModeExit.quit(ret);
					
					return;
				}
				// The chapter is started in both the chapter manager and the level book so that
				// ComputeLevelToLoad reads the new chapter's levels.
				MthChapterMgr.StartChapter( m_CurrentChapter );
				MthLevelBk.GetInstance().StartChapter( MthChapterMgr.m_ChapterCurrent.m_Pto );
				GOMusicMgr.AddMusicVol( -10.0f );
				GOMusicMgr.AddSoundEffectVol( -10.0f );
			}
			ComputeLevelToLoad();
			Application.LoadLevel( "MathPlay" );
		}
	}
	
	void ComputeLevelToLoad()
	{
		List<object> LData = MthLevelBk.GetInstance().GetLevelsData();
		// Takes the "levelId" entry of the current level's data. An index past the end of the list
		// throws.
		IDictionary<string, object> Dict = (IDictionary<string, object>)LData[m_CurrentLevel];
		ScInfoMgr.m_LevelToLoad = Dict["levelId"] as string;
	}
	
	void Update () {
		switch ( m_State ) {
		case ScPlayAllHelp.State.Intro: {
			UpdateStd();
			break;
		}
		case State.ScProfile3: {
			UpdateStd();
			break;
		}
		case State.ScMenuChap: {
			if ( Time.time > m_StartTime + m_WaitDelay ) {
				// The first pass loads the selected player slot and level design, then restarts
				// the timer. After a further delay, the second pass starts the chapter.
				if ( m_ChapterPrepared == false ) {
					m_ChapterPrepared = true;
					if ( ScMenuProfile2.m_Inst != null )
						PlPlayerMgr.LoadPlayer( ScMenuProfile2.m_Inst.m_AAvatarSlot[ PrefMgr.m_SlotSelected ] );
					PlPlayerMgr.SetCurrentLevelDesign();
					m_StartTime = Time.time;
				} else {
					UpdateScMenuChap();
				}
			}
			break;
		}
		case ScPlayAllHelp.State.ScMenuLevel1: {
			// "00" is only a default: if UpdateStd moves on to MathPlay, ComputeLevelToLoad
			// overwrites it with the real level id.
			ScInfoMgr.m_LevelToLoad = "00";
			UpdateStd();
			if (m_State == State.MathPlay) {
				ScreenMgr.m_Inst.ForceIpadStd();
				ScreenMgr.m_ForceIpadScreen = true;
			}
			break;
		}
		case ScPlayAllHelp.State.MathPlay: {
			UpdateMathPlay();
		}
			break;
		case ScPlayAllHelp.State.Max:
			break;
		}
	}
}
