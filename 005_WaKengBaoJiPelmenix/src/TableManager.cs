/*
 * Singleton store of every Table, built once at Init and keyed by a 32-bit id that packs the room
 * index into the high 16 bits and the table index into the low 16 bits. ServerApi finds tables by
 * passing room and table through HashTableId.
 */
using System;
using System.Collections.Generic;

namespace WaKengBaoJiPelmenix
{
    //桌子管理器
    class TableManager : InstanceClass<TableManager>
    {
        private Dictionary<UInt32, Table> m_entries = new Dictionary<UInt32, Table>();

        //每一个桌子的静态资源都需要在初始化时 进行创建
        //为了减少服务器资源的频繁申请与释放 这是一种最好的做法
        public void Init(uint roomCount, uint tableCountPerRoom) 
        {
            // Creates roomCount × tableCountPerRoom tables, e.g. 2 rooms × 3 tables = 6. A second
            // Init throws on duplicate keys.
            for (uint i = 0; i < roomCount; ++i)
            {
                for (uint j = 0; j < tableCountPerRoom; ++j)
                {
                    Table table = new Table();
                    table.RoomIndex = i;
                    table.TblIndex = j;
                    Add(HashTableId(i, j), table);
                }
            }
        }

        //添加桌子
        public void Add(UInt32 tableId, Table table) 
        {
            table.Id = tableId;
            m_entries.Add(tableId, table);
        }

        //查找/组织的id是桌子所在的房间编号 第几张桌子 二者的组合
        public Table Find(UInt32 id) 
        {
            Table t = null;
            m_entries.TryGetValue(id, out t);
            return t;
        }


        /// <summary>
        /// 将桌子编号哈希化
        /// </summary>
        /// <param name="roomIdx">房间编号 高16位</param>
        /// <param name="tableIdx">桌子编号 低16位</param>
        public static UInt32 HashTableId(UInt32 roomIdx, UInt32 tableIdx)
        {
            // Shift width is 16. Example: room 2, table 5 → (2 << 16) + 5 = 131077. The id splits
            // back cleanly only when both indices fit in 16 bits.
            int index = sizeof(UInt16) * 8;
            UInt32 hashId = (roomIdx << index) + tableIdx;
            return hashId;
        }

        /// <summary>
        /// 完成Hash逆过程 
        /// </summary>
        public static UInt32[] DeHashTableId(UInt32 tableId)
        {
            // Returns {room, table} by taking the high and low 16 bits of the id.
            UInt32[] ids = { ((UInt16)(tableId >> (sizeof(UInt16) * 8))), (UInt16)tableId };
            return ids;
        }
    }
}
