/*
 * Prints a payroll form from text templates, either as a draft on screen or as a definitive
 * printout on one or both physical sheets. PrintReport picks the draft or definitive path. Each
 * output method points ReaderFileName at its template, sets the device, opens the handle, lets the
 * inherited WriteReport fill it, and closes the handle. When both sheets are printed, the user
 * must confirm the second sheet is loaded before it prints.
 */
using System;
using TelneVan.Base;
using TelneVan.Reportes;

public class LibObRepPlanilla : LibObRepReadFile
{
    private ePruebaODefinitiva mPruebaODefinitiva;
    private eHojaDeLaPlanilla mHojaDeLaPlanilla;
    private string mModeloPlanilla;
    private string mFileNameIDFirstSheet;
    private string mFileNameIDSecondSheet;
    private string mFileNameIDDraft;
    private eHojaDeLaPlanilla mCurrentSheet;

    /// <summary>
    /// The base receives empty text-file and template names; ReaderFileName is set per sheet later,
    /// and LibObRep turns the empty text-file name into "a".
    /// </summary>
    public LibObRepPlanilla(string initReportTitle, ePruebaODefinitiva initPruebaODefinitiva, eHojaDeLaPlanilla initHojaDeLaPlanilla)
    : base(initReportTitle, "", LibCurrentUser.UserName, "")
    {
        PruebaODefinitiva = initPruebaODefinitiva;
        HojaDeLaPlanilla = initHojaDeLaPlanilla;
    }

    #region Propiedades
    protected ePruebaODefinitiva PruebaODefinitiva { get => mPruebaODefinitiva; set => mPruebaODefinitiva = value; }
    protected eHojaDeLaPlanilla HojaDeLaPlanilla { get => mHojaDeLaPlanilla; set => mHojaDeLaPlanilla = value; }
    protected string ModeloPlanilla { get => mModeloPlanilla; set => mModeloPlanilla = value; }
    protected string FileNameIDFirstSheet { get => mFileNameIDFirstSheet; set => mFileNameIDFirstSheet = value; }
    protected string FileNameIDSecondSheet { get => mFileNameIDSecondSheet; set => mFileNameIDSecondSheet = value; }
    protected string FileNameIDDraft { get => mFileNameIDDraft; set => mFileNameIDDraft = value; }
    protected eHojaDeLaPlanilla CurrentSheet { get => mCurrentSheet; set => mCurrentSheet = value; }
    #endregion Propiedades

    /// <summary>
    /// Método para determinar si hay que mostrar el mensaje para voltear la planilla
    /// </summary>
    /// <returns></returns>
    private bool HasToShowMessageTurnPage()
    {
        // True only for a definitive run of both sheets while the second sheet is current;
        // printing only the second sheet asks nothing.
        bool result = false;
        if (PruebaODefinitiva == ePruebaODefinitiva.Definitiva)
        {
            if (HojaDeLaPlanilla == eHojaDeLaPlanilla.AmbasHojas)
            {
                if (CurrentSheet == eHojaDeLaPlanilla.SegundaHoja)
                {
                    result = true ;
                }
            }
        }
        return result;
    }
    private string MsgTurnPage()
    {
        return "Coloque la segunda hoja de la planilla " + ReportTitle + " en su impresora. Cuando esté listo "
        + " presione <Aceptar>.\nSi no desea continuar con la impresión de la planilla, presione <Cancelar>.";
    }
    /// <summary>
    /// Aquí manejo el mensaje para que coloquen la hoja de seguridad
    /// </summary>
    /// <returns></returns>
    private bool FollowingSheetWasPlaced()
    {
        bool result = false;
        // When no prompt is needed the sheet counts as placed; otherwise the answer to the
        // OK/Cancel prompt decides whether WriteSecondSheet prints.
        if (HasToShowMessageTurnPage())
        {
            result = LibMsg.OkCancelMsg(MsgTurnPage(), "Voltear Planilla");
        }
        else
        {
            result = true;
        }
        return result;
    }

    protected virtual string MsgPaymentForm()
    {
        return "Ajuste su planilla para imprimir el Recibo de Pago.\nCuando esté listo presione <Aceptar> " +
                "para continuar."
                + "\n\nNOTA: Asegúrese de que no sea enviado más ningún trabajo de impresión pues de "
                + "no ser así podría dañar la impresión de este Recibo.";
    }

    /// <summary>
    /// Imprime en planilla la primera hoja
    /// </summary>
    protected virtual void WriteFirstSheet()
    {
        // Set before anything prints so the turn-page check knows which sheet is running.
        CurrentSheet = eHojaDeLaPlanilla.PrimeraHoja;
        ReaderFileName = FileNameIDFirstSheet;
        // An empty template name skips this sheet entirely.
        if (ReaderFileName != "")
        {
            // The device must be set before InitializePrinterHandle, which chooses the text
            // printer file or a graphic document from DondeImprimir; ResetPrinter and WriteNormal
            // also emit their control codes only for the printer.
            DondeImprimir = ePrintingDevice.Printer;
            InitializePrinterHandle();
            ResetPrinter();
            WriteNormal();

            // WriteReport reads the template named by ReaderFileName and prints it line by line.
            WriteReport();
            WriteNormal();
            // A form feed is sent only if at least one complete line was printed.
            if (AnyCompleteLineWasPrinted)
            {
                WriteFormFeed();
            }
            ClosePrinterHandle();
        }
    }
    /// <summary>
    /// Método que se encarga de imprimir la segunda hoja de la planilla definitiva
    /// </summary>
    protected virtual void WriteSecondSheet()
    {
        // Must be set before FollowingSheetWasPlaced, which reads it to decide whether to prompt.
        CurrentSheet = eHojaDeLaPlanilla.SegundaHoja;
        ReaderFileName = FileNameIDSecondSheet;
        if (ReaderFileName != "")
        {
            DondeImprimir = ePrintingDevice.Printer;
            // If the user cancels the prompt, no handle is opened and the second sheet is not
            // printed.
            if (FollowingSheetWasPlaced())
            {
                InitializePrinterHandle();
                ResetPrinter();
                WriteNormal();

                WriteReport();
                WriteNormal();
                if (AnyCompleteLineWasPrinted)
                {
                    WriteFormFeed();
                }
                ClosePrinterHandle();
            }
        }
    }
    /// <summary>
    /// Imprime la planilla según la prueba y hoja
    /// </summary>
    protected virtual void WritePlanillaDefinitiva()
    {
        // Shows an error and prints nothing when no printer is selected or the printer cannot
        // print in text mode.
        if (CanSendReportToCurrentPrinter(true))
        {
            switch (HojaDeLaPlanilla)
            {
                case eHojaDeLaPlanilla.PrimeraHoja:
                    WriteFirstSheet();
                    break;

                case eHojaDeLaPlanilla.SegundaHoja:
                    WriteSecondSheet();
                    break;

                // The first sheet prints fully and its handle is closed before the second sheet's
                // prompt appears.
                case eHojaDeLaPlanilla.AmbasHojas:
                    WriteFirstSheet();
                    WriteSecondSheet();
                    break;

                default:
                    break;
            }
        }
    }

    protected virtual void WritePlanillaDraft()
    {
        ReaderFileName = FileNameIDDraft;
        if (ReaderFileName != "")
        {
            // Screen output makes InitializePrinterHandle build a graphic document, so the
            // printer-only control codes and the form feed write nothing.
            DondeImprimir = ePrintingDevice.Screen;
            InitializePrinterHandle();
            ResetPrinter();
            WriteNormal();
            WriteReport();
            WriteNormal();
            if (AnyCompleteLineWasPrinted)
            {
                WriteFormFeed();
            }
            ClosePrinterHandle();
        }
    }


    public override void PrintReport()
    {
        try
        {
            // A printer must be selected even for a draft shown on screen; otherwise an error is
            // shown and nothing runs.
            if (CurrentPrinterAlreadySelected(true))
            {
                if (PruebaODefinitiva == ePruebaODefinitiva.Borrador)
                {
                    WritePlanillaDraft();
                }
                else
                {
                    WritePlanillaDefinitiva();
                }
            }
        }
        catch (Exception error)
        {
            // After the error is shown, the output in use is released: the text print job for the
            // printer, or the graphic document, which is also dropped.
            LibError.Show(error);

            // Si la impresora está en modo txt, debo liberar su control
            // si la impresora está en modo de impresión gráfica también
            if (DondeImprimir == ePrintingDevice.Printer)
            {
                LibImp.CancelPrintProcess();
            }
            else if (DondeImprimir == ePrintingDevice.Screen)
            {
                insGraphImp.CancelGraphicPrintProcess();
                insGraphImp = null;
            }
        }
    }
}
