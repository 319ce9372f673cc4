/*
 * The saved print settings of this machine as one element (PrnSettings): its general margins,
 * the graphic options (with the session's report flags), its current printer with the model and
 * the model's control codes. A part with no record is left out.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PrnStt;

namespace TelneVan.Aos.Brl.PrnStt {
   /// <summary>
   /// Builds the PrnSettings element from four lookups. The printer model lookup runs only when a
   /// current printer was found. A part is appended only when its query returns a row, so on a
   /// machine with no saved settings the result is an empty PrnSettings element.
   /// </summary>
   public class LibConfigPrnStt : IConfigPrnStt {
      XElement IConfigPrnStt.GetPrnSettings() {
         XElement vResult = new XElement("PrnSettings");
         // The machine name keys both the margin lookup and the current-printer lookup.
         string vMachineName = LibApp.MachineName();
         LibGpParams vByMachine = new LibGpParams();
         // The length 70 matches the varchar(70) @MachineName parameter of
         // GraphPrnGeneralMarginGET and CurrentPrinterGET.
         vByMachine.AddInString("MachineName", vMachineName, 70);
         // Only the first row counts. FirstOrDefault gives null when the machine has no margins,
         // and the margins part is then skipped.
         GraphPrnGeneralMargin vMargin = new LibGraphPrnGeneralMarginNav().GetData(eProcessMessageType.SpName, "GraphPrnGeneralMarginGET", vByMachine.Get()).FirstOrDefault();
         if (vMargin != null) {
            vResult.Add(new XElement("GraphPrnGeneralMargin",
               new XAttribute("MachineName", vMargin.MachineName),
               new XAttribute("LeftMargin", Number(vMargin.LeftMargin)),
               new XAttribute("TopMargin", Number(vMargin.TopMargin)),
               new XAttribute("RightMargin", Number(vMargin.RightMargin)),
               new XAttribute("BottomMargin", Number(vMargin.BottomMargin))));
         }
         LibGpParams vCurrentSettings = new LibGpParams();
         // The graphic options are read from the row whose Consecutivo is 1, not per machine.
         vCurrentSettings.AddInInteger("Consecutivo", 1);
         GraphPrnSettings vSettings = new LibGraphPrnSettingsNav().GetData(eProcessMessageType.SpName, "GraphPrnSettingsGET", vCurrentSettings.Get()).FirstOrDefault();
         if (vSettings != null) {
            // PrintQuality goes out as its database value, and the yes/no options go out through
            // BoolToSN.
            vResult.Add(new XElement("GraphPrnSettings",
               new XAttribute("SpecifyPrintQuality", LibConvert.BoolToSN(vSettings.SpecifyPrintQualityAsBool)),
               new XAttribute("PrintQuality", LibConvert.EnumToDbValue((int)vSettings.PrintQualityAsEnum)),
               new XAttribute("DisplayPrinterDialog", LibConvert.BoolToSN(vSettings.DisplayPrinterDialogAsBool)),
               new XAttribute("PrintEmitDate", LibConvert.BoolToSN(vSettings.PrintEmitDateAsBool)),
               new XAttribute("PrintPageNumber", LibConvert.BoolToSN(vSettings.PrintPageNumberAsBool)),
               new XAttribute("ShowReportOnlyInViewer", LibConvert.BoolToSN(LibPrnSttGlobals.ShowReportOnlyInViewer)),
               new XAttribute("ShowSqlInViewer", LibConvert.BoolToSN(LibPrnSttGlobals.ShowSqlInViewer)),
               new XAttribute("ShowTraceOfReports", LibConvert.BoolToSN(LibPrnSttGlobals.ShowTraceOfReports)),
               new XAttribute("FontSizeForCompanyName", vSettings.FontSizeForCompanyName.ToString(CultureInfo.InvariantCulture)),
               new XAttribute("DocsWithRif", ((int)vSettings.DocsWithRifAsEnum).ToString(CultureInfo.InvariantCulture))));
         }
         // The printer's model name is the key for the nested model lookup. Without a current
         // printer, neither CurrentPrinter nor PrinterModel is written.
         CurrentPrinter vPrinter = new LibCurrentPrinterNav().GetData(eProcessMessageType.SpName, "CurrentPrinterGET", vByMachine.Get()).FirstOrDefault();
         if (vPrinter != null) {
            vResult.Add(new XElement("CurrentPrinter", new XAttribute("PrinterName", vPrinter.PrinterName)));
            LibGpParams vByModel = new LibGpParams();
            // The length 30 is passed for the model name, as in LibPrinterCodeImpExp.
            vByModel.AddInString("Model", vPrinter.PrinterModel, 30);
            PrinterModel vModel = new LibPrinterModelNav().GetData(eProcessMessageType.SpName, "PrinterModelGET", vByModel.Get(), true).FirstOrDefault();
            if (vModel != null) {
               // Adds one PrinterCode child for each entry in DetailPrinterCode. A model with no
               // codes gives a PrinterModel element that has only CanPrintInTextMode.
               vResult.Add(new XElement("PrinterModel", new XAttribute("CanPrintInTextMode", LibConvert.BoolToSN(vModel.CanPrintInTextModeAsBool)),
                  vModel.DetailPrinterCode.Select(c => new XElement("PrinterCode",
                     new XAttribute("Characteristic", c.Characteristic),
                     new XAttribute("Code1", c.Code1), new XAttribute("Code2", c.Code2), new XAttribute("Code3", c.Code3),
                     new XAttribute("Code4", c.Code4), new XAttribute("Code5", c.Code5), new XAttribute("Code6", c.Code6),
                     new XAttribute("Code7", c.Code7)))));
            }
         }
         return vResult;
      }

      /// <summary>
      /// Formats with the invariant culture so the decimal mark is always a point, whatever the
      /// machine's locale: 2.5m gives "2.5", never "2,5".
      /// </summary>
      private static string Number(decimal valValue) {
         return valValue.ToString(CultureInfo.InvariantCulture);
      }
   }
}
