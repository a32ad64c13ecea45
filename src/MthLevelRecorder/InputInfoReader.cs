using System.Collections.Generic;
using UnityEngine;

namespace MthLevelRecorder
{
	//****************************************************************************
	// The reader of a level's recorded solution: once started, it plays the
	// equation after each move in turn
	//****************************************************************************
	public class InputInfoReader
	{
		/// <summary>
		/// True while recorded solutions are played to test them, so the screens go on by themselves.
		/// </summary>
		public static bool m_SolutionTester = false;

		/// <summary>
		/// Seconds between two moves played.
		/// </summary>
		public float m_StepDelay = 0.5f;

		List<string> m_LStep;
		int m_NextStep = 0;
		bool m_IsReading = false;
		float m_NextTime;

		public InputInfoReader(List<string> _LStep)
		{
			m_LStep = _LStep;
		}

		public void Start()
		{
			m_NextStep = 0;
			m_IsReading = true;
			m_NextTime = Time.time + m_StepDelay;
		}

		/// <summary>
		/// Plays the next move once its time has come.
		/// </summary>
		public void Update()
		{
			if (!m_IsReading || ReadIsFinished() || Time.time < m_NextTime)
			{
				return;
			}
			MthLevelInst aLevel = MthLevelInst.m_Instance;
			aLevel.SetEqtLine(aLevel.m_Pto.ParseLine(m_LStep[m_NextStep]));
			m_NextStep++;
			m_NextTime = Time.time + m_StepDelay;
		}

		public bool ReadIsFinished()
		{
			return m_NextStep >= m_LStep.Count;
		}
	}
}
