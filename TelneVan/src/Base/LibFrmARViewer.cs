/*
 * Report viewer of LibARReport: runs the report (when a report and not a finished document is given) and
 * shows its pages in the ActiveReports viewer, or sends them to the printer. The viewer can export the pages
 * shown to a PDF file in the report output folder; with valShowSql the last SQL sent to the database is shown
 * under the pages.
 */
using System;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Export.Pdf;

namespace TelneVan.Base
{
    /// <summary>
    /// The viewer control fills the form. ExportToPdf names its file from the form's Text, so the
    /// title passed to InitLookAndFeelAndShow also becomes the PDF name.
    /// </summary>
    public class LibFrmARViewer : Form
    {
        //-------------------------------------------------------------------------------------
        private readonly DataDynamics.ActiveReports.Viewer.Viewer arvViewer = new DataDynamics.ActiveReports.Viewer.Viewer();
        /// <summary>
        /// Folder used by ExportToPdf. It is set only by InitLookAndFeelAndShow, and a null folder
        /// is stored as "".
        /// </summary>
        private string mOutPutPath = "";
        //-------------------------------------------------------------------------------------
        public LibFrmARViewer()
        {
            arvViewer.Dock = DockStyle.Fill;
            Controls.Add(arvViewer);
            Width = 900;
            Height = 700;
            StartPosition = FormStartPosition.CenterScreen;
            // The export button is added to the viewer's own toolbar and acts on whatever document
            // is shown at the time of the click.
            arvViewer.Toolbar.Items.Add(new ToolStripButton("Exportar PDF", null, (s, e) => ExportToPdf()));
        }
        //-------------------------------------------------------------------------------------
        private static Document RunIfNeeded(ActiveReport3 valRpt, Document valDoc)
        {
            // valRpt is only used when no finished document is given. In that case it must not be
            // null, and the report is run here before its Document is read.
            if (valDoc == null)
            {
                valRpt.Run(false);
                valDoc = valRpt.Document;
            }
            return valDoc;
        }
        //-------------------------------------------------------------------------------------
        public void InitLookAndFeelAndShow(ActiveReport3 valRpt, Document valDoc, string valTitle, bool valShowModeless, string valOutPutPath, bool valShowSql)
        {
            Text = valTitle;
            // The document is assigned before the form is shown, so the pages are ready when the
            // window appears.
            mOutPutPath = valOutPutPath ?? "";
            arvViewer.Document = RunIfNeeded(valRpt, valDoc);
            if (valShowSql)
            {
                // LibError.LastSql is read once here, so the box does not change if more SQL runs
                // while the viewer is open.
                System.Windows.Forms.TextBox txtSql = new System.Windows.Forms.TextBox { Dock = DockStyle.Bottom, ReadOnly = true, Text = LibError.LastSql };
                Controls.Add(txtSql);
            }
            // Modeless display is used only on the main thread. Elsewhere ShowDialog is used,
            // which blocks the caller until the viewer is closed.
            if (valShowModeless && LibApp.CurrenThreadIsPpal())
            {
                Show();
            }
            else
            {
                ShowDialog();
            }
        }
        //-------------------------------------------------------------------------------------
        public void InitLookAndFeelAndPrint(ActiveReport3 valRpt, Document valDoc, string valTitle, short valNCopies, bool valShowPrintDialog, bool valShowPrintProgressDialog)
        {
            Document doc = RunIfNeeded(valRpt, valDoc);
            // A name that the document already has is kept; the title is only a fallback.
            if (LibString.Len(doc.Name) == 0)
            {
                doc.Name = valTitle;
            }
            doc.Printer.PrinterSettings.Copies = valNCopies;
            doc.Print(valShowPrintDialog, valShowPrintProgressDialog);
        }
        //-------------------------------------------------------------------------------------
        private void ExportToPdf()
        {
            // Characters that are invalid in file names are erased from the title, so a title
            // "Ventas: Enero" gives "Ventas Enero.pdf" inside mOutPutPath.
            string fileName = LibIO.AddSlashCharToEndOfPathIfRequired(mOutPutPath) + LibString.EraseInvalidCharsFromText(Text, System.IO.Path.GetInvalidFileNameChars()) + ".pdf";
            // The folder is created before the export, so a missing output folder does not stop
            // it.
            LibIO.CreateDir(LibIO.DirectoryName(fileName));
            new PdfExport().Export(arvViewer.Document, fileName);
            LibMsg.Information("El informe fue exportado a " + fileName + ".", Text);
        }
    }
}
