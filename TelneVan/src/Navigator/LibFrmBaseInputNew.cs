/*
 * Base of the newer record input forms (LibFrmUserReportSecurityInput, LibFrmImportLotInput,
 * LibFrmPrnSettingsInput, LibFrmPrinterModelInput, LibFrmGraphPrnReportMarginInput). The action
 * and the user name of the record come in the constructor, which sets the window title to
 * "<record> - <action>" (the text LibApi.IfWindowOfRecordIsOpenedBrintToFront looks for) and the
 * buttons for that action. Besides what LibFrmBaseInput offers it has DisableAllFieldsIfActionIn,
 * ClearAllControls, the grid key handler and the exit confirmation: when the user closes the
 * window while inserting or modifying and MustConfirmExitWithoutStoring answers true (the default),
 * LibMsg.ConfirmExitDontStore asks before leaving. A derived form avoids the question after a
 * successful store by setting mAction to Salir (or SalirSinPreguntar) before Close.
 * Plain code-built form (no resources).
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DefGen;

namespace TelneVan.Navigator
{
    public class LibFrmBaseInputNew : LibFrmBaseInput
    {
        #region Variables
        //-------------------------------------------------------------------------------------
        // Nombre del registro para el usuario (título de la ventana y mensajes).
        protected string mRecordUserName;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmBaseInputNew(string initRecordUserName, eAccionSR initAction)
        {
            mRecordUserName = initRecordUserName;
            mAction = initAction;
            Name = "LibFrmBaseInputNew";
            Text = mRecordUserName + " - " + LibEAccionSR.ToString(mAction);
            SetLookAndFeelForAction();
            this.FormClosing += new FormClosingEventHandler(this.LibFrmBaseInputNew_FormClosing);
        }
        #endregion //Constructores

        #region Metodos Protegidos
        //-------------------------------------------------------------------------------------
        protected void DisableAllFieldsIfActionIn(params eAccionSR[] valActions)
        {
            if (valActions != null && Array.IndexOf(valActions, mAction) >= 0)
            {
                DisableAllFields();
            }
        }
        //-------------------------------------------------------------------------------------
        // Igual que la anterior, con las acciones como enteros de eAccionSR.
        protected void DisableAllFieldsIfActionIn(int[] valActions)
        {
            if (valActions != null && Array.IndexOf(valActions, (int)mAction) >= 0)
            {
                DisableAllFields();
            }
        }
        //-------------------------------------------------------------------------------------
        protected void ClearAllControls()
        {
            LibBaseApi.ClearAllControls(this.Controls);
        }
        //-------------------------------------------------------------------------------------
        // Para las rejillas: Enter queda para la rejilla; Escape, F2, F3 y F6 actúan como en el
        // resto del formulario.
        protected void CheckForSpecialKeysForGrid(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                CheckForSpecialKeys(sender, e);
            }
        }
        #endregion //Metodos Protegidos

        #region Metodos Virtuales
        //-------------------------------------------------------------------------------------
        protected virtual void RealizaLosCalculos()
        {
        }
        //-------------------------------------------------------------------------------------
        // Verdadero cuando hay que confirmar la salida sin grabar (por defecto, siempre que la
        // acción pida datos al usuario).
        protected virtual bool MustConfirmExitWithoutStoring()
        {
            return true;
        }
        //-------------------------------------------------------------------------------------
        protected virtual string MessageNameForConfirmExit()
        {
            return mRecordUserName;
        }
        #endregion //Metodos Virtuales

        #region Metodos Privados
        //-------------------------------------------------------------------------------------
        private bool ActionRequiresUserInput()
        {
            return mAction == eAccionSR.Insertar || mAction == eAccionSR.InsertarCopia || mAction == eAccionSR.Modificar;
        }
        #endregion //Metodos Privados

        #region Eventos
        //-------------------------------------------------------------------------------------
        private void LibFrmBaseInputNew_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (e.CloseReason == CloseReason.UserClosing && !LibRM.PendingRequest && ActionRequiresUserInput())
                {
                    if (MustConfirmExitWithoutStoring() && !LibMsg.ConfirmExitDontStore(this, MessageNameForConfirmExit()))
                    {
                        e.Cancel = true;
                    }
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
