using UnityEngine;

namespace VALROVIA.UI
{
	/// <summary>
	/// A yes or no question drawn over the screen; the answer waits in m_Answered and m_AnswerYes
	/// until the caller takes it.
	/// </summary>
	public class ScQuestion
	{
		public bool m_Answered = false;
		public bool m_AnswerYes = false;

		string m_TextKey;
		bool m_IsOpen = false;
		Rect m_RBox;
		Rect m_RYes;
		Rect m_RNo;

		public void Start(string _TextKey)
		{
			m_TextKey = _TextKey;
			m_Answered = false;
			m_IsOpen = true;
			m_RBox = GUIUtil.AdaptToScreenR(new Rect(262, 234, 500, 300), false);
			m_RYes = GUIUtil.AdaptToScreenR(new Rect(312, 434, 160, 60), false);
			m_RNo = GUIUtil.AdaptToScreenR(new Rect(552, 434, 160, 60), false);
		}

		public void Update()
		{
			if (!m_IsOpen)
			{
				return;
			}
			if (MouseFinger.TestButtonDown(m_RYes))
			{
				Answer(true);
			}
			else if (MouseFinger.TestButtonDown(m_RNo))
			{
				Answer(false);
			}
		}

		void Answer(bool _Yes)
		{
			m_AnswerYes = _Yes;
			m_Answered = true;
			m_IsOpen = false;
		}

		public void OnGUI()
		{
			if (!m_IsOpen)
			{
				return;
			}
			GUI.Box(m_RBox, TextMgr.Get(m_TextKey));
			GUI.Box(m_RYes, TextMgr.Get("Yes"));
			GUI.Box(m_RNo, TextMgr.Get("No"));
		}
	}
}
