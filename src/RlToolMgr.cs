/*
 * Owns the list of tools and the current tool, and lays out and draws their toolbar buttons. It
 * also routes clicks on those buttons into tool switches, looked up by type name.
 * ComputeAvailability is the refresh point: it asks each tool for its availability, repacks the
 * buttons, resets to the normal tool and decides whether the toolbar is shown. Update,
 * UpdateWaiting, GUIDraw and IsTurnInDeckActive forward to the current tool.
 */
using UnityEngine;
using System.Collections.Generic;

//****************************************************************************
// Imperatif constructeur
//****************************************************************************
public class RlToolMgr
{
	/// <summary>
	/// Set by the constructor, so the last manager created is the one reached through m_Inst.
	/// </summary>
	public static RlToolMgr m_Inst;

	public RlToolBase       m_CurrentTool;
    public RlToolNormal     m_ToolNormal;

	public List<RlToolBase> m_LTool = new List<RlToolBase>();

    /// <summary>
    /// Used both as the width and the height of each button slot, in the reference coordinates of
    /// GUIUtil.IpadScreen.
    /// </summary>
    int m_ToolButtonWidth=80; // to set the size of the button inside the toolbar

	public bool      m_ShowToolBar=true;
	public Rect      m_RToolBar = new Rect();

//****************************************************************************
// Constructor
//****************************************************************************
    public RlToolMgr()
    {
        m_Inst = this;

        m_ToolNormal = new RlToolNormal();

        // The normal tool must stay at index 0, because ComputeToolsPosition starts at index 1 and
        // gives it no button slot.
        m_LTool.Add( m_ToolNormal                );
        m_LTool.Add( new RlToolCreateCard()      );

        m_CurrentTool = m_ToolNormal;


        // All tools start with m_IsAvailable true, so this first layout includes every tool.
        ComputeToolsPosition();
    }
//****************************************************************************
// API
//****************************************************************************
    public bool ReceiveClic( MouseUtil.Evt _Evt )
    {
        if (!m_ShowToolBar)
            return false;

        // While a non-automatic rule is pending, toolbar clicks are ignored.
        if( RlRuleMgr.m_Inst.m_NonAutoRule != null )
        {
            return false;
        }

        for( int i = 0 ; i < m_LTool.Count ; i ++ )
        {
            if( m_LTool[i].m_IsAvailable )
            {
                // The hit area is the button rect enlarged by 1.5, which is larger than the exact
                // rect that ClicIsInsideATool tests.
                if( GeometryUtil.ZoomRect( m_LTool[i].m_Where , 1.5f ).Contains(_Evt.m_Pos ) )
                {
                    if( m_LTool[i] != m_CurrentTool )  // don't allow to toggle to .. the same tool
                    {   
                        SetTool( m_LTool[i].GetType().Name );
                        return true; // toggle to this tool!!!
                    }
                    // A click on the current tool's button returns false, so the caller treats it
                    // as not handled.
                    return false;
                }
            }
        }

        return false;
    }
//****************************************************************************
    public void SetTool( string _ToolName )
    {
        // Linear search by type name; if two tools shared a type, the first would always be
        // chosen.
        int id=-1;

        for( int i = 0  ;  i < m_LTool.Count  ; i ++ )
        {
            if( m_LTool[i].GetType().Name ==  _ToolName )
            {
                id=i;
                break;
            }
        }

        if( id==-1)
        {
            Debug.Log("Tool : " + _ToolName + " does not exist!!");
            return;
        }

        // The old tool is unflagged before the new one starts; selecting the current tool again
        // still calls its Start.
        m_CurrentTool.m_IsCurrentTool=false;
        m_CurrentTool = m_LTool[id];
        m_CurrentTool.Start();
        m_CurrentTool.m_IsCurrentTool=true;

    }
//****************************************************************************
    public void GUIDraw()
    {
        if (!m_ShowToolBar)
            return;

        for( int i = 0 ; i < m_LTool.Count ; i ++ )
        {
            if( m_LTool[i].m_IsAvailable  )
            {
                m_LTool[i].GUIDrawButton( m_LTool[i].m_Where , (m_LTool[i]==m_CurrentTool) );
            }
        }

        m_CurrentTool.GUIDraw();
    }
//****************************************************************************
	public void ComputeToolsPosition()
    {
        Rect R = new Rect() ;
        // The normal tool is subtracted; for example, with 3 available tools the bar is 2 * 80 =
        // 160 wide.
        int availableTools = CountAvailableTools()-1;

        m_RToolBar.width = availableTools * m_ToolButtonWidth;
        m_RToolBar.height = m_ToolButtonWidth;

        m_RToolBar.x = 10;

        Vector2 screenSize = GUIUtil.IpadScreen;
        // The bar sits two button heights above the bottom of the reference screen; with a
        // reference height of 768, y would be 608.
        m_RToolBar.y = screenSize.y - m_RToolBar.height * 2;

        R.x = m_RToolBar.x;
        R.y = m_RToolBar.y;
        R.height = m_ToolButtonWidth;
        R.width = m_ToolButtonWidth;

        // Available tools are packed left to right with no gaps, so an unavailable tool does not
        // leave an empty slot.
        for( int depth= 1 ; depth < m_LTool.Count  ; depth ++ )
        {
            if( m_LTool[depth].m_IsAvailable)
            {
                m_LTool[depth].m_Where = R;

                R.x += m_ToolButtonWidth;
            }
        }
    }
//****************************************************************************
    public List<Rect> GetLToolRect()
    {
        List<Rect> LRToolRect = new List<Rect>();

        if( m_ShowToolBar == false )
        {
            // When the toolbar is hidden, this returns an empty list.
            return LRToolRect;
        }

        for( int i = 0 ; i < m_LTool.Count ; i ++ )
        {
            if( m_LTool[i].m_IsAvailable)
            {
                LRToolRect.Add( m_LTool[i].m_Where);
            }
        }
        return LRToolRect;
    }

//****************************************************************************

    public bool ClicIsInsideATool(MouseUtil.Evt _Evt)
    {
        if (!m_ShowToolBar)
            return false;

        if( RlRuleMgr.m_Inst.m_NonAutoRule != null )
        {
            return false;
        }

        for( int i = 0 ; i < m_LTool.Count ; i ++ )
        {
            if( m_LTool[i].m_IsAvailable && m_LTool[i].m_Where.Contains(_Evt.m_Pos) )
            {
                return true;
            }
        }

        return false;
    }
//****************************************************************************
    public int CountAvailableTools()
    {
        int nCount=0;

        for( int i = 0 ; i < m_LTool.Count ; i ++ )
        {
            if( m_LTool[i].m_IsAvailable )
            {
                nCount++;
            }
        }
        return(nCount);
    }
//****************************************************************************
    public bool IsTurnInDeckActive()
    {
        return( m_CurrentTool.IsTurnInDeckActive() );
    }
//****************************************************************************
    public void UpdateWaiting()
    {
        m_CurrentTool.UpdateWaiting();
    }

    public void Update()
    {
        m_CurrentTool.Update();
    }
//****************************************************************************
    public void DisableAll()
    {
        foreach( RlToolBase tool in m_LTool )
        {
            tool.DisableAll();
        }
    }
//****************************************************************************
    public void ComputeAvailability()
    {
        // m_ForceActivation makes every tool available whatever the state of its rules.
        if (!RlRuleBase.m_ForceActivation)
        {
            foreach (RlToolBase tool in m_LTool)
            {
                tool.ComputeAvailability();
            }
        }
        else
        {
            foreach (RlToolBase tool in m_LTool)
            {
                tool.m_IsAvailable = true;
            }
        }

        // The layout depends on which tools are available, so it must be recomputed after
        // availability changes.
        ComputeToolsPosition();

        // Resets to the normal tool, started and flagged as current.
        SetTool( m_ToolNormal.GetType().Name );

        // The toolbar is shown only when more than one tool is available.
        m_ShowToolBar = CountAvailableTools() > 1 ;


    }
//****************************************************************************
    public RlToolBase GetTool( string _toolName )
    {
        for( int i = 0 ; i < m_LTool.Count ; i ++ )
        {
            if( m_LTool[i].GetType().Name == _toolName )
            {
                return(m_LTool[i]);
            }
        }
        // Returns null when no tool of that type name is registered.
        return(null);
    }
}
