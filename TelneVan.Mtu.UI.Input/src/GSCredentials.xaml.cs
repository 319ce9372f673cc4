/*
 * Code-behind that only builds the panel declared in the markup, where all the layout lives.
 */
using System.Windows.Controls;

namespace TelneVan.Mtu.UI.Input {
   /*Interaction logic for GSCredentials.xaml*/

   internal partial class GSCredentials : UserControl {
      public GSCredentials() {
         // Named controls such as txtSenderAddress stay null until this call runs.
         InitializeComponent();
      }
   }
}
