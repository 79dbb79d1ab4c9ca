/*
 * Defines three play patterns and the registry that classifies a hand. Each pattern fixes the card
 * counts it accepts, validates cards with Check, ranks two plays of its own kind with GreaterThan
 * and lists candidate plays from a player's hand with Search. CardPatternManager.Init registers
 * the patterns once, indexed both by pattern and by card count. MatchMaxWildCard then uses the
 * count index to try each pattern that accepts that many cards, and keeps the first match that
 * beats the target play.
 */
using System.Collections.Generic;

namespace WaKengBaoJiPelmenix
{
    internal class SanShunPattern : CardPattern
    {
        public SanShunPattern()
        {
            m_patternEnum = CardPatternEnum.SanShun;
            // Accepts exactly six cards; Check rejects any other count before the sequence test.
            m_cardCountRange = new int[] { 6, 6 };

            // The patterns in the base class's m_bombos list are recorded as beating this one,
            // which Table.GreaterThan consults when the two patterns differ.
            m_bigPatternList.AddRange(m_bombos);
        }

        public override bool Check(Player player, List<int> listCards)
        {
            if (listCards.Count < m_cardCountRange[0] ||
                listCards.Count > m_cardCountRange[1])
            {
                return false;
            }

            return CheckSeq(listCards, 6, 3);
        }

        public override void Sort(Table table, List<int> list)
        {
            // A follows K in the sequence, so the lowest card of the run leads.
            CardComparer cc = new CardComparer(m_seqNumberList);
            list.Sort(cc);
        }

        public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
        {
            // Both lists are sorted in place, so the caller's card order changes. The play whose
            // first card has the higher number wins, and equal numbers give false.
            Sort(table, list1);
            Sort(table, list2);

            int number1 = Card.ParseNumber(list1[0]);
            int number2 = Card.ParseNumber(list2[0]);
            return number1 > number2;
        }

        public override bool Search(Player player, List<CardResult> result)
        {
            bool flag = SearchSeq(2, 3, player, result);
            if (flag)
            {
                // Every entry in result is tagged, including any that were there before this call.
                foreach (var r in result)
                {
                    r.pattern = m_patternEnum;
                }
            }
            return flag;
        }
    }

    internal class ShunZiPattern : CardPattern
    {
        public ShunZiPattern()
        {
            m_patternEnum = CardPatternEnum.ShunZi;
            m_cardCountRange = new int[] { 5, 5 };

            // As with the six-card run, the bomb patterns are listed as beating this one.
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
        }

        public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
        {
            Sort(table, list1);
            Sort(table, list2);

            int number1 = Card.ParseNumber(list1[0]);
            int number2 = Card.ParseNumber(list2[0]);
            return number1 > number2;
        }

        public override bool Search(Player player, List<CardResult> result)
        {
            bool flag = SearchSeq(5, 1, player, result);
            if (flag)
            {
                foreach (var r in result)
                {
                    r.pattern = m_patternEnum;
                }
            }
            return flag;
        }
    }

    internal class XiaoZhaDanPattern : CardPattern
    {
        public XiaoZhaDanPattern()
        {
            m_patternEnum = CardPatternEnum.XiaoZhaDan;
            // One deck: exactly four cards of one number, and no registered pattern beats it.
            m_cardCountRange = new int[] { 4, 4 };
        }

        public override bool Check(Player player, List<int> listCards)
        {
            if (listCards.Count < m_cardCountRange[0] ||
                listCards.Count > m_cardCountRange[1])
            {
                return false;
            }

            // The four cards pass only if all share the first card's number, whatever their
            // colors.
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
            // 看点数大小
            List<int> benchmark = table.Benchmark;
            // Rank follows position in the table's benchmark list, not the raw number; a number
            // missing from the list gets -1 and loses to any number that is present.
            int index1 = benchmark.IndexOf(Card.ParseNumber(list1[0]));
            int index2 = benchmark.IndexOf(Card.ParseNumber(list2[0]));
            return index1 > index2;
        }

        public override bool Search(Player player, List<CardResult> result)
        {
            // The hand's wild cards are fetched once and passed to CorrectWildCard for each bomb
            // found.
            List<int> wildCards = player.GetAllWildCard();

            // 查找所有的炸弹, 只有1到13
            Dictionary<int, CardResult> resultDic = player.GetCardsForSearch(new int[] { 1,2,3,4,5,6,7,8,9,10,11,12,13 }, m_cardCountRange[0], true, false);
            foreach (var pair in resultDic)
            {
                pair.Value.pattern = m_patternEnum;
                player.CorrectWildCard(wildCards, pair.Value.wildCards);
                result.Add(pair.Value);
            }
            // This is also true when result held entries before the call.
            return result.Count > 0;
        }
    }

    internal class CardPatternManager : InstanceClass<CardPatternManager>
    {
        private Dictionary<int, List<CardPattern>> m_countMap = new Dictionary<int, List<CardPattern>>();
        private Dictionary<CardPatternEnum, CardPattern> m_patternMap = new Dictionary<CardPatternEnum, CardPattern>();

        public void Init()
        {
            // Registration happens only while the map is empty, so repeated Init calls add
            // nothing, and Dictionary.Add never meets a duplicate pattern.
            if (m_patternMap.Count == 0)
            {
                Add(new DanPaiPattern());
                Add(new DuiZiPattern());
                Add(new LianDuiPattern());
                Add(new SanTongZhangPattern());
                Add(new SanShunPattern());
                Add(new ShunZiPattern());
                Add(new XiaoZhaDanPattern());
            }
        }

        public void Add(CardPattern pattern)
        {
            m_patternMap.Add(pattern.Pattern, pattern);
            // The pattern is filed under every count in its range, e.g. XiaoZhaDan under 4 only,
            // and the list is re-sorted with PatternComparer after each insertion.
            for (int i = pattern.CountRange[0]; i <= pattern.CountRange[1]; ++i)
            {
                List<CardPattern> list;
                if (!m_countMap.TryGetValue(i, out list))
                {
                    list = new List<CardPattern>();
                    m_countMap.Add(i, list);
                }
                list.Add(pattern);
                list.Sort(new CardPattern.PatternComparer());
            }
        }

        public CardPattern GetCardPattern(CardPatternEnum em)
        {
            CardPattern pattern;
            m_patternMap.TryGetValue(em, out pattern);
            return pattern;
        }

        public bool MatchMaxWildCard(Player player, CardResult result, CardResult target)
        {
            // 已经确定了类型，就不用遍历了
            if (result.pattern != CardPatternEnum.None)
            {
                // A fixed pattern only has its wild cards matched; the target play is not
                // consulted on this path.
                CardPattern pattern = m_patternMap[result.pattern];
                bool flag = pattern.MatchMaxWildCard(player, result);
                return flag;
            }

            CardResult cur = result.Clone();
            List<CardPattern> list;
            // Candidates are chosen by the total of normal and wild cards; a count that no pattern
            // accepts ends the search with false.
            if (!m_countMap.TryGetValue(cur.normalCards.Count + cur.wildCards.Count, out list))
            {
                return false;
            }
            Table tb = player.GetTable();

            for (int i = 0; i < list.Count; ++i)
            {
                // Walks the sorted list from its last entry backward.
                int index = list.Count - i - 1;
                // With wild cards present the pattern may match through them; if there are none,
                // or that match fails, Check sees only the normal cards.
                if ((cur.wildCards.Count != 0 && list[index].MatchMaxWildCard(player, cur)) ||
                    list[index].Check(player, cur.normalCards))
                {
                    cur.pattern = list[index].Pattern;
                    // 大于原来的牌或没有原来的牌
                    if (null == target || tb.GreaterThan(cur, target))
                    {
                        // Only the pattern and replaceCards are copied back to result, and only on
                        // success.
                        result.pattern = cur.pattern;
                        result.replaceCards.Clear();
                        result.replaceCards.AddRange(cur.replaceCards);
                        return true;
                    }
                    else
                    {
                        // 匹配了，但是小于原牌，换下一个
                        cur.replaceCards.Clear();
                        // Resetting cur lets the next pattern down the list start clean.
                        cur.pattern = CardPatternEnum.None;
                    }
                }
            }
            // No pattern both matched and beat the target.
            return false;
        }
    }
}
