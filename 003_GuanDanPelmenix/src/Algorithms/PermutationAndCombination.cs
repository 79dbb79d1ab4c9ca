/*
 * Enumerates combinations and permutations of an array's elements, returning each result as a new
 * array in a list. Permutations come from swapping elements in place and swapping them back, and
 * combinations come from recursively filling an index buffer. GetPermutation(t, n) chains the two:
 * it picks every n-element combination and then lists all orderings of each one.
 */
using System.Collections.Generic;

namespace Algorithms
{
	public class PermutationAndCombination<T>
	{
		public static void Swap(ref T a, ref T b) 
		{
			T tmp = a;
			a = b;
			b = tmp;
		}

		/// <summary>
		/// Fills b from its last slot downwards, and each slot gets an index below the one after
		/// it, so every combination keeps ascending index order. For t = [a, b, c] and M = 2 the
		/// output is [b, c], [a, c], [a, b].
		/// </summary>
		private static void GetCombination(ref List<T[]> list, T[] t, int n, int m, int[] b, int M) 
		{
			for (int i = n; i >= m; i--)
			{
				b[m - 1] = i - 1;
				if (m > 1)
				{
					GetCombination(ref list, t, i - 1, m - 1, b, M);
				}
				else
				{
					if (list == null) list = new List<T[]>();
					T[] c = new T[M];
					for (int j = 0; j < b.Length; j++)
					{
						c[j] = t[b[j]];
					}
					list.Add(c);
				}
			}
		}

		private static void GetPermutation(ref List<T[]> list, T[] t, int startIndex, int endIndex)
		{
			if (startIndex == endIndex)
			{
				if (list == null) list = new List<T[]>();
				T[] temp = new T[t.Length];
				t.CopyTo(temp, 0);
				list.Add(temp);
			}
			else
			{
				for (int i = startIndex; i <= endIndex; i++)
				{
					Swap(ref t[startIndex], ref t[i]);
					GetPermutation(ref list, t, startIndex + 1, endIndex);
					// Swapping back restores t for the next loop pass and for the caller. The leaf
					// step copies t because t keeps changing afterwards.
					Swap(ref t[startIndex], ref t[i]);
				}
			}
		}

		public static List<T[]> GetPermutation(T[] t, int startIndex, int endIndex)
		{
			if (startIndex < 0 || endIndex > t.Length - 1) return null;

			List<T[]> list = new List<T[]>();
			GetPermutation(ref list, t, startIndex, endIndex);
			return list;
		}

		public static List<T[]> GetPermutation(T[] t)
		{
			return GetPermutation(t, 0, t.Length - 1);
		}

		public static List<T[]> GetPermutation(T[] t, int n)
		{
			if (n > t.Length) return null;

			List<T[]> res = new List<T[]>();
			List<T[]> pl = GetCombination(t, n);
			for (int i = 0; i < pl.Count; i++)
			{
				List<T[]> itt = new List<T[]>();
				GetPermutation(ref itt, pl[i], 0, n-1); // 某个组合的全排列 
				res.AddRange(itt);    
			}
			return res;
		}

		public static List<T[]> GetCombination(T[] t, int n)
		{
			if (t.Length < n) return null;

			int[] temp = new int[n]; 
			List<T[]> arrList = new List<T[]>();
			GetCombination(ref arrList, t, t.Length, n, temp, n);
			return arrList;
		}
	}
}
