/*
 * Plays a scripted sequence on every X card on both sides of the equation. The sequence is an
 * opening cinematic, a two-second wait, a spoken line, another wait, all X cards transforming in
 * parallel, then a closing cinematic. StartAction builds the series and starts it only when at
 * least one X card exists. DoAction advances the series and OnGUI draws it while m_DoAction holds.
 */
using System.Collections.Generic;
using UnityEngine;

public class MthTutoXTransformation : MthTutoBase
{
	public bool m_DoAction;

	public ActionParallel m_ActParaXT;

	public ActionSerie m_ActSerie;

	private ActionCineStartAppear m_ActCineAppear;

	private ActionCineStartDisappear m_ActCineDisappear;

	private ActionAvatarSpeak m_ActSpeak;

	public override void StartAction()
	{
		m_Type = Type.InGameInfo;
		m_ActCineAppear = new ActionCineStartAppear(true);
		m_ActCineDisappear = new ActionCineStartDisappear(true);
		m_ActSpeak = new ActionAvatarSpeak("Tuto2.TransformX", 4f, 0f, Screen.height - 180, 4, false, 5f, false);
		m_ActSerie = new ActionSerie();
		m_ActParaXT = new ActionParallel();
		List<MthCardBase> list = new List<MthCardBase>();
		MthLevelInst.m_Instance.GetEqtLine().m_LeftSide.CountCard(list, VfFunc.X_CARD, false);
		MthLevelInst.m_Instance.GetEqtLine().m_RightSide.CountCard(list, VfFunc.X_CARD, false);
		m_ActSerie.AddAction(m_ActCineAppear);
		m_ActSerie.AddAction(new ActionWait(2f));
		for (int i = 0; i < list.Count; i++)
		{
			m_ActParaXT.AddAction(new ActionXTransformation(list[i], 1f, Resources.Load("Images/CartesT/XPos_t") as Texture2D, 2, true));
		}
		if (list.Count > 0)
		{
			m_DoAction = true;
			m_ActSerie.AddAction(m_ActSpeak);
			m_ActSerie.AddAction(new ActionWait(1.5f));
			m_ActSerie.AddAction(m_ActParaXT);
			m_ActSerie.AddAction(m_ActCineDisappear);
			m_ActSerie.StartAction();
		}
		else
		{
			m_DoAction = false;
		}
	}

	public override bool DoAction()
	{
		if (!m_DoAction)
		{
			EndAction();
			return false;
		}
		// The frame the series finishes still returns true; the next call runs the empty EndAction
		// and returns false.
		if (!m_ActSerie.DoAction())
		{
			m_DoAction = false;
		}
		return true;
	}

	public override void EndAction()
	{
	}

	public override bool OnGUI()
	{
		if (!m_DoAction)
		{
			return false;
		}
		m_ActSerie.OnGUI();
		return true;
	}
}
