/*
 * The graphic print options (table GraphPrnSettings, one record: Consecutivo 1). The render mode,
 * the documents that print the RIF and the font size of the company name have no column in that
 * table: they keep the values given here.
 */
using System;
using TelneVan.Aos.Base;
using TelneVan.Reportes;

namespace TelneVan.Aos.Ccl.PrnStt {
   public class GraphPrnSettings {
      public GraphPrnSettings() {
         Clear();
      }

      public int Consecutivo { get; set; }
      public bool SpecifyPrintQualityAsBool { get; set; }
      public ePrintQuality PrintQualityAsEnum { get; set; }
      public bool UseRenderModeAsBool { get; set; }
      public bool DisplayPrinterDialogAsBool { get; set; }
      public bool PrintEmitDateAsBool { get; set; }
      public bool PrintPageNumberAsBool { get; set; }
      public eWhichDocsWithRif DocsWithRifAsEnum { get; set; }
      public int FontSizeForCompanyName { get; set; }

      public eFontSizeCiaName FontSizeForCompanyNameAsEnum {
         get { return LibEnumHelper<eFontSizeCiaName>.Parse(FontSizeForCompanyName.ToString()); }
         set { FontSizeForCompanyName = LibConvert.ToInt(value.GetDescription()); }
      }

      public string NombreOperador { get; set; }
      public DateTime FechaUltimaModificacion { get; set; }

      public void Clear() {
         Consecutivo = 1;
         SpecifyPrintQualityAsBool = false;
         PrintQualityAsEnum = ePrintQuality.Normal;
         UseRenderModeAsBool = false;
         DisplayPrinterDialogAsBool = false;
         PrintEmitDateAsBool = false;
         PrintPageNumberAsBool = false;
         DocsWithRifAsEnum = eWhichDocsWithRif.Ninguno;
         FontSizeForCompanyName = 10;
         NombreOperador = string.Empty;
         FechaUltimaModificacion = LibDate.Today();
      }
   }
}
