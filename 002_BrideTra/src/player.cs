/*
 * Keeps one seat's hand of cards, checks and plays the hands it chooses, and picks plays
 * automatically by searching patterns or by building a plan of the best pattern for each card
 * number. The hand is held three ways: m_dictCards and m_sortCards share the same number keys, and
 * m_hashsetCards is a flat set of card values. Init, AddCards and RemoveCards change the hand, and
 * each of them empties the per-pattern cache that Search fills. SetTable must run before Init,
 * because Init, the wild-card helpers and every comparison read the level card, wild cards and
 * benchmark from the table. On the planning path, ParseForBestCards runs DoPlanForCardPattern to
 * build run, pair and triple maps, then gives each number a best pattern; ChooseBestOut and
 * ChooseBestOn read that plan, and SuppressEnemy and SuppressAlly wrap ChooseBestOn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BrideTra
{
    
    internal class Player
	{
		/// <summary>
		/// Table this player sits at, set by SetTable; the level card, wild cards, benchmark order
		/// and the GreaterThan comparison all come from it.
		/// </summary>
		private Table m_table;

		private ulong m_id = 0;

		/// <summary>
		/// Cards grouped by number: 1 is A, 2 is 2, 3 to 13 are 3 to K, and 14 and 15 are the
		/// jokers. Init creates every key, and a card whose number has no key cannot be added.
		/// </summary>
		private Dictionary<int, List<int>> m_dictCards = new Dictionary<int, List<int>>();
		/// <summary>
		/// Holds the same cards under the same keys as m_dictCards, but Init adds the level card's
		/// key last rather than in number order.
		/// </summary>
		private Dictionary<int, List<int>> m_sortCards = new Dictionary<int, List<int>>();

		/// <summary>
		/// Flat set of all card values in hand, used by CheckExistCards for ownership checks when a
		/// play is made.
		/// </summary>
		private HashSet<int> m_hashsetCards = new HashSet<int>();

		private List<int> m_lastCardList = new List<int>();
		
		private int m_seatId = 0;

		private int m_rank = 0;
		private List<int> m_rankHistory = new List<int>();

		/// <summary>
		/// Second list that SelectPlayOutCards tries once m_playOutPatterns has run out.
		/// </summary>
		private List<CardPatternEnum> m_leftPatterns = new List<CardPatternEnum>();

		/// <summary>
		/// Patterns SelectPlayOutCards picks from at random; Init refills it and entries are
		/// removed as they fail to match.
		/// </summary>
		private List<CardPatternEnum> m_playOutPatterns = new List<CardPatternEnum>();

		/// <summary>
		/// Cache of Search results keyed by pattern, holding only searches that found something;
		/// every change to the hand clears it.
		/// </summary>
		private Dictionary<CardPatternEnum, List<CardResult>> m_searchResultList = new Dictionary<CardPatternEnum, List<CardResult>>();

		private List<CardResult> m_lastSearchResultList = new List<CardResult>();

		private List<int> m_benchmark = new List<int>();



		private LinkedList<Queue> m_OutCardQueue = new LinkedList<Queue>();

		private Dictionary<int, List<int>> m_relatedCards = new Dictionary<int, List<int>>();
		private Dictionary<int, List<int>> m_singleCards = new Dictionary<int, List<int>>();
		// 选出牌时的状态
		private int m_cardState = 0;

		//同花顺图
		private Boolean m_haveTonghuashun = false;
		/// <summary>
		/// Run starts found by CheckForShunzi, keyed 0, 1, 2… with each value listing five card
		/// numbers.
		/// </summary>
		private Dictionary<int, List<int>> m_shunziMap = new Dictionary<int, List<int>>();
		/// <summary>
		/// Numbers holding exactly three cards, from CheckForSanTongZhang; CheckForSanShun rebuilds
		/// it when empty.
		/// </summary>
		private List<int> m_santongzhangList = new List<int>();
		private Dictionary<int, List<int>> m_wangzhaMa = new Dictionary<int, List<int>>();
		/// <summary>
		/// Numbers holding exactly two cards, sorted ascending, so element 0 is the pair
		/// MakSanDaiErFromX attaches.
		/// </summary>
		private List<int> m_duiziList = new List<int>();
		private Dictionary<int, List<int>> m_zhadanMap = new Dictionary<int, List<int>>();
		private Dictionary<int, List<int>> m_dazhadanMap = new Dictionary<int, List<int>>();
		private Dictionary<int, List<int>> m_tonghuashunMap = new Dictionary<int, List<int>>();
		/// <summary>
		/// Runs of three consecutive pair numbers, from CheckForSanLianDui.
		/// </summary>
		private Dictionary<int, List<int>> m_sanlianduiMap = new Dictionary<int, List<int>>();
		/// <summary>
		/// Pairs of adjacent triple numbers, from CheckForSanShun.
		/// </summary>
		private Dictionary<int, List<int>> m_sanshunMap = new Dictionary<int, List<int>>();
		/// <summary>
		/// Maps each triple number to the number of the lowest pair, from CheckForSanDaiEr.
		/// </summary>
		private Dictionary<int, int> m_sandaierMap = new Dictionary<int, int>();
		//每个数字的最佳组合
		private Dictionary<int, KeyValuePair<List<int>, CardPatternEnum>> m_bestIdeaForEachNumber = new Dictionary<int, KeyValuePair<List<int>, CardPatternEnum>>();
		//新的出牌优先级策略
		private LinkedList<Queue> m_outCardQueue = new LinkedList<Queue>();
		//解序列，排序
		private static LinkedList<Queue> SortLinkedList(LinkedList<Queue> linkedlist)
		{
			// Insertion sort into a new list by Queue's < operator. Each item goes before the
			// first element it is less than, so equal items keep their input order. Example: 3,1,2
			// becomes [3], then [1,3], then [1,2,3].
			LinkedList<Queue> retList = new LinkedList<Queue>();
			foreach(Queue q in linkedlist)
			{
				LinkedListNode<Queue> t = retList.First;
				while (true)
				{
					if (t == null)
					{
						retList.AddLast(q);
						break;
					}
					if (q < t.Value)
					{
						retList.AddBefore(t, q);
						break;
					}

					t = t.Next;
				}
			}
			return retList;
		}

		//发牌时使用
		public void NextRound()
		{
			// Removes the number keys themselves, not only their cards, so Init must run again
			// before AddCards can store anything. m_sortCards is left as it is.
			m_dictCards.Clear();
			m_hashsetCards.Clear();
			m_lastCardList.Clear();
		}

		public bool PlayCard(CardResult result, CardSeq lastCardSeq)
		{
			// Every card must be in hand, and each wild card must pair with exactly one
			// replacement card saying what it stands for.
			if (!CheckExistCards(result.normalCards) || !CheckExistCards(result.wildCards) || result.wildCards.Count != result.replaceCards.Count)
			{
				return false;
			}

			//顺子，连对，将对组合为一个组合
			CardSeq combinationResult = new CardSeq();
			combinationResult.pattern = result.pattern;
			// The pattern is checked on the normal cards plus the replacements, so a wild card
			// counts as the card it replaces, not as itself.
			combinationResult.listCards.AddRange(result.normalCards);
			combinationResult.listCards.AddRange(result.replaceCards);

            CardPattern pattern =  InstanceClass<CardPatternManager>.Instance.GetCardPattern(result.pattern);

            //检查组合是否合理
            if (pattern == null)
			{
				if (CommonApi.PrintSpecialLog != null)
				{
                    string logStr = string.Format("PlayCard failed, Player id:{0} SeatId:{1} has not pattern {2}",
						Id, SeatId, result.ToCardString());
					CommonApi.PrintSpecialLog(CommonApi.LogLevel.Error, logStr);
				}
				return false;
			}

			// Check gets this player as well as the cards, so a pattern can consult the hand or
			// its table.
			if (!pattern.Check(this, combinationResult.listCards))
			{
				if (CommonApi.PrintSpecialLog != null)
				{
                    string logStr = string.Format("PlayCard failed, Player id:{0} SeatId:{1} pattern {2} Check Failed",
						Id, SeatId, combinationResult.ToCardString());
					CommonApi.PrintSpecialLog(CommonApi.LogLevel.Error, logStr);
				}
				return false;
			}

			// With no previous play or an empty one, this player is leading, and any valid pattern
			// may be played.
			if (lastCardSeq == null || lastCardSeq.listCards.Count == 0)
			{
				return true;
			}
			
			//检查牌是否能出
			bool ret = m_table.GreaterThan(combinationResult, lastCardSeq);
			if (!ret && CommonApi.PrintSpecialLog != null)
			{
                string logStr = string.Format("PlayCard failed, Player id:{0} SeatId:{1} pattern {2} is not bigger than lastCardSeq {3}, level card is {4}",
					Id, SeatId, combinationResult.ToCardString(), lastCardSeq.ToCardString(), m_table.LevelCard);
				CommonApi.PrintSpecialLog(CommonApi.LogLevel.Error, logStr);
			}
			return ret;
		}
		

		public bool CheckExistCards(List<int> cards)
		{
			// An empty list passes. The scan stops and logs at the first card not held.
			foreach (int card in cards)
			{
				if (!m_hashsetCards.Contains(card))
				{
					if (CommonApi.PrintSpecialLog != null)
					{
                        string logStr = string.Format("Player id:{0} SeatId:{1} has not card 0x{2:X}",
							Id, SeatId, card);
						CommonApi.PrintSpecialLog(CommonApi.LogLevel.Error, logStr);
					}
					return false;
				}
			}
			return true;
		}

		public void AddCards(List<int> cards)
		{
			// 被清空了，重置搜索节点
			m_searchResultList.Clear();
			m_lastSearchResultList = null;
			
			foreach (int card in cards)
			{
				int num = Card.ParseNumber(card);

				// Cards whose number has no bucket, for example before Init or after Clear, are
				// dropped and only reported at debug level. The key sets of m_dictCards and
				// m_sortCards match after Init, so indexing both is safe here.
				if (m_dictCards.ContainsKey(num))
				{
					m_dictCards[num].Add(card);
					m_sortCards[num].Add(card);
					m_hashsetCards.Add(card);
				}
				else
				{
					if (CommonApi.PrintNormalLog != null)
					{
                        string logStr = string.Format("Player id:{0} SeatId:{1} AddCards:{2:X}-{3} failed",
							Id, SeatId, card, CommonApi.GetCardDescribe(card));
						CommonApi.PrintNormalLog(CommonApi.LogLevel.Debug, logStr);
					}
				}
			}
		}
		public void RemoveCards(List<int> cards)
		{
			// 被清空了，重置搜索节点
			m_searchResultList.Clear();
			m_lastSearchResultList = null;
			
			// The builder exists only when normal logging is on, and every later use checks the
			// same delegate first.
			StringBuilder str = null;
			if (CommonApi.PrintNormalLog != null)
			{
				str = new StringBuilder();
				str.Append(string.Format("Player id:{0} SeatId:{1} Begin to RemoveCards: ", Id, SeatId));
			}

			foreach (int card in cards)
			{
				int card2 = card;
				int num = Card.ParseNumber(card2);
				if (m_dictCards.ContainsKey(num))
				{
					// A card not held under a known number is skipped without a log entry, unlike
					// a card whose number has no bucket.
					if (m_dictCards[num].Contains(card2))
					{
						m_dictCards[num].Remove(card2);
						m_sortCards[num].Remove(card2);
						m_hashsetCards.Remove(card2);

						if (CommonApi.PrintNormalLog != null)
						{
							str.Append(string.Format("{0} ", CommonApi.GetCardDescribe(card2)));
						}
					}
				}
				else
				{
					if (CommonApi.PrintNormalLog != null)
					{
						str.Append(string.Format("\nPlayer id:{0} SeatId:{1} RemoveCards:{2:X}-{3} failed\n",
							Id, SeatId, card2, CommonApi.GetCardDescribe(card2)));
					}
				}
			}

			if (CommonApi.PrintNormalLog != null)
			{
				str.Append("\n");
				str.Append(string.Format("Player id:{0} SeatId:{1} Left card count:{2} ", Id, SeatId, m_hashsetCards.Count));
				if (m_hashsetCards.Count > 0)
				{
					str.Append(string.Format("Left cards:\n"));
					foreach (int card in m_hashsetCards)
					{
						int card2 = card;
						str.Append(string.Format("{0} ", CommonApi.GetCardDescribe(card2)));
					}
				}
				str.Append("\n");
				CommonApi.PrintNormalLog(CommonApi.LogLevel.Debug, str.ToString());
			}
		}

		//明牌的时候会清空
		public void Clear()
		{
			// Same as NextRound: the number keys are removed, and Init is needed before cards can
			// be added again.
			m_dictCards.Clear();
			m_hashsetCards.Clear();
			m_lastCardList.Clear();
		}

		//根据现有牌，与给出的seq查找可以获得一个更大的牌型
		public List<CardResult> FindBiggerList(CardSeq seq)
		{
            // Collects bigger plays of the same pattern first, then adds every result of each
            // pattern listed in that pattern's BigPatternList. A big pattern whose search finds
            // nothing adds nothing.
            CardPattern pattern = InstanceClass<CardPatternManager>.Instance.GetCardPattern(seq.pattern);
			List<CardResult> resultList = pattern.FindBiggerList(this, seq);
			foreach(CardPatternEnum patternEnum in pattern.BigPatternList)
			{
                CardPattern pattern2 = InstanceClass<CardPatternManager>.Instance.GetCardPattern(patternEnum);
				List<CardResult> bigList = new List<CardResult>();
				if (pattern2.Search(this, bigList))
				{
					resultList.AddRange(bigList);
				}
			}

			return resultList;
		}

		
		/// <summary>
		/// Setting this replaces the bucket dictionary but does not rebuild m_hashsetCards or
		/// m_sortCards.
		/// </summary>
		public Dictionary<int, List<int>> Cards
		{
			get { return m_dictCards; }
			set { m_dictCards = value; }
		}
		
		public Dictionary<int, List<int>> CardsSort
		{
			get { return m_sortCards; }
			set { m_sortCards = value; }
		}

		public HashSet<int> HashSetCards
		{
			get { return m_hashsetCards; }
		}
		
		public ulong Id
		{
			get { return m_id; }
			set { m_id = value; }
		}

		public void SetTable(Table ss)
		{
			m_table = ss;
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
		/// Rebuilds the hand from scratch for the table's current level card, then adds the given
		/// cards. The table must already be set.
		/// </summary>
		public void Init(List<int> cards)
		{
			// 被清空了，重置搜索节点
			m_searchResultList.Clear();
			m_lastSearchResultList = null;

			// Order here does not matter for play, because SelectPlayOutCards picks entries at
			// random.
			m_playOutPatterns.Clear();
			m_playOutPatterns.Add(CardPatternEnum.SanTongZhang);
			m_playOutPatterns.Add(CardPatternEnum.SanDaiEr);
            m_playOutPatterns.Add(CardPatternEnum.SanDaiYi);
            m_playOutPatterns.Add(CardPatternEnum.ShunZi);
            m_playOutPatterns.Add(CardPatternEnum.LianDui);
            m_playOutPatterns.Add(CardPatternEnum.SanShun);
            m_playOutPatterns.Add(CardPatternEnum.DuiZi);
            m_playOutPatterns.Add(CardPatternEnum.DanPai);
			m_playOutPatterns.Add(CardPatternEnum.PlaneAddSingle);
			m_playOutPatterns.Add(CardPatternEnum.PlaneAddTwo);
			m_playOutPatterns.Add(CardPatternEnum.SiDaiErDan);
			m_playOutPatterns.Add(CardPatternEnum.SiDaiErDui);
			m_playOutPatterns.Add(CardPatternEnum.XiaoZhaDan);
			m_playOutPatterns.Add(CardPatternEnum.WangZha);

			m_dictCards.Clear();
			m_sortCards.Clear();

			// Buckets are created for 3 to K, then A (1), 2, and the jokers 14 and 15. m_sortCards
			// skips the level number here and adds it last. Example: with level 5, its keys go
			// 3,4,6…13,1,2,14,15,5.
			for (int i = 3; i <= 13; i++) // 3-k级牌
			{
				if (i != m_table.LevelCard)
				{
					m_sortCards.Add(i, new List<int>());
				}
				m_dictCards.Add(i, new List<int>());
			}

			// A
			m_dictCards.Add(1, new List<int>());
			if (1 != m_table.LevelCard)
			{
				m_sortCards.Add(1, new List<int>());
			}

			// 2
			m_dictCards.Add(2, new List<int>());
			if (2 != m_table.LevelCard)
			{
				m_sortCards.Add(2, new List<int>());
			}

			m_dictCards.Add(14, new List<int>());
			m_sortCards.Add(14, new List<int>());

			m_dictCards.Add(15, new List<int>());
			m_sortCards.Add(15, new List<int>());
			
			m_sortCards.Add(m_table.LevelCard, new List<int>());


			// The first player to run Init fills the table's shared benchmark with this key order
			// (3…13,1,2,14,15); later players leave it untouched.
			if (m_table.Benchmark.Count == 0)
			{
				m_table.Benchmark.AddRange(m_dictCards.Keys);
			}

			AddCards(cards);
		}

		public List<int> GetBenchmark()
		{
			// Returns a new list of the bucket numbers in dictionary order; changing it does not
			// affect the hand.
			return m_dictCards.Keys.ToList();
		}

		//是否能跟牌，不能是则没有对应的牌型
		public List<CardResult> MatchMaxWildCardBool(CardResult result, CardResult target)
		{
			// Moves every normal card that Card.Equals one of the table's wild cards into
			// wildCards. This changes the passed result in place.
			foreach(int normal in result.normalCards)
			{
				//替换成百搭 level card特殊处理了
				foreach(int wild in m_table.WildCard)
				{
					if (Card.Equals(normal, wild))
					{
						result.wildCards.Add(normal);
					}
				}
			}
			//所有牌都是百搭 不应该再算了
			if (result.normalCards.Count != result.wildCards.Count)
			{
				//不需要替补的
				foreach(int wild in result.wildCards)
				{
					result.normalCards.Remove(wild);
				}
			}
			else
			{
				result.wildCards.Clear();
			}

			// The pattern manager does the matching against the target, given this player and the
			// split into normal and wild cards.
			return InstanceClass<CardPatternManager>.Instance.MatchMaxWildCardBool(this, result, target);
		}

		//替换level为参数中指定的卡牌5-A 5-10连续，其他随意，ok
		public List<CardResult> MatchMaxWildCard(CardResult result, CardResult target)
		{
			// Same wild-card split as MatchMaxWildCardBool, then calls the manager's
			// MatchMaxWildCard instead.
			foreach(int normal in result.normalCards)
			{
				//替换成百搭 level card特殊处理了
				foreach(int wild in m_table.WildCard)
				{
					if (Card.Equals(normal, wild))
					{
						result.wildCards.Add(normal);
					}
				}
			}
			//所有牌都是百搭 不应该再算了
			if (result.normalCards.Count != result.wildCards.Count)
			{
				//不需要替补的
				foreach(int wild in result.wildCards)
				{
					result.normalCards.Remove(wild);
				}
			}
			else
			{
				result.wildCards.Clear();
			}

            return InstanceClass<CardPatternManager>.Instance.MatchMaxWildCard(this, result, target);
		}

		/*单调
		对子
		连对
		三条
		三连对
		三顺
		三带二
		顺子
		三带一
		四带二对
		炸弹
		四带二单*/
		//搜索出该牌型可能用到的所有牌型
		public List<CardResult> Search(CardPatternEnum em)
		{
			// A cached list is returned as the same object, so a caller that changes it changes
			// the cache. Only successful searches are cached, so a pattern with no match is
			// searched again on every call and returns null.
			if (m_searchResultList.ContainsKey(em))
			{
				return m_searchResultList[em];
			}

            CardPattern cardPattern = InstanceClass<CardPatternManager>.Instance.GetCardPattern(em);
			List<CardResult> list = new List<CardResult>();
			bool find = cardPattern.Search(this, list);
			if (find)
			{
				m_searchResultList.Add(em, list);
				return list;
			}
			return null;
		}

		public int GetWildCardCount()
		{
			int count = 0;

            // Only cards under the level number can be wild, and only those for which Card.Equals
            // holds against a table wild card are counted.
            List<int> levelCards = Cards[m_table.LevelCard];
			foreach (int card  in levelCards)
			{
				//和wild牌的花色是否一致呢，一致才算wild
				foreach (int wild in m_table.WildCard)
				{
					if (Card.Equals(card, wild))
					{
						count++;
					}
				}
			}
			return count;
		}
		
		//返回的是牌而不是牌的数量
		public List<int> GetAllWildCard()
		{
			// Same test as GetWildCardCount, but returns the matching cards themselves.
			List<int> ret = new List<int>();
			List<int> levelCards = Cards[m_table.LevelCard];
			foreach (int card in levelCards)
			{
				foreach (int wild in m_table.WildCard)
				{
					if (Card.Equals(card, wild))
					{
						ret.Add(card);
					}
				}
			}
			return ret;
		}

		//对ret[1]的值使用非百搭牌进行替换
		public void CorrectWildCard(List<int> allwilds, List<int> wildlist)
		{
			// Only runs when the wilds used are as many as the wilds given. In that case it
			// overwrites the list with the given wild cards in order, so each is named once.
			if (allwilds.Count == wildlist.Count)
			{
				for (int i = 0; i < wildlist.Count; i++)
				{
					wildlist[i] = allwilds[i];
				}
			}
		}

		//查找最多为reqCount的牌数
		// fillWildCard是否使用百搭牌来补充
		// fillWildCardToNullColomn=true 当数量不足以填满 reqCount 时，使用本花色的百搭或面牌填补
		public Dictionary<int, CardResult> GetCardsForSearch(int[] benchmark, int reqCount, bool fillWildCard, bool fillWildCardToNullColomn)
		{
			//返回的牌组
			Dictionary<int, CardResult> dictRet = new Dictionary<int, CardResult>();
			
			//获取可用的wild牌，检查是不是带花色的
			List<int> wildCards = GetAllWildCard();

			// Every number below fills its shortfall from the start of this same list, so the
			// entries are alternatives that may share a wild card.
			int wildCount = wildCards.Count;
			//取准备好的数列，里面按照当前级牌，重新重排后的
			foreach (int key in benchmark)
			{
				// A number repeated in benchmark is handled once; its first result is kept.
				if (dictRet.ContainsKey(key))
				{
					continue;
				}
				CardResult temp = new CardResult();
				List<int> list = m_dictCards[key];
				// With enough cards, the first reqCount cards in bucket order are taken as normal
				// cards, and no wilds are used.
				if (list.Count >= reqCount)
				{
					foreach (int item in list)
					{
						temp.normalCards.Add(item);
						if (temp.normalCards.Count == reqCount)
						{
							break;
						}
					}
				}
				if (temp.normalCards.Count == reqCount)
				{
					dictRet.Add(key, temp);
				}
				else if (fillWildCard)
				{
					//数量不足以满足要求就加入所有的牌，以下对这些牌进行补充
					temp.normalCards.AddRange(list);
					//剩余没有添加的将由wildcard填充
					if (temp.normalCards.Count == 0 && !fillWildCardToNullColomn)
					{
						//本花色没有牌，且不是火箭牌
						continue;
					}

					//对普通牌型，使用wildcard填充
					if (fillWildCard && key <= 13)
					{
						if (key != m_table.LevelCard)
						{
							if ((temp.normalCards.Count < reqCount) && (temp.normalCards.Count + wildCount >= reqCount))
							{
								int minCount = reqCount - temp.normalCards.Count;
								for (int i = 0; i < minCount; ++i)
								{
									temp.wildCards.Add(wildCards[i]);
									// Each wild used gets a replacement card built by Card.Combine
									// for this number, which is the card the wild will stand for.
									temp.replaceCards.Add(Card.Combine(0, 2, key));
								}
							}
						}
					}

					// A number that is still short after filling, for example when there are too
					// few wilds, is left out of the result.
					if (temp.normalCards.Count + temp.replaceCards.Count == reqCount)
					{
						//检查wildCards 看是否需要纠正 有可能外面使用了不正确的wildcard 
						//如 复制的level是D3 那么实际上只能出 D3 而不是可用的所有牌如(D2 S3 D3)
						CorrectWildCard(wildCards, temp.wildCards);
						dictRet.Add(key, temp);
					}
				}
			}
			
			return dictRet;
		}

		/// <summary>
		/// Returns reqCount cards per number, favouring numbers that hold exactly that many before
		/// numbers that hold more.
		/// </summary>
		public List<List<int>> GetCardsForSearch(int[] benchmark, int reqCount)
		{

			List<List<int>> vecNums = new List<List<int>>();
		
			// Passes run for counts from reqCount up to 3, so numbers holding four or more cards
			// are never split. Example with reqCount 2: every pair first, then the first two cards
			// of each triple. A reqCount of 4 or more gives an empty list.
			for (int itr = reqCount; itr < 4; ++itr)
			{
				foreach (int key in benchmark)
				{
					List<int> list = m_dictCards[key];
					if (list.Count == itr)
					{
						List<int> newList = new List<int>();
						foreach (int item in list)
						{
							newList.Add(item);
							if (newList.Count == reqCount)
							{
								vecNums.Add(newList);
								// 将前N张牌放入结果队列
								break;
							}
						}
					}
				}
			}

			return vecNums;
		}

		//统计牌面上的各种相同牌信息
		public AnalyseResult AnalyseCard(int[] benchmark)
		{
			AnalyseResult ret = new AnalyseResult();
			
			foreach (int key in benchmark)
			{
				List<int> cards = m_dictCards[key];
				// Numbers with no cards, or with more than four, are not recorded.
				switch (cards.Count)
				{
				case 1:
					ret.singleCards.Add(cards[0]);
					break;
				case 2:
					ret.twoSameCards.Add(key, new List<int>());
					ret.twoSameCards[key].AddRange(cards);
					break;
				case 3:
					ret.threeSameCards.Add(key, new List<int>());
					ret.threeSameCards[key].AddRange(cards);
					break;
				case 4:
					ret.fourSameCards.Add(key, new List<int>());
					ret.fourSameCards[key].AddRange(cards);
					break;
				}
			}
			return ret;
		}


		/// <summary>
		/// Groups a loose card list by number, without needing a hand.
		/// </summary>
		public static AnalyseResult AnalyseCard(List<int> cards) 
		{
			AnalyseResult ret = new AnalyseResult();
			// Precondition: cards of one number must sit next to each other, because each group is
			// copied from the positions right after i.
			for (int i = 0; i < cards.Count; ++i)
			{
				int size = 1;
				int num = Card.ParseNumber(cards[i]);
				//检查是否加入过了
				if (ret.singleCards.Contains(cards[i]))
				{
					continue;
				}
				// Later cards of a number already grouped are skipped, so each group is recorded
				// once.
				if (ret.twoSameCards.ContainsKey(num))
				{
					continue;
				}
				if (ret.threeSameCards.ContainsKey(num))
				{
					continue;
				}

				// Counts the cards after i that share i's number.
				for (int j = i + 1; j < cards.Count; ++j)
				{
					if (Card.ParseNumber(cards[j]) != num)
					{
						continue;
					}
					++size;
				}
				switch (size)
				{
				case 1:
					ret.singleCards.Add(cards[i]);
					break;
				case 2:
					ret.twoSameCards.Add(num, new List<int>());
					ret.twoSameCards[num].Add(cards[i]);
					ret.twoSameCards[num].Add(cards[i+1]);
					break;
				case 3:
					ret.threeSameCards.Add(num, new List<int>());
					ret.threeSameCards[num].Add(cards[i]);
					ret.threeSameCards[num].Add(cards[i+1]);
					ret.threeSameCards[num].Add(cards[i+2]);
					break;
				case 4:
					ret.fourSameCards.Add(num, new List<int>());
					ret.fourSameCards[num].Add(cards[i]);
					ret.fourSameCards[num].Add(cards[i+1]);
					ret.fourSameCards[num].Add(cards[i+2]);
					ret.fourSameCards[num].Add(cards[i+3]);
					break;
				}
			}
			return ret;
		}

		//优先选择非级牌的牌
		public  int GetOneCard()
		{
			// Returns 0 when the hand is empty; callers read 0 as no card found.
			int cardVal = 0;
			// Takes the first card of the first non-empty bucket in dictionary order, passing over
			// the level number so a level card is used only as a last resort.
			foreach(KeyValuePair<int, List<int>> kv in m_dictCards)
			{
				var item = kv;
				if (item.Key == m_table.LevelCard)
				{
					continue;
				}
				else if (item.Value.Count > 0)
				{
					cardVal = item.Value[0];
					break;
				}
			}

			if (cardVal == 0)
			{
				foreach( KeyValuePair<int, List<int>> kv in m_dictCards)
				{
					var item = kv;
					if (item.Value.Count > 0)
					{
						cardVal = item.Value[0];
						break;
					}
				}
			}
			return cardVal;
		}

		//统计手中与给定牌相同的牌的数量
		public int GetCardCount(int card)
		{
			// Counts the cards in that number's bucket for which Card.Equals holds against the
			// given card. A number with no bucket gives 0.
			int count = 0;
			
			int num = Card.ParseNumber(card);
			if (!Cards.ContainsKey(num))
			{
				return 0;
			}

			foreach (int current in Cards[num])
			{
				if (Card.Equals(current, card))
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Same matching as GetCardCount, but returns the cards; an unknown number gives an empty
		/// list.
		/// </summary>
		public List<int> GetCardList(int card)
		{
			List<int> ret = new List<int>();
			
			int num = Card.ParseNumber(card);
			if (!Cards.ContainsKey(num))
			{
				return ret;
			}

			List<int> theList = Cards[num];
			foreach (int current in theList)
			{
				if (Card.Equals(current, card))
				{
					ret.Add(current);
				}
			}
			return ret;
		}

		//根据概率获取出牌
		public bool SelectPlayOutCards(ref CardResult result)
		{
			// m_playOutPatterns is tried completely before m_leftPatterns is looked at.
			List<List<CardPatternEnum>> ptvec = new List<List<CardPatternEnum>>();
			ptvec.Add(m_playOutPatterns);
			ptvec.Add(m_leftPatterns);


			System.Random rand = new System.Random();
			foreach (List<CardPatternEnum> vec in ptvec)
			{
				while (vec.Count > 0)
				{
					// A pattern is picked at random each time. A pattern with no match is removed
					// from the field's list itself, so it stays out of later calls until Init
					// refills the list.
					int pos = rand.Next(0, vec.Count);
					CardPatternEnum pt = vec[pos];

					List<CardResult> list = Search(pt);
					if (list == null)
					{
						vec.RemoveAt(pos);
						continue;
					}

					//选择最小的牌
					result = list[0];
					return true;
				}
			}
			return false;
		}

		//只出炸弹和大牌
		public bool SelectPlayOnCards(CardSeq lastCardSeq, ref List<CardResult> result)
		{
			// FindBiggerList covers the same pattern plus the patterns in its BigPatternList; the
			// return is true if anything was found.
			result = FindBiggerList(lastCardSeq);
			return result.Count > 0;
		}

		//检查同花顺子
		public void CheckForShunzi(Dictionary<int, List<int>> cards, ref Dictionary<int, List<int>> shunziMap)
		{
			// For each starting number, steps up one number at a time while the next number
			// exists, is at most 13 and holds 1 to 3 cards, until five numbers are counted.
			// Because A is 1 and 2 is 2, a run can start at A (A-2-3-4-5).
			shunziMap.Clear();
			int seqNum = 0;

			foreach (KeyValuePair<int, List<int>> cardPair in cards)
			{
				int conSameCnt = 1, n = cardPair.Key, m = cardPair.Key;
				//检查同花的数量
				int conTHCnt = 0;
				List<int> t = new List<int>();
				List<int> s = new List<int>();
				do
				{
					t = cards[n];
					n++;

					if (cards.ContainsKey(n))
					{
						// Counts a run only over ranks holding 1 to 3 cards. A rank with 4 or more
						// cards ends the run, so bombs are not broken up; a joker ends it too.
						if (n == (m + 1) && n <= 13 && cards[n].Count > 0 && cards[n].Count < 4)
						{
							conSameCnt++;
							m = n;
							s = cards[n];
							//检查同花
							foreach (int cardT in t)
							{
								foreach (int cardS in s)
								{
									if (Card.ParseColor(cardT) == Card.ParseColor(cardS))
									{
										conTHCnt++;
									}
								}
							}
						}
						else
						{
							break;
						}
					}
				} while (conSameCnt < 5 && cards.ContainsKey(n));

				if (conSameCnt == 5)
				{
					// The map stores card numbers, not cards. Example: one card each of 3 to 7
					// gives entry 0 = [3,4,5,6,7].
					List<int> currentSeq = new List<int>();
					int theNum = cardPair.Key;
					for (int i = 0; i < 5; i++)
					{
						currentSeq.Add(theNum + i);
					}
					if (conTHCnt == 5)
					{
						m_haveTonghuashun = true;
					}
					shunziMap.Add(seqNum, currentSeq);
					seqNum++;
				}
			}
		}

		//检查三张
		public void CheckForSanTongZhang(Dictionary<int, List<int>> cards, ref List<int> santongVec)
		{
			// Only numbers holding exactly three cards count; four or more are left to the bomb
			// logic.
			santongVec.Clear();
			
			foreach (KeyValuePair<int, List<int>> cardPair in cards)
			{
				if (cardPair.Value.Count == 3)
				{
					santongVec.Add(cardPair.Key);
				}
			}
		}

		//检查对子
		public void CheckForDuiZi(Dictionary<int, List<int>> cards, ref List<int> duiziVec)
		{
			// Numbers holding exactly two cards. After sorting, A (1) and 2 come before 3, because
			// numbers are compared, not real sizes.
			duiziVec.Clear();
			
			foreach (KeyValuePair<int, List<int>> cardPair in cards)
			{
				if (cardPair.Value.Count == 2)
				{
					duiziVec.Add(cardPair.Key);
				}
			}

			if (duiziVec.Count != 0)
				duiziVec.Sort();
		}

		//检查三连对
		public void CheckForSanLianDui(Dictionary<int, List<int>> cards, ref Dictionary<int, List<int>> sanlianduiMap)
		{
			// Overlapping runs are each recorded: pairs of 4, 5, 6 and 7 give [4,5,6] and [5,6,7].
			// Jokers (above 13) end a run.
			sanlianduiMap.Clear();
			List<int> sanlianduiList = new List<int>();
			int seqNum = 0;

			foreach (KeyValuePair<int, List<int>>  cardPair in cards)
			{

				int n = cardPair.Key;
				int conSameCnt = 0, m = cardPair.Key;
				do
				{
					if (cards.ContainsKey(n))
					{
						// n and m advance together, so this asks whether the next number exists,
						// is at most 13 and holds exactly two cards.
						if (n == m && n <= 13 && cards[n].Count == 2)
						{
							sanlianduiList.Add(n);
							conSameCnt++;
							n++;
							m++;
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
				while (conSameCnt < 3);

				if (conSameCnt == 3)
				{
					sanlianduiMap.Add(seqNum, sanlianduiList);
					seqNum++;
				}
				sanlianduiList = new List<int>();
			}
		}

		//检查一个牌值是否在某个vec里面作为一条数据
		public Boolean CheckCardInVecOfMap(Dictionary<int, List<int>> map, int val)
		{
			// Linear scan of every list in the map for the value.
			foreach (KeyValuePair<int, List<int>> cardPair in map)
			{
				foreach (int item in cardPair.Value)
				{
					if (val == item)
					{
						return true;
					}
				}
			}
			return false;
		}

		//检查三带二
		public void CheckForSanDaiEr(List<int> santongCards, List<int> duiziCards, ref Dictionary<int, int> sandaierMap)
		{
			// Nothing is produced unless there is at least one triple and one pair. This sorts the
			// caller's pair list in place.
			sandaierMap.Clear();
			if ((santongCards.Count != 0) && (duiziCards.Count != 0))
			{
				/*对于余下的三张，优选使用一副牌的面值最小的对牌*/
				duiziCards.Sort();
				foreach ( int item in santongCards)
				{
					// Every triple is matched with the same lowest pair, so several triples can
					// share one pair.
					sandaierMap.Add(item, duiziCards[0]);
				}
			}
		}

		//检查三顺
		public void CheckForSanShun(ref Dictionary<int, List<int>> sanshunMap)
		{
			sanshunMap.Clear();
			// Rebuilds the triple list only when it is empty, so DoPlanForCardPattern's earlier
			// result is reused.
			if (m_santongzhangList.Count == 0)
			{
				CheckForSanTongZhang(m_dictCards, ref m_santongzhangList);
			}
			int lastVal = 0;
			int sanshunCnt = 0;
			// Adjacent triples in list order form an entry. Example: triples 5, 6, 7 give [5,6]
			// and [6,7]. The list follows dictionary order (…13,1,2), so K and A are not adjacent.
			foreach (int item in m_santongzhangList)
			{
				if (lastVal == 0)
				{
					lastVal = item;
					continue;
				}
				if (lastVal == (item - 1))
				{                   
					// 全是3顺
					List<int> tmpList = new List<int>();
					tmpList.Add(lastVal);
					tmpList.Add(item);

					sanshunMap.Add(sanshunCnt, tmpList);
					sanshunCnt++;
				}
				lastVal = item;
			}
		}

		//制作顺子
		public Boolean MakeShunZiFromNumberX(int x, ref List<int> shunzi)
		{
			// Takes the first card of each of x to x+4 and fails at the first empty number.
			// Returns false if x has no bucket; on failure shunzi may hold a partial run.
			shunzi.Clear();
			foreach (KeyValuePair<int, List<int>> cardPair in m_dictCards)
			{
				if (cardPair.Key == x)
				{
					for (int i = 0; i < 5; i++)
					{
						int number = cardPair.Key + i;
						if (m_dictCards[number].Count != 0)
						{
							shunzi.Add(m_dictCards[number][0]);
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

		//检查制作连对的序列
		public Boolean MakeLianDuiFromNumberX(int x, ref List<int> liandui)
		{
			// Needs exactly two cards at each of x, x+1 and x+2; a triple at one of them makes
			// this fail.
			liandui.Clear();
			foreach (KeyValuePair<int, List<int>> cardPair in m_dictCards)
			{
				if (cardPair.Key == x)
				{
					for (int i = 0; i < 3; i++)
					{
						int number = cardPair.Key + i;
						if (m_dictCards[number].Count == 2)
						{
							foreach (int s in m_dictCards[number])
							{
								liandui.Add(s);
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

		//检查制作三顺的序列
		public Boolean MakeSanShunFromNumberX(int x, ref List<int> sanshun)
		{
			// Needs exactly three cards at both x and x+1; all six cards are added.
			sanshun.Clear();
			foreach (KeyValuePair<int, List<int>> cardPair in m_dictCards)
			{
				if (cardPair.Key == x)
				{
					for (int i = 0; i < 2; i++)
					{
						int number = cardPair.Key + i;
						if (m_dictCards[number].Count == 3)
						{
							foreach (int s in m_dictCards[number])
							{
								sanshun.Add(s);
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

		//检查制作三带二
		public void MakSanDaiErFromX(List<int> sanzhangX, ref List<int> sandaier)
		{
			// Starts with the triple's cards, then appends every card of the lowest pair number.
			sandaier.Clear();//三张
			foreach (int item in sanzhangX) {
				sandaier.Add(item);
			}
				
			foreach (KeyValuePair<int, List<int>> cardPair in m_dictCards)
			{
				// Builds the pair list on first use. m_duiziList[0] requires at least one pair,
				// which holds when CheckIfCanBeHeadOfSanDaiEr passed, because the triple-with-pair
				// map is empty without pairs.
				if (m_duiziList.Count == 0)
				{
					CheckForDuiZi(m_dictCards, ref m_duiziList);
				}
				if (cardPair.Key == m_duiziList[0])
				{
					foreach (int item in cardPair.Value)
					{
						sandaier.Add(item);
					}
				}
			}
		}

		//获取一个数字的实际大小并返回
		public void CatchRealSizeOfNumber(int numberX, ref int realNum)
		{
			// A and 2 map to 14 and 15, jokers 14 and 15 map to 16 and 17, and the level card maps
			// to 18, an A or 2 level too. For example, with level 7 the order is 3..6, 8..K,
			// A(14), 2(15), jokers 16 and 17, then 7 at 18.
			if (numberX <= 2 && numberX != m_table.LevelCard)
			{
				realNum = numberX + 13;
			}
			else if (numberX >= 14)
			{
				realNum = numberX + 2;
			}
			else if (numberX == m_table.LevelCard)
			{
				realNum = 18;
			}
			else
			{
				realNum = numberX;
			}
		}

		//按照真是value重新排列dict
		public void ReRankCardsByRealSize(Dictionary<int, List<int>> srcCards,ref Dictionary<int, List<int>> dstCards)
		{
			// Each number maps to a distinct real size (3 to 13 unchanged except the level, 14 to
			// 18 for the rest), so Add never collides. dstCards is replaced with a new dictionary
			// sorted by real size, and its lists are the same objects as in srcCards.
			dstCards.Clear();
			Dictionary<int, List<int>> templateCards = new Dictionary<int, List<int>>();

			foreach (KeyValuePair<int, List<int>> cardPair in srcCards)
			{
				int tmpInt = 0;
				CatchRealSizeOfNumber(cardPair.Key, ref tmpInt);
				templateCards.Add(tmpInt, cardPair.Value);
			}
			dstCards = templateCards.OrderBy(o => o.Key).ToDictionary(o => o.Key, p => p.Value);
		}

		//第一步 预分析所有的牌型结构
		public void DoPlanForCardPattern()
		{
			// Pairs and triples are built first, because CheckForSanShun and CheckForSanDaiEr read
			// those lists.
			CheckForDuiZi(m_dictCards, ref m_duiziList);
			CheckForSanTongZhang(m_dictCards, ref m_santongzhangList);
			CheckForShunzi(m_dictCards, ref m_shunziMap);
			CheckForSanLianDui(m_dictCards, ref m_sanlianduiMap);
			CheckForSanShun(ref m_sanshunMap);
			CheckForSanDaiEr(m_santongzhangList, m_duiziList, ref m_sandaierMap);
		}

		//第二步 最优化出牌
		//得到最优化的组合 一般情况下可以组合成最优组合。在完成最优组合组合阶段后才进行比牌阶段，这样才能发挥最大的比牌效果
		public void ParseForBestCards()
		{
			// The plan is rebuilt from the current hand on every call and stored in
			// m_bestIdeaForEachNumber, keyed by real size.
			DoPlanForCardPattern();
			m_bestIdeaForEachNumber.Clear();

			Boolean isWangZha = false;
			//根据真实大小按照Dictionary<int, List<int>>重新排列dict
			Dictionary<int, List<int>> rankByRealSize = new Dictionary<int, List<int>>();
			ReRankCardsByRealSize(m_dictCards, ref rankByRealSize);

			// Walks numbers from lowest to highest real size, so the plan comes out in ascending
			// order, with the level card last at 18.
			foreach (KeyValuePair<int, List<int>> cardPairOfList in rankByRealSize)
			{
				int cardCount = cardPairOfList.Value.Count;
				if (cardCount == 0)
				{
					continue;
				}
				// The keys are real sizes: the small jokers are 16, the big ones 17.
				if (cardPairOfList.Key == 16)
				{
					if (cardPairOfList.Value.Count == 2)
					{
						//双王, 先作对子, 有两张大王时再改为王炸
						isWangZha = true;
						KeyValuePair<List<int>, CardPatternEnum> pair0 = new KeyValuePair<List<int>, CardPatternEnum>(cardPairOfList.Value, CardPatternEnum.DuiZi);
						m_bestIdeaForEachNumber.Add(cardPairOfList.Key, pair0);
					}
					else
					{
						//大鬼单牌
						KeyValuePair<List<int>, CardPatternEnum> pair1 = new KeyValuePair<List<int>, CardPatternEnum>(cardPairOfList.Value, CardPatternEnum.DanPai);
						m_bestIdeaForEachNumber.Add(cardPairOfList.Key, pair1);
					}
				}
				else if (cardPairOfList.Key == 17)
				{
					// With both joker pairs, the small-joker entry becomes WangZha holding all
					// four cards, and the big jokers get no entry of their own.
					if (isWangZha && (cardPairOfList.Value.Count == 2))
					{
						//小王的对子重置为四张王的王炸
						KeyValuePair<List<int>, CardPatternEnum> pair1 = new KeyValuePair<List<int>, CardPatternEnum>(rankByRealSize[cardPairOfList.Key - 1].Concat(cardPairOfList.Value).ToList(), CardPatternEnum.WangZha);
						m_bestIdeaForEachNumber[cardPairOfList.Key - 1] = pair1;
					}
					else
					{
						if (!isWangZha)
						{
							//大小鬼均分成单牌
							if (cardPairOfList.Value.Count == 1)
							{
								KeyValuePair<List<int>, CardPatternEnum> pair3 = new KeyValuePair<List<int>, CardPatternEnum>(cardPairOfList.Value, CardPatternEnum.DanPai);
								m_bestIdeaForEachNumber.Add(cardPairOfList.Key, pair3);
							}
							else
							{
								KeyValuePair<List<int>, CardPatternEnum> pair3 = new KeyValuePair<List<int>, CardPatternEnum>(cardPairOfList.Value, CardPatternEnum.DuiZi);
								m_bestIdeaForEachNumber.Add(cardPairOfList.Key, pair3);
							}
						}
						else
						{
							//小王的对子已记下, 大王这张归为单牌
							if (cardPairOfList.Value.Count == 1)
							{
								KeyValuePair<List<int>, CardPatternEnum> pair5 = new KeyValuePair<List<int>, CardPatternEnum>(cardPairOfList.Value, CardPatternEnum.DanPai);
								m_bestIdeaForEachNumber.Add(cardPairOfList.Key, pair5);
							}
							else
							{
								KeyValuePair<List<int>, CardPatternEnum> pair5 = new KeyValuePair<List<int>, CardPatternEnum>(cardPairOfList.Value, CardPatternEnum.DuiZi);
								m_bestIdeaForEachNumber.Add(cardPairOfList.Key, pair5);
							}
						}
					}
				}
				else
				{
					//对cardCount < 5 的检查    四条 五条优先打
					// The run and triple-with-pair maps hold card numbers, not real sizes.
					int number = Card.ParseNumber(cardPairOfList.Value[0]);
					// Runs built here are not removed from later numbers, which still get their
					// own entry.
					if (cardCount == 1)
					{
						//单牌，是否可以参与制作顺子，不能就为单牌
						Boolean falg = CheckIfCanBeHeadOfShunZi(number);
						if (falg)
						{
							List<int> seqList = new List<int>();
							MakeShunZiFromNumberX(number, ref seqList);
							KeyValuePair<List<int>, CardPatternEnum> pair1 = new KeyValuePair<List<int>, CardPatternEnum>(seqList, CardPatternEnum.ShunZi);
							m_bestIdeaForEachNumber.Add(cardPairOfList.Key, pair1);
						}
						else
						{
							KeyValuePair<List<int>, CardPatternEnum> pair2 = new KeyValuePair<List<int>, CardPatternEnum>(cardPairOfList.Value, CardPatternEnum.DanPai);
							m_bestIdeaForEachNumber.Add(cardPairOfList.Key, pair2);
						}
					}
					else if (cardCount == 2)
					{
						//对子，是否可以制作三连对，不能就为对子
						Boolean falg = CheckIfCanBeHeadOfSanLianDui(number);
						if (falg)
						{
							List<int> seqList = new List<int>();
							MakeLianDuiFromNumberX(number, ref seqList);
							KeyValuePair<List<int>, CardPatternEnum> pair1 = new KeyValuePair<List<int>, CardPatternEnum>(seqList, CardPatternEnum.LianDui);
							m_bestIdeaForEachNumber.Add(cardPairOfList.Key, pair1);
						}
						else
						{
							KeyValuePair<List<int>, CardPatternEnum> pair2 = new KeyValuePair<List<int>, CardPatternEnum>(cardPairOfList.Value, CardPatternEnum.DuiZi);
							m_bestIdeaForEachNumber.Add(cardPairOfList.Key, pair2);
						}
					}
					else if (cardCount == 3)
					{
						//三条，是否可以三顺，三带二 不能，则为三条
						Boolean falg = CheckIfCanBeHeadOfSanShun(number);
						// A triple prefers a two-triple run, then triple with pair, and otherwise
						// stays a plain triple.
						if (falg)
						{
							List<int> seqList = new List<int>();
							MakeSanShunFromNumberX(number, ref seqList);
							KeyValuePair<List<int>, CardPatternEnum> pair1 = new KeyValuePair<List<int>, CardPatternEnum>(seqList, CardPatternEnum.SanShun);
							m_bestIdeaForEachNumber.Add(cardPairOfList.Key, pair1);
						}
						else
						{
							falg = CheckIfCanBeHeadOfSanDaiEr(number);
							if (falg)
							{
								List<int> seqList = new List<int>();
								MakSanDaiErFromX(cardPairOfList.Value, ref seqList);
								KeyValuePair<List<int>, CardPatternEnum> pair2 = new KeyValuePair<List<int>, CardPatternEnum>(seqList, CardPatternEnum.SanDaiEr);
								m_bestIdeaForEachNumber.Add(cardPairOfList.Key, pair2);
							}
							else
							{
								KeyValuePair<List<int>, CardPatternEnum> pair3 = new KeyValuePair<List<int>, CardPatternEnum>(cardPairOfList.Value, CardPatternEnum.SanTongZhang);
								m_bestIdeaForEachNumber.Add(cardPairOfList.Key, pair3);
							}
						}
					}
					//4个一样大小的牌只能做炸弹 只不过暂时是小炸弹
					else if (cardCount == 4 || cardCount == 5)
					{
						// Four or five of a number are planned as XiaoZhaDan, six or more as
						// DaZhaDan.
						KeyValuePair<List<int>, CardPatternEnum> pair = new KeyValuePair<List<int>, CardPatternEnum>(cardPairOfList.Value, CardPatternEnum.XiaoZhaDan);
						m_bestIdeaForEachNumber.Add(cardPairOfList.Key, pair);
					}
					else if (cardCount >= 6)
					{
						KeyValuePair<List<int>, CardPatternEnum> pair = new KeyValuePair<List<int>, CardPatternEnum>(cardPairOfList.Value, CardPatternEnum.DaZhaDan);
						m_bestIdeaForEachNumber.Add(cardPairOfList.Key, pair);
					}
				}
			}
		}
		//检查一张牌是否可以作为顺子的第一张牌
		public Boolean CheckIfCanBeHeadOfShunZi(int cardNumber)
		{
			// Compares the number against ParseNumber of the first entry of each run in
			// m_shunziMap.
			foreach (KeyValuePair<int, List<int>> cardPairOfList in m_shunziMap) 
			{
				if (cardNumber == Card.ParseNumber(cardPairOfList.Value[0]))
				{
					return true;
				}
			}
			return false;
		}
		//检查一张牌是否可以作为三连对的第一张牌
		public Boolean CheckIfCanBeHeadOfSanLianDui(int cardNumber)
		{
			foreach (KeyValuePair<int, List<int>> cardPairOfList in m_sanlianduiMap)
			{
				if (cardNumber == Card.ParseNumber(cardPairOfList.Value[0]))
				{
					return true;
				}
			}
			return false;
		}
		//检查一张牌是否可以作为三顺的第一张牌
		public Boolean CheckIfCanBeHeadOfSanShun(int cardNumber)
		{
			foreach (KeyValuePair<int, List<int>> cardPairOfList in m_sanshunMap)
			{
				if (cardNumber == Card.ParseNumber(cardPairOfList.Value[0]))
				{
					return true;
				}
			}
			return false;
		}
		//检查一张牌是否可以作为3带2的第一张牌
		public Boolean CheckIfCanBeHeadOfSanDaiEr(int cardNumber)
		{
			// True when the number is a key of the triple-with-pair map, meaning it holds a triple
			// and a pair exists.
			foreach (KeyValuePair<int, int> itr in m_sandaierMap)
			{
				if (cardNumber == itr.Key)
				{
					return true;
				}
			}
			return false;
		}

		//检查一个牌值的牌是否可以作为炸弹的组成部分
		public Boolean CanBeBomb(List<int> cards)
		{
			// True if any card's number has four or more cards in hand.
			foreach (int item in cards)
			{
				if (CanBeBomb(Card.ParseNumber(item)))
				{
					return true;
				}
			}
			return false;
		}
		//检查一个牌值的牌是否可以作为炸弹的组成部分 且炸弹一定要4个及以上数量
		public Boolean CanBeBomb(int number)
		{
			// The number must have a bucket, or the dictionary indexer throws.
			int size = m_dictCards[number].Count; //本色数量
			if (size >= 4)
			{
				return true;
			}
			return false;
		}

		//队友和地主负责压制对方出牌
		public Boolean SuppressEnemy(CardSeq lastCardSeq, ref List<CardResult> result, int enmeyContinus)
		{
			// pattern.Sort reorders the caller's lastCardSeq list in place, so its first card can
			// be read by rank afterwards.
			CardPattern pattern =  InstanceClass<CardPatternManager>.Instance.GetCardPattern(lastCardSeq.pattern);
			//先对lastCardSeq 根据等级排序 因为从服务器上发送过来的都未排序
			pattern.Sort(GetTable(), lastCardSeq.listCards);
			//线检查可终结的所有牌型（炸弹一定能终结）
			Boolean icbt = CheckIfCanBeTerminate();
			
			//优先检查解牌
			//amount是压制轮数，2以上就进行压制
			ChooseBestOn(lastCardSeq, ref result, 2+enmeyContinus, icbt);
			if (result.Count != 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		// 首先检查解牌
		public Boolean ChooseBestOut(ref CardResult result)
		{
			// The plan is rebuilt first, so the choice always reflects the current hand.
			ParseForBestCards();

			//遍历根据最佳组合
			foreach (KeyValuePair<int, KeyValuePair<List<int>, CardPatternEnum>> itr in m_bestIdeaForEachNumber)
			{
				// Real-size keys start at 3, so this skip does not apply to keys built by
				// ReRankCardsByRealSize.
				if (itr.Key == 0)
				{
					//default初始化的0被过滤
					continue;
				}
				// In this first pass, entries whose pattern enum value is above 13 are passed
				// over; they are played only when no other entry exists.
				if ((int)itr.Value.Value > 13)
				{
					continue;
				}

				// The plan's list is copied, so changing result does not change the plan.
				result.normalCards = new List<int>(itr.Value.Key);
				result.pattern = itr.Value.Value;
				return true;
			}

			if (m_bestIdeaForEachNumber.Count != 0)
			{
				KeyValuePair<int, KeyValuePair<List<int>, CardPatternEnum>> itrFirst = m_bestIdeaForEachNumber.First();

				result.normalCards = new List<int>(itrFirst.Value.Key);
				result.pattern = itrFirst.Value.Value;
				return true;
			}
			return false;
		}

		//选一手和上家的出牌大的牌型，
		public void ChooseBestOn(CardSeq lastCardSeq, ref List<CardResult> result, int pl, Boolean icicbt)
		{
			// First pass: planned entries of the same pattern as the last play, kept only when the
			// table judges them bigger.
			ParseForBestCards();
			//遍历根据最佳组合
			foreach (KeyValuePair<int, KeyValuePair<List<int>, CardPatternEnum>> itr in m_bestIdeaForEachNumber)
			{
				if (itr.Value.Value == lastCardSeq.pattern)
				{
					CardResult temp = new CardResult();
					temp.normalCards = new List<int>(itr.Value.Key);//第一个值为数列
					temp.pattern = itr.Value.Value;

					// Compared as PlayCard compares, by the table's rank order, not the plan's.
					CardResult compare = new CardResult();
					compare.normalCards = lastCardSeq.listCards;
					compare.pattern = lastCardSeq.pattern;
					if (m_table.GreaterThan(temp, compare) == true)
					{
						result.Add(temp);
					}
				}
			}

			// 第二步补漏
			if ((result.Count == 0 && pl > 2) || icicbt)
			{
				//遍历手中所有的牌型，查找比上手大的牌
				CardPattern pattern =  InstanceClass<CardPatternManager>.Instance.GetCardPattern(lastCardSeq.pattern);
				
				result = pattern.FindBiggerList(this, lastCardSeq);
				//最后找不到大牌就用炸弹
				if (result.Count == 0)
				{
					// With still nothing found, every number holding exactly four cards is
					// considered as a bomb answer.
					foreach (KeyValuePair<int, List<int>> kv in m_dictCards)
					{
						if (kv.Value.Count == 4)
						{
							bool needPry = false;
							// Any non-bomb pattern, with enum value below 13, can be answered with
							// a four-card bomb. A bomb only answers a four-card XiaoZhaDan of
							// lower rank in the table's order.
							if ((int)lastCardSeq.pattern < 13)
							{
								// Example of the bomb-against-bomb case below, with benchmark
								// 3…13,1,2,14,15: four aces (index 11) beat four kings (index 10).
								needPry = true;
							}
							//炸弹对炸比较
							else if ((lastCardSeq.pattern == CardPatternEnum.XiaoZhaDan) && (lastCardSeq.listCards.Count == 4) && (m_table.Benchmark.IndexOf(kv.Key) > m_table.Benchmark.IndexOf(Card.ParseNumber(lastCardSeq.listCards[0]))))
							{
								needPry = true;
							}

							if (needPry)
							{
								CardResult temp = new CardResult();
								temp.normalCards = new List<int>(kv.Value);
								temp.pattern = CardPatternEnum.XiaoZhaDan;
								result.Add(temp);
							}

						}
					}
				}

				//最后用完所有能用的牌型，并加入炸弹
				if ((result.Count == 0 && pl >= 4) || icicbt)
				{
					// Results from same-pattern and big-pattern searches; returning on the first
					// one that beats the last play keeps the whole list and leaves m_cardState
					// unchanged.
					result = FindBiggerList(lastCardSeq);

					//加入炸弹比较
					CardResult compare = new CardResult();
					compare.normalCards = lastCardSeq.listCards;
					compare.pattern = lastCardSeq.pattern;
					foreach (CardResult itr in result)
					{
						//返回时判断，如果比上手大就返回
						if (m_table.GreaterThan(itr, compare) == true)
						{
							return;
						}
					}

					//如果不能大，那么就清空所有之前出牌
					result.Clear();
				}

				if (result.Count != 0)
				{
					//记录要压制的牌型，提醒不能出小牌了，只能出大牌
					m_cardState = 1;
				}
			}
		}

		//检查手里是否有炸弹
		public Boolean CheckIfHasBomb()
		{
			// True when any number holds four or more cards, jokers included.
			foreach (KeyValuePair<int, List<int>> kv in m_dictCards)
			{
				if (kv.Value.Count >= 4)
				{
					return true;
				}
			}
			return false;
		}

		//检查是否还有炸弹
		public Boolean CheckIfCanBeTerminate()
		{
			// Only true when the cards left are all of one rank and form a bomb.
			if (m_dictCards.Count(kv => kv.Value.Count > 0) == 1 && CheckIfHasBomb())   
			{
				return true;
			}
			return false;
		}

		//队友管压制对方出牌设计判断是否压制对方
		public Boolean SuppressAlly(CardSeq lastCardSeq, ref List<CardResult> result)
		{
			// Sorts the ally's cards in place, as SuppressEnemy does.
			CardPattern pattern =  InstanceClass<CardPatternManager>.Instance.GetCardPattern(lastCardSeq.pattern);
			pattern.Sort(GetTable(), lastCardSeq.listCards);
			
			Boolean icbt = CheckIfCanBeTerminate();
			// Acts only when the ally's play has a pattern enum value below 13, its first card's
			// number is at most 11 (so Q, K and jokers are passed over, while A and 2 are numbers
			// 1 and 2), and this hand is one bomb.
			if (((int)lastCardSeq.pattern >= 13) || (Card.ParseNumber(lastCardSeq.listCards[0]) > 11) || !icbt)
			{
				return false;
			}

			// pl is 1, so ChooseBestOn's broader search runs only because icbt is true.
			ChooseBestOn(lastCardSeq, ref result, 1, icbt);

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
		/// True while no suppression is recorded, meaning m_cardState is 0.
		/// </summary>
		public Boolean GetCardState()
		{
			return m_cardState == 0;
		}

		/// <summary>
		/// Callers set 0 here to clear the suppression that ChooseBestOn records.
		/// </summary>
		public void SetCardState(int val)
		{
			m_cardState = val;
		}
	}
}
