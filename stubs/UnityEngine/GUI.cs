// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUIStyle, GUISkin, GUIContent, Font, GUIUtility):
// each call of a frame's OnGUI is recorded (text or texture, rect, colour) for the start's `screen` command.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor
	{
		MiddleCenter = 4
	}

	public sealed class Font : Object
	{
		internal int m_Size;
		private Material m_Material = new Material();

		/// <summary>A font of the given pixel size (the start makes the fonts the inspector would hold).</summary>
		public Font(string name, int _Size)
		{
			this.name = name;
			m_Size = _Size;
		}

		public Material material { get { return m_Material; } }
	}

	public sealed class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public sealed class GUIStyle
	{
		private GUIStyleState m_Normal = new GUIStyleState();
		internal Font m_Font;

		public TextAnchor alignment { get; set; }

		public GUIStyleState normal { get { return m_Normal; } }

		/// <summary>The text's size: half the font size a character, 1.2 times it a line.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			Font aFont = m_Font ?? (GUI.skin == null ? null : GUI.skin.font);
			int aSize = aFont == null ? 16 : aFont.m_Size;
			string[] aLines = (content.text ?? "").Split('\n');
			int aLongest = 0;
			foreach (string aLine in aLines)
			{
				aLongest = Math.Max(aLongest, aLine.Length);
			}
			return new Vector2(aLongest * aSize * 0.5f, aLines.Length * aSize * 1.2f);
		}
	}

	public sealed class GUISkin : ScriptableObject
	{
		private Font m_Font;
		private GUIStyle m_Label = new GUIStyle();

		public Font font
		{
			get { return m_Font; }
			set
			{
				m_Font = value;
				m_Label.m_Font = value;
			}
		}

		public GUIStyle label { get { return m_Label; } }
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text) { this.text = text; }
	}

	public class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { GUI.m_Rotation += angle; }
	}

//****************************************************************************
// GUI: records each draw
//****************************************************************************
	public class GUI
	{
		internal static List<string> m_Drawn = new List<string>();
		internal static float m_Rotation;
		internal static GUISkin m_DefaultSkin;
		private static int m_Depth;
		private static int m_FieldId;
		internal static int m_FocusedField = -1;

		public static GUISkin skin { get; set; }
		public static Color color { get; set; }
		public static int depth { get { return m_Depth; } set { m_Depth = value; } }

		/// <summary>A new frame: nothing drawn yet.</summary>
		internal static void BeginFrame()
		{
			m_Drawn.Clear();
			m_FieldId = 0;
		}

		/// <summary>Before each script's OnGUI: the default skin, white, no rotation.</summary>
		internal static void ResetState()
		{
			if (m_DefaultSkin == null)
			{
				m_DefaultSkin = new GUISkin();
				m_DefaultSkin.font = new Font("Arial", 16);
			}
			skin = m_DefaultSkin;
			color = Color.white;
			m_Rotation = 0;
			m_Depth = 0;
		}

		private static void Record(string _What, Rect _Rect)
		{
			string aLine = _What + " " + Engine.Format(_Rect);
			if (color != Color.white)
			{
				aLine += " color " + Engine.Format(color);
			}
			if (m_Rotation % 360 != 0)
			{
				aLine += " rotated " + m_Rotation;
			}
			if (m_Depth != 0)
			{
				aLine += " depth " + m_Depth;
			}
			m_Drawn.Add(aLine);
		}

		public static void Label(Rect position, string text) { Record("label \"" + text + "\"", position); }

		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }

		public static void Box(Rect position, string text) { Record("box \"" + text + "\"", position); }

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image == null)
			{
				Debug.LogWarning("null texture passed to GUI.DrawTexture");
				return;
			}
			Record("texture " + image.name, position);
		}

		/// <summary>The field clicked last takes the text the start types, and loses its last letter on Backspace.</summary>
		public static string TextField(Rect position, string text)
		{
			int aId = m_FieldId++;
			if (Input.GetMouseButtonDown(0))
			{
				Vector3 aMouse = Input.mousePosition;
				if (position.Contains(new Vector2(aMouse.x, Screen.height - aMouse.y)))
				{
					m_FocusedField = aId;
				}
			}
			if (aId == m_FocusedField && Input.m_Typed.Length > 0)
			{
				text += Input.m_Typed;
				Input.m_Typed = "";
			}
			if (aId == m_FocusedField && Input.m_Key == KeyCode.Backspace && text.Length > 0)
			{
				text = text.Substring(0, text.Length - 1);
				Input.m_Key = KeyCode.None;
			}
			Record("field \"" + text + "\"", position);
			return text;
		}
	}
}
