/*
 * Once loaded, records the first descendant Button marked IsDefault as this view's focused
 * element, and reports any failure other than an access violation through the shared error
 * display.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelneVan.Aos.UI.Mvvm.Messaging;

namespace TelneVan.Aos.UI.Wpf.Views {
    public partial class LibNotifierView : UserControl {
        public LibNotifierView() {
            InitializeComponent();
            Loaded += LibRequestOptionView_Loaded;
        }

        private void LibRequestOptionView_Loaded(object sender, RoutedEventArgs e) {
            try {
                // Searches the visual tree, which is built only by the time Loaded fires; if no
                // button is marked default, focus is left as it was.
                Button buttonDefault = LibXamlHelper.FindVisualChildren<Button>(this).Where(b => b.IsDefault).FirstOrDefault();
                if (buttonDefault != null) {
                    FocusManager.SetFocusedElement(this, buttonDefault);
                }
            } catch(AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex);
            } 
        }
    }
}
