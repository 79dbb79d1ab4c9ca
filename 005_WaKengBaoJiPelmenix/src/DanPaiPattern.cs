/*
 * Handles the single-card pattern. Check accepts exactly one card. GreaterThan ranks two singles
 * by where their numbers sit in the table's Benchmark list. Search offers every single in the hand
 * as a hint. The inherited FindBiggerList calls Search, then keeps only the hints that GreaterThan
 * rates above the target.
 */
using System.Collections.Generic;
using System.Linq;

namespace WaKengBaoJiPelmenix
{
	class DanPaiPattern : CardPattern
	{
		public DanPaiPattern()
		{
			m_patternEnum = CardPatternEnum.DanPai;
			m_cardCountRange = new int[] { 1, 1 };
			m_bigPatternList.AddRange(m_bombos);
		}

		public override bool Check(Player player, List<int> listCards)
		{
			// 要出的牌数是否符合规范, 或超出玩家能拥有的数量
			if (listCards.Count < m_cardCountRange[0] || 
				listCards.Count > m_cardCountRange[1]) 
				return false;

			return true;
		}
		
		public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
		{
			// 基准列表
			List<int> bm = table.Benchmark;

			// 牌在基准列表中的索引
			int bmv1 = bm.IndexOf(Card.ParseNumber(list1[0]));
			// IndexOf gives -1 for a number that is not in Benchmark, so such a card ranks below
			// every listed number.
			int bmv2 = bm.IndexOf(Card.ParseNumber(list2[0]));

			// 大小对比
			return bmv1 > bmv2;
		}

		public override bool Search(Player player, List<CardResult> result)
		{
			// 搜索玩家所有手牌中的单张牌
			Dictionary<int, CardResult> dic = player.GetCardsForSearch(player.Cards.Keys.ToArray(), 1, false, false);

			// 当前牌的枚举类型
			foreach (KeyValuePair<int, CardResult> kvp in dic)
			{
				kvp.Value.pattern = m_patternEnum;
				result.Add(kvp.Value);
			}

			return result.Count > 0;
		}
	}
}
