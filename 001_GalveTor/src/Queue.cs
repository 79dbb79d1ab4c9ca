/*
 * Holds a float youXIanJi and two int fields, and the < and > operators compare two instances by
 * youXIanJi alone.
 */
using System.Collections.Generic;

namespace GalveTor
{
    public class Queue
    {
        /// <summary>
        /// When the two values are equal, both &lt; and &gt; return false.
        /// </summary>
        public static bool operator <(Queue A, Queue B)
        {
            return (A.youXIanJi < B.youXIanJi);
        }

        public static bool operator >(Queue A, Queue B)
        {
            return (A.youXIanJi > B.youXIanJi);
        }

        public float youXIanJi = 0f;
        public int cardNumber = 0;
        public int typeOfCards = 0;
    }
}
