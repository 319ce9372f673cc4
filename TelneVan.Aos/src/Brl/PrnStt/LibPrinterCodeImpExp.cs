/*
 * Installs the control codes of the printer models from a data file (an XML data set, one element
 * per code with the columns of table PrinterCode). The codes a model lacks are added; when
 * reinstalling, the file's codes replace the model's.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PrnStt;

namespace TelneVan.Aos.Brl.PrnStt {
   /// <summary>
   /// Import side of the printer codes. The file is read as an XML data set, each record is
   /// checked, and codes are then written one model at a time through LibPrinterCodeNav.
   /// </summary>
   public class LibPrinterCodeImpExp : ILibImpExp {
      /// <summary>
      /// valSeparator is not used, since the file is read as an XML data file.
      /// </summary>
      XmlDocument ILibImpExp.ImportFile(string valFileName, string valSeparator) {
         return LibPrnSttImpExp.ReadDataFile(valFileName);
      }

      bool ILibImpExp.VerifyIntegrityOfRecord(XmlReader valRecord, XmlDocument refXmlDocResult, StringBuilder refErrors) {
         // PrinterModel and Characteristic are the two key columns passed to the shared check.
         return LibPrnSttImpExp.Verify(valRecord, refXmlDocResult, refErrors, "PrinterModel", "Characteristic");
      }

      void ILibImpExp.AddRecord(XmlReader valRecords, LibProgressManager refManager, bool valIsReinstall) {
         LibPrinterCodeNav vNav = new LibPrinterCodeNav();
         int vCount = 0;
         // Rows are grouped by model, so each model gets a single write with its whole code list.
         foreach (IGrouping<string, XElement> vCodesOfModel in LibPrnSttImpExp.Rows(valRecords).GroupBy(r => LibPrnSttDb.Str(r, "PrinterModel"))) {
            // Cancellation is checked only between models, so a model already started is always
            // finished.
            if (refManager != null && refManager.CancellationPending) {
               break;
            }
            LibGpParams vParams = new LibGpParams();
            vParams.AddInString("PrinterModel", vCodesOfModel.Key, 30);
            // A reinstall starts from an empty list, so only the file's codes are sent. Otherwise
            // the list starts from the model's stored codes.
            List<PrinterCode> vCodes = valIsReinstall ? new List<PrinterCode>() : vNav.GetData(eProcessMessageType.SpName, "PrinterCodeGET", vParams.Get()).ToList();
            foreach (XElement vRow in vCodesOfModel) {
               string vCharacteristic = LibPrnSttDb.Str(vRow, "Characteristic");
               // A code that is already in the list keeps its values. If the model has code A and
               // the file has A and B, the list becomes the old A plus the new B. A characteristic
               // repeated in the file keeps its first row.
               if (!vCodes.Any(c => c.Characteristic == vCharacteristic)) {
                  vCodes.Add(new PrinterCode() {
                     PrinterModel = vCodesOfModel.Key, Characteristic = vCharacteristic,
                     Code1 = LibPrnSttDb.Str(vRow, "Code1"), Code2 = LibPrnSttDb.Str(vRow, "Code2"), Code3 = LibPrnSttDb.Str(vRow, "Code3"),
                     Code4 = LibPrnSttDb.Str(vRow, "Code4"), Code5 = LibPrnSttDb.Str(vRow, "Code5"), Code6 = LibPrnSttDb.Str(vRow, "Code6"),
                     Code7 = LibPrnSttDb.Str(vRow, "Code7")
                  });
               }
            }
            // The full list for the model is sent as one Modificar action.
            vNav.DoAction(vCodes, eAccionSR.Modificar);
            // Progress counts models, not codes.
            vCount++;
            if (refManager != null) {
               refManager.ReportProgress(vCount, "Instalando códigos de " + vCodesOfModel.Key, string.Empty, false);
            }
         }
      }
   }
}
