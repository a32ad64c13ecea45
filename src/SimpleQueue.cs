using System.Collections;

/// <summary>
/// A first-in first-out queue of objects.
/// </summary>
public class SimpleQueue
{
	private Queue m_Queue = new Queue();

	public int Count { get { return m_Queue.Count; } }

	public void Enqueue(object _O) { m_Queue.Enqueue(_O); }

	public object Dequeue() { return m_Queue.Dequeue(); }

	public void Clear() { m_Queue.Clear(); }

	public object[] ToArray() { return m_Queue.ToArray(); }
}
