/*
 * Manages an editable, in-memory list of detail row view models, with create, update and delete
 * commands that tag each row with the action taken and edit it either in place or through an
 * external editor dialog. The three commands change Items. Collection changes and per-row
 * PropertyChanged subscriptions feed back into IsDirty and into the OnCreated, OnDeleted and
 * OnUpdated events. Validity and error text are gathered from every row. Only rows passed through
 * SetPropertiesListener, as Add, AddRange and the create command do, report their later edits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Validation;

namespace TelneVan.Aos.UI.Mvvm {
	/// <summary>
	/// TViewModel is the row view model and TModel is the model type that CreateNewElement wraps;
	/// the class also serves as the IDetailErrorInfo of the detail list.
	/// </summary>
	public abstract class LibMngDetailViewModelBase<TViewModel, TModel> : ViewModelBase, IDetailErrorInfo
		where TViewModel : ViewModelBase, ILibInputDetailViewModel {

		/// <summary>
		/// These names are passed to RaisePropertyChanged, so each must match its property's name
		/// exactly for bindings to refresh.
		/// </summary>
		public const string SelectedItemPropertyName = "SelectedItem";
		public const string CanCreatePropertyName = "CanCreate";
		public const string CanUpdatePropertyName = "CanUpdate";
		public const string CanDeletePropertyName = "CanDelete";
		public const string UseExternalEditorPropertyName = "UseExternalEditor";
		public const string IsEditingPropertyName = "IsEditing";
		public const string TitlePropertyName = "Title";
		public const string IsDirtyPropertyName = "IsDirty";
		public const string ItemsPropertyName = "Items";

		public abstract string ModuleName { get; }

		#region Propiedades de Control
		private bool _UseExternalEditor;
		private bool _IsEditing;
		private string _Title;
		private bool _IsDirty;

		/// <summary>
		/// Called with default(TModel) by the create command and with a cloned model by the
		/// external-editor update, so implementations must accept a default model.
		/// </summary>
		protected abstract TViewModel CreateNewElement(TModel valModel);

		private TViewModel _SelectedItem;
		/// <summary>
		/// Both update and delete need a selection, so a change here re-queries their CanExecute
		/// and then raises OnSelectedItemChanged; assigning the same instance does nothing. The
		/// setter uses the commands, so it must not run before InitializeCommands.
		/// </summary>
		public TViewModel SelectedItem {
			get { return _SelectedItem; }
			set {
				if (_SelectedItem != value) {
					_SelectedItem = value;
					RaisePropertyChanged(SelectedItemPropertyName);
					UpdateCommand.RaiseCanExecuteChanged();
					DeleteCommand.RaiseCanExecuteChanged();
					RaiseSelectedItemChanged();
				}
			}
		}

		/// <summary>
		/// The CanCreate, CanUpdate and CanDelete flags start true; changing them raises only
		/// PropertyChanged, and the commands read the new value on their next CanExecute
		/// evaluation.
		/// </summary>
		private bool _CanCreate = true;
		public bool CanCreate {
			get { return _CanCreate; }
			set {
				if (_CanCreate != value) {
					_CanCreate = value;
					RaisePropertyChanged(CanCreatePropertyName);
				}
			}
		}

		private bool _CanUpdate = true;
		public bool CanUpdate {
			get { return _CanUpdate; }
			set {
				if (_CanUpdate != value) {
					_CanUpdate = value;
					RaisePropertyChanged(CanUpdatePropertyName);
				}
			}
		}

		private bool _CanDelete = true;
		public bool CanDelete {
			get { return _CanDelete; }
			set {
				if (_CanDelete != value) {
					_CanDelete = value;
					RaisePropertyChanged(CanDeletePropertyName);
				}
			}
		}

		/// <summary>
		/// Overwritten from the command parameter by AssertUseExternalEditor at the start of every
		/// command, so it reflects the last command run.
		/// </summary>
		public bool UseExternalEditor {
			get { return _UseExternalEditor; }
			set {
				if (_UseExternalEditor != value) {
					_UseExternalEditor = value;
					RaisePropertyChanged(UseExternalEditorPropertyName);
				}
			}
		}

		/// <summary>
		/// Each command sets this to true; this class never sets it back to false.
		/// </summary>
		public bool IsEditing {
			get { return _IsEditing; }
			set {
				if (_IsEditing != value) {
					_IsEditing = value;
					RaisePropertyChanged(IsEditingPropertyName);
				}
			}
		}

		public string Title {
			get { return _Title; }
			set {
				if (_Title != value) {
					_Title = value;
					RaisePropertyChanged(TitlePropertyName);
				}
			}
		}

		/// <summary>
		/// This class only ever sets it to true: on replacing Items (including in the constructor,
		/// so a new instance starts dirty), on removing a row and on any property change of a
		/// listened row.
		/// </summary>
		public bool IsDirty {
			get { return _IsDirty; }
			set {
				if (_IsDirty != value) {
					_IsDirty = value;
					RaisePropertyChanged(IsDirtyPropertyName);
				}
			}
		}

		/// <summary>
		/// Computed on each read: false when Items is null or empty.
		/// </summary>
		public bool HasItems {
			get { return Items != null && Items.Count > 0; }
		}

		/// <summary>
		/// True only when every row is valid, and true for an empty list. With rows valid, invalid,
		/// valid the result is false, and the &amp;&amp; stops reading IsValid after the second
		/// row.
		/// </summary>
		public override bool IsValid {
			get {
				bool vResult = true;
				foreach (var item in Items) {
					vResult = vResult && item.IsValid;
				}
				return vResult;
			}
		}

		/// <summary>
		/// Joins the non-blank row errors with newlines: rows with errors "A", "" and "B" give "A"
		/// newline "B"; an empty string when no row has an error.
		/// </summary>
		public override string Error {
			get {
				var vErrors = Items.Where(i => !string.IsNullOrWhiteSpace(i.Error)).Select(i => i.Error).ToList();

				return string.Join(Environment.NewLine, vErrors);
			}
		}

		/// <summary>
		/// Built once in the constructor from TViewModel's type; the RemoveColumn methods trim it
		/// afterwards.
		/// </summary>
		public ObservableCollection<LibGridColumModel> VisibleColumns {
			get;
			private set;
		}
		#endregion

		#region Items

		private ObservableCollection<TViewModel> _Items;

		/// <summary>
		/// The setter does not move the CollectionChanged subscription, so whoever assigns a new
		/// collection (the constructor, AddRange) must subscribe OnItemsCollectionChanged
		/// afterwards.
		/// </summary>
		public ObservableCollection<TViewModel> Items {
			get { return _Items; }
			set {
				if (_Items != value) {
					_Items = value;
					IsDirty = true;
					RaisePropertyChanged(ItemsPropertyName);
				}
			}
		}
		#endregion

		#region Eventos

		/// <summary>
		/// OnCreated fires for Add changes to Items and OnDeleted for Remove changes. OnUpdated
		/// fires for any property change of a listened row, and OnSelectedItemChanged on each
		/// selection change.
		/// </summary>
		public event System.EventHandler<SearchCollectionChangedEventArgs<TViewModel>> OnCreated;
		public event System.EventHandler<SearchCollectionChangedEventArgs<TViewModel>> OnDeleted;
		public event System.EventHandler<SearchCollectionChangedEventArgs<TViewModel>> OnUpdated;
		public event System.EventHandler<SearchCollectionChangedEventArgs<TViewModel>> OnSelectedItemChanged;
		#endregion

		#region Constructors


		/// <summary>
		/// Order matters: Items and its handler exist before InitializeCommands, which is virtual
		/// and so runs derived overrides before the derived constructor body.
		/// </summary>
		public LibMngDetailViewModelBase() {
			Items = new ObservableCollection<TViewModel>();
			Items.CollectionChanged += OnItemsCollectionChanged;
			InitializeCommands();
			VisibleColumns = LibGridColumModel.GetGridColumsFromType(typeof(TViewModel));
		}
		#endregion

		#region Comandos

		public RelayCommand<string> CreateCommand { get; private set; }
		public RelayCommand<string> UpdateCommand { get; private set; }
		public RelayCommand<string> DeleteCommand { get; private set; }

		/// <summary>
		/// Each command takes a string parameter that is parsed as the external-editor flag, not as
		/// data.
		/// </summary>
		protected virtual void InitializeCommands() {
			CreateCommand = new RelayCommand<string>(ExecuteCreateCommand, CanExecuteCreateCommand);
			UpdateCommand = new RelayCommand<string>(ExecuteUpdateCommand, CanExecuteUpdateCommand);
			DeleteCommand = new RelayCommand<string>(ExecuteDeleteCommand, CanExecuteDeleteCommand);
		}

		/// <summary>
		/// The parameter is ignored here; only the flags and the selection decide.
		/// </summary>
		protected virtual bool CanExecuteCreateCommand(string valUseExternalEditorStr) {
			return CanCreate;
		}

		protected virtual bool CanExecuteUpdateCommand(string valUseExternalEditorStr) {
			return CanUpdate && SelectedItem != null;
		}

		protected virtual bool CanExecuteDeleteCommand(string valUseExternalEditorStr) {
			return CanDelete && SelectedItem != null;
		}

		/// <summary>
		/// The new row is built from a default model, gets the dirty/update listener and is tagged
		/// Insertar. With the external editor, the row joins Items and becomes selected only if the
		/// dialog returns true, and a cancelled row is dropped. Otherwise it is added and selected
		/// at once. Adding raises OnCreated through the collection handler.
		/// </summary>
		protected virtual void ExecuteCreateCommand(string valUseExternalEditorStr) {
			try {
				IsEditing = true;
				AssertUseExternalEditor(valUseExternalEditorStr);

				var vItem = CreateNewElement(default(TModel));
				SetPropertiesListener(vItem);
				((ILibInputViewModel)vItem).Action = eAccionSR.Insertar;

				if (UseExternalEditor) {
					if (ShowEditor(vItem)) {
						Items.Add(vItem);
						SelectedItem = vItem;
					}
				} else {
					Items.Add(vItem);
					SelectedItem = vItem;
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception vEx) {
				// Any error other than AccessViolationException is shown under ModuleName and
				// swallowed, so callers never see it.
				LibMessages.RaiseError.ShowError(vEx, ModuleName);
			}
		}

		/// <summary>
		/// In-place mode only tags the selected row Modificar and leaves the editing to the grid.
		/// External mode edits a copy: the selected row's model is cloned, wrapped in a new row
		/// tagged Modificar and shown. On accept, its properties are copied back, so a cancel
		/// leaves the original row untouched.
		/// </summary>
		protected virtual void ExecuteUpdateCommand(string valUseExternalEditorStr) {
			try {
				IsEditing = true;
				AssertUseExternalEditor(valUseExternalEditorStr);

				var vItem = SelectedItem;
				if (UseExternalEditor) {
					ICloneable vClone = ((ILibInputViewModel)vItem).GetModel() as ICloneable;
					// Requires a model that implements ICloneable; otherwise vClone is null, and
					// the resulting exception is caught and shown below.
					var vModel = (TModel)vClone.Clone();

					var vItemClone = CreateNewElement(vModel);

					((ILibInputViewModel)vItemClone).Action = eAccionSR.Modificar;
					// Calls LibMessages directly rather than the virtual ShowEditor overloads, so
					// overrides of those do not affect updates.
					if (LibMessages.EditViewModel.ShowEditor(vItemClone)) {
						// Copying goes through the target's setters, so a listened row raises
						// OnUpdated and marks the list dirty for each setter that raises
						// PropertyChanged.
						AcceptChanges(vItemClone, vItem);
					}
				} else {
					((ILibInputViewModel)vItem).Action = eAccionSR.Modificar;
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception vEx) {
				LibMessages.RaiseError.ShowError(vEx, ModuleName);
			}
		}

		/// <summary>
		/// The index is read before removal so that the selection moves to the row that takes its
		/// place. For rows a, b, c: deleting b (index 1) selects c; deleting c (index 2) is out of
		/// range afterwards, so b, the last row, is selected; deleting the only row selects null.
		/// </summary>
		protected virtual void ExecuteDeleteCommand(string valUseExternalEditorStr) {
			try {
				IsEditing = true;
				AssertUseExternalEditor(valUseExternalEditorStr);
				var vItem = SelectedItem;
				var vIndex = Items.IndexOf(SelectedItem);
				((ILibInputViewModel)vItem).Action = eAccionSR.Eliminar;
				Items.Remove(vItem);
				SelectedItem = GetItemAtIndex(vIndex);
			} catch (AccessViolationException) {
				throw;
			} catch (Exception vEx) {
				LibMessages.RaiseError.ShowError(vEx, ModuleName);
			}
		}
		#endregion

		#region Event raisers
		/// <summary>
		/// Each raiser is virtual and sends the affected row, which may be null or default.
		/// </summary>
		protected virtual void RaiseOnCreatedEvent(TViewModel valViewModel) {
			if (OnCreated != null) {
				OnCreated(this, new SearchCollectionChangedEventArgs<TViewModel>(valViewModel));
			}
		}

		protected virtual void RaiseOnDeletedEvent(TViewModel valViewModel) {
			if (OnDeleted != null) {
				OnDeleted(this, new SearchCollectionChangedEventArgs<TViewModel>(valViewModel));
			}
		}

		protected virtual void RaiseOnUpdatedEvent(TViewModel valViewModel) {
			if (OnUpdated != null) {
				OnUpdated(this, new SearchCollectionChangedEventArgs<TViewModel>(valViewModel));
			}
		}

		protected virtual void RaiseSelectedItemChanged() {
			if (OnSelectedItemChanged != null) {
				OnSelectedItemChanged(this, new SearchCollectionChangedEventArgs<TViewModel>(SelectedItem));
			}
		}
		#endregion

		#region Utils
		/// <summary>
		/// Copies every public instance property that has both a getter and a setter, taken from
		/// the source's runtime type, onto the target. Both rows should share that runtime type. If
		/// a property fails, copying stops there and leaves the earlier properties already copied,
		/// and the error is shown.
		/// </summary>
		protected static void AcceptChanges(TViewModel valSource, TViewModel valTarget) {
			try {
				PropertyInfo[] vProperties = valSource.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
					.Where(p => p.CanRead && p.CanWrite).ToArray();
				if (vProperties != null && vProperties.Length > 0) {
					foreach (PropertyInfo p in vProperties) {
						object vValue = p.GetValue(valSource, null);
						p.SetValue(valTarget, vValue, null);
					}
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception vEx) {
				LibMessages.RaiseError.ShowError(vEx, "Error");
			}
		}

		/// <summary>
		/// Every call adds another handler that is never removed, so listening to the same row
		/// twice raises OnUpdated twice for each change.
		/// </summary>
		protected void SetPropertiesListener(TViewModel valViewModel) {
			// A null row passes this cast and is skipped by the check, which covers nulls inside a
			// list given to AddRange.
			var vItemNotifi = (System.ComponentModel.INotifyPropertyChanged)valViewModel;
			if (vItemNotifi != null) {
				vItemNotifi.PropertyChanged += (s, e) => {
						IsDirty = true;
						RaiseOnUpdatedEvent((TViewModel)s);
				};
			}
		}

		/// <summary>
		/// "true" in any letter case gives true. Null, empty strings, "false" and unparsable text
		/// such as "yes" give false, since TryParse leaves false on failure.
		/// </summary>
		void AssertUseExternalEditor(string valUseExternalEditorStr) {
			var vUseExternalEditor = false;
			if (!LibString.IsNullOrEmpty(valUseExternalEditorStr, true)) {
				bool.TryParse(valUseExternalEditorStr, out vUseExternalEditor);
			}

			UseExternalEditor = vUseExternalEditor;
		}

		/// <summary>
		/// Only Add and Remove are handled: Replace, Move and Reset raise nothing, and only the
		/// first item of a change is reported. A removal marks the list dirty here, while an
		/// addition does not.
		/// </summary>
		private void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add) {
				TViewModel vNewItem = default(TViewModel);
				if (e.NewItems != null && e.NewItems.Count > 0) {
					vNewItem = (TViewModel)e.NewItems[0];
				}
				RaiseOnCreatedEvent(vNewItem);
			} else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove) {
				TViewModel vOldItem = default(TViewModel);
				if (e.OldItems != null && e.OldItems.Count > 0) {
					vOldItem = (TViewModel)e.OldItems[0];
				}
				IsDirty = true;
				RaiseOnDeletedEvent(vOldItem);
			}
		}
		#endregion

		#region Items metodos
		/// <summary>
		/// A null row is ignored. The row is added first (raising OnCreated) and only then gets its
		/// listener.
		/// </summary>
		public void Add(TViewModel valViewModel) {
			if (valViewModel == null) { return; }
			Items.Add(valViewModel);
			SetPropertiesListener(valViewModel);
		}

		/// <summary>
		/// Replaces the whole collection instead of appending, so no OnCreated fires; the Items
		/// setter marks the list dirty. An empty list still replaces Items with an empty
		/// collection, and a null list changes nothing.
		/// </summary>
		public void AddRange(List<TViewModel> valItems) {
			if (valItems == null) { return; }

			valItems.ForEach(vViewModel => { SetPropertiesListener(vViewModel); });

			Items = new ObservableCollection<TViewModel>(valItems);
			Items.CollectionChanged += OnItemsCollectionChanged;
		}

		/// <summary>
		/// Used by the create command; passes false for both flags.
		/// </summary>
		protected virtual bool ShowEditor(TViewModel valViewModel) {
			return ShowEditor(valViewModel, false, false);
		}

		protected virtual bool ShowEditor(TViewModel valViewModel, bool valShowInputAsModal) {
			return ShowEditor(valViewModel, valShowInputAsModal, false);
		}

		protected virtual bool ShowEditor(TViewModel valViewModel, bool valShowInputAsModal, bool valWindowsCanResize) {
			return LibMessages.EditViewModel.ShowEditor(valViewModel, valShowInputAsModal, valWindowsCanResize);
		}

		/// <summary>
		/// Returns the row at the index when it is in range, otherwise the last row, and default
		/// when the list is empty. An index of -1 (selection not found) therefore also yields the
		/// last row.
		/// </summary>
		TViewModel GetItemAtIndex(int valIndex) {
			if (Items == null || Items.Count == 0) {
				return default(TViewModel);
			}

			TViewModel vElementInIndex = default(TViewModel);

			if (valIndex > -1 && valIndex < Items.Count) {
				vElementInIndex = Items[valIndex];
			} else if (Items.Count > 0) {
				vElementInIndex = Items.LastOrDefault();
			}

			return vElementInIndex;
		}

		/// <summary>
		/// Removes the column only when the index lies within 0..Count-1; a successful removal
		/// raises a change for VisibleColumns.
		/// </summary>
		protected bool RemoveColumnByIndex(int valIndex) {
			bool vDeleted = false;

			if (VisibleColumns != null && VisibleColumns.Count > 0 && VisibleColumns.Count > valIndex && valIndex > -1) {
				vDeleted = VisibleColumns.Remove(VisibleColumns[valIndex]);
				if (vDeleted) {
					RaisePropertyChanged(() => VisibleColumns);
				}
			}

			return vDeleted;
		}

		/// <summary>
		/// Removes the first column whose DisplayMemberPath matches. With no match, Remove(null)
		/// returns false and nothing is raised. The DbMemberPath and Header variants below work the
		/// same way.
		/// </summary>
		protected bool RemoveColumnByDisplayMemberPath(string valDisplayMemberPath) {
			bool vDeleted = false;

			if (VisibleColumns != null && VisibleColumns.Count > 0) {
				vDeleted =
					VisibleColumns.Remove(VisibleColumns
						.Where(c => c.DisplayMemberPath == valDisplayMemberPath)
						.FirstOrDefault());

				if (vDeleted) {
					RaisePropertyChanged(() => VisibleColumns);
				}
			}

			return vDeleted;
		}

		protected bool RemoveColumnByDbMemberPath(string valDbMemberPath) {
			bool vDeleted = false;

			if (VisibleColumns != null && VisibleColumns.Count > 0) {
				vDeleted =
					VisibleColumns.Remove(VisibleColumns
						.Where(c => c.DbMemberPath == valDbMemberPath)
						.FirstOrDefault());

				if (vDeleted) {
					RaisePropertyChanged(() => VisibleColumns);
				}
			}

			return vDeleted;
		}

		protected bool RemoveColumnByHeader(string valHeader) {
			bool vDeleted = false;

			if (VisibleColumns != null && VisibleColumns.Count > 0) {
				vDeleted =
					VisibleColumns.Remove(VisibleColumns
						.Where(c => c.Header == valHeader)
						.FirstOrDefault());

				if (vDeleted) {
					RaisePropertyChanged(() => VisibleColumns);
				}
			}

			return vDeleted;
		}
		#endregion
	}


	/// <summary>
	/// Carries the row affected by a create, delete, update or selection change, which may be null
	/// or default.
	/// </summary>
	public class SearchCollectionChangedEventArgs<TViewModel> : EventArgs {
		public TViewModel ViewModel { get; private set; }

		public SearchCollectionChangedEventArgs(TViewModel initViewModel) {
			ViewModel = initViewModel;
		}
	}

}
