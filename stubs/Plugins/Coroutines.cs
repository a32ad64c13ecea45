// Stand-in for the StartCoroutine<T> helper: a coroutine to yield on (.coroutine) that also keeps the last
// value of type T the routine yielded (.Value).
using System.Collections;
using UnityEngine;

public class Coroutine<T>
{
	public Coroutine coroutine;

	public T Value { get; private set; }

	internal IEnumerator Run(IEnumerator _Routine)
	{
		while (_Routine.MoveNext())
		{
			if (_Routine.Current is T)
			{
				Value = (T)_Routine.Current;
			}
			yield return _Routine.Current;
		}
	}
}

public static class CoroutineExtensions
{
	public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour obj, IEnumerator coroutine)
	{
		Coroutine<T> aRoutine = new Coroutine<T>();
		aRoutine.coroutine = obj.StartCoroutine(aRoutine.Run(coroutine));
		return aRoutine;
	}
}
