/*
 * Handles bombs of four or five cards of one number, with jokers excluded. Check and
 * MatchMaxWildCard require a single distinct number among the normal cards. GreaterThan ranks by
 * card count first, then by benchmark position. MatchMaxWildCard copies the normal card into each
 * wild slot, and Search gathers candidates for both counts. DaZhaDan and WangZha are added as
 * patterns that beat this one.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrideTra
{
    internal class XiaoZhaDanPattern : CardPattern
    {
        public XiaoZhaDanPattern()
        {
            m_patternEnum = CardPatternEnum.XiaoZhaDan;
            m_cardCountRange = new int[] { 4, 5 };

            m_bigPatternList.Add(CardPatternEnum.DaZhaDan);
            m_bigPatternList.Add(CardPatternEnum.WangZha);
        }

        public override bool Check(Player player, List<int> listCards)
        {
            // 小王和大王不与炸弹匹配
            if (listCards.Count < m_cardCountRange[0] ||
                listCards.Count > m_cardCountRange[1] || IncludeKing(listCards))
            {
                return false;
            }

            return CountCardNumber(listCards).Count == 1;
        }

        public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
        {
            // 不管什么样的炸弹，先看个数，个数大的大
            if (list1.Count != list2.Count)
            {
                // Card count decides first, so any five-card bomb beats any four-card one,
                // whatever the number.
                return list1.Count > list2.Count;
            }

            // 个数相同，看点数大小
            List<int> benchmark = table.Benchmark;
            // Equal counts compare the first card's benchmark index; a number missing from the
            // benchmark gets -1.
            int index1 = benchmark.IndexOf(Card.ParseNumber(list1[0]));
            int index2 = benchmark.IndexOf(Card.ParseNumber(list2[0]));
            return index1 > index2;
        }

        public override List<CardResult> MatchMaxWildCard(Player player, CardResult result)
        {
            int totalCount = result.normalCards.Count + result.wildCards.Count;
            // 小王和大王不与炸弹匹配, 普通牌只能有一种牌值
            if (totalCount < m_cardCountRange[0] ||
                totalCount > m_cardCountRange[1] || IncludeKing(result.normalCards) ||
                CountCardNumber(result.normalCards).Count != 1)
            {
                return null;
            }

            // The caller's result is changed in place and its old replacements dropped before a
            // copy is returned; e.g. three eights plus two wild cards get two replacements equal
            // to the first eight's code.
            result.replaceCards.Clear();
            for (int i = 0; i < result.wildCards.Count; ++i)
            {
                result.replaceCards.Add(result.normalCards[0]);
            }
            result.pattern = m_patternEnum;
            return new List<CardResult> { result.Clone() };
        }

        public override bool Search(Player player, List<CardResult> result)
        {
            List<int> wildCards = player.GetAllWildCard();

            // 按张数查找所有可能的炸弹
            for (int card_num = m_cardCountRange[0]; card_num <= m_cardCountRange[1]; ++card_num)
            {
                // Runs once with 4 and once with 5 over all numbers, so results of both sizes end
                // up in the same list.
                Dictionary<int, CardResult> resultDic = player.GetCardsForSearch(m_allNumberList.ToArray(), card_num, true, false);
                foreach (var pair in resultDic)
                {
                    pair.Value.pattern = m_patternEnum;
                    player.CorrectWildCard(wildCards, pair.Value.wildCards);
                    result.Add(pair.Value);
                }
            }
            return result.Count > 0;
        }
    }
}
