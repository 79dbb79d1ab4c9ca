/*
 * Packs a card into one int: the number sits in bits 0-3, the color in bits 4-7 and the index from
 * bit 8 up. For example, Combine(1, 2, 5) = 256 + 32 + 5 = 293.
 */
namespace GuanDanPelmenix
{
	#region card相关

	public partial class Card
	{
		public static int ParseColor(int c)
		{
			return ((c >> 4) & 0x000F); // 2^4=16 - 1
		}

		public static int ParseNumber(int c)
		{
			return (c & 0x0F); // 2^4=16 - 1
		}

		public static int ParseIndex(int c)
		{
			return (c >> 8);
		}

		public static int Combine(int index, int color, int val)
		{
			return (index << 8) + (color << 4) + val;
		}

		public static bool Equals(int c1, int c2)
		{
			// The index is masked off, so the same color and number with different indexes counts
			// as equal.
			return ((c1 & 0x00FF) == (c2 & 0x00FF));
		}

		public static int SetIndex(int c, int idx)
		{
			int cn = c & 0x00FF;
			c = (idx << 8) + cn;
			return c;
		}
	}

	#endregion
}
