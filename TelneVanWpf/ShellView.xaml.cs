/*
 * The shell window. The bootstrapper composes it (InitializeShell), which sets its view model; its load, activation and
 * close run the view model's commands (the load builds the application menu).
 */
using System.ComponentModel.Composition;
using System.Windows;

namespace TelneVan.Lib.Wpf {
   public partial class ShellView : Window {
      public ShellView() {
         InitializeComponent();
         Loaded += (s, e) => Execute(ViewModel == null ? null : ViewModel.OnLoadedCommand);
         Activated += (s, e) => Execute(ViewModel == null ? null : ViewModel.OnActivatedCommand);
         Closed += (s, e) => Execute(ViewModel == null ? null : ViewModel.OnClosedCommand);
      }

      [Import]
      public ShellViewModel ViewModel {
         get { return DataContext as ShellViewModel; }
         set { DataContext = value; }
      }

      private static void Execute(System.Windows.Input.ICommand valCommand) {
         if (valCommand != null && valCommand.CanExecute(null)) {
            valCommand.Execute(null);
         }
      }
   }
}
