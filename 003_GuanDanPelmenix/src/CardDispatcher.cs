/*
 * Builds the full card list once: two copies, with index 0 and index 1, of 54 cards each. Each
 * copy has colors 1-4 with numbers 1-13, plus color 5 number 14 and color 6 number 15. It then
 * deals shuffled cards to players and seats them at a table. Shuffle returns a new list, so
 * dealing leaves the master list in its built order.
 */
using System.Collections.Generic;

namespace GuanDanPelmenix
{
	class CardDispatcher : InstanceClass<CardDispatcher>
	{
		private List<int> m_listCards = new List<int>();

		public CardDispatcher()
		{
			for (int c = 0; c < 2; c ++)
			{
				for (int ci = 1; ci <= 4; ci ++)
				{
					for (int n = 1; n <= 13; n ++)
					{
						int index = Card.Combine(c, ci, n);
						m_listCards.Add(index);
					}
				}
				m_listCards.Add(Card.Combine(c, 5, 14));
				m_listCards.Add(Card.Combine(c, 6, 15));
			}
		}

		public List<int> ListCards
		{
			get { return m_listCards; }
		}

		private List<int> Shuffle(List<int> coll)
		{
			List<int> copy = new List<int>(coll.ToArray());
			List<int> res = new List<int>();
			System.Random rnd = new System.Random();
			while (copy.Count > 0)
			{
				// Each pick is removed from the copy, so every card lands in the result exactly
				// once.
				int index = rnd.Next(0, copy.Count);
				res.Add(copy[index]);
				copy.RemoveAt(index);
			}
			return res;
		}

		private void Shuffle(ref List<int> coll)
		{
			coll = Shuffle(coll);
		}

		/// <summary>
		/// Gives each player count / players cards in list order, with seat ids 0, 1, 2 and so on.
		/// Four players get 108 / 4 = 27 cards each, while five get 21 each and 3 cards stay
		/// undealt. Returns false at the first unknown id, and players handled before that point
		/// stay seated with their cards.
		/// </summary>
		public bool Dispatch(List<ulong> playerIds, Table tbl)
		{
			// calculate  the count of card for every player
			int pc = m_listCards.Count / playerIds.Count;

			// shuffle card index list
			List<int> reslist = Shuffle(m_listCards);
			int seatId = 0;
			foreach (ulong id in playerIds)
			{
				Player p = InstanceClass<PlayerManager>.Instance.Find(id);
				if (p == null) return false;
				p.SetTable(tbl);
				p.SeatId = seatId;
				List<int> plist = new List<int>();
				for (int i=0;i<pc;i++)
				{
					plist.Add(reslist[0]);
					reslist.RemoveAt(0);
				}
				p.Clear();
				p.Init(plist);
				tbl.AddPlayerToSeat(seatId, p);
				seatId ++;
			}
			return true;
		}
	}
}
