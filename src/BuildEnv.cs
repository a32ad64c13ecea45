/// <summary>
/// What the running build is: its version, as PrefMgr keeps it.
/// </summary>
public class BuildEnv
{
	public static BuildEnv instance = new BuildEnv();

	public string GetFullVersionNumber()
	{
		return PrefMgr.GetFullVersionNumber();
	}
}
