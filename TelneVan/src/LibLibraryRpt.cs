/*
 * Produces the library's fixed reports: error details, printing tips, license move, register fax
 * and installed-version history. Each public Print method creates an ActiveReport3 and passes it
 * to a private Config method. That method finds the layout with LibWorkPaths.PathOfRpxFile using
 * the name from RpxFileName, loads it with LibARReport.LoadLayout, fills labels and fields, and
 * applies the Letter defaults from LibARMargins. The report is sent through
 * LibReport.SendReportToDevice only when the Config method returns true. PrintGenericTextFile
 * instead uses LibRpxInformeDeTextoGenerico and LibARGenericReport on an existing text file.
 */
using System;
using System.Drawing;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using TelneVan.Base;
using TelneVan.CommonModules;
using TelneVan.DefGen;
using TelneVan.Reportes;
using static LibDb;
namespace TelneVan
{
    public class LibLibraryRpt
    {
        /// <summary>
        /// Maps a report kind to the layout name that PathOfRpxFile resolves; any value outside the
        /// listed cases gives an empty string.
        /// </summary>
        static string RpxFileName(eReportType valType)
        {
            string refRes = "";
	        switch (valType)
            {
		        case eReportType.ErrorMsg: 
                    refRes = "rpxErrorInfo";
			        break;

		        case eReportType.PrintingTips:
                    refRes = "rpxTipsDeImpresion";
			        break;

		        case eReportType.MoveLicense: 
                    refRes = "rpxTrasladoDeLicencia";
			        break;

		        case eReportType.FaxOfRegister: 
                    refRes = "rpxFaxDeRegistro";
			        break;
		        case eReportType.VersionHistory: 
                    refRes = "rpxHistoricoDeVersiones";
			        break;
                case eReportType.AboutProduct: 
                    refRes = "rpxAbout";
			        break;
	        }
	        return refRes;
        }

        #region ConfigErrorMessage
        static bool ConfigErrorMessage(ActiveReport3 refRpt,
                                        string valCompanyName,
                                        string valProgramName,
                                        string valProgramVersion,
                                        string valExceptionType,
                                        string valDescription,
                                        string valStackTrace,
                                        string valLastSql,
                                        string valAdditionalInfo)
        {
            // An empty path makes the method return false without touching the report.
            string rpxFile = TelneVan.DefGen.LibWorkPaths.PathOfRpxFile(RpxFileName(eReportType.ErrorMsg), "Informe de Error", true, LibDefGen.ProgramInfo.ProgramInitials);
            if (rpxFile != "")
            {
                if (LibARReport.LoadLayout(refRpt, rpxFile))
                {
                    LibARReport.ConfigLabel(refRpt, "lblCurrentCompanyName", valCompanyName);
                    LibARReport.ConfigLabel(refRpt, "lblProgramName", valProgramName);
                    LibARReport.ConfigLabel(refRpt, "lblProgramVersion", valProgramVersion);
                    LibARReport.ConfigLabel(refRpt, "lblExceptionType", valExceptionType);
                    LibARReport.ConfigFieldStr(refRpt, "txtDescription", valDescription);
                    LibARReport.ConfigFieldStr(refRpt, "txtStackTrace", valStackTrace);
                    LibARReport.ConfigFieldStr(refRpt, "txtLastSql", valLastSql);
                    LibARReport.ConfigFieldStr(refRpt, "txtAdditionalInfo", valAdditionalInfo);
                    // The footer reads the date as dd/MM/yyyy, three spaces, then
                    // LibDate.CurrentHourAsStr.
                    LibARReport.ConfigLabel(refRpt, "lblPageFooterInfo", LibConvert.ToStr(LibDate.Today(), "dd/MM/yyyy") + "   " + LibDate.CurrentHourAsStr);

                    // Applied after the layout is loaded, so these portrait Letter defaults take
                    // the place of any page settings the layout carried.
                    LibARMargins.SetDefaultPageSettingsToLibraryReports(refRpt);
                }
                // Returns true once a path was found, whether or not LoadLayout succeeded; fields
                // and page settings are set only after a successful load.
                return true;
            }
            return false;
        }
        #endregion

        #region ConfigPrintingTips
        static bool ConfigPrintingTips(ActiveReport3 refRpt)
        {
            // The entries are joined with \n, so the text field shows one per line.
            string procesadoresIncompatibles = 
                            "- EPSON. APEX Action Printer L-1000." + "\n" +
                            "- EPSON. LQ-2550." + "\n" +
                            "- Impresoras cuyo lenguaje de Impresión sea HP-LIDIL, HP-HPA ó HP-PPA.";


            string rpxFile = TelneVan.DefGen.LibWorkPaths.PathOfRpxFile(RpxFileName(eReportType.PrintingTips), "Tips de Impresión", true, LibDefGen.ProgramInfo.ProgramInitials);
            if (rpxFile != "")
	        {
                if (LibARReport.LoadLayout(refRpt, rpxFile))
		        {
                    // The heading ends with the upper-cased name from LibDefGen.
                    LibARReport.ConfigLabel(refRpt, "lblInfo4", "IMPRESORAS INCOMPATIBLES CON LOS PROGRAMAS DE " + LibString.UCase(LibDefGen.CyretraName()));
                    LibARReport.ConfigFieldStr(refRpt, "txtImpresorasIncompatibles", procesadoresIncompatibles);
                    LibARMargins.SetDefaultPageSettingsToLibraryReports(refRpt);
		        }
		        // As in ConfigErrorMessage, true depends only on a non-empty path.
		        return true;
	        }
	        return false;
        }
        #endregion

        #region Imprimir
        public static void PrintPrintingTips()
        {
            ActiveReport3 arRpt = new ActiveReport3();
            if (ConfigPrintingTips(arRpt))
            {
                // Always sent to the screen; the caller cannot choose a device.
                LibReport.SendReportToDevice(arRpt, 1, ePrintingDevice.Screen, "Tips de Impresión");
            }
        }

        public static void PrintErrorMessage(ePrintingDevice valPrintingDevice,
                                            string valCompanyName,
                                            string valProgramName,
                                            string valProgramVersion,
                                            string valExceptionType,
                                            string valDescription,
                                            string valStackTrace,
                                            string valLastSql,
                                            string valAdditionalInfo)
        {
            ActiveReport3 arRpt = new ActiveReport3();
            if (ConfigErrorMessage(arRpt, valCompanyName, valProgramName, valProgramVersion, valExceptionType, valDescription, valStackTrace, valLastSql, valAdditionalInfo))
		    {
                // The caller chooses the device, unlike in PrintPrintingTips and
                // PrintFaxOfRegister.
                LibReport.SendReportToDevice(arRpt, 1, valPrintingDevice, "Mensaje de Error");
		    }
        }
        public static void PrintGenericTextFile(ePrintingDevice valPrintingDevice, string valReportTitle, string valPathAndFileName, bool valShowMsg, bool valShowModeless)
        {
            // A missing file is reported only when valShowMsg is true; otherwise the call returns
            // without output.
            if (LibIO.FileExists(valPathAndFileName))
            {
                // Uses a dedicated report class rather than a plain ActiveReport3 loaded from an
                // rpx file.
                ActiveReport3 ar = new LibRpxInformeDeTextoGenerico();
                // A false result leads to a message that the generic text report has no sections,
                // and nothing is sent.
                if (LibARGenericReport.ConfigTextGenericReport(ar, valReportTitle, valPathAndFileName) == true)
                {
                    LibReport.SendReportToDevice(ar, 1, valPrintingDevice, valReportTitle, valShowModeless);
                }
                else
                {
                    LibMsg.PM("Se detectó que el Informe de Texto Generico no tiene secciones. No se pudo configurar. VERIFIQUE");
                }
            }
            else
            {
                if (valShowMsg)
                {
                    LibMsg.Warning("No existe el archivo: " + valPathAndFileName);
                }
            }
        }
        #endregion

        #region PrintMovementOfLicense
        public static void PrintMovementOfLicense(string valTextOfMovement, string valOldSerial, string valMovementKey, ePrintingDevice valPrintingDevice, string valNameOfComputerMaster)
        {
            ActiveReport3 arRpt = new ActiveReport3();
            if (ConfigMovementOfLicense(ref arRpt, valTextOfMovement, valOldSerial, valMovementKey, valNameOfComputerMaster))
            {
                LibReport.SendReportToDevice(arRpt, 1, valPrintingDevice, "Traslado de Licencia", false);
            }
        }
        static bool ConfigMovementOfLicense(ref ActiveReport3 refRpt, string valTextOfMovement, string valOldSerial, string valMovementKey, string valNameOfComputerMaster)
        {
            bool refResult = false;
            string rpxFile = LibWorkPaths.PathOfRpxFile(RpxFileName(eReportType.MoveLicense), "Trasladar Licencia", true, LibDefGen.ProgramInfo.ProgramInitials);
            // Unlike ConfigErrorMessage, an empty path is not checked here. The result is true
            // only after LoadLayout succeeds and every label is set.
            if (LibARReport.LoadLayout(refRpt, rpxFile))
            {
                LibARReport.ConfigLabel(refRpt, "lblTextoTraslado", valTextOfMovement);
                LibARReport.ConfigLabel(refRpt, "lblSerialAnterior", valOldSerial);
                LibARReport.ConfigLabel(refRpt, "lblClaveDeTraslado", valMovementKey);
                // The issue stamp reads Emitido el, the date as dd/MM/yyyy, a las, then the
                // current hour.
                LibARReport.ConfigLabel(refRpt, "lblFechaYHoraDeEmision", "Emitido el  " + LibConvert.ToStr(LibDate.Today(), "dd/MM/yyyy") + " a las " + LibDate.CurrentHourAsStr);
                LibARReport.ConfigLabel(refRpt, "lblNombreComputadorMaster", "Nombre Computador Master: " + valNameOfComputerMaster);
                LibARMargins.SetDefaultPageSettingsToLibraryReports(refRpt);
                refResult = true;
            }
            return refResult;
        }
        #endregion

        #region PrintFaxOfRegister
        public static void PrintFaxOfRegister(string valSerialNumber, string valNameOfComputerMaster)
        {
            ActiveReport3 arRpt = new ActiveReport3();
            if (ConfigFaxOfRegister(ref arRpt, valSerialNumber, valNameOfComputerMaster))
            {
                // Always sent to the printer, with no device choice.
                LibReport.SendReportToDevice(arRpt, 1, ePrintingDevice.Printer, "Fax de Registro", false);
            }
        }
        static bool ConfigFaxOfRegister(ref ActiveReport3 refRpt, string valSerialNumber, string valNameOfComputerMaster)
        {
            bool refResult = false;
            string rpxFile = LibWorkPaths.PathOfRpxFile(RpxFileName(eReportType.FaxOfRegister), "Fax de Registro", true, LibDefGen.ProgramInfo.ProgramInitials);
            if (LibARReport.LoadLayout(refRpt, rpxFile))
            {
                LibARReport.ConfigFieldStr(refRpt, "txtFechaDelFax", LibConvert.ToStr(LibDate.Today(), "dd/MM/yyyy"));
                LibARReport.ConfigFieldStr(refRpt, "txtNumeroSerial", valSerialNumber);
                // Date and hour are separated by LibString.Space(10). This label and the three
                // that follow the next field take their text from LibDefGen.
                LibARReport.ConfigLabel(refRpt, "lblFechaYHora", LibConvert.ToStr(LibDate.Today(), "dd/MM/yyyy") + LibString.Space(10) + LibDate.CurrentHourAsStr);
                LibARReport.ConfigFieldStr(refRpt, "txtNombreComputadorMaster", valNameOfComputerMaster);
                LibARReport.ConfigLabel(refRpt, "lbltelefonoNumero", TelneVan.DefGen.LibDefGen.CyretraPhoneNumber());
                LibARReport.ConfigLabel(refRpt, "lblNombreInformaticaCyretra", TelneVan.DefGen.LibDefGen.CyretraName());
                LibARReport.ConfigLabel(refRpt, "lblNumeroDeFax", TelneVan.DefGen.LibDefGen.CyretraFaxNumber());
                LibARMargins.SetDefaultPageSettingsToLibraryReports(refRpt);
                refResult = true;
            }
            return refResult;
        }
        #endregion

        #region PrintVersionHistory
        public static void PrintVersionHistory()
        {
            ActiveReport3 arRpt = new ActiveReport3();
            // Shown on screen only when ConfigVersionHistory returns true.
            if (ConfigVersionHistory(ref arRpt))
                LibReport.SendReportToDevice(arRpt, 1, ePrintingDevice.Screen, "Histórico de Versiones", false, eExportFileFormat.Pdf, "", false);
        }
        static bool ConfigVersionHistory(ref ActiveReport3 refRpt)
        {
            bool refResult = false;
            string rpxFile = LibWorkPaths.PathOfRpxFile(RpxFileName(eReportType.VersionHistory), "Histórico de Versiones", true, LibDefGen.ProgramInfo.ProgramInitials);
            if (LibARReport.LoadLayout(refRpt, rpxFile))
            {
                // Built with the default constructor, so the table name includes GetTablePrefix();
                // nav supplies only table and column names.
                LibInstalledVersionNav nav = new LibInstalledVersionNav();
                // Set before AddEvent attaches the script text from
                // fEventVersionHistory_DetailFormat, which is written in C#.
                refRpt.ScriptLanguage = "C#";
                // Rows are ordered by the ProgramVersion text, descending. If the data source
                // cannot be configured, the method returns false with the layout loaded but no
                // fields bound.
                if (LibReport.ConfigDataSource(refRpt, "SELECT * FROM " + nav.GetTableName() + " ORDER BY " + nav.GetFN_ProgramVersion() + " DESC"))
                {
                    LibARReport.ConfigLabel(refRpt, "lblTituloDelReporte", "Historial de Versiones Instaladas del " + LibDefGen.ProgramInfo.ProgramInitials);
                    // The column name passed last ties each detail field to its query column, so
                    // each row shows one install's version, date and operator.
                    LibARReport.ConfigFieldStr(refRpt, "txtProgramVersion", "", nav.GetFN_ProgramVersion());
                    LibReport.ConfigFieldDate(refRpt, "txtInstallDate", "", nav.GetFN_InstallDate());
                    LibARReport.ConfigFieldStr(refRpt, "txtNombreOperador", "", nav.GetFN_NombreOperador());
                    LibARScript.AddEvent(refRpt, fEventVersionHistory_DetailFormat());
                    LibARMargins.SetDefaultPageSettingsToLibraryReports(refRpt);
                    refResult = true;
                }
                nav = null;
            }
            return refResult;
        }
        static string fEventVersionHistory_DetailFormat()
        {
            // Builds C# source for the Detail section's format event. The running version is
            // written in as the constant VersionActual, and each row whose txtProgramVersion text
            // equals it gets yellow backgrounds on its three text boxes. For example, with 5.1
            // running, only rows reading 5.1 turn yellow.
            string refText = "const string VersionActual = \"" + LibDefGen.ProgramInfo.ProgramVersion + "\";" + LibString.CRLF();
            refText = refText + "public void Detail_Format() {" + LibString.CRLF();
            // LibARScript.ToTextBox yields the script reference to a named text box in the Detail
            // section, to which .Text or .BackColor is appended.
            refText = refText + "   if (" + LibARScript.ToTextBox("Detail", "txtProgramVersion") + ".Text == VersionActual ) {" + LibString.CRLF();
            refText = refText + "      " + LibARScript.ToTextBox("Detail", "txtProgramVersion") + ".BackColor = System.Drawing.Color.Yellow;" + LibString.CRLF();
            refText = refText + "      " + LibARScript.ToTextBox("Detail", "txtInstallDate") + ".BackColor = System.Drawing.Color.Yellow;" + LibString.CRLF();
            refText = refText + "      " + LibARScript.ToTextBox("Detail", "txtNombreOperador") + ".BackColor = System.Drawing.Color.Yellow;" + LibString.CRLF();
            // The else branch sets white explicitly because the same Detail controls are formatted
            // for every row, and a yellow row would otherwise carry its color into the rows after
            // it.
            refText = refText + "   }else{" + LibString.CRLF();
            refText = refText + "      " + LibARScript.ToTextBox("Detail", "txtProgramVersion") + ".BackColor = System.Drawing.Color.White;" + LibString.CRLF();
            refText = refText + "      " + LibARScript.ToTextBox("Detail", "txtInstallDate") + ".BackColor = System.Drawing.Color.White;" + LibString.CRLF();
            refText = refText + "      " + LibARScript.ToTextBox("Detail", "txtNombreOperador") + ".BackColor = System.Drawing.Color.White;" + LibString.CRLF();
            refText = refText + "   }" + LibString.CRLF();
            refText = refText + "}" + LibString.CRLF();
            return refText;
        }
        #endregion
        /// <summary>
        /// Report kinds; RpxFileName gives each its layout file name.
        /// </summary>
        internal enum eReportType
        {
            ErrorMsg,
            PrintingTips,
            MoveLicense,
            FaxOfRegister,
            VersionHistory,
            AboutProduct

        }
    }
}
