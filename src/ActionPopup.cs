/*
 * Modal confirm popup with tick and cross buttons, a message and the current avatar. StartAction
 * blocks input, sets the level state to ActionRunning, centers the popup in the iPad reference
 * screen and registers both buttons with ButtonMgr. Their InputDown handlers set m_Result to 1 or
 * -1. DoAction keeps input blocked and, on a nonzero result, invokes the matching callback once
 * and clears m_DoAction. The next DoAction or OnGUI call then runs EndAction, which removes the
 * buttons and unblocks input.
 */
using UnityEngine;

public class ActionPopup : ActionBase 
{
    public delegate void DelFunc();
    public event DelFunc m_FuncValide = null;
    public event DelFunc m_FuncCancel = null;
    
    public bool m_DoAction = false;
    public Button m_BtValidation = null;
    public Button m_BtCancel = null;
    /// <summary>
    /// 0 while pending, 1 after validation, -1 after cancel.
    /// </summary>
    public int m_Result = 0;

    public Rect m_PopupRect = new Rect(0f, 0f, 0f, 0f);
    public Rect m_MessageRect = new Rect(0f, 0f, 0f, 0f);
    public Rect m_AvatarRect = new Rect(0f, 0f, 0f, 0f);
    /// <summary>
    /// Field initializers run at construction, so the avatar is the one current when the popup is
    /// created, not when it is shown.
    /// </summary>
    public Texture2D m_AvatarTxt = PlPlayerMgr.GetCurrentAvatarIntroTex();
    public string m_Message = string.Empty;
    public Texture2D m_TxtValidation = Resources.Load("Images/Fx/Tick64") as Texture2D;
    public Texture2D m_TxtCancel = Resources.Load("Images/Fx/Cross64") as Texture2D;
    public bool RecomputeStringSize = false;

    public ActionPopup(string _message, DelFunc _funcValide = null, DelFunc _funcCancel = null) 
    {
        m_FuncValide = _funcValide;
        m_FuncCancel = _funcCancel;
        m_Message = _message;
    }
    
    public override void StartAction() 
    {
        /* Block input and clear the ongoing buttons. */
        ActionBlockInput.ForceUnblockInput();
        ActionBlockInput.ForceBlockInput();
        MthLevelInst.m_Instance.m_State = MthLevelInst.State.ActionRunning;
        
        // 50% by 30% of the reference screen, centered. For 1024x768 this is 512x230.4 at (256,
        // 268.8).
        m_PopupRect.width    = GUIUtil.IpadScreen.x * 50 / 100;
        m_PopupRect.height    = GUIUtil.IpadScreen.y * 30 / 100;
        m_PopupRect            = new Rect(GUIUtil.IpadScreen.x / 2 - m_PopupRect.width / 2, GUIUtil.IpadScreen.y / 2 - m_PopupRect.height / 2, m_PopupRect.width, m_PopupRect.height);

        // Adding Time.time makes the button names differ between popups.
        m_BtValidation = new Button("BTValidation" + Time.time.ToString(), Vector2.zero, new Vector2(m_TxtValidation.width, m_TxtValidation.height), 
                                    m_TxtValidation, null, null);
        m_BtCancel = new Button("BTCancel" + Time.time.ToString(), Vector2.zero, new Vector2(m_TxtCancel.width, m_TxtCancel.height), 
                                    m_TxtCancel, null, null);

        // Validation sits a quarter of the width in from the left, cancel a quarter in from the
        // right. Both are raised a fifth of the popup height above its bottom edge, offset by half
        // the button size.
        m_BtValidation.m_BtPixelInset.x  = m_PopupRect.x + m_BtValidation.m_Size.x / 2;
        m_BtValidation.m_BtPixelInset.x  += m_PopupRect.width / 4;
        m_BtValidation.m_BtPixelInset.y  = m_PopupRect.y + m_PopupRect.height - m_BtValidation.m_Size.y / 2;
        m_BtValidation.m_BtPixelInset.y  -= m_PopupRect.height / 5;
        // Not self-drawn, so OnGUI draws the buttons after the box and they appear on top of it.
        m_BtValidation.m_SelfDraw      = false;
        m_BtValidation.InputDown += delegate() {
            m_Result = 1;
        };

        m_BtCancel.m_BtPixelInset.x    = m_PopupRect.x + m_PopupRect.width - m_BtCancel.m_Size.x / 2;
        m_BtCancel.m_BtPixelInset.x    -= m_PopupRect.width / 4;
        m_BtCancel.m_BtPixelInset.y    = m_PopupRect.y + m_PopupRect.height - m_BtCancel.m_Size.y / 2;
        m_BtCancel.m_BtPixelInset.y    -= m_PopupRect.height / 5;
        m_BtCancel.m_SelfDraw        = false;
        m_BtCancel.InputDown += delegate() {
            m_Result = -1;
        };
        
        ButtonMgr.getSingleton().AddBouton(m_BtValidation);
        ButtonMgr.getSingleton().AddBouton(m_BtCancel);

        m_DoAction = true;
        m_Result = 0;

        // Sized by the texture in reference units and placed a fifteenth of the width in and a
        // fifth of the height down.
        m_AvatarRect            = new Rect(m_PopupRect.x + m_PopupRect.width / 15, m_PopupRect.y + m_PopupRect.height / 5, m_AvatarTxt.width, m_AvatarTxt.height); 
    }

    public override bool DoAction() 
    {
        if (!m_DoAction) {EndAction(); return false;}

        // Re-blocks on every frame while the popup is open.
        ActionBlockInput.ForceBlockInput();

        if (m_Result != 0)
        {
            if (m_Result > 0)
            {
                if (m_FuncValide != null) m_FuncValide();
            }
            else
            {
                if (m_FuncCancel != null) m_FuncCancel();
            }

            // Clearing this makes the callback run only once; the next call ends the action.
            m_DoAction = false;
        }
        
        return true;
    }
    
    public override bool OnGUI() 
    {
        if (!m_DoAction) { EndAction(); return false; }

		// Measured once, on the first OnGUI. The width is divided by the screen width factor to
		// return it to reference units, because AdaptToScreenR scales it again when drawing.
		if (!RecomputeStringSize) {
			RecomputeStringSize = true;
			m_MessageRect.width = GUIUtil.MeasureString(m_Message).x;
			m_MessageRect.width /= GUIUtil.AdaptScreenWidthFactor();
			m_MessageRect.height = m_PopupRect.height / 4;
			m_MessageRect.x = m_PopupRect.center.x - m_MessageRect.width / 2;
			m_MessageRect.y = m_PopupRect.y + m_PopupRect.height / 5;
		}

        GUI.Box(GUIUtil.AdaptToScreenR(m_PopupRect, false), string.Empty);
        m_BtValidation.Draw();
        m_BtCancel.Draw();
        GUI.Label(GUIUtil.AdaptToScreenR(m_MessageRect, false), m_Message);
        GUI.DrawTexture(GUIUtil.AdaptToScreenR(m_AvatarRect, false), m_AvatarTxt);

        return true;
    }

    public override void EndAction() 
    {
        ButtonMgr.getSingleton().RemoveBt(m_BtValidation);
        ButtonMgr.getSingleton().RemoveBt(m_BtCancel);
        ActionBlockInput.ForceUnblockInput();
    }
}
