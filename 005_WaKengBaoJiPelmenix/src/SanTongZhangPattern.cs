/*
 * Handles the triple pattern: three cards of one number, ranked by the Benchmark position of the
 * first card's number. Search asks the player for three-card groups over every number key in the
 * hand and runs each group's wild cards through CorrectWildCard. Sort is left empty, so a triple
 * keeps the order it was given in.
 */
using System.Collections.Generic;
using System.Linq;

namespace WaKengBaoJiPelmenix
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
			// 要出的牌数是否符合规范, 或超出玩家能拥有的数量
			// 三同张只能是3张
			if (listCards.Count < m_cardCountRange[0] || 
				listCards.Count > m_cardCountRange[1]) 
				return false;

			// All three of one value; not CheckSeq, whose run sequence leaves out 2 and 3.
			return listCards.TrueForAll(c => Card.ParseNumber(c) == Card.ParseNumber(listCards[0]));
		}

		public override void Sort(Table table, List<int> list)
		{
			// 三同张无需排序
		}

		public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
		{
			// 基准列表
			List<int> bm = table.Benchmark;

			// 在基准列表中的索引
			int bmv1 = bm.IndexOf(Card.ParseNumber(list1[0]));
			// Only index 0 is read because every card of a valid triple has the same number and so
			// the same Benchmark index. A number missing from Benchmark gives -1.
			int bmv2 = bm.IndexOf(Card.ParseNumber(list2[0]));

			// 大小对比
			return bmv1 > bmv2;
		}

		public override bool Search(Player player, List<CardResult> result)
		{
			// 搜索能组成三同张的牌
			Dictionary<int, CardResult> dic
				= player.GetCardsForSearch(player.Cards.Keys.ToArray(), 3, true, false);

			// 获得该玩家对应的所有逢人配
			List<int> lwc = player.GetAllWildCard();

			// 当前牌的枚举类型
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
