/*
 * Shows a modal open-file dialog, configured for choosing one existing file, and returns the path
 * the user picked. An empty string means the user did not confirm.
 */
using System;
using System.Windows.Forms;

namespace TelneVan.Base
{
   public class LibCommonDialog
   {
      /// <summary>
      /// Protected so the class is used only through its static method, or through a subclass.
      /// </summary>
      protected LibCommonDialog()
      {
      }
      //************************************
      // Method:    SearchFileName

      /// <summary>
      /// <returns>string</returns>
      /// Sample  : 		CadenaRetorno = LibImportData.LibCommonDialog.SearchFileName( this, mOpenFileDialog1, "Dile donde esta el POS", "Archivos mdb (*.mdb)|*.mdb");
      /// </summary>
      //************************************
      public static string SearchFileName(IWin32Window refOwner, OpenFileDialog refDialog, string valTitle, string valFilter)
      {
         // Stays empty when the dialog closes with anything other than OK.
         string result = "";
         refDialog.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
         refDialog.Title = valTitle;
         // With false, a folder change the user makes in the dialog can remain the process's
         // current directory afterwards.
         refDialog.RestoreDirectory = false;
         refDialog.AddExtension = true;
         refDialog.CheckFileExists = true;
         refDialog.CheckPathExists = true;
         refDialog.Multiselect = false;
         refDialog.Filter = valFilter;

         if (refDialog.ShowDialog(refOwner) == DialogResult.OK)
            result = refDialog.FileName;
         return result;
      }
   }

}
