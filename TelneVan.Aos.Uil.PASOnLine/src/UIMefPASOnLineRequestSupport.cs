/*
 * Exposes the support request screen to the host as a component of the "PAS en línea" module. It
 * pairs a RequestSupportMngViewModel with a GSRequestSupportInfo view. The view model is created
 * once by InitializeIfNecessary. View binds to it lazily, and Reload makes sure it exists and then
 * runs its search. Only AccessViolationException escapes; every other exception is passed to
 * LibMessages.RaiseError.ShowError.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Contracts;
using TelneVan.Aos.Uil.PASOnLine.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.Uil.PASOnLine.Views;

namespace TelneVan.Aos.Uil.PASOnLine
{
    [LibMefUilComponentMetadata(typeof(UIMefPASOnLineRequestSupport),moduleName : "PAS en línea")]
    public class UIMefPASOnLineRequestSupport : ILibMefUilComponent
    {
        RequestSupportMngViewModel _ViewModel;
        ContentControl _View;
        public string Name {
            get {
                return "Solicitud de Soporte";
            }
        }
        public ObservableCollection<LibRibbonTabData> RibbonTabData {
            get {
                return _ViewModel?.RibbonData.TabDataCollection;
            }
        }
        public ContentControl View {
            get {
                if (_View == null) {
                    // Binding happens only on the first read, so View should be requested after
                    // InitializeIfNecessary, or the control keeps a null DataContext.
                    _View = new GSRequestSupportInfo() { DataContext = _ViewModel };
                }
                return _View;
            }
        }
        public void InitializeIfNecessary() {
            try {
                if (!IsInitialized) {
                    // Set first, so a failing constructor leaves IsInitialized true and _ViewModel
                    // null; Reload then skips the search through the null-conditional.
                    IsInitialized = true;
                    _ViewModel = new RequestSupportMngViewModel();
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception e) {
                LibMessages.RaiseError.ShowError(e, Name);
            }
        }
        public void Reload() {
            try {
                InitializeIfNecessary();
                // Runs on every reload, while construction happens only on the first call.
                _ViewModel?.ExecuteSearchAndInitLookAndFeel();
            } catch (AccessViolationException) {
                throw;
            } catch (Exception e) {
                LibMessages.RaiseError.ShowError(e, Name);
            }
        }
        public bool IsInitialized {
            get;
            private set;
        }
        public Uri Image {
            get {
                return null;
            }
        }
        public LibXmlMemInfo AppMemoryInfo {
            get;
            set;
        }
        public LibXmlMFC Mfc {
            get;
            set;
        }
    }
}
