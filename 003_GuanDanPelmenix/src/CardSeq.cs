/*
 * Pairs a pattern with the cards of a play and prints them in hexadecimal as {Pattern:code code}.
 */
using System.Collections.Generic;

namespace GuanDanPelmenix
{
    public class CardSeq
    {
        public CardPatternEnum pattern = CardPatternEnum.None;
        public List<int> listCards = new List<int>();

        public CardSeq()
        {

        }
        public CardSeq(CardPatternEnum pattern_, List<int> listCards_)
        {
            this.pattern = pattern_;
            // Keeps the caller's list itself, not a copy, so a later change made through either
            // reference shows in both.
            this.listCards = listCards_;
        }

        public string ToCardString()
        {
            string str = "{" + pattern.ToString();
           
            str += ("" + ":");
            for (int i = 0; i < listCards.Count; i++)
            {
                str += string.Format("0x{0:X}", listCards[i]);
                if (i < listCards.Count - 1)
                {
                    str += " ";
                }
            }
            str += "}";
            return str;
        }
    }
}
