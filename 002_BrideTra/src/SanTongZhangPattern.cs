/*
 * Recognises, ranks, wild-card-fills and searches for a three-of-a-kind play. Check accepts only
 * three cards and defers to the base sequence check. Ranking uses the first card's position in the
 * table benchmark. MatchMaxWildCard copies the first normal card into every wild slot. Search
 * collects three-card groups from the numbers the player holds.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrideTra
{
	class SanTongZhangPattern : CardPattern
	{
		public SanTongZhangPattern()
		{
			m_patternEnum = CardPatternEnum.SanTongZhang;
			m_cardCountRange = new int[] { 3, 3 };
			m_bigPatternList.AddRange(m_bombos);
		}

		public override bool Check(Player player, List<int> listCards)
		{
			// 三同张只能是3张
			if (listCards.Count < m_cardCountRange[0] || 
				listCards.Count > m_cardCountRange[1]) 
				return false;

			return CheckSeq(listCards, 3, 3);
		}

		public override void Sort(Table table, List<int> list)
		{
			// 三同张无需排序
		}

		/// <summary>
		/// Compares only the first card of each list. A number missing from Benchmark gets index
		/// -1, so it ranks below every number that is listed.
		/// </summary>
		public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
		{
			// 基准列表
			List<int> bm = table.Benchmark;

			// 大小对比: 在基准列表中的索引
			return bm.IndexOf(Card.ParseNumber(list1[0])) > bm.IndexOf(Card.ParseNumber(list2[0]));
		}

		public override List<CardResult> MatchMaxWildCard(Player player, CardResult result)
		{
			// 数量不对直接返回
			int rcount = result.normalCards.Count + result.wildCards.Count;
			if (rcount < m_cardCountRange[0] || 
				rcount > m_cardCountRange[1]) 
				return null;

			// 包含王牌, 则不进行匹配, 会匹配到非王牌的牌上去
			if (this.IncludeKing(result.normalCards)) return null;

			// 由于三同张没有 J Q K 顺序之分
			// 只需全部替换成首位牌的牌值即可
			List<int> rcs = new List<int>();
			for (int i=0;i<result.wildCards.Count;i++)
			{
				// Adds the exact code of the first normal card, suit included, once for each wild
				// card; e.g. two sevens plus one wild card yield one replacement equal to the
				// first seven's code.
				rcs.Add(result.normalCards[0]);
			}
			List<CardResult> ret = new List<CardResult>();
			if (Check(player, result.normalCards.Concat(rcs).ToList()))
			{
				result.replaceCards = rcs;
				result.pattern = m_patternEnum;
				ret.Add(result.Clone());
			}
			return ret;
		}

		public override bool Search(Player player, List<CardResult> result)
		{
			// 搜索能组成三同张的牌
			Dictionary<int, CardResult> dic
				= player.GetCardsForSearch(player.Cards.Keys.ToArray(), 3, true, false);

			// 获得该玩家对应的所有逢人配
			List<int> lwc = player.GetAllWildCard();

			foreach (KeyValuePair<int, CardResult> kvp in dic)
			{
				kvp.Value.pattern = m_patternEnum;
				player.CorrectWildCard(lwc, kvp.Value.wildCards);
				result.Add(kvp.Value);
			}

			return result.Count > 0;
		}
	}
}
