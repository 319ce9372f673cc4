/*
 * Declares what an import/export implementation supplies per table: SQL for export and detail
 * export, an import file header, a navigator DataTable with init and destroy calls, record adding,
 * and row-by-row field distribution that reports problems through refErrorLine.
 */
using System.Data;
using TelneVan.Base;

namespace TelneVan.DataTransfering {
   /// <summary>
   /// PARAMETIZABLE
   /// </summary>
   public interface ILibImpExp {
      string SqlExport(string valTableName);
      string ImportFileHeader(string valTableName);
      bool DistributesFields(DataRow valNavRow, DataRow valRow,
                                    string valTableName, int valLotConsecutive, ref string refErrorLine);
      DataTable GetDtNavigator(string valTableName);
      bool AddRecord(string valTableName);
      void InitNavigator(string valTableName);
      void DestroyNavigator(string valTableName);
      LibCollRelatedStrings SqlDetailExport(string valBaseTableName);
   }
}
