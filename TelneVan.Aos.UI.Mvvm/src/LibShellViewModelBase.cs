/*
 * Runs the main shell window of a WPF MVVM application. It turns MEF-imported UI components into
 * ribbon modules, keeping only the names listed in an admitted-components list, and builds the
 * application menu and ribbon tabs. It also keeps status-bar and progress-bar properties bound to
 * the view. Startup begins when the bootstrapper notification arrives: a user is chosen, program,
 * library and database versions read from version tables are checked, the database is restructured
 * if needed, original reports are unzipped, and global values are loaded. Global values load in
 * library, application and component order, and company and other Mfc records are chosen along the
 * way. Each Mfc choice is written into the global-values in-memory XML and mirrored into
 * CompanyName, Mfc1Value and Mfc2Value, while derived shells supply record names, restructure
 * objects and overridable hooks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Dal;
using TelneVan.Aos.Brl;
using TelneVan.Aos.Brl.Backup;
using TelneVan.Aos.Brl.Contracts;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.DefGen.Proteccion;
using TelneVan.Aos.UI.Contracts;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;


namespace TelneVan.Aos.UI.Mvvm {
   /// <summary>
   /// Abstract base for the shell view model. MEF calls OnImportsSatisfied once the [ImportMany]
   /// members are filled, which builds the modules. ILibMainProcess is implemented explicitly, so
   /// its members are reached only through that interface; they let other code choose a company or
   /// Mfc, create an Mfc, or reload global values.
   /// </summary>
   public abstract class LibShellViewModelBase : ViewModelBase, IPartImportsSatisfiedNotification, ILibMainProcess {
      public const string SelectedTabPropertyName = "SelectedTab";
      private LibRibbonTabData _SelectedTab;

      public const string SelectedComponentPropertyName = "SelectedComponent";

      public const string RibbonDataPropertyName = "RibbonData";
      private LibRibbonData _RibbonData;

      public const string IsVisibleCompanyStatusBarRegionPropertyName = "IsVisibleCompanyStatusBarRegion";
      /// <summary>
      /// The protection, company, user and Mfc1 status-bar regions start visible; the Mfc2 region
      /// flag, declared further down, starts false.
      /// </summary>
      private bool _IsVisibleProtectionStatusBarRegion = true;
      private bool _IsVisibleCompanyStatusBarRegion = true;
      private bool _IsVisibleUserStatusBarRegion = true;
      private bool _IsVisibleMfc1StatusBarRegion = true;

      public const string CompanyNamePropertyName = "CompanyName";
      private String _CompanyName;

      public const string Mfc1LabelPropertyName = "Mfc1Label";
      private String _Mfc1Label;

      public const string Mfc2LabelPropertyName = "Mfc2Label";
      private String _Mfc2Label;

      public const string Mfc1ValuePropertyName = "Mfc1Value";
      private String _Mfc1Value;

      public const string Mfc2ValuePropertyName = "Mfc2Value";
      private String _Mfc2Value;

      public const string IsVisibleProgressBarPropertyName = "IsVisibleProgressBar";
      private bool _IsVisibleProgressBar;

      public const string ChooseMfcOnStartupPropertyName = "ChooseMfcOnStartup";
      private bool _ChooseMfcOnStartup;

      public const string ChooseLastUsedCompanyOnStartupPropertyName = "ChooseLastUsedCompanyOnStartup";
      private bool _ChooseLastUsedCompanyOnStartup;

      public const string ProgressBarTextPropertyName = "ProgressBarText";
      private String _ProgressBarText;

      public const string ProgressBarValuePropertyName = "ProgressBarValue";
      private decimal _ProgressBarValue;

      public const string ProtectionSecurytyInfoPropertyName = "ProtectionSecurytyInfo";
      private string _ProtectionSecurytyInfo;

      public const string ProtectionPCModelPropertyName = "ProtectionPCModel";
      private string _ProtectionPCModel;

      public const string CurrentUserNamePropertyName = "CurrentUserName";
      private String _CurrentUserName;

      public const string IsVisibleProtectionStatusBarRegionPropertyName = "IsVisibleProtectionStatusBarRegion";
      public const string IsVisibleUserStatusBarRegionPropertyName = "IsVisibleUserStatusBarRegion";
      public const string IsVisibleMfc1StatusBarRegionPropertyName = "IsVisibleMfc1StatusBarRegion";
      public const string IsVisibleMfc2StatusBarRegionPropertyName = "IsVisibleMfc2StatusBarRegion";

      public const string ReportProgressBarIsIndeterminatePropertyName = "ReportProgressBarIsIndeterminate";

      /// <summary>
      /// Record and field names that locate the company and the two extra Mfc values inside the
      /// global values. They stay empty until a derived shell sets them, and
      /// OnChooseMultiFileControllersSuccess skips any pair where either name is empty.
      /// </summary>
      protected string MfcCompanyRecordName { get; set; }
      protected string MfcCompanyFieldName { get; set; }
      protected string Mfc1RecordName { get; set; }
      protected string Mfc1FieldName { get; set; }
      protected string Mfc2RecordName { get; set; }
      protected string Mfc2FieldName { get; set; }
      /// <summary>
      /// Label shown in messages and dialog titles for the company record; the constructor sets it
      /// to "Empresa" when it is still empty.
      /// </summary>
      public string MfcCompanyLabel { get; set; }
      public String LastUsedCompany { get; set; }
      /// <summary>
      /// Tab-separated values for the Mfc1 and Mfc2 records, read by ChooseLastUsedMfcs; the first
      /// entry goes to Mfc1 and the second to Mfc2.
      /// </summary>
      public String LastUsedMfcList { get; set; }

      /// <summary>
      /// Both restructure objects are packed into the message that ReestructureDBIfNeccesary sends
      /// during startup.
      /// </summary>
      protected abstract ILibRestructureDb GetRestructureApp();
      protected abstract ILibRestructureDb GetRestructureLib();
      /// <summary>
      /// Called by LoadGlobalValues instead of the Mfc selection steps when a company Mfc component
      /// exists but reports no records.
      /// </summary>
      protected abstract void CallInsertMultiFileController();
      /// <summary>
      /// Runs right after LoadProductAdmittedComponents has parsed the admitted list, so a derived
      /// shell can prune _AdmittedComponents before modules are built from it.
      /// </summary>
      protected abstract void ClearListOfComponentsNotAllowed();

      /// <summary>
      /// Null when no WPF Application exists; the RibbonData getter then skips its tab
      /// synchronisation and returns the field as it is.
      /// </summary>
      protected Dispatcher Dispatcher {
         get {
            if (Application.Current != null) {
               return Application.Current.Dispatcher;
            }
            return null;
         }
      }

      /// <summary>
      /// Protected setter so a derived shell can replace the exit command after InitializeCommands
      /// has run.
      /// </summary>
      public RelayCommand ExitCommand { get; protected set; }
      public RelayCommand OnActivatedCommand { get; private set; }
      public RelayCommand OnLoadedCommand { get; private set; }
      public RelayCommand OnClosedCommand { get; private set; }
      public RelayCommand ChooseUserCommand { get; private set; }
      public RelayCommand<string> ChooseMultiFileControllersCommand { get; private set; }
      public RelayCommand ManageLicenseCommand { get; private set; }
      public RelayCommand ConfigPrnSttCommand { get; private set; }
      public RelayCommand AboutCommand { get; private set; }
      public RelayCommand PASOnLineCommand { get; private set; }
      /// <summary>
      /// Admitted components in document order, filled by LoadProductAdmittedComponents. Their
      /// order decides which component SelectFirstComponent picks, and their Module values decide
      /// how LoadModules groups components.
      /// </summary>
      private List<LibComponentViewModel> _AdmittedComponents = new List<LibComponentViewModel>();

      /// <summary>
      /// Toma los componentes que estan listados en Composition y cuenta como elementos hijos de la colección, podrian repetirse elementos debido
      /// a que comparten la misma referencia cada uno componenete
      /// </summary>
      [ImportMany]
      protected ObservableCollection<Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata>> InportedComponents { get; set; }
      /// <summary>
      /// Cache behind Components. The getter rebuilds it only while it is null or empty, so once it
      /// holds items, later changes to the admitted list do not filter it again.
      /// </summary>
      private ObservableCollection<Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata>> _Components;

      /// <summary>
      /// Keeps each imported component whose metadata Name matches an admitted name, ignoring case.
      /// For example, imports named A, B and C with admitted entries "b" and "c" give [B, C]. If
      /// imports or the admitted list are null and nothing was cached yet, the getter returns null.
      /// </summary>
      public ObservableCollection<Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata>> Components {
         get {
            if (_Components == null || _Components.Count == 0) {
               if (InportedComponents != null && _AdmittedComponents != null) {
                  _Components = new ObservableCollection<Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata>>(InportedComponents.Where(c => _AdmittedComponents.Exists(i => i.Name.Equals(c.Metadata.Name, StringComparison.CurrentCultureIgnoreCase))).ToArray());
               }
            }
            return _Components;
         }
      }

      /// <summary>
      /// Filled by MEF; the three load methods split these by Type into LIBRARY, APPLICATION and
      /// COMPONENT groups.
      /// </summary>
      [ImportMany]
      protected List<ILibMefGlobalValues> GlobalValues { get; set; }
      [ImportMany]
      private List<LibMfcViewModelBase> _ChooseMfcComponent;
      /// <summary>
      /// Returns a new list on every read, never null, keeping the first import for each
      /// MFCRecordName as compared by LibString.S1IsEqualToS2. For example, imports X (Company), Y
      /// (Company) and Z (Area) give [X, Z]. The list is new each time, but its items are the
      /// shared imported instances, so flags set on them, such as IsReadOnly, persist.
      /// </summary>
      protected List<LibMfcViewModelBase> ChooseMfcComponent {
         get {
            List<LibMfcViewModelBase> vResult = new List<LibMfcViewModelBase>();
            if (_ChooseMfcComponent != null) {
               foreach (LibMfcViewModelBase vMfcComponent in _ChooseMfcComponent) {
                  if (vResult.Where(i => LibString.S1IsEqualToS2(vMfcComponent.MFCRecordName, i.MFCRecordName)).Count() <= 0) {
                     vResult.Add(vMfcComponent);
                  }
               }
            }
            return vResult;
         }
      }

      private LibModuleViewModel _SelectedModule;
      private ObservableCollection<LibModuleViewModel> _Modules = new ObservableCollection<LibModuleViewModel>();
      private LibNotificationProcess _LibNotificationProcess = new LibNotificationProcess();

      /// <summary>
      /// Delegates to the selected module, first asking it to refresh its own selection when it has
      /// none. Every read also triggers the balloon notifications, including reads made from
      /// RibbonData, RaiseCanExecuteChanged and the reload paths.
      /// </summary>
      public ILibMefUilComponent SelectedComponent {
         
         get {
            if (_SelectedModule == null) {
               return null;
            }
            if (_SelectedModule.SelectedComponent == null) {
               _SelectedModule.UpdateSelectedComponent();
            }
            _LibNotificationProcess.DisplaysNotificationsTypeBallon();
            return _SelectedModule.SelectedComponent;
         }
      }

      public const string SelectedModulePropertyName = "SelectedModule";
      public ObservableCollection<LibModuleViewModel> Modules {
         get {
            return _Modules;
         }

         private set {
            if (_Modules != value) {
               _Modules = value;

               RaisePropertyChanged(ModulesPropertyName);
            }
         }
      }

      public const string ModulesPropertyName = "Modules";
      /// <summary>
      /// Changing the module raises SelectedComponent and RibbonData as well, so the view re-reads
      /// the ribbon getter; that getter then re-syncs the tabs for the new module's component.
      /// </summary>
      public LibModuleViewModel SelectedModule {
         get {
            return _SelectedModule;
         }

         set {
            if (_SelectedModule != value) {
               _SelectedModule = value;

               RaisePropertyChanged(SelectedModulePropertyName);
               RaisePropertyChanged(SelectedComponentPropertyName);
               RaisePropertyChanged(RibbonDataPropertyName);

               if (_SelectedModule != null) {
                  _SelectedModule.UpdateSelectedComponent();
               }
            }
         }
      }

      public LibRibbonTabData SelectedTab {
         get {
            return _SelectedTab;
         }

         set {
            if (_SelectedTab != value) {
               _SelectedTab = value;

               RaisePropertyChanged(SelectedTabPropertyName);
            }
         }
      }

      /// <summary>
      /// Returns the current ribbon data at once and queues a tab sync on the dispatcher. The sync
      /// makes the selected component's tabs visible and adds any that are missing, then hides and
      /// schedules removal of all other tabs. For example, with tabs [Home, Sales, Reports] and a
      /// component offering [Home, Reports, Tools], Tools is added and Sales is hidden, then
      /// removed. The queued action expects InitializeRibbonInternal to have set _RibbonData and
      /// its TabDataCollection.
      /// </summary>
      public LibRibbonData RibbonData {
         get {
            if (Dispatcher != null) {
               Dispatcher.BeginInvoke(new Action(() => {
                  ILibMefUilComponent vSelectedComponent = SelectedComponent;
                  if (vSelectedComponent != null && vSelectedComponent.RibbonTabData != null && vSelectedComponent.RibbonTabData.Count > 0) {
                     foreach (LibRibbonTabData vTabData in vSelectedComponent.RibbonTabData) {
                        vTabData.IsVisible = true;
                        if (!_RibbonData.TabDataCollection.Contains(vTabData)) {
                           _RibbonData.TabDataCollection.Add(vTabData);
                        }
                     }

                     // No se puede usar un: foreach (var vTab in _RibbonData.TabDataCollection) ya que sería una excepcion IndexOutOfRangeException eliminado un Tab del array, esto es un issue del Ribbon 
                     for (int i = 0; i < _RibbonData.TabDataCollection.Count; i++) {
                        LibRibbonTabData vTab = _RibbonData.TabDataCollection[i];
                        if (!vSelectedComponent.RibbonTabData.Contains(vTab)) {
                           vTab.IsVisible = false;
                           // Removal is queued instead of done inline, so the index loop walks a
                           // collection whose count does not change. Setting IsVisible to false
                           // first takes the tab off screen right away.
                           Dispatcher.BeginInvoke(new Action(() => { _RibbonData.TabDataCollection.Remove(vTab); }), DispatcherPriority.ApplicationIdle); //Si se usa el DispatcherPriority.ApplicationIdle, no bloquea Controles en la MainWindow ej: TextBox, ComboBox
                        }
                     }
                  }
               }));
            }
            return _RibbonData;
         }

         protected set {
            if (_RibbonData != value) {
               _RibbonData = value;

               RaisePropertyChanged(RibbonDataPropertyName);
            }
         }
      }

      private string _DisplayName;

      public const string DisplayNamePropertyName = "DisplayName";
      public string DisplayName {
         get { return _DisplayName; }
         set {
            if (_DisplayName != value) {
               _DisplayName = value;

               RaisePropertyChanged(DisplayNamePropertyName);
            }
         }
      }

      /// <summary>
      /// Each bindable property here follows the same pattern: the field is stored and
      /// PropertyChanged is raised only when the new value differs, so assigning an equal value
      /// raises nothing.
      /// </summary>
      public bool IsVisibleCompanyStatusBarRegion {
         get { return _IsVisibleCompanyStatusBarRegion; }
         set {
            if (_IsVisibleCompanyStatusBarRegion != value) {
               _IsVisibleCompanyStatusBarRegion = value;

               RaisePropertyChanged(IsVisibleCompanyStatusBarRegionPropertyName);
            }
         }
      }

      public bool IsVisibleProgressBar {
         get { return _IsVisibleProgressBar; }
         set {
            if (_IsVisibleProgressBar != value) {
               _IsVisibleProgressBar = value;

               RaisePropertyChanged(IsVisibleProgressBarPropertyName);
            }
         }
      }

      public bool IsVisibleProtectionStatusBarRegion {
         get { return _IsVisibleProtectionStatusBarRegion; }
         set {
            if (_IsVisibleProtectionStatusBarRegion != value) {
               _IsVisibleProtectionStatusBarRegion = value;

               RaisePropertyChanged(IsVisibleProtectionStatusBarRegionPropertyName);
            }
         }
      }

      public bool IsVisibleUserStatusBarRegion {
         get { return _IsVisibleUserStatusBarRegion; }
         set {
            if (_IsVisibleUserStatusBarRegion != value) {
               _IsVisibleUserStatusBarRegion = value;

               RaisePropertyChanged(IsVisibleUserStatusBarRegionPropertyName);
            }
         }
      }

      public bool IsVisibleMfc1StatusBarRegion {
         get { return _IsVisibleMfc1StatusBarRegion; }
         set {
            if (_IsVisibleMfc1StatusBarRegion != value) {
               _IsVisibleMfc1StatusBarRegion = value;

               RaisePropertyChanged(IsVisibleMfc1StatusBarRegionPropertyName);
            }
         }
      }

      private bool _IsVisibleMfc2StatusBarRegion;
      public bool IsVisibleMfc2StatusBarRegion {
         get { return _IsVisibleMfc2StatusBarRegion; }
         set {
            if (_IsVisibleMfc2StatusBarRegion != value) {
               _IsVisibleMfc2StatusBarRegion = value;

               RaisePropertyChanged(IsVisibleMfc2StatusBarRegionPropertyName);
            }
         }
      }

      private bool _ReportProgressBarIsIndeterminate;
      public bool ReportProgressBarIsIndeterminate {
         get { return _ReportProgressBarIsIndeterminate; }
         set {
            if (_ReportProgressBarIsIndeterminate != value) {
               _ReportProgressBarIsIndeterminate = value;

               RaisePropertyChanged(ReportProgressBarIsIndeterminatePropertyName);
            }
         }
      }

      private bool _CanChooseMultiFileControllers;

      public const string CanChooseMultiFileControllersPropertyName = "CanChooseMultiFileControllers";
      public bool CanChooseMultiFileControllers {
         get { return _CanChooseMultiFileControllers; }
         set {
            if (_CanChooseMultiFileControllers != value) {
               _CanChooseMultiFileControllers = value;

               RaisePropertyChanged(CanChooseMultiFileControllersPropertyName);
            }
         }
      }

      public bool ChooseMfcOnStartup {
         get { return _ChooseMfcOnStartup; }
         set {
            if (_ChooseMfcOnStartup != value) {
               _ChooseMfcOnStartup = value;

               RaisePropertyChanged(ChooseMfcOnStartupPropertyName);
            }
         }
      }

      public bool ChooseLastUsedCompanyOnStartup {
         get { return _ChooseLastUsedCompanyOnStartup; }
         set {
            if (_ChooseLastUsedCompanyOnStartup != value) {
               _ChooseLastUsedCompanyOnStartup = value;

               RaisePropertyChanged(ChooseLastUsedCompanyOnStartupPropertyName);
            }
         }
      }

      public string CompanyName {
         get { return _CompanyName; }
         set {
            if (_CompanyName != value) {
               _CompanyName = value;

               RaisePropertyChanged(CompanyNamePropertyName);
            }
         }
      }

      public string Mfc1Label {
         get { return _Mfc1Label; }
         set {
            if (_Mfc1Label != value) {
               _Mfc1Label = value;

               RaisePropertyChanged(Mfc1LabelPropertyName);
            }
         }
      }

      public string Mfc2Label {
         get { return _Mfc2Label; }
         set {
            if (_Mfc2Label != value) {
               _Mfc2Label = value;

               RaisePropertyChanged(Mfc2LabelPropertyName);
            }
         }
      }

      public string Mfc1Value {
         get { return _Mfc1Value; }
         set {
            if (_Mfc1Value != value) {
               _Mfc1Value = value;

               RaisePropertyChanged(Mfc1ValuePropertyName);
            }
         }
      }

      public string Mfc2Value {
         get { return _Mfc2Value; }
         set {
            if (_Mfc2Value != value) {
               _Mfc2Value = value;
               RaisePropertyChanged(Mfc2ValuePropertyName);
            }
         }
      }

      private string _Mfc1FieldForFrindlyName;
      /// <summary>
      /// Falls back to Mfc1FieldName when the field is empty, and stores that fallback in the
      /// field. After the first read it keeps that value even if Mfc1FieldName changes later,
      /// unless the setter empties it again. OnChooseMultiFileControllersSuccess reads Mfc1Value
      /// through this name.
      /// </summary>
      public string Mfc1FieldForFrindlyName {
         get {
            if (LibString.IsNullOrEmpty(_Mfc1FieldForFrindlyName, true)) {
               _Mfc1FieldForFrindlyName = Mfc1FieldName;
            }
            return _Mfc1FieldForFrindlyName;
         }
         set { _Mfc1FieldForFrindlyName = value; }
      }

      private string _Mfc2FieldForFrindlyName;
      /// <summary>
      /// Same fallback as Mfc1FieldForFrindlyName, using Mfc2FieldName; it is the field name used
      /// to read Mfc2Value.
      /// </summary>
      public string Mfc2FieldForFrindlyName {
         get {
            if (LibString.IsNullOrEmpty(_Mfc2FieldForFrindlyName, true)) {
               _Mfc2FieldForFrindlyName = Mfc2FieldName;
            }
            return _Mfc2FieldForFrindlyName;
         }
         set { _Mfc2FieldForFrindlyName = value; }
      }

      public string ProgressBarText {
         get { return _ProgressBarText; }
         set {
            if (_ProgressBarText != value) {
               _ProgressBarText = value;

               RaisePropertyChanged(ProgressBarTextPropertyName);
            }
         }
      }

      public decimal ProgressBarValue {
         get { return _ProgressBarValue; }
         set {
            if (_ProgressBarValue != value) {
               _ProgressBarValue = value;
               RaisePropertyChanged(ProgressBarValuePropertyName);
            }
         }
      }


      /// <summary>
      /// Holds the IAsyncResult of the license check that VFL starts on a delegate; the callback
      /// only clears the running flag.
      /// </summary>
      private IAsyncResult _AsyncLicenseRevalidation;

      public string ProtectionSecurytyInfo {
         get { return _ProtectionSecurytyInfo; }
         set {
            if (_ProtectionSecurytyInfo != value) {
               _ProtectionSecurytyInfo = value;
               RaisePropertyChanged(ProtectionSecurytyInfoPropertyName);
            }
         }
      }

      public string ProtectionPCModel {
         get { return _ProtectionPCModel; }
         set {
            if (_ProtectionPCModel != value) {
               _ProtectionPCModel = value;
               RaisePropertyChanged(ProtectionPCModelPropertyName);
            }
         }
      }

      public string CurrentUserName {
         get { return _CurrentUserName; }
         set {
            if (_CurrentUserName != value) {
               _CurrentUserName = value;

               RaisePropertyChanged(CurrentUserNamePropertyName);
            }
         }
      }
      /// <summary>
      /// Message handlers are registered here, so the bootstrapper and restore notifications reach
      /// this instance from construction on. InitializeCommands is virtual and is called from this
      /// base constructor, so a derived override runs before the derived constructor body and must
      /// not rely on derived fields being set there.
      /// </summary>
      public LibShellViewModelBase() {
         RegisterMessages();
         InitializeCommands();
         if (LibString.IsNullOrEmpty(MfcCompanyLabel, true)) {
            MfcCompanyLabel = "Empresa";
         }
      }

      /// <summary>
      /// Every command reaches a virtual or private handler. ChooseUserCommand goes through the
      /// internal wrapper, so the user-change side effects run no matter how
      /// ExecuteChooseUserCommand is overridden.
      /// </summary>
      protected virtual void InitializeCommands() {
         ExitCommand = new RelayCommand(ExecuteExitCommand, () => { return true; });
         OnActivatedCommand = new RelayCommand(ExecuteOnActivatedCommand);
         OnLoadedCommand = new RelayCommand(ExecuteOnLoadedCommand);
         OnClosedCommand = new RelayCommand(ExecuteOnClosedCommand);

         ChooseUserCommand = new RelayCommand(ExecuteChooseUserCommandInternal);
         ChooseMultiFileControllersCommand = new RelayCommand<string>(ExecuteChooseMultiFileControllersCommand, CanExecuteChooseMultiFileControllersCommand);
         ManageLicenseCommand = new RelayCommand(ExecuteManageLicenseCommand, CanExecuteManageLicenseCommand);
         ConfigPrnSttCommand = new RelayCommand(ExecuteConfigPrnSttCommand, CanExecuteConfigPrnSttCommand);
         AboutCommand = new RelayCommand(ExecuteAboutCommand, CanExecuteAboutCommand);
         PASOnLineCommand = new RelayCommand(ExecutePASOnLineCommand, CanExecutePASOnLineCommand);
      }

      /// <summary>
      /// Like the other handlers in this class, it rethrows AccessViolationException and shows any
      /// other exception through LibMessages instead of letting it reach the dispatcher.
      /// </summary>
      protected virtual void ExecuteExitCommand() {
         try {
            Application.Current.MainWindow.Close();
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception ex) {
            LibMessages.RaiseError.ShowError(ex, "Error");
         }
      }

      /// <summary>
      /// Replaces the whole ribbon each time. It runs on load and again after the bootstrapper
      /// completes, so the menu is rebuilt once CurrentUserName and CanChooseMultiFileControllers
      /// have their startup values, both of which the menu builder reads.
      /// </summary>
      protected virtual void InitializeRibbonInternal() {
         RibbonData = new LibRibbonData();
         RibbonData.TabDataCollection = new ObservableCollection<LibRibbonTabData>();
         RibbonData.AddApplicationMenuData(CreateCyretraApplicationMenuData());
      }

      protected virtual void ExecuteOnLoadedCommand() {
         try {
            InitializeRibbonInternal();
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception ex) {
            LibMessages.RaiseError.ShowError(ex, "Error");
         }
      }

      protected virtual void ExecuteOnActivatedCommand() {
      }

      protected virtual void ExecuteOnClosedCommand() {
      }

      /// <summary>
      /// The record name is ignored; availability depends only on CanChooseMultiFileControllers.
      /// </summary>
      protected virtual bool CanExecuteChooseMultiFileControllersCommand(string valRecordName) {
         return CanChooseMultiFileControllers;
      }

      /// <summary>
      /// Refuses while any input window is open, otherwise picks the dialog. An empty record name
      /// or the company record name opens the full chooser, and any other name opens the
      /// single-record chooser.
      /// </summary>
      protected virtual void ExecuteChooseMultiFileControllersCommand(string valRecordName) {
         try {
            if (LibWindowsManager.IsThereAnyOpenInput()) {
               string vMessage = string.Format("Debe cerrar todas las pantallas para escoger {0}, {1} o {2}", MfcCompanyLabel, Mfc1Label, Mfc2Label);
               // The message names the company plus whichever single Mfc label is set. When both
               // labels are set, or both are empty, the final else names only the company label.
               if (LibString.IsNullOrEmpty(Mfc1Label) && !LibString.IsNullOrEmpty(Mfc2Label)) {
                  vMessage = string.Format("Debe cerrar todas las pantallas para escoger {0} o {1}", MfcCompanyLabel, Mfc2Label);
               }
               else if (!LibString.IsNullOrEmpty(Mfc1Label) && LibString.IsNullOrEmpty(Mfc2Label)) {
                  vMessage = string.Format("Debe cerrar todas las pantallas para escoger {0} o {1}", MfcCompanyLabel, Mfc1Label);
               }
               else {
                  vMessage = string.Format("Debe cerrar todas las pantallas para escoger {0}", MfcCompanyLabel);
               }
               LibMessages.MessageBox.Alert(this, vMessage, "IMPORTANTE");
            }
            else if (LibString.IsNullOrEmpty(valRecordName, true) || LibString.S1IsEqualToS2(valRecordName, MfcCompanyRecordName)) {
               ChooseAllMultiFileControllers();
            }
            else {
               ChooseMultiFileController(valRecordName);
            }
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep, "Error");
         }
      }

      /// <summary>
      /// Compares the user name before and after the overridable chooser runs. Global values are
      /// reloaded, and the selected component is reloaded, only when the name actually changed, so
      /// picking the same user again has no side effects.
      /// </summary>
      internal void ExecuteChooseUserCommandInternal() {
         try {
            if (LibWindowsManager.IsThereAnyOpenInput()) {
               LibMessages.MessageBox.Alert(this, "Debe cerrar todas las pantallas para escoger Usuario.", "IMPORTANTE");
               return;
            }
            string vOldUser = CurrentUserName;
            ExecuteChooseUserCommand();
            if (!LibString.S1IsEqualToS2(vOldUser, CurrentUserName)) {
               LoadGlobalValues();
               if(SelectedComponent != null) {
                  SelectedComponent.Reload();
               }
            }
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep);
         }
      }

      /// <summary>
      /// Hook expected to set CurrentUserName. InitializeLookAndFeelInternal calls it directly and
      /// shuts the application down if the name is still empty afterwards.
      /// </summary>
      protected virtual void ExecuteChooseUserCommand() {
      }

      /// <summary>
      /// Builds the application menu in this order: About, optional license item, separator,
      /// optional company chooser, change user, separator, optional support item, Exit. Conditions
      /// are evaluated at build time against CurrentUserName and the flags, which is why the ribbon
      /// is rebuilt after startup.
      /// </summary>
      private LibRibbonMenuButtonData CreateCyretraApplicationMenuData() {
         string vProgramInitials = string.Empty;
         if (LibDefGen.ProgramInfo != null) {
            vProgramInitials = LibDefGen.ProgramInfo.ProgramInitials;
         }


         LibRibbonMenuButtonData vMenuData = new LibRibbonMenuButtonData();

         vMenuData.ControlDataCollection.Add(new LibRibbonApplicationMenuItemData() {
            Label = "Acerca de",
            Command = AboutCommand,
            SmallImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/" + LibDefGen.IconoName(), UriKind.Relative),
            ToolTipTitle = "Acerca de",
            ToolTipDescription = "Acerca de"
         });


         if (!IsBsFExecutable()) {
            // The license item is offered outside cloud mode, or in cloud mode only to the user
            // named JEFE, and never for the BsF executable.
            if (!LibDefGen.IsRunningCloudMode() || (LibDefGen.IsRunningCloudMode() && LibString.S1IsEqualToS2(CurrentUserName, "JEFE"))) { //Se habilita Manejo de licencia para Preparar Produccion
               vMenuData.ControlDataCollection.Add(new LibRibbonApplicationMenuItemData() {
                  Label = "Administre su Licencia",
                  Command = ManageLicenseCommand,
                  SmallImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/License.png", UriKind.Relative),
                  ToolTipTitle = "Administre su Licencia",
                  ToolTipDescription = "Permite la gestión de la licencia del producto."
               });
            }
         }

         vMenuData.ControlDataCollection.Add(new LibRibbonApplicationMenuItemSeparatorData());
         // The company item passes MfcCompanyRecordName as its parameter, which routes
         // ExecuteChooseMultiFileControllersCommand to the full chooser.
         if (CanChooseMultiFileControllers && IsVisibleCompanyStatusBarRegion) {
            vMenuData.ControlDataCollection.Add(new LibRibbonApplicationMenuItemData() {
               Label = "Escoger Compañía",
               Command = ChooseMultiFileControllersCommand,
               SmallImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/Building.png", UriKind.Relative),
               CommandParameter = MfcCompanyRecordName,
               ToolTipTitle = "Escoger Compañía",
               ToolTipDescription = "Permite seleccionar la compañía actual."
            });
         }

         vMenuData.ControlDataCollection.Add(new LibRibbonApplicationMenuItemData() {
            Label = "Cambiar Usuario",
            Command = ChooseUserCommand,
            SmallImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/User.png", UriKind.Relative),
            ToolTipTitle = "Cambiar Usuario",
            ToolTipDescription = "Permite seleccionar el usuario actual."
         });
         vMenuData.ControlDataCollection.Add(new LibRibbonApplicationMenuItemSeparatorData());
         // Uses the same test as the support command's CanExecute, so the item appears only when
         // the command could run.
         if (CanExecutePASOnLineCommand()) {
            vMenuData.ControlDataCollection.Add(new LibRibbonApplicationMenuItemData() {
               Label = "Solicitar soporte",
               Command = PASOnLineCommand,
               SmallImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/MessageQuestion.png", UriKind.Relative),
               ToolTipTitle = "Solicitar soporte",
               ToolTipDescription = "Solicitar soporte"
            });
         }
         vMenuData.ControlDataCollection.Add(new LibRibbonApplicationMenuItemData() {
            Label = "Salir",
            Command = ExitCommand,
            SmallImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/close.png", UriKind.Relative),
            ToolTipTitle = "Salir (Ctrl + Q)",
            ToolTipDescription = "Cierra la aplicación."
         });

         return vMenuData;
      }

      /// <summary>
      /// Acts only while nothing is selected. It walks the admitted list in order and takes the
      /// first entry present in Components. It then selects the first module holding a component
      /// whose metadata Module equals that component's metadata Module, and selects the component
      /// inside it. This relies on LoadModules having built the modules, since SelectedModule is
      /// used right after the search.
      /// </summary>
      protected void SelectFirstComponent() {

         if (Components != null && SelectedComponent == null && _AdmittedComponents != null) {
            Lazy<ILibMefUilComponent, ILibMefUilComponentMetadata> vFirstComponent = null;
            foreach (LibComponentViewModel item in _AdmittedComponents) {
               vFirstComponent = Components.Where(c => c.Metadata.Name.Equals(item.Name, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
               if (vFirstComponent != null) {
                  break;
               }
            }

            if (vFirstComponent != null) {
               foreach (LibModuleViewModel module in Modules) {
                  if (module.Components.Where(m => m.Component.Metadata.Module == vFirstComponent.Metadata.Module).FirstOrDefault() != null) {
                     SelectedModule = module;
                     break;
                  }
               }

               SelectedModule.SelectComponent(vFirstComponent.Value);
               SelectedModule.UpdateSelectedComponent();
            }
         }
      }

      protected void RaiseCanExecuteChanged() {
         // When the component has a view, it is initialized first so the view's DataContext
         // exists; that DataContext is then scanned for commands. Without a view, the component
         // object itself is scanned.
         if (SelectedComponent != null && SelectedComponent.View != null) {
            SelectedComponent.InitializeIfNecessary();
            RaiseCanExecuteChanged(SelectedComponent.View.DataContext);
         }
         else if (SelectedComponent != null) {
            RaiseCanExecuteChanged(SelectedComponent);
         }
      }

      protected void RaiseCanExecuteChanged(object valObject) {
         if (valObject == null) {
            return;
         }
         // Picks public properties whose declared type is exactly RelayCommand or a closed
         // RelayCommand<T>. Commands exposed through an interface type such as ICommand are not
         // refreshed.
         PropertyInfo[] vPropertyInfoArray = valObject.GetType().GetProperties()
            .Where(p => p.PropertyType == typeof(RelayCommand) || (p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(RelayCommand<>))).ToArray();
         if (vPropertyInfoArray != null) {
            foreach (PropertyInfo vPropertyInfo in vPropertyInfoArray) {
               IRelayCommand vRelayCommand = vPropertyInfo.GetValue(valObject, null) as IRelayCommand;
               if (vRelayCommand != null) {
                  vRelayCommand.RaiseCanExecuteChanged();
               }
            }
         }
      }

      /// <summary>
      /// Splits the protection text on '-'. For example, "ABC - PC01" gives info "ABC" and model
      /// "PC01", and "ABC" gives info "ABC" with model "Master". A text with three or more parts
      /// shows the region but leaves both properties with their previous values.
      /// </summary>
      protected void SetStatusBarProtectionSecurityInfo() {
         string vProtectionSecurityInfo = LibDefGen.ProtectionSecurityInfoForPanelInMainForm();
         if (!LibString.IsNullOrEmpty(vProtectionSecurityInfo, true)) {
            IsVisibleProtectionStatusBarRegion = true;
            string[] vStrPC = vProtectionSecurityInfo.Split('-');
            if (vStrPC != null && vStrPC.Length == 2) {
               ProtectionSecurytyInfo = vStrPC[0].Trim();
               ProtectionPCModel = vStrPC[1].Trim();
            }
            else if (vStrPC != null && vStrPC.Length == 1) {
               ProtectionSecurytyInfo = vStrPC[0].Trim();
               ProtectionPCModel = "Master";
            }
         }
         else {
            IsVisibleProtectionStatusBarRegion = false;
         }
      }

      /// <summary>
      /// MEF calls this after the imports are filled; modules are built from whatever admitted list
      /// exists at that moment, so LoadProductAdmittedComponents has to run before composition for
      /// any module to appear.
      /// </summary>
      public virtual void OnImportsSatisfied() {
         try {
            LoadModules();
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep, "Error");
         }
      }

      protected virtual void InitializeLookAndFeel() {
      }

      /// <summary>
      /// Startup sequence started by the bootstrapper notification. Any path that does not reach
      /// the end of the success branch leaves vRequestCredentialSuccess false, so the application
      /// is shut down. That covers an empty user, wrong program initials, a version conflict or a
      /// failed restructure.
      /// </summary>
      private void InitializeLookAndFeelInternal(bool valTableWasRecentlyCreated) {
         bool vRequestCredentialSuccess = false;
         LibMessages.BackgroundWorker.ReportProgress("Solicitar Credenciales....", true);
         ExecuteChooseUserCommand();
         if (!LibString.IsNullOrEmpty(CurrentUserName, true)) {
            InitializeBackupSettings();
            string vProgramInitials = GetInitialsOfProgram();

            // The initials read from the version table must match the running program; otherwise
            // the database belongs to another product.
            if (LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, vProgramInitials)) {
               LibXmlDataParse vXmlVersion = GetTableVersionParser(LibDefGen.ProgramInfo.ProgramInitials);
               string vDataBaseCurrentVersionInDb = vXmlVersion.GetStringOrDefaultValue("DataBaseCurrentVersion");
               string vProgramCurrentVersionInDb = vXmlVersion.GetStringOrDefaultValue("ProgramCurrentVersion");

               string vCurrentVersionLibInDb = GetCurrentVersionLib();
               // Checks run in order, and the first failure stops startup. A read-only database
               // with any version mismatch fails first, then a library version in the database
               // newer than the running library, then a database version newer than the program's.
               // Only after these does the restructure step run.
               if (IsReadOnlyRMDBAndProgramVersionDontMatch(vCurrentVersionLibInDb, vProgramCurrentVersionInDb, vDataBaseCurrentVersionInDb)) {
                  LibMessages.MessageBox.Error(this, "Se ha detectado que está trabajando contra la base de datos histórica que contiene la información en BsF. y la versión del sistema no coincide." + Environment.NewLine +
                     Environment.NewLine + "El programa se cerrará.", "Versión incompatible");
               }
               else if (LibVersionApp.VersionAIsGreaterThanVersionB(vCurrentVersionLibInDb, LibDefGen.ProgramInfo.TelneVanVersion)) {
                  LibMessages.MessageBox.Error(this, "Está ejecutando el programa contra una base de datos de versión superior.\n" +
                     "Debe actualizar su programa para poder ejecutarlo.", "VERSIÓN LIBRERÍA");
               }
               else if (LibVersionApp.VersionAIsGreaterThanVersionB(vDataBaseCurrentVersionInDb, LibDefGen.ProgramInfo.DataBaseVersion)) {
                  LibMessages.MessageBox.Error(this, "Está ejecutando el programa contra una base de datos de versión superior.\n" +
                     "Debe actualizar su programa para poder ejecutarlo.", LibDefGen.ProgramInfo.ProgramName);
               }
               else if (ReestructureDBIfNeccesary(vProgramCurrentVersionInDb)) {
                  UnzipReportsIfNeccesary(valTableWasRecentlyCreated);

                  LoadGlobalValues();
                  SetStatusBarProtectionSecurityInfo();
                  InitializeLookAndFeel();
                  SelectFirstComponent();
                  vRequestCredentialSuccess = true;
                  _LibNotificationProcess.ManagementBeginsNotifications(true);
               }
            }
            else {
               LibMessages.MessageBox.Error(null, "Usted está tratando de ejecutar el sistema contra una base de datos que no le corresponde.", "Producto Desactualizado");
            }
         }

         if (!vRequestCredentialSuccess && Application.Current != null) {
            Application.Current.Shutdown();
         }
      }

      /// <summary>
      /// First completes each admitted entry: it links the matching component, case-insensitively,
      /// and fills Module, SubModule and image path from metadata only where the XML left them
      /// blank. Entries without a matching component are then dropped, and the rest are grouped by
      /// Module into new modules appended to Modules. For example, admitted A (Module "M1") and B
      /// (blank Module) whose metadata Module is "M1" form one module M1 holding A and B.
      /// </summary>
      private void LoadModules() {
         if (_AdmittedComponents == null || Components == null) {
            return;
         }

         foreach (LibComponentViewModel vAdmitted in _AdmittedComponents) {
            vAdmitted.Component = Components.Where(i => i.Metadata.Name.Equals(vAdmitted.Name, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();

            if (vAdmitted.Component != null) {
               if (string.IsNullOrWhiteSpace(vAdmitted.Module)) {
                  vAdmitted.Module = vAdmitted.Component.Metadata.Module;
               }

               if (string.IsNullOrWhiteSpace(vAdmitted.SubModule)) {
                  vAdmitted.SubModule = vAdmitted.Component.Metadata.SubModule;
               }
               if (string.IsNullOrWhiteSpace(vAdmitted.PathOfModuleImage)) {
                  vAdmitted.PathOfModuleImage = vAdmitted.Component.Metadata.PathOfModuleImage;
               }
            }
         }

         var vModulesGroup = _AdmittedComponents.Where(i => i.Component != null).GroupBy(i => i.Module);

         foreach (var item in vModulesGroup) {
            LibComponentViewModel vComponentViewModel = item.FirstOrDefault();

            LibModuleViewModel vNewModule = new LibModuleViewModel() { Name = item.Key, Components = new ObservableCollection<LibComponentViewModel>(item) };
            // A module's image comes from the first entry in its group with a non-empty image
            // path, so one entry with a path is enough for the whole group.
            string vPathOfModuleImage = item.Where(i => !LibString.IsNullOrEmpty(i.PathOfModuleImage, true)).Select(i => i.PathOfModuleImage).FirstOrDefault();

            if (vComponentViewModel != null && !LibString.IsNullOrEmpty(vPathOfModuleImage, true)) {
               vNewModule.Image = new Uri(vPathOfModuleImage, UriKind.Relative);
            }


            vNewModule.Module = item.Key;

            // Relays the module's own SelectedComponent change as this shell's SelectedComponent
            // and RibbonData changes, so the ribbon tabs follow selections made inside a module.
            vNewModule.PropertyChanged += (object s, PropertyChangedEventArgs e) => {
               if (e.PropertyName == SelectedComponentPropertyName) {
                  RaisePropertyChanged(SelectedComponentPropertyName);
                  RaisePropertyChanged(RibbonDataPropertyName);
               }
            };

            Modules.Add(vNewModule);
         }
      }

      /// <summary>
      /// Prefers the Module of the admitted entry whose name matches exactly, with case counting,
      /// and falls back to the component's metadata Module when none matches or the match has a
      /// blank Module.
      /// </summary>
      private string GetGroupName(ILibMefUilComponentMetadata valComponentMetadata) {
         string vGroup = string.Empty;
         if (_AdmittedComponents != null) {
            vGroup = _AdmittedComponents.Where(i => i.Name == valComponentMetadata.Name).Select(i => i.Module).FirstOrDefault();
         }
         if (string.IsNullOrWhiteSpace(vGroup)) {
            vGroup = valComponentMetadata.Module;
         }
         return vGroup;
      }

      /// <summary>
      /// Parses the product's admitted-components XML. Every element below each UilComponents child
      /// of the root becomes an entry, at any depth, and a missing attribute becomes an empty
      /// string. For example, &lt;C Name="X" Module="M"/&gt; yields Name X, Module M and blank
      /// SubModule and image path. Entries are appended, so loading twice duplicates them. Null
      /// bytes do nothing, and a parse error is shown and skips ClearListOfComponentsNotAllowed.
      /// </summary>
      protected void LoadProductAdmittedComponents(byte[] valResourceBytes) {
         if (valResourceBytes == null) {
            return;
         }

         try {
            using (var vStream = new MemoryStream(valResourceBytes)) {
               using (var vReader = System.Xml.XmlReader.Create(vStream)) {
                  XDocument vProductAdmittedComponents = XDocument.Load(vReader);

                  if (vProductAdmittedComponents != null) {
                     foreach (XElement item in vProductAdmittedComponents.Root.Elements("UilComponents").Descendants()) {
                        string vComponentName = item.Attribute("Name") != null ? item.Attribute("Name").Value : string.Empty;
                        string vModuleName = item.Attribute("Module") != null ? item.Attribute("Module").Value : string.Empty;
                        string vSubModuleName = item.Attribute("SubModule") != null ? item.Attribute("SubModule").Value : string.Empty;
                        string vPathOfModuleImage = item.Attribute("PathOfModuleImage") != null ? item.Attribute("PathOfModuleImage").Value : string.Empty;
                        _AdmittedComponents.Add(new LibComponentViewModel() { Name = vComponentName, Module = vModuleName, SubModule= vSubModuleName, PathOfModuleImage = vPathOfModuleImage });
                     }
                  }
               }
            }
            ClearListOfComponentsNotAllowed();
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep, "Error");
         }
      }

      /// <summary>
      /// Each progress report shows the bar and copies mode, percentage and primary message into
      /// the bound properties.
      /// </summary>
      private void OnBackgroundWorkerReportProgress(LibReportProgressEventArgs valArgs) {
         IsVisibleProgressBar = true;
         ReportProgressBarIsIndeterminate = valArgs.IsIndeterminate;
         ProgressBarValue = (decimal)valArgs.PercentProgress;
         ProgressBarText = valArgs.PrimaryMessage;
      }

      /// <summary>
      /// Refreshes the status-bar values from the global-values memory after a choice. Each pair is
      /// read only when both its record and field names are set. Mfc1 and Mfc2 are read through the
      /// friendly field names, while their guards test the plain field names. Each read has its own
      /// empty catch, so one missing value leaves the others unaffected, and the selected component
      /// is reloaded at the end.
      /// </summary>
      protected virtual void OnChooseMultiFileControllersSuccess() {
         if (!LibString.IsNullOrEmpty(MfcCompanyRecordName, true) && !LibString.IsNullOrEmpty(MfcCompanyFieldName, true)) {
            try {
               CompanyName = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString(MfcCompanyRecordName, MfcCompanyFieldName);
            }
            catch (Exception) {
            }
         }
         if (!LibString.IsNullOrEmpty(Mfc1RecordName, true) && !LibString.IsNullOrEmpty(Mfc1FieldName, true)) {
            try {
               Mfc1Value = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString(Mfc1RecordName, Mfc1FieldForFrindlyName);
            }
            catch (Exception) {
            }
         }
         if (!LibString.IsNullOrEmpty(Mfc2RecordName, true) && !LibString.IsNullOrEmpty(Mfc2FieldName, true)) {
            try {
               Mfc2Value = LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesGetString(Mfc2RecordName, Mfc2FieldForFrindlyName);
            }
            catch (Exception) {
            }
         }
         ReloadSelectedComponent();
      }

      /// <summary>
      /// Only the displayed values are cleared; the global-values memory is left as it is.
      /// </summary>
      protected virtual void OnChooseMultiFileControllersFail() {
         CompanyName = string.Empty;
         Mfc1Value = string.Empty;
         Mfc2Value = string.Empty;
      }

      /// <summary>
      /// Defaults to a non-modal, non-resizable editor. The bool returned by
      /// LibMessages.EditViewModel.ShowEditor is what the choose methods treat as the dialog being
      /// accepted.
      /// </summary>
      protected virtual bool ShowEditor(ViewModelBase valViewModel) {
         return ShowEditor(valViewModel, false, false);
      }

      protected virtual bool ShowEditor(ViewModelBase valViewModel, bool valShowInputAsModal) {
         return ShowEditor(valViewModel, valShowInputAsModal, false);
      }

      protected virtual bool ShowEditor(ViewModelBase valViewModel, bool valShowInputAsModal, bool valWindowsCanResize) {
         return LibMessages.EditViewModel.ShowEditor(valViewModel, valShowInputAsModal, valWindowsCanResize);
      }

      /// <summary>
      /// The string notification is handled as restore-data completion: its Content is used as an
      /// Mfc record name and its Notification text as the choose parameter.
      /// </summary>
      private void RegisterMessages() {
         LibMessages.BackgroundWorker.RegisterReportProgressCompleted(this, OnOnBackgroundWorkerReportProgressCompleted);
         LibMessages.BackgroundWorker.RegisterReportProgress(this, OnBackgroundWorkerReportProgress);
         LibMessages.Notification.Register<TelneVan.Aos.UI.Composition.LibMefBootstrapper>(this, OnBootstrapperComplete);
         LibMessages.Notification.Register<string>(this, OnRestoreDataCompleted);
      }

      /// <summary>
      /// Runs the startup sequence, then rebuilds the ribbon so the menu reflects the chosen user
      /// and company flags. The finally block ends the progress display even when startup throws.
      /// </summary>
      private void OnBootstrapperComplete(NotificationMessage<TelneVan.Aos.UI.Composition.LibMefBootstrapper> valNotification) {
         try {
            InitializeLookAndFeelInternal(valNotification.Content.TableWasRecentlyCreated);
            InitializeRibbonInternal();
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep, "Error");
         }
         finally {
            LibMessages.BackgroundWorker.ReportProgressCompleted(LibProgressCompletedEventArgs.eReason.OK, true);
         }
      }

      /// <summary>
      /// Load order is library values, then an automatic backup if one is due, then application
      /// values, then Mfc selection, then component values. Mfc selection runs before component
      /// values are loaded. When the company component reports no records,
      /// CallInsertMultiFileController runs instead of the selection steps. Any exception is shown,
      /// not rethrown.
      /// </summary>
      private void LoadGlobalValues() {
         try {
            LoadGlobalValuesLibrary();

            GenerateAutomaticBackup(true);

            LoadGlobalValuesApplication();

            if (ExistAnyMultiFileController()) {
               RequestContactInformation();
               LoadMultiFileControllers();
            }
            else {
               CallInsertMultiFileController();
            }
            LoadGlobalValuesComponents();
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep);
         }
      }

      private void LoadGlobalValuesLibrary() {
         if (GlobalValues != null && GlobalValues.Count > 0) {
            var vGlobalValuesLib = GlobalValues.Where(i => i.Type == eGlobalValueType.LIBRARY);
            foreach (ILibMefGlobalValues vGlobalValues in vGlobalValuesLib) {
               vGlobalValues.LoadCurrentValues();
            }
         }
      }

      /// <summary>
      /// The completion hook runs only when at least one global-values import exists, even if none
      /// of them has the APPLICATION type.
      /// </summary>
      protected virtual void LoadGlobalValuesApplication() {
         if (GlobalValues != null && GlobalValues.Count > 0) {
            var vGlobalValuesApp = GlobalValues.Where(i => i.Type == eGlobalValueType.APPLICATION);
            foreach (ILibMefGlobalValues vGlobalValues in vGlobalValuesApp) {
               vGlobalValues.LoadCurrentValues();
            }
            OnLoadGlobalValuesApplicationCompleted();
         }
      }

      protected virtual void OnLoadGlobalValuesApplicationCompleted() {
      }

      /// <summary>
      /// Loads every COMPONENT entry and collects the names of those whose LoadCurrentValues
      /// returns false. The completion hook runs before the failure check, and the collected names
      /// are then thrown in one ProgrammerException. For example, failures in A and B give the
      /// prefix text followed by A and B on separate lines. An empty or null import list is also
      /// thrown as a ProgrammerException.
      /// </summary>
      protected virtual void LoadGlobalValuesComponents() {
         if (GlobalValues != null && GlobalValues.Count > 0) {
            StringBuilder vndMessage = new StringBuilder();
            var vGlobalValuesApp = GlobalValues.Where(i => i.Type == eGlobalValueType.COMPONENT);
            foreach (ILibMefGlobalValues vGlobalValues in vGlobalValuesApp) {
               if (!vGlobalValues.LoadCurrentValues()) {
                  vndMessage.AppendLine(vGlobalValues.Name);
               }
            }
            OnLoadGlobalValuesComponentsCompleted();
            if (vndMessage.Length > 0) {
               vndMessage.Insert(0, "La carga de los siguientes valores globales no se realizó correctamente: ");
               throw new ProgrammerException(vndMessage.ToString());
            }
         }
         else {
            StringBuilder vMessage = new StringBuilder();
            vMessage.Append("No se encontró ningun componente para escoger parámetros. ");
            vMessage.Append("Verifique que en Brl haya alguna clase que implemente la interfaz: ILibMefGlobalValues");
            throw new ProgrammerException(vMessage.ToString());
         }
      }

      protected virtual void OnLoadGlobalValuesComponentsCompleted() {
      }

      /// <summary>
      /// Checks data requirements first. When the last-used-company setting is on and a last
      /// company is known, the company and Mfc values are chosen silently. Otherwise the full
      /// chooser opens, either because the last company is unknown or because the choose-on-startup
      /// setting is on. With neither setting on, nothing is chosen. The completion hook runs in the
      /// finally block in every case.
      /// </summary>
      protected virtual void LoadMultiFileControllers() {
         try {
            CloseAppIfNotMeetDataRequirements();
            if (LibCurrentSettings.ChooseLastUsedCompany) {
               if (!LibString.IsNullOrEmpty(LastUsedCompany)) {
                  ChooseLastUsedCompany();
                  ChooseLastUsedMfcs();
               } else {
                  LibMessages.BackgroundWorker.ReportProgress("Escoger Controladores de Multiarchivo....", true);
                  ChooseAllMultiFileControllers();
               }
            }
            else if (LibCurrentSettings.ChooseCompanyOnStartup) {
               LibMessages.BackgroundWorker.ReportProgress("Escoger Controladores de Multiarchivo....", true);
               ChooseAllMultiFileControllers();
            }
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep, "Error");
         }
         finally {
            OnLoadMultiFileControllersCompleted();
         }
      }

      /// <summary>
      /// Loads the Mfc info of each deduplicated component into the global values. The try wraps
      /// the whole loop, so the first failure silently ends it, and the remaining components stay
      /// unloaded.
      /// </summary>
      protected virtual void OnLoadMultiFileControllersCompleted() {
         if (ChooseMfcComponent == null) {
            return;
         }
         try {
            foreach (LibMfcViewModelBase item in ChooseMfcComponent) {
               LibGlobalValues.Instance.LoadMFCInfoFromAppMemInfo(item.MFCRecordName, item.MFCFieldName, item.MFCFieldType);
            }
         }
         catch (Exception) {
         }
      }

      /// <summary>
      /// Hidden for the backup, licensing, database-administration and planning products, the
      /// student edition and the BsF executable.
      /// </summary>
      private bool CanExecuteManageLicenseCommand() {
         return LibDefGen.ProgramInfo.ProgramInitials != LibProduct.GetInitialsMiBackup() &&
                     LibDefGen.ProgramInfo.ProgramInitials != LibProduct.GetInitialsLicenciamiento() &&
                     LibDefGen.ProgramInfo.ProgramInitials != LibProduct.GetInitialsAdmBDD() &&
                     !LibDefGen.IsStudentEdition() && !IsBsFExecutable() && LibDefGen.ProgramInfo.ProgramInitials != LibProduct.GetInitialsPlanning();
      }

      /// <summary>
      /// A changed license shuts the application down; the command refuses while any input window
      /// is open.
      /// </summary>
      private void ExecuteManageLicenseCommand() {
         try {
            if (LibWindowsManager.IsThereAnyOpenInput()) {
               LibMessages.MessageBox.Alert(this, "Debe cerrar todas las pantallas para poder Administrar Licencia", "IMPORTANTE");
               return;
            }
            bool vLicenceModified;
            LibProteccion.ManageLicense(out vLicenceModified);
            if (vLicenceModified && Application.Current != null) {
               Application.Current.Shutdown();
            }
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep, "Error");
         }
      }


      protected virtual bool CanExecuteConfigPrnSttCommand() {
         return true;
      }

      protected virtual void ExecuteConfigPrnSttCommand() {
      }

      /// <summary>
      /// Sends the restructure request through the MVVM Light messenger under the token equal to
      /// the message type's name. The result is read from the message after Send returns, so the
      /// recipient has to do its work synchronously and set Suceess, and a false result makes
      /// startup shut down.
      /// </summary>
      protected virtual bool ReestructureDBIfNeccesary(string valProgramCurrentVersionInDb) {
         LibRestructureDbMessage vNotification = new LibRestructureDbMessage();
         vNotification.RestructureApp = GetRestructureApp();
         vNotification.RestructureLib = GetRestructureLib();
         vNotification.ProgramCurrentVersionInDb = valProgramCurrentVersionInDb;
         Messenger.Default.Send(vNotification, typeof(LibRestructureDbMessage).Name);
         return vNotification.Suceess;
      }

      private void ReloadSelectedComponent() {
         if (SelectedComponent != null) {
            SelectedComponent.Reload();
         }
      }

      protected virtual bool CanExecuteAboutCommand() {
         return true;
      }

      /// <summary>
      /// Reads the server and catalog from the "Datos" connection string and passes them joined as
      /// catalog, "||", server to the About view.
      /// </summary>
      protected virtual void ExecuteAboutCommand() {
         try {
            string dataSource = InfoConexionDataBase("Data Source");
            string initialCatalog = InfoConexionDataBase("Initial Catalog");

            LibMessages.AboutView.ShowAboutView(
               LibDefGen.ProgramInfo.ProgramName,
               LibDefGen.ProgramInfo.ProgramType,
               LibDefGen.ProgramInfo.DateOfVersion,
               LibDefGen.ProgramInfo.ProgramVersion,
               LibDefGen.ProgramInfo.TelneVanVersion + " - " + LibProteccion.VersionProteccion,
               LibDefGen.ProgramInfo.TelneVanDateOfVersion,
               LibDefGen.GetDataBaseInfoServerEdition(),
               initialCatalog + "||" + dataSource,
               LibDefGen.DataPath(LibDefGen.ProgramInfo.ProgramInitials),
               LibDate.Today(),
               CurrentUserName,
               LibDefGen.ProgramInfo.Country,
               LibDefGen.CyretraWebSite(),
               LibDefGen.CyretraEMail(LibDefGen.ProgramInfo.Country),
               LibDefGen.CyretraPhoneNumber(LibDefGen.ProgramInfo.Country),
               LibDefGen.IconoName()
            );
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep, "Error");
         }
      }

      /// <summary>
      /// Selects one Mfc record with the given parameter; callers that reuse a remembered value
      /// append "*" to it. Choosing the company record is refused when the company component
      /// reports no records. On success it writes the GpParameters element, passed through
      /// AddEspecialGlobalValues, and the component's XML keyed by its record name, loads the Mfc
      /// info and runs the success hook. When the component is missing or its ChooseCommand refuses
      /// the parameter, the fail hook runs and only GpParameters is written.
      /// </summary>
      protected virtual void ChooseOneMultiFileController(string valRecordName, string valParameter) {
         if (ChooseMfcComponent == null) {
            return;
         }

         if (LibString.S1IsEqualToS2(valRecordName, MfcCompanyRecordName)) {
            LibMfcViewModelBase vMfcCompanyComponent = ChooseMfcComponent.Where(i => i.MFCRecordName == MfcCompanyRecordName).FirstOrDefault();
            if (vMfcCompanyComponent != null && !vMfcCompanyComponent.ExistAny()) {
               LibMessages.MessageBox.Alert(this, "Para utilizar la opción de escoger Empresa debe ingresar al menos una.", "Escoger " + MfcCompanyLabel);
               return;
            }
         }

         // Here the record name must match exactly, with case counting, while the company test
         // above uses LibString.S1IsEqualToS2.
         LibMfcViewModelBase vMfcComponent = ChooseMfcComponent.Where(i => i.MFCRecordName == valRecordName).FirstOrDefault();
         if (vMfcComponent != null && vMfcComponent.ChooseCommand.CanExecute(valParameter)) {
            vMfcComponent.InitializeViewModel();
            vMfcComponent.ChooseCommand.Execute(valParameter);
            LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesAddOrReplace(AddEspecialGlobalValues(new XElement("GpParameters")));
            LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesAddOrReplace(vMfcComponent.XmlAppMemoryInfo, valRecordName);
            LibGlobalValues.Instance.LoadMFCInfoFromAppMemInfo(vMfcComponent.MFCRecordName, vMfcComponent.MFCFieldName, vMfcComponent.MFCFieldType);
            OnChooseMultiFileControllersSuccess();
         }
         else {
            OnChooseMultiFileControllersFail();
            LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesAddOrReplace(AddEspecialGlobalValues(new XElement("GpParameters")));
         }
      }

      /// <summary>
      /// Opens the chooser over all Mfc components in company, Mfc1, Mfc2 order, with the dialog
      /// header taken from the first one. The company is preset to CompanyName, or to
      /// LastUsedCompany when CompanyName is empty. On accept, GpParameters and every component XML
      /// that is not null are written to the global values and their Mfc info loaded. A cancelled
      /// dialog changes nothing and does not run the fail hook.
      /// </summary>
      protected virtual void ChooseAllMultiFileControllers() {
         if (ChooseMfcComponent == null) {
            return;
         }

         LibMfcViewModelBase vMfcCompanyComponent = ChooseMfcComponent.Where(i => i.MFCRecordName == MfcCompanyRecordName).FirstOrDefault();
         if (vMfcCompanyComponent != null && !vMfcCompanyComponent.ExistAny()) {
            LibMessages.MessageBox.Alert(this, "Para utilizar la opción de escoger Empresa debe ingresar al menos una.", "Escoger " + MfcCompanyLabel);
            return;
         }

         List<LibMfcViewModelBase> vChooseMfcComponent = BuildOrderedChooseMfcComponents();
         LibMfcViewModelBase vFirstMfcComponent = vChooseMfcComponent.FirstOrDefault();
         string valHeaderName = "Escoger " + MfcCompanyRecordName;
         if (vFirstMfcComponent != null) {
            valHeaderName = "Escoger " + vFirstMfcComponent.MFCRecordDisplayName;
         }

         string vCompany = LibString.IsNullOrEmpty(CompanyName, true) ? LastUsedCompany : CompanyName;
         LibChooseCurrentMfcViewModel vDialogMfc = new LibChooseCurrentMfcViewModel(valHeaderName, vChooseMfcComponent);
         vDialogMfc.InitializeViewModel(MfcCompanyRecordName, vCompany);
         if (ShowEditor(vDialogMfc)) {
            LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesAddOrReplace(AddEspecialGlobalValues(new XElement("GpParameters")));
            foreach (LibMfcViewModelBase item in vDialogMfc.ChooseMfcComponents) {
               if (item.XmlAppMemoryInfo != null) {
                  LibGlobalValues.Instance.GetAppMemInfo().GlobalValuesAddOrReplace(item.XmlAppMemoryInfo, item.MFCRecordName);
                  LibGlobalValues.Instance.LoadMFCInfoFromAppMemInfo(item.MFCRecordName, item.MFCFieldName, item.MFCFieldType);
               }
            }
            OnChooseMultiFileControllersSuccess();
         }
      }

      /// <summary>
      /// Hook for adding children to the GpParameters element before it is stored; the base returns
      /// the element unchanged.
      /// </summary>
      protected virtual XElement AddEspecialGlobalValues(XElement valGlobalValuesElement) {
         return valGlobalValuesElement;
      }

      protected virtual void ChooseLastUsedCompany() {
         ChooseOneMultiFileController(MfcCompanyRecordName, LastUsedCompany + "*");
      }

      /// <summary>
      /// Appends at the end of the application menu; this overload reads RibbonData before the null
      /// check in the other one, so the ribbon has to exist.
      /// </summary>
      protected virtual void InsertMenuGButton(LibRibbonApplicationMenuItemData valButton) {
         InsertMenuGButton(RibbonData.ApplicationMenuData.ControlDataCollection.Count, valButton);
      }

      protected virtual void InsertMenuGButton(int valIndexOf, LibRibbonApplicationMenuItemData valButton) {
         if (RibbonData != null) {
            RibbonData.ApplicationMenuData.ControlDataCollection.Insert(valIndexOf, valButton);
         }
      }

      /// <summary>
      /// Orders the deduplicated components as company, Mfc1, Mfc2, then all others in import
      /// order, but the others are added only when there are more than three components. For
      /// example, [Area, Company, Branch, Project] with Mfc1 = Branch and Mfc2 = Project gives
      /// [Company, Branch, Project, Area]. With only [Company, Branch, Area] and the same settings,
      /// the result is [Company, Branch], since the count is three.
      /// </summary>
      private List<LibMfcViewModelBase> BuildOrderedChooseMfcComponents() {
         List<LibMfcViewModelBase> vOrderedCompaniesChooseMfcComponent = new List<LibMfcViewModelBase>();
         LibMfcViewModelBase vMfcCompany = ChooseMfcComponent.Find(i => i.MFCRecordName == MfcCompanyRecordName);
         if (vMfcCompany != null) {
            vOrderedCompaniesChooseMfcComponent.Add(vMfcCompany);
         }
         LibMfcViewModelBase vMfc1 = ChooseMfcComponent.Find(i => i.MFCRecordName == Mfc1RecordName);
         if (vMfc1 != null) {
            vOrderedCompaniesChooseMfcComponent.Add(vMfc1);
         }
         LibMfcViewModelBase vMfc2 = ChooseMfcComponent.Find(i => i.MFCRecordName == Mfc2RecordName);
         if (vMfc2 != null) {
            vOrderedCompaniesChooseMfcComponent.Add(vMfc2);
         }

         if (ChooseMfcComponent.Count > 3) {
            var vMoreChooseMfcComponent = ChooseMfcComponent.Where(i => (!LibString.S1IsEqualToS2(i.MFCRecordName, MfcCompanyRecordName)) && (!LibString.S1IsEqualToS2(i.MFCRecordName, Mfc1RecordName)) && (!LibString.S1IsEqualToS2(i.MFCRecordName, Mfc2RecordName)));
            if (vMoreChooseMfcComponent != null) {
               vOrderedCompaniesChooseMfcComponent.AddRange(vMoreChooseMfcComponent);
            }
         }
         return vOrderedCompaniesChooseMfcComponent;
      }

      /// <summary>
      /// Hook run right after a user has been chosen during startup, before the program and version
      /// checks.
      /// </summary>
      protected virtual void InitializeBackupSettings() {
      }

      /// <summary>
      /// Support is offered only for commercial builds run outside the IDE that are not a demo or
      /// an internal system, and only when PASOnLine use is switched on.
      /// </summary>
      protected virtual bool CanExecutePASOnLineCommand() {
         return (LibDefGen.IsCommercialSoftware() && !LibApp.IsRunningFromIde() && !LibDefGen.IsDemoProgram && !LibDefGen.IsInternalSystem() && LibDefGen.UsePASOnLine);
      }

      /// <summary>
      /// The JEFE user and IDE runs get an information message instead. Otherwise read-required
      /// notifications are shown, and a non-error RequestSupportMessage is sent.
      /// </summary>
      protected virtual void ExecutePASOnLineCommand() {
         try {
            if (LibString.S1IsEqualToS2(CurrentUserName, "JEFE")) {
               LibMessages.MessageBox.Information(this, "Esta opción solo está disponible para ejecutarse por usuarios distintos a JEFE.", "Solicitar soporte");
            }
            else if (LibApp.IsRunningFromIde()) {
               LibMessages.MessageBox.Information(this, "Esta opción solo está disponible para ejecutarse en entorno de ejecutable.", "Solicitar soporte");
            }
            else {
               _LibNotificationProcess.DisplaysNotificationsTypeReadRequired();
               var vRequestSupportOnline = new RequestSupportMessage();
               vRequestSupportOnline.IsError = false;
               vRequestSupportOnline.ErrorInfo = string.Empty; 
               if (vRequestSupportOnline != null) {
                  LibMessagesBase.RequestSupportOnline.Send(vRequestSupportOnline);
               }
            }
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep, "Solicitar soporte");
         }
      }

      /// <summary>
      /// Acts only on a 32-bit platform when IsUP is false and actions are not locked yet. A
      /// pending failure notification is shown once: it then locks actions, refreshes the
      /// protection status text and clears the pending flag. Otherwise, if no check is running, it
      /// marks one as running and starts LibVFL.CheckProduct through delegate BeginInvoke, which
      /// .NET Framework supports but .NET Core does not.
      /// </summary>
      private void VFL() {
         try {
            if (LibSessionParameters.PlatformArchitecture == eCPUArchitecture.CPUArchitecture_32 &&
               !LibDefGen.IsUP() && !LibDefGen.LockAccessToActionsForFailedLicenseRevalidation) {
               if (LibDefGen.SendNotificationForFailedLicenseRevalidation) {
                  LibMessages.MessageBox.Information(this, MessageBySecurityDetection(), string.Concat(LibDefGen.ProgramInfo.ProgramName, " V-", LibDefGen.ProgramInfo.ProgramVersion));
                  LibDefGen.LockAccessToActionsForFailedLicenseRevalidation = true;
                  SetStatusBarProtectionSecurityInfo();
                  LibDefGen.SendNotificationForFailedLicenseRevalidation = false;
               }
               else if (!LibDefGen.IsRunningLicenseRevalidation) {
                  LibDefGen.IsRunningLicenseRevalidation = true;
                  DelegateConfigurationProcess vRunConfigurationProcessDelegate = new DelegateConfigurationProcess(new LibVFL().CheckProduct);
                  _AsyncLicenseRevalidation = vRunConfigurationProcessDelegate.BeginInvoke(LicenseRevalidationCallBack, null);
               }
            }
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep, string.Concat(LibDefGen.ProgramInfo.ProgramInitials, " V-", LibDefGen.ProgramInfo.ProgramVersion));
         }
      }

      public delegate void DelegateConfigurationProcess();

      /// <summary>
      /// Runs on the worker thread when the check ends and only clears the running flag, so a later
      /// VFL call can start another check.
      /// </summary>
      private void LicenseRevalidationCallBack(IAsyncResult async) {
         LibDefGen.IsRunningLicenseRevalidation = false;
      }

      /// <summary>
      /// Builds the demo-mode notice with the data-entry limit date in dd/MM/yyyy format. The
      /// master PC is told to restart, while other PCs are told to wait for the master, with its
      /// name added when one is known.
      /// </summary>
      private string MessageBySecurityDetection() {
         string vMessage = string.Empty;
         StringBuilder vndStringBuilder = new StringBuilder();
         vndStringBuilder.AppendLine("Se ha detectado una situación con su Licencia, el programa quedará en DEMO.");
         vndStringBuilder.AppendLine();
         vndStringBuilder.AppendLine("La fecha tope para ingreso de datos quedará en " + LibConvert.ToStr(LibDefGen.DateLimitForEnterData, "dd/MM/yyyy") + ", esto puede crear inconsistencia en su data.");
         vndStringBuilder.AppendLine();
         if (LibDefGen.IsPcMaster()) {
            vndStringBuilder.AppendLine("Para corregir debe salir del Sistema y volver a ingresar.");
         }
         else {
            vndStringBuilder.AppendLine("Para corregir debe salir del Sistema y volver a ingresar una vez que el Computador Máster haya entrado y revalidado la Licencia.");
            if (LibString.Len(LibDefGen.NameOfComputerMaster, true) > 0) {
               vndStringBuilder.AppendLine("El nombre del computador MASTER actualmente es: " + LibDefGen.NameOfComputerMaster);
            }
         }

         return vndStringBuilder.ToString();
      }

      /// <summary>
      /// Re-selects the restored record with the notification's parameter, runs the success hook
      /// again, refreshes the ribbon and the commands' CanExecute, and ends the progress display in
      /// the finally block.
      /// </summary>
      private void OnRestoreDataCompleted(NotificationMessage<string> valNotification) {
         try {
            ChooseOneMultiFileController(valNotification.Content, valNotification.Notification);
            OnChooseMultiFileControllersSuccess();
            RaisePropertyChanged(RibbonDataPropertyName);
            RaiseCanExecuteChanged();
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep, "Error");
         }
         finally {
            LibMessages.BackgroundWorker.ReportProgressCompleted(LibProgressCompletedEventArgs.eReason.OK, true);
         }
      }

      /// <summary>
      /// Exact, case-sensitive match on the record name; returns null for an empty name or no
      /// match.
      /// </summary>
      LibMfcViewModelBase ILibMainProcess.GetMfcComponent(string valMFCRecordName) {
         if (ChooseMfcComponent == null || LibString.IsNullOrEmpty(valMFCRecordName)) {
            return null;
         }
         return ChooseMfcComponent.Where(i => i.MFCRecordName == valMFCRecordName).FirstOrDefault();
      }

      /// <summary>
      /// When the company component reports no records, both global-value XML documents are emptied
      /// and the status values are cleared first. The choose call that follows then shows the
      /// need-a-company alert instead of selecting.
      /// </summary>
      void ILibMainProcess.ChooseCompany(string valCompanyName) {
         try {
            LibMfcViewModelBase vMfcCompanyComponent = ChooseMfcComponent.Where(i => i.MFCRecordName == MfcCompanyRecordName).FirstOrDefault();
            if (vMfcCompanyComponent != null && !vMfcCompanyComponent.ExistAny()) {
               LibGlobalValues.Instance.GetAppMemInfo().DocumentElement.RemoveAll();
               LibGlobalValues.Instance.GetMfcInfo().DocumentElement.RemoveAll();
               OnChooseMultiFileControllersFail();
            }
            ChooseOneMultiFileController(MfcCompanyRecordName, valCompanyName);
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep);
         }
      }

      void ILibMainProcess.ChooseMfc(string valMFCRecordName, string valParameterValue) {
         try {
            ChooseOneMultiFileController(valMFCRecordName, valParameterValue);
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep);
         }
      }

      /// <summary>
      /// Creates the first record of an Mfc only when none exists and the component allows creation
      /// on start; returns false when skipped or when creation throws.
      /// </summary>
      bool ILibMainProcess.TryExecuteCreateMfc(string valMFCRecordName) {
         bool vResult = false;
         try {
            if (ChooseMfcComponent == null || LibString.IsNullOrEmpty(valMFCRecordName)) {
               return false;
            }
            LibMfcViewModelBase vMfcComponent = ChooseMfcComponent.Where(i => i.MFCRecordName == valMFCRecordName).FirstOrDefault();
            if (vMfcComponent != null && !vMfcComponent.ExistAny() && vMfcComponent.CanCreateOnStart()) {
               vResult = vMfcComponent.ExecuteCreate();
            }
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep);
         }
         return vResult;
      }

      /// <summary>
      /// Unlike the private LoadGlobalValues, this reloads the three groups only; it makes no
      /// backup and no Mfc selection.
      /// </summary>
      void ILibMainProcess.LoadGlobalValues() {
         try {
            LoadGlobalValuesLibrary();
            LoadGlobalValuesApplication();
            LoadGlobalValuesComponents();
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep);
         }
      }

      void ILibMainProcess.LoadGlobalValuesForComponents() {
         try {
            LoadGlobalValuesComponents();
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception excep) {
            LibMessages.RaiseError.ShowError(excep);
         }
      }

      /// <summary>
      /// Reads one parameter, such as "Data Source", from the "Datos" connection; an empty string
      /// comes back when the connection is empty or anything fails.
      /// </summary>
      private string InfoConexionDataBase(string valParameterName) {
         try {
            string valParameterValue = string.Empty;
            string vMessage = string.Empty;
            LibAppConfig ceCnfApp = new LibAppConfig();

            var vStrCnx = ceCnfApp.ReadCnn("Datos");
            if (!LibString.IsNullOrEmpty(vStrCnx)) {
               var parts = vStrCnx.Split(';');
               valParameterValue = ceCnfApp.ExtractCnnParameterValue("Datos", valParameterName);
            }
            return valParameterValue;
         }
         catch (AccessViolationException) {
            throw;
         }
         catch (Exception) {
            return string.Empty;
         }
      }

      /// <summary>
      /// Opens the chooser for one record. All components are marked read-only except the requested
      /// one, and the header uses that record's display name. The chooser is refused when the
      /// company component reports no records. The flags are set on shared instances, so they are
      /// reset for every component after the dialog closes.
      /// </summary>
      protected virtual void ChooseMultiFileController(string valMfcRecordName) {
         if (ChooseMfcComponent == null) {
            return;
         }
         List<LibMfcViewModelBase> vChooseMfcComponent = BuildOrderedChooseMfcComponents();
         vChooseMfcComponent.ForEach(i => i.IsReadOnly = true);

         LibMfcViewModelBase vMfcCompanyComponent = vChooseMfcComponent.Where(i => LibString.S1IsEqualToS2(valMfcRecordName, i.MFCRecordName)).FirstOrDefault();
         string valHeaderName = "Escoger " + MfcCompanyRecordName;
         if (vMfcCompanyComponent != null) {
            vMfcCompanyComponent.IsReadOnly = false;
            valHeaderName = "Escoger " + vMfcCompanyComponent.MFCRecordDisplayName;
         }

         LibMfcViewModelBase vCompanyMfcComponent = ChooseMfcComponent.Where(i => i.MFCRecordName == MfcCompanyRecordName).FirstOrDefault();
         if (vCompanyMfcComponent != null && !vCompanyMfcComponent.ExistAny()) {
            LibMessages.MessageBox.Alert(this, "Para utilizar la opción de escoger " + vMfcCompanyComponent.MFCRecordDisplayName + " debe ingresar al menos una " + MfcCompanyLabel + ".", valHeaderName);
            return;
         }

         string vCompanyRecordName = LibString.IsNullOrEmpty(CompanyName, true) ? LastUsedCompany : CompanyName;
         LibChooseCurrentMfcViewModel vDialogMfc = new LibChooseCurrentMfcViewModel(valHeaderName, vChooseMfcComponent);
         vDialogMfc.InitializeViewModel(MfcCompanyRecordName, vCompanyRecordName);
         if (ShowEditor(vDialogMfc)) {
            OnChooseMultiFileControllersSuccess();
         }
         vChooseMfcComponent.ForEach(i => i.IsReadOnly = false);
      }

      /// <summary>
      /// Tries the current Lib.Version table first. A SqlException with Number 208 and Class 16
      /// retries against the older version-table layout, and any other SqlException propagates.
      /// </summary>
      private static string GetInitialsOfProgram() {
         string vResult = string.Empty;
         try {
            vResult = GetInitialsOfProgram(false);
         }
         catch (SqlException ex) {
            if (ex.Number == 208 && ex.Class == 16) {
               vResult = GetInitialsOfProgram(true);
            }
            else {
               throw;
            }
         }
         return vResult;
      }

      /// <summary>
      /// The older layout differs by product: DNA products keep the InitialsOfProgram column, and
      /// others use fldSiglasPrograma. A null scalar result becomes an empty string.
      /// </summary>
      private static string GetInitialsOfProgram(bool valUseOldStructureTableVersion) {
         string vInitials = string.Empty;
         string vSql = "SELECT TOP(1) InitialsOfProgram FROM Lib.Version";
         if (valUseOldStructureTableVersion) {
            if (LibDefGen.IsProductDNA()) {
               vSql = "SELECT TOP(1) InitialsOfProgram FROM " + NameTableVersionOldWithPrefix(LibDefGen.ProgramInfo.ProgramInitials);
            }
            else {
               vSql = "SELECT TOP(1) fldSiglasPrograma FROM " + NameTableVersionOldWithPrefix(LibDefGen.ProgramInfo.ProgramInitials);
            }
         }
         object vResult = LibBusiness.ExecuteScalar(vSql, string.Empty, 0);
         if (vResult == null) {
            return string.Empty;
         }
         else {
            return vResult.ToString();
         }
      }

      /// <summary>
      /// Maps the program initials to the older version-table name. For the Der, WinAxi and
      /// WinNomina products it is "dbo.IG" plus ProgramInitialsStr3 plus "_Version", and
      /// "dbo.Version" is used when no listed product matches.
      /// </summary>
      private static string NameTableVersionOldWithPrefix(string valProgramInicials) {
         if (LibString.S1IsEqualToS2(valProgramInicials, LibProduct.GetInitialsDer()) || LibString.S1IsEqualToS2(valProgramInicials, LibProduct.GetInitialsWinAxi()) || LibString.S1IsEqualToS2(valProgramInicials, LibProduct.GetInitialsWinNomina())) {
            return "dbo.IG" + LibDefGen.ProgramInfo.ProgramInitialsStr3 + "_Version";
         }
         else if (LibString.S1IsEqualToS2(valProgramInicials, LibProduct.GetInitialsWinCont())) {
            return "dbo.VersionContabil";
         }
         else if (LibString.S1IsEqualToS2(valProgramInicials, LibProduct.GetInitialsAdmInterno())) {
            return "dbo.VersionAdi";
         }
         else if (LibString.S1IsEqualToS2(valProgramInicials, LibProduct.GetInitialsAutoriza())) {
            return "dbo.VersionAutorizaciones";
         }
         return "dbo.Version";
      }

      /// <summary>
      /// Same fallback rule as GetInitialsOfProgram, here for the database and program version row.
      /// </summary>
      private static LibXmlDataParse GetTableVersionParser(string valSiglasDelPrograma) {
         LibXmlDataParse vResult = new LibXmlDataParse();
         try {
            vResult = GetTableVersionParser(valSiglasDelPrograma, false);
         }
         catch (SqlException ex) {
            if (ex.Number == 208 && ex.Class == 16) {
               vResult = GetTableVersionParser(valSiglasDelPrograma, true);
            }
            else {
               throw;
            }
         }
         return vResult;
      }

      /// <summary>
      /// Both queries filter on the running program's initials, quoted by QAdvSql.ToSqlValue. The
      /// older query aliases its columns to DataBaseCurrentVersion and ProgramCurrentVersion, so
      /// callers read the same keys from either layout.
      /// </summary>
      private static LibXmlDataParse GetTableVersionParser(string valSiglasDelPrograma, bool valUseOldStructureTableVersion) {
         LibXmlDataParse vResult = new LibXmlDataParse();
         string vSql = string.Empty;
         if (!valUseOldStructureTableVersion) {
            vSql = "SELECT DataBaseCurrentVersion, ProgramCurrentVersion FROM Lib.Version WHERE InitialsOfProgram = " + (new QAdvSql("")).ToSqlValue(LibDefGen.ProgramInfo.ProgramInitials);
         }
         else {
            vSql = @" SELECT fldVersionBDD AS DataBaseCurrentVersion, fldVersionPrograma AS ProgramCurrentVersion FROM " + NameTableVersionOldWithPrefix(valSiglasDelPrograma) + " WHERE fldSiglasPrograma = " +
                   (new QAdvSql("")).ToSqlValue(LibDefGen.ProgramInfo.ProgramInitials);
         }
         return new LibXmlDataParse(LibBusiness.ExecuteSelect(vSql, null, string.Empty, 0));
      }

      /// <summary>
      /// Same fallback rule, for the library version stored per program.
      /// </summary>
      private static string GetCurrentVersionLib() {
         string vResult = string.Empty;
         try {
            vResult = GetCurrentVersionLib(false);
         }
         catch (SqlException ex) {
            if (ex.Number == 208 && ex.Class == 16) {
               vResult = GetCurrentVersionLib(true);
            }
            else {
               throw;
            }
         }
         return vResult;
      }

      private static string GetCurrentVersionLib(bool valUseOldStructureTableVersion) {
         string vResult = string.Empty;
         string vProgramInitials = (new QAdvSql("")).ToSqlValue(LibDefGen.ProgramInfo.ProgramInitials);
         string vSql = string.Empty;
         if (!valUseOldStructureTableVersion) {
            vSql = "SELECT CurrentVersion FROM Lib.VersionLib WHERE InitialsOfProgram = " + vProgramInitials;
         }
         else {
            vSql = "SELECT CurrentVersion FROM " + NameTableVersionLibOldWithPrefix(LibDefGen.ProgramInfo.ProgramInitials) + " WHERE InitialsOfProgram = " + vProgramInitials;
         }

         LibXmlDataParse vXmlParse = new LibXmlDataParse(LibBusiness.ExecuteSelect(vSql, null, string.Empty, 0));
         return vXmlParse.GetStringOrDefaultValue("CurrentVersion");
      }

      /// <summary>
      /// Older library-version table name; the IG variant carries no "dbo." prefix, unlike the
      /// version-table mapping above.
      /// </summary>
      private static string NameTableVersionLibOldWithPrefix(string valProgramInicials) {
         if (LibString.S1IsEqualToS2(valProgramInicials, LibProduct.GetInitialsDer()) || LibString.S1IsEqualToS2(valProgramInicials, LibProduct.GetInitialsWinAxi()) || LibString.S1IsEqualToS2(valProgramInicials, LibProduct.GetInitialsWinNomina())) {
            return "IG" + LibDefGen.ProgramInfo.ProgramInitialsStr3 + "_VersionLib";
         }
         return "dbo.VersionLib";
      }

      /// <summary>
      /// Skipped for the Bugs and AdmInterno products, and when the program folder lacks the
      /// versioned zip. For initials XY and version 5.2.1, that zip is ReportesXY_521.zip. If
      /// reports must be unzipped, they are installed silently outside the IDE. Otherwise a missing
      /// XYVersion_521.txt marker in the reports path asks the user to update or close. A
      /// successful install deletes older report zips.
      /// </summary>
      public void UnzipReportsIfNeccesary(bool valTableWasRecentlyCreated) {
         StringBuilder vNoInstallReportMessage = new StringBuilder();
         string vResult = "";
         bool vCancelChecked = false;

         if (!LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsBugs()) && !LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsAdmInterno())) {
            if (!LibIO.FileExists(Path.Combine(LibWorkPaths.ProgramDir, "Reportes" + LibDefGen.ProgramInfo.ProgramInitials + "_" + LibString.Replace(LibDefGen.ProgramInfo.ProgramVersion, ".", "") + ".zip"))) {
               return;
            }

            if (HasToUnzipReports(valTableWasRecentlyCreated) && !LibApp.IsRunningFromIde()) {
               if (InstallOriginalReports(LibDefGen.ProgramInfo.ProgramInitials, LibDefGen.ProgramInfo.ProgramVersion, LibWorkPaths.ProgramDir, LibWorkPaths.LogicUnitDir, LibWorkPaths.OriginalReportDir, true)) {
                  DeleteOlderReportZipFiles();
               }
            }
            else if (!LibApp.IsRunningFromIde() && !LibIO.FileExists(Path.Combine(LibWorkPaths.PathOfReports(LibDefGen.ProgramInfo.ProgramInitials, true), LibDefGen.ProgramInfo.ProgramInitials + "Version_" + LibString.Replace(LibDefGen.ProgramInfo.ProgramVersion, ".", "") + ".txt"))) {
               vNoInstallReportMessage.Append("Aparentemente los reportes disponibles en la ruta: '");
               vNoInstallReportMessage.Append(LibWorkPaths.PathOfReports(LibDefGen.ProgramInfo.ProgramInitials, true));
               vNoInstallReportMessage.AppendLine("' no se corresponden con esta versión de software.");
               vNoInstallReportMessage.AppendLine();
               vNoInstallReportMessage.Append("Es posible que en su computador u otros computadores de la organización tenga establecida de forma incorrecta la Unidad Lógica del Servidor de datos. ");
               vNoInstallReportMessage.AppendLine("Informe al personal encargado para su revisión y corrección antes de continuar operando el sistema.");
               vNoInstallReportMessage.AppendLine();
               vNoInstallReportMessage.Append("Si aún así desea que el software intente la actualización en este momento, presione la opción [Actualizar], de lo contrario presione la opción [Cerrar].");
               vResult = LibMessages.MessageBox.RequestOption(null, vNoInstallReportMessage.ToString(), "Versión de Reportes Originales Incorrecta", new string[] { "Actualizar", "Cerrar" }, out vCancelChecked);

               // Installs only when the user picked Actualizar and did not check the cancel
               // option.
               if (!vCancelChecked && vResult.Equals("Actualizar", StringComparison.CurrentCultureIgnoreCase) && InstallOriginalReports(LibDefGen.ProgramInfo.ProgramInitials, LibDefGen.ProgramInfo.ProgramVersion, LibWorkPaths.ProgramDir, LibWorkPaths.LogicUnitDir, LibWorkPaths.OriginalReportDir, true)) {
                  DeleteOlderReportZipFiles();
               }
            }
         }
      }

      /// <summary>
      /// Proceso encargado de investigar si deberia instalar los reportes originales del sistema
      /// </summary>
      /// <param name="valProgramInitials">Iniciales del producto</param>
      /// <param name="valProgramVersion">Version del producto</param>
      /// <param name="valProgramDir">Path del producto</param>
      /// <param name="valLogicUnitDir">Unidad Logica Activa</param>
      /// <param name="valOriginalReportsDir">Path de los reportes originales</param>
      /// <param name="valShowMessages">Indica si desea poder ver los mensajes en caso de error</param>
      /// <returns>Retorna verdadero si la instalación es exitosa</returns>
      private bool InstallOriginalReports(string valProgramInitials, string valProgramVersion, string valProgramDir, string valLogicUnitDir, string valOriginalReportsDir, bool valShowMessages) {
         // In the IDE, it reports success after an alert without installing. Elsewhere it prepares
         // the folders and deletes the old version marker files. With external config, it copies
         // the zip from the program folder into the logic-unit folder, unzips it into the original
         // reports folder, and deletes the copy afterwards. Without external config, it unzips
         // directly from the program folder. A missing zip is reported even when valShowMessages
         // is false.
         string vGetZipPathAndFileName;
         string vMessageFileNotFound;
         bool vRestoreSucess = false;
         vGetZipPathAndFileName = "";
         string vOriginalZipPathAndFileName = "";
         if (!LibApp.IsRunningFromIde()) {
            if (valShowMessages) {
               LibMessages.MessageBox.Information(null, "Se procederá a hacer la instalación de los reportes. Espere un momento por favor....", "Instalación de Reportes");
            }
            if (PreparePathsForUnzipOriginalReports(valProgramInitials, valProgramVersion, ref vOriginalZipPathAndFileName, valProgramDir, valLogicUnitDir, valOriginalReportsDir, ref vGetZipPathAndFileName)) {
               // Elimina archivos .txt que almacenan la versión de los reportes
               LibFile.DeleteFilesWithPattern(valOriginalReportsDir, valProgramInitials + "Version*.txt");

               if (LibAppConfig.UseExternalConfig) {
                  LibFile.CopyFile(vOriginalZipPathAndFileName, vGetZipPathAndFileName, true);
               }
               else {
                  vGetZipPathAndFileName = vOriginalZipPathAndFileName;
               }
               if (LibIO.FileExists(vGetZipPathAndFileName)) {
                  if (LibBackUp.UnZipFiles(vGetZipPathAndFileName, valOriginalReportsDir)) {
                     vRestoreSucess = true;
                     if (valShowMessages) {
                        LibMessages.MessageBox.Information(null, "Ha sido instalada la carpeta de Reportes Originales", "Instalación de Reportes");
                     }
                  }
                  else {
                     if (valShowMessages) {
                        LibMessages.MessageBox.Error(null, "No pudo instalarse la carpeta de Reportes Originales.\n" + vOriginalZipPathAndFileName + " hacia " + valOriginalReportsDir, "Instalación de Reportes");
                     }
                  }
                  try {
                     if (LibAppConfig.UseExternalConfig) {
                        LibIO.DeleteFile(vGetZipPathAndFileName);
                     }
                  }
                  catch (Exception) {
                  }
               }
               else {
                  vMessageFileNotFound = "Por lo tanto los archivos de reportes no pueden ser desempaquetados." +
                     LibString.CRLF() + "Busque su CD de Instalación e instale nuevamente la aplicación." +
                     LibString.CRLF() + "Si el problema persiste comuníquese con " + LibDefGen.CyretraName() + ".";
                  LibMessages.MessageBox.Error(null, string.Format("El archivo {0} no existe.\n{1}", Path.GetFileName(vOriginalZipPathAndFileName), vMessageFileNotFound), "Instalación de Reportes");
               }
            }
            else if (valShowMessages) {
               LibMessages.MessageBox.Error(null, "Ocurrió un error preparando los paths para la instalación de los reportes.\n" +
                  "Verifique que la Unidad Lógica de Servidor sea correcta y que tenga permiso de escritura en la misma.", "Instalación de Reportes");
            }
         }
         else {
            vRestoreSucess = true;
            LibMessages.MessageBox.Alert(null, "Esta opción es sólo para ser ejecutada fuera del IDE de la aplicación.", "Instalación de Reportes");
         }
         return vRestoreSucess;
      }

      /// <summary>
      /// <para>Prepara los paths locales para desempaquetar los reportes originales</para>
      /// <para>Retorna verdadero, si los paths quedan creados</para>
      /// </summary>
      /// <param name="valProgramInitials">Iniciales del producto</param>
      /// <param name="valProgramVersion">Version del producto</param>
      /// <param name="refOriginalZipPathAndFileName">Path y nombre del archivo donde se desempacan los reportes originales</param>
      /// <param name="valProgramDir">Path del producto</param>
      /// <param name="valLogicUnitDir">Unidad Logica Activa</param>
      /// <param name="valOriginalReportsDir">Path de los reportes originales</param>
      /// <param name="refZipPathAndFileName">path y nombre del archivo ZIP que contiene los reportes originales</param>
      /// <returns>Retorna verdadero si el proceso completó la tarea esperada</returns>
      private static bool PreparePathsForUnzipOriginalReports(string valProgramInitials, string valProgramVersion, ref string refOriginalZipPathAndFileName, string valProgramDir, string valLogicUnitDir, string valOriginalReportsDir, ref string refZipPathAndFileName) {
         // Sets both zip paths, then makes sure the logic-unit and original-report folders exist.
         // It returns true when both already exist or were created, and false when the logic-unit
         // folder could not be created.
         bool vResult = false;
         refOriginalZipPathAndFileName = Path.Combine(valProgramDir, "Reportes" + valProgramInitials + "_" + LibString.Replace(valProgramVersion, ".", "") + ".zip");
         refZipPathAndFileName = Path.Combine(valLogicUnitDir, "Reportes" + valProgramInitials + "_" + LibString.Replace(valProgramVersion, ".", "") + ".zip");
         if (!LibIO.DirExists(valLogicUnitDir)) {
            if (LibIO.CreateDir(valLogicUnitDir)) {
               vResult = LibIO.CreateDir(valOriginalReportsDir);
            }
         }
         else if (!LibIO.DirExists(valOriginalReportsDir)) {
            vResult = LibIO.CreateDir(valOriginalReportsDir);
         }
         else {
            vResult = true;
         }
         return vResult;
      }

      /// <summary>
      /// Looks in LibApp.AppPath for zips named "Reportes" plus the initials plus an underscore,
      /// and deletes every one whose name differs from the current version's zip. For example, with
      /// version 5.2.1, ReportesXY_520.zip is deleted and ReportesXY_521.zip is kept.
      /// </summary>
      private void DeleteOlderReportZipFiles() {
         DirectoryInfo vInfoArchivo = new DirectoryInfo(LibApp.AppPath());
         string vDenominacion;
         FileInfo[] vArchivosInfo = vInfoArchivo.GetFiles("Reportes" + LibDefGen.ProgramInfo.ProgramInitials + "_*.zip");
         {
            vDenominacion = "Reportes" + LibDefGen.ProgramInfo.ProgramInitials + "_" + LibString.Replace(LibDefGen.ProgramInfo.ProgramVersion, ".", "") + ".zip";
            foreach (FileInfo vFichero in vArchivosInfo) {
               if (!LibString.S1IsEqualToS2(vFichero.Name, vDenominacion)) {
                  vFichero.Delete();
               }
            }
         }
      }

      /// <summary>
      /// A missing reports folder, or one without .rpx files, always needs an install. Otherwise
      /// the install follows valTableWasRecentlyCreated for single-user setups, the main multi-user
      /// user and demo programs; an additional multi-user user on a non-demo program never
      /// reinstalls here.
      /// </summary>
      private bool HasToUnzipReports(bool valTableWasRecentlyCreated) {
         bool vResult = false;

         if (!LibIO.DirExists(LibWorkPaths.OriginalReportDir)) {
            vResult = true;
         }
         else if (!LibFile.ExistFilesWithPatternInPath(LibWorkPaths.OriginalReportDir, "*.rpx")) {
            vResult = true;
         }
         else if (LibDefGen.IsMultiUserVersion && !LibDefGen.IsAdditionalUser) {
            vResult = valTableWasRecentlyCreated;
         }
         else if (!LibDefGen.IsMultiUserVersion) {
            vResult = valTableWasRecentlyCreated;
         }
         else if (LibDefGen.IsDemoProgram) {
            vResult = valTableWasRecentlyCreated;
         }
         else {
            vResult = false;
         }
         return vResult;
      }

      /// <summary>
      /// Each guard returns silently, so a backup runs only when all of these hold: the database is
      /// writable, the system is not internal, the catalog name lacks "_INVALIDA", automatic backup
      /// is enabled, the interval has passed and a company record exists.
      /// </summary>
      private void GenerateAutomaticBackup(bool valShowSuccess) {
         if (LibDefGen.DataBaseInfo.IsReadOnlyRMDB) {
            return;
         }

         if (LibDefGen.IsInternalSystem()) {
            return;
         }

         var vStrCnx = (new LibAppConfig()).ExtractCnnParameterValue("", "Initial Catalog");
         if (vStrCnx.IndexOf("_INVALIDA", StringComparison.CurrentCultureIgnoreCase) >= 0) {
            return;
         }

         if (!LibCurrentSettings.UseAutomaticBackupOfDatabase) {
            return;
         }

         if (!MustBackupDatabase(LibDefGen.ProgramInfo.ProgramInitials, LibCurrentSettings.DaysBetweenEachBackup)) {
            return;
         }

         if (!ExistAnyMultiFileController()) {
            return;
         }

         //Bloque Encargado de generar el respaldo Automatico
         ExecuteAutomaticBackupWithProgress(valShowSuccess);
      }

      /// <summary>
      /// Due when the day difference since the last automatic backup reaches the setting. For
      /// example, last on the 1st, today the 8th and a setting of 7 gives 7 &gt;= 7, so a backup is
      /// due.
      /// </summary>
      private bool MustBackupDatabase(string valProgramInitials, int valDaysBetweenEachBackup) {
         bool vResult = false;
         LibBackupAudit vLibBackupAudit = new LibBackupAudit();
         DateTime vDateOfTheLastAutomaticBackup = vLibBackupAudit.DateOfTheLastAutomaticBackup(valProgramInitials, eBackupMode.Automatic);

         if (LibDate.DateDiff(eDateInterval.Day, vDateOfTheLastAutomaticBackup, LibDate.Today()) >= valDaysBetweenEachBackup) {
            vResult = true;
         }
         return vResult;
      }

      /// <summary>
      /// Returns false only when a company component is imported and reports no records; without a
      /// company component it returns true.
      /// </summary>
      private bool ExistAnyMultiFileController() {
         bool vResult = true;
         LibMfcViewModelBase vMfcCompanyComponent = ChooseMfcComponent.Where(i => i.MFCRecordName == MfcCompanyRecordName).FirstOrDefault();
         if (vMfcCompanyComponent != null) {
            if (!vMfcCompanyComponent.ExistAny()) {
               vResult = false;
            }
         }
         return vResult;
      }

      /// <summary>
      /// Sends the contact-information request without a message box, except for internal systems,
      /// when PASOnLine is off, or for the JEFE user.
      /// </summary>
      private void RequestContactInformation() {
         if (!LibDefGen.IsInternalSystem() && LibDefGen.UsePASOnLine && !LibString.S1IsEqualToS2(CurrentUserName, "JEFE")) {
               var vContactInformation = new ContactInformationMessage();
               vContactInformation.ShowMessageBox = false;
               if (vContactInformation != null) {
                  LibMessagesBase.ContactInformationToRegister.Send(vContactInformation);
               }
         }
      }

      /// <summary>
      /// Creating the lock file fails with an IOException whose message contains "used" or
      /// "utilizado" while another process holds the lock, and the backup is then skipped. Any
      /// other IOException is ignored and the backup proceeds. The worker starts asynchronously, so
      /// the calling startup steps carry on while the backup runs.
      /// </summary>
      private void ExecuteAutomaticBackupWithProgress(bool valShowSuccess) {
         string vZipName = string.Empty;
         BackgroundWorker vWorker = new BackgroundWorker();

         //Esto asegura que evitemos hacer respaldo Automatico, si por alguna razon el Sistema fuee cerrado sin terminar de hacer el proceso de respaldo Automatico
         LibLockFile insLockFile = new LibLockFile(LibWorkPaths.LogicUnitDir);
         try {
            insLockFile.CreateLockFileOfBackupDB();
         }
         catch (IOException vIOException) {
            if (vIOException.Message.Contains("used") || vIOException.Message.Contains("utilizado")) {
               return;
            }
         }


         LibMessages.MessageBox.Information(null, "Se procederá a realizar el respaldo automático de la data. Esto tomará unos minutos, espere un momento por favor...", "RESPALDO AUTOMATICO");
         vWorker.WorkerReportsProgress = true;
         vWorker.WorkerSupportsCancellation = false;

         // Runs off the UI thread. It builds the backup comment from the initials, version and
         // creation time, and stores the backup result as a bool. vZipName is a captured local, so
         // the name set through ref here is visible in RunWorkerCompleted.
         vWorker.DoWork += (s, e) => {
            StringBuilder vComments = new StringBuilder();
            vComments.AppendLine(LibDefGen.ProgramInfo.ProgramInitials);
            vComments.AppendFormat("V-{0}({1}){2}", LibDefGen.ProgramInfo.ProgramVersion, LibDefGen.ProgramInfo.DataBaseVersion, Environment.NewLine);
            vComments.AppendFormat("Creado el dia {0} a las {1}", LibConvert.ToStr(LibDate.Today()), DateTime.Now.ToString("HH:mm:ss"));
            e.Result = LibAutomaticBackUp.ExecuteAutomaticBackupOnStartup(LibDefGen.DataPath(LibDefGen.ProgramInfo.ProgramInitials), LibCurrentSettings.PathForAutomaticBackup, LibCurrentSettings.BackupType, LibGlobalValues.Instance.BackupSettings, vComments.ToString(), ref vZipName, vWorker);
         };

         // BackgroundWorker raises this on the thread that started it. Only reports whose
         // UserState is a backup-progress object reach the shared progress bar.
         vWorker.ProgressChanged += (s, e) => {
            try {
               LibNoticationBackupProgess vUserState = e.UserState as LibNoticationBackupProgess;
               if (vUserState != null) {
                  LibMessages.BackgroundWorker.ReportProgress(e.ProgressPercentage, vUserState.ProgressMessage, true);
               }
            }
            catch (AccessViolationException) {
               throw;
            }
            catch (Exception excep) {
               LibMessages.RaiseError.ShowError(excep);
            }
         };

         // The lock file is deleted first, so a completed run, failed or not, allows the next
         // automatic backup. Alert exceptions are shown as warnings, and the success message
         // appears only when requested and the backup returned true.
         vWorker.RunWorkerCompleted += (s, e) => {
            try {
               insLockFile.DeleteLockFileOfBackupDB();
               if (e.Cancelled) {
                  LibMessages.MessageBox.Alert(null, "El proceso ha sido cancelado", "RESPALDO AUTOMATICO");
               }
               else if (e.Error != null) {
                  LibMessages.BackgroundWorker.ReportProgressCompleted(LibProgressCompletedEventArgs.eReason.Error, "Respaldo finalizado");
                  if (e.Error is CyretraAlertException) {
                     LibMessages.MessageBox.Warning(null, e.Error.Message, "RESPALDO AUTOMATICO");
                  }
                  else {
                     LibMessages.RaiseError.ShowError(e.Error);
                  }
               }
               else {
                  if (valShowSuccess && e.Result != null && (bool)e.Result == true) {
                     string vPathFile = Path.Combine(LibCurrentSettings.PathForAutomaticBackup, vZipName + ".zip");
                     LibMessages.MessageBox.Information(null, "El respaldo automático de la data ha concluido.\n"
                              + "El archivo creado fue: " + vPathFile, "PROCESO DE RESPALDO FINALIZADO");
                  }
                  LibMessages.BackgroundWorker.ReportProgressCompleted(LibProgressCompletedEventArgs.eReason.OK, "Respaldo finalizado");
               }
            }
            catch (AccessViolationException) {
               throw;
            }
            catch (Exception excep) {
               LibMessages.RaiseError.ShowError(excep);
            }
         };
         vWorker.RunWorkerAsync();
      }

      /// <summary>
      /// Resets every progress property, which hides the bar and clears its text and value.
      /// </summary>
      private void OnOnBackgroundWorkerReportProgressCompleted(LibProgressCompletedEventArgs valArgs) {
         IsVisibleProgressBar = false;
         ReportProgressBarIsIndeterminate = false;
         ProgressBarValue = 0;
         ProgressBarText = "";
      }

      /// <summary>
      /// Shows the override's message, or a default text when it is empty, and then asks the
      /// application to shut down.
      /// </summary>
      protected virtual void CloseAppIfNotMeetDataRequirements() {
         string vMessage;
         if (AppMustBeClosedForBreakingDataRequirements(out vMessage)) {
            if (LibString.IsNullOrEmpty(vMessage)) {
               vMessage = "El programa se cerrará por no cumplir requerimientos de data.";
            }
            LibMessages.MessageBox.Alert(this, vMessage, "Atención");
            if (Application.Current != null) {
               Application.Current.Shutdown();
            }
         }
      }

      /// <summary>
      /// Hook for derived shells; the base never requests closing.
      /// </summary>
      protected virtual bool AppMustBeClosedForBreakingDataRequirements(out string outMessage) {
         outMessage = string.Empty;
         return false;
      }

      protected string GetDataBaseCurrentVersion() {
         LibXmlDataParse vXmlVersion = GetTableVersionParser(LibDefGen.ProgramInfo.ProgramInitials);
         return vXmlVersion.GetStringOrDefaultValue("DataBaseCurrentVersion");
      }

      /// <summary>
      /// Splits LastUsedMfcList on tabs. For example, "B01&lt;TAB&gt;P07" chooses Mfc1 with "B01*"
      /// and Mfc2 with "P07*", and each step is skipped when its record name is empty or the list
      /// is too short.
      /// </summary>
      private void ChooseLastUsedMfcs() {
         if (!LibString.IsNullOrEmpty(LastUsedMfcList, true)) {
            string[] vStr = LibString.Split(LastUsedMfcList, LibString.TAB());
            if (vStr != null) {
               if (vStr.Length > 0 && !LibString.IsNullOrEmpty(Mfc1RecordName, true)) {
                  ChooseOneMultiFileController(Mfc1RecordName, vStr[0] + "*");
               }
               if (vStr.Length > 1 && !LibString.IsNullOrEmpty(Mfc2RecordName, true)) {
                  ChooseOneMultiFileController(Mfc2RecordName, vStr[1] + "*");
               }
            }
         }
      }

      /// <summary>
      /// Removes every admitted entry with that name. The Components cache is not rebuilt once it
      /// is non-empty, and modules are not rebuilt either, so removal only has effect when done
      /// before those are built.
      /// </summary>
      public void DeleteComponentFromList(string valComponemtName) {
         if (!LibString.IsNullOrEmpty(valComponemtName)) {
            var vAdmitedComponist = _AdmittedComponents.Where(p => LibString.S1IsEqualToS2(p.Name, valComponemtName));
            if (vAdmitedComponist != null && vAdmitedComponist.Count() > 0) {
               _AdmittedComponents.RemoveAll(p => LibString.S1IsEqualToS2(p.Name, valComponemtName));
            }
         }
      }

      /// <summary>
      /// Applies only to a read-only database. It is true when the library version differs from the
      /// running one, or when either the program or the database version differs from the program
      /// definition.
      /// </summary>
      private bool IsReadOnlyRMDBAndProgramVersionDontMatch(string valCurrentVersionLibInDb, string valProgramCurrentVersionInDb, string valDataBaseCurrentVersionInDb) {
         bool vResult = false;
         if (LibDefGen.DataBaseInfo.IsReadOnlyRMDB) {
            if (!LibVersionApp.VersionAIsEqualThanVersionB(valCurrentVersionLibInDb, LibDefGen.ProgramInfo.TelneVanVersion)
                  || !ProgramVersionAndDbVersionMatchWithDefProg(valProgramCurrentVersionInDb, LibDefGen.ProgramInfo.ProgramVersion, valDataBaseCurrentVersionInDb, LibDefGen.ProgramInfo.DataBaseVersion)) {
               vResult = true;
            }
         }
         return vResult;
      }

      private bool ProgramVersionAndDbVersionMatchWithDefProg(string valVersionProgramInBD, string valVersionProgram, string valVersionBDInBD, string valVersionBD) {
         bool vResult = false;
         if (LibVersionApp.VersionAIsEqualThanVersionB(valVersionProgramInBD, valVersionProgram) && LibVersionApp.VersionAIsEqualThanVersionB(valVersionBDInBD, valVersionBD)) {
            vResult = true;
         }
         return vResult;
      }

      /// <summary>
      /// True when LibString.InStr finds "BsF" at a position above zero in the AppDomain's friendly
      /// name, which for the default domain is the executable's file name.
      /// </summary>
      protected bool IsBsFExecutable() {
         return (LibString.InStr(AppDomain.CurrentDomain.FriendlyName, "BsF") > 0);
      }
   }
}
