/*
 * Runs the user-administration search screen: it sets up a master list of GUser records sorted by
 * UserName with a default Status filter, supplies the navigation and report components the base
 * class works with, and adds ribbon groups for password, activation, copy and SENIAT-user
 * commands. InitializeCommands creates the RelayCommand properties, and the ribbon button builders
 * copy those references, so each button binds whatever its property holds when InitializeRibbon
 * runs. Each CanExecute predicate reads CurrentItem, the session login and LibSecurityManager
 * rights, and ExecuteCommandsRaiseCanExecuteChanged re-evaluates them all together. Most Execute
 * handlers build a dedicated child view model from CurrentItem's model, open it, and call
 * SearchItems to reload the list when the editor reports acceptance.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.Ccl.Usal;
using TelneVan.Aos.Brl.Usal;
using TelneVan.Aos.Brl.Usal.Reports;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.ARRpt.Reports;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.Uil.Usal.ViewModel
{
    /// <summary>
    /// Specializes the generic master view model for GUserViewModel rows over GUser models; the
    /// overrides below provide components, commands and ribbon content.
    /// </summary>
    public class GUserMngViewModel : LibMngMasterViewModel<GUserViewModel, GUser>
    {
        /// <summary>
        /// Login name that CanExecuteDeleteCommand and CanExecuteUpdateCommand refuse to delete or
        /// modify.
        /// </summary>
        private const string UserNameJefe = "JEFE";
        /// <summary>
        /// Special account name: a row with this name cannot be activated, disabled, reset, copied,
        /// modified or deleted, and a session logged in under it cannot change its password or add
        /// the SENIAT user.
        /// </summary>
        private const string UserNameSENIAT = "SENIAT";
        #region Propiedades Overrided

        /// <summary>
        /// Used in the window title and as the module key in every LibSecurityManager access check
        /// below, so changing it changes which permissions are consulted.
        /// </summary>
        public override string ModuleName
        {
            get
            {
                return "Usuario";
            }
        }
        #endregion
        public GUserMngViewModel():base()
        {
            // With ModuleName "Usuario" the title becomes "Buscar Usuario".
            Title = String.Concat("Buscar ", ModuleName);
            OrderByMember = "UserName";
            // Default criterion Status = Activo; note that ActivateUserCommand only enables on a
            // current row whose Status is Inactivo.
            DefaultSearchCriteria.Add("Status", eStatusUsuario.Activo);
            // Printing is turned off here, and InitializeRibbon also removes the list print button
            // to match.
            CanPrint = false;
        }
        #region Metodos Overrided
        /// <summary>
        /// Wraps a model in a GUserViewModel for the given action; a null model is replaced by a
        /// fresh GUser, so the view model is never built over null.
        /// </summary>
        protected override GUserViewModel CreateNewElement(GUser valModel, eAccionSR valAction)
        {
            GUser model = valModel;
            if (model == null)
            {
                model = new GUser();
            }
            return new GUserViewModel(model, valAction);
        }

        /// <summary>
        /// Returns a new LibGUserNav on each call; the SENIAT helpers at the end of the class also
        /// create their own LibGUserNav instances rather than reusing one.
        /// </summary>
        protected override ILibBusinessMasterComponentWithSearch<System.Collections.Generic.IList<Ccl.Usal.GUser>, System.Collections.Generic.IList<Ccl.Usal.GUser>> GetBusinessComponent()
        {
            return new LibGUserNav();
        }
        protected override ILibReportInfo GetDataRetrievesInstance()
        {
            return new LibGUserRpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams)
        {
            // The list report is the generic list built from the module name, report info, grid
            // field formats and parameters handed in.
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        /// <summary>
        /// Calls the base first so inherited commands are created, then builds the six
        /// user-specific commands, each pairing an Execute handler with a CanExecute predicate
        /// defined below.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            ChangePasswordCommand = new RelayCommand(ExecuteChangePasswordCommand, CanExecuteChangePasswordCommand);
            ActivateUserCommand = new RelayCommand(ExecuteActivateUserCommand, CanExecuteActivateUserCommand);
            DisableUserCommand = new RelayCommand(ExecuteDisableUserCommand, CanExecuteDisableUserCommand);
            ResetPasswordCommand = new RelayCommand(ExecuteResetPasswordCommand, CanExecuteResetPasswordCommand);
            InsertCopyCommand = new RelayCommand(ExecuteInsertCopyCommand, CanExecuteInsertCopyCommand);
            AddSeniatUserCommand = new RelayCommand(ExecuteAddSeniatUserCommand, CanExecuteAddSeniatUserCommand);
        }

        /// <summary>
        /// Acts only when at least one tab exists; all changes go to the first tab.
        /// </summary>
        protected override void InitializeRibbon()
        {
            base.InitializeRibbon();
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0)
            {
                // Hard-coded indexes assume the first group of the first tab holds at least two
                // controls, or an ArgumentOutOfRangeException is thrown.
                RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection[1].IsVisible = true;
                // Inserting at index 0 shifts the existing groups one place, so the previous line,
                // which addresses group 0 by position, must run before this one.
                RibbonData.TabDataCollection[0].GroupDataCollection.Insert(0, CreateChangePasswordRibbonGroup());
                // The remaining groups are appended in order: activate/disable, other operations,
                // then the special SENIAT group.
                RibbonData.TabDataCollection[0].AddTabGroupData(CreateActivateDisableUserRibbonGroup());
                RibbonData.TabDataCollection[0].AddTabGroupData(CreateAnotherOperationsRibbonGroup());
                RibbonData.TabDataCollection[0].AddTabGroupData(CreateSpecialRibbonGroup());
                #region Borro Botones de Consultas
                // Matches CanPrint = false from the constructor by removing the Imprimir Lista
                // control from the Consultas group.
                RibbonData.RemoveRibbonControl("Consultas", "Imprimir Lista");
                #endregion Borro Botones de Consultas
            }
        }
        /// <summary>
        /// Any command added in InitializeCommands must also be raised here, otherwise its button
        /// keeps the enabled state from its last evaluation.
        /// </summary>
        protected override void ExecuteCommandsRaiseCanExecuteChanged()
        {
            base.ExecuteCommandsRaiseCanExecuteChanged();
            ChangePasswordCommand.RaiseCanExecuteChanged();
            ActivateUserCommand.RaiseCanExecuteChanged();
            DisableUserCommand.RaiseCanExecuteChanged();
            ResetPasswordCommand.RaiseCanExecuteChanged();
            InsertCopyCommand.RaiseCanExecuteChanged();
            AddSeniatUserCommand.RaiseCanExecuteChanged();
        }
        #endregion

        #region Metodos para Cambio Password
        private GUserChangePwdViewModel CreateNewElementForChangePassword(GUser valModel, eAccionSR valAction)
        {
            GUser model = valModel;
            return new GUserChangePwdViewModel(model, valAction);
        }
        #endregion
        #region Metodos de la Cintilla

        /// <summary>
        /// Each group builder creates a labelled LibRibbonGroupData and adds its buttons in display
        /// order.
        /// </summary>
        private LibRibbonGroupData CreateChangePasswordRibbonGroup()
        {
            LibRibbonGroupData retValue = new LibRibbonGroupData("Cambiar Password");

            retValue.ControlDataCollection.Add(CreateChangePasswordRibbonButtonData());
            return retValue;
        }

        private LibRibbonGroupData CreateActivateDisableUserRibbonGroup()
        {
            LibRibbonGroupData retValue = new LibRibbonGroupData("Activar / Desactivar");

            retValue.ControlDataCollection.Add(CreateActivateUserRibbonButtonData());
            retValue.ControlDataCollection.Add(CreateDisableUserRibbonButtonData());
            return retValue;
        }

        private LibRibbonGroupData CreateAnotherOperationsRibbonGroup()
        {
            // Holds Reiniciar Password followed by Insertar Copia.
            LibRibbonGroupData retValue = new LibRibbonGroupData("Otras Operaciones");

            retValue.ControlDataCollection.Add(CreateResetPasswordRibbonButtonData());
            retValue.ControlDataCollection.Add(CreateInsertCopyRibbonButtonData());
            return retValue;
        }

        private LibRibbonGroupData CreateSpecialRibbonGroup()
        {
            LibRibbonGroupData retValue = new LibRibbonGroupData("Especial");

            retValue.ControlDataCollection.Add(CreateAddSeniatUserRibbonButtonData());
            return retValue;
        }

        /// <summary>
        /// This button has no IsVisible rule, unlike the other added buttons;
        /// CanExecuteChangePasswordCommand still disables it for a SENIAT login.
        /// </summary>
        private LibRibbonButtonData CreateChangePasswordRibbonButtonData()
        {
            LibRibbonButtonData retValue = new LibRibbonButtonData();
            retValue.Label = "Cambiar Password";
            retValue.Command = ChangePasswordCommand;
            retValue.LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/userPassword.png", UriKind.Relative);
            retValue.ToolTipDescription = "Cambiar Password";
            retValue.ToolTipTitle = "Cambiar Password";
            return retValue;
        }

        private LibRibbonButtonData CreateActivateUserRibbonButtonData()
        {
            LibRibbonButtonData retValue = new LibRibbonButtonData();
            retValue.Label = "Activar Usuario";
            retValue.Command = ActivateUserCommand;
            retValue.LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/userActivation.png", UriKind.Relative);
            retValue.ToolTipDescription = "Activar Usuario";
            retValue.ToolTipTitle = "Activar Usuario";
            // Hidden when LibDefGen reports a read-only database; the disable, reset and copy
            // buttons use the same rule.
            retValue.IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB;
            return retValue;
        }

        private LibRibbonButtonData CreateDisableUserRibbonButtonData()
        {
            LibRibbonButtonData retValue = new LibRibbonButtonData();
            retValue.Label = "Desactivar Usuario";
            retValue.Command = DisableUserCommand;
            retValue.LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/userInactivation.png", UriKind.Relative);
            retValue.ToolTipDescription = "Desactivar Usuario";
            retValue.ToolTipTitle = "Desactivar Usuario";
            retValue.IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB;
            return retValue;
        }

        private LibRibbonButtonData CreateResetPasswordRibbonButtonData()
        {
            LibRibbonButtonData retValue = new LibRibbonButtonData();
            retValue.Label = "Reiniciar Password";
            retValue.Command = ResetPasswordCommand;
            retValue.LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/userPassword.png", UriKind.Relative);
            retValue.ToolTipDescription = "Reiniciar Password";
            retValue.ToolTipTitle = "Reiniciar Password";
            retValue.IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB;
            return retValue;
        }

        private LibRibbonButtonData CreateInsertCopyRibbonButtonData()
        {
            LibRibbonButtonData retValue = new LibRibbonButtonData();
            retValue.Label = "Insertar Copia";
            retValue.Command = InsertCopyCommand;
            retValue.LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/userCopy.png", UriKind.Relative);
            retValue.ToolTipDescription = "Insertar Copia";
            retValue.ToolTipTitle = "Insertar Copia";
            retValue.IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB;
            return retValue;
        }

        /// <summary>
        /// Declared to return the base LibRibbonControlData type although it builds a
        /// LibRibbonButtonData.
        /// </summary>
        private LibRibbonControlData CreateAddSeniatUserRibbonButtonData()
        {
            LibRibbonButtonData retValue = new LibRibbonButtonData();
            retValue.Label = "Agregar Usuario SENIAT";
            retValue.Command = AddSeniatUserCommand;
            retValue.LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/add.png", UriKind.Relative);
            retValue.ToolTipDescription = "Agregar Usuario SENIAT";
            retValue.ToolTipTitle = "Agregar Usuario SENIAT";
            // Visible only when the running program's initials equal LibProduct.GetInitialsSaw();
            // otherwise the Especial group is still added but its only button stays hidden.
            retValue.IsVisible = LibDefGen.ProgramInfo.ProgramInitials == LibProduct.GetInitialsSaw();
            return retValue;
        }
        #endregion
        
        #region Metodos Comandos

        /// <summary>
        /// Depends only on the session login, not on CurrentItem: false exactly when the login
        /// equals SENIAT. The cast requires Thread.CurrentPrincipal.Identity to be a
        /// CustomIdentity, or an InvalidCastException is thrown.
        /// </summary>
        private bool CanExecuteChangePasswordCommand()
        {
            if (UserNameSENIAT.S1IsEqualToS2(((CustomIdentity)Thread.CurrentPrincipal.Identity).Login))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Enabled only for a selected, Inactivo, non-SENIAT row when the user holds the Activar
        /// right; an Activo row keeps it off and enables Disable instead, so at most one of the two
        /// is on.
        /// </summary>
        private bool CanExecuteActivateUserCommand()
        {
            return CurrentItem != null &&
                CurrentItem.Status == eStatusUsuario.Inactivo &&
                LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Activar") &&
                !UserNameSENIAT.S1IsEqualToS2(CurrentItem.UserName);
        }

        /// <summary>
        /// Mirror of the activate check: needs an Activo, non-SENIAT current row and the Desactivar
        /// right.
        /// </summary>
        private bool CanExecuteDisableUserCommand()
        {
            return CurrentItem != null && 
                CurrentItem.Status == eStatusUsuario.Activo && 
                LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Desactivar") &&
                !UserNameSENIAT.S1IsEqualToS2(CurrentItem.UserName);
        }

        /// <summary>
        /// No status condition: any selected non-SENIAT row qualifies, given the Reiniciar Password
        /// right.
        /// </summary>
        private bool CanExecuteResetPasswordCommand()
        {
            return CurrentItem != null && 
            LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Reiniciar Password") && 
            !UserNameSENIAT.S1IsEqualToS2(CurrentItem.UserName);
        }

        /// <summary>
        /// A user cannot delete the row matching their own login, nor the JEFE or SENIAT rows, even
        /// with the Eliminar right. Example: logged in as ANA and selecting ANA, the second test
        /// fails and the permission check is never reached.
        /// </summary>
        protected override bool CanExecuteDeleteCommand()
        {
            return CurrentItem != null &&
                !CurrentItem.UserName.S1IsEqualToS2(((CustomIdentity)Thread.CurrentPrincipal.Identity).Login) &&
                !CurrentItem.UserName.S1IsEqualToS2(UserNameJefe) && 
                !CurrentItem.UserName.S1IsEqualToS2(UserNameSENIAT) && 
                LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Eliminar");
        }

        /// <summary>
        /// Unlike delete, the user's own row stays editable; only JEFE and SENIAT are blocked, plus
        /// the Modificar right.
        /// </summary>
        protected override bool CanExecuteUpdateCommand()
        {
            return CurrentItem != null &&
                !CurrentItem.UserName.S1IsEqualToS2(UserNameJefe) && 
                !CurrentItem.UserName.S1IsEqualToS2(UserNameSENIAT) && 
                LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Modificar");
        }

        /// <summary>
        /// Builds the password-change view model for the logged-in user, not the selected row: the
        /// model carries only the session login as UserName.
        /// </summary>
        protected GUserChangePwdViewModel CreateNewElementForChangePassword()
        {
            GUser model = new GUser();
            model.UserName = ((CustomIdentity)Thread.CurrentPrincipal.Identity).Login;
            GUserChangePwdViewModel retVal = new GUserChangePwdViewModel(model, eAccionSR.CambiarPassword);
            retVal.Title = "Cambiar Password";
            return retVal;
        }

        public RelayCommand ChangePasswordCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Opens the password form modally with ShowDialog, so the call blocks until it closes; the
        /// list is not reloaded afterwards.
        /// </summary>
        private void ExecuteChangePasswordCommand()
        {
            try
            {
                GUserChangePwdViewModel newElementViewModel = CreateNewElementForChangePassword();
                LibFrmGUserRequestPwd newElementView = new LibFrmGUserRequestPwd(newElementViewModel, eAccionSR.CambiarPassword);
                newElementView.ShowDialog();
            }
            catch (AccessViolationException)
            {
                // AccessViolationException is rethrown unchanged, while any other exception is
                // shown through LibMessages.RaiseError and swallowed; every handler in this class
                // follows the same pattern.
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex);
            }
        }
        #endregion

        #region Metodos para Activacion/Desactivacion

        /// <summary>
        /// The action passed in tells the status editor whether it is activating or deactivating.
        /// </summary>
        protected GUserChangeStatusViewModel CreateNewElementForChangeStatus(GUser valModel, eAccionSR valAction)
        {
            GUser model = valModel;
            return new GUserChangeStatusViewModel(model, valAction);
        }

        public RelayCommand ActivateUserCommand
        {
            get;
            private set;
        }

        public RelayCommand DisableUserCommand
        {
            get;
            private set;
        }

        private void ExecuteActivateUserCommand()
        {
            ExecuteActivateOrDisableUser(eAccionSR.Activar);
        }

        private void ExecuteDisableUserCommand()
        {
            ExecuteActivateOrDisableUser(eAccionSR.Desactivar);
        }

        /// <summary>
        /// Shared by activate and disable: it asks the business component whether the selected
        /// model may take this action, opens the status editor initialized for that action, and
        /// reloads the list only when the editor reports acceptance. If CanBeChoosen returns false
        /// nothing is opened here.
        /// </summary>
        private void ExecuteActivateOrDisableUser(eAccionSR valAction)
        {
            try
            {
                List<GUser> listModel = new List<GUser>();
                // CanBeChoosen takes a list, so the single current model is wrapped in a
                // one-element list.
                listModel.Add(CurrentItem.GetModel());
                if (BusinessComponent.CanBeChoosen(listModel, valAction))
                {
                    GUserChangeStatusViewModel newElementViewModel = CreateNewElementForChangeStatus(CurrentItem.GetModel(), valAction);
                    // The view model is initialized with the same action that was validated, so
                    // the editor and the check agree.
                    newElementViewModel.InitializeViewModel(valAction);
                    bool accept = LibMessages.EditViewModel.ShowEditor(newElementViewModel);
                    if (accept)
                    {
                        SearchItems();
                    }
                }
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex);
            }
        }
        #endregion

        /// <summary>
        /// Replaces the base delete with the same validate, edit and refresh sequence, using a
        /// GUserDeleteViewModel so deletion goes through its own editor.
        /// </summary>
        protected override void ExecuteDeleteCommand()
        {
            try
            {
                List<GUser> listModel = new List<GUser>();
                listModel.Add(CurrentItem.GetModel());
                if (BusinessComponent.CanBeChoosen(listModel, eAccionSR.Eliminar))
                {
                    GUserDeleteViewModel newElementViewModel = CreateNewElementForDelete(CurrentItem.GetModel(), eAccionSR.Eliminar);
                    newElementViewModel.InitializeViewModel(eAccionSR.Eliminar);
                    bool accept = LibMessages.EditViewModel.ShowEditor(newElementViewModel);
                    if (accept)
                    {
                        SearchItems();
                    }
                }
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex);
            }
        }

        #region Metodos para Eliminar

        private GUserDeleteViewModel CreateNewElementForDelete(GUser valModel, eAccionSR valAction)
        {
            GUser model = valModel;
            return new GUserDeleteViewModel(model, valAction);
        }
        #endregion
        #region Metodos para Reset Password

        /// <summary>
        /// Always built with ReiniciarPasswordUsuario and titled Solicitud de Password over the
        /// given user model.
        /// </summary>
        private GUserNewPwdViewModel CreateNewElementForResetPassword(GUser valModel, eAccionSR valAction)
        {
            GUserNewPwdViewModel retVal = new GUserNewPwdViewModel(valModel, eAccionSR.ReiniciarPasswordUsuario);
            retVal.Title = "Solicitud de Password";
            return retVal;
        }

        public RelayCommand ResetPasswordCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Uses Show rather than ShowDialog, so the window is modeless: control returns at once, no
        /// list refresh follows, and exceptions raised later inside the window are not caught here.
        /// </summary>
        private void ExecuteResetPasswordCommand()
        {
            try
            {
                GUserNewPwdViewModel newElementViewModel = CreateNewElementForResetPassword(CurrentItem.GetModel(), eAccionSR.Eliminar);
                LibFrmGUserRequestPwd newElementView = new LibFrmGUserRequestPwd(newElementViewModel, eAccionSR.ReiniciarPasswordUsuario);
                newElementView.Show();
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex);
            }
        }
        #endregion

        #region Metodos para Insertar Copia

        private GUserViewModel CreateNewElementForInsertCopy(GUser valModel, eAccionSR valAction)
        {
            GUser model = valModel;
            return new GUserViewModel(model, valAction);
        }

        public RelayCommand InsertCopyCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Same shape as the reset check: a selection, the Insertar Copia right and a non-SENIAT
        /// row.
        /// </summary>
        private bool CanExecuteInsertCopyCommand()
        {
            return CurrentItem != null && LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Insertar Copia") && !UserNameSENIAT.S1IsEqualToS2(CurrentItem.UserName);
        }

        /// <summary>
        /// Opens a GUserViewModel over the selected user's model in Copiar mode; the copy is
        /// handled by that editor, and the list reloads only on acceptance.
        /// </summary>
        private void ExecuteInsertCopyCommand()
        {
            try
            {
                GUserViewModel newElementViewModel = CreateNewElementForInsertCopy(CurrentItem.GetModel(), eAccionSR.Copiar);
                newElementViewModel.InitializeViewModel(eAccionSR.Copiar);
                bool accept = LibMessages.EditViewModel.ShowEditor(newElementViewModel);
                if (accept)
                {
                    SearchItems();
                }
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex);
            }
        }
        #endregion

        #region Metodos para Insertar Usuario SENIAT

        private GUserViewModel CreateNewElementForAddSeniatUser(GUser valModel, eAccionSR valAction)
        {
            GUser model = valModel;
            return new GUserViewModel(model, valAction);
        }

        /// <summary>
        /// Like the password check, depends only on the session login: a SENIAT session cannot run
        /// it, whatever row is selected.
        /// </summary>
        private bool CanExecuteAddSeniatUserCommand()
        {
            if (UserNameSENIAT.S1IsEqualToS2(((CustomIdentity)Thread.CurrentPrincipal.Identity).Login))
            {
                return false;
            }
            return true;
        }

        public RelayCommand AddSeniatUserCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Two paths: when no SENIAT user exists, create it and, on success, confirm and reload the
        /// list; when it already exists, rebuild its permission template and report that instead. A
        /// false result from CreateUserSeniat shows nothing here.
        /// </summary>
        private void ExecuteAddSeniatUserCommand()
        {
            try
            {
                if (!UserSeniatExists())
                {
                    if (CreateUserSeniat())
                    {
                        LibMessages.MessageBox.Information(this, "Finalizado proceso de creación del usuario SENIAT", "Agregar Usuario SENIAT");
                        SearchItems();
                    }
                }
                else
                {
                    ILibGUserPdn userNav = new LibGUserNav();
                    userNav.RecreateSeniatUserPermissionsTemplate();
                    LibMessages.MessageBox.Information(this, "Usuario SENIAT ya existe. Fueron actualizados sus permisos.", "Agregar Usuario SENIAT");
                }
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex);
            }
        }

        /// <summary>
        /// Delegates to a fresh LibGUserNav through ILibGUserPdn; the result decides whether the
        /// confirmation and refresh follow.
        /// </summary>
        private bool CreateUserSeniat()
        {
            ILibGUserPdn userNav = new LibGUserNav();
            return userNav.CreateUserSeniat();
        }
        /// <summary>
        /// Returns true only when the component's UserSeniatExists reports true, and false
        /// otherwise.
        /// </summary>
        private bool UserSeniatExists()
        {
            bool retVal = false;
            ILibGUserPdn userNav = new LibGUserNav();
            if (userNav.UserSeniatExists())
            {
                retVal = true;
            }
            return retVal;
        }

        #endregion
    }
}
