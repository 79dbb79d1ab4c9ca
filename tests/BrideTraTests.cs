/*
 * xUnit tests for the BrideTra ClientApi singleton. Each test starts its own table and player,
 * then checks hand queries, adding and removing cards, parsing with wild cards, play checks and
 * comparison, pattern search, sorting and the lead and reply suggestions. All tests share one
 * ClientApi and the static log hooks. The "BrideTra" collection keeps its tests from running in
 * parallel with one another.
 */
using System.Collections.Generic;
using System.Linq;
using BrideTra;
using Xunit;
using CardPatternEnum = GalveTor.CardPatternEnum;

// Cards: colour << 4 | number (1 spades, 2 hearts, 3 clubs, 4 diamonds); jokers 0x5E, 0x6F.
// The wild card is the heart of the level number.
[Collection("BrideTra")]
public class BrideTraTests
{
	/// <summary>
	/// The shared instance is initialised once by the static constructor, before any test runs.
	/// </summary>
	static readonly ClientApi Api = ClientApi.Instance;
	static BrideTraTests() { Api.Init(); }

	// Each test takes its own table (room 2, table = id) and player id.
	static ulong Start(ulong id, int level, params int[] cards)
	{
		// The StartGame result is asserted, so a failed setup fails the test at once. The id is
		// used as both table number and player id.
		Assert.True(Api.StartGame(2, (uint)id, 0, id, level, cards.ToList()));
		return id;
	}

	static CardResult R(params int[] cards)
	{
		CardResult r = new CardResult();
		r.normalCards.AddRange(cards);
		return r;
	}

	static CardResult R(CardPatternEnum pattern, params int[] cards)
	{
		CardResult r = R(cards);
		r.pattern = pattern;
		return r;
	}

	/// <summary>
	/// Masks each card to its low four bits and sorts the result. For example, 0x113 and 0x23 both
	/// give 3, and the jokers 0x5E and 0x6F give 14 and 15.
	/// </summary>
	static int[] Numbers(IEnumerable<int> cards) { return cards.Select(c => c & 0x0F).OrderBy(n => n).ToArray(); }

	[Fact]
	public void J1_StartGameRemovePlayersAndLogs()
	{
		List<string> logs = new List<string>();
		// Both hooks write into logs and are reset to null in finally, so the capture does not
		// reach later tests.
		CommonApi.PrintSpecialLog = (lvl, s) => logs.Add(lvl + " " + s);
		CommonApi.PrintNormalLog = (lvl, s) => logs.Add(lvl + " " + s);
		try
		{
			ulong id = Start(101, 2, 0x13, 0x23, 0x1D);
			Assert.Equal(3, Api.GetCardCount(id));
			// 0x33 is not in the hand, so PlayCard refuses it and an Error log names the card.
			Assert.False(Api.PlayCard(id, R(CardPatternEnum.DanPai, 0x33), null));
			Assert.Contains(logs, s => s.StartsWith("Error") && s.Contains("0x33"));
			Api.RemoveCards(id, new List<int> { 0x13 });
			Assert.Contains(logs, s => s.StartsWith("Debug") && s.Contains("Left card count:2"));

			Api.RemovePlayers(new List<ulong> { id });
			Assert.Null(Api.ParseCards(id, R(0x23), null));
			Assert.Empty(Api.GetMinCards(id));
			// A second StartGame on the same table and id starts afresh.
			Start(101, 2, 0x14);
			Assert.Equal(new[] { 0x14 }, Api.GetPlayerCardList(id));
		}
		finally
		{
			CommonApi.PrintSpecialLog = null;
			CommonApi.PrintNormalLog = null;
		}
	}

	[Fact]
	public void J2_ReadTheHand()
	{
		// Level K: the heart K is wild and is never offered as tribute.
		ulong id = Start(102, 13, 0x13, 0x113, 0x23, 0x19, 0x2D);
		Dictionary<int, List<int>> cards = Api.GetPlayerCards(id);
		// Every number from 3 through K, then A, 2 and the jokers 14 and 15 has a key, even when
		// its list is empty. 0x113 is listed under 3 because only the low bits give the number.
		Assert.Equal(new[] { 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 1, 2, 14, 15 }, cards.Keys);
		Assert.Equal(new[] { 0x13, 0x113, 0x23 }, cards[3]);
		// The sorted view puts the level number last.
		Dictionary<int, List<int>> sorted = Api.GetPlayerCardSort(id);
		Assert.Equal(13, sorted.Keys.Last());
		Assert.Equal(new[] { 0x13, 0x113, 0x23 }, sorted[3]);
		Assert.Equal(new[] { 0x2D }, sorted[13]);
		Assert.Equal(new[] { 0x13, 0x113, 0x23, 0x19, 0x2D }.OrderBy(c => c), Api.GetPlayerCardList(id).OrderBy(c => c));
		Assert.Equal(5, Api.GetCardCount(id));
		// Counting 0x13 gives 2, since both 0x13 and 0x113 match it while 0x23, another colour,
		// does not.
		Assert.Equal(2, Api.GetCardCount(id, 0x13));
		Assert.True(Api.HaveCard(id, 0x113));
		Assert.False(Api.HaveCard(id, 0x33));
		Assert.True(Api.IsWildCard(id, 0x2D));
		// 0x12D, which has the extra 0x100 bit, is as wild as 0x2D.
		Assert.True(Api.IsWildCard(id, 0x12D));
		Assert.False(Api.IsWildCard(id, 0x1D));
		Assert.Equal(new[] { 0x13, 0x113, 0x23 }, Api.GetMinCards(id));
		Assert.Equal(new[] { 0x19 }, Api.GetMaxTribute(id));
		Assert.Empty(Api.GetCardsOnTable(id));
		Assert.Equal("HongTao_K", CommonApi.GetCardDescribe(0x2D));
		Assert.Equal("HeiTao_A", CommonApi.GetCardDescribe(0x11));
		Assert.Equal("KING", CommonApi.GetCardDescribe(0x6F));
	}

	[Fact]
	public void J3_AddAndRemoveCards()
	{
		ulong id = Start(103, 2, 0x13);
		Api.AddCards(id, new List<int> { 0x1A, 0x6F });
		Assert.True(Api.HaveCard(id, 0x1A));
		Assert.Equal(3, Api.GetCardCount(id));
		Api.RemoveCards(id, new List<int> { 0x13, 0x6F });
		Assert.Equal(new[] { 0x1A }, Api.GetPlayerCardList(id));
		// Removing the only 3 leaves key 3 with an empty list in both views, and the 10 sits under
		// key 10.
		Assert.Empty(Api.GetPlayerCards(id)[3]);
		Assert.Empty(Api.GetPlayerCardSort(id)[3]);
		Assert.Equal(new[] { 0x1A }, Api.GetPlayerCardSort(id)[10]);
	}

	[Fact]
	public void J4_ParseCardsFillsTheWildCard()
	{
		ulong id = Start(104, 5, 0x13, 0x23, 0x33, 0x14, 0x25);
		// At level 5, 0x25 is wild. With two 3s it fills the third 3, so replaceCards holds one
		// card numbered 3.
		List<CardResult> triple = Api.ParseCards(id, R(0x13, 0x23, 0x25), null);
		CardResult only = Assert.Single(triple);
		Assert.Equal(CardPatternEnum.SanTongZhang, only.pattern);
		Assert.Equal(new[] { 0x25 }, only.wildCards);
		Assert.Equal(new[] { 3 }, Numbers(only.replaceCards));

		CardResult withSingle = Assert.Single(Api.ParseCards(id, R(0x13, 0x23, 0x33, 0x14), null));
		Assert.Equal(CardPatternEnum.SanDaiYi, withSingle.pattern);
		Assert.Equal(CardPatternEnum.DuiZi, Assert.Single(Api.ParseCardsList(id, R(0x13, 0x23), null)).pattern);
		Assert.True(Api.IsSequential(CardPatternEnum.ShunZi));
		Assert.False(Api.IsSequential(CardPatternEnum.SanTongZhang));
	}

	[Fact]
	public void J5_PlayCardAndGreaterThan()
	{
		// At level 9, 0x29 is the wild card.
		ulong id = Start(105, 9, 0x12, 0x13, 0x14, 0x16, 0x17, 0x29);
		// The 2 (0x12) beats the A (0x11) as a single while a 3 does not, so 2 ranks above A here.
		Assert.True(Api.PlayCard(id, R(CardPatternEnum.DanPai, 0x12), new CardSeq(CardPatternEnum.DanPai, new List<int> { 0x11 })));
		Assert.False(Api.PlayCard(id, R(CardPatternEnum.DanPai, 0x13), new CardSeq(CardPatternEnum.DanPai, new List<int> { 0x11 })));
		// 0x12 and 0x13 differ in number, so PlayCard refuses them as a DuiZi.
		Assert.False(Api.PlayCard(id, R(CardPatternEnum.DuiZi, 0x12, 0x13), null));
		// The wild card plays as the card it stands for.
		CardResult straight = R(CardPatternEnum.ShunZi, 0x13, 0x14, 0x16, 0x17);
		straight.wildCards.Add(0x29);
		straight.replaceCards.Add(0x15);
		// With the wild standing for 0x15 the run is 3 4 5 6 7, which PlayCard accepts against the
		// run 2 3 4 5 6.
		Assert.True(Api.PlayCard(id, straight, new CardSeq(CardPatternEnum.ShunZi, new List<int> { 0x12, 0x23, 0x34, 0x15, 0x16 })));

		// GreaterThan takes room 2, the table id, then each side's pattern and cards, and is true
		// when the first side beats the second.
		Assert.True(Api.GreaterThan(2, 105, (int)CardPatternEnum.DanPai, new List<int> { 0x22 }, (int)CardPatternEnum.DanPai, new List<int> { 0x11 }));
		Assert.False(Api.GreaterThan(2, 105, (int)CardPatternEnum.DanPai, new List<int> { 0x11 }, (int)CardPatternEnum.DanPai, new List<int> { 0x22 }));
		List<int> run = new List<int> { 0x13, 0x14, 0x15, 0x16, 0x17 };
		List<int> bomb = new List<int> { 0x13, 0x23, 0x33, 0x43 };
		// A XiaoZhaDan of 3s beats a ShunZi, and the reverse is false.
		Assert.True(Api.GreaterThan(2, 105, (int)CardPatternEnum.XiaoZhaDan, bomb, (int)CardPatternEnum.ShunZi, run));
		Assert.False(Api.GreaterThan(2, 105, (int)CardPatternEnum.ShunZi, run, (int)CardPatternEnum.XiaoZhaDan, bomb));
	}

	[Fact]
	public void J6_SearchAndHints()
	{
		// Level 9: 333 444 555 7777 88 JJ A, both pairs of jokers, and the wild heart 9.
		ulong id = Start(106, 9, 0x13, 0x23, 0x33, 0x14, 0x24, 0x34, 0x15, 0x25, 0x35, 0x17, 0x27, 0x37, 0x47,
			0x18, 0x28, 0x1B, 0x2B, 0x11, 0x5E, 0x15E, 0x6F, 0x16F, 0x29);
		// Each pattern listed must give at least one hint that is tagged with that pattern and
		// uses only cards from the hand.
		CardPatternEnum[] registered = {
			CardPatternEnum.DanPai, CardPatternEnum.DuiZi, CardPatternEnum.LianDui, CardPatternEnum.SanTongZhang,
			CardPatternEnum.SanDaiEr, CardPatternEnum.SanShun, CardPatternEnum.ShunZi, CardPatternEnum.XiaoZhaDan,
			CardPatternEnum.WangZha, CardPatternEnum.SanDaiYi, CardPatternEnum.PlaneAddSingle, CardPatternEnum.PlaneAddTwo,
			CardPatternEnum.SiDaiErDui, CardPatternEnum.SiDaiErDan };
		HashSet<int> hand = new HashSet<int>(Api.GetPlayerCardList(id));
		foreach (CardPatternEnum pattern in registered)
		{
			List<CardResult> found = Api.Search(id, pattern);
			Assert.True(found != null && found.Count > 0, pattern.ToString());
			Assert.All(found, r => Assert.Equal(pattern, r.pattern));
			Assert.All(found, r => Assert.Subset(hand, r.normalCards.Concat(r.wildCards).ToHashSet()));
		}
		// The two small jokers 0x5E and 0x15E and the two big ones give numbers 14 14 15 15 for
		// WangZha.
		Assert.Contains(Api.Search(id, CardPatternEnum.WangZha), r => Numbers(r.normalCards).SequenceEqual(new[] { 14, 14, 15, 15 }));
		// One PlaneAddTwo hint is 333 444 with the pairs 88 and JJ.
		Assert.Contains(Api.Search(id, CardPatternEnum.PlaneAddTwo), r => Numbers(r.normalCards).SequenceEqual(new[] { 3, 3, 3, 4, 4, 4, 8, 8, 11, 11 }));

		List<CardResult> bombs = Api.SearchBomb(id);
		Assert.Contains(bombs, r => r.pattern == CardPatternEnum.WangZha);
		Assert.Contains(bombs, r => r.pattern == CardPatternEnum.XiaoZhaDan && Numbers(r.normalCards).SequenceEqual(new[] { 7, 7, 7, 7 }));

		CardSeq king = new CardSeq(CardPatternEnum.DanPai, new List<int> { 0x1D });
		List<CardResult> bigger = Api.FindBiggerList(id, king);
		// Against a single K, the A is offered, no 3 is, and WangZha also counts as bigger.
		// SelectPlayOnCards with null gives as many plays as FindBiggerList.
		Assert.Contains(bigger, r => r.pattern == CardPatternEnum.DanPai && r.normalCards.SequenceEqual(new[] { 0x11 }));
		Assert.DoesNotContain(bigger, r => r.pattern == CardPatternEnum.DanPai && (r.normalCards[0] & 0x0F) == 3);
		Assert.Contains(bigger, r => r.pattern == CardPatternEnum.WangZha);
		Assert.Equal(bigger.Count, Api.SelectPlayOnCards(id, king, null).Count);
	}

	[Fact]
	public void J7_SortCardsPutsTheWildWhereItStands()
	{
		ulong id = Start(107, 9, 0x17, 0x13, 0x16, 0x14, 0x29);
		CardResult straight = R(CardPatternEnum.ShunZi, 0x17, 0x13, 0x16, 0x14);
		straight.wildCards.Add(0x29);
		straight.replaceCards.Add(0x15);
		// The wild 0x29 sorts into the place of the 5 it replaces: 3 4 wild 6 7 ascending and the
		// reverse descending. replaceCards is left as it was.
		Assert.Equal(new[] { 0x13, 0x14, 0x29, 0x16, 0x17 }, Api.SortCards(id, straight, CommonApi.SortRule.ASC));
		Assert.Equal(new[] { 0x17, 0x16, 0x29, 0x14, 0x13 }, Api.SortCards(id, straight, CommonApi.SortRule.DESC));
		Assert.Equal(new[] { 0x15 }, straight.replaceCards);
		Assert.Null(Api.SortCards(id, R(CardPatternEnum.TongHuaShun, 0x13), CommonApi.SortRule.ASC));
	}

	[Fact]
	public void J8_Suggestions()
	{
		// A level-2 hand of 33, 10 10 10 and KK.
		ulong id = Start(108, 2, 0x13, 0x23, 0x1A, 0x2A, 0x3A, 0x1D, 0x2D);
		Assert.True(Api.GetStateOfParsedCards(id));
		Api.ParseCardsByPlan(id);
		CardResult lead = Api.ChooseBestOut(id, new CardResult());
		Assert.Equal(CardPatternEnum.DuiZi, lead.pattern);
		Assert.Equal(new[] { 0x13, 0x23 }, lead.normalCards);

		CardResult outCards = Api.SelectPlayOutCards(id, new CardResult());
		Assert.NotEqual(CardPatternEnum.None, outCards.pattern);
		Assert.Subset(Api.GetPlayerCardList(id).ToHashSet(), outCards.normalCards.ToHashSet());

		// The enemy leads a pair of 4s: the planned pair of Ks answers, the 3s do not.
		List<CardResult> answer = Api.SuppressEnemy(id, new CardSeq(CardPatternEnum.DuiZi, new List<int> { 0x14, 0x24 }), new List<CardResult>(), 0);
		Assert.Equal(new[] { 0x1D, 0x2D }, Assert.Single(answer).normalCards);
		// A partner is not beaten when this hand cannot finish.
		Assert.Empty(Api.SuppressAlly(id, new CardSeq(CardPatternEnum.DuiZi, new List<int> { 0x14, 0x24 }), new List<CardResult>()));
	}

	[Fact]
	public void J9_DataClasses()
	{
		Assert.Equal("{DanPai:0x13 0x2D}", new CardSeq(CardPatternEnum.DanPai, new List<int> { 0x13, 0x2D }).ToCardString());
		CardResult r = R(CardPatternEnum.SanTongZhang, 0x13, 0x23);
		r.wildCards.Add(0x25);
		r.replaceCards.Add(0x13);
		// Clone gives a separate copy: clearing its normal cards leaves r whole. ToCardString
		// prints each wild as wild=>replaced after the normal cards.
		CardResult copy = r.Clone();
		copy.normalCards.Clear();
		Assert.Equal("{SanTongZhang:0x13 0x23 0x25=>0x13}", r.ToCardString());
		Assert.Equal("{SanTongZhang: 0x25=>0x13}", copy.ToCardString());
	}

	[Fact]
	public void WildCardsFillEveryPatternThatTakesThem()
	{
		ulong id = Start(110, 9, 0x13, 0x23, 0x14, 0x24, 0x15, 0x16, 0x17, 0x18, 0x28, 0x38, 0x48, 0x1A, 0x29, 0x129);
		// 33 44 5 plus the wild 0x29 parse as LianDui 334455, with the wild as the second 5.
		CardResult pairs = R(0x13, 0x23, 0x14, 0x24, 0x15, 0x29);
		CardResult liandui = Assert.Single(Api.ParseCards(id, pairs, null), r => r.pattern == CardPatternEnum.LianDui);
		Assert.Equal(new[] { 5 }, Numbers(liandui.replaceCards));

		CardResult run = Assert.Single(Api.ParseCards(id, R(0x13, 0x14, 0x16, 0x17, 0x29), null));
		Assert.Equal(CardPatternEnum.ShunZi, run.pattern);
		Assert.Equal(new[] { 5 }, Numbers(run.replaceCards));

		CardResult bomb = Assert.Single(Api.ParseCards(id, R(0x18, 0x28, 0x38, 0x48, 0x29), null));
		Assert.Equal(CardPatternEnum.XiaoZhaDan, bomb.pattern);
		Assert.Equal(new[] { 8 }, Numbers(bomb.replaceCards));

		// Four 8s with a 10 and a wild: the wild is a side card whose deck slot is 0.
		CardResult four = Assert.Single(Api.ParseCards(id, R(0x18, 0x28, 0x38, 0x48, 0x1A, 0x29), null));
		Assert.Equal(CardPatternEnum.SiDaiErDan, four.pattern);
		Assert.Equal(0, four.replaceCards[0] >> 8);

		// Both wilds complete 333 444, one as a 3 and one as a 4, giving SanShun.
		CardResult steel = Assert.Single(Api.ParseCards(id, R(0x13, 0x23, 0x14, 0x24, 0x29, 0x129), null), r => r.pattern == CardPatternEnum.SanShun);
		Assert.Equal(new[] { 3, 4 }, Numbers(steel.replaceCards));

		// A pattern given by the caller is filled in place.
		CardResult given = R(CardPatternEnum.DuiZi, 0x1A, 0x29);
		// ParseCards writes into the object it is given, so given.replaceCards shows the wild as
		// the 10.
		Assert.Single(Api.ParseCards(id, given, null));
		Assert.Equal(new[] { 0x1A }, given.replaceCards);
	}

	[Fact]
	public void PlanesBombsAndJokers()
	{
		ulong id = Start(111, 9, 0x13, 0x23, 0x33, 0x14, 0x24, 0x34, 0x16, 0x26, 0x17, 0x27, 0x5E, 0x15E, 0x6F, 0x16F, 0x29);
		CardResult plane = R(0x13, 0x23, 0x33, 0x14, 0x24, 0x34, 0x16, 0x26, 0x17, 0x27);
		Assert.Equal(CardPatternEnum.PlaneAddTwo, Assert.Single(Api.ParseCards(id, plane, null)).pattern);
		// The triples 3 and 6 are not consecutive, so 333 666 with pairs 44 and 77 does not parse.
		Assert.Empty(Api.ParseCards(id, R(0x13, 0x23, 0x33, 0x16, 0x26, 0x36, 0x14, 0x24, 0x17, 0x27), null));
		// The wild fills the missing 4 to make 333 444 with the pairs 66 and 77.
		CardResult filled = Assert.Single(Api.ParseCards(id, R(0x13, 0x23, 0x33, 0x14, 0x24, 0x16, 0x26, 0x17, 0x27, 0x29), null));
		Assert.Equal(CardPatternEnum.PlaneAddTwo, filled.pattern);
		Assert.Equal(new[] { 4 }, Numbers(filled.replaceCards));

		CardResult jokers = Assert.Single(Api.ParseCards(id, R(0x5E, 0x15E, 0x6F, 0x16F), null));
		Assert.Equal(CardPatternEnum.WangZha, jokers.pattern);
		// A wild cannot take the place of a joker in WangZha.
		Assert.Empty(Api.ParseCards(id, R(0x5E, 0x15E, 0x6F, 0x29), null));

		List<int> four = new List<int> { 0x13, 0x23, 0x33, 0x43 };
		List<int> five = new List<int> { 0x12, 0x22, 0x32, 0x42, 0x112 };
		int bombType = (int)CardPatternEnum.XiaoZhaDan;
		// Five 2s beat five As and also the four 3s. WangZha beats the five 2s, and the reverse is
		// false.
		Assert.True(Api.GreaterThan(2, 111, bombType, new List<int>(five), bombType, new List<int> { 0x11, 0x21, 0x31, 0x41, 0x111 }));
		Assert.True(Api.GreaterThan(2, 111, bombType, new List<int>(five), bombType, four));
		Assert.True(Api.GreaterThan(2, 111, (int)CardPatternEnum.WangZha, jokers.normalCards, bombType, five));
		Assert.False(Api.GreaterThan(2, 111, bombType, five, (int)CardPatternEnum.WangZha, jokers.normalCards));
	}

	[Fact]
	public void ParseCardsListGivesEachMatchingPatternOnce()
	{
		ulong id = Start(112, 9, 0x13, 0x14, 0x15, 0x16, 0x17, 0x23, 0x33, 0x24, 0x34, 0x29);
		Assert.Equal(CardPatternEnum.ShunZi, Assert.Single(Api.ParseCardsList(id, R(0x13, 0x14, 0x15, 0x16, 0x17), null)).pattern);
		Assert.Equal(CardPatternEnum.SanShun, Assert.Single(Api.ParseCardsList(id, R(0x13, 0x23, 0x33, 0x14, 0x24, 0x34), null)).pattern);
		CardResult run = Assert.Single(Api.ParseCardsList(id, R(0x13, 0x14, 0x16, 0x17, 0x29), null));
		Assert.Equal(new[] { 5 }, Numbers(run.replaceCards));
		// Only plays that beat the target stay.
		CardResult low = R(CardPatternEnum.ShunZi, 0x12, 0x23, 0x34, 0x15, 0x16);
		Assert.Empty(Api.ParseCardsList(id, R(0x11, 0x12, 0x13, 0x14, 0x15), low));
	}

	[Fact]
	public void TheLeadPlanFindsRuns()
	{
		// The lead is the run 3 to 7, and the hand still holds 6 cards afterwards, so
		// ChooseBestOut does not remove what it suggests.
		ulong straight = Start(113, 2, 0x13, 0x24, 0x15, 0x36, 0x17, 0x1B);
		CardResult lead = Api.ChooseBestOut(straight, new CardResult());
		Assert.Equal(CardPatternEnum.ShunZi, lead.pattern);
		Assert.Equal(new[] { 3, 4, 5, 6, 7 }, Numbers(lead.normalCards));
		Assert.Equal(6, Api.GetCardCount(straight));
		Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { 3, 4, 5, 6, 7 }.Select(n => Api.GetPlayerCards(straight)[n].Count));

		ulong pairs = Start(114, 2, 0x13, 0x23, 0x14, 0x24, 0x15, 0x25, 0x1B);
		lead = Api.ChooseBestOut(pairs, new CardResult());
		Assert.Equal(CardPatternEnum.LianDui, lead.pattern);
		Assert.Equal(new[] { 3, 3, 4, 4, 5, 5 }, Numbers(lead.normalCards));

		ulong jokers = Start(115, 2, 0x5E, 0x15E, 0x6F, 0x16F);
		Assert.Equal(CardPatternEnum.WangZha, Api.ChooseBestOut(jokers, new CardResult()).pattern);
	}

	[Fact]
	public void TheLeadPlanFindsEveryRunOfTriples()
	{
		CardSeq steel = new CardSeq(CardPatternEnum.SanShun, new List<int> { 0x13, 0x23, 0x33, 0x14, 0x24, 0x34 });
		ulong four = Start(116, 2, 0x15, 0x25, 0x35, 0x16, 0x26, 0x36, 0x17, 0x27, 0x37, 0x18, 0x28, 0x38);
		// Against 333 444, triples 5 through 8 give hints starting at 5 and at 7, among others.
		List<int> heads = Api.SuppressEnemy(four, steel, new List<CardResult>(), 0).Select(r => Numbers(r.normalCards)[0]).ToList();
		Assert.Contains(5, heads);
		Assert.Contains(7, heads);
		ulong gap = Start(117, 2, 0x15, 0x25, 0x35, 0x19, 0x29, 0x39, 0x1A, 0x2A, 0x3A);
		// With 555 999 and 10 10 10, only 9 and 10 are consecutive, so there is a single hint.
		CardResult nineTen = Assert.Single(Api.SuppressEnemy(gap, steel, new List<CardResult>(), 0));
		Assert.Equal(new[] { 9, 9, 9, 10, 10, 10 }, Numbers(nineTen.normalCards));
	}

	[Fact]
	public void PlaneKickersAndWildFill()
	{
		ulong id = Start(118, 2, 0x13, 0x23, 0x33, 0x14, 0x24, 0x34, 0x15, 0x25, 0x35, 0x19);
		// One hint is the plane 444 555 with the 3 and the 9 as its singles.
		Assert.Contains(Api.Search(id, CardPatternEnum.PlaneAddSingle), r => Numbers(r.normalCards).SequenceEqual(new[] { 3, 4, 4, 4, 5, 5, 5, 9 }));

		ulong wild = Start(119, 9, 0x13, 0x23, 0x33, 0x14, 0x24, 0x34, 0x15, 0x25, 0x35, 0x16, 0x26, 0x29);
		CardResult plane = Assert.Single(Api.ParseCards(wild, R(0x13, 0x23, 0x33, 0x14, 0x24, 0x34, 0x15, 0x25, 0x35, 0x16, 0x26, 0x29), null));
		Assert.Equal(CardPatternEnum.PlaneAddSingle, plane.pattern);
		// At level 9, 0x29 appears only in wildCards and replaces exactly one card in the 12-card
		// plane.
		Assert.Equal(new[] { 0x29 }, plane.wildCards);
		Assert.Single(plane.replaceCards);
	}

	[Fact]
	public void TripleSearchesUseEachCardOnce()
	{
		ulong id = Start(120, 5, 0x17, 0x27, 0x37, 0x18, 0x28, 0x11, 0x21, 0x25, 0x15, 0x1C);
		foreach (CardPatternEnum pattern in new[] { CardPatternEnum.SanDaiYi, CardPatternEnum.SanDaiEr })
		{
			List<CardResult> found = Api.Search(id, pattern);
			// No hint repeats a card, no two hints share the same cards, and some hint uses the A
			// 0x11. At level 5, 0x25 is wild.
			Assert.All(found, r => Assert.Equal(r.normalCards.Count, r.normalCards.Distinct().Count()));
			Assert.Equal(found.Count, found.Select(r => string.Join(",", r.normalCards)).Distinct().Count());
			Assert.Contains(found, r => r.normalCards.Contains(0x11));
		}
	}

	[Fact]
	public void TargetsHintsAndPlansGivePlaysPlayCardTakes()
	{
		// A plain selection is held to the target as a wild one is.
		ulong id = Start(121, 6, 0x17);
		// The single 7 cannot beat the Q 0x3C target, so the parse gives nothing.
		Assert.Empty(Api.ParseCards(id, R(0x17), R(CardPatternEnum.DanPai, 0x3C)));

		// Each plane hint is whole, uses a card once, and a window the wild filled keeps it.
		id = Start(122, 12, 0x14, 0x24, 0x34, 0x15, 0x25, 0x35, 0x16, 0x36, 0x19, 0x29, 0x2C, 0x18);
		// At level 12, 0x2C is the wild card, and at least one plane hint uses it.
		List<CardResult> planes = Api.Search(id, CardPatternEnum.PlaneAddSingle);
		Assert.Contains(planes, r => r.wildCards.Contains(0x2C));
		foreach (CardResult r in planes)
		{
			List<int> used = r.normalCards.Concat(r.wildCards).ToList();
			Assert.Equal(8, used.Count);
			Assert.Equal(8, used.Distinct().Count());
			Assert.True(Api.PlayCard(id, r, null), r.ToCardString());
		}

		// Jokers join no run; four jokers are one bomb and two small ones a pair; six of a kind
		// is a big bomb.
		ulong next = 123;
		foreach (int[] hand in new[] {
			new[] { 0x1B, 0x2C, 0x3D, 0x5E, 0x6F }, new[] { 0x1C, 0x2C, 0x1D, 0x2D, 0x5E, 0x15E },
			new[] { 0x5E, 0x15E, 0x6F, 0x16F }, new[] { 0x5E, 0x15E }, new[] { 0x17, 0x27, 0x37, 0x47, 0x117, 0x127 } })
		{
			id = Start(next++, 2, hand);
			CardResult lead = Api.ChooseBestOut(id, new CardResult());
			Assert.True(Api.PlayCard(id, lead, null), lead.ToCardString());
			// When the hand has four cards, which is the four jokers, the lead takes all four.
			Assert.True(hand.Length != 4 || lead.normalCards.Count == 4);
		}
		// id - 1 is the hand of two small jokers, which leads as a DuiZi.
		Assert.Equal(CardPatternEnum.DuiZi, Api.ChooseBestOut(id - 1, new CardResult()).pattern);
		Assert.Equal(CardPatternEnum.DaZhaDan, Assert.Single(Api.ParseCards(id, R(0x17, 0x27, 0x37, 0x47, 0x117, 0x127), null)).pattern);
		Assert.Contains(Api.Search(id, CardPatternEnum.DaZhaDan), r => r.normalCards.Count == 6);
		List<int> six = new List<int> { 0x17, 0x27, 0x37, 0x47, 0x117, 0x127 };
		int big = (int)CardPatternEnum.DaZhaDan, small = (int)CardPatternEnum.XiaoZhaDan;
		// The six 7s beat a five-card bomb of As and a single A, but lose to WangZha.
		Assert.True(Api.GreaterThan(2, (uint)id, big, six, small, new List<int> { 0x11, 0x21, 0x31, 0x41, 0x111 }));
		Assert.True(Api.GreaterThan(2, (uint)id, big, six, (int)CardPatternEnum.DanPai, new List<int> { 0x11 }));
		Assert.False(Api.GreaterThan(2, (uint)id, small, new List<int> { 0x11, 0x21, 0x31, 0x41, 0x111 }, big, six));
		Assert.True(Api.GreaterThan(2, (uint)id, (int)CardPatternEnum.WangZha, new List<int> { 0x5E, 0x15E, 0x6F, 0x16F }, big, six));
	}

	[Fact]
	public void SuggestionsFollowTheTableAndNameEachCardOnce()
	{
		// Suggestions weigh plays as PlayCard does: the level J stays below Q, and a bomb of 8s
		// is below one of 2s.
		ulong id = Start(130, 11, 0x3B, 0x14, 0x15);
		Assert.Empty(Api.SuppressEnemy(id, new CardSeq(CardPatternEnum.DanPai, new List<int> { 0x4C }), new List<CardResult>(), 0));
		Assert.Equal(new[] { 0x3B }, Assert.Single(Api.SuppressEnemy(id, new CardSeq(CardPatternEnum.DanPai, new List<int> { 0x1A }), new List<CardResult>(), 0)).normalCards);
		id = Start(131, 6, 0x18, 0x28, 0x38, 0x48, 0x13);
		Assert.Empty(Api.SuppressEnemy(id, new CardSeq(CardPatternEnum.XiaoZhaDan, new List<int> { 0x12, 0x22, 0x32, 0x42 }), new List<CardResult>(), 2));

		// A wild card makes no triple of a pair of jokers.
		id = Start(132, 11, 0x6F, 0x16F, 0x11, 0x2B, 0x14, 0x24);
		// At level 11, 0x2B is wild. The only SanDaiYi is 4 4 with the A and the wild, and
		// SanDaiEr finds nothing, so Search gives null.
		Assert.Equal(new[] { 0x14, 0x24, 0x11, 0x2B }, Assert.Single(Api.Search(id, CardPatternEnum.SanDaiYi)).normalCards);
		Assert.Null(Api.Search(id, CardPatternEnum.SanDaiEr));

		// A plane with kickers parses with a held A, and a missing A is still the first filled.
		ulong next = 133;
		foreach ((int level, int[] hand, int fill) in new[] {
			(12, new[] { 0x18, 0x28, 0x38, 0x19, 0x29, 0x2C, 0x13, 0x11 }, 0x19),
			(5, new[] { 0x18, 0x28, 0x38, 0x19, 0x29, 0x39, 0x1A, 0x2A, 0x3A, 0x13, 0x23, 0x25 }, 0x11) })
		{
			id = Start(next++, level, hand);
			CardResult plane = Assert.Single(Api.ParseCards(id, R(hand), null));
			Assert.Equal(CardPatternEnum.PlaneAddSingle, plane.pattern);
			Assert.Equal(new[] { fill }, plane.replaceCards);
		}

		// A run that holds one wild card as its own number fills its gap with the other.
		id = Start(135, 9, 0x15, 0x17, 0x18, 0x129, 0x29, 0x1D);
		List<CardResult> runs = Api.Search(id, CardPatternEnum.ShunZi);
		Assert.Contains(runs, r => r.normalCards.Contains(0x129) && r.wildCards.SequenceEqual(new[] { 0x29 }));
		foreach (CardResult r in runs)
		{
			Assert.Equal(5, r.normalCards.Concat(r.wildCards).Distinct().Count());
			Assert.True(Api.PlayCard(id, r, null), r.ToCardString());
		}

		// A drawn lead that the parse cannot take again is given as drawn.
		id = Start(136, 4, 0x34, 0x14, 0x124, 0x24, 0x13, 0x17);
		for (int i = 0; i < 40; i++)
		{
			CardResult lead = Api.SelectPlayOutCards(id, new CardResult());
			Assert.True(Api.PlayCard(id, lead, null));
		}
	}

	[Fact]
	public void FourWithTwoOffersEveryPairOfSidesAndParsesGivePlays()
	{
		// 7777 with singles 3 5 9, pairs 88 10 10 JJ and triples QQQ KKK AAA: any two of the nine
		// side groups, or any two of the six pairs and triples, each once.
		ulong id = Start(180, 2, 0x17, 0x27, 0x37, 0x47, 0x13, 0x15, 0x19, 0x18, 0x28, 0x1A, 0x2A, 0x1B, 0x2B,
			0x1C, 0x2C, 0x3C, 0x1D, 0x2D, 0x3D, 0x11, 0x21, 0x31);
		foreach ((CardPatternEnum pattern, int count) in new[] { (CardPatternEnum.SiDaiErDan, 36), (CardPatternEnum.SiDaiErDui, 15) })
		{
			List<CardResult> found = Api.Search(id, pattern);
			// Counting distinct number lists and counting all hints give the same total, so no
			// hint repeats: 36 is 9 × 8 / 2 pairs of side groups, and 15 is 6 × 5 / 2.
			Assert.Equal(count, found.Select(r => string.Join(",", Numbers(r.normalCards))).Distinct().Count());
			Assert.Equal(count, found.Count);
			Assert.All(found, r => Assert.True(r.normalCards.Distinct().Count() == r.normalCards.Count && Api.PlayCard(id, r, null)));
		}

		// Three 7s, a 3 and both wild 9s: one wild completes the four, the other is a side card.
		id = Start(181, 9, 0x17, 0x27, 0x37, 0x13, 0x29, 0x129);
		CardResult four = Assert.Single(Api.ParseCards(id, R(0x17, 0x27, 0x37, 0x13, 0x29, 0x129), null));
		Assert.Equal(CardPatternEnum.SiDaiErDan, four.pattern);
		Assert.True(Api.PlayCard(id, four, null), four.ToCardString());

		// 666 777 JJ and both wilds: the wilds make a pair, and no plane leaves them unplaced.
		int[] plane = { 0x16, 0x26, 0x36, 0x17, 0x27, 0x37, 0x1B, 0x2B, 0x29, 0x129 };
		id = Start(182, 9, plane);
		CardResult two = Assert.Single(Api.ParseCardsList(id, R(plane), null));
		// The only parse is a PlaneAddTwo, and PlayCard accepts it.
		Assert.True(two.pattern == CardPatternEnum.PlaneAddTwo && Api.PlayCard(id, two, null), two.ToCardString());
	}

	[Fact]
	public void TheLeadPlanKeepsALevel2ForLast()
	{
		// The plan ranks the level number above the jokers, a level 2 as any other.
		ulong id = Start(170, 2, 0x12, 0x5E);
		Assert.Equal(new[] { 0x5E }, Api.ChooseBestOut(id, new CardResult()).normalCards);
	}
}
