namespace MthLevelRecorder
{
	//****************************************************************************
	// The reader of a level's recorded input
	//****************************************************************************
	public class InputInfoReader
	{
		/// <summary>
		/// True while recorded solutions are played to test them, so the screens go on by themselves.
		/// </summary>
		public static bool m_SolutionTester = false;
	}
}
