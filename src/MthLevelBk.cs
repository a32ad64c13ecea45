/*
 * Holds one chapter's parsed JSON as a singleton and answers level lookups against it.
 * StartChapter must run first: it reads the text through GameDataMgr and deserializes it with
 * MiniJSON into a dictionary whose "levels" list has entries carrying "levelId" and "config". For
 * the Opening game it renumbers the ids, then CreateLevelInfo builds a two-level table from each
 * id's two digits. The static helpers read that table through m_Inst, so they depend on
 * GetInstance and StartChapter having run.
 */
using System.Collections.Generic;
using MiniJSON;

public class MthLevelBk
{
    public string                                       m_Filename;
    public List<LevelInfo>                              m_LevelInfo = new List<LevelInfo>();
    IDictionary<string, object>                         m_ChapterData;  // This could be the all book(3hrs) or all chapter(15min)


    ///////////////////////////////////////////////////////////////////
    /// Public function ///////////////////////////////////////////////
    public MthLevelBk()
    {
    }

    // Utilisation de la conception singleton
    private static MthLevelBk m_Inst = null;
    /// <summary>
    /// Creates the instance on the first call.
    /// </summary>
    static public MthLevelBk GetInstance()
    {
        if (m_Inst == null)
        {
            m_Inst = new MthLevelBk();
        }
        return m_Inst;
    }

    /// <summary>
    /// Returns the "levels" array of the chapter JSON, or null if that key holds something other
    /// than a list.
    /// </summary>
    public List<object> GetLevelsData()
    {
        return m_ChapterData["levels"] as List<object>;
    }

    /// <summary>
    /// Reads and parses the chapter file, then rebuilds m_LevelInfo. For the Opening game the ids
    /// are renumbered first, so the table is built from the new ids.
    /// </summary>
    public void StartChapter(MthChapterPto _Chapter)
    {
        // Read the file
        m_Filename = _Chapter.m_CurrentFile;
        string _Contents =  GameDataMgr.Instance.ReadChapterText(m_Filename);

        // Parse the JSON file 
        m_ChapterData = (IDictionary<string, object>)Json.Deserialize(_Contents);
        if (PrefMgr.m_Game == PrefMgr.Game.Opening)
        {
            ChangeLevelIDFormat();
        }

        // Create the level structure
        CreateLevelInfo();
    }

    /// <summary>
    /// Looks up the level's "config" object and passes it, with the file name and id, to
    /// MthLevelPto.BuildFromJson.
    /// </summary>
    public MthLevelPto LoadLevelById(string _LevelId, bool _DoCreateEquation = true)
    {
        IDictionary<string, object> _LevelData = FindLevelData(_LevelId);

        return MthLevelPto.BuildFromJson(_LevelData, m_Filename, _LevelId, _DoCreateEquation);
    }


    ///////////////////////////////////////////////////////////////////
    /// Local function /////////////////////////////////////////////////

    private IDictionary<string, object>  FindLevelData(string _LevelId)
    {

        // An unknown id makes FindLevelIdx return -1, which the list indexer rejects with
        // ArgumentOutOfRangeException.
        List<object> _Levels = (List<object>)m_ChapterData["levels"];
        IDictionary<string, object> _Level = (IDictionary<string, object>)_Levels[FindLevelIdx(_LevelId)];
        return (IDictionary<string, object>)_Level["config"];
    }

    public int NbLevels()
    {
        List<object> _Levels = (List<object>)m_ChapterData["levels"];
        return _Levels.Count;
    }

    public string FindLevelId(int _LevelIdx)
    {
        List<object> _Levels = (List<object>)m_ChapterData["levels"];
        IDictionary<string, object> _LevelCarac = (IDictionary<string, object>)_Levels[_LevelIdx];
        return (string)_LevelCarac["levelId"];
    }

    /// <summary>
    /// Searches "levels" in order for the entry whose "levelId" equals _LevelId. The first match
    /// wins, and a miss logs and returns -1.
    /// </summary>
    public int FindLevelIdx(string _LevelId)
    {
        List<object> _Levels = (List<object>)m_ChapterData["levels"];

        int _Found = 0;
        foreach (object ol in _Levels)
        {
            IDictionary<string, object> _LevelCarac = (IDictionary<string, object>)ol;
            string _LevelCaracIDX = (string)_LevelCarac["levelId"];
            if (_LevelCaracIDX == _LevelId)
            {
                return _Found;
            }
            _Found++;
        }
        UnityEngine.Debug.Log("Level Not Found : (" + _LevelId + ")");
        return -1;
    }

    /// <summary>
    /// Sums the stars of every sublevel in the level table for the current player and chapter.
    /// GetOrCreateLevelStatus creates a status for any level not yet recorded.
    /// </summary>
    public static int GetNbrStarsWonInCurrentChapter()
    {
        int _Nb = 0;
        for (int i = 0; i < GetNbLevel(); i++)
        {
            for (int n = 0; n < GetNbSubLevel(i); n++)
            {
                string _LevelId = GetSubLevelId(i, n);
                PlPlayerStatus.LevelStatus _LStatus = PlPlayerMgr.m_CurrentPlayer.GetOrCreateLevelStatus(MthChapterMgr.m_ChapterCurrentID, _LevelId);
                _Nb += _LStatus.GetNbStar();
            }
        }
        return _Nb;
    }

    /// <summary>
    /// Change the format of the levelID : Instead of storing the first level of the 1 chapter as "11", we store it 
    /// as "00". It makes it easier to use 2D Table
    /// </summary>
    private void ChangeLevelIDFormat()
    {
        // An empty level list is left as it is.
        List<object> _LLevels = (List<object>)m_ChapterData["levels"];
        if (_LLevels.Count == 0)
        {
            return;
        }
        IDictionary<string, object> _Level = (IDictionary<string, object>)_LLevels[0];
        string _LevelID = (string)_Level["levelId"];
        
        if  (_LevelID.Length == 2)       //We set the new format anyway even if we used a book which doesn't get more than 10 x 10 levels
        {
            return;
        }

        // Chapters of 7 levels or fewer keep their ids. Larger ones are laid out in 7 columns,
        // where the id is the column digit followed by the row digit and the first _RemainingCol
        // columns get one extra row. Example: 17 levels give _Row = 2 and _RemainingCol = 3, so
        // columns 0 to 2 take 3 levels each ("00", "01", "02", "10", and so on) and columns 3 to 6
        // take 2 each, for 9 + 8 = 17.
        int _Nb = _LLevels.Count;
        if (_Nb > 7)
        {
            int _y = 0;
            int _x = 0;
            int _Row = _Nb / 7;
            int _RemainingCol = _Nb - _Row * 7;
            foreach (object ol in _LLevels)
            {
                string _NewID = _y.ToString() + _x.ToString();
                IDictionary<string, object> _LevelX = (IDictionary<string, object>)ol;
                _LevelX["levelId"] = _NewID;

                _x++;
                // Column _y is full after _Row + 1 entries while _y < _RemainingCol, and after
                // _Row entries from then on.
                if ((_y < _RemainingCol ? _x >= (_Row + 1) : _x >= (_Row)))
                {   //We pass to the next col so we reset the _x value
                    _y++;
                    _x = 0;
                }
            }
        }
    }

    /// <summary>
    /// Builds m_LevelInfo as a table indexed by the first digit of each id, and appends each level
    /// in file order as a sublevel of that column.
    /// </summary>
    private void CreateLevelInfo()
    {
        m_LevelInfo.Clear();
        List<object> _Levels = (List<object>)m_ChapterData["levels"];

        // One level is becoming a column
        // One sublevel a square in the column
        foreach (object ol in _Levels)
        {
            IDictionary<string, object> _Level = (IDictionary<string, object>)ol;
            string _LevelID = (string)_Level["levelId"];

            int iLevel = GetLevel(_LevelID);
            // Pads the list with empty LevelInfo entries up to iLevel, so an id starting with "3"
            // works even when columns 0 to 2 have no entry yet.
            while (m_LevelInfo.Count <= iLevel)
            { // We add as many row as needed
                m_LevelInfo.Add(new LevelInfo());
            }

            SubLevelInfo _SubLevelInfo = new SubLevelInfo(_LevelID);
            m_LevelInfo[iLevel].m_LSubLevelInfo.Add(_SubLevelInfo);
        }
    }

    /// <summary>
    /// Reads a single digit, so "12" gives level 1 and sublevel 2. A non-digit first character
    /// makes int.Parse throw.
    /// </summary>
    public static int GetLevel(string _levelId)
    {
        return int.Parse("" + _levelId[0]);   //The level is the unit part
    }
    public static int GetSubLevel(string _levelId)
    {
        return int.Parse("" + _levelId[1]);      //The sublvl is the decimal part
    }

    public static int GetNbLevel()
    {
        return m_Inst.m_LevelInfo.Count;
    }

    /// <summary>
    /// A level past the end counts as having no sublevels. A negative index is not checked.
    /// </summary>
    public static int GetNbSubLevel(int _LevelID)
    {
        if (_LevelID >= GetNbLevel())
        {
            return 0;
        }
        else
        {
            return m_Inst.m_LevelInfo[_LevelID].m_LSubLevelInfo.Count;
        }
    }

    /// <summary>
    /// Returns the id stored in that cell. It returns null when the singleton or the table is
    /// missing, or when either index is too large.
    /// </summary>
    public static string GetSubLevelId(int _LevelID, int _SubLevelIdx)
    {
        if (m_Inst == null || m_Inst.m_LevelInfo == null)
        {
            return null;
        }
        else if (_LevelID >= GetNbLevel())
        {
            return null;
        }
        else if (_SubLevelIdx >= GetNbSubLevel(_LevelID))
        {
            return null;
        }
        else
        {
            return m_Inst.m_LevelInfo[_LevelID].m_LSubLevelInfo[_SubLevelIdx].m_Name;
        }
    }

    /// <summary>
    /// Same lookup as GetSubLevelId but without the singleton check. It returns the stored level
    /// id, which is also what serves as the name here.
    /// </summary>
    public static string GetSubLevelFilename(int _LevelID, int _SubLevelID)
    {
        if (_LevelID >= GetNbLevel())
        {
            return null;
        }
        else if (_SubLevelID >= GetNbSubLevel(_LevelID))
        {
            return null;
        }
        else
        {
            return m_Inst.m_LevelInfo[_LevelID].m_LSubLevelInfo[_SubLevelID].m_Name;
        }
    }

    //////////////////////////////
    public static int CountAllSubLevel()
    {
        int _Nb = 0;
        for (int i = 0; i < m_Inst.m_LevelInfo.Count; i++)
        {
            _Nb += m_Inst.m_LevelInfo[i].m_LSubLevelInfo.Count;
        }
        return _Nb;
    }

    ////////////////////////////////////////////////////////////
    public class SubLevelInfo
    {
        public string m_Name = string.Empty;

        public SubLevelInfo(string _name)
        {
            m_Name = _name;
        }
    }

    /// <summary>
    /// One column of the level table. Its sublevels keep the order in which they appear in the
    /// chapter file.
    /// </summary>
    public class LevelInfo
    {
        public List<SubLevelInfo> m_LSubLevelInfo = new List<SubLevelInfo>();
    }
}
