/*
 * Plays a three-player game through ServerApi, then starts seat 0's dealt hand on ClientApi and
 * lists its pairs. The server part prints the seat info and the bottom cards and hands the bottom
 * to the first caller as banker. It then loops the seats: a seat leads when the table is clear,
 * otherwise it answers with the first hint. A missing or rejected play is reported as a pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WaKengBaoJiPelmenix;

static class WakengExample
{
	static string Describe(List<int> cards)
	{
		return string.Join(" ", cards.Select(CommonApi.GetCardDescribe));
	}

	public static void Run(string[] args)
	{
		ServerApi sv = ServerApi.Instance;
		sv.Init(1, 1);
		List<ulong> ids = new List<ulong> { 1, 2, 3 };
		sv.StartGame(0, 0, ids, 2);
		// dealt is read before the banker gets the bottom cards through AddCards.
		List<int> dealt = sv.GetPlayerCardList(ids[0]);
		List<int> bottom = new List<int>(sv.GetCardsOnTable(ids[0]));
		Console.WriteLine("must dig seats: [" + string.Join(",", sv.GetMustDigSeat(0, 0)) + "]");
		Console.WriteLine("first call seat: " + sv.GetFirstCallScoreSeatId(0, 0) + ", first out seat: " + sv.GetFirstOutCardSeatId(0, 0));
		Console.WriteLine("bottom: " + Describe(bottom));

		int seat = sv.GetFirstCallScoreSeatId(0, 0);
		sv.SetBanker(ids[seat]);
		sv.AddCards(ids[seat], bottom);
		Console.WriteLine("banker: seat " + seat + ", " + sv.GetCardCount(ids[seat]) + " cards");

		Dictionary<ulong, int> ranks = new Dictionary<ulong, int>();
		bool finish = false;
		CardSeq last = null;
		int lastSeat = seat;
		for (int turn = 0; turn < 300 && !finish; turn++, seat = (seat + 1) % 3)
		{
			ulong id = ids[seat];
			// Coming back to the seat that played last means every other seat passed, so the table
			// is cleared and this seat leads.
			if (lastSeat == seat)
				last = null;
			CardResult play = null;
			if (last == null)
				play = sv.ChooseBestOut(id, new CardResult());
			else
				play = sv.SelectPlayOnCards(id, last, new List<CardResult>()).FirstOrDefault();
			// A null hint and a hint that PlayCard rejects both fall through to the pass branch.
			if (play != null && sv.PlayCard(id, play, last))
			{
				Console.WriteLine("seat " + seat + " " + play.pattern + ": " + Describe(play.normalCards));
				sv.OnPlayCardSuccessfully(id, (int)play.pattern, play.normalCards, ranks, ref finish);
				// The target keeps its own copy of the played cards.
				last = new CardSeq(play.pattern, new List<int>(play.normalCards));
				lastSeat = seat;
			}
			else
			{
				Console.WriteLine("seat " + seat + " passes");
				sv.OnPlayCardSuccessfully(id, (int)CardPatternEnum.None, new List<int>(), ranks, ref finish);
			}
		}
		foreach (KeyValuePair<ulong, int> rank in ranks)
			Console.WriteLine("player " + rank.Key + " rank " + rank.Value);

		ClientApi cl = ClientApi.Instance;
		cl.Init();
		// Seat 0's dealt cards are started under id 100, the id that Search is then called with.
		cl.StartGame(0, 1, 0, 100, 2, dealt);
		List<CardResult> pairs = cl.Search(100, CardPatternEnum.DuiZi) ?? new List<CardResult>();
		Console.WriteLine("client seat 0 pairs: " + string.Join(", ", pairs.Select(r => Describe(r.normalCards))));
	}
}
