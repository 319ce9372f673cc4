/*
 * A printer model (table PrinterModel) with its control codes (table PrinterCode) as detail.
 */
using System;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Ccl.PrnStt {
   public class PrinterModel {
      public PrinterModel() {
         Clear();
      }

      public string Model { get; set; }
      public string AppliesFor { get; set; }
      public bool CanPrintInTextModeAsBool { get; set; }
      public GBindingList<PrinterCode> DetailPrinterCode { get; set; }
      public string NombreOperador { get; set; }
      public DateTime FechaUltimaModificacion { get; set; }

      /// <summary>
      /// Clear is also what the constructor runs, so a new model and a cleared one hold the same
      /// values.
      /// </summary>
      public void Clear() {
         Model = string.Empty;
         AppliesFor = string.Empty;
         // This flag starts true, the only flag in this class that does.
         CanPrintInTextModeAsBool = true;
         // A new list replaces the old one; a list a caller still holds is detached, not emptied.
         DetailPrinterCode = new GBindingList<PrinterCode>();
         NombreOperador = string.Empty;
         FechaUltimaModificacion = LibDate.Today();
      }
   }
}
