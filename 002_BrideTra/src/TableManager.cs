using System.Collections.Generic;

namespace BrideTra {

    /// <summary>
    /// Holds every table under its packed room/table id; ids must be unique, so Add throws on a
    /// known id.
    /// </summary>
    class TableManager : InstanceClass<TableManager> {
        Dictionary<uint, Table>  m_entries = new Dictionary<uint, Table> ();

        public void Add (uint tableId, Table table) {
            table.Id = tableId;
            m_entries.Add (tableId, table);
        }

        public Table Find (uint id) {
            Table table = null;
            m_entries.TryGetValue (id, out table);
            return table;
        }

        public static uint HashTableId (uint roomIdx, uint tableIdx) {
            // 高位为房间索引，低位为该房间的桌子索引
            return (roomIdx << 16) + tableIdx;
        }
    }

}
