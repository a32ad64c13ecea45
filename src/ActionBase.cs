/*
 * Runs timed steps: StartAction is called once, then DoAction is polled until it returns false.
 * ActionBase supplies empty defaults that end at the first poll. ActionWait measures its wait on
 * Unity's Time.fixedTime, and PosTarget holds position, alpha, time, zoom and rotation values.
 */
using UnityEngine;

/// <summary>
/// actionクラス元
/// </summary>
#region Actions
public interface ActionInterface
{
    /// <summary>
    /// Actionを開始する用かな
    /// </summary>
    void StartAction();

    /// <summary>
    /// Update内で呼ぶ用だと思う
    /// </summary>
    /// <returns>Actinが終了したらfalseを返す,それ以外はtrueを返す</returns>
    bool DoAction();
}

public class ActionBase : ActionInterface
{
    public virtual void StartAction()
    {
    }

    public virtual bool DoAction()
    {
        return false;
    }

    public virtual bool OnGUI()
    {
        return false;
    }

    public virtual void ToTheEnd()
    {
    }

    public virtual void EndAction()
    {
    }
}
#endregion

#region タイマー処理
/// <summary>
///  n秒後に止まるように。
/// </summary>
public class ActionWait : ActionBase
{
    public float m_StartTime = 0;
    public float m_WaitLength = 0;

    public ActionWait() { }
    public ActionWait(float _Length) { m_WaitLength = _Length; }
    
    public override void StartAction()
    {
        // Call this before polling, or m_StartTime stays 0 and the wait is counted from time zero.
        m_StartTime = Time.fixedTime;
    }

    public override bool DoAction()
    {
        // The comparison is strict: with start 2.0 and length 1.5, fixedTime 3.5 still returns
        // true and only later values return false.
        if (Time.fixedTime > m_StartTime + m_WaitLength)
        {
            return false;
        }
        return true;
    }

    public override bool OnGUI()
    {
        if (Time.fixedTime > m_StartTime + m_WaitLength)
        {
            return false;
        }
        return true;
    }

    public override void ToTheEnd()
    {
        // Zeroing the length makes DoAction and OnGUI return false as soon as fixedTime passes
        // m_StartTime.
        m_WaitLength = 0.0f;
    }
}
#endregion

#region Target
public class PosTarget
{
    public Vector2 m_P = Vector3.zero;
    public float m_Alpha = 0;
    public float m_Time = 0;
    public Vector2 m_Zoom = Vector2.one;
    public float m_RotAngle = 0;
    public bool m_RotOnCenter = false;  // true画像中心で回転、false画像をずらして回転
    /// <summary>
    /// This overload leaves m_RotAngle at 0 and m_RotOnCenter false.
    /// </summary>
    public PosTarget(Vector2 _P, float _Time, float _Alpha = 1.0f)
    {
        m_P = _P;
        m_Time = _Time;
        m_Alpha = _Alpha;
        m_Zoom = Vector2.one;
    }
    public PosTarget(Vector2 _P, Vector2 _Zoom, float _Time, float _Alpha = 1.0f, float _RotAngle = 0f, bool _RotOnCenter = false)
    {
        m_P = _P;
        m_Time = _Time;
        m_RotAngle = _RotAngle;
        m_RotOnCenter = _RotOnCenter;
        m_Alpha = _Alpha;
        m_Zoom = _Zoom;
    }
}
#endregion
