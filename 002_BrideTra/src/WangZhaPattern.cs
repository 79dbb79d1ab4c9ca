/*
 * Recognises and finds the joker bomb: two small and two big jokers. Check counts small jokers and
 * rejects any card that is neither joker. GreaterThan answers true for any pair of lists. Search
 * reads the player's card groups keyed 14 and 15.
 */
using System.Collections.Generic;

namespace BrideTra
{
    // 王炸: 两张小王和两张大王, 不能用逢人配组成 (基类 MatchMaxWildCard 返回 null)
    internal class WangZhaPattern : CardPattern
    {
        public WangZhaPattern()
        {
            m_patternEnum = CardPatternEnum.WangZha;
            m_cardCountRange = new int[] { 4, 4 };
        }

        public override bool Check(Player player, List<int> listCards)
        {
            if (listCards.Count != 4)
            {
                return false;
            }

            int small = 0;
            foreach (int card in listCards)
            {
                if (Card.Equals(card, (int)King.SmallKing))
                {
                    small++;
                }
                else if (!Card.Equals(card, (int)King.BigKing))
                {
                    return false;
                }
            }
            // The loop lets through only four cards that are all jokers, so exactly two small
            // jokers means exactly two big ones.
            return small == 2;
        }

        public override bool GreaterThan(Table table, List<int> list1, List<int> list2)
        {
            // Nothing outranks the joker bomb.
            return true;
        }

        public override bool Search(Player player, List<CardResult> result)
        {
            // 检查是否有王炸
            if (player.Cards[14].Count == 2 && player.Cards[15].Count == 2)
            {
                CardResult res = new CardResult(); 
                res.pattern = m_patternEnum; 
                res.normalCards.AddRange(player.Cards[14]); 
                res.normalCards.AddRange(player.Cards[15]);
                result.Add(res);
                return true;
            }
            return false;
        }
    }
}
