/*
 * Connects the PAS online messages published through LibMessagesBase to the work that answers
 * them. RegisterMessages must run once before any of those messages is sent. It subscribes each
 * handler with the single shared _Default instance. Each handler reads the signed-in login from
 * the current thread principal, calls the contact, notification or support services, and opens a
 * window or answers through the message's ProcessCallback. Most handlers do nothing in demo
 * builds. Most swallow errors other than access violations, and some of those still answer the
 * callback with a default value; NotificationSend instead lets every exception reach the sender.
 */
#region Using Directives

using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.Uil.PASOnLine.ViewModel;
using TelneVan.Aos.UI.Wpf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;

#endregion

namespace TelneVan.Aos.Uil.PASOnLine
{
   public class LibPASOnLineHandler
   {
      #region Constructores

      /// <summary>
      /// The private constructor means _Default is the only instance, and it serves purely as the
      /// subscriber passed to each Register call.
      /// </summary>
      private LibPASOnLineHandler()
      {
      }

      #endregion //Constructores

      #region Metodos Estaticos Publicos

      /// <summary>
      /// Each call binds one message kind to one handler below; calling it again would subscribe
      /// the same handlers a second time.
      /// </summary>
      public static void RegisterMessages()
      {
         LibMessagesBase.RequestSupportOnline.Register(_Default, RequestSupportOnline);
         LibMessagesBase.ContactInformationToRegister.Register(_Default, ContactInformationToRegister);
         LibMessagesBase.NotificationsPAS.RegisterNotificationsReadRequiredView(_Default, ShowNotificationsTypeReadRequired);
         LibMessagesBase.NotificationsPAS.RegisterSearchNotificationsInTheWeb(_Default, SynchronizeInfo);
         LibMessagesBase.NotificationsPAS.RegisterUpdateTypeBallon(_Default, UpdateTypeBallon);
         LibMessagesBase.NotificationsPAS.RegisterSearchNotifications(_Default, SearchNotifications);
         LibMessagesBase.NotificationsPAS.RegisterNotificationsCanShow(_Default, NotificationsCanShow);
         LibMessagesBase.NotificationsPAS.RegisterNotificationSend(_Default, NotificationSend);
      }

      #endregion  //Metodos Estaticos Publicos

      #region Metodos Estaticos Privados


      /// <summary>
      /// Nothing happens and no callback is made when the service is unavailable; in that case the
      /// availability check has already told the user why.
      /// </summary>
      private static void RequestSupportOnline(RequestSupportMessage valMessage)
      {
         bool retVal = false;

         LibPASOnLine libPASOnLine = new LibPASOnLine();
         if(libPASOnLine.IsServiceAvailable(true))
         {
            RequestSupportViewModel viewModel = new RequestSupportViewModel();
            viewModel.IsError = valMessage.IsError;
            viewModel.ErroInfo = valMessage.ErrorInfo;
            viewModel.InitializeViewModel(eAccionSR.RequestSupport, "Enviar");
            LibInputView view = new LibInputView(viewModel);
            view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Both branches open a modal dialog; only on x86 is it owned by the main window.
            if(LibSessionParameters.PlatformArchitecture == eArchitecture.x86)
            {
               view.Owner = Application.Current.MainWindow;
               retVal = view.ShowDialog().Value;
            }
            else
            {
               retVal = view.ShowDialog().Value;
            }

            // The sender receives the dialog result; .Value assumes ShowDialog returned a non-null
            // value.
            valMessage.ProcessCallback(retVal);
         }
      }

      /// <summary>
      /// Behaves like the contact menu action but checks only demo mode, and always starts from an
      /// empty view model instead of the stored record.
      /// </summary>
      private static void ContactInformationToRegister(ContactInformationMessage valMessage)
      {
         LibPASOnLine libPASOnLine = new LibPASOnLine();
         try
         {
            string messageInfo = "A continuación le serán solicitados sus datos de contacto" + Environment.NewLine
                                    + "Esto le permitirá  disfrutar de la opción de PAS EN LINEA";
            if(!LibDefGen.IsDemoProgram)
            {
               IContactInformationPdn contactInformationPdn = new LibContactInformationNav();
               ContactInformation contactInformation = contactInformationPdn.GetContactInformationByUserName(((CustomIdentity)Thread.CurrentPrincipal.Identity).Login);
               // A missing record, or one with an empty name, triggers the prompt.
               if(contactInformation == null || LibString.IsNullOrEmpty(contactInformation.FirstAndLastName))
               {
                  LibNotifier.Information(null, messageInfo, "PAS en línea");
                  ContactInformationViewModel viewModel = new ContactInformationViewModel();
                  viewModel.InitializeViewModel(eAccionSR.Update);
                  LibInputView view = new LibInputView(viewModel);
                  view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                  // On x64 the form is modeless and owned by the main window; on any other
                  // architecture it is modal.
                  if(LibSessionParameters.PlatformArchitecture == eArchitecture.x64)
                  {
                     view.Owner = Application.Current.MainWindow;
                     view.Show();
                  }
                  else
                  {
                     view.ShowDialog();
                  }
               }
            }
         }
         catch(AccessViolationException)
         {
            throw;
         }
         catch(Exception)
         { }
      }

      /// <summary>
      /// Shows up to three unread balloon notifications, oldest first, and skips everything in demo
      /// builds or when run from the IDE.
      /// </summary>
      private static void ShowNotificationsTypeReadRequired(NotificationsShowMessage valNotificationPASMessage)
      {
         try
         {
            LibPASOnLine pasonline = new LibPASOnLine();
            if(!LibDefGen.IsDemoProgram && !LibApp.IsRunningFromIde())
            {
               INotificationPdn notificationPdn = new LibNotificationNav();
               List<Notification> notifications = notificationPdn.SearchUnReadByGUserForUser(((CustomIdentity)Thread.CurrentPrincipal.Identity).Login, eNotificationType.Balloon);
               if (notifications != null)
               {
                  // Sorting happens before Take(3), so the three oldest by SentDateAndTime are
                  // chosen, not the first three returned.
                  foreach (Notification item in notifications.OrderBy(p => p.SentDateAndTime).Take(3))
                  {
                     NotificationTypeReadRequiredViewModel viewModel = new NotificationTypeReadRequiredViewModel(item, eAccionSR.None);
                     viewModel.InitializeViewModel(eAccionSR.None);
                     LibInputView view = new LibInputView(viewModel);
                     view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                     if (LibSessionParameters.PlatformArchitecture == eArchitecture.x64)
                     {
                        view.Owner = Application.Current.MainWindow;
                        view.Show();
                     }
                     else
                     {
                        view.ShowDialog();
                     }
                  }
               }
            }
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception ex)
         {
            // The exception is written to the log only when today's date equals the date stored
            // under this app setting; on every other day it is swallowed without trace.
            if(LibDate.F1IsEqualToF2(LibDate.Today(), LibConvert.ToDate(LibAppSettings.ReadAppSettingsKey("DEVQABACKDOOR"))))
            {
               // The log goes to LogNot.txt inside the data folder derived from the program
               // initials, and is appended to, not overwritten.
               string logPath = Path.Combine(LibDefGen.DataPath(LibDefGen.ProgramInfo.ProgramInitials), _LogFileName);
               LibIO.WriteLineInFile(logPath, ex.ToString(), true);
            }
         }
      }

      /// <summary>
      /// Asks the notification service to synchronize for the login with an hourly frequency and
      /// reports whether that succeeded.
      /// </summary>
      private static void SynchronizeInfo(NotificationSynchronizationMessage valMessage)
      {
         bool returnValue = false;
         try
         {
            if (!LibDefGen.IsDemoProgram)
            {
               INotificationPdn notificationPdn = new LibNotificationNav();
               returnValue = notificationPdn.SynchronizeInfo(valMessage.OnAppStartUp, ((CustomIdentity)Thread.CurrentPrincipal.Identity).Login, eNotificacionFrequencySynchronization.Hours).Success;
               // In demo builds this line is never reached, so the sender gets no callback at all.
               valMessage.ProcessCallback(returnValue);
            }
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception)
         {
            // On failure the sender is still answered, with false.
            valMessage.ProcessCallback(returnValue);
         }
      }

      private static void UpdateTypeBallon(NotificationsUpdateTypeBallonMessage valMessage)
      {
         try
         {
            if (!LibDefGen.IsDemoProgram)
            {
               INotificationPdn notificationPdn = new LibNotificationNav();
               notificationPdn.UpdateTypeBallon(valMessage.Id);
            }
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception)
         {
         }
      }

      /// <summary>
      /// Collects unread notifications of type TraditionalCenter and copies only Id, message and
      /// sent time into NotificationsInfo items.
      /// </summary>
      private static void SearchNotifications(NotificationsSearchMessage valMessage)
      {
         List<NotificationsInfo> list = new List<NotificationsInfo>();
         try
         {
            if (!LibDefGen.IsDemoProgram)
            {
               INotificationPdn notificationPdn = new LibNotificationNav();
               List<Notification> notifications = notificationPdn.SearchUnReadByGUserForUser(((CustomIdentity)Thread.CurrentPrincipal.Identity).Login, eNotificationType.TraditionalCenter);
               if (notifications != null)
               {
                  foreach (Notification item in notifications)
                  {
                     NotificationsInfo notificationsInfo = new NotificationsInfo();
                     notificationsInfo.Id = item.ID;
                     notificationsInfo.NotificationMessage = item.NotificationMessage;
                     notificationsInfo.SentDateAndTime = item.SentDateAndTime;
                     list.Add(notificationsInfo);
                  }
                  // The callback runs only when the search returns a list, which may be empty; a
                  // null result or demo mode sends no callback.
                  valMessage.ProcessCallback(list);
               }
            }
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception)
         {
            // After an exception the sender gets whatever had been collected so far, possibly a
            // partial list.
            valMessage.ProcessCallback(list);
         }
      }

      /// <summary>
      /// Answers whether notifications may be shown: balloon requests ask the service for the
      /// login, and every other type is allowed.
      /// </summary>
      private static void NotificationsCanShow(NotificationsCanShowMessage valMessage)
      {
         bool retVal = false;
         try
         {
            if (valMessage.IsTypeBallon)
            {
               if (!LibDefGen.IsDemoProgram)
               {
                  INotificationPdn notificationPdn = new LibNotificationNav();
                  retVal = notificationPdn.ICanShowEmergingNotifications(((CustomIdentity)Thread.CurrentPrincipal.Identity).Login);
                  valMessage.ProcessCallback(retVal);
               }
            }
            else
            {
               // Non-balloon requests answer true even in demo builds, whereas balloon requests in
               // demo builds get no callback.
               retVal = true;
               valMessage.ProcessCallback(retVal);
            }
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception)
         {
            // A failing service call answers false.
            valMessage.ProcessCallback(retVal);
         }
      }

      /// <summary>
      /// Stores a balloon notification from the message text and title; demo builds skip it.
      /// </summary>
      private static void NotificationSend(NotificationSendMessage valMessage)
      {
         try
         {
            if (!LibDefGen.IsDemoProgram)
            {
               INotificationPdn notificationPdn = new LibNotificationNav();
               notificationPdn.InsertTypeBalloon(valMessage.Message, valMessage.Title);
            }
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception)
         {
            // Unlike the other handlers, every exception is passed back to the code that sent the
            // message.
            throw;
         }
      }

      #endregion  //Metodos Estaticos Privados

      #region Propiedades
      /// <summary>
      /// The shared subscriber instance used for every registration in RegisterMessages.
      /// </summary>
      private static LibPASOnLineHandler _Default = new LibPASOnLineHandler();
      /// <summary>
      /// Name of the error log file written by ShowNotificationsTypeReadRequired.
      /// </summary>
      private static string _LogFileName = "LogNot.txt";

      #endregion
   }
}
