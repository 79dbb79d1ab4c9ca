/*
 * Creates and indexes every table. Init makes roomCount × tableCountPerRoom tables and keys each
 * one with its room index in the high 16 bits and its table index in the low 16 bits. E.g. room 2,
 * table 3 gives 0x20003. DeHashTableId splits such a key back into its two indexes, and the round
 * trip holds only while both indexes stay below 65536.
 */
using System.Collections.Generic;

namespace GuanDanPelmenix
{
    class TableManager : InstanceClass<TableManager>    // 单例
    {
        public void Init(uint roomCount, uint tableCountPerRoom)
        {
            for(uint i =0; i < roomCount; ++i)
            {
                for (uint j = 0; j < tableCountPerRoom; ++j)
                {
                    Table table     = new Table();
                    table.RoomIndex = i;
                    table.TblIndex  = j;
                    Add(HashTableId(i, j), table);
                }
            }
        }

        public void     Add(uint tableId, Table table)
        {
            table.Id    = tableId;
            // Dictionary.Add throws on a repeated id, so Init can run only once per manager.
            m_entries.Add(tableId, table);
        }

        public Table    Find(uint id)
        {
            Table find = null;
            m_entries.TryGetValue(id, out find);
            return find;
        }

        public static uint      HashTableId(uint roomIdx, uint tableIdx)
        {
            uint tableId = (roomIdx << 16) + tableIdx;
            return tableId;
        }
        public static uint[]    DeHashTableId(uint tableId)
        {
            uint[] index = new uint[2];
            index[0]    = (ushort)(tableId >> 16);
            index[1]    = (ushort)tableId;
            return index;
        }
        private Dictionary<uint, Table> m_entries = new Dictionary<uint, Table>();
    }
}
