/// <summary>
/// The level editor scene: the chapter it edits, none when it is opened from the menu.
/// </summary>
public class ScPlayEditor2
{
	public static string m_CurrentChapter = string.Empty;
}
