/*
 * Displays the localized string stored under Key on this object's TextMesh, wrapped by BreakLine.
 * Start loads it once, and Update polls the current language every frame, reloading the text only
 * when the language differs from the last one applied.
 */
using System.Text;
using UnityEngine;

public class AutoMultiligual : MonoBehaviour
{
	public string Key = string.Empty;

	public bool m_UseTextMgr = true;

	public int NbrMaxCharPerLine;

	private TextMgr.Language m_LastTextMgrLanguage;

	private void Start()
	{
		if (m_UseTextMgr)
		{
			m_LastTextMgrLanguage = PrefMgr.GetCurrentLanguage();
			SetText(TextMgr.Get(Key));
		}
	}

	private void Update()
	{
		TextMgr.Language currentLanguage = PrefMgr.GetCurrentLanguage();
		if (m_UseTextMgr && currentLanguage != m_LastTextMgrLanguage)
		{
			m_LastTextMgrLanguage = PrefMgr.GetCurrentLanguage();
			SetText(TextMgr.Get(Key));
		}
	}

	public void SetText(string _Text)
	{
		string text = BreakLine(_Text, NbrMaxCharPerLine);
		GetComponent<TextMesh>().text = text;
	}

	public string BreakLine(string text, int maxCharsInLine)
	{
		int lineLength = 0;
		StringBuilder stringBuilder = new StringBuilder();
		int nextWord = 1;
		string[] words = text.Split(' ', '\n');
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			int nextWordLength = 0;
			if (words.Length > nextWord)
			{
				nextWordLength = words[nextWord].Length;
			}
			if (c == ' ' || c == '\n')
			{
				nextWord++;
				// A space or newline becomes a line break when the current line length plus the
				// next word reaches the limit. For "ab cd" with limit 4, 2 + 2 = 4 gives "ab", a
				// newline, then "cd". With the default limit of 0, every space breaks.
				if (lineLength + nextWordLength >= maxCharsInLine)
				{
					AppendLine(stringBuilder);
					lineLength = 0;
					continue;
				}
			}
			if (c == '\n')
			{
				AppendLine(stringBuilder);
				lineLength = 0;
			}
			else
			{
				stringBuilder.Append(c);
				lineLength++;
			}
		}
		return stringBuilder.ToString();
	}

	private static StringBuilder AppendLine(StringBuilder builder)
	{
		return builder.AppendLine();
	}
}
