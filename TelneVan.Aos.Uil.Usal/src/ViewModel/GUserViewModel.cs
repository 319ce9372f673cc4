/*
 * Presents one user record for editing, wrapping a GUser model whose setters mark the record dirty
 * and raise change notifications, and owning a child view model for the user's permission rows.
 * Events from that child keep the model's permission list in step with the rows the screen adds,
 * updates or removes. Ribbon buttons set every permission except a fixed exclusion list, and
 * expand or collapse the tree through events that the view has to subscribe to. Saving a new or
 * copied user first shows a modal password prompt and goes on only when it returns a password of
 * non-zero length; copies are saved through the business component's copy action instead of the
 * plain insert.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.Usal;
using TelneVan.Aos.Brl.Usal;
using TelneVan.Aos.Uil.Usal;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.UI.Mvvm.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace TelneVan.Aos.Uil.Usal.ViewModel {

	/// <summary>
	/// Model, Action, IsDirty, BusinessComponent and the record lifecycle hooks overridden below
	/// all come from the base class.
	/// </summary>
	public class GUserViewModel : LibInputMasterViewModel<GUser> {
		#region Constantes
		/// <summary>
		/// These strings must equal the property names, because RaisePropertyChanged receives them;
		/// UserNamePropertyName is also reused as the parameter name in FindCurrentRecord.
		/// </summary>
		public const string UserNamePropertyName			 	= "UserName";
		public const string FirstAndLastNamePropertyName 		= "FirstAndLastName";		
		public const string CargoPropertyName 					= "Cargo";
		public const string EMailPropertyName 					= "EMail";
		public const string StatusPropertyName					= "Status";
		public const string IsSuperviserPropertyName 			= "IsSuperviser";
		public const string IsExpandedPropertyName 				= "IsExpanded";
		#endregion //Constantes
		#region Propiedades
		/// <summary>
		/// Backing field held outside the model, so expanding or collapsing never marks the record
		/// dirty.
		/// </summary>
		private bool _IsExpanded; 
		public override string ModuleName { get { return "Usuario"; } }

        /// <summary>
        /// The validator is found by method name, so renaming UserNameValidating breaks this link
        /// without a compile error.
        /// </summary>
        [LibCustomValidation("UserNameValidating")]
		[LibRequired(ErrorMessage="El campo Nombre (Login) es requerido.")]
		[LibGridColum("Nombre (Login)")]
		public string UserName {
			get { return Model.UserName; }
			set {
				// Writes only when the value differs, so assigning the same value neither sets
				// IsDirty nor raises a notification; the setters below follow the same rule.
				if (Model.UserName != value) {
					Model.UserName = value;
					IsDirty = true;
					RaisePropertyChanged(UserNamePropertyName);
				}
			}
		}
		[LibGridColum("Nombre y Apellido", Width = 200)]
		public string FirstAndLastName {
			get { return Model.FirstAndLastName; }
			set {
                if (Model.FirstAndLastName != value) {
                    Model.FirstAndLastName = value;
					IsDirty = true;
                    RaisePropertyChanged(FirstAndLastNamePropertyName);
                }
			}
		}	
		[LibGridColum("Cargo")]
		public string Cargo {
			get { return Model.Cargo; }
			set {
				if (Model.Cargo != value) {
					Model.Cargo = value;
					IsDirty = true;
					RaisePropertyChanged(CargoPropertyName);
				}
			}
		}
		[LibGridColum("E-mail", Width = 200)]
		public string EMail {
			get { return Model.EMail; }
			set {
				if (Model.EMail != value) {
					Model.EMail = value;
					IsDirty = true;
					RaisePropertyChanged(EMailPropertyName);
				}
			}
		}
		[LibGridColum("Status", eGridColumType.ComboBox, PrintingMemberPath = "StatusStr", Width = 70)]
		public eStatusUsuario Status { 
			// Reads and writes through the model's enum view; the grid prints StatusStr instead of
			// the enum value.
			get { return Model.StatusAsEnum; }
			set {
				if (Model.StatusAsEnum != value) {
					Model.StatusAsEnum = value;
					IsDirty = true;
					RaisePropertyChanged(StatusPropertyName);
				}
			}
		}
		[LibGridColum("Es Supervisor", eGridColumType.Bool, Width = 80)]
		public bool IsSuperviser { 
			get { return Model.IsSuperviserAsBool; }
			set {
                if (Model.IsSuperviserAsBool != value) {
                    Model.IsSuperviserAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(IsSuperviserPropertyName);
                    // Turning the flag on during an insert checks every permission outside the
                    // exclusion list; turning it off, or turning it on while modifying or copying,
                    // leaves the permissions as they are.
                    if (Action == eAccionSR.Insertar && value) {
                        CheckOrUncheckTodo(true);
                    }
                }
			}
		}
        /// <summary>
        /// A new array is built on every read to feed the status combo box.
        /// </summary>
        public eStatusUsuario[] ArrayStatusUsuario { get { return LibEnumHelper<eStatusUsuario>.GetValuesInArray(); } }
		public GUserSecurityMngViewModel DetailGUserSecurity { get; set; }
		/// <summary>
		/// These three read DetailGUserSecurity on each call, so they always hand out the commands
		/// of the instance that InitializeDetails last created.
		/// </summary>
		public RelayCommand<string> CreateGUserSecurityCommand { get { return DetailGUserSecurity.CreateCommand; } }
		public RelayCommand<string> UpdateGUserSecurityCommand { get { return DetailGUserSecurity.UpdateCommand; } }
		public RelayCommand<string> DeleteGUserSecurityCommand { get { return DetailGUserSecurity.DeleteCommand; } }
		public bool IsExpanded {
			get { return _IsExpanded; }
			set {
				// Unlike the model-backed setters, this one raises the notification even when the
				// value has not changed.
				_IsExpanded = value;
				RaisePropertyChanged(IsExpandedPropertyName);
			}
		}
		public bool IsEnabledLogin {
			// The login can be typed only when inserting or copying, so an existing user's login
			// is fixed here.
			get { return Action == eAccionSR.Insertar || Action == eAccionSR.Copiar; }
		}
		public bool IsEnabledDetail { 
			// True for every action not named here, for example Insertar and Copiar.
			get { return ((Action != eAccionSR.ModificarRegistro) && (Action != eAccionSR.AnularRegistro)
						&& (Action != eAccionSR.Consultar) && (Action != eAccionSR.Eliminar) 
						&& (Action != eAccionSR.VolverAActivar) && (Action != eAccionSR.LOGINDIRECTO)); } 
		}
		#endregion //Propiedades

		#region Constructores
		public GUserViewModel()
			: this(new GUser(), eAccionSR.Insertar) {
		}

		/// <summary>
		/// Permissions whose ProjectAction exactly equals one of these strings are skipped by
		/// check-all, uncheck-all and the supervisor auto-check. As an instance field initializer,
		/// the array is assigned before the base constructor runs.
		/// </summary>
		string[] ListOfItemsToExclude = {"Usa Cálculo Manual", "Reiniciar Tablas Temporales", "Establecer conexión con Software Administrativo", "Desactivar Conexión con G-Ventas", "Activar Conexión con G-Ventas", "Activar Imprenta Digital", "Actualizar Datos de Conexión", "Activar/Desactivar conexión con GH"};

		public GUserViewModel(GUser initModel, eAccionSR initAction) : base(initModel, initAction) {
			// Runs after the base constructor, so the child is built from the model and action
			// that were passed in.
			InitializeDetails();
		}

		protected override void InitializeLookAndFeel(GUser valModel) {
			base.InitializeLookAndFeel(valModel);
			// Hides the last-modified region for this screen.
			IsVisibleLastModifiedRegion = false;
		}

		#endregion //Constructores
		#region Metodos Generados
		protected override GUser FindCurrentRecord(GUser valModel) {
			// A null model gives null without calling the database.
			if (valModel == null) {
				return null;
			}
			LibGpParams myGpParams = new LibGpParams();
			// The login is sent as a string parameter limited to 20, the stored procedure GUserGET
			// runs, and the first row returned is used, or null when there is none; UseDetail is
			// passed through so that permission rows can be loaded with the record.
			myGpParams.AddInString(UserNamePropertyName, valModel.UserName, 20);
			return BusinessComponent.GetData(eProcessMessageType.SpName, "GUserGET", myGpParams.Get(), UseDetail).FirstOrDefault(); 
		}

        protected override TelneVan.Aos.Base.ILibBusinessMasterComponentWithSearch<System.Collections.Generic.IList<GUser>, System.Collections.Generic.IList<GUser>> GetBusinessComponent() {
			return new LibGUserNav();
		}

		protected override void InitializeDetails() {
			// The child works on Model.DetailGUserSecurity, and the handlers below mirror its row
			// changes back into that list.
			DetailGUserSecurity = new GUserSecurityMngViewModel(this, Model.DetailGUserSecurity, Action);
			DetailGUserSecurity.OnCreated += DetailGUserSecurity_OnCreated;
			DetailGUserSecurity.OnUpdated += DetailGUserSecurity_OnUpdated;
			DetailGUserSecurity.OnDeleted += DetailGUserSecurity_OnDeleted;
			DetailGUserSecurity.OnSelectedItemChanged += DetailGUserSecurity_OnSelectedItemChanged;
		}

		private void DetailGUserSecurity_OnSelectedItemChanged(object sender, SearchCollectionChangedEventArgs<GUserSecurityViewModel> e) {
            try {
                // Update and delete depend on which row is selected, so their enabled state is
                // recomputed here. AccessViolationException is rethrown, while any other error is
                // shown with the module name and swallowed; the other handlers do the same.
                UpdateGUserSecurityCommand.RaiseCanExecuteChanged();
                DeleteGUserSecurityCommand.RaiseCanExecuteChanged();
			} catch (AccessViolationException) {
				throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex, this.ModuleName);
			}
		}
		private void DetailGUserSecurity_OnDeleted(object sender, SearchCollectionChangedEventArgs<GUserSecurityViewModel> e) {
            try {
                // A removal marks the record dirty before the row's model is taken out of the
                // list.
                IsDirty = true;
                Model.DetailGUserSecurity.Remove(e.ViewModel.GetModel());
			} catch (AccessViolationException) {
				throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex, this.ModuleName);
			}
		}
        private void DetailGUserSecurity_OnUpdated(object sender, SearchCollectionChangedEventArgs<GUserSecurityViewModel> e) {
            try {
                // The record is marked dirty when the row is dirty; a row that is not dirty
                // never turns the record's flag false here.
                IsDirty = IsDirty || e.ViewModel.IsDirty;
            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex, this.ModuleName);
            }
        }
		private void DetailGUserSecurity_OnCreated(object sender, SearchCollectionChangedEventArgs<GUserSecurityViewModel> e) {
            try {
                // The new row's model is appended to the list; unlike deletion, IsDirty is left
                // unchanged here.
                Model.DetailGUserSecurity.Add(e.ViewModel.GetModel());
            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex, this.ModuleName);
            }
		}
		#endregion //Metodos Generados
		#region Metodos

		protected override void InitializeCommands() {
			// Commands are created after the base ones. Check and uncheck share one can-execute
			// predicate, and expand and collapse share another.
			base.InitializeCommands();
			CheckAllCommand = new RelayCommand(ExecuteCheckAllCommand, CanExecuteCheckOrUncheckAllCommand);
			UncheckAllCommand = new RelayCommand(ExecuteUncheckAllCommand, CanExecuteCheckOrUncheckAllCommand);
			ExpandAllCommand = new RelayCommand(ExecuteExpandAllCommand, CanExecuteExpandOrCollapseAllCommand);
			CollapseAllCommand = new RelayCommand(ExecuteCollapseAllCommand, CanExecuteExpandOrCollapseAllCommand);
		}

		protected override void InitializeRibbon() {
			base.InitializeRibbon();
			// With no tabs nothing is added; otherwise the permissions group goes onto the first
			// tab and the "Modificar" control is removed from the "Acciones" group.
			if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
				RibbonData.TabDataCollection[0].AddTabGroupData(CreateSecurityLevelsRibbonGroup());
                RibbonData.RemoveRibbonControl("Acciones", "Modificar");
			}
		}

		public RelayCommand CheckAllCommand { get; private set; }

		public RelayCommand UncheckAllCommand { get; private set; }

		public RelayCommand ExpandAllCommand { get; private set; }

		public RelayCommand CollapseAllCommand { get; private set; }

		private LibRibbonGroupData CreateSecurityLevelsRibbonGroup() {
			LibRibbonGroupData tempGroupData = new LibRibbonGroupData("Permisología");
			// While only viewing, the group has no check buttons, only expand and collapse.
			if (Action != eAccionSR.Consultar) {
				tempGroupData.ControlDataCollection.Add(CreateCheckAllRibbonButton());
				tempGroupData.ControlDataCollection.Add(CreateUncheckAllRibbonButton());
			}
			tempGroupData.ControlDataCollection.Add(CreateExpandAllRibbonButton());
			tempGroupData.ControlDataCollection.Add(CreateCollapseAllRibbonButton());
			return tempGroupData;
		}

		private LibRibbonButtonData CreateCheckAllRibbonButton() {
			return new LibRibbonButtonData() {
				Label = "Marcar Todo",
				Command = CheckAllCommand,
                LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/check.png", UriKind.Relative),
				ToolTipDescription = "Marcar todos los permisos",
				ToolTipTitle = "Marcar Todo"
			};
		}

		private LibRibbonButtonData CreateUncheckAllRibbonButton() {
			return new LibRibbonButtonData() {
				Label = "Desmarcar Todo",
				Command = UncheckAllCommand,
                LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/uncheck.png", UriKind.Relative),
				ToolTipDescription = "Desmarcar todos los permisos",
				ToolTipTitle = "Desmarcar Todo"
			};
		}

		private LibRibbonControlData CreateExpandAllRibbonButton() {
			return new LibRibbonButtonData() {
                Label = "Expandir Todo",
                Command = ExpandAllCommand,
                LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/expandtree.png", UriKind.Relative),
                ToolTipDescription = "Expandir todos los permisos",
                ToolTipTitle = "Expandir Todo"
			};
		}

		private LibRibbonControlData CreateCollapseAllRibbonButton() {
			return new LibRibbonButtonData() {
                Label = "Colapsar Todo",
                Command = CollapseAllCommand,
                LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/collapsetree.png", UriKind.Relative),
                ToolTipDescription = "Colapsar todos los permisos",
                ToolTipTitle = "Colapsar Todo"
			};
		}

		private bool CanExecuteCheckOrUncheckAllCommand() {
			// Check and uncheck are allowed only for insert, modify and copy; expand and collapse
			// also allow Consultar.
			return Action == eAccionSR.Insertar || Action == eAccionSR.ModificarRegistro || Action == eAccionSR.Copiar;
		}

		private bool CanExecuteExpandOrCollapseAllCommand() {
			return Action == eAccionSR.Insertar || Action == eAccionSR.ModificarRegistro || Action == eAccionSR.Copiar || Action == eAccionSR.Consultar;
		}

		private void ExecuteCheckAllCommand() {
			try {
				CheckOrUncheckTodo(true);
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				// Errors are shown without a module name, unlike the detail handlers.
				LibMessages.RaiseError.ShowError(ex);
			}
		}

		private void ExecuteUncheckAllCommand() {
			try {
				CheckOrUncheckTodo(false);
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				LibMessages.RaiseError.ShowError(ex);
			}
		}

		private void ExecuteExpandAllCommand() {
			try {
				RaiseExpandAllEvent();
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				LibMessages.RaiseError.ShowError(ex);
			}
		}

		private void ExecuteCollapseAllCommand() {
			try {
				RaiseCollapseAllEvent();
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				LibMessages.RaiseError.ShowError(ex);
			}
		}

		/// <summary>
		/// Example: given rows "A" with HasAccess false and "Usa Cálculo Manual" with HasAccess
		/// false, passing true sets A to true and leaves the excluded row false; passing false
		/// clears A the same way.
		/// </summary>
		private void CheckOrUncheckTodo(bool valNewValue) {
			foreach (GUserSecurityViewModel itemModel in DetailGUserSecurity.Items) {
                if (!ListOfItemsToExclude.Contains(itemModel.ProjectAction)) {
                    itemModel.HasAccess = valNewValue;
                }
			}
		}

		/// <summary>
		/// Raised by the expand-all command; with no subscriber, nothing happens.
		/// </summary>
		public event EventHandler ExpandAllEvent;

		private void RaiseExpandAllEvent() {
			// The delegate is copied to a local first, so an unsubscribe between the null check
			// and the call cannot lead to invoking null.
			EventHandler handler = ExpandAllEvent;
			if (handler != null) {
				handler(this, EventArgs.Empty);
			}
		}

		public event EventHandler CollapseAllEvent;

		private void RaiseCollapseAllEvent() {
			EventHandler handler = CollapseAllEvent;
			if (handler != null) {
				handler(this, EventArgs.Empty);
			}
		}
		protected override bool CreateRecord() {
			 
			// A copy takes its own save path; every other action goes through the password prompt
			// and the normal insert.
			if (Action == eAccionSR.Copiar) {
				return InsertCopy();
			} else {
				return InsertRecord();
			}
		}

		private bool InsertRecord() {
			// The prompt gets the model being saved and shows the login; ShowDialog blocks until
			// it closes.
			GUserNewPwdViewModel myViewModel = new GUserNewPwdViewModel(Model, eAccionSR.Insertar);
			myViewModel.InitializeViewModel(eAccionSR.Insertar);
			myViewModel.UserName = Model.UserName;
			myViewModel.Title = "Solicitud de Password";
			LibFrmGUserRequestPwd frmGUser = new LibFrmGUserRequestPwd(myViewModel, eAccionSR.Insertar);
			frmGUser.ShowDialog();
			// A cancelled prompt or an empty password gives false, and nothing is saved.
			if (LibString.Len(myViewModel.NuevoPassword, true) > 0) {
				Model.UserPassword = myViewModel.NuevoPassword;
				return base.CreateRecord();
			} else {
				return false;
			}
		}

        private bool InsertCopy() {
			// Same prompt as InsertRecord; only the save call differs.
			GUserNewPwdViewModel myViewModel = new GUserNewPwdViewModel(Model, eAccionSR.Insertar);
			myViewModel.InitializeViewModel(eAccionSR.Insertar);
			myViewModel.UserName = Model.UserName;
			myViewModel.Title = "Solicitud de Password";
            LibFrmGUserRequestPwd frmGUser = new LibFrmGUserRequestPwd(myViewModel, eAccionSR.Insertar);
            frmGUser.ShowDialog();
            if (LibString.Len(myViewModel.NuevoPassword, true) > 0) {
                Model.UserPassword = myViewModel.NuevoPassword;
                // The business component takes a list, so the single model is wrapped in a
                // one-item list and saved with the Copiar action, and that result's Success is
                // returned.
                IList<GUser> tempUser = new List<TelneVan.Aos.Ccl.Usal.GUser>();
                tempUser.Add(Model);
                return this.BusinessComponent.DoAction(tempUser, eAccionSR.Copiar).Success;
			} else {
				return false;
			}
		}

		public override void InitializeViewModel(eAccionSR valAction) {
			base.InitializeViewModel(valAction);
			// For a copy, the identity, password, last-used company and list are cleared, the
			// timestamp is reset to 0, the status is set to Activo and the supervisor flag to
			// false. DetailGUserSecurity is not touched here, so the permission rows stay with the
			// copy.
			if (valAction == eAccionSR.Copiar) {
				Model.UserName = "";
				Model.FirstAndLastName = "";
                Model.UserPassword = "";
				Model.Cargo = "";
				Model.EMail = "";
				Model.StatusAsEnum = eStatusUsuario.Activo;
				Model.IsSuperviserAsBool = false;
				Model.NameLastUsedCompany = "";
	   			Model.LastUsedMFCList = "";
				Model.fldTimeStamp = 0;
			}
		}

		protected override void ExecuteSpecialAction(eAccionSR valAction) {
			if (valAction == eAccionSR.Copiar){
				// The copy is saved through this class's CreateRecord, which asks its password first.
				// The same result sets the dialog result and whether the screen closes.
				bool res = CreateRecord();
				this.DialogResult = res;
				this.CloseOnActionComplete = res;
			} else {
				base.ExecuteSpecialAction(valAction);
			}
		}

		public override void InitializeViewModel(eAccionSR valAction, string valCustomAction) {
			base.InitializeViewModel(valAction, valCustomAction);
			// The tree starts collapsed for every action except insert, view and copy; only
			// handlers already subscribed at this point receive the event.
			if ((Action != eAccionSR.Insertar) && (Action != eAccionSR.Consultar) && (Action != eAccionSR.Copiar)) {
                RaiseCollapseAllEvent();
            }
		}

		protected override void ExecuteProcessAfterAction() {
			try {
				// After a copy or a modification of the user who is logged in, a notice says that
				// the changes take effect at the next login.
				if ((Action == eAccionSR.Copiar || Action == eAccionSR.ModificarRegistro) && GUserLogin.IsCurrentUser(UserName)) {
                    LibMessages.MessageBox.Information(this, "Los cambios surtirán efecto la próxima vez que Inicie Sesión en el Sistema.", "Atención");
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				LibMessages.RaiseError.ShowError(ex);
			}
		}

        private ValidationResult UserNameValidating() {
            ValidationResult objResult = ValidationResult.Success;
            // The reserved login is rejected only during insert, compared case-insensitively under
            // the current culture; copies and modifications are not checked here.
            if (this.Action == eAccionSR.Insertar && this.UserName.Equals("SENIAT", StringComparison.CurrentCultureIgnoreCase)) {
                objResult = new ValidationResult("El valor introducido para Nombre (Login) es inválido.");
            }
            return objResult;
        }
		#endregion //Metodos
	} //End of class GUserViewModel

} //End of namespace TelneVan.Aos.Uil.Usal.ViewModel
