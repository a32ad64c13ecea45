/*
 * Wraps Unity's mouse and touch input behind one set of static queries, so callers ask the same
 * questions on desktop and on touch devices, with MouseFinger.m_IsMultiTouch choosing the source.
 * On touch devices a button-down query claims one finger as m_MasterFinger. The position, held and
 * up queries then follow only that finger until MouseUtil resets it to -1. Every button query
 * first checks MouseUtil.m_InputBlocked, and the Rect variants flip y into top-left screen
 * coordinates before testing containment. A separate slide tracker follows its own finger, and
 * InputPos records a capped position history for debug drawing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contain global method
/// Support custom mouse event and multi touch
/// </summary>
public class MouseFingerAdv {
	#region Multitouch
	/// <summary>
	/// Finger id of the claimed touch, or -1 when none is claimed. The button-down queries here set
	/// it, and MouseUtil.UpdateMouse resets it to -1 while its event is waiting, so both classes
	/// depend on this shared value.
	/// </summary>
	public static int m_MasterFinger   = -1;
	/// <summary>
	/// When true on touch devices, InputButtonDown() only claims a finger whose press starts inside
	/// one of m_LEventRect. MouseUtil's constructor sets it to match the multitouch flag.
	/// </summary>
	public static bool m_EventRectForced = true;  //<Deprecated
	/// <summary>
	/// Screen rects with a top-left origin, filled by SetLEventRect and drawn by MouseUtil.OnGui
	/// when m_ShowRect is on.
	/// </summary>
	public static List<Rect> m_LEventRect = new List<Rect>();  //<Deprecated
	//------------------------------------------------------------------------------------
	public static Vector2 InputPos()
	{
	    // In touch mode a position is known only while the master finger is claimed and present in
	    // Input.touches; otherwise (-1, -1) comes back, and callers must not treat it as a real
	    // point. Positions keep Unity's bottom-left origin. Each successful read is stored for the
	    // debug overlay, with the mouse always logged as Moved.
	    if(MouseFinger.m_IsMultiTouch)
	    {
	        if(m_MasterFinger != -1)      // m_MasterFinger es actualizado en MouseUtil
	        {
	            foreach(Touch t in Input.touches)
	            {
	                if(t.fingerId == m_MasterFinger)
	                {
						StoreTouchPos(t.position, t.phase);
	                    return t.position;
	                }
	            }
	        }
	    }
	    else
	    {
			StoreTouchPos(Input.mousePosition, TouchPhase.Moved);
	        return Input.mousePosition;
	    }
		
		return new Vector2(-1, -1);
	}
	//------------------------------------------------------------------------------------
    public static bool InputButtonDown()
    {
        if (MouseUtil.m_InputBlocked) { return false; }
        
	    // Only a touch in its Began phase can claim the master finger, and nothing new is claimed
	    // while one is already held. In mouse mode the Fire1 press is reported without any finger
	    // bookkeeping.
	    if(MouseFinger.m_IsMultiTouch)
	    {
	        if(m_MasterFinger == -1)      // m_MasterFinger es actualizado en MouseUtil
	        {
	            foreach(Touch t in Input.touches)
	            {
	                if(m_MasterFinger != -1) { break; }
	                
	                if(t.phase == TouchPhase.Began)
	                {
	                    #region Deprecated
	                    // With forced rects, the first Began touch decides the result. If it lies
	                    // outside every rect, the method returns false at once without looking at
	                    // later touches, so a second finger starting inside a rect in the same
	                    // frame is not claimed.
	                    if(m_EventRectForced)
	                    {
	                        Vector2 _touchPos = t.position;
	                        // Unity touch y grows upward from the bottom while GUI rects grow
	                        // downward from the top; with Screen.height 768, a touch at y 100 is
	                        // tested at y 668.
	                        _touchPos.y = Screen.height - _touchPos.y;
	                        
	                        foreach(Rect _rect in m_LEventRect)
	                        {
	                            if(_rect.Contains(_touchPos)) // MouseUtil teste qu on commence sur une championne
	                            {
	                                m_MasterFinger = t.fingerId;
	                                return true;
	                            }
	                        }
	                        return false;
	                    }
	                    #endregion
	                    
	                    // Without forced rects, the first Began touch becomes the master finger
	                    // wherever it lands.
	                    m_MasterFinger = t.fingerId;
	                    return true;
	                }
	            }
	        }
	    }
	    else if(Input.GetButtonDown("Fire1"))
	    {
	        return true;
	    }
	    
	    return false;
	}
	//------------------------------------------------------------------------------------
    public static bool InputButtonDown(Rect _rect)
    {
        if (MouseUtil.m_InputBlocked) { return false; }
        
	    if(MouseFinger.m_IsMultiTouch)
	    {
	        // An already claimed finger blocks any new press here, so this variant only reports
	        // the press that claims the master finger. Its mouse branch tests the rect but records
	        // no finger.
	        if (m_MasterFinger != -1) { return false; }
            
            foreach(Touch t in Input.touches)
            {
                if(m_MasterFinger != -1) { break; }
                
                if(t.phase == TouchPhase.Began)
                {
					Vector2 _touchPos = t.position;
                    _touchPos.y = Screen.height - _touchPos.y;
                    
                    if(_rect.Contains(_touchPos)) // MouseUtil teste qu on commence sur une championne
                    {
                        m_MasterFinger = t.fingerId;
                        return true;
                    }
               }
            }
	    }
	    else if(Input.GetButtonDown("Fire1"))
	    {
	        // The mouse position gets the same flip as touches, so the rect test uses top-left
	        // coordinates in both modes.
	        Vector2 _touchPos = Input.mousePosition;
			_touchPos.y = Screen.height - _touchPos.y;
            
            if(_rect.Contains(_touchPos))
            {
                return true;
            }
	    }
	    
	    return false;
	}
	//------------------------------------------------------------------------------------
    public static bool InputButtonUp()
    {
        if (MouseUtil.m_InputBlocked) { return false; }
        
	    if(MouseFinger.m_IsMultiTouch)
	    {
	        // With a finger claimed, an Ended or Canceled phase counts as a release, and so does
	        // the finger no longer appearing in Input.touches at all. With no finger claimed,
	        // touch mode reports true on every call, which MouseUtil's state handlers read as an
	        // up.
	        if(m_MasterFinger != -1)      // m_MasterFinger est actualisé en MouseUtil
	        {
				bool _TrackingThisFinger = false;
	            foreach(Touch t in Input.touches)
	            {
	                if(t.fingerId == m_MasterFinger)
	                {
	                    _TrackingThisFinger = true;
	                    if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
	                    {
	                        return true;
	                    }
	                }
	            }

				// C'est necessaire, car sur iPad, on peut obtenir la màj de l'event Up pour un fingerID alors que le finger est tjrs pres.
				//  Or c'est seulement qd le doigt n'est plus present que l'on peut se permettre de Up.
				if(_TrackingThisFinger == false) { return true; }
	        }
			else { return true; }           // On immobilise que si l'on a un doigt sous controle, cela évite d'avoir des updates de la souris alors que l'on étudie la multitouch
	    }
	    else if(Input.GetButtonUp("Fire1"))
	    {
	        return true;
	    }
	    
	    return false;
	}
	//------------------------------------------------------------------------------------
    public static bool InputButtonUp(Rect _rect)
    {
        if (MouseUtil.m_InputBlocked) { return false; }
        
	    if(MouseFinger.m_IsMultiTouch)
	    {
	        // Unlike InputButtonUp(), only an Ended or Canceled phase of the master finger inside
	        // the rect counts; a vanished finger, or no claimed finger, gives false.
	        if(m_MasterFinger != -1)      // m_MasterFinger est actualisé en MouseUtil
	        {
	            foreach(Touch t in Input.touches)
	            {
	                if(t.fingerId == m_MasterFinger)
	                {
        	            if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
        	            {
					        Vector2 _touchPos = t.position;
					        _touchPos.y = Screen.height - _touchPos.y;

        	                if(_rect.Contains(_touchPos))
        	                {
        	                    return true;
        	                }
        	            }
	                }
	            }
	        }
	    }
	    else if(Input.GetButtonUp("Fire1"))
	    {
	        Vector2 _touchPos = Input.mousePosition;
	        _touchPos.y = Screen.height - _touchPos.y;

            if(_rect.Contains(_touchPos))
            {
                return true;
            }
	    }
	    
	    return false;
	}
	//------------------------------------------------------------------------------------
    public static bool CheckStillTouching(int _touchID)
    {
        // Any phase other than Canceled counts, so a finger in its Ended frame still reports true;
        // an id absent from Input.touches gives false.
        foreach(Touch t in Input.touches)
        {
            if(t.fingerId == _touchID && t.phase != TouchPhase.Canceled)
            {
                return true;
            }
        }
        
        return false;
    }
	#endregion
    //------------------------------------------------------------------------------------
    public static void SetLEventRect(List<Rect> _Lrect)
    {
        // The list is replaced rather than appended to. The caller's Rect values are copied, so
        // later edits to the caller's list do not reach m_LEventRect.
        if(m_LEventRect != null) { m_LEventRect.Clear(); }
        m_LEventRect.AddRange(_Lrect);
        
        for(int i=0 ; i<m_LEventRect.Count ; i++)
        {
            // Rects are written back by index because Rect is a struct. Each is passed to
            // GeometryUtil.ExpandRect with a quarter of PrefMgr.m_CardSize (a card size of 80
            // gives 20) and then to GUIUtil.AdaptToScreenR. The stored results are what
            // InputButtonDown tests against and what OnGui draws.
            Rect _rect = m_LEventRect[i];
            _rect = GeometryUtil.ExpandRect(_rect, PrefMgr.m_CardSize/4f);
            _rect = GUIUtil.AdaptToScreenR(_rect, false);
            m_LEventRect[i] = _rect;
        }
    }
	#region TouchAdv
	public static bool InputButton()
	{
        if (MouseUtil.m_InputBlocked) { return false; }
        
	    if(MouseFinger.m_IsMultiTouch)
	    {
	        // Held means the master finger is Moved or Stationary this frame. Its Began and Ended
	        // frames do not count, so a press and its release are seen only through the Down and
	        // Up queries.
	        if(m_MasterFinger != -1)      // m_MasterFinger est actualisé en MouseUtil
	        {
	            foreach(Touch t in Input.touches)
	            {
	                if(t.fingerId == m_MasterFinger)
	                {
						if(t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved)
	                    {
	                        return true;
	                    }
	                }
	            }
	        }
	        else
	        {
	            return false;           // On immobilise que si l'on a un doigt sous controle, cela évite d'avoir des updates de la souris alors que l'on étudie la multitouch
	        }
	    }
	    else if(Input.GetButton("Fire1"))
	    {
	        return true;
	    }
	    
	    return false;
	}
	//------------------------------------------------------------------------------------
    public static bool InputButton(Rect _rect)
    {
        if (MouseUtil.m_InputBlocked) { return false; }
        
	    if(MouseFinger.m_IsMultiTouch)
	    {
	        if(m_MasterFinger != -1)      // m_MasterFinger est actualisé en MouseUtil
	        {
	            foreach(Touch t in Input.touches)
	            {
	                if(t.fingerId == m_MasterFinger)
	                {
						// Same held rule as InputButton(), plus the flipped finger position must
						// lie inside the rect.
						if(t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved)	
        	            {
					        Vector2 _touchPos = t.position;
					        _touchPos.y = Screen.height - _touchPos.y;

        	                if(_rect.Contains(_touchPos))
        	                {
        	                    return true;
        	                }
        	            }
	                }
	            }
	        }
	        else
	        {
	            return false;           // On immobilise que si l'on a un doigt sous controle, cela évite d'avoir des updates de la souris alors que l'on étudie la multitouch
	        }
	    }
        else if (Input.GetButton("Fire1"))
        {
            Vector2 _touchPos = Input.mousePosition;
            _touchPos.y = Screen.height - _touchPos.y;
            
            if(_rect.Contains(_touchPos))
            {
                return true;
            }
        }

        return false;
	}
	//------------------------------------------------------------------------------------
	public static Vector2 GetTouchPosRatio()
	{
	    // Touch mode takes the first Moved or Stationary touch of any finger, not only the master
	    // finger, and returns its position as a fraction of the screen with a top-left origin. On
	    // a 1024 by 768 screen, a point at (512, 192) flips to y 576 and gives (0.5, 0.75).
	    if(MouseFinger.m_IsMultiTouch)
	    {
            foreach(Touch t in Input.touches)
            {
				if(t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved)
                {
			        Vector2 _touchPos = t.position;
			        _touchPos.y = Screen.height - _touchPos.y;

					_touchPos.x = _touchPos.x / Screen.width;
					_touchPos.y = _touchPos.y / Screen.height;
					return _touchPos;
                }
            }
	    }
	    else if(Input.GetButton("Fire1"))
        {
            Vector2 _touchPos = Input.mousePosition;
            _touchPos.y = Screen.height - _touchPos.y;
			_touchPos.x = _touchPos.x / Screen.width;
			_touchPos.y = _touchPos.y / Screen.height;
			return _touchPos;
        }
	    
	    // With nothing held, the screen centre (0.5, 0.5) is returned rather than a flag value.
	    return new Vector2(0.5f, 0.5f);
	}
	#endregion
	
	#region Mouse slide
    /// <summary>
    /// Last vertical delta of the slide finger. It is kept after the finger lifts, because
    /// getSlideValue only overwrites it while that finger is found.
    /// </summary>
    public static float SlideValue = 0;
    public static Vector2 SlideStart = Vector2.zero;
    public static Vector2 SlideEnd = Vector2.zero;
    /// <summary>
    /// Finger id followed by the slide tracker, -1 when none; it is independent of m_MasterFinger.
    /// </summary>
    public static int     m_SlideID = -1;
    
	//------------------------------------------------------------------------------------
    public static float UpdateToucheSlide()
    {
        // Meant to run each frame before getSlideValue. With no finger tracked, it adopts a Began
        // touch, taking the last one in the list if several begin together. Otherwise it drops the
        // id once its finger ends, cancels or is gone from Input.touches.
        if(m_SlideID == -1)
        {
            foreach(Touch t in Input.touches)
            {
                if(t.phase == TouchPhase.Began)
                {
                    m_SlideID = t.fingerId;
                }
            }
        }
        else
        {
            bool FoundTouch = false;
            foreach(Touch t in Input.touches)
            {
                if(t.fingerId == m_SlideID)
                {
                    FoundTouch = true;
                    if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                    {
                        m_SlideID = -1;
                    }
                }
            }
            if(FoundTouch == false)
            {
                m_SlideID = -1;
            }
        }
        return 0;
    }
	//------------------------------------------------------------------------------------
    public static float getSlideValue()
    {
        if(m_SlideID != -1)
        {
            foreach(Touch t in Input.touches)
            {
                if(t.fingerId == m_SlideID)
                {
                    // Unity's deltaPosition.y is the move since the last frame with y pointing up,
                    // and the sign is flipped on return, so a 12 pixel move upward gives -12.
                    SlideValue = t.deltaPosition.y;
                }
            }
        }
        
        return -SlideValue;
    }
	#endregion
	
	
	#region TouchPosInfoDrawing
	/// <summary>
	/// One debug sample: a raw bottom-left screen position and the phase used to colour it in
	/// MouseUtil.OnGui.
	/// </summary>
	public class TouchPosInfo {
		public Vector2 m_Pos;
		public TouchPhase m_TouchPhase;
		
		public TouchPosInfo(Vector2 _pos, TouchPhase _tp) {
			m_Pos = _pos;
			m_TouchPhase = _tp;
		}
	}
	
	public static int m_NbTouchPos = 200;
	/// <summary>
	/// History of samples, bounded by StoreTouchPos at 100 entries with the oldest dropped first.
	/// </summary>
	public static List<TouchPosInfo> m_LTouchPosInfo = new List<TouchPosInfo>();
	
	private static void StoreTouchPos(Vector2 _pos, TouchPhase _tp) {
		// Recording happens only in the Debug editor mode. MouseUtil.UpdateMouse can call InputPos
		// more than once per frame, so one frame may add several samples.
		if(PrefMgr.m_EditorMode != PrefMgr.EditorMode.Debug) { return; }
		
		m_LTouchPosInfo.Add(new TouchPosInfo(_pos, _tp));
		if(m_LTouchPosInfo.Count > 100) {
			m_LTouchPosInfo.RemoveAt(0);
		}
	}
	
	private static void GUIDrawDebug() {
	}
	#endregion
}
