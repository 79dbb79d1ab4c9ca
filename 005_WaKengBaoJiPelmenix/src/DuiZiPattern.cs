/*
 * Handles the pair pattern: two cards of one number, ranked by the Benchmark position of the first
 * card's number. Search asks the player for two-card groups of each number 1 to 13, tags each
 * group with this pattern and passes its wild cards through CorrectWildCard with the player's
 * wild-card list.
 */
using System.Collections.Generic;

namespace WaKengBaoJiPelmenix
{
	class DuiZiPattern : CardPattern
	{
		public DuiZiPattern()
		{
			m_patternEnum = CardPatternEnum.DuiZi;
			m_cardCountRange = new int[] { 2, 2 };
			m_bigPatternList.AddRange(m_bombos);
		}

		/// <summary>
		/// The count check runs first, so listCards[1] is read only when exactly two cards are
		/// given.
		/// </summary>
		public override bool Check(Player player, List<int> listCards)
		{
			// 要出的牌数是否符合规范, 或超出玩家能拥有的数量
			if (listCards.Count < m_cardCountRange[0] || 
				listCards.Count > m_cardCountRange[1]) 
				return false;

			// 检验两张牌是否一致
			return Card.ParseNumber(listCards[0]) == 
				Card.ParseNumber(listCards[1]);
		}

		public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
		{
			// 基准列表
			List<int> bm = table.Benchmark;

			// 在基准列表中的索引
			int bmv1 = bm.IndexOf(Card.ParseNumber(list1[0]));
			// Reading index 0 is enough, because Check has made both cards of a pair share one
			// number.
			int bmv2 = bm.IndexOf(Card.ParseNumber(list2[0]));

			// 大小对比
			return bmv1 > bmv2;
		}

		/// <summary>
		/// Values 1 to 13 only: one deck without jokers.
		/// </summary>
		public override bool Search(Player player, List<CardResult> result)
		{
			// 搜索能组成对子的牌
			Dictionary<int, CardResult> dic1
				= player.GetCardsForSearch(new int[] { 1,2,3,4,5,6,7,8,9,10,11,12,13 }, 2, true, false);
			
			// 获得该玩家对应的所有逢人配
			List<int> lwc = player.GetAllWildCard();

			foreach (KeyValuePair<int, CardResult> kvp in dic1)
			{
				kvp.Value.pattern = m_patternEnum;
				player.CorrectWildCard(lwc, kvp.Value.wildCards);
				result.Add(kvp.Value);
			}
			return result.Count > 0;
		}
	}
}
