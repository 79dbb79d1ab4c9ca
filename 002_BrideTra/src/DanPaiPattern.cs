/*
 * Single-card rules: any one card passes Check, singles rank by the Benchmark position of their
 * number, and Search offers every entry the hand yields at one card per number.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrideTra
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
			// 要出的牌数是否符合规范
			return listCards.Count >= m_cardCountRange[0] && 
				listCards.Count <= m_cardCountRange[1];
		}
		
		public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
		{
			// 基准列表
			List<int> bm = table.Benchmark;

			// 大小对比: 牌在基准列表中的索引
			return bm.IndexOf(Card.ParseNumber(list1[0])) > bm.IndexOf(Card.ParseNumber(list2[0]));
		}

		public override bool Search(Player player, List<CardResult> result)
		{
			// 搜索玩家所有手牌中的单张牌
			Dictionary<int, CardResult> dic = player.GetCardsForSearch(player.Cards.Keys.ToArray(), 1, false, false);

			// Each entry found is tagged DanPai and appended; the return value also counts entries
			// already in result.
			foreach (KeyValuePair<int, CardResult> kvp in dic)
			{
				kvp.Value.pattern = m_patternEnum;
				result.Add(kvp.Value);
			}

			return result.Count > 0;
		}
	}
}
