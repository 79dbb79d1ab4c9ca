/*
 * Handles plays of four cards of one number plus two attached cards of two other numbers. Check
 * accepts six cards split 4+1+1 by number. Sort moves the quad to the front, and GreaterThan then
 * compares the two plays' quad numbers by Benchmark position. Search combines each quad in the
 * hand with two attachments drawn from singles, pairs and triples, takes one card from each
 * attached group, and appends every combination to the caller's list.
 */
using System.Collections.Generic;
using System.Linq;

namespace GalveTor
{
    /// <summary>
    /// 4带2单
    /// </summary>
    class SiDaiErDanPattern : CardPattern
    {
        public SiDaiErDanPattern()
        {
            m_patternEnum = CardPatternEnum.SiDaiErDan;
            // Exactly six cards: the quad plus two attachments.
            m_cardCountRange = new int[] { 6, 6 };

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

            // Six cards over three numbers can split 2+2+2, 3+2+1 or 4+1+1, and the per-number
            // test below leaves only 4+1+1. A quad with both cards of one pair has just two
            // numbers and fails here.
            if (dic.Count != 3)
            {
                return false;
            }

            if (dic.Count == 3)
            {
                foreach (var d in dic)
                {
                    if (d.Value != 1 && d.Value != 4)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public override void Sort(Table table, List<int> list)
        {
            base.Sort(table, list);

            var card0 = Card.ParseNumber(list[0]);
            var card1 = Card.ParseNumber(list[1]);
            var card3 = Card.ParseNumber(list[3]);
            var card4 = Card.ParseNumber(list[4]);
            // Each test compares the ends of a four-card window: 0 to 3 first, then 1 to 4, and
            // otherwise the quad is taken to sit at 2 to 5.
            if (card0 == card3)
            {
                // 4张在前
            }
            else
            {
                // With one attachment ahead of the quad, one rotation is enough, e.g. [3, 8, 8, 8,
                // 8, K] becomes [8, 8, 8, 8, K, 3].
                if (card1 == card4)
                {
                    // 4张在中间
                    var temp = list[0];
                    list.RemoveAt(0);
                    list.Add(temp);
                }
                else
                {
                    // 4张在后
                    for (var i = 0; i < 2; i++)
                    {
                        // Two rotations move both leading attachments behind the quad, e.g. [3, 5,
                        // 8, 8, 8, 8] becomes [8, 8, 8, 8, 3, 5].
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
            // Card ids come from the keys of player.Cards. The analysis supplies singles as card
            // ids, and pairs, triples and quads keyed by number with their card ids as the value.
            var handCards = player.Cards.Keys.ToArray();
            var analyseResult = player.AnalyseCard(handCards);

            foreach (var f in analyseResult.fourSameCards)
            {
                // The skip dictionaries are rebuilt for each quad, so every quad gets the full set
                // of attachment combinations.
                var dic = new Dictionary<int, int>();
                foreach (int s1 in analyseResult.singleCards)
                {
                    // With singles a, b and c this emits a+b, a+c and then b+c. Once a is
                    // recorded, b passes it over as a partner, and c finds both a and b recorded,
                    // so each unordered pair appears once.
                    foreach (int s2 in analyseResult.singleCards)
                    {
                        // Checked before the same-card skip. A partner already recorded as a
                        // first card was paired with s1 then, so it is passed over.
                        if (dic.ContainsKey(s2))
                        {
                            continue;
                        }

                        if (s1 == s2)
                        {
                            continue;
                        }
                        else
                        {
                            dic[s1] = 1;
                            var node = new CardResult();
                            node.pattern = m_patternEnum;
                            node.normalCards.AddRange(f.Value);
                            node.normalCards.Add(s1);
                            node.normalCards.Add(s2);
                            result.Add(node);
                        }
                    }

                    // The single is also matched with the first card of every pair and, below, of
                    // every triple, giving mixed attachments such as 3 plus one of two nines.
                    foreach (var t2 in analyseResult.twoSameCards)
                    {
                        var kv2 = t2;
                        var node = new CardResult();
                        node.pattern = m_patternEnum;
                        node.normalCards.AddRange(f.Value);
                        node.normalCards.Add(s1);
                        node.normalCards.Add(kv2.Value[0]);
                        result.Add(node);
                    }

                    foreach (var t2 in analyseResult.threeSameCards)
                    {
                        var kv2 = t2;
                        var node = new CardResult();
                        node.pattern = m_patternEnum;
                        node.normalCards.AddRange(f.Value);
                        node.normalCards.Add(s1);
                        node.normalCards.Add(kv2.Value[0]);
                        result.Add(node);
                    }
                }

                var dic1 = new Dictionary<int, int>();
                // Two different pairs each give their first card. Both cards of one pair would
                // leave only two numbers, which Check rejects. For example, pairs of 6 and 9 yield
                // the quad plus 6 plus 9 once.
                foreach (var t1 in analyseResult.twoSameCards)
                {
                    var kv1 = t1;
                    foreach (var t2 in analyseResult.twoSameCards)
                    {
                        var kv2 = t2;
                        // Same skip as with singles, but keyed on the pair's number. Each chosen
                        // pair contributes only its first card.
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
                            dic1[kv1.Key] = 1;
                            var node = new CardResult();
                            node.pattern = m_patternEnum;
                            node.normalCards.AddRange(f.Value);
                            node.normalCards.Add(kv1.Value[0]);
                            node.normalCards.Add(kv2.Value[0]);
                            result.Add(node);
                        }
                    }

                    // Pair and triple combinations are made once for each (pair, triple)
                    // combination. The two kinds of group are iterated separately, so this loop
                    // has no skip dictionary.
                    foreach (var t2 in analyseResult.threeSameCards)
                    {
                        var kv2 = t2;
                        var node = new CardResult();
                        node.pattern = m_patternEnum;
                        node.normalCards.AddRange(f.Value);
                        node.normalCards.Add(kv1.Value[0]);
                        node.normalCards.Add(kv2.Value[0]);
                        result.Add(node);
                    }
                }

                var dic2 = new Dictionary<int, int>();
                // Two distinct triples each contribute one card. As with pairs, one triple never
                // supplies both attachments.
                foreach (var t1 in analyseResult.threeSameCards)
                {
                    var kv1 = t1;
                    foreach (var t2 in analyseResult.threeSameCards)
                    {
                        var kv2 = t2;
                        // Triples already used as the first attachment are skipped as a partner.
                        // Each triple gives only its first card.
                        if (dic2.ContainsKey(kv2.Key))
                        {
                            continue;
                        }
                        if (kv1.Key == kv2.Key)
                        {
                            continue;
                        }
                        else
                        {
                            dic2[kv1.Key] = 1;
                            var node = new CardResult();
                            node.pattern = m_patternEnum;
                            node.normalCards.AddRange(f.Value);
                            node.normalCards.Add(kv1.Value[0]);
                            node.normalCards.Add(kv2.Value[0]);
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
