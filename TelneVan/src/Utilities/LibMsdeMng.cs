/*
 * Names the ParametrosMsdeManager table, built from IG, ProgramInitialsStr3 and a suffix. It reads
 * that table's automatic-restructuring flag through a QAdvDb passed in.
 */
using System;
using System.Data;
using TelneVan.Base;
using TelneVan.DefGen;

namespace TelneVan.Utilities
{
   class LibMsdeMng
   {
      #region Constructores y Destructores
      public LibMsdeMng()
      {
      }
      #endregion

      #region Nombre de los campos
      public string GetFN_AutomaticRestructuring()
      {
         return "ReestructuracionAutomatica";
      }
      public string GetFN_CreatedTables()
      {
         return "TablasCreadas";
      }
      #endregion
      public string GetTableName()
      {
         return "IG" + LibDefGen.ProgramInfo.ProgramInitialsStr3 + "_ParametrosMsdeManager";
      }
      /// <summary>
      /// False unless the table exists, has a row, and the flag in that first row converts to true
      /// with LibConvert.SNToBool. Later rows are ignored.
      /// </summary>
      public Boolean CanExecuteAutomaticRestructure(TelneVan.DB.QAdvDb insDb)
      {
         DataTable dtResultset;
         Boolean result = false;

         if (insDb.TableExists(GetTableName()))
         {
            dtResultset = insDb.OpenResulsetAsTable("SELECT * FROM " + GetTableName());
            if ((dtResultset != null) && (dtResultset.Rows.Count > 0) &&
            (dtResultset.Rows[0][GetFN_AutomaticRestructuring()] != null))
            {
               result = LibConvert.SNToBool(dtResultset.Rows[0][GetFN_AutomaticRestructuring()].ToString());
            }
         }
         return result;
      }


   }
}
