/*
 * Recognises, orders, compares and enumerates four-card hands made of a triple plus one card of
 * another number. Check validates a hand by counting numbers, and Sort moves the lone card behind
 * the triple. GreaterThan then ranks the leading triple numbers by their index in table.Benchmark.
 * MatchMaxWildCard turns the wild cards of a CardResult into copies of its normal numbers and
 * returns every assignment that passes Check, with a separate path for a hand holding one joker.
 * Search appends candidates built from triples, from pairs plus one wild card, and from singles
 * plus two wild cards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrideTra
{
    // 三带一只
    class SanDaiYiPattern : CardPattern
    {
        public SanDaiYiPattern()
        {
            m_patternEnum   = CardPatternEnum.SanDaiYi;
            m_cardCountRange = new int[2] { 4, 4 };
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
                // Counts of 1 or 3 across two numbers in four cards can only split 3+1: 7,7,5,5
                // fails on its counts of 2, and 7,7,7,7 fails the two-number test.
                if (1 != item.Value && 3 != item.Value)
                    return false;
            }

            return true;
        }

        override public void Sort(Table table, List<int> list)
        {
            base.Sort(table, list);

            // For 5,9,9,9 the first two numbers differ, so the 5 moves to the end, giving 9,9,9,5.
            // A hand already ordered 9,9,9,5 is kept.
            int number0 = Card.ParseNumber(list[0]);
            int number1 = Card.ParseNumber(list[1]);
            if (number0 == number1)
                return;

            int temp = list[0];
            list.RemoveAt(0);
            list.Add(temp);
        }

        override public bool GreaterThan(Table table, List<int> list1, List<int> list2)
        {
            // Both hands are reordered in place. Their triple numbers are then ranked by Benchmark
            // index, and the higher index wins.
            Sort(table, list1);
            Sort(table, list2);
            // 三带一、必须传入已排序的list
            List<int> seq = table.Benchmark;
            int number1 = seq.IndexOf(Card.ParseNumber(list1[0]));
            int number2 = seq.IndexOf(Card.ParseNumber(list2[1]));
            return number1 > number2;
        }

        override public List<CardResult> MatchMaxWildCard(Player player, CardResult result)
        {
            List<CardResult> resultList = new List<CardResult>();
            // A total other than four returns null.
            if (result.normalCards.Count + result.wildCards.Count < m_cardCountRange[0]
                || result.normalCards.Count + result.wildCards.Count > m_cardCountRange[1])
                return null;

            // The normal cards must show exactly two numbers, since wild cards only copy them.
            SortedList<int, int> sortList = CountCardNumber(result.normalCards);
            if (2 != sortList.Count)
                return null;

            // 避免王炸
            if (sortList.ContainsKey(14) && sortList.ContainsKey(15))
                return null;

            // 带的牌不可以为大小王，如果有则只能是赖子来替换
            int patternColor = Card.ParseColor(result.normalCards[0]);
            // A joker held once must be the lone card, so every wild card becomes the other
            // number, found as the sum of both keys minus the joker. For example, normal 7,14 with
            // two wild cards gives 21-14=7, making 7,7,7,14. A joker held twice returns null. This
            // path adds result itself rather than a clone.
            int[] jokers = { 14, 15 };
            foreach (int joker in jokers)
            {
                if (sortList.ContainsKey(joker))
                {
                    if (1 != sortList[joker])
                        return null;
                    else
                    {
                        int otherCardNumber = sortList.Keys.Sum() - joker;
                        foreach (int card in result.wildCards)
                        {
                            result.replaceCards.Add(Card.Combine(0, patternColor, otherCardNumber));
                        }
                        result.pattern = m_patternEnum;
                        resultList.Add(result);
                        return resultList;
                    }
                }
            }

            // 遍历三带一可能存在的情况
            if (1 == result.wildCards.Count)
            {
                // With one wild card, each number is tried. Normal 9,9,5 accepts only 9, giving
                // 9,9,9,5, because adding 5 makes 2+2.
                foreach (KeyValuePair<int, int> it in sortList)
                {
                    List<int> temp = new List<int>();
                    temp.AddRange(result.normalCards);
                    int replaceCard = Card.Combine(0, patternColor, it.Key);
                    temp.Add(replaceCard);
                    if (Check(player, temp))
                    {
                        result.replaceCards.Clear();
                        result.replaceCards.Add(replaceCard);
                        result.pattern = m_patternEnum;
                        CardResult cpy = result.Clone();
                        resultList.Add(cpy);
                    }
                }
            }
            else if (2 == result.wildCards.Count)
            {
                // With two wild cards, every ordered pair of numbers is tried. For normal 5,9,
                // (5,5) and (9,9) pass while the mixed pairs give 2+2, so two results return.
                foreach (KeyValuePair<int, int> it1 in sortList)
                {
                    foreach (KeyValuePair<int, int> it2 in sortList)
                    {
                        List<int> temp = new List<int>();
                        temp.AddRange(result.normalCards);
                        int replaceCard1 = Card.Combine(0, patternColor, it1.Key);
                        int replaceCard2 = Card.Combine(0, patternColor, it2.Key);
                        temp.Add(replaceCard1);
                        temp.Add(replaceCard2);
                        if (Check(player, temp))
                        {
                            result.replaceCards.Clear();
                            result.replaceCards.Add(replaceCard1);
                            result.replaceCards.Add(replaceCard2);
                            result.pattern = m_patternEnum;
                            CardResult cpy = result.Clone();
                            resultList.Add(cpy);
                        }
                    }
                }
            }
            // With zero wild cards, neither branch runs and the list comes back empty.
            return resultList;
        }

        override public bool Search( Player player, List<CardResult> result)
        {
            // AnalyseCard receives every key of player.Cards. Its triples, pairs and singles drive
            // the three passes below.
            int[] allWildCard = player.Cards.Keys.ToArray();
            AnalyseResult analyseResult =  player.AnalyseCard(allWildCard);
            List<List<int>> seqCards = player.GetCardsForSearch(m_seqNumberList.Distinct().ToArray(), 1);

            // First pass: a triple with each seqCards group of a different number, using no wild
            // card.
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

            // Second pass, needing one wild card: a non-joker pair, a seqCards group of another
            // number, and wildCards[0].
            foreach (KeyValuePair<int, List<int>> pair1 in analyseResult.twoSameCards)
            {
                var key1 = pair1;
                foreach (var seqCard in seqCards)
                {
                    var value2 = seqCard;
                    var key2 = Card.ParseNumber(value2[0]);
                    // The wild filler may not be the chosen pair or single itself, and no wild
                    // card makes a pair of jokers a triple.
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

            // Third pass, needing two wild cards: a non-joker single, a seqCards group of another
            // number that holds neither wild card, and both wildCards[0] and wildCards[1].
            foreach (int singleCard in analyseResult.singleCards)
            {
                int number = Card.ParseNumber(singleCard);
                // 大小王只能以炸弹的形式带出、若要带于三带一牌型、不合理
                if (number >= 14)
                    continue;

                foreach( var seqCard in seqCards)
                {
                    var value = seqCard;
                    if (Card.ParseNumber(singleCard) == Card.ParseNumber(value[0]) || value.Intersect(wildCards).Any())
                        continue;

                    CardResult temp = new CardResult();
                    temp.pattern = m_patternEnum;
                    temp.normalCards.Add(singleCard);
                    temp.normalCards.AddRange(value);
                    temp.normalCards.Add(wildCards[0]);
                    temp.normalCards.Add(wildCards[1]);
                    result.Add(temp);
                }
            }

            // True whenever the list is non-empty, which includes entries the caller put in before
            // the call.
            return result.Count > 0;
        }
    }
}
