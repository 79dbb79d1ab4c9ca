/*
 * Tests the card-game library through its ServerApi and ClientApi singletons. Server tests deal
 * real three-player tables and check hands, seats, bottoms and ranks. Client tests put a chosen
 * hand on a table of its own, then ask for patterns, comparisons, searches and suggested plays.
 * Every test shares the singletons and the static log list, so the class belongs to a named
 * collection, and tests in the same collection never run in parallel with it. A card is an int
 * with the colour above the low four bits and the number in them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WaKengBaoJiPelmenix;
using Xunit;

[Collection("WaKengBaoJiPelmenix")]
public class WaKengBaoJiPelmenixTests
{
	/// <summary>
	/// Both log delegates append here, so a test can clear the list, run a call, and look for the
	/// message that call logged.
	/// </summary>
	static readonly List<string> s_logs = new List<string>();
	/// <summary>
	/// Numbers in rising rank order for this game: 4 is lowest, then up to the king, then ace, 2
	/// and 3. J8 confirms that 3 beats 2 and 2 beats ace. A number's index here is its logic value,
	/// and the order also finds the lowest heart missing from the bottom.
	/// </summary>
	static readonly int[] s_rank = { 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 1, 2, 3 };

	/// <summary>
	/// Runs once before the first test. The server and client are set up a single time, and both
	/// log delegates are redirected into s_logs for the whole class.
	/// </summary>
	static WaKengBaoJiPelmenixTests()
	{
		ServerApi.Instance.Init(2, 4);
		ClientApi.Instance.Init();
		CommonApi.PrintNormalLog = (l, s) => s_logs.Add(s);
		CommonApi.PrintSpecialLog = (l, s) => s_logs.Add(s);
	}

	// colour 1 spades, 2 hearts (2 of hearts is the wild card at level 2), 3 clubs, 4 diamonds
	static int C(int colour, int number) { return colour << 4 | number; }

	static ClientApi Api { get { return ClientApi.Instance; } }

	// a client-side hand on its own table (room 1, table = id)
	static ulong Hand(ulong id, params int[] cards)
	{
		// Room 1 with the table number equal to the player id gives each test hand a table of its
		// own. The level argument 2 makes the heart 2 the wild card. Calling this again with the
		// same id replaces the earlier hand (see J3).
		Assert.True(Api.StartGame(1, (uint)id, 0, id, 2, cards.ToList()));
		return id;
	}

	/// <summary>
	/// The pattern is only the caller's claim. When it is None, ParseCards fills in the real
	/// pattern.
	/// </summary>
	static CardResult Play(CardPatternEnum pattern, params int[] cards)
	{
		CardResult r = new CardResult();
		r.pattern = pattern;
		r.normalCards.AddRange(cards);
		return r;
	}

	/// <summary>
	/// A CardSeq stands for the play already on the table that a response must beat.
	/// </summary>
	static CardSeq Seq(CardPatternEnum pattern, params int[] cards)
	{
		return new CardSeq(pattern, cards.ToList());
	}

	[Fact]
	public void J1_Init_RegistersOnceAndLogsThroughTheDelegates()
	{
		// A second Init must not break anything: a fresh deal and a client parse still work after
		// it.
		Api.Init();
		Assert.True(ServerApi.Instance.StartGame(1, 3, new List<ulong> { 1101, 1102, 1103 }, 2));
		ulong id = Hand(1104, C(1, 5), C(2, 5));
		CardResult r = Play(CardPatternEnum.None, C(1, 5), C(2, 5));
		Assert.True(Api.ParseCards(id, r, null));
		Assert.Equal(CardPatternEnum.DuiZi, r.pattern);

		s_logs.Clear();
		// C(3, 9) is 3 << 4 | 9 = 0x39. That card is not in the hand, so the play fails and the
		// log names the card in hex.
		Assert.False(Api.PlayCard(id, Play(CardPatternEnum.DanPai, C(3, 9)), null));
		Api.RemoveCards(id, new List<int> { C(1, 5) });
		Assert.Contains(s_logs, s => s.Contains("has not card 0x39"));
		Assert.Contains(s_logs, s => s.Contains("Begin to RemoveCards: HeiTao_5"));
	}

	[Fact]
	public void J2_StartGame_DealsSixteenEachAndFourBottomWithTheDealFacts()
	{
		ServerApi sv = ServerApi.Instance;
		List<ulong> ids = new List<ulong> { 1201, 1202, 1203 };
		// Room 5 is refused, and so is a list of only two players.
		Assert.False(sv.StartGame(5, 0, ids, 2));
		Assert.False(sv.StartGame(0, 0, new List<ulong> { 1201, 1202 }, 2));
		Assert.True(sv.StartGame(0, 0, ids, 2));

		List<int> bottom = sv.GetCardsOnTable(ids[0]);
		Assert.Equal(4, bottom.Count);
		HashSet<int> all = new HashSet<int>(bottom);
		List<int> mustDig = new List<int>();
		for (int seat = 0; seat < 3; seat++)
		{
			Assert.Equal(16, sv.GetCardCount(ids[seat]));
			all.UnionWith(sv.GetPlayerCardList(ids[seat]));
			Dictionary<int, List<int>> cards = sv.GetPlayerCards(ids[seat]);
			// The must-dig rule the server is expected to apply: at least three 3s, or exactly two
			// 3s together with at least two 2s. For example, 3,3,2,2 must dig, but 3,3,2 need not.
			if (cards[3].Count >= 3 || cards[3].Count == 2 && cards[2].Count >= 2)
				mustDig.Add(seat);
		}
		// 3 × 16 + 4 = 52 distinct cards, which is one full deck without jokers.
		Assert.Equal(52, all.Count);
		Assert.All(all, c => Assert.True(c >> 4 >= 1 && c >> 4 <= 4 && (c & 15) >= 1 && (c & 15) <= 13));

		Assert.Equal(mustDig, sv.GetMustDigSeat(0, 0));
		// The first caller holds the lowest heart not in the bottom. If the heart 4 is in the
		// bottom, the heart 5 decides, and so on along s_rank.
		int lowHeart = s_rank.First(n => !bottom.Contains(C(2, n)));
		int caller = sv.GetFirstCallScoreSeatId(0, 0);
		Assert.True(sv.HaveCard(ids[caller], C(2, lowHeart)));
		// A first-out seat is set only when the heart 4 was dealt to a player; otherwise the
		// result is -1.
		Assert.Equal(lowHeart == 4 ? caller : -1, sv.GetFirstOutCardSeatId(0, 0));

		int level = sv.RandomLevelCrad();
		Assert.True(level >> 4 >= 1 && level >> 4 <= 4 && (level & 15) >= 1 && (level & 15) <= 13);
		List<int> found = new List<int>();
		List<int> seats = sv.GetSeatsOwnLevelCrad(0, 0, level, found);
		// The random level card belongs to exactly one seat, or to none when it lies in the
		// bottom.
		Assert.Equal(bottom.Contains(level) ? 0 : 1, seats.Count);
		if (seats.Count == 1)
			Assert.True(sv.HaveCard(ids[seats[0]], level));

		int card0 = sv.GetPlayerCardList(ids[0])[0];
		sv.SwapSeat(0, 0, 0, 2);
		// After seats 0 and 2 swap, the card that seat 0 held is reported under seat 2.
		Assert.Equal(new List<int> { 2 }, sv.GetSeatsOwnLevelCrad(0, 0, card0, new List<int>()));
	}

	[Fact]
	public void J3_ClientStartGame_TakesTheGivenHandAndReplacesTheLastOne()
	{
		ulong id = Hand(1301, C(1, 4), C(2, 9), C(3, 1));
		Assert.Equal(3, Api.GetCardCount(id));
		// The second deal for the same id replaces the first hand instead of adding to it.
		Hand(1301, C(4, 13), C(1, 3));
		Assert.Equal(new[] { C(1, 3), C(4, 13) }, Api.GetPlayerCardList(id).OrderBy(c => c));
	}

	[Fact]
	public void J4_HandQueries_ReadTheHandFaceOnly()
	{
		ulong id = Hand(1401, C(1, 5), C(2, 5), C(1, 13), C(1, 1), C(2, 2));
		// GetPlayerCards groups the hand by number, so key 5 holds both fives.
		Assert.Equal(new[] { C(1, 5), C(2, 5) }, Api.GetPlayerCards(id)[5]);
		Assert.Equal(5, Api.GetPlayerCardList(id).Count);
		Assert.Equal(5, Api.GetCardCount(id));
		// The extra 0x100 bit is ignored here and in IsWildCard, so the lookup still finds the
		// single spade 5.
		Assert.Equal(1, Api.GetCardCount(id, 0x100 | C(1, 5)));
		Assert.True(Api.HaveCard(id, C(1, 13)));
		Assert.False(Api.HaveCard(id, C(3, 5)));
		Assert.True(Api.IsWildCard(id, 0x100 | C(2, 2)));
		Assert.False(Api.IsWildCard(id, C(1, 2)));
		// The lowest-ranked group in the hand, the pair of fives, comes back as the minimum.
		Assert.Equal(new List<int> { C(1, 5), C(2, 5) }, Api.GetMinCards(id));
		// the heart 2 is wild and never tribute, so the ace is the highest
		Assert.Equal(new List<int> { C(1, 1) }, Api.GetMaxTribute(id));
		// These are s_rank indices: 5 is index 1 and the ace is index 10.
		Assert.Equal(1, Api.GetCardLogicValue(id, C(3, 5)));
		Assert.Equal(10, Api.GetCardLogicValue(id, C(1, 1)));
	}

	[Fact]
	public void J5_EditHands_BottomToTheBankerRemoveAndForget()
	{
		ServerApi sv = ServerApi.Instance;
		List<ulong> ids = new List<ulong> { 1501, 1502, 1503 };
		Assert.True(sv.StartGame(0, 1, ids, 2));
		List<int> bottom = new List<int>(sv.GetCardsOnTable(ids[0]));
		sv.SetBanker(ids[0]);
		// The banker takes the four bottom cards, so 16 + 4 = 20.
		sv.AddCards(ids[0], bottom);
		Assert.Equal(20, sv.GetCardCount(ids[0]));
		Assert.All(bottom, c => Assert.True(sv.HaveCard(ids[0], c)));
		sv.RemoveCards(ids[0], bottom);
		Assert.Equal(16, sv.GetCardCount(ids[0]));
		Assert.False(sv.HaveCard(ids[0], bottom[0]));
		// Once the players are removed, the client search returns null and a server play is
		// refused for those ids.
		sv.RemovePlayers(ids);
		Assert.Null(Api.Search(ids[0], CardPatternEnum.DanPai));
		Assert.False(sv.PlayCard(ids[1], Play(CardPatternEnum.DanPai, bottom[0]), null));
	}

	[Fact]
	public void J6_PlayCard_AcceptsOnlyAHeldValidBiggerPlay()
	{
		ulong id = Hand(1601, C(1, 5), C(2, 9), C(3, 9));
		CardSeq seven = Seq(CardPatternEnum.DanPai, C(3, 7));
		// A 9 beats the 7 on the table, and with a null previous play the pair of 9s may lead
		// freely.
		Assert.True(Api.PlayCard(id, Play(CardPatternEnum.DanPai, C(2, 9)), seven));
		Assert.True(Api.PlayCard(id, Play(CardPatternEnum.DuiZi, C(2, 9), C(3, 9)), null));
		// Each of these fails for its own reason: the king is not held, the held 5 is lower than
		// 7, 5 and 9 are not a pair, and one card is not a SanDaiEr.
		Assert.False(Api.PlayCard(id, Play(CardPatternEnum.DanPai, C(1, 13)), seven));
		Assert.False(Api.PlayCard(id, Play(CardPatternEnum.DanPai, C(1, 5)), seven));
		Assert.False(Api.PlayCard(id, Play(CardPatternEnum.DuiZi, C(1, 5), C(2, 9)), null));
		Assert.False(Api.PlayCard(id, Play(CardPatternEnum.SanDaiEr, C(1, 5)), null));
	}

	[Fact]
	public void J7_OnPlayCardSuccessfully_PassesAndRanksTheTable()
	{
		ServerApi sv = ServerApi.Instance;
		List<ulong> ids = new List<ulong> { 1701, 1702, 1703 };
		Assert.True(sv.StartGame(0, 2, ids, 2));
		sv.SetBanker(ids[0]);
		Dictionary<ulong, int> ranks = new Dictionary<ulong, int>();
		bool finish = false;
		// A pass with no cards leaves the banker's 16 cards untouched.
		sv.OnPlayCardSuccessfully(ids[0], 0, new List<int>(), ranks, ref finish);
		Assert.Equal(16, sv.GetCardCount(ids[0]));
		// Playing the whole hand ends the game. When the banker goes out first, the banker ranks 1
		// and the other two rank 0.
		sv.OnPlayCardSuccessfully(ids[0], 1, sv.GetPlayerCardList(ids[0]), ranks, ref finish);
		Assert.True(finish);
		Assert.Equal(new Dictionary<ulong, int> { { 1701, 1 }, { 1702, 0 }, { 1703, 0 } }, ranks);

		Assert.True(sv.StartGame(0, 3, ids, 2));
		sv.SetBanker(ids[0]);
		ranks.Clear();
		finish = false;
		sv.OnPlayCardSuccessfully(ids[1], 1, sv.GetPlayerCardList(ids[1]), ranks, ref finish);
		Assert.True(finish);
		// When a non-banker goes out first, both non-bankers rank 1 and the banker ranks 0.
		Assert.Equal(new Dictionary<ulong, int> { { 1702, 1 }, { 1701, 0 }, { 1703, 1 } }, ranks);
	}

	[Fact]
	public void SwapSeat_OnAFinishedTableWithItsSeatsEmpty()
	{
		// Table.cs SwapSeat: the finished table has cleared its seats; the swap renumbers only held seats
		ServerApi sv = ServerApi.Instance;
		List<ulong> ids = new List<ulong> { 2701, 2702, 2703 };
		Assert.True(sv.StartGame(1, 0, ids, 2));
		bool finish = false;
		sv.OnPlayCardSuccessfully(ids[0], 1, sv.GetPlayerCardList(ids[0]), new Dictionary<ulong, int>(), ref finish);
		Assert.True(finish);
		sv.SwapSeat(1, 0, 0, 2);
		Assert.True(sv.StartGame(1, 0, ids, 2));
		// The table can be dealt again after the swap, and the moved seat gets a full 16 cards.
		Assert.Equal(16, sv.GetCardCount(ids[2]));
	}

	[Fact]
	public void J8_GreaterThan_RanksThreeOverTwoOverAceAndBombs()
	{
		Hand(1801, C(1, 4));
		// Player 1801 sits at room 1, table 1801, so the comparison uses that table's level of 2.
		Func<CardPatternEnum, int[], CardPatternEnum, int[], bool> gt = (p1, l1, p2, l2) =>
			Api.GreaterThan(1, 1801, (int)p1, l1.ToList(), (int)p2, l2.ToList());
		CardPatternEnum dan = CardPatternEnum.DanPai, bomb = CardPatternEnum.XiaoZhaDan;
		Assert.True(gt(dan, new[] { C(1, 3) }, dan, new[] { C(1, 2) }));
		Assert.True(gt(dan, new[] { C(1, 2) }, dan, new[] { C(1, 1) }));
		// An ace does not beat a 3, even one of another colour.
		Assert.False(gt(dan, new[] { C(1, 1) }, dan, new[] { C(2, 3) }));
		int[] aces = { C(1, 1), C(2, 1), C(3, 1), C(4, 1) }, kings = { C(1, 13), C(2, 13), C(3, 13), C(4, 13) };
		Assert.True(gt(bomb, kings, CardPatternEnum.DuiZi, new[] { C(1, 3), C(2, 3) }));
		Assert.False(gt(CardPatternEnum.DuiZi, new[] { C(1, 3), C(2, 3) }, bomb, kings));
		// Bombs compare by rank order, so four aces beat four kings, and any bomb beats a pair.
		Assert.True(gt(bomb, aces, bomb, kings));
		Assert.False(gt(bomb, kings, bomb, aces));
	}

	[Fact]
	public void J9_ParseCards_NamesThePatternOfASelection()
	{
		ulong id = Hand(1901, C(1, 4));
		Func<int[], CardPatternEnum> parse = cards =>
		{
			CardResult r = Play(CardPatternEnum.None, cards);
			return Api.ParseCards(id, r, null) ? r.pattern : CardPatternEnum.None;
		};
		Assert.Equal(CardPatternEnum.SanTongZhang, parse(new[] { C(1, 12), C(2, 12), C(3, 12) }));
		// A triple of 3s is still a triple, though 3 ranks highest.
		Assert.Equal(CardPatternEnum.SanTongZhang, parse(new[] { C(1, 3), C(2, 3), C(3, 3) }));
		Assert.Equal(CardPatternEnum.ShunZi, parse(new[] { C(1, 4), C(2, 5), C(1, 6), C(3, 7), C(1, 8) }));
		Assert.Equal(CardPatternEnum.ShunZi, parse(new[] { C(1, 1), C(2, 13), C(1, 12), C(3, 11), C(1, 10) }));
		// A run can end at the ace after the king, but it cannot go on into 2 or 3: 2-6 and A-5
		// both fail to parse.
		Assert.Equal(CardPatternEnum.None, parse(new[] { C(1, 2), C(2, 3), C(1, 4), C(3, 5), C(1, 6) }));
		Assert.Equal(CardPatternEnum.None, parse(new[] { C(1, 1), C(2, 2), C(1, 3), C(3, 4), C(1, 5) }));
		Assert.Equal(CardPatternEnum.LianDui, parse(new[] { C(1, 5), C(2, 5), C(1, 6), C(2, 6), C(1, 7), C(2, 7) }));
		Assert.Equal(CardPatternEnum.SanShun, parse(new[] { C(1, 5), C(2, 5), C(3, 5), C(1, 6), C(2, 6), C(3, 6) }));
		CardResult low = Play(CardPatternEnum.None, C(1, 6), C(2, 6));
		// With a previous play given, ParseCards also requires the selection to beat it, so pair 6
		// loses to pair 7.
		Assert.False(Api.ParseCards(id, low, Play(CardPatternEnum.DuiZi, C(1, 7), C(2, 7))));
	}

	[Fact]
	public void J10_Search_FindsPairsRunsAndBombs()
	{
		ulong id = Hand(2001, C(1, 5), C(2, 5), C(3, 5), C(4, 5), C(1, 6), C(2, 6), C(1, 7), C(1, 8), C(1, 9));
		// Four fives still give only one pair result, and results come out in ascending order.
		Assert.Equal(new[] { 5, 6 }, Api.Search(id, CardPatternEnum.DuiZi).Select(r => r.normalCards[0] & 15));
		Assert.Equal(new[] { 5, 6, 7, 8, 9 }, Api.Search(id, CardPatternEnum.ShunZi).Single().normalCards.Select(c => c & 15));
		Assert.Equal(4, Api.Search(id, CardPatternEnum.XiaoZhaDan).Single().normalCards.Count);
		// Only 5 and 6 have pairs here, which is short of the three-pair run seen in J9.
		Assert.Null(Api.Search(id, CardPatternEnum.LianDui));
		Assert.Null(Api.SearchBomb(id));
	}

	[Fact]
	public void J11_FindBiggerList_KeepsBombCardsForTheBomb()
	{
		ulong id = Hand(2101, C(1, 4), C(1, 9), C(1, 13), C(1, 5), C(2, 5), C(3, 5), C(4, 5));
		List<CardResult> res = Api.FindBiggerList(id, Seq(CardPatternEnum.DanPai, C(2, 8)));
		// The fives are held back from the single answers and offered only as the bomb. The 4 is
		// too low to beat the 8.
		Assert.Equal(new[] { "DanPai9", "DanPai13", "XiaoZhaDan5" }, res.Select(r => r.pattern.ToString() + (r.normalCards[0] & 15)));
		List<CardResult> on = Api.SelectPlayOnCards(id, Seq(CardPatternEnum.XiaoZhaDan, C(1, 4), C(2, 4), C(3, 4), C(4, 4)), null);
		Assert.Equal(CardPatternEnum.XiaoZhaDan, on.Single().pattern);
		// The bomb of 5s beats a bomb of 4s but not a bomb of 6s.
		Assert.Empty(Api.SelectPlayOnCards(id, Seq(CardPatternEnum.XiaoZhaDan, C(1, 6), C(2, 6), C(3, 6), C(4, 6)), null));
	}

	[Fact]
	public void J12_AutoPlayAndLead_PickHeldCardsAndPlanRuns()
	{
		ulong id = Hand(2201, C(1, 9), C(2, 4));
		// The lowest-ranked held card is chosen. An unknown id gives 0.
		Assert.Equal(C(2, 4), ServerApi.Instance.AutoPlayCard(id));
		Assert.Equal(0, ServerApi.Instance.AutoPlayCard(2299));
		CardResult lead = Api.SelectPlayOutCards(id, new CardResult());
		Assert.Equal(CardPatternEnum.DanPai, lead.pattern);
		Assert.Equal(new List<int> { C(2, 4) }, lead.normalCards);
		Assert.Equal(new List<int> { C(2, 4) }, Api.ChooseBestOut(id, new CardResult()).normalCards);

		// Player.cs:825/919: the straight and the run of pairs are planned, the hand left whole
		id = Hand(2202, C(1, 4), C(2, 5), C(1, 6), C(3, 7), C(1, 8), C(1, 13));
		// Leading with an empty previous play picks the 4-8 straight over the loose king. The plan
		// does not take cards out of the hand.
		CardResult best = Api.ChooseBestOut(id, new CardResult());
		Assert.Equal(CardPatternEnum.ShunZi, best.pattern);
		Assert.Equal(new[] { 4, 5, 6, 7, 8 }, best.normalCards.Select(c => c & 15));
		Assert.Equal(6, Api.GetCardCount(id));
		Assert.Single(Api.GetPlayerCards(id)[4]);
		id = Hand(2203, C(1, 5), C(2, 5), C(1, 6), C(2, 6), C(1, 7), C(2, 7), C(1, 8), C(2, 8));
		// Of four consecutive pairs, three are led as a LianDui.
		best = Api.ChooseBestOut(id, new CardResult());
		Assert.Equal(CardPatternEnum.LianDui, best.pattern);
		Assert.Equal(new[] { 5, 5, 6, 6, 7, 7 }, best.normalCards.Select(c => c & 15));
	}

	[Fact]
	public void J13_Suppress_AnswersEnemyAndAllyAndKeepsTheState()
	{
		ulong id = Hand(2301, C(1, 4), C(1, 9), C(2, 9));
		// Parsing by plan keeps all three cards in the hand.
		Api.ParseCardsByPlan(id);
		Assert.Equal(3, Api.GetCardCount(id));
		List<CardResult> res = Api.SuppressEnemy(id, Seq(CardPatternEnum.DuiZi, C(1, 8), C(2, 8)), new List<CardResult>(), 0);
		// The planned pair of 9s answers the pair of 8s, and the parsed state stays true.
		Assert.Equal(new List<int> { C(1, 9), C(2, 9) }, res.Single().normalCards);
		Assert.True(Api.GetStateOfParsedCards(id));
		// a forced answer (enemy played twice, no planned single beats 8) flips the state
		res = Api.SuppressEnemy(id, Seq(CardPatternEnum.DanPai, C(1, 8)), new List<CardResult>(), 1);
		Assert.Equal(C(1, 9), res.Single().normalCards.Single());
		Assert.False(Api.GetStateOfParsedCards(id));

		// Player.cs:1533: a hand of one bomb answers its ally; with anything else it declines
		id = Hand(2302, C(1, 9), C(2, 9), C(3, 9), C(4, 9));
		res = Api.SuppressAlly(id, Seq(CardPatternEnum.DanPai, C(1, 5)), new List<CardResult>());
		Assert.Equal(CardPatternEnum.XiaoZhaDan, res.Single().pattern);
		id = Hand(2303, C(1, 9), C(2, 9), C(3, 9), C(4, 9), C(1, 4));
		Assert.Empty(Api.SuppressAlly(id, Seq(CardPatternEnum.DanPai, C(1, 5)), new List<CardResult>()));
	}

	[Fact]
	public void SuppressEnemy_NeverOffersALowerBomb()
	{
		// Player.cs:1477: 5555 is lower than AAAA by the table's rank order
		ulong id = Hand(2401, C(1, 5), C(2, 5), C(3, 5), C(4, 5), C(1, 9));
		int[] aces = { C(1, 1), C(2, 1), C(3, 1), C(4, 1) };
		// The held 5555 ranks below AAAA, so no answer is offered.
		Assert.Empty(Api.SuppressEnemy(id, Seq(CardPatternEnum.XiaoZhaDan, aces), new List<CardResult>(), 1));
	}

	[Fact]
	public void SuppressEnemy_PlansRunsOfTriplesAcrossGapsAndOverlaps()
	{
		// Player.cs:966-989: triples 5,7,8 give 777888; 5,6,7 give 555666 and 666777
		CardSeq low = Seq(CardPatternEnum.SanShun, C(1, 4), C(2, 4), C(3, 4), C(1, 5), C(2, 5), C(3, 5));
		// Deals a hand of triples for the given numbers and returns the lowest number of each
		// suggested answer to 444555.
		Func<ulong, int[], IEnumerable<int>> heads = (id, numbers) =>
		{
			Hand(id, numbers.SelectMany(n => new[] { C(1, n), C(2, n), C(3, n) }).ToArray());
			return Api.SuppressEnemy(id, low, new List<CardResult>(), 0).Select(r => r.normalCards[0] & 15);
		};
		// The 5 triple has no neighbour, so only 777888 forms a run. With 5, 6 and 7, both
		// overlapping runs are offered.
		Assert.Equal(new[] { 7 }, heads(2501, new[] { 5, 7, 8 }));
		Assert.Equal(new[] { 5, 6 }, heads(2502, new[] { 5, 6, 7 }));
	}

	[Fact]
	public void J14_Display_DescribesSortsAndNamesRuns()
	{
		// A description is the colour name, an underscore, and the face, with 12 shown as Q and 10
		// as digits.
		Assert.Equal("HongTao_Q", CommonApi.GetCardDescribe(C(2, 12)));
		Assert.Equal("FangKuai_10", CommonApi.GetCardDescribe(C(4, 10)));
		ulong id = Hand(2601, C(1, 4));
		CardResult run = Play(CardPatternEnum.ShunZi, C(1, 1), C(2, 13), C(1, 10), C(3, 12), C(1, 11));
		// For a straight, sorting places the ace after the king, and DESC reverses that order.
		Assert.Equal(new[] { 10, 11, 12, 13, 1 }, Api.SortCards(id, run).Select(c => c & 15));
		Assert.Equal(new[] { 1, 13, 12, 11, 10 }, Api.SortCards(id, run, CommonApi.SortRule.DESC).Select(c => c & 15));
		CardResult pairs = Play(CardPatternEnum.DuiZi, C(1, 2), C(1, 3));
		// For a pair pattern, DESC keeps the given order.
		Assert.Equal(new[] { 2, 3 }, Api.SortCards(id, pairs, CommonApi.SortRule.DESC).Select(c => c & 15));
		// A pattern that does not fit its cards sorts to null.
		Assert.Null(Api.SortCards(id, Play(CardPatternEnum.SanDaiEr, C(1, 4))));
		Assert.True(Api.IsSequential(CardPatternEnum.SanShun));
		Assert.False(Api.IsSequential(CardPatternEnum.DuiZi));
	}
}
