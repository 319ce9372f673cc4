/*
 * The one record (ID 1) that says when, and from which machine, the notifications were last
 * fetched from the service.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PASOnLine;

namespace TelneVan.Aos.Brl.PASOnLine {
   public class LibNotificationSynchManagementNav : INotificationSynchManagementPdn, ILibBusinessComponentWithSearch<IList<NotificationSynchManagement>, IList<NotificationSynchManagement>> {
      internal const string TableName = "NotificationSynchManagement";
      private const string Columns = "ID, SynchDateAndTime, MachineName";

      public bool CreateTable() {
         // Both the table and the procedure are created only when missing, so changing these
         // column lists does not alter a table or procedure that already exists.
         LibPASOnLineDb.CreateTable(TableName, "ID int NOT NULL, SynchDateAndTime datetime, MachineName varchar(70)", "ID");
         // The prefixed table name is fixed into the procedure text when it is created. Because
         // @ID defaults to 1, running the procedure with no parameters returns the single record.
         LibPASOnLineDb.CreateProcedure("NotificationSynchManagementGET", "CREATE PROCEDURE NotificationSynchManagementGET @ID int = 1 AS BEGIN SELECT " + Columns
            + " FROM " + Table() + " WHERE ID = @ID END");
         return LibDb.Db.TableExists(Table());
      }

      /// <summary>
      /// Records are handled in list order and the loop stops at the first one that affects no
      /// rows. Each statement commits on its own connection, so rows written before a failure stay.
      /// An empty list returns success.
      /// </summary>
      public LibResponse DoAction(IList<NotificationSynchManagement> refRecord, eAccionSR valAction, object valExtended = null) {
         bool vResult = true;
         foreach (NotificationSynchManagement vRecord in refRecord) {
            switch (valAction) {
               case eAccionSR.Insertar:
                  // Inserting an ID that already exists breaks the primary key, and Execute then
                  // throws instead of returning false.
                  vResult = LibPASOnLineDb.Execute("INSERT INTO " + Table() + " (" + Columns + ") VALUES (@ID, @SynchDateAndTime, @MachineName)", Params(vRecord)) > 0;
                  break;
               case eAccionSR.Modificar:
                  // Updating an ID that has no row affects 0 rows, which sets the result to false.
                  vResult = LibPASOnLineDb.Execute("UPDATE " + Table() + " SET SynchDateAndTime = @SynchDateAndTime, MachineName = @MachineName WHERE ID = @ID", Params(vRecord)) > 0;
                  break;
               case eAccionSR.Eliminar:
                  vResult = LibPASOnLineDb.Execute("DELETE FROM " + Table() + " WHERE ID = @ID", LibPASOnLineDb.Param("ID", vRecord.ID)) > 0;
                  break;
               default:
                  // Any action other than insert, update or delete fails the whole call.
                  vResult = false;
                  break;
            }
            if (!vResult) {
               break;
            }
         }
         return LibPASOnLineDb.Response(vResult);
      }

      public IList<NotificationSynchManagement> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
         // valProcessMessage is the name of the procedure to run, and valType is not used.
         return LibPASOnLineDb.ExecuteProcedure(valProcessMessage, valXmlParamsExpression).ParseToList<NotificationSynchManagement>();
      }

      public bool CanBeChoosen(IList<NotificationSynchManagement> valRecord, eAccionSR valAction) {
         return true;
      }

      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return LibPASOnLineDb.GetDataFromTable(Table(), Columns, ref refXmlDocument, valXmlParamsExpression);
      }

      /// <summary>
      /// The record as it is before the first fetch: never synchronized, this machine.
      /// </summary>
      public bool InsertDefaultRecord() {
         // If row 1 already exists, this insert throws on the primary key instead of returning
         // false.
         List<NotificationSynchManagement> vList = new List<NotificationSynchManagement>() {
            new NotificationSynchManagement() { ID = 1, SynchDateAndTime = new DateTime(1900, 1, 1), MachineName = Environment.MachineName }
         };
         return DoAction(vList, eAccionSR.Insertar).Success;
      }

      private static string Table() {
         return LibPASOnLineDb.TableName(TableName);
      }

      /// <summary>
      /// SynchDateAndTime goes through the DateTime overload, which stores dates below the SQL
      /// datetime range as NULL.
      /// </summary>
      private static System.Data.SqlClient.SqlParameter[] Params(NotificationSynchManagement valRecord) {
         return new[] {
            LibPASOnLineDb.Param("ID", valRecord.ID),
            LibPASOnLineDb.Param("SynchDateAndTime", valRecord.SynchDateAndTime),
            LibPASOnLineDb.Param("MachineName", valRecord.MachineName)
         };
      }
   }
}
