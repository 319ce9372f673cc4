/*
 * Start of the WPF program: registers the handlers that show the Aos dialogs, runs the bootstrapper (settings,
 * database, licence, shell composition, then login and global values on "RunComplete") and shows the shell. The
 * application ends when the shell closes; a failed start (or the backup-only mode, which ends when its backup is done)
 * shuts it down from the bootstrapper or the shell.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using TelneVan.Aos.UI.Composition;

namespace TelneVan.Lib.Wpf {
   public partial class App : Application {
      protected override void OnStartup(StartupEventArgs e) {
         base.OnStartup(e);
         // The login and the other dialogs of the start open before the shell: they must not end the application.
         ShutdownMode = ShutdownMode.OnExplicitShutdown;
         Program.RegisterHandlers();
         Bootstrapper vBootstrapper = new Bootstrapper();
         vBootstrapper.Run();
         Window vShell = LibMefBootstrapper.CurrentMainWindow;
         if (vBootstrapper.ApplicationInitialized && vShell != null) {
            // Queued below the shutdown that a failed login or version check requests (Application.Shutdown runs it at
            // normal priority), so the shell is shown only when the start went on.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => {
               MainWindow = vShell;
               ShutdownMode = ShutdownMode.OnMainWindowClose;
               vShell.Show();
            }));
         }
      }
   }
}
