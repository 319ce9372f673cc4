/*
 * Opens the user management search screen from a menu action and offers a user lookup for
 * foreign-key fields.
 */
using System;
using System.Windows;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Uil;
using TelneVan.Aos.Ccl.Usal;
using TelneVan.Aos.Brl.Usal;
using TelneVan.Aos.Uil.Usal.ViewModel;

namespace TelneVan.Aos.Uil.Usal
{
    public class LibGUserMenu : ILibMenu
    {

        #region ILibMenu members
        /// <summary>
        /// valAction is not read; valUseInterop 0 shows the search view modelessly, owned by the
        /// WPF main window, and any other value shows it modally.
        /// </summary>
        void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop)
        {
            try
            {
                GUserMngViewModel viewModel = new GUserMngViewModel();
                viewModel.ExecuteSearchAndInitLookAndFeel();
                LibSearchView view = new LibSearchView(viewModel);
                if (valUseInterop == 0)
                {
                    view.Owner = Application.Current.MainWindow;
                    view.Show();
                }
                else
                    view.ShowDialog();
            }
            catch (CyretraException ex)
            {
                LibExceptionDisplay.Show(ex);
            }
            catch (Exception ex)
            {
                // AccessViolationException is rethrown rather than displayed; every other
                // exception is shown to the user.
                if (ex is AccessViolationException)
                    throw;
                LibExceptionDisplay.Show(ex);
            }
        }
        #endregion

        #region Others
        public static bool ChooseGUser(ref System.Xml.XmlDocument refXmlDocument, System.Collections.Generic.List<LibSearchDefaultValues> valSearchCriteria, System.Collections.Generic.List<LibSearchDefaultValues> valFixedCriteria)
        {
            // Delegates to LibFKRetrievalHelper with the Usuario entity and a LibGUserNav data
            // source, passing the XmlDocument reference through.
            return LibFKRetrievalHelper.ChooseRecord<LibFkGUserViewModel>("Usuario", ref refXmlDocument, valSearchCriteria, valFixedCriteria, new LibGUserNav());
        }
        #endregion

    }
}
