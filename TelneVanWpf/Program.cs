/*
 * Entry point. Without arguments it starts the WPF program (App). With the argument INTEROP it starts the program
 * through the WinForms start (LibProgramMainLib: settings, database, licence, login, current printer), creates the Aos
 * modules' tables as the WPF start does (CreateTablesIfNecesary, the WPF start's table creation) and shows 006's
 * WPF shell inside a WinForms form (LibFrmInteropShell).
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.Settings;
using TelneVan.Aos.Dal;
using TelneVan.CommonModules;
using TelneVan.DB;
using PASOnLine = TelneVan.Aos.Brl.PASOnLine;
using PrnStt = TelneVan.Aos.Brl.PrnStt;

namespace TelneVan.Lib.Wpf {
   public static partial class Program {
      public const string InteropArgument = "INTEROP";

      [STAThread]
      public static int Main(string[] args) {
         // As the WinForms start: the custom-report security created with the tables is the prefixed one.
         TelneVan.CustomReport.LibDefCrp.ProjectType = TelneVan.CustomReport.eAppType.TCS;
         // The platform the program runs as, which the components read: the single-user local program (Mono) on every
         // runtime, whose backup module offers backup and restore.
         LibSessionParameters.PlatformArchitecture = LibSessionParameters.ePlatformArchitecture.Mono;
         if (Array.Exists(args, i => LibString.S1IsEqualToS2(i, InteropArgument))) {
            return RunInteropShell();
         }
         App vApp = new App();
         vApp.InitializeComponent();
         return vApp.Run();
      }

      /// <summary>
      /// The handlers of the Aos messages (008's dialogs and restructure, 009's online support, 011's settings).
      /// </summary>
      internal static void RegisterHandlers() {
         RegisterMessageHandlers();
      }

      static partial void RegisterMessageHandlers();

      /// <summary>
      /// As the WinForms start: the library's tables, then the program's own, and the default user (JEFE); then the
      /// tables and procedures of the Aos modules the screens use (also on a database the WinForms start created).
      /// True when the tables were created now. The WPF start's table creation (Bootstrapper.CreateTablesIfNecesary).
      /// </summary>
      public static bool CreateTablesIfNecesary() {
         bool vTablesWereCreated = false;
         if (LibDb.Db.MustCreateTables()) {
            ((ILibRestructureDb)new LibControlVersion()).CreateTables(null);
            new LibRestructureDbLib().CreateTables(null);
            LibDb.Db.ExecuteProcessAfterCreateDatabaseStructure();
            vTablesWereCreated = true;
         }
         CreateModuleTablesIfNecesary();
         new LibGUserNavigator().CreateOrReactivateDefaultUserIfNeccesary();
         return vTablesWereCreated;
      }

      /// <summary>
      /// The settings tables, the online support tables, the printer settings procedures (each one is created only
      /// when it is missing) and the framework's Lib schema and version tables; both starts create them. The printer
      /// models go before the current printer, whose table refers to them.
      /// </summary>
      private static void CreateModuleTablesIfNecesary() {
         LibSettingsDal.CreateTables();
         new PASOnLine.LibNotificationNav().CreateTable();
         new PASOnLine.LibNotificationSynchManagementNav().CreateTable();
         new PASOnLine.LibContactInformationNav().CreateTable();
         new PASOnLine.LibRequestSupportNav().CreateTable();
         new PASOnLine.LibDiagnosticNav().CreateTable();
         new PrnStt.LibPrinterModelNav().CreateTable();
         new PrnStt.LibCurrentPrinterNav().CreateTable();
         new PrnStt.LibGraphPrnSettingsNav().CreateTable();
         new PrnStt.LibGraphPrnGeneralMarginNav().CreateTable();
         new PrnStt.LibGraphPrnReportMarginNav().CreateTable();
         new LibTpvCreator().CreateLibVersionTables();
      }

      private static int RunInteropShell() {
         System.Windows.Forms.Application.EnableVisualStyles();
         LibProgramMainLib vProgram = new LibProgramMainLib();
         if (!vProgram.InitializeApplication() || !vProgram.DoLogin()) {
            return 1;
         }
         CreateModuleTablesIfNecesary();
         vProgram.ReadCurrentPrinter();
         // The Aos screens read the session user and its permissions from the thread's principal.
         List<CustomRole> vRoles = new List<CustomRole>();
         foreach (LibItemGUserSecurityLevels vItem in LibCurrentUser.GUserSecurityLevels) {
            if (vItem.HasAccess) {
               vRoles.Add(new CustomRole(vItem.ProjectModule, vItem.ProjectAction));
            }
         }
         Thread.CurrentPrincipal = new CustomPrincipal(new CustomIdentity(LibCurrentUser.UserName, LibCurrentUser.FirstAndLastName,
            LibCurrentUser.EMail, LibCurrentUser.IsSuperviser), vRoles);
         LibGlobalValues.Instance.BackupSettings = new LibBackupSettingsLib();
         LibGlobalValues.Instance.RestoreSettings = new LibRestoreSettingsLib();
         // A WPF application object (not run) gives the WPF windows of the components their resources and dispatcher.
         App vApp = new App();
         vApp.InitializeComponent();
         vApp.ShutdownMode = ShutdownMode.OnExplicitShutdown;
         RegisterMessageHandlers();
         using (LibFrmInteropShell vForm = new LibFrmInteropShell()) {
            System.Windows.Forms.Application.Run(vForm);
         }
         return 0;
      }
   }
}
