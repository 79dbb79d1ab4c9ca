/*
 * Keeps the card patterns in two lookup tables and matches a player's selected cards against them.
 * The tables are one keyed by pattern enum and one keyed by card count. Init fills the tables
 * once. Add files each pattern under every count in its CountRange and keeps each count's list
 * sorted. Both matching methods take the list for the selection's total card count and walk it
 * from last to first. For each pattern they try a wildcard match, or a plain Check when there are
 * no wildcards, and then filter the hits against an optional target. Nothing can be matched until
 * Init has run; before that the count table is empty and every search returns an empty list.
 */
using System;
using System.Linq;
using System.Collections.Generic;


namespace BrideTra
{
	internal class CardPatternManager : InstanceClass<CardPatternManager> 
	{
		public void Init()
		{
			// The empty-map guard makes repeat calls harmless; a second round of Add calls would
			// throw on the first duplicate dictionary key.
			if (m_patternMap.Count == 0)
			{
				Add(new DanPaiPattern());
				Add(new DuiZiPattern());
				Add(new LianDuiPattern());
				Add(new SanTongZhangPattern());
				Add(new SanDaiErPattern());
				Add(new SanShunPattern());
				Add(new ShunZiPattern());
				Add(new XiaoZhaDanPattern());
				Add(new DaZhaDanPattern());
				Add(new WangZhaPattern());

				Add(new SanDaiYiPattern());
				Add(new PlaneAddSinglePattern());
				Add(new PlaneAddTwoPattern());
				Add(new SiDaiErDuiPattern());
				Add(new SiDaiErDanPattern());
			}
		}

		public void Add(CardPattern pattern)
		{
			// Dictionary.Add throws if a pattern with the same enum value is already registered,
			// so each enum maps to exactly one pattern.
			m_patternMap.Add(pattern.Pattern, pattern);

			// Both ends of CountRange are inclusive, so a pattern with range [5,12] is listed
			// under eight counts, 5 through 12.
			for (int i = pattern.CountRange[0]; i <= pattern.CountRange[1]; i++)
			{
				List<CardPattern> patterns;
				if (!m_countMap.TryGetValue(i, out patterns))
				{
					patterns = new List<CardPattern>();
					m_countMap.Add(i, patterns);
				}

				patterns.Add(pattern);
                // Re-sorting after every insert keeps each count list in PatternComparer order;
                // the matching loops depend on that order because they visit the list from its
                // end.
                patterns.Sort(new CardPattern.PatternComparer());
			}
		}

		/// <summary>
		/// Returns null, not an empty list, when no registered pattern covers n cards.
		/// </summary>
		public List<CardPattern> GetCardPatternList(int n)
		{
			List<CardPattern> patterns;
			m_countMap.TryGetValue(n, out patterns);
			return patterns;
		}

		/// <summary>
		/// Returns null for an enum that was never registered, such as None.
		/// </summary>
		public CardPattern GetCardPattern(CardPatternEnum em)
		{
			CardPattern pattern;
			m_patternMap.TryGetValue(em, out pattern);
			return pattern;
		}

		//查找 能组成的、最多通配牌的 牌型
		public List<CardResult> MatchMaxWildCardBool(Player player, CardResult result, CardResult target)
		{
			// With a fixed pattern, only wildcard selections are matched; a fixed pattern with no
			// wildcards returns an empty list. An unregistered pattern makes the indexer throw
			// KeyNotFoundException.
			List<CardResult> subResults = new List<CardResult>();

			//指定了牌型 进入这里
			if (result.pattern != CardPatternEnum.None)
			{
				CardPattern pattern = m_patternMap[result.pattern];
				if (result.wildCards.Count > 0)
				{
					subResults = pattern.MatchMaxWildCard(player, result);
				}
				return subResults;
			}

			//搜索所有符合牌型 进入这里
			CardResult cards = result.Clone();
			List<CardPattern> patterns;
			// The candidate patterns are chosen by the total card count, normal plus wild; for
			// example, 3 normal cards and 1 wildcard look up the list for 4.
			if (!m_countMap.TryGetValue(cards.normalCards.Count + cards.wildCards.Count, out patterns))
			{
				return subResults;
			}

			Table table = player.GetTable();
			for (int i = 0; i < patterns.Count; i++)
			{
				// The index runs from the last element down to the first, so patterns that sort
				// later in PatternComparer order are tried first.
				int index = patterns.Count - i - 1;

				 List<CardResult> ss = new List<CardResult>();
				if (cards.wildCards.Count > 0)
				{
					 ss = patterns[index].MatchMaxWildCard(player, cards);
				}

				// A selection with wildcards that finds no wildcard match skips this pattern; only
				// a selection without wildcards falls back to the plain Check.
				if (ss==null || ss.Count == 0)
				{
					if (cards.wildCards.Count == 0)
					{
						bool bMatch = patterns[index].Check(player, cards.normalCards);
						if (bMatch == false) continue;
					}
					else
						continue;
				}

				if (ss == null)
				{
					ss = new List<CardResult>();
				}

				int cnt = ss.Count;
				if (!(cnt > 0))
				{
					// A plain match without wildcards is recorded as a copy of the clone with the
					// pattern set, so each matching pattern keeps its own result.
					cards.pattern = patterns[index].Pattern;
					ss.Add(cards.Clone());
				}
				//目标
				for (int j = ss.Count - 1; j >= 0; j--)
				{
					// Filtering applies only when a target with a real pattern is given. The loop
					// runs backwards so that RemoveAt does not shift unvisited items.
					bool isGreaterThanTarget = target != null && target.pattern != CardPatternEnum.None;

					if (isGreaterThanTarget == true)
					{
						bool canBeat = table.GreaterThan(target, ss[j]);

						// Candidates whose enum value is 13 or more bypass the same-pattern test
						// and are dropped only if the GreaterThan check removes them.
						bool isOtherType = (int)ss[j].pattern < 13 && target.pattern != ss[j].pattern;

						if (canBeat == true
							|| isOtherType)
						{
							ss.RemoveAt(j);
						}
					}
				}
				
				if(ss.Count>0)
					subResults.AddRange(ss);
			}
			// Results are collected across all patterns first, then deduplicated once.
			subResults = DelateSameResult(subResults);
			return subResults;
		}

		/// <summary>
		/// Keeps the earliest of each group of equal results. For [A, B, A2], where A2 equals A,
		/// the outer loop reaches A2 first, finds A before it and removes A2, leaving [A, B].
		/// </summary>
		List<CardResult> DelateSameResult(List<CardResult> listCards)
		{
			if (listCards == null)
				return listCards;
			int cnt = listCards.Count;
			for (int i = cnt - 1; i >= 0; i--)
			{
				//判断有重复牌
				for (int j = i - 1; j >= 0; j--)
				{
					bool isSameResult = IsSameResult(listCards[i], listCards[j]);
					if (isSameResult)
					{
						listCards.RemoveAt(i);
						break;
					}
				}
			}
			return listCards;
		}
		/// <summary>
		/// Two results count as equal when their patterns match and every replaceCards value of
		/// result1 can be paired with a distinct equal value in result2. Each inner hit removes the
		/// pair from working copies, so repeated values pair only once: [3,3] against [3] leaves
		/// one 3 unpaired and returns false.
		/// </summary>
		bool IsSameResult(CardResult result1, CardResult result2)
        {
			if (result1.pattern != result2.pattern)
				return false;

			List<int> ss = new List<int>(result1.replaceCards.ToArray());
			List<int> tt = new List<int>(result2.replaceCards.ToArray());

			int uu = ss.Count;
			for (int i = uu - 1; i >= 0; i--)
			{
				int wt = tt.Count;
				for (int j = wt - 1; j >= 0; j--)
				{
					//判断有重复牌
					if (ss[i] == tt[j])
					{
						ss.RemoveAt(i);
						tt.RemoveAt(j);
						break;
					}
				}
			}
			if (ss.Count == 0)
				return true;
			return false;
		}

		/// <summary>
		/// Unlike MatchMaxWildCardBool, each pattern here works on its own fresh clone, the clone
		/// itself is kept rather than the wildcard match list, and a hit is kept only when there is
		/// no target or the table says the hit beats it. No deduplication is done.
		/// </summary>
		public List<CardResult> MatchMaxWildCard(Player player, CardResult result, CardResult target)
		{
			List<CardResult> subResults = new List<CardResult>();

			if (result.pattern != CardPatternEnum.None)
			{
				CardPattern pattern = m_patternMap[result.pattern];
				if (result.wildCards.Count > 0)
				{
					subResults = pattern.MatchMaxWildCard(player, result);
				}
				return subResults;
			}

			CardResult cards = result.Clone();
			List<CardPattern> patterns;
			if (!m_countMap.TryGetValue(cards.normalCards.Count + cards.wildCards.Count, out patterns))
			{
				return subResults;
			}

			Table table = player.GetTable();
			for (int i = 0; i < patterns.Count; i++)
			{
				int index = patterns.Count - i - 1;

				CardResult cards2 = result.Clone();

				List<CardResult> ss = null;
				if (cards2.wildCards.Count > 0)
				{
					// Fills cards2 in place; only cards2 is kept, once per pattern.
					ss = patterns[index].MatchMaxWildCard(player, cards2);
				}

				if (ss == null || ss.Count == 0)
				{
					// The plain Check is reached only for selections without wildcards; a wildcard
					// selection with no wildcard match skips this pattern.
					bool bMatch = cards2.wildCards.Count == 0 && patterns[index].Check(player, cards2.normalCards);
					if (bMatch == false) continue;
				}

				cards2.pattern = patterns[index].Pattern;

				if (target == null || table.GreaterThan(cards2, target))
				{
					subResults.Add(cards2);
				}
			}
			return subResults;
		}

#region private
		/// <summary>
		/// Maps a card count to every pattern whose CountRange covers it, sorted by
		/// PatternComparer.
		/// </summary>
		private Dictionary<int, List<CardPattern>> m_countMap = new Dictionary<int, List<CardPattern>>();
		/// <summary>
		/// Maps each pattern enum to its single registered pattern object.
		/// </summary>
		private Dictionary<CardPatternEnum, CardPattern> m_patternMap = new Dictionary<CardPatternEnum, CardPattern>();
 
#endregion
	}
}
