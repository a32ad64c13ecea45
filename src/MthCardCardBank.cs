/// <summary>
/// The deck cards a level can hand out; this build keeps none, so there is nothing to empty.
/// </summary>
public class MthCardCardBank
{
	public static void Start()
	{
	}
}
