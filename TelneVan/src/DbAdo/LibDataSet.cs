/*
 * Static helpers around ADO.NET DataSets: they detect pending changes, load a DataSet from an XML
 * file, select rows from its first table and write a DataSet out as XML. GetRowsFromXml chains
 * ReadFromXml into a Select on the first table.
 */
using System;
using System.Data;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Text;
using TelneVan.Base; 

namespace TelneVan.DbAdo
{
   public class LibDataSet
   {
      protected LibDataSet()
      {
      }

      public static Boolean DataSetHasChanges( DataSet valDataSet)
      {
         DataSet insDataSet;

         Boolean mResult = false;

         // GetChanges returns null when there are no added, modified or deleted rows, and that
         // becomes false.
         insDataSet = valDataSet.GetChanges();
         if (insDataSet != null) mResult= true;

         return mResult;
      }

      /// <summary>
      /// Returns null, not an empty array, when the table name is empty, the file is missing or the
      /// first table has no rows. An empty filter selects every row. The table name is used as the
      /// DataSet name.
      /// </summary>
      public static DataRow[] GetRowsFromXml(string valXmlPathAndFileName, string valTableName, string valFilterExpression)
      {
         DataSet result;
         DataRow[] mResult = null;
         if (LibString.Len(valTableName) > 0)
         {
            result=ReadFromXml(valTableName, valXmlPathAndFileName, XmlReadMode.Auto);
            if ((result != null) && (result.Tables.Count > 0) && (result.Tables[0].Rows.Count > 0))
            {
               if (LibString.Len(valFilterExpression) == 0)
               {
                  mResult = result.Tables[0].Select();
               }
               else
               {
                  mResult = result.Tables[0].Select(valFilterExpression);
               }
            }
         }
         return mResult;
      }

      public static DataRow[] GetRows(DataSet valDataSet, string valFilterExpression)
      {
         DataRow[] mResult = null;
         if ((valDataSet != null) && (valDataSet.Tables.Count > 0) && (valDataSet.Tables[0].Rows.Count > 0))
         {
            if (LibString.Len(valFilterExpression) == 0)
            {
               mResult = valDataSet.Tables[0].Select();
            }
            else
            {
               mResult = valDataSet.Tables[0].Select(valFilterExpression);
            }
         }
         return mResult;
      }

      /// <summary>
      /// A missing file gives null rather than an exception, but errors raised by ReadXml still
      /// propagate.
      /// </summary>
      public static DataSet ReadFromXml(string valDataSetName, string valPathAndFileName, XmlReadMode valMode)
      {
         DataSet mResult = null;
         if (LibIO.FileExists(valPathAndFileName))
         {
            mResult = new DataSet(valDataSetName);
            mResult.ReadXml(valPathAndFileName, valMode);
         }
         return mResult;
      }

      /// <summary>
      /// FileMode.Create overwrites any existing file, and the text is written as UTF-16 through
      /// Encoding.Unicode. A null DataSet returns false without creating a file. A write error
      /// propagates after the finally block closes the stream.
      /// </summary>
      public static Boolean WriteXmlToFile(DataSet refDataSet, string valPath, string valFileNameWithExtension, XmlWriteMode valWriteMode)
      {
         Boolean mResult = false;

         if (refDataSet != null)
         {
            string FullPath = Path.Combine(valPath, valFileNameWithExtension);

            FileStream FS;
            XmlTextWriter XmlW;

            FS = new FileStream(FullPath, FileMode.Create);

            try
            {
               XmlW = new XmlTextWriter(FS, Encoding.Unicode);

               refDataSet.WriteXml(XmlW, valWriteMode);
               XmlW.Close();
               mResult = true;
            }
            finally
            {
               FS.Close();
            }
         }
         return mResult;
      }
   }
}
