/*
 * Base of the library's simple dialogs (LibFrmImportMsg, LibFrmImpXml, LibFrmImpExp). It only
 * supplies what they share: the exit button btnExit, already on the form and wired to the virtual
 * btnExit_Click, and the tool tip ttpInfo. Derived forms place btnExit in their own
 * InitializeComponent. InitializeEvents is an empty hook that a derived form overrides and calls
 * itself after its InitializeComponent; the base constructor does not call it, because the derived
 * controls do not exist yet at that point.
 * Plain code-built form (no resources).
 */
using System;
using System.Windows.Forms;

namespace TelneVan.Base
{
    public class LibFrmGenericForm : System.Windows.Forms.Form
    {
        #region Variables
        //-------------------------------------------------------------------------------------
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.Button btnExit;
        protected System.Windows.Forms.ToolTip ttpInfo;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmGenericForm()
        {
            InitializeComponent();
        }
        #endregion //Constructores

        #region Windows Form Designer generated code
        //-------------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //-------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnExit = new System.Windows.Forms.Button();
            this.ttpInfo = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // btnExit
            // 
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExit.Location = new System.Drawing.Point(392, 232);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(112, 24);
            this.btnExit.TabIndex = 0;
            this.btnExit.Text = "Salir";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // LibFrmGenericForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(520, 268);
            this.Controls.Add(this.btnExit);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LibFrmGenericForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LibFrmGenericForm";
            this.ResumeLayout(false);
        }
        #endregion //Windows Form Designer generated code

        #region Metodos Virtuales
        //-------------------------------------------------------------------------------------
        // Gancho para que el formulario derivado asocie sus eventos; se invoca desde el
        // constructor del derivado, luego de su InitializeComponent.
        protected virtual void InitializeEvents()
        {
        }
        //-------------------------------------------------------------------------------------
        protected virtual void btnExit_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        #endregion //Metodos Virtuales
    }
}
