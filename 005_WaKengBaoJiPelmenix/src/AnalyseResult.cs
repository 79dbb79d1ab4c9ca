/*
 * Groups cards by how many copies share a key: one dictionary each for fours, threes and pairs,
 * keyed by an int, plus a flat list of singles.
 */
using System.Collections.Generic;

namespace WaKengBaoJiPelmenix
{
    public class AnalyseResult
    {
        public Dictionary<int, List<int>> fourSameCards = new Dictionary<int, List<int>>();
        public Dictionary<int, List<int>> threeSameCards = new Dictionary<int, List<int>>();
        public Dictionary<int, List<int>> twoSameCards = new Dictionary<int, List<int>>();
        public List<int> singleCards = new List<int>();
    }
}
