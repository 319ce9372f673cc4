/*
 * Edits one Diagnostic record for the diagnostics screen. Each editable field wraps the model's
 * value, marks the record dirty and raises a change notification only when the value really
 * changes. The current record is reloaded by ID through a "DiagnosticGET" call on
 * LibDiagnosticNav. The audit history is a child DiagnosticAuditMngViewModel built in the
 * constructor. Its create, update and delete events write back into Model.DetailDiagnosticAudit
 * and the dirty flag. Its selection events refresh whether the update and delete commands can run.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Brl;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.UI.Mvvm;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using TelneVan.Aos.Dal;
using System.ComponentModel.DataAnnotations;
using System.Collections;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.UI.Mvvm.Validation;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
	public class DiagnosticViewModel : LibInputMasterViewModel<Diagnostic>
	{
		/// <summary>
		/// These names are passed to RaisePropertyChanged and must match the property names
		/// exactly, or bound controls will not refresh.
		/// </summary>
		public const string TypeDiagnosticPropertyName = "TypeDiagnostic";
		public const string CodePropertyName = "Code";
		public const string ExecutionStatusPropertyName = "ExecutionStatus";
		public const string DescriptionPropertyName = "Description";
		public const string DateAndTimeLastRunPropertyName = "DateAndTimeLastRun";
		public const string SeccionDiagnosticAuditPropertyName = "SeccionDiagnosticAudit";
		public const string NombreOperadorPropertyName = "NombreOperador";
		public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";

		#region LibInputViewModelBase Overrides

		public override string ModuleName
		{
			get { return "Diagnóstico"; }
		}

		#endregion

		#region Constructors
		/// <summary>
		/// Starts a blank Diagnostic in insert mode.
		/// </summary>
		public DiagnosticViewModel()
			: this(new Diagnostic(), eAccionSR.Insertar)
		{
		}

		public DiagnosticViewModel(Diagnostic initModel, eAccionSR initAction)
			: base(initModel, initAction)
		{
			DefaultFocusedPropertyName = TypeDiagnosticPropertyName;
			// InitializeDetails must run in the constructor because the audit command getters
			// below dereference DetailDiagnosticAudit without a null check.
			InitializeDetails();
		}
		#endregion //Constructors

		#region Properties

		/// <summary>
		/// ID and the four string properties after Description write straight to the model without
		/// setting IsDirty or raising a notification, so edits through them neither enable saving
		/// nor refresh bindings.
		/// </summary>
		public string ID
		{
			get { return Model.ID; }
			set
			{
				if ( Model.ID != value )
				{
					Model.ID = value;
				}
			}
		}

		public eDiagnosticType TypeDiagnostic
		{
			get { return Model.TypeDiagnosticAsEnum; }
			set
			{
				if ( Model.TypeDiagnosticAsEnum != value )
				{
					Model.TypeDiagnosticAsEnum = value;
					IsDirty = true;
					RaisePropertyChanged( TypeDiagnosticPropertyName );
				}
			}
		}

		#region eDiagnosticType
		/// <summary>
		/// Lists every eDiagnosticType value from LibEnumHelper so the view can offer them as
		/// choices; ArrayDiagnosticStatus below does the same for eDiagnosticStatus.
		/// </summary>
		public eDiagnosticType[] ArrayDiagnosticType
		{
			get { return LibEnumHelper<eDiagnosticType>.GetValuesInArray(); }
		}
		#endregion //eDiagnosticType

		[LibGridColum("Código", MaxLength = 50)]
		public string Code
		{
			get { return Model.Code; }
			set
			{
				if ( Model.Code != value )
				{
					Model.Code = value;
					IsDirty = true;
					RaisePropertyChanged( CodePropertyName );
				}
			}
		}

		/// <summary>
		/// Shown as a combo box column, while printing reads the ExecutionStatusStr member instead
		/// of the enum.
		/// </summary>
		[LibGridColum( "Estado de ejecución",
			eGridColumType.ComboBox,
			PrintingMemberPath = "ExecutionStatusStr",
			Width = 200
		)]
		public eDiagnosticStatus ExecutionStatus
		{
			get { return Model.ExecutionStatusAsEnum; }
			set
			{
				if ( Model.ExecutionStatusAsEnum != value )
				{
					Model.ExecutionStatusAsEnum = value;
					IsDirty = true;
					RaisePropertyChanged( ExecutionStatusPropertyName );
				}
			}
		}

		#region eExecutionStatus
		public eDiagnosticStatus[] ArrayDiagnosticStatus
		{
			get { return LibEnumHelper<eDiagnosticStatus>.GetValuesInArray(); }
		}
		#endregion //eExecutionStatus

		[LibGridColum("Descripción", Width = 300)]
		public string Description
		{
			get { return Model.Description; }
			set
			{
				if ( Model.Description != value )
				{
					Model.Description = value;
					IsDirty = true;
					RaisePropertyChanged( DescriptionPropertyName );
				}
			}
		}

		/// <summary>
		/// The attribute names the validating method by string, so renaming
		/// DateAndTimeLastRunValidating breaks the link.
		/// </summary>
		[LibCustomValidation("DateAndTimeLastRunValidating")]
		public DateTime DateAndTimeLastRun
		{
			get { return Model.DateAndTimeLastRun; }
			set
			{
				if ( Model.DateAndTimeLastRun != value )
				{
					Model.DateAndTimeLastRun = value;
					IsDirty = true;
					RaisePropertyChanged( DateAndTimeLastRunPropertyName );
				}
			}
		}

		public string Configuration
		{
			get { return Model.Configuration; }
			set
			{
				if ( Model.Configuration != value )
				{
					Model.Configuration = value;
				}
			}
		}

		public string ActionToExecute
		{
			get { return Model.ActionToExecute; }
			set
			{
				if ( Model.ActionToExecute != value )
				{
					Model.ActionToExecute = value;
				}
			}
		}

		public string Condition
		{
			get { return Model.Condition; }
			set
			{
				if ( Model.Condition != value )
				{
					Model.Condition = value;
				}
			}
		}

		public string AnyDefinition
		{
			get { return Model.AnyDefinition; }
			set
			{
				if ( Model.AnyDefinition != value )
				{
					Model.AnyDefinition = value;
				}
			}
		}

		#endregion //Properties

		#region Properties

		#region NombreOperador
		/// <summary>
		/// Unlike ID or Configuration, these two fields set IsDirty and notify like the user-edited
		/// fields.
		/// </summary>
		public string NombreOperador
		{
			get { return Model.NombreOperador; }
			set
			{
				if ( Model.NombreOperador!=value )
				{
					Model.NombreOperador=value;
					IsDirty=true;
					RaisePropertyChanged(NombreOperadorPropertyName);
				}
			}
		}
		#endregion //NombreOperador
		#region FechaUltimaModificacion
		public DateTime FechaUltimaModificacion
		{
			get { return Model.FechaUltimaModificacion; }
			set
			{
				if ( Model.FechaUltimaModificacion!=value )
				{
					Model.FechaUltimaModificacion=value;
					IsDirty=true;
					RaisePropertyChanged(FechaUltimaModificacionPropertyName);
				}
			}
		}
		#endregion //FechaUltimaModificacion
		#endregion

		#region Details
		[LibDetailRequired(ErrorMessage = "Historial es requerido.")]
		public DiagnosticAuditMngViewModel DetailDiagnosticAudit { get; set; }

		/// <summary>
		/// The three audit commands are the child view model's own commands, so they act on the
		/// selected audit row rather than on the Diagnostic.
		/// </summary>
		public RelayCommand<string> CreateDiagnosticAuditCommand
		{
			get { return DetailDiagnosticAudit.CreateCommand; }
		}
		public RelayCommand<string> UpdateDiagnosticAuditCommand
		{
			get { return DetailDiagnosticAudit.UpdateCommand; }
		}
		public RelayCommand<string> DeleteDiagnosticAuditCommand
		{
			get { return DetailDiagnosticAudit.DeleteCommand; }
		}
		#endregion

		#region Overrides
		protected override void InitializeLookAndFeel(Diagnostic valModel)
		{
			base.InitializeLookAndFeel(valModel);
		}

		protected override Diagnostic FindCurrentRecord(Diagnostic valModel)
		{
			// A null record yields null without querying.
			if ( valModel == null )
			{
				return null;
			}
			LibGpParams param = new LibGpParams();
			param.AddInString("ID", valModel.ID, 50);
			// Example: ID "A1" is sent as a 50-character string parameter, and the first
			// Diagnostic returned is used, or null when the result is empty; UseDetail is passed
			// through unchanged.
			return BusinessComponent.GetData(eProcessMessageType.SpName, "DiagnosticGET", param.Get(), UseDetail).FirstOrDefault<Diagnostic>();
		}

		protected override ILibBusinessMasterComponentWithSearch<IList<Diagnostic>, IList<Diagnostic>> GetBusinessComponent()
		{
			return new LibDiagnosticNav();
		}
		#endregion //Overrides

		#region Details
		protected override void InitializeDetails()
		{
			// The child is built from the model's audit list and the current Action, then the four
			// handlers below are subscribed.
			DetailDiagnosticAudit = new DiagnosticAuditMngViewModel(this,Model.DetailDiagnosticAudit, Action);
			DetailDiagnosticAudit.OnCreated += DetailDiagnosticAudit_OnCreated;
			DetailDiagnosticAudit.OnUpdated += DetailDiagnosticAudit_OnUpdated;
			DetailDiagnosticAudit.OnDeleted += DetailDiagnosticAudit_OnDeleted;
			DetailDiagnosticAudit.OnSelectedItemChanged += DetailDiagnosticAudit_OnSelectedItemChanged;
		}

		private void DetailDiagnosticAudit_OnSelectedItemChanged(object sender, SearchCollectionChangedEventArgs<DiagnosticAuditViewModel> e)
		{
			try
			{
				// Re-evaluating CanExecute here is what enables or disables the update and delete
				// buttons when the selected audit row changes.
				UpdateDiagnosticAuditCommand.RaiseCanExecuteChanged();
				DeleteDiagnosticAuditCommand.RaiseCanExecuteChanged();
			}
			catch ( AccessViolationException )
			{
				// AccessViolationException is rethrown unchanged; any other exception is shown to
				// the user under ModuleName and swallowed. The other three handlers follow the
				// same pattern.
				throw;
			}
			catch ( Exception exc )
			{
				LibMessages.RaiseError.ShowError(exc, ModuleName);
			}
		}

		private void DetailDiagnosticAudit_OnDeleted(object sender, SearchCollectionChangedEventArgs<DiagnosticAuditViewModel> e)
		{
			try
			{
				// The record is marked dirty before the removal, so it stays dirty even if Remove
				// throws.
				IsDirty = true;
				// The row is removed by the model object the child view model returns from
				// GetModel.
				Model.DetailDiagnosticAudit.Remove(e.ViewModel.GetModel());
			}
			catch ( AccessViolationException )
			{
				throw;
			}
			catch ( Exception exc )
			{
				LibMessages.RaiseError.ShowError(exc, ModuleName);
			}
		}

		private void DetailDiagnosticAudit_OnUpdated(object sender, SearchCollectionChangedEventArgs<DiagnosticAuditViewModel> e)
		{
			try
			{
				// IsDirty is set when the child's flag is set, and is never turned false here.
				IsDirty = IsDirty || e.ViewModel.IsDirty;
			}
			catch ( AccessViolationException )
			{
				throw;
			}
			catch ( Exception exc )
			{
				LibMessages.RaiseError.ShowError(exc, ModuleName);
			}
		}

		private void DetailDiagnosticAudit_OnCreated(object sender, SearchCollectionChangedEventArgs<DiagnosticAuditViewModel> e)
		{
			try
			{
				// Adding a row appends its model to the list but does not set IsDirty itself.
				Model.DetailDiagnosticAudit.Add(e.ViewModel.GetModel());
			}
			catch ( AccessViolationException )
			{
				throw;
			}
			catch ( Exception exc )
			{
				LibMessages.RaiseError.ShowError(exc, ModuleName);
			}
		}
		#endregion //Details


		#region ValidationMethods
		#region DateAndTimeLastRun
		private ValidationResult DateAndTimeLastRunValidating()
		{
			// It always returns Success, so DateAndTimeLastRun is never rejected.
			ValidationResult result = ValidationResult.Success;
			return result;
		}
		#endregion //DateAndTimeLastRun
		#endregion

		
	}//End of class DiagnosticViewModel
}
