using System.Collections.Generic;

namespace BrideTra
{
	/// <summary>
	/// Run of three adjacent pairs, six cards in all.
	/// </summary>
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
			// 要出的牌数是否符合规范
			if (listCards.Count < m_cardCountRange[0] || 
				listCards.Count > m_cardCountRange[1]) 
				return false;

			return CheckSeq(listCards, 6, 2);
		}

		/// <summary>
		/// Sorts by A-first sequence position, then rotates every A to the end when K is also
		/// present, so QQKKAA keeps A last.
		/// </summary>
		public override void Sort(Table table, List<int> list)
		{
			CardComparer cc = new CardComparer(m_seqNumberList);
			list.Sort(cc);

			// 如果排序后首位为 A 且末位为 K
			// 则将 A 移到末尾, 如 QQKKAA
			if (Card.ParseNumber(list[0]) == 1 &&
				Card.ParseNumber(list[list.Count-1]) == 13)
			{
				while(Card.ParseNumber(list[0]) == 1)
				{
					int o = list[0];
					list.RemoveAt(0);
					list.Add(o);
				}
			}
		}

		/// <summary>
		/// Sorts both lists in place; the lowest value of each run is then compared.
		/// </summary>
		public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
		{
			// 先重整牌组
			Sort(table, list1);
			Sort(table, list2);

			// 大小对比
			return Card.ParseNumber(list1[0]) > Card.ParseNumber(list2[0]);
		}

		/// <summary>
		/// Tries every replacement value for one or two wilds; each valid run is returned, and the
		/// highest is left in result. Replacement codes reuse the first normal card's color with
		/// deck index 0.
		/// </summary>
		public override List<CardResult> MatchMaxWildCard(Player player, CardResult result)
		{
			// 数量不对直接返回
			int rcount = result.normalCards.Count + result.wildCards.Count;
			if (rcount < m_cardCountRange[0] || 
				rcount > m_cardCountRange[1]) 
				return null;

			// 包含王牌, 则不进行匹配, 会匹配到非王牌的牌上去
			if (this.IncludeKing(result.normalCards)) return null;

			// 排序普通牌并按牌值计数
			Sort(player.GetTable(), result.normalCards);
			SortedList<int, int> dic = CountCardNumber(result.normalCards);

			// 普通牌只能包含2种或3种牌值
			if ( dic.Count != 2 && dic.Count != 3 )
				return null;

			// 每种牌值最多2张
			foreach (KeyValuePair<int, int> kvp in dic)
			{
				if (kvp.Value > 2) return null;
			}

			// 整理出可用于替换的牌值列表
			List<int> list = new List<int>();
			for (int i = m_seqNumberList.Count - 1; i >= 0; i--)
			{
				if ((!dic.ContainsKey(m_seqNumberList[i]) || dic[m_seqNumberList[i]] < 2) && !list.Contains(m_seqNumberList[i]))
				{
					list.Add(m_seqNumberList[i]);
				}
			}

			// 一张逢人配时第二层循环只走一次
			if (result.wildCards.Count != 1 && result.wildCards.Count != 2) return null;
			List<CardResult> ret = new List<CardResult>();
			List<int> fcs = null;
			int clr = Card.ParseColor(result.normalCards[0]);
			for (int i = 0; i < list.Count; i++)
			{
				for (int j = (result.wildCards.Count == 1 ? list.Count - 1 : i); j < list.Count; j++)
				{
					List<int> tmp = new List<int>(result.normalCards.ToArray());
					List<int> rcs = new List<int>();

					// 必须要以替换牌的身份添加进去
					rcs.Add(Card.Combine(0, clr, list[i]));
					if (result.wildCards.Count == 2) rcs.Add(Card.Combine(0, clr, list[j]));
					tmp.AddRange(rcs);

					// 检测替代结果
					if (! this.Check(player, tmp)) continue;

					CardResult cr = result.Clone();
					cr.pattern = m_patternEnum;
					cr.replaceCards = rcs;
					ret.Add(cr);

					// 结果替换为最大的
					if (fcs == null || GreaterThan(player.GetTable(), tmp, fcs))
					{
						fcs = tmp;
						result.pattern = m_patternEnum;
						result.replaceCards.Clear();
						result.replaceCards.AddRange(rcs);
					}
				}
			}
			return ret;
		}

		public override bool Search(Player player, List<CardResult> result)
		{
			// Three adjacent values, each needing two cards.
			bool ret = this.SearchSeq(3, 2, player, result);
			foreach (CardResult cr in result)
			{
				cr.pattern = m_patternEnum;
			}
			return ret;
		}
	}
}
