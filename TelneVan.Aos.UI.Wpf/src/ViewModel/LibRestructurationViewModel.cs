/*
 * Wraps one ILibRestructureToVersion for data binding and tracks a status text that moves from
 * "Pendiente" to "Procesando" to "Finalizado" around the upgrade call. Both setters raise change
 * notification only when the new value differs from the stored one.
 */
using System.ComponentModel;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.UI.Wpf.ViewModel {
    public class LibRestructurationViewModel : TelneVan.Aos.UI.Mvvm.ViewModelBase {

        #region Constructores
        public const string RestructureToVersionPropertyName = "RestructureToVersion";
        private ILibRestructureToVersion _RestructureToVersion;
        public ILibRestructureToVersion RestructureToVersion {
            get {
                return _RestructureToVersion;
            }

            set {
                if (_RestructureToVersion != value) {
                    _RestructureToVersion = value;
                    RaisePropertyChanged(RestructureToVersionPropertyName);
                }
            }
        }

        public const string StatusPropertyName = "Status";
        private string _Status = "Pendiente";
        public string Status {
            get {
                return _Status;
            }
            set {
                if (_Status != value) {
                    _Status = value;
                    RaisePropertyChanged(StatusPropertyName);
                }
            }
        }

        public const string FriendlyDescriptionPropertyName = "FriendlyDescription";
        /// <summary>
        /// Reads through to RestructureToVersion and raises no notification of its own, so
        /// replacing RestructureToVersion does not refresh it; it throws if RestructureToVersion is
        /// null.
        /// </summary>
        public string FriendlyDescription {
            get {
                return RestructureToVersion.FriendlyDescription;
            }
        }
        public LibRestructurationViewModel(ILibRestructureToVersion iniRestructureToVersion) {
            
           RestructureToVersion = iniRestructureToVersion;
        }
        #endregion Constructores

        /// <summary>
        /// Status changes only when HasToUpgradeToVersion says an upgrade is needed; if
        /// UpgradeToNewVersion throws, Status stays at "Procesando". The worker is passed on
        /// unchanged.
        /// </summary>
        public void TryUpgradeToNewVersion(string valCurrentVersionInDb, BackgroundWorker valBgWorker) {
            if (RestructureToVersion.HasToUpgradeToVersion(valCurrentVersionInDb)) {
                Status = "Procesando";
                RestructureToVersion.UpgradeToNewVersion(valCurrentVersionInDb, valBgWorker);
                Status = "Finalizado";
            }
        }
    }
}
