using System.Collections.Generic;
using System.Linq;

namespace GuanDanPelmenix
{
    /// <summary>
    /// A five-card hand made of three cards of one number plus two of another.
    /// </summary>
    internal class SanDaiErPattern : CardPattern
    {
        public SanDaiErPattern()
        {
            m_patternEnum = CardPatternEnum.SanDaiEr;
            m_cardCountRange = new int[] { 5, 5 };

            m_bigPatternList.AddRange(m_bombos);
        }

        /// <summary>
        /// Counts cards per number. Five cards with exactly two numbers, each appearing two or
        /// three times, can only split as three plus two. For 7,7,7,9,9 the counts are {7:3, 9:2}
        /// and it passes; 7,7,7,7,9 gives {7:4, 9:1} and fails.
        /// </summary>
        public override bool Check(Player player, List<int> listCards)
        {
            if (listCards.Count < m_cardCountRange[0] ||
                listCards.Count > m_cardCountRange[1])
            {
                return false;
            }

            Dictionary<int, int> dic = new Dictionary<int, int>();
            foreach (int card in listCards)
            {
                int number = Card.ParseNumber(card);
                if (!dic.ContainsKey(number))
                {
                    dic.Add(number, 1);
                }
                else
                {
                    ++dic[number];
                }
            }

            if (dic.Count != 2)
            {
                return false;
            }
            foreach (KeyValuePair<int, int> pair in dic)
            {
                if (pair.Value != 2 && pair.Value != 3)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// After base.Sort, if positions 1 and 2 hold different numbers, the first two cards are
        /// taken as the pair and rotated to the end so the triple leads, e.g. 9,9,7,7,7 becomes
        /// 7,7,7,9,9. When the triple already leads, positions 1 and 2 match and nothing moves.
        /// </summary>
        public override void Sort(Table table, List<int> list)
        {
            base.Sort(table, list);

            // 把3张排在前面
            int maxnumber = Card.ParseNumber(list[0]);
            int number2 = Card.ParseNumber(list[1]);
            int number3 = Card.ParseNumber(list[2]);
            if (number2 != number3)
            {
                for (int i = 0; i < 2; ++i)
                {
                    int card = list[0];
                    list.RemoveAt(0);
                    list.Add(card);
                }
            }
        }

        /// <summary>
        /// Sorts both lists in place, then compares only the triple's position in table.Benchmark;
        /// the pair plays no part. After Sort, list2[1] lies inside the triple just as list1[0]
        /// does, so both sides read the triple's number. A number absent from Benchmark gets index
        /// -1 and loses to any listed one.
        /// </summary>
        public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
        {
            Sort(table, list1);
            Sort(table, list2);

            List<int> benchmark = table.Benchmark;
            int index1 = benchmark.IndexOf(Card.ParseNumber(list1[0]));
            int index2 = benchmark.IndexOf(Card.ParseNumber(list2[1]));
            return index1 > index2;
        }

        public override bool MatchMaxWildCard(Player player, CardResult result)
        {
            if (result.normalCards.Count + result.wildCards.Count < m_cardCountRange[0] ||
                result.normalCards.Count + result.wildCards.Count > m_cardCountRange[1])
            {
                return false;
            }

            SortedList<int, int> numberCount = CountCardNumber(result.normalCards);
            if (numberCount.Count != 2)
            {
                return false;
            }

            // 如果同时有大小王，不匹配
            if (numberCount.ContainsKey(14) && numberCount.ContainsKey(15))
            {
                return false;
            }

            // 配牌
            int color = Card.ParseColor(result.normalCards[0]);
            int[] bigKing = new int[] { 14, 15 };
            foreach (int n in bigKing)
            {
                if (numberCount.ContainsKey(n))
                {
                    if (numberCount[n] != 2)
                    {
                        return false;
                    }

                    // 找出另一个数字，用百搭牌补成3张
                    int anotherNum = numberCount.Keys.Sum() - n;
                    foreach (int wildCard in result.wildCards)
                    {
                        result.replaceCards.Add(Card.Combine(0, color, anotherNum));
                    }
                    return true;
                }
            }

            if (result.wildCards.Count == 1)
            {
                List<int> maxcards = null;
                foreach (KeyValuePair<int, int> pair in numberCount)
                {
                    List<int> cards = new List<int>();
                    cards.AddRange(result.normalCards);
                    int card = Card.Combine(0, color, pair.Key);
                    cards.Add(card);
                    if (Check(player, cards))
                    {
                        if (null == maxcards || GreaterThan(player.GetTable(), cards, maxcards))
                        {
                            maxcards = cards;
                            result.replaceCards.Clear();
                            result.replaceCards.Add(card);
                        }
                    }
                }
            }
            else if (result.wildCards.Count == 2)
            {
                // With two wild cards, every ordered pair of present numbers is tried, including
                // one number twice. For normals 6,6,8: (6,8) gives 6,6,6,8,8, (8,8) gives
                // 8,8,8,6,6, and (6,6) gives four 6s and fails Check. The higher triple is kept.
                List<int> maxcards = null;
                foreach (KeyValuePair<int, int> pair1 in numberCount)
                {
                    foreach (KeyValuePair<int, int> pair2 in numberCount)
                    {
                        List<int> cards = new List<int>();
                        cards.AddRange(result.normalCards);
                        int card1 = Card.Combine(0, color, pair1.Key);
                        int card2 = Card.Combine(0, color, pair2.Key);
                        cards.Add(card1);
                        cards.Add(card2);
                        if (Check(player, cards))
                        {
                            if (null == maxcards || GreaterThan(player.GetTable(), cards, maxcards))
                            {
                                maxcards = cards;
                                result.replaceCards.Clear();
                                result.replaceCards.Add(card1);
                                result.replaceCards.Add(card2);
                            }
                        }
                    }
                }
            }

            return result.replaceCards.Count != 0;
        }

        /// <summary>
        /// Combines every triple candidate with every pair candidate under a different key and adds
        /// one CardResult per combination whose wild use fits what the player holds. Returns true
        /// whenever result is non-empty, counting entries it held before the call.
        /// </summary>
        public override bool Search(Player player, List<CardResult> result)
        {
            int[] allDistinctNumberList = player.Cards.Keys.ToArray();

            // 获取所有可能的3张牌
            Dictionary<int, CardResult> dic3 = player.GetCardsForSearch(allDistinctNumberList, 3, true, true);
            // 获取所有可能的2张牌
            Dictionary<int, CardResult> dic2 = player.GetCardsForSearch(allDistinctNumberList, 2, true, true);
            int wildCard = player.GetTable().WildCard;
            List<int> cards = player.GetAllWildCard();
            int max = cards.Count;
            CardResult searchResult;
            foreach (var pair3 in dic3)
            {
                foreach (var pair2 in dic2)
                {
                    if (pair3.Key == pair2.Key)
                    {
                        continue;
                    }

                    // Counts the wild cards the combination consumes: normal cards equal to the
                    // table's wild card, plus the wildCards of both halves. The triple and the
                    // pair are looked up independently, so together they can ask for more wild
                    // cards than the player has, e.g. two each when only two exist; such
                    // combinations are skipped.
                    int count = 0;
                    foreach (int wild in pair3.Value.normalCards)
                    {
                        int card = wild;
                        if (Card.Equals(wildCard, card))
                        {
                            ++count;
                        }
                    }
                    foreach (int wild in pair2.Value.normalCards)
                    {
                        int card = wild;
                        if (Card.Equals(wildCard, card))
                        {
                            ++count;
                        }
                    }

                    count += pair3.Value.wildCards.Count;
                    count += pair2.Value.wildCards.Count;
                    if (count > max)
                    {
                        continue;
                    }

                    searchResult = new CardResult();
                    searchResult.pattern = m_patternEnum;
                    searchResult.normalCards.AddRange(pair3.Value.normalCards);
                    searchResult.normalCards.AddRange(pair2.Value.normalCards);
                    searchResult.wildCards.AddRange(pair3.Value.wildCards);
                    searchResult.wildCards.AddRange(pair2.Value.wildCards);
                    searchResult.replaceCards.AddRange(pair3.Value.replaceCards);
                    searchResult.replaceCards.AddRange(pair2.Value.replaceCards);
                    // The combined wild list may reuse the same physical wild card for both triple
                    // and pair; CorrectWildCard reassigns them from the wild cards not held here
                    // as plain cards.
                    player.CorrectWildCard(cards.FindAll(w => !searchResult.normalCards.Contains(w)), searchResult.wildCards);
                    result.Add(searchResult);
                }
            }

            return result.Count > 0;
        }
    }

    /// <summary>
    /// Six cards that CheckSeq accepts as a run in groups of three; wild filling treats them as two
    /// triples of neighbouring numbers.
    /// </summary>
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

            return CheckSeq(listCards, 6, 3);
        }

        /// <summary>
        /// Sorts by m_seqNumberList order. When the sorted list starts with number 1 and ends with
        /// 13, every 1 is rotated to the back so the run reads with 1 after 13, e.g. 1,1,1,13,13,13
        /// becomes 13,13,13,1,1,1.
        /// </summary>
        public override void Sort(Table table, List<int> list)
        {
            CardComparer cc = new CardComparer(m_seqNumberList);
            list.Sort(cc);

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

        /// <summary>
        /// Sorts both lists in place and compares the raw number of the first card, not a Benchmark
        /// position. After the rotation in Sort, a 13-and-1 run is led by 13 and so outranks runs
        /// led by smaller numbers.
        /// </summary>
        public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
        {
            Sort(table, list1);
            Sort(table, list2);

            int number1 = Card.ParseNumber(list1[0]);
            int number2 = Card.ParseNumber(list2[0]);
            return number1 > number2;
        }

        public override bool MatchMaxWildCard(Player player, CardResult result)
        {
            int totalCount = result.normalCards.Count + result.wildCards.Count;
            if (totalCount < m_cardCountRange[0] ||
                totalCount > m_cardCountRange[1])
            {
                return false;
            }

            if (IncludeKing(result.normalCards))
            {
                return false;
            }

            Sort(player.GetTable(), result.normalCards);
            SortedList<int, int> numberCount = CountCardNumber(result.normalCards);
            if (numberCount.Count != 2)
            {
                return false;
            }

            // 如果不是A和K，两个数字必须连续，否则不匹配
            List<int> numberList = numberCount.Keys.ToList();
            // The pair 1 and 13 skips the adjacency test; any other two numbers must sit exactly
            // one apart in m_seqNumberList.
            if (!numberCount.ContainsKey(1) || !numberCount.ContainsKey(13))
            {
                int[] indexs = new int[] { m_seqNumberList.IndexOf(numberList[0]), m_seqNumberList.IndexOf(numberList[1]) };
                int distance = System.Math.Abs(indexs[0] - indexs[1]);
                if (distance != 1)
                {
                    return false;
                }
            }


            // 配牌
            Dictionary<int, int> numberTo3List = new Dictionary<int, int>();  // 记录变为3张牌的map
            foreach (KeyValuePair<int, int> pair in numberCount)
            {
                if (pair.Value > 3)
                {
                    return false;
                }
                if (pair.Value < 3)
                {
                    numberTo3List.Add(pair.Key, pair.Value);
                }
            }
            int color = Card.ParseColor(result.normalCards[0]);
            foreach (KeyValuePair<int, int> pair in numberTo3List)
            {
                int leftCount = 3 - pair.Value;
                if (leftCount > result.wildCards.Count)
                {
                    // 不匹配
                    return false;
                }
                for (; leftCount > 0; --leftCount)
                {
                    result.replaceCards.Add(Card.Combine(0, color, pair.Key));
                }
            }
            return true;
        }

        /// <summary>
        /// After SearchSeq succeeds, every entry of result is relabelled with this pattern,
        /// including any entries the list held before the call.
        /// </summary>
        public override bool Search(Player player, List<CardResult> result)
        {
            bool flag = SearchSeq(2, 3, player, result);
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

    /// <summary>
    /// Five cards that CheckSeq accepts as a run of single cards; Sort and GreaterThan behave as in
    /// SanShunPattern, including 1 ranking after 13.
    /// </summary>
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
            Sort(table, list1);
            Sort(table, list2);

            int number1 = Card.ParseNumber(list1[0]);
            int number2 = Card.ParseNumber(list2[0]);
            return number1 > number2;
        }

        public override bool MatchMaxWildCard(Player player, CardResult result)
        {
            int totalCount = result.normalCards.Count + result.wildCards.Count;
            if (totalCount < m_cardCountRange[0] ||
                totalCount > m_cardCountRange[1])
            {
                return false;
            }
            if (IncludeKing(result.normalCards))
            {
                return false;
            }

            SortedList<int, int> numbers = CountCardNumber(result.normalCards);

            // 记录所有可能的牌
            List<int> allCardList = new List<int>();
            // Candidates are the m_seqNumberList entries not already among the normal cards,
            // collected from the end of that list backwards.
            for (int i = m_seqNumberList.Count - 1; i >= 0; --i)
            {
                if (!numbers.ContainsKey(m_seqNumberList[i]))
                {
                    allCardList.Add(m_seqNumberList[i]);
                }
            }

            // 配牌
            int color = Card.ParseColor(result.normalCards[0]);
            List<int> maxCards = null;
            bool flag = false;
            if (result.wildCards.Count == 1)
            {
                foreach (int allNumber in allCardList)
                {
                    List<int> cards = new List<int>(result.normalCards.ToArray());
                    int single = Card.Combine(0, color, allNumber);
                    cards.Add(single);
                    if (!Check(player, cards))
                    {
                        continue;
                    }

                    if (maxCards == null || GreaterThan(player.GetTable(), cards, maxCards))
                    {
                        maxCards = cards;
                        result.replaceCards.Clear();
                        result.replaceCards.Add(single);
                    }
                    flag = true;
                }
            }
            else if (result.wildCards.Count == 2)
            {
                // Every ordered pair of distinct candidates is tried, so each set is seen twice in
                // swapped order; only a strictly greater set replaces the kept one.
                foreach (int allNumber1 in allCardList)
                {
                    foreach (int allNumber2 in allCardList)
                    {
                        if (allNumber1 == allNumber2)
                        {
                            continue;
                        }

                        List<int> cards = new List<int>(result.normalCards.ToArray());
                        int single1 = Card.Combine(0, color, allNumber1);
                        int single2 = Card.Combine(0, color, allNumber2);
                        cards.Add(single1);
                        cards.Add(single2);
                        if (!Check(player, cards))
                        {
                            continue;
                        }

                        if (maxCards == null || GreaterThan(player.GetTable(), cards, maxCards))
                        {
                            maxCards = cards;
                            result.replaceCards.Clear();
                            result.replaceCards.Add(single1);
                            result.replaceCards.Add(single2);
                        }
                        flag = true;
                    }
                }
            }
            else
            {
                return false;
            }

            // flag is true once any candidate passed Check, which is also when replaceCards was
            // refilled.
            return flag;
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

    /// <summary>
    /// A five-card run in one color; the inherited list of stronger patterns is cleared and holds
    /// only DaZhaDan and WangZha.
    /// </summary>
    internal class TongHuaShunPattern : ShunZiPattern
    {
        public TongHuaShunPattern()
        {
            m_patternEnum = CardPatternEnum.TongHuaShun;
            m_cardCountRange = new int[] { 5, 5 };

            m_bigPatternList.Clear();
            m_bigPatternList.AddRange(new CardPatternEnum[] {
                CardPatternEnum.DaZhaDan, CardPatternEnum.WangZha });
        }

        public override bool Check(Player player, List<int> listCards)
        {
            if (!base.Check(player, listCards))
            {
                return false;
            }

            return CheckTongHuaShun(player, listCards);
        }

        /// <summary>
        /// Compares every card's color with the first card's color; a list of zero or one card
        /// passes.
        /// </summary>
        public bool CheckTongHuaShun(Player player, List<int> listCards)
        {
            // 检查是否同花
            int wildCard = player.GetTable().WildCard;
            int colorLast = -1;
            foreach (int card in listCards)
            {
                int color = Card.ParseColor(card);
                if (colorLast == -1)
                {
                    colorLast = color;
                    continue;
                }
                if (colorLast != color)
                {
                    return false;
                }
            }
            return true;
        }

        public override bool MatchMaxWildCard(Player player, CardResult result)
        {
            // 先看看是不是同花顺
            int color = Card.ParseColor(result.normalCards[0]);
            foreach (int card in result.normalCards)
            {
                if (Card.ParseColor(card) != color)
                {
                    return false;
                }
            }

            return base.MatchMaxWildCard(player, result);
        }

        /// <summary>
        /// For each color 1 to 4 and each five-number window of m_seqNumberList, builds the run
        /// from held cards of that exact color and number. Gaps are filled from a fresh copy of the
        /// player's wild list for each window. A list of N numbers gives N-4 windows per color.
        /// </summary>
        public override bool Search(Player player, List<CardResult> result)
        {
            int wildCard = player.GetTable().WildCard;
            int wildNumber = Card.ParseNumber(wildCard);
            List<int> wildList = player.GetAllWildCard();
            int wildCount = wildList.Count;

            // 按花色逐个查找同花顺
            for (int color = 1; color <= 4; ++color)
            {
                for (int begin = 0; begin <= m_seqNumberList.Count - m_cardCountRange[0]; ++begin)
                {
                    bool flag = true;
                    
                    List<int> leftWildList = new List<int>();
                    leftWildList.AddRange(wildList);

                    CardResult searchResult = new CardResult();
                    searchResult.pattern = m_patternEnum;

                    int end = begin + m_cardCountRange[0];
                    for (int i = begin; i < end; ++i)
                    {
                        int card = Card.Combine(0, color, m_seqNumberList[i]);
                        List<int> singleCardList = player.GetCardList(card);
                        if ((singleCardList.Count == 0))
                        {
                            if (0 == wildCount || leftWildList.Count == 0)
                            {
                                flag = false;
                                break;
                            }
                            else
                            {
                                searchResult.wildCards.Add(leftWildList[0]);
                                searchResult.replaceCards.Add(card);
                                leftWildList.RemoveAt(0);
                            }
                        }
                        else
                        {
                            // When the held card is the table's wild card itself, one card is
                            // drawn from the pool and placed among normalCards, so it cannot also
                            // fill a gap in the same window. With the pool empty, the window
                            // fails.
                            if (Card.Equals(singleCardList[0], wildCard))
                            {
                                if (leftWildList.Count == 0)
                                {
                                    flag = false;
                                    break;
                                }

                                searchResult.normalCards.Add(leftWildList[0]);
                                leftWildList.RemoveAt(0);
                            }
                            else
                            {
                                searchResult.normalCards.Add(singleCardList[0]);
                            }
                        }
                    }

                    if (flag)
                    {
                        player.CorrectWildCard(wildList, searchResult.wildCards);
                        result.Add(searchResult);
                    }
                }
            }

            return result.Count > 0;
        }
    }

    /// <summary>
    /// Four or five cards of one number with no king. TongHuaShun, DaZhaDan and WangZha are
    /// appended to the patterns that beat it.
    /// </summary>
    internal class XiaoZhaDanPattern : CardPattern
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

        /// <summary>
        /// Card count decides first, so five cards of a low number beat four of a high one. Equal
        /// counts compare the Benchmark position of the first card, which stands for all cards
        /// since they share one number. DaZhaDan inherits this rule for six to ten cards.
        /// </summary>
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

        /// <summary>
        /// Calls GetCardsForSearch once per size from the low to the high end of m_cardCountRange,
        /// then labels and wild-corrects each result. DaZhaDan reuses this with its six-to-ten
        /// range.
        /// </summary>
        public override bool Search(Player player, List<CardResult> result)
        {
            List<int> wildCards = player.GetAllWildCard();

            // 按张数查找所有可能的炸弹
            for (int card_num = m_cardCountRange[0]; card_num <= m_cardCountRange[1]; ++card_num)
            {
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

    /// <summary>
    /// Same rules as XiaoZhaDanPattern over six to ten cards, because the range is reassigned after
    /// the base constructor; only WangZha is listed above it.
    /// </summary>
    internal class DaZhaDanPattern : XiaoZhaDanPattern
    {
        public DaZhaDanPattern()
        {
            m_patternEnum = CardPatternEnum.DaZhaDan;
            m_cardCountRange = new int[] { 6, 10 };

            CardPatternEnum[] lst = new CardPatternEnum[] { CardPatternEnum.WangZha };
            m_bigPatternList.Clear();
            m_bigPatternList.AddRange(lst);
        }
    }

    /// <summary>
    /// Exactly four cards of two fixed values; wild cards never complete it, and it wins every
    /// comparison made through its own GreaterThan.
    /// </summary>
    internal class WangZhaPattern : CardPattern
    {
        public WangZhaPattern()
        {
            m_patternEnum = CardPatternEnum.WangZha;
            m_cardCountRange = new int[] { 4, 4 };
        }

        /// <summary>
        /// Each of the four cards must match one of the two fixed values through Card.Equals.
        /// </summary>
        public override bool Check(Player player, List<int> listCards)
        {
            if (listCards.Count != 4)
            {
                return false;
            }

            foreach (int card in listCards)
            {
                if (!Card.Equals(card, 111) && !Card.Equals(card, 94))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true without looking at either list.
        /// </summary>
        public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
        {
            return true;
        }

        /// <summary>
        /// Always false, so the manager can only reach this pattern through Check on normal cards.
        /// </summary>
        public override bool MatchMaxWildCard(Player player, CardResult result)
        {
            return false;
        }

        /// <summary>
        /// Needs exactly two cards under number 14 and two under 15 in player.Cards, and adds at
        /// most one result holding all four.
        /// </summary>
        public override bool Search(Player player, List<CardResult> result)
        {
            // 检查是否有王炸
            if (player.Cards[14].Count == 2 && player.Cards[15].Count == 2)
            {
                CardResult res = new CardResult(); 
                res.pattern = m_patternEnum; 
                res.normalCards.AddRange(player.Cards[14]); 
                res.normalCards.AddRange(player.Cards[15]);
                result.Add(res);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Registry of pattern instances, reachable by enum and by every card count a pattern allows.
    /// </summary>
    internal class CardPatternManager : InstanceClass<CardPatternManager>
    {
        /// <summary>
        /// Maps each card count to the patterns whose range covers it, kept in PatternComparer
        /// order.
        /// </summary>
        private Dictionary<int, List<CardPattern>> m_countMap = new Dictionary<int, List<CardPattern>>();
        private Dictionary<CardPatternEnum, CardPattern> m_patternMap = new Dictionary<CardPatternEnum, CardPattern>();

        /// <summary>
        /// Registers the eleven patterns only while the enum map is empty, so repeat calls do
        /// nothing.
        /// </summary>
        public void Init()
        {
            if (m_patternMap.Count == 0)
            {
                Add(new DanPaiPattern());
                Add(new DuiZiPattern());
                Add(new LianDuiPattern());
                Add(new SanTongZhangPattern());
                Add(new SanDaiErPattern());
                Add(new SanShunPattern());
                Add(new ShunZiPattern());
                Add(new XiaoZhaDanPattern());
                Add(new TongHuaShunPattern());
                Add(new DaZhaDanPattern());
                Add(new WangZhaPattern());
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a second pattern with the same enum. The pattern is filed under
        /// each count in its range, e.g. XiaoZhaDan under 4 and 5 and DaZhaDan under 6 through 10,
        /// and each touched list is re-sorted after every insert.
        /// </summary>
        public void Add(CardPattern pattern)
        {
            m_patternMap.Add(pattern.Pattern, pattern);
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

        /// <summary>
        /// Returns null when no registered pattern covers n cards.
        /// </summary>
        public List<CardPattern> GetCardPatternList(int n)
        {
            List<CardPattern> list;
            m_countMap.TryGetValue(n, out list);
            return list;
        }

        /// <summary>
        /// Returns null for an enum that was never registered.
        /// </summary>
        public CardPattern GetCardPattern(CardPatternEnum em)
        {
            CardPattern pattern;
            m_patternMap.TryGetValue(em, out pattern);
            return pattern;
        }

        /// <summary>
        /// The integer is cast straight to the enum, so a value without a registered pattern also
        /// yields null.
        /// </summary>
        public CardPattern GetCardPattern(int index)
        {
            return GetCardPattern((CardPatternEnum)index);
        }

        public bool MatchMaxWildCard(Player player, CardResult result, CardResult target)
        {
            // 已经确定了类型，就不用遍历了
            if (result.pattern != CardPatternEnum.None)
            {
                CardPattern pattern = m_patternMap[result.pattern];
                bool flag = pattern.MatchMaxWildCard(player, result);
                return flag;
            }

            CardResult cur = result.Clone();
            List<CardPattern> list;
            // The list is chosen by total cards, normal plus wild; a size no pattern covers
            // returns false.
            if (!m_countMap.TryGetValue(cur.normalCards.Count + cur.wildCards.Count, out list))
            {
                return false;
            }
            Table tb = player.GetTable();

            for (int i = 0; i < list.Count; ++i)
            {
                // Walks the list from its end, so the pattern PatternComparer places last is tried
                // first and wins when several fit.
                int index = list.Count - i - 1;
                // With wild cards present, MatchMaxWildCard is tried first; if it fails, or there
                // are no wild cards, Check looks at normalCards alone.
                if ((cur.wildCards.Count != 0 && list[index].MatchMaxWildCard(player, cur)) ||
                    list[index].Check(player, cur.normalCards))
                {
                    cur.pattern = list[index].Pattern;
                    // 大于原来的牌或没有原来的牌
                    if (null == target || tb.GreaterThan(cur, target))
                    {
                        result.pattern = cur.pattern;
                        result.replaceCards.Clear();
                        result.replaceCards.AddRange(cur.replaceCards);
                        return true;
                    }
                    else
                    {
                        // 匹配了，但是小于原牌，换下一个
                        cur.replaceCards.Clear();
                        cur.pattern = CardPatternEnum.None;
                    }
                }
            }
            // Reached when no pattern fits, or when every fit loses to target.
            return false;
        }
    }
}
