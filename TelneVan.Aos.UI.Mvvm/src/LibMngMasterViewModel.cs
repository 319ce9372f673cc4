/*
 * Master-list manager that ties the manager base to a searchable business component obtained
 * lazily from GetBusinessComponent. Update and delete first ask that component, through
 * CanBeChoosen with the current row's model and the action, whether the row may be acted on, and
 * only then run the base command. With no current row in a non-empty list, the user is warned to
 * pick one. Module data requests are forwarded to the same component.
 */
using System;
using System.Xml;
using TelneVan.Aos.Base;
using System.Collections.Generic;
using System.Text;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Base.Report;

namespace TelneVan.Aos.UI.Mvvm {
	public abstract class LibMngMasterViewModel<TViewModel, TModel> : LibMngViewModelBase<TViewModel, TModel>, ILibNotifyOpenWindow
		where TViewModel : ViewModelBase, ILibInputViewModel {
		private ILibBusinessMasterComponentWithSearch<IList<TModel>, IList<TModel>> _BusinessComponent;
		/// <summary>
		/// Created on first read; assigning null makes the next read call GetBusinessComponent
		/// again.
		/// </summary>
		public ILibBusinessMasterComponentWithSearch<IList<TModel>, IList<TModel>> BusinessComponent {
			get {
				if (_BusinessComponent == null) {
					_BusinessComponent = GetBusinessComponent();
				}
				return _BusinessComponent;
			}
			set {
				_BusinessComponent = value;
			}
		}

		protected abstract ILibBusinessMasterComponentWithSearch<IList<TModel>, IList<TModel>> GetBusinessComponent();
		protected abstract override ILibReportInfo GetDataRetrievesInstance();
		protected abstract override TViewModel CreateNewElement(TModel valModel, eAccionSR valAction);

		public abstract override string ModuleName { get; }

		#region ILibNotifyOpenWindow Members

		/// <summary>
		/// Plain stored value, reachable only through the ILibNotifyOpenWindow interface.
		/// </summary>
		Guid ILibNotifyOpenWindow.Id {
			get;
			set;
		}

		#endregion

		protected abstract override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams);

		#region Constructor
		public LibMngMasterViewModel() {

		}
		#endregion

		#region Data operations
		internal override bool GetDataFromModule(string valModuleName, ref XmlDocument refXmlDocument, StringBuilder valParams) {
			return BusinessComponent.GetDataFromModule(valModuleName, ref refXmlDocument, valParams);
		}
		#endregion
		
		#region Commands
		/// <summary>
		/// The current row's model goes in a one-item list for the business check, so a false
		/// result cancels the delete silently. With no current row and an empty list nothing
		/// happens. Alert exceptions are shown as warnings with their own message, and other errors
		/// as errors.
		/// </summary>
		protected override void ExecuteDeleteCommand() {
			try {
				if (CurrentItem != null) {
					IList<TModel> vModelForDelete = new List<TModel>();
					vModelForDelete.Add((TModel)CurrentItem.GetModel());

					if (BusinessComponent.CanBeChoosen(vModelForDelete, eAccionSR.Eliminar)) {
						base.ExecuteDeleteCommand();
					}
				} else if (Items != null && Items.Count > 0) {
					LibMessages.MessageBox.Warning(this, "Debe seleccionar un elemento de la lista para ejecutar la acción.", Title);
				}
			} catch (AccessViolationException) {
				throw;
			} catch (CyretraAlertException vEx) {
				LibMessages.MessageBox.Warning(this, vEx.Message, ModuleName);
			} catch (Exception vEx) {
				LibMessages.RaiseError.ShowError(vEx, ModuleName);
			}
		}

		/// <summary>
		/// Same gate as delete, checked with the Modificar action before the base update runs.
		/// </summary>
		protected override void ExecuteUpdateCommand() {
			try {
				if (CurrentItem != null) {
					IList<TModel> vModelForUpdate = new List<TModel>();
					vModelForUpdate.Add((TModel)CurrentItem.GetModel());

					if (BusinessComponent.CanBeChoosen(vModelForUpdate, eAccionSR.Modificar)) {
						base.ExecuteUpdateCommand();
					}
				} else if (Items != null && Items.Count > 0) {
					LibMessages.MessageBox.Warning(this, "Debe seleccionar un elemento de la lista para ejecutar la acción.", Title);
				}
			} catch (AccessViolationException) {
				throw;
			} catch (CyretraAlertException vEx) {
				LibMessages.MessageBox.Warning(this, vEx.Message, ModuleName);
			} catch (Exception vEx) {
				LibMessages.RaiseError.ShowError(vEx, ModuleName);
			}
		}
		#endregion
	}
}
