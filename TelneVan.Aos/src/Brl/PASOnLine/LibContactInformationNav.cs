/*
 * The contact data of each user for the online support. Saving the data registers it with the
 * service first; the local row keeps what was registered.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PASOnLine;

namespace TelneVan.Aos.Brl.PASOnLine {
   /// <summary>
   /// Rows are keyed by UserName. Each save goes to the service before the local table, so a local
   /// row holds only data the service accepted.
   /// </summary>
   public class LibContactInformationNav : IContactInformationPdn, ILibBusinessComponentWithSearch<IList<ContactInformation>, IList<ContactInformation>> {
      internal const string TableName = "ContactInformation";
      /// <summary>
      /// This is the select list and also the column order of the insert, whose values follow the
      /// same order.
      /// </summary>
      private const string Columns = "UserName, FirstAndLastName, Phone, Email, IDFiscal";

      /// <summary>
      /// Creates the table with UserName as its key, then reports whether the table exists.
      /// </summary>
      public bool CreateTable() {
         LibPASOnLineDb.CreateTable(TableName, "UserName varchar(20) NOT NULL, FirstAndLastName varchar(60), Phone varchar(40), Email varchar(100), IDFiscal varchar(20)", "UserName");
         return LibDb.Db.TableExists(Table());
      }

      /// <summary>
      /// Insert and modify act the same way: the record is posted, and then a row is inserted or
      /// updated depending on whether the user already has one. Either action therefore works as an
      /// upsert, and the success of the local write is not checked.
      /// </summary>
      public LibResponse DoAction(IList<ContactInformation> refRecord, eAccionSR valAction, object valExtended = null) {
         bool vResult = true;
         foreach (ContactInformation vRecord in refRecord) {
            switch (valAction) {
               case eAccionSR.Insertar:
               case eAccionSR.Modificar:
                  LibResponse vResponse = LibPASOnLineService.Post("contactinformation", new XElement("ContactInformation",
                     new XAttribute("UserName", vRecord.UserName ?? string.Empty),
                     new XAttribute("FirstAndLastName", vRecord.FirstAndLastName ?? string.Empty),
                     new XAttribute("Phone", vRecord.Phone ?? string.Empty),
                     new XAttribute("Email", vRecord.Email ?? string.Empty),
                     new XAttribute("IDFiscal", vRecord.IDFiscal ?? string.Empty)));
                  // A rejected post returns the service's own response at once. Records earlier in
                  // the list stay registered and stored.
                  if (!vResponse.Success) {
                     return vResponse;
                  }
                  if (GetContactInformationByUserName(vRecord.UserName) == null) {
                     LibPASOnLineDb.Execute("INSERT INTO " + Table() + " (" + Columns + ") VALUES (@UserName, @FirstAndLastName, @Phone, @Email, @IDFiscal)", Params(vRecord));
                  } else {
                     LibPASOnLineDb.Execute("UPDATE " + Table() + " SET FirstAndLastName = @FirstAndLastName, Phone = @Phone, Email = @Email, IDFiscal = @IDFiscal WHERE UserName = @UserName", Params(vRecord));
                  }
                  break;
               case eAccionSR.Eliminar:
                  // A delete that matches no row counts as a failure.
                  vResult = LibPASOnLineDb.Execute("DELETE FROM " + Table() + " WHERE UserName = @UserName", LibPASOnLineDb.Param("UserName", vRecord.UserName)) > 0;
                  break;
               default:
                  vResult = false;
                  break;
            }
            // The first failure stops the loop, and its result becomes the response.
            if (!vResult) {
               break;
            }
         }
         return LibPASOnLineDb.Response(vResult);
      }

      /// <summary>
      /// Runs the stored procedure named by the process message with the given parameters, and
      /// parses each row it returns into a record.
      /// </summary>
      public IList<ContactInformation> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
         return LibPASOnLineDb.ExecuteProcedure(valProcessMessage, valXmlParamsExpression).ParseToList<ContactInformation>();
      }

      public bool CanBeChoosen(IList<ContactInformation> valRecord, eAccionSR valAction) {
         return true;
      }

      /// <summary>
      /// Every module gets the rows of this table, narrowed by the given parameters.
      /// </summary>
      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return LibPASOnLineDb.GetDataFromTable(Table(), Columns, ref refXmlDocument, valXmlParamsExpression);
      }

      /// <summary>
      /// Returns null when the user has no row, which is how DoAction tells an insert from an
      /// update.
      /// </summary>
      public ContactInformation GetContactInformationByUserName(string valUserName) {
         return LibPASOnLineDb.Select("SELECT " + Columns + " FROM " + Table() + " WHERE UserName = @UserName", LibPASOnLineDb.Param("UserName", valUserName))
            .ParseToList<ContactInformation>().FirstOrDefault();
      }

      /// <summary>
      /// Returns the full local name that LibPASOnLineDb builds from the short table name.
      /// </summary>
      private static string Table() {
         return LibPASOnLineDb.TableName(TableName);
      }

      /// <summary>
      /// The parameter names match the placeholders of both the insert and the update.
      /// </summary>
      private static System.Data.SqlClient.SqlParameter[] Params(ContactInformation valRecord) {
         return new[] {
            LibPASOnLineDb.Param("UserName", valRecord.UserName),
            LibPASOnLineDb.Param("FirstAndLastName", valRecord.FirstAndLastName),
            LibPASOnLineDb.Param("Phone", valRecord.Phone),
            LibPASOnLineDb.Param("Email", valRecord.Email),
            LibPASOnLineDb.Param("IDFiscal", valRecord.IDFiscal)
         };
      }
   }
}
