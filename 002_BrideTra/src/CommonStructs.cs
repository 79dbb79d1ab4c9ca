/*
 * Defines the data passed between the API and the pattern code. CardSeq pairs a pattern with a
 * card list. AnalyseResult groups cards into buckets. CardResult holds a match split into normal
 * cards, wildcards and the cards the wildcards stand for. Clone copies every list, so a clone can
 * be edited without touching the original.
 */
using System;
using System.Collections.Generic;

namespace BrideTra
{

	//一次出牌组合数据
	public class CardSeq
	{
		public CardPatternEnum pattern = CardPatternEnum.None;
		public List<int> listCards = new List<int>();

		public CardSeq()
		{

		}

		public CardSeq(CardPatternEnum pattern_, List<int> listCards_)
		{
			pattern = pattern_;
			// The caller's list is stored as is, so later changes to it show up in this CardSeq.
			listCards = listCards_;
		}

		public string ToCardString()
		{
			string str = "{" + pattern.ToString();

			str += ":";
			for (int i = 0; i < listCards.Count; i++)
			{
				// Cards print in upper-case hex; a card value of 26 appears as 0x1A.
				str += String.Format("0x{0:X}", listCards[i]);
				if (i < listCards.Count - 1)
				{
					str += " ";
				}
			}
			str += "}";
			return str;
		}
	};

	//一次搜牌数据
	public class AnalyseResult
	{
		public Dictionary<int, List<int>> fourSameCards = new Dictionary<int, List<int>>();
		public Dictionary<int, List<int>> threeSameCards = new Dictionary<int, List<int>>();
		public Dictionary<int, List<int>> twoSameCards = new Dictionary<int, List<int>>();
		public List<int> singleCards = new List<int>();
	}

	//匹配牌型的结果数据
	public class CardResult
	{
		public CardPatternEnum pattern = CardPatternEnum.None;
		public List<int> normalCards = new List<int>();
		public List<int> wildCards = new List<int>();
		/// <summary>
		/// Read in step with wildCards, where entry i is what wildCards[i] stands for. ToCardString
		/// indexes it for every wildcard, so it must be at least as long as wildCards.
		/// </summary>
		public List<int> replaceCards = new List<int>();

		/// <summary>
		/// The lists are filled element by element, and ints copy by value, so the clone shares no
		/// list with the original.
		/// </summary>
		public CardResult Clone()
		{
			CardResult result = new CardResult();
			result.pattern = this.pattern;
			result.normalCards.AddRange(this.normalCards);
			result.wildCards.AddRange(this.wildCards);
			result.replaceCards.AddRange(this.replaceCards);
			return result;
		}

		public string ToCardString()
		{
			string str = "{" + pattern.ToString();

			str += ":";
			for (int i = 0; i < normalCards.Count; i++)
			{
				str += String.Format("0x{0:X}", normalCards[i]);
				if (i < normalCards.Count - 1)
				{
					str += " ";
				}
			}
			if (wildCards.Count > 0)
			{
				str += " ";
				for (int i = 0; i < wildCards.Count; i++)
				{
					str += String.Format("0x{0:X}=>0x{1:X}", wildCards[i], replaceCards[i]);
					if (i < wildCards.Count - 1)
					{
						str += " ";
					}
				}
			}
			str += "}";
			return str;
		}
	};
}
