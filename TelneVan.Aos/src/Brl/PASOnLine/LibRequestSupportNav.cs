/*
 * The support requests of the online support. Sending a request (insert) posts it, with its
 * attached files, to the service; once the service has taken it, the request and its files are
 * kept in the local tables with the ticket number the service gave. The service check asks the
 * service whether it takes requests now.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PASOnLine;

namespace TelneVan.Aos.Brl.PASOnLine {
   /// <summary>
   /// Handles support requests, each a master row with attached-file detail rows. On insert, Send
   /// fills in the user and time and builds an XML body with contact data and base-64 files, then
   /// posts it. Only when the service answers with success is the TicketNumber taken from the
   /// answer and a local Consecutivo of MAX + 1 assigned. The request row is then inserted, and
   /// InsertDetail writes the files numbered from 1. A delete removes the files before the request.
   /// GetData runs the named procedure and, when valUseDetail is set, loads each request's files
   /// with a direct select. ServiceAvailable is a plain GET on the service's status path.
   /// </summary>
   public class LibRequestSupportNav : IRequestSupportPdn, ILibBusinessMasterComponentWithSearch<IList<RequestSupport>, IList<RequestSupport>> {
      internal const string TableName = "RequestSupport";
      internal const string DetailTableName = "RequestSupportAttachedFile";
      private const string Columns = "Consecutivo, RequestDateAndTime, UserName, Subject, Description, ErrorInfo, TicketNumber";
      private const string DetailColumns = "ConsecutivoRequestSupport, Consecutivo, Nombre, DataType AS DataTypeAsEnum, Data";

      public bool CreateTable() {
         // The request table is keyed by Consecutivo. The file table uses a composite key of
         // request number plus file number, so file numbers only need to be unique within one
         // request.
         LibPASOnLineDb.CreateTable(TableName, "Consecutivo int NOT NULL, RequestDateAndTime datetime, UserName varchar(20), Subject varchar(100), "
            + "Description varchar(4000), ErrorInfo varchar(4000), TicketNumber varchar(20)", "Consecutivo");
         LibPASOnLineDb.CreateTable(DetailTableName, "ConsecutivoRequestSupport int NOT NULL, Consecutivo int NOT NULL, Nombre varchar(255), DataType int, "
            + "Data varbinary(max)", "ConsecutivoRequestSupport, Consecutivo");
         // @Consecutivo has no default, so every call to this procedure must pass it.
         LibPASOnLineDb.CreateProcedure("RequestSupportGET", "CREATE PROCEDURE RequestSupportGET @Consecutivo int AS BEGIN SELECT " + Columns
            + " FROM " + Table() + " WHERE Consecutivo = @Consecutivo END");
         return LibDb.Db.TableExists(Table());
      }

      public LibResponse ServiceAvailable() {
         // Success comes from the answer's Success attribute. A network or HTTP failure surfaces
         // as an exception from GetResponse, not as a false result.
         return LibPASOnLineService.Get("status");
      }

      /// <summary>
      /// valUseDetail is not read here: an insert always stores the files, and a delete always
      /// removes them.
      /// </summary>
      public LibResponse DoAction(IList<RequestSupport> refRecord, eAccionSR valAction, object valExtended = null, bool valUseDetail = true) {
         bool vResult = true;
         foreach (RequestSupport vRecord in refRecord) {
            switch (valAction) {
               case eAccionSR.Insertar:
                  // The service is called before anything is written. If it refuses, its answer,
                  // including its messages, is returned at once. Requests earlier in the list that
                  // were already stored are kept.
                  LibResponse vResponse = Send(vRecord);
                  if (!vResponse.Success) {
                     return vResponse;
                  }
                  vRecord.TicketNumber = vResponse.Info.DocumentElement.GetAttribute("Ticket");
                  // The number is assigned after the post, so the service never sees it. For
                  // example, if MAX is 7, this request becomes 8.
                  vRecord.Consecutivo = LibPASOnLineDb.NextConsecutivo(Table(), "Consecutivo", string.Empty);
                  LibPASOnLineDb.Execute("INSERT INTO " + Table() + " (" + Columns + ") VALUES (@Consecutivo, @RequestDateAndTime, @UserName, @Subject, @Description, @ErrorInfo, @TicketNumber)", Params(vRecord));
                  // The files are written after the request row so that they can carry its new
                  // Consecutivo.
                  InsertDetail(vRecord);
                  break;
               case eAccionSR.Eliminar:
                  // Files are deleted first so that no file rows are left pointing at a removed
                  // request.
                  LibPASOnLineDb.Execute("DELETE FROM " + DetailTable() + " WHERE ConsecutivoRequestSupport = @Consecutivo", LibPASOnLineDb.Param("Consecutivo", vRecord.Consecutivo));
                  // Only the request delete decides the result. A missing request affects 0 rows,
                  // which ends the loop with failure.
                  vResult = LibPASOnLineDb.Execute("DELETE FROM " + Table() + " WHERE Consecutivo = @Consecutivo", LibPASOnLineDb.Param("Consecutivo", vRecord.Consecutivo)) > 0;
                  break;
               default:
                  // Requests cannot be modified: updates and any other action return false.
                  vResult = false;
                  break;
            }
            if (!vResult) {
               break;
            }
         }
         return LibPASOnLineDb.Response(vResult);
      }

      public IList<RequestSupport> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression, bool valUseDetail = true) {
         List<RequestSupport> vResult = LibPASOnLineDb.ExecuteProcedure(valProcessMessage, valXmlParamsExpression).ParseToList<RequestSupport>();
         if (valUseDetail) {
            foreach (RequestSupport vItem in vResult) {
               // This runs one select per request, ordered by file number. DataType is aliased to
               // DataTypeAsEnum so the row element matches that property name.
               vItem.DetailRequestSupportAttachedFile = new ObservableCollection<RequestSupportAttachedFile>(
                  LibPASOnLineDb.Select("SELECT " + DetailColumns + " FROM " + DetailTable() + " WHERE ConsecutivoRequestSupport = @Consecutivo ORDER BY Consecutivo",
                     LibPASOnLineDb.Param("Consecutivo", vItem.Consecutivo)).ParseToList<RequestSupportAttachedFile>());
            }
         }
         return vResult;
      }

      public bool CanBeChoosen(IList<RequestSupport> valRecord, eAccionSR valAction) {
         return true;
      }

      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return LibPASOnLineDb.GetDataFromTable(Table(), Columns, ref refXmlDocument, valXmlParamsExpression);
      }

      /// <summary>
      /// Posts the request to the service: who asks (user, and his contact data when he gave
      /// them), the text, the error and each file as base-64 text.
      /// </summary>
      private static LibResponse Send(RequestSupport refRecord) {
         if (LibString.IsNullOrEmpty(refRecord.UserName, true)) {
            // A blank user is replaced by the login of the current thread's CustomIdentity. If
            // there is no such identity, the user is left empty.
            CustomIdentity vIdentity = Thread.CurrentPrincipal == null ? null : Thread.CurrentPrincipal.Identity as CustomIdentity;
            refRecord.UserName = vIdentity == null ? string.Empty : vIdentity.Login;
         }
         // The time is set before posting, so the service and the local row get the same value.
         refRecord.RequestDateAndTime = DateTime.Now;
         XElement vBody = new XElement("RequestSupport",
            new XAttribute("UserName", refRecord.UserName ?? string.Empty),
            new XAttribute("RequestDateAndTime", LibPASOnLineService.Text(refRecord.RequestDateAndTime)),
            new XElement("Subject", refRecord.Subject ?? string.Empty),
            new XElement("Description", refRecord.Description ?? string.Empty),
            new XElement("ErrorInfo", refRecord.ErrorInfo ?? string.Empty));
         // Contact data is looked up by the final user name, and the ContactInformation element is
         // added only when a record is found.
         ContactInformation vContact = new LibContactInformationNav().GetContactInformationByUserName(refRecord.UserName);
         if (vContact != null) {
            vBody.Add(new XElement("ContactInformation",
               new XAttribute("FirstAndLastName", vContact.FirstAndLastName ?? string.Empty),
               new XAttribute("Phone", vContact.Phone ?? string.Empty),
               new XAttribute("Email", vContact.Email ?? string.Empty),
               new XAttribute("IDFiscal", vContact.IDFiscal ?? string.Empty)));
         }
         // AttachedFiles is always sent, even when it is empty.
         XElement vFiles = new XElement("AttachedFiles");
         foreach (RequestSupportAttachedFile vFile in refRecord.DetailRequestSupportAttachedFile) {
            // Each file's bytes become the element's base-64 text. Null data gives an empty
            // element.
            vFiles.Add(new XElement("AttachedFile",
               new XAttribute("Nombre", vFile.Nombre ?? string.Empty),
               new XAttribute("DataType", vFile.DataTypeAsEnum.ToString()),
               vFile.Data == null ? string.Empty : Convert.ToBase64String(vFile.Data)));
         }
         vBody.Add(vFiles);
         return LibPASOnLineService.Post("requestsupport", vBody);
      }

      /// <summary>
      /// Files are numbered 1..n in list order, and any existing numbers are overwritten. For
      /// example, three files of request 8 are stored as (8,1), (8,2) and (8,3). The new numbers
      /// are also written back onto the objects.
      /// </summary>
      private static void InsertDetail(RequestSupport valRecord) {
         int vConsecutivo = 0;
         foreach (RequestSupportAttachedFile vFile in valRecord.DetailRequestSupportAttachedFile) {
            vFile.ConsecutivoRequestSupport = valRecord.Consecutivo;
            vFile.Consecutivo = ++vConsecutivo;
            // The enum is stored as its integer value in the DataType column.
            LibPASOnLineDb.Execute("INSERT INTO " + DetailTable() + " (ConsecutivoRequestSupport, Consecutivo, Nombre, DataType, Data) VALUES (@ConsecutivoRequestSupport, @Consecutivo, @Nombre, @DataType, @Data)",
               LibPASOnLineDb.Param("ConsecutivoRequestSupport", vFile.ConsecutivoRequestSupport), LibPASOnLineDb.Param("Consecutivo", vFile.Consecutivo),
               LibPASOnLineDb.Param("Nombre", vFile.Nombre), LibPASOnLineDb.Param("DataType", (int)vFile.DataTypeAsEnum), LibPASOnLineDb.Param("Data", vFile.Data));
         }
      }

      private static string Table() {
         return LibPASOnLineDb.TableName(TableName);
      }

      private static string DetailTable() {
         return LibPASOnLineDb.TableName(DetailTableName);
      }

      /// <summary>
      /// Null text fields are stored as empty strings through the string overload of Param.
      /// </summary>
      private static System.Data.SqlClient.SqlParameter[] Params(RequestSupport valRecord) {
         return new[] {
            LibPASOnLineDb.Param("Consecutivo", valRecord.Consecutivo),
            LibPASOnLineDb.Param("RequestDateAndTime", valRecord.RequestDateAndTime),
            LibPASOnLineDb.Param("UserName", valRecord.UserName),
            LibPASOnLineDb.Param("Subject", valRecord.Subject),
            LibPASOnLineDb.Param("Description", valRecord.Description),
            LibPASOnLineDb.Param("ErrorInfo", valRecord.ErrorInfo),
            LibPASOnLineDb.Param("TicketNumber", valRecord.TicketNumber)
         };
      }
   }
}
