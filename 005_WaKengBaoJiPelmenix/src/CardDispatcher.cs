using System.Collections.Generic;

namespace WaKengBaoJiPelmenix
{
	/// <summary>
	/// Builds the one-deck pool once: 4 suits by 13 values, no jokers, 52 card codes in all.
	/// </summary>
	class CardDispatcher : InstanceClass<CardDispatcher>
	{
		private List<int> m_listCards = new List<int>();

		public CardDispatcher()
		{
			for (int ci = 1; ci <= 4; ci ++)
			{
				for (int n = 1; n <= 13; n ++)
				{
					int index = Card.Combine((int)CardStatus.CS_Available, ci, n);
					m_listCards.Add(index);
				}
			}
		}

		private List<int> Shuffle(List<int> coll)
		{
			List<int> copy = new List<int>(coll.ToArray());
			List<int> res = new List<int>();
			System.Random rnd = new System.Random();
			while (copy.Count > 0)
			{
				int index = rnd.Next(0, copy.Count);
				res.Add(copy[index]);
				copy.RemoveAt(index);
			}
			return res;
		}

		/// <summary>
		/// Three players get 16 cards each in list order; the 4 left go on the table as the bottom.
		/// Returns false as soon as a player id is not found, which leaves players already seated
		/// on the table.
		/// </summary>
		public bool Dispatch(List<ulong> playerIds, Table tbl)
		{
			if (playerIds.Count != 3) return false;

			// shuffle card index list
			List<int> reslist = Shuffle(m_listCards);
			int seatId = 0;
			foreach (ulong id in playerIds)
			{
				Player p = InstanceClass<PlayerManager>.Instance.Find(id);
				if (p == null) return false;
				p.SetTable(tbl);
				p.SeatId = seatId;
				List<int> plist = reslist.GetRange(0, 16);
				reslist.RemoveRange(0, 16);
				p.Clear();
				p.Init(plist);
				tbl.AddPlayerToSeat(seatId, p);
				seatId ++;
			}
			tbl.AddCardsOnTable(reslist);

			// 必须扣底: 三个或四个3, 或两个3和两个2
			tbl.MustDigSeat = new List<int>();
			for (int i = 0; i < 3; i ++)
			{
				Player p = tbl.GetPlayerFromSeat(i);
				if (p.Cards[3].Count >= 3 || (p.Cards[3].Count == 2 && p.Cards[2].Count >= 2))
					tbl.MustDigSeat.Add(i);
			}

			// 首先叫分: 按牌序最小的红桃; 第一个出牌: 持红桃4的玩家, 红桃4在底牌中则为-1
			int first = tbl.Benchmark.Find(n => !reslist.Contains(Card.Combine((int)CardStatus.CS_Available, (int)CardColor.HongTao, n)));
			int heart = Card.Combine((int)CardStatus.CS_Available, (int)CardColor.HongTao, first);
			for (int i = 0; i < 3; i ++)
			{
				if (tbl.GetPlayerFromSeat(i).HashSetCards.Contains(heart))
					tbl.FirstCallScoreSeatId = i;
			}
			tbl.FirstOutCardSeatId = first == 4 ? tbl.FirstCallScoreSeatId : -1;
			return true;
		}
	}
}
