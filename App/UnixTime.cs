/*
 * Converts between DateTime and seconds counted from 1970-01-01 00:00:00 with no time-zone
 * adjustment; for example, 86400 seconds maps to 1970-01-02 00:00:00.
 */
using System;

namespace App
{
   public static class UnixTime
   {
      public static DateTime FromUnixSeconds(UInt32 seconds)
      {

         return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(seconds);
      }
     
      public static UInt32 ToUnixSeconds(System.DateTime dateTime)
      {
         // Convert.ToUInt32 rounds the fractional seconds to nearest with ties to even, so 1.5 s
         // becomes 2. It throws OverflowException for times more than half a second before 1970 or
         // beyond the UInt32 range.
         return (System.Convert.ToUInt32((dateTime-new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds));
      }
     
      public static DateTime FromUnixSecondsLong(UInt64 seconds)
      {
        
          return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(seconds);
      }
     
      public static DateTime FromUnixSecondsDouble(double seconds)
      {
         return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(seconds);
      }
      public static UInt64 ToUnixSecondsLong(System.DateTime dateTime)
      {
         return (System.Convert.ToUInt64((dateTime - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds));
      }
      public static double ParseToUnixSeconds(String text)
      {
         // Parsing follows the current culture, and the result can be negative or fractional.
         return (System.Convert.ToDateTime(text) - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
      }
   }
}
