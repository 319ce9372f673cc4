/*
 * The messages LibMessagesBase carries. A message that expects a reply keeps the value its handler
 * passes to ProcessCallback, and Send returns it.
 */
using System;
using System.Collections.Generic;

namespace TelneVan.Aos.Base {
   /// <summary>
   /// Result has a private setter, so ProcessCallback is the only way to set it; until a handler
   /// calls it, Result is default(TResult), and each later call overwrites the one before.
   /// </summary>
   public abstract class LibReplyMessage<TResult> {
      public TResult Result { get; private set; }

      public void ProcessCallback(TResult valResult) {
         Result = valResult;
      }
   }

   /// <summary>
   /// Send returns Result, so the answer is false when no handler replied.
   /// </summary>
   public class RequestSupportMessage : LibReplyMessage<bool> {
      public bool IsError { get; set; }
      public string ErrorInfo { get; set; }
   }

   public class ContactInformationMessage {
      public bool ShowMessageBox { get; set; }
   }

   public class SendMailMessage : LibReplyMessage<bool?> {
      public string SendTo { get; set; }
      public string Subject { get; set; }
      public string HtmlBody { get; set; }
      public string SendCC { get; set; }
      public string AttachmentFilesList { get; set; }
      public bool IsHighImportance { get; set; }
      public bool IsNotificationOnSuccess { get; set; }
      public string MailCurrentCompany { get; set; }
      public string SessionParameters { get; set; }

      /// <summary>
      /// An overload taking plain bool, which a call with true or false picks; it stores the value
      /// as bool?, and the inherited overload still accepts null.
      /// </summary>
      public void ProcessCallback(bool valResult) {
         base.ProcessCallback(valResult);
      }
   }

   public class SendWhatsAppMessage : LibReplyMessage<bool?> {
      public string PhoneNumber { get; set; }
      public string Message { get; set; }
      public string AttachmentFile { get; set; }

      /// <summary>
      /// The same plain-bool overload as in SendMailMessage.
      /// </summary>
      public void ProcessCallback(bool valResult) {
         base.ProcessCallback(valResult);
      }
   }

   public class NotificationsShowMessage {
      public bool OnAppStartUp { get; set; }
   }

   /// <summary>
   /// Without a reply, Result is false.
   /// </summary>
   public class NotificationSynchronizationMessage : LibReplyMessage<bool> {
      public bool OnAppStartUp { get; set; }
   }

   public class NotificationsUpdateTypeBallonMessage {
      public string Id { get; set; }
   }

   /// <summary>
   /// Result may stay null, or a handler may pass null; NotificationsPAS.SearchNotifications turns
   /// either into an empty list.
   /// </summary>
   public class NotificationsSearchMessage : LibReplyMessage<List<NotificationsInfo>> {
      public bool IsTypeBallon { get; set; }
   }

   /// <summary>
   /// Without a reply, Result is false, which NotificationsCanShow returns as is.
   /// </summary>
   public class NotificationsCanShowMessage : LibReplyMessage<bool> {
      public bool IsTypeBallon { get; set; }
   }

   public class NotificationSendMessage {
      public string Message { get; set; }
      public string Title { get; set; }
   }

   public class NotificationsInfo {
      public string Id { get; set; }
      public string NotificationMessage { get; set; }
      public DateTime SentDateAndTime { get; set; }
   }
}
