/*
 * Only the constructor differs from XiaoZhaDanPattern: the base constructor runs first and these
 * fields are then overwritten, so all else is inherited.
 */
namespace BrideTra
{
    // 大炸弹: 6 到 10 张同点数的牌, 只有王炸能打过
    internal class DaZhaDanPattern : XiaoZhaDanPattern
    {
        public DaZhaDanPattern()
        {
            m_patternEnum = CardPatternEnum.DaZhaDan;
            m_cardCountRange = new int[] { 6, 10 };

            // 基类列出的能打过小炸弹的牌型先清掉, 只留王炸
            m_bigPatternList.Clear();
            m_bigPatternList.Add(CardPatternEnum.WangZha);
        }
    }
}
