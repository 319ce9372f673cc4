/*
 * Defines a printable error-report layout for ActiveReports, made of a page header with a fixed
 * title, a company-name label and a rule line, a detail band of bold captions each paired with a
 * value control, and a right-aligned footer label. The value controls show their own names as
 * placeholder text until something sets them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace TelneVan.Base {
  internal class LibRpxErrorInfo : ActiveReport3 {
    private DataDynamics.ActiveReports.PageHeader PageHeader;
    private DataDynamics.ActiveReports.Label lblErrorEnProceso;
    private DataDynamics.ActiveReports.Label lblCurrentCompanyName;
    private DataDynamics.ActiveReports.Line lineHeader;
    private DataDynamics.ActiveReports.Detail Detail;
    private DataDynamics.ActiveReports.Label lblTitProgramName;
    private DataDynamics.ActiveReports.Label lblProgramName;
    private DataDynamics.ActiveReports.Label lblTitProgramVersion;
    private DataDynamics.ActiveReports.Label lblProgramVersion;
    private DataDynamics.ActiveReports.Label lblTitDescription;
    private DataDynamics.ActiveReports.TextBox txtDescription;
    private DataDynamics.ActiveReports.Label lblTitStackTrace;
    private DataDynamics.ActiveReports.TextBox txtStackTrace;
    private DataDynamics.ActiveReports.Label lblTitExceptionType;
    private DataDynamics.ActiveReports.Label lblExceptionType;
    private DataDynamics.ActiveReports.Label lblTitLastSql;
    private DataDynamics.ActiveReports.TextBox txtLastSql;
    private DataDynamics.ActiveReports.Label lblTitAdditionalInfo;
    private DataDynamics.ActiveReports.TextBox txtAdditionalInfo;
    private DataDynamics.ActiveReports.PageFooter PageFooter;
    private DataDynamics.ActiveReports.Label lblTitRegSettings;
    private DataDynamics.ActiveReports.TextBox txtRegSettings;
    private DataDynamics.ActiveReports.Label lblPageFooterInfo;
  

    /// <summary>
    /// All control fields stay null until InitializeComponent runs, so nothing may touch them
    /// earlier.
    /// </summary>
    public LibRpxErrorInfo() {
      InitializeComponent();
    }
    #region ActiveReport Designer generated code






    /// <summary>
    /// Sizes are in inches on an 8.5 by 11 page. The detail band lists the fields top to bottom as
    /// program name, version, exception type, description, stack trace, last SQL, additional info
    /// and regional settings, and its 2.979-inch height ends just below the last box (2.75 +
    /// 0.1875).
    /// </summary>
    public void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibRpxErrorInfo));
      this.Detail = new DataDynamics.ActiveReports.Detail();
      this.lblTitProgramName = new DataDynamics.ActiveReports.Label();
      this.lblProgramName = new DataDynamics.ActiveReports.Label();
      this.lblTitProgramVersion = new DataDynamics.ActiveReports.Label();
      this.lblProgramVersion = new DataDynamics.ActiveReports.Label();
      this.lblTitDescription = new DataDynamics.ActiveReports.Label();
      this.txtDescription = new DataDynamics.ActiveReports.TextBox();
      this.lblTitStackTrace = new DataDynamics.ActiveReports.Label();
      this.txtStackTrace = new DataDynamics.ActiveReports.TextBox();
      this.lblTitExceptionType = new DataDynamics.ActiveReports.Label();
      this.lblExceptionType = new DataDynamics.ActiveReports.Label();
      this.lblTitLastSql = new DataDynamics.ActiveReports.Label();
      this.txtLastSql = new DataDynamics.ActiveReports.TextBox();
      this.lblTitAdditionalInfo = new DataDynamics.ActiveReports.Label();
      this.txtAdditionalInfo = new DataDynamics.ActiveReports.TextBox();
      this.lblTitRegSettings = new DataDynamics.ActiveReports.Label();
      this.txtRegSettings = new DataDynamics.ActiveReports.TextBox();
      this.PageHeader = new DataDynamics.ActiveReports.PageHeader();
      this.lblErrorEnProceso = new DataDynamics.ActiveReports.Label();
      this.lblCurrentCompanyName = new DataDynamics.ActiveReports.Label();
      this.lineHeader = new DataDynamics.ActiveReports.Line();
      this.PageFooter = new DataDynamics.ActiveReports.PageFooter();
      this.lblPageFooterInfo = new DataDynamics.ActiveReports.Label();
      ((System.ComponentModel.ISupportInitialize)(this.lblTitProgramName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblProgramName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblTitProgramVersion)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblProgramVersion)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblTitDescription)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblTitStackTrace)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtStackTrace)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblTitExceptionType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblExceptionType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblTitLastSql)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtLastSql)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblTitAdditionalInfo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtAdditionalInfo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblTitRegSettings)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtRegSettings)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblErrorEnProceso)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblCurrentCompanyName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblPageFooterInfo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      // 
      // Detail
      // 
      this.Detail.ColumnSpacing = 0F;
      this.Detail.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
                        this.lblTitProgramName,
                        this.lblProgramName,
                        this.lblTitProgramVersion,
                        this.lblProgramVersion,
                        this.lblTitDescription,
                        this.txtDescription,
                        this.lblTitStackTrace,
                        this.txtStackTrace,
                        this.lblTitExceptionType,
                        this.lblExceptionType,
                        this.lblTitLastSql,
                        this.txtLastSql,
                        this.lblTitAdditionalInfo,
                        this.txtAdditionalInfo,
                        this.lblTitRegSettings,
                        this.txtRegSettings});
      this.Detail.Height = 2.979167F;
      this.Detail.Name = "Detail";
      // 
      // lblTitProgramName
      // 
      this.lblTitProgramName.Border.BottomColor = System.Drawing.Color.Black;
      this.lblTitProgramName.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitProgramName.Border.LeftColor = System.Drawing.Color.Black;
      this.lblTitProgramName.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitProgramName.Border.RightColor = System.Drawing.Color.Black;
      this.lblTitProgramName.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitProgramName.Border.TopColor = System.Drawing.Color.Black;
      this.lblTitProgramName.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitProgramName.Height = 0.15625F;
      this.lblTitProgramName.HyperLink = null;
      this.lblTitProgramName.Left = 0.09375F;
      this.lblTitProgramName.Name = "lblTitProgramName";
      this.lblTitProgramName.Style = "font-weight: bold; font-size: 9pt; ";
      this.lblTitProgramName.Text = "Nombre del Programa:";
      this.lblTitProgramName.Top = 0.03125F;
      this.lblTitProgramName.Width = 1.6875F;
      // 
      // lblProgramName
      // 
      this.lblProgramName.Border.BottomColor = System.Drawing.Color.Black;
      this.lblProgramName.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblProgramName.Border.LeftColor = System.Drawing.Color.Black;
      this.lblProgramName.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblProgramName.Border.RightColor = System.Drawing.Color.Black;
      this.lblProgramName.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblProgramName.Border.TopColor = System.Drawing.Color.Black;
      this.lblProgramName.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblProgramName.Height = 0.15625F;
      this.lblProgramName.HyperLink = null;
      this.lblProgramName.Left = 1.8125F;
      this.lblProgramName.Name = "lblProgramName";
      this.lblProgramName.Style = "font-size: 9pt; ";
      this.lblProgramName.Text = "lblProgramName";
      this.lblProgramName.Top = 0.03125F;
      this.lblProgramName.Width = 5.1875F;
      // 
      // lblTitProgramVersion
      // 
      this.lblTitProgramVersion.Border.BottomColor = System.Drawing.Color.Black;
      this.lblTitProgramVersion.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitProgramVersion.Border.LeftColor = System.Drawing.Color.Black;
      this.lblTitProgramVersion.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitProgramVersion.Border.RightColor = System.Drawing.Color.Black;
      this.lblTitProgramVersion.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitProgramVersion.Border.TopColor = System.Drawing.Color.Black;
      this.lblTitProgramVersion.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitProgramVersion.Height = 0.15625F;
      this.lblTitProgramVersion.HyperLink = null;
      this.lblTitProgramVersion.Left = 0.09375F;
      this.lblTitProgramVersion.Name = "lblTitProgramVersion";
      this.lblTitProgramVersion.Style = "font-weight: bold; font-size: 9pt; ";
      this.lblTitProgramVersion.Text = "Versión del Programa:";
      this.lblTitProgramVersion.Top = 0.25F;
      this.lblTitProgramVersion.Width = 1.6875F;
      // 
      // lblProgramVersion
      // 
      this.lblProgramVersion.Border.BottomColor = System.Drawing.Color.Black;
      this.lblProgramVersion.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblProgramVersion.Border.LeftColor = System.Drawing.Color.Black;
      this.lblProgramVersion.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblProgramVersion.Border.RightColor = System.Drawing.Color.Black;
      this.lblProgramVersion.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblProgramVersion.Border.TopColor = System.Drawing.Color.Black;
      this.lblProgramVersion.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblProgramVersion.Height = 0.15625F;
      this.lblProgramVersion.HyperLink = null;
      this.lblProgramVersion.Left = 1.8125F;
      this.lblProgramVersion.Name = "lblProgramVersion";
      this.lblProgramVersion.Style = "font-size: 9pt; ";
      this.lblProgramVersion.Text = "lblProgramVersion";
      this.lblProgramVersion.Top = 0.25F;
      this.lblProgramVersion.Width = 5.1875F;
      // 
      // lblTitDescription
      // 
      this.lblTitDescription.Border.BottomColor = System.Drawing.Color.Black;
      this.lblTitDescription.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitDescription.Border.LeftColor = System.Drawing.Color.Black;
      this.lblTitDescription.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitDescription.Border.RightColor = System.Drawing.Color.Black;
      this.lblTitDescription.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitDescription.Border.TopColor = System.Drawing.Color.Black;
      this.lblTitDescription.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitDescription.Height = 0.15625F;
      this.lblTitDescription.HyperLink = null;
      this.lblTitDescription.Left = 0.09375F;
      this.lblTitDescription.Name = "lblTitDescription";
      this.lblTitDescription.Style = "font-weight: bold; font-size: 9pt; ";
      this.lblTitDescription.Text = "Descripción:";
      this.lblTitDescription.Top = 0.8125F;
      this.lblTitDescription.Width = 1.6875F;
      // 
      // txtDescription
      // 
      this.txtDescription.Border.BottomColor = System.Drawing.Color.Black;
      this.txtDescription.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtDescription.Border.LeftColor = System.Drawing.Color.Black;
      this.txtDescription.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtDescription.Border.RightColor = System.Drawing.Color.Black;
      this.txtDescription.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtDescription.Border.TopColor = System.Drawing.Color.Black;
      this.txtDescription.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtDescription.Height = 0.1875F;
      this.txtDescription.Left = 0.1875F;
      this.txtDescription.Name = "txtDescription";
      this.txtDescription.Style = "font-size: 9pt; ";
      this.txtDescription.Text = "txtDescription";
      this.txtDescription.Top = 1F;
      this.txtDescription.Width = 6.8125F;
      // 
      // lblTitStackTrace
      // 
      this.lblTitStackTrace.Border.BottomColor = System.Drawing.Color.Black;
      this.lblTitStackTrace.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitStackTrace.Border.LeftColor = System.Drawing.Color.Black;
      this.lblTitStackTrace.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitStackTrace.Border.RightColor = System.Drawing.Color.Black;
      this.lblTitStackTrace.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitStackTrace.Border.TopColor = System.Drawing.Color.Black;
      this.lblTitStackTrace.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitStackTrace.Height = 0.15625F;
      this.lblTitStackTrace.HyperLink = null;
      this.lblTitStackTrace.Left = 0.09375F;
      this.lblTitStackTrace.Name = "lblTitStackTrace";
      this.lblTitStackTrace.Style = "font-weight: bold; font-size: 9pt; ";
      this.lblTitStackTrace.Text = "Pila de Llamadas:";
      this.lblTitStackTrace.Top = 1.25F;
      this.lblTitStackTrace.Width = 1.6875F;
      // 
      // txtStackTrace
      // 
      this.txtStackTrace.Border.BottomColor = System.Drawing.Color.Black;
      this.txtStackTrace.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtStackTrace.Border.LeftColor = System.Drawing.Color.Black;
      this.txtStackTrace.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtStackTrace.Border.RightColor = System.Drawing.Color.Black;
      this.txtStackTrace.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtStackTrace.Border.TopColor = System.Drawing.Color.Black;
      this.txtStackTrace.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtStackTrace.Height = 0.1875F;
      this.txtStackTrace.Left = 0.1875F;
      this.txtStackTrace.Name = "txtStackTrace";
      this.txtStackTrace.Style = "font-size: 9pt; ";
      this.txtStackTrace.Text = "txtStackTrace";
      this.txtStackTrace.Top = 1.4375F;
      this.txtStackTrace.Width = 6.8125F;
      // 
      // lblTitExceptionType
      // 
      this.lblTitExceptionType.Border.BottomColor = System.Drawing.Color.Black;
      this.lblTitExceptionType.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitExceptionType.Border.LeftColor = System.Drawing.Color.Black;
      this.lblTitExceptionType.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitExceptionType.Border.RightColor = System.Drawing.Color.Black;
      this.lblTitExceptionType.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitExceptionType.Border.TopColor = System.Drawing.Color.Black;
      this.lblTitExceptionType.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitExceptionType.Height = 0.15625F;
      this.lblTitExceptionType.HyperLink = null;
      this.lblTitExceptionType.Left = 0.09375F;
      this.lblTitExceptionType.Name = "lblTitExceptionType";
      this.lblTitExceptionType.Style = "font-weight: bold; font-size: 9pt; ";
      this.lblTitExceptionType.Text = "Tipo de Excepción:";
      this.lblTitExceptionType.Top = 0.4375F;
      this.lblTitExceptionType.Width = 1.6875F;
      // 
      // lblExceptionType
      // 
      this.lblExceptionType.Border.BottomColor = System.Drawing.Color.Black;
      this.lblExceptionType.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblExceptionType.Border.LeftColor = System.Drawing.Color.Black;
      this.lblExceptionType.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblExceptionType.Border.RightColor = System.Drawing.Color.Black;
      this.lblExceptionType.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblExceptionType.Border.TopColor = System.Drawing.Color.Black;
      this.lblExceptionType.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblExceptionType.Height = 0.15625F;
      this.lblExceptionType.HyperLink = null;
      this.lblExceptionType.Left = 0.1875F;
      this.lblExceptionType.Name = "lblExceptionType";
      this.lblExceptionType.Style = "font-size: 9pt; ";
      this.lblExceptionType.Text = "lblExceptionType";
      this.lblExceptionType.Top = 0.625F;
      this.lblExceptionType.Width = 6.8125F;
      // 
      // lblTitLastSql
      // 
      this.lblTitLastSql.Border.BottomColor = System.Drawing.Color.Black;
      this.lblTitLastSql.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitLastSql.Border.LeftColor = System.Drawing.Color.Black;
      this.lblTitLastSql.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitLastSql.Border.RightColor = System.Drawing.Color.Black;
      this.lblTitLastSql.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitLastSql.Border.TopColor = System.Drawing.Color.Black;
      this.lblTitLastSql.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitLastSql.Height = 0.15625F;
      this.lblTitLastSql.HyperLink = null;
      this.lblTitLastSql.Left = 0.09375F;
      this.lblTitLastSql.Name = "lblTitLastSql";
      this.lblTitLastSql.Style = "font-weight: bold; font-size: 9pt; ";
      this.lblTitLastSql.Text = "Ultimo SQL Ejecutado:";
      this.lblTitLastSql.Top = 1.6875F;
      this.lblTitLastSql.Width = 1.6875F;
      // 
      // txtLastSql
      // 
      this.txtLastSql.Border.BottomColor = System.Drawing.Color.Black;
      this.txtLastSql.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtLastSql.Border.LeftColor = System.Drawing.Color.Black;
      this.txtLastSql.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtLastSql.Border.RightColor = System.Drawing.Color.Black;
      this.txtLastSql.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtLastSql.Border.TopColor = System.Drawing.Color.Black;
      this.txtLastSql.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtLastSql.Height = 0.1875F;
      this.txtLastSql.Left = 0.1875F;
      this.txtLastSql.Name = "txtLastSql";
      this.txtLastSql.Style = "font-size: 9pt; ";
      this.txtLastSql.Text = "txtLastSql";
      this.txtLastSql.Top = 1.875F;
      this.txtLastSql.Width = 6.8125F;
      // 
      // lblTitAdditionalInfo
      // 
      this.lblTitAdditionalInfo.Border.BottomColor = System.Drawing.Color.Black;
      this.lblTitAdditionalInfo.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitAdditionalInfo.Border.LeftColor = System.Drawing.Color.Black;
      this.lblTitAdditionalInfo.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitAdditionalInfo.Border.RightColor = System.Drawing.Color.Black;
      this.lblTitAdditionalInfo.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitAdditionalInfo.Border.TopColor = System.Drawing.Color.Black;
      this.lblTitAdditionalInfo.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitAdditionalInfo.Height = 0.15625F;
      this.lblTitAdditionalInfo.HyperLink = null;
      this.lblTitAdditionalInfo.Left = 0.09375F;
      this.lblTitAdditionalInfo.Name = "lblTitAdditionalInfo";
      this.lblTitAdditionalInfo.Style = "font-weight: bold; font-size: 9pt; ";
      this.lblTitAdditionalInfo.Text = "Información Adicional:";
      this.lblTitAdditionalInfo.Top = 2.125F;
      this.lblTitAdditionalInfo.Width = 1.6875F;
      // 
      // txtAdditionalInfo
      // 
      this.txtAdditionalInfo.Border.BottomColor = System.Drawing.Color.Black;
      this.txtAdditionalInfo.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtAdditionalInfo.Border.LeftColor = System.Drawing.Color.Black;
      this.txtAdditionalInfo.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtAdditionalInfo.Border.RightColor = System.Drawing.Color.Black;
      this.txtAdditionalInfo.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtAdditionalInfo.Border.TopColor = System.Drawing.Color.Black;
      this.txtAdditionalInfo.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtAdditionalInfo.Height = 0.1875F;
      this.txtAdditionalInfo.Left = 0.1875F;
      this.txtAdditionalInfo.Name = "txtAdditionalInfo";
      this.txtAdditionalInfo.Style = "font-size: 9pt; ";
      this.txtAdditionalInfo.Text = "txtAdditionalInfo";
      this.txtAdditionalInfo.Top = 2.3125F;
      this.txtAdditionalInfo.Width = 6.8125F;
      // 
      // lblTitRegSettings
      // 
      this.lblTitRegSettings.Border.BottomColor = System.Drawing.Color.Black;
      this.lblTitRegSettings.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitRegSettings.Border.LeftColor = System.Drawing.Color.Black;
      this.lblTitRegSettings.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitRegSettings.Border.RightColor = System.Drawing.Color.Black;
      this.lblTitRegSettings.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitRegSettings.Border.TopColor = System.Drawing.Color.Black;
      this.lblTitRegSettings.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblTitRegSettings.Height = 0.15625F;
      this.lblTitRegSettings.HyperLink = null;
      this.lblTitRegSettings.Left = 0.09375F;
      this.lblTitRegSettings.Name = "lblTitRegSettings";
      this.lblTitRegSettings.Style = "ddo-char-set: 0; font-weight: bold; font-size: 9pt; ";
      this.lblTitRegSettings.Text = "Configuración Regional:";
      this.lblTitRegSettings.Top = 2.5625F;
      this.lblTitRegSettings.Width = 1.6875F;
      // 
      // txtRegSettings
      // 
      this.txtRegSettings.Border.BottomColor = System.Drawing.Color.Black;
      this.txtRegSettings.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtRegSettings.Border.LeftColor = System.Drawing.Color.Black;
      this.txtRegSettings.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtRegSettings.Border.RightColor = System.Drawing.Color.Black;
      this.txtRegSettings.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtRegSettings.Border.TopColor = System.Drawing.Color.Black;
      this.txtRegSettings.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.txtRegSettings.Height = 0.1875F;
      this.txtRegSettings.Left = 0.1875F;
      this.txtRegSettings.Name = "txtRegSettings";
      this.txtRegSettings.Style = "ddo-char-set: 0; font-size: 9pt; ";
      this.txtRegSettings.Text = "txtRegSettings";
      this.txtRegSettings.Top = 2.75F;
      this.txtRegSettings.Width = 6.8125F;
      // 
      // PageHeader
      // 
      this.PageHeader.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
                        this.lblErrorEnProceso,
                        this.lblCurrentCompanyName,
                        this.lineHeader});
      this.PageHeader.Height = 0.5104167F;
      this.PageHeader.Name = "PageHeader";
      // 
      // lblErrorEnProceso
      // 
      this.lblErrorEnProceso.Border.BottomColor = System.Drawing.Color.Black;
      this.lblErrorEnProceso.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblErrorEnProceso.Border.LeftColor = System.Drawing.Color.Black;
      this.lblErrorEnProceso.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblErrorEnProceso.Border.RightColor = System.Drawing.Color.Black;
      this.lblErrorEnProceso.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblErrorEnProceso.Border.TopColor = System.Drawing.Color.Black;
      this.lblErrorEnProceso.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblErrorEnProceso.Height = 0.1875F;
      this.lblErrorEnProceso.HyperLink = null;
      this.lblErrorEnProceso.Left = 0.125F;
      this.lblErrorEnProceso.Name = "lblErrorEnProceso";
      this.lblErrorEnProceso.Style = "font-weight: bold; font-style: italic; ";
      this.lblErrorEnProceso.Text = "Error en Proceso";
      this.lblErrorEnProceso.Top = 0.0625F;
      this.lblErrorEnProceso.Width = 6.90625F;
      // 
      // lblCurrentCompanyName
      // 
      this.lblCurrentCompanyName.Border.BottomColor = System.Drawing.Color.Black;
      this.lblCurrentCompanyName.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblCurrentCompanyName.Border.LeftColor = System.Drawing.Color.Black;
      this.lblCurrentCompanyName.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblCurrentCompanyName.Border.RightColor = System.Drawing.Color.Black;
      this.lblCurrentCompanyName.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblCurrentCompanyName.Border.TopColor = System.Drawing.Color.Black;
      this.lblCurrentCompanyName.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblCurrentCompanyName.Height = 0.15625F;
      this.lblCurrentCompanyName.HyperLink = null;
      this.lblCurrentCompanyName.Left = 0.125F;
      this.lblCurrentCompanyName.Name = "lblCurrentCompanyName";
      this.lblCurrentCompanyName.Style = "text-align: center; ";
      this.lblCurrentCompanyName.Text = "lblCurrentCompanyName";
      this.lblCurrentCompanyName.Top = 0.3125F;
      this.lblCurrentCompanyName.Width = 6.90625F;
      // 
      // lineHeader
      // 
      this.lineHeader.Border.BottomColor = System.Drawing.Color.Black;
      this.lineHeader.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lineHeader.Border.LeftColor = System.Drawing.Color.Black;
      this.lineHeader.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lineHeader.Border.RightColor = System.Drawing.Color.Black;
      this.lineHeader.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lineHeader.Border.TopColor = System.Drawing.Color.Black;
      this.lineHeader.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lineHeader.Height = 0F;
      this.lineHeader.Left = 0.0625F;
      this.lineHeader.LineWeight = 1F;
      this.lineHeader.Name = "lineHeader";
      this.lineHeader.Top = 0.5F;
      this.lineHeader.Width = 7F;
      this.lineHeader.X1 = 0.0625F;
      this.lineHeader.X2 = 7.0625F;
      this.lineHeader.Y1 = 0.5F;
      this.lineHeader.Y2 = 0.5F;
      // 
      // PageFooter
      // 
      this.PageFooter.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
                        this.lblPageFooterInfo});
      this.PageFooter.Height = 0.21875F;
      this.PageFooter.Name = "PageFooter";
      // 
      // lblPageFooterInfo
      // 
      this.lblPageFooterInfo.Border.BottomColor = System.Drawing.Color.Black;
      this.lblPageFooterInfo.Border.BottomStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblPageFooterInfo.Border.LeftColor = System.Drawing.Color.Black;
      this.lblPageFooterInfo.Border.LeftStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblPageFooterInfo.Border.RightColor = System.Drawing.Color.Black;
      this.lblPageFooterInfo.Border.RightStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblPageFooterInfo.Border.TopColor = System.Drawing.Color.Black;
      this.lblPageFooterInfo.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.None;
      this.lblPageFooterInfo.Height = 0.15625F;
      this.lblPageFooterInfo.HyperLink = null;
      this.lblPageFooterInfo.Left = 0.0625F;
      this.lblPageFooterInfo.Name = "lblPageFooterInfo";
      this.lblPageFooterInfo.Style = "text-align: right; font-size: 8pt; ";
      this.lblPageFooterInfo.Text = "lblPageFooterInfo";
      this.lblPageFooterInfo.Top = 0F;
      this.lblPageFooterInfo.Width = 6.9375F;
      // 
      // LibRpxErrorInfo
      // 
      this.MasterReport = false;
      this.PageSettings.PaperHeight = 11F;
      this.PageSettings.PaperWidth = 8.5F;
      this.PrintWidth = 7.510417F;
      this.Sections.Add(this.PageHeader);
      this.Sections.Add(this.Detail);
      this.Sections.Add(this.PageFooter);
      this.StyleSheet.Add(new DDCssLib.StyleSheetRule(resources.GetString("$this.StyleSheet"), "Normal"));
      this.StyleSheet.Add(new DDCssLib.StyleSheetRule("font-family: inherit; font-style: inherit; font-variant: inherit; font-weight: bold; font-" +
              "size: 16pt; font-size-adjust: inherit; font-stretch: inherit; ", "Heading1", "Normal"));
      this.StyleSheet.Add(new DDCssLib.StyleSheetRule("font-family: Times New Roman; font-style: italic; font-variant: inherit; font-weight: bol" +
              "d; font-size: 14pt; font-size-adjust: inherit; font-stretch: inherit; ", "Heading2", "Normal"));
      this.StyleSheet.Add(new DDCssLib.StyleSheetRule("font-family: inherit; font-style: inherit; font-variant: inherit; font-weight: bold; font-" +
              "size: 13pt; font-size-adjust: inherit; font-stretch: inherit; ", "Heading3", "Normal"));
      ((System.ComponentModel.ISupportInitialize)(this.lblTitProgramName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblProgramName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblTitProgramVersion)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblProgramVersion)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblTitDescription)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblTitStackTrace)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtStackTrace)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblTitExceptionType)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblExceptionType)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblTitLastSql)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtLastSql)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblTitAdditionalInfo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtAdditionalInfo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblTitRegSettings)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtRegSettings)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblErrorEnProceso)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblCurrentCompanyName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lblPageFooterInfo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

    }
    #endregion
  }
}
