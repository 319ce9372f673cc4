/*
 * Binds a user record to a WPF edit form and back, including its security-detail subcontrol.
 * InitializeControl must run first: it stores the record, model and action that every other method
 * reads, initializes the security subcontrol, and loads the form from the record.
 * SetNavigatorValuesFromForm copies the edited fields back into the same record and then lets the
 * security subcontrol do the same. The current action decides which fields are editable, whether
 * the record is cleared first, and whether the supervisor check box selects every security entry.
 * The user name is validated through LibGUserIpl when its field raises Validating.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Ccl.Usal;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.Usal;
using TelneVan.Aos.Uil.Usal;
using TelneVan.Aos.UI.Wpf;


namespace TelneVan.Aos.Uil.Usal.Controles
{
    using Ctrl = global::System.Windows.Controls;
    using Win = global::System.Windows;

    internal partial class GSGUser : UserControl
    {
        #region Properties and Fields 
        /// <summary>
        /// Se usa para desactivar la validacion cuando se accede innecesariamente a un property del control
        /// </summary>
        private bool _CancelValidations = false;
        /// <summary>
        /// When true, txtUserName_Validating returns at once, so reading or setting fields in code
        /// does not trigger user-name checks or error messages.
        /// </summary>
        internal bool CancelValidations
        {
            get { return _CancelValidations; }
            set { _CancelValidations = value; }
        }

        internal eAccionSR _Action;
        /// <summary>
        /// Holds the action set by InitializeControl. It controls which fields are enabled, whether
        /// loading clears the record first, and whether Active status is forced on save.
        /// </summary>
        internal eAccionSR Action
        {
            get { return _Action; }
            set { _Action = value; }
        }

        internal string _ExtendedAction;
        internal string ExtendedAction
        {
            get { return this._ExtendedAction; }
            set { this._ExtendedAction = value; }
        }

        internal string _Title;
        internal string Title
        {
            get { return _Title; }
            private set { _Title = value; }
        }

        private TelneVan.Aos.Ccl.Usal.GUser _CurrentInstance;
        internal TelneVan.Aos.Ccl.Usal.GUser CurrentInstance
        {
            get { return _CurrentInstance; }
            set { _CurrentInstance = value; }
        }

        private TelneVan.Aos.Base.ILibView _CurrentModel;
        internal TelneVan.Aos.Base.ILibView CurrentModel
        {
            get { return _CurrentModel; }
            set { _CurrentModel = value; }
        }
        #endregion Properties and Fields 

        public GSGUser()
        {
            this.InitializeComponent();
            this.InitializeEvents();
        }

        /// <summary> 
        /// Define los campos requeridos 
        /// </summary> 
        private string RequiredFields()
        {
            // Returns a fixed label naming the one required field. It is not computed from the
            // form.
            string lstFields = "Nombre (Login)";

            return lstFields;
        }
        #region Control Functions

        internal void ClearControl()
        {
            LibApiAwp.ClearInputControls(this.gwMain.Children);
        }

        internal void DisableControl()
        {
            LibApiAwp.DisableInputControls(this.gwMain.Children);
        }

        internal bool InitializeControl(object initInstance, TelneVan.Aos.Base.ILibView initModel, eAccionSR initAction, string initExtendedAction)
        {
            bool result = true;

            // The cast throws InvalidCastException unless initInstance is a GUser. Every later
            // read of _CurrentInstance depends on this assignment.
            this._CurrentInstance = (TelneVan.Aos.Ccl.Usal.GUser)initInstance;
            this._CurrentModel = initModel;
            this.Title = initModel.MessageName;
            this.Action = initAction;
            this.ExtendedAction = initExtendedAction;
            // For delete, print, export or any query action, every field in the main grid is
            // disabled, which makes the form read-only.
            LibApiAwp.DisableAllFieldsIfActionIn(this.gwMain.Children, (int)this._Action, new int[] { (int)eAccionSR.Eliminar, (int)eAccionSR.ConsultaTotales, (int)eAccionSR.ConsultaDatosEntrada, (int)eAccionSR.Imprimir, (int)eAccionSR.Exportar, (int)eAccionSR.Consultar });
            // The security subcontrol is initialized before the form is loaded, because
            // SetFormValuesFromNavigator calls it to set its access flags.
            this.gucGUserSecurity.InitializeControl(_CurrentInstance.DetailGUserSecurity,_CurrentModel , initAction ,ExtendedAction);
            if (this.Action == eAccionSR.Insertar)
            {
                // An insert clears the record through the model before it is shown, and the model
                // must be a LibGUserIpl for the detail initialization.
                this.SetFormValuesFromNavigator(true);
                ((LibGUserIpl)initModel).InitDetailForInsert();
            }
            else
            {
                this.SetFormValuesFromNavigator(false);
                // Outside an insert, the user name can be edited only under Modificar. Under
                // Consultar, for example, it stays disabled.
                LibApiAwp.EnableControl(this.txtUserName, this.Action == eAccionSR.Modificar);
            }
            this.SetLookAndFeelForCurrentRecord();
            return result;
        }

        private void SetLookAndFeelForCurrentRecord()
        {
            switch (this.Action)
            {
            }
        }

        internal void SetNavigatorValuesFromForm()
        {
            this._CurrentInstance.UserName = this.txtUserName.Text;
            this._CurrentInstance.FirstAndLastName = this.txtFirstAndLastName.Text;
            this._CurrentInstance.Cargo = this.txtCargo.Text;
            this._CurrentInstance.EMail = this.txtEMail.Text;
            if (this.Action == eAccionSR.Insertar)
            {
                // A new user is saved as Activo, so it can log in. Other actions keep the status
                // already on the record.
                this._CurrentInstance.StatusAsEnum = eStatusUsuario.Activo;
            }
            // IsChecked.Value throws if the check box is left in the indeterminate (null) state.
            this._CurrentInstance.IsSuperviserAsBool = this.chkIsSuperviser.IsChecked.Value;
            this.gucGUserSecurity.SetNavigatorValuesFromForm();
        }

        internal void SetFormValuesFromNavigator(bool valClearRecord)
        {
            if (valClearRecord)
            {
                // Model.Clear resets the record itself, so the fields below read cleared values
                // rather than the previous record's.
                this._CurrentModel.Clear(this._CurrentInstance);
            }
            // Empties the main grid's input controls before the record's values are written into
            // them.
            this.ClearControl();
            this.txtUserName.Text = this._CurrentInstance.UserName;
            this.txtFirstAndLastName.Text = this._CurrentInstance.FirstAndLastName;
            this.txtCargo.Text = this._CurrentInstance.Cargo;
            this.txtEMail.Text = this._CurrentInstance.EMail;
            this.lneStatus.Content = this._CurrentInstance.StatusAsString;
            this.chkIsSuperviser.IsChecked = this._CurrentInstance.IsSuperviserAsBool;
            gucGUserSecurity.SetHasAccessPropertyInFormFromSecurityLevels();
            if (!(this.Action == eAccionSR.Insertar || this.Action == eAccionSR.Modificar))
            {
                LibApiAwp.EnableControl(this.chkIsSuperviser, this.CanChangeValueIsSuperviser());
            }
            RealizaLosCalculos();
 		}
        #endregion Control Functions

        private void InitializeEvents()
        {
            this.chkIsSuperviser.Checked += new RoutedEventHandler(this.chkIsSuperviser_Checked);
            this.txtUserName.Validating += new CancelEventHandler(this.txtUserName_Validating);
        }

        private void txtUserName_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // Programmatic access sets CancelValidations first, so no check or notification
                // happens.
                if (this.CancelValidations)
                {
                    return;
                }
                // IsValidUserName shows its own validation message. Setting Cancel only flags the
                // Validating event as failed.
                if (!IsValidUserName(LibApiAwp.GetWindow(sender)))
                {
                    e.Cancel = true;
                }

            }
            catch (CyretraException exc)
            {
                // CyretraException is shown under the form title, and any other exception is shown
                // without it. AccessViolationException is rethrown instead of shown.
                LibExceptionDisplay.Show(exc, this.Title);
            }
            catch (Exception exc)
            {
                if (exc is AccessViolationException) throw;
                LibExceptionDisplay.Show(exc);
            }
        }

        private void RealizaLosCalculos()
        {
            switch (this.Action)
            {
            }
        }

        #region Private Events
        #region Set Defaults

        #endregion Set Defaults
        //---------------------------End of Set Defaults---------------------------

        #region DropDowns opens the view for child Pickers
        #endregion DropDowns opens the view for child Pickers
        //---------------------------End of DropDowns opens---------------------------

        private void chkIsSuperviser_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only on insert does checking the supervisor box tick every entry in the security
                // subcontrol. Under other actions, checking it leaves the security entries
                // unchanged.
                if (this.Action == eAccionSR.Insertar)
                    if (this.chkIsSuperviser.IsChecked.Value)
                        this.gucGUserSecurity.CheckAll();
            }
            catch (CyretraException exc)
            {
                LibExceptionDisplay.Show(exc, this.Title);
            }
            catch (Exception exc)
            {
                if (exc is AccessViolationException) throw;
                LibExceptionDisplay.Show(exc);
            }
        }

        /// <summary>
        /// Opens a modal password prompt for the current action and user name. It returns true with
        /// an empty password when the prompt was canceled. Otherwise it returns false with the
        /// typed password.
        /// </summary>
        internal bool RequestPwd(out string outPassword)
        {
            bool result = false;
            LibFrmGUserRequestPwd frm = new LibFrmGUserRequestPwd(this.Action, this.txtUserName.Text);
            {
                frm.ShowDialog();
                if (!frm.IsCanceled)
                {
                    outPassword = frm.Password;
                    result = false;
                }
                else
                {
                    outPassword = string.Empty;
                    result = true;
                }
            }
            return result;
        }
        #endregion Private Events

        #region Private Functions
        /// <summary>
        /// Returns true for Insertar, Modificar and AccionesEspeciales, and false for every other
        /// action.
        /// </summary>
        private bool CanChangeValueIsSuperviser()
        {
            bool result = false;
            if (this.Action == eAccionSR.Insertar || this.Action == eAccionSR.Modificar)
            {
                result = true;
            }
            else
            {
                if (this.Action == eAccionSR.AccionesEspeciales)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Passes the user's security detail collection to the subcontrol, which fills its own
        /// collection from it.
        /// </summary>
        internal void InitCollectionWithDetailNavigator(TelneVan.Aos.Ccl.Usal.GUser valGUser)
        {
            this.gucGUserSecurity.InitCollectionWithDetailNavigator(valGUser.DetailGUserSecurity);
        }

        /// <summary>
        /// Checks the typed user name against the current action through a new LibGUserIpl. On
        /// failure it reports that object's Information text under the model's message name and
        /// returns false.
        /// </summary>
        internal bool IsValidUserName(Win.Window refSender)
        {
            bool result = true;
            LibGUserIpl refLogic = new LibGUserIpl();
            if (!refLogic.IsValidUserName(this.Action, this.txtUserName.Text, true))
            {
                result = false;
                LibNotifier.ValidationError(refSender, refLogic.Information.ToString(), this._CurrentModel.MessageName);
            }
            else { result = true; }
            return result;
        }

        /// <summary>
        /// Asks LibGUserIpl whether the typed user name is the current user, using the text box
        /// value rather than the stored record.
        /// </summary>
        internal bool IsCurrentUser()
        {
            LibGUserIpl refLogic = new LibGUserIpl();
            return refLogic.IsCurrentUser(this.txtUserName.Text);
        }
        #endregion Private Functions
    }
}
