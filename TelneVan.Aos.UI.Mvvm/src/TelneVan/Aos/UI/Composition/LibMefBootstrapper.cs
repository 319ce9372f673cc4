/*
 * Drives startup for a WPF program built on MEF. Run builds an aggregate catalog from the
 * executable folder, an optional CDP subfolder and, under the IDE, any registered extra paths,
 * then creates the composition container and the shell. Before the container exists it points
 * configuration at external files and runs the derived class's definition hooks. Afterwards
 * InitializeApplication gates startup through lock-file, regional, machine, database, license,
 * reconversion and version checks, each of which can stop the program. A backup-only command-line
 * mode skips shell composition and licensing, runs an automatic backup on a BackgroundWorker and
 * shuts down when it completes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Markup;
using System.Reflection;
using TelneVan.Aos.Base.Dal;
using TelneVan.Aos.Base;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.Dal;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.Brl;
using TelneVan.Aos.Catching;
using System.Xml.Linq;
using System.Xml;
using System.Windows.Threading;
using TelneVan.Aos.DefGen.Proteccion;
using System.Collections.Generic;
using System.ComponentModel.Composition.Primitives;
using TelneVan.Aos.Brl.Backup;

namespace TelneVan.Aos.UI.Composition {
   /// <summary>
   /// Derived classes supply the shell and the abstract hooks. Run calls them in a fixed order, so
   /// a hook can rely only on the paths and settings that earlier steps have set up.
   /// </summary>
   public abstract class LibMefBootstrapper {
      #region Variabili
      /// <summary>
      /// Assigned in Run only after the container is configured, so the static ComposeParts does
      /// nothing until then. A later Run on another instance replaces it.
      /// </summary>
      internal static LibMefBootstrapper _Instance;
      /// <summary>
      /// Key is a directory and value is a semicolon-separated list of search patterns.
      /// ConfigureAggregateCatalog reads it only when running from the IDE.
      /// </summary>
      protected Dictionary<string, string> _PathOfCatalogsForMefFromIDE = new Dictionary<string, string>();
      /// <summary>
      /// Static so the static Closing handler can reach the window. It is set only through
      /// CurrentMainWindow, which keeps the handler attached exactly once.
      /// </summary>
      static Window _CurrentMainWindow;
      /// <summary>
      /// Cached result of the command-line check, taken once in Run before the shell is created.
      /// </summary>
      bool _IsModeDoOnlyBackupAndExit;
      /// <summary>
      /// Set just before the backup worker starts. Run reads it to leave shutdown to the worker's
      /// completion handler.
      /// </summary>
      bool _BackupWorkerStarted;
      #endregion
      /// <summary>
      /// Called after the container is ready. A Window result becomes CurrentMainWindow, and a null
      /// result skips shell composition entirely.
      /// </summary>
      protected abstract DependencyObject CreateShell();

      protected abstract void InitDefProgDefinitions();
      protected abstract void InitCollectionOfUserSecurityLevels();
      protected abstract void InitPrinterSettings();
      protected abstract void LoadGlobalValues();
      protected abstract bool CreateTablesIfNecesary();
      protected abstract bool ReadConfigAndConnectDataBase();
      protected abstract void InitializeBackupSettingsForAutomaricBackup();
      protected abstract void AllowUseOfPASOnLineByProgram();

      #region Propietà
      public CompositionContainer Container { get; set; }
      public AggregateCatalog AggregateCatalog { get; set; }
      protected DependencyObject Shell { get; set; }
      /// <summary>
      /// The setter detaches the Closing handler from the previous window before attaching it to
      /// the new one. Replacing the window therefore never leaves two subscriptions or a handler on
      /// an old window.
      /// </summary>
      public static Window CurrentMainWindow {
         get {
            return _CurrentMainWindow;
         }
         protected set {
            if (_CurrentMainWindow != null) {
               _CurrentMainWindow.Closing -= new System.ComponentModel.CancelEventHandler(OnCurrentMainWindowClosing);
            }
            _CurrentMainWindow = value;
            if (_CurrentMainWindow != null) {
               _CurrentMainWindow.Closing += new System.ComponentModel.CancelEventHandler(OnCurrentMainWindowClosing);
            }
         }
      }
      /// <summary>
      /// Set by ConnectToDatabase from the table-creation hook. True causes the running program
      /// version to be added to the version history.
      /// </summary>
      public bool TableWasRecentlyCreated { get; set; }
      /// <summary>
      /// Passed to the regional-settings check. The constructor defaults it to true, and derived
      /// classes may change it before Run.
      /// </summary>
      protected bool AllowSpanishNumericSettings { get; set; }
      /// <summary>
      /// Static, and reset to true both on construction and at the start of Run. When false, the
      /// close handler skips the exit confirmation.
      /// </summary>
      public static bool AskOnExit { get; set; }
      #endregion

      #region Constructor
      public LibMefBootstrapper() : base() {
         AllowSpanishNumericSettings = true;
         TableWasRecentlyCreated = false;
         AskOnExit = true;
      }
      #endregion

      #region Metodi
      #region Pubblici
      #region Run
      /// <summary>
      /// Order matters. Configuration paths and global definitions are set before the container
      /// exists, the instance is published before the shell is created, and InitializeApplication
      /// runs last. Example: in backup-only mode the shell is created but not composed, and
      /// InitializeApplication returns false because that branch forces the exit flag.
      /// </summary>
      public virtual void Run() {
         AskOnExit = true;
         AggregateCatalog = CreateAggregateCatalog();
         if (AggregateCatalog == null) {
            throw new InvalidOperationException("AggregateCatalog required.");
         }
         ConfigureAggregateCatalog();

         RegisterDefaultTypesIfMissing();
         SetExternalConfig();
         AllowUseOfPASOnLineByProgram();
         InitializeGlobalDefinitions();
         Container = CreateContainer();
         if (Container == null) {
            throw new InvalidOperationException("Container required.");
         }
         ConfigureContainer();
         _Instance = this;
         // Read before CreateShell so that shell composition and InitializeApplication both see
         // the same mode.
         _IsModeDoOnlyBackupAndExit = IsModeDoOnlyBackupAndExit();
         Shell = CreateShell();
         if (Shell != null) {
            CurrentMainWindow = Shell as Window;
            if (!_IsModeDoOnlyBackupAndExit) {
               InitializeShell();
            }
         }
         // Culture and language metadata are applied only after successful initialization.
         // Overriding metadata for the same type twice throws, so this branch can run only once
         // per process.
         if (InitializeApplication()) {
            LibApp.AssignCyretraCultureToTheCurrentThread();
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.Name)));
            LibMessages.BackgroundWorker.ReportProgressCompleted(LibProgressCompletedEventArgs.eReason.Success, true);
            LibMessages.Notification.Send(this, "RunComplete");
         } else {
            // On failure the application shuts down here. The exception is backup-only mode once
            // the worker has started, where the worker's completion handler shuts down after the
            // backup. If the backup lock was busy, the worker never starts and shutdown happens
            // here.
            if (Application.Current != null && (!_IsModeDoOnlyBackupAndExit || !_BackupWorkerStarted)) {
               Application.Current.Shutdown();
            }
         }

      }

      #endregion

      #region codice migrato da TelneVan.Aos.Base.LibSchemaManipulation
      #region procedure e funzioni temporanee fintantochè non venga aggiornato il CD di installazione
      private void EncriptaCredencialesSQLIniSiAplica() {
         if (!LibIO.FileExists(LibAppConfig.ExternalAppSettingsFullPathAndName(LibDefGen.DataPathCloudForTenant(LibDefGen.ProgramInfo.ProgramInitials)))) {
            LibIniFile vCloudIniFile = new LibIniFile(LibDefGen.ProgramInfo.ProgramInitials, LibDefGen.DataPathCloudForTenant(LibDefGen.ProgramInfo.ProgramInitials));
            string vPassword = vCloudIniFile.ReadIdentifier("SQLUSERPASSWORD");
            string vLogin = vCloudIniFile.ReadIdentifier("SQLUSERLOGIN");
            LibEncrypt vNewEncrypt = new LibEncrypt();
            vLogin = vNewEncrypt.EncryptOnlyNumeric(vLogin, "3");
            vPassword = vNewEncrypt.EncryptOnlyNumeric(vPassword, "3");
            vCloudIniFile.SaveCredentialsToConnectSqlClient(vLogin, vPassword);
         }
      }


      #endregion

      #endregion

      /// <summary>
      /// The default only refreshes the country key in app settings. It runs from
      /// InitializeGlobalDefinitions after any cloud config redirection, so it acts on the active
      /// config.
      /// </summary>
      protected virtual void CreateOrUpdateAppSettingsIfNecessary() {
         LibAppConfig vNewAppConfig = new LibAppConfig();
         vNewAppConfig.RefreshKeyCountry();
      }

      protected virtual AggregateCatalog CreateAggregateCatalog() {
         return new AggregateCatalog();
      }

      /// <summary>
      /// Falls back to the executing assembly when there is no entry assembly, as when called from
      /// unmanaged code. The executable folder is added twice, once with the default DLL pattern
      /// and once for .exe files, so parts in executables are discovered too.
      /// </summary>
      protected virtual void ConfigureAggregateCatalog() {
         Assembly vEntryAssembly = Assembly.GetEntryAssembly();
         if (vEntryAssembly == null) {
            vEntryAssembly = Assembly.GetExecutingAssembly();
         }
         string vExePath = Path.GetDirectoryName(vEntryAssembly.Location);
         CatalogsAdd(new DirectoryCatalog(vExePath));
         CatalogsAdd(new DirectoryCatalog(vExePath, "*.exe"));

         var vCdpFolder = Path.Combine(vExePath, "CDP");

         // The CDP subfolder is optional. It is checked first because DirectoryCatalog throws on a
         // path that does not exist.
         if (Directory.Exists(vCdpFolder)) {
            CatalogsAdd(new DirectoryCatalog(vCdpFolder));
         }

         // Under the IDE at least one path must be registered through
         // AddPathOfCatalogsForMefFromIDE, or startup stops with an alert. Registered folders that
         // do not exist are skipped. Example: a folder registered with "*.dll;*.exe" yields two
         // catalogs on that folder.
         if (LibApp.IsRunningFromIde()) {
            if (_PathOfCatalogsForMefFromIDE != null && _PathOfCatalogsForMefFromIDE.Count > 0) {
               foreach (var path in _PathOfCatalogsForMefFromIDE) {
                  if (Directory.Exists(path.Key)) {
                     foreach (var vItem in path.Value.Split(';')) {
                        CatalogsAdd(new DirectoryCatalog(path.Key, vItem));
                     }
                  }
               }
            } else {
               throw new CyretraAlertException("No se ha configurado ningún path para dll MEF.\nAgregue alguno en el contructor de la clase Bootstrapper del proyecto, llamando al metodo AddPathOfCatalogsForMefFromIDE()");
            }
         }
      }

      /// <summary>
      /// Adds the catalog only if no existing DirectoryCatalog has the same full path and search
      /// pattern, as compared by LibString.S1IsEqualToS2. This keeps an IDE path that repeats the
      /// executable folder from being added again. Catalogs that are not DirectoryCatalog are
      /// ignored in the comparison.
      /// </summary>
      private void CatalogsAdd(DirectoryCatalog valCatalog) {
         bool vFound = false;
         foreach (var itemCatalog in AggregateCatalog.Catalogs) {
            var vDirCatalog = itemCatalog as DirectoryCatalog;
            if (vDirCatalog != null) {
               vFound = LibString.S1IsEqualToS2(vDirCatalog.FullPath, valCatalog.FullPath)
                        && LibString.S1IsEqualToS2(vDirCatalog.SearchPattern, valCatalog.SearchPattern);
               if (vFound)
                  break;
            }
         }
         if (!vFound)
            AggregateCatalog.Catalogs.Add(valCatalog);
      }

      protected virtual void RegisterDefaultTypesIfMissing() {

      }

      private CompositionContainer CreateContainer() {
         return new CompositionContainer(AggregateCatalog);
      }

      /// <summary>
      /// Exports the aggregate catalog itself as a value in the container, so parts can import it.
      /// </summary>
      protected virtual void ConfigureContainer() {
         AttributedModelServices.ComposeExportedValue(Container, AggregateCatalog);
      }

      /// <summary>
      /// Satisfies the shell's imports from the container. Run skips this in backup-only mode.
      /// </summary>
      protected virtual void InitializeShell() {
         AttributedModelServices.ComposeParts(Container, Shell);
      }

      /// <summary>
      /// The exit flag starts true and is cleared only when the license step succeeds. Later checks
      /// can set it again through their out parameters, and the method returns its negation. The
      /// conditions short-circuit: a running backup or lock, bad regional settings or an invalid
      /// machine all stop startup before any database access.
      /// </summary>
      protected virtual bool InitializeApplication() {
         bool vExitApplication = true;
         LibMessages.BackgroundWorker.ReportProgress("Inicializando valores globales....", true);
         if (!IsRunningBackup() && VerifyInitialConditionsOfProgram() && IsValidMachineConfiguration()) {
            LibMessages.BackgroundWorker.ReportProgress("Conectando a la base de datos....", true);

            if (ConnectToDatabase()) {
               if (IsValidDBCreationCountry()) {
                  LibMessages.BackgroundWorker.ReportProgress("Identificando características de licencia....", true);
                  // In backup-only mode licensing and global values are skipped. The backup runs
                  // and the flag is forced true, so Run does not continue as a normal start.
                  if (!_IsModeDoOnlyBackupAndExit) {
                     InitializeLicenseInfo(out vExitApplication);
                     if (!vExitApplication && !IsRunningMonetaryReconversion(out vExitApplication) && !IsProgramUpdateRequired(out vExitApplication)) {
                        LibMessages.BackgroundWorker.ReportProgress("Inicializando configuración de impresión....", true);
                        InitPrinterSettings();
                        LibMessages.BackgroundWorker.ReportProgress("Leyendo valores globales....", true);
                        LoadGlobalValues();
                     }
                  } else {
                     RunScheduledBackupProcesses();
                     vExitApplication = true;
                  }
               } else {
                  // When the country check fails, the flag stays true and the application closes
                  // after this alert.
                  LibMessages.MessageBox.Alert(this, "Está tratando de conectarse a una base de datos creada para un país diferente al de su aplicación.", LibDefGen.ProgramInfo.ProgramName + " - " + LibDefGen.ProgramInfo.Country);
               }
            }
         }
         return !vExitApplication;
      }
      #region Global DefGen Initializations
      /// <summary>
      /// Program definitions and security levels come first, then the tenant check, and only then
      /// is the config redirected in cloud mode. The work paths use the ULS setting when it is
      /// non-empty and otherwise the program data path, passing the same value as both of the first
      /// two arguments.
      /// </summary>
      protected virtual void InitializeGlobalDefinitions() {
         InitDefProgDefinitions();
         InitCollectionOfUserSecurityLevels();
         VerifyTenantIfApplicable();
         // Il nome del file di Config va alterato se il programma sta rodando in ModeCloud!
         if (LibDefGen.IsRunningCloudMode()) {
            LibAppConfig.ClearExternalConfigForCyretraCloud();
            LibAppConfig.SetExternalConfig(LibDefGen.DataPath(LibDefGen.ProgramInfo.ProgramInitials));
         }
         CreateOrUpdateAppSettingsIfNecessary();
         // Example: with ULS empty, DataPath for the program initials becomes both the user path
         // and the logic-unit path.
         string vUserLogicUnit = LibString.IsNullOrEmpty(LibAppSettings.ULS, true) ?
                                    LibDefGen.DataPath(LibDefGen.ProgramInfo.ProgramInitials) : LibAppSettings.ULS;
         LibDefGen.InitializeWorkPaths(vUserLogicUnit, vUserLogicUnit
            , LibApp.AppPath(), LibDefGen.ProgramInfo.ProgramInitials);

      }
      #endregion Global DefGen Initializations
      #region Database Connection
      /// <summary>
      /// Table creation runs synchronously on this thread. A Background-priority operation queued
      /// on the dispatcher repeats the same progress text, and Abort cancels it if it has not run
      /// by the time creation finishes. This requires a current WPF Application.
      /// </summary>
      protected virtual bool ConnectToDatabase() {
         LibMessages.BackgroundWorker.ReportProgress("Iniciando acceso a la base de datos....", true);
         bool vSucceed = InitializeAccessToDataBase();
         if (vSucceed) {
            LibMessages.BackgroundWorker.ReportProgress("Creando estructura de la base de datos", true);
            System.Windows.Threading.DispatcherOperation vAction = System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)delegate () {
               LibMessages.BackgroundWorker.ReportProgress("Creando estructura de la base de datos", true);
            });
            //Add Version History
            TableWasRecentlyCreated = CreateTablesIfNecesary();
            vAction.Abort();
            // Only a freshly created schema records the running version in the history.
            if (TableWasRecentlyCreated) {
               LibInstalledVersion.AddThisVersionToHistory(LibDefGen.ProgramInfo.ProgramVersion);
            }
         }
         return vSucceed;
      }

      /// <summary>
      /// In cloud mode, ensures the per-user data folder exists. When Tenant.txt is missing there,
      /// it shows the tenant input dialog modally before startup continues. Outside cloud mode it
      /// does nothing.
      /// </summary>
      private void VerifyTenantIfApplicable() {
         if (LibDefGen.IsRunningCloudMode()) {
            string vPathAppData = Path.Combine(LibDefGen.DataPathUser(LibDefGen.ProgramInfo.ProgramInitials));
            string vPathTenat = Path.Combine(vPathAppData, "Tenant.txt");
            if (!LibIO.DirExists(vPathAppData)) {
               LibIO.CreateDir(vPathAppData);
            }
            if (!LibIO.FileExists(vPathTenat)) {
               LibTenantInput vTenatInput = new LibTenantInput();
               vTenatInput.ShowDialog();
            }
         }
      }

      protected virtual bool InstallDefaultValues() {
         return true;
      }

      /// <summary>
      /// Database info is initialized only after the config has been read and the connection made,
      /// and before the engine checks run. A failed connection returns false without touching that
      /// info.
      /// </summary>
      protected virtual bool InitializeAccessToDataBase() {
         bool vSucceed = true;
         if (CanConnectToDatabase()) {
            InitializeConnectionDependentGlobalValues();
            vSucceed = IsAllowedToConnectWithDB();
         } else {
            vSucceed = false;
         }
         return vSucceed;
      }

      protected virtual bool CanConnectToDatabase() {
         LibMessages.BackgroundWorker.ReportProgress("Solicitando información de acceso a datos....", true);
         return ReadConfigAndConnectDataBase();
      }

      protected virtual void InitializeConnectionDependentGlobalValues() {
         LibDefGen.InitializeDataBaseInfo(LibServiceInfo.GetDatabaseName(), LibServiceInfo.GetServerName());
      }

      /// <summary>
      /// Checks the engine first, then the compatibility level only if the engine passed.
      /// AccessViolationException propagates. Any other exception is shown, shutdown is requested
      /// and false is returned, which also ends InitializeApplication.
      /// </summary>
      protected virtual bool IsAllowedToConnectWithDB() {
         bool vSucceed = true;
         try {
            bool vAbortIfInvalidSqlVersion = AbortIfInvalidSqlVersion();
            vSucceed = LibDBAlert.IsDBEngineValid(LibDefGen.ProgramInfo.ProgramInitials, vAbortIfInvalidSqlVersion);
            if (vSucceed) {
               vSucceed = LibDBAlert.IsValidCompatibilityLevel(LibDefGen.ProgramInfo.ProgramInitials);
            }
         }

         catch (AccessViolationException) { throw; } catch (Exception ex) {
            LibMessages.RaiseError.ShowError(ex, "Error");
            vSucceed = false;
            Application.Current.Shutdown();
         }

         return vSucceed;
      }

      /// <summary>
      /// Returns the Name attribute of every descendant under the root's children named valPath.
      /// Null bytes give an empty list. Example: a child named valPath holding elements named A and
      /// B yields A, B. A parse error, or a descendant without Name, is shown, and the items
      /// collected so far are returned.
      /// </summary>
      protected virtual List<string> LoadProductAdmittedComponents(byte[] valResourceBytes, string valPath) {
         List<string> vList = new List<string>();
         try {
            if (valResourceBytes == null)
               return vList;
            using (XmlReader xml = XmlReader.Create(new MemoryStream(valResourceBytes))) {
               XDocument doc = XDocument.Load(xml);
               if (doc != null) {
                  foreach (var vItem in doc.Root.Elements(valPath).Descendants()) {
                     vList.Add(vItem.Attribute("Name").Value);
                  }
               }
            }
         } catch (AccessViolationException) { throw; } catch (Exception ex) {
            LibMessages.RaiseError.ShowError(ex, "Error");
         }
         return vList;
      }
      #endregion Database Connection

      #region License Information
      /// <summary>
      /// Programs flagged by IsUP use their own initialization; the others run the demo check,
      /// which may request exit. License exceptions are shown with a title chosen by reason, and a
      /// reason without a case shows nothing. After an exception the flag keeps whatever value the
      /// check had set, so startup can continue. SetProgramType runs only when exit was not
      /// requested.
      /// </summary>
      private void InitializeLicenseInfo(out bool outExitApplication) {
         outExitApplication = false;
         try {
            if (LibDefGen.IsUP()) {
               LibDefGen.InitUP();
            } else {
               LibProteccion.CheckIfIsDemoProgram(out outExitApplication);
            }
         } catch (CyretraLicenseException ex) {
            switch (ex.Reason) {
               case CyretraLicenseException.eReason.CyretraLicenseNotFound:
               case CyretraLicenseException.eReason.CyretraLicenseCheckSumIsInvalid:
                  LibMessages.MessageBox.Warning(this, ex.Message, "ERROR DE INSTALACIÓN");
                  break;
               case CyretraLicenseException.eReason.CyretraLicenseFileStored:
               case CyretraLicenseException.eReason.CyretraLicenseInvalidDelimitators:
               case CyretraLicenseException.eReason.CyretraLicenseInvalidPortion:
               case CyretraLicenseException.eReason.CyretraLicenseIsInvalid:
                  LibMessages.MessageBox.Warning(this, ex.Message, "ERROR");
                  break;
               case CyretraLicenseException.eReason.CyretraLicenseIsNoLongerValid:
                  LibMessages.MessageBox.Alert(this, ex.Message, "Versión Expirada");
                  break;
               case CyretraLicenseException.eReason.CyretraLicenseCollideExecutable:
                  LibMessages.MessageBox.Error(this, ex.Message, "Validación de ejecutable");
                  break;
            }
         }
         if (outExitApplication == false) {
            if (IsRequiredEnterDemoForNewProductConditions()) {
               LibProteccion.InitializeLicenseInfo();
            }
            SetProgramType();
         }
      }

      private bool IsRequiredEnterDemoForNewProductConditions(){
         return false;
      }
      #endregion License Information

      /// <summary>
      /// Call this from the derived constructor, before Run. Dictionary.Add throws if the same path
      /// is registered twice. The default pattern "*.*" takes every file in the folder.
      /// </summary>
      protected void AddPathOfCatalogsForMefFromIDE(string valPath, string valSearchPatern = "*.*") {
         _PathOfCatalogsForMefFromIDE.Add(valPath, valSearchPatern);
      }

      /// <summary>
      /// Lets code outside the bootstrapper satisfy an object's imports from the running container.
      /// It does nothing until Run has published the instance and its container.
      /// </summary>
      public static void ComposeParts(object valPart) {
         if (_Instance != null && _Instance.Container != null) {
            AttributedModelServices.ComposeParts(_Instance.Container, valPart);
         }
      }

      /// <summary>
      /// Closes owned windows from last to first, because closing one removes it from OwnedWindows
      /// and would shift the indexes in a forward loop. A view model that sets CancelClosing during
      /// its close cancels the main window's close and stops the loop, leaving the earlier windows
      /// open. The user is asked to confirm only on a 32-bit platform architecture with AskOnExit
      /// set, and answering No cancels. Errors are shown and do not cancel the close.
      /// </summary>
      private static void OnCurrentMainWindowClosing(object sender, System.ComponentModel.CancelEventArgs e) {
         try {
            if (CurrentMainWindow != null) {
               for (int i = CurrentMainWindow.OwnedWindows.Count - 1; i >= 0; i--) {
                  ILibClosableViewModel vDataContext = CurrentMainWindow.OwnedWindows[i].DataContext as ILibClosableViewModel;
                  CurrentMainWindow.OwnedWindows[i].Close();
                  if (vDataContext != null && vDataContext.CancelClosing) {
                     e.Cancel = true;
                     break;
                  }
               }
            }
            bool vIsX86 = LibSessionParameters.PlatformArchitecture == LibSessionParameters.ePlatformArchitecture.X86;

            if (!e.Cancel && vIsX86 && AskOnExit) {
               e.Cancel = !LibMessages.MessageBox.YesNo(CurrentMainWindow,
                  "¿Está seguro que desea cerrar la aplicación?", LibDefGen.ProgramInfo.ProgramName);
            }
         } catch (AccessViolationException) { throw; } catch (Exception ex) {
            LibMessages.RaiseError.ShowError(ex, "Error");
         }
      }

      /// <summary>
      /// Reached only in backup-only mode. It applies the derived backup settings and then starts
      /// the backup worker.
      /// </summary>
      private void RunScheduledBackupProcesses() {
         if (SearchAnySupervisor()) {
            InitializeBackupSettingsForAutomaricBackup();
            ExecuteAutomaticBackupWithProgress();
         }
      }

      private bool SearchAnySupervisor() {
         return true;
      }

      /// <summary>
      /// Reads the stored version from Lib.Version when that table exists, otherwise from the
      /// product's older table. The older table's column names differ unless IsProductDNA holds. If
      /// neither table exists, the database is treated as belonging to another product and exit is
      /// requested. A null scalar becomes an empty string before comparison. Example: a database
      /// holding a higher version than the running program requests exit and returns true.
      /// </summary>
      protected virtual bool IsProgramUpdateRequired(out bool outExitApplication) {
         bool vSucceed = false;
         string vSql = string.Empty;
         outExitApplication = false;
         LibDbo vDBO = new LibDbo();
         QAdvSql vSql2KManager = new QAdvSql(string.Empty);
         string vOldTableNameWithPrefix = NameTableVersionOldWithPrefix(LibDefGen.ProgramInfo.ProgramInitials);
         if (vDBO.Exists("Lib.Version", eDboType.Table)) {
            vSql = "SELECT ProgramCurrentVersion FROM Lib.Version WHERE InitialsOfProgram = " + vSql2KManager.ToSqlValue(LibDefGen.ProgramInfo.ProgramInitials);
         } else if (vDBO.Exists(vOldTableNameWithPrefix, eDboType.Table)) {
            if (LibDefGen.IsProductDNA()) {
               vSql = "SELECT ProgramCurrentVersion FROM " + vOldTableNameWithPrefix + " WHERE InitialsOfProgram = " + vSql2KManager.ToSqlValue(LibDefGen.ProgramInfo.ProgramInitials);
            } else {
               vSql = "SELECT fldVersionPrograma FROM " + vOldTableNameWithPrefix + " WHERE fldSiglasPrograma = " + vSql2KManager.ToSqlValue(LibDefGen.ProgramInfo.ProgramInitials);
            }
         } else {
            LibMessages.MessageBox.Error(null, "Usted está tratando de ejecutar el sistema contra una base de datos que no le corresponde.", "Producto Desactualizado");
            outExitApplication = true;
            return vSucceed;
         }
         object vVersion = new QAdvDb("").ExecuteScalar(vSql);
         string vDBProgramVersion = (vVersion != null) ? vVersion.ToString() : string.Empty;
         if (LibVersionApp.VersionAIsGreaterThanVersionB(vDBProgramVersion, LibDefGen.ProgramInfo.ProgramVersion)) {
            LibMessages.MessageBox.Error(this, "Usted está ejecutando la versión " + LibDefGen.ProgramInfo.ProgramVersion + " del programa. Debe actualizarlo a la versión " + vDBProgramVersion, LibDefGen.ProgramInfo.ProgramInitials + " - Versión desactualizada");
            outExitApplication = true;
            vSucceed = true;
         }
         return vSucceed;
      }
      private bool IsRequiredEnterDemoForNewProductConditions(out bool outExitApplication, int valVersionProteccion) {
         outExitApplication = false;
         bool vEnterDemo = false;
         if (!vEnterDemo) {
            string vMessage = string.Empty;
            if (!LibProteccion.IsInSupportLifeTimeFrame(out vMessage, valVersionProteccion)) {
               LibMessages.MessageBox.Error(this, vMessage, "Alerta de Seguridad"
                                                + ": " + LibDefGen.ProgramInfo.ProgramInitials
                                                + " V-" + LibDefGen.ProgramInfo.ProgramVersion);
               vEnterDemo = true;
            } else if (!LibProteccion.IsConnectionAllowedForCurrentServerEdition()) {
               LibMessages.MessageBox.Error(this,
                                    "El motor de base de datos SQL que está utilizando es una edición Express, para esta aplicación " +
                                    "Multiusuario Ilimitado es necesaria la utilización de una edición Profesional de SQL Server. " +
                                    "Comuníquese con " + LibDefGen.CyretraName() + " para mayor información.\n\n" +
                                    "El programa ingresará en DEMO", "Edición incorrecta del servidor de datos");
               vEnterDemo = true;
            } else if (!LibProteccion.IsConnectionAllowedForCurrentServerLocation()) {
               LibMessages.MessageBox.Error(this,
                                    "El motor de base de datos SQL para esta aplicación Monousuario " +
                                    "debe estar instalado en este mismo computador. " +
                                    "Comuníquese con " + LibDefGen.CyretraName() + " para mayor información.\n\n" +
                                    "El programa ingresará en DEMO", "Ubicación incorrecta del servidor de datos");
               vEnterDemo = true;
            }
         }
         return vEnterDemo;
      }

      /// <summary>
      /// Parses the process command line for the backup-only parameter. Any failure while parsing
      /// is swallowed and means normal mode.
      /// </summary>
      private bool IsModeDoOnlyBackupAndExit() {
         bool vIsModeDoOnlyBackupAndExit = false;
         LibSpecialSession vSPSession = new LibSpecialSession();
         try {
            vSPSession.CurrentCmdLineArgs = Environment.CommandLine;
            vIsModeDoOnlyBackupAndExit = vSPSession.IsActiveParameterOnlyBackup();
         } catch {
            //bisogna comunque far proseguire l'operazione
         }
         return vIsModeDoOnlyBackupAndExit;
      }

      /// <summary>
      /// Empty program initials throw, since the checks that follow are keyed on them. An exception
      /// from the OS check is shown, and the machine is still treated as valid.
      /// </summary>
      private bool IsValidMachineConfiguration() {
         if (LibDefGen.ProgramInfo.ProgramInitials.Length <= 0) {
            throw (new Exception("No ha sido especificado producto actual."));
         } else {
            bool vSucceed = true;
            try {
               vSucceed = LibOSAlert.IsOSValid(LibDefGen.ProgramInfo.ProgramInitials);
            }

            catch (AccessViolationException) { throw; } catch (Exception ex) {
               LibMessages.RaiseError.ShowError(ex, "Error");
            }

            return vSucceed;
         }
      }

      /// <summary>
      /// Reads the current regional settings and then validates them. When validation fails, its
      /// info text is shown and startup stops. When it passes but the returned flag is false, the
      /// same info is shown as a warning and startup continues. The reconversion notices are shown
      /// only for products not identified as Ecuador, Peru or Spain products, and each only when
      /// its LibDefGen flag allows it.
      /// </summary>
      protected virtual bool VerifyInitialConditionsOfProgram() {
         bool vOK = true;
         bool vOnlyLanguageSettingsAreWrongButIsOk = false;
         StringBuilder vInfo = new StringBuilder();
         LibApp.CurrentRegionalSettings();
         if (LibApp.RegionalSettingsInfoIsCorrect(AllowSpanishNumericSettings, true, out vInfo, out vOnlyLanguageSettingsAreWrongButIsOk)) {
            if (!vOnlyLanguageSettingsAreWrongButIsOk) {
               LibMessages.MessageBox.Warning(this, vInfo.ToString(), LibDefGen.ProgramInfo.ProgramName);
            }
            if (!(LibProduct.IsEcuadorProduct(LibDefGen.ProgramInfo.ProgramInitials) ||
                  LibProduct.IsPeruProduct(LibDefGen.ProgramInfo.Country) ||
                  LibProduct.IsEspanaProduct(LibDefGen.ProgramInfo.Country))) {
               MuestraMensajeReconversionMonetariaFase1(LibDate.Today(), LibDefGen.ShowAlertReconversionPhaseOne);
               MuestraMensajeReconversionMonetariaFase2(LibDate.Today(), LibDefGen.ShowAlertReconversionPhaseTwo);
            }
         } else {
            LibMessages.MessageBox.Warning(this, vInfo.ToString(), LibDefGen.ProgramInfo.ProgramName);
            vOK = false;
         }
         return vOK;
      }
      /// <summary>
      /// Shows the first-phase notice when enabled and today falls in the fixed window passed to
      /// LibDate.DateIsBetweenF1AndF2. Exceptions are swallowed, so a notice never blocks startup.
      /// </summary>
      private void MuestraMensajeReconversionMonetariaFase1(DateTime valToday, bool valShowMsg) {
         try {
            if (valShowMsg && LibDate.DateIsBetweenF1AndF2(valToday, new DateTime(2007, 9, 15), new DateTime(2007, 11, 15), true)) {
               string vMsgText = "Esta versión del producto no posee las adaptaciones necesarias para el manejo del Bolívar Fuerte. "
                              + "Le sugerimos actualizar la versión para no incurrir en incumplimientos fiscales o legales.";
               vMsgText = vMsgText + LibString.CRLF() + "Para cualquier duda al respecto, por favor refiérase a la Gaceta Oficial Nro 38.638 del 06/03/2007, Capítulo II, Disposición Transitoria Nro. 7";
               LibMessages.MessageBox.Information(this, vMsgText, "RECONVERSION MONETARIA");
            }
         } catch (Exception) {
         }
      }
      /// <summary>
      /// Shows the second-phase notice for any day after the end of the first-phase window.
      /// Exceptions are swallowed.
      /// </summary>
      private void MuestraMensajeReconversionMonetariaFase2(DateTime valToday, bool valShowMsg) {
         try {
            if (valShowMsg && LibDate.F1IsGreaterThanF2(valToday, new DateTime(2007, 11, 15))) {
               string vMsgText = "Esta versión del producto no posee las adaptaciones necesarias para el manejo del Bolívar Fuerte. "
                              + "Le sugerimos actualizar la versión para no incurrir en incumplimientos fiscales o legales.";
               LibMessages.MessageBox.Information(this, vMsgText, "RECONVERSION MONETARIA");
            }
         } catch (Exception) {
         }
      }
      /// <summary>
      /// Checks the backup, structure re-creation and supervisor locks in that order and reports
      /// only the first one found. Any of them blocks startup.
      /// </summary>
      private bool IsRunningBackup() {
         bool vIsRunning = false;
         if (ExistsAndIsInUseLockFlagFile(LibLockFile.eLockFileType.Backup)) {
            vIsRunning = true;
            LibMessages.MessageBox.Information(this, "En este momento se está ejecutando el respaldo de la red." + Environment.NewLine +
                              "Ingrese al sistema más tarde." + Environment.NewLine + "          (detectado en: " + LibAppSettings.ULS + ")", LibDefGen.ProgramInfo.ProgramName);
         } else if (ExistsAndIsInUseLockFlagFile(LibLockFile.eLockFileType.StructureReCreation)) {
            vIsRunning = true;
            LibMessages.MessageBox.Information(this, "En este momento se está reestructurando la base de datos." + Environment.NewLine +
                              "Ingrese al sistema más tarde.", LibDefGen.ProgramInfo.ProgramName);
         } else if (ExistsAndIsInUseLockFlagFile(LibLockFile.eLockFileType.SupervisorExecution)) {
            vIsRunning = true;
            LibMessages.MessageBox.Information(this, "En este momento el supervisor está ejecutando procesos de mantenimiento de la base de datos." + Environment.NewLine +
                              "Ingrese al sistema más tarde.", LibDefGen.ProgramInfo.ProgramName);
         }
         return vIsRunning;
      }

      /// <summary>
      /// The lock path is built from the logic-unit directory. For the listed internal products,
      /// and for internal systems, when not running from the IDE, the file merely existing means in
      /// use. Otherwise an existing file is deleted, and only a failed delete counts as in use, so
      /// a leftover lock from a finished run is cleared. Any exception also counts as in use, and
      /// AccessViolationException is rethrown.
      /// </summary>
      private bool ExistsAndIsInUseLockFlagFile(LibLockFile.eLockFileType valLockType) {
         bool vIsInUse = false;
         bool vProductForDebug = false;
         try {
            string vLockPath = new LibLockFile(LibWorkPaths.LogicUnitDir).LockingFileNameWithPath(valLockType);
            if (LibDefGen.ProgramInfo.ProgramInitials == LibProduct.GetInitialsAdmInterno() ||
                  LibDefGen.ProgramInfo.ProgramInitials == LibProduct.GetInitialsAutoriza() ||
                  LibDefGen.ProgramInfo.ProgramInitials == LibProduct.GetInitialsSoporteInterno() ||
                  LibDefGen.ProgramInfo.ProgramInitials == LibProduct.GetInitialsBugs() ||
                  LibDefGen.ProgramInfo.ProgramInitials == LibProduct.GetInitialsLicenciamiento() ||
                  LibDefGen.ProgramInfo.ProgramInitials == LibProduct.GetInitialsPlanning()) {
               vProductForDebug = !LibApp.IsRunningFromIde();
            } else {
               // Per tutti i programmi interni. 
               if (LibDefGen.IsInternalSystem()) {
                  vProductForDebug = !LibApp.IsRunningFromIde();
               }
            }
            if (vProductForDebug) {
               vIsInUse = LibIO.FileExists(vLockPath);
            } else if (LibIO.FileExists(vLockPath) && !LibIO.DeleteFile(vLockPath)) {
               vIsInUse = true;
            }
         } catch (Exception ex) {
            vIsInUse = true;
            if (ex is AccessViolationException) {
               throw;
            }
         }
         return vIsInUse;
      }

      #region AppSettings Methods
      /// <summary>
      /// Switches app settings to an external file under the program data path.
      /// InitializeGlobalDefinitions may redirect it again in cloud mode.
      /// </summary>
      public virtual void SetExternalConfig() {
         LibAppConfig.UseExternalConfig = true;
         LibAppConfig.SetExternalConfig(LibDefGen.DataPath(LibDefGen.ProgramInfo.ProgramInitials));
      }
      #endregion AppSettings Methods
      /// <summary>
      /// Defaults to true. The value tells the engine check to abort on an invalid SQL version, and
      /// derived classes may return false instead.
      /// </summary>
      protected virtual bool AbortIfInvalidSqlVersion() {
         bool vAbortOnInvalidSql = true;
         return vAbortOnInvalidSql;
      }

      /// <summary>
      /// Creates the backup lock first. An IOException whose message mentions the file being used,
      /// in English or Spanish, means another backup holds it, and the method returns without
      /// starting the worker, so Run shuts down. Other IO errors are ignored and the backup
      /// proceeds. The worker runs the backup on a background thread, forwards the progress
      /// messages carried in its user state, and on completion removes the lock, reports and shuts
      /// down.
      /// </summary>
      private void ExecuteAutomaticBackupWithProgress() {
         LibLockFile vLockFile = new LibLockFile(LibWorkPaths.LogicUnitDir);
         try {
            vLockFile.CreateLockFileOfBackupDB();
         } catch (IOException ex) {
            if (ex.Message.Contains("used") || ex.Message.Contains("utilizado")) {
               return;
            }
         }

         string vZipName = string.Empty;
         BackgroundWorker vWorker = new BackgroundWorker();
         vWorker.WorkerReportsProgress = true;
         vWorker.WorkerSupportsCancellation = false;
         // The zip comment holds the initials, a line with the program and database versions, and
         // the creation date and time.
         vWorker.DoWork += new DoWorkEventHandler(delegate(object s, DoWorkEventArgs e) {
            LibSpecialSession vSPSession = new LibSpecialSession();
            vSPSession.CurrentCmdLineArgs = Environment.CommandLine;
            StringBuilder vCommentLines = new StringBuilder();
            vCommentLines.AppendLine(LibDefGen.ProgramInfo.ProgramInitials);
            vCommentLines.AppendFormat("V-{0}({1}){2}", LibDefGen.ProgramInfo.ProgramVersion, LibDefGen.ProgramInfo.DataBaseVersion, Environment.NewLine);
            vCommentLines.AppendFormat("Creado el dia {0} a las {1}", LibConvert.ToStr(LibDate.Today()), DateTime.Now.ToString("HH:mm:ss"));

            e.Result = LibAutomaticBackUp.ExecuteProgrammedBackup(LibDefGen.DataPath(LibDefGen.ProgramInfo.ProgramInitials), vSPSession.ProgrammedBackupZipDir(),
               LibCurrentSettings.BackupType, LibGlobalValues.Instance.BackupSettings, vCommentLines.ToString(), ref vZipName, vWorker);
         });
         // Only progress objects of the backup notification type are forwarded; other user states
         // are ignored.
         vWorker.ProgressChanged += new ProgressChangedEventHandler(delegate(object s, ProgressChangedEventArgs e) {
            try {
               LibNoticationBackupProgess aux = e.UserState as LibNoticationBackupProgess;
               if (aux != null) {
                  LibMessages.BackgroundWorker.ReportProgress(e.ProgressPercentage, aux.ProgressMessage, true);
               }
            } catch (AccessViolationException) { throw; } catch (Exception ex) {
               LibMessages.RaiseError.ShowError(ex);
            }
         });
         // In backup-only mode the application shuts down here, after the lock is deleted,
         // whatever the backup's result was.
         vWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate(object s, RunWorkerCompletedEventArgs e) {
            try {
               vLockFile.DeleteLockFileOfBackupDB();
               LibMessages.BackgroundWorker.ReportProgressCompleted(LibProgressCompletedEventArgs.eReason.Success, "Respaldo finalizado");
               Application.Current.Shutdown();
            } catch (AccessViolationException) { throw; } catch (Exception ex) {
               LibMessages.RaiseError.ShowError(ex);
            }
         });
         // Set before RunWorkerAsync so the flag is already true when Run evaluates its shutdown
         // condition after InitializeApplication returns.
         _BackupWorkerStarted = true;
         vWorker.RunWorkerAsync();
      }

      /// <summary>
      /// Maps a product to its older version table. The first group uses ProgramInitialsStr3 of the
      /// current program rather than the argument; for example "ABC" gives "dbo.IGABC_Version".
      /// Products that match no case fall back to "dbo.Version".
      /// </summary>
      private static string NameTableVersionOldWithPrefix(string valProgramInicials) {
         if (LibString.S1IsEqualToS2(valProgramInicials, LibProduct.GetInitialsDer()) ||
            LibString.S1IsEqualToS2(valProgramInicials, LibProduct.GetInitialsWinAxi()) ||
            LibString.S1IsEqualToS2(valProgramInicials, LibProduct.GetInitialsWinNomina())) {
            return "dbo.IG" + LibDefGen.ProgramInfo.ProgramInitialsStr3 + "_Version";
         } else if (LibString.S1IsEqualToS2(valProgramInicials, LibProduct.GetInitialsWinCont())) {
            return "dbo.VersionContabil";
         } else if (LibString.S1IsEqualToS2(valProgramInicials, LibProduct.GetInitialsAdmInterno())) {
            return "dbo.VersionAdi";
         } else if (LibString.S1IsEqualToS2(valProgramInicials, LibProduct.GetInitialsAutoriza())) {
            return "dbo.VersionAutorizaciones";
         }
         return "dbo.Version";
      }

      /// <summary>
      /// The default clears the program type. It is called only after a license step that did not
      /// request exit.
      /// </summary>
      protected virtual void SetProgramType() {
         LibDefGen.ProgramInfo.ProgramType = string.Empty;
      }

      /// <summary>
      /// Skipped for read-only databases. When the reconversion table exists and has any row in the
      /// editing-initialization status, the user is told and exit is requested, and true then means
      /// a reconversion is running.
      /// </summary>
      protected virtual bool IsRunningMonetaryReconversion(out bool outExitApplication) {
         bool vSucceed = false;
         outExitApplication = false;
         if (!LibDefGen.DataBaseInfo.IsReadOnlyRMDB) {
            string vTableName = "Lib.MonetaryReconversion";
            LibDbo vxDBO = new LibDbo();
            QAdvSql vSql2kAdvanced2 = new QAdvSql("Datos");
            LibDataScope vXDataScope = new LibDataScope();
            if (vxDBO.Exists(vTableName, eDboType.Table)) {
               vSucceed = vXDataScope.RecordCountOfSql("SELECT Gazette FROM " + vTableName + " WHERE StatusMonetaryReconversion = " + vSql2kAdvanced2.EnumToSqlValue((int)LibDefGen.eStatusMonetaryReconversion.EditingInitializationOfDatabase)) > 0;
            }
            if (vSucceed) {
               LibMessages.MessageBox.Error(this, "En estos momentos se está ejecutando el proceso de reconversión monetaria, debe esperar a que el mismo finalice." + Environment.NewLine +
                                       Environment.NewLine + "El programa se cerrará.", "Reconversión Monetaria");
               outExitApplication = true;
            }
         }
         return vSucceed;
      }

      /// <summary>
      /// The default accepts any database. If an override returns false, InitializeApplication
      /// shows a country-mismatch alert and startup stops.
      /// </summary>
      protected virtual bool IsValidDBCreationCountry() {
         return true;
      }
      #endregion
      #endregion

   }
}
