/*
 * Draws a texture over a card's rect grown 1.2 times around its centre; once StartDisappear stamps
 * a time, OnGUI fades it out and Update destroys the game object after m_DisappearDuration.
 */
using UnityEngine;

//****************************************************************************
// The glow around an x box; it fades out and goes once told to disappear
//****************************************************************************
public class FxBox : MonoBehaviour
{
	public MthCardBase m_Card;
	public Texture2D m_Tex;
	public float m_DisappearDuration = 0.5f;

	float m_DisappearStart = -1f;

	public void StartDisappear()
	{
		m_DisappearStart = Time.time;
	}

	void Update()
	{
		if (m_DisappearStart >= 0 && Time.time - m_DisappearStart > m_DisappearDuration)
		{
			Destroy(gameObject);
		}
	}

	void OnGUI()
	{
		if (m_Card == null)
		{
			return;
		}
		if (m_DisappearStart >= 0)
		{
			// Alpha falls linearly: 0.25 seconds into the default 0.5-second fade gives 0.5.
			GUI.color = new Color(1f, 1f, 1f, 1f - (Time.time - m_DisappearStart) / m_DisappearDuration);
		}
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(GeometryUtil.ZoomRect(m_Card.m_WG2, 1.2f), false), m_Tex);
	}
}
