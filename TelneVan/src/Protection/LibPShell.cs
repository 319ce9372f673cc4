/*
 * Launches two external helper programs, GSPDS.exe and GSMR.exe, and builds their command lines.
 * ExecGSPDS resolves the GSPDS path, checks it with CanShellGSPDS, and only then starts the real
 * action with arguments from ArgumentGSPDS and waits for it. The check runs GSPDS with the
 * validate action, which must write a temporary file naming the expected version, and it retries
 * with longer waits. ExecuteGSMR runs GSMR.exe from the application directory with an encrypted
 * action code. When LibApp.IsOS98SE or IsOSME is true, that request goes through a temporary .16b
 * file instead of the command line.
 */
using System;
using System.Text;
using System.Diagnostics;
using TelneVan.Base;
using TelneVan.IOMng;
using TelneVan.DefGen;
using TelneVan.Encrypt;

namespace TelneVan.Protection {
   internal class LibPShell {
      #region Funciones de Conversion ActionToInvoke

      /// <summary>
      /// Maps an action to the code sent as the ACTION parameter; an unmatched value yields "",
      /// which ToCommandLineParameter turns into "/ACTION= ".
      /// </summary>
      public static string ActionToInvokeGSPDSToStr(eActionToInvokeGSPDS valValue) {
         switch (valValue) {
            case eActionToInvokeGSPDS.ManageLicense:
               return "1";

            case eActionToInvokeGSPDS.CheckLicense:
               return "2";

            case eActionToInvokeGSPDS.ValidateShell:
               return "3";

            default: {
                  return "";
               }
         }
      }

      /// <summary>
      /// Yields the codes that ArgumentGSMR encrypts before passing them to GSMR; an unmatched
      /// value yields "".
      /// </summary>
      public static string ActionToInvokeGSMRToStr(eActionToInvokeGSMR valValue) {
         switch (valValue) {
            case eActionToInvokeGSMR.SaveRk:
               return "0";

            case eActionToInvokeGSMR.DelRk:
               return "1";

            case eActionToInvokeGSMR.ReadFile:
               return "2";

            default: {
                  return "";
               }
         }
      }
      #endregion

      /// <summary>
      /// Returns without starting anything when CanShellGSPDS fails, because that method has
      /// already shown the error. A valMillisecondsToWait of zero or less means an unbounded wait.
      /// </summary>
      internal static void ExecGSPDS(string valGSPDSVersion, eActionToInvokeGSPDS valAction, string valFileName,
                                     string valCurrentConnectionstring, ProcessWindowStyle valWindowStyle,
                                     int valMillisecondsToWait, int valCommandTimeOut) {
         
         bool bOkShell = false;
         ProcessStartInfo psiLicSystemPds = ProcessGSPDS(valGSPDSVersion); 

         // ManageLicense only needs the executable to exist; CheckLicense and ValidateShell first
         // run the validate probe, which can block for three minutes or longer.
         bOkShell = CanShellGSPDS(valGSPDSVersion, psiLicSystemPds.FileName, valAction == eActionToInvokeGSPDS.ManageLicense);
         if (bOkShell) {
            psiLicSystemPds.Arguments = ArgumentGSPDS(valAction, valFileName, valCurrentConnectionstring, valCommandTimeOut);
            psiLicSystemPds.WindowStyle = valWindowStyle;
            // Starts the executable directly, while the probe in CanShell starts it with
            // UseShellExecute set to true.
            psiLicSystemPds.UseShellExecute = false;
        
            Process pProccess = Process.Start(psiLicSystemPds);

            pProccess.Refresh();
            // On a timed wait, a process still running at the deadline is killed and the user is
            // told the license manager was closed.
            if (valMillisecondsToWait > 0) {
               pProccess.WaitForExit(valMillisecondsToWait);
               if (!pProccess.HasExited) {
                  pProccess.Kill();
                  LibMsg.Error("El Administrador de Licencia se ha cerrado pues concluyó el tiempo de espera pautado para realizar estos procesos.", "Administrador de Licencia");
               }
            }
            else {
               // On an unbounded wait, the call blocks until GSPDS exits and then releases the
               // process handle.
               pProccess.WaitForExit();
               pProccess.Close();
            }
         }
      }

      /// <summary>
      /// Returns true only when GSMR.exe was found, started and has exited. An invalid action, a
      /// missing executable or any exception leaves the result false after a message is shown.
      /// </summary>
      internal static bool ExecuteGSMR(eActionToInvokeGSMR valAction, string valPath) {
         StringBuilder sMsg = new StringBuilder();
         bool bResult = false;
         try {
            // ReadFile is rejected here because ArgumentGSMR chooses it internally for the
            // file-based request.
            if (valAction != eActionToInvokeGSMR.SaveRk && valAction != eActionToInvokeGSMR.DelRk) {
               LibMsg.Programmer("Acción no válida para ExecuteGSMR");
            }
            else {
               string sFileNameGSMR = "";
                  sFileNameGSMR = AppDomain.CurrentDomain.BaseDirectory + "GSMR.exe ";
               if (LibIO.FileExists(sFileNameGSMR)) {
                  ProcessStartInfo psiLicSystemMr = new ProcessStartInfo();
                  psiLicSystemMr.FileName = sFileNameGSMR;
                  psiLicSystemMr.Arguments = ArgumentGSMR(valAction, valPath);
                  psiLicSystemMr.WindowStyle = ProcessWindowStyle.Minimized;
                  Process pProcess = Process.Start(psiLicSystemMr);
                  // Waits with no time limit, so the caller blocks for as long as GSMR runs.
                  pProcess.WaitForExit();
                  bResult = true;
                  // Removes the .16b request file that ArgumentGSMR wrote, now that GSMR has
                  // finished with it.
                  if (LibApp.IsOS98SE() || LibApp.IsOSME()) {
                     LibFile.DeleteFilesWithPattern(LibApp.AppPath(), LibDefGen.ProgramInfo.ProgramInitials + "*.16b");
                  }
               }
               else {
                  sMsg.Append("Faltan archivos imprescindibles en su directorio de instalación. ");
                  sMsg.Append("Por favor vuelva a ejecutar el instalador y Repare la instalación.");
                  sMsg.Append("\nSi el error persiste, comuníquese con ");
                  sMsg.Append(LibDefGen.CyretraName());
                  LibMsg.Error(sMsg.ToString(), "INSTALACION INCOMPLETA");
               }
            }
         }
         catch (System.ComponentModel.Win32Exception eWin32) {
            LibMsg.Programmer(eWin32.Message);
         }
         catch (System.Exception e) {
            LibError.Show(e);
         }
         return bResult;
      }

      /// <summary>
      /// Encrypts with DES through LibCryptography. It is applied to action codes and to the .16b
      /// file name, but never to valPath.
      /// </summary>
      internal static string EncryptTextForGSMR(string vText) {
         return (LibCryptography.SymEncryptDES(vText));
      }


      /// <summary>
      /// Concatenates "/NAME=value " tokens in a fixed order. For example, CheckLicense with file
      /// C:\out.txt and timeout 60 begins "/LANG=C /ACTION=2 /DESTINO=C:\out.txt /CTMO=60 " and
      /// then adds the program-info tokens.
      /// </summary>
      private static string ArgumentGSPDS(eActionToInvokeGSPDS valValue, string valFileName,
                                          string valCurrentConnectionString, int valCommandTimeOut) {
         LibEncrypt libEnc = new LibEncrypt();
         StringBuilder strb = new StringBuilder();
         strb.Append(ToCommandLineParameter("C", "LANG"));
         strb.Append(ToCommandLineParameter(ActionToInvokeGSPDSToStr(valValue), "ACTION"));
         strb.Append(ToCommandLineParameter(valFileName, "DESTINO"));
         // A timeout of 30 or less is left off entirely.
         if (valCommandTimeOut > 30) {
            strb.Append(ToCommandLineParameter(LibConvert.ToStr(valCommandTimeOut), "CTMO"));
         }
         // ValidateShell receives only LANG, ACTION, DESTINO and possibly CTMO; the license
         // actions also get program identity, the connection string, the database directory and
         // the country.
         if (valValue == eActionToInvokeGSPDS.ManageLicense || valValue == eActionToInvokeGSPDS.CheckLicense) {
            strb.Append(ToCommandLineParameter(LibDefGen.ProgramInfo.ProgramInitials, "SIGLAS"));
            strb.Append(ToCommandLineParameter(LibDefGen.ProgramInfo.ProgramVersion, "VERSION"));
            strb.Append(ToCommandLineParameter(LibDefGen.ProgramInfo.DateOfVersion.ToString("dd/MM/yyyy"), "FECVERSION"));
            // The connection string is encrypted with LibEncrypt, with "3" as the second argument,
            // before it reaches the command line.
            strb.Append(ToCommandLineParameter(libEnc.EncryptText(valCurrentConnectionString, "3"), "CS"));
            strb.Append(ToCommandLineParameter(LibWorkPaths.DataBaseDir, "ULS"));
            strb.Append(ToCommandLineParameter(LibDefGen.ProgramInfo.Country, "PAIS"));
         }
         return (strb.ToString());
      }

      /// <summary>
      /// Normally returns the encrypted action code, a space and the raw path; for example, SaveRk
      /// gives EncryptTextForGSMR("0") + " " + valPath. On the 98 SE/ME branch that same text goes
      /// into a file instead, and the arguments become the encrypted ReadFile code plus the
      /// encrypted file name.
      /// </summary>
      private static string ArgumentGSMR(eActionToInvokeGSMR valAction, string valPath) {
         string sParameter = "";
         if (LibApp.IsOS98SE() || LibApp.IsOSME()) {
            // Removes older request files first, so only the file written below exists for this
            // call.
            LibFile.DeleteFilesWithPattern(LibApp.AppPath(), LibDefGen.ProgramInfo.ProgramInitials + "*.16b");
            string sFileName = LibIO.GenerateRandomFileName(LibDefGen.ProgramInfo.ProgramInitials, "16b");
            LibIO.WriteLineInFile(LibApp.AppPath() + sFileName, 
                                  EncryptTextForGSMR(ActionToInvokeGSMRToStr(valAction)) + " " + valPath, true);
            sParameter = EncryptTextForGSMR(ActionToInvokeGSMRToStr(eActionToInvokeGSMR.ReadFile)) +
                         " " + EncryptTextForGSMR(sFileName);
         }
         else {
            sParameter = EncryptTextForGSMR(ActionToInvokeGSMRToStr(valAction)) + " " + valPath;
         }
         return (sParameter);
      }

      /// <summary>
      /// Wraps the value in quotes when a space occurs after its first character (IndexOf &gt; 0).
      /// The name is uppercased, and every token ends with a space so that tokens can be appended
      /// directly.
      /// </summary>
      private static string ToCommandLineParameter(string valValue, string valParameterName) {
         string sResult = "";
         if (LibString.IndexOf(valValue, " ") > 0) {
            valValue = '"' + valValue + '"';
         }
         sResult = "/" + valParameterName.ToUpper() + "=" + valValue + " ";
         return (sResult);
      }

      /// <summary>
      /// For example, version " 2.1 " resolves to &lt;Cyretra program files
      /// dir&gt;\Bin\GS\v2.1\GSPDS.exe. The method only builds the path; CanShell checks that the
      /// file exists.
      /// </summary>
      private static ProcessStartInfo ProcessGSPDS(string valVersion) {
         ProcessStartInfo psiProcessStartInfo = new ProcessStartInfo();

         string sPathToSearchGSPDS = "";

         // When running from the IDE, it prefers the GSPDS debug build under the libnet tree and
         // falls back to the installed path if that directory is missing.
         if (LibApp.IsRunningFromIde()) {
            sPathToSearchGSPDS = LibNetDir() + "GSPDS\\GSPDS\\bin\\Debug\\";
            if (!LibIO.DirExists(sPathToSearchGSPDS)) {
               sPathToSearchGSPDS = "";
            }
         }
         if (sPathToSearchGSPDS.Length == 0) {
            sPathToSearchGSPDS = System.IO.Path.Combine(LibIO.GetProgramFilesCyretraDir(), "Bin\\GS\\v" + valVersion.Trim());
         }
         psiProcessStartInfo.FileName = System.IO.Path.Combine(sPathToSearchGSPDS, "GSPDS.exe");
         return (psiProcessStartInfo);
      }

      /// <summary>
      /// Rebuilds BaseDirectory segment by segment and replaces the first "dotnet" segment, along
      /// with everything after it, with "libnet\". For example, D:\src\dotnet\App\bin\ becomes
      /// D:\src\libnet\.
      /// </summary>
      private static string LibNetDir() {
         StringBuilder strbRutaCompilacionEnDesarrollo = new StringBuilder();
         string[] sReduccionRutaCompilacion = AppDomain.CurrentDomain.BaseDirectory.Split(new char[] { '\\' });
         foreach (string sDirName in sReduccionRutaCompilacion) {
            if (sDirName == "dotnet") {
               strbRutaCompilacionEnDesarrollo.Append("libnet\\");
               break;
            }
            else {
               strbRutaCompilacionEnDesarrollo.Append(sDirName + "\\");
            }
         }
         return (strbRutaCompilacionEnDesarrollo.ToString());
      }

      private static int CanShell(string valVersion, string valFileName, string valDirForTmpFile,
                                  bool valWaitInfinite, bool valCheckOnlyExistenceOfGSPDS) {
         //result
         // -1 : el archivo no existe
         // -2 : No se retorno del Shell. Debe invocarse nuevamente modo valWaitInfinite
         //  1 : La version del GSPDS instalado no coincide con la version de BD
         //  0 : OK
         int iResult = -1;
         StringBuilder sMsg = new StringBuilder();
         // Primero verificamos existencia de archivo
         if (!LibIO.FileExists(valFileName)) {
            return (iResult);
         }
         // Existence-only mode returns 0 without launching anything, which CanShellGSPDS uses for
         // ManageLicense and for its last retry.
         if (valCheckOnlyExistenceOfGSPDS) {
            return 0;
         }

         string sFileForCal;
         ProcessStartInfo psiLicSystemPDS = new ProcessStartInfo();
         Process pProccess;
         // The temporary file name is random and prefixed with the program initials plus "can".
         // GSPDS is told to write the file through the PUEDOCONTINUAR parameter.
         string sTempFile = System.IO.Path.Combine(valDirForTmpFile, LibIO.GenerateRandomFileName(LibDefGen.ProgramInfo.ProgramInitials + "can", "1"));

         // Any stale file with that name is removed so that only output from this run is read; a
         // failed delete is ignored.
         try {
            // Se hace para evitar diferencias si el nombre de archivo fuera 
            // aleatorio.
            LibIO.DeleteFile(sTempFile);
         }
         catch { }

         sMsg.Append(ToCommandLineParameter(ActionToInvokeGSPDSToStr(eActionToInvokeGSPDS.ValidateShell), "ACTION"));
         sMsg.Append(ToCommandLineParameter(sTempFile, "PUEDOCONTINUAR"));

         psiLicSystemPDS.Arguments = sMsg.ToString();
         psiLicSystemPDS.WindowStyle = ProcessWindowStyle.Normal;
         psiLicSystemPDS.UseShellExecute = true;
         psiLicSystemPDS.FileName = valFileName;
         pProccess = Process.Start(psiLicSystemPDS);

         // The bounded wait is 180000 ms, which is three minutes. A process that is still running
         // is not killed; its handle is released, and the method goes on to look for the file.
         if (!valWaitInfinite) {
            pProccess.WaitForExit(180000);
         }
         else {
            pProccess.WaitForExit();
         }
         pProccess.Close();
         pProccess.Dispose();

         // The file content is searched for "VERSION=" plus valVersion as a substring. For version
         // 2.1, content "VERSION=2.1" gives 0, and so does "VERSION=2.10"; content without it
         // gives 1.
         if (LibIO.FileExists(sTempFile)) {
            sFileForCal = LibIO.ReadFile(sTempFile);
            if (LibString.IndexOf(sFileForCal, "VERSION=" + valVersion) >= 0) {
               iResult = 0;
            }
            else {
               iResult = 1;
            }

            // The file is deleted after reading, so a later probe cannot see this result.
            LibIO.DeleteFile(sTempFile);
         }
         else { //the file was not created. 
            // No file means GSPDS did not respond in time or could not write to the directory,
            // which the caller treats as a reason to wait longer.
            iResult = -2;
         }
         return iResult;
      }

      /// <summary>
      /// Escalates in steps: a probe with a three-minute wait, then on -2 a probe with an unbounded
      /// wait, then on a second -2 an existence-only check. If the executable still exists at that
      /// point, the check succeeds without any probe output. Any remaining failure is shown to the
      /// user, and false is returned.
      /// </summary>
      private static bool CanShellGSPDS(string valGSPDSVersion, string valFileName, bool valCheckOnlyExistenceOfGSPDS) {
         //result
         // -1 : el archivo no existe
         // -2 : No se retorno del Shell. Debe invocarse nuevamente modo valWaitInfinite
         //  1 : La version del GSPDS instalado no coincide con la version de BD
         //  0 : OK
         string sMsg = "";
         int iResult = -1;
         bool bResult = false;

         DateTime dtStart = DateTime.Now;
         // tsTimeLap starts as the time of day and is replaced by a measured duration only when
         // the second probe runs. The value appears in the -2 message.
         TimeSpan tsTimeLap = dtStart.TimeOfDay;

         // Probe files are written to the application directory, which is why the -2 message asks
         // about write permission there.
         string sDirForTmpFile = LibApp.AppPath();

         iResult = CanShell(valGSPDSVersion, valFileName, sDirForTmpFile, false, valCheckOnlyExistenceOfGSPDS);


         if (iResult == 0) {
            bResult = true;
         }
         else {
            if (iResult == -2) {
               DateTime dtLastInit = DateTime.Now;
               iResult = CanShell(valGSPDSVersion, valFileName, sDirForTmpFile, true, valCheckOnlyExistenceOfGSPDS);
               tsTimeLap = DateTime.Now.Subtract(dtLastInit);
               if (iResult == 0) {
                  bResult = true;
               }
               else {
                  if (iResult == -2) {
                     iResult = CanShell(valGSPDSVersion, valFileName, sDirForTmpFile, true, true);
                     if (iResult == 0) {
                        bResult = true;
                     }
                  }
               }
            }
         }

         if (!bResult) {
            StringBuilder strb = new StringBuilder();
            if (iResult < 0) {
               if (iResult == -1) {
                  strb.AppendLine("No fue encontrado el Administrador de Licencia.");
                  strb.Append("Repare o reinstale la aplicación '");
                  strb.Append(LibDefGen.ProgramInfo.ProgramName);
                  strb.AppendLine("'.");
                  strb.Append("Si el error persiste, comuníquese con ");
                  strb.AppendLine(LibDefGen.CyretraName());
                  LibMsg.Error(strb.ToString(), "ERROR DE INSTALACION");
               }
               else {
                  if (iResult == -2) {
                     sMsg = "TS: " + tsTimeLap.TotalSeconds.ToString() + "." + valGSPDSVersion + " s.";
                     strb.AppendLine(sMsg);
                     strb.Append("No fue posible ejecutar correctamente el Administrador de Licencia de ");
                     strb.AppendLine(LibDefGen.CyretraName());
                     strb.AppendLine("Verifique que:");
                     strb.Append("\t*  Tiene permisos de escritura en el directorio: ");
                     strb.AppendLine(sDirForTmpFile);
                     LibMsg.Error(strb.ToString(), "ERROR");
                  }
               }
            }
            else if (iResult == 1) {
               strb.AppendLine("La versión de Administrador de Licencia a la cual está asociada este proceso no se corresponde con la que realmente está instalada.");
               strb.AppendLine("Debe Reparar o Reinstalar la aplicación actual.");
               LibMsg.Error(strb.ToString(), "ERROR DE INSTALACION");
            }
            else {
               strb.Append("Ocurrió la excepción 'PEAL021");
               strb.Append(valGSPDSVersion);
               strb.Append("'. No se pueden ejecutar los procesos de Administración de Licencia de la aplicación '");
               strb.Append(LibDefGen.ProgramInfo.ProgramName);
               strb.AppendLine("'.");
               strb.Append("Comuníquese con ");
               strb.AppendLine(LibDefGen.CyretraName());
               LibMsg.Error(strb.ToString(), "ERROR DE INSTALACION");
            }
         }
         return (bResult);
      }
   }
   /// <summary>
   /// Ménsaje amigable que permitirá saber si ya se puede acceder a GSPDS o hubo algún problema.
   /// </summary>
   internal static class LibExitCode {
      /// <summary>
      /// valor para el Exitcode que indica falta un argumento en la línea de comandos
      /// </summary>
      static public int MissingParameters {
         get {
            return 1;
         }
      }
      /// <summary>
      /// valor para el Exitcode que indica que se ha producido un error
      /// </summary>
      static public int UnexpectedError {
         get {
            return -1;
         }
      }
   }
}
