/*
 * Walks the BrideTra client API through one hand. It starts a level-5 game for player 1001 and
 * prints the hand with GetCardDescribe. It then asks Search for each pattern in the chosen enum
 * range, parses a J J plus wild selection and prints the suggested lead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrideTra;
using CardPatternEnum = GalveTor.CardPatternEnum;

static class BrideTraExample
{
	public static void Run(string[] args)
	{
		ClientApi api = ClientApi.Instance;
		api.Init();

		// Level 5, so the heart 5 (0x25) is the wild card.
		List<int> hand = new List<int> { 0x13, 0x23, 0x33, 0x14, 0x24, 0x34, 0x16, 0x17, 0x28, 0x19, 0x1A, 0x2A, 0x1B, 0x3B, 0x4C, 0x11, 0x22, 0x25, 0x5E, 0x6F };
		api.StartGame(1, 1, 0, 1001, 5, hand);

		Console.WriteLine("hand: " + string.Join(" ", api.GetPlayerCardList(1001).Select(CommonApi.GetCardDescribe)));
		foreach (CardPatternEnum pattern in Enum.GetValues<CardPatternEnum>().Where(e => e > CardPatternEnum.None && e <= CardPatternEnum.WangZha && e != CardPatternEnum.TongHuaShun && e != CardPatternEnum.DaZhaDan))
		{
			List<CardResult> found = api.Search(1001, pattern);
			// Search gives null when it finds nothing, and such patterns are skipped.
			if (found != null)
				Console.WriteLine(pattern + ": " + found.Count + " hints, first " + found[0].ToCardString());
		}

		CardResult selection = new CardResult();
		selection.normalCards.AddRange(new[] { 0x1B, 0x3B, 0x25 });
		foreach (CardResult parsed in api.ParseCards(1001, selection, null))
			Console.WriteLine("J J + wild parsed as " + parsed.ToCardString());

		Console.WriteLine("lead: " + api.ChooseBestOut(1001, new CardResult()).ToCardString());
	}
}
