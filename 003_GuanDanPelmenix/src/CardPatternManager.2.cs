namespace GuanDanPelmenix
{
    class CardPatternManager : InstanceClass<CardPatternManager>
    {
        public void Init()
        {
            // The array is sized to MAX so every CardPatternEnum value can index it. None has no
            // entry and stays null.
            m_cardPartterns = new CardPattern[(int)CardPatternEnum.MAX];
            m_cardPartterns[(int)CardPatternEnum.DanPai] = new OneCard();
            m_cardPartterns[(int)CardPatternEnum.DuiZi] = new Pair();
            m_cardPartterns[(int)CardPatternEnum.LianDui] = new LianDui();
            m_cardPartterns[(int)CardPatternEnum.ShunZi] = new ShunZi();
            m_cardPartterns[(int)CardPatternEnum.SanTongZhang] = new SanTong();
            m_cardPartterns[(int)CardPatternEnum.SanDaiEr] = new SanDaiEr();
            m_cardPartterns[(int)CardPatternEnum.SanShun] = new SanShun();
            m_cardPartterns[(int)CardPatternEnum.XiaoZhaDan] = new XiaoZhaDan();
            m_cardPartterns[(int)CardPatternEnum.TongHuaShun] = new TongHuaShun();
            m_cardPartterns[(int)CardPatternEnum.DaZhaDan] = new DaZhaDan();
            m_cardPartterns[(int)CardPatternEnum.WangZha] = new WangZha();
        }

        public CardPattern GetCardPattern(int index)
        {
            // A negative index is not guarded and throws. An index in range can still return null,
            // for example None.
            if (m_cardPartterns.Length > index)
            {
                return m_cardPartterns[index];
            }
            return null;
        }
        CardPattern[] m_cardPartterns = null;
    }
}
