/*
 * Holds one player's hand as buckets keyed by card number and links the player to a Table. Init
 * must run after SetTable, because it reads and may fill the table's shared Benchmark. AnalyseCard
 * then reads the buckets in whatever benchmark order it is given.
 */
using System.Collections.Generic;

namespace GalveTor
{
    
    internal class Player
	{
		private Table m_table;

		private ulong m_id = 0;

		private Dictionary<int, List<int>> m_dictCards = new Dictionary<int, List<int>>();

		public Dictionary<int, List<int>> Cards
		{
			get { return m_dictCards; }
			set { m_dictCards = value; }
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

		public void Init(List<int> cards)
		{
			m_dictCards.Clear();

			for (int i = 3; i <= 13; i++) // 3-k
			{
				m_dictCards.Add(i, new List<int>());
			}

			// A
			m_dictCards.Add(1, new List<int>());

			// 2
			m_dictCards.Add(2, new List<int>());

			m_dictCards.Add(14, new List<int>());

			m_dictCards.Add(15, new List<int>());

			// Only the first player initialised at a table fills the shared Benchmark, taking the
			// keys in the order the dictionary enumerates them; comparers elsewhere use a number's
			// position there as its rank.
			if (m_table.Benchmark.Count == 0)
			{
				m_table.Benchmark.AddRange(m_dictCards.Keys);
			}

			foreach (int card in cards)
			{
				int num = Card.ParseNumber(card);

				// Cards whose number has no bucket are dropped.
				if (m_dictCards.ContainsKey(num))
				{
					m_dictCards[num].Add(card);
				}
			}
		}

		//统计牌面上的各种相同牌信息
		public AnalyseResult AnalyseCard(int[] benchmark)
		{
			AnalyseResult ret = new AnalyseResult();
			
			foreach (int key in benchmark)
			{
				// Every benchmark value must be a bucket key or this lookup throws, and a repeated
				// key throws on Add below; a bucket with 0 or more than 4 cards matches no case
				// and is skipped.
				List<int> cards = m_dictCards[key];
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
	}
}
