/*
 * Shows the current user's unread balloon notifications, one window each, and opens notification
 * lookups for interop callers. The menu action does nothing in demo builds. It shows at most the
 * three oldest unread items, and any error other than an access violation is swallowed.
 * ChooseFromInterop always delegates to the shared foreign-key helper with no feature check.
 */
#region Using directives
using TelneVan.Aos.Base;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Mvvm.Messaging;
using System.Xml;
using System.Security;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.Ccl.PASOnLine;
using System.Windows;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.Uil.PASOnLine.ViewModel;
using TelneVan.Aos.Cnf;
using System.Threading;
#endregion

namespace TelneVan.Aos.Uil.PASOnLine
{
   public class LibNotificationMenu : ILibMenu
   {
      #region ILibMenu Members

      void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop)
      {
         try
         {
            if (!LibDefGen.IsDemoProgram)
            {
               INotificationPdn notificationPdn = new LibNotificationNav();
               // Only notifications of type Balloon are requested for the signed-in login.
               List<Notification> notifications = notificationPdn.SearchUnReadByGUserForUser(((CustomIdentity)Thread.CurrentPrincipal.Identity).Login, eNotificationType.Balloon);
               if (notifications != null)
               {
                  // Items are sorted oldest first before taking three; for example, five unread
                  // sent at 09:00, 10:00, 11:00, 12:00 and 13:00 give windows for 09:00, 10:00 and
                  // 11:00 only.
                  foreach (Notification item in notifications.OrderBy(p => p.SentDateAndTime).Take(3))
                  {
                     NotificationTypeReadRequiredViewModel viewModel = new NotificationTypeReadRequiredViewModel(item, eAccionSR.None);
                     viewModel.InitializeViewModel(eAccionSR.None);
                     LibInputView view = new LibInputView(viewModel);
                     view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                     // With 0, all the windows open at once without blocking; otherwise each is
                     // modal, so the next appears only after the previous one closes.
                     if (valUseInterop == 0)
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
         catch (Exception)
         { }
      }
      /// <summary>
      /// Delegates entirely to ChooseRecord; the result and any chosen record in refXmlDocument
      /// come straight from it.
      /// </summary>
      public static bool ChooseFromInterop(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria)
      {
         return LibFKRetrievalHelper.ChooseRecord<FkNotificationViewModel>("Notificación", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new LibNotificationNav());
      }
      #endregion


   }

}
