/*
 * Runs the GalveTor pattern searches on one hand. It builds a table and a player, searches each of
 * the five listed patterns and prints every result and the total. It then compares the second bomb
 * found against the first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GalveTor;

static class GalveTorExample
{
	public static void Run(string[] args)
	{
		// Hand as hex card ints, e.g. 17 27 37 47 19 29 39 18 28 15 13; a fixed hand when none is given.
		List<int> hand = args.Length > 0
			? args.Select(a => int.Parse(a.Replace("0x", ""), NumberStyles.HexNumber)).ToList()
			: new List<int> { 0x17, 0x27, 0x37, 0x47, 0x19, 0x29, 0x39, 0x18, 0x28, 0x15, 0x13, 0x1C, 0x2C, 0x3C, 0x4C, 0x11C, 0x12C };

		// The player is added to PlayerManager and read back by Find, so SetTable and Init act on
		// the stored instance.
		TableManager.Instance.Init(1, 2);
		Table table = TableManager.Instance.Find(TableManager.HashTableId(0, 1));
		Player player = new Player();
		player.Id = 1;
		PlayerManager.Instance.Add(player);
		player = PlayerManager.Instance.Find(1);
		player.SetTable(table);
		player.Init(hand);

		CardPattern[] patterns = { new SanDaiYiPattern(), new SiDaiErDanPattern(), new SiDaiErDuiPattern(),
			new XiaoZhaDanPattern(), new DaZhaDanPattern() };
		int count = 0;
		foreach (CardPattern pattern in patterns)
		{
			List<CardResult> result = new List<CardResult>();
			pattern.Search(player, result);
			foreach (CardResult r in result)
				Console.WriteLine(r.ToCardString());
			count += result.Count;
		}
		Console.WriteLine(count + " plays found");

		// One comparison: the second bomb found against the first.
		List<CardResult> bombs = new List<CardResult>();
		// patterns[3] is the XiaoZhaDanPattern. The comparison runs only when at least two bombs
		// exist and passes bombs[1] as the side that must be greater.
		if (patterns[3].Search(player, bombs) && bombs.Count > 1)
			Console.WriteLine(bombs[1].ToCardString() + " beats " + bombs[0].ToCardString() + ": "
				+ patterns[3].GreaterThan(table, bombs[1].normalCards, bombs[0].normalCards));
	}
}
