/*
 * Singleton registry that maps a 64-bit player id to its Player object; ServerApi looks a player
 * up here before it creates a new one.
 */
using System;
using System.Collections.Generic;

namespace WaKengBaoJiPelmenix
{
    class PlayerManager : InstanceClass<PlayerManager>
    {
        Dictionary<UInt64, Player> m_players = new Dictionary<UInt64, Player>(); 

        /// <summary>
        /// Returns null when the id is not registered, so callers can tell a new player from one
        /// they already know.
        /// </summary>
        public Player Find(UInt64 id)
        {
            Player p = null;
            m_players.TryGetValue(id, out p);
            return p;
        }

        /// <summary>
        /// Dictionary.Add throws if a player with the same Id is already registered, so callers
        /// check with Find first.
        /// </summary>
        public void Add(Player player)
        {
            m_players.Add(player.Id, player);
        }

        public void Remove(UInt64 id)
        {
            m_players.Remove(id);
        }
    }
}
