/*
 * Keeps players by Id for lookup. Find returns null for an unknown id, Add throws on a duplicate
 * Id, and the key is the Id as read at Add time.
 */
using System.Collections.Generic;

namespace BrideTra {
    class PlayerManager : InstanceClass<PlayerManager> {
        Dictionary<ulong, Player> m_players = new Dictionary<ulong, Player> ();

        public Player Find (ulong id) {
            Player player = null;
            m_players.TryGetValue (id, out player);
            return player;
        }

        public void Add (Player player) {
            m_players.Add (player.Id, player);
        }

        public void Remove (ulong id) {
            m_players.Remove (id);
        }
    }

}
