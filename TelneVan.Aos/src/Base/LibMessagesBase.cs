/*
 * Application-level messages to the services that live in the upper parts (online support, PAS
 * notifications, mail). The receiving part registers its handler at start-up; a Send delivers the
 * message synchronously to every registered handler, in registration order, and returns the reply
 * a handler gave through the message's ProcessCallback (the default when no handler replied).
 * This part cannot use the UI part's messenger, so the handlers are kept here.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace TelneVan.Aos.Base {
   /// <summary>
   /// Each kind of message has its own static Handlers list, so a handler registered for one kind
   /// never sees another, and each list lasts for the whole process.
   /// </summary>
   public static class LibMessagesBase {

      /// <summary>
      /// The handlers of one kind of message.
      /// </summary>
      private sealed class Handlers<TMessage> {
         /// <summary>
         /// Pairs are kept in registration order, which is the order Send calls them in. Nothing
         /// here removes an entry, and registering the same action twice makes it run twice per
         /// Send.
         /// </summary>
         private readonly List<KeyValuePair<object, Action<TMessage>>> _List = new List<KeyValuePair<object, Action<TMessage>>>();

         public void Register(object valRecipient, Action<TMessage> valAction) {
            // Registration may come from any thread, so the list is only touched under its own
            // lock.
            lock (_List) {
               _List.Add(new KeyValuePair<object, Action<TMessage>>(valRecipient, valAction));
            }
         }

         public void Send(TMessage valMessage) {
            KeyValuePair<object, Action<TMessage>>[] vHandlers;
            lock (_List) {
               // The handlers are copied under the lock and called outside it, so a handler that
               // registers another one during Send does not change the list being walked; the new
               // handler first runs on the next Send.
               vHandlers = _List.ToArray();
            }
            foreach (KeyValuePair<object, Action<TMessage>> vItem in vHandlers) {
               // Handlers run on the sender's thread, one after another; an exception from one
               // stops the rest and passes out of Send to the caller.
               vItem.Value(valMessage);
            }
         }
      }

      /// <summary>
      /// Register and Send go through the same private list, so Send reaches exactly the handlers
      /// registered through this class.
      /// </summary>
      public static class RequestSupportOnline {
         private static readonly Handlers<RequestSupportMessage> _Handlers = new Handlers<RequestSupportMessage>();

         public static void Register(object valRecipient, Action<RequestSupportMessage> valAction) {
            _Handlers.Register(valRecipient, valAction);
         }

         /// <summary>
         /// Result stays false when no handler calls ProcessCallback; when several reply, the last
         /// call wins.
         /// </summary>
         public static bool Send(RequestSupportMessage valMessage) {
            _Handlers.Send(valMessage);
            return valMessage.Result;
         }
      }

      public static class ContactInformationToRegister {
         private static readonly Handlers<ContactInformationMessage> _Handlers = new Handlers<ContactInformationMessage>();

         public static void Register(object valRecipient, Action<ContactInformationMessage> valAction) {
            _Handlers.Register(valRecipient, valAction);
         }

         /// <summary>
         /// No reply is expected: the message goes to every handler and the call returns nothing.
         /// </summary>
         public static void Send(ContactInformationMessage valMessage) {
            _Handlers.Send(valMessage);
         }
      }

      public static class SendMail {
         private static readonly Handlers<SendMailMessage> _Handlers = new Handlers<SendMailMessage>();

         public static void Register(object valRecipient, Action<SendMailMessage> valAction) {
            _Handlers.Register(valRecipient, valAction);
         }

         /// <summary>
         /// Null when no handler answered (mail not configured or no handler registered).
         /// </summary>
         public static bool? Send(Window valOwner, SendMailMessage valMessage) {
            // Result is bool?, so its default null marks a missing reply, as distinct from a
            // handler's false.
            _Handlers.Send(valMessage);
            return valMessage.Result;
         }
      }

      public static class SendWhatsApp {
         private static readonly Handlers<SendWhatsAppMessage> _Handlers = new Handlers<SendWhatsAppMessage>();

         /// <summary>
         /// Null when no handler answered.
         /// </summary>
         public static bool? Send(Window valOwner, SendWhatsAppMessage valMessage) {
            // The same rule as SendMail: Result is null until a handler replies through
            // ProcessCallback.
            _Handlers.Send(valMessage);
            return valMessage.Result;
         }
      }

      /// <summary>
      /// Six separate lists, one per notification message, each filled by its own Register method
      /// and emptied by none; for example, RegisterSearchNotificationsInTheWeb feeds
      /// SearchNotificationsInTheWeb.
      /// </summary>
      public static class NotificationsPAS {
         private static readonly Handlers<NotificationsShowMessage> _ReadRequiredView = new Handlers<NotificationsShowMessage>();
         private static readonly Handlers<NotificationSynchronizationMessage> _SearchInTheWeb = new Handlers<NotificationSynchronizationMessage>();
         private static readonly Handlers<NotificationsUpdateTypeBallonMessage> _UpdateTypeBallon = new Handlers<NotificationsUpdateTypeBallonMessage>();
         private static readonly Handlers<NotificationsSearchMessage> _Search = new Handlers<NotificationsSearchMessage>();
         private static readonly Handlers<NotificationsCanShowMessage> _CanShow = new Handlers<NotificationsCanShowMessage>();
         private static readonly Handlers<NotificationSendMessage> _Send = new Handlers<NotificationSendMessage>();

         public static void RegisterNotificationsReadRequiredView(object valRecipient, Action<NotificationsShowMessage> valAction) {
            _ReadRequiredView.Register(valRecipient, valAction);
         }

         public static void RegisterSearchNotificationsInTheWeb(object valRecipient, Action<NotificationSynchronizationMessage> valAction) {
            _SearchInTheWeb.Register(valRecipient, valAction);
         }

         public static void RegisterUpdateTypeBallon(object valRecipient, Action<NotificationsUpdateTypeBallonMessage> valAction) {
            _UpdateTypeBallon.Register(valRecipient, valAction);
         }

         public static void RegisterSearchNotifications(object valRecipient, Action<NotificationsSearchMessage> valAction) {
            _Search.Register(valRecipient, valAction);
         }

         public static void RegisterNotificationsCanShow(object valRecipient, Action<NotificationsCanShowMessage> valAction) {
            _CanShow.Register(valRecipient, valAction);
         }

         public static void RegisterNotificationSend(object valRecipient, Action<NotificationSendMessage> valAction) {
            _Send.Register(valRecipient, valAction);
         }

         /// <summary>
         /// Delivered to every handler registered with RegisterNotificationsReadRequiredView; no
         /// reply is read back.
         /// </summary>
         public static void ShowNotificationReadRequiredsView(NotificationsShowMessage valMessage) {
            _ReadRequiredView.Send(valMessage);
         }

         public static bool SearchNotificationsInTheWeb(NotificationSynchronizationMessage valMessage) {
            _SearchInTheWeb.Send(valMessage);
            // False when no handler replied.
            return valMessage.Result;
         }

         public static void UpdateTypeBallon(NotificationsUpdateTypeBallonMessage valMessage) {
            // Only the message's Id travels; handlers registered with RegisterUpdateTypeBallon
            // receive it, and nothing comes back.
            _UpdateTypeBallon.Send(valMessage);
         }

         /// <summary>
         /// The notifications found; an empty list when no handler answered.
         /// </summary>
         public static List<NotificationsInfo> SearchNotifications(NotificationsSearchMessage valMessage) {
            _Search.Send(valMessage);
            // A handler that replies with null also yields an empty list, so callers can enumerate
            // the result without a null check.
            return valMessage.Result ?? new List<NotificationsInfo>();
         }

         public static bool NotificationsCanShow(NotificationsCanShowMessage valMessage) {
            _CanShow.Send(valMessage);
            // Defaults to false when no handler replied; when several reply, the last one wins.
            return valMessage.Result;
         }

         public static void NotificationSend(NotificationSendMessage valMessage) {
            // Fire-and-forget: the caller gets no result.
            _Send.Send(valMessage);
         }
      }
   }
}
