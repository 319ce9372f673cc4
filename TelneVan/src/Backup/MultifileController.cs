/*
 * Holds a table name, a field name and an integer current value as plain settable data. The
 * parameterless constructor starts with empty names and a current value of -1, and the other
 * constructor stores the three given values unchanged.
 */
using TelneVan.Base;

namespace TelneVan.Backup
{
   public class MultifileController
   {
      private string mTblName;
      private string mFieldName;
      private int mCurrent;

      public string TblName
      {
         get
         {
            return mTblName;
         }
         set
         {
            mTblName = value;
         }
      }
      public string FieldName
      {
         get
         {
            return mFieldName;
         }
         set
         {
            mFieldName = value;
         }
      }
      public int Current
      {
         get
         {
            return mCurrent;
         }
         set
         {
            mCurrent = value;
         }
      }

      public MultifileController()
      {
         mTblName = "";
         mFieldName = "";
         mCurrent = -1;
      }

      public MultifileController(string initTableName, string initFieldName, int initCurrentValue)
      {
         mTblName = initTableName;
         mFieldName = initFieldName;
         mCurrent = initCurrentValue;
      }
   }
}
