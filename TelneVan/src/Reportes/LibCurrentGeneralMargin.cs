/*
 * Stores one machine name and four page margins in static fields shared by the whole process.
 * FillValues converts decimal inputs to float and overwrites every value at once. The margins
 * start at zero, and the machine name is null until it is set. The protected constructor means the
 * class is used through its static members.
 */
using TelneVan.Base;

namespace TelneVan.Reportes
{
   public class LibCurrentGeneralMargin
   {
      private static string mMachineName;
      private static float mLeftMargin = 0f;
      private static float mTopMargin = 0f;
      private static float mRightMargin = 0f;
      private static float mBottomMargin = 0f;

      protected LibCurrentGeneralMargin()
      {
      }

      public static string MachineName
      {
         get
         {
            return mMachineName;
         }
         set
         {
            // Keeps at most the first 70 characters that LibString.Mid returns for a start of 0.
            mMachineName = LibString.Mid(value, 0, 70);
         }
      }

      public static float LeftMargin
      {
         get
         {
            return mLeftMargin;
         }
         set
         {
            mLeftMargin = value;
         }
      }

      public static float TopMargin
      {
         get
         {
            return mTopMargin;
         }
         set
         {
            mTopMargin = value;
         }
      }

      public static float RightMargin
      {
         get
         {
            return mRightMargin;
         }
         set
         {
            mRightMargin = value;
         }
      }

      public static float BottomMargin
      {
         get
         {
            return mBottomMargin;
         }
         set
         {
            mBottomMargin = value;
         }
      }

      /// <summary>
      /// Sets MachineName through its property, so the name is shortened here too. The margins
      /// replace whatever an earlier call stored.
      /// </summary>
      public static void FillValues(string valMachineName
                                    , decimal valLeftMargin
                                    , decimal valTopMargin
                                    , decimal valRightMargin
                                    , decimal valBottomMargin)
      {
         MachineName = valMachineName;
         LeftMargin = LibConvert.ToFloat(valLeftMargin);
         TopMargin = LibConvert.ToFloat(valTopMargin);
         RightMargin = LibConvert.ToFloat(valRightMargin);
         BottomMargin = LibConvert.ToFloat(valBottomMargin);
      }
   }

}
