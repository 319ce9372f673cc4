/*
 * The "Acerca de" report printed from the About window: the program, the database it works on,
 * the working directory, the date and the user, written as a text file and printed through the
 * library's generic text report (TelneVan.LibLibraryRpt.PrintGenericTextFile).
 */
using System.Collections.Generic;
using System.IO;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.ARRpt.Reports {
   public class LibAbout : ILibRpt {
      private ePrintingDevice _PrintingDevice;
      private eExportFileFormat _ExportFileFormat;
      private string _TypeDatabase;
      private string _DatabaseServer;
      private string _CurrentUser;
      private string _ProgramName;
      private string _ProgramType;
      private string _FileName = "";

      public LibProgressManager Worker { get; set; }

      public LibAbout(ePrintingDevice initPrintingDevice, eExportFileFormat initExportFileFormat, string initTypeDatabase, string initDatabaseServer, string initCurrentUser, string initProgramName, string initProgramType) {
         _PrintingDevice = initPrintingDevice;
         _ExportFileFormat = initExportFileFormat;
         _TypeDatabase = initTypeDatabase;
         _DatabaseServer = initDatabaseServer;
         _CurrentUser = initCurrentUser;
         _ProgramName = initProgramName;
         _ProgramType = initProgramType;
      }

      /// <summary>
      /// RunReport must run before SendReportToDevice, because only RunReport sets _FileName.
      /// Otherwise the printer gets the empty initial name.
      /// </summary>
      public void RunReport() {
         List<string> vLines = new List<string>();
         vLines.Add(_ProgramName + "®");
         // The type line is left out when it is empty. The version lines below appear only when
         // LibDefGen.ProgramInfo has been set, so the file can lack them.
         if (!LibString.IsNullOrEmpty(_ProgramType, true)) {
            vLines.Add(_ProgramType);
         }
         vLines.Add("");
         if (LibDefGen.ProgramInfo != null) {
            vLines.Add("Versión: " + LibDefGen.AjustaNumeroVersionSiAplica(LibDefGen.ProgramInfo.ProgramVersion) + " del " + LibConvert.ToStr(LibDefGen.ProgramInfo.DateOfVersion, "dd/MM/yyyy"));
            vLines.Add("Versión Librería: " + LibDefGen.ProgramInfo.TelneVanVersion);
         }
         vLines.Add("Tipo de Base de Datos: " + _TypeDatabase);
         vLines.Add("Servidor: " + _DatabaseServer);
         vLines.Add("Directorio de Trabajo: " + LibWorkPaths.ProgramDir);
         vLines.Add("Fecha: " + LibConvert.ToStr(LibDate.Today(), "dd/MM/yyyy"));
         vLines.Add("Usuario: " + _CurrentUser);
         // The file goes to a fixed name in the temp folder and is overwritten on every run. It is
         // written with Encoding.Default, the system code page, so characters such as ® and
         // accented letters are stored in that page's bytes.
         _FileName = Path.Combine(Path.GetTempPath(), "AcercaDe.txt");
         File.WriteAllLines(_FileName, vLines.ToArray(), System.Text.Encoding.Default);
      }

      public void SendReportToDevice() {
         // This prints whatever RunReport last wrote under _FileName. The title joins "Acerca de "
         // with the program name, without the ® mark the file carries.
         TelneVan.LibLibraryRpt.PrintGenericTextFile(_PrintingDevice, "Acerca de " + _ProgramName, _FileName, true, false);
      }

      /// <summary>
      /// The two flags do not change the output; this overload prints the same as the parameterless
      /// one.
      /// </summary>
      public void SendReportToDevice(bool valStartDefaultAppForFile, bool valAskIfOpenFile) {
         SendReportToDevice();
      }
   }
}
