/*
 * Plays a four-player game through ServerApi using only the library's own suggestions. Each turn a
 * seat leads, answers the last play or passes, and every outcome goes to OnPlayCardSuccessfully,
 * which fills ranks and sets finish. The loop stops on finish or after 1000 turns. It then prints
 * the ranks in ascending order with each player's seat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GuanDanPelmenix;

// The game server's part: deal a table, then play it out with the library's own suggestions.
static class GuanDanExample
{
	/// <summary>
	/// Wild cards pair with replaceCards by index and print as wild=&gt;replaced.
	/// </summary>
	static string Describe(CardResult r)
	{
		List<string> cards = r.normalCards.Select(CommonApi.GetCardDescribe).ToList();
		for (int i = 0; i < r.wildCards.Count; i++)
			cards.Add(CommonApi.GetCardDescribe(r.wildCards[i]) + "=>" + CommonApi.GetCardDescribe(r.replaceCards[i]));
		return r.pattern + " " + string.Join(" ", cards);
	}

	public static void Run(string[] args)
	{
		ServerApi api = ServerApi.Instance;
		api.Init(1, 1);
		List<ulong> ids = new List<ulong> { 101, 102, 103, 104 };
		Console.WriteLine("StartGame: " + api.StartGame(0, 0, ids, 2));

		Dictionary<ulong, int> ranks = new Dictionary<ulong, int>();
		bool finish = false;
		CardSeq last = null;
		int lastSeat = -1, passes = 0, seat = 0, turn = 0;
		// The seat advances every turn. Seats with no cards left are skipped without counting as a
		// pass.
		for (; turn < 1000 && !finish; turn++, seat = (seat + 1) % 4)
		{
			ulong id = ids[seat];
			if (api.GetCardCount(id) == 0)
				continue;
			int active = ids.Count(p => api.GetCardCount(p) > 0);
			CardResult play = null;
			// A seat leads when nothing is on the table, when its own play came back round, or
			// when passes have reached the number of seats still holding cards.
			if (last == null || seat == lastSeat || passes >= active)
			{
				// Leads fall back in order: first ChooseBestOut, then SelectPlayOutCards, then a
				// DanPai of the card from AutoPlayCard. Each later option is tried only if
				// PlayCard rejects the one before it.
				play = api.ChooseBestOut(id, new CardResult());
				if (!api.PlayCard(id, play, null))
					play = api.SelectPlayOutCards(id, new CardResult());
				if (!api.PlayCard(id, play, null))
				{
					play = new CardResult();
					play.pattern = CardPatternEnum.DanPai;
					play.normalCards.Add(api.AutoPlayCard(id));
				}
			}
			else
			{
				// The first hint that PlayCard accepts against last is played. If none is
				// accepted, play stays null and the turn is a pass.
				play = api.SelectPlayOnCards(id, last, new List<CardResult>())
					.FirstOrDefault(r => api.PlayCard(id, r, last));
			}

			if (play == null)
			{
				passes++;
				Console.WriteLine("seat " + seat + ": pass");
				// A pass is still reported, with pattern None and empty card lists, so the server
				// sees every turn.
				api.OnPlayCardSuccessfully(id, (int)CardPatternEnum.None, new List<int>(), new List<int>(), new List<int>(), ranks, ref finish);
				continue;
			}
			Console.WriteLine("seat " + seat + ": " + Describe(play));
			// The new target holds the normal and replaced cards, so a wild card is compared as
			// the card it replaced.
			last = new CardSeq(play.pattern, play.normalCards.Concat(play.replaceCards).ToList());
			lastSeat = seat;
			passes = 0;
			api.OnPlayCardSuccessfully(id, (int)play.pattern, play.normalCards, play.wildCards, play.replaceCards, ranks, ref finish);
		}

		Console.WriteLine("finished: " + finish + " after " + turn + " turns");
		foreach (KeyValuePair<ulong, int> pair in ranks.OrderBy(p => p.Value))
			Console.WriteLine("rank " + pair.Value + ": player " + pair.Key + " (seat " + ids.IndexOf(pair.Key) + ")");
	}
}
