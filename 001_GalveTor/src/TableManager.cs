/*
 * Builds and indexes tables under a 32-bit id packed from room and table index. Init and
 * AddNewRoom create tables room by room. Add stamps each table with that id before storing it.
 * Find looks tables up by the id.
 */
using System.Collections.Generic;

namespace GalveTor {

    class TableManager : InstanceClass<TableManager> {
        Dictionary<uint, Table>  m_entries = new Dictionary<uint, Table> ();

        /// <summary>
        /// 初始化所有桌子,roomCount是房间数，tableCountPerRoom桌子数
        /// </summary>
        public void Init (uint roomCount, uint tableCountPerRoom) {
            for (uint room = 0; room < roomCount; ++room) {
                for (uint tbl = 0; tbl < tableCountPerRoom; ++tbl) {
                    Table table = new Table ();
                    table.RoomIndex = room;
                    table.TblIndex = tbl;
                    Add (HashTableId (room, tbl), table);
                }
            }
        }

        /// <summary>
        /// 添加新房间
        /// </summary>
        public void AddNewRoom (uint roomId, uint tableCount) {
            for (uint tbl = 0; tbl < tableCount; ++tbl) {
                Table table = new Table ();
                table.RoomIndex = roomId;
                table.TblIndex = tbl;
                Add (HashTableId (roomId, tbl), table);
            }
        }

        public void Add (uint tableId, Table table) {
            table.Id = tableId;
            // A repeated id, such as calling AddNewRoom for a room already created, makes
            // Dictionary.Add throw.
            m_entries.Add (tableId, table);
        }

        public Table Find (uint id) {
            Table table = null;
            m_entries.TryGetValue (id, out table);
            return table;
        }

        /// <summary>
        /// Room 2, table 5 gives (2 &lt;&lt; 16) + 5 = 131077; a table index of 65536 or more
        /// carries into the room bits.
        /// </summary>
        public static uint HashTableId (uint roomIdx, uint tableIdx) {
            // 高位为房间索引，低位为该房间的桌子索引
            return (roomIdx << 16) + tableIdx;
        }

        public static uint[] DeHashTableId (uint tableId) {
            // Reverses HashTableId by truncating each half to 16 bits: 131077 yields {2, 5}.
            return new uint[] {(ushort) (tableId >> 16), (ushort) (tableId) };
        }
    }

}
