/*
 * Pair rules: two cards of one number pass Check, and pairs rank by the Benchmark position of
 * their first card. A lone non-king card plus one wild card becomes a pair by reusing that card as
 * the replacement. Search gathers pairs from A–K with the search's replacement option on, and from
 * numbers 14 and 15 with it off.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrideTra
{
	class DuiZiPattern : CardPattern
	{
		public DuiZiPattern()
		{
			m_patternEnum = CardPatternEnum.DuiZi;
			m_cardCountRange = new int[] { 2, 2 };
			m_bigPatternList.AddRange(m_bombos);
		}

		public override bool Check(Player player, List<int> listCards)
		{
			// 要出的牌数是否符合规范
			if (listCards.Count < m_cardCountRange[0] || 
				listCards.Count > m_cardCountRange[1]) 
				return false;

			// 检验两张牌是否一致
			return Card.ParseNumber(listCards[0]) == 
				Card.ParseNumber(listCards[1]);
		}

		public override List<CardResult> MatchMaxWildCard(Player player, CardResult result)
		{
			// 只处理一张普通牌加一张逢人配的情况, 包含王牌则不进行匹配
			if (result.normalCards.Count != 1 || 
				result.wildCards.Count != 1 || this.IncludeKing(result.normalCards)) return null;

			// 添加替换牌
			result.replaceCards.Clear();
			// The result is changed in place and also returned as a single clone, e.g. a 9 plus
			// one wild gets replacement 9.
			result.replaceCards.Add(result.normalCards[0]);
			result.pattern = m_patternEnum;
			return new List<CardResult> { result.Clone() };
		}

		public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
		{
			// 基准列表
			List<int> bm = table.Benchmark;

			// 大小对比: 在基准列表中的索引
			return bm.IndexOf(Card.ParseNumber(list1[0])) > bm.IndexOf(Card.ParseNumber(list2[0]));
		}

		public override bool Search(Player player, List<CardResult> result)
		{
			// 搜索能组成对子的牌, 王牌不使用替换牌
			Dictionary<int, CardResult> dic1
				= player.GetCardsForSearch(new int[] { 1,2,3,4,5,6,7,8,9,10,11,12,13 }, 2, true, false);
			Dictionary<int, CardResult> dic2
				= player.GetCardsForSearch(new int[] { 14,15 }, 2, false, false);
			
			// 获得该玩家对应的所有逢人配
			List<int> lwc = player.GetAllWildCard();

			// The two key sets do not overlap, so no number appears twice in the joined pairs;
			// each entry's wild cards are corrected against the player's full wild-card list.
			foreach (KeyValuePair<int, CardResult> kvp in dic1.Concat(dic2))
			{
				kvp.Value.pattern = m_patternEnum;
				player.CorrectWildCard(lwc, kvp.Value.wildCards);
				result.Add(kvp.Value);
			}
			return result.Count > 0;
		}
	}
}
