/*
 * Recognises, orders, compares and enumerates eight-card hands made of four of a kind plus two
 * pairs of other numbers. Check counts numbers, Sort rotates the four to the front, and
 * GreaterThan ranks the leading numbers by their index in table.Benchmark. MatchMaxWildCard first
 * lets each lone normal card absorb one wild card. It then spends any leftover wild cards two at a
 * time on new pairs, and keeps the filled hand only if Check passes. Search uses no wild cards: it
 * joins every four of a kind with two pairs, with a pair and two cards of a triple, or with two
 * cards from each of two triples.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrideTra
{
    class SiDaiErDuiPattern : CardPattern
    {
        public SiDaiErDuiPattern()
        {
            m_patternEnum   = CardPatternEnum.SiDaiErDui;
            m_cardCountRange = new int[2] { 8, 8 };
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

            // Three numbers counted 2 or 4 that total eight can only split 4+2+2. A hand of
            // 8,8,8,8,5,5,5,5 fails here with two numbers.
            if (3 != temp.Count)
                return false;

            foreach (KeyValuePair<int, int> item in temp)
            {
                // Odd counts are rejected, so 8,8,8,8,5,5,5,3 fails on its 3 and 1.
                if (2 != item.Value && 4 != item.Value)
                    return false;
            }

            return true;
        }

        override public void Sort(Table table, List<int> list)
        {
            base.Sort(table, list);

            // 8,8,8,8,5,5,3,3 has equal list[0] and list[3], so it is kept. 3,3,8,8,8,8,5,5 has
            // equal list[2] and list[5], so two cards rotate, giving 8,8,8,8,5,5,3,3.
            // 3,3,5,5,8,8,8,8 matches neither test, so four rotate, giving 8,8,8,8,3,3,5,5.
            int number0 = Card.ParseNumber(list[0]);
            int number2 = Card.ParseNumber(list[2]);
            int number3 = Card.ParseNumber(list[3]);
            int number5 = Card.ParseNumber(list[5]);
            if (number0 == number3)
                return;

            if (number2 == number5)
            {
                for (int i = 0; i < 2; ++i)
                {
                    int temp = list[0];
                    list.RemoveAt(0);
                    list.Add(temp);
                }
            }
            else
            {
                for (int i = 0; i < 4; ++i)
                {
                    int temp = list[0];
                    list.RemoveAt(0);
                    list.Add(temp);
                }
            }
        }

        override public bool GreaterThan(Table table, List<int> list1, List<int> list2)
        {
            // Both hands are reordered in place, and the numbers of their fours are ranked by
            // Benchmark index, the higher index winning.
            Sort(table, list1);
            Sort(table, list2);
            // 四带二对、必须传入已排序的list
            List<int> seq = table.Benchmark;
            int number1 = seq.IndexOf(Card.ParseNumber(list1[0]));
            int number2 = seq.IndexOf(Card.ParseNumber(list2[1]));
            return number1 > number2;
        }

        override public List<CardResult> MatchMaxWildCard(Player player, CardResult result)
        {
            List<CardResult> resultList = new List<CardResult>();
            // A total other than eight returns null.
            if (result.normalCards.Count + result.wildCards.Count < m_cardCountRange[0]
                || result.normalCards.Count + result.wildCards.Count > m_cardCountRange[1])
                return null;

            SortedList<int, int> sortList = CountCardNumber(result.normalCards);
            bool isValid = false;
            // Some number must already appear four times among the normal cards, since wild cards
            // never complete the four.
            foreach (KeyValuePair<int, int> pair in sortList)
            {
                if (4 == pair.Value)
                {
                    isValid = true;
                    break;
                }
            }
            // 没有炸弹牌、说明不属于该牌型
            if (!isValid)
                return null;

            // Any joker number among the normal cards rejects the hand.
            if (sortList.ContainsKey(14) || sortList.ContainsKey(15))
                return null;

            int patternColor = Card.ParseColor(result.normalCards[0]);
            // (3+1)带二对、只会有一张赖子
            if (1 == result.wildCards.Count)
            {
                // The scan starts at the end of m_seqNumberList and stops at the first number held
                // once. The wild card becomes a copy of that number, and if no such number exists
                // the method returns null.
                int standardMatchCard = 0;
                for (int i = m_seqNumberList.Count - 1; i >= 0; --i)
                {
                    if (sortList.ContainsKey(m_seqNumberList[i]) && sortList[m_seqNumberList[i]] == 1)
                    {
                        standardMatchCard = Card.Combine(0, patternColor, m_seqNumberList[i]);
                        break;
                    }
                }

                if (0 == standardMatchCard)
                    return null;

                // 尝试一次是否能匹配
                List<int> temp = new List<int>();
                temp.AddRange(result.normalCards);
                temp.Add(standardMatchCard);
                // Normal 8,8,8,8,5,5,3 plus one wild card picks 3 and gives 4+2+2. If another
                // number were still single, Check would fail and the empty list would be returned.
                if (Check(player, temp))
                {
                    result.replaceCards.Clear();
                    result.replaceCards.Add(standardMatchCard);
                    result.pattern = m_patternEnum;
                    CardResult cpy = result.Clone();
                    resultList.Add(cpy);
                    return resultList;
                }
            }
            // (4+n)带二对、如果有、一定会有n大于1的赖子
            else
            {
                List<int> matchCards = new List<int>();
                // The count starts at the wild-card total and drops by one for each single normal
                // card, scanned from the end of m_seqNumberList, and each single gets one wild
                // copy. More singles than wild cards returns null. The scan stops as soon as the
                // count reaches zero.
                int nonComboTwoCardsCount = result.wildCards.Count;
                for (int i = m_seqNumberList.Count - 1; i >= 0; --i)
                {
                    if (sortList.ContainsKey(m_seqNumberList[i]) && sortList[m_seqNumberList[i]] == 1)
                    {
                        --nonComboTwoCardsCount;
                        if (nonComboTwoCardsCount < 0)
                            return null;

                        int temp = Card.Combine(0, patternColor, m_seqNumberList[i]);
                        matchCards.Add(temp);
                    }
                    
                    if (0 == nonComboTwoCardsCount)
                        break;
                }
                // Leftover wild cards can only form whole pairs, so an odd remainder returns null.
                // For normal 8,8,8,8,5 with three wild cards, the 5 takes one and the other two
                // form one new pair.
                if (nonComboTwoCardsCount % 2 != 0)
                    return null;

                // From here on, the count means the number of new pairs to add.
                nonComboTwoCardsCount = nonComboTwoCardsCount / 2;
                while (nonComboTwoCardsCount > 0)
                {
                    // Each outer pass adds one pair of the highest number not yet in the normal
                    // cards; the number then goes into sortList, so the next pass picks another.
                    for (int i = m_seqNumberList.Count - 1; i >= 0; --i)
                    {
                        if (!sortList.ContainsKey(m_seqNumberList[i]))
                        {
                            sortList[m_seqNumberList[i]] = 2;
                            --nonComboTwoCardsCount;
                            int temp = Card.Combine(0, patternColor, m_seqNumberList[i]);
                            matchCards.Add(temp);
                            matchCards.Add(temp);
                            break;
                        }
                    }
                }

                // 尝试一次是否能匹配
                List<int> temp2 = new List<int>();
                temp2.AddRange(result.normalCards);
                temp2.AddRange(matchCards);
                // The filled hand is checked once. A pass yields a single clone, and a failure
                // falls through to the empty list.
                if (Check(player, temp2))
                {
                    result.replaceCards.Clear();
                    result.replaceCards.AddRange( matchCards );
                    result.pattern = m_patternEnum;
                    CardResult cpy = result.Clone();
                    resultList.Add(cpy);
                    return resultList;
                }
            }
            return resultList;
        }

        override public bool Search( Player player, List<CardResult> result)
        {
            // AnalyseCard receives every key of player.Cards. Only its fours, pairs and triples
            // are combined here.
            int[] allWildCard = player.Cards.Keys.ToArray();
            AnalyseResult analyseResult = player.AnalyseCard(allWildCard);

            // already and already2 are created again for each four of a kind, so the same pair
            // combinations are listed once for every four.
            foreach ( KeyValuePair<int, List<int>> pair in analyseResult.fourSameCards)
            {
                // already records first-pair numbers so each unordered pair of pairs is listed
                // once rather than in both orders.
                Dictionary<int, int> already = new Dictionary<int, int>();
                foreach (KeyValuePair<int, List<int>> pair1 in analyseResult.twoSameCards)
                {
                    var key1 = pair1;
                    foreach (KeyValuePair<int, List<int>> pair2 in analyseResult.twoSameCards)
                    {
                        var key2 = pair2;
                        // Once key2 has served as a first pair, pairing it with key1 again would
                        // repeat an earlier combination, so it is passed over.
                        if (already.ContainsKey(key2.Key))
                            continue;
                        if (key1.Key == key2.Key)
                            continue;

                        already[key1.Key] = 1;
                        CardResult temp = new CardResult();
                        temp.pattern = m_patternEnum;
                        temp.normalCards.AddRange(pair.Value);
                        temp.normalCards.AddRange(key1.Value);
                        temp.normalCards.AddRange(key2.Value);
                        result.Add(temp);
                    }
                    // For each first pair, every triple also supplies the second pair through its
                    // first two cards.
                    foreach (KeyValuePair<int, List<int>> pair2 in analyseResult.threeSameCards)
                    {
                        var key2 = pair2;
                        CardResult temp1 = new CardResult();
                        temp1.pattern = m_patternEnum;
                        temp1.normalCards.AddRange(pair.Value);
                        temp1.normalCards.AddRange(key1.Value);
                        temp1.normalCards.Add(key2.Value[0]);
                        temp1.normalCards.Add(key2.Value[1]);
                        result.Add(temp1);
                    }
                }
                // already2 lists each unordered pair of triples in one order only, in the same way
                // already does for two pairs.
                Dictionary<int, int> already2 = new Dictionary<int, int>();
                foreach (KeyValuePair<int, List<int>> pair1 in analyseResult.threeSameCards)
                {
                    var key1 = pair1;
                    foreach (KeyValuePair<int, List<int>> pair2 in analyseResult.threeSameCards)
                    {
                        var key2 = pair2;
                        if (already2.ContainsKey(key2.Key))
                            continue;
                        if (key1.Key == key2.Key)
                            continue;

                        already2[key1.Key] = 1;
                        CardResult temp3 = new CardResult();
                        temp3.pattern = m_patternEnum;
                        temp3.normalCards.AddRange(pair.Value);
                        // Only the first two cards of each triple are taken, so each triple adds a
                        // pair.
                        temp3.normalCards.Add(key1.Value[0]);
                        temp3.normalCards.Add(key1.Value[1]);
                        temp3.normalCards.Add(key2.Value[0]);
                        temp3.normalCards.Add(key2.Value[1]);
                        result.Add(temp3);
                    }
                }
            }

            // True whenever the list is non-empty, which includes entries added before the call.
            return result.Count > 0;
        }
    }
}
