/*
 * Tests for the GalveTor card patterns, the table and player registries, and the Queue ordering.
 * The patterns are three with one, four with two singles or two pairs, and small and big bombs.
 * Every test uses the same TableManager and PlayerManager singletons. So the static constructor
 * builds the rooms once, and each test picks table and player ids no other test uses. Hands come
 * from Deal, which registers the player and gives it a table before dealing. The number sits in
 * the low four bits (tests mask with 0x0F), the suit in the next four, and 0x100 marks a second
 * copy of a card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalveTor;
using Xunit;

/// <summary>
/// Shares the "GalveTor" xunit collection, so these tests run one after another rather than in
/// parallel on the shared singletons.
/// </summary>
[Collection("GalveTor")]
public class GalveTorTests
{
	// Two rooms of four tables, once per process; each test uses its own table and player ids.
	static GalveTorTests()
	{
		TableManager.Instance.Init(2, 4);
	}

	/// <summary>
	/// Returns the player as PlayerManager finds it by id, not the local object, so every test also
	/// goes through the registry lookup; cards are dealt only after SetTable.
	/// </summary>
	static Player Deal(ulong id, uint room, uint tbl, params int[] cards)
	{
		Player p = new Player();
		p.Id = id;
		PlayerManager.Instance.Add(p);
		// HashTableId packs room and table into one key. For example, room 1 and table 3 give
		// 65539 (room << 16 | table), as J7 asserts.
		p.SetTable(TableManager.Instance.Find(TableManager.HashTableId(room, tbl)));
		p.Init(cards.ToList());
		return PlayerManager.Instance.Find(id);
	}

	/// <summary>
	/// Registers a card-less player on the table first, with an id built from room and table (room
	/// 1, table 1 gives 1011), then returns the table itself.
	/// </summary>
	static Table TableOf(uint room, uint tbl)
	{
		Deal(1000 + room * 10 + tbl, room, tbl);
		return TableManager.Instance.Find(TableManager.HashTableId(room, tbl));
	}

	static List<int> L(params int[] cards) { return cards.ToList(); }

	[Fact]
	public void J1_CardSeqAndCardResult_PrintAndClone()
	{
		// ToCardString prints "{Pattern:cards}" with each card in hex, in the list's own order.
		Assert.Equal("{SanDaiYi:0x19 0x29 0x39 0x15}", new CardSeq(CardPatternEnum.SanDaiYi, L(0x19, 0x29, 0x39, 0x15)).ToCardString());

		CardResult r = new CardResult();
		r.pattern = CardPatternEnum.XiaoZhaDan;
		r.normalCards.AddRange(L(0x18, 0x28, 0x38));
		r.wildCards.Add(0x22);
		r.replaceCards.Add(0x18);
		// The clone gets its own lists: clearing its normal and wild cards leaves the original
		// printing the same string. The "=>" part shows a wild card followed by the card it stands
		// for.
		CardResult c = r.Clone();
		Assert.Equal("{XiaoZhaDan:0x18 0x28 0x38 0x22=>0x18}", c.ToCardString());
		c.normalCards.Clear();
		c.wildCards.Clear();
		Assert.Equal("{XiaoZhaDan:0x18 0x28 0x38 0x22=>0x18}", r.ToCardString());
	}

	[Fact]
	public void J2_Check_AcceptsOnlyItsShape()
	{
		Player p = Deal(201, 0, 0);
		Assert.True(new SanDaiYiPattern().Check(p, L(0x19, 0x29, 0x39, 0x15)));
		// Only two 9s with two 5s, so there is no triple and the shape fails.
		Assert.False(new SanDaiYiPattern().Check(p, L(0x19, 0x29, 0x15, 0x25)));
		Assert.True(new SiDaiErDanPattern().Check(p, L(0x17, 0x27, 0x37, 0x47, 0x13, 0x15)));
		// The two side cards must differ in number; a pair of 5s as the side is rejected.
		Assert.False(new SiDaiErDanPattern().Check(p, L(0x17, 0x27, 0x37, 0x47, 0x15, 0x25)));
		Assert.True(new SiDaiErDuiPattern().Check(p, L(0x17, 0x27, 0x37, 0x47, 0x18, 0x28, 0x19, 0x29)));
		// The second side group, a 9 and a 10, is not a pair.
		Assert.False(new SiDaiErDuiPattern().Check(p, L(0x17, 0x27, 0x37, 0x47, 0x18, 0x28, 0x19, 0x1A)));
		// Six 8s: four suits plus two second copies. XiaoZhaDan accepts five of a number but not
		// six, and DaZhaDan six but not five.
		int[] eights = { 0x18, 0x28, 0x38, 0x48, 0x118, 0x128 };
		Assert.True(new DaZhaDanPattern().Check(p, eights.ToList()));
		Assert.False(new DaZhaDanPattern().Check(p, eights.Take(5).ToList()));
		Assert.True(new XiaoZhaDanPattern().Check(p, eights.Take(5).ToList()));
		Assert.False(new XiaoZhaDanPattern().Check(p, eights.ToList()));
		// Three 8s and a 9 make no bomb, even at four cards.
		Assert.False(new XiaoZhaDanPattern().Check(p, L(0x18, 0x28, 0x38, 0x19)));
	}

	[Fact]
	public void XiaoZhaDanCheck_RejectsFourJokersOfOneKind()
	{
		// The model compared card ints with 14 and 15; joker cards are 0x5E / 0x6F.
		Assert.False(new XiaoZhaDanPattern().Check(Deal(202, 0, 0), L(0x5E, 0x15E, 0x25E, 0x35E)));
	}

	[Fact]
	public void J3_GreaterThan_RanksByBenchmark()
	{
		Table t = TableOf(0, 1);
		// Three 2s beat three aces: GreaterThan ranks by benchmark, under which 2 sits above A,
		// not by the face numbers 1 and 2. The side cards 3 and K play no part.
		Assert.True(new SanDaiYiPattern().GreaterThan(t, L(0x12, 0x22, 0x32, 0x13), L(0x11, 0x21, 0x31, 0x1D)));
		Assert.False(new SanDaiYiPattern().GreaterThan(t, L(0x11, 0x21, 0x31, 0x1D), L(0x12, 0x22, 0x32, 0x13)));
		List<int> sevenEights = L(0x18, 0x28, 0x38, 0x48, 0x118, 0x128, 0x138);
		List<int> sixAces = L(0x11, 0x21, 0x31, 0x41, 0x111, 0x121);
		// Between big bombs the card count decides: seven 8s beat six aces although aces outrank
		// 8s.
		Assert.True(new DaZhaDanPattern().GreaterThan(t, sevenEights, sixAces));
		Assert.False(new DaZhaDanPattern().GreaterThan(t, sixAces, sevenEights));
	}

	[Fact]
	public void BombGreaterThan_SameCount_ByBenchmarkNotNumber()
	{
		Table t = TableOf(1, 1);
		List<int> twos = L(0x12, 0x22, 0x32, 0x42), aces = L(0x11, 0x21, 0x31, 0x41);
		// Both sides have four cards, so the benchmark decides and 2s beat aces. The same holds
		// with side cards attached, for both four-with-two patterns.
		Assert.True(new XiaoZhaDanPattern().GreaterThan(t, twos, aces));
		Assert.False(new XiaoZhaDanPattern().GreaterThan(t, aces, twos));
		Assert.True(new SiDaiErDanPattern().GreaterThan(t, L(0x12, 0x22, 0x32, 0x42, 0x13, 0x14), L(0x11, 0x21, 0x31, 0x41, 0x13, 0x14)));
		Assert.True(new SiDaiErDuiPattern().GreaterThan(t, L(0x12, 0x22, 0x32, 0x42, 0x13, 0x23, 0x14, 0x24), L(0x11, 0x21, 0x31, 0x41, 0x13, 0x23, 0x14, 0x24)));
	}

	[Fact]
	public void J4_Sort_PutsTheGroupFirst()
	{
		Table t = TableOf(0, 2);
		List<int> a = L(0x15, 0x19, 0x29, 0x39);
		new SanDaiYiPattern().Sort(t, a);
		// Masking with 0x0F keeps only the number, so the check ignores suits.
		Assert.Equal(new[] { 9, 9, 9, 5 }, a.Select(c => c & 0x0F));
		List<int> b = L(0x13, 0x17, 0x27, 0x37, 0x47, 0x1D);
		// The four 7s lead. The side singles come out K then 3, while the side pairs in the next
		// case come out 3 then K.
		new SiDaiErDanPattern().Sort(t, b);
		Assert.Equal(new[] { 7, 7, 7, 7, 13, 3 }, b.Select(c => c & 0x0F));
		List<int> d = L(0x13, 0x23, 0x1D, 0x2D, 0x11, 0x21, 0x31, 0x41);
		new SiDaiErDuiPattern().Sort(t, d);
		// Aces form the group of four here even though their number, 1, is the lowest.
		Assert.Equal(new[] { 1, 1, 1, 1, 3, 3, 13, 13 }, d.Select(c => c & 0x0F));
	}

	[Fact]
	public void J5_Search_FindsEveryPlayInAHand()
	{
		// 7777 999 88 5 3 and six Qs
		Player p = Deal(501, 0, 3, 0x17, 0x27, 0x37, 0x47, 0x19, 0x29, 0x39, 0x18, 0x28, 0x15, 0x13,
			0x1C, 0x2C, 0x3C, 0x4C, 0x11C, 0x12C);
		// Patterns and expected result counts pair up by index.
		var patterns = new CardPattern[] { new SanDaiYiPattern(), new SiDaiErDanPattern(), new SiDaiErDuiPattern(),
			new XiaoZhaDanPattern(), new DaZhaDanPattern() };
		int[] counts = { 3, 6, 1, 3, 1 };
		for (int i = 0; i < patterns.Length; i++)
		{
			List<CardResult> found = new List<CardResult>();
			// Search appends each play it finds to the list and returns true when there is at
			// least one.
			Assert.True(patterns[i].Search(p, found));
			Assert.Equal(counts[i], found.Count);
			Assert.All(found, r => Assert.True(patterns[i].Check(p, r.normalCards)));
			// Every card of a result must be in the hand's list for its number; p.Cards is keyed
			// by number.
			Assert.All(found, r => Assert.All(r.normalCards, c => Assert.Contains(c, p.Cards[c & 0x0F])));
		}
		// Four 7s alone: a big bomb needs six, so Search finds nothing and returns false.
		Assert.False(new DaZhaDanPattern().Search(Deal(502, 0, 3, 0x17, 0x27, 0x37, 0x47), new List<CardResult>()));
	}

	[Fact]
	public void Search_OffersEveryTwoSideGroupsOnce()
	{
		// 7777 with singles 3 5 9, pairs 88 10 10 JJ and triples QQQ KKK AAA
		Player p = Deal(901, 1, 3, 0x17, 0x27, 0x37, 0x47, 0x13, 0x15, 0x19, 0x18, 0x28, 0x1A, 0x2A, 0x1B, 0x2B,
			0x1C, 0x2C, 0x3C, 0x1D, 0x2D, 0x3D, 0x11, 0x21, 0x31);
		// Any two of the nine side groups, or any two of the six pairs and triples.
		foreach ((CardPattern pattern, int count) in new (CardPattern, int)[] { (new SiDaiErDanPattern(), 36), (new SiDaiErDuiPattern(), 15) })
		{
			List<CardResult> found = new List<CardResult>();
			Assert.True(pattern.Search(p, found));
			// No result may use the same card twice.
			Assert.All(found, r => Assert.True(pattern.Check(p, r.normalCards) && r.normalCards.Distinct().Count() == r.normalCards.Count));
			// Side groups are compared as the sorted set of numbers after the first four cards. 36
			// = C(9,2) and 15 = C(6,2); both counts matching means each set is offered exactly
			// once.
			Assert.Equal(count, found.Select(r => string.Join(",", r.normalCards.Skip(4).Select(c => c & 0x0F).Distinct().OrderBy(n => n))).Distinct().Count());
			Assert.Equal(count, found.Count);
		}
	}

	[Fact]
	public void J6_MatchMaxWildCard_FillsTheBombNumber()
	{
		Player p = Deal(601, 1, 0);
		CardResult r = new CardResult();
		r.normalCards.AddRange(L(0x18, 0x28, 0x38));
		r.wildCards.Add(0x22);
		// Three 8s and one wild: the wild is filled as 0x18, making four 8s.
		Assert.True(new XiaoZhaDanPattern().MatchMaxWildCard(p, r));
		Assert.Equal(new[] { 0x18 }, r.replaceCards);
		// Two more 8s and a second wild make seven cards. Both wilds become 0x18 for the big bomb,
		// which XiaoZhaDan then refuses as too many.
		r.normalCards.AddRange(L(0x48, 0x118));
		r.wildCards.Add(0x122);
		r.replaceCards.Clear();
		Assert.True(new DaZhaDanPattern().MatchMaxWildCard(p, r));
		Assert.Equal(new[] { 0x18, 0x18 }, r.replaceCards);
		Assert.False(new XiaoZhaDanPattern().MatchMaxWildCard(p, r));
	}

	[Fact]
	public void MatchMaxWildCard_RejectsMixedNumbersAndJokers()
	{
		Player p = Deal(602, 1, 2);
		CardResult mixed = new CardResult();
		mixed.normalCards.AddRange(L(0x18, 0x28, 0x19));
		mixed.wildCards.Add(0x22);
		// Mixed numbers give no single bomb number to fill.
		Assert.False(new XiaoZhaDanPattern().MatchMaxWildCard(p, mixed));
		CardResult jokers = new CardResult();
		jokers.normalCards.AddRange(L(0x5E, 0x15E));
		jokers.wildCards.AddRange(L(0x22, 0x122));
		// Two jokers with two wilds are refused even though the count fits.
		Assert.False(new XiaoZhaDanPattern().MatchMaxWildCard(p, jokers));
		// The failed match leaves replaceCards untouched.
		Assert.Empty(mixed.replaceCards);
	}

	[Fact]
	public void J7_TableManager_PacksRoomAndTable()
	{
		TableManager tm = TableManager.Instance;
		// 65539 = 1 * 65536 + 3, and DeHashTableId splits it back.
		Assert.Equal(65539u, TableManager.HashTableId(1, 3));
		Assert.Equal(new uint[] { 1, 3 }, TableManager.DeHashTableId(65539));
		Table t = tm.Find(65539);
		Assert.Equal(new uint[] { 65539, 1, 3 }, new[] { t.Id, t.RoomIndex, t.TblIndex });
		// Init(2, 4) made only rooms 0 and 1, so room 2 is absent.
		Assert.Null(tm.Find(TableManager.HashTableId(2, 0)));
		// AddNewRoom(7, 2) adds room 7 with tables 0 and 1, and table 2 stays absent. This changes
		// the shared manager for the rest of the run.
		tm.AddNewRoom(7, 2);
		Assert.Equal(7u, tm.Find(TableManager.HashTableId(7, 1)).RoomIndex);
		Assert.Null(tm.Find(TableManager.HashTableId(7, 2)));
		Table extra = new Table();
		// HashTableId(8, 5) = 8 * 65536 + 5 = 524293. Adding a second table under that key throws
		// ArgumentException.
		tm.Add(TableManager.HashTableId(8, 5), extra);
		Assert.Same(extra, tm.Find(524293));
		Assert.Throws<ArgumentException>(() => tm.Add(524293, new Table()));
	}

	[Fact]
	public void J8_PlayerManager_AddFindRemove()
	{
		Player p = new Player();
		p.Id = 801;
		PlayerManager.Instance.Add(p);
		Assert.Same(p, PlayerManager.Instance.Find(801));
		// After Remove by id, Find returns null.
		PlayerManager.Instance.Remove(801);
		Assert.Null(PlayerManager.Instance.Find(801));
	}

	[Fact]
	public void J9_Queue_OrdersByPriority()
	{
		Queue a = new Queue { youXIanJi = 1f, cardNumber = 9 };
		Queue b = new Queue { youXIanJi = 2f };
		// The operators compare youXIanJi alone: a has the larger cardNumber but the lower
		// priority, and still ranks below b.
		Assert.True(a < b && b > a);
		Assert.False(a > b || b < a);
	}
}
