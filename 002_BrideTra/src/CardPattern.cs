/*
 * Shared base for the pattern rules. Each subclass sets its pattern, card-count range and beating
 * patterns, and overrides the rule methods. FindBiggerList drives a response: it runs the
 * subclass's Search over the hand and keeps the candidates that GreaterThan rates above the
 * opponent's cards. CheckSeq and SearchSeq give the run-based patterns one way to test and build
 * consecutive values over the A…K…A sequence. The CardResult overload of Sort orders cards and
 * puts the player's wild cards where their replacements fall.
 */
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace BrideTra
{
	// 替换牌 Combine 的牌副位, 与其它替换牌一样为 0
	static class CardColorEnum
	{
		public const int None = 0;
	}

	class CardPattern
	{
		public class CardComparer : IComparer<int>
		{
			private List<int> m_seq;
			public CardComparer(List<int> seq)
			{
				m_seq = seq;
			}

			public int Compare(int a, int b)
			{
				int ia = Card.ParseNumber(a);
				int ib = Card.ParseNumber(b);
				int indexa = m_seq.IndexOf(ia);
				int indexb = m_seq.IndexOf(ib);
				return indexa - indexb;
			}
		}

		public class PatternComparer : IComparer<CardPattern>
		{
			public int Compare(CardPattern a, CardPattern b)
			{
				// Orders patterns by enum value, so lower-numbered patterns sort first.
				return (int)(a.Pattern - b.Pattern);
			}
		}

		// 牌型类型, 默认为单牌
		protected CardPatternEnum m_patternEnum = CardPatternEnum.DanPai;

		// 牌的数量要求, 最小数量和最大数量
		protected int[] m_cardCountRange = new int[2];

		// 能打过自己的牌型, 只列已注册的炸弹
		protected CardPatternEnum[] m_bombos = new CardPatternEnum[] {
			CardPatternEnum.XiaoZhaDan,
			CardPatternEnum.DaZhaDan,
			CardPatternEnum.WangZha
		};

		// 能打过自己的牌组, 如果牌型是炸弹不使用此域;
		protected List<CardPatternEnum> m_bigPatternList = new List<CardPatternEnum>();

		// 用来查找连续牌值的序列 A 2 3 4 5 6 7 8 9 10 J Q K A
		protected List<int> m_seqNumberList = new List<int>();

		// 全部牌值, 包含大小王
		protected List<int> m_allNumberList = new List<int>(new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 });

		// 连续牌值的字符表达, 每个牌值占2位数字, 数字间通过-分隔
		// 如: 01-02-03-04-05-06-07-08-09-10-11-12-13-01
		protected string m_seqNumberStr = "";

		public CardPattern()
		{
			// A sits at both ends, so it can start a run (A-2-3) or end one (Q-K-A), but K-A-2 can
			// never match.
			List<int> totalSeq = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 1 };

			m_seqNumberList.AddRange(totalSeq);

			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < totalSeq.Count; i ++)
			{
				sb.Append(string.Format("{0:D2}", totalSeq[i]));
				if (i < totalSeq.Count - 1) sb.Append("-");
			}
			m_seqNumberStr = sb.ToString();
		}

		public CardPatternEnum Pattern
		{
			get { return m_patternEnum; }
			set { m_patternEnum = value; }
		}

		// 获得牌型牌数范围,以数组形式返回;
		// 列表中第一个数为最小牌数, 第二个数为最大牌数
		public int[] CountRange
		{
			get { return m_cardCountRange; }
		}

		// 要打过自己该牌型需要的一组比自己大的牌型
		public List<CardPatternEnum> BigPatternList
		{
			get { return m_bigPatternList; }
		}

		// 以索引表示连续牌值
		protected bool CheckSeq(List<int> listCards, int totalCount, int repeatedCountPerCard)
		{
			// 重复牌值数
			int totalValues = totalCount / repeatedCountPerCard;

			// 牌张数不等
			if (listCards.Count != totalCount) return false;

			// 牌值分组 用字典存储: key为牌值, value为数量
			SortedList<int, int> dicCardValue = CountCardNumber(listCards);

			// 牌值不能为0
			if (dicCardValue.ContainsKey(0)) return false;

			// 总组数与牌值数不等
			if (dicCardValue.Count != totalValues)
				return false;

			// 重复牌值是否等于指定数量
			foreach (KeyValuePair<int, int> kvp in dicCardValue)
			{
				if (kvp.Value != repeatedCountPerCard)
					return false;
			}

			// 判断连续
			List<int> list = new List<int>(dicCardValue.Keys.ToArray());

			// Keys come back ascending, so A (1) leads. When K is also present, A moves to the
			// end, e.g. keys 1,12,13 become 12,13,1 and match "12-13-01". A set like 1,2,13
			// becomes 2,13,1, and the string search below rejects it.
			if (dicCardValue.ContainsKey(1) && dicCardValue.ContainsKey(13))
			{
				// 如果 A 和 K 同时出现, 先请 A 出现在排序末尾
				int tmp = list[0];
				list.RemoveAt(0);
				list.Add(tmp);
			}
			else
			{
				// 没有同时出现的情况, 则只需要进行头尾判断即可
				if (list[list.Count - 1] - list[0] + 1 != totalValues)
					return false;
			}

			// 将牌值序列转换为字符表达
			StringBuilder sb = new StringBuilder();
			// Without both A and K, the span test has already proved the run, e.g. 5,6,7 gives
			// 7-5+1 = 3; the string search still runs and matches "05-06-07".
			for (int i=0;i<list.Count;i++)
			{
				sb.Append(string.Format("{0:D2}", list[i]));
				if (i < list.Count - 1) sb.Append("-");
			}

			// 判断是否位于连续牌型字符串
			if (m_seqNumberStr.IndexOf(sb.ToString()) == -1) return false;

			return true;
		}

		// 将牌张按数量分组
		protected SortedList<int, int> CountCardNumber(List<int> cards)
		{
			SortedList<int, int> sl = new SortedList<int, int>();
			foreach (int cd in cards)
			{
				int value = Card.ParseNumber(cd);
				if (sl.ContainsKey(value))
				{
					sl[value]++;
				}
				else
				{
					sl.Add(value, 1);
				}
			}
			return sl;
		}

		// 牌组中是否包含王牌
		protected bool IncludeKing(List<int> crads)
		{
			foreach (int c in crads)
			{
				int val = Card.ParseNumber(c);
				if (val > 13) return true;
			}
			return false;
		}

		#region 需要子类根据牌型各自实现的方法

		public virtual bool Check(Player player, List<int> listCards)
		{
			return false;
		}

		/// <summary>
		/// 尝试匹配最大逢人配
		/// </summary>
		/// <param name="result">除去会人配后的牌型, 匹配成功时就地填好替换牌</param>
		/// <returns>牌型不适用时为 null, 否则为每种通过 Check 的替换各一份拷贝</returns>
		public virtual List<CardResult> MatchMaxWildCard(Player player, CardResult result)
		{
			return null;
		}

		/// <summary>
		/// 寻找牌型模式下牌值大于seq.CardSeq的组合
		/// </summary>
		public virtual List<CardResult> FindBiggerList(Player player, CardSeq seq)
		{
			// seq.listCards is passed to GreaterThan as it is, so overrides that sort their
			// arguments reorder the opponent's list; each candidate is compared as its normal
			// cards followed by its replacement cards.
			List<int> cs1 = seq.listCards;
			List<CardResult> lsrc = new List<CardResult>();
			List<CardResult> resList = new List<CardResult>();

			if (Search(player, lsrc))
			{
				foreach (CardResult cr in lsrc)
				{
					List<int> cs2 = new List<int>();
					cs2.AddRange(cr.normalCards);
					cs2.AddRange(cr.replaceCards);

					// 能组成炸弹的牌在对方不是炸弹时不参与比较
					if (player.CanBeBomb(cr.normalCards) && seq.pattern < CardPatternEnum.XiaoZhaDan)
						continue;

					// 大小比较
					if (GreaterThan(player.GetTable(), cs2, cs1))
					{
						resList.Add(cr);
					}
				}
			}
			return resList;
		}

		public virtual bool GreaterThan(Table table, List<int> list1, List<int> list2)
		{
			return false; 
		}

		// 在各自牌型下的排序, 用于结果显示, 去除逢人配后调用更佳
		public virtual void Sort(Table table, List<int> list)
		{
			List<int> bm = table.Benchmark;
			CardComparer cc = new CardComparer(bm);
			list.Sort(cc);
		}

		// 带逢人配的牌型排序
		public virtual List<int> Sort(Table table, CardResult cr)
		{
			// sort normal cards
			List<int> sortedCards = new List<int>();
			sortedCards.AddRange(cr.normalCards);

			// sort replace cards
			// 需要先给不同类型的牌（如替换牌和非替换牌）加上一个标记进行区分
			int replaceMask = 251658240; // 1111 0000 << 20
			// Replacement cards are marked in place by adding replaceMask. After the combined
			// sort, entries above the mask can be told apart and swapped in turn for the wild
			// cards. The mark is removed at the end because cr.replaceCards is the caller's own
			// list.
			for (int i=0;i<cr.replaceCards.Count;i++)
			{
				cr.replaceCards[i] = cr.replaceCards[i] + replaceMask;
			}
			sortedCards.AddRange(cr.replaceCards);
			Sort(table, sortedCards);
			if (cr.wildCards.Count > 0) 
			{
				int wc = 0;
				for (int i=0;i<sortedCards.Count;i++)
				{
					if (sortedCards[i] > replaceMask) 
					{
						sortedCards[i] = cr.wildCards[wc];
						wc ++;
					}
				}
			}

			// 因为替换牌后续还会用到，所以需要恢复替换牌的样子
			for (int i=0;i<cr.replaceCards.Count;i++)
			{
				cr.replaceCards[i] = cr.replaceCards[i] - replaceMask;
			}

			return sortedCards;
		}

		/// <summary>
		/// 寻找当前所有手牌组成的牌型
		/// </summary>
		public virtual bool Search(Player player, List<CardResult> result)
		{
			return false;
		}

		#endregion

		#region 辅助算法 偏子类继承使用

		/// <summary>
		/// 从除了大小王的52张牌中搜寻横列和竖列组成的"相连牌种"
		/// </summary>
		protected bool SearchSeq(int horizontalCount, int verticalCount, Player player, List<CardResult> result)
		{
			List<int> wildCards = player.GetTable().WildCard;

			// 获得该玩家对应的所有逢人配
			List<int> lwc = player.GetAllWildCard();
			int iwc = lwc.Count;

			// 从所有牌型里找到构成需要的数量牌型的牌有哪些，
			// 同时获取到底还原替换牌组需要的转换牌个数
			Dictionary<int, CardResult> dic = 
				player.GetCardsForSearch(m_seqNumberList.ToArray(), verticalCount, true, true);

			// Windows slide along the 14-entry sequence, e.g. a run of 2 gives 13 windows from A-2
			// to K-A; a window fails as soon as one of its values has no entry in dic.
			for (int i=0;i<m_seqNumberList.Count - horizontalCount + 1;i++)
			{
				CardResult tr = new CardResult();

				// 是否能组成一个顺子
				bool isOk = true;

				// 需要转换的牌个数
				int vcount = 0;

				for (int j=i;j<i+horizontalCount;j++)
				{
					int seqv = m_seqNumberList[j];

					// 找不到对应结果意味着当前牌不能组成顺子
					if (!dic.ContainsKey(seqv))
					{
						isOk = false;
						break;
					}

					CardResult sr = dic[seqv];
					tr.normalCards.AddRange(sr.normalCards);
					tr.wildCards.AddRange(sr.wildCards);
					tr.replaceCards.AddRange(sr.replaceCards);

					// 计算替换牌中分离出的逢人配个数
					foreach (int c in sr.normalCards)
					{
						// vcount adds the normal cards equal to any table wild card to the wild
						// cards each value's entry uses; the window is kept only while that total
						// is within the player's wild-card count.
						foreach (int wild in wildCards)
						{
							if (Card.Equals(c, wild)) vcount++;
						}
					}
					vcount += sr.wildCards.Count;
				}

				// 需要的逢人配数不超过玩家拥有的逢人配个数时, 校正逢人配并记录结果
				// (only wild cards the window does not hold as plain cards fill its gaps)
				if (isOk && vcount <= iwc)
				{
					player.CorrectWildCard(lwc.FindAll(w => !tr.normalCards.Contains(w)), tr.wildCards);
					result.Add(tr);
				}
			}
			// Entries already in result before the call also make this true.
			return result.Count > 0;
		}

		#endregion
	}
}
