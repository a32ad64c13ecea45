using System.Collections.Generic;

public class CollectionsUtil
{
	/// <summary>
	/// Presizes the result to the total count so adding the lists never reallocates.
	/// </summary>
	public static List<T> AddLists<T>(params List<T>[] lists)
	{
		int num = 0;
		foreach (List<T> list in lists)
		{
			num += list.Count;
		}
		List<T> list2 = new List<T>(num);
		foreach (List<T> list3 in lists)
		{
			list2.AddRange(list3);
		}
		return list2;
	}
}
