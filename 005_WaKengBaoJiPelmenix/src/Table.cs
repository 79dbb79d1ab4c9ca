/*
 * One three-seat game table. It holds the seated players, the turn index, the level card and the
 * hearts wild card derived from it, the current play to beat, and the cards played so far.
 * StartGame resets the level and the seats, clears the played cards, then hands the table to
 * CardDispatcher to deal. During play, NextPlayer moves the turn past empty seats, and GreaterThan
 * compares two plays through the CardPatternManager rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WaKengBaoJiPelmenix
{
    class Table
    {
        private UInt32 m_id = 0;                        //桌子自身 Id
        private UInt32 m_roomIndex = 0;                 //桌子所在房间号
        private UInt32 m_tblIndex = 0;                  //桌子索引

        private UInt64 m_bankerId = 0;                  //桌子上的上游为庄家
        private int m_levelCard = 2;                    //当前打的等级牌 默认为2

        /// <summary>
        /// Set only through the LevelCard setter or the WildCard setter.
        /// </summary>
        private int m_wildCard;                         //当前等级的百搭牌  红桃
        private int m_currentPlayerIndex = 0;           //当前玩家的序号
        /// <summary>
        /// Fixed three seats; a null entry is an empty seat.
        /// </summary>
        private Player[] m_payersInGame = new Player[3];
        private List<int> m_benchmark = new List<int>();//当前Player出的牌组
        private List<int> m_cardsOnTable = new List<int>();//已经出过的牌

        private List<int> m_mustDigSeat = new List<int>();//必须扣底的座位

        private int m_firstCallScoreSeatId = -1;//初次叫分的玩家 -1没有叫分玩家

        private int m_firstOutCardSeatId = -1;  //第一个出牌的玩家 -1没有出牌

        //初始化
        public void Init(int levelCard)
        {           
            //初始化当前等级牌
            LevelCard = levelCard;

            //清除当前出牌牌组
            m_benchmark.Clear();

            //设置出牌玩家为0
            m_currentPlayerIndex = 0;

            // Seats are emptied here, so after Init the dispatcher called in StartGame has to seat
            // the players again.
            ClearPlayers();

        }

        //获取桌子Id
        public UInt32 Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        //获取房间索引
        public UInt32 RoomIndex 
        {
            get { return m_roomIndex; }
            set { m_roomIndex = value; }
        }

        //获取桌子索引
        public UInt32 TblIndex
        {
            get { return m_tblIndex; }
            set { m_tblIndex = value; }
        }

        //获取庄家Id
        public UInt64 BankerId
        {
            get { return m_bankerId; }
            set { m_bankerId = value; }
        }

        //获取当前等级的牌
        public int LevelCard
        {
            get { return m_levelCard; }
            set
            {
                m_levelCard = value;
                // Each new level recomputes the wild card as the hearts card with the level's
                // number, whatever suit levelCard itself has.
                m_wildCard = Card.Combine((int)CardStatus.CS_Available, (int)CardColor.HongTao, Card.ParseNumber(m_levelCard));
            }
        }

        //获取当前等级的百搭牌
        public int WildCard
        {
            get { return m_wildCard; }
            // A direct assignment holds only until LevelCard is set again.
            set { m_wildCard = value; }
        }

        //必须扣底的位置
        public List<int> MustDigSeat
        {
            get { return m_mustDigSeat; }
            set { m_mustDigSeat = value; }
        }

        //获取首先叫分的玩家
        public int FirstCallScoreSeatId
        {
            get { return m_firstCallScoreSeatId; }
            set { m_firstCallScoreSeatId = value;}
        }

        //获取第一个出牌的玩家
        public int FirstOutCardSeatId
        {
            get { return m_firstOutCardSeatId; }
            set { m_firstOutCardSeatId = value; }
        }

        //获取桌子的当前出牌玩家的索引
        public int CurPlayerIndex
        {
            get { return m_currentPlayerIndex; }
        }

        //获取当前出牌基准
        public List<int> Benchmark
        {
            get { return m_benchmark; }
        }

        //移动到下一位
        public void NextPlayer()
        {
            //依次枚举应该出牌的玩家
            foreach (Player p in m_payersInGame)
            {
                // Steps forward modulo 3 and stops at the first occupied seat. The foreach caps
                // the search at three steps. Example: at seat 0, with seat 1 empty and seat 2
                // filled, the turn moves to 2; if all seats are empty, the index returns to where
                // it started.
                m_currentPlayerIndex = (m_currentPlayerIndex+1)%m_payersInGame.Length;
                if (m_payersInGame[m_currentPlayerIndex] != null)
                    break;
            }
        }

        public Player LastPlayer()
        {
            // Wraps from 0 back to 2 but does not skip empty seats, so the result can be null.
            int lastIndex = m_currentPlayerIndex - 1;
            if (lastIndex < 0)
            {
                lastIndex = m_payersInGame.Length - 1;
            }

            return m_payersInGame[lastIndex];
        }
        //加入玩家
        public void AddPlayerToSeat(int index,Player player) 
        {
            // Does not set player.SeatId; SwapSeat is what keeps SeatId in step with the index.
            m_payersInGame[index] = player;
        }

        //移除玩家
        public void RemovePlayerFromSeat(int index) 
        {
            m_payersInGame[index] = null;
        }

        //移除所有玩家
        public void ClearPlayers() 
        {
            for(int i = 0; i < m_payersInGame.Length; ++i)
            {
                m_payersInGame[i] = null;
            }
        }

        //获取桌子中的玩家
        public Player GetPlayerFromSeat(int index)
        {
            return m_payersInGame[index];
        }

        //获取桌子中玩家数量
        public int GetGamePlayerCount()
        {
            int count = 0;
            foreach (Player p in m_payersInGame)
            {
                if (p != null)
                    count++;
            }

            return count;
        }

        //判断牌组大小
        public bool GreaterThan(CardSeq seq1, CardSeq seq2)
        {
            //牌型相同
            if (seq1.pattern == seq2.pattern)
            {
                // Same pattern: that pattern's own GreaterThan decides by comparing the card
                // lists.
                CardPattern p = InstanceClass<CardPatternManager>.Instance.GetCardPattern(seq1.pattern);
                return p.GreaterThan(this, seq1.listCards, seq2.listCards);
            }
            else
            {
                // Different patterns: seq1 wins only if its pattern is in seq2's pattern's
                // BigPatternList. For example, against a DanPai, seq1 needs a pattern listed in
                // DanPai's BigPatternList.
                CardPattern p = InstanceClass<CardPatternManager>.Instance.GetCardPattern(seq2.pattern);
                return p.BigPatternList.Contains(seq1.pattern);
            }
            
        }

        public bool GreaterThan(CardResult r1, CardResult r2)
        {
            if (r1.pattern == r2.pattern)
            {
                List<int> list1 = new List<int>();
                List<int> list2 = new List<int>();
                // Normal cards and replacement cards are merged so that each play is compared as
                // one whole hand.
                list1.AddRange(r1.normalCards);
                list1.AddRange(r1.replaceCards);
                list2.AddRange(r2.normalCards);
                list2.AddRange(r2.replaceCards);

                CardPattern p = InstanceClass<CardPatternManager>.Instance.GetCardPattern(r1.pattern);

                return p.GreaterThan(this, list1, list2);
            }
            else
            {
                CardPattern p = InstanceClass<CardPatternManager>.Instance.GetCardPattern(r2.pattern);
                return p.BigPatternList.Contains(r1.pattern);
            }
        }

        //开始游戏
        public bool StartGame(List<UInt64> playerIds, int levelCard)
        {
            // Init runs before dispatch, so dealing starts from empty seats with the new wild card
            // already set; the dispatcher's result is returned as the start result.
            Init(levelCard);
            ClearCardsOnTable();
            return InstanceClass<CardDispatcher>.Instance.Dispatch(playerIds, this);
        }

        //交换座位
        public void SwapSeat(int from, int to)
        {
            Player tmp = m_payersInGame[from];
            m_payersInGame[from] = m_payersInGame[to];
            m_payersInGame[to] = tmp;
            // After the swap, every seated player's SeatId is rewritten to match its array index.
            for (int i = 0; i < m_payersInGame.Length; ++i)
            {
                if (m_payersInGame[i] != null)
                    m_payersInGame[i].SeatId = i;
            }
        }

        public void AddCardsOnTable(List<int> cards) 
        {
            foreach (int card in cards)
            {
                // Played cards pile up across turns until ClearCardsOnTable, which StartGame
                // calls.
                m_cardsOnTable.Add(card);
            }
        }

        public void ClearCardsOnTable()
        {
            m_cardsOnTable.Clear();
        }

        public List<int> CardsOnTable
        {
            get { return m_cardsOnTable; }
        }
    }
}
