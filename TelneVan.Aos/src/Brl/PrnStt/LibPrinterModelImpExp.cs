/*
 * Installs printer models from a data file (an XML data set, one element per model with the
 * columns of table PrinterModel). A model already there is left as it is, or replaced when
 * reinstalling; the models' codes come after, from their own file (LibPrinterCodeImpExp).
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PrnStt;

namespace TelneVan.Aos.Brl.PrnStt {
   public class LibPrinterModelImpExp : ILibImpExp {
      XmlDocument ILibImpExp.ImportFile(string valFileName, string valSeparator) {
         return LibPrnSttImpExp.ReadDataFile(valFileName);
      }

      bool ILibImpExp.VerifyIntegrityOfRecord(XmlReader valRecord, XmlDocument refXmlDocResult, StringBuilder refErrors) {
         return LibPrnSttImpExp.Verify(valRecord, refXmlDocResult, refErrors, "Model");
      }

      void ILibImpExp.AddRecord(XmlReader valRecords, LibProgressManager refManager, bool valIsReinstall) {
         LibPrinterModelNav vNav = new LibPrinterModelNav();
         int vCount = 0;
         foreach (XElement vRow in LibPrnSttImpExp.Rows(valRecords)) {
            if (refManager != null && refManager.CancellationPending) {
               break;
            }
            PrinterModel vRecord = new PrinterModel();
            vRecord.Model = LibPrnSttDb.Str(vRow, "Model");
            vRecord.AppliesFor = LibPrnSttDb.Str(vRow, "AppliesFor");
            vRecord.CanPrintInTextModeAsBool = LibPrnSttDb.Str(vRow, "CanPrintInTextMode") == string.Empty || LibPrnSttDb.Bool(vRow, "CanPrintInTextMode");
            LibGpParams vParams = new LibGpParams();
            vParams.AddInString("Model", vRecord.Model, 30);
            bool vExists = vNav.GetData(eProcessMessageType.SpName, "PrinterModelGET", vParams.Get(), false).Count > 0;
            if (!vExists) {
               vNav.DoAction(new List<PrinterModel>() { vRecord }, eAccionSR.Insertar, null, false);
            } else if (valIsReinstall) {
               vNav.DoAction(new List<PrinterModel>() { vRecord }, eAccionSR.Modificar, null, false);
            }
            vCount++;
            if (refManager != null) {
               refManager.ReportProgress(vCount, "Instalando " + vRecord.Model, string.Empty, false);
            }
         }
      }
   }
}
