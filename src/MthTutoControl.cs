using UnityEngine;

//****************************************************************************
// A tutorial that shows a move with a pointing hand: after an intro delay the
// hand plays the move on the card it is about, the player's own touch stops it,
// and it plays again after a while, for as long as the card is there and the
// level is not won. The rule it teaches stays off while the hand shows.
//****************************************************************************
public class MthTutoControl : MthTutoBase
{
	public bool m_CanDoAction = false;
	public float m_DelayIntro = 1f;
	public float m_DelayBeforeNextAction = 5f;
	public float m_StartTime;

	public override void StartAction()
	{
		m_StartTime = Time.time;
		SetRules(false);
		m_CanDoAction = ComputeCanDoAction();
	}

	/// <summary>
	/// False once the level is won; a touch of the player stops the hand.
	/// </summary>
	public override bool DoAction()
	{
		if (MthLevelFunc.IsWon())
		{
			SetRules(true);
			return false;
		}
		if (Input.GetMouseButtonDown(0))
		{
			AbortAll();
		}
		return true;
	}

	/// <summary>
	/// Switches the rule the tutorial teaches on or off.
	/// </summary>
	protected virtual void SetRules(bool _enabled)
	{
	}

	/// <summary>
	/// Looks for the card the hand is about; false when there is none.
	/// </summary>
	protected virtual bool FindCardsForAction()
	{
		return false;
	}

	public bool ComputeCanDoAction()
	{
		return FindCardsForAction();
	}

	protected virtual Vector2 GetHandStartPos()
	{
		return Vector2.zero;
	}

	/// <summary>
	/// The player plays: the rule is on and the hand waits for the next time.
	/// </summary>
	protected virtual void SetInGameMode()
	{
		SetRules(true);
		m_StartTime = Time.time;
	}

	/// <summary>
	/// A gesture of the player, or of the recorded solution, stops the hand as a touch does.
	/// </summary>
	public void Touch()
	{
		AbortAll();
	}

	protected virtual void AbortAll()
	{
		SetInGameMode();
	}

	public void SetMoveToCardParams(ref MthTuto2MoveHandAnim _Anim, Vector2 _StartPos, Vector2 _EndPos)
	{
		_Anim.m_StartPos = _StartPos;
		_Anim.m_EndPos = _EndPos;
	}

	public void SetDoubleTapParams(ref MthTuto2ClickHandAnim _Anim, Vector2 _Pos)
	{
		_Anim.m_StartPos = _Pos;
		_Anim.m_NbClic = 2;
	}
}
