/*
 * What the online support screens and handlers ask of the business components beyond reading and
 * storing records: the contact data of a user, the notifications (fetch from the service, unread
 * ones, marks of read and shown), the synchronization record and the service check.
 */
using System.Collections.Generic;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PASOnLine;

namespace TelneVan.Aos.Brl.PASOnLine {
   public interface IContactInformationPdn {
      ContactInformation GetContactInformationByUserName(string valUserName);
   }

   public interface INotificationPdn {
      List<Notification> SearchUnReadByGUserForUser(string valUserName, eNotificationType valNotificationType);
      LibResponse SynchronizeInfo(bool valOnAppStartUp, string valUserName, eNotificacionFrequencySynchronization valFrequency);
      void UpdateTypeBallon(string valId);
      bool ICanShowEmergingNotifications(string valUserName);
      void InsertTypeBalloon(string valMessage, string valTitle);
      void UpdateTypeReadRequired(Notification valNotification, string valName, string valPhone);
      string MessageFormat(string valMessage);
   }

   public interface INotificationSynchManagementPdn {
      bool InsertDefaultRecord();
   }

   public interface IRequestSupportPdn {
      LibResponse ServiceAvailable();
   }
}
