//****************************************************************************
// A tutorial a level plays over the game
//****************************************************************************
public class MthTutoBase : ActionBase
{
	public enum Type
	{
		Intro,
		InGameInfo
	}

	/// <summary>
	/// Intro while it plays before the player's turn, InGameInfo once it shows over the game.
	/// </summary>
	public Type m_Type = Type.Intro;
}
