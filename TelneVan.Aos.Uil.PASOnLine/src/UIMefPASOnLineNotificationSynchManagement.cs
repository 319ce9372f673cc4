/*
 * Registers the notification synchronization management screen as a host component under the "Lib"
 * module. It uses the same lazy pattern: InitializeIfNecessary builds a
 * NotificationSynchManagementMngViewModel once, and View wraps it in a GSSearchView. Reload has an
 * empty body, so the view model is only ever created through InitializeIfNecessary.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Contracts;
using TelneVan.Aos.UI.WpfControls;
using TelneVan.Aos.Uil.PASOnLine.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;

namespace TelneVan.Aos.Uil.PASOnLine
{
    [LibMefUilComponentMetadata(typeof(UIMefPASOnLineNotificationSynchManagement),moduleName : "Lib")]
    public class UIMefPASOnLineNotificationSynchManagement : ILibMefUilComponent
    {
        NotificationSynchManagementMngViewModel _ViewModel;
        ContentControl _View;
        public string Name {
            get {
                return "Gestión de sincronización de notificaciones";
            }
        }
        public ObservableCollection<LibRibbonTabData> RibbonTabData {
            get {
                // Null before initialization; after that, the tabs come straight from the view
                // model's ribbon data.
                return _ViewModel?.RibbonData.TabDataCollection;
            }
        }
        public ContentControl View {
            get {
                // Created on first read and never replaced, so it holds whatever _ViewModel was at
                // that time, which may be null.
                if (_View == null) {
                    _View = new GSSearchView() { DataContext = _ViewModel };
                }
                return _View;
            }
        }
        public void InitializeIfNecessary() {
            try {
                if (!IsInitialized) {
                    // Marked initialized before the constructor runs; if the constructor throws,
                    // the error is shown and the component stays initialized with no view model.
                    IsInitialized = true;
                    _ViewModel = new NotificationSynchManagementMngViewModel();
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception e) {
                LibMessages.RaiseError.ShowError(e, Name);
            }
        }
        public void Reload() {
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
