/*
 * Extends CommonApi with a singleton entry point and with game setup. StartGame finds the table by
 * a hash of room and table ids, or creates and registers one, and resets it with the level card.
 * It then finds or creates the player, binds the player to a table if it has none, sets the seat,
 * clears the player and loads the new cards. Search passes the request on to the player found by
 * id.
 */
using System.Collections.Generic;

namespace WaKengBaoJiPelmenix
{
    public class ClientApi : CommonApi
    {
        static public ClientApi Instance
        {
            get { return InstanceClass<ClientApi>.Instance; }
        }

        /// <summary>
        /// Sets up the shared CardPatternManager singleton that the pattern lookups elsewhere read
        /// from.
        /// </summary>
        public void Init()
        {
            InstanceClass<CardPatternManager>.Instance.Init();
        }

        public bool StartGame(uint roomId, uint tableId, int seatId, ulong playerId, int levelCard, List<int> cards)
        {
            uint hash = TableManager.HashTableId(roomId, tableId);
            var tbl = InstanceClass<TableManager>.Instance.Find(hash);
            if (tbl == null)
            {
                tbl = new Table();
                tbl.RoomIndex = roomId;
                tbl.TblIndex = tableId;
                InstanceClass<TableManager>.Instance.Add(hash, tbl);
                
            }
            tbl.Init(levelCard);
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            if (player == null)
            {
                player = new Player();
                player.Id = playerId;
                InstanceClass<PlayerManager>.Instance.Add(player);
            }
            // A player already bound to a table keeps that table, even when roomId and tableId
            // point elsewhere, although the located table was still reinitialised above.
            if (player.GetTable() == null)
            {
                player.SetTable(tbl);
            }
            player.SeatId = seatId;
            // Clear runs before Init so the new cards replace the old hand rather than add to it.
            player.Clear();
            player.Init(cards);
            return true;
        }

        /// <summary>
        /// Returns null for an unknown player id instead of an empty list.
        /// </summary>
        public List<CardResult> Search(ulong playerId, CardPatternEnum em)
        {
            var player = InstanceClass<PlayerManager>.Instance.Find(playerId);
            if (player == null)
                return null;
            return player.Search(em);
        }

        public List<CardResult> SearchBomb(ulong playerId)
        {
            return null;
        }
    }
}
