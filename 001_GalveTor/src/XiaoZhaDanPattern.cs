/*
 * Small-bomb rules: four or five cards of one number, with no kings, beaten only by the three
 * bigger bomb kinds. Played cards are validated and ranked by size first and then by Benchmark
 * position. Wild cards become copies of the bomb's card. The hand search proposes every bomb
 * length each number bucket can supply.
 */
using System.Collections.Generic;

namespace GalveTor
{
    class XiaoZhaDanPattern : CardPattern
    {
        public XiaoZhaDanPattern()
        {
            m_patternEnum = CardPatternEnum.XiaoZhaDan;
            m_cardCountRange = new int[] { 4, 5 };

            CardPatternEnum[] lst = new CardPatternEnum[] { 
                CardPatternEnum.TongHuaShun, CardPatternEnum.DaZhaDan, CardPatternEnum.WangZha };
            m_bigPatternList.AddRange(lst);
        }

        public override bool Check(Player player, List<int> listCards)
        {
            if (listCards.Count < m_cardCountRange[0] ||
                listCards.Count > m_cardCountRange[1])
            {
                return false;
            }

            // 小王和大王不与炸弹匹配
            if (IncludeKing(listCards))
            {
                return false;
            }

            // Every card is compared with the first card's number, and any mismatch rejects the
            // set, e.g. 7,7,7,8 fails.
            int lastNumber = Card.ParseNumber(listCards[0]);
            foreach (int card in listCards)
            {
                int number = Card.ParseNumber(card);
                if (lastNumber != number)
                {
                    return false;
                }
            }
            return true;
        }

        public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
        {
            // 不管什么样的炸弹，先看个数，个数大的大
            if (list1.Count > list2.Count)
            {
                return true;
            }
            if (list1.Count < list2.Count)
            {
                return false;
            }

            // 个数相同，看点数大小
            List<int> benchmark = table.Benchmark;
            // Equal sizes compare by the Benchmark index of the first card only, which relies on
            // Check having made all cards one number; with a Benchmark ordered 3…K, A, 2, four 2s
            // beat four Aces.
            int index1 = benchmark.IndexOf(Card.ParseNumber(list1[0]));
            int index2 = benchmark.IndexOf(Card.ParseNumber(list2[0]));
            return index1 > index2;
        }

        public override bool MatchMaxWildCard(Player player, CardResult result)
        {
            int totalCount = result.normalCards.Count + result.wildCards.Count;
            if (totalCount < m_cardCountRange[0] ||
                totalCount > m_cardCountRange[1])
            {
                return false;
            }

            // 小王和大王不与炸弹匹配
            if (IncludeKing(result.normalCards))
            {
                return false;
            }

            // If the normal cards hold more than one number, no fill can make a bomb. With exactly
            // one, each wild card is recorded as a copy of the first normal card, e.g. 9,9,9 plus
            // one wild adds one 9.
            SortedList<int, int> numbers = CountCardNumber(result.normalCards);
            if (numbers.Count > 1)
            {
                // 不匹配
                return false;
            }

            for (int i = 0; i < result.wildCards.Count; ++i)
            {
                result.replaceCards.Add(result.normalCards[0]);
            }
            return true;
        }

        public override bool Search(Player player, List<CardResult> result)
        {
            // 按张数查找所有可能的炸弹
            for (int card_num = m_cardCountRange[0]; card_num <= m_cardCountRange[1]; ++card_num)
            {
                // Each bucket is tried once per length, so five 7s give two results: the first
                // four 7s and all five. The return value also counts entries the caller already
                // had in result.
                foreach (var pair in player.Cards)
                {
                    if (pair.Value.Count >= card_num)
                    {
                        CardResult node = new CardResult();
                        node.pattern = m_patternEnum;
                        node.normalCards.AddRange(pair.Value.GetRange(0, card_num));
                        result.Add(node);
                    }
                }
            }
            return result.Count > 0;
        }
    }
}
