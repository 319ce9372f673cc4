/*
 * Sets up a named connection of the configuration file through the SQL login screen and tells
 * whether the database can be reached with it afterwards.
 */
using TelneVan.Aos.Brl;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Wpf.ViewModel;

namespace TelneVan.Aos.Uil.Settings {
   public class LibConfigDataAccess {
      /// <summary>
      /// Without valEditCurrentInfo a connection that already works is kept as it is. Otherwise the
      /// login screen opens with the current values of valCnnKeyName and saves what the user
      /// accepts (encrypted when valEncryptCS).
      /// </summary>
      public bool ReadConfigAndConnectDataBase(string valCnnKeyName, bool valEncryptCS, bool valEditCurrentInfo, string valInitialsOfProgram) {
         if (!valEditCurrentInfo && LibBusiness.TestConnetion(valCnnKeyName)) {
            return true;
         }
         LibSqlLoginViewModel vViewModel = new LibSqlLoginViewModel("Servidor de Base de Datos (Login)", valInitialsOfProgram);
         vViewModel.CnnKeyName = valCnnKeyName;
         vViewModel.EncryptCS = valEncryptCS;
         vViewModel.InitializeCurrentInfoBDDAudit();
         if (LibMessages.EditViewModel.ShowEditor(vViewModel, true)) {
            return LibBusiness.TestConnetion(valCnnKeyName);
         }
         return false;
      }
   }
}
