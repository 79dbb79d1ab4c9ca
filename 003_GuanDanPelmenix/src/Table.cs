/*
 * Holds the state of one four-seat table: its level card and the derived wild card, the seats
 * still in play, whose turn it is, and the benchmark list used to rank numbers. StartGame resets
 * the table through Init and then has the dispatcher deal. As players go out their seats are
 * emptied, and NextPlayer skips the empty ones. Both GreaterThan overloads compare two plays by
 * asking the registered CardPattern for the pattern involved.
 */
using System;
using System.Collections.Generic;

namespace GuanDanPelmenix
{
    class Table
    {
        
        public void Init(int levelCard)
        {
            // Assigning through the property also recomputes the wild card; ClearPlayers empties
            // the seats but leaves each player's own SeatId and hand alone.
            LevelCard = levelCard;
            m_benchmark.Clear();
            m_currentPlayerIndex = 0;
            ClearPlayers();
        }

        public uint     Id
        {
            get
            {
                return m_id;
            }

            set
            {
                m_id    = value;
            }
        }

        public uint     RoomIndex
        {
            get
            {
                return m_roomIndex;
            }

            set
            {
                m_roomIndex = value;
            }
        }

        public uint     TblIndex
        {
            get
            {
                return m_tblIndex;
            }

            set
            {
                m_tblIndex  = value;
            }
        }

        public int      LevelCard
        {
            get
            {
                return m_levelCard;
            }

            set
            {
                m_levelCard  = value;
                // The wild card is the heart of the level card's number, whatever color the level
                // card has; e.g. level number 5 gives Combine(0, HongTao, 5) = (1 << 28) | 0x2005.
                m_wildCard   = Card.Combine(0, (int)CardColor.HongTao, Card.ParseNumber(m_levelCard));
            }
        }

        public int      WildCard
        {

            get
            {
                return m_wildCard;
            }

            set
            {
                m_wildCard  = value;
            }
        }

        public int      CurPlayerIndex
        {
            get
            {
                return m_currentPlayerIndex;
            }
        }

        public List<int> Benchmark
        {
            get
            {
                return m_benchmark;
            }
        }

        public void     NextPlayer()
		{
            // The foreach only limits the loop to four steps. The index moves forward with
            // wrap-around and stops at the first occupied seat; e.g. from seat 1 with seat 2 empty
            // it lands on 3, and with every seat empty it ends where it started.
            foreach(Player p in m_payersInGame)
            {
                m_currentPlayerIndex = (m_currentPlayerIndex + 1) % m_payersInGame.Length;
                if(m_payersInGame[m_currentPlayerIndex] != null)
                {
                    break;
                }
            }
		}

        public Player   LastPlayer()
        {
            // Returns the seat just before the current one, wrapping 0 to 3; the result is null if
            // that seat has been emptied.
            int index = m_currentPlayerIndex - 1;
            if(index < 0)
            {
                index = m_payersInGame.Length - 1;
            }
            return m_payersInGame[index];
        }

        public void     AddPlayerToSeat(int index, Player player)
        {
            m_payersInGame[index]   = player;
        }

        public void     RemovePlayerFromSeat(int index)
        {
            m_payersInGame[index]   = null;
        }

        public void     ClearPlayers()
        {
            for (int i = 0; i < m_payersInGame.Length; ++i )
            {
                m_payersInGame[i] = null;
            }
        }

        public Player   GetPlayerFromSeat (int index)
        {
            return m_payersInGame[index];
        }

        public int      GetGamePlayerCount ()
        {
            int count = 0;
            foreach (Player player in m_payersInGame)
            {
                if (player != null)
                {
                    ++count;
                }
            }
            return count;
        }

        public bool     GreaterThan(CardSeq seq1, CardSeq seq2)
		{
            // Same pattern: that pattern's own GreaterThan decides, and it may reorder both lists.
            if (seq1.pattern == seq2.pattern)
            {
                CardPattern thePattern = InstanceClass<CardPatternManager>.Instance.GetCardPattern(seq1.pattern);
                return thePattern.GreaterThan(this, seq1.listCards, seq2.listCards);
            }
            else
            {
                // Different patterns: seq1 wins only if its pattern is listed in the
                // BigPatternList of seq2's pattern.
                CardPattern thePattern = InstanceClass<CardPatternManager>.Instance.GetCardPattern(seq2.pattern);
                return thePattern.BigPatternList.Contains(seq1.pattern);
            }
		}

        public bool     GreaterThan(CardResult r1, CardResult r2)
        {
            if (r1.pattern == r2.pattern)
            {
                // Each side is compared as normalCards followed by replaceCards; the wildCards
                // list itself is left out.
                List<int> list1 = new List<int>();
                List<int> list2 = new List<int>();

                list1.AddRange(r1.normalCards);
                list1.AddRange(r1.replaceCards);
                list2.AddRange(r2.normalCards);
                list2.AddRange(r2.replaceCards);

                CardPattern thePattern = InstanceClass<CardPatternManager>.Instance.GetCardPattern(r1.pattern);
                return thePattern.GreaterThan(this, list1, list2);
            }
            else
            {
                CardPattern thePattern = InstanceClass<CardPatternManager>.Instance.GetCardPattern(r2.pattern);
                return thePattern.BigPatternList.Contains(r1.pattern);
            }
        }

        public bool     StartGame(List<ulong> playerIds, int levelCard)
        {
            Init(levelCard);
            return InstanceClass<CardDispatcher>.Instance.Dispatch(playerIds, this);  
        }

        public void     SwapSeat(int from, int to)
        {
            Player temp             = m_payersInGame[from];
            m_payersInGame[from]    = m_payersInGame[to];
            m_payersInGame[to]      = temp;
            for (int i = 0; i < m_payersInGame.Length; ++i )
            {
                // SeatId is rewritten for every seat, so all four seats must be occupied.
                m_payersInGame[i].SeatId    = i;
            }
        }
        
        private uint    m_id        = 0;
        private uint    m_roomIndex = 0;
        private uint    m_tblIndex  = 0;

        /// <summary>
        /// Field initializers bypass the LevelCard setter, so m_wildCard stays 0 until LevelCard is
        /// assigned, as Init does.
        /// </summary>
        private int     m_levelCard = 2;
        private int     m_wildCard  = 0;

        private int             m_currentPlayerIndex    = 0;
        /// <summary>
        /// The index is the seat id; null marks an empty seat or a player who has gone out.
        /// </summary>
        private Player[]        m_payersInGame          = new Player[4];
        private List<int>       m_benchmark             = new List<int>();        
    }
}
