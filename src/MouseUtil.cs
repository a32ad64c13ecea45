/*
 * Turns the raw queries of MouseFingerAdv into gesture events, using a per-instance state machine
 * held in one Evt object. Update snapshots the event and runs UpdateMouse, which refreshes the
 * pointer position and dispatches on m_State to one handler per state. Update then reports the
 * result to DebugMgr unless input stayed idle. A handler that completes a gesture sets m_Type and
 * raises m_DoEmit, which is cleared at the start of the next frame, so readers must check it
 * within the same frame. The constructor picks touch or mouse mode for the whole input layer, and
 * static fields carry swipe results and the global input block.
 */
using UnityEngine;

/// <summary>
/// It supports the basic game event (Touch, DBLTouch, DragMove, LongClic).
/// </summary>
public class MouseUtil {
    /// <summary>
    /// Texture drawn as the 5 by 5 dot for each stored touch sample in OnGui.
    /// </summary>
    public Texture2D m_TouchPosTex;
    public bool m_DoEmit = false;
    /// <summary>
    /// Written by HasSwipeTiming on every call, whatever its result, and otherwise left unchanged.
    /// </summary>
    public static SwipeType m_SwipeType = SwipeType.None;
    public static SwipeDirection m_SwipeDirection = SwipeDirection.None;

	// Waiting			-> Evt.clic & afterClik
	// AfterClik		-> Waiting / DragStart / DoubleClic
	// DragStart/Move 	-> DragMove
	// DragEnd			-> Waiting
	// DoubleClic		-> Waiting
	public class Evt {
		/// <summary>
		/// One Evt is reused across frames and its fields change in place, so consumers that need a
		/// frame's values must keep a Clone.
		/// </summary>
		public State m_State = State.Waiting;
		public Type m_Type;
		public Vector2 m_MousePos = new Vector2();		// Mouse position (from top left) (estimated touch pos)
		public Vector2 m_MouseStartPos = new Vector2();	// Mouse position (from top left)
		public Vector2 m_Pos = new Vector2();			// Position from bottomLeft, adapt to screen resolution and gui resolution
		public Vector2 m_StartPos = new Vector2();		// Position from bottomLeft, adapt to screen resolution and gui resolution
		/// <summary>
		/// Set on the press and again on the first release, but not when entering Draging, so
		/// during a drag it still holds the press time.
		/// </summary>
		public float m_Time;					// Time at which the state changed
		public float m_RecordTime;				// Time at which the evt state was last updated
		public int m_FingerID;
		public bool m_IsCancelled = false;
		
		/// <summary>
		/// Vector2 is a value type, so this member-wise copy is a full snapshot that later changes
		/// to the live event cannot reach.
		/// </summary>
		public Evt Clone() {
			return new Evt() { m_State = m_State, m_Type = m_Type, m_MousePos = m_MousePos, 
				m_MouseStartPos = m_MouseStartPos, m_Pos = m_Pos, m_StartPos = m_StartPos, 
				m_Time  = m_Time, m_RecordTime = m_RecordTime, m_FingerID = m_FingerID,
				m_IsCancelled = m_IsCancelled
			};
		}

		override public string ToString() {
			return "Evt: " + m_Time + " " + m_FingerID + " " + m_State + " " + m_Type + " " + m_MousePos;
		}
	}


	/// <summary>
	/// Returns the live instance, not a copy. OverrideCurrentEvent swaps the instance, and the
	/// state machine then continues from the supplied event's m_State.
	/// </summary>
	public Evt m_CurrentEvt { get { return m__CurrentEvt; } }
    
    public void OverrideCurrentEvent(Evt evt)
    {
        m__CurrentEvt = evt;
    }

	/// <summary>
	/// UpdateMouse dispatches one handler per value. None of the handlers here move into
	/// DuringLongClic; only UpdateLongClic handles it.
	/// </summary>
	public enum State {
		Waiting,
		AfterClic,
		AfterFirstUp,
		Draging,
        DuringLongClic
	}
	
	public enum Type { 
		Clic,
		DoubleClic,
		LongHold,
        LongClic,
		DragStart,
		DragMove,
		DragEnd
	}

	public enum SwipeDirection {
		None,
		Up,
		Down,
		Right,
		Left,
		UpLeft,
		UpRight,
		DownLeft,
		DownRight
	}

	public enum SwipeType {
		None,
		Horizontal,
		Vertical,
		Diagonal
	}
	
    // Touch detection threshold
    //=====================================
    public static float m_SwipeMaxDuration = 0.2f;
    /// <summary>
    /// Upper bound in seconds on the time since m_Time that HasSwipeTiming still accepts.
    /// </summary>
    public static float m_SwipeMaxDuration_Soft = 1f;

    /// <summary>
    /// Seconds to wait after the first release for a second press before a single Clic is emitted.
    /// </summary>
    private float m_DelayBefore2Clic = 0.15f;

    #region Discomment for Spe Touch specifications
    // Swipe thresholds
    public static float SwipeDist = 150f;
    #endregion

    /// <summary>
    /// Minimum pointer travel in screen pixels before a press becomes a drag; AdaptToScreen
    /// rescales it.
    /// </summary>
    private float m_ThresholdMovement = 36f;
    //=====================================

	private Evt m__CurrentEvt = new Evt();
	
	
	public MouseUtil() {
		// SwipeDist is static, so each new instance resets it for every user; a card size of 100
		// gives 200.
		SwipeDist = PrefMgr.m_CardSize * 2;
		
		if(Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.Android) {
			MouseFinger.m_IsMultiTouch = true;		// Ipad and Iphone are multi touch device
			MouseFingerAdv.m_EventRectForced = true; //<Deprecated
		}
		else {
			MouseFinger.m_IsMultiTouch = false;
			MouseFingerAdv.m_EventRectForced = false; //<Deprecated
		}


	}
	
	/// <summary>
	/// Replaces the default 36 with 12 or 32 times the width factor; in Normal screen mode with a
	/// factor of 2, the threshold becomes 24 pixels. Until this is called, the default stays in
	/// effect.
	/// </summary>
	public void AdaptToScreen() {
		if(PrefMgr.m_Screen == PrefMgr.Screen.Normal) {
			m_ThresholdMovement = 12f * GUIUtil.AdaptScreenWidthFactor();
		}
		else {
			m_ThresholdMovement = 32f * GUIUtil.AdaptScreenWidthFactor();
		}
	}

    #region Discomment for Spe Touch specifications
    /// <summary>
    /// Compares the pointer's travel from its press point with the threshold; moving from (100,
    /// 100) to (120, 130) is about 36.06 pixels, just over the default 36.
    /// </summary>
    private bool HasMovedEnough(Evt _Evt)
	{
		Vector2 _vec = new Vector2();
		_vec.x = _Evt.m_MousePos.x - _Evt.m_MouseStartPos.x;
		_vec.y = _Evt.m_MousePos.y - _Evt.m_MouseStartPos.y;
		
		return _vec.magnitude > m_ThresholdMovement;
	}
	//------------------------------------------------------------------------------------
	public static bool HasSwipeTiming(Evt _Evt)
	{
		// Check if the dure of the swipe is valid
		float _delta = Time.time - _Evt.m_Time;

		// Store information about the swipe
		Vector2 fingerPos = _Evt.m_Pos;
		// The current point is shifted by PrefMgr.m_CardFingerDistY before the direction is taken,
		// while the distance test below uses the unshifted m_Pos.
		fingerPos.y += PrefMgr.m_CardFingerDistY;
		Vector2 swipeDir = _Evt.m_StartPos - fingerPos;
		swipeDir = swipeDir.normalized;
		
		// Vector2.Angle gives the unsigned angle to the x axis, from 0 to 180 degrees. Within 35
		// degrees of 90 the swipe is vertical, within 35 of 0 or 180 it is horizontal, and
		// anything else is diagonal; an angle of 70 is vertical, 30 horizontal and 45 diagonal.
		float _angle = Vector2.Angle(swipeDir, new Vector2(1,0));
		_angle = Mathf.Abs(_angle);
		float marge = 35;
		
		if(Mathf.Abs(_angle-90) < marge || Mathf.Abs(_angle+90) < marge) {
			m_SwipeType = SwipeType.Vertical;
			// Direction comes from the raw start and current points: a smaller start y gives Down,
			// and in the other branches a smaller start x gives Right.
			if(_Evt.m_StartPos.y < _Evt.m_Pos.y)
				m_SwipeDirection = SwipeDirection.Down;
			else
				m_SwipeDirection = SwipeDirection.Up;
		}
		else if(Mathf.Abs(_angle-180) < marge || Mathf.Abs(_angle) < marge || Mathf.Abs(_angle+180) < marge || Mathf.Abs(_angle-360) < marge) {
			m_SwipeType = SwipeType.Horizontal;
			if(_Evt.m_StartPos.x < _Evt.m_Pos.x)
				m_SwipeDirection = SwipeDirection.Right;
			else
				m_SwipeDirection = SwipeDirection.Left;
		}
		else {
			m_SwipeType = SwipeType.Diagonal;
			bool upDown = true;
			bool leftRight = true;
			if(_Evt.m_StartPos.y < _Evt.m_Pos.y)		// from top
				upDown = false;
			if(_Evt.m_StartPos.x < _Evt.m_Pos.x)		// from left
				leftRight = false;
			
			if(upDown && leftRight)
				m_SwipeDirection = SwipeDirection.UpLeft;
			else if(upDown && !leftRight)
				m_SwipeDirection = SwipeDirection.UpRight;
			else if(!upDown && leftRight)
				m_SwipeDirection = SwipeDirection.DownLeft;
			else if(!upDown && !leftRight)
				m_SwipeDirection = SwipeDirection.DownRight;
		}

		bool _result = false;
		Vector2 _vec = new Vector2(_Evt.m_Pos.x - _Evt.m_StartPos.x, _Evt.m_Pos.y - _Evt.m_StartPos.y);
		float _dist = _vec.magnitude;
		_dist = Mathf.Abs(_dist);
		// True when no more than 1 second has passed since m_Time and the straight distance from
		// start to current is at most SwipeDist; with SwipeDist 200, a 150 pixel swipe in 0.5
		// seconds qualifies.
		_result = (_delta <= m_SwipeMaxDuration_Soft && _dist <= SwipeDist);
		return _result;
	}
    #endregion

	private void UpdateWaiting(Evt _Evt)
	{
		// The button-down query must run first. In touch mode it claims the master finger, and
		// only after that can InputPos find the finger, so the position is read again here. In
		// mouse mode, UpdateMouse has already stored the position this frame.
		if(MouseFingerAdv.InputButtonDown())
		{
            if(MouseFinger.m_IsMultiTouch)
            {
                _Evt.m_MousePos = MouseFingerAdv.InputPos();
                _Evt.m_MousePos.y = Screen.height - _Evt.m_MousePos.y;
                _Evt.m_Pos = GUIUtil.AdaptScreenToIpad(_Evt.m_MousePos, false);
            }
            
            // The start point is fixed at the press, and HasMovedEnough and HasSwipeTiming measure
            // from it.
            _Evt.m_MouseStartPos = _Evt.m_MousePos;
            _Evt.m_StartPos = GUIUtil.AdaptScreenToIpad(_Evt.m_MouseStartPos, false);
            
			_Evt.m_Time = Time.time;
            _Evt.m_State = State.AfterClic;
		}
	}
	
	private void UpdateAfterClic(Evt _Evt)
	{
        // A release after enough movement emits DragEnd directly, covering a move and release that
        // come before any DragStart was emitted; its y is offset by PrefMgr.m_CardFingerDistY as
        // in UpdateDraging. A release without movement only records a Clic, which
        // UpdateAfterFirstUp emits later.
        if(MouseFingerAdv.InputButtonUp())
        {
            if(HasMovedEnough(_Evt))
            {
				m_DoEmit = true;
				_Evt.m_MousePos = MouseFingerAdv.InputPos();
				_Evt.m_MousePos.y = 
					Screen.height - MouseFingerAdv.InputPos().y - PrefMgr.m_CardFingerDistY;
				_Evt.m_Pos = GUIUtil.AdaptScreenToIpad(_Evt.m_MousePos, false);

				_Evt.m_Type = Type.DragEnd;
				_Evt.m_State = State.Waiting;
            }
            else {
                // The double-click window is measured from this release, not from the press.
                _Evt.m_Time = Time.time;
				_Evt.m_State = State.AfterFirstUp;
                _Evt.m_Type = Type.Clic;
            }
        }
	    else if(HasMovedEnough(_Evt))
        {
            _Evt.m_Type = Type.DragStart;
            _Evt.m_State = State.Draging;
			m_DoEmit = true;
        }
	}

	private void UpdateAfterFirstUp(Evt _Evt)
	{
		float _Dt = Time.time - _Evt.m_Time;
		// A second touch (ScPlayBase.TouchCount above 1) or a new press within the window turns
		// the pair into a DoubleClic. Otherwise, a release at 2.00 seconds with nothing new until
		// 2.16 emits a single Clic.
		if(ScPlayBase.TouchCount > 1 || MouseFingerAdv.InputButtonDown())
		{
			_Evt.m_Type = Type.DoubleClic;
			m_DoEmit = true;
			_Evt.m_State = State.Waiting;
		}
		else if(_Dt > m_DelayBefore2Clic)
		{
			_Evt.m_Type = Type.Clic;
			m_DoEmit = true;
			_Evt.m_State = State.Waiting;
		}
	}

	private void UpdateDraging(Evt _Evt)
	{
		// Emits on every frame while dragging. In the release frame, the DragMove set below is
		// overwritten by DragEnd, which keeps that frame's position.
		m_DoEmit = true;

		_Evt.m_MousePos = MouseFingerAdv.InputPos();
		_Evt.m_MousePos.y = Screen.height - MouseFingerAdv.InputPos().y - PrefMgr.m_CardFingerDistY;
		_Evt.m_Pos = GUIUtil.AdaptScreenToIpad(_Evt.m_MousePos, false);

		_Evt.m_Type = Type.DragMove;
		
		if(MouseFingerAdv.InputButtonUp())
		{
			_Evt.m_Type = Type.DragEnd;
			_Evt.m_State = State.Waiting;
		}
	}

	/// <summary>
	/// A release gives LongClic, while moving past the threshold first turns the hold into a drag.
	/// </summary>
	private void UpdateLongClic(Evt _Evt) {
		if(MouseFingerAdv.InputButtonUp())
		{
			_Evt.m_Type = Type.LongClic;
			m_DoEmit = true;
			_Evt.m_State = State.Waiting;
		}
		else if(HasMovedEnough(_Evt))
		{
			_Evt.m_Type = Type.DragStart;
			_Evt.m_State = State.Draging;
			m_DoEmit = true;
		}
	}
	
	public void UpdateMouse() {
		// The emit flag is reset every frame, so an event is emitted once.
		m_DoEmit = false;
		// The pointer is refreshed only in mouse mode, or while the master finger is still listed,
		// including its Ended frame. Otherwise the last known position is kept rather than
		// InputPos's (-1, -1).
		if( !MouseFinger.m_IsMultiTouch || 
			(MouseFingerAdv.m_MasterFinger != -1 && MouseFingerAdv.CheckStillTouching(MouseFingerAdv.m_MasterFinger)))
		{
			m_CurrentEvt.m_MousePos = MouseFingerAdv.InputPos();
			m_CurrentEvt.m_MousePos.y = Screen.height - MouseFingerAdv.InputPos().y;
			m_CurrentEvt.m_Pos = GUIUtil.AdaptScreenToIpad(m_CurrentEvt.m_MousePos, false);
			m_CurrentEvt.m_RecordTime = Time.time;
		}

		switch(m_CurrentEvt.m_State)
		{
			case State.Waiting:
				// Releasing the master finger while waiting lets the next Began touch claim it.
				if(MouseFinger.m_IsMultiTouch)
					MouseFingerAdv.m_MasterFinger = -1;
				UpdateWaiting(m_CurrentEvt);
				break;
			case State.AfterClic:
				UpdateAfterClic(m_CurrentEvt);
				break;
			case State.AfterFirstUp:
				UpdateAfterFirstUp(m_CurrentEvt);
				break;
			case State.Draging:
				UpdateDraging(m_CurrentEvt);
				break;
			case State.DuringLongClic:
				UpdateLongClic(m_CurrentEvt);
				break;
			default:
				break;
		}
	}
	
	public void Update() {
		// The snapshot is taken before the update, so RegisterTouch can compare this frame's state
		// with the previous one.
		Evt _lastEvt = m_CurrentEvt.Clone();
		
		UpdateMouse();

		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			DebugMgr.RegisterIPhoneTouch(Input.touches.Length);
		}
		RegisterTouch(_lastEvt, m_CurrentEvt);
	}
	
	private void RegisterTouch(Evt LastEvent, Evt evt) {
		// Frames where the event was Waiting both before and after are not reported, so idle
		// frames are skipped.
		if(evt.m_State == State.Waiting && LastEvent.m_State == State.Waiting)
			return;
		
		DebugMgr.RegisterTouch(evt);
	}

	public Texture2D m_DbRectTxt = null;
	/// <summary>
	/// Global gate read by every MouseFingerAdv button query; InputPos and GetTouchPosRatio ignore
	/// it.
	/// </summary>
	public static bool m_InputBlocked = false;
    public bool m_ShowRect = false;
    public bool m_ShowSnap = false;
	
	public void OnGui() {
		if(m_ShowRect || m_ShowSnap) {
			GUI.Label(GUIUtil.AdaptToScreenR(new Rect(20, 200, 200, 40), false), "Finger ID : " + MouseFingerAdv.m_MasterFinger);
			GUI.Label(GUIUtil.AdaptToScreenR(new Rect(20, 240, 300, 40), false), "Current Event : " + m_CurrentEvt.m_State);
			GUI.Label(GUIUtil.AdaptToScreenR(new Rect(20, 320, 300, 40), false), "Pos : " + MouseFingerAdv.InputPos());
			GUI.Label(GUIUtil.AdaptToScreenR(new Rect(20, 400, 300, 40), false), "Pos : " + MouseFingerAdv.GetTouchPosRatio());
			
			
			if(m_DbRectTxt == null) {
				m_DbRectTxt = Resources.Load("Images/Fx/DebugRect") as Texture2D;
			}
			if(m_ShowRect) {
				for(int i=0 ; i<MouseFingerAdv.m_LEventRect.Count ; i++) {
					GUI.DrawTexture(MouseFingerAdv.m_LEventRect[i], m_DbRectTxt);
				}
			}
            if(m_ShowSnap) {
                RlSnapMgr.OnGUI();
            }
			
			
			// Draw TouchPos Info
			Color _oldCol = GUI.color;
			// Each sample is tinted by its phase, and GUI.color is restored afterwards so later
			// GUI drawing keeps its colour.
			for(int i=0 ; i<MouseFingerAdv.m_LTouchPosInfo.Count ; i++) {
				Vector2 _pos = MouseFingerAdv.m_LTouchPosInfo[i].m_Pos;
				switch(MouseFingerAdv.m_LTouchPosInfo[i].m_TouchPhase) {
					case TouchPhase.Began:
						GUI.color = Color.blue;
						break;
					case TouchPhase.Moved:
						GUI.color = Color.green;
						break;
					case TouchPhase.Ended:
						GUI.color = Color.yellow;
						break;
					case TouchPhase.Canceled:
						GUI.color = Color.black;
						break;
					case TouchPhase.Stationary:
						GUI.color = Color.red;
						break;
				}
				// Stored samples keep Unity's bottom-left origin, so y is flipped and the 5 pixel
				// dot centred; a sample at (100, 50) on a screen 768 high draws at (98, 716).
				GUI.DrawTexture(new Rect(_pos.x-2, Screen.height-(_pos.y+2), 5, 5), m_TouchPosTex);
			}
			GUI.color = _oldCol;
		}
	}
}
