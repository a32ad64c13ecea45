/*
 * Plays a frame-by-frame texture animation at a fixed screen rectangle. SetAnimImages loads or
 * takes the frames and computes the drawing rectangle, so it must run before OnGUI. StartAction
 * records the start time. DoAction then turns the elapsed time into a frame index until the total
 * duration has passed. OnGUI draws the current frame, tinted when a colour other than Invisible
 * was given.
 */
using UnityEngine;
using System.Collections.Generic;
using org.apache.log4j;

public class ActionAnim : ActionCardBase
{
	//http://www.codeproject.com/Articles/5721/Introduction-to-log4net
	Logger m_Logger = LogManager.getLogger(typeof(ActionAnim), Level.Error);
	public List<Texture2D> m_LTex = new List<Texture2D>();
	public static readonly Color Invisible = new Color(0, 0, 0, 0);

	public static List<Texture2D> LoadImages(int _NbImage, string _FileName){
		List<Texture2D> lres = new List<Texture2D>();
				for (int i=0;i<_NbImage;i++){
						// Frame numbers start at 1 and are padded to four digits; for example,
						// "Anim" with 3 images loads "Anim0001", "Anim0002" and "Anim0003".
						string aName= _FileName+(i+1).ToString().PadLeft(4,'0');
						Texture2D aTex=(Texture2D)Resources.Load(aName);
						if (!aTex){
								UnityEngine.Debug.LogError("couldn't load resource "+aName );
						}
						// A frame that failed to load is logged and still added as null, so each
						// list index keeps matching its frame number.
						lres.Add(aTex);
				}
				return lres;
	}
	public void SetAnimImages(int _NbImage, string _FileName)
	{
		List<Texture2D> aLTex=LoadImages(_NbImage, _FileName);
		SetAnimImages(aLTex);
	}
	public void SetAnimImages(List<Texture2D> _LTex)
	{
		// The frame count comes from the given list, while the textures are appended to whatever
		// m_LTex already holds.
		m_NbImage = _LTex.Count;
		for (int i = 0; i < m_NbImage; i++)
		{
			m_LTex.Add(_LTex[i]);
		}
		ComputeRect();
	}
	public void ComputeRect()
	{
		// Needs at least one texture. The size is the first frame's pixel size scaled by m_Zoom,
		// and the whole rectangle is then passed through GUIUtil.AdaptToScreenR.
		m_Rect.width = m_LTex[0].width * m_Zoom.x;
		m_Rect.height = m_LTex[0].height * m_Zoom.y;
		m_Rect.x = m_Pos.x;
		m_Rect.y = m_Pos.y;
		m_Rect = GUIUtil.AdaptToScreenR(m_Rect, false);
	}
	public Vector2 m_Pos;
	public Vector2 m_Zoom;
	public float m_HowLong;
	public float m_HowLongPerImage;
	public int m_NbImage;
	public string m_FileName;
	private Color m_Color;
	public float m_TimeStart;
	public int m_CurrentImage;
	public Rect m_Rect;
	public ActionAnim(Vector2 _Pos,
					Vector2 _Zoom,
					float _HowLong,
					float _HowLongPerImage) : this(_Pos, _Zoom, _HowLong, _HowLongPerImage, Invisible)
	{
	}
	public ActionAnim(Vector2 _Pos,
					Vector2 _Zoom,
					float _HowLong,
					float _HowLongPerImage,
					Color _Color
					)
	{
		m_Pos = _Pos;
		m_Zoom = _Zoom;
		m_HowLong = _HowLong;
		m_HowLongPerImage = _HowLongPerImage;
		m_Color = _Color;
	}
	public override void StartAction()
	{
		m_TimeStart = Time.time;
		m_CurrentImage = 0;
	}
	public override bool DoAction()
	{
		float aHowlongSince = Time.time - m_TimeStart;
		if (aHowlongSince >= m_HowLong)
		{
			return false;
		}
		// For example, 0.25 s elapsed at 0.1 s per image gives frame 2. When m_HowLong outlasts
		// the frames, the index is held on the last frame.
		m_CurrentImage = (int)(aHowlongSince / m_HowLongPerImage);
		if (m_CurrentImage >= m_NbImage)
		{
			m_CurrentImage = m_NbImage - 1;
		}

		return true;
	}
	public override bool OnGUI()
	{
		if (m_LTex == null || m_CurrentImage >= m_LTex.Count)
		{
			m_Logger.Debug("Pb");
		}
		if (m_LTex[m_CurrentImage] == null)
		{
			m_Logger.Debug("Pb");
		}
		Color oldColor = GUI.color;
		// The default Invisible colour means "no tint". GUI.color is saved first and restored
		// after drawing, so later GUI calls are not tinted.
		if (m_Color != Invisible)
		{
			GUI.color = m_Color;
		}
		GUI.DrawTexture(m_Rect,m_LTex[m_CurrentImage]);
		GUI.color = oldColor;
		return true;
	}
}
