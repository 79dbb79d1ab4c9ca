/*
 * Plane-with-pairs rules built on PlaneAddSinglePattern. A hand of 10, 15 or 20 cards must split
 * into n consecutive triples and n pairs. Wild cards are resolved by trying replacement values
 * through Check. The hand search takes each two-triple run from SearchSeq and attaches pairs left
 * elsewhere in the hand.
 */
namespace BrideTra
{
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// 飞机带对子: n (n >= 2) 个连续的三张带 n 个对子; 排序和比较沿用飞机带单牌
	/// </summary>
	internal class PlaneAddTwoPattern : PlaneAddSinglePattern
	{
		/// <summary>
		/// 无参构造函数
		/// </summary>
		public PlaneAddTwoPattern()
		{
			m_patternEnum = CardPatternEnum.PlaneAddTwo;
			// Two triples with one pair each is the smallest hand, 10 cards; 20 is the upper size
			// limit.
			m_cardCountRange = new int[] { 10, 20 };
		}

		/// <summary>
		/// 判断牌型是否匹配
		/// </summary>
		public override bool Check(Player player, List<int> listCards)
		{
			if (listCards.Count < m_cardCountRange[0] || listCards.Count > m_cardCountRange[1] || listCards.Count % 5 != 0)
			{
				return false;
			}
			// Each number must appear exactly 2 or 3 times, e.g. 333 444 55 66 gives triples
			// [3,4], 10/5 = 2 triples, and 3,4 consecutive. Four of one number fails, so a pair
			// can never repeat a number.
			SortedList<int, int> numberList = CountCardNumber(listCards);
			List<int> threeSameCardNumbers = new List<int>();
			foreach (var item in numberList)
			{
				if (item.Value == 3)
				{
					threeSameCardNumbers.Add(item.Key);
				}
				else if (item.Value != 2)
				{
					return false;
				}
			}
			// n 个三张, 其余都是对子, 三张的牌值要连续
			if (threeSameCardNumbers.Count != listCards.Count / 5)
			{
				return false;
			}
			return CheckSeq(threeSameCardNumbers, threeSameCardNumbers.Count, 1);
		}

		/// <summary>
		/// 找最大癞子牌: 每张癞子依次试 1..13 的牌值 (不重复的组合), 通过 Check 的都返回
		/// </summary>
		public override List<CardResult> MatchMaxWildCard(Player player, CardResult result)
		{
			int count = result.normalCards.Count + result.wildCards.Count;
			if (count < m_cardCountRange[0] || count > m_cardCountRange[1] || count % 5 != 0)
			{
				return null;
			}
			List<CardResult> tempResult = new List<CardResult>();
			int color = Card.ParseColor(result.normalCards[0]);
			// fill holds one value per wild card and steps through non-decreasing tuples in 1..13
			// like an odometer. For two wilds that is [1,1], [1,2] … [1,13], [2,2] … [13,13], 91
			// tuples in all. With no wild cards, the empty tuple is checked once. Each passing
			// tuple replaces result.replaceCards, so result ends with the last one that passed.
			int[] fill = Enumerable.Repeat(1, result.wildCards.Count).ToArray();
			while (true)
			{
				List<int> replaceCards = fill.Select(e => Card.Combine(0, color, e)).ToList();
				if (Check(player, result.normalCards.Concat(replaceCards).ToList()))
				{
					result.replaceCards = replaceCards;
					result.pattern = m_patternEnum;
					tempResult.Add(result.Clone());
				}
				// 下一组不递减的牌值
				int k = fill.Length - 1;
				while (k >= 0 && fill[k] == 13)
				{
					k--;
				}
				if (k < 0)
				{
					return tempResult;
				}
				fill[k]++;
				for (int i = k + 1; i < fill.Length; i++)
				{
					fill[i] = fill[k];
				}
			}
		}

		/// <summary>
		/// 搜索玩家手中所有飞机带对子的组合: 对子取自手中的对子或不在本飞机中的三张
		/// </summary>
		public override bool Search(Player player, List<CardResult> result)
		{
			AnalyseResult analyseResult = player.AnalyseCard(player.Cards.Keys.ToArray());
			List<CardResult> cardResults = new List<CardResult>();
			// SearchSeq(2, 3) only builds runs of two triples, so every plane found here has two
			// triples and takes two pairs.
			SearchSeq(2, 3, player, cardResults);
			foreach (CardResult item in cardResults)
			{
				List<int> seqNumbers = item.normalCards.Concat(item.replaceCards).Select(e => Card.ParseNumber(e)).ToList();
				List<List<int>> twoList = new List<List<int>>();
				foreach (var item2 in analyseResult.twoSameCards.Concat(analyseResult.threeSameCards))
				{
					// A pair candidate may not share a number with the plane, replacement cards
					// included, nor hold any of the window's wild cards; a triple gives up its
					// first two cards.
					if (!seqNumbers.Contains(item2.Key) && !item2.Value.Intersect(item.wildCards).Any())
					{
						twoList.Add(item2.Value.Take(2).ToList());
					}
				}
				int maxSeqCount = (item.normalCards.Count + item.wildCards.Count) / 3;//飞机中三张的个数
				List<List<int>[]> twoAddCombs = Algorithms.PermutationAndCombination<List<int>>.GetCombination(twoList.ToArray(), maxSeqCount);
				if (null == twoAddCombs)
				{
					continue;
				}
				foreach (List<int>[] twoAddCard in twoAddCombs)
				{
					CardResult resultTemp = item.Clone();
					resultTemp.pattern = m_patternEnum;
					resultTemp.normalCards.AddRange(twoAddCard.SelectMany(e => e));
					result.Add(resultTemp);
				}
			}
			return result.Count > 0;
		}
	}
}
