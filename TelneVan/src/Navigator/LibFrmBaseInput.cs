/*
 * Base of the record input forms (LibFrmGUserInput, and through LibFrmBaseInputNew the newer
 * ones). On top of LibFrmBaseForm (store and exit buttons, last-modified box, mAction, Escape/F6)
 * it adds the record navigation: the Anterior and Siguiente buttons, F2 and F3 for them, the row
 * position mActualRow and the form mCallingForm that opened this one. The derived form loads and
 * stores its record through the virtual methods below; the base calls StoreRecord(true) for
 * btnStore/F6 and PreviousOrNextRecord for btnPrevious/btnNext/F2/F3, only while the button is
 * visible and enabled. When the form closes, a calling LibFrmSearch re-runs its search, so the
 * list shows the changes.
 * Plain code-built form (no resources).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DefGen;

namespace TelneVan.Navigator
{
    public class LibFrmBaseInput : LibFrmBaseForm
    {
        #region Variables
        //-------------------------------------------------------------------------------------
        protected System.Windows.Forms.Button btnPrevious;
        protected System.Windows.Forms.Button btnNext;
        // Posición del registro actual dentro del conjunto del navegador.
        protected int mActualRow;
        // Formulario que abrió éste (la lista de búsqueda o la ventana principal).
        protected Form mCallingForm;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmBaseInput()
        {
            InitializeComponent();
            mActualRow = 0;
            mCallingForm = null;
        }
        #endregion //Constructores

        #region Windows Form Designer generated code
        //-------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.btnPrevious = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnPrevious
            // 
            this.btnPrevious.Location = new System.Drawing.Point(368, 256);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new System.Drawing.Size(88, 24);
            this.btnPrevious.TabIndex = 2;
            this.btnPrevious.Text = "<< Anterior";
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(480, 256);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(88, 24);
            this.btnNext.TabIndex = 3;
            this.btnNext.Text = "Siguiente >>";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // LibFrmBaseInput
            // 
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnPrevious);
            this.Name = "LibFrmBaseInput";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LibFrmBaseInput_FormClosed);
            this.ResumeLayout(false);
        }
        #endregion //Windows Form Designer generated code

        #region Metodos Virtuales
        //-------------------------------------------------------------------------------------
        // Nombre de la tabla del registro; lo da el formulario derivado.
        protected virtual string TableName()
        {
            return "";
        }
        //-------------------------------------------------------------------------------------
        // Lista de los campos obligatorios, para el mensaje de ayuda del botón de grabar.
        protected virtual string RequiredFields()
        {
            return "";
        }
        //-------------------------------------------------------------------------------------
        // Ajusta los botones a la acción actual; el derivado lo invoca (base.InitDefaultValues)
        // una vez asignado mAction.
        protected virtual void InitDefaultValues()
        {
            SetLookAndFeelForAction();
        }
        //-------------------------------------------------------------------------------------
        protected virtual void InitLookAndFeel()
        {
        }
        //-------------------------------------------------------------------------------------
        protected virtual void ClrFormValues()
        {
            LibBaseApi.ClearAllControls(this.Controls);
        }
        //-------------------------------------------------------------------------------------
        // Deja sólo de lectura todos los campos. Salir y la navegación quedan activos, y el botón
        // de grabar también salvo en Consultar (en Eliminar, Activar, ... es el que confirma).
        protected virtual void DisableAllFields()
        {
            LibBaseApi.DisableAllControls(this.Controls);
            LibBaseApi.EnableControl(btnExit);
            LibBaseApi.EnableControl(btnPrevious);
            LibBaseApi.EnableControl(btnNext);
            LibBaseApi.EnableControl(btnStore, mAction != eAccionSR.Consultar);
        }
        //-------------------------------------------------------------------------------------
        protected virtual void PreviousOrNextRecord(bool valPrevious)
        {
        }
        #endregion //Metodos Virtuales

        #region Metodos Protegidos
        //-------------------------------------------------------------------------------------
        // Texto y ayudas de los botones según mAction; en Consultar no hay nada que grabar.
        protected void SetLookAndFeelForAction()
        {
            string vActionName = LibEAccionSR.ToString(mAction);
            switch (mAction)
            {
                case eAccionSR.Insertar:
                case eAccionSR.InsertarCopia:
                case eAccionSR.Modificar:
                    btnStore.Text = "Grabar";
                    break;
                default:
                    btnStore.Text = vActionName;
                    break;
            }
            btnStore.Visible = (mAction != eAccionSR.Consultar);
            btnExit.Text = "Salir";
            ttpInfo.SetToolTip(btnStore, LibBaseApi.ToolTipSave(vActionName));
            ttpInfo.SetToolTip(btnExit, LibBaseApi.ToolTipExit());
            ttpInfo.SetToolTip(btnPrevious, LibBaseApi.ToolTipSaveAndPrev(vActionName));
            ttpInfo.SetToolTip(btnNext, LibBaseApi.ToolTipSaveAndNext(vActionName));
        }
        //-------------------------------------------------------------------------------------
        // F2 y F3 mueven al registro anterior y al siguiente cuando el botón correspondiente está
        // disponible; las demás teclas siguen el comportamiento de LibFrmBaseForm.
        protected override void CheckForSpecialKeys(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.F2:
                        if (btnPrevious.Visible && btnPrevious.Enabled)
                        {
                            PreviousOrNextRecord(true);
                        }
                        break;
                    case Keys.F3:
                        if (btnNext.Visible && btnNext.Enabled)
                        {
                            PreviousOrNextRecord(false);
                        }
                        break;
                    default:
                        base.CheckForSpecialKeys(sender, e);
                        break;
                }
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        //-------------------------------------------------------------------------------------
        protected override void btnStore_Click(object sender, EventArgs e)
        {
            try
            {
                if (btnStore.Visible && btnStore.Enabled)
                {
                    StoreRecord(true);
                }
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        //-------------------------------------------------------------------------------------
        protected override void LibFrmBaseForm_Load(object sender, EventArgs e)
        {
            base.LibFrmBaseForm_Load(sender, e);
            try
            {
                string vRequiredFields = RequiredFields();
                if (LibString.Len(vRequiredFields) > 0)
                {
                    ttpInfo.SetToolTip(btnStore, LibBaseApi.ToolTipSave(LibEAccionSR.ToString(mAction)) + LibString.CRLF() + "Campos obligatorios: " + vRequiredFields);
                }
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        #endregion //Metodos Protegidos

        #region Eventos
        //-------------------------------------------------------------------------------------
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            try
            {
                PreviousOrNextRecord(true);
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        //-------------------------------------------------------------------------------------
        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                PreviousOrNextRecord(false);
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        //-------------------------------------------------------------------------------------
        private void LibFrmBaseInput_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (mCallingForm is LibFrmSearch && !mCallingForm.IsDisposed && e.CloseReason == CloseReason.UserClosing)
                {
                    ((LibFrmSearch)mCallingForm).ResyncList();
                }
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        #endregion //Eventos
    }
}
