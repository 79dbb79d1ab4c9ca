/*
 * Entry point the game server calls to drive the engine. It gets the table, player and card
 * pattern singletons through InstanceClass and routes each request to the Table it names. Init
 * must run first, because it builds every table that StartGame and the seat queries later look up
 * by hashed room and table id. When a player's hand becomes empty, OnPlayCardSuccessfully works
 * out the ranks, clears the table's seats and reports the end of the round through a ref flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WaKengBaoJiPelmenix
{
    public class ServerApi : CommonApi
    {
        public static ServerApi Instance
        {
            get
            {
                return InstanceClass<ServerApi>.Instance;
            }
        }

        /// <summary>
        /// The pattern manager is set up before any table exists, because Table.GreaterThan asks it
        /// for pattern rules during play.
        /// </summary>
        public void Init(uint roomCount, uint tableCountPerRoom)
        {
            //初始化牌型管理器
            InstanceClass<CardPatternManager>.Instance.Init();

            //初始化桌子管理器
            InstanceClass<TableManager>.Instance.Init(roomCount, tableCountPerRoom);
        }

        /// <summary>
        /// Returns false when the room and table pair was not created by Init. Players already in
        /// PlayerManager are reused, and new Player objects are made only for unknown ids; the
        /// table then deals to them.
        /// </summary>
        public bool StartGame(UInt32 roomId, UInt32 tableId,List<UInt64> playerIds, int levelCard)
        {            
            //找到桌子对象
            Table table = InstanceClass<TableManager>.Instance.Find(TableManager.HashTableId(roomId, tableId));
            if (table == null)
            {
                return false;
            }
            
            //创建Player对象
            foreach (UInt64 id in playerIds)
            {
                if (InstanceClass<PlayerManager>.Instance.Find(id) == null)
                {
                    Player player = new Player();
                    player.Id = id;
                    InstanceClass<PlayerManager>.Instance.Add(player);
                }
            }

            //开始游戏
            return table.StartGame(playerIds, levelCard);
        }

        /// <summary>
        /// Returns 0 for an unknown player id; otherwise the player picks the card itself.
        /// </summary>
        public int AutoPlayCard(UInt64 playerId)
        {
            Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            if (player == null)
                return 0;

            return player.GetOneCard();
        }

        public delegate void CallbackPlayerFinishOneRound(UInt64 playerId, int rank);

        public delegate void CallbackTableFinishOneRound(UInt32 roomIndex, UInt32 tblIndex);

        //从玩家手牌中移除打出的牌 玩家出完牌时结算名次并结束本桌牌局
        public void OnPlayCardSuccessfully(UInt64 playerId, int pattern, List<int> cards, Dictionary<UInt64, int> playerRankMap, ref bool tableFinish)
        {
            // A pattern of None is a pass, so the hand stays as it is. For a real play, a copy of
            // the caller's card list is handed to RemoveCards, so whatever RemoveCards does to its
            // argument never reaches the caller's list.
            Player player = (Player)InstanceClass<PlayerManager>.Instance.Find(playerId);
            Table table = (Table)player.GetTable();

            if (pattern != (int)CardPatternEnum.None)
            {
                List<int> outCards = new List<int>(cards.ToArray());
                player.RemoveCards(outCards);
            }
            
            //判断游戏是否结束
            if (player.HashSetCards.Count == 0)
            {
                int playerCount = table.GetGamePlayerCount();

                player.Rank = 1;//第一个出完牌的玩家名次为1 有头游
                // playerRankMap is filled with Add, so it must not already hold any of the table's
                // player ids.
                playerRankMap.Add(player.Id, player.Rank);
                
                bool bankerFirstFinish = table.BankerId == playerId;

                // Walks seats 0 up to the occupied count. Example with three players, banker A: if
                // B empties the hand first, then B=1, C=1 and A=0; if A empties first, then A=1,
                // B=0 and C=0.
                for (int i = 0; i < table.GetGamePlayerCount(); ++i)
                {
                    Player nextplayer = (Player)table.GetPlayerFromSeat(i);

                    //排除最后一张牌的玩家
                    if (nextplayer.Id == playerId)
                        continue;

                    //庄家有头游
                    if (bankerFirstFinish)
                    {
                        nextplayer.Rank = 0;//无末游
                        playerRankMap.Add(nextplayer.Id, nextplayer.Rank);
                        continue;
                    }

                    //闲家有头游
                    if (nextplayer.Id == table.BankerId)
                    {
                        nextplayer.Rank = 0;//庄家一定是末游 无排名
                    }
                    else
                    {
                        nextplayer.Rank = 1;//头游
                    }

                    playerRankMap.Add(nextplayer.Id, nextplayer.Rank);
                }

                //清除桌子玩家记录
                table.ClearPlayers();

                //为此通知此桌子回合结束
                tableFinish = true;
            }
        }
        
        /// <summary>
        /// Random.Next excludes its upper bound, so the colour is drawn from 1 to 3 and the number
        /// from 1 to 12.
        /// </summary>
        public int RandomLevelCrad()
        {
            Random rd = new Random();
            int colorType = rd.Next(1, 4);
            int typeNumber = rd.Next(1, 13);
            int card = Card.Combine((int)CardStatus.CS_Available, (int)colorType, typeNumber);
            return card;
        }

        /// <summary>
        /// Returns seat indices that run in parallel with the cards appended to levelCardVector:
        /// entry k in both lists refers to the same card. Example: if seat 0 holds two matching
        /// cards and seat 2 holds one, the result is [0,0,2]. Seats 0 to 2 are always visited.
        /// </summary>
        public List<int> GetSeatsOwnLevelCrad(uint roomId, uint tableId, int levelCard, List<int> levelCardVector)
        {
            List<int> seatIdVector = new List<int>(); 
            Table table = InstanceClass<TableManager>.Instance.Find(TableManager.HashTableId(roomId, tableId));
            for (int i = 0; i < 3; i++)
            {
                Player player = (Player)table.GetPlayerFromSeat(i);
                List<int> cards = player.GetCardList(levelCard);
                for (int j = 0; j < cards.Count; j++)
                {
                    seatIdVector.Add(i);
                    levelCardVector.Add(cards[j]);
                }
            }
            return seatIdVector;
        }

        public void SwapSeat(UInt32 roomId, UInt32 tableId,int from, int to)
        {
            Table table = InstanceClass<TableManager>.Instance.Find(TableManager.HashTableId(roomId, tableId));
            // Table.SwapSeat also renumbers each seated player's SeatId to match its new index.
            table.SwapSeat(from, to);
        }

        public void SetBanker(UInt64 banker)
        {
            Player player = (Player)InstanceClass<PlayerManager>.Instance.Find(banker);
            // The table is reached through the player, so the banker must already be seated at a
            // table.
            Table table = (Table)player.GetTable();
            table.BankerId = banker;
        }

        public List<int> GetMustDigSeat(UInt32 roomId, UInt32 tableId)
        {            
            Table table = InstanceClass<TableManager>.Instance.Find(TableManager.HashTableId(roomId, tableId));
            // Returns the table's own list, so any change the caller makes to it changes the
            // table's state.
            return table.MustDigSeat;
        }

        public int GetFirstCallScoreSeatId(UInt32 roomId, UInt32 tableId)
        {
            Table table = InstanceClass<TableManager>.Instance.Find(TableManager.HashTableId(roomId, tableId));
            // -1 until the table's value has been set.
            return table.FirstCallScoreSeatId;
        }

        public int GetFirstOutCardSeatId(UInt32 roomId, UInt32 tableId)
        {
            Table table = InstanceClass<TableManager>.Instance.Find(TableManager.HashTableId(roomId, tableId));
            // -1 until the table's value has been set.
            return table.FirstOutCardSeatId;
        }
    }
}
