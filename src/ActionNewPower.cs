/*
 * Plays a "new power" banner as a series of three parallel steps, each showing a halo and a title
 * texture. The steps appear over 0.25, hold for 2, then disappear over 0.25, with the values
 * passed to ActionShowTexture going 0 to 1, 1 to 1, then 1 to 0. StartAction and DoAction simply
 * forward to m_ActionSerie. OnGUI also forwards and, during the hold step, draws the localized
 * "Play.NewPower" text over the textures.
 */
using UnityEngine;

public class ActionNewPower : ActionBase
{
    public Rect m_Rect;
    public Texture2D m_Tex;
	public Texture2D m_TexHalo;

    public ActionSerie m_ActionSerie;
	
	
	public ActionNewPower()
	{
		m_Tex = Resources.Load("Images/Tutorial/NewPowerN") as Texture2D;
		m_TexHalo = Resources.Load("Images/MenuWin2/FondWin") as Texture2D;
        // The rect, in iPad reference units adapted to the screen, in which the text label is
        // centered.
        m_Rect = GUIUtil.AdaptToScreenR(new Rect(340, 60, 324, 106));

		// We create the animation showing the new widget:
        m_ActionSerie = new ActionSerie();
		ActionParallel parallelAction = new ActionParallel();

        // We show the halo animation and the text of new power.
        ActionShowTexture haloTextAction = new ActionShowTexture(new Vector2(GUIUtil.IpadScreen.x / 2 - m_TexHalo.width, -200), new Vector2(2, 2), 0.0f, 1.0f, m_TexHalo, 0.25f);
        ActionShowTexture textAction = new ActionShowTexture(new Vector2(GUIUtil.IpadScreen.x / 2 - m_Tex.width / 2, 0), Vector2.one, 0.0f, 1.0f, m_Tex, 0.25f);
		
		parallelAction.AddAction(haloTextAction);
		parallelAction.AddAction(textAction);
		
        m_ActionSerie.AddAction(parallelAction);
		
        parallelAction = new ActionParallel();

        // We keep the halo animation while the text of new power is being shown.
        haloTextAction = new ActionShowTexture(new Vector2(GUIUtil.IpadScreen.x / 2 - m_TexHalo.width, -200), new Vector2(2, 2), 1, 1, m_TexHalo, 2);
        textAction = new ActionShowTexture(new Vector2(GUIUtil.IpadScreen.x / 2 - m_Tex.width / 2, 0), Vector2.one, 1, 1, m_Tex, 2);
		
		parallelAction.AddAction(haloTextAction);
		parallelAction.AddAction(textAction);
        m_ActionSerie.AddAction(parallelAction);

        // We hide both animations.
        parallelAction = new ActionParallel();
        haloTextAction = new ActionShowTexture(new Vector2(GUIUtil.IpadScreen.x / 2 - m_TexHalo.width, -200), new Vector2(2, 2), 1, 0, m_TexHalo, 0.25f);
        textAction = new ActionShowTexture(new Vector2(GUIUtil.IpadScreen.x / 2 - m_Tex.width / 2, 0), Vector2.one, 1, 0, m_Tex, 0.25f);
		
		parallelAction.AddAction(haloTextAction);
		parallelAction.AddAction(textAction);
        m_ActionSerie.AddAction(parallelAction);
	}
	
	
	public override void StartAction()
	{        
        m_ActionSerie.StartAction();
    }
	
	public override bool DoAction()
	{
        return m_ActionSerie.DoAction();
	}
	
    public override bool OnGUI()
    {
        // The series result is kept so the extra label can be drawn before it is returned.
        bool isDone = m_ActionSerie.OnGUI();

        // Index 1 is the second step added, the hold, so the label appears only while both
        // textures stay shown.
        if (m_ActionSerie.GetCurrentAction() == 1)
        {
            FontMgr.GUILabelCenteredInRect(m_Rect, "Play.NewPower", FontMgr.Type.Title, 3);
        }

        return isDone;
    }
}
