/*
 * Recognises, orders, compares, fills in with wildcards and searches for one six-card pattern:
 * four cards of one number plus two single cards of two other, different numbers. Check is the
 * shape test. Sort moves the four to the front, so GreaterThan can read each hand's four from its
 * leading positions and rank them by table.Benchmark. MatchMaxWildCard picks replacement cards for
 * at most two wildcards, taking the highest free number first, and keeps them only after Check
 * accepts the filled hand. Search builds candidates from a player's analysed hand, with the two
 * extra cards taken from singles, pairs and triples.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BrideTra
{
    /// <summary>
    /// 牌组合模式：四带二（单）
    /// </summary>
    class SiDaiErDanPattern : CardPattern
    {
        public SiDaiErDanPattern()
        {
            m_patternEnum = CardPatternEnum.SiDaiErDan;
            // Check and MatchMaxWildCard read these as inclusive lower and upper bounds; both
            // being 6 fixes the hand at exactly six cards.
            m_cardCountRange = new int[] { 6, 6 };
            m_bigPatternList.AddRange(m_bombos);
        }

        public override bool Check(Player player, List<int> listCards)
        {
            if (listCards.Count < m_cardCountRange[0] || listCards.Count > m_cardCountRange[1])
            {
                return false;
            }
            // 统计牌型信息（有几张牌，点数为1的牌有几张，点数为4的牌有几张）
            Dictionary<int, int> checkInfo = new Dictionary<int, int>();
            int number;
            foreach (int card in listCards)
            {
                number = Card.ParseNumber(card);
                if (!checkInfo.ContainsKey(number))
                {
                    checkInfo.Add(number, 1);
                }
                else
                {
                    checkInfo[number]++;
                }
            }
            // Three distinct numbers with counts of 1 or 4 adding up to 6 can only be 4+1+1, since
            // 1+1+1 is 3 and 4+4+1 is 9. So 7,7,7,7,3,9 passes, while 7,7,7,7,3,3 has only two
            // numbers and fails here.
            if (checkInfo.Count != 3)
            {
                return false;
            }
            foreach (KeyValuePair<int, int> pair in checkInfo)
            {
                if (pair.Value != 1 && pair.Value != 4)
                {
                    return false;
                }
            }
            return true;
        }

        public override void Sort(Table table, List<int> list)
        {
            base.Sort(table, list);
            // The comparisons below assume base.Sort leaves cards of one number next to each
            // other, so the four sit at positions 0-3, 1-4 or 2-5. Comparing position 0 with 3,
            // then 1 with 4, tells which.
            int number1 = Card.ParseNumber(list[0]);
            int number2 = Card.ParseNumber(list[1]);
            int number3 = Card.ParseNumber(list[3]);
            int number4 = Card.ParseNumber(list[4]);
            // aaaab xx
            if (number1 == number3)
            {
                return;
            }
            // xaaaa b
            int card;
            // Example: 3,7,7,7,7,9 has equal numbers at positions 1 and 4, so the 3 moves to the
            // end, giving 7,7,7,7,9,3.
            if (number2 == number4)
            {
                card = list[0];
                list.RemoveAt(0);
                list.Add(card);
            }
            // xxaaaa
            else
            {
                // The four is at positions 2-5, so the first card is moved to the end twice.
                // Example: 3,5,9,9,9,9 becomes 9,9,9,9,3,5.
                for (int i = 0; i < 2; i++)
                {
                    card = list[0];
                    list.RemoveAt(0);
                    list.Add(card);
                }
            }
        }

        public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
        {
            // Both lists are reordered in place, so callers see them with the four first
            // afterwards. After sorting, positions 0 and 1 both fall inside the four, so each
            // index is the four's position in table.Benchmark. The larger index wins, and equal
            // positions return false.
            Sort(table, list1);
            Sort(table, list2);
            List<int> benchmark = table.Benchmark;
            int index1 = benchmark.IndexOf(Card.ParseNumber(list1[0]));
            int index2 = benchmark.IndexOf(Card.ParseNumber(list2[1]));
            return index1 > index2;
        }

        public override List<CardResult> MatchMaxWildCard(Player player, CardResult result)
        {
            // Null marks a hand rejected by the early shape checks. An empty list marks a hand
            // whose filled-in cards fail Check.
            List<CardResult> listCardResult = new List<CardResult>();
            if (result.normalCards.Count + result.wildCards.Count < m_cardCountRange[0] || 
                result.normalCards.Count + result.wildCards.Count > m_cardCountRange[1])
            {
                return null;
            }
            // No more than two wildcards are accepted. With six cards that leaves at least four
            // normal cards, so normalCards[0] below always exists.
            if (result.wildCards.Count > 2)
            {
                return null;
            }
            SortedList<int, int> sorted = CountCardNumber(result.normalCards);
            // The normal cards may hold at most two distinct numbers, so the wildcards must supply
            // every number still missing.
            if (sorted.Count > 2)
            {
                return null;
            }
            // 小王和大王不能同时出现
            if (sorted.ContainsKey(14) && sorted.ContainsKey(15))
            {
                return null;
            }
            int color = Card.ParseColor(result.normalCards[0]);
            int[] numbers = new int[] { 14, 15 };
            int number;
            int card;
            CardResult clone;
            List<int> allCards;
            foreach (int n in numbers)
            {
                // A normal card numbered 14 or 15 is accepted only as a single copy with exactly
                // one wildcard. The other four normal cards are then the four, and the wildcard
                // gets a number derived from it.
                if (sorted.ContainsKey(n))
                {
                    if (sorted[n] != 1)
                    {
                        return null;
                    }
                    if (result.wildCards.Count != 1)
                    {
                        return null;
                    }
                    // 0（A）转成13
                    number = sorted.Keys.Sum() - n - 1;
                    if (0 == number)
                    {
                        number = 13;
                    }
                    // The replacement takes the color of the first normal card together with
                    // CardColorEnum.None. This path returns without calling Check.
                    result.replaceCards.Add(Card.Combine(CardColorEnum.None, color, number));
                    result.pattern = m_patternEnum;
                    clone = result.Clone();
                    listCardResult.Add(clone);
                    return listCardResult;
                }
            }
            if (result.wildCards.Count == 1)
            {
                card = 0;
                // 从大到小替换，取首先匹配成功的一张牌
                for (int i = m_seqNumberList.Count - 1; i >= 0; i--)
                {
                    if (!sorted.ContainsKey(m_seqNumberList[i]))
                    {
                        card = Card.Combine(CardColorEnum.None, color, m_seqNumberList[i]);
                        break;
                    }
                }
                // card stays 0 when the scan finds no number in m_seqNumberList that the normal
                // cards lack.
                if (0 == card)
                {
                    return null;
                }
                allCards = new List<int>();
                allCards.AddRange(result.normalCards);
                allCards.Add(card);
                // Check decides the shape. Example: with normal cards 7,7,7,7,3 and a first free
                // number of 12, the hand 7,7,7,7,3,12 passes. With 7,7,7,3,3, no free number can
                // change counts of 3 and 2, so this fails and the empty list is returned.
                if (Check(player, allCards))
                {
                    result.replaceCards.Clear();
                    result.replaceCards.Add(card);
                    result.pattern = m_patternEnum;
                    clone = result.Clone();
                    listCardResult.Add(clone);
                    return listCardResult;
                }
            }
            else if (result.wildCards.Count == 2)
            {
                // A number held three times takes the first wildcard, which completes the four.
                int three = sorted.IndexOfValue(3);
                int card1 = three >= 0 ? Card.Combine(CardColorEnum.None, color, sorted.Keys[three]) : 0;
                // When a triple exists, card1 is already set, so the scan's first free number goes
                // to card2. Without a triple, the first two free numbers fill card1 and then
                // card2.
                int card2 = 0;
                // 从大到小替换，取首先匹配成功的两张牌
                for (int i = m_seqNumberList.Count - 1; i >= 0; i--)
                {
                    if (!sorted.ContainsKey(m_seqNumberList[i]))
                    {
                        if (card1 == 0)
                        {
                            card1 = Card.Combine(CardColorEnum.None, color, m_seqNumberList[i]);
                        }
                        else
                        {
                            card2 = Card.Combine(CardColorEnum.None, color, m_seqNumberList[i]);
                            break;
                        }
                    }
                }
                // A slot left at 0 means the scan ran out of free numbers before both were filled.
                if (card1 == 0 || 0 == card2)
                {
                    return null;
                }
                allCards = new List<int>();
                allCards.AddRange(result.normalCards);
                allCards.Add(card1);
                allCards.Add(card2);
                // Example: normal cards 3,3,3,7 give card1 = 3 and card2 = the highest free
                // number, making four 3s, a 7 and that card. Normal cards 5,5,5,5 have no triple,
                // so they take the two highest free numbers.
                if (Check(player, allCards))
                {
                    result.replaceCards.Clear();
                    result.replaceCards.Add(card1);
                    result.replaceCards.Add(card2);
                    result.pattern = m_patternEnum;
                    clone = result.Clone();
                    listCardResult.Add(clone);
                    return listCardResult;
                }
            }
            // Reached when Check rejects the filled hand, or when the wildcard count is neither 1
            // nor 2.
            return listCardResult;
        }

        public override bool Search(Player player, List<CardResult> result)
        {
            // Every held card is passed to AnalyseCard, whose groups by count drive the
            // combinations below. result is only appended to here.
            int[] cards = player.Cards.Keys.ToArray();
            AnalyseResult ar = player.AnalyseCard(cards);
            CardResult cr;
            foreach (KeyValuePair<int, List<int>> pair in ar.fourSameCards)
            {
                Dictionary<int, int> dict = new Dictionary<int, int>();
                // 两个单牌和四张一样的牌
                foreach (int card1 in ar.singleCards)
                {
                    // Singles numbered 14 or above are not used as kickers. This filter applies
                    // only to singles, not to cards taken from pairs or triples.
                    if (Card.ParseNumber(card1) >= 14)
                    {
                        continue;
                    }
                    foreach (int card2 in ar.singleCards)
                    {
                        if (Card.ParseNumber(card2) >= 14)
                        {
                            continue;
                        }
                        // dict records cards already used as the first card. Once card2 has
                        // appeared there, its pairing with card1 was already produced in reverse
                        // order, so it is passed over to avoid adding the same two cards twice.
                        if (dict.ContainsKey(card2))
                        {
                            continue;
                        }
                        if (card1 == card2)
                        {
                            continue;
                        }
                        dict[card1] = 1;
                        cr = new CardResult();
                        cr.pattern = m_patternEnum;
                        cr.normalCards.AddRange(pair.Value);
                        cr.normalCards.Add(card1);
                        cr.normalCards.Add(card2);
                        result.Add(cr);
                    }
                    // 一个对牌和四张一样的牌
                    foreach (KeyValuePair<int, List<int>> pair1 in ar.twoSameCards)
                    {
                        // One card from a pair serves as the second kicker, so the hand is still
                        // four plus two different singles. Each pair gives one candidate for each
                        // usable single.
                        cr = new CardResult();
                        cr.pattern = m_patternEnum;
                        cr.normalCards.AddRange(pair.Value);
                        cr.normalCards.Add(card1);
                        cr.normalCards.Add(pair1.Value[0]);
                        result.Add(cr);
                    }
                    // 一个三条和四张一样的牌
                    foreach (KeyValuePair<int, List<int>> pair1 in ar.threeSameCards)
                    {
                        // One card from a triple serves the same way, giving one candidate per
                        // triple for each usable single.
                        cr = new CardResult();
                        cr.pattern = m_patternEnum;
                        cr.normalCards.AddRange(pair.Value);
                        cr.normalCards.Add(card1);
                        cr.normalCards.Add(pair1.Value[0]);
                        result.Add(cr);
                    }
                }
                // 两个对牌和四张一样的牌
                Dictionary<int, int> dict1 = new Dictionary<int, int>();
                // One card each from two different pairs. dict1 marks pair numbers already used as
                // pair1, so each unordered pair of pairs is added once, as with the singles.
                foreach (KeyValuePair<int, List<int>> pair1 in ar.twoSameCards)
                {
                    foreach (KeyValuePair<int, List<int>> pair2 in ar.twoSameCards)
                    {
                        if (dict1.ContainsKey(pair2.Key))
                        {
                            continue;
                        }
                        if (pair1.Key == pair2.Key)
                        {
                            continue;
                        }
                        dict1[pair1.Key] = 1;
                        cr = new CardResult();
                        cr.pattern = m_patternEnum;
                        cr.normalCards.AddRange(pair.Value);
                        cr.normalCards.Add(pair1.Value[0]);
                        cr.normalCards.Add(pair2.Value[0]);
                        result.Add(cr);
                    }
                    // 一个三条和四张一样的牌
                    foreach (KeyValuePair<int, List<int>> pair2 in ar.threeSameCards)
                    {
                        // One card from a pair and one from a triple. There is no duplicate check
                        // because the two come from different groups and never swap roles.
                        cr = new CardResult();
                        cr.pattern = m_patternEnum;
                        cr.normalCards.AddRange(pair.Value);
                        cr.normalCards.Add(pair1.Value[0]);
                        cr.normalCards.Add(pair2.Value[0]);
                        result.Add(cr);
                    }
                }
                // 两个三条和四张一样的牌
                Dictionary<int, int> dict2 = new Dictionary<int, int>();
                foreach (KeyValuePair<int, List<int>> pair1 in ar.threeSameCards)
                {
                    foreach (KeyValuePair<int, List<int>> pair2 in ar.threeSameCards)
                    {
                        // A triple number already used as a first side is skipped here, so each
                        // unordered pair of triples is added once.
                        if (dict2.ContainsKey(pair2.Key))
                        {
                            continue;
                        }
                        if (pair1.Key == pair2.Key)
                        {
                            continue;
                        }
                        dict2[pair1.Key] = 1;
                        cr = new CardResult();
                        cr.pattern = m_patternEnum;
                        cr.normalCards.AddRange(pair.Value);
                        cr.normalCards.Add(pair1.Value[0]);
                        cr.normalCards.Add(pair2.Value[0]);
                        result.Add(cr);
                    }
                }
            }
            // result.Count includes any entries the caller put in before the call, so true can
            // come from those alone.
            return result.Count > 0;
        }

    }
}
