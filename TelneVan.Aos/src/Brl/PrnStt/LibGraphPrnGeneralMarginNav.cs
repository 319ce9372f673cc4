/*
 * The business component of the graphic margins of each machine. Insert, update and delete hand
 * on to 001's LibGraphPrnGeneralMarginNav (table GraphPrnGeneralMargin); the record of a machine
 * is read by the procedure GraphPrnGeneralMarginGET.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PrnStt;
using ReportesNav = TelneVan.Reportes.LibGraphPrnGeneralMarginNav;

namespace TelneVan.Aos.Brl.PrnStt {
   /// <summary>
   /// Same pattern as the current-printer component, for the margins of each machine. Writes go
   /// through the TelneVan.Reportes navigator, which is built here without arguments; reads go
   /// through LibPrnSttDb.
   /// </summary>
   public class LibGraphPrnGeneralMarginNav : ILibBusinessComponentWithSearch<IList<GraphPrnGeneralMargin>, IList<GraphPrnGeneralMargin>> {
      /// <summary>
      /// NombreOperador and FechaUltimaModificacion are read back, but SetValues never sets them.
      /// </summary>
      private const string Columns = "MachineName, LeftMargin, TopMargin, RightMargin, BottomMargin, NombreOperador, FechaUltimaModificacion";

      public bool CreateTable() {
         ReportesNav vNav = new ReportesNav();
         // True if the table was created or is already there; TableExists is checked only after
         // creation reports false.
         bool vResult = vNav.CreateTableIfNotExist(false) || LibDb.Db.TableExists(vNav.GetTableName());
         // The key parameter is varchar(70). LibConfigPrnStt sends the machine name with that same
         // length.
         LibPrnSttDb.CreateProcedure("GraphPrnGeneralMarginGET", "CREATE PROCEDURE GraphPrnGeneralMarginGET @MachineName varchar(70) AS BEGIN "
            + "SELECT " + Columns + " FROM " + vNav.GetTableName() + " WHERE MachineName = @MachineName END");
         return vResult;
      }

      /// <summary>
      /// One navigator per record. The first failure ends the loop, and the records before it keep
      /// their changes. An empty list is reported as success.
      /// </summary>
      public LibResponse DoAction(IList<GraphPrnGeneralMargin> refRecord, eAccionSR valAction, object valExtended = null) {
         bool vResult = true;
         string vError = string.Empty;
         foreach (GraphPrnGeneralMargin vRecord in refRecord) {
            ReportesNav vNav = new ReportesNav();
            switch (valAction) {
               case eAccionSR.Insertar:
                  vNav.ClrRecord();
                  SetValues(vNav, vRecord);
                  vResult = vNav.InsertRecord(out vError);
                  break;
               case eAccionSR.Modificar:
               case eAccionSR.Actualizar:
                  // Modificar and Actualizar both need an existing row for the machine; an update
                  // of an unknown machine fails without an error text.
                  vResult = vNav.SearchByMachineName(vRecord.MachineName, true);
                  if (vResult) {
                     SetValues(vNav, vRecord);
                     vResult = vNav.UpdateRecord(eAccionSR.Modificar, out vError);
                  }
                  break;
               case eAccionSR.Eliminar:
                  vResult = vNav.SearchByMachineName(vRecord.MachineName, true);
                  if (vResult) {
                     vNav.DeleteRecord(true);
                     // Success means the row can no longer be found after DeleteRecord.
                     vResult = !vNav.SearchByMachineName(vRecord.MachineName, false);
                  }
                  break;
            }
            // Stops at the first failed record.
            if (!vResult) {
               break;
            }
         }
         return LibPrnSttDb.Response(vResult, vError);
      }

      /// <summary>
      /// The procedure named by valProcessMessage decides which rows come back; valType is ignored.
      /// The four margins are read as decimals through LibPrnSttDb.Dec.
      /// </summary>
      public IList<GraphPrnGeneralMargin> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
         List<GraphPrnGeneralMargin> vResult = new List<GraphPrnGeneralMargin>();
         foreach (XElement vRow in LibPrnSttDb.Rows(LibPrnSttDb.ExecuteProcedure(valProcessMessage, valXmlParamsExpression))) {
            vResult.Add(new GraphPrnGeneralMargin() {
               MachineName = LibPrnSttDb.Str(vRow, "MachineName"),
               LeftMargin = LibPrnSttDb.Dec(vRow, "LeftMargin"),
               TopMargin = LibPrnSttDb.Dec(vRow, "TopMargin"),
               RightMargin = LibPrnSttDb.Dec(vRow, "RightMargin"),
               BottomMargin = LibPrnSttDb.Dec(vRow, "BottomMargin"),
               NombreOperador = LibPrnSttDb.Str(vRow, "NombreOperador"),
               FechaUltimaModificacion = LibPrnSttDb.Date(vRow, "FechaUltimaModificacion")
            });
         }
         return vResult;
      }

      /// <summary>
      /// Depends on the action alone; the records passed in are not used.
      /// </summary>
      public bool CanBeChoosen(IList<GraphPrnGeneralMargin> valRecord, eAccionSR valAction) {
         return new ReportesNav().CanBeChoosen(valAction, false);
      }

      /// <summary>
      /// Queries the table with Columns, bypassing the procedure; valModule is ignored.
      /// </summary>
      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return LibPrnSttDb.GetDataFromTable(new ReportesNav().GetTableName(), Columns, ref refXmlDocument, valXmlParamsExpression);
      }

      /// <summary>
      /// Writes the key and the four margins only. The operator and date columns are left to the
      /// navigator.
      /// </summary>
      private static void SetValues(ReportesNav refNav, GraphPrnGeneralMargin valRecord) {
         refNav.MachineName = valRecord.MachineName;
         refNav.LeftMargin = valRecord.LeftMargin;
         refNav.TopMargin = valRecord.TopMargin;
         refNav.RightMargin = valRecord.RightMargin;
         refNav.BottomMargin = valRecord.BottomMargin;
      }
   }
}
