/*
 * Keeps an on-screen debug overlay driven by static state. Recent mouse events, mouse-up events,
 * touch counts and rule executions go into bounded queues, each dropping its oldest entry when
 * full. A tap sequence in the bottom screen corners or the D key cycles the display level. Update
 * must run each frame for the key shortcuts, and OnGUI draws what the current level allows.
 * Outside production builds, RegisterTouch feeds both the event list and the corner-tap check.
 */
using System.Text;
using UnityEngine;

public class DebugMgr
{
    #region class RuleExecuteEvt

    /// <summary>
    /// Pairs a rule with the event that ran it and a click type, for the "Last rules" list in
    /// OnGUI.
    /// </summary>
    private class RuleExecuteEvt
    {
        private RlRuleBase m_Rule;
        internal readonly MouseUtil.Evt m_Evt;
        private string m_ClicType;

        internal RuleExecuteEvt(RlRuleBase _Rule, MouseUtil.Evt _Evt, string _ClicType)
        {
            m_Rule = _Rule;
            m_Evt = _Evt;
            m_ClicType = _ClicType;
        }

        public override string ToString()
        {
            StringBuilder LStrBuilder = new StringBuilder();
            // Produces text such as "Rule: <event time> <rule name> <click type>".
            LStrBuilder.Append("Rule: ").Append(m_Evt.m_Time).Append(" ").Append(m_Rule.m_Name).Append(" ").Append(m_ClicType);

            return LStrBuilder.ToString();
        }
    }

    #endregion

    #region Show/Hide Debug

	/// <summary>
	/// Any value other than Nothing wins over m_ShowDebug in GetShowDebug, so toggling then has no
	/// visible effect.
	/// </summary>
	private static ShowDebugStatus FORCE_DEBUG = ShowDebugStatus.Nothing;

    private static float DebugTriggerWithinSeconds = 10.0f;
	private static float CornerSize = 30.0f;
	/// <summary>
	/// Both corner areas are 30 by 30 and are computed from Screen size once, when the class is
	/// first used, so a later resolution change doesn't move them.
	/// </summary>
	private static Rect BottomLeft = new Rect(0, Screen.height - CornerSize, CornerSize, CornerSize);
	private static Rect BottomRight = new Rect(Screen.width - CornerSize, Screen.height - CornerSize, CornerSize, CornerSize);
    public static ShowDebugStatus m_ShowDebug = ShowDebugStatus.Nothing;
    private static Vector2 m_LastCardPos;
    private static string m_LastExceptionAsString;
    private static SimpleQueue m_LastMouseEvents = new SimpleQueue();
    /// <summary>
    /// Holds at most four events, the number CheckToggleDebug needs, because RecordClick queues
    /// into it with a limit of 4.
    /// </summary>
    private static SimpleQueue m_LastMouseAfterFirstUpEvents = new SimpleQueue(); // debug toggle is triggered on mouse up
    private static int m_MaxMouseEvents = 20;
    private static SimpleQueue m_LastTouchCounts = new SimpleQueue();
    private static int m_MaxTouchCounts = 40;
    private static SimpleQueue m_LastRuleExecutes = new SimpleQueue();
    private static int m_MaxRuleExecutes = 10;
	private static string m_BlockedInputID;

	/// <summary>
	/// ToggleDebug cycles Nothing, All, LevelOnly and back to Nothing, and Max only serves as the
	/// cycle length.
	/// </summary>
	public enum ShowDebugStatus
	{
		Nothing = 0,
		All,
		LevelOnly,
		Max
	}

    #endregion

    private DebugMgr()
    {
    }

    public static void NotifyLastExceptionAsString(string _LastExceptionAsString)
    {
        // A null text leaves the stored one as it is.
        if (_LastExceptionAsString != null)
        {
            m_LastExceptionAsString = _LastExceptionAsString;
        }
    }

    public static void RegisterRuleExecute(RlRuleBase _Rule, MouseUtil.Evt _Evt, string _ClicType)
    {
        // Keeps at most m_MaxRuleExecutes (10) entries, and the oldest goes first.
        DebugMgr.QueueWithMax(m_LastRuleExecutes, new DebugMgr.RuleExecuteEvt(_Rule, _Evt.Clone(), _ClicType), m_MaxRuleExecutes);
    }

    public static void RegisterTouch(MouseUtil.Evt _Evt)
    {
        // In production builds no touch is recorded, so the corner-tap toggle can't fire there.
        if (PrefMgr.m_ProdVersion)
        {
            return; // ASAP we don't need to track this in PROD
        }

        // The same cloned event goes into the event list and, if it is a mouse-up, into the
        // corner-tap queue.
        MouseUtil.Evt evt = _Evt.Clone();
        QueueWithMax(m_LastMouseEvents, evt, m_MaxMouseEvents);

        RecordClick(evt);

        if (CheckToggleDebug())
        {
            ToggleDebug();
            // Emptying the queue after a toggle means four new taps are needed, so the next
            // mouse-up can't toggle again with three old taps.
            m_LastMouseAfterFirstUpEvents.Clear();
        }
    }

    public static void RecordLastMovedCardPosition(MthCardBase _Card)
    {
        m_LastCardPos.x = _Card.m_WL2.x;
        m_LastCardPos.y = _Card.m_WL2.y;
    }

    private static void RecordClick(MouseUtil.Evt _Evt)
    {
        if (_Evt.m_State == MouseUtil.State.AfterFirstUp)
        {
            QueueWithMax(m_LastMouseAfterFirstUpEvents, _Evt, 4);
        }
    }

    /// <summary>
    /// Checks if the 4 last touches that are uped are on bottom left then right then left then right again
    /// </summary>
    /// <returns>true if debug should be toggled</returns>
    public static bool CheckToggleDebug()
    {
        // Reads the queue from its newest entry backwards. The newest tap must be bottom right,
        // then bottom left, right and left, each made less than 10 seconds before Time.time. For
        // example, taps at left, right, left, right within 10 seconds return true, and fewer than
        // four recorded taps return false.
        object[] array = m_LastMouseAfterFirstUpEvents.ToArray();
        if (array.Length < 4)
        {
            return false;
        }
        bool isDebugTriggered = true;
        int index = array.Length;
        isDebugTriggered &= IsWithinAreaAndLessOldThan((MouseUtil.Evt)array[--index], BottomRight, DebugTriggerWithinSeconds);
        isDebugTriggered &= IsWithinAreaAndLessOldThan((MouseUtil.Evt)array[--index], BottomLeft, DebugTriggerWithinSeconds);
        isDebugTriggered &= IsWithinAreaAndLessOldThan((MouseUtil.Evt)array[--index], BottomRight, DebugTriggerWithinSeconds);
        isDebugTriggered &= IsWithinAreaAndLessOldThan((MouseUtil.Evt)array[--index], BottomLeft, DebugTriggerWithinSeconds);
        return isDebugTriggered;
    }

    public static void ToggleDebug()
    {
        // For example, All (1) becomes 2, LevelOnly, and LevelOnly (2) becomes (2 + 1) % 3 = 0,
        // Nothing.
        m_ShowDebug = (ShowDebugStatus)(((int)m_ShowDebug + 1) % (int)ShowDebugStatus.Max);
    }

    internal static bool IsLessOldThan(MouseUtil.Evt _Evt, float _seconds)
    {
        // Compares against Time.time, the seconds since the game started, in the same units as the
        // event's m_Time.
        return Time.time - _Evt.m_Time < _seconds;
    }

    internal static bool Within(MouseUtil.Evt _Evt, Rect _Rect)
    {
        // The z component is 0, and Rect.Contains only checks x and y.
        return _Rect.Contains(new Vector3(_Evt.m_MousePos.x, _Evt.m_MousePos.y));
    }

    internal static bool IsWithinAreaAndLessOldThan(MouseUtil.Evt _Evt, Rect _Area, float _Seconds)
    {
        return Within(_Evt, _Area) && IsLessOldThan(_Evt, _Seconds);
    }

    #region IPhone Touches Debug

    public static void RegisterIPhoneTouch(int count)
    {
        QueueWithMax(m_LastTouchCounts, count, m_MaxTouchCounts);
    }

    /// <summary>
    /// Because elements arrive one at a time, a single dequeue is enough to keep the count at or
    /// below max.
    /// </summary>
    private static void QueueWithMax<T>(SimpleQueue _Queue, T elt, int max)
    {
        _Queue.Enqueue(elt);
        if (_Queue.Count > max)
        {
            _Queue.Dequeue();
        }
    }

    #endregion

    public static void NotifyBlockInput(bool _BlockedInput, string _ID)
    {
        if (_BlockedInput)
        {
            // BECAREFUL!!! It is necessary to set it to "" when unblocking to avoid ghost ID shine around
            m_BlockedInputID = _ID;
        }
        else
        {
            // Clearing the ID on unblock keeps the label from showing the ID of a block that has
            // ended.
            m_BlockedInputID = string.Empty;
        }
    }

    private static void HandleKeyPresses()
    {
        if (Input.GetKeyDown(KeyCode.D))
        {
            ToggleDebug();
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            PrefMgr.NextLanguage();
        }
    }

	private static ShowDebugStatus GetShowDebug()
	{
		// A forced status overrides whatever the toggles have set.
		if (FORCE_DEBUG != ShowDebugStatus.Nothing)
			return FORCE_DEBUG;
		else
			return m_ShowDebug;
	}

    public static void Update()
    {
        HandleKeyPresses();
    }

    public static void OnGUI()
    {
        if (GetShowDebug() == ShowDebugStatus.Nothing)
        {
            return;
        }

        // Skin and font are saved so the end of the method can restore them after drawing with the
        // tutorial font.
        GUISkin saveSkin = GUI.skin;
        Font saveFont = GUI.skin.font;
        // The font is changed before the early return below, so that return puts it back.
        GUI.skin.font = FontMgr.GetFont(FontMgr.Type.Tuto, 0).font;
        
        if (ScPlayBase.m_CurrentScene != null && ScPlayBase.m_CurrentScene.m_CurrentLevelStringId != null)
        {
            GUI.Label(new Rect(5, Screen.height - 30, 200, 25), ScPlayBase.m_CurrentScene.m_CurrentLevelStringId);
        }
        // Vector2.zero means no card position has been recorded, so a card moved to exactly the
        // origin is not shown.
        if (m_LastCardPos != Vector2.zero)
        {
            GUI.Label(new Rect(5, Screen.height - 60, 200, 25), "Card Pos = " + m_LastCardPos.ToString());
        }

        // LevelOnly stops after the level ID and card position, and all other labels are drawn
        // only for All.
        if (GetShowDebug() == ShowDebugStatus.LevelOnly)
        {
            GUI.skin.font = saveFont;
            return;
        }

        GUI.Label(new Rect(5, Screen.height - 90, 300, 25), "BlockedInput = " + m_BlockedInputID);

        if (m_LastExceptionAsString != null)
        {
            GUI.Label(new Rect(250, Screen.height - 300, 600, 300), "Error=" + m_LastExceptionAsString);
        }

        // Each list is drawn one label per entry, 12 pixels apart.
        object[] array = m_LastMouseEvents.ToArray();
        GUI.Label(new Rect(80, 8, 300, 20), "Last Mouse events:");
        for (int i = 0; i < array.Length; i++)
        {
            GUI.Label(new Rect(80, 20 + i * 12, 300, 20), array[i].ToString());
        }

        array = m_LastMouseAfterFirstUpEvents.ToArray();
        GUI.Label(new Rect(80, Screen.height - 212, 300, 20), "Last mouse up:");
        for (int i = 0; i < array.Length; i++)
        {
            GUI.Label(new Rect(80, Screen.height - 200 + (i * 12), 300, 20), array[i].ToString());
        }
        GUI.Label(new Rect(Screen.width / 2 + 80, Screen.height - 212, 300, 60), "Sound:" + GOMusicMgr.m_Instance.ToString());

        array = m_LastRuleExecutes.ToArray();
        GUI.Label(new Rect(Screen.width / 2 + 80, 8, 300, 20), "Last rules:");
        for (int i = 0; i < array.Length; i++)
        {
            GUI.Label(new Rect(Screen.width / 2 + 80, 20 + i * 12, 400, 20), array[i].ToString());
        }
        // The touch-count line appears only once RegisterIPhoneTouch has queued a count.
        if (m_LastTouchCounts.Count > 0)
        {
            GUI.Label(new Rect(400, Screen.height - 30, Screen.width - 210, 30), "TouchCounts=" + GetTouchCountAsString());
        }

        GUI.skin = saveSkin; // else GUI.skin has been modified
        GUI.skin.font = saveFont;
    }

    /// <summary>
    /// Resets the overlay's contents but leaves the corner-tap queue and the blocked-input ID as
    /// they are.
    /// </summary>
    public static void Clear()
    {
        m_LastTouchCounts.Clear();
        m_LastExceptionAsString = null;
        m_LastCardPos = Vector2.zero;
        m_LastMouseEvents.Clear();
        m_LastRuleExecutes.Clear();
    }

    private static string GetTouchCountAsString()
    {
        StringBuilder LStrBuilder = new StringBuilder();
        // Each count is written with a leading space, so two counts give text like " 1 2".
        foreach (object count in m_LastTouchCounts.ToArray())
        {
            LStrBuilder.Append(" ").Append(count.ToString());
        }
        return LStrBuilder.ToString();
    }
}
