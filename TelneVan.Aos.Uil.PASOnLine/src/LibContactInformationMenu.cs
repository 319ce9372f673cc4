/*
 * Prompts the signed-in user for PAS online contact details and opens contact-information lookups
 * for interop callers. When the menu action runs, a series of guards can end it silently: PAS
 * online disabled, a particular login, demo mode, running from the IDE, or an app setting on
 * internal systems. Otherwise the stored record for the login is fetched, and the form is shown
 * only if that record is missing or has no name. ChooseFromInterop hands record selection to the
 * shared foreign-key helper, but only while PAS online is enabled.
 */
#region Using directives
using TelneVan.Aos.Base;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using System;
using System.Collections.Generic;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Mvvm.Messaging;
using System.Xml;
using System.Security;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.Ccl.PASOnLine;
using System.Windows;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.Uil.PASOnLine.ViewModel;
using System.Windows.Threading;
using System.Threading;
using System.Linq.Expressions;
#endregion

namespace TelneVan.Aos.Uil.PASOnLine
{
   public class LibContactInformationMenu : ILibMenu
   {
      #region ILibMenu Members

      /// <summary>
      /// Only AccessViolationException escapes this method; any other failure ends the action with
      /// no prompt and no error shown.
      /// </summary>
      void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop)
      {
         LibPASOnLine libPASOnLine = new LibPASOnLine();
         try
         {
            // The login comparison ignores case under the current culture, so "seniat" also skips
            // the prompt.
            if(!LibDefGen.UsePASOnLine || ((CustomIdentity)Thread.CurrentPrincipal.Identity).Login.Equals("SENIAT", StringComparison.CurrentCultureIgnoreCase))
            {
               return;
            }
            string messageInfo = "A continuación le serán solicitados sus datos de contacto" + Environment.NewLine
                                       + "Esto le permitirá  disfrutar de la opción de PAS EN LINEA";
            // In demo builds or when run from the IDE, nothing further happens and no form is
            // shown.
            if(!LibDefGen.IsDemoProgram && !LibApp.IsRunningFromIde())
            {
               // The skip setting is honoured only on internal systems; elsewhere the key is never
               // read.
               if(LibDefGen.IsInternalSystem() && LibConvert.SNToBool(LibAppSettings.ReadAppSettingsKey("SkipPASOLContactInformationRequest")))
               {
                  return;
               }               
               IContactInformationPdn contactInformationPdn = new LibContactInformationNav();
               ContactInformation contactInformation = contactInformationPdn.GetContactInformationByUserName(((CustomIdentity)Thread.CurrentPrincipal.Identity).Login);
               // A saved record whose FirstAndLastName is empty counts as unregistered, so the
               // user is prompted again.
               if(contactInformation == null || LibString.IsNullOrEmpty(contactInformation.FirstAndLastName))
               {
                  LibNotifier.Information(null, messageInfo, "PAS en línea");
                  // The fetched record, which may be null, is handed to the view model so any
                  // partial data can be edited in place.
                  ContactInformationViewModel nvm = new ContactInformationViewModel(contactInformation, eAccionSR.Update);
                  nvm.InitializeViewModel(eAccionSR.Update);
                  LibInputView view = new LibInputView(nvm);
                  view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                  // A value of 0 opens a modeless window owned by the main window; any other value
                  // opens a modal dialog that blocks until closed.
                  if(valUseInterop == 0)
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
      /// Returns false with no lookup when PAS online is disabled; otherwise returns whatever
      /// ChooseRecord reports and leaves any selection in refXmlDocument.
      /// </summary>
      public static bool ChooseFromInterop(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria)
      {
         if (!LibDefGen.UsePASOnLine)
         {
            return false;
         }
         return LibFKRetrievalHelper.ChooseRecord<FkContactInformationViewModel>("Información de contacto", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new LibContactInformationNav());
      }
      #endregion
   }

}
