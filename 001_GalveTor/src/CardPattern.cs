/*
 * Base rules for one card pattern. Subclasses set the pattern kind, the allowed card count and the
 * patterns that beat it, then override the four rule methods; the base versions all return false.
 * CountCardNumber groups cards by number, IncludeKing treats any number above 13 as a king, and
 * Sort ranks cards by their place in the table's Benchmark, so Benchmark must be filled before
 * Sort is called.
 */
using System.Collections.Generic;

namespace GalveTor
{
	class CardPattern
	{
		public class CardComparer : IComparer<int>
		{
			private List<int> m_seq;
			public CardComparer(List<int> seq)
			{
				m_seq = seq;
			}

			/// <summary>
			/// Ranks two cards by where their numbers sit in m_seq. Suits play no part, so equal
			/// numbers give 0, and a number missing from m_seq gets index -1 and sorts before every
			/// listed one.
			/// </summary>
			public int Compare(int a, int b)
			{
				int ia = Card.ParseNumber(a);
				int ib = Card.ParseNumber(b);
				int indexa = m_seq.IndexOf(ia);
				int indexb = m_seq.IndexOf(ib);
				return indexa - indexb;
			}
		}

		// 牌型类型, 默认为单牌
		protected CardPatternEnum m_patternEnum = CardPatternEnum.DanPai;

		// 牌的数量要求, 最小数量和最大数量
		protected int[] m_cardCountRange = new int[2];

		// 能打过自己的牌型
		protected CardPatternEnum[] m_bombos = new CardPatternEnum[] {
			CardPatternEnum.XiaoZhaDan,
			CardPatternEnum.TongHuaShun,
			CardPatternEnum.DaZhaDan,
			CardPatternEnum.WangZha
		};

		// 能打过自己的牌组, 如果牌型是炸弹不使用此域;
		protected List<CardPatternEnum> m_bigPatternList = new List<CardPatternEnum>();

		// 将牌张按数量分组
		protected SortedList<int, int> CountCardNumber(List<int> cards)
		{
			// SortedList keeps the numbers ascending, e.g. cards numbered 5, 3, 5 give {3:1, 5:2}.
			SortedList<int, int> sl = new SortedList<int, int>();
			foreach (int cd in cards)
			{
				int value = Card.ParseNumber(cd);
				if (sl.ContainsKey(value))
				{
					sl[value]++;
				}
				else
				{
					sl.Add(value, 1);
				}
			}
			return sl;
		}

		// 牌组中是否包含王牌
		protected bool IncludeKing(List<int> crads)
		{
			foreach (int c in crads)
			{
				int val = Card.ParseNumber(c);
				if (val > 13) return true;
			}
			return false;
		}

		#region 需要子类根据牌型各自实现的方法

		public virtual bool Check(Player player, List<int> listCards)
		{
			return false;
		}

		/// <summary>
		/// 尝试匹配最大逢人配
		/// </summary>
		/// <param name="result">除去会人配后的牌型</param>
		public virtual bool MatchMaxWildCard(Player player, CardResult result)
		{
			return false;
		}

		public virtual bool GreaterThan(Table table, List<int> list1, List<int> list2)
		{
			return false; 
		}

		// 在各自牌型下的排序, 用于结果显示, 去除逢人配后调用更佳
		public virtual void Sort(Table table, List<int> list)
		{
			List<int> bm = table.Benchmark;
			CardComparer cc = new CardComparer(bm);
			list.Sort(cc);
		}

		/// <summary>
		/// 寻找当前所有手牌组成的牌型
		/// </summary>
		public virtual bool Search(Player player, List<CardResult> result)
		{
			return false;
		}

		#endregion
	}
}
