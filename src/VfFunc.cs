/// <summary>
/// The cards the level's checks look for.
/// </summary>
public class VfFunc
{
	public static MthCardEltStr X_CARD = new MthCardEltStr("x", MthCardPto.CardType.X);
}
