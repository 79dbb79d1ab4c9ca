/*
 * Keeps one seat's hand of cards and decides, checks and records its plays. The hand is stored
 * twice: lists of cards keyed by card number, and a hash set of card values used for ownership
 * checks. AddCards and RemoveCards change both together and empty the per-pattern search cache
 * that Search fills. Init must run after SetTable, because it creates the number keys that
 * AddCards needs and reads the table's Benchmark. The choosing methods (ChooseBestOut,
 * ChooseBestOn, SuppressEnemy, SuppressAlly) rebuild the pattern lists and maps from the hand on
 * every call, then assign one planned pattern to each held number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WaKengBaoJiPelmenix
{
	/// <summary>
	/// Per-seat state: the hand, its cached searches and the pattern analysis. Several methods read
	/// m_table, so SetTable has to be called before Init, PlayCard or the wild-card helpers.
	/// </summary>
	class Player
	{
		/// <summary>
		/// Supplies LevelCard, WildCard, Benchmark and the GreaterThan comparison used by PlayCard
		/// and ChooseBestOn.
		/// </summary>
		private Table
			m_table;

		// 当前牌
		private Dictionary<int, List<int>>
			m_dictCards = new Dictionary<int, List<int>>();

		// 哈希表当前牌，用于删除操作
		private HashSet<int>
			m_hashsetCards = new HashSet<int>();

		// 刚打过的牌
		private List<int>
			m_lastCardList = new List<int>();

		private ulong
			m_id = 0;

		private int
			m_seatId = 0;

		private int
			m_rank = 0;

		private List<int>
			m_rankHistory = new List<int>();

        /// <summary>
        /// SelectPlayOutCards falls back to this list once m_playOutPatterns is empty, and removes
        /// from it each pattern whose Search finds nothing.
        /// </summary>
        private List<CardPatternEnum>
            m_leftPatterns = new List<CardPatternEnum>();

        /// <summary>
        /// Init resets this to six fixed patterns. SelectPlayOutCards removes failing patterns from
        /// this same list, so it keeps shrinking across calls until the next Init.
        /// </summary>
        private List<CardPatternEnum>
            m_playOutPatterns = new List<CardPatternEnum>();

		/// <summary>
		/// Cache used by Search, keyed by pattern. Only searches that found something are stored.
		/// AddCards, RemoveCards and Init clear it, because any change to the hand makes stored
		/// results stale.
		/// </summary>
		private Dictionary<CardPatternEnum, List<CardResult>>
			m_searchResultList = new Dictionary<CardPatternEnum, List<CardResult>>();

		private List<CardResult>
			m_lastSearchResultList = new List<CardResult>();

		private List<int>
			m_benchmark = new List<int>();

		private LinkedList<Queue>
			m_OutCardQueue = new LinkedList<Queue>();

		// a map from cardNumber to cards, some card Relatived with cardNumber by some patterns.
		private Dictionary<int, List<int>>
			m_relatedCards = new Dictionary<int, List<int>>();

		// a map from cardNumber to cards, some cards can't be found in relatedCards, they are single cards.
		private Dictionary<int, List<int>>
			m_singleCards = new Dictionary<int, List<int>>();

		//card state, with which we desideras wether
		//we need choose a card defensively.
		// 0 for not, 1 for do.
		private int
			m_cardState = 0;

		/// <summary>
		/// Builds a new list by insertion sort, using Queue's &lt; operator. Each item is placed
		/// before the first node it is smaller than, or at the end if there is none. For input
		/// 3,1,2 the steps are [3], then [1,3], then [1,2,3]. The input list is only read.
		/// </summary>
		private static LinkedList<Queue> SortLinkedList(LinkedList<Queue> linkedlist)
		{
			LinkedList<Queue> result = new LinkedList<Queue>();
			LinkedListNode<Queue> queueNode;
			foreach (var queueItem in linkedlist)
			{
				queueNode = result.First;
				while (true)
				{
					if (queueNode == null)
					{
						result.AddLast(queueItem);
						break;
					}
					// The test is strict, so an item equal to a node goes after it and equal items
					// keep their input order.
					if (queueItem < queueNode.Value)
					{
						result.AddBefore(queueNode, queueItem);
						break;
					}
					queueNode = queueNode.Next;
				}
			}
			return result;
		}
		// 更新，每局结束之后，重置玩家的状态
		public void NextRound()
		{
			// Clear removes the number keys as well as the cards. After this, AddCards drops every
			// card until Init adds the keys again.
			this.m_dictCards.Clear();
			this.m_hashsetCards.Clear();
			this.m_lastCardList.Clear();
		}

		/// <summary>
		/// Only validates the play and never removes cards from the hand; the caller removes them
		/// separately. The checks run in order: ownership, pattern lookup, the pattern's own Check,
		/// then comparison with the previous play.
		/// </summary>
		public bool PlayCard(CardResult result, CardSeq lastCardSeq)
		{
			//Check if the cards exist in the player's hand,
			//in case of that the player play out some cards out of his hand.
			if(!CheckExistCards(result.normalCards))
			{
			    return false;
			}

            // The play is rewrapped as a CardSeq because Check and Table.GreaterThan both take
            // sequence form.
            CardSeq player_curr_seq       = new CardSeq();
            player_curr_seq.pattern       = result.pattern;
            player_curr_seq.listCards.AddRange(result.normalCards);

            CardPattern currCardPattern   = CardPatternManager.Instance.GetCardPattern(result.pattern);
            if (currCardPattern == null)
            {
                if (CommonApi.PrintSpecialLog != null)
                {
                    string log_info = string.Format("PlayCard failed, Player id:{0} SeatId:{1} has not pattern {2}", Id, SeatId, result.ToCardString());
                    CommonApi.PrintSpecialLog(CommonApi.LogLevel.Error, log_info);
                }
                return false;
            }
            
            if (!currCardPattern.Check(this, player_curr_seq.listCards))
            {
                if (CommonApi.PrintSpecialLog != null)
                {
                    string log_info = string.Format("PlayCard failed, Player id:{0} SeatId:{1} pattern {2} Check Failed", Id, SeatId, player_curr_seq.ToCardString());
                    CommonApi.PrintSpecialLog(CommonApi.LogLevel.Error, log_info);
                }
				return false;
            }
            

            // A null or empty previous sequence means this is a lead, so any owned and well-formed
            // pattern is accepted without comparison.
            if ( null == lastCardSeq || lastCardSeq.listCards.Count == 0)
			{
				return true;
			}

            // For a reply, the table decides whether this sequence beats the previous one; the
            // level card is logged because the comparison depends on the table.
            bool ret = m_table.GreaterThan(player_curr_seq, lastCardSeq);
            if (!ret)
            {
                if (CommonApi.PrintSpecialLog != null)
                {
                    string log_info = string.Format("PlayCard failed, Player id:{0} SeatId:{1} pattern {2} is not bigger than lastCardSeq {3}, level card is {4}", 
                        Id, SeatId, player_curr_seq.ToCardString(), lastCardSeq.ToCardString(), m_table.LevelCard);
                    CommonApi.PrintSpecialLog(CommonApi.LogLevel.Error, log_info);
                }
                return false;
            }
            return ret;
			
		}

		/// <summary>
		/// Looks up each exact card value in the hash set and stops at the first one missing. An
		/// empty list returns true. A value listed twice passes if the hand holds it once, because
		/// the set keeps each value only once.
		/// </summary>
		public bool CheckExistCards(List<int> cards)
		{
			foreach (int card in cards)
			{
				if (!this.m_hashsetCards.Contains(card))
				{
                    if (CommonApi.PrintSpecialLog != null)
                    {
                        string log_info = string.Format("Player id:{0} SeatId:{1} has not card 0x{2:X}", Id, SeatId, card);
                        CommonApi.PrintSpecialLog(CommonApi.LogLevel.Error, log_info);
                    }
					return false;
				}
			}

			return true;
		}


		// 玩家获取牌,一副新的牌到手
		public void AddCards(List<int> cards)
		{
			// The cache has to be emptied because Search results describe the old hand. A card is
			// stored only when its number already has a key, which Init creates; cards with any
			// other number are logged and dropped.
			this.m_searchResultList.Clear();
			this.m_lastSearchResultList = null;
			foreach (int card in cards)
			{
				int value = Card.ParseNumber(card);
				if (this.m_dictCards.ContainsKey(value))
				{
					// Both structures are updated together. If two cards have identical values,
					// the list holds both but the set holds one.
					this.m_dictCards[value].Add(card);
					this.m_hashsetCards.Add(card);
				}
				else
				{
					// Logging is optional: each log step first checks that the delegate is set.
					if(CommonApi.PrintNormalLog != null)
					{
						string log_info = string.Format("Player id:{0} SeatId:{1} AddCards:{2:X}-{3} failed", Id, SeatId, card, CommonApi.GetCardDescribe(card));
						CommonApi.PrintNormalLog(CommonApi.LogLevel.Debug, log_info);
					}
				}
			}
		}

		// 玩家减牌，提牌
		public void RemoveCards(List<int> cards)
		{
			// Empties the search cache for the same reason as AddCards. For each card: if its
			// number key is missing, the failure is logged; if the key exists but the card is not
			// in its list, the card is skipped without a log.
			this.m_searchResultList.Clear();
			this.m_lastSearchResultList = null;
			StringBuilder sbLog = null;
			int card;
			int number;
			// The StringBuilder is created only when the logger is set, and every later append
			// checks the same condition, so sbLog is never used while null.
			if(CommonApi.PrintNormalLog != null)
			{
			    sbLog = new StringBuilder();
				sbLog.Append(string.Format("Player id:{0} SeatId:{1} Begin to RemoveCards: ", Id, SeatId));
			}
			foreach (int c in cards)
			{
				card = c;
				number = Card.ParseNumber(card);
				if (this.m_dictCards.ContainsKey(number))
				{
					if (this.m_dictCards[number].Contains(card))
					{
						// List.Remove drops one matching entry, whereas HashSet.Remove drops the
						// value completely.
						this.m_dictCards[number].Remove(card);
						this.m_hashsetCards.Remove(card);
						if(CommonApi.PrintNormalLog != null)
						{
							sbLog.Append(string.Format("{0} ", CommonApi.GetCardDescribe(card)));
						}
					}
				}
				else
				{
					if(CommonApi.PrintNormalLog != null)
					{
						sbLog.Append(string.Format("\nPlayer id:{0} SeatId:{1} RemoveCards:{2:X}-{3} failed\n", Id, SeatId, card, CommonApi.GetCardDescribe(card)));
					}
				}
			}
			// The summary counts and lists the remaining cards from the hash set, not from the
			// number lists.
			if (CommonApi.PrintNormalLog != null)
			{
				sbLog.Append("\n");
				sbLog.Append(string.Format("Player id:{0} SeatId:{1} Left card count:{2} ", Id, SeatId, this.m_hashsetCards.Count));
				if (this.m_hashsetCards.Count > 0)
				{
					sbLog.Append(string.Format("Left cards:\n"));
					foreach (int info in this.m_hashsetCards)
					{
						card = info;
						sbLog.Append(string.Format("{0} ", CommonApi.GetCardDescribe(card)));
					}
				}
				sbLog.Append("\n");
				CommonApi.PrintNormalLog(CommonApi.LogLevel.Debug, sbLog.ToString());
			}
		}

		// 清空玩家的牌
		public void Clear()
		{
			this.m_dictCards.Clear();
			this.m_hashsetCards.Clear();
			this.m_lastCardList.Clear();
		}

		// 找出玩家能打的比上家要大的牌
		public List<CardResult> FindBiggerList(CardSeq seq)
		{
			// Merges two sources: bigger plays of the same pattern from the pattern object, then
			// every hit of each pattern in that pattern's BigPatternList.
			CardPattern cp = CardPatternManager.Instance.GetCardPattern(seq.pattern);
			List<CardResult> result = cp.FindBiggerList(this, seq);
			// These extra patterns go through CardPattern.Search directly, not through
			// Player.Search, so they neither use nor fill the cache.
			foreach (CardPatternEnum patternEm in cp.BigPatternList)
			{
				CardPattern otherCp = CardPatternManager.Instance.GetCardPattern(patternEm);
				List<CardResult> otherResult = new List<CardResult>();

				if (otherCp.Search(this, otherResult))
				{
					result.AddRange(otherResult);
				}
			}

			return result;
		}
		/// <summary>
		/// The setter replaces the dictionary but leaves m_hashsetCards unchanged, so
		/// CheckExistCards only agrees with the new lists if the caller keeps the two in step.
		/// </summary>
		public Dictionary<int, List<int>> Cards
		{
			get
			{
				return this.m_dictCards;
			}
			set
			{
				this.m_dictCards = value;
			}
		}

		/// <summary>
		/// Returns the live set, not a copy; changes made through it affect CheckExistCards.
		/// </summary>
		public HashSet<int> HashSetCards
		{
			get
			{
				return this.m_hashsetCards;
			}
		}

		public ulong Id
		{
			get
			{
				return this.m_id;
			}
			set
			{
				this.m_id = value;
			}
		}

		/// <summary>
		/// Must be called before Init, which reads Benchmark from this table.
		/// </summary>
		public void SetTable(Table e)
		{
			this.m_table = e;
		}

		public Table GetTable()
		{
			return this.m_table;
		}

		public int SeatId
		{
			get
			{
				return this.m_seatId;
			}
			set
			{
				this.m_seatId = value;
			}
		}

		public int Rank
		{
			get
			{
				return this.m_rank;
			}
			set
			{
				this.m_rank = value;
			}
		}

		public List<int> RankHistory
		{
			get
			{
				return this.m_rankHistory;
			}
			set
			{
				this.m_rankHistory = value;
			}
		}

		/// <summary>
		/// Order matters: the cache and the play-out list are reset first, then the number keys are
		/// created, then the table benchmark is seeded, and only then are cards added, because
		/// AddCards needs the keys.
		/// </summary>
		public void Init(List<int> cards)
		{
			this.m_searchResultList.Clear();
			this.m_lastSearchResultList = null;
            this.m_playOutPatterns.Clear();
            // Fixed starting candidates for SelectPlayOutCards; they are restored here because
            // that method removes entries from this list.
            this.m_playOutPatterns.Add(CardPatternEnum.SanTongZhang);
            this.m_playOutPatterns.Add(CardPatternEnum.ShunZi);
            this.m_playOutPatterns.Add(CardPatternEnum.LianDui);
            this.m_playOutPatterns.Add(CardPatternEnum.DuiZi);
            this.m_playOutPatterns.Add(CardPatternEnum.DanPai);
            this.m_playOutPatterns.Add(CardPatternEnum.XiaoZhaDan);
			this.m_dictCards.Clear();
			for (int i = 4; i <= 13; i++)
			{
				this.m_dictCards.Add(i, new List<int>());
				//add number 4 to 13 keys in m_dictCards
			}
			// The keys are added as 4 through 13, then 1, 2, 3. GetBenchmark and the table
			// Benchmark take their order from this Keys enumeration.
			this.m_dictCards.Add(1, new List<int>());
			this.m_dictCards.Add(2, new List<int>());
			this.m_dictCards.Add(3, new List<int>());
			// Only the first Init on a table fills its Benchmark; later players see it already
			// filled and leave it alone.
			if (this.m_table.Benchmark.Count == 0)
			{
				this.m_table.Benchmark.AddRange(this.m_dictCards.Keys);
			}
			this.AddCards(cards);
		}

		// 获取出牌顺序
		public List<int> GetBenchmark()
		{
			// Returns a new list of the number keys, so changing it does not affect the hand.
			return this.m_dictCards.Keys.ToList<int>();
		}

		/// <summary>
		/// 检查一张牌能否转换为目标牌
		/// </summary>
		public bool MatchMaxWildCard(CardResult result, CardResult target)
		{
			return CardPatternManager.Instance.MatchMaxWildCard(this, result, target);
		}

		/// <summary>
		/// search的封装
		/// </summary>
		public List<CardResult> Search(CardPatternEnum em)
		{
			// On a cache hit the same list object is returned, so a caller that changes it also
			// changes the cache. Failed searches are not cached, so they run again on every call
			// and return null.
			if (this.m_searchResultList.ContainsKey(em))
			{
				return this.m_searchResultList[em];
			}
			CardPattern cp = CardPatternManager.Instance.GetCardPattern(em);
			List<CardResult> result = new List<CardResult>();
			bool find = cp.Search(this, result);
			if (find)
			{
				this.m_searchResultList.Add(em, result);

			    return result;
			}
            return null;
		}

		public int GetWildCardCount()
		{
			int number = 0;
			// Only cards whose number is the level card are checked, and each one equal to
			// WildCard by Card.Equals is counted. LevelCard must be a key of the hand, or the
			// indexer throws.
			List<int> levelCardList = Cards[m_table.LevelCard];
			foreach (int c in levelCardList)
			{
				if (Card.Equals(c, m_table.WildCard))
				{
					number++;
				}
			}
			return number;
		}

		/// <summary>
		/// 获取用作变牌的所有癞子
		/// </summary>
		/// <returns></returns>
		public List<int> GetAllWildCard()
		{
			// Same scan as GetWildCardCount, but returns the matching cards in their order within
			// the hand.
			List<int> result = new List<int>();
			List<int> levelCardList = Cards[m_table.LevelCard];
			foreach (int c in levelCardList)
			{
				if (Card.Equals(c, m_table.WildCard))
				{
					result.Add(c);
				}
			}
			return result;
		}

		/// <summary>
		/// Overwrites wildlist in place, position by position, with the hand's wild cards. This
		/// happens only when wildlist has at least two entries and both lists are the same length.
		/// For example, with 2 and 2 every entry is replaced; with 1 and 1, or 2 and 3, nothing
		/// changes.
		/// </summary>
		public void CorrectWildCard(List<int> allwilds, List<int> wildlist)
        {
            if ( wildlist.Count > 1 && allwilds.Count == wildlist.Count )
            {
                for (int i = 0; i < wildlist.Count; ++i)
                {
                    wildlist[i] = allwilds[i];
                }
            }

        }

		/// <summary>
		/// For each benchmark number, takes the first reqCount cards of that number in hand order.
		/// Numbers holding fewer cards are left out of the result. For example, with reqCount 2, a
		/// number holding three cards yields its first two, and a number holding one card is
		/// skipped. Each benchmark number must be a key of the hand.
		/// </summary>
		public Dictionary<int, CardResult> GetCardsForSearch(int[] benchmark, int reqCount, bool fillWildCard, bool fillWildCardToNullColomn)
        {
            fillWildCard = false;
            fillWildCardToNullColomn = false;

            Dictionary<int, CardResult> retDict = new Dictionary<int, CardResult>();

            List<int> allwildList = GetAllWildCard();
            int wildCard = m_table.WildCard;
            int allwildCount = allwildList.Count;
			foreach (int number in benchmark)
			{
                // A number repeated in benchmark is handled only the first time.
                if ( retDict.ContainsKey(number) )
                {
                    continue;
                }

                CardResult retCards = new CardResult();
				List<int> numberCardList = m_dictCards[number];

				// Read as Count >= reqCount: cards are collected only when there are enough.
				if (!(numberCardList.Count < reqCount))
				{
                    List<int> singleenough = new List<int>();
                    foreach ( int card in numberCardList )
                    {
                        retCards.normalCards.Add(card);
                        if (retCards.normalCards.Count == reqCount)
                        {
                            break;
                        }
                    } 
				}
                // Only a complete group is stored; an incomplete one falls through and nothing is
                // added for it.
                if (retCards.normalCards.Count == reqCount)
                {
                    retDict.Add(number, retCards);
                }
                else
                {
                    retCards.normalCards.AddRange(numberCardList);
                    if (retCards.normalCards.Count == 0 && !(fillWildCard && fillWildCardToNullColomn))
                    {
						continue;
                    } 

                }


            }

            return retDict;
        }

		/// <summary>
		/// Analyse player's cards with a certain UI pattern list.
		/// Put all cards into single, two-same, three-same and four-same cards.
		/// </summary>
		public AnalyseResult AnalyseCard(int[] benchmark)
		{
			// Groups the benchmark numbers by how many cards the hand holds of each. Numbers
			// holding 0 or more than 4 cards appear in no group.
			AnalyseResult result = new AnalyseResult();

            int number;
            List<int> numberCardList;
            foreach (int self_number in benchmark)
            {
				number = self_number;
				numberCardList = m_dictCards[number];
                // A single is stored as the card itself; a group of 2, 3 or 4 is stored under its
                // number. If benchmark repeats a number that has two or more cards, Dictionary.Add
                // throws.
                switch (numberCardList.Count)
                {
                    case 1:
                        result.singleCards.Add(numberCardList[0]);
                        break;
                    case 2:
                        result.twoSameCards.Add(number, new List<int>());
                        result.twoSameCards[number].AddRange(numberCardList);
                        break;
                    case 3:
                        result.threeSameCards.Add(number, new List<int>());
                        result.threeSameCards[number].AddRange(numberCardList);
                        break;
                    case 4:
                        result.fourSameCards.Add(number, new List<int>());
                        result.fourSameCards[number].AddRange(numberCardList);
                        break;
               }
            }
            return result;

		}

		/// <summary>
		/// Expects cards with equal numbers to sit next to each other, because runs are counted
		/// only forward from i. For example, 5,5,5,7 gives one triple of 5 and a single 7. A number
		/// already recorded as a pair, triple or four is skipped when it is met again.
		/// </summary>
		public static AnalyseResult AnalyseCard(List<int> cards)
		{
			AnalyseResult result = new AnalyseResult();

			for (int i = 0; i < cards.Count; i++)
			{
				int count = 1;
				int number = Card.ParseNumber(cards[i]);
				//first check wether the card exist in previous analysis results.

				if (result.singleCards.Contains(cards[i]))
				{
					continue;
				}
				if (result.twoSameCards.ContainsKey(number))
				{
					continue;
				}
				if (result.threeSameCards.ContainsKey(number))
				{
					continue;
				}
				if (result.fourSameCards.ContainsKey(number))
				{
					continue;
				}

				// Counting stops at the first card with a different number, so only the run that
				// starts at i counts.
				for (int j = i + 1; j < cards.Count; j++)
				{
					if (Card.ParseNumber(cards[j]) != number)
					{
						break;
					}
					else
					{
						count++;
					}
				}

				// A run longer than four is not stored at i. For 5,5,5,5,5: at i=0 the count is 5
				// and nothing is stored; at i=1 the count is 4, so cards 1 to 4 become the four;
				// later 5s are skipped.
				switch (count)
				{
					case 1:
						result.singleCards.Add(cards[i]);
						break;
					case 2:
						result.twoSameCards.Add(number, new List<int>());
						result.twoSameCards[number].Add(cards[i]);
						result.twoSameCards[number].Add(cards[i + 1]);
						break;
					case 3:
						result.threeSameCards.Add(number, new List<int>());
						result.threeSameCards[number].Add(cards[i]);
						result.threeSameCards[number].Add(cards[i + 1]);
						result.threeSameCards[number].Add(cards[i + 2]);
						break;
					case 4:
						result.fourSameCards.Add(number, new List<int>());
						result.fourSameCards[number].Add(cards[i]);
						result.fourSameCards[number].Add(cards[i + 1]);
						result.fourSameCards[number].Add(cards[i + 2]);
						result.fourSameCards[number].Add(cards[i + 3]);
						break;
				}
			}
			return result;
		}

        public int GetOneCard()
		{
            // Returns the first card of the first non-empty number list in key order, or 0 when
            // the hand is empty.
            int card = 0;
            foreach (KeyValuePair<int,List<int>> cardPair in m_dictCards)
            {
                if (cardPair.Value.Count > 0)
                {
                    card = cardPair.Value[0];
                    break;
                }
            }
			return card;
		}

        // Get certern(standard or color) card' occupancy.
        public int GetCardCount(int card)
		{
            // Counts the cards, within the given card's number list, that Card.Equals treats as
            // equal to it. A number with no key gives 0.
            int count = 0;
            
            int number = Card.ParseNumber(card);
            if (!Cards.ContainsKey(number))
            {
                return 0;
            }
            List<int> cards = Cards[number];
            foreach ( int c in cards )
            {
                if ( Card.Equals(c, card) )
                {
                    count++;
                }
            }
			return count;
        }

        /// <summary>
        /// Same matching as GetCardCount, but returns the matched cards; the list is empty when the
        /// number has no key.
        /// </summary>
        public List<int> GetCardList(int card)
        {
            List<int> cards = new List<int>();

            int number = Card.ParseNumber(card);

            if (!Cards.ContainsKey(number))
            {
                return cards;
            }

            List<int> numberCards = Cards[number];

            foreach (int c in numberCards)
            {
                if (Card.Equals(c, card))
                {
                    cards.Add(c);
                }
            }

            return cards;
        }

        //To pick up cards from right end of our cards, looks like from right to left.
        public bool SelectPlayOutCards(ref CardResult result)
        {
            // m_playOutPatterns is tried before m_leftPatterns. Within a list a random pattern is
            // chosen; if its Search finds nothing, it is removed from the field itself, so later
            // calls do not try it again.
            List<List<CardPatternEnum>> matchList = new List<List<CardPatternEnum>>();
            matchList.Add(m_playOutPatterns);
            matchList.Add(m_leftPatterns);

            Random r = new Random();
            int index;
            CardPatternEnum patternEm;
            List<CardResult> searchResult;
            foreach ( List<CardPatternEnum> patterns in matchList )
            { 
               // Stops when a search succeeds or the list runs out. A list that runs out stays
               // empty until it is refilled elsewhere.
               while(patterns.Count > 0 )
               {
                   index = r.Next(0, patterns.Count);
                   patternEm = patterns[index];
                   searchResult = this.Search(patternEm);
                   if (null == searchResult)
                   {
                       // After a removal the same list is tried again, with a new random index
                       // into the shorter list.
                       patterns.RemoveAt(index);
                       continue;
                   }

                   // Takes the first hit. result is assigned only on success; on false it is left
                   // unchanged.
                   result = searchResult[0];

                   return true;
               }
            }

            return false;
        }

        //To pick up given card pattern according to lastCardSeq, from right end of our cards.
        public bool SelectPlayOnCards(CardSeq lastCardSeq, ref List<CardResult> result)
        {
            // result is replaced by a new list from FindBiggerList, not appended to.
            result = FindBiggerList(lastCardSeq);

            return result.Count > 0;
        }

        //Put shunzi into key of numbers in shunziMap, e.g. shunziMap<4, vector(5,6,7,8,9)> in the case of the head key number is 4.
        public void CheckForShunzi(Dictionary<int, List<int>> cards, ref Dictionary<int, List<int>> shunziMap)
        {
            // For each start number, walks forward through numbers that exist, follow each other
            // and hold 1 to 3 cards. Four such steps mean the five numbers from the start onward
            // form a run. The start's own card count is not checked. Map keys are 0, 1, 2 in the
            // order found, and values are numbers, not cards. For example, numbers 4 to 8 each
            // held once give the entry {4,5,6,7,8}.
            shunziMap.Clear();
            int wildCard = GetTable().WildCard;
            List<int> allwildlist = GetAllWildCard();
            int shunziMapKey = 0;
            int count;
            int firstCardNum;
            int lastCardNum;
            int tempWild;
            List<int> firstCardByNumber, lastCardByNumber;
            List<int> tempShunzi;
            int shunziHeadCardNumber,
                shunziTailCardNumber;
            //Declaration end.
            foreach (KeyValuePair<int, List<int>> temp in cards)
            {
                // Per-start state: count counts successful steps, lastCardNum is the last number
                // reached, and tempWild counts same-colour card pairs between neighbouring
                // numbers.
                count = 0;
                firstCardNum = temp.Key;
                lastCardNum = temp.Key;
                tempWild = 0;
                firstCardByNumber = new List<int>();
                lastCardByNumber = new List<int>();
                do
                {
                    // Holds the cards of the number being left, which are compared by colour with
                    // the next number's cards.
                    firstCardByNumber = cards[firstCardNum];
                    firstCardNum++;

                    if (cards.ContainsKey(firstCardNum))
                    {
                        // A missing number, a gap, an empty number or four or more cards stops the
                        // walk through the break below. A missing next key also ends the do-while
                        // through its condition.
                        if (firstCardNum == lastCardNum + 1 && (cards[firstCardNum].Count > 0) && (cards[firstCardNum].Count < 4))
                        {
                            count++;
                            lastCardNum = firstCardNum;
                            lastCardByNumber = cards[firstCardNum];
                            foreach (int firstCard in firstCardByNumber)
                            {
                                foreach (int lastCard in lastCardByNumber)
                                {

                                    // Every same-colour pair between the two numbers adds one, so
                                    // neighbouring numbers that each hold several cards can add
                                    // more than one.
                                    if (Card.ParseColor(firstCard) == Card.ParseColor(lastCard))
                                    {
                                        tempWild++;
                                    }
                                }
                            }
                        }
                        else
                        {
                            //This break here is aimed at casading the outer do...while loop, I am clear now.
                            break;
                        }

                    }

                } while (count < 4 && cards.ContainsKey(firstCardNum));

                // Exactly four steps completed; the loop condition stops at four, so a longer run
                // is also recorded as several overlapping five-number entries.
                if (count == 4)
                {
                    //Now we have find a header call it temp.key, then check if it a header of consecutive 5 pairs.
                    tempShunzi = new List<int>();
                    shunziHeadCardNumber = temp.Key;
                    for (shunziTailCardNumber = 0; shunziTailCardNumber < 5; shunziTailCardNumber++)
                    {
                        tempShunzi.Add(shunziHeadCardNumber + shunziTailCardNumber);
                    }
                    // Sets m_haveTonghuashun only when exactly five same-colour matches were
                    // counted along this run; this method never resets it to false.
                    if (tempWild == 5)
                    {
                        m_haveTonghuashun = true;
                    }
                    //Put all consecutive 5 numbers into shunziMap.
                    shunziMap.Add(shunziMapKey, tempShunzi);
                    shunziMapKey++;
                }

            }
            return;
        }

        //Put all cards list with 3 cards with the same number into a vector santongVec.
        public void CheckForSanTongZhang(Dictionary<int, List<int>> cards, ref List<int> santongVec)
        {
            // Lists the numbers holding exactly three cards, in the order the dictionary lists its
            // keys, without sorting. CheckForSanShun relies on that order.
            santongVec.Clear();
            foreach (KeyValuePair<int, List<int>> temp in cards)
            {
                if (3 == temp.Value.Count)
                {
                    santongVec.Add(temp.Key);
                }
            }

        }

        //Put all cards list with 2 cards with the same number into a vector duiziVec.
        public void CheckForDuiZi(Dictionary<int, List<int>> cards, ref List<int> duiziVec)
        {
            // Numbers holding exactly two cards; two-card groups are not included in the triples
            // list.
            duiziVec.Clear();
            foreach (KeyValuePair<int, List<int>> temp in cards)
            {
                if (2 == temp.Value.Count)
                {
                    duiziVec.Add(temp.Key);
                }
            }
            if (duiziVec.Count != 0)
            {
                // Sorting is numeric, so 1, 2 and 3 come before 4 even though Init adds them after
                // 13. CheckForSanDaiEr and MakSanDaiErFromX use the first entry as the smallest
                // pair.
                duiziVec.Sort();
            }
        }

        //To put all consecutive 3 duizi into map with key of numbers in the front header of 3 duizi.
        public void CheckForSanLianDui(Dictionary<int, List<int>> cards, ref Dictionary<int, List<int>> sanlianduiMap)
        {
            // For each start number, collects the following numbers while each holds exactly two
            // cards. Three in a row give one entry. If 5 to 8 all hold pairs, both {5,6,7} and
            // {6,7,8} are stored.
            sanlianduiMap.Clear();

            int wildCard = GetTable().WildCard;
            List<int> allwildlist = GetAllWildCard();
            List<int> tempSanlianduiVec = new List<int>();
            int sanlianduiKey = 0;
            int count;
            int temp;
            foreach (KeyValuePair<int, List<int>> tempValue in cards)
            {
                temp = tempValue.Key;
                count = 0;
                int tempKey = tempValue.Key;
                do
                {                   //in the do
                    if (cards.ContainsKey(temp))
                    {             //first if
                        // temp and tempKey both step by one each time, so the walk moves along
                        // consecutive numbers and ends at the first number that does not hold
                        // exactly two cards.
                        if ((temp == tempKey) && (2 == cards[temp].Count))
                        {         //second if
                            tempSanlianduiVec.Add(temp);
                            count++;            //
                            temp++;
                            tempKey++;
                        }                      //end of second if
                        else
                        {
                            break;           //cast a longjump out of outside do...while()
                        }

                    }                  //end of first if.
                    else
                    {
                        break;
                    }


                } while (count < 3);            //out of the do 

                if (3 == count)
                {
                    // A copy is stored because tempSanlianduiVec is cleared and reused for the
                    // next start number.
                    sanlianduiMap.Add(sanlianduiKey, new List<int>(tempSanlianduiVec));
                    sanlianduiKey++;
                }
                tempSanlianduiVec.Clear();
            }

        }

        //To check if the value is in any vector of the map.
        public bool CheckCardInVecOfMap(Dictionary<int, List<int>> map, int val)
        {
            // Searches every list of the map for the value and returns at the first match; an
            // empty map gives false.
            foreach (KeyValuePair<int, List<int>> temp in map)
            {
                foreach (int tempVal in temp.Value)
                {
                    if (val == tempVal) return true;
                }
            }
            return false;
        }

        //To check if ypu cards give out a vector matches sandaier.
        public void CheckForSanDaiEr(List<int> santongCards, List<int> duiziCards, ref Dictionary<int, int> sandaierMap)
        {
            // Pairs each three-card number with the smallest two-card number. The result is empty
            // if either list is empty. For example, triples 9 and 11 with pairs 4 and 6 give 9→4
            // and 11→4.
            sandaierMap.Clear();
            if (0 != santongCards.Count && 0 != duiziCards.Count)
            {
                // Sorts the caller's list in place, so duiziCards is left sorted afterwards.
                duiziCards.Sort();
                foreach (int i in santongCards)
                {
                    sandaierMap.Add(i, duiziCards[0]);
                }

            }
        }

        //Count of consecutive vector in sanshunMap.
        public void CheckForSanShun(ref Dictionary<int, List<int>> sanshunMap)
         {
             // The triples list is recomputed only when empty, so this relies on it being fresh.
             // DoPlanForCardPattern refreshes it just before this call.
             sanshunMap.Clear();
             if (0 == this.m_santongzhangList.Count)
                 this.CheckForSanTongZhang(m_dictCards, ref m_santongzhangList);   //To check if three given number are equal, also put their into a map of m_santongzhangList.

             int begin = 0;
             int mapKey = 0;
             foreach (var sanzhang in this.m_santongzhangList)
             {
                 // begin == 0 means no triple has been seen yet; card numbers start at 1, so 0
                 // cannot be a real number.
                 if (0 == begin)
                     begin = sanzhang;
                 else
                 {
                     // Each pair of neighbouring triples that differ by one becomes a two-number
                     // entry. For triples 5, 6, 7 the entries are {5,6} and {6,7}. The numbers
                     // follow the dictionary's key order, so 13 followed by 1 does not count.
                     if (begin == sanzhang - 1)
                     {
                         List<int> shunsanVec = new List<int>();
                         shunsanVec.Add(begin);
                         shunsanVec.Add(sanzhang);
                         sanshunMap.Add(mapKey, shunsanVec);
                         mapKey++;
                     }
                     begin = sanzhang;
                 }

             }
        }

        //Make a vector of consecutive 5 numbers begin with number x in dictioanry m_dictCards.
        public bool MakeShunZiFromNumberX(int x, ref List<int> shunzi)
        {
            // Takes the first card of each number from x to x+4. It returns false as soon as one
            // of them is empty, leaving the cards collected so far in shunzi, and also returns
            // false when x has no key. x+4 must be a key as well, or the indexer throws.
            shunzi.Clear();
            int count;
            int headXPlusCount;
            //Declaration end.
            foreach (KeyValuePair<int, List<int>> temp in this.m_dictCards)
            {
                if (temp.Key == x)
                {
                    for (count = 0; count < 5; count++)
                    {
                        headXPlusCount = temp.Key + count;
                        // Any card of the number is accepted, so the result is not limited to one
                        // colour.
                        if (0 != this.m_dictCards[headXPlusCount].Count)
                        {
                            shunzi.Add(this.m_dictCards[headXPlusCount][0]);
                        }
                        else
                            return false;
                    }
                    return true;
                }
            }
            return false;
        }

        //Make n vector with each vector equals 2 cards given with the same number with target number.
        public bool MakeLianDuiFromNumberX(int x, ref List<int> liandui)
        {
            // Requires exactly two cards at each of x, x+1 and x+2 and appends all six. On failure
            // it returns false with the cards gathered so far left in liandui.
            liandui.Clear();
            int count, c;
            foreach (KeyValuePair<int, List<int>> temp in this.m_dictCards)
            {
                if (temp.Key == x)
                {
                    for (count = 0; count < 3; count++)
                    {
                        c = temp.Key + count;
                        if (2 == this.m_dictCards[c].Count)
                        {
                            foreach (var tempvalue in this.m_dictCards[c])
                            { liandui.Add(tempvalue); }
                        }
                        else
                        { return false; }
                    }
                    return true;
                }
            }
            return false;
        }

        //Make n vector with each vector equals 3 cards given with the same number with target number, n is left in the outter radix.
        public bool MakeSanShunFromNumberX(int x, ref List<int> sanshun)
        {
            // Requires exactly three cards at x and at x+1 and appends all six. On failure the
            // cards gathered so far stay in sanshun.
            sanshun.Clear();
            int count, c;
            foreach (KeyValuePair<int, List<int>> temp in this.m_dictCards)
            {
                if (temp.Key == x)
                {
                    for (count = 0; count < 2; count++)
                    {
                        c = temp.Key + count;
                        if (3 == this.m_dictCards[c].Count)
                        {
                            foreach (var tempvalue in this.m_dictCards[c]) sanshun.Add(tempvalue);
                        }
                        else
                            return false;
                    }
                    return true;
                }
            }

            return false;
        }

        //Make sandaier from two same number cards, duizi, and three same cards.
        public void MakSanDaiErFromX(List<int> sanzhangX, ref List<int> sandaier)
        {
            // Copies the given triple, then appends every card of the smallest two-card number. At
            // least one pair has to exist, because the first entry of m_duiziList is read.
            sandaier.Clear();
            int insertVal;
            foreach (var temp in sanzhangX)
            {
                insertVal = temp;
                sandaier.Add(insertVal);
            }
            foreach (var tempVal in this.m_dictCards)
            {
                // Refills the pair list only if it is empty. DoPlanForCardPattern normally fills
                // it beforehand.
                if (0 == this.m_duiziList.Count)
                    CheckForDuiZi(this.m_dictCards, ref this.m_duiziList);
                // Matches the key against the smallest pair number. Sorting put 1, 2 and 3 first,
                // so a low key can be chosen here.
                if (tempVal.Key == this.m_duiziList[0])
                {
                    foreach (var tempCard in tempVal.Value)
                    {

                        insertVal = tempCard;
                        sandaier.Add(insertVal);
                    }
                }

            }
        }

        // Input two radix x and real num, real num is reality number of two king cards.
        public void CatchRealSizeOfNumber(int numberX, ref int realNum)
        {
            // Maps a number to the size used for ordering plans. Numbers up to 3 gain 13, numbers
            // from 14 up gain 3, and all others stay the same. For example, 1 becomes 14, 3
            // becomes 16, 4 stays 4, 13 stays 13, 14 becomes 17 and 17 becomes 20.
            if (3 >= numberX)
            {
                realNum = numberX + 13;
            }
            else if (14 <= numberX)
               realNum = numberX + 3;
        
            else
                realNum = numberX;
        }

        // To combine a new map from key of realNum to value vector of cards with the e.Key is equal to the value of radix realNum of cards[e.Key].value.
        public void ReRankCardsByRealSize(Dictionary<int, List<int>> srcCards, ref Dictionary<int, List<int>> dstCards)
        {
            // Rebuilds the hand keyed by mapped size, in ascending order, so keys 4 to 13 and then
            // 1, 2, 3 become 4 to 16. The values are the hand's own list objects, not copies.
            dstCards.Clear();
            Dictionary<int, List<int>> cardsReMake = new Dictionary<int,List<int>>();
            int RealSize;
            foreach (KeyValuePair<int, List<int>> temp in srcCards)
            {
                RealSize = 0;
                CatchRealSizeOfNumber(temp.Key, ref RealSize);
                // Two source numbers that map to the same size would make this Add throw.
                cardsReMake.Add(RealSize, temp.Value);
            }
            // dstCards is replaced through ref with a new dictionary; the one cleared above is not
            // the one the caller gets back.
            dstCards = cardsReMake.OrderBy(o => o.Key).ToDictionary(p => p.Key, p => p.Value);
        }

        // To setup all vectors for card analyser.
        public void DoPlanForCardPattern()
        {
            // Order matters: the pair and triple lists are built first, because CheckForSanShun
            // and CheckForSanDaiEr read them.
            this.CheckForDuiZi(this.m_dictCards, ref this.m_duiziList);
            this.CheckForSanTongZhang(this.m_dictCards, ref this.m_santongzhangList);
            this.CheckForShunzi(this.m_dictCards, ref this.m_shunziMap);
            this.CheckForSanLianDui(this.m_dictCards, ref this.m_sanlianduiMap);
            this.CheckForSanShun(ref this.m_sanshunMap);
            this.CheckForSanDaiEr(this.m_santongzhangList, this.m_duiziList, ref this.m_sandaierMap);
            
        }

        //To find a suitable solution of a series of card patterns for each radix of cards.
        public void ParseForBestCards()
        {
            // Rebuilds the analysis, then walks the hand by ascending mapped size and records one
            // plan (cards and pattern) per held number, keyed by mapped size. Empty numbers get no
            // plan.
            this.DoPlanForCardPattern();
            m_bestIdeaForEachNumber.Clear();
            bool fullWang = false;
            Dictionary<int, List<int>> bestCardsWithRealSize = new Dictionary<int,List<int>>();
            this.ReRankCardsByRealSize(this.m_dictCards, ref bestCardsWithRealSize);
            int currCardCount;
            foreach (KeyValuePair<int,List<int>> indexedcard in bestCardsWithRealSize)
            {
                // Numbers that parse to 16 or 17 are handled first; every other number is classed
                // by its card count: 1, 2, 3, 4–5, or 6 and more.
                currCardCount = indexedcard.Value.Count;
                if (0 == currCardCount)
                    continue;
                else if (16 == Card.ParseNumber(indexedcard.Value[0]))  //task all small king cards.
                {
                    // Two of these are not recorded yet; the flag defers them to the 17 branch so
                    // both can be planned as WangZha.
                    if (2 == indexedcard.Value.Count)
                    {
                        fullWang = true;
                    }
                    else
                    {
                        var currBestSPLIT = new KeyValuePair<List<int>, CardPatternEnum>(indexedcard.Value, CardPatternEnum.DanPai);
                        m_bestIdeaForEachNumber.Add(indexedcard.Key, currBestSPLIT);
                    }
                    continue;
                }
                else if (17 == Card.ParseNumber(indexedcard.Value[0]))
                {
                    // With the flag set and two cards here, both this size and the size just below
                    // are planned as WangZha.
                    if (fullWang && 2 == indexedcard.Value.Count)
                    {
                        var prevBest = new KeyValuePair<List<int>, CardPatternEnum>(this.m_dictCards[indexedcard.Key - 1], CardPatternEnum.WangZha);
                        this.m_bestIdeaForEachNumber.Add(indexedcard.Key - 1, prevBest);
                        var currBestMULTI = new KeyValuePair<List<int>, CardPatternEnum>(indexedcard.Value, CardPatternEnum.WangZha);
                        this.m_bestIdeaForEachNumber.Add(indexedcard.Key, currBestMULTI);
                    }
                    else
                    {
                        if (!fullWang)
                        {
                            if (indexedcard.Value.Count == 1)
                            {
                                var currBestSPLITSIN = new KeyValuePair<List<int>, CardPatternEnum>(indexedcard.Value, CardPatternEnum.DanPai);
                                this.m_bestIdeaForEachNumber.Add(indexedcard.Key, currBestSPLITSIN);
                            }
                            else
                            {
                                var currBestSPLITDUI = new KeyValuePair<List<int>, CardPatternEnum>(indexedcard.Value, CardPatternEnum.DuiZi);
                                this.m_bestIdeaForEachNumber.Add(indexedcard.Key, currBestSPLITDUI);
                            }
                        }
                        else
                        {
                            // The flag was set but this number does not hold two cards, so the
                            // deferred entry just below becomes DuiZi and this one is planned by
                            // its own count.
                            var prevMULTIBest = new KeyValuePair<List<int>, CardPatternEnum>(m_dictCards[indexedcard.Key - 1], CardPatternEnum.DuiZi);
                            this.m_bestIdeaForEachNumber.Add(indexedcard.Key - 1, prevMULTIBest);
                            if (indexedcard.Value.Count == 1)
                            {
                                var currBestSPLITSING = new KeyValuePair<List<int>, CardPatternEnum>(indexedcard.Value, CardPatternEnum.DanPai);
                                this.m_bestIdeaForEachNumber.Add(indexedcard.Key, currBestSPLITSING);
                            }
                            else
                            {
                                var currBestSPLITDUI = new KeyValuePair<List<int>, CardPatternEnum>(indexedcard.Value, CardPatternEnum.DuiZi);
                                this.m_bestIdeaForEachNumber.Add(indexedcard.Key, currBestSPLITDUI);
                            }
                            
                        }
                    }
                    continue;
                }
                else if ( 1 == currCardCount )   //pick single dan pai or shunzi.
                {
                    //This block, make shunzi from dan pai.
                    bool recomposeShunzi = this.CheckIfCanBeHeadOfShunZi(indexedcard.Key);
                    // A single becomes the first card of a five-card run when
                    // CheckIfCanBeHeadOfShunZi matches its size; otherwise it stays DanPai.
                    if (recomposeShunzi)
                    {
                        var complementCard = new List<int>();
                        this.MakeShunZiFromNumberX(indexedcard.Key, ref complementCard);
                        var currBestMULTISHUNZI = new KeyValuePair<List<int>, CardPatternEnum>(complementCard, CardPatternEnum.ShunZi);
                        this.m_bestIdeaForEachNumber.Add(indexedcard.Key, currBestMULTISHUNZI);

                    }
                    else
                    {
                        var currBestSPLITSING = new KeyValuePair<List<int>, CardPatternEnum>(indexedcard.Value, CardPatternEnum.DanPai);
                        this.m_bestIdeaForEachNumber.Add(indexedcard.Key, currBestSPLITSING);
                    }
                    continue;
                }
                else if (2 == currCardCount)
                {
                    //pick up ANY single splited duizi or lian duo.
                    bool recomposeLianduizi = this.CheckIfCanBeHeadOfSanLianDui(indexedcard.Key);
                    // A pair heading a recorded run of three pairs becomes LianDui, built by
                    // MakeLianDuiFromNumberX; otherwise it stays DuiZi.
                    if (recomposeLianduizi)
                    {
                        var newLianDuizi = new List<int>();
                        this.MakeLianDuiFromNumberX(indexedcard.Key, ref newLianDuizi);
                        var currBestMULTILIANDUI = new KeyValuePair<List<int>, CardPatternEnum>(newLianDuizi, CardPatternEnum.LianDui);
                        this.m_bestIdeaForEachNumber.Add(indexedcard.Key, currBestMULTILIANDUI);
                    }
                    else
                    {
                        var currBestSPLITDUI = new KeyValuePair<List<int>, CardPatternEnum>(indexedcard.Value, CardPatternEnum.DuiZi);
                        this.m_bestIdeaForEachNumber.Add(indexedcard.Key, currBestSPLITDUI);
                    }
                    continue;
                }
                else if (3 == currCardCount)
                {
                    //pick up ANY single splited santiao or sanshun.
                    bool recomposeSanShun = this.CheckIfCanBeHeadOfSanShun(indexedcard.Key);

                    // A triple heading a recorded SanShun entry becomes SanShun covering two
                    // numbers; otherwise it stays SanTongZhang.
                    if (recomposeSanShun)
                    {
                        var newSanShun = new List<int>();
                        this.MakeSanShunFromNumberX(indexedcard.Key, ref newSanShun);
                        var currBestMULTISANSHUN = new KeyValuePair<List<int>, CardPatternEnum>(newSanShun, CardPatternEnum.SanShun);
                        this.m_bestIdeaForEachNumber.Add(indexedcard.Key, currBestMULTISANSHUN);
                    }
                    else
                    {
                        var currBestSPLITSANZHANG = new KeyValuePair<List<int>, CardPatternEnum>(indexedcard.Value, CardPatternEnum.SanTongZhang);
                        this.m_bestIdeaForEachNumber.Add(indexedcard.Key, currBestSPLITSANZHANG);
                    }
                    continue;
                }
                else if (currCardCount >= 4 && currCardCount <= 5)
                {
                    //pick up ANY single splited zhadan.
                    var currBestSPLITXIAOZHADAN = new KeyValuePair<List<int>, CardPatternEnum>(indexedcard.Value, CardPatternEnum.XiaoZhaDan);
                    // Four or five cards of one number are planned as XiaoZhaDan.
                    this.m_bestIdeaForEachNumber.Add(indexedcard.Key, currBestSPLITXIAOZHADAN);
                    continue;
                }
                else if (currCardCount >= 6)
                {
                    // Six or more cards of one number are planned as DaZhaDan.
                    var currBestSPLITDAZHADAN = new KeyValuePair<List<int>, CardPatternEnum>(indexedcard.Value, CardPatternEnum.DaZhaDan);
                    this.m_bestIdeaForEachNumber.Add(indexedcard.Key, currBestSPLITDAZHADAN);
                    continue;
                }

            }

          
        }
        //To check if it to be good to recompose a shunzi with the number cardNumber.(Beginning check 1)
        public bool CheckIfCanBeHeadOfShunZi(int cardNumber)
        {
            // Compares cardNumber with Card.ParseNumber of the first value of each m_shunziMap
            // entry and returns true at the first match.
            foreach (KeyValuePair<int, List<int>> shunzi in m_shunziMap)
            {
                if (cardNumber == Card.ParseNumber(shunzi.Value[0]))
                {
                    return true;
                }
            }
            return false;
        }

        //To check if it to be good to recompose a lianduizi with the number cardNumber.
        public bool CheckIfCanBeHeadOfSanLianDui(int cardNumber)
        {
            // Same test as CheckIfCanBeHeadOfShunZi, on m_sanlianduiMap.
            foreach (KeyValuePair<int, List<int>> lianduizi in m_sanlianduiMap)
            {
                if (cardNumber == Card.ParseNumber(lianduizi.Value[0]))
                {
                    return true;
                }
            }
            return false;
        }

        //To check if it to be good to recompose a sanshun with the number cardNumber.
        public bool CheckIfCanBeHeadOfSanShun(int cardNumber)
        {
            // Same test as CheckIfCanBeHeadOfShunZi, on m_sanshunMap.
            foreach (KeyValuePair<int, List<int>> sanshun in m_sanshunMap)
            {
                if (cardNumber == Card.ParseNumber(sanshun.Value[0]))
                {
                    return true;
                }
            }
            return false;
        }

        //To check if it to be good to recompose a sandaier with the number cardNumber.
        public bool CheckIfCanBeHeadOfSanDaiEr(int cardNumber)
        {
            // Compares directly with the map keys, which are three-card numbers, without parsing.
            foreach (KeyValuePair<int, int> sandaier in m_sandaierMap)
            {
                if (cardNumber == sandaier.Key)
                {
                    return true;
                }
            }
            return false;
        }

        //To check if the cards with max number in given vector can be bomb.
        public bool CanBeBomb(List<int> cards)
        {
            // True as soon as any card's number holds four or more cards in the hand; an empty
            // list gives false.
            foreach (int card in cards)
            {
                if (CanBeBomb(Card.ParseNumber(card)))
                {
                    return true;
                }
            }
            return false;
        }
        
        //To count the cards with certern number got from CanBeBomb(List<int> cards).
        public bool CanBeBomb(int number)
        {
            // Each card's number must be a key of the hand, or the indexer throws.
            int cardCount = m_dictCards[number].Count;
            if (cardCount >= 4)
            {
                return true;
            }
            return false;
        }

        //To find a best solution to what enemy last shot a bullet onto our body, and if this is available then only act it.
        public bool SuppressEnemy(CardSeq lastCardSeq, ref List<CardResult> result, int enmeyContinus)
        {
            // Prepares the previous play, works out whether this hand is a single bomb, and lets
            // ChooseBestOn fill result. result must be a list, because ChooseBestOn may add to it.
            CardPattern lastCardEnmeyPattern = CardPatternManager.Instance.GetCardPattern(lastCardSeq.pattern);
            lastCardEnmeyPattern.Sort(GetTable(), lastCardSeq.listCards);
            // When true, this is passed to ChooseBestOn as icicbt, which forces its fallback
            // searches.
            bool canBeTerminated = this.CheckIfCanBeTerminate(); 

            // pl is 2 plus enmeyContinus. With 0 only the planned matches are tried; with 1 or
            // more (pl above 2) the fallback search runs if no plan matched; with 2 or more (pl of
            // 4) the final FindBiggerList stage is reached if everything before it fails.
            ChooseBestOn(lastCardSeq, ref result, 2 + enmeyContinus, canBeTerminated);

            if (result.Count != 0)
            {
                return true;
            }

            return false;
        }

        //To choose out the smallest card pattern to play out in the beginning of a round, or this round was released by opposite side.
        public bool ChooseBestOut(ref CardResult result)
        {
            // Uses the plans made by ParseForBestCards in ascending size order. result must be a
            // non-null object, since its fields are assigned.
            this.ParseForBestCards();
            foreach (KeyValuePair<int, KeyValuePair<List<int>, CardPatternEnum>> idea in m_bestIdeaForEachNumber)
            {
                if (0 == idea.Key)
                {
                }
                else
                {
                    // Plans whose pattern's integer value is above 12 are passed over in this
                    // first pass; the first plan at 12 or below is used.
                    if ((Int32)idea.Value.Value > 12)
                        continue;
                    // The cards are copied, so result does not share a list with the hand.
                    result.normalCards = new List<int>(idea.Value.Key);
                    result.pattern = idea.Value.Value;
                    return true;
                }
            }

            // If every plan was passed over, the smallest-size plan is used whatever its pattern;
            // with no plans the method returns false.
            if (m_bestIdeaForEachNumber.Count != 0)
            {
                var frontIdea = m_bestIdeaForEachNumber.First();
                result.normalCards = new List<int>(frontIdea.Value.Key);
                result.pattern = frontIdea.Value.Value;
                return true;
            }
            else
                return false;
        }

        //To choose out the single card pattern for the beginning of callback, with 0 for can't, 1 for ofcourse.
        public void ChooseBestOn(CardSeq lastCardSeq, ref List<CardResult> result, int pl, bool icicbt )
        {
            // First collects plans that have the same pattern as the previous play and beat it.
            // Further searches run only if none was found and pl allows it, or when icicbt is
            // true. m_cardState is set to 1 when a later stage leaves cards in result.
            this.ParseForBestCards();

            //choose the fastest of one ways, or one bomb to front away.
            int hungryNumber;
            foreach( KeyValuePair<int, KeyValuePair<List<int> ,CardPatternEnum>> idea in m_bestIdeaForEachNumber )
            {
                // Only plans with exactly the previous play's pattern are considered at this
                // stage.
                if (idea.Value.Value == lastCardSeq.pattern)
                {
                    hungryNumber = 0;
                    // The size to beat comes from the number of the previous play's first card.
                    // For example, number 2 gives 15, so a plan keyed 13 is skipped and one keyed
                    // 16 is kept.
                    CatchRealSizeOfNumber(Card.ParseNumber(lastCardSeq.listCards[0]), ref hungryNumber);
                    var currCardResult = new CardResult();
                    currCardResult.normalCards = new List<int>(idea.Value.Key);
                    currCardResult.pattern = idea.Value.Value;
                    
                    // For bomb-level patterns, plan size is not compared; the table's GreaterThan
                    // decides instead.
                    if (idea.Value.Value < CardPatternEnum.XiaoZhaDan)
                    {
                        if (idea.Key > hungryNumber)
                        {
                            result.Add(currCardResult);
                        }
                    }
                    else
                    {
                        var lastCardResult = new CardResult();
                        lastCardResult.normalCards = lastCardSeq.listCards;
                        lastCardResult.pattern = lastCardSeq.pattern;
                        if (m_table.GreaterThan(currCardResult, lastCardResult))
                        {
                            result.Add(currCardResult);
                        }
                    }
                }
            }

            // && binds before ||, so this reads (no match and pl > 2) or icicbt. With icicbt true
            // the earlier matches are discarded, because result is reassigned below.
            if (result.Count == 0 && pl > 2 || icicbt)
            {
                var simpleSearchCp = CardPatternManager.Instance.GetCardPattern(lastCardSeq.pattern);
                // result now refers to the new list returned by the pattern, not the caller's
                // original list.
                result = simpleSearchCp.FindBiggerList(this, lastCardSeq);

                if (result.Count == 0)
                {      //Pick up any bomb to destory beastility we can't handle at this moment.
                    // If nothing bigger was found, every number holding exactly four cards is
                    // offered as XiaoZhaDan.
                    foreach (KeyValuePair<int, List<int>> surroudCard in m_dictCards)
                    {
                        if (4 == surroudCard.Value.Count)
                        {
                            //Temply no soft bomb will be used here.
                            if (lastCardSeq.pattern < CardPatternEnum.XiaoZhaDan)
                            {
                                var lastCardResult = new CardResult();
                                lastCardResult.normalCards = new List<int>(surroudCard.Value);
                                lastCardResult.pattern = CardPatternEnum.XiaoZhaDan;
                                result.Add(lastCardResult);
                            }
                            else if (lastCardSeq.pattern == CardPatternEnum.XiaoZhaDan && 4 == lastCardSeq.listCards.Count && m_table.Benchmark.IndexOf(surroudCard.Key) > m_table.Benchmark.IndexOf(Card.ParseNumber(lastCardSeq.listCards[0])))
                            {
                                // Against a four-card XiaoZhaDan, a four of our own is offered
                                // only if its number comes later in the table Benchmark than the
                                // previous play's number.
                                var lastCardResult = new CardResult();
                                lastCardResult.normalCards = new List<int>(surroudCard.Value);
                                lastCardResult.pattern = CardPatternEnum.XiaoZhaDan;
                                result.Add(lastCardResult);
                            }
                        }
                    }
                }
                // Same precedence as above: (still empty and pl >= 4) or icicbt. result is
                // replaced by Player.FindBiggerList, which adds BigPatternList hits.
                if (result.Count == 0 && pl >= 4 || icicbt)
                {
                    result = this.FindBiggerList(lastCardSeq);
                    var lastCardResult = new CardResult();
                    lastCardResult.normalCards = lastCardSeq.listCards;
                    lastCardResult.pattern = lastCardSeq.pattern;
                    //find and take out all matches without our back ends.

                    foreach (var takeout in result)
                    {
                        // Returns at the first entry the table says beats the previous play,
                        // leaving the whole list in result; this early return skips the
                        // m_cardState update below.
                        if (m_table.GreaterThan(takeout, lastCardResult))
                        {
                            //a solution find out...
                            return;
                            
                        }
                    }
                    // Nothing in the list beats the previous play, so it is emptied.
                    result.Clear();

                }
                // A non-empty result here means a fallback stage chose the reply; GetCardState
                // reports false afterwards.
                if (0 != result.Count)
                    this.m_cardState = 1;

            }
        }

        /// <summary>
        /// True when any number holds four or more cards.
        /// </summary>
        public bool CheckIfHasBomb()
        {
            foreach (var numCards in this.m_dictCards)
            {
                if (numCards.Value.Count >= 4)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Holds only when the hand's cards are all of one number, four or more of them (one bomb).
        /// </summary>
        public bool CheckIfCanBeTerminate()
        {
            if (1 == this.m_dictCards.Count(e => e.Value.Count > 0) && this.CheckIfHasBomb())
            {
                return true;
            }
            return false;
        }

        public bool SuppressAlly(CardSeq lastCardSeq, ref List<CardResult> result)
        {
            CardPattern lastCardAlliedPattern = CardPatternManager.Instance.GetCardPattern(lastCardSeq.pattern);
            lastCardAlliedPattern.Sort(GetTable(), lastCardSeq.listCards);
            //A tag to determine if the cards we want callback are available.
            bool canBeTerminated = this.CheckIfCanBeTerminate(); 
            // Returns false unless three things hold: the previous play is below XiaoZhaDan, its
            // first card's number is at most 11, and this hand is a single bomb.
            if (lastCardSeq.pattern >= CardPatternEnum.XiaoZhaDan || Card.ParseNumber(lastCardSeq.listCards[0]) > 11 || !canBeTerminated)
            {
                return false;
            }
            else
            {
                // canBeTerminated is true on this path, so ChooseBestOn runs its fallback searches
                // even though pl is 1.
                ChooseBestOn(lastCardSeq, ref result, 1, canBeTerminated);
                if (result.Count != 0)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// True while m_cardState is 0; ChooseBestOn sets it to 1 when a fallback stage picked the
        /// reply.
        /// </summary>
        public bool GetCardState()
        {
            return this.m_cardState == 0;
        }
        public void SetCardState(Int32 val)
        {
            this.m_cardState = (Int32)val;
        }

        /// <summary>
        /// Three-card numbers from CheckForSanTongZhang, read by CheckForSanShun and
        /// CheckForSanDaiEr.
        /// </summary>
        List<int>
            m_santongzhangList = new List<int>();

        Dictionary<int, List<int>>
            m_wangzhaMa = new Dictionary<int, List<int>>();

        /// <summary>
        /// Two-card numbers sorted ascending by CheckForDuiZi; MakSanDaiErFromX takes the first
        /// one.
        /// </summary>
        List<int>
            m_duiziList = new List<int>();

        Dictionary<int, List<int>>
            m_zhadanMap = new Dictionary<int, List<int>>();

        Dictionary<int, List<int>>
            m_dazhadanMap = new Dictionary<int, List<int>>();

        /// <summary>
        /// Set to true by CheckForShunzi when a run shows exactly five same-colour matches.
        /// </summary>
        bool m_haveTonghuashun = false;

        Dictionary<int, List<int>>
            m_tonghuashunMap = new Dictionary<int, List<int>>();

        /// <summary>
        /// Runs of three pairs from CheckForSanLianDui, read by CheckIfCanBeHeadOfSanLianDui.
        /// </summary>
        Dictionary<int, List<int>>
            m_sanlianduiMap = new Dictionary<int, List<int>>();

        /// <summary>
        /// Five-number runs from CheckForShunzi, read by CheckIfCanBeHeadOfShunZi.
        /// </summary>
        Dictionary<int, List<int>>
            m_shunziMap = new Dictionary<int, List<int>>();

        /// <summary>
        /// Two-number triple runs from CheckForSanShun, read by CheckIfCanBeHeadOfSanShun.
        /// </summary>
        Dictionary<int, List<int>>
            m_sanshunMap = new Dictionary<int, List<int>>();

        /// <summary>
        /// Triple number to smallest pair number, filled by CheckForSanDaiEr.
        /// </summary>
        Dictionary<int, int>
            m_sandaierMap = new Dictionary<int, int>();

        /// <summary>
        /// One plan per held number, keyed by mapped size. ParseForBestCards fills it, and
        /// ChooseBestOut and ChooseBestOn read it. Single-number plans share their card list with
        /// the hand.
        /// </summary>
        private Dictionary<int, KeyValuePair<List<int>, CardPatternEnum>>
			m_bestIdeaForEachNumber = new Dictionary<int, KeyValuePair<List<int>, CardPatternEnum>>();

		private LinkedList<Queue>
			m_outCardQueue = new LinkedList<Queue>();
	}
}
