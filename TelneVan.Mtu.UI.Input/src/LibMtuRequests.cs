/*
 * Asks the user for the mail credentials the settings do not keep: the sender address (offered
 * with the login given) and the password, in a small modal window that shows the credentials panel
 * (GSCredentials). The answer is the credentials document the mail senders read:
 * GpData/GpResult/{SenderAddress, SenderPtp}; both stay empty when the user cancels.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using TelneVan.Mtu.UI.Input;

namespace TelneVan.Mtu.UI {
   public class LibMtuRequests {
      public XElement RequestCredentials(string valLogin) {
         GSCredentials vCredentials = new GSCredentials { MinWidth = 300 };
         vCredentials.txtSenderAddress.Text = valLogin ?? string.Empty;
         Button vAccept = new Button { Content = "_Aceptar", IsDefault = true, MinWidth = 80, Margin = new Thickness(3) };
         Button vCancel = new Button { Content = "_Cancelar", IsCancel = true, MinWidth = 80, Margin = new Thickness(3) };
         StackPanel vButtons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
         vButtons.Children.Add(vAccept);
         vButtons.Children.Add(vCancel);
         StackPanel vPanel = new StackPanel { Margin = new Thickness(6) };
         vPanel.Children.Add(vCredentials);
         vPanel.Children.Add(vButtons);
         Window vWindow = new Window {
            Title = "Credenciales para el envío de correo",
            Content = vPanel,
            SizeToContent = SizeToContent.WidthAndHeight,
            ResizeMode = ResizeMode.NoResize,
            WindowStartupLocation = WindowStartupLocation.CenterScreen
         };
         vAccept.Click += (sender, e) => vWindow.DialogResult = true;
         bool vAccepted = vWindow.ShowDialog() == true;
         return new XElement("GpData",
            new XElement("GpResult",
               new XElement("SenderAddress", vAccepted ? vCredentials.txtSenderAddress.Text : string.Empty),
               new XElement("SenderPtp", vAccepted ? vCredentials.pswSenderPtp.Password : string.Empty)));
      }
   }
}
