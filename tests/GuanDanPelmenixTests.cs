/*
 * Drives the GuanDanPelmenix ServerApi end to end. It starts four-seat games, sets hands,
 * validates, parses and compares plays, and asks for hints such as leads, answers, bombs and
 * tributes. ServerApi is a singleton, so Init runs once and each test starts its own table with
 * fresh player ids through Start. SetHand then replaces the dealt hands before asserting. Cards
 * come from Card.Combine(index, color, number); color 2 is HongTao, and the HongTao card of the
 * level number is wild. The level passed to StartGame also sets which number ranks above the ace.
 */
using System.Collections.Generic;
using System.Linq;
using Algorithms;
using GuanDanPelmenix;
using Xunit;

/// <summary>
/// Defines the xunit collection named below, so these tests run one after another and never in
/// parallel on the shared ServerApi.
/// </summary>
[CollectionDefinition("GuanDanPelmenix")]
public class GuanDanPelmenixCollection { }

[Collection("GuanDanPelmenix")]
public class GuanDanPelmenixTests
{
	static readonly ServerApi Api = ServerApi.Instance;
	/// <summary>
	/// xunit builds a new instance for each test, so this static flag keeps Init from running more
	/// than once per process.
	/// </summary>
	static bool s_init;
	/// <summary>
	/// The last table number handed out; Start pre-increments it, so the first table is 1.
	/// </summary>
	static uint s_nextTable;

	public GuanDanPelmenixTests()
	{
		if (!s_init)
		{
			Api.Init(4, 40);
			s_init = true;
		}
	}

	/// <summary>
	/// Combine packs a card as index * 256 + color * 16 + number. C gives the first copy and C2 the
	/// second, e.g. C2(1, 9) = 0x119.
	/// </summary>
	static int C(int color, int number) { return Card.Combine(0, color, number); }
	static int C2(int color, int number) { return Card.Combine(1, color, number); }

	// Starts a fresh table with four new ids; returns the ids by seat.
	static List<ulong> Start(out uint table, int level = 2)
	{
		// Ids come from the table number; table 2 gives 3020 to 3023 for seats 0 to 3.
		table = ++s_nextTable;
		ulong b = 3000 + table * 10;
		List<ulong> ids = new List<ulong> { b, b + 1, b + 2, b + 3 };
		// Every test passes 1 as the first argument; StartGame deals each id a hand.
		Assert.True(Api.StartGame(1, table, ids, level));
		return ids;
	}

	static void SetHand(ulong id, params int[] cards)
	{
		// Clears the whole dealt hand before adding, so the hand is exactly the given cards.
		Api.RemoveCards(id, Api.GetPlayerCardList(id));
		Api.AddCards(id, cards.ToList());
	}

	static List<int> Numbers(IEnumerable<int> cards)
	{
		// Numbers only, sorted, so plays can be compared regardless of suit and order.
		return cards.Select(Card.ParseNumber).OrderBy(n => n).ToList();
	}

	[Fact]
	public void LogDelegates_ReceiveTheLibrarysMessages()
	{
		List<ulong> ids = Start(out uint t);
		List<string> normal = new List<string>(), special = new List<string>();
		// The log delegates are static; the finally block resets them so later tests do not write
		// into these lists.
		CommonApi.PrintNormalLog = (lvl, s) => normal.Add(s);
		CommonApi.PrintSpecialLog = (lvl, s) => special.Add(s);
		try
		{
			// Dropping one card from a 27-card hand leaves 26, which the normal log reports.
			Api.RemoveCards(ids[0], Api.GetPlayerCardList(ids[0]).Take(1).ToList());
			CardResult r = new CardResult { pattern = CardPatternEnum.DanPai };
			// 0x7FF is not in the hand, so PlayCard fails and the special log names the card.
			r.normalCards.Add(0x7FF);
			Assert.False(Api.PlayCard(ids[0], r, null));
		}
		finally
		{
			CommonApi.PrintNormalLog = null;
			CommonApi.PrintSpecialLog = null;
		}
		Assert.Contains(normal, s => s.Contains("Left card count:26"));
		Assert.Contains(special, s => s.Contains("has not card 0x7FF"));
	}

	[Fact]
	public void StartGame_DealsTwoDecksToFourPlayers()
	{
		List<ulong> ids = Start(out uint t);
		HashSet<int> all = new HashSet<int>();
		foreach (ulong id in ids)
		{
			// Two decks of 54 give 108 cards, 27 per seat; the index bit keeps both copies of a
			// card distinct in the set.
			Assert.Equal(27, Api.GetCardCount(id));
			all.UnionWith(Api.GetPlayerCardList(id));
		}
		Assert.Equal(108, all.Count);
		// A call with 99 and table 0 is refused and returns false.
		Assert.False(Api.StartGame(99, 0, new List<ulong> { 1, 2, 3, 4 }, 2));
	}

	[Fact]
	public void RandomLevelCrad_GivesACardOfColour1To3AndNumber1To12()
	{
		for (int i = 0; i < 200; i++)
		{
			int c = Api.RandomLevelCrad();
			Assert.InRange(Card.ParseColor(c), 1, 3);
			Assert.InRange(Card.ParseNumber(c), 1, 12);
			// The card is always a first copy, index 0.
			Assert.Equal(0, Card.ParseIndex(c));
		}
	}

	[Fact]
	public void GetSeatsOwnLevelCrad_AndSwapSeat_FindWhoHoldsACard()
	{
		List<ulong> ids = Start(out uint t);
		int card = C(3, 9);
		List<int> found = new List<int>();
		// Both copies of the color-3 9 are in play. GetSeatsOwnLevelCrad returns one seat per copy
		// and fills found with the matching copies in the same order.
		List<int> seats = Api.GetSeatsOwnLevelCrad(1, t, card, found);
		Assert.Equal(2, seats.Count);
		Assert.Equal(2, found.Count);
		for (int i = 0; i < seats.Count; i++)
		{
			Assert.True(Card.Equals(card, found[i]));
			Assert.True(Api.HaveCard(ids[seats[i]], found[i]));
		}

		int held = Api.GetPlayerCardList(ids[0])[0];
		// After swapping seats 0 and 1, the card seat 0 held is reported at seat 1.
		Api.SwapSeat(1, t, 0, 1);
		found.Clear();
		seats = Api.GetSeatsOwnLevelCrad(1, t, held, found);
		Assert.Equal(1, seats[found.IndexOf(held)]);
	}

	[Fact]
	public void AutoPlayCard_GivesTheLowestCard()
	{
		List<ulong> ids = Start(out uint t);
		SetHand(ids[0], C(1, 13), C(2, 1), C(4, 3), C(1, 2));
		// At level 2 the 2 ranks above A and K, so the 3 is lowest. An unknown id gives 0.
		Assert.Equal(C(4, 3), Api.AutoPlayCard(ids[0]));
		Assert.Equal(0, Api.AutoPlayCard(987654321));
	}

	[Fact]
	public void OnPlayCardSuccessfully_SettlesPlaysAndRanks()
	{
		// A team goes out first and second: the other two get 3 and 4.
		List<ulong> ids = Start(out uint t);
		SetHand(ids[0], C(1, 5), C(2, 2));
		SetHand(ids[1], C(1, 6), C(1, 7));
		SetHand(ids[2], C(1, 8));
		SetHand(ids[3], C(1, 9), C(1, 10));
		Dictionary<ulong, int> ranks = new Dictionary<ulong, int>();
		bool finish = false;
		// Pattern None with empty lists is a pass, so the hand keeps its two cards. ranks and
		// finish are filled in place.
		Api.OnPlayCardSuccessfully(ids[1], (int)CardPatternEnum.None, new List<int>(), new List<int>(), new List<int>(), ranks, ref finish);
		Assert.Equal(2, Api.GetCardCount(ids[1]));
		// Seat 0 plays its 5 plus the heart 2, which stands for a heart 5, as a pair and is out.
		Api.OnPlayCardSuccessfully(ids[0], (int)CardPatternEnum.DuiZi, new List<int> { C(1, 5) }, new List<int> { C(2, 2) }, new List<int> { C(2, 5) }, ranks, ref finish);
		Assert.False(finish);
		Assert.Equal(0, Api.GetCardCount(ids[0]));
		// Seat 2 goes out second, which ends the game. The two left get 3 and 4 as asserted, seat
		// 3 ahead of seat 1.
		Api.OnPlayCardSuccessfully(ids[2], (int)CardPatternEnum.DanPai, new List<int> { C(1, 8) }, new List<int>(), new List<int>(), ranks, ref finish);
		Assert.True(finish);
		Assert.Equal(new Dictionary<ulong, int> { { ids[0], 1 }, { ids[2], 2 }, { ids[3], 3 }, { ids[1], 4 } }, ranks);

		// Three go out: the last one left is 4th.
		ids = Start(out t);
		// Seat 3 keeps its dealt hand; seats 0 to 2 get one card each and play it out in turn.
		SetHand(ids[0], C(1, 5));
		SetHand(ids[1], C(1, 6));
		SetHand(ids[2], C(1, 8));
		ranks.Clear();
		foreach (int seat in new[] { 0, 1, 2 })
		{
			List<int> play = Api.GetPlayerCardList(ids[seat]);
			Api.OnPlayCardSuccessfully(ids[seat], (int)CardPatternEnum.DanPai, play, new List<int>(), new List<int>(), ranks, ref finish);
			// finish turns true only when the third player leaves.
			Assert.Equal(seat == 2, finish);
		}
		Assert.Equal(new Dictionary<ulong, int> { { ids[0], 1 }, { ids[1], 2 }, { ids[2], 3 }, { ids[3], 4 } }, ranks);
	}

	static CardResult Play(CardPatternEnum pattern, params int[] cards)
	{
		// Builds a play of plain cards only; the wild and replace lists stay empty.
		CardResult r = new CardResult { pattern = pattern };
		r.normalCards.AddRange(cards);
		return r;
	}

	[Fact]
	public void PlayCard_ValidatesAPlay()
	{
		List<ulong> ids = Start(out uint t);
		int wild = C(2, 2);
		SetHand(ids[0], C(1, 9), C(3, 9), C(1, 4), wild, Card.Combine(0, 5, 14), Card.Combine(1, 5, 14), Card.SetIndex(wild, 1));
		CardSeq last = new CardSeq(CardPatternEnum.DanPai, new List<int> { C(4, 8) });
		// The last play is a single 8: the 9 beats it, the 4 does not, and the color-2 10 is not
		// in the hand. The same 9 is played again below, so PlayCard left it in the hand.
		Assert.True(Api.PlayCard(ids[0], Play(CardPatternEnum.DanPai, C(1, 9)), last));
		Assert.False(Api.PlayCard(ids[0], Play(CardPatternEnum.DanPai, C(1, 4)), last));
		Assert.False(Api.PlayCard(ids[0], Play(CardPatternEnum.DanPai, C(2, 10)), last));
		// A pair cannot answer a single; with null as the last play it is a lead and passes.
		Assert.False(Api.PlayCard(ids[0], Play(CardPatternEnum.DuiZi, C(1, 9), C(3, 9)), last));
		Assert.True(Api.PlayCard(ids[0], Play(CardPatternEnum.DuiZi, C(1, 9), C(3, 9)), null));

		CardResult withWild = Play(CardPatternEnum.DuiZi, C(1, 4));
		withWild.wildCards.Add(wild);
		// A wild card without the card it stands for is refused; naming the heart 4 makes the pair
		// valid.
		Assert.False(Api.PlayCard(ids[0], withWild, null));
		withWild.replaceCards.Add(C(2, 4));
		Assert.True(Api.PlayCard(ids[0], withWild, null));

		// Two small jokers and two wild cards standing for jokers are no bomb.
		CardResult jokers = Play(CardPatternEnum.XiaoZhaDan, Card.Combine(0, 5, 14), Card.Combine(1, 5, 14));
		jokers.wildCards.AddRange(new[] { wild, Card.SetIndex(wild, 1) });
		jokers.replaceCards.AddRange(new[] { Card.Combine(0, 5, 14), Card.Combine(1, 5, 14) });
		Assert.False(Api.PlayCard(ids[0], jokers, null));
	}

	[Fact]
	public void ParseCards_FillsTheWildCard()
	{
		List<ulong> ids = Start(out uint t);
		int wild = C(2, 2);
		SetHand(ids[0], C(1, 7), C(3, 7), wild);
		CardResult r = Play(CardPatternEnum.None, C(1, 7), C(3, 7), wild);
		// With pattern None, ParseCards works out the pattern itself: two 7s and the wild make a
		// triple, the wild standing for a 7.
		Assert.True(Api.ParseCards(ids[0], r, null));
		Assert.Equal(CardPatternEnum.SanTongZhang, r.pattern);
		Assert.Equal(new List<int> { wild }, r.wildCards);
		Assert.Equal(new List<int> { 7 }, Numbers(r.replaceCards));
		// At level 2 both copies of the heart 2 are wild; the HeiTao 2 is not.
		Assert.True(Api.IsWildCard(ids[0], Card.SetIndex(wild, 1)));
		Assert.False(Api.IsWildCard(ids[0], C(1, 2)));
	}

	[Fact]
	public void GreaterThan_ComparesTwoPlays()
	{
		Start(out uint t);
		int single = (int)CardPatternEnum.DanPai;
		// The arguments after the table are the pattern and cards of the first play, then of the
		// second; true means the first beats the second. A beats K, and the level card 2 beats A.
		Assert.True(Api.GreaterThan(1, t, single, new List<int> { C(1, 1) }, single, new List<int> { C(1, 13) }));
		Assert.False(Api.GreaterThan(1, t, single, new List<int> { C(1, 13) }, single, new List<int> { C(1, 1) }));
		Assert.True(Api.GreaterThan(1, t, single, new List<int> { C(1, 2) }, single, new List<int> { C(1, 1) }));
		List<int> bomb = new List<int> { C(1, 6), C(2, 6), C(3, 6), C(4, 6) };
		List<int> pair = new List<int> { C(1, 1), C(2, 1) };
		// A four-card bomb beats a pair, but not the other way round.
		Assert.True(Api.GreaterThan(1, t, (int)CardPatternEnum.XiaoZhaDan, bomb, (int)CardPatternEnum.DuiZi, pair));
		Assert.False(Api.GreaterThan(1, t, (int)CardPatternEnum.DuiZi, pair, (int)CardPatternEnum.XiaoZhaDan, bomb));
	}

	[Fact]
	public void FindBiggerList_AndSelectPlayOnCards_BeatTheLastPlay()
	{
		List<ulong> ids = Start(out uint t);
		SetHand(ids[0], C(1, 5), C(1, 9), C(3, 13));
		CardSeq last = new CardSeq(CardPatternEnum.DanPai, new List<int> { C(4, 8) });
		List<CardResult> bigger = Api.FindBiggerList(ids[0], last);
		// Only the 9 and the K beat the 8; the 5 is left out.
		Assert.Equal(new List<int> { 9, 13 }, Numbers(bigger.SelectMany(r => r.normalCards)));
		List<CardResult> on = Api.SelectPlayOnCards(ids[0], last, new List<CardResult>());
		// SelectPlayOnCards offers the same two answers.
		Assert.Equal(2, on.Count);
		// An unknown player gets null, not an empty list.
		Assert.Null(Api.FindBiggerList(987654321, last));
	}

	[Fact]
	public void ChooseBestOut_AndSelectPlayOutCards_SuggestALead()
	{
		List<ulong> ids = Start(out uint t);
		SetHand(ids[0], C(1, 9), C(2, 9), C(1, 4), C(1, 12), C(2, 12), C(3, 12));
		CardResult best = Api.ChooseBestOut(ids[0], new CardResult());
		Assert.Equal(CardPatternEnum.DanPai, best.pattern);
		// The lone 4 is led ahead of the pair of 9s and the three Qs.
		Assert.Equal(new List<int> { C(1, 4) }, best.normalCards);

		CardResult lead = Api.SelectPlayOutCards(ids[0], new CardResult());
		Assert.NotEqual(CardPatternEnum.None, lead.pattern);
		// Whatever lead is suggested must pass validation.
		Assert.True(Api.PlayCard(ids[0], lead, null));
	}

	[Fact]
	public void ChooseBestOut_PlansJokerBombAndSanShun()
	{
		List<ulong> ids = Start(out uint t);
		int sk = Card.Combine(0, 5, 14), bk = Card.Combine(0, 6, 15);
		SetHand(ids[0], sk, Card.SetIndex(sk, 1), bk, Card.SetIndex(bk, 1));
		// ParseCardsByPlan groups the hand first. ChooseBestOut then leads all four jokers as
		// WangZha and leaves the hand at four cards.
		Api.ParseCardsByPlan(ids[0]);
		Assert.Equal(CardPatternEnum.WangZha, Api.ChooseBestOut(ids[0], new CardResult()).pattern);
		Assert.Equal(4, Api.GetCardCount(ids[0]));

		// Triples 3, 7, 8: the run 7-8 is planned despite the gap after 3.
		SetHand(ids[0], C(1, 3), C(2, 3), C(3, 3), C(1, 7), C(2, 7), C(3, 7), C(1, 8), C(2, 8), C(3, 8));
		CardSeq last = new CardSeq(CardPatternEnum.SanShun, new List<int> { C(1, 4), C(2, 4), C(3, 4), C(1, 5), C(2, 5), C(3, 5) });
		// Only the run 7-8 beats 4-5; the 3s cannot join it.
		List<CardResult> res = Api.SuppressEnemy(ids[0], last, new List<CardResult>(), 0);
		Assert.Single(res);
		Assert.Equal(new List<int> { 7, 7, 7, 8, 8, 8 }, Numbers(res[0].normalCards));

		// Triples 3, 4, 5: both 3-4 and 4-5 are planned runs, so 4-5 beats a run of 3-4.
		SetHand(ids[0], C(1, 3), C(2, 3), C(3, 3), C(1, 4), C(2, 4), C(3, 4), C(1, 5), C(2, 5), C(3, 5));
		// The last play is 3-4 made of other copies, and only 4-5 of this hand beats it.
		last = new CardSeq(CardPatternEnum.SanShun, new List<int> { C(4, 3), C(2, 3), C(3, 3), C(1, 4), C(2, 4), C(4, 4) });
		res = Api.SuppressEnemy(ids[0], last, new List<CardResult>(), 0);
		Assert.Single(res);
		Assert.Equal(new List<int> { 4, 4, 4, 5, 5, 5 }, Numbers(res[0].normalCards));
	}

	[Fact]
	public void Plan_JokersJoinNoRunAndPlayAsTheyLie()
	{
		List<ulong> ids = Start(out uint t, 7);
		ulong id = ids[0];
		// 0x5E is Combine(0, 5, 14) and 0x6F is Combine(0, 6, 15); 0x15E and 0x16F are their
		// second copies.
		int sk = 0x5E, bk = 0x6F;
		CardSeq pairOf10 = new CardSeq(CardPatternEnum.DuiZi, new List<int> { 0x1A, 0x2A });

		// The four jokers lead as one joker bomb; two small jokers alone as a pair.
		SetHand(id, sk, 0x15E, bk, 0x16F);
		CardResult lead = Api.ChooseBestOut(id, new CardResult());
		Assert.Equal(4, lead.normalCards.Count);
		// The joker bomb passes PlayCard with no wild card involved.
		Assert.True(Api.PlayCard(id, lead, null));
		SetHand(id, sk, 0x15E);
		lead = Api.ChooseBestOut(id, new CardResult());
		Assert.Equal(CardPatternEnum.DuiZi, lead.pattern);
		Assert.True(Api.PlayCard(id, lead, null));

		// A joker extends no straight and no run of pairs.
		SetHand(id, 0x1A, 0x1B, 0x1C, 0x1D, sk, 0x13);
		// 10 J Q K plus a small joker is no straight, so nothing beats 5-9.
		Assert.Empty(Api.SuppressEnemy(id, new CardSeq(CardPatternEnum.ShunZi, new List<int> { 0x15, 0x26, 0x37, 0x48, 0x19 }), new List<CardResult>(), 0));
		SetHand(id, 0x1C, 0x2C, 0x1D, 0x2D, sk, 0x15E, 0x13);
		// Q Q K K plus two small jokers is no run of three pairs, so nothing beats 4-6.
		Assert.Empty(Api.SuppressEnemy(id, new CardSeq(CardPatternEnum.LianDui, new List<int> { 0x14, 0x24, 0x15, 0x25, 0x16, 0x26 }), new List<CardResult>(), 0));

		// Two small jokers are a pair over 10 10, with or without a lone big joker.
		foreach (int[] hand in new[] { new[] { sk, 0x15E, bk, 0x13 }, new[] { sk, 0x15E, 0x13 } })
		{
			SetHand(id, hand);
			List<CardResult> res = Api.SuppressEnemy(id, pairOf10, new List<CardResult>(), 0);
			// The answer is exactly the two small jokers, never with the big joker added.
			Assert.Equal(new List<int> { sk, 0x15E }, res.Single().normalCards);
			Assert.True(Api.PlayCard(id, res[0], pairOf10));
		}
	}

	[Fact]
	public void Hints_FillGapsWithTheWildCardNotHeldAsAPlainCard()
	{
		// At level 3 the heart 3s, 0x23 and 0x123, are the wild cards.
		List<ulong> ids = Start(out uint t, 3);
		ulong id = ids[0];

		// Level 3: 0x123 is the straight's 3, so only 0x23 is left to fill its 4.
		SetHand(id, 0x11, 0x12, 0x123, 0x23, 0x15, 0x19);
		// PlayCard leaves the hand as it is, so every round asks about the same six cards.
		for (int i = 0; i < 40; i++)
		{
			CardResult lead = Api.SelectPlayOutCards(id, new CardResult());
			List<int> named = lead.normalCards.Concat(lead.wildCards).ToList();
			Assert.Equal(named.Count, named.Distinct().Count());
			Assert.True(Api.PlayCard(id, lead, null));
		}

		// Level 7: a pair of 7s holds one wild card, the other fills the triple or the run of pairs.
		Api.StartGame(1, t, ids, 7);
		// Three 7s, two of them wild hearts, two 8s, a 9 and a pair of Ks.
		SetHand(id, 0x127, 0x27, 0x37, 0x18, 0x138, 0x19, 0x3D, 0x2D);
		CardSeq triple = new CardSeq(CardPatternEnum.SanDaiEr, new List<int> { 0x22, 0x32, 0x12, 0x13, 0x23 });
		CardSeq pairs = new CardSeq(CardPatternEnum.LianDui, new List<int> { 0x12, 0x22, 0x13, 0x23, 0x14, 0x24 });
		foreach (CardSeq last in new[] { triple, pairs })
		{
			List<CardResult> bigger = Api.FindBiggerList(id, last);
			// At least one answer of the same pattern uses exactly one wild card, and every answer
			// must pass against the last play.
			Assert.Contains(bigger, r => r.pattern == last.pattern && r.wildCards.Count == 1);
			foreach (CardResult r in bigger)
			{
				List<int> named = r.normalCards.Concat(r.wildCards).ToList();
				Assert.Equal(named.Count, named.Distinct().Count());
				Assert.True(Api.PlayCard(id, r, last));
			}
		}
	}

	[Fact]
	public void SuppressEnemy_OffersPlannedStraightsAndRunsOfPairs()
	{
		List<ulong> ids = Start(out uint t);
		SetHand(ids[0], C(1, 4), C(2, 5), C(1, 6), C(3, 7), C(4, 8), C(1, 10), C(2, 10), C(1, 11), C(2, 11), C(1, 12), C(2, 12));
		// The hand reports a parsed state before the hints and again after them.
		Assert.True(Api.GetStateOfParsedCards(ids[0]));

		CardSeq straight = new CardSeq(CardPatternEnum.ShunZi, new List<int> { C(4, 3), C(4, 4), C(4, 5), C(4, 6), C(4, 7) });
		List<CardResult> res = Api.SuppressEnemy(ids[0], straight, new List<CardResult>(), 0);
		Assert.Single(res);
		Assert.Equal(CardPatternEnum.ShunZi, res[0].pattern);
		// The planned straight 4-8 beats 3-7.
		Assert.Equal(new List<int> { 4, 5, 6, 7, 8 }, Numbers(res[0].normalCards));

		CardSeq pairs = new CardSeq(CardPatternEnum.LianDui, new List<int> { C(3, 4), C(4, 4), C(3, 5), C(4, 5), C(3, 6), C(4, 6) });
		res = Api.SuppressEnemy(ids[0], pairs, new List<CardResult>(), 0);
		Assert.Single(res);
		// The run of pairs 10-Q beats 4-6.
		Assert.Equal(new List<int> { 10, 10, 11, 11, 12, 12 }, Numbers(res[0].normalCards));
		Assert.True(Api.GetStateOfParsedCards(ids[0]));
	}

	[Fact]
	public void SuppressEnemy_OffersBombsByRankOrder()
	{
		List<ulong> ids = Start(out uint t);
		List<int> kings = new List<int> { C(1, 13), C(2, 13), C(3, 13), C(4, 13) };
		SetHand(ids[0], kings.Concat(new[] { C(1, 3) }).ToArray());
		CardSeq aces = new CardSeq(CardPatternEnum.XiaoZhaDan, new List<int> { C(1, 1), C(2, 1), C(3, 1), C(4, 1) });
		// At level 2 the ace ranks above the king, so four Ks do not beat four As.
		Assert.Empty(Api.SuppressEnemy(ids[0], aces, new List<CardResult>(), 1));
		Assert.True(Api.GetStateOfParsedCards(ids[0]));

		CardSeq queens = new CardSeq(CardPatternEnum.XiaoZhaDan, new List<int> { C(1, 12), C(2, 12), C(3, 12), C(4, 12) });
		List<CardResult> res = Api.SuppressEnemy(ids[0], queens, new List<CardResult>(), 1);
		// They do beat four Qs, and the answer is exactly the four kings.
		Assert.Equal(kings, res.Single().normalCards);
	}

	[Fact]
	public void SuppressAlly_AnswersWhenTheHandIsOneBomb()
	{
		List<ulong> ids = Start(out uint t);
		SetHand(ids[0], C(1, 9), C(2, 9), C(3, 9), C(4, 9));
		CardSeq low = new CardSeq(CardPatternEnum.DanPai, new List<int> { C(1, 5) });
		// With the hand only a bomb of 9s, SuppressAlly answers a single 5 but not a single Q;
		// with a 3 added it offers nothing.
		List<CardResult> res = Api.SuppressAlly(ids[0], low, new List<CardResult>());
		Assert.NotEmpty(res);
		CardSeq high = new CardSeq(CardPatternEnum.DanPai, new List<int> { C(1, 12) });
		Assert.Empty(Api.SuppressAlly(ids[0], high, new List<CardResult>()));

		SetHand(ids[0], C(1, 9), C(2, 9), C(3, 9), C(4, 9), C(1, 3));
		Assert.Empty(Api.SuppressAlly(ids[0], low, new List<CardResult>()));
	}

	[Fact]
	public void Tribute_GetMaxTributeSkipsTheWildCard()
	{
		List<ulong> ids = Start(out uint t, 13);
		SetHand(ids[0], C(2, 13), C(1, 9), C(1, 8));
		// Level 13 makes the heart K wild, so GetMaxTribute skips it and gives the 9.
		Assert.Equal(new List<int> { C(1, 9) }, Api.GetMaxTribute(ids[0]));
		Api.AddCards(ids[0], new List<int> { C(1, 13), C(3, 4) });
		// The HeiTao K is plain and becomes the highest; GetMinCards gives the 4.
		Assert.Equal(new List<int> { C(1, 13) }, Api.GetMaxTribute(ids[0]));
		Assert.Equal(new List<int> { C(3, 4) }, Api.GetMinCards(ids[0]));
		Api.RemoveCards(ids[0], new List<int> { C(3, 4), C(1, 13) });
		Assert.Equal(3, Api.GetCardCount(ids[0]));
		// After the 4 and K are removed, the 8 is lowest again.
		Assert.Equal(new List<int> { C(1, 8) }, Api.GetMinCards(ids[0]));
	}

	[Fact]
	public void HandQueries_ReadTheHand()
	{
		List<ulong> ids = Start(out uint t, 5);
		SetHand(ids[0], C(1, 9), C2(1, 9), C(2, 5), C(1, 1));
		Dictionary<int, List<int>> cards = Api.GetPlayerCards(ids[0]);
		// GetPlayerCards keys by number; the 9 list holds both copies in the order they were
		// added.
		Assert.Equal(new List<int> { C(1, 9), C2(1, 9) }, cards[9]);
		Assert.Equal(4, Api.GetPlayerCardList(ids[0]).Count);
		Assert.True(Api.HaveCard(ids[0], C2(1, 9)));
		Assert.False(Api.HaveCard(ids[0], C(2, 9)));
		Assert.Equal(4, Api.GetCardCount(ids[0]));
		// Counting by a card counts both copies of it.
		Assert.Equal(2, Api.GetCardCount(ids[0], C(1, 9)));
		// At level 5 the heart 5 is wild.
		Assert.True(Api.IsWildCard(ids[0], C(2, 5)));
		// Logic values put the level card 5 above A, and A above K.
		Assert.True(Api.GetCardLogicValue(ids[0], C(1, 5)) > Api.GetCardLogicValue(ids[0], C(1, 1)));
		Assert.True(Api.GetCardLogicValue(ids[0], C(1, 1)) > Api.GetCardLogicValue(ids[0], C(1, 13)));
	}

	[Fact]
	public void SortCards_OrdersAPlayForDisplay()
	{
		List<ulong> ids = Start(out uint t);
		int wild = C(2, 2);
		CardResult run = Play(CardPatternEnum.ShunZi, C(1, 7), C(1, 3), C(1, 5), C(1, 4));
		run.wildCards.Add(wild);
		run.replaceCards.Add(C(2, 6));
		Assert.Equal(new List<int> { C(1, 3), C(1, 4), C(1, 5), wild, C(1, 7) }, Api.SortCards(ids[0], run));
		Assert.Equal(new List<int> { C(1, 7), wild, C(1, 5), C(1, 4), C(1, 3) }, Api.SortCards(ids[0], run, CommonApi.SortRule.DESC));
		Assert.Equal(new List<int> { C(2, 6) }, run.replaceCards);
		Assert.True(Api.IsSequential(CardPatternEnum.LianDui));
		Assert.False(Api.IsSequential(CardPatternEnum.DuiZi));
		// A play with pattern None gets null.
		Assert.Null(Api.SortCards(ids[0], Play(CardPatternEnum.None, C(1, 3))));
	}

	[Fact]
	public void GetCardDescribe_NamesACard()
	{
		// Color 2 is HongTao, 1 HeiTao and 4 FangKuai; the copy index 0x100 does not change the
		// name.
		Assert.Equal("HongTao_5", CommonApi.GetCardDescribe(0x25));
		Assert.Equal("HeiTao_Q", CommonApi.GetCardDescribe(0x1C));
		Assert.Equal("FangKuai_A", CommonApi.GetCardDescribe(0x141));
		Assert.Equal("king", CommonApi.GetCardDescribe(0x5E));
		Assert.Equal("KING", CommonApi.GetCardDescribe(0x6F));
	}

	[Fact]
	public void RemovePlayers_ForgetsThem()
	{
		List<ulong> ids = Start(out uint t);
		// Removed players answer like unknown ids; the others keep their hands.
		Api.RemovePlayers(ids.Take(2).ToList());
		Assert.Equal(0, Api.AutoPlayCard(ids[0]));
		Assert.NotEqual(0, Api.AutoPlayCard(ids[2]));
	}

	[Fact]
	public void WildCheck_OnlyTheLevelHeartIsWild()
	{
		// Combine(uint, ...) sets bit 28 and the fold flag; level 5.
		uint heart = (uint)Card.Combine(1u, (int)CardColor.HongTao, 5);
		// At level 5 the heart 5 passes both checks; a HeiTao 5 and a heart 6 are not wild.
		Assert.True(Card.IsWildHeart(heart, 5));
		Assert.True(Card.IsWildCard(heart, 5));
		Assert.False(Card.IsWildCard((uint)Card.Combine(0u, (int)CardColor.HeiTao, 5), 5));
		Assert.False(Card.IsWildCard((uint)Card.Combine(0u, (int)CardColor.HongTao, 6), 5));
	}

	[Fact]
	public void CardCodec_AndPermutationAndCombination()
	{
		int c = Card.Combine(1, 5, 14);
		// 350 = 1 * 256 + 5 * 16 + 14.
		Assert.Equal(350, c);
		Assert.Equal(5, Card.ParseColor(c));
		Assert.Equal(14, Card.ParseNumber(c));
		Assert.Equal(1, Card.ParseIndex(c));
		// Equals ignores the copy index but not the color.
		Assert.True(Card.Equals(c, Card.SetIndex(c, 0)));
		Assert.False(Card.Equals(c, Card.Combine(1, 6, 14)));

		List<int[]> comb = PermutationAndCombination<int>.GetCombination(new[] { 1, 2, 3, 4 }, 2);
		// 4 choose 2 gives 6 distinct pairs; choosing 2 from one element gives null.
		Assert.Equal(6, comb.Count);
		Assert.Equal(6, comb.Select(a => string.Join(",", a.OrderBy(x => x))).Distinct().Count());
		Assert.Null(PermutationAndCombination<int>.GetCombination(new[] { 1 }, 2));
		// P(4, 2) = 12 ordered pairs; with no count GetPermutation gives all 3! = 6 orders and
		// leaves the source array as it was.
		Assert.Equal(12, PermutationAndCombination<int>.GetPermutation(new[] { 1, 2, 3, 4 }, 2).Count);
		int[] src = { 1, 2, 3 };
		Assert.Equal(6, PermutationAndCombination<int>.GetPermutation(src).Select(a => string.Join(",", a)).Distinct().Count());
		Assert.Equal(new[] { 1, 2, 3 }, src);
	}
}
