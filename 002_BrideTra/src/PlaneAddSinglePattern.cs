/*
 * Recognises, orders, compares, completes with wild cards and searches for the
 * plane-with-single-kickers pattern: two or more triples whose ranks pass CheckSeq, carrying one
 * kicker per triple (a pair counts as two), in 8 to 20 cards. Check is the shared test:
 * MatchMaxWildCard turns wild cards into concrete cards in several ways and keeps only the
 * candidates Check accepts, each as a cloned CardResult with its replaceCards set. GreaterThan
 * reorders both hands through Sort so that triples lead, then compares the leading triple's rank
 * by its position in the table's Benchmark list. Search takes the triple runs that SearchSeq puts
 * into a list and appends every kicker set it can draw from the hand's singles, pairs and spare
 * triples, without running them through Check, then drops hints that reuse a card.
 */
namespace BrideTra
{
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// 飞机带单牌
	/// </summary>
	internal class PlaneAddSinglePattern : CardPattern
	{
		/// <summary>
		/// 无参构造函数
		/// </summary>
		public PlaneAddSinglePattern()
		{
			m_patternEnum = CardPatternEnum.PlaneAddSingle;
			// With the multiple-of-four test in Check and MatchMaxWildCard this range allows 8,
			// 12, 16 or 20 cards, which is two to five triples, each with one kicker.
			m_cardCountRange = new int[] { 8, 20 };
			m_bigPatternList.AddRange(m_bombos);
		}

		/// <summary>
		/// 判断牌型是否匹配
		/// </summary>
		/// <param name="player">玩家</param>
		/// <param name="listCards">牌列表</param>
		/// <returns>返回判断结果</returns>
		public override bool Check(Player player, List<int> listCards)
		{
			if (listCards.Count < m_cardCountRange[0] || listCards.Count > m_cardCountRange[1])
			{
				return false;
			}
			// Each triple takes one kicker, so a legal hand is 4n cards for n triples; a 10-card
			// list is rejected here.
			if(listCards.Count % 4 != 0)
            {
				return false;
            }
			AnalyseResult analyseResult = Player.AnalyseCard(listCards);
			// Kickers must match the triples one for one, a pair counting as two: 333 444 5 6
			// gives 2 triples against 2 singles, and 333 444 555 77 8 gives 3 triples against 1
			// single plus one pair.
			if (analyseResult.threeSameCards.Count < 2 || analyseResult.threeSameCards.Count != analyseResult.singleCards.Count + analyseResult.twoSameCards.Count *2)
            {
				return false;
            }
			// Only the triple ranks, the dictionary keys, go to CheckSeq; whether they form an
			// acceptable run is decided there.
			List<int> threeSameCardNumbers = new List<int>();
			foreach (var item in analyseResult.threeSameCards)
			{
				threeSameCardNumbers.Add(item.Key);
			}

			return CheckSeq(threeSameCardNumbers, threeSameCardNumbers.Count, 1);
		}

		/// <summary>
		/// 排序
		/// </summary>
		/// <param name="list">列表</param>
		public override void Sort(Table table, List<int> list)
		{
			// After base.Sort the list is rebuilt as all triples, then all pairs, then all
			// singles, each group in the order AnalyseCard yields it.
			base.Sort(table, list);

			AnalyseResult analyseResult = Player.AnalyseCard(list);
			list.Clear();
			foreach (var item in analyseResult.threeSameCards)
			{
				list.AddRange(item.Value);
			}
			foreach (var item in analyseResult.twoSameCards)
			{
				list.AddRange(item.Value);
			}
			foreach (var item in analyseResult.singleCards)
			{
				list.Add(item);
			}
		}

		/// <summary>
		/// 牌型是否大于
		/// </summary>
		public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
		{
			// Both lists are reordered in place, so the caller's lists change.
			this.Sort(table, list1);
			this.Sort(table, list2);
			List<int> m_benchmark = table.Benchmark;
			int num1 = m_benchmark.IndexOf(Card.ParseNumber(list1[0]));
			// For hands that pass Check, Sort puts a triple in the first three places, so index 0
			// and index 1 carry the same rank; the hand whose leading triple sits later in
			// Benchmark wins.
			int num2 = m_benchmark.IndexOf(Card.ParseNumber(list2[1]));
			return num1 > num2;
		}

		/// <summary>
		/// 找最大癞子牌
		/// </summary>
		/// <param name="player">玩家</param>
		/// <param name="result">结果</param>
		/// <returns>匹配结果列表</returns>
		public override List<CardResult> MatchMaxWildCard(Player player, CardResult result)
		{
			// Candidates that pass Check collect here; null is returned when the card count or
			// ranks 14 and 15 rule the pattern out, otherwise this list, which may be empty.
			List<CardResult> tempResult = new List<CardResult>();
			if (result.normalCards.Count + result.wildCards.Count < m_cardCountRange[0] || result.normalCards.Count + result.wildCards.Count > m_cardCountRange[1])
			{
				return null;
			}
			if ((result.normalCards.Count + result.wildCards.Count) % 4 != 0)
			{
				return null;
			}
			// numberList maps each rank among the normal cards to its number of copies; ranks 14
			// and 15 may not both appear.
			SortedList<int, int> numberList = CountCardNumber(result.normalCards);
			if (numberList.ContainsKey(14) && numberList.ContainsKey(15))
			{
				return null;
			}
			// Every substituted card is built by Card.Combine from 0, this color and a rank, so
			// normalCards must hold at least one card.
			int color = Card.ParseColor(result.normalCards[0]);
			List<int> replaceCards = new List<int>();
			int wildCardLenth = result.wildCards.Count;
			// threeSameCount is how many triples the hand needs: 12 cards give 3 triples and 3
			// kickers.
			int threeSameCount = (result.normalCards.Count + result.wildCards.Count) / 4;
			int threeSameCardCount = 0;
			int twoSameCardCount = 0;
			int singleCardCount = 0;
			List<int> singleCardNumber = new List<int>();
			List<int> twoSameNumber = new List<int>();
			int[] bigNumbers = new int[] { 14, 15 };
			// Ranks 14 and 15 can only be kickers: one copy counts as a single, more copies reject
			// the hand. Here they are counted in singleCardCount but not added to
			// singleCardNumber.
			foreach (var item in bigNumbers)
			{
				if (numberList.ContainsKey(item))
				{
					if (numberList[item] != 1)
					{
						return null;
					}
					singleCardCount++;
				}
			}
			List<int> restNumber = new List<int>();
			// Walks the sequence ranks from highest to lowest, so restNumber lists the missing
			// ranks highest first; the A is read once, above K, and not again below 2.
			for (int i = m_seqNumberList.Count - 1; i > 0; i--)
			{
				// Ranks with no normal card go to restNumber as places where wilds can stand in; a
				// rank held four times matches none of the branches and is not counted.
				if (!numberList.ContainsKey(m_seqNumberList[i]))
				{
					restNumber.Add(m_seqNumberList[i]);
				}
				else if (numberList[m_seqNumberList[i]] == 3)
				{
					threeSameCardCount++;
					// More real triples than the hand needs means these cards cannot form this
					// pattern, so the whole match fails with null.
					if (threeSameCardCount > threeSameCount)
					{
						return null;
					}
				}
				else if (numberList[m_seqNumberList[i]] == 2)
				{
					twoSameCardCount++;
					// A pair is recorded as one wild card of its rank, the single card that would
					// lift it to a triple.
					int twoSameCard = Card.Combine(0, color, m_seqNumberList[i]);
					twoSameNumber.Add(twoSameCard);
				}
				else if (numberList[m_seqNumberList[i]] == 1)
				{
					singleCardCount++;
					singleCardNumber.Add(m_seqNumberList[i]);
				}
			}
			List<int> restWildCard = new List<int>();

			// needAdd is how many pairs exceed the triple slots still open. Example: 333 444 55 66
			// with 2 wilds in 12 cards has 2 of 3 triples, so one slot is open and needAdd = 2 - 1
			// = 1.
			int needAdd = twoSameCardCount - (threeSameCount - threeSameCardCount);
			if (needAdd > 0)
            {
				// allAddSame equals the open triple slots; each combination of that many pairs is
				// tried as the pairs to upgrade, the other pairs staying as kickers.
				int allAddSame = twoSameCardCount - needAdd;
				int[] allSameArray = twoSameNumber.ToArray();
				// With no pair to upgrade the one choice is the empty one; the wilds left after the
				// upgrades are kickers of absent ranks, highest first.
				List<int[]> sameAddCombs = allAddSame > 0 ? Algorithms.PermutationAndCombination<int>.GetCombination(allSameArray, allAddSame) : new List<int[]> { new int[0] };
				foreach (var item in sameAddCombs)
				{
					// In the example the choice {5} adds 5 plus the highest absent rank, giving
					// 333 444 555 66 X, and {6} gives 333 444 666 55 X; Check and its CheckSeq
					// call decide which survive.
					List<int> addCards = item.Concat(restNumber.Take(wildCardLenth - allAddSame).Select(e => Card.Combine(0, color, e))).ToList();
					List<int> tempList = new List<int>();
					tempList.AddRange(result.normalCards);
					tempList.AddRange(addCards);
					if (Check(player, tempList))
					{
						// result itself is overwritten and then cloned, so each stored candidate
						// keeps its own replaceCards while result is left with whatever was set
						// last.
						result.replaceCards.Clear();
						result.replaceCards.AddRange(addCards);
						result.pattern = m_patternEnum;
						CardResult tempResult1 = result.Clone();
						tempResult.Add(tempResult1);
					}
				}
			}

			// From here every pair is taken to become a triple with one wild each; if that gives
			// more triples than needed or uses more wilds than there are, only the candidates
			// found so far are returned.
			threeSameCardCount += twoSameCardCount;
			if (threeSameCardCount > threeSameCount)
			{
				return tempResult;
			}
			wildCardLenth -= twoSameCardCount;
			if (wildCardLenth < 0)
			{
				return tempResult;
			}
			// replaceCards now holds the pair upgrades shared by every candidate built below.
			replaceCards.AddRange(twoSameNumber);
			// Two triples missing and exactly four wilds left: two single ranks are each topped up
			// with two wilds, so restSingleWildCard below always comes out 0.
			if (threeSameCount - threeSameCardCount == 2 && wildCardLenth % 2 == 0 && threeSameCount - threeSameCardCount == wildCardLenth / 2)
			{
				int restSingleWildCard = wildCardLenth;
				restSingleWildCard -= (threeSameCount - threeSameCardCount) * 2;
				if (restSingleWildCard != 0)
				{
					return tempResult;
				}
				// Every ordered pair of distinct single ranks is tried, so each set of two ranks
				// is built twice, once per order; the remaining singles stay as kickers.
				foreach (int item in singleCardNumber)
				{
					int item1 = item;
					foreach (int item2 in singleCardNumber)
					{
						if (item1 == item2)
						{
							continue;
						}
						List<int> tempList = new List<int>();
						tempList.AddRange(result.normalCards);
						tempList.AddRange(replaceCards);
						List<int> thisAddCards = new List<int>();
						int card1 = Card.Combine(0, color, item1);
						tempList.Add(card1);
						tempList.Add(card1); ;
						thisAddCards.Add(card1);
						thisAddCards.Add(card1);
						int card2 = Card.Combine(0, color, item2);
						tempList.Add(card2);
						tempList.Add(card2); ;
						thisAddCards.Add(card2);
						thisAddCards.Add(card2);
						if (Check(player, tempList))
						{
							result.replaceCards.Clear();
							result.replaceCards.AddRange(replaceCards);
							result.replaceCards.AddRange(thisAddCards);
							result.pattern = m_patternEnum;
							CardResult tempResult1 = result.Clone();
							tempResult.Add(tempResult1);
						}
					}
				}
			}


			// One triple missing and as many singles as triples: a new triple is made wholly from
			// three wilds of an absent rank, with one more wild as a kicker of the first other
			// absent rank in restNumber order.
			if (threeSameCount - threeSameCardCount == 1 && threeSameCardCount == singleCardCount)
			{
				int restSingleWildCard = wildCardLenth;
				restSingleWildCard -= (threeSameCount - threeSameCardCount) * 3;
				if (restSingleWildCard < 0)
				{
					return tempResult;
				}
				foreach (int item in restNumber)
				{
					int item1 = item;
					List<int> tempList = new List<int>();
					tempList.AddRange(result.normalCards);
					tempList.AddRange(replaceCards);
					List<int> thisAddCards = new List<int>();
					int card1 = Card.Combine(0, color, item1);
					tempList.Add(card1);
					tempList.Add(card1); ;
					tempList.Add(card1); ;
					thisAddCards.Add(card1);
					thisAddCards.Add(card1);
					thisAddCards.Add(card1);
					// The break keeps this to one kicker, the first absent rank different from
					// item1.
					foreach (var item2 in restNumber)
					{
						if (item1 == item2)
						{
							continue;
						}
						int card2 = Card.Combine(0, color, item2);
						tempList.Add(card2); ;
						thisAddCards.Add(card2);
						break;
					}
					if (Check(player, tempList))
					{
						result.replaceCards.Clear();
						result.replaceCards.AddRange(replaceCards);
						result.replaceCards.AddRange(thisAddCards);
						result.pattern = m_patternEnum;
						CardResult tempResult1 = result.Clone();
						tempResult.Add(tempResult1);
					}
				}
			}


			// One triple missing and at least as many singles as triples: a single is lifted with
			// two wilds and any wilds left become kickers. Example: 333 444 5 6 with 4 wilds gives
			// 333 444 555 6 plus the two highest absent ranks. When singles equal triples this
			// runs after the case above, so both kinds of candidate are collected.
			if (threeSameCount - threeSameCardCount == 1 && threeSameCardCount <= singleCardCount)
			{
				int restSingleWildCard = wildCardLenth;
				restSingleWildCard -= (threeSameCount - threeSameCardCount) * 2;
				if (restSingleWildCard < 0)
				{
					return tempResult;
				}
				foreach (int item in singleCardNumber)
				{
					int item1 = item;
					List<int> tempList = new List<int>();
					tempList.AddRange(result.normalCards);
					tempList.AddRange(replaceCards);
					List<int> thisAddCards = new List<int>();
					// rest counts the wilds still to place once two have gone to this single.
					int rest = wildCardLenth;
					int card1 = Card.Combine(0, color, item1);
					tempList.Add(card1);
					tempList.Add(card1); ;
					thisAddCards.Add(card1);
					thisAddCards.Add(card1);
					rest -= 2;
					// Absent ranks are consumed from the front of a copy as wilds are placed as
					// kickers, so each pass starts from the highest absent rank.
					var restNumber2 = new List<int>(restNumber);
					while (rest > 0)
					{
						int card2 = Card.Combine(0, color, restNumber2[0]);
						tempList.Add(card2); ;
						thisAddCards.Add(card2);
						restNumber2.RemoveAt(0);
						rest--;
					}

					if (Check(player, tempList))
					{
						result.replaceCards.Clear();
						result.replaceCards.AddRange(replaceCards);
						result.replaceCards.AddRange(thisAddCards);
						result.pattern = m_patternEnum;
						CardResult tempResult1 = result.Clone();
						tempResult.Add(tempResult1);
					}
				}
			}


			// All triples are in place and the wilds exactly fill the missing kickers, taken from
			// the highest absent ranks; restNumber itself is consumed, and nothing after this
			// reads it.
			if (threeSameCount - threeSameCardCount == 0 && threeSameCount - singleCardCount == wildCardLenth)
			{
				List<int> tempList = new List<int>();
				tempList.AddRange(result.normalCards);
				tempList.AddRange(replaceCards);
				List<int> thisAddCards = new List<int>();
				int rest = wildCardLenth;
				while (rest > 0)
				{
					int card2 = Card.Combine(0, color, restNumber[0]);
					tempList.Add(card2); ;
					thisAddCards.Add(card2);
					restNumber.RemoveAt(0);
					rest--;
				}
				if (Check(player, tempList))
				{
					result.replaceCards.Clear();
					result.replaceCards.AddRange(replaceCards);
					result.replaceCards.AddRange(thisAddCards);
					result.pattern = m_patternEnum;
					CardResult tempResult1 = result.Clone();
					tempResult.Add(tempResult1);
				}
			}

			return tempResult;
		}

		/// <summary>
		/// 搜索玩家手中所有飞机带单牌的组合
		/// </summary>
		/// <param name="player">玩家</param>
		/// <param name="result">结果</param>
		/// <returns>是否找到</returns>
		public override bool Search(Player player, List<CardResult> result)
		{
			// The hand's cards are the keys of player.Cards.
			int[] playerCards = player.Cards.Keys.ToArray();
			AnalyseResult analyseResult = player.AnalyseCard(playerCards);
			// A hand with fewer than two triples cannot hold a plane, so nothing is searched.
			if(analyseResult.threeSameCards.Count < 2)
            {
				return false;
            }
			List<CardResult> cardResults = new List<CardResult>();
			// Each CardResult that SearchSeq puts into cardResults is treated below as a plane
			// body of triples that kickers are added to.
			bool hasThree = SearchSeq(2, 3, player, cardResults);
			// Singles of rank 14 and above are dropped from the kicker pool; walking backwards
			// lets RemoveAt run without shifting entries not yet visited.
			for (int i = analyseResult.singleCards.Count - 1; i >= 0; i--)
			{
				int num = analyseResult.singleCards[i];
				if (Card.ParseNumber(num) >= 14)
				{
					analyseResult.singleCards.RemoveAt(i);
					continue;
				}
			}
			int[] singleCards = analyseResult.singleCards.ToArray();

			// twoList keeps the first card of each pair, so a pair chosen from it gives one kicker
			// and leaves its other card in hand.
			int[] twoList = new int[analyseResult.twoSameCards.Count];
			int num2 = 0;
			foreach (var item in analyseResult.twoSameCards.Values)
			{
				twoList[num2] = item[0];
				num2++;
			}
			// threeSameCardNumbers holds the first card of each triple, the card used when a spare
			// triple gives a single kicker.
			List<int> threeSameCardNumbers = new List<int>();
			foreach (var item in analyseResult.threeSameCards.Values)
			{
				threeSameCardNumbers.Add(item[0]);
			}

			foreach (CardResult item in cardResults)
			{
				item.pattern = m_patternEnum;
				// Removing the body's cards, matched by exact card value, leaves the first cards
				// of triples the body does not use.
				List<int> ignoreThreeSameNumbers = new List<int>(threeSameCardNumbers);
				foreach (int normalCard in item.normalCards)
				{
					for (int i = 0; i < ignoreThreeSameNumbers.Count; i++)
					{
						if (normalCard == ignoreThreeSameNumbers[i])
						{
							ignoreThreeSameNumbers.RemoveAt(i);
							break;
						}
					}
				}
				int[] threeSameArray = ignoreThreeSameNumbers.ToArray();

				// restThreeSame keeps, as full card lists, each triple sharing no card with the
				// body; such a triple can give two kickers at once.
				List<List<int>> restThreeSame = new List<List<int>>();//除去本次连几的列表
				foreach (var item2 in analyseResult.threeSameCards)
				{
					bool isMyThree = false;
					foreach (int normalCard in item.normalCards)
					{
						foreach (int num3 in item2.Value)
						{
							if (normalCard == num3)
							{
								isMyThree = true;
								break;
							}
						}
						if (isMyThree)
						{
							break;
						}
					}
					if (!isMyThree)
					{
						restThreeSame.Add(item2.Value);
					}
				}

				// maxSeqCount is both the number of triples in the body and the number of kickers
				// to add: a 6-card body needs 2.
				int maxSeqCount = (item.normalCards.Count + item.wildCards.Count) / 3;//飞机中三张的个数
				int addCount = 0;//需要增加的牌个数

				// First family: maxSeqCount - addCount singles, topped up with addCount cards from
				// pairs or from spare triples. With maxSeqCount 3, round 0 tries 3 singles, round
				// 1 tries 2 singles plus 1 card, round 2 tries 1 single plus 2.
				while (addCount < maxSeqCount)
				{
					List<int[]> singleAddCombs = Algorithms.PermutationAndCombination<int>.GetCombination(singleCards, maxSeqCount - addCount);
					List<int[]> twoAddCombs = new List<int[]>();
					List<int[]> sameAddCombs = new List<int[]>();
					if (addCount > 0)
					{
						twoAddCombs = Algorithms.PermutationAndCombination<int>.GetCombination(twoList, addCount);
						sameAddCombs = Algorithms.PermutationAndCombination<int>.GetCombination(threeSameArray, addCount);
					}
					// Combination calls that yield null are skipped here and in every later
					// family.
					if (null != singleAddCombs)
					{
						foreach (int[] singleAddCard in singleAddCombs)
						{
							// A combination of the full kicker count needs no top-up; top-ups are
							// built only when addCount is above 0.
							if (singleAddCard.Length == maxSeqCount)
							{
								CardResult resultTemp = item.Clone();
								resultTemp.pattern = m_patternEnum;
								resultTemp.normalCards.AddRange(singleAddCard);
								result.Add(resultTemp);
							}
							else if (addCount > 0)
							{
								if (null != twoAddCombs)
								{
									foreach (int[] twoAddCard in twoAddCombs)
									{
										CardResult resultTemp = item.Clone();
										resultTemp.pattern = m_patternEnum;
										resultTemp.normalCards.AddRange(singleAddCard);
										resultTemp.normalCards.AddRange(twoAddCard);
										result.Add(resultTemp);
									}
								}
								if (null != sameAddCombs)
								{
									foreach (int[] sameAddCard in sameAddCombs)
									{
										CardResult resultTemp = item.Clone();
										resultTemp.pattern = m_patternEnum;
										resultTemp.normalCards.AddRange(singleAddCard);
										resultTemp.normalCards.AddRange(sameAddCard);
										result.Add(resultTemp);
									}
								}
							}
						}
					}
					addCount++;
				}

				addCount = 0;
				// Second family, without singles: maxSeqCount - addCount pair cards plus addCount
				// spare-triple cards.
				while (addCount < maxSeqCount)
				{
					List<int[]> twoAddCombs = Algorithms.PermutationAndCombination<int>.GetCombination(twoList, maxSeqCount - addCount);
					List<int[]> sameAddCombs = new List<int[]>();
					if (addCount > 0)
					{
						sameAddCombs = Algorithms.PermutationAndCombination<int>.GetCombination(threeSameArray, addCount);
					}
					if (null != twoAddCombs)
					{
						foreach (int[] twoAddCard in twoAddCombs)
						{
							if (twoAddCard.Length == maxSeqCount)
							{
								CardResult resultTemp = item.Clone();
								resultTemp.pattern = m_patternEnum;
								resultTemp.normalCards.AddRange(twoAddCard);
								result.Add(resultTemp);
							}
							else if (addCount > 0)
							{
								if (null == sameAddCombs)
								{
									continue;
								}
								foreach (int[] sameAddCard in sameAddCombs)
								{
									CardResult resultTemp = item.Clone();
									resultTemp.pattern = m_patternEnum;
									resultTemp.normalCards.AddRange(twoAddCard);
									resultTemp.normalCards.AddRange(sameAddCard);
									result.Add(resultTemp);
								}
							}
						}
					}

					addCount++;
				}


				// restCount is what remains after a whole pair, or two cards of a spare triple,
				// covers two kickers; with a two-triple body it is 0 and those two cards alone
				// finish the hint.
				int restCount = maxSeqCount - 2;

				List<int[]> singleAddCombs2 = new List<int[]>();
				List<int[]> sameAddCombs2 = new List<int[]>();
				List<int[]> twoAddCombs2 = new List<int[]>();
				// sameAddCombs2 is built from twoList, the pair cards, and twoAddCombs2 from
				// threeSameArray, the spare-triple cards.
				if (restCount > 0)
				{
					singleAddCombs2 = Algorithms.PermutationAndCombination<int>.GetCombination(singleCards, restCount);
					sameAddCombs2 = Algorithms.PermutationAndCombination<int>.GetCombination(twoList, restCount);
					twoAddCombs2 = Algorithms.PermutationAndCombination<int>.GetCombination(threeSameArray, restCount);
				}

				foreach (var item2 in analyseResult.twoSameCards)
				{
					if (restCount == 0)
					{
						CardResult resultTemp = item.Clone();
						resultTemp.pattern = m_patternEnum;
						resultTemp.normalCards.AddRange(item2.Value);
						result.Add(resultTemp);
						continue;
					}
					else if (restCount > 0)
					{
						if (null != singleAddCombs2)
						{
							foreach (int[] singleAddCard in singleAddCombs2)
							{
								CardResult resultTemp = item.Clone();
								resultTemp.pattern = m_patternEnum;
								resultTemp.normalCards.AddRange(item2.Value);
								resultTemp.normalCards.AddRange(singleAddCard);
								result.Add(resultTemp);
							}
						}

						if (null != sameAddCombs2)
						{
							foreach (int[] sameAddCard in sameAddCombs2)
							{
								// A pair-card combination that includes this same pair's first
								// card would list that card twice, so it is skipped.
								bool isMy = false;
								foreach (var card1 in item2.Value)
								{
									foreach (var card2 in sameAddCard)
									{
										if (card1 == card2)
										{
											isMy = true;
											break;
										}
									}
									if (isMy)
									{
										break;
									}
								}
								if (isMy)
								{
									continue;
								}
								CardResult resultTemp = item.Clone();
								resultTemp.pattern = m_patternEnum;
								resultTemp.normalCards.AddRange(item2.Value);
								resultTemp.normalCards.AddRange(sameAddCard);
								result.Add(resultTemp);
							}
						}

						if (null != twoAddCombs2)
						{
							foreach (int[] twoAddCard in twoAddCombs2)
							{
								CardResult resultTemp = item.Clone();
								resultTemp.pattern = m_patternEnum;
								resultTemp.normalCards.AddRange(item2.Value);
								resultTemp.normalCards.AddRange(twoAddCard);
								result.Add(resultTemp);
							}
						}
					}
				}

				//三个带两张
				foreach (var item2 in restThreeSame)
				{
					// Each 2-card combination of the spare triple is one choice; the three results
					// differ only in which two of its three cards are taken.
					List<int[]> restThreeSameComb = Algorithms.PermutationAndCombination<int>.GetCombination(item2.ToArray(), 2);
					if (restCount == 0)
					{
						foreach (var item3 in restThreeSameComb)
						{
							CardResult resultTemp = item.Clone();
							resultTemp.pattern = m_patternEnum;
							resultTemp.normalCards.AddRange(item3);
							result.Add(resultTemp);
						}
					}
					else if (restCount > 0)
					{
						if (null != singleAddCombs2)
						{
							foreach (var item3 in restThreeSameComb)
							{
								foreach (int[] singleAddCard in singleAddCombs2)
								{
									CardResult resultTemp = item.Clone();
									resultTemp.pattern = m_patternEnum;
									resultTemp.normalCards.AddRange(item3);
									resultTemp.normalCards.AddRange(singleAddCard);
									result.Add(resultTemp);
								}
							}
						}

						if (null != sameAddCombs2)
						{
							foreach (var item3 in restThreeSameComb)
							{
								foreach (int[] sameAddCard in sameAddCombs2)
								{
									CardResult resultTemp = item.Clone();
									resultTemp.pattern = m_patternEnum;
									resultTemp.normalCards.AddRange(item3);
									resultTemp.normalCards.AddRange(sameAddCard);
									result.Add(resultTemp);
								}
							}
						}

						if (null != twoAddCombs2)
						{
							foreach (var item3 in restThreeSameComb)
							{
								foreach (int[] twoAddCard in twoAddCombs2)
								{
									// The spare triple already gives two kickers, so it gives no third.
									if (twoAddCard.Contains(item2[0]))
									{
										continue;
									}
									CardResult resultTemp = item.Clone();
									resultTemp.pattern = m_patternEnum;
									resultTemp.normalCards.AddRange(item3);
									resultTemp.normalCards.AddRange(twoAddCard);
									result.Add(resultTemp);
								}
							}
						}
					}
				}


				// Last family: one card from each of maxSeqCount spare triples; a null result
				// moves on to the next body.
				List<int[]> threeAddCombs = Algorithms.PermutationAndCombination<int>.GetCombination(threeSameArray, maxSeqCount);
				if (null == threeAddCombs)
				{
					continue;
				}
				foreach (int[] threeAddCard in threeAddCombs)
				{
					CardResult resultTemp = item.Clone();
					resultTemp.pattern = m_patternEnum;
					resultTemp.normalCards.AddRange(threeAddCard);
					result.Add(resultTemp);
				}
			}
			// A window that wild cards filled may share a card with its kickers; such hints are dropped.
			result.RemoveAll(r => r.normalCards.Concat(r.wildCards).Distinct().Count() != r.normalCards.Count + r.wildCards.Count);
			// The filter runs over the whole caller list, so true means the list holds any hint
			// after it, including hints it held before the call.
			return result.Count > 0;
		}
	}
}
