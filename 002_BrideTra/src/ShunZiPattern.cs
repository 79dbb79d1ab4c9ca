/*
 * Handles five-card straights. Check requires exactly five cards and defers to the base sequence
 * check. Sort orders cards by the sequence list and moves aces behind a king, and GreaterThan
 * compares the lowest card after sorting. MatchMaxWildCard fills one or two wild cards by trying
 * values the hand lacks, keeps each valid fill and writes the highest into the caller's result.
 */
using System.Collections.Generic;

namespace BrideTra
{
    internal class ShunZiPattern : CardPattern
    {
        public ShunZiPattern()
        {
            m_patternEnum = CardPatternEnum.ShunZi;
            m_cardCountRange = new int[] { 5, 5 };

            m_bigPatternList.AddRange(m_bombos);
        }

        public override bool Check(Player player, List<int> listCards)
        {
            if (listCards.Count < m_cardCountRange[0] ||
                listCards.Count > m_cardCountRange[1])
            {
                return false;
            }

            return CheckSeq(listCards, 5, 1);
        }

        public override void Sort(Table table, List<int> list)
        {
            CardComparer cc = new CardComparer(m_seqNumberList);
            list.Sort(cc);

            // When the sorted run starts with an ace and ends with a king, every ace is rotated to
            // the end so it plays high: [A,10,J,Q,K] becomes [10,J,Q,K,A].
            if (Card.ParseNumber(list[0]) == 1 && Card.ParseNumber(list[list.Count - 1]) == 13)
            {
                while (Card.ParseNumber(list[0]) == 1)
                {
                    int card = list[0];
                    list.RemoveAt(0);
                    list.Add(card);
                }
            }
        }

        public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
        {
            // Both lists are sorted in place, so callers see their lists reordered. After sorting,
            // the first card is the straight's lowest, so 10-J-Q-K-A (10) beats 9-10-J-Q-K (9).
            Sort(table, list1);
            Sort(table, list2);

            int number1 = Card.ParseNumber(list1[0]);
            int number2 = Card.ParseNumber(list2[0]);
            return number1 > number2;
        }

        public override List<CardResult> MatchMaxWildCard(Player player, CardResult result)
        {
            int totalCount = result.normalCards.Count + result.wildCards.Count;
            if (totalCount < m_cardCountRange[0] ||
                totalCount > m_cardCountRange[1])
            {
                return null;
            }
            // Only one or two wild cards are handled.
            if (IncludeKing(result.normalCards) || result.wildCards.Count < 1 || result.wildCards.Count > 2)
            {
                return null;
            }

            SortedList<int, int> numbers = CountCardNumber(result.normalCards);

            // 记录所有可能的牌: 手中没有的牌值, 由大到小
            List<int> allCardList = new List<int>();
            // Walks the sequence list from its end, so candidates come in reverse order; values
            // already in the hand and repeats are skipped.
            for (int i = m_seqNumberList.Count - 1; i >= 0; --i)
            {
                if (!numbers.ContainsKey(m_seqNumberList[i]) && !allCardList.Contains(m_seqNumberList[i]))
                {
                    allCardList.Add(m_seqNumberList[i]);
                }
            }

            // 配牌: 一张逢人配时第二层循环只走一次, 两张时取两个不同的牌值
            int color = Card.ParseColor(result.normalCards[0]);
            List<int> maxCards = null;
            List<CardResult> ret = new List<CardResult>();
            for (int i = 0; i < allCardList.Count; i++)
            {
                // With one wild card, j starts at the last index, so the inner loop runs once per
                // i and only allCardList[i] is used. With two wild cards, each value i is paired
                // with every later value.
                for (int j = (result.wildCards.Count == 1 ? allCardList.Count - 1 : i + 1); j < allCardList.Count; j++)
                {
                    List<int> cards = new List<int>(result.normalCards.ToArray());
                    List<int> singles = new List<int>();
                    singles.Add(Card.Combine(0, color, allCardList[i]));
                    if (result.wildCards.Count == 2) singles.Add(Card.Combine(0, color, allCardList[j]));
                    cards.AddRange(singles);
                    if (!Check(player, cards))
                    {
                        continue;
                    }

                    CardResult cr = result.Clone();
                    cr.pattern = m_patternEnum;
                    cr.replaceCards = singles;
                    ret.Add(cr);

                    // Every valid fill goes into ret, but only a fill that beats the best so far
                    // overwrites result's pattern and replacements; e.g. for 4-5-6-7 plus one wild
                    // card, if Check accepts both 8 and 3, result is left holding 8.
                    if (maxCards == null || GreaterThan(player.GetTable(), cards, maxCards))
                    {
                        maxCards = cards;
                        result.pattern = m_patternEnum;
                        result.replaceCards.Clear();
                        result.replaceCards.AddRange(singles);
                    }
                }
            }

            return ret;
        }

        public override bool Search(Player player, List<CardResult> result)
        {
            bool flag = SearchSeq(5, 1, player, result);
            // Sets the pattern on every entry in result, including any entries the caller passed
            // in.
            foreach (var r in result)
            {
                r.pattern = m_patternEnum;
            }
            return flag;
        }
    }
}
