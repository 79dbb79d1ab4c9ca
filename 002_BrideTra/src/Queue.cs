/*
 * Queue objects compare with < and > by youXIanJi alone; cardNumber and typeOfCards are ignored.
 */
using System.Collections.Generic;

namespace BrideTra
{
	public class Queue
	{
		public float youXIanJi = 0;
		public int cardNumber = 0;
		public int typeOfCards = 0;

		public static bool operator <(Queue A, Queue B)
		{
			return A.youXIanJi < B.youXIanJi;
		}

		public static bool operator >(Queue A, Queue B)
		{
			return A.youXIanJi > B.youXIanJi;
		}
	}
}
