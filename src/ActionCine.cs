using UnityEngine;

//****************************************************************************
// The black bands of a cinematic, sliding in at the top and bottom of the screen
//****************************************************************************
public class ActionCineStartAppear : ActionBase
{
	/// <summary>
	/// The bands' height once in, and the time they take, in iPad units and seconds.
	/// </summary>
	public const float BAND_HEIGHT = 80f;
	public const float DURATION = 0.5f;

	/// <summary>
	/// True from the time the bands come in until they start going out.
	/// </summary>
	protected static bool m_BandsIn = false;

	protected bool m_BlockInput;
	protected float m_StartTime;
	Texture2D m_Tex = Resources.Load("Images/Fx/black64") as Texture2D;

	/// <param name="_BlockInput">True when the cards take no input while the bands show.</param>
	public ActionCineStartAppear(bool _BlockInput)
	{
		m_BlockInput = _BlockInput;
	}

	public override void StartAction()
	{
		m_StartTime = Time.time;
		m_BandsIn = true;
		if (m_BlockInput)
		{
			ActionBlockInput.ForceBlockInput();
		}
	}

	public override bool DoAction()
	{
		return Time.time - m_StartTime < DURATION;
	}

	/// <summary>
	/// The share of the bands' height shown now.
	/// </summary>
	protected virtual float Part()
	{
		return Mathf.Clamp((Time.time - m_StartTime) / DURATION, 0f, 1f);
	}

	/// <summary>
	/// True while the bands show: once in, until they start going out.
	/// </summary>
	protected virtual bool Shows()
	{
		return m_BandsIn;
	}

	public override bool OnGUI()
	{
		if (!Shows())
		{
			return false;
		}
		float aHeight = BAND_HEIGHT * Part();
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(new Rect(0, 0, GUIUtil.IpadScreen.x, aHeight), false), m_Tex);
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(new Rect(0, GUIUtil.IpadScreen.y - aHeight, GUIUtil.IpadScreen.x, aHeight), false), m_Tex);
		return true;
	}
}

//****************************************************************************
// The bands sliding out, which gives the input back
//****************************************************************************
public class ActionCineStartDisappear : ActionCineStartAppear
{
	public ActionCineStartDisappear(bool _BlockInput) : base(_BlockInput)
	{
	}

	public override void StartAction()
	{
		m_StartTime = Time.time;
		m_BandsIn = false;
	}

	protected override bool Shows()
	{
		return DoAction();
	}

	protected override float Part()
	{
		return 1f - base.Part();
	}

	public override void EndAction()
	{
		if (m_BlockInput)
		{
			ActionBlockInput.ForceUnblockInput();
		}
	}
}
