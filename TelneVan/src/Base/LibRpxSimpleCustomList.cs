/*
 * Builds a simple list report whose one-inch page header holds a centred company name, title, date
 * range and issue date-time, plus a page-number box. The group header, detail, group footer and
 * page footer sections all start with zero height, on letter-size paper.
 */
using System.Drawing;
using System.ComponentModel;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace TelneVan.Base
{
	public class LibRpxSimpleCustomList : DataDynamics.ActiveReports.ActiveReport3
	{
		private DataDynamics.ActiveReports.Detail Detail;
		private DataDynamics.ActiveReports.PageHeader PageHeader;
		private DataDynamics.ActiveReports.TextBox txtNombreCompania;
		private DataDynamics.ActiveReports.TextBox txtNroDePagina;
		private DataDynamics.ActiveReports.Label lblFechaYHoraDeEmision;
		private DataDynamics.ActiveReports.Label lblTituloInforme;
		private DataDynamics.ActiveReports.Label lblFechaInicialYFinal;
		private DataDynamics.ActiveReports.PageFooter PageFooter;
		private DataDynamics.ActiveReports.GroupHeader SecDetailHeader;
		private DataDynamics.ActiveReports.GroupFooter SecDetailFooter;
		private System.ComponentModel.Container components = null;

		public LibRpxSimpleCustomList()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region ActiveReport Designer generated code
		/// <summary>
		/// Control positions and the Normal style rule are read from this class's resource file, so
		/// moving a control means editing that resource; the three heading rules inherit from
		/// Normal.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibRpxSimpleCustomList));
			this.Detail = new DataDynamics.ActiveReports.Detail();
			this.PageHeader = new DataDynamics.ActiveReports.PageHeader();
			this.txtNombreCompania = new DataDynamics.ActiveReports.TextBox();
			this.txtNroDePagina = new DataDynamics.ActiveReports.TextBox();
			this.lblFechaYHoraDeEmision = new DataDynamics.ActiveReports.Label();
			this.lblTituloInforme = new DataDynamics.ActiveReports.Label();
			this.lblFechaInicialYFinal = new DataDynamics.ActiveReports.Label();
			this.PageFooter = new DataDynamics.ActiveReports.PageFooter();
			this.SecDetailHeader = new DataDynamics.ActiveReports.GroupHeader();
			this.SecDetailFooter = new DataDynamics.ActiveReports.GroupFooter();
			((System.ComponentModel.ISupportInitialize)(this.txtNombreCompania)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNroDePagina)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblFechaYHoraDeEmision)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblTituloInforme)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lblFechaInicialYFinal)).BeginInit();
			// 
			// Detail
			// 
			this.Detail.ColumnSpacing = 0F;
			this.Detail.Height = 0F;
			this.Detail.Name = "Detail";
			// 
			// PageHeader
			// 
			this.PageHeader.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
																							  this.txtNombreCompania,
																							  this.txtNroDePagina,
																							  this.lblFechaYHoraDeEmision,
																							  this.lblTituloInforme,
																							  this.lblFechaInicialYFinal});
			this.PageHeader.Height = 1F;
			this.PageHeader.Name = "PageHeader";
			// 
			// txtNombreCompania
			// 
			this.txtNombreCompania.Alignment = DataDynamics.ActiveReports.TextAlignment.Center;
			this.txtNombreCompania.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.txtNombreCompania.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.txtNombreCompania.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.txtNombreCompania.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.txtNombreCompania.DistinctField = null;
			this.txtNombreCompania.Font = new System.Drawing.Font("Arial", 10F);
			this.txtNombreCompania.Location = ((System.Drawing.PointF)(resources.GetObject("txtNombreCompania.Location")));
			this.txtNombreCompania.Name = "txtNombreCompania";
			this.txtNombreCompania.OutputFormat = null;
			this.txtNombreCompania.Size = new System.Drawing.SizeF(4.09375F, 0.156F);
			this.txtNombreCompania.Text = "txtNombreCompania";
			// 
			// txtNroDePagina
			// 
			this.txtNroDePagina.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.txtNroDePagina.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.txtNroDePagina.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.txtNroDePagina.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.txtNroDePagina.DistinctField = null;
			this.txtNroDePagina.Font = new System.Drawing.Font("Arial", 8.25F);
			this.txtNroDePagina.Location = ((System.Drawing.PointF)(resources.GetObject("txtNroDePagina.Location")));
			this.txtNroDePagina.Name = "txtNroDePagina";
			this.txtNroDePagina.OutputFormat = null;
			this.txtNroDePagina.Size = new System.Drawing.SizeF(0.90625F, 0.156F);
			this.txtNroDePagina.Text = "txtNroDePagina";
			// 
			// lblFechaYHoraDeEmision
			// 
			this.lblFechaYHoraDeEmision.Alignment = DataDynamics.ActiveReports.TextAlignment.Center;
			this.lblFechaYHoraDeEmision.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.lblFechaYHoraDeEmision.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.lblFechaYHoraDeEmision.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.lblFechaYHoraDeEmision.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.lblFechaYHoraDeEmision.Font = new System.Drawing.Font("Arial", 8.25F);
			this.lblFechaYHoraDeEmision.HyperLink = null;
			this.lblFechaYHoraDeEmision.Location = ((System.Drawing.PointF)(resources.GetObject("lblFechaYHoraDeEmision.Location")));
			this.lblFechaYHoraDeEmision.Name = "lblFechaYHoraDeEmision";
			this.lblFechaYHoraDeEmision.Size = new System.Drawing.SizeF(4.09375F, 0.156F);
			this.lblFechaYHoraDeEmision.Text = "lblFechaYHoraDeEmision";
			// 
			// lblTituloInforme
			// 
			this.lblTituloInforme.Alignment = DataDynamics.ActiveReports.TextAlignment.Center;
			this.lblTituloInforme.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.lblTituloInforme.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.lblTituloInforme.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.lblTituloInforme.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.lblTituloInforme.Font = new System.Drawing.Font("Arial", 8.25F);
			this.lblTituloInforme.HyperLink = null;
			this.lblTituloInforme.Location = ((System.Drawing.PointF)(resources.GetObject("lblTituloInforme.Location")));
			this.lblTituloInforme.Name = "lblTituloInforme";
			this.lblTituloInforme.Size = new System.Drawing.SizeF(4.09375F, 0.156F);
			this.lblTituloInforme.Text = "lblTituloInforme";
			// 
			// lblFechaInicialYFinal
			// 
			this.lblFechaInicialYFinal.Alignment = DataDynamics.ActiveReports.TextAlignment.Center;
			this.lblFechaInicialYFinal.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.lblFechaInicialYFinal.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.lblFechaInicialYFinal.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.lblFechaInicialYFinal.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
			this.lblFechaInicialYFinal.Font = new System.Drawing.Font("Arial", 8.25F);
			this.lblFechaInicialYFinal.HyperLink = null;
			this.lblFechaInicialYFinal.Location = ((System.Drawing.PointF)(resources.GetObject("lblFechaInicialYFinal.Location")));
			this.lblFechaInicialYFinal.Name = "lblFechaInicialYFinal";
			this.lblFechaInicialYFinal.Size = new System.Drawing.SizeF(4.09375F, 0.156F);
			this.lblFechaInicialYFinal.Text = "lblFechaInicialYFinal";
			// 
			// PageFooter
			// 
			this.PageFooter.Height = 0F;
			this.PageFooter.Name = "PageFooter";
			// 
			// SecDetailHeader
			// 
			this.SecDetailHeader.Height = 0F;
			this.SecDetailHeader.Name = "SecDetailHeader";
			// 
			// SecDetailFooter
			// 
			this.SecDetailFooter.Height = 0F;
			this.SecDetailFooter.Name = "SecDetailFooter";
			// 
			// LibRpxSimpleCustomList
			// 
			this.PageSettings.PaperHeight = 11F;
			this.PageSettings.PaperWidth = 8.5F;
			this.PrintWidth = 7.510417F;
			this.Sections.Add(this.PageHeader);
			this.Sections.Add(this.SecDetailHeader);
			this.Sections.Add(this.Detail);
			this.Sections.Add(this.SecDetailFooter);
			this.Sections.Add(this.PageFooter);
			this.StyleSheet.Add(new DDCssLib.StyleSheetRule(resources.GetString("$this.StyleSheet"), "Normal"));
			this.StyleSheet.Add(new DDCssLib.StyleSheetRule("font-family: inherit; font-style: inherit; font-variant: inherit; font-weigh" +
				"t: bold; font-size: 16pt; font-size-adjust: inherit; font-stretch: inherit; ", "Heading1", "Normal"));
			this.StyleSheet.Add(new DDCssLib.StyleSheetRule("font-family: Times New Roman; font-style: italic; font-variant: inherit;" +
				" font-weight: bold; font-size: 14pt; font-size-adjust: inherit; font-stretch: i" +
				"nherit; ", "Heading2", "Normal"));
			this.StyleSheet.Add(new DDCssLib.StyleSheetRule("font-family: inherit; font-style: inherit; font-variant: inherit; font-weigh" +
				"t: bold; font-size: 13pt; font-size-adjust: inherit; font-stretch: inherit; ", "Heading3", "Normal"));
			((System.ComponentModel.ISupportInitialize)(this.txtNombreCompania)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtNroDePagina)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblFechaYHoraDeEmision)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblTituloInforme)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lblFechaInicialYFinal)).EndInit();

		}
		#endregion
	}
}
