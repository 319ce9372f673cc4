/*
 * The notifications of the online support: the local table with the users who read each one, the
 * fetch from the service (throttled by the synchronization record), the unread ones of a user,
 * the marks of shown and read (a read-required notification also sends its receipt, with the name
 * and phone of who confirmed it, to the service), and the notifications the program raises
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PASOnLine;

namespace TelneVan.Aos.Brl.PASOnLine {
   /// <summary>
   /// A Notification row is keyed by ID, and its NotificationDetReadByUser rows list the users who
   /// read it. A notification whose user is empty or null is for every user. A user's read row is
   /// what removes the notification from his unread list.
   /// </summary>
   public class LibNotificationNav : INotificationPdn, ILibBusinessMasterComponentWithSearch<IList<Notification>, IList<Notification>> {
      internal const string TableName = "Notification";
      internal const string DetailTableName = "NotificationDetReadByUser";
      /// <summary>
      /// ReceiptSent and NotificationType are aliased to their AsBool and AsEnum property names, so
      /// parsed rows fill those properties.
      /// </summary>
      private const string Columns = "ID, SynchDateAndTime, SentDateAndTime, NotificationType AS NotificationTypeAsEnum, UserNameGUserForUser, "
         + "FirstAndLastNameGUserForUser, ReceiptSent AS ReceiptSentAsBool, NotificationMessage, SettingsToDisplay, ExpirationDateBalloonNotification";
      /// <summary>
      /// InsertDetailRow also uses this list as its insert column list, so its order must match the
      /// values there.
      /// </summary>
      private const string DetailColumns = "IDNotification, Consecutivo, UserNameGUser, FirstAndLastNameGUser";

      /// <summary>
      /// Creates both tables and the NotificationGET procedure, which returns one notification by
      /// ID. The result checks only the master table.
      /// </summary>
      public bool CreateTable() {
         LibPASOnLineDb.CreateTable(TableName, "ID varchar(50) NOT NULL, SynchDateAndTime datetime, SentDateAndTime datetime, NotificationType int, "
            + "UserNameGUserForUser varchar(20), FirstAndLastNameGUserForUser varchar(60), ReceiptSent char(1), NotificationMessage varchar(4000), "
            + "SettingsToDisplay varchar(500), ExpirationDateBalloonNotification datetime", "ID");
         LibPASOnLineDb.CreateTable(DetailTableName, "IDNotification varchar(50) NOT NULL, Consecutivo int NOT NULL, UserNameGUser varchar(20), "
            + "FirstAndLastNameGUser varchar(60)", "IDNotification, Consecutivo");
         LibPASOnLineDb.CreateProcedure("NotificationGET", "CREATE PROCEDURE NotificationGET @ID varchar(50) AS BEGIN SELECT " + Columns
            + " FROM " + Table() + " WHERE ID = @ID END");
         return LibDb.Db.TableExists(Table());
      }

      #region ILibBusinessMasterComponentWithSearch
      /// <summary>
      /// Insert does not check how many rows it wrote, so it leaves the result true. Modify fails
      /// when no row matches the ID. Delete fails the same way, but only after the read rows are
      /// already gone.
      /// </summary>
      public LibResponse DoAction(IList<Notification> refRecord, eAccionSR valAction, object valExtended = null, bool valUseDetail = true) {
         bool vResult = true;
         foreach (Notification vRecord in refRecord) {
            switch (valAction) {
               case eAccionSR.Insertar:
                  // A missing or blank ID gets a new GUID. The GUID is written onto the record, so
                  // its read rows and the caller both get the stored ID.
                  if (LibString.IsNullOrEmpty(vRecord.ID, true)) {
                     vRecord.ID = Guid.NewGuid().ToString();
                  }
                  // Insert writes the master row only; the read rows follow separately.
                  Insert(vRecord);
                  if (valUseDetail) {
                     InsertDetail(vRecord);
                  }
                  break;
               case eAccionSR.Modificar:
                  // The update rewrites every master column from the record, so fields the caller
                  // left empty are stored empty.
                  vResult = LibPASOnLineDb.Execute("UPDATE " + Table() + " SET SynchDateAndTime = @SynchDateAndTime, SentDateAndTime = @SentDateAndTime, "
                     + "NotificationType = @NotificationType, UserNameGUserForUser = @UserNameGUserForUser, FirstAndLastNameGUserForUser = @FirstAndLastNameGUserForUser, "
                     + "ReceiptSent = @ReceiptSent, NotificationMessage = @NotificationMessage, SettingsToDisplay = @SettingsToDisplay, "
                     + "ExpirationDateBalloonNotification = @ExpirationDateBalloonNotification WHERE ID = @ID", Params(vRecord)) > 0;
                  // Read rows are replaced only when the update matched a row: all old rows go and
                  // the record's list is written, renumbered from 1.
                  if (vResult && valUseDetail) {
                     DeleteDetail(vRecord.ID);
                     InsertDetail(vRecord);
                  }
                  break;
               case eAccionSR.Eliminar:
                  // The read rows go first, even when no notification matches. The row count of
                  // the master delete alone decides the result.
                  DeleteDetail(vRecord.ID);
                  vResult = LibPASOnLineDb.Execute("DELETE FROM " + Table() + " WHERE ID = @ID", LibPASOnLineDb.Param("ID", vRecord.ID)) > 0;
                  break;
               default:
                  vResult = false;
                  break;
            }
            // The first failing record stops the loop. Earlier records stay written.
            if (!vResult) {
               break;
            }
         }
         return LibPASOnLineDb.Response(vResult);
      }

      public IList<Notification> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression, bool valUseDetail = true) {
         // Runs the procedure named by the process message. With detail on, each notification gets
         // its readers loaded one query at a time.
         List<Notification> vResult = LibPASOnLineDb.ExecuteProcedure(valProcessMessage, valXmlParamsExpression).ParseToList<Notification>();
         if (valUseDetail) {
            foreach (Notification vItem in vResult) {
               LoadDetail(vItem);
            }
         }
         return vResult;
      }

      public bool CanBeChoosen(IList<Notification> valRecord, eAccionSR valAction) {
         return true;
      }

      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         // The Usuario module lists the program's users. Any other module gets the notifications
         // with the aliased columns.
         if (valModule == "Usuario") {
            return LibPASOnLineDb.GetUsers(ref refXmlDocument, valXmlParamsExpression);
         }
         return LibPASOnLineDb.GetDataFromTable(Table(), Columns, ref refXmlDocument, valXmlParamsExpression);
      }
      #endregion

      #region INotificationPdn
      /// <summary>
      /// The notifications of the type for the user (or for every user) that the user has not
      /// read; a balloon past its expiration date is left out. Oldest first.
      /// </summary>
      public List<Notification> SearchUnReadByGUserForUser(string valUserName, eNotificationType valNotificationType) {
         // A row qualifies when it has the type, is for this user or for everyone (empty or null
         // user), and has no read row by this user. The NOT EXISTS subquery binds ID to the outer
         // notification.
         XmlDocument vDoc = LibPASOnLineDb.Select("SELECT " + Columns + " FROM " + Table() + " WHERE NotificationType = @NotificationType"
            + " AND (UserNameGUserForUser = @UserName OR UserNameGUserForUser = '' OR UserNameGUserForUser IS NULL)"
            + " AND NOT EXISTS (SELECT IDNotification FROM " + DetailTable() + " WHERE IDNotification = ID AND UserNameGUser = @UserName)"
            + " ORDER BY SentDateAndTime",
            LibPASOnLineDb.Param("NotificationType", (int)valNotificationType), LibPASOnLineDb.Param("UserName", valUserName));
         // Today is read once, so every row is compared with the same day.
         DateTime vToday = LibDate.Today();
         // Only balloons are filtered. MinValue means no expiration and keeps the row. Only the
         // date parts are compared, so a balloon expiring today still shows and one that expired
         // yesterday does not.
         return vDoc.ParseToList<Notification>()
            .Where(p => valNotificationType != eNotificationType.Balloon || p.ExpirationDateBalloonNotification == DateTime.MinValue || p.ExpirationDateBalloonNotification.Date >= vToday.Date)
            .ToList();
      }

      /// <summary>
      /// Fetches from the service the notifications for the user and stores the new ones. At
      /// start-up it runs only when the last fetch (from any machine) is at least the frequency
      /// old; the record then keeps this fetch's time and machine.
      /// </summary>
      public LibResponse SynchronizeInfo(bool valOnAppStartUp, string valUserName, eNotificacionFrequencySynchronization valFrequency) {
         LibNotificationSynchManagementNav vSynchNav = new LibNotificationSynchManagementNav();
         // The synchronization record is read through NotificationSynchManagementGET. When it is
         // missing, a default record is inserted and read again.
         NotificationSynchManagement vSynch = vSynchNav.GetData(eProcessMessageType.SpName, "NotificationSynchManagementGET", null).FirstOrDefault();
         // If inserting the default record fails, vSynch stays null. The fetch then runs with no
         // throttle and leaves no record behind.
         if (vSynch == null && vSynchNav.InsertDefaultRecord()) {
            vSynch = vSynchNav.GetData(eProcessMessageType.SpName, "NotificationSynchManagementGET", null).FirstOrDefault();
         }
         DateTime vNow = DateTime.Now;
         // Only start-up calls are throttled, and the threshold is one hour. For example, a last
         // fetch 40 minutes ago gives 0.67 hours, so the call returns success without contacting
         // the service. Calls that are not at start-up always fetch.
         if (valOnAppStartUp && vSynch != null && (vNow - vSynch.SynchDateAndTime).TotalHours < 1) {
            return new LibResponse() { Success = true };
         }
         // The user name is escaped for the query string, and a null name is sent as empty.
         LibResponse vResult = LibPASOnLineService.Get("notifications?user=" + Uri.EscapeDataString(valUserName ?? string.Empty));
         if (vResult.Success) {
            // The response XML is parsed again with LINQ to XML, and every Notification element at
            // any depth is read.
            foreach (XElement vItem in XDocument.Parse(vResult.Info.OuterXml).Descendants("Notification")) {
               string vId = (string)vItem.Attribute("ID");
               // Elements without an ID, or with an ID already stored, are skipped. Repeated
               // fetches therefore add only new notifications and never overwrite local ones,
               // including their receipt marks.
               if (LibString.IsNullOrEmpty(vId, true) || Exists(vId)) {
                  continue;
               }
               // A negative result from the parse is stored as TraditionalCenter.
               int vType = LibEnumHelper.Parse(typeof(eNotificationType), (string)vItem.Attribute("Type"));
               // Every notification of one fetch gets vNow as its synch time. The element's text
               // becomes the message. A missing UserName attribute leaves the user empty, which
               // means every user.
               Notification vNotification = new Notification() {
                  ID = vId,
                  SynchDateAndTime = vNow,
                  SentDateAndTime = LibPASOnLineService.Date((string)vItem.Attribute("SentDateAndTime")),
                  NotificationTypeAsEnum = vType < 0 ? eNotificationType.TraditionalCenter : (eNotificationType)vType,
                  UserNameGUserForUser = (string)vItem.Attribute("UserName") ?? string.Empty,
                  FirstAndLastNameGUserForUser = string.Empty,
                  NotificationMessage = vItem.Value,
                  SettingsToDisplay = (string)vItem.Attribute("SettingsToDisplay") ?? string.Empty,
                  ExpirationDateBalloonNotification = LibPASOnLineService.Date((string)vItem.Attribute("ExpirationDate"))
               };
               Insert(vNotification);
            }
            // The record keeps this fetch's time and machine only after a successful service call,
            // so a failed fetch is tried again at the next start-up.
            if (vSynch != null) {
               vSynch.SynchDateAndTime = vNow;
               vSynch.MachineName = Environment.MachineName;
               vSynchNav.DoAction(new List<NotificationSynchManagement>() { vSynch }, eAccionSR.Modificar);
            }
         }
         // A failed service call is returned unchanged, and nothing is stored.
         return vResult;
      }

      /// <summary>
      /// The balloon of the notification was shown to the current user: it counts as read by him.
      /// </summary>
      public void UpdateTypeBallon(string valId) {
         // The read row carries an empty name. Marking the same notification twice adds nothing,
         // because MarkAsRead checks for an existing row first.
         MarkAsRead(valId, CurrentUserName(), string.Empty);
      }

      /// <summary>
      /// Whether the user lets emerging notifications show: his notification settings (the
      /// NotificationStt table of the settings part), yes when he has none.
      /// </summary>
      public bool ICanShowEmergingNotifications(string valUserName) {
         // The table name comes from the same LibPASOnLineDb naming as this class's own tables.
         string vTable = LibPASOnLineDb.TableName("NotificationStt");
         // Without the settings table, every user may see emerging notifications.
         if (!LibDb.Db.TableExists(vTable)) {
            return true;
         }
         XmlDocument vDoc = LibPASOnLineDb.Select("SELECT IsEnableEmergingNotifications FROM " + vTable + " WHERE UserNameGUser = @UserName",
            LibPASOnLineDb.Param("UserName", valUserName));
         LibXmlDataParse vRows = new LibXmlDataParse(vDoc);
         // A user with no row is also allowed. Otherwise LibConvert.SNToBool of the stored value
         // decides.
         return !vRows.CanRead() || LibConvert.SNToBool(vRows.GetStringOrDefaultValue("IsEnableEmergingNotifications"));
      }

      /// <summary>
      /// A notification the program raises itself, for every user.
      /// </summary>
      public void InsertTypeBalloon(string valMessage, string valTitle) {
         // The one timestamp serves as both the synch and the sent time, so the notification sorts
         // by when it was raised. The empty user makes SearchUnReadByGUserForUser return it to
         // everyone. A non-blank title becomes the first line of the message.
         DateTime vNow = DateTime.Now;
         Insert(new Notification() {
            ID = Guid.NewGuid().ToString(),
            SynchDateAndTime = vNow,
            SentDateAndTime = vNow,
            NotificationTypeAsEnum = eNotificationType.Balloon,
            UserNameGUserForUser = string.Empty,
            FirstAndLastNameGUserForUser = string.Empty,
            NotificationMessage = LibString.IsNullOrEmpty(valTitle, true) ? valMessage : valTitle + Environment.NewLine + valMessage,
            SettingsToDisplay = string.Empty
         });
      }

      /// <summary>
      /// The current user confirmed that he read the notification: it is marked read by him and
      /// the receipt goes to the service; once the service has it, the notification keeps that.
      /// </summary>
      public void UpdateTypeReadRequired(Notification valNotification, string valName, string valPhone) {
         // The read mark is stored before the receipt is posted. The notification therefore leaves
         // the user's unread list even when the service rejects the receipt, and in that case
         // ReceiptSent keeps its old value.
         string vUserName = CurrentUserName();
         MarkAsRead(valNotification.ID, vUserName, valName);
         LibResponse vResponse = LibPASOnLineService.Post("notificationreceipt", new XElement("Receipt",
            new XAttribute("ID", valNotification.ID ?? string.Empty),
            new XAttribute("UserName", vUserName),
            new XAttribute("Name", valName ?? string.Empty),
            new XAttribute("Phone", valPhone ?? string.Empty),
            new XAttribute("DateAndTime", LibPASOnLineService.Text(DateTime.Now))));
         if (vResponse.Success) {
            // The receipt flag is set on the caller's object as well as in the table, so both
            // agree once the service has the receipt.
            valNotification.ReceiptSentAsBool = true;
            LibPASOnLineDb.Execute("UPDATE " + Table() + " SET ReceiptSent = @ReceiptSent WHERE ID = @ID",
               LibPASOnLineDb.Param("ReceiptSent", true), LibPASOnLineDb.Param("ID", valNotification.ID));
         }
      }

      /// <summary>
      /// The text as shown: the line breaks the service writes as \n or &lt;br&gt; become line
      /// breaks.
      /// </summary>
      public string MessageFormat(string valMessage) {
         // A null message gives empty text instead of throwing from Replace.
         if (valMessage == null) {
            return string.Empty;
         }
         // The first search is the two characters backslash and n, not a real line break. The <br>
         // and <br/> tags are replaced too, so a text with one of each becomes three lines.
         return valMessage.Replace("\\n", Environment.NewLine).Replace("<br>", Environment.NewLine).Replace("<br/>", Environment.NewLine);
      }
      #endregion

      private static string Table() {
         return LibPASOnLineDb.TableName(TableName);
      }

      private static string DetailTable() {
         return LibPASOnLineDb.TableName(DetailTableName);
      }

      /// <summary>
      /// Returns the Login of the thread's CustomIdentity when it has one, otherwise the identity's
      /// Name, and an empty string when the thread has no principal.
      /// </summary>
      private static string CurrentUserName() {
         CustomIdentity vIdentity = Thread.CurrentPrincipal == null ? null : Thread.CurrentPrincipal.Identity as CustomIdentity;
         return vIdentity != null ? vIdentity.Login : (Thread.CurrentPrincipal == null ? string.Empty : Thread.CurrentPrincipal.Identity.Name);
      }

      /// <summary>
      /// True when a notification with this ID is already stored locally.
      /// </summary>
      private static bool Exists(string valId) {
         return new LibXmlDataParse(LibPASOnLineDb.Select("SELECT ID FROM " + Table() + " WHERE ID = @ID", LibPASOnLineDb.Param("ID", valId))).CanRead();
      }

      /// <summary>
      /// Adds the user's read row only when he has none for this notification, so repeated marks
      /// leave one row. The new row is numbered by LibPASOnLineDb.NextConsecutivo within this
      /// notification's rows.
      /// </summary>
      private static void MarkAsRead(string valId, string valUserName, string valFirstAndLastName) {
         bool vRead = new LibXmlDataParse(LibPASOnLineDb.Select("SELECT IDNotification FROM " + DetailTable() + " WHERE IDNotification = @ID AND UserNameGUser = @UserName",
            LibPASOnLineDb.Param("ID", valId), LibPASOnLineDb.Param("UserName", valUserName))).CanRead();
         if (!vRead) {
            InsertDetailRow(new NotificationDetReadByUser() {
               IDNotification = valId,
               Consecutivo = LibPASOnLineDb.NextConsecutivo(DetailTable(), "Consecutivo", "IDNotification = @ID", LibPASOnLineDb.Param("ID", valId)),
               UserNameGUser = valUserName,
               FirstAndLastNameGUser = valFirstAndLastName ?? string.Empty
            });
         }
      }

      /// <summary>
      /// Writes the master row only; read rows are written separately by the callers that need
      /// them.
      /// </summary>
      private static void Insert(Notification valRecord) {
         LibPASOnLineDb.Execute("INSERT INTO " + Table() + " (ID, SynchDateAndTime, SentDateAndTime, NotificationType, UserNameGUserForUser, FirstAndLastNameGUserForUser, "
            + "ReceiptSent, NotificationMessage, SettingsToDisplay, ExpirationDateBalloonNotification) VALUES (@ID, @SynchDateAndTime, @SentDateAndTime, @NotificationType, "
            + "@UserNameGUserForUser, @FirstAndLastNameGUserForUser, @ReceiptSent, @NotificationMessage, @SettingsToDisplay, @ExpirationDateBalloonNotification)", Params(valRecord));
      }

      /// <summary>
      /// The parameter names match the placeholders of Insert and of the update in DoAction. The
      /// type is sent as its int value.
      /// </summary>
      private static System.Data.SqlClient.SqlParameter[] Params(Notification valRecord) {
         return new[] {
            LibPASOnLineDb.Param("ID", valRecord.ID),
            LibPASOnLineDb.Param("SynchDateAndTime", valRecord.SynchDateAndTime),
            LibPASOnLineDb.Param("SentDateAndTime", valRecord.SentDateAndTime),
            LibPASOnLineDb.Param("NotificationType", (int)valRecord.NotificationTypeAsEnum),
            LibPASOnLineDb.Param("UserNameGUserForUser", valRecord.UserNameGUserForUser),
            LibPASOnLineDb.Param("FirstAndLastNameGUserForUser", valRecord.FirstAndLastNameGUserForUser),
            LibPASOnLineDb.Param("ReceiptSent", valRecord.ReceiptSentAsBool),
            LibPASOnLineDb.Param("NotificationMessage", valRecord.NotificationMessage),
            LibPASOnLineDb.Param("SettingsToDisplay", valRecord.SettingsToDisplay),
            LibPASOnLineDb.Param("ExpirationDateBalloonNotification", valRecord.ExpirationDateBalloonNotification)
         };
      }

      /// <summary>
      /// Replaces the record's reader list with the stored rows, in Consecutivo order.
      /// </summary>
      private static void LoadDetail(Notification refRecord) {
         refRecord.DetailNotificationDetReadByUser = new System.Collections.ObjectModel.ObservableCollection<NotificationDetReadByUser>(
            LibPASOnLineDb.Select("SELECT " + DetailColumns + " FROM " + DetailTable() + " WHERE IDNotification = @ID ORDER BY Consecutivo",
               LibPASOnLineDb.Param("ID", refRecord.ID)).ParseToList<NotificationDetReadByUser>());
      }

      /// <summary>
      /// Renumbers the record's read rows 1, 2, 3 in list order. Each row is tied to the
      /// notification before it is written.
      /// </summary>
      private static void InsertDetail(Notification valRecord) {
         int vConsecutivo = 0;
         foreach (NotificationDetReadByUser vItem in valRecord.DetailNotificationDetReadByUser) {
            vItem.IDNotification = valRecord.ID;
            vItem.Consecutivo = ++vConsecutivo;
            InsertDetailRow(vItem);
         }
      }

      /// <summary>
      /// The values follow the order of DetailColumns, which supplies the insert's column list.
      /// </summary>
      private static void InsertDetailRow(NotificationDetReadByUser valItem) {
         LibPASOnLineDb.Execute("INSERT INTO " + DetailTable() + " (" + DetailColumns + ") VALUES (@IDNotification, @Consecutivo, @UserNameGUser, @FirstAndLastNameGUser)",
            LibPASOnLineDb.Param("IDNotification", valItem.IDNotification), LibPASOnLineDb.Param("Consecutivo", valItem.Consecutivo),
            LibPASOnLineDb.Param("UserNameGUser", valItem.UserNameGUser), LibPASOnLineDb.Param("FirstAndLastNameGUser", valItem.FirstAndLastNameGUser));
      }

      /// <summary>
      /// Removes every read row of the notification. Matching no row is not an error.
      /// </summary>
      private static void DeleteDetail(string valId) {
         LibPASOnLineDb.Execute("DELETE FROM " + DetailTable() + " WHERE IDNotification = @ID", LibPASOnLineDb.Param("ID", valId));
      }
   }
}
