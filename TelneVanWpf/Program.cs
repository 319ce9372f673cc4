/*
 * Entry point. Without arguments it starts the WPF program (App). With the argument INTEROP it starts the program
 * through the WinForms start (LibProgramMainLib: settings, database, licence, login, current printer) and shows 006's
 * WPF shell inside a WinForms form (LibFrmInteropShell).
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using TelneVan.Aos.Base;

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

      private static int RunInteropShell() {
         System.Windows.Forms.Application.EnableVisualStyles();
         LibProgramMainLib vProgram = new LibProgramMainLib();
         if (!vProgram.InitializeApplication() || !vProgram.DoLogin()) {
            return 1;
         }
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
