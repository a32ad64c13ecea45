/*
 * Shows a hand pointing at a card of value 6 on the equation's left side and double-tapping it.
 * DoAction runs a state machine: Intro waits m_DelayIntro, then the move, double-tap and fade hand
 * animations run in turn. Each animation is ended and released when its DoAction returns false,
 * just before the next one starts. InGame replays the sequence every m_DelayBeforeNextAction while
 * an action is still possible, and OnGUI draws only the current stage's animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class MthTutoSplitN : MthTutoControl
{
	private enum State
	{
		Intro,
		PointAndMove,
		DoubleTap,
		FadeOut,
		InGame
	}

	private State m_State;

	private MthTuto2MoveHandAnim m_Tuto2MovePointingHand;

	private MthTuto2ClickHandAnim m_Tuto2DbleTapHand;

	private MthTuto2FadePointingAnim m_Tuto2FadeHand;

	private MthCardBase m_CardFound;

	private MthCardEltNum m_CardRef;

	public MthTutoSplitN()
	{
		// Reference card with value 6 in the preferred card type; FindCardsForAction matches cards
		// against it.
		m_CardRef = new MthCardEltNum(6f, RlRuleMgr.PreferedCardType);
	}

	protected override void SetRules(bool _enabled)
	{
		RlRuleMgr.m_Inst.SetRuleAttribute("ChangeSide", _enabled, false);
	}

	protected override bool FindCardsForAction()
	{
		List<MthCardBase> list = new List<MthCardBase>();
		// Only the left side is searched and the first match is used; with no match the step
		// reports nothing to show.
		MthLevelInst.m_Instance.GetEqtLine().m_LeftSide.CountCard(list, m_CardRef, false);
		if (list.Count == 0)
		{
			return false;
		}
		m_CardFound = list[0];
		return true;
	}

	protected override Vector2 GetHandStartPos()
	{
		// The hand starts at the card itself, so the move animation begins and ends at the same
		// point.
		return GetCardPos();
	}

	private Vector2 GetCardPos()
	{
		Vector2 globalSize = m_CardFound.GetGlobalSize();
		// Half the card's height is subtracted from y so the hand points at the card's edge rather
		// than its center.
		return m_CardFound.GetGlobalPos() - new Vector2(0f, globalSize.y / 2f);
	}

	public override void StartAction()
	{
		base.StartAction();
		if (m_CanDoAction)
		{
			m_State = State.Intro;
		}
		else
		{
			m_State = State.InGame;
		}
	}

	private void StartPointAndMoveHand()
	{
		m_State = State.PointAndMove;
		m_Tuto2MovePointingHand = new MthTuto2MoveHandAnim();
		SetMoveToCardParams(ref m_Tuto2MovePointingHand, GetHandStartPos(), GetCardPos());
		m_Tuto2MovePointingHand.StartAction();
		m_Type = Type.InGameInfo;
	}

	private void StartDoubleTap()
	{
		m_State = State.DoubleTap;
		m_Tuto2DbleTapHand = new MthTuto2ClickHandAnim();
		SetDoubleTapParams(ref m_Tuto2DbleTapHand, GetCardPos());
		m_Tuto2DbleTapHand.StartAction();
	}

	private void StartFade()
	{
		m_State = State.FadeOut;
		m_Tuto2FadeHand = new MthTuto2FadePointingAnim();
		m_Tuto2FadeHand.m_WaitBeforeFadeDuration = 0.5f;
		m_Tuto2FadeHand.m_StartPos = GetCardPos();
		m_Tuto2FadeHand.StartAction();
	}

	protected override void SetInGameMode()
	{
		base.SetInGameMode();
		m_State = State.InGame;
	}

	protected override void AbortAll()
	{
		// An abort during Intro is ignored, base abort included, so the intro timer keeps running.
		if (m_State == State.Intro)
		{
			return;
		}
		base.AbortAll();
		if (m_Tuto2FadeHand != null)
		{
			m_Tuto2FadeHand.EndAction();
		}
		if (m_Tuto2MovePointingHand != null)
		{
			m_Tuto2MovePointingHand.EndAction();
		}
		if (m_Tuto2DbleTapHand != null)
		{
			m_Tuto2DbleTapHand.EndAction();
		}
		m_State = State.InGame;
	}

	public override bool DoAction()
	{
		if (!base.DoAction())
		{
			return false;
		}
		if (m_State != State.Intro)
		{
			m_CanDoAction = ComputeCanDoAction();
		}
		switch (m_State)
		{
		case State.Intro:
			if (Time.time > m_StartTime + m_DelayIntro)
			{
				StartPointAndMoveHand();
			}
			break;
		case State.PointAndMove:
			if (!m_Tuto2MovePointingHand.DoAction())
			{
				m_Tuto2MovePointingHand.EndAction();
				m_Tuto2MovePointingHand = null;
				StartDoubleTap();
			}
			break;
		case State.DoubleTap:
			if (!m_Tuto2DbleTapHand.DoAction())
			{
				m_Tuto2DbleTapHand.EndAction();
				m_Tuto2DbleTapHand = null;
				StartFade();
			}
			break;
		case State.FadeOut:
			if (!m_Tuto2FadeHand.DoAction())
			{
				m_Tuto2FadeHand.EndAction();
				m_Tuto2FadeHand = null;
				SetInGameMode();
			}
			break;
		case State.InGame:
			if (Time.time > m_StartTime + m_DelayBeforeNextAction)
			{
				// The timer restarts whether or not an action is possible, so the next check comes
				// one full delay later.
				m_StartTime = Time.time;
				if (m_CanDoAction)
				{
					StartPointAndMoveHand();
				}
			}
			break;
		}
		return true;
	}

	public override bool OnGUI()
	{
		base.OnGUI();
		switch (m_State)
		{
		case State.PointAndMove:
			m_Tuto2MovePointingHand.OnGUI();
			break;
		case State.DoubleTap:
			m_Tuto2DbleTapHand.OnGUI();
			break;
		case State.FadeOut:
			m_Tuto2FadeHand.OnGUI();
			break;
		}
		return true;
	}
}
