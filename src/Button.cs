/*
 * An immediate-mode GUI button placed by fractions of the reference screen, with input polled in
 * Update through MouseFinger. A press inside the rectangle fires InputDown and InputDownArg,
 * holding past m_ReleaseTime fires Input, a release inside fires InputUp, and leaving the
 * rectangle fires OnInputExit. Draw picks the texture for the greyed and pressed state, and both
 * use GetTrueRect.
 */
using UnityEngine;

public class Button
{
	public delegate void BtEvent();

	public delegate void BtEventArg(Button _bt);

	public bool m_SelfDraw = true;

	public Vector2 m_BtPixelInset = Vector2.zero;

	public float m_AngleRotDegree;

	public string m_BtName;

	public bool m_Visible = true;

	public bool m_Activated = true;

	public bool m_Greyed;

	public Texture2D m_Texture;

	public Texture2D m_ClickedTexture;

	public Texture2D m_GreyedTexture;

	public int m_Layer;

	public Vector2 m_Position;

	public Vector2 m_Size;

	public bool m_HasBeenClicked;

	public float m_ReleaseTime = 1f;

	public Vector2 m_Scale = Vector2.one;

	private float m_Timer;

	public event BtEvent InputDown;

	public event BtEventArg InputDownArg;

	public event BtEvent InputUp;

	public event BtEvent Input;

	public event BtEvent OnInputExit;

	public event BtEvent BTUpdate;

	public Button()
	{
	}

	public Button(string _name)
	{
		m_BtName = _name;
		m_HasBeenClicked = false;
	}

	public Button(string _name, Vector2 _pos, Vector2 _size)
	{
		m_BtName = _name;
		m_Position = _pos;
		m_Size = _size;
		m_HasBeenClicked = false;
	}

	public Button(string _name, Vector2 _pos, Vector2 _size, Texture2D _texture, Texture2D _greyedTexture = null, Texture2D _clickedTexture = null)
	{
		m_BtName = _name;
		m_Position = _pos;
		m_Size = _size;
		m_Texture = _texture;
		// Without a separate pressed texture the normal one is reused, so Draw shows no change
		// while pressed.
		if (_clickedTexture != null)
		{
			m_ClickedTexture = _clickedTexture;
		}
		else
		{
			m_ClickedTexture = _texture;
		}
		m_GreyedTexture = _greyedTexture;
		m_HasBeenClicked = false;
	}

	public Button(string _name, Rect _R, Texture2D _texture, Texture2D _greyedTexture = null, Texture2D _clickedTexture = null)
		: this(_name, new Vector2(_R.x, _R.y), new Vector2(_R.width, _R.height), _texture, _greyedTexture, _clickedTexture)
	{
	}

	public void SimulClicked()
	{
		if (this.InputDown != null)
		{
			this.InputDown();
		}
		if (this.InputDownArg != null)
		{
			this.InputDownArg(this);
		}
	}

	public void Update()
	{
		if (this.BTUpdate != null)
		{
			this.BTUpdate();
		}
		// BTUpdate fires even when the button is greyed or hidden; only input handling is skipped
		// then.
		if (!m_Greyed && m_Visible)
		{
			if (m_HasBeenClicked)
			{
				m_Timer += Time.deltaTime;
			}
			if (MouseFinger.TestButtonDown(GetTrueRect()) && !m_HasBeenClicked)
			{
				m_HasBeenClicked = true;
				m_Timer = 0f;
				if (this.InputDown != null)
				{
					this.InputDown();
				}
				if (this.InputDownArg != null)
				{
					this.InputDownArg(this);
				}
			}
			// The pressed state is cleared on release only when InputUp has a subscriber;
			// otherwise it stays set until the pointer leaves the rectangle.
			if (m_HasBeenClicked && MouseFinger.TestButtonUp(GetTrueRect()) && this.InputUp != null)
			{
				this.InputUp();
				m_HasBeenClicked = false;
			}
			// Input fires again on every frame while the press lasts beyond m_ReleaseTime, with
			// the timer counted from the press.
			if (m_HasBeenClicked && m_Timer > m_ReleaseTime && this.Input != null)
			{
				this.Input();
			}
			if (m_HasBeenClicked && !MouseFinger.TestButton(GetTrueRect()))
			{
				if (this.OnInputExit != null)
				{
					this.OnInputExit();
				}
				m_HasBeenClicked = false;
			}
		}
	}

	public virtual void DestroyBt()
	{
	}

	public virtual void Draw()
	{
		GUI.depth = m_Layer;
		// Rotation pivots on the rectangle's center and is undone after drawing, so later GUI
		// calls are not rotated.
		if (m_AngleRotDegree != 0f)
		{
			GUIUtility.RotateAroundPivot(m_AngleRotDegree, GetTrueRect().center);
		}
		if (m_Greyed && m_GreyedTexture != null)
		{
			GUI.DrawTexture(GetTrueRect(), m_GreyedTexture);
		}
		else if (m_Texture != null && m_ClickedTexture != null)
		{
			GUI.DrawTexture(GetTrueRect(), m_HasBeenClicked ? m_ClickedTexture : m_Texture);
		}
		else if (m_Texture != null)
		{
			GUI.DrawTexture(GetTrueRect(), m_Texture);
		}
		if (m_AngleRotDegree != 0f)
		{
			GUIUtility.RotateAroundPivot(-m_AngleRotDegree, GetTrueRect().center);
		}
	}

	public Rect GetTrueRect()
	{
		// Position is a fraction of GUIUtil.IpadScreen and marks the center. If IpadScreen.x were
		// 1000, with x 0.5, width 100, scale 1 and no inset, the left edge is 500 - 50 = 450
		// before AdaptToScreenR maps it to the real screen.
		Rect r = new Rect(GUIUtil.IpadScreen.x * m_Position.x - m_Size.x * m_Scale.x / 2f + m_BtPixelInset.x, GUIUtil.IpadScreen.y * m_Position.y - m_Size.y * m_Scale.y / 2f + m_BtPixelInset.y, m_Size.x * m_Scale.x, m_Size.y * m_Scale.y);
		return GUIUtil.AdaptToScreenR(r, false);
	}

	public Rect GetTrueRect2()
	{
		// Same rectangle as GetTrueRect but without the AdaptToScreenR step.
		return new Rect(GUIUtil.IpadScreen.x * m_Position.x - m_Size.x * m_Scale.x / 2f + m_BtPixelInset.x, GUIUtil.IpadScreen.y * m_Position.y - m_Size.y * m_Scale.y / 2f + m_BtPixelInset.y, m_Size.x * m_Scale.x, m_Size.y * m_Scale.y);
	}
}
