/*
 * Collects plain text lines into a one-column DataTable and renders them, in a monospaced font,
 * through a loaded rpxFormDraftCS layout sent to the chosen device. The constructor creates the
 * table. Callers then add lines with Write, WriteLn or SkipNPoints, each of which strips printer
 * control codes, and finish with CloseGraphicHandle, which prints and disposes the table, or
 * CancelGraphicPrintProcess, which disposes it without printing. Any stored line over 112
 * characters makes the whole report landscape with a wider text box. Write and WriteLn behave the
 * same: each adds a separate row.
 */
using System;
using System.Data;
using System.Drawing;
using DataDynamics.ActiveReports;
using TelneVan.Base;
using TelneVan.DefGen;

namespace TelneVan.Reportes {
   public class LibARObRep {
      private string mReportTitle;
      private DataTable mDataTable;
      /// <summary>
      /// Set once any stored line passes 112 characters and never cleared; ConfigReport and
      /// SetObRepPageSettings both read it.
      /// </summary>
      private bool mHasAtLeast1LineTooLong;
      private ePrintingDevice mPrintingDevice;
      private string mPhysicalPrinterName;
      #region Constructores
      /// <summary>
      /// Creates the line table right away, so writes may start as soon as the object exists.
      /// </summary>
      public LibARObRep(string initPhysicalPrinterName, string initReportTitle, ePrintingDevice initPrintingDevice) {
         mReportTitle = initReportTitle;
         mHasAtLeast1LineTooLong = false;
         mPrintingDevice = initPrintingDevice;
         mPhysicalPrinterName = initPhysicalPrinterName;
         InitializeGraphicHandle(mReportTitle);
      }
      /// <summary>
      /// The layout is loaded into a blank ActiveReport3 by ConfigReport; nothing is sent if
      /// loading or binding fails.
      /// </summary>
      public void PrintReport(bool valShowMsg, bool valShowModeless) {
         ActiveReport3 LRpxObRep;
         LRpxObRep = new ActiveReport3();
         if (ConfigReport(LRpxObRep)) {
            LibReport.SendReportToDevice(LRpxObRep, 1, mPrintingDevice, mReportTitle, valShowModeless, eExportFileFormat.Pdf, "", false);
         }
      }

      #region Manejo del nuevo medio grafico con el estandar de codigo
      /// <summary>
      /// Calling this again replaces the current table, dropping any lines already written.
      /// </summary>
      public void InitializeGraphicHandle(string valDocumentName) {
         mDataTable = new DataTable(valDocumentName);
         mDataTable.Columns.Add("ObData", typeof(string));
      }
      /// <summary>
      /// After this call mDataTable is null, so any further write throws until
      /// InitializeGraphicHandle runs again.
      /// </summary>
      public void CloseGraphicHandle() {
         PrintReport(true,false);
         mDataTable.Dispose();
         mDataTable = null;
      }
      public void WriteLn(string valLine) {
         this.WriteToGraphicHandle(valLine);
      }
      public void Write(string valLine) {
         this.WriteToGraphicHandle(valLine);
      }
      /// <summary>
      /// A zero margin leaves the text as is; otherwise it goes through LibText.PadChar with a
      /// space and the margin before being stored.
      /// </summary>
      public void WriteLn(string valText, byte valLeftMargin) {
         if (valLeftMargin > 0) {
            valText = LibText.PadChar(valText, LibConvert.ToChar(" "), valLeftMargin);
         }
         this.WriteLn(valText);
      }
      public void Write(string valText, byte valLeftMargin) {
         if (valLeftMargin > 0) {
            valText = LibText.PadChar(valText, LibConvert.ToChar(" "), valLeftMargin);
         }
         this.Write(valText);
      }
      /// <summary>
      /// Treats 12 points as one line, using integer division and at least one line: 30 gives 2
      /// lines, 5 or 0 give 1, and 255 gives 21.
      /// </summary>
      public void SkipNPoints(Byte valNumberOfPoints) {
         int LinesToSkip = valNumberOfPoints / 12;
         if (LinesToSkip == 0) {
            LinesToSkip = 1;
         }
         for (int i = 0; i < LinesToSkip; i++) {
            this.WriteLn("");
         }
      }
      #endregion
      /// <summary>
      /// Strips six LibImp control sequences before storing, so they never print, and the length
      /// check sees only the stripped text.
      /// </summary>
      public void WriteToGraphicHandle(string valLine) {
         DataRow newRow = mDataTable.NewRow();
         valLine = LibString.Replace(valLine, LibImp.ChrCondensed,"");
         valLine = LibString.Replace(valLine, LibImp.ChrInitExpanded, "");
         valLine = LibString.Replace(valLine, LibImp.ChrEndExpanded, "");
         valLine = LibString.Replace(valLine, LibImp.ChrNormal, "");
         valLine = LibString.Replace(valLine, LibImp.ChrBold, "");
         valLine = LibString.Replace(valLine, LibImp.ChrLight, "");
         newRow[0] = valLine;
         mDataTable.Rows.Add(newRow);
         // 2011-08-30 - Acomodar el bloque de texto de salida si alguna de sus linas es demasiado larga
         if (!mHasAtLeast1LineTooLong && valLine.Length > 112) {
            mHasAtLeast1LineTooLong = true;
         }
      }
      /// <summary>
      /// Any exception is swallowed, including the one from a table already set to null, so a
      /// second call does nothing visible.
      /// </summary>
      public void CancelGraphicPrintProcess() {
         try {
            mDataTable.Dispose();
            mDataTable = null;
         } catch { }
      }
      /// <summary>
      /// The &amp;&amp; stops binding when the layout fails to load, and either failure returns
      /// false, so PrintReport sends nothing.
      /// </summary>
      private bool ConfigReport(ActiveReport3 refRpt) {
         bool retVal = false;
         string rpxFileName;
         bool LayoutIsOk = false;
         rpxFileName = TelneVan.DefGen.LibWorkPaths.PathOfRpxFile("rpxFormDraftCS", mReportTitle, true, LibDefGen.ProgramInfo.ProgramInitials);
         if (LibARReport.LoadLayout(refRpt, rpxFileName) && LibARReport.ConfigDataSource(refRpt, mDataTable)) {
            LayoutIsOk = true;
         }
         if (LayoutIsOk) {
            retVal = true;
            // Stays -1 unless some line is too long, in which case the text box takes the
            // landscape print width less 0.5625.
            float vWidth = -1F;
            if (mHasAtLeast1LineTooLong) {
               vWidth = LibARMargins.MaxPrintWidthLandscape - 0.5625F;
            }
            // Binds the layout's txtData box to the ObData column, one detail row per stored line.
            LibARReport.ConfigTextBox(refRpt, "txtData", true, "", "ObData", "",
                false, TextAlignment.Left, -1, -1, -1, vWidth, false,
                    false, "", -1, false, VerticalTextAlignment.Middle, false, false);
            // A monospaced font keeps the spaces and padding of each text line aligned in columns.
            LibARReport.ChangeTextBoxFont(refRpt, "txtData", FontFamily.GenericMonospace, true, 8, true, false);
            LibARScript.AddNoDataEvent(refRpt);
            SetObRepPageSettings(refRpt);
         }
         return retVal;
      }
      /// <summary>
      /// Letter paper with 0.25 margins except a zero right margin; the print width and orientation
      /// follow mHasAtLeast1LineTooLong.
      /// </summary>
      private void SetObRepPageSettings(ActiveReport3 refRpt) {
         refRpt.PageSettings.DefaultPaperSize = false;
         refRpt.PageSettings.PaperKind= System.Drawing.Printing.PaperKind.Letter;
         if (mHasAtLeast1LineTooLong) {
            refRpt.PrintWidth = LibARMargins.MaxPrintWidthLandscape;
            refRpt.PageSettings.Orientation = DataDynamics.ActiveReports.Document.PageOrientation.Landscape;
         } else {
            refRpt.PrintWidth = LibARMargins.MaxPrintWidthPortrait;
            refRpt.PageSettings.Orientation = DataDynamics.ActiveReports.Document.PageOrientation.Portrait;
         }
         refRpt.PageSettings.Margins.Top = 0.25F;
         refRpt.PageSettings.Margins.Bottom = 0.25F;
         refRpt.PageSettings.Margins.Left = 0.25F;
         refRpt.PageSettings.Margins.Right = 0F;
      }
      #endregion

   }
}
