/*
 * Static helpers that prepare ActiveReports reports and send them out. They bind a SQL data source
 * to a report, configure date text boxes and page headers from the global print settings, and
 * route a report or a rendered document to the screen, a printer or disk. Both routing methods
 * first let the viewer setting override the device. A separate path shows a report's file trace in
 * a dialog. From there the user can continue, cancel, rename a user-modified file, or reinstall
 * the original reports by unzipping the program's archive into the originals folder.
 */
using System;
using DataDynamics.ActiveReports;
using TelneVan.Base;
using static LibDb;

namespace TelneVan.Reportes
{
   public class LibReport : LibARReport
   {
      protected LibReport()
         : base()
      {
      }

      /// <summary>
      /// Returns false and leaves the report's DataSource untouched when valSql has no length as
      /// measured by LibString.Len. Otherwise the date-format prefix is put before the query, so
      /// the statement runs with that format under the current connection string.
      /// </summary>
      public static bool ConfigDataSource( ActiveReport3 refRpt, string valSql )
      {
         bool result = false;
         if( LibString.Len( valSql, true ) > 0 )
         {
            valSql = LibDb.Sql.SetDateFormat() + valSql;
            DataDynamics.ActiveReports.DataSources.SqlDBDataSource dataSourceConfig = new DataDynamics.ActiveReports.DataSources.SqlDBDataSource();
            dataSourceConfig.ConnectionString = LibDb.Db.CurrentConnectionString();
            dataSourceConfig.SQL = valSql;
            refRpt.DataSource = dataSourceConfig;
            result = true;
         }
         return result;
      }

      #region ASIGNAR PROPIEDADES
      /// <summary>
      /// Shorthand that formats the date field as eDateOutputFormat.DateShort.
      /// </summary>
      public static void ConfigFieldDate( ActiveReport3 refRpt, string valObjectName, string valDefaultValue, string valDataField )
      {
         ConfigFieldDate( refRpt, valObjectName, valDefaultValue, valDataField, eDateOutputFormat.DateShort );
      }

      public static void ConfigFieldDate( ActiveReport3 refRpt,
                                          string valObjectName,
                                          string valDefaultValue,
                                          string valDataField,
                                          eDateOutputFormat valDateFormat )
      {
         // Fixes left and middle alignment and passes LibARReport.FloatInvalidValue for every
         // numeric argument. Only the name, default value, data field and output format come from
         // the caller.
         LibARReport.ConfigTextBox( refRpt,
                                    valObjectName,
                                    true,
                                    valDefaultValue,
                                    valDataField,
                                    LibEDateOutputFormat.ToOutputFormat( valDateFormat ),
                                    false,
                                    TextAlignment.Left,
                                    LibARReport.FloatInvalidValue,
                                    LibARReport.FloatInvalidValue,
                                    LibARReport.FloatInvalidValue,
                                    LibARReport.FloatInvalidValue,
                                    false,
                                    false,
                                    "",
                                    LibARReport.FloatInvalidValue,
                                    false,
                                    VerticalTextAlignment.Middle,
                                    false,
                                    true );
      }

      public static void ConfigHeader( ActiveReport3 refRpt,
                                       string valTxtNameCompanyName,
                                       string valLblNameEmittedOnDateAtHour,
                                       string valLblNameReportTitle,
                                       string valTxtNamePageNumber,
                                       string valLblNameFirstAndLastValue )
      {
         // Page-number and emit-date printing come from the global print settings, so callers
         // cannot choose them here.
         LibARReport.ConfigHeader( refRpt,
                                   valTxtNameCompanyName,
                                   valLblNameEmittedOnDateAtHour,
                                   valLblNameReportTitle,
                                   valTxtNamePageNumber,
                                   valLblNameFirstAndLastValue,
                                   LibGraphPrnSettings.PrintPageNumber,
                                   LibGraphPrnSettings.PrintEmitDate );
      }
      #endregion ASIGNAR PROPIEDADES

      #region ENVIAR REPORTE
      public static void SendReportToDevice(ActiveReport3 valRpt, short valNCopies, ePrintingDevice valDevice, string valReportTitle)
      {
         // Defaults to showing the viewer modally.
         SendReportToDevice(valRpt, valNCopies, valDevice, valReportTitle, false);
      }

      public static void SendReportToDevice(ActiveReport3 valRpt, short valNCopies, ePrintingDevice valDevice, string valReportTitle, bool valShowModeless)
      {
         // Further defaults are PDF for disk output, an empty export path, and opening the
         // exported file with its default application.
         SendReportToDevice(valRpt, valNCopies, valDevice, valReportTitle, valShowModeless, eExportFileFormat.Pdf, "", true);
      }

      public static void SendReportToDevice(ActiveReport3 valRpt, short valNCopies, ePrintingDevice valDevice, string valReportTitle,
                                       bool valShowModeless, eExportFileFormat valDiskDeviceFileFormat, string valPathAndFileNameForExport, bool valStartDefaultAppForFile)
      {
         // The viewer setting overrides any requested device. For example, a Printer request
         // becomes Screen, and so does a Disk request.
         if( LibGraphPrnSettings.GetSPShowReportInViewer() )
         {
            valDevice = ePrintingDevice.Screen;
         }
         // Print quality and document naming apply only to screen and printer output. Disk export
         // skips both.
         if( valDevice == ePrintingDevice.Screen || valDevice == ePrintingDevice.Printer )
         {
            if( LibGraphPrnSettings.SpecifyPrintQuality )
            {
               LibARReport.AssignPrintQuality( valRpt, LibEPrintQuality.ToPrinterResolutionKind( LibGraphPrnSettings.PrintQuality ) );
            }
            // Renames only a document whose name is empty or still the default "ActiveReports
            // Document", and only when a title is given. For example, the title "Ventas" gives
            // "AR-Ventas", while a document already named by the caller keeps its name.
            if( valRpt.Document.Name == "" || LibString.S1IsEqualToS2( valRpt.Document.Name, "ActiveReports Document" ) )
            {
               if( valReportTitle != "" )
               {
                  valRpt.Document.Name = "AR-" + valReportTitle;
               }
            }
         }
         switch( valDevice )
         {
            case ePrintingDevice.Screen:
               {
                  LibARReport.SendReportToScreen( valRpt, valReportTitle, valShowModeless, LibGraphPrnSettings.GetSPShowSQLInViewer() );
                  break;
               }
            case ePrintingDevice.Printer:
               {
                  LibARReport.SendReportToPrinter( valRpt, valReportTitle, valNCopies, LibGraphPrnSettings.DisplayPrinterDialog );
                  break;
               }
            case ePrintingDevice.Disk:
               {
                  LibARReport.SendReportToDisk( valRpt, valReportTitle, valDiskDeviceFileFormat, valPathAndFileNameForExport, valStartDefaultAppForFile );
                  break;
               }
            // Any other device value sends nothing anywhere.
            default:
               {
                  break;
               }
         }
      }

      #region Validaciones de Install de Reportes
      /// <summary>
      /// Builds a trace of the report file and asks the user whether to go on. It returns true for
      /// "Continuar" and false for "Cancelar". The third button either renames the file or
      /// reinstalls the originals, and both end with false. Any answer that matches none of the
      /// labels leaves the initial true.
      /// </summary>
      internal static bool ShowTraceOfReportAndDecideIfContinue(string valLookedFileName,string valPathAndNameOfReport, string valNameForMessages, string valProgramInitials, string valProgramDir, string valLogicUnitDir, string valOriginalReportsDir)
      {
         string sOption, sMessage, strRename;
         bool bShowRename;
         bool bResult = true;
         bShowRename = false;
         sMessage   = "Informe: " + valNameForMessages;
         // When the path yields no file name, for example an empty path, the name the caller
         // looked for is shown instead.
         string strFileName = TelneVan.IOMng.LibFile.FileNameOf( valPathAndNameOfReport );
         if( LibString.Len( strFileName ) == 0 )
         {
            strFileName = valLookedFileName;
         }
         sMessage += LibString.CRLF() + "Nombre del Archivo: " + strFileName;
         if( LibString.Len( valPathAndNameOfReport ) > 0 )
         {
            sMessage += LibString.CRLF() + "Ubicación: " + LibIO.DirectoryName( valPathAndNameOfReport );
            DateTime dtCreation, dtModif;
            dtCreation = TelneVan.IOMng.LibFile.CreationTimeOfFile( valPathAndNameOfReport, false );
            dtModif = TelneVan.IOMng.LibFile.LastWriteTime( valPathAndNameOfReport, false );
            sMessage += LibString.CRLF() + "Creado el: " + LibConvert.ToStr( dtCreation );
            sMessage += LibString.CRLF() + "Ultima Modificación el: " + LibConvert.ToStr( dtModif );
            // A creation time earlier than the last write time is flagged as a modification by the
            // user.
            if (LibDate.F1IsLessThanF2(dtCreation,dtModif))
            {
               sMessage +="       Modificado por el usuario!!!";
            }
            sMessage += LibString.CRLF() + LibString.CRLF() + ProgrammerNote(valPathAndNameOfReport) + LibString.CRLF();
            // Renaming is offered only for files whose directory contains \Usuario\. For every
            // other file the third button reinstalls the original reports.
            bShowRename = (LibString.InStr(LibIO.DirectoryName( valPathAndNameOfReport ), @"\Usuario\", 0, false ) >0);
         }
         else
         {
            sMessage += LibString.CRLF() + "NO ENCONTRADO!!!!!!";
         }
         if (bShowRename)
         {
            strRename="Renombrar Archivo";
         }
         else
         {
            strRename="Reinstalar Originales";
         }
         sOption = LibString.Trim(LibMsg.RequestOption( "INFORMACION", sMessage, "TRAZA DEL REPORTE", new string[3] { "Continuar", "Cancelar", strRename }, out bool bCloseApp));
         if (LibString.S1IsEqualToS2( sOption, "Continuar"))
         {
            bResult = true;
         }
         else if (LibString.S1IsEqualToS2( sOption, "Cancelar"))
         {
            bResult = false;
         }
         else if (LibString.S1IsEqualToS2( sOption, strRename ) && ( bShowRename!=false))
         {
            // The file is moved to the next name that does not yet exist, so no existing file is
            // overwritten. Returning false stops the caller from using the renamed report.
            TelneVan.IOMng.LibFile.Rename( valPathAndNameOfReport, TelneVan.IOMng.LibFile.NextNonExistentFileNameBySuccesiveIncrement( valPathAndNameOfReport ),true );
            bResult = false;
         }
         else if (LibString.S1IsEqualToS2( sOption, strRename ) && ( !bShowRename ))
         {
            // Always runs with messages shown. Returning false afterwards means the current report
            // request is not continued, even if the reinstall succeeds.
            LibReport.InstallOriginalReports(valProgramInitials, ProgramVersion, valProgramDir ,valLogicUnitDir, valOriginalReportsDir, true);
            bResult = false;
         }
         return bResult;
      }

      /// <summary>
      /// Returns true only after a successful unzip, or when running from the IDE. In the IDE case
      /// nothing is installed and the alert is shown even when valShowMessages is false. Every
      /// other message depends on valShowMessages.
      /// </summary>
      internal static bool InstallOriginalReports(string valProgramInitials, string valProgramVersion, string valProgramDir, string valLogicUnitDir, string valOriginalReportsDir, bool valShowMessages)
      {
         string strZipPathAndFileNameOrigin;
         bool bResult = false;
         strZipPathAndFileNameOrigin = "";
         string strZipPathAndFileNameDestination = valOriginalReportsDir;
         if( !LibApp.IsRunningFromIde() )
         {
            if( valShowMessages )
            {
               LibMsg.Information( "Se procederá a hacer la instalación de los reportes. Espere un momento por favor....", "Instalación de Reportes" );
            }
            // The zip path is filled in by reference here. The originals folder must exist or be
            // creatable before anything is deleted or unzipped.
            if( PreparePathsForUnzipOriginalReports(valProgramInitials, valProgramVersion, ref strZipPathAndFileNameOrigin, valProgramDir, valLogicUnitDir, strZipPathAndFileNameDestination) )
            {
               // Version text files for these program initials are removed from the destination
               // before unpacking. Any such file found afterwards therefore comes from the
               // archive.
               TelneVan.IOMng.LibFile.DeleteFilesWithPattern( strZipPathAndFileNameDestination, valProgramInitials + "Version*.txt" );
               string strUnzipErrorMessage = "Por lo tanto los archivos de reportes no pueden ser desempaquetados." +
                                             LibString.CRLF() +
                                             "Busque su CD de Instalación e instale nuevamente la aplicación." +
                                             LibString.CRLF() +
                                             "Si el problema persiste comuníquese con " + TelneVan.DefGen.LibDefGen.CyretraName() + ".";
               // The unzip routine receives the prepared message to use when unpacking fails.
               if( TelneVan.Backup.LibBackUp.UnZipFiles( strZipPathAndFileNameOrigin, strZipPathAndFileNameDestination, valShowMessages, strUnzipErrorMessage, null ) )
               {
                  bResult = true;
                  if( valShowMessages )
                  {
                     LibMsg.Success( "Ha sido instalada la carpeta de Reportes Originales." );
                  }
               }
               else
               {
                  if( valShowMessages )
                  {
                     LibMsg.Error( "No pudo instalarse la carpeta de Reportes Originales.\n" + strZipPathAndFileNameOrigin + " hacia " + strZipPathAndFileNameDestination, "Instalación de Reportes" );
                  }
               }
            }
            else
            {
               if( valShowMessages )
               {
                  LibMsg.Error("Ocurrió un error preparando los paths para la instalación de los reportes.\nVerifique que la Unidad Lógica de Servidor sea correcta y que tenga permiso de escritura en la misma.", "Instalación de Reportes");
               }
            }
         }
         else
         {
            bResult = true;
            LibMsg.Alert( "Esta opción es sólo para ser ejecutada fuera del IDE de la aplicación.", "Instalación de Reportes" );
         }
         return bResult;
      }

      /// <summary>
      /// Builds the zip path by plain concatenation, so valProgramDir must end with a separator.
      /// With directory "C:\App\", initials "XY" and version "1.2.3", the path is
      /// "C:\App\ReportesXY_123.zip". The zip path is set even when the method returns false.
      /// </summary>
      private static bool PreparePathsForUnzipOriginalReports(string valProgramInitials, string valProgramVersion, ref string refZipPathAndFileName, string valProgramDir, string valLogicUnitDir, string valOriginalReportsDir)
      {
         bool bResult = false;
         refZipPathAndFileName = valProgramDir + "Reportes" + valProgramInitials + "_" + LibString.Replace(valProgramVersion, ".", "") + ".zip";
         // An existing originals folder gives true at once. A missing one is created only if the
         // logic-unit directory exists, and the result of that creation is returned. Otherwise the
         // result is false.
         if (!LibIO.DirExists(valOriginalReportsDir))
         {
            if (LibIO.DirExists(valLogicUnitDir))
            {
               bResult = LibIO.CreateDir(valOriginalReportsDir);
            }
         }
         else
         {
            bResult = true;
         }
         return bResult;
      }
      #endregion Validaciones de Install de Reportes

      /// <summary>
      /// Routes an already rendered document the same way SendReportToDevice routes a report, with
      /// the same viewer override, naming rule and device switch. This method has no overloads, so
      /// the caller supplies every option.
      /// </summary>
      public static void SendDocumentToDevice( DataDynamics.ActiveReports.Document.Document refDoc, short valNCopies, ePrintingDevice valDevice, string valReportTitle,
                                 bool valShowModeless, eExportFileFormat valDiskDeviceFileFormat, string valPathAndFileNameForExport, bool valStartDefaultAppForFile )
      {
         // As in SendReportToDevice, the viewer setting turns any device into Screen, including
         // Disk.
         if( LibGraphPrnSettings.GetSPShowReportInViewer() )
         {
            valDevice = ePrintingDevice.Screen;
         }
         if( valDevice == ePrintingDevice.Screen || valDevice == ePrintingDevice.Printer )
         {
            if( LibGraphPrnSettings.SpecifyPrintQuality )
            {
               LibARReport.AssignPrintQuality( refDoc, LibEPrintQuality.ToPrinterResolutionKind( LibGraphPrnSettings.PrintQuality ) );
            }
            // Names the document "AR-" plus the title only when its name is empty or the default
            // one and a title is given.
            if( refDoc.Name == "" || LibString.S1IsEqualToS2( refDoc.Name, "ActiveReports Document" ) )
            {
               if( valReportTitle != "" )
               {
                  refDoc.Name = "AR-" + valReportTitle;
               }
            }
         }
         switch( valDevice )
         {
            case ePrintingDevice.Screen:
               {
                  LibARReport.SendReportToScreen( refDoc, valReportTitle, valShowModeless, LibGraphPrnSettings.GetSPShowSQLInViewer() );
                  break;
               }
            case ePrintingDevice.Printer:
               {
                  LibARReport.SendReportToPrinter( refDoc, valReportTitle, valNCopies, LibGraphPrnSettings.DisplayPrinterDialog  );
                  break;
               }
            case ePrintingDevice.Disk:
               {
                  LibARReport.SendReportToDisk( refDoc, valReportTitle, valDiskDeviceFileFormat, valPathAndFileNameForExport, valStartDefaultAppForFile );
                  break;
               }
            default:
               {
                  break;
               }
         }
      }
      #endregion ENVIAR REPORTE
   }
}
