/// <summary>
/// The pictures of the multiply and divide buttons, which carry text; this build makes none, so a
/// new language has nothing to reset.
/// </summary>
public class MthMultDivResources
{
	public static void ResetButtonMult()
	{
	}
}
