// Stand-in for the log4j-style logger (org.apache.log4j): a logger per class with a threshold level,
// writing through Debug.
using System;

namespace org.apache.log4j
{
	public enum Level
	{
		Debug,
		Info,
		Error
	}

	public static class LogManager
	{
		public static Logger getLogger(Type type, Level level) { return new Logger(type.Name, level); }
	}

	public class Logger
	{
		private string m_Name;
		private Level m_Level;

		public Logger(string _Name, Level _Level)
		{
			m_Name = _Name;
			m_Level = _Level;
		}

		public void Debug(string format, params object[] args)
		{
			if (m_Level <= Level.Debug)
			{
				UnityEngine.Debug.Log(m_Name + ": " + string.Format(format, args));
			}
		}

		public void Error(string format, params object[] args)
		{
			if (m_Level <= Level.Error)
			{
				UnityEngine.Debug.LogError(m_Name + ": " + string.Format(format, args));
			}
		}
	}
}
