/*
 * Game-level entry points over the singleton managers. Init builds the pattern registry and every
 * room's tables, and must run before anything looks up a table. Callers name a table by room and
 * table index, hashed by TableManager.HashTableId, and name players by id through PlayerManager.
 * StartGame registers unseen players and hands dealing to the table. OnPlayCardSuccessfully then
 * updates the hand, the finishing ranks and the turn after each accepted play, and resets the
 * table once the ranks are settled.
 */
using System;
using System.Collections.Generic;

namespace GuanDanPelmenix
{
    public class ServerApi : CommonApi
    {
        public delegate    void    CallbackPlayerFinishOneRound(ulong playerId, int rank);
        public delegate    void    CallbackTableFinishOneRound(uint roomIndex, uint tblIndex);

        public static ServerApi Instance
        {
            get
            {
                return InstanceClass<ServerApi>.Instance;
            }
        }

        public void Init(uint roomCount, uint tableCountPerRoom)
        {
            InstanceClass<CardPatternManager>.Instance.Init();
            InstanceClass<TableManager>.Instance.Init(roomCount, tableCountPerRoom);
        }

        public bool StartGame(uint roomId, uint tableId, List<ulong> playerIds, int levelCard)
        {
            Table table = InstanceClass<TableManager>.Instance.Find(TableManager.HashTableId(roomId, tableId));
            // An unknown room/table pair gives false before any player is registered.
            if (table == null)
            {
                return false;
            }

            foreach (ulong id in playerIds)
            {
                // Only ids not yet registered get a fresh Player, so a returning player keeps the
                // same object across games.
                if (InstanceClass<PlayerManager>.Instance.Find(id) == null) // 还没认证过的玩家
                {
                    Player player = new Player();
                    player.Id = id;
                    InstanceClass<PlayerManager>.Instance.Add(player);
                }
            }

            return table.StartGame(playerIds, levelCard);
        }

        public int AutoPlayCard(ulong playerId)
        {
            Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            // An unknown id gives 0 rather than a card.
            if (player == null)
            {
                return 0;
            }
            return player.GetOneCard();
        }

        public void OnPlayCardSuccessfully(ulong playerId, int pattern, List<int> cards, List<int> wildCards, List<int> replaceCards, Dictionary<ulong, int> playerRankMap, ref bool tableFinish)
        {
            // playerId must already be registered and seated at a table.
            Player thisPlayer   = InstanceClass<PlayerManager>.Instance.Find(playerId);            
            Table  thisTable    = thisPlayer.GetTable();

            // A None pattern is a pass: the hand is unchanged and only the turn moves on.
            if (pattern != (int)CardPatternEnum.None)
            {
                // The normal cards and the wild cards are removed from the hand together;
                // replaceCards is not removed.
                List<int> progCards = new List<int>(cards.ToArray());
                progCards.AddRange(wildCards);
                thisPlayer.RemoveCards(progCards);
            }

            bool bTableFinish   = false;
            if (thisPlayer.HashSetCards.Count == 0)
            {
                int playerCount = thisTable.GetGamePlayerCount(); // 到目前为止已经娶完牌的人数

                // playerCount still includes this player, so with four seated the first out gets 4
                // - 4 + 1 = 1, the next gets 2, and so on.
                thisPlayer.Rank = 4 - playerCount + 1;
                playerRankMap.Add(thisPlayer.Id, thisPlayer.Rank);

                // Emptying the seat drops the player from GetGamePlayerCount and from NextPlayer's
                // rotation.
                thisTable.RemovePlayerFromSeat(thisPlayer.SeatId);

                int afterCount = thisTable.GetGamePlayerCount();
                
                // 第一名除去了以外，另一个人除去比较特殊
                if (afterCount == 1)
                {
                    // Three are out now. Had partners taken first and second, the game would have
                    // ended earlier, so the two left before this play were opponents in adjacent
                    // seats, and the last one sits at seat+1 or seat+3.
                    Player last = thisTable.GetPlayerFromSeat((thisPlayer.SeatId + 1) % 4);
                    if (last == null)
                    {
                        last = thisTable.GetPlayerFromSeat((thisPlayer.SeatId + 3) % 4);
                    }
                    
                    if (last != null)
                    {
                        last.Rank = 4;
                        playerRankMap.Add(last.Id, last.Rank);
                    }
                    bTableFinish = true;
                }

                // 首游会且仅会产生一个队友二游的情况
                if (afterCount == 2)
                {
                    // This player is second out. An empty partner seat means the partner went out
                    // first, so the pair took first and second, and the opponents at seat+1 and
                    // seat+3 are ranked 3 and 4 in that order.
                    Player twoPartner = thisTable.GetPlayerFromSeat((thisPlayer.SeatId + 2) % 4);
                    if (twoPartner == null)
                    {
                        bTableFinish = true;
                        Player third = thisTable.GetPlayerFromSeat((thisPlayer.SeatId + 1) % 4);
                        third.Rank = 3;
                        playerRankMap.Add(third.Id, third.Rank);

                        Player last = thisTable.GetPlayerFromSeat((thisPlayer.SeatId + 3) % 4);
                        last.Rank = 4;
                        playerRankMap.Add(last.Id, last.Rank);
                    }
                }

                if (bTableFinish)
                {
                    // Ending the table resets it with level 2, which also empties every seat and
                    // the benchmark.
                    thisTable.Init(2);
                }
            }

            if (!bTableFinish)
            {
                // The turn moves only while the game goes on; after a reset the current index
                // stays at 0.
                thisTable.NextPlayer();
            }

            tableFinish = bTableFinish;
        }

        public int RandomLevelCrad()
        {
            Random  rand    = new Random();
            // Random.Next excludes its upper bound, so color is 1 to 3 and number is 1 to 12; e.g.
            // color 2 with number 5 gives (1 << 28) | 0x2005.
            int     color   = rand.Next(1, 4);
            int     number  = rand.Next(1, 13);
            int     levelCard = Card.Combine(0, color, number);
            return  levelCard;
        }

        public List<int> GetSeatsOwnLevelCrad(uint roomId, uint tableId, int levelCard, List<int> levelCardVector)
        {
            List<int> seats     = new List<int>();
            Table     table     = InstanceClass<TableManager>.Instance.Find(TableManager.HashTableId(roomId, tableId));
            // Expects all four seats to be filled. The two lists grow in step: seats[k] is the
            // seat that holds levelCardVector[k], with one entry per matching card, so a seat
            // holding two such cards appears twice.
            for (int i = 0; i < 4; ++i)
            {
                Player player   = table.GetPlayerFromSeat(i);
                List<int>   cards     = player.GetCardList(levelCard);
                for (int j = 0;j < cards.Count; ++j)
                {
                    seats.Add(i);
                    levelCardVector.Add(cards[j]);
                }
            }
            return  seats;
        }

        public void SwapSeat(uint roomId, uint tableId, int from, int to)
        {
            Table       table   = InstanceClass<TableManager>.Instance.Find(TableManager.HashTableId(roomId, tableId));
            table.SwapSeat(from, to);
        }
    }
}
