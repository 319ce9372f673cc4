using System.Collections.Generic;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.UI.Mvvm {
    /// <summary>
    /// Input of a detail row; the row is saved with its master, so the actions only accept the edit.
    /// </summary>
    public abstract class LibInputDetailViewModel<T> : LibInputViewModelBase<T>, ILibInputDetailViewModel where T : class {
        private ILibBusinessDetailComponent<IList<T>, IList<T>> _BusinessComponent;

        protected LibInputDetailViewModel(T initModel, eAccionSR initAction)
            : base(initModel, initAction) {
        }

        public ILibBusinessDetailComponent<IList<T>, IList<T>> BusinessComponent {
            get {
                if (_BusinessComponent == null) {
                    _BusinessComponent = GetBusinessComponent();
                }
                return _BusinessComponent;
            }
        }

        protected virtual ILibBusinessDetailComponent<IList<T>, IList<T>> GetBusinessComponent() {
            return null;
        }
    }
}
