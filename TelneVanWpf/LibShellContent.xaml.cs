/*
 * User control for the shell body, which LibFrmInteropShell hosts with the interop view model as
 * DataContext.
 */
using System.Windows.Controls;

namespace TelneVan.Lib.Wpf {
   public partial class LibShellContent : UserControl {
      public LibShellContent() {
         InitializeComponent();
      }
   }
}
