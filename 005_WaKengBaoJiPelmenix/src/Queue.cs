/*
 * Holds a priority score, a card number and a type. The < and > operators compare two instances by
 * score alone and ignore the other fields.
 */
#define OPEN_DEBUG
using System.Collections.Generic;

namespace WaKengBaoJiPelmenix
{
   public class Queue
    {
       public static bool operator < (Queue A, Queue B)
       {
           return A.youXIanJi < B.youXIanJi ;
       }

       public static bool operator >  (Queue A, Queue B)
       {
           return A.youXIanJi > B.youXIanJi  ;
       }

       public float youXIanJi = 0;
       public int cardNumber = 0 ;
       public int typeOfCards = 0;

   }
}
