/*
 * Opens the window for an import-lot menu action. The menu text is mapped to an eAccionSR value.
 * If a "Lote" window with that action is already open, it is brought to the front and nothing else
 * happens. Insert opens the input form as an MDI child of the main form. Other actions open a
 * search form backed by LibImportLotNav.
 */
using TelneVan.DefGen;
using TelneVan.FormApi;
using TelneVan.Navigator;

namespace TelneVan.DataTransfering
{
   public class LibImportLotMenu
   {
      private LibImportLotMenu() {}
      public static void Execute(string valTextActualMenu, ILibTableNav refTableProcess)
      {
         eAccionSR enumAccionACargar = (eAccionSR)new LibEAccionSR().ToInt(valTextActualMenu);

         if (LibApi.IfWindowOfRecordIsOpenedBrintToFront("Lote", enumAccionACargar))
         {
            return;
         }

         LibFrmImportLotInput FrameO;
         if (enumAccionACargar == eAccionSR.Insertar)
         {
            FrameO = new LibFrmImportLotInput("Lote", enumAccionACargar);
            FrameO.MdiParent = LibDefGen.MainForm;
            FrameO.InitLookAndFeelAndSetValues(null, LibDefGen.MainForm);
            FrameO.Show();
         }
         else
         {
            LibFrmSearch FrameInput = new LibFrmSearch();
            LibImportLotNav BMO;
            // Only deletion passes refTableProcess to the navigator.
            if (enumAccionACargar == eAccionSR.Eliminar)
            {
               BMO = new LibImportLotNav(refTableProcess);
            }
            else
            {
               BMO = new LibImportLotNav();
            }
            FrameInput.MdiParent = LibDefGen.MainForm;
            FrameInput.InitLookAndFeel(enumAccionACargar, "Lote", BMO.GetTableName(), BMO);
            FrameInput.Show();
         }
      }

   }
}
