/*
 * Keeps the players known to the server in a dictionary keyed by player id, shared through the
 * InstanceClass singleton; ServerApi registers unknown ids here before a table starts.
 */
using System.Collections.Generic;

namespace GuanDanPelmenix
{
    class PlayerManager : InstanceClass<PlayerManager>
    {
        public Player Find(ulong id)
        {
            Player player = null;
            m_players.TryGetValue(id, out player);
            return player;
        }

        public void     Add(Player player)
        {           
            // Dictionary.Add throws on a repeated id, so each Player object must be registered
            // only once.
            m_players.Add(player.Id, player);
        }

        public void     Remove(ulong id)
        {
            m_players.Remove(id);
        }
        
        
        private Dictionary<ulong/*userid*/, Player> m_players = new Dictionary<ulong,Player>();
    }
}
