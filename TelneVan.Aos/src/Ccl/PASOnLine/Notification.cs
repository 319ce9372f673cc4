/*
 * A notification of the online support service, kept in the local table: the message, when it was
 * sent and fetched, how it is shown (balloon or notification center, until which date), the user
 * it is for and the users who have read it.
 */
using System;
using System.Collections.ObjectModel;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Ccl.PASOnLine {
   public class Notification {
      public enum enumDbFields {
         ID,
         SynchDateAndTime,
         SentDateAndTime,
         NotificationType,
         UserNameGUserForUser,
         FirstAndLastNameGUserForUser,
         ReceiptSent,
         NotificationMessage,
         SettingsToDisplay,
         ExpirationDateBalloonNotification
      }

      public Notification() {
         DetailNotificationDetReadByUser = new ObservableCollection<NotificationDetReadByUser>();
      }

      public string ID { get; set; }
      public DateTime SynchDateAndTime { get; set; }
      public DateTime SentDateAndTime { get; set; }
      public eNotificationType NotificationTypeAsEnum { get; set; }
      public string UserNameGUserForUser { get; set; }
      public string FirstAndLastNameGUserForUser { get; set; }
      public bool ReceiptSentAsBool { get; set; }
      public string NotificationMessage { get; set; }
      public string SettingsToDisplay { get; set; }
      public DateTime ExpirationDateBalloonNotification { get; set; }
      public ObservableCollection<NotificationDetReadByUser> DetailNotificationDetReadByUser { get; set; }
   }

   public class NotificationDetReadByUser {
      public string IDNotification { get; set; }
      public int Consecutivo { get; set; }
      public string UserNameGUser { get; set; }
      public string FirstAndLastNameGUser { get; set; }
   }

   /// <summary>
   /// The one record that says when and from which machine the notifications were last fetched.
   /// </summary>
   public class NotificationSynchManagement {
      public int ID { get; set; }
      public DateTime SynchDateAndTime { get; set; }
      public string MachineName { get; set; }
   }
}
