/// <summary>
/// The textures loaded for play; this build loads none, so there is nothing to empty.
/// </summary>
public class TextureBk
{
	public static void Start()
	{
	}
}
