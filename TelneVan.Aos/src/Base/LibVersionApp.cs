/*
 * Compares version numbers ("1.2.10" > "1.2.9") part by part; a missing part counts as 0.
 */
using System;

namespace TelneVan.Aos.Base {
   public static class LibVersionApp {
      public static bool VersionAIsGreaterThanVersionB(string valVersionA, string valVersionB) {
         return Compare(valVersionA, valVersionB) > 0;
      }

      public static bool VersionAIsGreaterOrEqualThanVersionB(string valVersionA, string valVersionB) {
         return Compare(valVersionA, valVersionB) >= 0;
      }

      public static bool VersionAIsEqualThanVersionB(string valVersionA, string valVersionB) {
         return Compare(valVersionA, valVersionB) == 0;
      }

      /// <summary>
      /// Null becomes "", which gives one part that counts as 0. For "1.2.10" against "1.2.9", the
      /// third parts 10 and 9 differ, so the result is positive. "1.2" equals "1.2.0" because the
      /// missing part counts as 0.
      /// </summary>
      private static int Compare(string valVersionA, string valVersionB) {
         string[] vPartsA = (valVersionA ?? string.Empty).Trim().Split('.');
         string[] vPartsB = (valVersionB ?? string.Empty).Trim().Split('.');
         for (int i = 0; i < Math.Max(vPartsA.Length, vPartsB.Length); i++) {
            long vA = i < vPartsA.Length ? Number(vPartsA[i]) : 0;
            long vB = i < vPartsB.Length ? Number(vPartsB[i]) : 0;
            if (vA != vB) {
               return vA.CompareTo(vB);
            }
         }
         return 0;
      }

      private static long Number(string valPart) {
         long vResult;
         // A part that is not a number, such as "beta" or an empty part, counts as 0, so "1.x"
         // equals "1.0".
         return long.TryParse(valPart.Trim(), out vResult) ? vResult : 0;
      }
   }
}
