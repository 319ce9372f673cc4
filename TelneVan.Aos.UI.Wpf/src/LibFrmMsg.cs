/*
 * Defines a window type with a ClientAreaBackground dependency property of type Brush, so styles,
 * templates and bindings can set the client area fill; it defaults to white.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace TelneVan.Aos.UI.Wpf
{
    public class LibFrmMsg : Window
    {
        public static readonly DependencyProperty ClientAreaBackgroundProperty;

        [Category( "Propiedades Gálac" )]
        public Brush ClientAreaBackground
        {
            get { return (Brush)GetValue( ClientAreaBackgroundProperty ); }
            set { SetValue( ClientAreaBackgroundProperty, value ); }
        }

        static LibFrmMsg()
        {
            // Registering in the static constructor assigns the field before any instance can read
            // or write the property.
            ClientAreaBackgroundProperty = DependencyProperty.Register(
                "ClientAreaBackground",
                typeof( Brush ),
                typeof( LibFrmMsg ),
                new UIPropertyMetadata( Brushes.White )
                );
        }
    }
}
