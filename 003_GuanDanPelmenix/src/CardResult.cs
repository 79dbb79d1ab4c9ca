/*
 * Describes one candidate play: its pattern, the real cards, the wild cards used and what each
 * wild card stands for, paired by position. Clone gives new lists holding the same values, and
 * ToCardString prints them in hex.
 */
using System.Collections.Generic;
namespace GuanDanPelmenix
{
    public class CardResult
    {
        public CardResult Clone()
        {
            CardResult cr = new CardResult();
            cr.pattern = pattern;
            cr.normalCards.AddRange(normalCards);
            cr.wildCards.AddRange(wildCards);
            cr.replaceCards.AddRange(replaceCards);

            return cr;
        }
        public string ToCardString()
        {
            string str = "{"+pattern.ToString();
            str += ("" + ":");
            for (int i = 0; i < normalCards.Count; i++)
            {
                str += string.Format("0x{0:X}", normalCards[i]);
                if (i < normalCards.Count - 1)
                {
                    str += " ";
                }
            } 
            if(wildCards.Count != 0)
            {
                str += " ";
                for (int i = 0; i < wildCards.Count; i++)
                {
                    // Pairs wildCards[i] with replaceCards[i], so replaceCards needs at least as
                    // many entries. Each wild card prints as its code, then =>, then its
                    // replacement's code.
                    str += string.Format("0x{0:X}=>0x{1:X}",wildCards[i],replaceCards[i]);
                    if (i < wildCards.Count - 1)
                    {
                        str += " ";
                    }
                }
            }
            str += "}";
            return str;
        }
        public CardPatternEnum pattern = CardPatternEnum.None;
        public List<int> normalCards = new List<int>();
        public List<int> wildCards = new List<int>();
        public List<int> replaceCards = new List<int>();
    }
}
