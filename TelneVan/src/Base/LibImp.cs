/*
 * Printer settings, control sequences and the current job are static fields, so the process has
 * one current printer and at most one open job. A caller opens a job with
 * InitializePrinterFileHandle. It then adds text through Write, WriteLn and the rule and test-page
 * helpers, and finishes with SendJobAndStartNewOne or ClosePrinterFileHandle. Every writing method
 * throws until a job is open. Sending converts the buffer to bytes and hands them to lp on
 * Unix-like systems or to the Windows spooler. A separate group of methods lists installed
 * printers through PrinterSettings, and none of them needs an open job.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace TelneVan.Base
{
    //-------------------------------------------------------------------------------------
    // Impresión en modo texto (impresoras de matriz de puntos): la impresora actual, sus
    // secuencias de control (las asigna LibCurrentPrinterNav.ChooseCurrentPrinter desde los
    // códigos del modelo de impresora) y el trabajo en curso. InitializePrinterFileHandle abre
    // un trabajo que se acumula en memoria; Write/WriteLn lo llenan; SendJobAndStartNewOne y
    // ClosePrinterFileHandle lo envían tal cual (RAW, sin pasar por el controlador gráfico):
    // en Windows por el administrador de impresión (winspool), en Linux/Mono con
    // `lp -o raw -d <impresora>`. Los caracteres se convierten a bytes con la página de códigos
    // ANSI del sistema (Encoding.Default), la misma con la que LibString.Char arma los códigos.
    public static class LibImp
    {
        /// <summary>
        /// Column count for the uncondensed horizontal rule; the condensed rule uses
        /// MaxChrLinCondensed80Columns instead.
        /// </summary>
        private const int NormalColumnsCount = 80;
        /// <summary>
        /// Kept apart from mJobPrinterName: changing PrinterName does not redirect an open job,
        /// because SendJob only uses the name given to InitializePrinterFileHandle.
        /// </summary>
        private static string mPrinterName = "";
        /// <summary>
        /// Default until assigned; PrintVerticalRule numbers this many lines before its form feed.
        /// </summary>
        private static byte mMaxLinPage = 58;
        private static byte mMaxChrLinCondensed80Columns = 131;
        /// <summary>
        /// Starts false and nothing in this class reads it, so it only carries the flag for
        /// callers.
        /// </summary>
        private static bool mCanPrintInTextMode;
        /// <summary>
        /// The form feed is the only sequence with a non-empty default; every other sequence
        /// appends nothing until it is assigned.
        /// </summary>
        private static string mChrFormFeed = "\f";
        private static string mChrCondensed = "";
        private static string mChrNormal = "";
        private static string mChrInitExpanded = "";
        private static string mChrEndExpanded = "";
        private static string mChrBold = "";
        private static string mChrLight = "";
        private static string mChrReset = "";
        private static string mChrInitUnderlying = "";
        private static string mChrEndUnderlying = "";
        private static string mChrFont12Points = "";
        private static string mChrFont10Points = "";
        private static string mChrInitItalic = "";
        private static string mChrEndItalic = "";
        private static string mChrHighLine1Point = "";
        private static string mChrHighLine12Points = "";
        private static string mChrGraphics = "";
        private static string mChrInternationalChars = "";
        private static string mChrInitialString1 = "";
        private static string mChrInitialString2 = "";
        private static string mChrInitialString3 = "";
        private static string mChrInitialString4 = "";
        // Trabajo en curso; null si no hay ninguno abierto.
        private static StringBuilder mJobBuffer;
        /// <summary>
        /// Set only by InitializePrinterFileHandle; SendJobAndStartNewOne reuses both values for
        /// every job that follows.
        /// </summary>
        private static string mJobPrinterName = "";
        private static string mJobDocumentName = "";

        //-------------------------------------------------------------------------------------
        // Impresora actual (nombre físico); "" si en este equipo aún no se escogió ninguna.
        public static string PrinterName
        {
            get { return mPrinterName; }
            // Null becomes "", so the concatenations and LibString.Len calls below never get null
            // from these properties; every string setter in the class follows the same rule.
            set { mPrinterName = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        public static byte MaxLinPage
        {
            get { return mMaxLinPage; }
            // Being a byte, the value is at most 255; with 0, PrintVerticalRule prints no lines
            // and only the form feed.
            set { mMaxLinPage = value; }
        }
        //-------------------------------------------------------------------------------------
        // Caracteres por línea en modo comprimido en una impresora de 80 columnas.
        public static byte MaxChrLinCondensed80Columns
        {
            get { return mMaxChrLinCondensed80Columns; }
            set { mMaxChrLinCondensed80Columns = value; }
        }
        //-------------------------------------------------------------------------------------
        // Falso: el modelo de la impresora actual no admite modo texto (se imprime en modo gráfico).
        public static bool CanPrintInTextMode
        {
            get { return mCanPrintInTextMode; }
            set { mCanPrintInTextMode = value; }
        }
        //-------------------------------------------------------------------------------------
        public static string ChrFormFeed
        {
            get { return mChrFormFeed; }
            set { mChrFormFeed = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        public static string ChrCondensed
        {
            get { return mChrCondensed; }
            set { mChrCondensed = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        // Fin del modo comprimido.
        public static string ChrNormal
        {
            get { return mChrNormal; }
            set { mChrNormal = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        public static string ChrInitExpanded
        {
            get { return mChrInitExpanded; }
            set { mChrInitExpanded = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        public static string ChrEndExpanded
        {
            get { return mChrEndExpanded; }
            set { mChrEndExpanded = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        public static string ChrBold
        {
            get { return mChrBold; }
            set { mChrBold = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        // Fin de la negrita.
        public static string ChrLight
        {
            get { return mChrLight; }
            set { mChrLight = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        public static string ChrReset
        {
            get { return mChrReset; }
            set { mChrReset = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        public static string ChrInitUnderlying
        {
            get { return mChrInitUnderlying; }
            set { mChrInitUnderlying = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        public static string ChrEndUnderlying
        {
            get { return mChrEndUnderlying; }
            set { mChrEndUnderlying = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        // Letra de 12 caracteres por pulgada (elite).
        public static string ChrFont12Points
        {
            get { return mChrFont12Points; }
            set { mChrFont12Points = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        // Letra de 10 caracteres por pulgada (pica, fin de elite).
        public static string ChrFont10Points
        {
            get { return mChrFont10Points; }
            set { mChrFont10Points = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        public static string ChrInitItalic
        {
            get { return mChrInitItalic; }
            set { mChrInitItalic = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        public static string ChrEndItalic
        {
            get { return mChrEndItalic; }
            set { mChrEndItalic = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        // Interlineado de 1 punto (1/72 de pulgada); lo usa SkipNPoints.
        public static string ChrHighLine1Point
        {
            get { return mChrHighLine1Point; }
            set { mChrHighLine1Point = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        // Interlineado normal de 12 puntos (6 líneas por pulgada).
        public static string ChrHighLine12Points
        {
            get { return mChrHighLine12Points; }
            set { mChrHighLine12Points = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        public static string ChrGraphics
        {
            get { return mChrGraphics; }
            set { mChrGraphics = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        public static string ChrInternationalChars
        {
            get { return mChrInternationalChars; }
            set { mChrInternationalChars = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        // Secuencias de inicialización que se envían al comienzo de cada trabajo.
        public static string ChrInitialString1
        {
            // StartJobBuffer concatenates all four in order 1 to 4, and SendJob concatenates them
            // again for its emptiness test.
            get { return mChrInitialString1; }
            set { mChrInitialString1 = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        public static string ChrInitialString2
        {
            get { return mChrInitialString2; }
            set { mChrInitialString2 = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        public static string ChrInitialString3
        {
            get { return mChrInitialString3; }
            set { mChrInitialString3 = value ?? ""; }
        }
        //-------------------------------------------------------------------------------------
        public static string ChrInitialString4
        {
            get { return mChrInitialString4; }
            set { mChrInitialString4 = value ?? ""; }
        }

        #region Trabajo de impresión
        //-------------------------------------------------------------------------------------
        // Abre un trabajo nuevo para valPrinterName (descarta uno anterior no enviado).
        public static void InitializePrinterFileHandle(string valPrinterName, string valDocumentName)
        {
            // A null printer name is stored as "", so the missing printer is only reported when
            // SendJob has content to send.
            mJobPrinterName = valPrinterName ?? "";
            // A document name whose LibString.Len is 0 is replaced by "Documento", so lp and the
            // spooler always get a title.
            mJobDocumentName = LibString.Len(valDocumentName, true) == 0 ? "Documento" : valDocumentName;
            // Replacing the buffer drops any unsent text from an earlier job without error.
            StartJobBuffer();
        }
        //-------------------------------------------------------------------------------------
        private static void StartJobBuffer()
        {
            mJobBuffer = new StringBuilder();
            // The initialization strings go in first, so they precede the content of every job,
            // including each one restarted by SendJobAndStartNewOne.
            mJobBuffer.Append(ChrInitialString1).Append(ChrInitialString2).Append(ChrInitialString3).Append(ChrInitialString4);
        }
        //-------------------------------------------------------------------------------------
        // Envía lo acumulado como un trabajo y abre otro para la misma impresora.
        public static void SendJobAndStartNewOne()
        {
            CheckJobIsOpen();
            // If SendJob throws, StartJobBuffer is skipped and the accumulated text stays in the
            // buffer, so a later send or ClosePrinterFileHandle tries to send it again.
            SendJob();
            StartJobBuffer();
        }
        //-------------------------------------------------------------------------------------
        // Envía lo acumulado y cierra el trabajo.
        public static void ClosePrinterFileHandle()
        {
            // With no open job nothing happens, so this can be called repeatedly or after
            // CancelPrintProcess.
            if (mJobBuffer == null)
            {
                return;
            }
            try
            {
                SendJob();
            }
            finally
            {
                // The buffer is dropped even when sending fails, so that job is never retried and
                // further writes throw until a new job is initialized.
                mJobBuffer = null;
            }
        }
        //-------------------------------------------------------------------------------------
        // Descarta el trabajo en curso sin enviarlo.
        public static void CancelPrintProcess()
        {
            // After this, Write throws until InitializePrinterFileHandle runs again, and
            // ClosePrinterFileHandle does nothing.
            mJobBuffer = null;
        }
        //-------------------------------------------------------------------------------------
        private static void CheckJobIsOpen()
        {
            if (mJobBuffer == null)
            {
                // Every writing method reaches this check through Write, so none of them works
                // before a job is opened.
                throw new InvalidOperationException("No se ha iniciado el trabajo de impresión en modo texto.");
            }
        }
        //-------------------------------------------------------------------------------------
        // Un trabajo que no tiene más que las secuencias de inicialización no se envía.
        private static void SendJob()
        {
            string initialStrings = ChrInitialString1 + ChrInitialString2 + ChrInitialString3 + ChrInitialString4;
            // Only lengths are compared: if the initialization strings total 6 characters, a
            // buffer of length 6 is skipped and one of length 7 is sent.
            if (mJobBuffer.Length <= initialStrings.Length)
            {
                return;
            }
            // This check comes after the emptiness test, so an empty job for an unset printer ends
            // silently instead of throwing.
            if (LibString.Len(mJobPrinterName) == 0)
            {
                throw new InvalidOperationException("No se ha indicado la impresora para el trabajo '" + mJobDocumentName + "'.");
            }
            // Encoding.Default turns each character into code-page bytes; a character missing from
            // that code page gets the encoding's replacement instead of its own byte.
            SendRawDataToPrinter(mJobPrinterName, mJobDocumentName, Encoding.Default.GetBytes(mJobBuffer.ToString()));
        }
        #endregion Trabajo de impresión

        #region Escritura
        //-------------------------------------------------------------------------------------
        public static void Write(string valText)
        {
            CheckJobIsOpen();
            // Null text appends nothing but still requires an open job.
            mJobBuffer.Append(valText ?? "");
        }
        //-------------------------------------------------------------------------------------
        // Escribe el texto precedido de valLeftMargin espacios.
        public static void Write(string valText, byte valLeftMargin)
        {
            // With a margin of 0 the text is passed on unchanged.
            Write(valLeftMargin > 0 ? LibText.PadChar(valText, ' ', valLeftMargin) : valText);
        }
        //-------------------------------------------------------------------------------------
        public static void WriteLn(string valText)
        {
            // The line ending from LibString.CRLF is added even to empty text, so WriteLn("")
            // emits one blank line.
            Write((valText ?? "") + LibString.CRLF());
        }
        //-------------------------------------------------------------------------------------
        public static void WriteLn(string valText, byte valLeftMargin)
        {
            WriteLn(valLeftMargin > 0 ? LibText.PadChar(valText, ' ', valLeftMargin) : valText);
        }
        //-------------------------------------------------------------------------------------
        // Avanza el papel valNumberOfPoints puntos (1/72 de pulgada): con interlineado de 1 punto
        // si el modelo tiene los códigos; si no, una línea por cada 12 puntos (al menos una).
        public static void SkipNPoints(byte valNumberOfPoints)
        {
            // Both codes are required because the second restores normal spacing after the feeds;
            // with only the first, all later lines would keep 1-point spacing.
            if (LibString.Len(ChrHighLine1Point) > 0 && LibString.Len(ChrHighLine12Points) > 0)
            {
                // One line feed per point at 1/72-inch spacing; for example, 30 points give thirty
                // feeds and advance the paper 30/72 inch.
                Write(ChrHighLine1Point + LibString.NCar('\n', valNumberOfPoints) + ChrHighLine12Points);
            }
            else
            {
                // Integer division rounds down: 30 points give 2 lines, while 5 points give 0,
                // which is raised to 1, and 0 points also give 1 line.
                int linesToSkip = Math.Max(valNumberOfPoints / 12, 1);
                for (int index = 0; index < linesToSkip; index++)
                {
                    WriteLn("");
                }
            }
        }
        //-------------------------------------------------------------------------------------
        // Regla de columnas: decenas y unidades (80 columnas, o las de modo comprimido).
        public static void PrintHorizontalRule(bool valCondensed)
        {
            // Condensed width comes from the configurable property, so the rule follows whatever
            // value the printer model set.
            int columnsCount = valCondensed ? MaxChrLinCondensed80Columns : NormalColumnsCount;
            StringBuilder tens = new StringBuilder();
            StringBuilder units = new StringBuilder();
            for (int column = 1; column <= columnsCount; column++)
            {
                // A tens digit appears only on multiples of ten: column 10 shows '1', column 20
                // shows '2', column 100 shows '0' (hundreds are dropped), and all other columns
                // get a space.
                tens.Append(column % 10 == 0 ? (char)('0' + (column / 10) % 10) : ' ');
                // The units row repeats 1 through 9 then 0, so column 7 shows '7' and column 10
                // shows '0', directly under the tens digit.
                units.Append((char)('0' + column % 10));
            }
            if (valCondensed)
            {
                // Condensed mode is switched on only around the two rule lines and switched back
                // off with ChrNormal afterwards.
                Write(ChrCondensed);
            }
            WriteLn(tens.ToString());
            WriteLn(units.ToString());
            if (valCondensed)
            {
                Write(ChrNormal);
            }
        }
        //-------------------------------------------------------------------------------------
        // Regla de líneas: numera MaxLinPage líneas y salta de página.
        public static void PrintVerticalRule()
        {
            for (int line = 1; line <= MaxLinPage; line++)
            {
                WriteLn(line.ToString("00") + " " + LibString.NCar('-', 10));
            }
            // The form feed is written without a line ending and ejects the page after the last
            // numbered line.
            Write(ChrFormFeed);
        }
        //-------------------------------------------------------------------------------------
        // Muestra de cada atributo del modelo de la impresora actual, y regla de columnas.
        public static void PrintTestPage()
        {
            string sample = "ABCDEFGHIJKLMNOPQRSTUVWXYZ abcdefghijklmnopqrstuvwxyz 0123456789";
            // The reset goes first so attributes left by earlier output in the job do not affect
            // the samples; the character-set sequence follows it.
            Write(ChrReset);
            Write(ChrInternationalChars);
            WriteLn("PAGINA DE PRUEBA - IMPRESION EN MODO TEXTO");
            // Shows the printer the job was opened for, which can differ from PrinterName.
            WriteLn("Impresora: " + mJobPrinterName);
            WriteLn("Fecha: " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
            WriteLn("");
            WriteLn("Normal:      " + sample);
            // Each sample is wrapped in its start and end sequences inside one WriteLn, so the
            // style ends before the line ending; when a model lacks a code, the sample simply
            // prints plain.
            WriteLn(ChrCondensed + "Comprimido:  " + sample + ChrNormal);
            WriteLn(ChrInitExpanded + "Expandido" + ChrEndExpanded);
            WriteLn(ChrBold + "Negrita:     " + sample + ChrLight);
            WriteLn(ChrInitUnderlying + "Subrayado:   " + sample + ChrEndUnderlying);
            WriteLn(ChrInitItalic + "Cursiva:     " + sample + ChrEndItalic);
            // ChrFont10Points acts as the end of the 12 cpp sample, so the next line prints at 10
            // cpp.
            WriteLn(ChrFont12Points + "12 cpp:      " + sample + ChrFont10Points);
            WriteLn("10 cpp:      " + sample);
            // This line goes through the same Encoding.Default conversion as the rest of the job,
            // so its output depends on that code page and on ChrInternationalChars.
            WriteLn("Acentos:     áéíóú ÁÉÍÓÚ ñÑ üÜ ¿? ¡! °");
            WriteLn("");
            PrintHorizontalRule(false);
            WriteLn("");
            // The uncondensed rule is printed first, then the condensed one, and a form feed ends
            // the page.
            PrintHorizontalRule(true);
            Write(ChrFormFeed);
        }
        #endregion Escritura

        #region Impresoras instaladas
        //-------------------------------------------------------------------------------------
        public static string[] InstalledPrinters()
        {
            try
            {
                List<string> result = new List<string>();
                // The printer collection is copied into a plain array for the combo box, the
                // joined list and the count check.
                foreach (string printer in PrinterSettings.InstalledPrinters)
                {
                    result.Add(printer);
                }
                return result.ToArray();
            }
            catch (Exception)
            {
                // Any exception while listing is treated as having no printers, so callers get an
                // empty array instead of an error.
                return new string[0];
            }
        }
        //-------------------------------------------------------------------------------------
        public static string ListOfPhysicalNamesOfInstalledPrinters(string valSeparator)
        {
            // With separator ";" and printers A and B the result is "A;B"; with no printers it is
            // "", and a null separator joins the names with nothing between them.
            return string.Join(valSeparator ?? "", InstalledPrinters());
        }
        //-------------------------------------------------------------------------------------
        // "" si no hay impresora predeterminada.
        public static string SystemDefaultPrinterName()
        {
            try
            {
                // A new PrinterSettings refers to the system default printer; when IsValid is
                // false, the method returns "".
                PrinterSettings settings = new PrinterSettings();
                return settings.IsValid ? settings.PrinterName ?? "" : "";
            }
            catch (Exception)
            {
                return "";
            }
        }
        //-------------------------------------------------------------------------------------
        // Llena el combo con las impresoras instaladas y deja escogida la predeterminada.
        public static void FillComboBoxWithPrinterName(ComboBox refComboBox)
        {
            refComboBox.Items.Clear();
            foreach (string printer in InstalledPrinters())
            {
                refComboBox.Items.Add(printer);
            }
            // When there is no default printer, the lookup of "" gives -1 and selection falls back
            // to the first item.
            int defaultIndex = refComboBox.Items.IndexOf(SystemDefaultPrinterName());
            if (defaultIndex >= 0)
            {
                refComboBox.SelectedIndex = defaultIndex;
            }
            else if (refComboBox.Items.Count > 0)
            {
                // An empty list leaves the combo box with no selection.
                refComboBox.SelectedIndex = 0;
            }
        }
        //-------------------------------------------------------------------------------------
        public static bool ThisMachineHasInstalledPrinters(bool valShowMessage)
        {
            // Printers are listed again on each call, and a listing failure counts as having no
            // printers.
            bool result = InstalledPrinters().Length > 0;
            if (!result && valShowMessage)
            {
                LibMsg.Warning("No hay impresoras instaladas en este equipo.");
            }
            return result;
        }
        #endregion Impresoras instaladas

        #region Envío al administrador de impresión
        //-------------------------------------------------------------------------------------
        private static bool IsRunningOnUnix()
        {
            // Mono reports Linux as PlatformID.Unix; macOS is routed to lp as well.
            return Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX;
        }
        //-------------------------------------------------------------------------------------
        private static void SendRawDataToPrinter(string valPrinterName, string valDocumentName, byte[] valData)
        {
            if (IsRunningOnUnix())
            {
                SendRawDataWithLp(valPrinterName, valDocumentName, valData);
            }
            else
            {
                SendRawDataWithWinSpool(valPrinterName, valDocumentName, valData);
            }
        }
        //-------------------------------------------------------------------------------------
        private static string QuoteArgument(string valArgument)
        {
            // Backslashes and double quotes are escaped before wrapping: a name My"P becomes
            // "My\"P", so it reaches lp as one argument.
            return "\"" + (valArgument ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
        //-------------------------------------------------------------------------------------
        // CUPS: los datos van por la entrada estándar de lp, sin filtrar (-o raw).
        private static void SendRawDataWithLp(string valPrinterName, string valDocumentName, byte[] valData)
        {
            // The -d option names the destination, -o raw disables CUPS filtering, and -t sets the
            // job title.
            ProcessStartInfo startInfo = new ProcessStartInfo("lp", "-d " + QuoteArgument(valPrinterName) + " -o raw -t " + QuoteArgument(valDocumentName));
            // Shell execution must be off for the standard streams to be redirected.
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardInput = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            Process startedProcess;
            try
            {
                startedProcess = Process.Start(startInfo);
            }
            catch (Win32Exception ex)
            {
                // Process.Start raises Win32Exception when lp cannot be started; it is rewrapped
                // as an IOException that names the job and the printer.
                throw new IOException("No se pudo ejecutar 'lp' (CUPS) para enviar el trabajo '" + valDocumentName + "' a la impresora '" + valPrinterName + "': " + ex.Message, ex);
            }
            using (Process process = startedProcess)
            {
                // Writing to the base stream skips the StreamWriter's text encoding, so the bytes
                // from Encoding.Default arrive unchanged.
                Stream input = process.StandardInput.BaseStream;
                input.Write(valData, 0, valData.Length);
                input.Flush();
                // Closing standard input tells lp the data has ended.
                process.StandardInput.Close();
                string errorText = process.StandardError.ReadToEnd();
                process.StandardOutput.ReadToEnd();
                // Both redirected streams are read to the end before waiting, and ExitCode is only
                // read after the process has exited.
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    // A non-zero exit code becomes an IOException carrying lp's trimmed error
                    // output.
                    throw new IOException("No se pudo enviar el trabajo '" + valDocumentName + "' a la impresora '" + valPrinterName + "': " + LibString.Trim(errorText));
                }
            }
        }
        //-------------------------------------------------------------------------------------
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class DocInfo1
        {
            /// <summary>
            /// The fields follow the DOC_INFO_1 layout in order: document name, output file and
            /// data type. pOutputFile is left null, so output goes to the printer itself.
            /// </summary>
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pDocName;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pOutputFile;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string pDataType;
        }
        /// <summary>
        /// The W entry points match the Unicode strings in DocInfo1, and SetLastError lets
        /// Marshal.GetLastWin32Error read the failure code after each call.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);
        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);
        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int StartDocPrinter(IntPtr hPrinter, int level, [In] DocInfo1 pDocInfo);
        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr hPrinter);
        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool StartPagePrinter(IntPtr hPrinter);
        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndPagePrinter(IntPtr hPrinter);
        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr hPrinter, byte[] pBytes, int dwCount, out int dwWritten);
        //-------------------------------------------------------------------------------------
        // Windows: un documento de tipo RAW en el administrador de impresión.
        private static void SendRawDataWithWinSpool(string valPrinterName, string valDocumentName, byte[] valData)
        {
            IntPtr printerHandle;
            // pDefault is IntPtr.Zero, so the printer is opened with default access and settings.
            if (!OpenPrinter(valPrinterName, out printerHandle, IntPtr.Zero))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error(), "No se pudo abrir la impresora '" + valPrinterName + "'.");
            }
            try
            {
                DocInfo1 docInfo = new DocInfo1();
                docInfo.pDocName = valDocumentName;
                // The RAW data type makes the spooler pass the bytes to the printer without
                // rendering them through the driver.
                docInfo.pDataType = "RAW";
                // StartDocPrinter returns the job identifier, or zero on failure; level 1 tells it
                // the structure is DOC_INFO_1.
                if (StartDocPrinter(printerHandle, 1, docInfo) == 0)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "No se pudo iniciar el trabajo '" + valDocumentName + "' en la impresora '" + valPrinterName + "'.");
                }
                try
                {
                    int written;
                    // The && operator stops at the first failure, so WritePrinter is skipped if
                    // StartPagePrinter fails; a short write also counts as a failure.
                    bool wasWritten = StartPagePrinter(printerHandle) && WritePrinter(printerHandle, valData, valData.Length, out written) && written == valData.Length;
                    // The error code is captured before EndPagePrinter runs, because that call
                    // could overwrite it.
                    int lastError = Marshal.GetLastWin32Error();
                    // The page is closed whether or not the write succeeded, before the document
                    // is ended.
                    EndPagePrinter(printerHandle);
                    if (!wasWritten)
                    {
                        throw new Win32Exception(lastError, "No se pudo enviar el trabajo '" + valDocumentName + "' a la impresora '" + valPrinterName + "'.");
                    }
                }
                finally
                {
                    // EndDocPrinter runs only once StartDocPrinter has succeeded, even when the
                    // write throws.
                    EndDocPrinter(printerHandle);
                }
            }
            finally
            {
                // The handle is closed last, after the document has ended, on every path once
                // OpenPrinter has succeeded.
                ClosePrinter(printerHandle);
            }
        }
        #endregion Envío al administrador de impresión
    }
}
