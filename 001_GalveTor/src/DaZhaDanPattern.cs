/*
 * Sets up a subclass of XiaoZhaDanPattern with its own pattern value, card count bounds 6 and 10,
 * and WangZha as its big pattern.
 */
using System.Collections.Generic;

namespace GalveTor
{
    class DaZhaDanPattern : XiaoZhaDanPattern
    {
        public DaZhaDanPattern()
        {
            m_patternEnum = CardPatternEnum.DaZhaDan;
            m_cardCountRange = new int[] { 6, 10 };
            CardPatternEnum[] big = new CardPatternEnum[] { CardPatternEnum.WangZha };
            // The base constructor runs first, so Clear removes any entries it added and leaves
            // WangZha as the only one.
            m_bigPatternList.Clear();
            m_bigPatternList.AddRange(big);
        }
    }
}
