namespace GuanDanPelmenix
{
    public enum King
    {
        SmallKing = 0x5e,
        BigKing   = 0x6f
    }

    enum CardStatus
    {
        CS_Available,
        CS_Invalid
    }

    public enum CardColor // 四大花色
    {
        HeiTao   = 0x01,
        HongTao  = 0x02,
        MeiHua   = 0x03,
        FangKuai = 0x04,        
    }

    public enum Plan
    {
        EP_FREE      = 0,
        EP_SUPALLY   = 1,
        EP_FSUPENEMY = 2,
        EP_SSUPENEMY = 3,
        EP_TSUPENEMY = 4,
    }

    public partial class Card
    {
        // high nibble represents card Color
        // low nibble represents number of a card  
        // Note that the level card is considered to have a red heart suit
        public static int Combine(uint foldFlag, int color, int number)
        {
            // Packs a card as bit 28 set, fold flag from bit 20, color in bits 12-15 and number in
            // bits 0-3. Example: Combine(0, 2, 5) = 0x10002005.
            return 1 << 28 | (int)(foldFlag << 20) | (color << 12) | number; 
        }

        public static bool IsKing(uint card)
        {
            int number = (int)(card & 0x000F);
            int color  = (int)(card & 0xF000);
            // Only the color bits are tested, so any card with no color nibble counts as a king
            // whatever its number.
            return (color == 0);
        }

        public static bool IsWildCard(uint card, int levelNumber)
        {
            return (IsKing(card) || IsWildHeart(card, levelNumber));
        }

        public static bool IsWildHeart(uint card, int levelNumber)
        {
            // Only the color and number bits are compared against (HongTao << 12 | level), so bit
            // 28 and the fold flag that Combine sets do not matter.
            return (((int)(CardColor.HongTao) << 12 | levelNumber) == (card & 0xF00F));
        }
    }

    public enum CardPatternEnum
    {
        None          = 0,                  // 空牌
        DanPai,                             // 单牌
        DuiZi,                              // 对子
        LianDui,                            // 连对
        SanTongZhang,                       // 3条
        SanDaiEr,                           // 3带2
        SanShun,                            // 钢板
        ShunZi,                             // 顺子
        XiaoZhaDan,                         // 小炸弹
        TongHuaShun,                        // 同花顺
        DaZhaDan,                           // 大炸弹
        WangZha,                            // 王炸
        MAX,
    }
}
