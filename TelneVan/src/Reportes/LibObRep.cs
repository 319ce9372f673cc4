using System;
using TelneVan.Base;
using System.Data.SqlClient;
using System.Runtime.Remoting;
using System.Runtime.InteropServices;

namespace TelneVan.Reportes
{
    public class LibObRep
    {
        private const int ScreenWidth = 76;
        private const int MaxCharLinCondensed = 127;
        private int mNumPag;
        private byte mNumLine;
        private bool mContinuePrinting;
        private string mReportTitle;
        private DateTime mEmitHour;
        private ePrintingDevice mDondeImprimir;
        private bool mAnyCompleteLineWasPrinted;
        private int mPageFrom;
        private int mPageUntil;
        private byte mPaperHeight;
        private byte mReportWidth;
        private ePaperWidth mPaperWidth;
        private byte mTopMargin;
        private byte mBottomMargin;
        private byte mRigthMargin;
        private byte mLeftMargin;
        private eTypeTitleColumn mTypeOfTitleColumns;
        private string mDirUser;
        private string mFileNameTxt;
        private string mBuffer;
        private byte mReportWidthInScreen;

        // Herencia
        protected LibARObRep insGraphImp;
        #region Propiedades

        public int NumPag { get => mNumPag; set => mNumPag = value; }
        public byte NumLine { get => mNumLine; set => mNumLine = value; }
        public bool ContinuePrinting { get => mContinuePrinting; set => mContinuePrinting = value; }
        
        public DateTime EmitHour { get => mEmitHour; set => mEmitHour = value; }
        public string ReportTitle { get => mReportTitle; set => mReportTitle = value; }
        public ePrintingDevice DondeImprimir { get => mDondeImprimir; set => mDondeImprimir = value; }
        public bool AnyCompleteLineWasPrinted { get => mAnyCompleteLineWasPrinted; set => mAnyCompleteLineWasPrinted = value; }
        private byte PaperHeight { get => mPaperHeight; set => mPaperHeight = value; }
        public byte ReportWidth { get => mReportWidth; set => mReportWidth = value; }
        private ePaperWidth PaperWidth { get => mPaperWidth; set => mPaperWidth = value; }
        private byte TopMargin { get => mTopMargin; set => mTopMargin = value; }
        private byte BottomMargin { get => mBottomMargin; set => mBottomMargin = value; }
        private byte RigthMargin { get => mRigthMargin; set => mRigthMargin = value; }
        public byte LeftMargin { get => mLeftMargin; set => mLeftMargin = value; }
        private eTypeTitleColumn TypeOfTitleColumns { get => mTypeOfTitleColumns; set => mTypeOfTitleColumns = value; }
        public string DirUser { get => mDirUser; set => mDirUser = value; }
        public string FileNameTxt { get => mFileNameTxt; set => mFileNameTxt = value; }
        private string Buffer { get => mBuffer; set => mBuffer = value; }
        private byte ReportWidthInScreen { get => mReportWidthInScreen; set => mReportWidthInScreen = value; }
        private int PageFrom { get => mPageFrom; set => mPageFrom = value; }
        private int PageUntil { get => mPageUntil; set => mPageUntil = value; }
        #endregion Propiedades
        
        public LibObRep(string initReportTitle, string initFileNameTxt , string valUserName)
        {
            NumPag = 1;
            NumLine = 1;
            AnyCompleteLineWasPrinted = false;
            ContinuePrinting = true;
            
            ReportTitle = initReportTitle;
            EmitHour = DateTime.Now;
            PaperHeight = 66;
            PaperWidth = ePaperWidth.a80;
            ReportWidth = ReportWidthAccordingToTitleColumns();
            TopMargin = 1;
            BottomMargin = 0;
            RigthMargin = 0;
            LeftMargin = 0;

            DondeImprimir = ePrintingDevice.Printer;
            TypeOfTitleColumns = eTypeTitleColumn.TTC_ComienzoDePagina;
            DirUser = "";
            ReportWidthInScreen = ReportWidth;
            FileNameTxt = initFileNameTxt;
            if (FileNameTxt == "")
            {
                FileNameTxt = "a";
            }
            if (valUserName == "")
            {
                valUserName = "Infor";
            }
            if (LibString.InStr(valUserName, "_") >= 0)
            {
                DirUser = valUserName;
            }
            else
            {
                DirUser = "_" + valUserName;
            }
            Buffer = "";

            PageFrom = 0;
            PageUntil = 9999;
        }
        /// <summary>
        /// Depende de si es impresora o documento grafico (PDF y futuro RTF)
        /// </summary>
        protected void InitializePrinterHandle()
        {
            if (PrintingDeviceIsPrinter())
            {
                LibImp.InitializePrinterFileHandle(LibImp.PrinterName, ReportTitle);
            }
            else
            {
                insGraphImp = new LibARObRep(LibImp.PrinterName, this.ReportTitle, this.DondeImprimir);
            }
        }
        /// <summary>
        /// Depende de si es impresora o documento grafico (PDF y futuro RTF)
        /// </summary>
        protected void ClosePrinterHandle()
        {
            if (PrintingDeviceIsPrinter())
            {
                LibImp.ClosePrinterFileHandle();
            }
            else
            {
                insGraphImp.CloseGraphicHandle();
                insGraphImp = null;
            }
        }
        /// <summary>
        /// Depende de si es impresora o documento grafico (PDF y futuro RTF)
        /// </summary>
        protected void SendCurrentInformationToHandle()
        {
            if (PrintingDeviceIsPrinter())
            {
                LibImp.SendJobAndStartNewOne();
            }
        }
        public bool ContinuePrintProcess()
        {
            return true;
        }
        public void CorriendoProceso()
        {
        }
        /// <summary>
        /// Se genera el titulo de las planillas de columnas
        /// </summary>
        /// <returns></returns>
        public virtual string BuildTitleColumns()
        {
            return "";
        }

        public byte ReportWidthAccordingToTitleColumns()
        {
            byte result;
            if (LibString.Len(BuildTitleColumns()) < 255)
            {
                result = LibConvert.ToByte(LibString.Len(BuildTitleColumns()));
            }
            else
            {
                result = 254;
            }
            if (result == 0)
            {
                result = ScreenWidth;
            }
            return result;
        }
        /// <summary>
        /// esta funcionalidad será sobrecargada para hacer lo que necesite hacer
        /// </summary>
        /// en los procesos que hereden esta clase
        public virtual bool InputPrintData()
        {
            return true;
        }
        /// <summary>
        /// Escribe una linea que no chequea que tiene que haber salto de página y sólo imprime si está en los límites de la página inicial y final dadas
        /// </summary>
        /// <param c_name="valText"></param>
        public virtual void WriteLineNoSkipPage(string valText)
        {
            if (ContinuePrintProcess())
            {
                // aquí me encargo de no imprimir si no se ha llegado a la página 
                // de la que quieren imprimir o ya se superó
                if (((this.NumPag < PageFrom) || (this.NumPag > PageUntil)))
                {
                    CorriendoProceso();
                    // Llamo al corriendo proceso
                    this.NumLine += (byte)1;
                }
                else
                {
                    // Avisa cuando la línea supera los 254 caracteres.
                    if (LibString.Len(valText) > 254)
                    {
                        LibMsg.Warning("La información a imprimir supera los 254 caracteres. Reduzca el ancho de las columnas de monto y texto o disminuya el rango de la información solicitada. El informe se imprimirá truncado.");
                    }
                    if (PrintingDeviceIsPrinter())
                    {
                        LibImp.WriteLn(valText, LeftMargin);
                    }
                    else
                    {
                        insGraphImp.WriteLn(valText, LeftMargin);
                    }
                    if (ContinuePrintProcess())
                    {
                        this.NumLine += 1;
                        AnyCompleteLineWasPrinted = true;
                    }
                }
            }
        }
        public virtual void OBWriteNoSkipPage(string valText)
        {
            // aquí me encargo de no imprimir si no se ha llegado a la página 
            // de la que quieren imprimir o ya se superó
            if ((this.PageFrom <= this.NumPag) && (this.NumPag <= this.PageUntil))
            {
                if (ContinuePrintProcess())
                {
                    if (PrintingDeviceIsPrinter())
                    {
                        LibImp.Write(valText, this.LeftMargin);
                    }
                    else
                    {
                        insGraphImp.Write(valText, this.LeftMargin);
                    }
                }
            }
            else
            {
                CorriendoProceso();
            }
        }
        /// <summary>
        /// Este método es para mandar a un tope de página cuando estamos escribiendo en página fija
        /// </summary>
        public virtual void WriteFormFeed()
        {
            if ((this.PageFrom <= this.NumPag) && (this.NumPag <= this.PageUntil))
            {
                if (PrintingDeviceIsPrinter())
                {
                    LibImp.Write(LibImp.ChrFormFeed);
                }
            }
        }
        /// <summary>
        /// Método para programar otras teclas funcionales
        /// </summary>
        public virtual void HandlesAdditionalKeys()
        {
        }
        /// <summary>
        /// Para generar el código de la tecla funcional de interés
        /// </summary>
        public virtual void AdditionalFunctionalKeys()
        {
        }
        /// <summary>
        /// Rutina que activa el salto de página
        /// </summary>
        public virtual void SkipPage()
        {
            if (ContinuePrintProcess())
            {
                WriteFormFeed();
            }
            this.NumLine = 1;
            this.NumPag += (byte)1;
        }
        /// <summary>
        /// Método para imprimir el encabezado y pie de página
        /// </summary>
        public virtual void PrintPageHeader()
        {
        }
        /// <summary>
        /// Método para saltar página e imprimir cabecera
        /// </summary>
        public void SkipPageAndPrintPageHeader()
        {
            SkipPage();
            PrintPageHeader();
        }
        /// <summary>
        /// Método que evalúa si es necesario saltar de página
        /// </summary>
        /// <returns></returns>
        public virtual bool HasToSkipPage()
        {
            bool result = false;
            if (this.NumLine >= LibImp.MaxLinPage)
            {
                result = true;
            }
            return result;
        }
        private void CheckIfContinuePrinting()
        {
        }
        /// <summary>
        /// Método que evalúa si una sección del informe tiene las líneas que se le están solicitando
        /// </summary>
        /// <param c_name="valNumberOfLines"></param>
        /// <returns></returns>
        public bool LessOfNLinesAbsentToEndPage(byte valNumberOfLines)
        {
            bool result = false;
            if ((this.NumLine + valNumberOfLines) >= LibImp.MaxLinPage)
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Escribe una linea comprobando que si se cumple las condiciones para el salto de página así el caso específico 
        /// no lo hubiese chequeado
        /// </summary>
        /// <param c_name="valText"></param>
        public virtual void WriteLine(string valText)
        {
            if (ContinuePrintProcess())
            {
                if (HasToSkipPage())
                {
                    SkipPage();
                    PrintPageHeader();
                }
                WriteLineNoSkipPage(valText);
            }
        }
        public virtual void OBWrite(string valText)
        {
            if (ContinuePrintProcess())
            {
                if (HasToSkipPage())
                {
                    SkipPage();
                    PrintPageHeader();
                }
                OBWriteNoSkipPage(valText);
            }
        }
        /// <summary>
        /// Metodos de Control de Impresion
        /// </summary>
        public void WriteLight()
        {
            if (DondeImprimir == ePrintingDevice.Printer)
            {
                OBWriteNoSkipPage(LibImp.ChrLight);
            }
        }
        public void WriteBold()
        {
            if (DondeImprimir == ePrintingDevice.Printer)
            {
                OBWriteNoSkipPage(LibImp.ChrBold);
            }
        }
        public void WriteExpanded()
        {
            if (DondeImprimir == ePrintingDevice.Printer)
            {
                OBWriteNoSkipPage(LibImp.ChrInitExpanded);
            }
        }
        public void ResetPrinter()
        {
            if (DondeImprimir == ePrintingDevice.Printer)
            {
                OBWriteNoSkipPage(LibImp.ChrReset);
            }
        }
        public void WriteCondensed()
        {
            if (DondeImprimir == ePrintingDevice.Printer)
            {
                OBWriteNoSkipPage(LibImp.ChrCondensed);
            }
        }
        public void WriteFont10Points()
        {
            if (DondeImprimir == ePrintingDevice.Printer)
            {
                OBWriteNoSkipPage(LibImp.ChrFont10Points);
            }
        }
        public void WriteFont12Points()
        {
            if (DondeImprimir == ePrintingDevice.Printer)
            {
                OBWriteNoSkipPage(LibImp.ChrFont12Points);
            }
        }
        public void WriteNormal()
        {
            if (DondeImprimir == ePrintingDevice.Printer)
            {
                OBWriteNoSkipPage(LibImp.ChrNormal);
            }
        }
        /// <summary>
        /// Metodo para configurar la impresora para caracteres internacionales
        /// </summary>
        public void PrinterInternationalCharacters()
        {
            if (DondeImprimir == ePrintingDevice.Printer)
            {
                if (LibImp.ChrInternationalChars != "")
                {
                    OBWriteNoSkipPage(LibImp.ChrInternationalChars);
                }
            }
        }
        /// <summary>
        /// Metodo para colocar márgenes
        /// </summary>
        /// <param c_name="initTopMargin"></param>
        /// <param c_name="initBottomMargin"></param>
        /// <param c_name="initRigthMargin"></param>
        /// <param c_name="initLeftMargin"></param>
        public void SetMargins(byte initTopMargin, byte initBottomMargin, byte initRigthMargin, byte initLeftMargin)
        {
            TopMargin = initTopMargin;
            BottomMargin = initBottomMargin;
            RigthMargin = initRigthMargin;
            LeftMargin = initLeftMargin;
        }
        /// <summary>
        /// Método para escribir el cuerpo del informe.
        /// </summary>
        public virtual void WriteReport()
        {
        }
        /// <summary>
        /// inicializa la pantalla
        /// </summary>
        private void InitializeScreen()
        {
            LibMsg.CodeMissingFor("InitializeScreen");
        }
        /// <summary>
        /// Destruye la pantalla
        /// </summary>
        private void DisposeScreen()
        {
            LibMsg.CodeMissingFor(nameof(DisposeScreen));
        }
        /// <summary>
        /// Método para imprimir el informe.
        /// </summary>
        public virtual void PrintReport()
        {
            if (CurrentPrinterAlreadySelected(true))
            {
                InitializePrinterHandle();
                InitializeScreen();
                ReportWidth = ReportWidthAccordingToTitleColumns();
                ResetPrinter();
                WriteNormal();
                WriteReport();
                WriteNormal();
                if (AnyCompleteLineWasPrinted)
                {
                    WriteFormFeed();
                    ResetPrinter();
                }
                if (!AnyCompleteLineWasPrinted && ContinuePrintProcess())
                {
                    LibMsg.Information("No se encontró información para imprimir.", "Impresión de Informe");
                }
                DisposeScreen();
                ClosePrinterHandle();
            }
        }
        /// <summary>
        /// Método principal que dispara los demás métodos.
        /// </summary>
        private void ReportMain()
        {
            if (GeneratePathOf() && InputPrintData() == true && CreateOrOpenFile())
            {
                PrintReport();
            }
            ClearFileTxt();
        }
        /// <summary>
        /// Método para imprimir la hora y fecha de emisión del informe.
        /// </summary>
        /// <param c_name="valWidth"></param>
        private void WriteEmitedWithWidth(byte valWidth)
        {
            WriteLight();
            WriteLine(LibText.CenterStr("Emitido el " + LibConvert.ToStr(LibDate.Today(), "dd/MM/yy") + " a las " + LibConvert.ToStr(EmitHour, "h:mm:ss"), valWidth));
            WriteBold();
        }
        protected void WriteEmited()
        {
            WriteEmitedWithWidth(ReportWidth);
        }
        /// <summary>
        /// Método que limpia el archivo temporal de impresión.
        /// </summary>
        private void ClearFileTxt()
        {
        }
        /// <summary>
        /// Método Crear el Archivo temporal
        /// </summary>
        private bool CreateOrOpenFile()
        {
            return true;
        }
        /// <summary>
        /// Método que se encarga de generar el path del reporte
        /// </summary>
        private bool GeneratePathOf()
        {
            return true;
        }
        /// <summary>
        /// Imprime valNumberOfLines líneas en blanco
        /// </summary>
        /// <param c_name="valNumberOfLines"></param>
        protected void SkipNLines(byte valNumberOfLines)
        {
            byte Cont = 1;
            while (Cont <= valNumberOfLines)
            {
                WriteLine("");
                Cont += (byte)1;
            }
        }
        /// <summary>
        /// Método que este se encarga de mover n puntos la posición del graphics del informe que se está generando en modo gráfico.
        /// </summary>
        /// <param c_name="valNumberOfPoints"></param>
        public virtual void SkipNPoints(byte valNumberOfPoints)
        {
            if (ContinuePrinting)
            {
                if (PrintingDeviceIsPrinter())
                {
                    LibImp.SkipNPoints(valNumberOfPoints);
                }
                else
                {
                    insGraphImp.SkipNPoints(valNumberOfPoints);
                }
            }
        }
        public virtual string SepC()
        {
            if (DondeImprimir == ePrintingDevice.Printer)
            {
                return " ";
            }
            else
            {
                return LibString.Char(9);
            }
        }
        protected bool CurrentPrinterAlreadySelected(bool valShowMsgIfNotSelected)
        {
            if (LibString.Len(LibImp.PrinterName) > 0)
            {
                return true;
            }
            if (valShowMsgIfNotSelected)
            {
                LibMsg.Error("Aún no ha sido escogida la impresora." + LibCurrentPrinterNav.MsgForLocateOptionChoosePrinter + ".\n\nEste proceso será cancelado.", "Imprimir " + ReportTitle);
            }
            return false;
        }
        /// <summary>
        /// Modo de texto es el tipo de impresora que puede admitir todos los caracteres normales
        /// del ASCII ubicados en cualquier lugar dentro del buffer de datos de la impresora y que tenga acceso por UNC
        /// </summary>
        /// <param c_name="valShowMessage"></param>
        /// <returns></returns>
        protected bool CanSendReportToCurrentPrinter(bool valShowMessage)
        {
            bool result;
            string Msg = "";
            result = true;
            if (DondeImprimir == ePrintingDevice.Printer)
            {
                result = false;
                if (LibString.Len(LibImp.PrinterName) > 0)
                {
                    result = LibImp.CanPrintInTextMode;
                    if (!result)
                    {
                        Msg = "La impresora que usted tiene seleccionada '" + LibImp.PrinterName + "', no admite impresión en Modo Texto.";
                    }
                }
                else
                {
                    Msg = "No puede imprimir pues aún no ha seleccionado la impresora actual.";
                }
            }
            if (!result)
            {
                if (valShowMessage)
                {
                    LibMsg.Error(Msg, "Proceso Cancelado");
                }
            }
            return result;
        }
        protected virtual bool PrintingDeviceIsPrinter()
        {
            bool result = false;
            if ((DondeImprimir == ePrintingDevice.Printer) && LibImp.CanPrintInTextMode)
            {
                result = true;
            }
            return result;
        }
    }
}
