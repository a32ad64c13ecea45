/*
 * Returns every k-element subset in original order by pairing each element with the (k-1)-subsets
 * of the elements after it. For a, b, c with k 2 this gives ab, ac, bc, and k 0 gives one empty
 * array.
 */
using System.Collections.Generic;
using System.Linq;

public static class ListExtensions
{
	public static IEnumerable<T[]> Combinations<T>(this IEnumerable<T> elements, int k)
	{
		List<T[]> list = new List<T[]>();
		if (k == 0)
		{
			list.Add(new T[0]);
		}
		else
		{
			int offset = 1;
			foreach (T element in elements)
			{
				list.AddRange(from combination in elements.Skip(offset++).Combinations(k - 1)
					select new T[1] { element }.Concat(combination).ToArray());
			}
		}
		return list;
	}
}
