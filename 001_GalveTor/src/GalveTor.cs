/*
 * Holds card data: CardSeq pairs a pattern with card values, and CardResult keeps a pattern with
 * its normal cards and each wild card matched to the card it stands for. Both types print the
 * pattern name followed by the cards in hex, and CardResult can copy itself with Clone.
 * AnalyseResult only holds empty collections and has no logic.
 */
using System.Collections.Generic;

namespace GalveTor
{
    /// <summary>
    /// 牌组序列
    /// </summary>
    public class CardSeq
    {
        public CardSeq() { }
        /// <summary>
        /// Keeps the caller's list reference, so later changes to that list also show up in this
        /// CardSeq.
        /// </summary>
        public CardSeq(CardPatternEnum pattern_, List<int> listCards_)
        {
            this.pattern = pattern_;
            this.listCards = listCards_;
        }

        /// <summary>
        /// Pattern None with cards 3 and 26 prints as {None:0x3 0x1A}, and an empty list prints as
        /// {None:}.
        /// </summary>
        public string ToCardString()
        {
            string cardStr = "{" + pattern.ToString();
            cardStr += ":";
            for (int i = 0; i < listCards.Count; i++)
            {
                cardStr += string.Format("0x{0:X}", listCards[i]);
                if (i < listCards.Count - 1)
                {
                    cardStr += " ";
                }
            }
            cardStr += "}";

            return cardStr;
        }

        public CardPatternEnum pattern = CardPatternEnum.None;
        public List<int> listCards = new List<int>();
    }

    /// <summary>
    /// 牌分组统计结果
    /// </summary>
    public class AnalyseResult
    {
        /// <summary>
        /// 四张的牌
        /// </summary>
        public Dictionary<int, List<int>> fourSameCards = new Dictionary<int, List<int>>();

        /// <summary>
        /// 三张的牌
        /// </summary>
        public Dictionary<int, List<int>> threeSameCards = new Dictionary<int, List<int>>();

        /// <summary>
        /// 二张的牌
        /// </summary>
        public Dictionary<int, List<int>> twoSameCards = new Dictionary<int, List<int>>();

        /// <summary>
        /// 单张
        /// </summary>
        public List<int> singleCards = new List<int>();
    }

    /// <summary>
    /// 牌识别结果
    /// </summary>
    public class CardResult
    {
        /// <summary>
        /// The copy gets new lists holding the same int values, so adding to or removing from the
        /// clone's lists leaves this instance unchanged.
        /// </summary>
        public CardResult Clone()
        {
            CardResult cardResult = new CardResult();
            cardResult.pattern = pattern;
            cardResult.normalCards.AddRange(normalCards);
            cardResult.wildCards.AddRange(wildCards);
            cardResult.replaceCards.AddRange(replaceCards);
            return cardResult;
        }

        /// <summary>
        /// 输出牌类型
        /// </summary>
        public string ToCardString()
        {
            string cardStr = "{" + pattern.ToString();
            cardStr += ":";
            for (int i = 0; i < normalCards.Count; i++)
            {
                cardStr += string.Format("0x{0:X}", normalCards[i]);
                if (i < normalCards.Count - 1)
                {
                    cardStr += " ";
                }
            }
            // Each wild card pairs with replaceCards at the same index, so replaceCards needs at
            // least as many entries as wildCards or the indexer throws. Normal card 0x3 with wild
            // card 0x10 standing for 0x5 prints as {None:0x3 0x10=>0x5}. With no normal cards, a
            // space follows the colon.
            if (wildCards.Count > 0)
            {
                cardStr += " ";
                for (int i = 0; i < wildCards.Count; i++)
                {
                    cardStr += string.Format("0x{0:X}=>0x{1:X}", wildCards[i], replaceCards[i]);
                    if (i < wildCards.Count - 1)
                    {
                        cardStr += " ";
                    }
                }
            }
            cardStr += "}";

            return cardStr;
        }

        /// <summary>
        /// 牌类型
        /// </summary>
        public CardPatternEnum pattern = CardPatternEnum.None;

        /// <summary>
        /// 原始牌
        /// </summary>
        public List<int> normalCards = new List<int>();

        /// <summary>
        /// 癞子牌
        /// </summary>
        public List<int> wildCards = new List<int>();

        /// <summary>
        /// 癞子牌替代的牌
        /// </summary>
        public List<int> replaceCards = new List<int>();
    }
}
