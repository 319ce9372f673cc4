/*
 * The diagnostics ("Dr. PAS") of the online support and the audit of their runs, in the local
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PASOnLine;

namespace TelneVan.Aos.Brl.PASOnLine {
   /// <summary>
   /// Each diagnostic (keyed by ID) owns its audit rows (keyed by IDDiagnostic and Consecutivo).
   /// Those rows are written, replaced, read and deleted together with it whenever valUseDetail is
   /// true.
   /// </summary>
   public class LibDiagnosticNav : ILibBusinessMasterComponentWithSearch<IList<Diagnostic>, IList<Diagnostic>> {
      internal const string TableName = "Diagnostic";
      internal const string DetailTableName = "DiagnosticAudit";
      /// <summary>
      /// The enum columns are aliased to the AsEnum property names, so parsed rows fill those
      /// properties. The same list feeds DiagnosticGET and the module search.
      /// </summary>
      private const string Columns = "ID, Code, Description, TypeDiagnostic AS TypeDiagnosticAsEnum, ExecutionStatus AS ExecutionStatusAsEnum, DateAndTimeLastRun, "
         + "Configuration, ActionToExecute, Condition, AnyDefinition, NombreOperador, FechaUltimaModificacion";
      /// <summary>
      /// The state columns are aliased to the AsEnum names for the same reason. The audit insert
      /// lists these columns itself.
      /// </summary>
      private const string DetailColumns = "IDDiagnostic, Consecutivo, DateAndTimeOfExecution, InitialState AS InitialStateAsEnum, FinalState AS FinalStateAsEnum, "
         + "UserNameGUser, FirstAndLastNameGUser";

      /// <summary>
      /// Creates both tables and the DiagnosticGET procedure, which returns one diagnostic by ID
      /// with the aliased columns. The result checks only the master table.
      /// </summary>
      public bool CreateTable() {
         LibPASOnLineDb.CreateTable(TableName, "ID varchar(50) NOT NULL, Code varchar(50), Description varchar(255), TypeDiagnostic int, ExecutionStatus int, "
            + "DateAndTimeLastRun datetime, Configuration varchar(4000), ActionToExecute varchar(4000), Condition varchar(4000), AnyDefinition varchar(4000), "
            + "NombreOperador varchar(20), FechaUltimaModificacion datetime", "ID");
         LibPASOnLineDb.CreateTable(DetailTableName, "IDDiagnostic varchar(50) NOT NULL, Consecutivo int NOT NULL, DateAndTimeOfExecution datetime, InitialState int, "
            + "FinalState int, UserNameGUser varchar(20), FirstAndLastNameGUser varchar(60)", "IDDiagnostic, Consecutivo");
         LibPASOnLineDb.CreateProcedure("DiagnosticGET", "CREATE PROCEDURE DiagnosticGET @ID varchar(50) AS BEGIN SELECT " + Columns
            + " FROM " + Table() + " WHERE ID = @ID END");
         return LibDb.Db.TableExists(Table());
      }

      /// <summary>
      /// Insert leaves the result true whatever the database does. Modify and delete fail when no
      /// row matches the ID. Any other action fails.
      /// </summary>
      public LibResponse DoAction(IList<Diagnostic> refRecord, eAccionSR valAction, object valExtended = null, bool valUseDetail = true) {
         bool vResult = true;
         foreach (Diagnostic vRecord in refRecord) {
            switch (valAction) {
               case eAccionSR.Insertar:
                  // A missing or blank ID gets a new GUID. The GUID is written onto the record, so
                  // the caller sees the ID that was stored and the audit rows are tied to it.
                  if (LibString.IsNullOrEmpty(vRecord.ID, true)) {
                     vRecord.ID = Guid.NewGuid().ToString();
                  }
                  // The date is set on the record before Params reads it, so the stored value and
                  // the caller's copy match.
                  vRecord.FechaUltimaModificacion = LibDate.Today();
                  LibPASOnLineDb.Execute("INSERT INTO " + Table() + " (ID, Code, Description, TypeDiagnostic, ExecutionStatus, DateAndTimeLastRun, Configuration, ActionToExecute, "
                     + "Condition, AnyDefinition, NombreOperador, FechaUltimaModificacion) VALUES (@ID, @Code, @Description, @TypeDiagnostic, @ExecutionStatus, @DateAndTimeLastRun, "
                     + "@Configuration, @ActionToExecute, @Condition, @AnyDefinition, @NombreOperador, @FechaUltimaModificacion)", Params(vRecord));
                  // Audit rows are written only after the diagnostic itself, and only when
                  // valUseDetail is true.
                  if (valUseDetail) {
                     InsertDetail(vRecord);
                  }
                  break;
               case eAccionSR.Modificar:
                  // Modifying also restamps today's date on the record before the update.
                  vRecord.FechaUltimaModificacion = LibDate.Today();
                  vResult = LibPASOnLineDb.Execute("UPDATE " + Table() + " SET Code = @Code, Description = @Description, TypeDiagnostic = @TypeDiagnostic, "
                     + "ExecutionStatus = @ExecutionStatus, DateAndTimeLastRun = @DateAndTimeLastRun, Configuration = @Configuration, ActionToExecute = @ActionToExecute, "
                     + "Condition = @Condition, AnyDefinition = @AnyDefinition, NombreOperador = @NombreOperador, FechaUltimaModificacion = @FechaUltimaModificacion "
                     + "WHERE ID = @ID", Params(vRecord)) > 0;
                  // Audit rows are replaced only when the update matched a row. All old rows are
                  // removed and the record's current list is written again, renumbered from 1.
                  if (vResult && valUseDetail) {
                     DeleteDetail(vRecord.ID);
                     InsertDetail(vRecord);
                  }
                  break;
               case eAccionSR.Eliminar:
                  // The audit rows go first, even when no diagnostic matches. The row count of the
                  // master delete alone decides the result.
                  DeleteDetail(vRecord.ID);
                  vResult = LibPASOnLineDb.Execute("DELETE FROM " + Table() + " WHERE ID = @ID", LibPASOnLineDb.Param("ID", vRecord.ID)) > 0;
                  break;
               default:
                  vResult = false;
                  break;
            }
            // The first failing record stops the loop. Earlier records stay written, because
            // nothing here undoes them.
            if (!vResult) {
               break;
            }
         }
         return LibPASOnLineDb.Response(vResult);
      }

      /// <summary>
      /// The procedure is the one named by the process message. With detail on, each diagnostic
      /// then gets its audit rows in Consecutivo order, using one query per diagnostic.
      /// </summary>
      public IList<Diagnostic> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression, bool valUseDetail = true) {
         List<Diagnostic> vResult = LibPASOnLineDb.ExecuteProcedure(valProcessMessage, valXmlParamsExpression).ParseToList<Diagnostic>();
         if (valUseDetail) {
            foreach (Diagnostic vItem in vResult) {
               vItem.DetailDiagnosticAudit = new ObservableCollection<DiagnosticAudit>(
                  LibPASOnLineDb.Select("SELECT " + DetailColumns + " FROM " + DetailTable() + " WHERE IDDiagnostic = @ID ORDER BY Consecutivo",
                     LibPASOnLineDb.Param("ID", vItem.ID)).ParseToList<DiagnosticAudit>());
            }
         }
         return vResult;
      }

      public bool CanBeChoosen(IList<Diagnostic> valRecord, eAccionSR valAction) {
         return true;
      }

      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         // The Usuario module lists the program's users from LibPASOnLineDb. Any other module gets
         // the diagnostics with the aliased columns.
         if (valModule == "Usuario") {
            return LibPASOnLineDb.GetUsers(ref refXmlDocument, valXmlParamsExpression);
         }
         return LibPASOnLineDb.GetDataFromTable(Table(), Columns, ref refXmlDocument, valXmlParamsExpression);
      }

      /// <summary>
      /// Numbers the audit items 1, 2, 3 in list order, whatever numbers they held. Each item gets
      /// the diagnostic's ID and number written onto it before its insert. For example, three items
      /// holding 5, 9 and 9 are stored, and left on the record, as 1, 2 and 3.
      /// </summary>
      private static void InsertDetail(Diagnostic valRecord) {
         int vConsecutivo = 0;
         foreach (DiagnosticAudit vItem in valRecord.DetailDiagnosticAudit) {
            vItem.IDDiagnostic = valRecord.ID;
            vItem.Consecutivo = ++vConsecutivo;
            LibPASOnLineDb.Execute("INSERT INTO " + DetailTable() + " (IDDiagnostic, Consecutivo, DateAndTimeOfExecution, InitialState, FinalState, UserNameGUser, FirstAndLastNameGUser) "
               + "VALUES (@IDDiagnostic, @Consecutivo, @DateAndTimeOfExecution, @InitialState, @FinalState, @UserNameGUser, @FirstAndLastNameGUser)",
               LibPASOnLineDb.Param("IDDiagnostic", vItem.IDDiagnostic), LibPASOnLineDb.Param("Consecutivo", vItem.Consecutivo),
               LibPASOnLineDb.Param("DateAndTimeOfExecution", vItem.DateAndTimeOfExecution), LibPASOnLineDb.Param("InitialState", (int)vItem.InitialStateAsEnum),
               LibPASOnLineDb.Param("FinalState", (int)vItem.FinalStateAsEnum), LibPASOnLineDb.Param("UserNameGUser", vItem.UserNameGUser),
               LibPASOnLineDb.Param("FirstAndLastNameGUser", vItem.FirstAndLastNameGUser));
         }
      }

      /// <summary>
      /// Removes every audit row of the diagnostic. Matching no row is not an error.
      /// </summary>
      private static void DeleteDetail(string valId) {
         LibPASOnLineDb.Execute("DELETE FROM " + DetailTable() + " WHERE IDDiagnostic = @ID", LibPASOnLineDb.Param("ID", valId));
      }

      private static string Table() {
         return LibPASOnLineDb.TableName(TableName);
      }

      /// <summary>
      /// Returns the full local name of the audit table, built the same way as the master table
      /// name.
      /// </summary>
      private static string DetailTable() {
         return LibPASOnLineDb.TableName(DetailTableName);
      }

      /// <summary>
      /// The parameter names match the placeholders of both the insert and the update. The two
      /// enums are sent as their int values.
      /// </summary>
      private static System.Data.SqlClient.SqlParameter[] Params(Diagnostic valRecord) {
         return new[] {
            LibPASOnLineDb.Param("ID", valRecord.ID),
            LibPASOnLineDb.Param("Code", valRecord.Code),
            LibPASOnLineDb.Param("Description", valRecord.Description),
            LibPASOnLineDb.Param("TypeDiagnostic", (int)valRecord.TypeDiagnosticAsEnum),
            LibPASOnLineDb.Param("ExecutionStatus", (int)valRecord.ExecutionStatusAsEnum),
            LibPASOnLineDb.Param("DateAndTimeLastRun", valRecord.DateAndTimeLastRun),
            LibPASOnLineDb.Param("Configuration", valRecord.Configuration),
            LibPASOnLineDb.Param("ActionToExecute", valRecord.ActionToExecute),
            LibPASOnLineDb.Param("Condition", valRecord.Condition),
            LibPASOnLineDb.Param("AnyDefinition", valRecord.AnyDefinition),
            LibPASOnLineDb.Param("NombreOperador", valRecord.NombreOperador),
            LibPASOnLineDb.Param("FechaUltimaModificacion", valRecord.FechaUltimaModificacion)
         };
      }
   }
}
