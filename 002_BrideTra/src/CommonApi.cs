/*
 * Provides per-player entry points for queries and actions. Nearly every method first looks up the
 * Player by id through the shared PlayerManager. It then either reads the player's hand directly
 * or delegates to the player. The hand is the Cards dictionary, grouped by Card.ParseNumber,
 * together with HashSetCards; the table supplies the wildcard and on-table lists. Methods that
 * check for an unknown player return an empty list, null or false. Methods that take a result by
 * ref hand back whatever the player leaves in that variable.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace BrideTra
{	
	public class CommonApi
	{
		/// <summary>
		/// DESC changes the output of SortCards only for sequential patterns; other patterns come
		/// back in the pattern's own order.
		/// </summary>
		public enum SortRule
		{
			ASC = 0,
			DESC = 1
		}
		public enum LogLevel
		{
			None = 0,
			Info,
			Debug,
			Warning,
			Error,
			Important,
		};

		public delegate void PrintLogDelegate(LogLevel lvl, string logstr);

		/// <summary>
		/// Static hooks shared by every instance, null until assigned.
		/// </summary>
		public static PrintLogDelegate PrintNormalLog = null;
		public static PrintLogDelegate PrintSpecialLog = null;


		/// <summary>
		/// Walks the Cards groups from the last key to the first in dictionary enumeration order
		/// and returns the first group that still has cards once wildcards are removed.
		/// </summary>
		public List<int> GetMaxTribute(ulong playerId)
		{
			var listCards = new List<int>();

			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)//导致发送协议时有时候没有传大牌（人掉线）
				return listCards;

			Table tbl = player.GetTable();

			var keys = player.Cards.Keys.ToArray();

			for (int i=0;i< keys.Length;i++)
			{
				var key = keys[keys.Length - 1 - i];
				var value = player.Cards[key];
				if (value.Count > 0)
				{
					listCards.AddRange(value);
					// A group made only of wildcards empties the list again, so the loop goes on
					// to the next key. For example, if the last group holds only a wildcard, the
					// result comes from the group before it.
					listCards.RemoveAll(e => tbl.WildCard.Exists(w => Card.Equals(e, w)));
					if (listCards.Count > 0)
					{
						break;
					}
				}
			}

			return listCards;
		}

		/// <summary>
		/// Returns the first non-empty group in dictionary enumeration order, with any wildcards in
		/// it kept.
		/// </summary>
		public List<int> GetMinCards(ulong playerId)
		{
			List<int> cards = new List<int>();

			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
				return cards;
			
			foreach (var kv in player.Cards)
			{
				if (kv.Value.Count > 0)
				{
					cards.AddRange(kv.Value);
					break;
				}
			}
			return cards;
		}
		
		public void AddCards(ulong playerId, List<int> listCards)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
				return;
			player.AddCards(listCards);
		}

		public void RemoveCards(ulong playerId, List<int> listCards)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
				return;
			player.RemoveCards(listCards);
		}

		public bool IsWildCard(ulong playerId, int card)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			return player.GetTable().WildCard.Exists(w => Card.Equals(w, card));
		}
		
		public Dictionary<int, List<int>> GetPlayerCards(ulong playerId)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			return player.Cards;
		}

		public Dictionary<int, List<int>> GetPlayerCardSort(ulong playerId)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			return player.CardsSort;
		}

		public List<int> GetCardsOnTable(ulong playerId)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			return player.GetTable().CardsOnTable;
		}

		public List<int> GetPlayerCardList(ulong playerId)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			return player.HashSetCards.ToList();
		}

		/// <summary>
		/// A card is looked up in the group for its parsed number, and that group must hold this
		/// exact card value, not just another card of the same number.
		/// </summary>
		public bool HaveCard(ulong playerId, int card)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			int number = Card.ParseNumber(card);
			if (!player.Cards.ContainsKey(number))
				return false;
			if (!player.Cards[number].Contains(card))
				return false;
			return true;
		}

		public int GetCardCount(ulong playerId)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			return player.HashSetCards.Count;
		}

		/// <summary>
		/// The pattern ints are cast straight to CardPatternEnum, and the caller's lists are
		/// wrapped without copying.
		/// </summary>
		public bool GreaterThan(uint roomId, uint tableId, int pattern1, List<int> cardList1, int pattern2, List<int> cardList2)
		{
			Table table = InstanceClass<TableManager>.Instance.Find(TableManager.HashTableId(roomId, tableId));
			return table.GreaterThan(
				new CardSeq((CardPatternEnum)pattern1, cardList1), new CardSeq((CardPatternEnum)pattern2, cardList2));
		}

		public int GetCardCount(ulong playerId,int card)
        {
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			return player.GetCardCount(card);
        }

		public List<CardResult> ParseCardsList(ulong playerId, CardResult result, CardResult target)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
				return null;
			return player.MatchMaxWildCard(result, target);
		}

		public List<CardResult> ParseCards(ulong playerId, CardResult result, CardResult target)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
				return null;
			return player.MatchMaxWildCardBool(result, target);
		}
		//result：要出的牌
		public bool PlayCard(ulong playerId, CardResult result, CardSeq lastCardSeq)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
				return false;
			return player.PlayCard(result, lastCardSeq);
		}

		public List<CardResult> FindBiggerList(ulong playerId, CardSeq seq)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
				return null;
			return player.FindBiggerList(seq);
		}

		//获取对应的卡牌名称
		public static string GetCardDescribe(int card)
		{
			var color = (CardColor)Card.ParseColor(card);
			var num = Card.ParseNumber(card);
		
			string colorStr = color.ToString();
			string numStr = num.ToString();
			switch(num)
			{
				case 1:
					numStr = "A";
					break;
				case 11:
					numStr = "J";
					break;
				case 12:
					numStr = "Q";
					break;
				case 13:
					numStr = "K";
					break;
				case 14:
					colorStr = "";
					numStr = "king";
					break;
				case 15:
					colorStr = "";
					numStr = "KING";
					break;
			}
		
			return colorStr.Length > 0 ? (colorStr + "_" + numStr) : numStr;
		}

		public CardResult SelectPlayOutCards(ulong playerId, CardResult result)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
				return null;

			// When the player reports the selection should be played as drawn, the wildcards go
			// back in as plain cards of a copy and the copy is parsed again with no target.
			bool bAppendOut = player.SelectPlayOutCards(ref result);
			// The player may have replaced result through the ref parameter, so the copy is taken
			// from the returned selection.
			if (bAppendOut)
			{
				CardResult parse = result.Clone();
				parse.normalCards.AddRange(parse.wildCards);
				parse.wildCards.Clear();
				parse.replaceCards.Clear();
				// The last play the parse finds is given; where it finds none, the play stays as
				// it was drawn.
				List<CardResult> plays = ParseCards(playerId, parse, null);
				if (plays != null && plays.Count > 0)
				{
					result = plays[plays.Count - 1];
				}
			}

			return result;
		}

		public List<CardResult> SelectPlayOnCards(ulong playerId, CardSeq lastCardSeq, List<CardResult> result)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
				return null;

			player.SelectPlayOnCards(lastCardSeq, ref result);

			return result;
		}

		/// <summary>
		/// Returns null for an unknown player or a pattern with no registered handler, such as
		/// None.
		/// </summary>
		public List<int> SortCards(ulong playerId, CardResult result, SortRule rule)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
				return null;

			CardPattern pattern = InstanceClass<CardPatternManager>.Instance.GetCardPattern(result.pattern);
			if (pattern == null)
				return null;

			var cards = pattern.Sort(player.GetTable(), result);
			// Only the three patterns listed in IsSequential are reversed for DESC.
			if (rule == SortRule.DESC && IsSequential(result.pattern))
			{
				cards.Reverse();
			}

			return cards;
		}

		public void RemovePlayers(List<ulong> playerIds)
		{
			foreach (ulong playerId in playerIds)
			{
				InstanceClass<PlayerManager>.Instance.Remove(playerId);
			}
		}

		/// <summary>
		/// True for exactly ShunZi, LianDui and SanShun.
		/// </summary>
		public bool IsSequential(CardPatternEnum pt)
		{
			if (pt == CardPatternEnum.ShunZi ||
				pt == CardPatternEnum.LianDui ||
				pt == CardPatternEnum.SanShun)
				return true;

			return false;
		}

		// 压制对家出牌
		public List<CardResult> SuppressEnemy(ulong playerId, CardSeq lastCardSeq, List<CardResult> result, int enmeyContinus)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
				return null;

			player.SuppressEnemy(lastCardSeq, ref result, enmeyContinus);

			return result;
		}

		// 处理队友出牌
		public List<CardResult> SuppressAlly(ulong playerId, CardSeq lastCardSeq, List<CardResult> result)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
				return null;

			player.SuppressAlly(lastCardSeq, ref result);

			return result;
		}

		public bool GetStateOfParsedCards(ulong playerId)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
				return false;

			return player.GetCardState();
		}

		public CardResult ChooseBestOut(ulong playerId, CardResult result)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
				return null;

			player.ChooseBestOut(ref result);
			return result;
		}

		public void ParseCardsByPlan(ulong playerId)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
			{
				return;
			}
			
			player.ParseForBestCards();
		}

	}
}
