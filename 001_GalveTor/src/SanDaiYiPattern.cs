/*
 * Recognises, orders, compares and lists plays of three cards of one number plus one card of
 * another number. Check validates a candidate by counting cards per number. Sort moves the triple
 * to the front, and GreaterThan relies on that when it compares the two triples' positions in the
 * table's Benchmark. Search builds candidate plays from the player's analysed hand and appends
 * them to the caller's list.
 */
using System.Collections.Generic;
using System.Linq;

namespace GalveTor
{
    /// <summary>
    /// 3带1
    /// </summary>
    class SanDaiYiPattern : CardPattern
    {
        public SanDaiYiPattern()
        {
            m_patternEnum = CardPatternEnum.SanDaiYi;
            // Inclusive minimum and maximum card counts that Check tests first, so only exactly
            // four cards get past it.
            m_cardCountRange = new int[] { 4, 4 };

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

            // Four cards over two numbers can only split 3+1 or 2+2. The count test below rejects
            // 2+2, such as two fives with two nines, which leaves only three-plus-one.
            if (dic.Count != 2)
            {
                return false;
            }

            foreach (var d in dic)
            {
                if (d.Value != 1 && d.Value != 3)
                {
                    return false;
                }
            }

            return true;
        }

        public override void Sort(Table table, List<int> list)
        {
            // 3个在前，1个在后
            base.Sort(table, list);

            var card0 = Card.ParseNumber(list[0]);
            var card1 = Card.ParseNumber(list[1]);
            // If the first two cards differ, the first is taken as the single and rotated to the
            // end, e.g. [4, 9, 9, 9] becomes [9, 9, 9, 4]; otherwise the triple already leads.
            if (card0 != card1)
            {
                var temp = list[0];
                list.RemoveAt(0);
                list.Add(temp);
            }
        }

        public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
        {
            // Both lists are sorted in place, so callers see them reordered. After Sort, indexes 0
            // and 1 both hold the triple's number, so this compares triple against triple, and the
            // higher Benchmark position wins.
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
            // ids, and pairs and triples keyed by number with their card ids as the value.
            var handCards = player.Cards.Keys.ToArray();
            var analyseResult = player.AnalyseCard(handCards);

            foreach (var t in analyseResult.threeSameCards)
            {
                foreach (int s in analyseResult.singleCards)
                {
                    var node = new CardResult();
                    node.pattern = m_patternEnum;
                    node.normalCards.AddRange(t.Value);
                    node.normalCards.Add(s);
                    result.Add(node);
                }

                // A pair supplies only its first card, because both would make five cards.
                foreach (var d in analyseResult.twoSameCards)
                {
                    var kv = d;
                    var node = new CardResult();
                    node.pattern = m_patternEnum;
                    node.normalCards.AddRange(t.Value);
                    node.normalCards.Add(kv.Value[0]);
                    result.Add(node);
                }

                // 用其他3张中的1张作为带牌
                var dic = new Dictionary<int, int>();
                // Every other triple also supplies its first card as the attachment, so triples of
                // 7 and J yield 777 plus J and JJJ plus 7.
                foreach (var other in analyseResult.threeSameCards)
                {
                    var kv = other;
                    if (dic.ContainsKey(t.Key))
                    {
                        break;
                    }

                    if (t.Key == kv.Key)
                    {
                        continue;
                    }
                    else
                    {
                        dic[kv.Key] = 1;
                        var node = new CardResult();
                        node.pattern = m_patternEnum;
                        node.normalCards.AddRange(t.Value);
                        node.normalCards.Add(kv.Value[0]);
                        result.Add(node);
                    }
                }
            }

            // The count covers the whole list, so entries the caller added before this call also
            // make the result true.
            return result.Count > 0;
        }
    }
}
