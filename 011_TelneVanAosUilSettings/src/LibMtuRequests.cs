/*
 * Asks the user for the mail credentials the settings do not keep: the sender address (offered
 * with the login given) and the password, in a small modal window. The answer is the credentials
 * document the mail senders read: GpData/GpResult/{SenderAddress, SenderPtp}; both stay empty when
 * the user cancels.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace TelneVan.Mtu.UI {
   public class LibMtuRequests {
      public XElement RequestCredentials(string valLogin) {
         TextBox vSenderAddress = new TextBox { Text = valLogin ?? string.Empty, Margin = new Thickness(3), MinWidth = 220 };
         PasswordBox vSenderPtp = new PasswordBox { Margin = new Thickness(3) };
         Button vAccept = new Button { Content = "_Aceptar", IsDefault = true, MinWidth = 80, Margin = new Thickness(3) };
         Button vCancel = new Button { Content = "_Cancelar", IsCancel = true, MinWidth = 80, Margin = new Thickness(3) };
         StackPanel vButtons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
         vButtons.Children.Add(vAccept);
         vButtons.Children.Add(vCancel);
         StackPanel vPanel = new StackPanel { Margin = new Thickness(6) };
         vPanel.Children.Add(new Label { Content = "Correo:" });
         vPanel.Children.Add(vSenderAddress);
         vPanel.Children.Add(new Label { Content = "Clave:" });
         vPanel.Children.Add(vSenderPtp);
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
               new XElement("SenderAddress", vAccepted ? vSenderAddress.Text : string.Empty),
               new XElement("SenderPtp", vAccepted ? vSenderPtp.Password : string.Empty)));
      }
   }
}
