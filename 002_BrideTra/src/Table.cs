/*
 * Keeps one table's ids, level card, wild card, benchmark and played cards, and decides which of
 * two plays wins. Setting LevelCard rebuilds the wild-card list as the heart of the level's
 * number. Both GreaterThan overloads ask the pattern registry for a pattern's rules. With the same
 * pattern they compare the cards; with different patterns the first play wins only if its pattern
 * is in the second pattern's big-pattern list.
 */
using System;
using System.Collections.Generic;

namespace BrideTra
{
	class Table
	{
		private UInt32 m_id = 0;                        //桌子自身 Id
		private UInt32 m_roomIndex = 0;                 //桌子所在房间号
		private UInt32 m_tblIndex = 0;                  //桌子索引
		private int m_levelCard = 2;                    //当前打的等级牌 默认为2
		private List<int> m_wildCard = new List<int>(); //当前等级的百搭牌  红桃
		private List<int> m_benchmark = new List<int>();//牌值由小到大
		private List<int> m_cardsOnTable = new List<int>();//已经出过的牌

		//初始化
		public void Init(int levelCard)
		{
			//初始化当前等级牌
			LevelCard = levelCard;

			//清除当前出牌牌组, 由第一个 Player.Init 重新填入
			m_benchmark.Clear();
		}

		//获取桌子Id
		public UInt32 Id
		{
			get { return m_id; }
			set { m_id = value; }
		}

		//获取房间索引
		public UInt32 RoomIndex
		{
			get { return m_roomIndex; }
			set { m_roomIndex = value; }
		}

		//获取桌子索引
		public UInt32 TblIndex
		{
			get { return m_tblIndex; }
			set { m_tblIndex = value; }
		}

		//获取当前等级的牌 (牌值)
		public int LevelCard
		{
			get { return m_levelCard; }
			set
			{
				m_levelCard = value;
				m_wildCard.Clear();
				// Only the number of the level card is kept; e.g. a level card of 5 makes the
				// heart 5 the single wild card.
				m_wildCard.Add(Card.Combine(0, (int)CardColor.HongTao, Card.ParseNumber(m_levelCard)));
			}
		}

		//获取当前等级的百搭牌
		public List<int> WildCard
		{
			get { return m_wildCard; }
		}

		//获取当前出牌基准
		public List<int> Benchmark
		{
			get { return m_benchmark; }
		}

		public List<int> CardsOnTable
		{
			get { return m_cardsOnTable; }
		}

		//判断牌组大小
		public bool GreaterThan(CardSeq seq1, CardSeq seq2)
		{
			//牌型相同
			if (seq1.pattern == seq2.pattern)
			{
				CardPattern p = InstanceClass<CardPatternManager>.Instance.GetCardPattern(seq1.pattern);
				return p.GreaterThan(this, seq1.listCards, seq2.listCards);
			}
			else
			{
				CardPattern p = InstanceClass<CardPatternManager>.Instance.GetCardPattern(seq2.pattern);
				// A different pattern wins only if it is listed as able to beat seq2's pattern,
				// e.g. WangZha over XiaoZhaDan; otherwise the answer is false.
				return p.BigPatternList.Contains(seq1.pattern);
			}
		}

		public bool GreaterThan(CardResult r1, CardResult r2)
		{
			if (r1.pattern == r2.pattern)
			{
				// Wild cards take part as their replacements: normal cards plus replaceCards form
				// each list handed to the pattern.
				List<int> list1 = new List<int>();
				List<int> list2 = new List<int>();
				list1.AddRange(r1.normalCards);
				list1.AddRange(r1.replaceCards);
				list2.AddRange(r2.normalCards);
				list2.AddRange(r2.replaceCards);

				CardPattern p = InstanceClass<CardPatternManager>.Instance.GetCardPattern(r1.pattern);

				return p.GreaterThan(this, list1, list2);
			}
			else
			{
				CardPattern p = InstanceClass<CardPatternManager>.Instance.GetCardPattern(r2.pattern);
				return p.BigPatternList.Contains(r1.pattern);
			}
		}
	}
}
