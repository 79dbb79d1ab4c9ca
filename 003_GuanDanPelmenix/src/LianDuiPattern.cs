/*
 * Three consecutive pairs, such as 3 3 4 4 5 5, with A played low (A A 2 2 3 3) or high (Q Q K K A
 * A). Check defers to CheckSeq, Sort arranges cards in run order, and GreaterThan compares the
 * lowest pair of each sorted run. MatchMaxWildCard tries every filling for one or two wild cards
 * and keeps the highest run that passes Check.
 */
using System.Collections.Generic;

namespace GuanDanPelmenix
{
	class LianDuiPattern : CardPattern
	{
		public LianDuiPattern()
		{
			m_patternEnum = CardPatternEnum.LianDui;
			m_cardCountRange = new int[] { 6, 6 };
			m_bigPatternList.AddRange(m_bombos);
		}

		public override bool Check(Player player, List<int> listCards)
		{
			// 要出的牌数是否符合规范, 或超出玩家能拥有的数量
			if (listCards.Count < m_cardCountRange[0] || 
				listCards.Count > m_cardCountRange[1]) 
				return false;

			return CheckSeq(listCards, 6, 2);
		}

		public override void Sort(Table table, List<int> list)
		{
			CardComparer cc = new CardComparer(m_seqNumberList);
			list.Sort(cc);

			// 如果排序后首位为 A 且末位为 K
			// 则将 A 移到末尾, 如 QQKKAA
			if (Card.ParseNumber(list[0]) == 1 &&
				Card.ParseNumber(list[list.Count-1]) == 13)
			{
				// After sorting, A comes first because IndexOf finds its first entry. The loop
				// moves every A to the end, since a pair holds two.
				while(Card.ParseNumber(list[0]) == 1)
				{
					int o = list[0];
					list.RemoveAt(0);
					list.Add(o);
				}
			}
		}

		/// <summary>
		/// Both lists are sorted in place, so callers see their cards reordered. The raw number of
		/// the lowest pair decides: Q Q K K A A (12) beats J J Q Q K K (11), and A A 2 2 3 3 (1) is
		/// lowest.
		/// </summary>
		public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
		{
			// 先重整牌组
			Sort(table, list1);
			Sort(table, list2);

			// 取得牌的数字值
			int val1 = Card.ParseNumber(list1[0]);
			int val2 = Card.ParseNumber(list2[0]);

			// 大小对比
			return val1 > val2;
		}

		public override bool MatchMaxWildCard(Player player, CardResult result)
		{
			// 数量不对直接返回
			int rcount = result.normalCards.Count + result.wildCards.Count;
			if (rcount < m_cardCountRange[0] || 
				rcount > m_cardCountRange[1]) 
				return false;

			// 包含王牌, 则不进行匹配, 会匹配到非王牌的牌上去
			if (this.IncludeKing(result.normalCards)) return false;

			// 排序普通牌并按牌值计数
			Sort(player.GetTable(), result.normalCards);
			SortedList<int, int> dic = CountCardNumber(result.normalCards);

			// 普通牌只能包含2种或3种牌值
			if ( dic.Count != 2 && dic.Count != 3 )
				return false;

			// 每种牌值最多2张
			foreach (KeyValuePair<int, int> kvp in dic)
			{
				if (kvp.Value > 2) return false;
			}

			// 整理出可用于替换的牌值列表
			List<int> list = new List<int>();
			// Walking from the high end, this collects each number not already held as a full
			// pair.
			for (int i = m_seqNumberList.Count - 1; i >= 0; i--)
			{
				if (!dic.ContainsKey(m_seqNumberList[i]) || dic[m_seqNumberList[i]] < 2)
				{
					list.Add(m_seqNumberList[i]);
				}
			}

			List<int> fcs = null;
			int clr = Card.ParseColor(result.normalCards[0]);
			bool succ = false;
			if (result.wildCards.Count == 1)
			{
				foreach (int num in list)
				{
					int val = num;
					List<int> tmp = new List<int>(result.normalCards.ToArray());

					// 必须要以替换牌的身份添加进去
					int tv = Card.Combine(0, clr, val);
					tmp.Add(tv);

					// 检测替代结果
					if (! this.Check(player, tmp)) continue;

					// 结果替换
					if (fcs == null || GreaterThan(player.GetTable(), tmp, fcs))
					{
						fcs = tmp;
						result.replaceCards.Clear();
						result.replaceCards.Add(tv);
					}
					// succ becomes true on any filling that passes, while replaceCards only
					// changes when a new filling ranks higher.
					succ = true;
				}
			}
			else if (result.wildCards.Count == 2)
			{
				// Every ordered pair of candidates is tried. For 4 4 5 5, both 3 3 and 6 6 pass
				// Check, and 6 6 wins because 4 4 5 5 6 6 starts higher.
				foreach (int num in list)
				{
					int val = num;
					foreach (int num2 in list)
					{
						int val2 = num2;
						List<int> tmp = new List<int>(result.normalCards.ToArray());

						// 必须要以替换牌的身份添加进去
						int tv = Card.Combine(0, clr, val);
						int tv2 = Card.Combine(0, clr, val2);
						tmp.Add(tv);
						tmp.Add(tv2);

						// 检测替代结果
						if (! this.Check(player, tmp)) continue;

						// 结果替换
						if (fcs == null || GreaterThan(player.GetTable(), tmp, fcs))
						{
							fcs = tmp; // 替换合并后新的列表
							result.replaceCards.Clear();
							result.replaceCards.Add(tv);
							result.replaceCards.Add(tv2);
						}
						succ = true;
					}
				}
			}
			else
			{
				// Zero wild cards, or more than two, never match.
				return false;
			}
			return succ;
		}

		public override bool Search(Player player, List<CardResult> result)
		{
			// Looks for three consecutive values with two cards each.
			bool ret = this.SearchSeq(3, 2, player, result);
			if (ret)
			{
				foreach (CardResult cr in result)
				{
					cr.pattern = m_patternEnum;
				}
			}
			return ret;
		}
	}
}
