/*
 * Lays out a generic one-column text report for ActiveReports on letter-size paper. A page header
 * holds one bold, centred 11pt title box, the detail section prints one text line per record, and
 * a thin footer is left empty.
 */
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using System.ComponentModel;
using System.Drawing;
using DDCssLib;

namespace TelneVan.Base
{
    public class LibRpxInformeDeTextoGenerico : ActiveReport3
    {
        private DataDynamics.ActiveReports.PageHeader PageHeader;
        private DataDynamics.ActiveReports.TextBox txtReportTitle;
        private DataDynamics.ActiveReports.Detail Detail;
        private DataDynamics.ActiveReports.TextBox txtDataLine;
        private DataDynamics.ActiveReports.PageFooter PageFooter;

        public LibRpxInformeDeTextoGenerico()
        {
            InitializeComponent();
        }

        public void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibRpxInformeDeTextoGenerico));
            this.Detail = new DataDynamics.ActiveReports.Detail();
            this.txtDataLine = new DataDynamics.ActiveReports.TextBox();
            this.PageHeader = new DataDynamics.ActiveReports.PageHeader();
            this.txtReportTitle = new DataDynamics.ActiveReports.TextBox();
            this.PageFooter = new DataDynamics.ActiveReports.PageFooter();
            ((System.ComponentModel.ISupportInitialize)(this.txtDataLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtReportTitle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.ColumnSpacing = 0F;
            this.Detail.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.txtDataLine});
            this.Detail.Height = 0.1875F;
            this.Detail.Name = "Detail";
            // 
            // txtDataLine
            // 
            this.txtDataLine.Border.BottomColor = System.Drawing.Color.Black;
            this.txtDataLine.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
            this.txtDataLine.Border.LeftColor = System.Drawing.Color.Black;
            this.txtDataLine.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
            this.txtDataLine.Border.RightColor = System.Drawing.Color.Black;
            this.txtDataLine.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
            this.txtDataLine.Border.TopColor = System.Drawing.Color.Black;
            this.txtDataLine.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
            this.txtDataLine.Height = 0.1875F;
            this.txtDataLine.Left = 0.0625F;
            this.txtDataLine.Name = "txtDataLine";
            this.txtDataLine.Style = "ddo-char-set: 0; ";
            this.txtDataLine.Text = "txtDataLine";
            this.txtDataLine.Top = 0F;
            this.txtDataLine.Width = 7.375F;
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.txtReportTitle});
            this.PageHeader.Height = 0.3333333F;
            this.PageHeader.Name = "PageHeader";
            // 
            // txtReportTitle
            // 
            this.txtReportTitle.Border.BottomColor = System.Drawing.Color.Black;
            this.txtReportTitle.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
            this.txtReportTitle.Border.LeftColor = System.Drawing.Color.Black;
            this.txtReportTitle.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
            this.txtReportTitle.Border.RightColor = System.Drawing.Color.Black;
            this.txtReportTitle.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
            this.txtReportTitle.Border.TopColor = System.Drawing.Color.Black;
            this.txtReportTitle.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
            this.txtReportTitle.Height = 0.1875F;
            this.txtReportTitle.Left = 0.0625F;
            this.txtReportTitle.Name = "txtReportTitle";
            this.txtReportTitle.Style = "ddo-char-set: 0; text-align: center; font-weight: bold; font-size: 11pt; ";
            this.txtReportTitle.Text = "txtReportTitle";
            this.txtReportTitle.Top = 0.0625F;
            this.txtReportTitle.Width = 7.375F;
            // 
            // PageFooter
            // 
            this.PageFooter.Height = 0.03125F;
            this.PageFooter.Name = "PageFooter";
            // 
            // LibRpxInformeDeTextoGenerico
            // 
            this.MasterReport = false;
            this.PageSettings.PaperHeight = 11F;
            this.PageSettings.PaperWidth = 8.5F;
            this.PrintWidth = 7.510417F;
            this.Sections.Add(this.PageHeader);
            this.Sections.Add(this.Detail);
            this.Sections.Add(this.PageFooter);
            this.StyleSheet.Add(new StyleSheetRule(resources.GetString("$this.StyleSheet"), "Normal"));
            this.StyleSheet.Add(new StyleSheetRule("font-family: inherit; font-style: inherit; font-variant: inherit; font-weig" +
                        "ht: bold; font-size: 16pt; font-size-adjust: inherit; font-stretch: inherit; ", "Heading1", "Normal"));
            this.StyleSheet.Add(new StyleSheetRule("font-family: Times New Roman; font-style: italic; font-variant: inherit; f" +
                        "ont-weight: bold; font-size: 14pt; font-size-adjust: inherit; font-stretch: inh" +
                        "erit; ", "Heading2", "Normal"));
            this.StyleSheet.Add(new StyleSheetRule("font-family: inherit; font-style: inherit; font-variant: inherit; font-weig" +
                        "ht: bold; font-size: 13pt; font-size-adjust: inherit; font-stretch: inherit; ", "Heading3", "Normal"));
            ((System.ComponentModel.ISupportInitialize)(this.txtDataLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtReportTitle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}
