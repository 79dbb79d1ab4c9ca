/*
 * Keeps one player's hand for a card game with a level card and wild cards, checks proposed plays
 * against it, and chooses plays for automatic turns. The hand is held twice: grouped by number in
 * m_dictCards, whose key layout Init sets up and the table's Benchmark copies, and as raw card
 * values in m_hashsetCards, which ownership checks use. Pattern checks, searches and bigger-play
 * lookups go through the CardPatternManager singleton, and Search results are cached per pattern
 * until Init, AddCards or RemoveCards changes the hand. The planning path is ParseForBestCards,
 * which calls DoPlanForCardPattern to rebuild the DuiZi, SanTongZhang, ShunZi and run tables and
 * then gives each card size one play; ChooseBestOut, ChooseBestOn, SuppressEnemy and SuppressAlly
 * all read that plan. SetTable must come before Init, because Init reads the table's level card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GuanDanPelmenix
{
    class Player
    {
                /// <summary>
                /// Maps each card number to the cards of that number held; after Init every number
                /// from 1 to 15 has a key, even with no cards. The setter swaps the whole map
                /// without touching HashSetCards, so a caller that replaces it has to keep the set
                /// matching.
                /// </summary>
                public Dictionary<int,List<int>> Cards
        {
            get { return m_dictCards; }
            set { m_dictCards =value; }
        }

        /// <summary>
        /// Holds each distinct card value in the hand; PlayCard and CheckExistCards test ownership
        /// against it and RemoveCards reports its size as the count left. Being a set, a value
        /// added twice is stored once here while the number's list keeps both entries.
        /// </summary>
        public HashSet<int> HashSetCards
        {
            get { return m_hashsetCards; }
        }

        public ulong Id
        {
            get { return m_id; }
            set { m_id = value; }
            
        }

        public void SetTable(Table e)
        {
            m_table = e;
        }

        public Table GetTable()
        {
            return m_table;
        }

        public int SeatId
        {
            get { return m_seatId; }
            set { m_seatId = value; }
        }

        public int Rank
        {
            get { return m_rank; }
            set { m_rank = value; }
        }

        public List<int> RankHistory
        {
            get { return m_rankHistory; }
            set { m_rankHistory = value; }
        }

        /// <summary>
        /// Resets the per-hand state and deals a new hand. The search cache is cleared and
        /// m_playOutPatterns is refilled with seven patterns, because SelectPlayOutCards removes
        /// from it every pattern whose search comes back empty.
        /// </summary>
        public void Init(List<int> cards)
        {
            m_searchResultList.Clear();
            m_lastSearchResultList = null;

            m_playOutPatterns.Clear();
            m_playOutPatterns.Add(CardPatternEnum.SanTongZhang);
            m_playOutPatterns.Add(CardPatternEnum.SanDaiEr);           
            m_playOutPatterns.Add(CardPatternEnum.ShunZi);
            m_playOutPatterns.Add(CardPatternEnum.LianDui);
            m_playOutPatterns.Add(CardPatternEnum.SanShun);
            m_playOutPatterns.Add(CardPatternEnum.DuiZi);
            m_playOutPatterns.Add(CardPatternEnum.DanPai);

            // Keys go in as 2 to 13 without the level card, then 1 unless it is the level card,
            // then the level card, then 14 and 15. With LevelCard 5 that gives
            // 2,3,4,6,...,13,1,5,14,15; with LevelCard 1 the loop adds 2 to 13 and the level-card
            // line adds 1, so no key is added twice.
            m_dictCards.Clear();
            for (int i = 2; i <= 13;++i )
            {
                if (i != m_table.LevelCard)
                {
                    m_dictCards.Add(i, new List<int>());
                }
            }

            if (m_table.LevelCard != 1)
            {
                m_dictCards.Add(1, new List<int>());
            }

            m_dictCards.Add(m_table.LevelCard, new List<int>());
            m_dictCards.Add(14, new List<int>());
            m_dictCards.Add(15, new List<int>());

            // Benchmark is filled only while it is empty, so the first Init that finds it empty
            // sets it from that key order and later calls leave it alone; ChooseBestOn ranks
            // four-card numbers by their index in it.
            if (m_table.Benchmark.Count == 0)
            {
                m_table.Benchmark.AddRange(m_dictCards.Keys);
            }

            // The keys must exist before this call; AddCards drops any card whose number has no
            // key.
            AddCards(cards);
        }

        /// <summary>
        /// Empties the hand, the number keys and the last-card list, the same work as Clear. With
        /// the keys gone, AddCards drops every card until Init lays the keys out again.
        /// </summary>
        public void NextRound()
        {
            m_dictCards.Clear();
            m_hashsetCards.Clear();
            m_lastCardList.Clear();
            
        }

        /// <summary>
        /// Returns a fresh list of the number keys in enumeration order; after Init this is the
        /// layout described there, and after NextRound or Clear it is empty.
        /// </summary>
        public List<int> GetBenchmark()
        {
            return m_dictCards.Keys.ToList();
        }

        /// <summary>
        /// Validates a proposed play without changing the hand: every normal and wild card must be
        /// owned, each wild card needs one replacement card, and the normal plus replacement cards
        /// must satisfy the named pattern. With no previous play, or an empty one, a valid pattern
        /// is enough; otherwise the table's GreaterThan must rank it above the previous play.
        /// Failures after the ownership checks are logged when a special logger is set.
        /// </summary>
        public bool PlayCard(CardResult result, CardSeq lastCardSeq)
        {
            if (!CheckExistCards(result.normalCards))
            {
                return false;
            }

            if (!CheckExistCards(result.wildCards))
            {
                return false;
            }

            // Example: two wild cards with only one replacement card fail here, before any pattern
            // lookup.
            if (result.wildCards.Count != result.replaceCards.Count)
            {
                return false;
            }


            // The sequence judged holds the normal cards followed by the replacement cards; the
            // wild cards themselves are left out, so the pattern sees the cards they take the
            // place of.
            CardSeq curCardSeq = new CardSeq();
            curCardSeq.pattern = result.pattern;
            curCardSeq.listCards.AddRange(result.normalCards);
            curCardSeq.listCards.AddRange(result.replaceCards);


            CardPattern pattern = InstanceClass<CardPatternManager>.Instance.GetCardPattern(result.pattern);
            if (pattern == null)
            {
                if (CommonApi.PrintSpecialLog != null)
                {
                    String log = String.Format("PlayCard failed, Player id:{0} SeatId:{1} has not pattern {2}", Id, SeatId, result.ToCardString());
                    CommonApi.PrintSpecialLog(CommonApi.LogLevel.Error, log);
                }
                return false;
            }


            if (!pattern.Check(this, curCardSeq.listCards))
            {
                if (CommonApi.PrintSpecialLog != null)
                {
                    String log = String.Format("PlayCard failed, Player id:{0} SeatId:{1} pattern {2} Check Failed", Id, SeatId, curCardSeq.ToCardString());
                    CommonApi.PrintSpecialLog(CommonApi.LogLevel.Error, log);
                }
                return false;
            }

            // A null or empty previous sequence means this player leads, so no comparison is made.
            if (lastCardSeq == null || lastCardSeq.listCards.Count == 0)
            {
                return true;
            }

            bool greater = m_table.GreaterThan(curCardSeq, lastCardSeq);

            if (greater)
            {
                return true;
            }
            else
            {
                if (CommonApi.PrintSpecialLog != null)
                {
                    String log = String.Format("PlayCard failed, Player id:{0} SeatId:{1} pattern {2} is not bigger than lastCardSeq {3}, level card is {4}", 
                        Id, SeatId, curCardSeq.ToCardString(), lastCardSeq.ToCardString(), m_table.LevelCard);
                    CommonApi.PrintSpecialLog(CommonApi.LogLevel.Error, log);
                }
            }

            return false;  
        }


        /// <summary>
        /// Tries every pattern registered for this card count and keeps scanning after a hit, so
        /// when several patterns accept the cards, the last one in the manager's list is the one
        /// written to pattern. The ref value stays unchanged when nothing matches or the manager
        /// has no list for that count.
        /// </summary>
        public bool MatchCardPattern(List<int> listCards, ref CardPatternEnum pattern)
        {
            List<CardPattern> listPattern = InstanceClass<CardPatternManager>.Instance.GetCardPatternList(listCards.Count);
            if (listPattern == null)
            {
                return false;
            }

            bool matched = false;
            foreach (CardPattern p in listPattern)
            {
                if (p.Check(this,listCards))
                {
                    pattern = p.Pattern;
                    matched = true;
                }
            }

            return matched;
        }

        /// <summary>
        /// Stops at the first card missing from the hand set and logs it in hex; an empty list
        /// returns true.
        /// </summary>
        public bool CheckExistCards(List<int> cards)
        {
            foreach (int c in cards)
            {
                if (!m_hashsetCards.Contains(c))
                {
                    if (CommonApi.PrintSpecialLog != null)
                    {
                        String log = String.Format("Player id:{0} SeatId:{1} has not card 0x{2:X}", Id, SeatId, c);
                        CommonApi.PrintSpecialLog(CommonApi.LogLevel.Error, log);
                    }
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Cached search results describe the old hand, so they are dropped before any card is
        /// added. Each card goes into its parsed number's list and into the set; a card whose
        /// number has no key is logged at debug level and skipped instead of raising.
        /// </summary>
        public void AddCards(List<int> cards)
        {
            m_searchResultList.Clear();
            m_lastSearchResultList = null;
            foreach (int card in cards)
            {
                int n = Card.ParseNumber(card);
                if (m_dictCards.ContainsKey(n))
                {
                    m_dictCards[n].Add(card);
                    m_hashsetCards.Add(card);
                }
                else
                {
                    if (CommonApi.PrintNormalLog != null)
                    {
                        String log = String.Format("Player id:{0} SeatId:{1} AddCards:{2:X}-{3} failed", Id, SeatId, card, CommonApi.GetCardDescribe(card));
                        CommonApi.PrintNormalLog(CommonApi.LogLevel.Debug, log);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the search cache, then removes each card from its number's list and from the set.
        /// A card whose number is a key but which is not held is passed over silently; only an
        /// unknown number is logged. The StringBuilder exists only when a normal logger is set, and
        /// every append sits behind the same check, so no text is built without a logger.
        /// </summary>
        public void RemoveCards(List<int> cards)
        {
            m_searchResultList.Clear();
            m_lastSearchResultList = null;
            StringBuilder sb = null; ;
            if (CommonApi.PrintNormalLog != null)
            {
                sb = new StringBuilder();
                sb.Append(String.Format("Player id:{0} SeatId:{1} Begin to RemoveCards: ", Id, SeatId));
            }

            foreach (int card in cards)
            {
                int c = card;
                int n = Card.ParseNumber(c);
                if (m_dictCards.ContainsKey(n))
                {
                    if (m_dictCards[n].Contains(c))
                    {
                        // List.Remove takes out one matching entry per call, so naming the same
                        // card twice removes two copies from the list, while the set entry goes on
                        // the first pass.
                        m_dictCards[n].Remove(c);
                        m_hashsetCards.Remove(c);
                        if (CommonApi.PrintNormalLog != null)
                        {
                            sb.Append(String.Format("{0} ", CommonApi.GetCardDescribe(c)));
                        }
                    }
                }
                else
                {
                    if (CommonApi.PrintNormalLog != null)
                    {
                        sb.Append(String.Format("\nPlayer id:{0} SeatId:{1} RemoveCards:{2:X}-{3} failed\n", Id, SeatId, c, CommonApi.GetCardDescribe(c)));
                    }
                }
            }

            if (CommonApi.PrintNormalLog != null)
            {
                sb.Append("\n");
                sb.Append(String.Format("Player id:{0} SeatId:{1} Left card count:{2} ", Id, SeatId, m_hashsetCards.Count));
                if (m_hashsetCards.Count > 0)
                {
                    sb.Append(String.Format("Left cards:\n"));
                    foreach (int c in m_hashsetCards)
                    {
                        sb.Append(String.Format("{0} ", CommonApi.GetCardDescribe(c)));
                    }
                }
 
                sb.Append("\n");
                CommonApi.PrintNormalLog(CommonApi.LogLevel.Debug, sb.ToString());
            }
        }

        /// <summary>
        /// Leaves no keys at all, so nothing can be added until Init runs again.
        /// </summary>
        public void Clear()
        {
            m_dictCards.Clear();
            m_hashsetCards.Clear();
            m_lastCardList.Clear();
        }


        /// <summary>
        /// Gathers every answer to seq: first the answers from seq's own pattern, then every search
        /// result of each pattern in that pattern's BigPatternList, found against the whole hand
        /// without comparing to seq. These extra results are not stored in the Search cache.
        /// </summary>
        public List<CardResult> FindBiggerList(CardSeq seq)
        {
            CardPattern pattern = InstanceClass<CardPatternManager>.Instance.GetCardPattern(seq.pattern);

            List<CardResult> result = pattern.FindBiggerList(this, seq);

            foreach (CardPatternEnum e in pattern.BigPatternList)
            {
                CardPattern bpattern = InstanceClass<CardPatternManager>.Instance.GetCardPattern(e);
                List<CardResult> listResult = new List<CardResult>();
                if (bpattern.Search(this, listResult))
                {
                    result.AddRange(listResult);
                }
            }

            return result;
        }

        /// <summary>
        /// Moves every normal card equal to the table's wild card into wildCards, then lets the
        /// manager do the matching. When all normal cards are wild, they stay as normal cards and
        /// wildCards is cleared instead. Example: normal [w, 7a, 7b] with w wild becomes normal
        /// [7a, 7b] and wild [w]; normal [w, w] stays as it is with no wild cards.
        /// </summary>
        public bool MatchMaxWildCard(CardResult result, CardResult target)
        {
            foreach (int c in result.normalCards)
            {
                if (Card.Equals(c, m_table.WildCard))
                {
                    result.wildCards.Add(c);
                }
            }

            // The count compared is wildCards after the loop, which includes anything the caller
            // had already put in it.
            if (result.normalCards.Count != result.wildCards.Count)
            {
                foreach (int c in result.wildCards)
                {
                    result.normalCards.Remove(c);
                }
            }
            else
            {
                result.wildCards.Clear();
            }

            return InstanceClass<CardPatternManager>.Instance.MatchMaxWildCard(this, result, target);
        }

        /// <summary>
        /// Returns the cached list for a pattern when there is one, otherwise searches and caches
        /// only a successful result; a failed search returns null and runs again on the next call.
        /// Callers get the cached list object itself, so changing it changes what later calls
        /// return until the cache is cleared.
        /// </summary>
        public List<CardResult> Search(CardPatternEnum em)
        {
            if (m_searchResultList.ContainsKey(em))
            {
                return m_searchResultList[em];
            }

            CardPattern pattern = InstanceClass<CardPatternManager>.Instance.GetCardPattern(em);
            List<CardResult> listResult = new List<CardResult>();
            if (pattern.Search(this, listResult))
            {
                m_searchResultList.Add(em, listResult);
                return listResult;
            }

            return null;
        }


        private Table m_table;
        private UInt64 m_id = 0;
        
        private Dictionary<int, List<int>> m_dictCards = new Dictionary<int, List<int>>();
        private HashSet<int> m_hashsetCards = new HashSet<int>();  
        private List<int> m_lastCardList = new List<int>();
        private int m_seatId = 0;
        private int m_rank = 0;
        private List<int> m_rankHistory = new List<int>();

        //management for card pattern
        private List<CardPatternEnum> m_leftPatterns = new List<CardPatternEnum>();
        /// <summary>
        /// Patterns SelectPlayOutCards draws from; refilled by Init and shrunk each time a search
        /// for one of them comes back empty.
        /// </summary>
        private List<CardPatternEnum> m_playOutPatterns = new List<CardPatternEnum>();

        /// <summary>
        /// Search cache keyed by pattern; holds only searches that found at least one result.
        /// </summary>
        private Dictionary<CardPatternEnum, List<CardResult>> m_searchResultList = new Dictionary<CardPatternEnum, List<CardResult>>();
        private List<CardResult> m_lastSearchResultList = new List<CardResult>();

        private List<int> m_benchmark = new List<int>();
        private LinkedList<Queue> m_OutCardQueue = new LinkedList<Queue>();
        private Dictionary<int, List<int>> m_relatedCards = new Dictionary<int, List<int>>();
        private Dictionary<int, List<int>> m_singleCards = new Dictionary<int, List<int>>();

      

        private int m_cardState = 0; // 0 mean not incicating a big card pattern
        /// <summary>
        /// Set by CheckForShunzi when a run has exactly five same-color matches between
        /// neighbouring numbers; nothing in this class sets it back to false.
        /// </summary>
        private Boolean m_haveTonghuashun = false;

        /// <summary>
        /// Filled by CheckForShunzi: a running index mapped to the five consecutive numbers of each
        /// ShunZi found.
        /// </summary>
        private Dictionary<int, List<int>> m_shunziMap = new Dictionary<int, List<int>>();
        private List<int> m_santongzhangList = new List<int>();
        private Dictionary<int, List<int>> m_wangzhaMa = new Dictionary<int, List<int>>();
        private List<int> m_duiziList = new List<int>();
        private Dictionary<int, List<int>> m_zhadanMap = new Dictionary<int, List<int>>();
        private Dictionary<int, List<int>> m_dazhadanMap = new Dictionary<int, List<int>>();
        private Dictionary<int, List<int>> m_tonghuashunMap = new Dictionary<int, List<int>>();
        /// <summary>
        /// Filled by CheckForSanLianDui: a running index mapped to three consecutive numbers that
        /// each hold exactly two cards.
        /// </summary>
        private Dictionary<int, List<int>> m_sanlianduiMap = new Dictionary<int, List<int>>();
        private Dictionary<int, List<int>> m_sanshunMap = new Dictionary<int, List<int>>();
        /// <summary>
        /// Filled by CheckForSanDaiEr: each SanTongZhang number mapped to the smallest DuiZi
        /// number.
        /// </summary>
        private Dictionary<int, int> m_sandaierMap = new Dictionary<int, int>();

        //the key is the real size of a number, the value holds the cards to output and their card pattern
        private Dictionary<int, KeyValuePair<List<int>, CardPatternEnum>> m_bestIdeaForEachNumber
            = new Dictionary<int, KeyValuePair<List<int>, CardPatternEnum>>();
        //card state may has following value:
        //  0 -> means there is not a bench mark
        //  1 -> means you have to play a card bench mark to kill the enemy/ally

        private LinkedList<Queue> m_outCardQueue = new LinkedList<Queue>();


        /// <summary>
        /// Insertion sort by Queue's &lt; operator into a new list, leaving the input list's order
        /// as it was. Each element goes before the first node it is strictly less than, so equal
        /// elements keep their input order. Example: input 3, 1, 2 builds [3], then [1, 3], then
        /// [1, 2, 3]. Work grows with the square of the length.
        /// </summary>
        private static LinkedList<Queue> SortLinkedList(LinkedList<Queue> linkedlist)
        {
            LinkedList<Queue> tmpLinkList = new LinkedList<Queue>();
            foreach (Queue q in linkedlist)
            {
                LinkedListNode<Queue> node = tmpLinkList.First;
                while (true)
                {
                    if (node == null)
                    {
                        tmpLinkList.AddLast(q);
                        break;
                    }
                    if (q < node.Value)
                    {
                        tmpLinkList.AddBefore(node, q);
                        break;
                    }

                    node = node.Next;
                }
            }

            return tmpLinkList;
        }


        /// <summary>
        /// Counts wild cards by scanning only the level card's list, so a wild card filed under any
        /// other number is not counted. The lookup throws KeyNotFoundException when the hand has no
        /// keys, as after Clear.
        /// </summary>
        public Int32 GetWildCardCount()
        {
            Int32 wj = 0;
            List<int> al = this.Cards[this.m_table.LevelCard];
            foreach (Int32 item in al)
            {
                if (Card.Equals(item, this.m_table.WildCard))
                {
                    wj++;
                }
            }
            return wj;
        }

        /// <summary>
        /// Same scan as GetWildCardCount, returning the matching cards in list order;
        /// GetCardsForSearch hands them out from the front of this list.
        /// </summary>
        public List<Int32> GetAllWildCard()
        {
            List<Int32> tlst = new List<Int32>();
            List<int> al = this.Cards[this.m_table.LevelCard];
            foreach (Int32 item in al)
            {
                if (Card.Equals(item, this.m_table.WildCard))
                {
                    tlst.Add(item);
                }
            }

            return tlst;
        }

        /// <summary>
        /// When the chosen wild cards are as many as the wild cards given, they are overwritten
        /// with that list in its own order, so each wild card is named once.
        /// </summary>
        public void CorrectWildCard(List<int> allwilds, List<int> wildlist)
        {
            // Example: allwilds [a, b] and wildlist [a, a] give [a, b]; with unequal counts
            // wildlist is left untouched.
            if (allwilds.Count == wildlist.Count)
            {
                for (Int32 i = 0; i < wildlist.Count; i++)
                {
                    wildlist[i] = allwilds[i];
                }

            }
        }

        /// <summary>
        /// Builds, for each distinct number in benchmark, one candidate group of reqCount cards
        /// keyed by that number. A number holding at least reqCount cards gives its non-wild cards
        /// first and its wild ones only to fill up. A shorter number may be topped up with the
        /// player's wild cards, one replacement card each, when fillWildCard is set. Each entry is
        /// worked out on its own against the full set of wild cards, so several entries can name
        /// the same wild cards; they are alternatives, not parts of one play. A benchmark number
        /// that is not a hand key throws.
        /// </summary>
        public Dictionary<int, CardResult> GetCardsForSearch(int[] benchmark, int reqCount, bool fillWildCard, bool fillWildCardToNullColomn)
        {
            Dictionary<int, CardResult> dictCards = new Dictionary<int, CardResult>();
            List<int> wildList = new List<int>();
            wildList = this.GetAllWildCard();
            int wildCard = m_table.WildCard;

            int numAllwilds = wildList.Count;

            foreach (Int32 i in benchmark)
            {
                // Repeated numbers in benchmark are handled once, the first time they appear.
                if (dictCards.ContainsKey(i))
                {
                    continue;
                }

                CardResult result = new CardResult();
                List<int> ls = m_dictCards[i];
                if (ls.Count >= reqCount)
                {
                    //wild cards are taken last
                    List<int> tlst = new List<int>();
                    // Wild cards met before reqCount non-wild cards are found are set aside in
                    // tlst. Example: reqCount 2 and list [w, 9a, 9b] give normal [9a, 9b], and w
                    // is never used.
                    foreach (Int32 ws in ls)
                    {
                        if (!Card.Equals(ws, wildCard))
                        {
                            result.normalCards.Add(ws);
                            if (result.normalCards.Count == reqCount)
                            {
                                break;
                            }
                        }
                        else
                        {
                            tlst.Add(ws);
                        }
                    }

                    // Example: reqCount 3 and list [x, w, y] with w wild: the loop takes x and y,
                    // then w comes from tlst, giving [x, y, w].
                    if (result.normalCards.Count < reqCount) //the ws is not enough
                    {
                        foreach (Int32 ws in tlst)
                        {
                            result.normalCards.Add(ws);
                            if (result.normalCards.Count == reqCount)
                            {
                                break;
                            }
                        }
                    }
                }//end if big or equal

                if (result.normalCards.Count == reqCount)
                {
                    dictCards.Add(i, result);
                    continue;
                }

                // Reached only when the number holds fewer than reqCount cards, so result was
                // still empty and now holds all of them.
                result.normalCards.AddRange(ls);


                // An empty number continues only when both fill flags are set, so that wild cards
                // alone can make up its group.
                if (result.normalCards.Count == 0 && !(fillWildCard && fillWildCardToNullColomn))//fill wildCard To Null Colomn and wildcard
                {
                    continue;
                }


                if (fillWildCard && (i <= 13))
                {
                    //the level card number itself is not filled with wild cards
                    if ((i != m_table.LevelCard)
                        && (result.normalCards.Count < reqCount) && ((result.normalCards.Count + numAllwilds) >= reqCount))
                    {
                        // Example: reqCount 3, one 8 held and two wild cards: remaining is 2, the
                        // first two wild cards go into wildCards and two replacement cards for
                        // number 8 are made by Card.Combine. With only one wild card, 1 + 1 < 3
                        // and no entry for 8 is produced. Numbers above 13 are never topped up.
                        int remaning = reqCount - result.normalCards.Count;
                        for (Int32 cwc = 0; cwc < remaning; cwc++)
                        {
                            result.wildCards.Add(wildList[cwc]);
                            result.replaceCards.Add(Card.Combine(0, 2, i));
                        }
                    }
                }//end fillWildcard &  
                // A group still short of reqCount after topping up is dropped here.
                if ((result.normalCards.Count + result.replaceCards.Count) == reqCount)
                {
                    //为什么有多张百搭就会出问题
                    //原因是没重新排列我们的wildcard
                    CorrectWildCard(wildList, result.wildCards);
                    dictCards.Add(i, result);

                }



            }//end forEach

            return dictCards;
        }

        /// <summary>
        /// Returns the first card of the first non-empty number in the dictionary's enumeration
        /// order, or 0 when every list is empty or there are no keys.
        /// </summary>
        public Int32 GetOneCard()
        {
            Int32 car = 0;
            foreach (KeyValuePair<int, List<int>> e in m_dictCards)
            {
                if (e.Value.Count >= 1)
                {
                    car = e.Value[0];
                    break;
                }
            }
            return car;
        }

        /// <summary>
        /// Counts cards equal to card by Card.Equals within the list for card's number; 0 when that
        /// number is not a key.
        /// </summary>
        public Int32 GetCardCount(Int32 card)
        {
            Int32 r = 0;
            Int32 n = Card.ParseNumber(card);
            if (this.Cards.ContainsKey(n) == false)
            {
                return 0;
            }

            foreach (Int32 item in this.Cards[n])
            {
                if (Card.Equals(item, card))
                {
                    r++;
                }
            }
            return r;
        }

        /// <summary>
        /// Same lookup as GetCardCount, returning the matching cards themselves; an unknown number
        /// gives an empty list, not null.
        /// </summary>
        public List<Int32> GetCardList(Int32 card)
        {
            List<Int32> rlist = new List<Int32>();
            Int32 n = Card.ParseNumber(card);

            if (this.Cards.ContainsKey(n) == false)
            {
                return rlist;
            }

            List<Int32> clst = this.Cards[n];
            foreach (Int32 item in clst)
            {
                if (Card.Equals(item, card))
                {
                    rlist.Add(item);
                }

            }
            return rlist;

        }

        //picks a random pattern that can be played out, dropping patterns that find nothing
        public Boolean SelectPlayOutCards(ref CardResult result)
        {
            // m_playOutPatterns is tried before m_leftPatterns. Within a list, a random pattern is
            // searched; one that finds nothing is removed from the member list itself, so it stays
            // out of later calls until Init refills m_playOutPatterns. The first result of the
            // first pattern that finds anything is returned, and false comes back once both lists
            // are used up.
            List<List<CardPatternEnum>> cpel = new List<List<CardPatternEnum>>();
            cpel.Add(this.m_playOutPatterns);
            cpel.Add(this.m_leftPatterns);

            Random r = new Random();

            foreach (List<CardPatternEnum> clst in cpel)
            {
                while (clst.Count > 0)
                {
                    Int32 x = r.Next(0, clst.Count);
                    CardPatternEnum em = clst[x];
                    List<CardResult> l = this.Search(em);
                    if (l == null)
                    {
                        clst.RemoveAt(x);
                        continue;
                    }
                    result = l[0];
                    return true;
                }
            }
            return false;
        }

        //get a list of cards bigger than the last played ones
        public Boolean SelectPlayOnCards(CardSeq lastCardSeq, ref List<CardResult> result)
        {
            // Hands back the whole FindBiggerList result; true when it has at least one entry.
            result = this.FindBiggerList(lastCardSeq);
            return (result.Count > 0);
        }


        /// <summary>
        /// For each key, walks upward one number at a time and counts how many following numbers
        /// continue the run; four continuations record the five numbers starting at the key.
        /// Entries store numbers, not card values, under indexes 0, 1, 2 in discovery order. Every
        /// continuation must be at most 13, so a run can go from 1 to 5 but none goes past 13 to
        /// the ace, which is key 1.
        /// </summary>
        public void CheckForShunzi(Dictionary<int, List<Int32>> cards, ref Dictionary<int, List<int>> shunziMap)
        {
            shunziMap.Clear();

            int wildCard = this.GetTable().WildCard;
            List<int> wildList = new List<int>();
            wildList = this.GetAllWildCard();

            Int32 countShunzi = 0;
            Int32 x, y;
            Int32 dismathCount = 0;
            Int32 sameColorCount = 0;
            List<Int32> curlst, lastlst;
            foreach (KeyValuePair<int, List<int>> kv in cards)
            {
                dismathCount = 0;
                x = kv.Key;
                y = kv.Key;
                sameColorCount = 0;

                curlst = new List<int>();
                lastlst = new List<int>();
                //x walks ahead, y is the last number that continued the sequence
                do
                {
                    // curlst is the number just confirmed, the key itself on the first pass;
                    // sameColorCount adds one for every card pair of equal color between curlst
                    // and the next number's cards.
                    curlst = cards[x];
                    x++;

                    if (cards.ContainsKey(x))
                    {
                        // A next rank counts only if it holds one to three cards, so ranks that
                        // could form a bomb are not broken up for a straight; jokers join none.
                        if (x == y + 1 && x <= 13 && cards[x].Count > 0 && cards[x].Count < 4)
                        {
                            dismathCount++;
                            y = x;
                            lastlst = cards[x];

                            //count same colored neighbours to find a tonghua shunzi
                            foreach (Int32 i in curlst)
                            {
                                foreach (Int32 j in lastlst)
                                {
                                    Boolean h = (Card.ParseColor(i) == Card.ParseColor(j));
                                    if (h)
                                    {
                                        sameColorCount++;
                                    }
                                }
                            }
                            

                        }


                        else
                        {
                            break;
                        }
                    }
                } while (dismathCount < 4 && cards.ContainsKey(x));


                // Example: key 6 with 7, 8, 9 and 10 each holding one to three cards gives [6, 7,
                // 8, 9, 10]; four 9s stop the walk at 9 with dismathCount 2, so nothing is
                // recorded.
                if (dismathCount == 4)
                {
                    List<Int32> slst=new List<Int32>();
                    Int32 v = kv.Key;
                    for (Int32 i = 0; i < 5; i++)
                    {
                        slst.Add(v + i);
                    }
                    if (sameColorCount ==5)
                    {
                        m_haveTonghuashun = true;
                    }
                    shunziMap.Add(countShunzi, slst);
                    countShunzi++;
                }


            }

        }


        /// <summary>
        /// Lists numbers holding exactly three cards in key enumeration order, unsorted; numbers
        /// with four or more cards are not included.
        /// </summary>
        public void CheckForSanTongZhang(Dictionary<int, List<Int32>> cards,ref List<int> santongVec)
        {
            santongVec.Clear();
            foreach (KeyValuePair<int, List<int>> kv in cards)
            {
                if (kv.Value.Count == 3)
                {
                    santongVec.Add(kv.Key);
                }
            }
            
        }


        /// <summary>
        /// Lists numbers holding exactly two cards, sorted by raw number, so 1 sorts first and the
        /// level card sorts by its face number: DuiZi numbers 9, 1 and 5 give [1, 5, 9].
        /// </summary>
        public void CheckForDuiZi(Dictionary<int, List<Int32>> cards,ref List<int> duiziVec)
        {
            duiziVec.Clear();
            foreach(KeyValuePair<int,List<int>> kv in cards)
            {
                if (kv.Value.Count ==2)
                {
                   duiziVec.Add(kv.Key);  
                }
            }
            if (duiziVec.Count != 0)
            {
                duiziVec.Sort();
            }

        }



        //Param1:input card lists
        //Param2:output san lian dui map
        public void CheckForSanLianDui(Dictionary<int, List<Int32>> cards,ref Dictionary<int, List<Int32>> sanlianduiMap )
        {
            // From each key, counts up to three consecutive numbers that each hold exactly two
            // cards; reaching three records those numbers under the next index. Overlapping runs
            // are all recorded: exactly two cards at each of 4, 5, 6 and 7 give [4, 5, 6] and [5,
            // 6, 7]. x and i advance together, so the x == i test holds on every pass and only the
            // count and the 13 limit end a run.
            sanlianduiMap.Clear();
            int wildCard = this.GetTable().WildCard;
            List<int> wildList = new List<int>();
            wildList = this.GetAllWildCard();

            List<Int32> singleSangLianlst = new List<Int32>();
            Int32 countSanlian =0;
            Int32 x;
            Int32 y;

            foreach (KeyValuePair<int, List<int>> kv in cards)
            {
                x = kv.Key;
                y = 0;

                int i = kv.Key;
                do
                {
                    if (cards.ContainsKey(x))
                    {
                        // Each consecutive rank must have exactly two cards to extend the pair
                        // run; jokers join none.
                        if ((x == i) && x <= 13 && (cards[x].Count == 2 ))
                        {
                            singleSangLianlst.Add(x);
                            ++y;
                            ++x;
                            ++i;
                        }
                        else
                        {

                            break;
                        }
                    }
                    else
                    {
                        break;
                    }


                }
                while (y < 3);

                if (y == 3)
                {
                    sanlianduiMap.Add(countSanlian, singleSangLianlst);
                    ++countSanlian;
                }
                // A new list for every key keeps stored runs from sharing storage, and drops the
                // numbers of a run that fell short.
                singleSangLianlst = new List<Int32>();

            }
            
        }



        /// <summary>
        /// Linear search through every list in the map; true at the first value equal to val.
        /// </summary>
        public Boolean CheckCardInVecOfMap(Dictionary<int,List<Int32>> map,Int32 val)
        {
            foreach (KeyValuePair<int, List<Int32>> iter in map)
            {
                foreach (Int32 i in iter.Value)
                {
                    if (val == i)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        //Param1:input santongzhang list
        //Param2:input duiZi list
        //Param3:output map of santongzhang number to the smallest duizi number
        public void CheckForSanDaiEr(List<Int32> santongCards, List<Int32> duiziCards, ref Dictionary<int, Int32> sandaierMap)
        {
            // Pairs every SanTongZhang number with the same smallest DuiZi number, and leaves the
            // map empty when either list is empty. duiziCards is sorted in place, so the caller's
            // list is reordered. Example: SanTongZhang numbers 4 and 9 with DuiZi list [6, 2] sort
            // it to [2, 6] and give 4→2 and 9→2.
            sandaierMap.Clear();

            if (santongCards.Count != 0 && duiziCards.Count != 0)
            {
                duiziCards.Sort();

                foreach (Int32 i in santongCards)
                {
                    sandaierMap.Add(i, duiziCards[0]);
                }
            }
        }


        //Param1:output list of sanshun, built from neighbouring santongzhang numbers
        public void CheckForSanShun(ref Dictionary<int,List<Int32>> sanshunMap)
        {
            // Builds two-number runs from neighbouring entries of m_santongzhangList, filling that
            // list first when it is empty. Only entries next to each other in list order are
            // compared, and that order follows the hand's key order. Example: SanTongZhang numbers
            // 7, 8, 9 in that order give [7, 8] and [8, 9]. temnum 0 stands for no previous entry,
            // which works because every hand key is at least 1.
            sanshunMap.Clear();
            if (m_santongzhangList.Count == 0)
            {
                CheckForSanTongZhang(m_dictCards, ref m_santongzhangList);
            }
            Int32 temnum = 0;
            Int32 countSanShun = 0;
            foreach (Int32 i in m_santongzhangList)
            {
                if (temnum == 0)
                {
                    temnum = i;
                }
                else
                {
                    if (temnum == (i - 1))
                    {
                        List<Int32> slst = new List<Int32>();
                        slst.Add(temnum); slst.Add(i);
                        sanshunMap.Add(countSanShun, slst);
                        ++countSanShun;
                    }
                    temnum = i;
                }
            }


        }

        //extracts a shunzi starting at number x; returns false when it can't be built
        public Boolean MakeShunZiFromNumberX(Int32 x, ref List<Int32> shunzi)
        {
            // Takes the first card of each number from x to x+4; false if x is not a key or any of
            // those numbers is empty, and shunzi then keeps the cards gathered so far. For x above
            // 11 a number past 15 is looked up and throws if the walk gets that far.
            shunzi.Clear();
            
            
            foreach (KeyValuePair<int, List<Int32>> kv in m_dictCards)
            {
                if (kv.Key == x)
                {
                   for (Int32 i = 0; i< 5; ++i)
                   {
                           Int32 num = kv.Key + i;
                           if(m_dictCards[num].Count != 0)
                           {
                               shunzi.Add((m_dictCards[num])[0]);
                           }
                           else
                           {
                               return false;
                           }
                      }
                   return true;
                }
            }

            return false;
        }



        //extracts a liandui starting at number x
          public Boolean MakeLianDuiFromNumberX(Int32 x,ref List<Int32> liandui)
          {
              // Same walk over three numbers x to x+2, each of which must hold exactly two cards;
              // all six cards go into liandui on success.
              liandui.Clear();
              foreach (KeyValuePair<int, List<Int32>> kv in m_dictCards)
              {
                  if (kv.Key == x)
                  {
                      for (int i = 0; i < 3; ++i)
                      {
                          Int32 num = kv.Key + i;
                          if (m_dictCards[num].Count == 2)
                          {
                              foreach (Int32 v in m_dictCards[num])
                              {
                                  liandui.Add(v);
                              }
                          }
                          else
                          {
                              return false;

                          }
                      }
                      return true;
                  }
              }
              return false;
          } 


        //extracts a sanshun starting at number x
          public Boolean MakeSanShunFromNumberX(Int32 x,ref List<Int32> sanshun)
          {
              // Same walk over x and x+1, each holding exactly three cards; all six cards go into
              // sanshun on success.
              sanshun.Clear();
              foreach (KeyValuePair<int, List<Int32>> kv in m_dictCards)
              {
                  if (kv.Key == x)
                  {
                      for (Int32 i = 0; i<2; ++i)
                      {
                          Int32 num = kv.Key + i;
                          if (m_dictCards[num].Count == 3)
                          {
                              foreach (Int32 v in m_dictCards[num])
                              {
                                  sanshun.Add(v);
                              }
                          }
                          else
                          {
                              return false;
                          }
                      }

                      return true;
                  }
              }
              return false;
          }


        //makes sandaier from sanzhangx and the smallest duizi
          public void MakSanDaiErFromX(List<Int32> sanzhangX,ref List<Int32> sandaier)
          {
              // Copies the given cards, then appends the cards of the smallest DuiZi number,
              // building m_duiziList first if it is empty. The hand needs at least one DuiZi
              // number or m_duiziList[0] throws; ParseForBestCards calls this only after
              // CheckIfCanBeHeadOfSanDaiEr, which finds entries only when a DuiZi number exists.
              sandaier.Clear();

              Int32 v; 
              foreach (Int32 c in sanzhangX)
              {
                  v = c;
                  sandaier.Add(v);
              }

              foreach (KeyValuePair<int, List<Int32>> kv in m_dictCards)
              {
                  if (m_duiziList.Count == 0)
                  {
                      CheckForDuiZi(m_dictCards,ref m_duiziList);   
                  }

                  if (kv.Key == m_duiziList[0])
                  {
                      foreach (Int32 c in kv.Value)
                      {
                          v = c;
                          sandaier.Add(v);
                      }
                  }
              }
          }


          //translates a card number into its real size
          public void CatchRealSizeOfNumber(Int32 numberX, ref Int32 realNum)
          {
              // Maps a hand number to the size used to order plays. The tests run in this order,
              // so with LevelCard 1 an ace gets 14, not 15. Example with LevelCard 5: 1→14, 5→15,
              // 7→7, 13→13, 14→16, 15→17.
              if (numberX == 1)
              {
                  realNum = 14;
                  return;
              }


              if (numberX >= 14)
              {
                  //14 -> Red black Joker      15 -> Red Joker 
                  realNum = numberX + 2;
                  return;

              }


              if (numberX == m_table.LevelCard)
              {
                  realNum = 15;
                  return;
              }

              realNum = numberX;
              return;

          }

          public void ReRankCardsByRealSize(Dictionary<int, List<int>> srcCards, ref Dictionary<int, List<int>> dstCards)
          {
              // Builds a copy of srcCards keyed by real size, sharing the same list objects rather
              // than copying them. The ref argument is cleared and then replaced, after the loop,
              // by a new dictionary built from the entries sorted by real size, so callers read
              // the ascending order from that new object.
              dstCards.Clear();
              //<RealSize,list<Int32>>
              Dictionary<int, List<int>> dictNeet = new Dictionary<int, List<int>>();

              //<number , list<Int32>> of srcCards
              foreach (KeyValuePair<int, List<int>> kv in srcCards)
              {
                   Int32 trealSize =0;
                  this.CatchRealSizeOfNumber(kv.Key, ref trealSize);
                  // Add throws on a repeated size; with the mapping above, 1, the level card and
                  // the two joker keys land on distinct sizes 14 to 17 and every other number
                  // keeps its own value.
                  dictNeet.Add(trealSize, kv.Value);
              }

              // reArrange cards from samll to big 
              dstCards = dictNeet.OrderBy(o => o.Key).ToDictionary(o => o.Key, p => p.Value);


          }


        //classifies all the available cards into several patterns
            public void DoPlanForCardPattern()
          { 
              // The DuiZi and SanTongZhang lists are built first because CheckForSanShun reads
              // m_santongzhangList and CheckForSanDaiEr reads both lists.
              this.CheckForDuiZi(m_dictCards, ref m_duiziList);
              this.CheckForSanTongZhang(m_dictCards, ref m_santongzhangList);
              this.CheckForShunzi(m_dictCards, ref m_shunziMap);
              this.CheckForSanLianDui(m_dictCards, ref m_sanlianduiMap);
              this.CheckForSanShun(ref m_sanshunMap);
              this.CheckForSanDaiEr(m_santongzhangList, m_duiziList, ref m_sandaierMap);
          }
          
        /// <summary>
        /// Re-plans the hand from scratch and gives each size at most one play, visiting sizes from
        /// smallest to largest. Sizes 16 and 17 are the jokers; every other size is handled by its
        /// card count: one card leads a ShunZi or plays as DanPai, two lead a LianDui or stay a
        /// DuiZi, three lead a SanShun, become SanDaiEr or stay SanTongZhang, four or five make
        /// XiaoZhaDan and six or more DaZhaDan. The head checks and Make calls get kv.Key, a real
        /// size, which equals the hand number only for 2 to 13 other than the level card.
        /// </summary>
        public void ParseForBestCards()
        {
            this.DoPlanForCardPattern();
            this.m_bestIdeaForEachNumber.Clear();
            Boolean haveListLead = false;
            Dictionary<int, List<Int32>> cards = new Dictionary<int, List<Int32>>();
            this.ReRankCardsByRealSize(this.m_dictCards, ref cards);
            foreach (KeyValuePair<int, List<int>> kv in cards)
            {
                int kvCount = kv.Value.Count;
                if (kvCount == 0)
                {
                    continue;
                }

                //check for LittleKing;
                if (kv.Key == 16)
                {
                    // haveListLead records that both small jokers are present so the size-17 step
                    // can merge them; sizes ascend, so 16 is handled before 17.
                    if (kv.Value.Count == 2)
                    {
                        haveListLead = true;
                        KeyValuePair<List<int>, CardPatternEnum> p = new KeyValuePair<List<int>, CardPatternEnum>(kv.Value, CardPatternEnum.DuiZi);
                        this.m_bestIdeaForEachNumber.Add(kv.Key, p);
                    }
                    else
                    {
                        KeyValuePair<List<int>, CardPatternEnum> p = new KeyValuePair<List<int>, CardPatternEnum>(kv.Value, CardPatternEnum.DanPai);
                        this.m_bestIdeaForEachNumber.Add(kv.Key, p);
                    }
                    continue;
                }

                //check for Big King
                if (kv.Key == 17)
                {
                    
                    // Two of each joker are recorded as one joker bomb of all four, in place of the
                    // small jokers' pair.
                    if (haveListLead && kv.Value.Count == 2)
                    {
                        // The size-16 entry is overwritten in place and nothing is added under 17.
                        KeyValuePair<List<int>, CardPatternEnum> k1 = new KeyValuePair<List<int>, CardPatternEnum>(cards[((kv.Key - 1))].Concat(kv.Value).ToList(), CardPatternEnum.WangZha);
                        this.m_bestIdeaForEachNumber[(kv.Key - 1)] = k1;
                    }
                    else if ((haveListLead == false))
                    {
                        if (kv.Value.Count == 1)
                        {
                            KeyValuePair<List<int>, CardPatternEnum> k = new KeyValuePair<List<int>, CardPatternEnum>(kv.Value, CardPatternEnum.DanPai);
                            this.m_bestIdeaForEachNumber.Add(kv.Key, k);
                        }
                        else //==2
                        {
                            KeyValuePair<List<int>, CardPatternEnum> k = new KeyValuePair<List<int>, CardPatternEnum>(kv.Value, CardPatternEnum.DuiZi);
                            this.m_bestIdeaForEachNumber.Add(kv.Key, k);
                        }
                    }
                    else
                    {
                        // With two small jokers but only one big one, the small jokers stay a pair
                        // and the big one is a single.
                        KeyValuePair<List<int>, CardPatternEnum> k2 = new KeyValuePair<List<int>, CardPatternEnum>(kv.Value, CardPatternEnum.DanPai);
                        this.m_bestIdeaForEachNumber.Add(kv.Key, k2);

                    }
                    continue;

                }

                //check for DanPai
                if (kvCount == 1)
                {
                    // A single card at the head of a recorded ShunZi is planned as the five-card
                    // ShunZi, otherwise as DanPai. Numbers inside that ShunZi still get their own
                    // plans when their turn comes.
                    Boolean h = this.CheckIfCanBeHeadOfShunZi(kv.Key);
                    if (h)
                    {
                        List<int> shunzi = new List<int>();
                        MakeShunZiFromNumberX(kv.Key, ref shunzi);
                        KeyValuePair<List<int>, CardPatternEnum> p = new KeyValuePair<List<int>, CardPatternEnum>(shunzi, CardPatternEnum.ShunZi);
                        this.m_bestIdeaForEachNumber.Add(kv.Key, p);
                    }
                    else
                    {
                        KeyValuePair<List<int>, CardPatternEnum> p = new KeyValuePair<List<int>, CardPatternEnum>(kv.Value, CardPatternEnum.DanPai);
                        this.m_bestIdeaForEachNumber.Add(kv.Key, p);
                    }
                    continue;
                }


                //check for duiZi

                if (kvCount == 2)
                {
                    // Two cards heading a recorded three-number run are planned as the six-card
                    // LianDui; otherwise they stay a DuiZi.
                    Boolean h = this.CheckIfCanBeHeadOfSanLianDui(kv.Key);
                    if (h)
                    {
                        List<int> liandui = new List<int>();
                        MakeLianDuiFromNumberX(kv.Key,ref liandui);
                        KeyValuePair<List<int>, CardPatternEnum> p = new KeyValuePair<List<int>, CardPatternEnum>(liandui, CardPatternEnum.LianDui);
                        this.m_bestIdeaForEachNumber.Add(kv.Key, p);
                    }
                    else
                    {
                        KeyValuePair<List<int>, CardPatternEnum> p = new KeyValuePair<List<int>, CardPatternEnum>(kv.Value, CardPatternEnum.DuiZi);
                        this.m_bestIdeaForEachNumber.Add(kv.Key, p);
                    }
                    continue;
                }
                
                //check for santongzhang sanshun sandaier
                if (kvCount ==3)
                {
                    // Three cards are tried as the head of a SanShun first, then as SanDaiEr, then
                    // alone. SanDaiEr wins whenever any DuiZi number exists, since m_sandaierMap
                    // then holds every SanTongZhang number.
                    Boolean flg = this.CheckIfCanBeHeadOfSanShun(kv.Key);
                    if (flg)
                    {
                        List<int> sanshun = new List<int>();
                        MakeSanShunFromNumberX(kv.Key,ref sanshun);
                        KeyValuePair<List<int>, CardPatternEnum> p = new KeyValuePair<List<int>, CardPatternEnum>(sanshun, CardPatternEnum.SanShun);
                        this.m_bestIdeaForEachNumber.Add(kv.Key, p);
                    }
                    else
                    {
                        
                        Boolean k = this.CheckIfCanBeHeadOfSanDaiEr(kv.Key);
                        if (k)
                        {
                            List<int> x = new List<int>();
                            this.MakSanDaiErFromX(kv.Value, ref x);
                            KeyValuePair<List<int>, CardPatternEnum> p = new KeyValuePair<List<int>, CardPatternEnum>(x, CardPatternEnum.SanDaiEr);
                            this.m_bestIdeaForEachNumber.Add(kv.Key, p);
                        }
                        else
                        {
                            KeyValuePair<List<int>, CardPatternEnum> p = new KeyValuePair<List<int>, CardPatternEnum>(kv.Value, CardPatternEnum.SanTongZhang);
                            this.m_bestIdeaForEachNumber.Add(kv.Key, p);    
                        }
                       
                    }
                    continue;
                }

                //either 4 or 5
                if (kvCount == 4 || kvCount == 5)
                {
                    // The plan stores the hand's own list here, not a copy; ChooseBestOut and
                    // ChooseBestOn copy it before handing it out.
                    KeyValuePair<List<int>, CardPatternEnum> p = new KeyValuePair<List<int>, CardPatternEnum>(kv.Value, CardPatternEnum.XiaoZhaDan);
                    this.m_bestIdeaForEachNumber.Add(kv.Key, p);

                    continue;
                }

                else if (kvCount >= 6)
                {
                    KeyValuePair<List<int>, CardPatternEnum> p = new KeyValuePair<List<int>, CardPatternEnum>(kv.Value, CardPatternEnum.DaZhaDan);
                    this.m_bestIdeaForEachNumber.Add(kv.Key, p);

                    continue;
                }
                
                

            }
        }

 
        /// <summary>
        /// True when some recorded ShunZi's first stored value, passed through Card.ParseNumber,
        /// equals cardNumber.
        /// </summary>
        public Boolean CheckIfCanBeHeadOfShunZi(Int32 cardNumber)
        {
            
            foreach (KeyValuePair<int, List<Int32>> kv in this.m_shunziMap)
            {
                if (cardNumber == Card.ParseNumber(kv.Value[0]))
                {
                    return true;

                }

            }

            return false;
        }
          /// <summary>
          /// Same test against the first stored value of each recorded three-number run.
          /// </summary>
          public Boolean CheckIfCanBeHeadOfSanLianDui(Int32 cardNumber)
          {
              foreach (KeyValuePair<int, List<Int32>> kv in this.m_sanlianduiMap)
              {
                  if ((Card.ParseNumber(kv.Value[0]) == cardNumber))
                  {
                      return true;
                      
                  }
              }
              return false;
          }
          /// <summary>
          /// Same test against the first stored value of each recorded SanShun.
          /// </summary>
          public Boolean CheckIfCanBeHeadOfSanShun(Int32 cardNumber)
          {

              foreach (KeyValuePair<int, List<Int32>> kv in this.m_sanshunMap)
              {
                  if (cardNumber == Card.ParseNumber(kv.Value[0]))
                  {
                      return true;
                  }
              }
              return false;
          }
          /// <summary>
          /// SanDaiEr heads are the map keys themselves, compared without parsing.
          /// </summary>
          public Boolean CheckIfCanBeHeadOfSanDaiEr(Int32 cardNumber)
          {
              foreach (KeyValuePair<int, Int32> kv in this.m_sandaierMap)
              {
                  if (cardNumber == kv.Key)
                  {
                      return true;
                      
                  }
              }
              return false;
          }

        /// <summary>
        /// True when any card's number holds four or more cards in the hand, even if the list
        /// itself holds fewer than four of them; an empty list gives false.
        /// </summary>
        public Boolean CanBeBomb(List<int> cards)
        {
            foreach (int c in cards)
            {
                if (CanBeBomb(Card.ParseNumber(c)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks the number up directly, so a number that is not a hand key throws.
        /// </summary>
        public Boolean CanBeBomb(Int32 number)
        {
            int count = m_dictCards[number].Count;
            return count >= 4;
        }

        /// <summary>
        /// Sorts the previous play's cards in place with its pattern's Sort, so the caller's list
        /// is reordered and listCards[0] is the card ChooseBestOn measures. enmeyContinus raises
        /// pl: 0 gives 2, offering only plan entries of the same pattern unless the hand can end
        /// the game; 1 gives 3, adding the pattern's own bigger plays and four-card XiaoZhaDan; 2
        /// or more gives 4, adding the full FindBiggerList.
        /// </summary>
        public Boolean SuppressEnemy(CardSeq lastCardSeq, ref List<CardResult> result, Int32 enmeyContinus)
          {
              CardPattern pattern = InstanceClass<CardPatternManager>.Instance.GetCardPattern(lastCardSeq.pattern);
              pattern.Sort(this.GetTable(), lastCardSeq.listCards);

              Boolean isIcanBeTerminate = this.CheckIfCanBeTerminate();
              this.ChooseBestOn(lastCardSeq, ref result, 2 + enmeyContinus, isIcanBeTerminate);
              if (result.Count != 0)
              {
                  return true;
              }
              else
              {
                  return false;
              } 
          }

        /// <summary>
        /// Plans the hand, then returns the first plan, in ascending size, whose pattern value is
        /// not above DanPai's; with none, the plan for the smallest size. Only normalCards and
        /// pattern are set, and the cards are copied so later hand changes leave result alone.
        /// False only when the plan is empty, which happens when the hand holds no cards.
        /// </summary>
        public Boolean ChooseBestOut(ref CardResult result)
        {
            this.ParseForBestCards();
            foreach (KeyValuePair<int, KeyValuePair<List<int>, CardPatternEnum>> kv in m_bestIdeaForEachNumber)
            {
                if (kv.Key == 0)
                {
                    continue;
                }

                if ((int)kv.Value.Value > (int)CardPatternEnum.DanPai)
                {
                    continue;
                }
                result.normalCards = new List<int>(kv.Value.Key);
                result.pattern = kv.Value.Value;
                return true;
            }
            if (this.m_bestIdeaForEachNumber.Count != 0)
            {
                KeyValuePair<int, KeyValuePair<List<int>, CardPatternEnum>> first = this.m_bestIdeaForEachNumber.First();
                result.normalCards = new List<int>(first.Value.Key);
                result.pattern = first.Value.Value;
                return true;
            }
            else
                return false;

        }

        /// <summary>
        /// Offers answers to lastCardSeq in up to three steps, adding to whatever result already
        /// holds. First, plan entries of the same pattern that beat the last play: patterns from
        /// XiaoZhaDan up by the table's GreaterThan, others by comparing the entry's size with the
        /// real size of the last play's first card. Then, if nothing was found and pl is above 2,
        /// or icicbt is set, the pattern's own bigger plays, or failing those, four-card numbers as
        /// XiaoZhaDan. Last, if still empty and pl is at least 4, or icicbt is set, the full
        /// FindBiggerList.
        /// </summary>
        public void ChooseBestOn(CardSeq lastCardSeq, ref List<CardResult> result, Int32 pl,Boolean icicbt)
        {
            this.ParseForBestCards();
            foreach (KeyValuePair<int, KeyValuePair<List<int>, CardPatternEnum>> kv in m_bestIdeaForEachNumber)
            {
                //if same
                if (kv.Value.Value == lastCardSeq.pattern)
                {
                    // Example: last play a DuiZi of 9s has size 9, so plan entries DuiZi at sizes
                    // 7 and 12 yield only the 12. A DuiZi of level cards, size 15, is offered over
                    // an ace DuiZi, size 14.
                    int realSize =0;
                    this.CatchRealSizeOfNumber(Card.ParseNumber(lastCardSeq.listCards[0]), ref realSize);
                    CardResult cr = new CardResult();
                    cr.normalCards = new List<int>(kv.Value.Key);
                    cr.pattern = kv.Value.Value;
                    if ((int)kv.Value.Value >= (int)CardPatternEnum.XiaoZhaDan)
                    {
                        //datan-xiaodan
                        CardResult ctr = new CardResult();
                        ctr.normalCards = lastCardSeq.listCards;
                        ctr.pattern = lastCardSeq.pattern;
                        if (this.m_table.GreaterThan(cr, ctr))
                        {
                            result.Add(cr);
                        }

                    }
                    else if (kv.Key > realSize)
                    {
                        result.Add(cr);
                    }


                }
                
            }

            // Parsed as (nothing found and pl above 2) or icicbt; with icicbt set, any first-step
            // answers are replaced by the assignment below.
            if ((result.Count == 0 && pl > 2) || icicbt)
            {
                CardPattern pattern = InstanceClass<CardPatternManager>.Instance.GetCardPattern(lastCardSeq.pattern);

                result = pattern.FindBiggerList(this, lastCardSeq);
                if (result.Count==0)
                {   //find zhadan
                    foreach (KeyValuePair<Int32, List<Int32>> kv in this.m_dictCards)
                    {
                        // Only numbers with exactly four cards are offered. Against a four-card
                        // XiaoZhaDan a number wins when its Benchmark index is higher: with
                        // LevelCard 5 the Benchmark runs 2,3,4,6..13,1,5,14,15, so four 1s (index
                        // 11) beat four 13s (index 10) and four 5s (index 12) beat both.
                        if (kv.Value.Count == 4)
                        {
                            if ((int)lastCardSeq.pattern < (int)CardPatternEnum.XiaoZhaDan)
                            {
                                CardResult cr = new CardResult();
                                cr.normalCards = new List<int>(kv.Value);
                                cr.pattern = CardPatternEnum.XiaoZhaDan;
                                result.Add(cr);
                            }
                            else if (lastCardSeq.pattern == CardPatternEnum.XiaoZhaDan && lastCardSeq.listCards.Count == 4 && m_table.Benchmark.IndexOf(kv.Key) > m_table.Benchmark.IndexOf(Card.ParseNumber(lastCardSeq.listCards[0])))
                            {
                                CardResult cr = new CardResult();
                                cr.normalCards = new List<int>(kv.Value);
                                cr.pattern = CardPatternEnum.XiaoZhaDan;
                                result.Add(cr);
                            }

                        }
                        

                    }
                }
                CardResult ctr = new CardResult();
                ctr.normalCards = lastCardSeq.listCards;
                ctr.pattern = lastCardSeq.pattern;

                // Parsed as (result empty and pl at least 4) or icicbt. The whole FindBiggerList
                // is kept as soon as any one entry beats the last play, otherwise it is cleared;
                // the early return leaves m_cardState as it was.
                if (result.Count == 0 && pl >= 4 || icicbt)
                {
                    result = this.FindBiggerList(lastCardSeq);
                    foreach (CardResult q in result)
                    {
                        if (this.m_table.GreaterThan(q, ctr))
                        {
                            return;
                        }
                    }
                    result.Clear();

                }
                 // m_cardState becomes 1 whenever the later steps end with answers.
                 if (result.Count != 0)
                 {   m_cardState = 1;
                 }
                
            }
             

        }


        /// <summary>
        /// True when any number holds four or more cards.
        /// </summary>
        public Boolean CheckIfHasBomb()
        {
            foreach (KeyValuePair<int, List<int>> kv in this.m_dictCards)
            {

                if (kv.Value.Count >= 4)
                {


                    return true;
                }
            }


            return false;
        }
        /// <summary>
        /// True only when exactly one number has cards and some number has four or more, which
        /// together mean the whole hand is one number of at least four cards. Example: four 9s give
        /// true; four 9s and a 3 give false.
        /// </summary>
        public Boolean CheckIfCanBeTerminate()
        {
            if (this.m_dictCards.Count(kv => kv.Value.Count > 0) == 1 && CheckIfHasBomb())
            {
                return true;
            }
            return false;
        }




        /// <summary>
        /// Answers an ally only in a narrow case: the last play's pattern value must not exceed
        /// DanPai's, its first card's raw number must be 11 or less (so an ace, number 1, passes),
        /// and the hand must pass CheckIfCanBeTerminate. The last play's cards are sorted in place
        /// first, as in SuppressEnemy. When these checks pass icicbt is true, so pl 1 does not hold
        /// back ChooseBestOn's later steps.
        /// </summary>
        public Boolean SuppressAlly(CardSeq lastCardSeq,ref List<CardResult> result)
        {
             CardPattern pattern = InstanceClass<CardPatternManager>.Instance.GetCardPattern(lastCardSeq.pattern);

            pattern.Sort(this.GetTable(), lastCardSeq.listCards);


            Boolean isIcanBeTermitate = this.CheckIfCanBeTerminate();
            if (((int)lastCardSeq.pattern > (int)CardPatternEnum.DanPai || Card.ParseNumber(lastCardSeq.listCards[0]) > 11 || isIcanBeTermitate==false))
            {
                return false;
            }


            this.ChooseBestOn(lastCardSeq,ref result,1,isIcanBeTermitate);
            if (result.Count != 0)
            {
                return true;

            }
            else
            {
                return false;
            }
            

        }

        /// <summary>
        /// True while m_cardState is 0; ChooseBestOn sets it to 1, and only SetCardState sets
        /// another value.
        /// </summary>
        public Boolean GetCardState()
        {
            return(m_cardState == 0);

        }

        public void SetCardState(Int32 val)
        {
            m_cardState = val;
        }

    }

}
