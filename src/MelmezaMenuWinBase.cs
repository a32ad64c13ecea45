/// <summary>
/// The win windows of the second game.
/// </summary>
public class MelmezaMenuWinBase : MthMenuWinBase
{
}
