/*
 * Handles three consecutive pairs. Check passes six cards to CheckSeq with two cards per number.
 * Sort orders cards by their place in the run sequence. GreaterThan compares the lowest number
 * after sorting. Search runs SearchSeq over windows of three numbers with two cards each, then
 * tags each result with this pattern.
 */
using System.Collections.Generic;

namespace WaKengBaoJiPelmenix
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

		/// <summary>
		/// Sorts by sequence position; A follows K there, so QQKKAA keeps A last.
		/// </summary>
		public override void Sort(Table table, List<int> list)
		{
			CardComparer cc = new CardComparer(m_seqNumberList);
			list.Sort(cc);
		}

		public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
		{
			// 先重整牌组
			Sort(table, list1);
			// Both lists are sorted in place, so the caller's lists come back reordered.
			Sort(table, list2);

			// 取得牌的数字值
			int val1 = Card.ParseNumber(list1[0]);
			// After sorting, index 0 holds the lowest number in run order. For example, QQKKAA
			// gives Q (12) and JJQQKK gives J (11), so 12 > 11.
			int val2 = Card.ParseNumber(list2[0]);

			// 大小对比
			return val1 > val2;
		}

		public override bool Search(Player player, List<CardResult> result)
		{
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
