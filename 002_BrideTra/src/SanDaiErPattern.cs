/*
 * Recognises, orders, compares and enumerates five-card hands made of a triple plus a pair of
 * another number. Check counts card numbers, Sort moves the triple to the front, and GreaterThan
 * relies on that order to rank triples by their index in table.Benchmark. MatchMaxWildCard takes a
 * CardResult whose cards are already split into normal and wild cards. It returns one clone for
 * each way of turning the wild cards into the two normal numbers that passes Check. Search appends
 * candidate hands to the caller's list, and adds wild-card variants only when the player holds
 * wild cards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrideTra
{
    class SanDaiErPattern : CardPattern
    {
        public SanDaiErPattern()
        {
            m_patternEnum   = CardPatternEnum.SanDaiEr;
            m_cardCountRange = new int[2] { 5, 5 };
            m_bigPatternList.AddRange(m_bombos);
        }

        override public bool Check(Player player, List<int> listCards)
        {
            if (listCards.Count < m_cardCountRange[0] || listCards.Count > m_cardCountRange[1])
                return false;

            Dictionary<int, int> temp = new Dictionary<int, int>();
            foreach (int card in listCards)
            {
                int number = Card.ParseNumber(card);
                if (!temp.ContainsKey(number))
                    temp.Add(number, 1);
                else
                    temp[number]++;
            }

            if (2 != temp.Count)
                return false;

            foreach (KeyValuePair<int, int> item in temp)
            {
                // Two numbers, each counted 2 or 3, that total five can only split 3+2: 9,9,9,5,5
                // passes, while 9,9,9,9,5 fails on the count of 4.
                if (2 != item.Value && 3 != item.Value)
                    return false;
            }

            return true;
        }

        override public void Sort(Table table, List<int> list)
        {
            base.Sort(table, list);
            // For 9,9,9,5,5, list[1] and list[2] match, so the order is kept. For 5,5,9,9,9 they
            // differ, so the two front cards move to the end, giving 9,9,9,5,5.
            int number1 = Card.ParseNumber(list[1]);
            int number2 = Card.ParseNumber(list[2]);
            if (number1 == number2)
                return;

            for (int i = 0; i < 2; ++i)
            {
                int temp = list[0];
                list.RemoveAt(0);
                list.Add(temp);
            }
        }

        override public bool GreaterThan(Table table, List<int> list1, List<int> list2)
        {
            // Both lists are reordered in place, and the caller sees the new order.
            Sort(table, list1);
            Sort(table, list2);
            // 三带一对、必须传入已排序的list
            List<int> seq = table.Benchmark;
            // A later Benchmark index wins. A number absent from Benchmark gets IndexOf's -1 and
            // so ranks below any listed number.
            int number1 = seq.IndexOf(Card.ParseNumber(list1[0]));
            int number2 = seq.IndexOf(Card.ParseNumber(list2[1]));
            return number1 > number2;
        }

        override public List<CardResult> MatchMaxWildCard(Player player, CardResult result)
        {
            List<CardResult> resultList = new List<CardResult>();
            // A total other than five returns null, not an empty list.
            if (result.normalCards.Count + result.wildCards.Count < m_cardCountRange[0]
                || result.normalCards.Count + result.wildCards.Count > m_cardCountRange[1])
                return null;

            SortedList<int, int> sortList =	CountCardNumber(result.normalCards);
            // The wild cards can only copy numbers already present, so the normal cards must show
            // exactly two.
            if (2 != sortList.Count)
                return null;

            if (sortList.ContainsKey(14) || sortList.ContainsKey(15))
                return null;

            // Every replacement card takes its colour from the first normal card.
            int patternColor = Card.ParseColor(result.normalCards[0]);
            // 遍历三带一对可能存在的情况
            if (1 == result.wildCards.Count)
            {
                // With one wild card, each number is tried as the filler. Normal 9,9,9,5 accepts
                // only 5, giving 3+2, while 9,9,5,5 accepts both numbers and yields two results.
                foreach (KeyValuePair<int, int> it in sortList)
                {
                    List<int> temp = new List<int>();
                    temp.AddRange(result.normalCards);
                    int replaceCard = Card.Combine(0, patternColor, it.Key);
                    temp.Add(replaceCard);
                    if (Check(player, temp))
                    {
                        // result itself is overwritten before cloning, so after the call it holds
                        // the last matching replacement.
                        result.replaceCards.Clear();
                        result.replaceCards.Add(replaceCard);
                        result.pattern = m_patternEnum;
                        CardResult cpy = result.Clone();
                        resultList.Add(cpy);
                    }
                }
            }
            else
            {
                // SortedList keys are ascending, so replaceCard1 carries the lower number.
                int replaceCard1 = Card.Combine(0, patternColor, sortList.Keys[0]);
                int replaceCard2 = Card.Combine(0, patternColor, sortList.Keys[1]);

                // Pass i turns i wild cards into the lower number and the rest into the higher
                // one. For normal 5,9 with three wild cards, i=1 gives 5,5,9,9,9 and i=2 gives
                // 5,5,5,9,9, while i=0 and i=3 make a four and fail Check. With no wild cards, one
                // pass checks the normal cards unchanged.
                for (int i = 0; i <= result.wildCards.Count; ++i)
                {
                    List<int> temp = new List<int>();
                    temp.AddRange(result.normalCards);

                    List<int> replaceCardList1 = new List<int>();
                    for (int j = 0; j < i; ++j)
                    {
                        temp.Add(replaceCard1);
                        replaceCardList1.Add(replaceCard1);
                    }

                    List<int> replaceCardList2 = new List<int>();
                    for (int j = i + 1; j <= result.wildCards.Count; ++j)
                    {
                        temp.Add(replaceCard2);
                        replaceCardList2.Add(replaceCard2);
                    }

                    if (Check(player, temp))
                    {
                        result.replaceCards.Clear();
                        result.replaceCards.AddRange(replaceCardList1);
                        result.replaceCards.AddRange(replaceCardList2);
                        result.pattern = m_patternEnum;
                        CardResult cpy = result.Clone();
                        resultList.Add(cpy);
                    }
                }
            }
            return resultList;
        }

        override public bool Search(Player player, List<CardResult> result)
        {
            int[] allWildCard = player.Cards.Keys.ToArray();
            AnalyseResult analyseResult = player.AnalyseCard(allWildCard);
            List<List<int>> seqCards = player.GetCardsForSearch(m_seqNumberList.Distinct().ToArray(), 2);

            // First pass: each triple joins each seqCards group of a different number, using no
            // wild card.
            foreach (KeyValuePair<int, List<int>> pair1 in analyseResult.threeSameCards)
            {
                var key1 = pair1;
                foreach (var seqCard in seqCards)
                {
                    var value2 = seqCard;
                    var key2 = Card.ParseNumber(value2[0]);
                    if (key1.Key == key2)
                        continue;

                    CardResult temp = new CardResult();
                    temp.pattern = m_patternEnum;
                    temp.normalCards.AddRange(key1.Value);
                    temp.normalCards.AddRange(value2);
                    result.Add(temp);
                }
            }

            var wildCards = player.GetAllWildCard();
            if (wildCards.Count < 1)
                return result.Count > 0;

            // Second pass: a non-joker pair, a seqCards group of another number, and wildCards[0]
            // as filler.
            foreach (KeyValuePair<int, List<int>> pair1 in analyseResult.twoSameCards)
            {
                var key1 = pair1;
                foreach (var seqCard in seqCards)
                {
                    var value2 = seqCard;
                    var key2 = Card.ParseNumber(value2[0]);
                    // The wild filler may not be in either chosen pair itself, and no wild card
                    // makes a pair of jokers a triple.
                    if (key1.Key == key2 || key1.Key >= 14 || key1.Value.Concat(value2).Contains(wildCards[0]))
                        continue;

                    CardResult temp = new CardResult();
                    temp.pattern = m_patternEnum;
                    temp.normalCards.AddRange(key1.Value);
                    temp.normalCards.AddRange(value2);
                    temp.normalCards.Add(wildCards[0]);
                    result.Add(temp);
                }
            }

            if (wildCards.Count < 2)
                return result.Count > 0;

            // Third pass, needing two wild cards: a pair that holds neither wild card, a non-joker
            // single, and both wildCards[0] and wildCards[1].
            foreach (KeyValuePair<int, List<int>> pair1 in analyseResult.twoSameCards)
            {
                var key1 = pair1;
                foreach (int singleCard in analyseResult.singleCards)
                {
                    int number = Card.ParseNumber(singleCard);
                    // Jokers, single or paired, are skipped because MatchMaxWildCard refuses any
                    // hand holding 14 or 15.
                    if (number >= 14 || key1.Key >= 14 || key1.Value.Intersect(wildCards).Any())
                        continue;

                    CardResult temp = new CardResult();
                    temp.pattern = m_patternEnum;
                    temp.normalCards.AddRange(key1.Value);
                    temp.normalCards.Add(singleCard);
                    temp.normalCards.Add(wildCards[0]);
                    temp.normalCards.Add(wildCards[1]);
                    result.Add(temp);
                }
            }

            // The list is never cleared, so true also counts entries the caller added before the
            // call.
            return result.Count > 0;
        }
    }
}
