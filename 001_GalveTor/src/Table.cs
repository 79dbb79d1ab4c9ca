/*
 * Plain holder for a table's id, its room and table indexes, and its Benchmark list.
 */
using System.Collections.Generic;

namespace GalveTor
{
    class Table
    {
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

        /// <summary>
        /// Benchmark has no setter, so the list object stays the same for the table's life;
        /// Player.Init fills its contents, and every player at the table reads this one list as the
        /// rank order.
        /// </summary>
        public List<int> Benchmark
        {
            get
            {
                return m_benchmark;
            }
        }

        private uint    m_id        = 0;
        private uint    m_roomIndex = 0;
        private uint    m_tblIndex  = 0;

        private List<int>       m_benchmark             = new List<int>();
    }
}
