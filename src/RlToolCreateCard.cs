/*
 * Tool for card-creation mode. One RlRuleCreateCard instance serves click, drag and double click,
 * and a separate anti-create rule is also attached to double click. The button uses the 92x107
 * texture, scaled down and aligned to the toolbar top, and each draw stores the resulting rect in
 * the static m_TexRect.
 */
using UnityEngine;

//****************************************************************************
// Imperatif constructeur
//****************************************************************************
public class RlToolCreateCard : RlToolBase
{
    public RlRuleCreateCard m_RuleCreateCard = new RlRuleCreateCard();
    public RlRuleAntiCreateCard m_RuleAntiCreateCard = new RlRuleAntiCreateCard();
        // only apply to double clic, for revert back when player
        // send a new card
    public static Rect m_TexRect ;

//****************************************************************************
// Constructor
//****************************************************************************
    public RlToolCreateCard()
    {
        m_TexOn = Resources.Load( "Images/Fx/Tools/ToolCreateCardOn" ) as Texture2D;
        m_TexOff= Resources.Load( "Images/Fx/Tools/ToolCreateCardOff") as Texture2D;

        m_LRuleClic.Add( m_RuleCreateCard );
        m_LRuleDrag.Add( m_RuleCreateCard );
        m_LRuleDoubleClic.Add( m_RuleCreateCard );
        // The create rule sits in three lists, so the base enable and disable loops reach that one
        // instance three times.
        m_LRuleDoubleClic.Add( m_RuleAntiCreateCard );

        // m_TexRect is static, so each new instance resets it for all; it starts from the default
        // zero rect and then gets the texture size zoomed by 2.
        m_TexRect.width = 92;
        m_TexRect.height = 107;

        m_TexRect = GeometryUtil.ZoomRect( m_TexRect , 2 ) ;
    }
//****************************************************************************
// API
//****************************************************************************
    public override void Start()
    {
        base.Start();
        m_RuleCreateCard.Start();

        GOMusicMgr.PlayClip2D("Sons/SndEff_CreateCard_mode_on" , 1);
    }
//****************************************************************************
    public override void GUIDraw(  )
    {
        m_RuleCreateCard.GUIDraw();
    }
//****************************************************************************
    public override  void DisableAll()
    {
        base.DisableAll();
        m_RuleCreateCard.m_IsActive=false;
        m_RuleAntiCreateCard.m_IsActive=false;
    }
//****************************************************************************
    public override void ComputeAvailability()
    {
        base.ComputeAvailability();
        if( m_RuleCreateCard.IsActive() || m_RuleAntiCreateCard.IsActive() )
        {
            m_IsAvailable=true;
        }
    }
//****************************************************************************
    public override void GUIDrawButton( Rect _where , bool _IsOn  )
    {
        // the texture is 92x107

        float delta = Mathf.Abs(_where.height-107); // position so that the tool is shown in the middle

        _where.width=92;
        _where.height=107;
        _where.y-=delta/2;

        _where = GeometryUtil.ZoomRect(_where,0.8f);
        _where.y = RlToolMgr.m_Inst.m_RToolBar.y;

        // Overwritten on every draw, so the static rect holds the rect from the most recent button
        // draw.
        m_TexRect = _where;

        if( _IsOn )
        {
            GUI.DrawTexture( GUIUtil.AdaptToScreenR(_where,false)  , m_TexOn ) ;
        }
        else
        {
            GUI.DrawTexture( GUIUtil.AdaptToScreenR(_where,false)  , m_TexOff ) ;
        }


    }
}
