/*
 * Registers the backup and restore screen as a module component for the host, under the
 * "Mantenimiento" group named in its metadata attribute. InitializeIfNecessary creates and
 * initializes the view model once, and RibbonTabData returns null until then. View builds its view
 * on first access with whatever view model exists at that moment and never rebuilds it.
 * InitializeIfNecessary must therefore run before View is first read, or the view keeps a null
 * data context.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Contracts;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.UI.Wpf.Views;
using TelneVan.Aos.UI.Wpf.ViewModel;

namespace TelneVan.Aos.UI.Wpf
{
    [LibMefUilComponentMetadata(typeof(UIMefLibBackUpRestore), "Mantenimiento", PathOfModuleImage = "/TelneVan.Aos.UI.WpfRD;component/Images/exec.png")]
    public class UIMefLibBackUpRestore : ILibMefUilComponent
    {

        public string Name { get { return "Respaldo"; } }

        public Uri Image { get { return null; } }

        public ObservableCollection<LibRibbonTabData> RibbonTabData
        {
            get { return _ViewModel?.RibbonData.TabDataCollection; }
        }

        public ContentControl View
        {
            get
            {
                if (_View == null)
                {
                    _View = new LibBackUpRestoreInfo { DataContext = _ViewModel };
                }
                return _View;
            }
        }

        public bool IsInitialized { get; private set; }

        public LibXmlMemInfo AppMemoryInfo { get; set; }
        public LibXmlMFC Mfc { get; set; }

        private LibBackUpRestoreMngViewModel _ViewModel;
        private ContentControl _View;

        public void InitializeIfNecessary()
        {
            try
            {
                if (!IsInitialized)
                {
                    // The flag is set before the view model is created, so if creation or
                    // initialization throws, later calls do not try again and the error is only
                    // shown.
                    IsInitialized = true;
                    _ViewModel = new LibBackUpRestoreMngViewModel();
                    _ViewModel.InitializeViewModel();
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
                // On the first call the view model is initialized twice: once inside
                // InitializeIfNecessary and once below.
                InitializeIfNecessary();
                if (_ViewModel != null)
                {
                    _ViewModel.InitializeViewModel();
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
    }
}
