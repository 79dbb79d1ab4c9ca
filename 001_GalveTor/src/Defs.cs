namespace GalveTor {
    // 花色
    public enum CardColor {

        /// <summary>
        /// Suits start at 1, so a zero value matches no suit.
        /// </summary>
        HeiTao = 1,     // 黑
        HongTao,        // 红
        MeiHua,         // 梅
        FangKuai,       // 方
    }

    // 牌型
    public enum CardPatternEnum {
        /// <summary>
        /// None is the zero default, meaning no recognised pattern; MAX only counts the members
        /// before it.
        /// </summary>
        None,
        DanPai,             // 单牌
        DuiZi,              // 对子
        LianDui,            // 连对
        SanTongZhang,       // 三同张
        SanDaiEr,           // 三带二
        SanShun,            // 连续3个
        ShunZi,             // 顺子
        SanDaiYi,           // 三带一
        PlaneAddSingle,     // 航天机带2个
        PlaneAddTwo,        // 航天机带2对
        SiDaiErDui,         // 4带2对
        SiDaiErDan,         // 4带2单
        XiaoZhaDan,         // 小炸弹
        TongHuaShun,        // 同花顺            
        DaZhaDan,           // 大炸弹
        WangZha,            // 王炸
        MAX
    }

    // 大小王
    public enum King {
        /// <summary>
        /// These values sit outside the suit range, so the two jokers stay apart from suited cards.
        /// </summary>
        SmallKing = 94,             // 小王
        BigKing   = 111,             // 大王
    }

    // 出牌方案
    public enum Plan {
        /// <summary>
        /// Free play is the zero default; the three enemy plans are numbered by round.
        /// </summary>
        EP_FREE = 0,            // 自由出牌
        EP_SUPALLY,             // 压队友牌
        EP_FSUPENEMY,           // 一轮，压敌人牌
        EP_SSUPENEMY,           // 二轮，压敌人牌
        EP_TSUPENEMY,           // 三轮，压敌人牌
    }
}
