/*
 * Concatenates lists in argument order into one new list, presized to their total count so it is
 * allocated once.
 */
using System.Collections.Generic;

public class CollectionsUtil
{
	public static List<T> AddLists<T>(params List<T>[] lists)
	{
		int count = 0;
		foreach (List<T> list in lists)
		{
			count += list.Count;
		}
		List<T> result = new List<T>(count);
		foreach (List<T> list in lists)
		{
			result.AddRange(list);
		}
		return result;
	}
}
