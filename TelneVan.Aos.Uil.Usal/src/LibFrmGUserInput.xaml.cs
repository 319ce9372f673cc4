/*
 * Hosts the user-entry form around the embedded gucGUser control. The constructor configures that
 * control and the store button from the action. InitLookAndFeelAndSetValues hands the first record
 * of a GUser list, together with the ILibView model, to the control. StoreRecord carries out the
 * action: inserts check the user name, copy the form back, ask for a password and call
 * InsertRecord; modify, activate, deactivate and password reset call UpdateRecord; delete confirms
 * and calls DeleteRecord. Paths that finish the work set Action to Cancelar before Close.
 * InitLookAndFeelAndSetValues must run before StoreRecord, because it sets insGUser and insModel.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Ccl.Usal;
using TelneVan.Aos.UI.Wpf;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;

namespace TelneVan.Aos.Uil.Usal
{
    internal partial class LibFrmGUserInput : TelneVan.Aos.UI.Wpf.LibFrmInputBase
    {
        /// <summary>
        /// The records being edited; only element 0 is ever used. Set by
        /// InitLookAndFeelAndSetValues.
        /// </summary>
        private IList<GUser> insGUser;
        private ILibView insModel;

        public LibFrmGUserInput(string initRecordUserName, eAccionSR initAction, string initExtendedAction)
            : base(initRecordUserName, initAction, initExtendedAction)
        {
            InitializeComponent();
            try
            {
                this.gucGUser.Action = initAction;
                this.gucGUser.ExtendedAction = initExtendedAction;

                // Query and delete turn off validations on the embedded control.
                this.gucGUser.CancelValidations = initAction == eAccionSR.Consultar ||
                                                  initAction == eAccionSR.Eliminar;

                // Set to true only for a query.
                this.CancelResync = initAction == eAccionSR.Consultar;

                // The button caption is the extended action if one is given, otherwise the
                // action's text. A leading underscore marks the WPF access key, so ExtendedAction
                // "Guardar" gives "_Guardar". ExtendedAction must be non-null here.
                if (this.ExtendedAction.Length > 0)
                {
                    this.btnStore.Content = string.Format("_{0}", this.ExtendedAction);
                }
                else
                {
                    this.btnStore.Content = string.Format("_{0}", LibEAccionSR.ToString(this.Action));
                }

                // Hidden rather than Collapsed, so the button keeps its layout space.
                if (this.Action == eAccionSR.Consultar)
                {
                    this.btnStore.IsEnabled = false;
                    this.btnStore.Visibility = System.Windows.Visibility.Hidden;
                }

                InitializeEvents();

            }
            catch (CyretraException gex)
            {
                // Constructor errors are shown with the form as owner, and construction still
                // completes.
                LibExceptionDisplay.Show(gex, this, this.Title);
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }
        }

        #region Métodos Internos

        /// <summary>
        /// Moves keyboard focus to the first focusable control once the form has loaded.
        /// </summary>
        protected override void OnLoaded()
        {
            try
            {
                this.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.First));
            }
            catch (CyretraException gex)
            {
                LibExceptionDisplay.Show(gex, this, this.Title);
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }
        }

        /// <summary>
        /// The owner's list is resynced only when the owner is a LibFrmSearch.
        /// </summary>
        protected override void ResyncListOnClosing()
        {
            if (Owner != null && Owner is LibFrmSearch)
            {
                (Owner as LibFrmSearch).ResyncList();
            }
        }
        protected override void ClearAllControls()
        {
            this.gucGUser.ClearControl();
        }
        protected override void DisableAllFields()
        {
            this.gucGUser.DisableControl();
        }

        /// <summary>
        /// For an insert the given list is used as is, so refGUser must be non-null and non-empty.
        /// For other actions a null list is replaced by a list holding one new GUser. Always
        /// returns true.
        /// </summary>
        public bool InitLookAndFeelAndSetValues(IList<GUser> refGUser, ILibView refModel)
        {
            bool result = true;
            this.insModel = refModel;
            if (this.Action == eAccionSR.Insertar)
            {
                this.insGUser = refGUser;
            }
            else if (refGUser == null)
            {
                this.insGUser = new List<GUser>();
                this.insGUser.Add(new GUser());
            }
            else
            {
                this.insGUser = refGUser;
            }
            // Only element 0 is passed on; an empty list makes this indexing throw.
            this.gucGUser.InitializeControl(this.insGUser[0], this.insModel, this.Action, this.ExtendedAction);
            SetLookAndFeelForCurrentRecord();
            return result;
        }
        private void SetLookAndFeelForCurrentRecord()
        {
            switch (this.Action)
            {
                case eAccionSR.Insertar:
                    break;
                case eAccionSR.Consultar:
                    break;
                case eAccionSR.Modificar:
                    break;
                case eAccionSR.Eliminar:
                    break;
                case eAccionSR.Mostrar:
                    break;
                case eAccionSR.InsertarDesdeDuplicacion:
                    break;
                case eAccionSR.DuplicarPorCodigo:
                    break;
                case eAccionSR.DuplicarPorDescripcion:
                    break;
            }
        }
        /// <summary>
        /// Keeps the base form and the embedded control in step.
        /// </summary>
        protected override void SetCancelValidations(bool valValue)
        {
            base.SetCancelValidations(valValue);
            this.gucGUser.CancelValidations = valValue;
        }
        /// <summary>
        /// result is assigned only on the insert and modify paths. The other paths leave it false
        /// and finish by closing the form or leaving it open.
        /// </summary>
        protected override bool StoreRecord(bool valStoreAndExit)
        {
            bool result = false;
            string error;
            switch (this.Action)
            {
                // Nothing is stored if the user name check fails; focus goes back to the first
                // field instead.
                case eAccionSR.Insertar:
                    if (gucGUser.IsValidUserName(this))
                    {
                        this.gucGUser.SetNavigatorValuesFromForm();
                        // Element 0 is replaced by the control's CurrentInstance. On insert
                        // insGUser is the caller's list, so the caller sees the edited record.
                        this.insGUser[0] = this.gucGUser.CurrentInstance;
                        string strPwd = string.Empty;
                        // RequestPwd returns true when the password prompt was cancelled. A
                        // password that LibString.IsNullOrEmpty reports as empty is rejected, and
                        // nothing is stored.
                        bool wasCanceled = this.gucGUser.RequestPwd(out strPwd);
                        if (!wasCanceled)
                        {
                            if (!LibString.IsNullOrEmpty(strPwd, true))
                            {
                                this.insGUser[0].UserPassword = strPwd;
                                result = this.insModel.InsertRecord(this.insGUser[0], out error);
                                if (result)
                                {
                                    // After a successful insert the form stays open: the control
                                    // is cleared and reinitialised with the same record and model
                                    // for the next entry.
                                    this.gucGUser.SetFormValuesFromNavigator(true);
                                    this.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.First));
                                    this.gucGUser.InitializeControl(this.insGUser[0], this.insModel, this.Action, this.ExtendedAction);
                                }
                                else
                                {
                                    LibNotifier.ValidationError(this, error, this.insModel.MessageName);
                                }
                            }
                            else
                            {
                                LibNotifier.Alert(null, "El password no puede estar en blanco.", "Cambiar Password");
                            }
                        }
                        else
                        {
                            result = false;
                            LibNotifier.Alert(null, "Acción cancelada por el usuario.", "Insertar");
                        }
                        break;
                    }
                    else
                    {
                        this.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.First));
                    }
                    break;
                // Same steps as Insertar, except that a successful insert closes the form instead
                // of resetting it.
                case eAccionSR.InsertarDesdeDuplicacion:
                    if (gucGUser.IsValidUserName(this))
                    {
                        this.gucGUser.SetNavigatorValuesFromForm();
                        this.insGUser[0] = this.gucGUser.CurrentInstance;
                        string strPwd = string.Empty;
                        bool wasCanceled = this.gucGUser.RequestPwd(out strPwd);
                        if (!wasCanceled)
                        {
                            if (!LibString.IsNullOrEmpty(strPwd, true))
                            {
                                this.insGUser[0].UserPassword = strPwd;
                                result = this.insModel.InsertRecord(this.insGUser[0], out error);
                                if (result)
                                {
                                    this.Action = eAccionSR.Cancelar;
                                    this.Close();
                                }
                                else
                                {
                                    LibNotifier.ValidationError(this, error, this.insModel.MessageName);
                                }
                            }
                            else
                            {
                                LibNotifier.Alert(null, "El password no puede estar en blanco.", "Cambiar Password");
                            }
                        }
                        else
                        {
                            result = false;

                            LibNotifier.Alert(null, "Acción cancelada por el usuario.", "Insertar Copia");
                        }
                    }
                    else
                    {
                        this.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.First));
                    }
                    break;
                // Modify asks for no password and goes straight to UpdateRecord with the form's
                // values.
                case eAccionSR.Modificar:
                    this.gucGUser.SetNavigatorValuesFromForm();
                    this.insGUser[0] = this.gucGUser.CurrentInstance;
                    result = this.insModel.UpdateRecord(this.insGUser[0], eAccionSR.Modificar, out error);
                    if (result)
                    {
                        // If the edited user is the signed-in user, the user is told that the
                        // changes apply at the next login.
                        if (this.gucGUser.IsCurrentUser())
                        {
                            LibNotifier.Information(this, "Los cambios surtirán efecto la próxima vez que Inicie Sesión en el Sistema.", "Atención");
                        }
                        if (valStoreAndExit)
                        {
                            this.Action = eAccionSR.Cancelar;
                            this.Close();
                        }
                    }
                    else
                    {
                        LibNotifier.ValidationError(this, error, this.insModel.MessageName);
                    }
                    // Unless the form is closing, focus returns to the first field after a
                    // successful or a failed update.
                    if (!valStoreAndExit)
                    {
                        this.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.First));
                    }
                    break;
                // The form closes whether or not the user confirms. DeleteRecord is called only on
                // confirmation, and its outcome is not read.
                case eAccionSR.Eliminar:
                    this.gucGUser.SetNavigatorValuesFromForm();
                    this.insGUser[0] = this.gucGUser.CurrentInstance;
                    if (LibNotifier.Confirm(this, "¿Está seguro de que desea eliminar este registro.?", this.Title))
                    {
                        this.insModel.DeleteRecord(this.insGUser[0]);
                    }
                    this.Close();
                    break;
                case eAccionSR.Activar:
                    // The status is changed on the in-memory record before UpdateRecord; the form
                    // closes only when the update succeeds, otherwise the error is shown.
                    if (LibNotifier.Confirm(this, "¿Está seguro de que desea activar al usuario '" + this.insGUser[0].UserName + "'", "Usuario"))
                    {
                        this.insGUser[0].StatusAsEnum = eStatusUsuario.Activo;
                        if (this.insModel.UpdateRecord(this.insGUser[0], eAccionSR.Activar, out error))
                        {
                            this.Action = eAccionSR.Cancelar;
                            this.Close();
                        }
                        else
                        {
                            LibNotifier.ValidationError(this, error, this.insModel.MessageName);
                        }
                    }
                    break;
                // Same steps as Activar but sets Inactivo. Declining the confirmation leaves the
                // form open.
                case eAccionSR.Desactivar:
                    if (LibNotifier.Confirm(this, "¿Está seguro de que desea desactivar al usuario '" + this.insGUser[0].UserName + "'", "Usuario"))
                    {
                        this.insGUser[0].StatusAsEnum = eStatusUsuario.Inactivo;
                        if (this.insModel.UpdateRecord(this.insGUser[0], eAccionSR.Desactivar, out error))
                        {
                            this.Action = eAccionSR.Cancelar;
                            this.Close();
                        }
                        else
                        {
                            LibNotifier.ValidationError(this, error, this.insModel.MessageName);
                        }
                    }
                    break;
                // Once a non-empty password is sent, the form closes whether or not UpdateRecord
                // succeeds; the success message appears only on success. Cancelling the prompt
                // also closes the form. An empty password leaves it open.
                case eAccionSR.RestablecerPassword:
                    if (LibNotifier.Confirm(this, "¿Está seguro de reiniciar el password de este usuario '" + this.insGUser[0].UserName + "'", "Usuario"))
                    {
                        string strPwd = string.Empty;
                        bool wasCanceled = this.gucGUser.RequestPwd(out strPwd);
                        if (!wasCanceled)
                        {
                            if (!LibString.IsNullOrEmpty(strPwd, true))
                            {
                                this.insGUser[0].UserPassword = strPwd;
                                if (this.insModel.UpdateRecord(this.insGUser[0], eAccionSR.RestablecerPassword, out error))
                                {
                                    LibNotifier.Success(this, "El password del usuario '" + this.insGUser[0].UserName + "' ha sido modificado.");
                                }
                                this.Action = eAccionSR.Cancelar;
                                this.Close();
                            }
                            else
                            {
                                LibNotifier.Alert(null, "El password no puede estar en blanco.", "Cambiar Password");
                            }
                        }
                        else
                        {
                            LibNotifier.Alert(null, "Acción cancelada por el usuario.", "Reiniciar Password");
                            this.Action = eAccionSR.Cancelar;
                            this.Close();
                        }
                    }
                    break;
                // Any other action, such as Consultar or Mostrar, only shows a warning and returns
                // false.
                default:
                    LibNotifier.Warning(this, "Falta Programarlo para esta acción");
                    break;
            }
            return result;
        }
        /// <summary>
        /// The confirmation on exit is captioned with a name derived from the form's text.
        /// </summary>
        protected override string MessageNameForConfirmExit()
        {
            return this.MessageNameFromFormText();
        }

        /// <summary>
        /// Always true, so closing while entering data always asks before leaving without storing.
        /// </summary>
        protected override bool MustConfirmExitWithoutStoring()
        {
            return true;
        }

        /// <summary>
        /// False for every view-only or whole-user action, and also for Cancelar, the value that
        /// StoreRecord's finishing paths set before Close. Inserts and Modificar return true.
        /// </summary>
        protected override bool ActionRequiresUserInput()
        {
            return this.Action != eAccionSR.Cancelar &&
                   this.Action != eAccionSR.Consultar &&
                   this.Action != eAccionSR.Eliminar &&
                   this.Action != eAccionSR.Mostrar &&
                   this.Action != eAccionSR.ModificarSinRevision &&
                   this.Action != eAccionSR.Activar &&
                   this.Action != eAccionSR.Desactivar &&
                   this.Action != eAccionSR.RestablecerPassword;
        }

        /// <summary>
        /// Forwards the record to the embedded control without changing insGUser.
        /// </summary>
        internal void InitCollectionWithDetailNavigator(GUser refUser)
        {
            gucGUser.InitCollectionWithDetailNavigator(refUser);
        }
        #endregion
    }
}
