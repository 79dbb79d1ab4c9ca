/*
 * Handles plays of four cards of one number plus two pairs of two other numbers. Check accepts
 * eight cards split 4+2+2. Sort rotates the quad to the front so that GreaterThan can compare quad
 * numbers through the table's Benchmark. Search combines each quad in the hand with two attached
 * pairs, taken from real pairs or from two cards of a triple, and appends every combination to the
 * caller's list.
 */
using System.Collections.Generic;
using System.Linq;

namespace GalveTor
{
    /// <summary>
    /// 4带2对
    /// </summary>
    class SiDaiErDuiPattern : CardPattern
    {
        public SiDaiErDuiPattern()
        {
            m_patternEnum = CardPatternEnum.SiDaiErDui;
            // Exactly eight cards: the quad plus two pairs.
            m_cardCountRange = new int[] { 8, 8 };

            m_bigPatternList.AddRange(m_bombos);
        }

        public override bool Check(Player player, List<int> listCards)
        {
            if (listCards.Count < m_cardCountRange[0] || listCards.Count > m_cardCountRange[1])
            {
                return false;
            }

            var dic = new Dictionary<int, int>();
            foreach (int card in listCards)
            {
                var number = Card.ParseNumber(card);
                if (!dic.ContainsKey(number))
                {
                    dic.Add(number, 1);
                }
                else
                {
                    dic[number]++;
                }
            }

            // Eight cards over three numbers with counts of only 2 or 4 must be 4+2+2. Two quads
            // have only two numbers and fail here, and four pairs have four numbers and fail as
            // well.
            if (dic.Count != 3)
            {
                return false;
            }

            foreach (var d in dic)
            {
                if (d.Value != 2 && d.Value != 4)
                {
                    return false;
                }
            }

            return true;
        }

        public override void Sort(Table table, List<int> list)
        {
            //4个相同的在前，其他的排序
            base.Sort(table, list);

            var card0 = Card.ParseNumber(list[0]);
            var card2 = Card.ParseNumber(list[2]);
            var card3 = Card.ParseNumber(list[3]);
            var card5 = Card.ParseNumber(list[5]);
            // Because attachments come in twos, the quad can only start at index 0, 2 or 4. The
            // tests compare the ends of windows 0 to 3, then 2 to 5, and otherwise take the quad
            // to sit at 4 to 7.
            if (card0 == card3)
            {
                // 4张在前
            }
            else
            {
                if (card2 == card5)
                {
                    // 4张在中间
                    for (var i = 0; i < 2; i++)
                    {
                        // Two rotations move the leading pair behind the quad, e.g. [3, 3, 8, 8,
                        // 8, 8, K, K] becomes [8, 8, 8, 8, K, K, 3, 3].
                        var temp = list[0];
                        list.RemoveAt(0);
                        list.Add(temp);
                    }
                }
                else
                {
                    // 4张在后
                    for (var i = 0; i < 4; i++)
                    {
                        // Four rotations move both leading pairs behind the quad, e.g. [3, 3, 5,
                        // 5, 8, 8, 8, 8] becomes [8, 8, 8, 8, 3, 3, 5, 5].
                        var temp = list[0];
                        list.RemoveAt(0);
                        list.Add(temp);
                    }
                }
            }
        }

        public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
        {
            // Sorting both lists in place puts each quad first, so list1[0] and list2[1] both
            // carry quad numbers. A higher Benchmark index means the bigger play.
            Sort(table, list1);
            Sort(table, list2);

            var benchmark = table.Benchmark;
            int index1 = benchmark.IndexOf(Card.ParseNumber(list1[0]));
            int index2 = benchmark.IndexOf(Card.ParseNumber(list2[1]));
            return index1 > index2;
        }

        public override bool MatchMaxWildCard(Player player, CardResult result)
        {
            return false;
        }

        public override bool Search(Player player, List<CardResult> result)
        {
            var handCards = player.Cards.Keys.ToArray();
            // Card ids come from the keys of player.Cards. The analysis supplies pairs, triples
            // and quads keyed by number with their card ids as the value.
            var analyseResult = player.AnalyseCard(handCards);

            // 用4炸作为主体部分
            foreach (var f in analyseResult.fourSameCards)
            {
                // 先找2个两张带牌
                var dic = new Dictionary<int, int>();
                // With pairs of 3, 5 and 9 this emits 3+5, 3+9 and 5+9, each unordered combination
                // once.
                foreach (var t1 in analyseResult.twoSameCards)
                {
                    var kv1 = t1;
                    foreach (var t2 in analyseResult.twoSameCards)
                    {
                        var kv2 = t2;
                        // Checked before the same-key skip. A pair already recorded as a first
                        // pair was combined with kv1 then, so it is passed over.
                        if (dic.ContainsKey(kv2.Key))
                        {
                            continue;
                        }

                        if (kv1.Key == kv2.Key)
                        {
                            continue;
                        }
                        else
                        {

                            dic[kv1.Key] = 1;
                            var node = new CardResult();
                            node.pattern = m_patternEnum;
                            node.normalCards.AddRange(f.Value);
                            node.normalCards.AddRange(kv1.Value);
                            node.normalCards.AddRange(kv2.Value);
                            result.Add(node);
                        }
                    }

                    // 再找1个两张带牌和1个3张带牌
                    foreach (var t2 in analyseResult.threeSameCards)
                    {
                        // The triple gives two of its cards to act as the second pair, and its
                        // third card stays out of the play.
                        var kv2 = t2;
                        var node = new CardResult();
                        node.pattern = m_patternEnum;
                        node.normalCards.AddRange(f.Value);
                        node.normalCards.AddRange(kv1.Value);
                        node.normalCards.Add(kv2.Value[0]);
                        node.normalCards.Add(kv2.Value[1]);
                        result.Add(node);
                    }
                }

                // 再找2个3张带牌
                var dic1 = new Dictionary<int, int>();
                foreach (var t1 in analyseResult.threeSameCards)
                {
                    var kv1 = t1;
                    foreach (var t2 in analyseResult.threeSameCards)
                    {
                        var kv2 = t2;
                        // Triples already recorded as the first attachment are skipped as a
                        // partner.
                        if (dic1.ContainsKey(kv2.Key))
                        {
                            continue;
                        }

                        if (kv1.Key == kv2.Key)
                        {
                            continue;
                        }
                        else
                        {
                            // The first triple's key is recorded here, so later outer triples do
                            // not take it as a partner again.
                            dic1[kv1.Key] = 1;
                            var node = new CardResult();
                            node.pattern = m_patternEnum;
                            node.normalCards.AddRange(f.Value);
                            // Each triple gives its first two cards, so triples 666 and JJJ yield
                            // the quad plus 66 plus JJ.
                            node.normalCards.Add(kv1.Value[0]);
                            node.normalCards.Add(kv1.Value[1]);
                            node.normalCards.Add(kv2.Value[0]);
                            node.normalCards.Add(kv2.Value[1]);
                            result.Add(node);
                        }
                    }
                }
            }


            // The count covers the whole list, so entries the caller added before this call also
            // make the result true.
            return result.Count > 0;
        }
    }
}
