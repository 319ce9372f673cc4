/*
 * Defines a borderless, centered, fixed-size splash window. Its only code behaviour is closing
 * itself when the left mouse button is released over the X text in its header.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelneVan.Aos.ARRpt;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.WpfControls;
using TelneVan.Aos.Catching;

namespace TelneVan.Aos.Uil {
    internal partial class LibSplashScreen : Window {
        public LibSplashScreen() {
            this.InitializeComponent();
        }

        #region Methods
        private void CloseButtonMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            Close();
        }
        #endregion //Methods
    }
}
