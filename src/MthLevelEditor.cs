/*
 * Builds the fixed level prototype used by the editor: name, background, inline format,
 * transparent cards, a set equation, a set deck and a list of enabled rules. Each part comes from
 * a private static factory, and every call builds a new object graph.
 */
using System.Collections.Generic;

public class MthLevelEditor
{
    public static MthLevelPto CreateEditorProto()
    {
        MthLevelPto _MLP = new MthLevelPto();

        _MLP.m_FullName = "Editor";
        _MLP.m_BackgroundImage = "FondMaths";
        _MLP.m_FormatInLine = true;
        _MLP.SetPreferedCardType(MthCardPto.CardType.Transparent);

        // Enonce
        _MLP.m_EqtLine = CreateMthCardLine();

        // The cards in the deck
        _MLP.m_LDeckCardStr = CreateLDeckCard();

        // Les regles disponibles
        _MLP.m_LRule = CreateLRule();

        return _MLP;
    }

    /// <summary>
    /// The left side is a sum holding one product, whose factors are a sum containing the card "x"
    /// and the shared MthCardBk.m_CardKey card. The right side sums the number 8 and the card "b".
    /// </summary>
    private static MthCardLine CreateMthCardLine()
    {
        MthCardLine _mcl = new MthCardLine();

        MthCardGroupAdd _mcgaLeft = new MthCardGroupAdd();                  // x + 8 = b
        MthCardGroupAdd _mcgaX = new MthCardGroupAdd();
        _mcgaX.Add(new MthCardEltStr("x", MthCardPto.CardType.Transparent));
        MthCardGroupMult _mcgmLeft = new MthCardGroupMult();
        // Positive, not a divisor.
        _mcgmLeft.Add(_mcgaX, true, false);
        _mcgmLeft.Add(MthCardBk.m_CardKey, false, false);                   // x + 8 // le plus de bas
        _mcgaLeft.Add(_mcgmLeft);
        _mcl.m_LeftSide = _mcgaLeft;

        MthCardGroupAdd _mcgaRight = new MthCardGroupAdd();
        _mcgaRight.Add(new MthCardEltNum(8, MthCardPto.CardType.Transparent));
        _mcgaRight.Add(new MthCardEltStr("b", MthCardPto.CardType.Transparent));
        
        _mcl.m_LeftSide = _mcgaLeft;
        _mcl.m_RightSide = _mcgaRight;

        return _mcl;
    }

    /// <summary>
    /// List the card which are usable
    /// </summary>
    /// <returns></returns>
    private static List<string> CreateLDeckCard()
    {
        // Deck entries are card name strings that end up in m_LDeckCardStr. The trailing comments
        // give the value each one shows.
        return new List<string>
        {
            "Bubble",   // Bubble
            "N2",       // 2
            "N2L",      // -2
            "N1L",      // -1
            "N12",      // 12
            "N12L",     // -12
            "N94T",     // 94T: Perdu ?
            "KeyT",     // Clef
        };
    }

    private static List<RlRuleMgr.RuleInfo> CreateLRule()
    {
        // Every rule is built with the same two flags, and "MoveInBoard" is listed twice.
        return new List<RlRuleMgr.RuleInfo>
        {
            new RlRuleMgr.RuleInfo("Kill0", true, false),
            new RlRuleMgr.RuleInfo("Kill1", true, false),
            new RlRuleMgr.RuleInfo("XMinusX",   true, false),
            new RlRuleMgr.RuleInfo("XDivX",     true, false),
            new RlRuleMgr.RuleInfo("DeckToAdd", true, false),
            new RlRuleMgr.RuleInfo("DeckToHole", true, false),
            new RlRuleMgr.RuleInfo("DeckToMult", true, false),
            new RlRuleMgr.RuleInfo("DeckToDiv", true, false),
            new RlRuleMgr.RuleInfo("DeckToBubble", true, false),
            new RlRuleMgr.RuleInfo("MoveInBoard",   true, false),
            new RlRuleMgr.RuleInfo("TurnInDeck", true, false),
            new RlRuleMgr.RuleInfo("TurnInMult", true, false),
            new RlRuleMgr.RuleInfo("TurnOnlyCard",  true, false),
            new RlRuleMgr.RuleInfo("NAddN", true, false),
            new RlRuleMgr.RuleInfo("NMultN", true, false),
            new RlRuleMgr.RuleInfo("Appears1", true, false),
            new RlRuleMgr.RuleInfo("MoveToBubble",  true, false),
            new RlRuleMgr.RuleInfo("KillBubble",    true, false),
            new RlRuleMgr.RuleInfo("MoveInBoard",   true, false),
            new RlRuleMgr.RuleInfo("NXAddNX", true, false),
            new RlRuleMgr.RuleInfo("Factorize3", true, false),
            new RlRuleMgr.RuleInfo("Distribute3", true, false),
            new RlRuleMgr.RuleInfo("CardDestruction", true, false),
            new RlRuleMgr.RuleInfo("CreateCard", true, false),
            new RlRuleMgr.RuleInfo("AntiCreateCard",    true, false),
        };
    }
}
