/*
 * Plugs the user management screen into the host as a component listed under Seguridad.
 * InitializeIfNecessary creates the GUserMngViewModel once; Reload initializes if needed and runs
 * its search, while View and RibbonTabData expose that view model to the host. Errors other than
 * AccessViolationException are reported through LibMessages under the component Name.
 */
using System;
using System.Collections.ObjectModel;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Contracts;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.UI.WpfControls;
using TelneVan.Aos.Uil.Usal.ViewModel;

namespace TelneVan.Aos.Uil.Usal
{
    [LibMefUilComponentMetadata(typeof(UIMefUsalGUser), "Seguridad", PathOfModuleImage = "/TelneVan.Aos.UI.WpfRD;component/Images/security.png")]
    public class UIMefUsalGUser : ILibMefUilComponent
    {
        GUserMngViewModel _ViewModel;
        System.Windows.Controls.ContentControl _View;
     
        public string Name
        {
            get { return "Usuario"; }
        }

        public Uri Image
        {
            // No image here; the module image comes from the metadata attribute's path.
            get { return null; }
        }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get
            {
                // Null until the view model exists.
                return _ViewModel == null ? null : _ViewModel.RibbonData.TabDataCollection;
            }
        }

        public System.Windows.Controls.ContentControl View
        {
            get
            {
                // The view is built once and keeps the DataContext it got then, so reading View
                // before initialization leaves it bound to null.
                if (_View == null)
                    _View = new GSSearchView() { DataContext = _ViewModel };
                return _View;
            }
        }

        public bool IsInitialized
        {
            get;
            private set;
        }

        public LibXmlMemInfo AppMemoryInfo
        {
            get;
            set;
        }

        public LibXmlMFC Mfc
        {
            get;
            set;
        }

        public void InitializeIfNecessary()
        {
            try
            {
                if (!IsInitialized)
                {
                    // The flag is set before construction, so a failing GUserMngViewModel
                    // constructor is reported once and not retried, leaving _ViewModel null; the
                    // null check in Reload covers that case.
                    IsInitialized = true;
                    _ViewModel = new GUserMngViewModel();
                }
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex, Name);
            }
        }
     
        public void Reload()
        {
            try
            {
                InitializeIfNecessary();
                if (_ViewModel != null)
                    _ViewModel.ExecuteSearchAndInitLookAndFeel();

            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex, Name);
            }
        }
    }
}
