/*
 * Runs the backup, special backup, restore or restore-history action chosen from a menu, and picks
 * the action from the text of the menu item. Each action except history opens a LibFrmBackUp
 * dialog modally over the main form, which stays disabled until the dialog closes. The history
 * action prints a text file instead. Nothing runs while another form is open, and both backup
 * actions are refused on a database whose name marks it as invalid, while restore is still
 * allowed.
 */
using System;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DefGen;

namespace TelneVan.Backup
{
   public class LibBackUpMenu
   {
      public LibBackUpMenu()
      {
      }

      public static void Execute(ILibBackupRestore refZipInterface, String valTextActualMenu)
      {
         if (LibBaseApi.ExistOpenForm())
         {
            LibMsg.CloseAllWindowsToPerformAction(valTextActualMenu, LibDefGen.IsMultiUserVersion, true);
            return;
         }
         LibFrmBackUp insBackupFrm;
         // The search ignores case, so a database name containing _INVALIDA in any casing blocks
         // both backup branches.
         bool isValidDataBase = LibDefGen.DataBaseInfo.DataBaseName.IndexOf("_INVALIDA", StringComparison.CurrentCultureIgnoreCase) < 0;
         string alertMessage = "No está permitido ejecutar procesos de Respaldo en esta Base de Datos.";

         if (valTextActualMenu.StartsWith("Histórico"))
         {
            ShowRestoreHistory();
            return;
         }

         // The order of these tests matters. An exact match on the Respaldar text gives the plain
         // backup. Only after that does a text that merely starts with it give the special backup,
         // which receives the full menu text. Any other text falls through to restore.
         if (valTextActualMenu.Equals(LibEAccionSR.ToString(eAccionSR.Respaldar), StringComparison.CurrentCultureIgnoreCase))
         {
            if (isValidDataBase)
            {
               insBackupFrm = new LibFrmBackUp();
               insBackupFrm.InitLookAndFeelForBackUp(refZipInterface, LibWorkPaths.ProgramDir);
               LibDefGen.MainForm.Enabled = false;
               insBackupFrm.ShowDialog(LibDefGen.MainForm);
               insBackupFrm.Dispose();
               LibDefGen.MainForm.Enabled = true;
            }
            else
               LibMsg.Alert(alertMessage, "Base de Datos Inválida");
         }
         else if (valTextActualMenu.StartsWith(LibEAccionSR.ToString(eAccionSR.Respaldar), StringComparison.CurrentCultureIgnoreCase))
         {
            if (isValidDataBase)
            {
               insBackupFrm = new LibFrmBackUp();
               insBackupFrm.InitLookAndFeelForBackUpSpecial(refZipInterface, LibWorkPaths.ProgramDir, valTextActualMenu);
               LibDefGen.MainForm.Enabled = false;
               insBackupFrm.ShowDialog(LibDefGen.MainForm);
               insBackupFrm.Dispose();
               LibDefGen.MainForm.Enabled = true;
            }
            else
               LibMsg.Alert(alertMessage, "Base de Datos Inválida");
         }
         else
         {
            insBackupFrm = new LibFrmBackUp();
            insBackupFrm.InitLookAndFeelForRestore(refZipInterface, LibWorkPaths.ProgramDir, LibWorkPaths.LogicUnitDir);
            LibDefGen.MainForm.Enabled = false;
            insBackupFrm.ShowDialog(LibDefGen.MainForm);
            // This is read before Dispose. When the restore dialog reports checked companies, the
            // log of records that were not recovered is shown on screen.
            if (insBackupFrm.CompaniesCheckedIndicesCount > 0)
            {
               TelneVan.LibLibraryRpt.PrintGenericTextFile(TelneVan.Reportes.ePrintingDevice.Screen, "REGISTROS NO RECUPERADOS",
                 LibRestore.LogPathAndFileName, false, false);
            }
            insBackupFrm.Dispose();

            LibDefGen.MainForm.Enabled = true;
         }

      }

      private static void ShowRestoreHistory()
      {
         TelneVan.LibLibraryRpt.PrintGenericTextFile(TelneVan.Reportes.ePrintingDevice.Screen, LibDefGen.ProgramInfo.ProgramInitials + " - Histórico de Restauración de Datos",
           LibRestore.RestoreHistoryFileName(LibWorkPaths.LogicUnitDir), true, false);
      }
   }

}
