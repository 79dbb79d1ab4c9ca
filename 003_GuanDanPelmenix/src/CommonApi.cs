/*
 * Exposes player and table operations keyed by player id, or by room and table index. Most methods
 * look up the player in the PlayerManager singleton, or the table in TableManager, and forward the
 * call. Methods that check for a missing player return an empty list, null, false or the unchanged
 * input. Results the player receives by reference are handed back after the call. Two static log
 * delegates and a sort-order enum sit alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GuanDanPelmenix
{
    public class CommonApi
    {
        public enum LogLevel
        {
            None = 0,
            Info = 1,
            Debug = 2,
            Warning = 3,
            Error = 4,
            Important = 5,
        }
        public delegate void PrintLogDelegate(LogLevel lvl, string logstr);
        /// <summary>
        /// Both are static fields with no value set here, so they stay null until assigned;
        /// invoking one while it is null throws.
        /// </summary>
        public static PrintLogDelegate PrintNormalLog;
        public static PrintLogDelegate PrintSpecialLog;

        public enum SortRule
        {
            ASC,
            DESC
        }

        public List<int> GetMaxTribute(ulong playerId)
        {
            List<int> cards = new List<int>();
            // A missing player yields an empty list rather than null.
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            if (player == null)
                return cards;
            var tbl = player.GetTable();
            // Walks the Cards keys from last to first and stops at the first group that still has
            // cards after wild cards are removed.
            var arr = player.Cards.Keys.ToArray();
            for (int i = 0; i < arr.Length; i++)
            {
                int val = arr[arr.Length - i - 1];
                var c = player.Cards[val];
                if (c.Count == 0)
                    continue;
                cards.AddRange(c);
                // Removes every card equal to the table's wild card from all collected cards. A
                // group holding only wild cards empties the list, so the loop moves on; e.g. a
                // last group of just the wild heart yields the group before it.
                cards.RemoveAll(e => { return Card.Equals(e, tbl.WildCard); });
                if (cards.Count != 0)
                {
                    break;
                }
            }

            return cards;
        }

        public List<int> GetMinCards(ulong playerId)
        {
            List<int> cards = new List<int>();
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            if (player == null)
                return cards;

            // Returns the whole first non-empty group in the dictionary's enumeration order, or an
            // empty list.
            foreach (var c in player.Cards)
            {
                if (c.Value.Count == 0)
                    continue;
                cards.AddRange(c.Value);
                break;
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
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            return Card.Equals(player.GetTable().WildCard, card);
        }

        public Dictionary<int, List<int>> GetPlayerCards(ulong playerId)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            return player.Cards;
        }
        public List<int> GetPlayerCardList(ulong playerId)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
           
            // Returns a new list built from the player's HashSetCards.
            return player.HashSetCards.ToList();
        }

        public bool HaveCard(ulong playerId, int card)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            int num = Card.ParseNumber(card);
            // Looks in the group keyed by the card's number, then for the exact card code, so the
            // same number in another suit does not count.
            if (!player.Cards.ContainsKey(num))
            {
                return false;
            }

            if (!player.Cards[num].Contains(card))
                return false;
            return true;
        }

        public int GetCardCount(ulong playerId)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            return player.HashSetCards.Count;
        }


        public bool GreaterThan(uint roomId, uint tableId, int pattern1, List<int> cardList1, int pattern2, List<int> cardList2)
        {
            // The table is found by TableManager.HashTableId of the two indices, and the pattern
            // ints are cast straight to CardPatternEnum before the table compares the first
            // sequence against the second.
            var table = InstanceClass<TableManager>.Instance.Find(TableManager.HashTableId(roomId, tableId));
            CardSeq cardSeq1 = new CardSeq((CardPatternEnum)pattern1, cardList1);
            CardSeq cardSeq2 = new CardSeq((CardPatternEnum)pattern2, cardList2);
            return table.GreaterThan(cardSeq1, cardSeq2);
        }

        public int GetCardCount(ulong playerId, int card)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            return player.GetCardCount(card);
        }

        public bool ParseCards(ulong playerId, CardResult result, CardResult target)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            if (player == null)
                return false;
            return player.MatchMaxWildCard(result, target);
        }


        public bool PlayCard(ulong playerId, CardResult result, CardSeq lastCardSeq)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            if (player == null)
                return false;
            return player.PlayCard(result, lastCardSeq);
        }

        public List<CardResult> FindBiggerList(ulong playerId, CardSeq seq)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            // FindBiggerList gives null, not an empty list, when the player is missing.
            if (player == null)
                return null;
            return player.FindBiggerList(seq);

        }

        public static string GetCardDescribe(int card)
        {
            var color = (CardColor)Card.ParseColor(card);
            int num = Card.ParseNumber(card);
            string strColor = color.ToString();
            string strNum = num.ToString();
            // Ace and face numbers get letters; 14 and 15 drop the color and print as king and
            // KING. For example, number 12 gives the color name, an underscore and Q, while 15
            // gives KING.
            switch (num)
            {
                case 1:
                    strNum = "A"; break;

                case 11:
                    strNum = "J"; break;

                case 12:
                    strNum = "Q"; break;

                case 13:
                    strNum = "K"; break;

                case 14:
                    strColor = "";
                    strNum = "king";
                    break;
                case 15:
                    strColor = "";
                    strNum = "KING";
                    break;
            }

            if (strColor.Length > 0)
            {
                return strColor + "_" + strNum;
            }
            return strNum;
        }

        public CardResult SelectPlayOutCards(ulong playerId, CardResult result)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            if (player == null)
                return result;
            // The player may replace result through the reference; the returned object is whatever
            // result holds afterwards.
            bool ret = player.SelectPlayOutCards(ref result);
            return result;
        }

        public List<CardResult> SelectPlayOnCards(ulong playerId, CardSeq lastCardSeq, List<CardResult> result)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            if (player == null)
                return result;
            // The list is passed by reference, so the player may fill it or swap it for another
            // list, and that list is the one returned.
            player.SelectPlayOnCards(lastCardSeq, ref result);
            return result;
        }
        public List<int> SortCards(ulong playerId, CardResult result, SortRule rule = SortRule.ASC)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            // SortCards returns null for an unknown player or when the manager gives no pattern
            // for result.pattern.
            if (player == null)
                return null;
            CardPattern pt = InstanceClass<CardPatternManager>.Instance.GetCardPattern(result.pattern);
            if (pt == null)
            {
                return null;
            }
            var cards = pt.Sort(player.GetTable(), result);
            // Descending order reverses only sequential patterns; other patterns keep the order
            // the pattern's Sort gives.
            if (rule == SortRule.DESC && IsSequential(result.pattern))
            {
                cards.Reverse();
            }
            return cards;
        }

        public void RemovePlayers(List<ulong> playerIds)
        {
            foreach (var id in playerIds)
            {
                InstanceClass<PlayerManager>.Instance.Remove(id);
            }
        }

        public bool IsSequential(CardPatternEnum pt)
        {
            return pt == CardPatternEnum.LianDui || pt == CardPatternEnum.ShunZi || pt == CardPatternEnum.SanShun;
        }

        public int GetCardLogicValue(ulong playerId, int data)
        {
            var cards = GetPlayerCards(playerId);
            var list = cards.Keys.ToList();
            // The value is the number's position among the player's Cards keys in enumeration
            // order, or -1 when the number is not a key.
            int Value = list.IndexOf(Card.ParseNumber(data));
            return Value;
        }

        public List<CardResult> SuppressEnemy(ulong playerId, CardSeq lastCardSeq, List<CardResult> result, int enmeyContinus)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            if (player == null)
                return result;
            player.SuppressEnemy(lastCardSeq, ref result, enmeyContinus);
            return result;
        }

        public List<CardResult> SuppressAlly(ulong playerId, CardSeq lastCardSeq, List<CardResult> result)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            if (player == null)
                return result;
            player.SuppressAlly(lastCardSeq, ref result);
            return result;
        }

        public bool GetStateOfParsedCards(ulong playerId)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            if (player == null)
                return false;
            return player.GetCardState();
        }

        public CardResult ChooseBestOut(ulong playerId, CardResult result)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            if (player == null)
                return result;
            player.ChooseBestOut(ref result);
            return result;
        }

        public void ParseCardsByPlan(ulong playerId)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            if (player == null)
                return;
            player.ParseForBestCards();
        }
    }
}
