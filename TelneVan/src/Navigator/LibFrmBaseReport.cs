/*
 * Provides a report window where the user picks an output device and, for disk output, a file
 * format, then presses the store button (relabelled "Ejecutar") to run a report. The constructor
 * builds the controls and wires the combo events. InitLookAndFeel must be called after that to
 * fill both combos and reset the title. On run, both selections become ePrintingDevice and
 * eExportFileFormat values in protected fields, and then RunSelectedReport is called. Handler
 * errors go to LibError.Show instead of propagating.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.Reportes;

namespace TelneVan.Navigator
{
    public class LibFrmBaseReport : LibFrmBaseForm
    {
        #region Miembros

        protected System.Windows.Forms.Panel pnlPrintingDevice;
        private System.Windows.Forms.ComboBox cmbDiskDeviceFileFormat;
        private System.Windows.Forms.ComboBox cmbPrintingDevice;
        private System.Windows.Forms.Label lblPrintingDevice;
        protected System.Windows.Forms.Label lblTituloDelInforme;
        protected System.Windows.Forms.GroupBox gbxInformes;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Set only in btnStore_Click, just before RunSelectedReport, so an override reads the
        /// user's current choice here.
        /// </summary>
        protected ePrintingDevice mPrintingDevice;
        /// <summary>
        /// Read from the format combo on every run, even while that combo is hidden because the
        /// device is not disk.
        /// </summary>
        protected eExportFileFormat mExportFileFormat;
        #endregion Miembros
        #region Constructores

        public LibFrmBaseReport()
        {
            try
            {
                InitializeComponent();
                // Must follow InitializeComponent, because it subscribes to combos that method
                // creates.
                WriteFieldEvents();
            }
            catch (Exception ex)
            {
                LibError.Show(ex);
            }
        }

        #endregion Constructores


        #region Metodos Generados por el Diseñador

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlPrintingDevice = new System.Windows.Forms.Panel();
            this.cmbDiskDeviceFileFormat = new System.Windows.Forms.ComboBox();
            this.cmbPrintingDevice = new System.Windows.Forms.ComboBox();
            this.lblPrintingDevice = new System.Windows.Forms.Label();
            this.lblTituloDelInforme = new System.Windows.Forms.Label();
            this.gbxInformes = new System.Windows.Forms.GroupBox();
            this.pnlPrintingDevice.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnStore
            // 
            this.btnStore.Name = "btnStore";
            this.btnStore.TabIndex = 2;
            // 
            // btnExit
            // 
            this.btnExit.Name = "btnExit";
            this.btnExit.TabIndex = 3;
            // 
            // txtLastModified
            // 
            this.txtLastModified.Name = "txtLastModified";
            this.txtLastModified.Visible = false;
            // 
            // lblLastModified
            // 
            this.lblLastModified.Name = "lblLastModified";
            this.lblLastModified.Visible = false;
            // 
            // pnlPrintingDevice
            // 
            this.pnlPrintingDevice.Controls.Add(this.cmbDiskDeviceFileFormat);
            this.pnlPrintingDevice.Controls.Add(this.cmbPrintingDevice);
            this.pnlPrintingDevice.Controls.Add(this.lblPrintingDevice);
            this.pnlPrintingDevice.Location = new System.Drawing.Point(216, 48);
            this.pnlPrintingDevice.Name = "pnlPrintingDevice";
            this.pnlPrintingDevice.Size = new System.Drawing.Size(384, 24);
            this.pnlPrintingDevice.TabIndex = 87;
            // 
            // cmbDiskDeviceFileFormat
            // 
            this.cmbDiskDeviceFileFormat.Location = new System.Drawing.Point(192, 2);
            this.cmbDiskDeviceFileFormat.Name = "cmbDiskDeviceFileFormat";
            this.cmbDiskDeviceFileFormat.Size = new System.Drawing.Size(144, 21);
            this.cmbDiskDeviceFileFormat.TabIndex = 1;
            this.cmbDiskDeviceFileFormat.Text = "cmbDiskDeviceFileFormat";
            this.cmbDiskDeviceFileFormat.Visible = false;
            // 
            // cmbPrintingDevice
            // 
            this.cmbPrintingDevice.Location = new System.Drawing.Point(88, 2);
            this.cmbPrintingDevice.Name = "cmbPrintingDevice";
            this.cmbPrintingDevice.Size = new System.Drawing.Size(96, 21);
            this.cmbPrintingDevice.TabIndex = 0;
            this.cmbPrintingDevice.Text = "cmbPrintingDevice";
            // 
            // lblPrintingDevice
            //         
            this.lblPrintingDevice.ForeColor = System.Drawing.Color.Navy;
            this.lblPrintingDevice.Location = new System.Drawing.Point(8, 4);
            this.lblPrintingDevice.Name = "lblPrintingDevice";
            this.lblPrintingDevice.Size = new System.Drawing.Size(96, 16);
            this.lblPrintingDevice.TabIndex = 3;
            this.lblPrintingDevice.Text = "Dispositivo";
            //          
            // lblTituloDelInforme
            //         
            this.lblTituloDelInforme.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTituloDelInforme.ForeColor = System.Drawing.Color.Sienna;
            this.lblTituloDelInforme.Location = new System.Drawing.Point(216, 24);
            this.lblTituloDelInforme.Name = "lblTituloDelInforme";
            this.lblTituloDelInforme.Size = new System.Drawing.Size(344, 16);
            this.lblTituloDelInforme.TabIndex = 86;
            this.lblTituloDelInforme.Text = "lblTituloDelInforme";
            //          
            // gbxInformes
            //         
            this.gbxInformes.Location = new System.Drawing.Point(16, 16);
            this.gbxInformes.Name = "gbxInformes";
            this.gbxInformes.Size = new System.Drawing.Size(176, 96);
            this.gbxInformes.TabIndex = 85;
            this.gbxInformes.TabStop = false;
            // 
            // LibFrmBaseReport
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(696, 294);
            this.Controls.Add(this.pnlPrintingDevice);
            this.Controls.Add(this.lblTituloDelInforme);
            this.Controls.Add(this.gbxInformes);
            this.Name = "LibFrmBaseReport";
            this.Controls.SetChildIndex(this.btnStore, 0);
            this.Controls.SetChildIndex(this.btnExit, 0);
            this.Controls.SetChildIndex(this.lblLastModified, 0);
            this.Controls.SetChildIndex(this.txtLastModified, 0);
            this.Controls.SetChildIndex(this.gbxInformes, 0);
            this.Controls.SetChildIndex(this.lblTituloDelInforme, 0);
            this.Controls.SetChildIndex(this.pnlPrintingDevice, 0);
            this.pnlPrintingDevice.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion  //Metodos Generados por el Diseñador        

        #region Codigo Programador

        /// <summary>
        /// Nothing is saved here, so the store step always reports success.
        /// </summary>
        protected override bool StoreRecord(bool valStoreAndExit)
        {
            return true;
        }

        protected override void btnStore_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Both selections are stored before the report runs; the combo text is mapped to
                // its enum number through ToInt.
                mPrintingDevice = (ePrintingDevice)new LibEPrintingDevice().ToInt(LibBaseApi.SelectedElementInComboToStr(cmbPrintingDevice));
                mExportFileFormat = (eExportFileFormat)new LibEExportFileFormat().ToInt(LibBaseApi.SelectedElementInComboToStr(cmbDiskDeviceFileFormat));
                RunSelectedReport();
            }
            catch (Exception ex)
            {
                LibError.Show(ex);
            }
        }

        protected override void btnExit_Click(object sender, System.EventArgs e)
        {
           try
            {
               this.Close();
            }
            catch (Exception ex)
            {
                LibError.Show(ex);
            }	
		}
      
 #endregion Codigo Programador

        private void cmbPrintingDevice_SelectedValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                LibBaseApi.ValidateTextInCombo(cmbPrintingDevice);
                // The format combo is shown only when the selected device text equals the text for
                // ePrintingDevice.Disk; any other device hides it.
                if (LibBaseApi.SelectedElementInComboToStr(cmbPrintingDevice) ==
                    LibEPrintingDevice.ToString(ePrintingDevice.Disk))
                {
                    cmbDiskDeviceFileFormat.Visible = true;
                }
                else
                {
                    cmbDiskDeviceFileFormat.Visible = false;
                }
            }
            catch (Exception ex)
            {
                LibError.Show(ex);
            }
        }

        #region Métodos

        protected void WriteFieldEvents()
        {

            cmbPrintingDevice.SelectedValueChanged += new System.EventHandler(this.cmbPrintingDevice_SelectedValueChanged);
            cmbPrintingDevice.Validating += new System.ComponentModel.CancelEventHandler(this.cmbPrintingDevice_Validating);
            cmbDiskDeviceFileFormat.Validating += new System.ComponentModel.CancelEventHandler(this.cmbDiskDeviceFileFormat_Validating);
        }

        /// <summary>
        /// The constructor does not call this, so the combos stay empty until InitLookAndFeel runs
        /// it.
        /// </summary>
        protected void InitDefaultValues()
        {
            new LibEPrintingDevice().FillComboBox(ref cmbPrintingDevice);
            new LibEExportFileFormat().FillComboBox(ref cmbDiskDeviceFileFormat);
            HideAllReportConfig();
            btnStore.Text = "Ejecutar";
        }

        /// <summary>
        /// Overridable; here it only resets the title to the prompt asking for a report from the
        /// list.
        /// </summary>
        protected virtual void HideAllReportConfig()
        {
           lblTituloDelInforme.Text = "Seleccione un Informe de la Lista";
        }

        /// <summary>
        /// Empty here, so pressing Ejecutar only reads the two selections unless a derived screen
        /// overrides this.
        /// </summary>
        protected virtual void RunSelectedReport()
        {           
        }
        public virtual void InitLookAndFeel()
        {
            this.InitDefaultValues();
        }
        #endregion //Métodos

        /// <summary>
        /// e.Cancel is never set, so focus leaves the combo whatever the check finds; an exception
        /// is only shown.
        /// </summary>
        private void cmbPrintingDevice_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            { 
                LibBaseApi.ValidateTextInCombo(cmbPrintingDevice);
            }
            catch (Exception ex)
            {
                LibError.Show(ex);
            }
        }
        private void cmbDiskDeviceFileFormat_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                LibBaseApi.ValidateTextInCombo(cmbDiskDeviceFileFormat);
            }
            catch (Exception ex)
            {
                LibError.Show(ex);
            }
            
        }
    }
}
