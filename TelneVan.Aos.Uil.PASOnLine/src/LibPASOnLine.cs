/*
 * Checks whether the remote support service is reachable. It optionally tells the user why it is
 * not, and turns every failure except an access violation into a false result.
 */
#region Using Directives

using System;
using System.Net;
using System.Security;
using System.Windows;

using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.Uil.PASOnLine.ViewModel;
using TelneVan.Aos.UI.Mvvm.Ribbon;

#endregion

namespace TelneVan.Aos.Uil.PASOnLine
{
   public class LibPASOnLine
   {
      public bool IsServiceAvailable(bool valShowMessageBox)
      {
         bool retVal = true;

         try
         {
            IRequestSupportPdn requestSupportPdn = new LibRequestSupportNav();
            LibResponse response = requestSupportPdn.ServiceAvailable();
            // On an unsuccessful response, Info is parsed as XML and the Description attribute of
            // the Mensaje element under Mensajes becomes the text shown to the user.
            if (!response.Success)
            {
               LibXmlDataParse xmlDataParse = new LibXmlDataParse(response.Info);
               string dato = xmlDataParse.GetAttributeValue("Mensajes", "Mensaje", "Description");

               if (valShowMessageBox)
               {
                  LibMessages.MessageBox.Information(this, dato, "Solicitar Soporte");
               }
               retVal = false;
            }
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (WebException webExc)
         {
            // Network errors are shown in full only when the caller asked for messages; the result
            // is false either way.
            if (valShowMessageBox)
            {
               LibExceptionDisplay.Show(webExc);
            }

            retVal = false;
         }
         catch (Exception)
         {
            // Any other exception, including one from parsing the response, yields false with
            // nothing shown.
            retVal = false;
         }

         return retVal;
      }

   }
}
