/*
 * The list report of a search screen: RunReport asks the module's data retriever for the rows
 * that match the search parameters, and SendReportToDevice prints the columns of the field
 * formats through the generic list of the framework.
 */
using System.Data;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;

namespace TelneVan.Aos.ARRpt.Reports {
   public class LibGenericList : ILibRpt {
      private readonly string _ModuleName;
      private readonly ILibReportInfo _ReportInfo;
      private readonly LibCollFieldFormatForGrid _FieldsFormat;
      private readonly LibGpParams _Params;
      private DataTable _Data;

      public LibGenericList(string initModuleName, ILibReportInfo initReportInfo, LibCollFieldFormatForGrid initFieldsFormat, LibGpParams initParams) {
         _ModuleName = initModuleName;
         _ReportInfo = initReportInfo;
         _FieldsFormat = initFieldsFormat;
         _Params = initParams;
      }

      public LibProgressManager Worker { get; set; }

      public void RunReport() {
         ReportProgress(0, "Buscando los datos de " + _ModuleName);
         XmlDocument vRows = null;
         _Data = new DataTable(_ModuleName);
         if (_ReportInfo != null && _ReportInfo.GetDataFromModule(_ModuleName, ref vRows, _Params.Get())) {
            foreach (XmlNode vRow in vRows.DocumentElement.ChildNodes) {
               DataRow vDataRow = _Data.NewRow();
               foreach (XmlNode vField in vRow.ChildNodes) {
                  string vName = XmlConvert.DecodeName(vField.Name);
                  if (!_Data.Columns.Contains(vName)) {
                     _Data.Columns.Add(vName, typeof(string));
                  }
                  vDataRow[vName] = vField.InnerText;
               }
               _Data.Rows.Add(vDataRow);
            }
         }
         ReportProgress(100, "Datos de " + _ModuleName + " listos");
      }

      public void SendReportToDevice() {
         if (_Data == null) {
            RunReport();
         }
         new LibARGenericList(_Data, _FieldsFormat, "Lista de " + _ModuleName).PrintReport(false, false);
      }

      public void SendReportToDevice(bool valStartDefaultAppForFile, bool valAskIfOpenFile) {
         // The list goes to the screen, so there is no file to open or ask about.
         SendReportToDevice();
      }

      private void ReportProgress(double valPercentProgress, string valMessage) {
         if (Worker != null) {
            Worker.ReportProgress(valPercentProgress, valMessage, false);
         }
      }
   }
}
