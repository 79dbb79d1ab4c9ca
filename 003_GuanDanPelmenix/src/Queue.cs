/*
 * Holds a float priority, zero by default; when two priorities are equal, both < and > return
 * false.
 */
namespace GuanDanPelmenix
{
   /// <summary>
   /// Entries compare only by youXIanJi.
   /// </summary>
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
   }
}
