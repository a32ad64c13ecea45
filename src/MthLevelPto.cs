using System.Collections.Generic;
using System.Globalization;

//****************************************************************************
// A level as its chapter file's "config" gives it: the equation, the deck, the
// rules, the best move count, the recorded solution (the gestures of its moves, as
// InputInfoReader reads them), the side facing x it ends with, the new power it
// brings and the tutorial it plays
//****************************************************************************
public class MthLevelPto
{
	public string m_FullName;
	public string m_BackgroundImage;
	public bool m_FormatInLine;
	public MthCardLine m_EqtLine;
	public List<string> m_LDeckCardStr = new List<string>();
	public List<RlRuleMgr.RuleInfo> m_LRule = new List<RlRuleMgr.RuleInfo>();
	public int m_NbMoveBest;
	public List<string> m_LSolutionStr = new List<string>();
	public MthCardBase m_BestSolution;
	public string m_NewPowerKey = "";
	/// <summary>
	/// The tutorial the level plays, by its class name less "MthTuto"; empty for none.
	/// </summary>
	public string m_TutoName = "";
	public bool m_ShowStarNbCoup = true;
	public bool m_ShowStarYum = false;

	/// <summary>
	/// The type the cards of the level take, kept where the rules read it.
	/// </summary>
	public void SetPreferedCardType(MthCardPto.CardType _Type)
	{
		RlRuleMgr.PreferedCardType = _Type;
	}

//****************************************************************************
// Reading
//****************************************************************************
	public static MthLevelPto BuildFromJson(IDictionary<string, object> _Data, string _FileName, string _LevelId, bool _DoCreateEquation)
	{
		JSONRequest aConfig = new JSONRequest(new Dictionary<string, object>(_Data));
		MthLevelPto aPto = new MthLevelPto();
		aPto.m_LDeckCardStr = Strings(aConfig.OptionalField("deck", null));
		foreach (string aRule in Strings(aConfig.OptionalField("rules", null)))
		{
			aPto.m_LRule.Add(new RlRuleMgr.RuleInfo(aRule, true, true));
		}
		aPto.m_NbMoveBest = aConfig.OptionalIntField("bestMoves", 0);
		aPto.m_LSolutionStr = Strings(aConfig.OptionalField("solution", null));
		aPto.m_NewPowerKey = aConfig.DecodeOptionalString("newPower", "");
		aPto.m_TutoName = aConfig.DecodeOptionalString("tuto", "");
		if (_DoCreateEquation)
		{
			aPto.m_EqtLine = aPto.ParseLine(aConfig.DecodeOptionalString("equation", "="));
			string aBest = aConfig.DecodeOptionalString("bestSolution", "");
			if (aBest != string.Empty)
			{
				aPto.m_BestSolution = aPto.ParseLine("x=" + aBest).m_RightSide;
			}
		}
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

//****************************************************************************
// Equations: sums of products of numbers, letters and bracketed sums, "2*x+1=7"
//****************************************************************************
	/// <summary>
	/// An equation written as text, made of cards of the prefered type.
	/// </summary>
	public MthCardLine ParseLine(string _Text)
	{
		string[] aSides = _Text.Replace(" ", "").Split('=');
		if (aSides.Length != 2)
		{
			throw new System.FormatException("Not an equation: " + _Text);
		}
		MthCardLine aLine = new MthCardLine();
		int aPos = 0;
		aLine.m_LeftSide = ParseSum(aSides[0], ref aPos);
		aPos = 0;
		aLine.m_RightSide = ParseSum(aSides[1], ref aPos);
		aLine.m_LeftSide.m_Parent = aLine;
		aLine.m_RightSide.m_Parent = aLine;
		return aLine;
	}

	MthCardGroupAdd ParseSum(string _Text, ref int _Pos)
	{
		MthCardGroupAdd aSum = new MthCardGroupAdd();
		bool aPositiv = true;
		while (_Pos < _Text.Length && _Text[_Pos] != ')')
		{
			if (_Text[_Pos] == '+' || _Text[_Pos] == '-')
			{
				aPositiv = _Text[_Pos] == '+';
				_Pos++;
			}
			aSum.Add(ParseProduct(_Text, ref _Pos), aPositiv, false);
			aPositiv = true;
		}
		if (aSum.m_LEqtGroupElt.Count == 0)
		{
			throw new System.FormatException("Empty side in: " + _Text);
		}
		return aSum;
	}

	MthCardBase ParseProduct(string _Text, ref int _Pos)
	{
		MthCardBase aFirst = ParseFactor(_Text, ref _Pos);
		if (_Pos >= _Text.Length || (_Text[_Pos] != '*' && _Text[_Pos] != '/'))
		{
			return aFirst;
		}
		MthCardGroupMult aProduct = new MthCardGroupMult();
		aProduct.Add(aFirst, true, false);
		while (_Pos < _Text.Length && (_Text[_Pos] == '*' || _Text[_Pos] == '/'))
		{
			bool aDivisor = _Text[_Pos] == '/';
			_Pos++;
			aProduct.Add(ParseFactor(_Text, ref _Pos), true, aDivisor);
		}
		return aProduct;
	}

	MthCardBase ParseFactor(string _Text, ref int _Pos)
	{
		if (_Pos >= _Text.Length)
		{
			throw new System.FormatException("Missing card at the end of: " + _Text);
		}
		if (_Text[_Pos] == '(')
		{
			_Pos++;
			MthCardGroupAdd aInside = ParseSum(_Text, ref _Pos);
			_Pos++;
			return aInside;
		}
		int aStart = _Pos;
		while (_Pos < _Text.Length && (char.IsLetterOrDigit(_Text[_Pos]) || _Text[_Pos] == '.'))
		{
			_Pos++;
		}
		if (_Pos == aStart)
		{
			throw new System.FormatException("Unexpected '" + _Text[_Pos] + "' in: " + _Text);
		}
		string aCard = _Text.Substring(aStart, _Pos - aStart);
		float aNum;
		if (float.TryParse(aCard, NumberStyles.Float, CultureInfo.InvariantCulture, out aNum))
		{
			return new MthCardEltNum(aNum, RlRuleMgr.PreferedCardType);
		}
		return new MthCardEltStr(aCard, aCard == "x" ? MthCardPto.CardType.X : RlRuleMgr.PreferedCardType);
	}
}
