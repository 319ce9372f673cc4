/*
 * Plugs the notification screen into a host that finds ILibMefUilComponent parts through the
 * metadata attribute. InitializeIfNecessary creates the NotificationMngViewModel once. View binds
 * a GSSearchView to that view model. Reload initializes if needed and then runs the view model's
 * search. Access violations are rethrown, and every other exception is shown to the user with the
 * component's Name instead of being thrown.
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
    [LibMefUilComponentMetadata(typeof(UIMefPASOnLineNotification),moduleName : "PAS en línea")]
    public class UIMefPASOnLineNotification : ILibMefUilComponent
    {
        NotificationMngViewModel _ViewModel;
        ContentControl _View;
        public string Name {
            get {
                return "Notificación";
            }
        }
        public ObservableCollection<LibRibbonTabData> RibbonTabData {
            get {
                // Returns null until InitializeIfNecessary has created the view model, because the
                // null-conditional stops at _ViewModel.
                return _ViewModel?.RibbonData.TabDataCollection;
            }
        }
        public ContentControl View {
            get {
                // The view is built once and keeps the DataContext it had at that moment, so
                // reading View before initialization leaves it bound to null.
                if (_View == null) {
                    _View = new GSSearchView() { DataContext = _ViewModel };
                }
                return _View;
            }
        }
        public void InitializeIfNecessary() {
            try {
                if (!IsInitialized) {
                    // The flag is set before construction, so if the constructor throws, later
                    // calls do not try again and _ViewModel stays null.
                    IsInitialized = true;
                    _ViewModel = new NotificationMngViewModel();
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
