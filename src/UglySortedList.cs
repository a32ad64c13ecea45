using System;
using System.Collections;

/// <summary>
/// Objects kept by string key, their values in the keys' ordinal order.
/// </summary>
public class UglySortedList
{
	private SortedList m_List = new SortedList(StringComparer.Ordinal);

	public void Add(string _Key, object _Value) { m_List.Add(_Key, _Value); }

	public bool ContainsKey(string _Key) { return m_List.ContainsKey(_Key); }

	public object this[string _Key] { get { return m_List[_Key]; } }

	public IList Values { get { return m_List.GetValueList(); } }
}
