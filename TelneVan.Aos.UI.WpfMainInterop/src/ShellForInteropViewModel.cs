/*
 * Builds the main shell's view model from MEF parts and exposes modules, the selected component,
 * ribbon tabs and status bar values for data binding. After MEF sets the imports,
 * OnImportsSatisfied runs three steps in order. First it reads the admitted component list from
 * the InteropComponents XML. Then it pairs each entry with an imported component by name and
 * groups the pairs into modules. Last it sets the display name and protection info and selects a
 * first component. Selection flows from SelectedModule to the module's selected component, whose
 * ribbon tabs RibbonData keeps in sync. Background worker messages drive the progress bar fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Linq;
using System.Windows.Threading;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Uil;
using TelneVan.Aos.UI.Contracts;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.UI.WpfMainInterop.ViewModel
{
	/// <summary>
	/// NonShared creation means each MEF import of this type gets its own instance, each with its
	/// own module list and message registrations.
	/// </summary>
	[Export(typeof(ShellForInteropViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class ShellForInteropViewModel : ViewModelBase, IPartImportsSatisfiedNotification
	{
		#region Constructors
		/// <summary>
		/// Registers the background worker messages and creates the commands before MEF sets any
		/// import. Module loading waits for OnImportsSatisfied.
		/// </summary>
		public ShellForInteropViewModel()
         : base()
      {
         RegisterMessages();
         InitializeCommands();
      }
      #endregion //Constructors

		#region Dependency properties

		#region SelectedTab
		public const string SelectedTabPropertyName = "SelectedTab";
		private LibRibbonTabData _SelectedTab = null;
		/// <summary>
		/// Setter raises a change notification only when the value differs by reference.
		/// </summary>
		public LibRibbonTabData SelectedTab
		{
			get
			{
				return _SelectedTab;
			}
			set
			{
				if (_SelectedTab != value)
				{
					_SelectedTab = value;
					RaisePropertyChanged(SelectedTabPropertyName);
				}
			}
		}
		#endregion

		#region SelectedComponent
		public const string SelectedComponentPropertyName = "SelectedComponent";
		/// <summary>
		/// Has no field of its own: it reads the selected module's component. Every read calls
		/// InitializeIfNecessary and Reload on that component, so each binding refresh and each
		/// internal use (RibbonData, RaiseCanExecuteChanged, ReloadSelectedComponent) reloads it
		/// again.
		/// </summary>
		public ILibMefUilComponent SelectedComponent
		{
			get
			{
            if (_SelectedModule == null)
            {
               return null;
            }
            ILibMefUilComponent vSelected = _SelectedModule.SelectedComponent;
            if (vSelected != null)
            {
               vSelected.InitializeIfNecessary();
               vSelected.Reload();
            }
            return vSelected;
         }
		}
		#endregion //SelectedComponent

		#region RibbonData
		private LibRibbonData _RibbonData = new LibRibbonData(); //Inizializzato a vuoto per HandlerError
		public const string RibbonDataPropertyName = "RibbonData";
		/// <summary>
		/// Getter syncs the shared tab collection with the selected component's tabs and returns
		/// the same LibRibbonData instance. It adds missing tabs and marks them visible, then
		/// removes tabs the component lacks and marks them hidden. If there is no component or it
		/// has no tabs, the collection is returned unchanged.
		/// </summary>
		public LibRibbonData RibbonData
		{
			get
			{
            ILibMefUilComponent vSelected = SelectedComponent;
            if (vSelected != null && vSelected.RibbonTabData != null && vSelected.RibbonTabData.Count > 0)
            {
					foreach (LibRibbonTabData vItem in vSelected.RibbonTabData)
					{
						vItem.IsVisible = true;
						if (!_RibbonData.TabDataCollection.Contains(vItem))
						{
							_RibbonData.TabDataCollection.Add(vItem);
						}
					}
					// Example: the collection holds [A,B,C] and the component's tabs are [B,D].
					// After the add pass it holds [A,B,C,D]. This pass removes A and C and leaves
					// [B,D].
					for (int vI = 0; vI < _RibbonData.TabDataCollection.Count; vI++)
               {
                  LibRibbonTabData vItem = _RibbonData.TabDataCollection[vI];
						if (!vSelected.RibbonTabData.Contains(vItem))
						{
							vItem.IsVisible = false;
							_RibbonData.TabDataCollection.Remove(vItem);
							// Removing shifts the later items down by one. Stepping the index back
							// keeps the next item from being skipped.
							vI--;
						}
					}
            }
            return _RibbonData;
			}
			protected set
			{
				if (_RibbonData != value)
				{
					_RibbonData = value;
					RaisePropertyChanged(RibbonDataPropertyName);
				}
			}
		}
		#endregion

      #region Portal DisplayName Property
		/// <summary>
		/// Filled by MEF from the "DisplayName" contract. InitializeLookAndFeel replaces it with
		/// the program name when it is empty.
		/// </summary>
		[Import("DisplayName")]
      public string DisplayName { get; set; }
      #endregion //DisplayName

		#region Portal StatusBar
		/// <summary>
		/// These three start true. SetProtectionSecurityInfo switches the protection region on or
		/// off, and the other two change only through their setters.
		/// </summary>
		private bool _IsVisibleProtectionStatusBarRegion = true;
		private bool _IsVisibleCompanyStatusBarRegion = true;
		private bool _IsVisibleUserStatusBarRegion = true;

		public const string Mfc1LabelPropertyName = "Mfc1Label";
		private string _Mfc1Label = string.Empty;
		/// <summary>
		/// Imported by contract name. Like the other status bar properties, its setter notifies
		/// only on a changed value.
		/// </summary>
		[Import("Mfc1Label")]
		public string Mfc1Label
		{
			get
			{
				return _Mfc1Label;
			}
			set
			{
				if (_Mfc1Label != value)
				{
					_Mfc1Label = value;
					RaisePropertyChanged(Mfc1LabelPropertyName);
				}
			}
		}

		public const string Mfc2LabelPropertyName = "Mfc2Label";
		private string _Mfc2Label = string.Empty;
		[Import("Mfc2Label")]
		public string Mfc2Label
		{
			get
			{
				return _Mfc2Label;
			}
			set
			{
				if (_Mfc2Label != value)
				{
					_Mfc2Label = value;
					RaisePropertyChanged(Mfc2LabelPropertyName);
				}
			}
		}

		public const string Mfc1ValuePropertyName = "Mfc1Value";
		private string _Mfc1Value;
		[Import("Mfc1Value")]
		public string Mfc1Value
		{
			get
			{
				return _Mfc1Value;
			}
			set
			{
				if (_Mfc1Value != value)
				{
					_Mfc1Value = value;
					RaisePropertyChanged(Mfc1ValuePropertyName);
				}
			}
		}

		public const string Mfc2ValuePropertyName = "Mfc2Value";
		private string _Mfc2Value;
		[Import("Mfc2Value")]
		public string Mfc2Value
		{
			get
			{
				return _Mfc2Value;
			}
			set
			{
				if (_Mfc2Value != value)
				{
					_Mfc2Value = value;
					RaisePropertyChanged(Mfc2ValuePropertyName);
				}
			}
		}

		public const string IsVisibleCompanyStatusBarRegionPropertyName = "IsVisibleCompanyStatusBarRegion";
		public bool IsVisibleCompanyStatusBarRegion
		{
			get
			{
				return _IsVisibleCompanyStatusBarRegion;
			}
			set
			{
				if (_IsVisibleCompanyStatusBarRegion != value)
				{
					_IsVisibleCompanyStatusBarRegion = value;
					RaisePropertyChanged(IsVisibleCompanyStatusBarRegionPropertyName);
				}
			}
		}

		public const string IsVisibleProgressBarPropertyName = "IsVisibleProgressBar";
		private bool _IsVisibleProgressBar;
		public bool IsVisibleProgressBar
		{
			get
			{
				return _IsVisibleProgressBar;
			}
			set
			{
				if (_IsVisibleProgressBar != value)
				{
					_IsVisibleProgressBar = value;
					RaisePropertyChanged(IsVisibleProgressBarPropertyName);
				}
			}
		}

		public const string IsVisibleProtectionStatusBarRegionPropertyName = "IsVisibleProtectionStatusBarRegion";
		public bool IsVisibleProtectionStatusBarRegion
		{
			get
			{
				return _IsVisibleProtectionStatusBarRegion;
			}
			set
			{
				if (_IsVisibleProtectionStatusBarRegion != value)
				{
					_IsVisibleProtectionStatusBarRegion = value;
					RaisePropertyChanged(IsVisibleProtectionStatusBarRegionPropertyName);
				}
			}
		}

		public const string IsVisibleUserStatusBarRegionPropertyName = "IsVisibleUserStatusBarRegion";
		public bool IsVisibleUserStatusBarRegion
		{
			get
			{
				return _IsVisibleUserStatusBarRegion;
			}
			set
			{
				if (_IsVisibleUserStatusBarRegion != value)
				{
					_IsVisibleUserStatusBarRegion = value;
					RaisePropertyChanged(IsVisibleUserStatusBarRegionPropertyName);
				}
			}
		}

		public const string ReportProgressBarIsIndeterminatePropertyName = "ReportProgressBarIsIndeterminate";
		private bool _ReportProgressBarIsIndeterminate;
		public bool ReportProgressBarIsIndeterminate
		{
			get
			{
				return _ReportProgressBarIsIndeterminate;
			}
			set
			{
				if (_ReportProgressBarIsIndeterminate != value)
				{
					_ReportProgressBarIsIndeterminate = value;
					RaisePropertyChanged(ReportProgressBarIsIndeterminatePropertyName);
				}
			}
		}

		public const string ProgressBarTextPropertyName = "ProgressBarText";
		private string _ProgressBarText;
		public string ProgressBarText
		{
			get
			{
				return _ProgressBarText;
			}
			set
			{
				if (_ProgressBarText != value)
				{
					_ProgressBarText = value;
					RaisePropertyChanged(ProgressBarTextPropertyName);
				}
			}
		}

		public const string ProgressBarValuePropertyName = "ProgressBarValue";
		private decimal _ProgressBarValue;
		/// <summary>
		/// Set from the worker's PercentProgress, converted to decimal in
		/// OnBackgroundWorkerReportProgress.
		/// </summary>
		public decimal ProgressBarValue
		{
			get
			{
				return _ProgressBarValue;
			}
			set
			{
				if (_ProgressBarValue != value)
				{
					_ProgressBarValue = value;
					RaisePropertyChanged(ProgressBarValuePropertyName);
				}
			}
		}

		public const string ProtectionSecurytyInfoPropertyName = "ProtectionSecurytyInfo";
		private string _ProtectionSecurytyInfo;
		public string ProtectionSecurytyInfo
		{
			get
			{
				return _ProtectionSecurytyInfo;
			}
			set
			{
				if (_ProtectionSecurytyInfo != value)
				{
					_ProtectionSecurytyInfo = value;
					RaisePropertyChanged(ProtectionSecurytyInfoPropertyName);
				}
			}
		}

		public const string ProtectionPCModelPropertyName = "ProtectionPCModel";
		private string _ProtectionPCModel;
		public string ProtectionPCModel
		{
			get
			{
				return _ProtectionPCModel;
			}
			set
			{
				if (_ProtectionPCModel != value)
				{
					_ProtectionPCModel = value;
					RaisePropertyChanged(ProtectionPCModelPropertyName);
				}
			}
		}

      #region ProgramImage
      public const string ProgramImagePropertyName = "ProgramImage";
		private Uri _ProgramImage; 
		/// <summary>
		/// Imported as a Uri under the "ProgramImage" contract. Uri inequality here decides whether
		/// a notification is raised.
		/// </summary>
		[Import("ProgramImage")]
		public Uri ProgramImage
		{
			get
			{
				return _ProgramImage;
			}
			set
			{
				if (_ProgramImage != value)
				{
					_ProgramImage = value;
					RaisePropertyChanged(ProgramImagePropertyName);
				}
			}
		}
		#endregion

		public const string CompanyNamePropertyName = "CompanyName";
		private string _CompanyName = string.Empty;
		/// <summary>
		/// The contract name "CurrentCompanyName" differs from the property name, so exports must
		/// use that name.
		/// </summary>
		[Import("CurrentCompanyName")]
		public string CompanyName
		{
			get
			{
				return _CompanyName;
			}
			set
			{
				if (_CompanyName != value)
				{
					_CompanyName = value;
					RaisePropertyChanged(CompanyNamePropertyName);
				}
			}
		}

		public const string CurrentUserNamePropertyName = "CurrentUserName";
		private string _CurrentUserName = null;
		[Import("CurrentUserName")]
		public string CurrentUserName
		{
			get
			{
				return _CurrentUserName;
			}
			set
			{
				if (_CurrentUserName != value)
				{
					_CurrentUserName = value;
					RaisePropertyChanged(CurrentUserNamePropertyName);
				}
			}
		}

		/// <summary>
		/// XML whose "UilComponents" child lists the admitted components. When null, no components
		/// are admitted, so Components, Modules and the selection all stay empty.
		/// </summary>
		[Import("InteropComponents")]
		internal XElement InteropComponents { get; set; }

		/// <summary>
		/// Returns null when no WPF Application object exists. Callers must check for null before
		/// dispatching.
		/// </summary>
		protected Dispatcher Dispatcher
		{
			get
			{
				if (System.Windows.Application.Current != null)
				{
					return System.Windows.Application.Current.Dispatcher;
				}
				return null;
			}
		}
		#endregion
		#endregion

		#region Components
		/// <summary>
		/// Admitted entries in XML order. Name matching, module grouping and first-component
		/// selection all follow this order.
		/// </summary>
		private List<LibComponentViewModel> _AdmittedComponents = new List<LibComponentViewModel>();

		public const string ModulesPropertyName = "Modules";
		private ObservableCollection<LibModuleViewModel> _Modules = new ObservableCollection<LibModuleViewModel>();
		public ObservableCollection<LibModuleViewModel> Modules
		{
			get
			{
				return _Modules;
			}
			private set
			{
				if (_Modules != value)
				{
					_Modules = value;
					RaisePropertyChanged(ModulesPropertyName);
				}
			}
		}

		public const string SelectedModulePropertyName = "SelectedModule";
		private LibModuleViewModel _SelectedModule = null;
		/// <summary>
		/// A change raises notifications for SelectedModule, SelectedComponent and RibbonData,
		/// since the latter two derive from it. It then asks the new module to update its selected
		/// component.
		/// </summary>
		public LibModuleViewModel SelectedModule
		{
			get
			{
				return _SelectedModule;
			}
			set
			{
				if (_SelectedModule != value)
				{
					_SelectedModule = value;
					RaisePropertyChanged(SelectedModulePropertyName);
					RaisePropertyChanged(SelectedComponentPropertyName);
					RaisePropertyChanged(RibbonDataPropertyName);
					if (_SelectedModule != null)
					{
						_SelectedModule.UpdateSelectedComponent();
					}
				}
			}
		}

		public const string ComponentsPropertyName = "Components";
		private ObservableCollection<Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata>> _Components = null;

		/// <summary>
		/// Every exported ILibMefUilComponent, with metadata, before the admitted-name filter is
		/// applied.
		/// </summary>
		[ImportMany]
		private ObservableCollection<Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata>> InportedComponents { get; set; } 
		/// <summary>
		/// Lazily keeps only the imported components whose metadata name matches an admitted name,
		/// ignoring case under the current culture. The result is cached once it is non-empty. A
		/// null or empty cache is rebuilt on each read, so reading before the admitted list is
		/// loaded does not stick.
		/// </summary>
		public ObservableCollection<Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata>> Components
		{
			get
			{
				if (_Components == null || _Components.Count == 0)
				{
               if (InportedComponents != null && _AdmittedComponents != null)
                  _Components = new ObservableCollection<Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata>>(from c in InportedComponents where _AdmittedComponents.Exists(i => i.Name.Equals(c.Metadata.Name, StringComparison.CurrentCultureIgnoreCase)) select c);
            }
				return _Components;
			}
		}
		#endregion

		#region Actions
		public RelayCommand OnActivatedCommand { get; private set; }
		public RelayCommand OnLoadedCommand { get; private set; }
		public RelayCommand OnClosedCommand { get; private set; }
		#endregion

		#region Functions
		private void InitializeCommands()
		{
			OnActivatedCommand = new RelayCommand(ExecuteOnActivatedCommand);
			OnLoadedCommand = new RelayCommand(ExecuteOnLoadedCommand);
			OnClosedCommand = new RelayCommand(ExecuteOnClosedCommand);
		}

		/// <summary>
		/// The three command handlers have empty bodies, so binding to these commands currently has
		/// no effect.
		/// </summary>
		private void ExecuteOnLoadedCommand()
		{
		}

		private void ExecuteOnActivatedCommand()
		{
		}

		private void ExecuteOnClosedCommand()
		{
		}

		/// <summary>
		/// Runs only while nothing is selected. It takes the first admitted entry, in XML order,
		/// whose name matches a filtered component. It then selects the first module holding a
		/// component with the same Module metadata value, and selects that component's Value in the
		/// module, which creates the lazy instance.
		/// </summary>
		private void SelectFirstComponent()
		{
			if (Components != null && SelectedComponent == null && _AdmittedComponents != null)
			{
				Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata> vFirstComponent = null;
				foreach (LibComponentViewModel item in _AdmittedComponents)
				{
					vFirstComponent = Components.Where(c => c.Metadata.Name.Equals(item.Name, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
					if (vFirstComponent != null)
					{
						break;
					}
				}
				if (vFirstComponent != null)
				{
					foreach (LibModuleViewModel cModule in Modules)
					{
						LibComponentViewModel vResult = cModule.Components.Where(m => m.Component.Metadata.Module == vFirstComponent.Metadata.Module).FirstOrDefault();
						if (vResult != null)
						{
							SelectedModule = cModule;
							break;
						}
					}
					// The module search above must have set SelectedModule before this call and
					// the next one.
					SelectedModule.SelectComponent(vFirstComponent.Value);
					SelectedModule.UpdateSelectedComponent();
				}
			}
		}

		/// <summary>
		/// Refreshes command state on the selected component's view DataContext when it has a view,
		/// and on the component itself otherwise.
		/// </summary>
		protected void RaiseCanExecuteChanged()
		{
			if (SelectedComponent != null && SelectedComponent.View != null)
			{
				RaiseCanExecuteChanged(SelectedComponent.View.DataContext);
			}
			else if (SelectedComponent != null)
			{
				RaiseCanExecuteChanged(SelectedComponent);
			}
		}

		/// <summary>
		/// Uses reflection to find public properties of exact type RelayCommand and raises
		/// CanExecuteChanged on each non-null value. Properties typed as a subclass or an interface
		/// are not matched.
		/// </summary>
		protected void RaiseCanExecuteChanged(object valObject)
		{
			if (valObject == null)
			{
				return;
			}
			PropertyInfo[] vProperties = valObject.GetType().GetProperties().Where(p => p.PropertyType == typeof(RelayCommand)).ToArray();
			if (vProperties != null)
			{
				foreach (PropertyInfo item in vProperties)
				{
					RelayCommand vCommand = item.GetValue(valObject, null) as RelayCommand;
					if (vCommand != null)
					{
						vCommand.RaiseCanExecuteChanged();
					}
				}
			}
		}

      protected void SetProtectionSecurityInfo()
      {
         // The text is split on '-'. "X - Y" gives info X and model Y, and text with no dash gives
         // model "Master". Three or more parts leave both properties as they were, while the
         // region is still shown.
         string vProgressInfo = LibDefGen.ProtectionSecurityInfoForPanelInMainForm();
         if (!LibString.IsNullOrEmpty(vProgressInfo, true))
         {
            IsVisibleProtectionStatusBarRegion = true;
            string[] vSplittedInfo = vProgressInfo.Split('-');
            if (vSplittedInfo != null && vSplittedInfo.Length == 2)
            {
               ProtectionSecurytyInfo = vSplittedInfo[0].Trim();
               ProtectionPCModel = vSplittedInfo[1].Trim();
            }
            else if (vSplittedInfo != null && vSplittedInfo.Length == 1)
            {
               ProtectionSecurytyInfo = vSplittedInfo[0].Trim();
               ProtectionPCModel = "Master";
            }
         }
         else
         {
            // Empty or whitespace-only info hides the protection region of the status bar.
            IsVisibleProtectionStatusBarRegion = false;
         }
      }
		#endregion

		#region IPartImportsSatisfiedNotification Members
		/// <summary>
		/// The order matters: modules need the admitted list, and selecting a first component needs
		/// the modules. An AccessViolationException is rethrown. Other exceptions are shown through
		/// LibMessages, which leaves the shell partly loaded.
		/// </summary>
		public void OnImportsSatisfied()
		{
			try
			{
				LoadProductAdmittedComponents();
				LoadModules();
				InitializeLookAndFeel();
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception ex)
         {
            LibMessages.RaiseError.ShowError(ex, "Error");
         }
		}
      #endregion //IPartImportsSatisfiedNotification Members

		#region Others
		/// <summary>
		/// The program name is used only when no display name was imported and ProgramInfo exists.
		/// </summary>
		private void InitializeLookAndFeel()
		{
			if (LibString.IsNullOrEmpty(DisplayName) && LibDefGen.ProgramInfo != null)
			{
				DisplayName = LibDefGen.ProgramInfo.ProgramName;
			}
			SetProtectionSecurityInfo();
			SelectFirstComponent();
		}

		/// <summary>
		/// First links each admitted entry to its component by case-insensitive name. Module,
		/// SubModule and image path come from the XML when given and from the component's metadata
		/// otherwise. Entries without a matching component are left out of the grouping.
		/// </summary>
		private void LoadModules()
		{
			if (_AdmittedComponents == null || Components == null)
			{
				return;
			}
			foreach (LibComponentViewModel vAdmitted in _AdmittedComponents)
			{
				vAdmitted.Component = Components.FirstOrDefault(i => i.Metadata.Name.Equals(vAdmitted.Name, StringComparison.CurrentCultureIgnoreCase));
				if (vAdmitted.Component != null)
				{
					if (string.IsNullOrWhiteSpace(vAdmitted.Module))
						vAdmitted.Module = vAdmitted.Component.Metadata.Module;
					if (string.IsNullOrWhiteSpace(vAdmitted.SubModule))
						vAdmitted.SubModule = vAdmitted.Component.Metadata.SubModule;
					if (string.IsNullOrWhiteSpace(vAdmitted.PathOfModuleImage))
						vAdmitted.PathOfModuleImage = vAdmitted.Component.Metadata.PathOfModuleImage;
				}
			}

			// Groups follow the order in which each module first appears in the admitted list, and
			// members keep their XML order.
			var vModuleGroups = from cc in _AdmittedComponents where cc.Component != null group cc by cc.Module;
			foreach (IGrouping<string, LibComponentViewModel> vModuleGroup in vModuleGroups)
			{
				LibComponentViewModel vFirstComponent = vModuleGroup.FirstOrDefault();
				LibModuleViewModel cModule = new LibModuleViewModel() { Name = vModuleGroup.Key, Components = new ObservableCollection<LibComponentViewModel>(vModuleGroup) };
				// A module's image is the first non-empty path among its members, taken as a
				// relative Uri.
				string vfile = (from cc in vModuleGroup where !LibString.IsNullOrEmpty(cc.PathOfModuleImage, true) select cc.PathOfModuleImage).FirstOrDefault();
				if (vFirstComponent != null && !LibString.IsNullOrEmpty(vfile, true))
				{
					cModule.Image = new Uri(vfile, UriKind.Relative);
				}
				cModule.Module = vModuleGroup.Key;
				// When a module reports a new selected component, the shell re-raises
				// SelectedComponent and RibbonData so that bindings re-read them. Those reads
				// reload the component and resync the tabs.
				cModule.PropertyChanged += (s, e) =>
					{
						if (e.PropertyName == SelectedComponentPropertyName)
						{
							RaisePropertyChanged(SelectedComponentPropertyName);
							RaisePropertyChanged(RibbonDataPropertyName);
						}
					};
				Modules.Add(cModule);
			}
		}

		/// <summary>
		/// Returns the admitted entry's module for an exact, case-sensitive name match. When that
		/// is missing or blank, it returns the module from the metadata.
		/// </summary>
		private string GetGroupName(ILibMefUilComponentMetadata valComponentMetadata)
		{
			string vResult = string.Empty;
			if (_AdmittedComponents != null)
			{
				vResult = (from i in _AdmittedComponents 
                  where i.Name == valComponentMetadata.Name select i.Module).FirstOrDefault();
			}
			if (string.IsNullOrWhiteSpace(vResult))
				vResult = valComponentMetadata.Module;
			return vResult;
		}

		private void LoadProductAdmittedComponents()
		{
			if (InteropComponents == null) return;
			try
			{
				// Descendants walks every element under each UilComponents element at any depth.
				// Each one becomes an admitted entry, and a missing attribute becomes an empty
				// string.
				foreach (XElement vButtonElem in InteropComponents.Elements("UilComponents").Descendants())
				{
					string vName = vButtonElem.Attribute("Name") != null ? vButtonElem.Attribute("Name").Value : string.Empty;
					string vModule = vButtonElem.Attribute("Module") != null ? vButtonElem.Attribute("Module").Value : string.Empty;
					string vSubModule = vButtonElem.Attribute("SubModule") != null ? vButtonElem.Attribute("SubModule").Value : string.Empty;
					string vPathOfModuleImage = vButtonElem.Attribute("PathOfModuleImage") != null ? vButtonElem.Attribute("PathOfModuleImage").Value : string.Empty;
					_AdmittedComponents.Add(new LibComponentViewModel { Name = vName, Module = vModule, SubModule = vSubModule, PathOfModuleImage = vPathOfModuleImage });
				}
			}
			catch (AccessViolationException)
			{
				throw;
			}
			catch (Exception ex)
			{
				LibMessages.RaiseError.ShowError(ex, "Error");
			}
		}

		/// <summary>
		/// Every progress message shows the bar and overwrites its mode, value and text. Only the
		/// completion message hides it again.
		/// </summary>
		private void OnBackgroundWorkerReportProgress(LibReportProgressEventArgs valArgs)
		{
			IsVisibleProgressBar = true;
			ReportProgressBarIsIndeterminate = valArgs.IsIndeterminate;
			ProgressBarValue = (decimal)valArgs.PercentProgress;
			ProgressBarText = valArgs.PrimaryMessage;
		}

		/// <summary>
		/// The messenger holds this instance as the recipient for both progress handlers.
		/// </summary>
		private void RegisterMessages()
		{
			LibMessages.BackgroundWorker.RegisterReportProgressCompleted(this, e => { IsVisibleProgressBar = false; });
			LibMessages.BackgroundWorker.RegisterReportProgress(this, OnBackgroundWorkerReportProgress);
		}

		/// <summary>
		/// Reading SelectedComponent already reloads the component, so the explicit Reload here
		/// makes a second one.
		/// </summary>
		private void ReloadSelectedComponent()
		{
			if (SelectedComponent != null)
			{
				SelectedComponent.Reload();
			}
		}
		#endregion

	}
}
