using System.Collections.Generic;

//****************************************************************************
// A level as its chapter file's "config" gives it: the equation, the deck, the
// rules, the best move count and the recorded solution (the equation after each move)
//****************************************************************************
public class MthLevelPto
{
	public string m_FullName;
	public string m_LevelId;
	public string m_BackgroundImage;
	public bool m_FormatInLine;
	public string m_EqtStr;
	public List<string> m_LDeckCardStr = new List<string>();
	public List<string> m_LRuleStr = new List<string>();
	public int m_NbMoveBest;
	public List<string> m_LSolutionStr = new List<string>();
	public string m_NewPowerKey = "";
	public bool m_ShowStarNbCoup = true;
	public bool m_ShowStarYum = false;

	public static MthLevelPto BuildFromJson(IDictionary<string, object> _Data, string _FileName, string _LevelId, bool _DoCreateEquation)
	{
		JSONRequest aConfig = new JSONRequest(new Dictionary<string, object>(_Data));
		MthLevelPto aPto = new MthLevelPto();
		aPto.m_FullName = _FileName + "_" + _LevelId;
		aPto.m_LevelId = _LevelId;
		aPto.m_BackgroundImage = aConfig.DecodeOptionalString("background", "");
		aPto.m_EqtStr = aConfig.DecodeOptionalString("equation", "");
		aPto.m_LDeckCardStr = Strings(aConfig.OptionalField("deck", null));
		aPto.m_LRuleStr = Strings(aConfig.OptionalField("rules", null));
		aPto.m_NbMoveBest = aConfig.OptionalIntField("bestMoves", 0);
		aPto.m_LSolutionStr = Strings(aConfig.OptionalField("solution", null));
		aPto.m_NewPowerKey = aConfig.DecodeOptionalString("newPower", "");
		return aPto;
	}

	static List<string> Strings(object _List)
	{
		List<string> aResult = new List<string>();
		if (_List is List<object>)
		{
			foreach (object aItem in (List<object>)_List)
			{
				aResult.Add(aItem.ToString());
			}
		}
		return aResult;
	}
}
