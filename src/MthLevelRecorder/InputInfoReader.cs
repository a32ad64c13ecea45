using System.Collections.Generic;
using UnityEngine;

namespace MthLevelRecorder
{
	//****************************************************************************
	// The reader of a level's recorded solution: once started, it plays the
	// gestures of each move in turn, through the play scene as the player's own.
	// A move is written "Drag L1 R": the gesture (Clic, DoubleClic, LongClic or
	// Drag), the card it starts on and, for a drag, the card or side it ends on.
	// "L1" is the second term of the left side, "R" the right side, "C0" the first
	// card of the create-card tool's row, reached by a tap on that tool.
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
		/// Plays the next move once its time has come, while the level is being played.
		/// </summary>
		public void Update()
		{
			if (!m_IsReading || ReadIsFinished() || Time.time < m_NextTime || MthLevelInst.m_Instance.m_State != MthLevelInst.State.Playing)
			{
				return;
			}
			string[] aStep = m_LStep[m_NextStep].Split(' ');
			Vector2 aFrom = Where(aStep[1]);
			if (aStep[0] == "Drag")
			{
				Vector2 aTo = Where(aStep[2]);
				Play(MouseUtil.Type.DragStart, aFrom, aFrom);
				Play(MouseUtil.Type.DragMove, aFrom, aTo);
				Play(MouseUtil.Type.DragEnd, aFrom, aTo);
			}
			else
			{
				Play((MouseUtil.Type)System.Enum.Parse(typeof(MouseUtil.Type), aStep[0]), aFrom, aFrom);
			}
			m_NextStep++;
			m_NextTime = Time.time + m_StepDelay;
		}

		public bool ReadIsFinished()
		{
			return m_NextStep >= m_LStep.Count;
		}

		/// <summary>
		/// A gesture from _StartPos to _Pos (iPad units), handed to the play scene.
		/// </summary>
		static void Play(MouseUtil.Type _Type, Vector2 _StartPos, Vector2 _Pos)
		{
			MouseUtil.Evt aEvt = new MouseUtil.Evt();
			aEvt.m_Type = _Type;
			aEvt.m_StartPos = _StartPos;
			aEvt.m_Pos = _Pos;
			aEvt.m_Time = Time.time;
			((ScPlayHelp)ScPlayBase.m_CurrentScene).ReceiveGesture(aEvt);
		}

		/// <summary>
		/// The centre of the card or side a move names, in iPad units.
		/// </summary>
		static Vector2 Where(string _Name)
		{
			if (_Name[0] == 'C')
			{
				RlToolBase aTool = RlToolMgr.m_Inst.GetTool("RlToolCreateCard");
				Play(MouseUtil.Type.Clic, aTool.m_Where.center, aTool.m_Where.center);
				return MthLevelInst.m_Instance.m_LDeckCard[int.Parse(_Name.Substring(1))].m_WG2.center;
			}
			MthCardLine aLine = MthLevelFunc.GetEqtLine();
			MthCardGroupBase aSide = (MthCardGroupBase)(_Name[0] == 'L' ? aLine.m_LeftSide : aLine.m_RightSide);
			return (_Name.Length == 1 ? aSide : aSide.m_LEqtGroupElt[int.Parse(_Name.Substring(1))].m_Value).m_WG2.center;
		}
	}
}
