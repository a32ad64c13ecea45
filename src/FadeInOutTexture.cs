/*
 * Draws a full-screen texture whose alpha is animated in OnGUI, timed from the last FadeIn or
 * FadeOut call. A fade in goes from opaque to transparent and a fade out goes the other way. Every
 * scene load starts a fade in, and IsFadeCompleted reports when alpha has reached its end value.
 */
using UnityEngine;
using org.apache.log4j;

public class FadeInOutTexture : MonoBehaviour
{
	/// <summary>
	/// Static, so all instances share one color and alpha.
	/// </summary>
	private static Color m_Color = new Color(1f, 1f, 1f);

	public Texture2D m_Texture;

	private float m_StartTime;

	private bool m_FadeIn;

	private bool m_FadeCompleted;

	private bool m_DoFastFading;

	private Logger m_Logger = LogManager.getLogger(typeof(FadeInOutTexture), Level.Info);

	private void OnLevelWasLoaded()
	{
		FadeIn();
	}

	public void FadeIn()
	{
		m_FadeIn = true;
		ResetStartTime();
	}

	public void FadeOut()
	{
		m_FadeIn = false;
		ResetStartTime();
	}

	public void ResetStartTime()
	{
		m_Logger.Debug("FadeInOutTexture.ResetStartTime: Fade: " + (m_FadeIn ? "IN" : "OUT"));
		m_StartTime = Time.time;
		m_FadeCompleted = false;
	}

	public void SetFastFading(bool _FastFading)
	{
		m_DoFastFading = _FastFading;
	}

	public void SetTexture(Texture2D _Tex)
	{
		m_Texture = _Tex;
	}

	public void SetDefaultTexture()
	{
		m_Texture = Resources.Load("Images/Fx/black64") as Texture2D;
	}

	private void Start()
	{
	}

	public bool IsFadeCompleted()
	{
		return m_FadeCompleted;
	}

	private void OnGUI()
	{
		if (m_FadeIn)
		{
			// Lerp clamps its parameter, so a fade in reaches exactly 0 after 1 second, or a third
			// of that when fast. A fade out ends after 0.5 seconds, or a sixth of a second when
			// fast; 0.25 seconds into a normal fade out gives alpha 0.5.
			float fadeInSpeed = (m_DoFastFading ? 3f : 1f);
			m_Color.a = Mathf.Lerp(1f, 0f, (Time.time - m_StartTime) * fadeInSpeed);
			if (m_Color.a == 0f)
			{
				m_FadeCompleted = true;
			}
		}
		else
		{
			float fadeOutSpeed = (m_DoFastFading ? 6f : 2f);
			m_Color.a = Mathf.Lerp(0f, 1f, (Time.time - m_StartTime) * fadeOutSpeed);
			if (m_Color.a == 1f)
			{
				m_FadeCompleted = true;
			}
		}
		GUI.color = m_Color;
		GUI.depth = -10;
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), m_Texture);
	}
}
