/*
 * The notification settings business component: one record per user, read by user name and stored
 * (an update that finds no record of the user inserts it, with the next Consecutivo).
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.Ccl.PASOnLine;

namespace TelneVan.Aos.Brl.Settings {
   /// <summary>
   /// Keeps one row per user, keyed by UserNameGUser. All statements go through LibSettingsDal, and
   /// every statement gets the same full parameter set from Params.
   /// </summary>
   public class LibNotificationSttNav : ILibBusinessComponentWithSearch<IList<NotificationStt>, IList<NotificationStt>>, INotificationSttPdn {
      /// <summary>
      /// Success is the AND over all records, but a failure does not stop the loop, so later
      /// records are still written. No exception is thrown here; the caller only sees Success.
      /// </summary>
      public LibResponse DoAction(IList<NotificationStt> refRecord, eAccionSR valAction, object valExtended = null) {
         LibResponse vResult = new LibResponse();
         vResult.Success = true;
         foreach (NotificationStt vRecord in refRecord) {
            // A delete counts as a failure when no row of that user exists.
            if (valAction == eAccionSR.Eliminar) {
               vResult.Success &= LibSettingsDal.Execute("DELETE FROM " + LibSettingsDal.NotificationSttTable() + " WHERE UserNameGUser = @UserNameGUser", Params(vRecord)) > 0;
            } else if (valAction == eAccionSR.Insertar || LibSettingsDal.Execute("UPDATE " + LibSettingsDal.NotificationSttTable()
                  + " SET IsAcceptedExperienceProgram = @IsAcceptedExperienceProgram, IsEnableEmergingNotifications = @IsEnableEmergingNotifications, SynchronizationFrequency = @SynchronizationFrequency, NombreOperador = @NombreOperador, FechaUltimaModificacion = @FechaUltimaModificacion"
                  + " WHERE UserNameGUser = @UserNameGUser", Params(vRecord)) == 0) {
               // Reached on Insertar, because the || skips the UPDATE, or when the UPDATE matched
               // no row of that user. Consecutivo is the largest stored value plus one, so with 1,
               // 2 and 5 stored it becomes 6. The value is written into the caller's record.
               vRecord.Consecutivo = LibConvert.ToInt(LibSettingsDal.Select("SELECT MAX(Consecutivo) AS Ultimo FROM " + LibSettingsDal.NotificationSttTable(), null).DocumentElement.InnerText) + 1;
               // Params is built after Consecutivo is set, so the insert gets the new number and
               // not the one the record came with.
               vResult.Success &= LibSettingsDal.Execute("INSERT INTO " + LibSettingsDal.NotificationSttTable()
                  + " (Consecutivo, UserNameGUser, IsAcceptedExperienceProgram, IsEnableEmergingNotifications, SynchronizationFrequency, NombreOperador, FechaUltimaModificacion)"
                  + " VALUES (@Consecutivo, @UserNameGUser, @IsAcceptedExperienceProgram, @IsEnableEmergingNotifications, @SynchronizationFrequency, @NombreOperador, @FechaUltimaModificacion)", Params(vRecord)) > 0;
            }
         }
         // Success stays true for an empty list, since the loop never runs.
         return vResult;
      }

      /// <summary>
      /// valType is not used: valProcessMessage is run as a procedure name, and its rows are turned
      /// into records by ToList.
      /// </summary>
      public IList<NotificationStt> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
         return ToList(LibSettingsDal.ExecuteProcedure(valProcessMessage, valXmlParamsExpression));
      }

      /// <summary>
      /// Every action is allowed for every record; no check is made.
      /// </summary>
      public bool CanBeChoosen(IList<NotificationStt> valRecord, eAccionSR valAction) {
         return true;
      }

      /// <summary>
      /// valModule and the search parameters are not used: the whole table is read, turned into
      /// records by ToList, and written back into the document.
      /// </summary>
      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return LibSettingsDal.ToDocument(ToList(LibSettingsDal.SelectAll(LibSettingsDal.NotificationSttTable())), ref refXmlDocument);
      }

      /// <summary>
      /// The user's record; null when the user has none.
      /// </summary>
      public NotificationStt GetByUserNameGUser(string valUserName) {
         LibGpParams vParams = new LibGpParams();
         // Length 20, the same length Params uses for UserNameGUser.
         vParams.AddInString("UserNameGUser", valUserName, 20);
         // FirstOrDefault gives the first matching row, or null when the user has no row.
         return ToList(LibSettingsDal.Select("SELECT * FROM " + LibSettingsDal.NotificationSttTable() + " WHERE UserNameGUser = @UserNameGUser", vParams)).FirstOrDefault();
      }

      /// <summary>
      /// Turns each result row into a record. The flag and enum columns go through LibSettingsDal's
      /// converters, the reverse of the BoolToSN and EnumToDbValue forms Params writes.
      /// </summary>
      private IList<NotificationStt> ToList(XmlDocument valDocument) {
         List<NotificationStt> vResult = new List<NotificationStt>();
         foreach (XmlNode vRow in LibSettingsDal.Rows(valDocument)) {
            NotificationStt vRecord = new NotificationStt();
            vRecord.Consecutivo = LibSettingsDal.Int(vRow, "Consecutivo");
            vRecord.UserNameGUser = LibSettingsDal.Text(vRow, "UserNameGUser");
            vRecord.IsAcceptedExperienceProgramAsBool = LibSettingsDal.Bool(vRow, "IsAcceptedExperienceProgram");
            vRecord.IsEnableEmergingNotificationsAsBool = LibSettingsDal.Bool(vRow, "IsEnableEmergingNotifications");
            // The stored value is cast to the enum without a range check, so an unknown value
            // becomes an undefined enum member and no error is raised.
            vRecord.SynchronizationFrequencyAsEnum = (eNotificacionFrequencySynchronization)LibSettingsDal.Enum(vRow, "SynchronizationFrequency");
            vRecord.NombreOperador = LibSettingsDal.Text(vRow, "NombreOperador");
            vRecord.FechaUltimaModificacion = LibSettingsDal.Date(vRow, "FechaUltimaModificacion");
            vResult.Add(vRecord);
         }
         return vResult;
      }

      /// <summary>
      /// Consecutivo is used only by INSERT. The flags and the frequency are sent as one-character
      /// text, in the form BoolToSN and EnumToDbValue produce.
      /// </summary>
      private LibGpParams Params(NotificationStt valRecord) {
         LibGpParams vResult = new LibGpParams();
         vResult.AddInInteger("Consecutivo", valRecord.Consecutivo);
         vResult.AddInString("UserNameGUser", valRecord.UserNameGUser, 20);
         vResult.AddInString("IsAcceptedExperienceProgram", LibConvert.BoolToSN(valRecord.IsAcceptedExperienceProgramAsBool), 1);
         vResult.AddInString("IsEnableEmergingNotifications", LibConvert.BoolToSN(valRecord.IsEnableEmergingNotificationsAsBool), 1);
         vResult.AddInString("SynchronizationFrequency", LibConvert.EnumToDbValue((int)valRecord.SynchronizationFrequencyAsEnum), 1);
         vResult.AddInString("NombreOperador", valRecord.NombreOperador, 10);
         vResult.AddInString("FechaUltimaModificacion", LibSettingsDal.DateParam(valRecord.FechaUltimaModificacion), 0);
         return vResult;
      }
   }
}
