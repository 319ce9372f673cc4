/*
 * Builds the fixed layout of an ActiveReports report for letter-size paper. A page header holds a
 * bold, centered title label, a group header repeats on every page, and the detail and page footer
 * sections are empty.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace TelneVan.Base
{
    public class LibRpxGenericList : DataDynamics.ActiveReports.ActiveReport3
	{
		private DataDynamics.ActiveReports.Detail Detail;
		private DataDynamics.ActiveReports.PageHeader PageHeader;
		private DataDynamics.ActiveReports.PageFooter PageFooter;
		private DataDynamics.ActiveReports.GroupHeader SecDetailHeader;
		private DataDynamics.ActiveReports.GroupFooter SecDetailFooter;
		private DataDynamics.ActiveReports.Label lblReportTitle;

		public LibRpxGenericList()
		{
			// This call is required by the Active Reports designer.
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LibRpxGenericList));
			this.Detail = new DataDynamics.ActiveReports.Detail();
			this.PageHeader = new DataDynamics.ActiveReports.PageHeader();
			this.lblReportTitle = new DataDynamics.ActiveReports.Label();
			this.PageFooter = new DataDynamics.ActiveReports.PageFooter();
			this.SecDetailHeader = new DataDynamics.ActiveReports.GroupHeader();
			this.SecDetailFooter = new DataDynamics.ActiveReports.GroupFooter();
			((System.ComponentModel.ISupportInitialize)(this.lblReportTitle)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// Detail
			// 
			this.Detail.ColumnSpacing = 0F;
			this.Detail.Height = 0.15625F;
			this.Detail.Name = "Detail";
			// 
			// PageHeader
			// 
			this.PageHeader.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
            this.lblReportTitle});
			this.PageHeader.Height = 0.3020833F;
			this.PageHeader.Name = "PageHeader";
			// 
			// lblReportTitle
			// 
			this.lblReportTitle.Border.BottomColor = System.Drawing.Color.Black;
			this.lblReportTitle.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.lblReportTitle.Border.LeftColor = System.Drawing.Color.Black;
			this.lblReportTitle.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.lblReportTitle.Border.RightColor = System.Drawing.Color.Black;
			this.lblReportTitle.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.lblReportTitle.Border.TopColor = System.Drawing.Color.Black;
			this.lblReportTitle.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.lblReportTitle.Height = 0.1875F;
			this.lblReportTitle.HyperLink = null;
			this.lblReportTitle.Left = 0.0625F;
			this.lblReportTitle.Name = "lblReportTitle";
			this.lblReportTitle.Style = "color: Black; text-align: center; font-weight: bold; vertical-align: middle; ";
			this.lblReportTitle.Text = "lblReportTitle";
			this.lblReportTitle.Top = 0.0625F;
			this.lblReportTitle.Width = 7.3125F;
			// 
			// PageFooter
			// 
			this.PageFooter.Height = 0.25F;
			this.PageFooter.Name = "PageFooter";
			// 
			// SecDetailHeader
			// 
			this.SecDetailHeader.Height = 0.2083333F;
			this.SecDetailHeader.Name = "SecDetailHeader";
			this.SecDetailHeader.RepeatStyle = DataDynamics.ActiveReports.RepeatStyle.OnPage;
			// 
			// SecDetailFooter
			// 
			this.SecDetailFooter.Height = 0F;
			this.SecDetailFooter.Name = "SecDetailFooter";
			// 
			// LibRpxGenericList
			//
			this.MasterReport = false;
			this.PageSettings.PaperHeight = 11F;
			this.PageSettings.PaperWidth = 8.5F;
			this.PrintWidth = 7.5F;
			this.Sections.Add(this.PageHeader);
			this.Sections.Add(this.SecDetailHeader);
			this.Sections.Add(this.Detail);
			this.Sections.Add(this.SecDetailFooter);
			this.Sections.Add(this.PageFooter);
			this.StyleSheet.Add(new DDCssLib.StyleSheetRule("", "Normal"));
			this.StyleSheet.Add(new DDCssLib.StyleSheetRule("font-family: inherit; font-style: inherit; font-variant: inherit; font-weight: bold; font-size: 16pt; font-size-adjust: inherit; font-stretch: inherit; ", "Heading1", "Normal"));
			this.StyleSheet.Add(new DDCssLib.StyleSheetRule("font-family: Times New Roman; font-style: italic; font-variant: inherit; font-weight: bold; font-size: 14pt; font-size-adjust: inherit; font-stretch: inherit; ", "Heading2", "Normal"));
			this.StyleSheet.Add(new DDCssLib.StyleSheetRule("font-family: inherit; font-style: inherit; font-variant: inherit; font-weight: bold; font-size: 13pt; font-size-adjust: inherit; font-stretch: inherit; ", "Heading3", "Normal"));
			((System.ComponentModel.ISupportInitialize)(this.lblReportTitle)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}
	}
}
