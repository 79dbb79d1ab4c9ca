/*
 * Enums for card suits, the two jokers, hand pattern kinds, card availability and team plans. The
 * integer values matter. CardStatus and CardColor values are passed into Card.Combine to build
 * card codes, and a CardPatternEnum value of None marks a played turn that takes no cards from the
 * hand.
 */
namespace WaKengBaoJiPelmenix
{
    public enum CardColor
    {
        HeiTao = 1,//黑桃
        HongTao = 2,//红桃
        MeiHua = 3,//梅花
        FangKuai = 4,//方块
    }

    public enum King
    {
        SmallKing = 94,
        BigKing = 111,
    }

    public enum CardPatternEnum
    {
        None   = 0, //无牌型
        DanPai = 1,//单牌
        DuiZi  = 2,//对子
        LianDui = 3,
        SanTongZhang = 4,
        SanDaiEr = 5,
        SanShun = 6,
        ShunZi = 7,
        SanDaiYi = 8,
        Plane = 9,
        SiDaiErDui = 10,
        SiDaiErDan = 11,
        XiaoZhaDan = 12,
        TongHuaShun = 13,
        DaZhaDan = 14,
        WangZha = 15,
        MAX,
    }

    enum CardStatus
    {
        CS_Available,  //牌可用
        CS_Invalid,    //牌不可用
    }

    //游戏默认的几种分队方式
    public enum Plan
    {
        EP_FREE = 0,
        EP_SUPALLY = 1,
        EP_FSUPENEMY = 2,
        EP_SSUPENEMY = 3,
        EP_TSUPENEMY = 4,
    }
}
