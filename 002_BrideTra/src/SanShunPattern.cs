/*
 * Two consecutive triples (six cards) form this pattern, beaten by the registered bombs. Sort
 * treats A as high only when K is present, and GreaterThan compares the lowest number after that
 * sort. Wild cards are resolved by topping each of two numbers up to three and asking Check.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrideTra
{
    internal class SanShunPattern : CardPattern
    {
        public SanShunPattern()
        {
            m_patternEnum = CardPatternEnum.SanShun;
            m_cardCountRange = new int[] { 6, 6 };

            m_bigPatternList.AddRange(m_bombos);
        }

        public override bool Check(Player player, List<int> listCards)
        {
            if (listCards.Count < m_cardCountRange[0] ||
                listCards.Count > m_cardCountRange[1])
            {
                return false;
            }

            // Two numbers, three cards each, adjacent in the A…K…A sequence, e.g. 888999 or
            // KKKAAA.
            return CheckSeq(listCards, 6, 3);
        }

        public override void Sort(Table table, List<int> list)
        {
            CardComparer cc = new CardComparer(m_seqNumberList);
            // IndexOf returns the first position, so A sorts as lowest before the rotation below.
            list.Sort(cc);

            // A sequence holding both A and K treats A as high, so the aces rotate from the front
            // to the back and the lowest real card leads.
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
            // Both lists are reordered in place. KKKAAA then leads with 13 and beats QQQKKK (12),
            // while AAA222 leads with 1 and ranks lowest.
            Sort(table, list1);
            Sort(table, list2);

            // After Sort, position 0 is the lowest rank of the sequence.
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

            if (IncludeKing(result.normalCards))
            {
                return null;
            }

            Sort(player.GetTable(), result.normalCards);
            SortedList<int, int> numberCount = CountCardNumber(result.normalCards);
            // The normal cards must hold exactly two numbers; e.g. 7,7,8 with three wilds gets
            // replacements 7,8,8.
            if (numberCount.Count != 2)
            {
                return null;
            }

            // 配牌: 每个牌值补足3张, 连续与否由 Check 判断
            int color = Card.ParseColor(result.normalCards[0]);
            List<int> replaceCards = new List<int>();
            foreach (KeyValuePair<int, int> pair in numberCount)
            {
                for (int leftCount = 3 - pair.Value; leftCount > 0; --leftCount)
                {
                    replaceCards.Add(Card.Combine(0, color, pair.Key));
                }
            }

            List<CardResult> ret = new List<CardResult>();
            // The fill must use every wild card exactly, e.g. 7,7,7,8 with two wilds needs 8,8;
            // failing here returns an empty list rather than null.
            if (replaceCards.Count == result.wildCards.Count && Check(player, result.normalCards.Concat(replaceCards).ToList()))
            {
                result.replaceCards = replaceCards;
                result.pattern = m_patternEnum;
                ret.Add(result.Clone());
            }
            return ret;
        }

        public override bool Search(Player player, List<CardResult> result)
        {
            bool flag = SearchSeq(2, 3, player, result);
            // Every entry in result is tagged, including any the caller passed in.
            foreach (var r in result)
            {
                r.pattern = m_patternEnum;
            }
            return flag;
        }
    }
}
