/*
 * Opens the support request form from a menu and offers support-request lookups to interop
 * callers. The form opens only after the availability check succeeds, and error details are copied
 * in only when the caller flags an error.
 */
#region Using directives
using TelneVan.Aos.Base;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using System.Collections.Generic;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Mvvm.Messaging;
using System.Xml;
using System.Security;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.Ccl.PASOnLine;
using System.Windows;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Uil.PASOnLine.ViewModel;
#endregion

namespace TelneVan.Aos.Uil.PASOnLine
{
   public class LibRequestSupportMenu : ILibMenuRequestSupport
   {
      #region ILibMenu Members

      /// <summary>
      /// When the service is unavailable, the check has already shown its reason and the method
      /// returns without opening anything.
      /// </summary>
      void ILibMenuRequestSupport.Ejecuta(eAccionSR valAction, int valUseInterop, bool valIsError, string valError)
      {
         LibPASOnLine libPASOnLine = new LibPASOnLine();
         if(libPASOnLine.IsServiceAvailable(true))
         {
            RequestSupportViewModel viewModel = new RequestSupportViewModel();
            // When valIsError is false the view model keeps its own defaults and valError is
            // ignored.
            if(valIsError)
            {
               viewModel.IsError = true;
               viewModel.ErroInfo = valError;
            }
            viewModel.InitializeViewModel(eAccionSR.RequestSupport, "Enviar");
            LibInputView view = new LibInputView(viewModel);
            view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // A value of 0 opens a modeless window owned by the main window; any other value opens
            // a modal dialog.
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

      /// <summary>
      /// No availability check is made here; the result and any chosen record in refXmlDocument
      /// come from ChooseRecord.
      /// </summary>
      public static bool ChooseFromInterop(ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria)
      {
         return LibFKRetrievalHelper.ChooseRecord<FkRequestSupportViewModel>("Solicitar Soporte", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new LibRequestSupportNav());
      }

      #endregion
   }

}
