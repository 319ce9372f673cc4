/*
 * The MEF bootstrapper of the library program (LIB): the program definitions, security levels, settings (LIBDB.INI in
 * the program folder, as the WinForms start), database connection and table creation that LibMefBootstrapper.Run
 * calls, and the shell window. Run composes the shell (its ShellViewModel), connects and checks the database and the
 * licence, then sends "RunComplete", on which the shell asks for login and loads the global values.
 */
using System;
using System.IO;
using System.Windows;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Composition;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.DB;

namespace TelneVan.Lib.Wpf {
   public partial class Bootstrapper : LibMefBootstrapper {
      /// <summary>
      /// True when InitializeApplication succeeded, so the shell may be shown.
      /// </summary>
      public bool ApplicationInitialized { get; private set; }

      public Bootstrapper() : base() {
         // From the IDE the components are the assemblies of the program folder, as in the installed program.
         AddPathOfCatalogsForMefFromIDE(Path.GetDirectoryName(typeof(Bootstrapper).Assembly.Location), "*.dll;*.exe");
      }

      protected override DependencyObject CreateShell() {
         return new ShellView();
      }

      /// <summary>
      /// The external configuration folder is named after the program, so the definitions are set first (Run asks for
      /// the folder before it initializes the definitions).
      /// </summary>
      public override void SetExternalConfig() {
         InitDefProgDefinitions();
         base.SetExternalConfig();
      }

      protected override void InitDefProgDefinitions() {
         LibDefGen.InitializeProgramInfo(LibProduct.GetInitialsLibreria(), LibProgramMainLib.ProgramVersion, LibProgramMainLib.DataBaseVersion,
            new DateTime(2008, 5, 19), "08:00", "", "Venezuela", 0);
      }

      protected override void InitCollectionOfUserSecurityLevels() {
         LibCurrentUser.InitCollectionUserSecurity(new LibCollGUserSecurityLevels());
         DefineSecurityLevels();
      }

      /// <summary>
      /// The security levels of the Aos user screens (012's LibSecurityLevels): the library's own groups.
      /// </summary>
      partial void DefineSecurityLevels();

      protected override void InitPrinterSettings() {
         InitializePrinterSettings();
      }

      /// <summary>
      /// The current printer, margins and print settings (010's LibInitPrnSttLibrary).
      /// </summary>
      partial void InitializePrinterSettings();

      /// <summary>
      /// The framework's static values, as the WinForms start sets them (message title, empty date of date pickers).
      /// </summary>
      protected override void LoadGlobalValues() {
         LibMsg.DefaultTitle = LibDefGen.ProgramInfo.ProgramName;
         LibBaseApi.DateForClearDtpCtrl = LibDefGen.DateForInitializeInputValue();
      }

      /// <summary>
      /// The program's tables, the Aos modules' and the default user (Program.CreateTablesIfNecesary).
      /// </summary>
      protected override bool CreateTablesIfNecesary() {
         return Program.CreateTablesIfNecesary();
      }

      /// <summary>
      /// Reads LIBDB.INI from the program folder and connects, as the WinForms start; the work paths follow the ini's
      /// logic unit, and the configuration's "Datos" connection names the server and database connected to.
      /// </summary>
      protected override bool ReadConfigAndConnectDataBase() {
         bool vResult = false;
         try {
            LibDbConnect vDbConnect = new LibDbConnect(LibDefGen.ProgramInfo.ProgramInitials);
            vResult = vDbConnect.ReadIniAndConnectDataBase(ref LibDb.mInsDBOnlyForInitialize);
            if (vResult) {
               LibDb.InitializeDb();
               LibDb.InitializeSql();
               LibDefGen.InitializeWorkPaths(vDbConnect.GetDataBasePath(), vDbConnect.GetDataBasePath(),
                  vDbConnect.GetApplicationPath(), LibDefGen.ProgramInfo.ProgramInitials);
               // The framework reads the server and database of the configuration's "Datos" connection (About, the error
               // report) and clones it for the backup history: it is the connection made here.
               LibAppConfig vAppConfig = new LibAppConfig();
               if (vDbConnect.GetSqlAuthenticationMode() == eAuthenticationMode.WinAuthenticacion) {
                  vAppConfig.CreateAppConfig("<root />", "Datos", vDbConnect.GetServerName(), vDbConnect.GetDataBaseName(), false);
               } else {
                  vAppConfig.CreateAppConfig("<root />", "Datos", vDbConnect.GetServerName(), vDbConnect.GetDataBaseName(),
                     vDbConnect.GetSqlUserId(), vDbConnect.GetSqlUserPassword(), false);
               }
            }
         } catch (LibDbExitProgramException vEx) {
            LibMessages.MessageBox.Error(this, vEx.Message, "CONEXION");
            vResult = false;
         }
         return vResult;
      }

      protected override void InitializeBackupSettingsForAutomaricBackup() {
         LibGlobalValues.Instance.BackupSettings = new LibBackupSettingsLib();
         LibGlobalValues.Instance.RestoreSettings = new LibRestoreSettingsLib();
      }

      /// <summary>
      /// Like its WinForms start, the library program does not use the online support service.
      /// </summary>
      protected override void AllowUseOfPASOnLineByProgram() {
         LibDefGen.UsePASOnLine = false;
      }

      protected override bool InitializeApplication() {
         ApplicationInitialized = base.InitializeApplication();
         return ApplicationInitialized;
      }
   }
}
