using System;
using System.Windows.Threading;

namespace TelneVan.Aos.UI.Mvvm.Threading {
    /// <summary>
    /// Aporta herramientas para gestionar el hilo en una aplicación MVVM.
    /// </summary>
    public static class DispatcherHelper {
        #region Public Methods

        public static Dispatcher UIDispatcher {
            get;
            private set;
        }

        public static void CheckBeginInvokeOnUI(Action action) {
            if (UIDispatcher.CheckAccess()) {
                action.Invoke();
            }
            else {
                UIDispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// Inicializa el DispatcherHelper. Este método debe ser llamado en el UI Thread.
        /// </summary>
        public static void Initialize() {
            if (UIDispatcher != null) {
                return;
            }            
            UIDispatcher = Dispatcher.CurrentDispatcher;
        }
        #endregion
    }
}
