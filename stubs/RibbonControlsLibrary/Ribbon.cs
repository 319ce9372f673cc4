// A stand-in for the Microsoft Ribbon for WPF library (RibbonControlsLibrary), written from the callers in this repo
// (008: LibFKRetrivalView.xaml, LibRibbonHelpButton), members called only. Each type is the ribbon control of the same
// name that ships with .NET Framework 4.8 (System.Windows.Controls.Ribbon), which keeps its look (theme styles) and
// members: Ribbon.HelpPaneContent, RibbonButton.Click / SmallImageSource / OnClick.
namespace Microsoft.Windows.Controls.Ribbon {
   public class Ribbon : System.Windows.Controls.Ribbon.Ribbon {
   }

   public class RibbonTab : System.Windows.Controls.Ribbon.RibbonTab {
   }

   public class RibbonGroup : System.Windows.Controls.Ribbon.RibbonGroup {
   }

   public class RibbonButton : System.Windows.Controls.Ribbon.RibbonButton {
   }
}
