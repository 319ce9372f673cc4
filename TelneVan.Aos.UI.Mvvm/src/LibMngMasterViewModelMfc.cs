/*
 * Master-list manager for data tied to the Mfc value. Each search ANDs the subclass's
 * GetMFCCriteria with the user's or the default criteria. Printing is turned off and the
 * list-print ribbon entry removed. Create, delete, print, read and update run only when
 * IsChoosenMfc returns true. The constructor stores Mfc and AppMemoryInfo before reinitialising
 * the ribbon.
 */
using System;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.UI.Mvvm.Messaging;

namespace TelneVan.Aos.UI.Mvvm {
	public abstract class LibMngMasterViewModelMfc<TViewModel, TModel> : LibMngMasterViewModel<TViewModel, TModel>
		where TViewModel : ViewModelBase, ILibInputViewModel {
		public const string MFCCriteriaPropertyName = "MFCCriteria";

		#region Propiedades

		public LibXmlMFC Mfc { get; set; }
		public LibXmlMemInfo AppMemoryInfo { get; set; }

		private LibSearchCriteria _MFCCriteria;
		public LibSearchCriteria MFCCriteria {
			get { return _MFCCriteria; }
			set {
				if (_MFCCriteria != value) {
					_MFCCriteria = value;
					RaisePropertyChanged(MFCCriteriaPropertyName);
				}
			}
		}
		#endregion

		public abstract override string ModuleName { get; }

		protected abstract LibSearchCriteria GetMFCCriteria();
		protected abstract override ILibBusinessMasterComponentWithSearch<System.Collections.Generic.IList<TModel>, System.Collections.Generic.IList<TModel>> GetBusinessComponent();
		protected abstract override ILibReportInfo GetDataRetrievesInstance();
		protected abstract override TViewModel CreateNewElement(TModel model, eAccionSR valAction);
		protected abstract override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams);

		#region Constructor
		/// <summary>
		/// CanPrint is cleared before the ribbon is rebuilt, and the rebuild removes the list-print
		/// control through the override below.
		/// </summary>
		public LibMngMasterViewModelMfc(LibXmlMemInfo initAppMemoryInfo, LibXmlMFC initMfc) {
			AppMemoryInfo = initAppMemoryInfo;
			Mfc = initMfc;
			CanPrint = false;
			InitializeRibbonInternal();
		}
		#endregion

		#region Filtro

		/// <summary>
		/// The Mfc criteria always come first. In normal mode, DefaultSearchCriteria is used when
		/// SearchCriteria is null, or empty while the defaults are non-empty; otherwise
		/// SearchCriteria is used. For example, empty SearchCriteria with one default entry gives
		/// Mfc AND default. Advanced mode always uses SearchCriteria, even when it is empty.
		/// </summary>
		protected override LibSearchCriteria GetCriteria() {
			LibSearchCriteria vCriteria = new LibSearchCriteria();
			vCriteria.Add(GetMFCCriteria(), eLogicOperatorType.And);
			if (!IsInSearchAdvancedMode) {
				if (SearchCriteria == null || (SearchCriteria.Count == 0 && DefaultSearchCriteria != null && DefaultSearchCriteria.Count > 0)) {
					vCriteria.Add(DefaultSearchCriteria, eLogicOperatorType.And);
				} else {
					vCriteria.Add(SearchCriteria, eLogicOperatorType.And);
				}
			} else {
				vCriteria.Add(SearchCriteria, eLogicOperatorType.And);
			}
			return vCriteria;
		}
		#endregion

		#region Ribbon 
		internal override void InitializeRibbonInternal() {
			base.InitializeRibbonInternal();
			// Removes the list-print control from the "Consultas" group after the base ribbon is
			// built.
			RibbonData.RemoveRibbonControl("Consultas", "Imprimir Lista");
		}
		#endregion

		#region Commands
		/// <summary>
		/// Returns true by default; an override that returns false blocks all five commands below.
		/// </summary>
		protected virtual bool IsChoosenMfc() {
			return true;
		}

		protected override void ExecuteCreateCommand() {
			try {
				if (IsChoosenMfc()) {
					base.ExecuteCreateCommand();
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception vEx) {
				LibMessages.RaiseError.ShowError(vEx, ModuleName);
			}
		}

		/// <summary>
		/// Chains into the master class's delete, so a delete needs both IsChoosenMfc and the
		/// business component's CanBeChoosen to agree.
		/// </summary>
		protected override void ExecuteDeleteCommand() {
			try {
				if (IsChoosenMfc()) {
					base.ExecuteDeleteCommand();
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception vEx) {
				LibMessages.RaiseError.ShowError(vEx, ModuleName);
			}
		}

		protected override void ExecutePrintCommand() {
			try {
				if (IsChoosenMfc()) {
					base.ExecutePrintCommand();
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception vEx) {
				LibMessages.RaiseError.ShowError(vEx, ModuleName);
			}
		}

		protected override void ExecuteReadCommand() {
			try {
				if (IsChoosenMfc()) {
					base.ExecuteReadCommand();
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception vEx) {
				LibMessages.RaiseError.ShowError(vEx, ModuleName);
			}
		}

		/// <summary>
		/// As with delete, an update also passes the master class's CanBeChoosen check after this
		/// gate.
		/// </summary>
		protected override void ExecuteUpdateCommand() {
			try {
				if (IsChoosenMfc()) {
					base.ExecuteUpdateCommand();
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception vEx) {
				LibMessages.RaiseError.ShowError(vEx, ModuleName);
			}
		}
		#endregion
	}
}
