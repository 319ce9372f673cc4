/*
 * Connects the base input screen to one business component with search. Insert, modify and delete
 * each wrap Model in a one-item list and pass the component's Success flag back to the base, which
 * decides whether to close. The same component also serves the foreign-key lookups through
 * GetSearchComponent.
 */
using System.Collections.Generic;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.UI.Mvvm {
    /// <summary>
    /// Input screen of a record saved through a business component with search.
    /// </summary>
    public abstract class LibInputViewModel<T> : LibInputViewModelBase<T> where T : class {
        private ILibBusinessComponentWithSearch<IList<T>, IList<T>> _BusinessComponent;

        protected LibInputViewModel(T initModel, eAccionSR initAction)
            : base(initModel, initAction) {
        }

        public ILibBusinessComponentWithSearch<IList<T>, IList<T>> BusinessComponent {
            get {
                // Created on first use through the GetBusinessComponent override; a null result is
                // requested again on the next access.
                if (_BusinessComponent == null) {
                    _BusinessComponent = GetBusinessComponent();
                }
                return _BusinessComponent;
            }
        }

        protected virtual ILibBusinessComponentWithSearch<IList<T>, IList<T>> GetBusinessComponent() {
            return null;
        }

        internal override ILibBusinessSearch GetSearchComponent() {
            return BusinessComponent;
        }

        protected override bool CreateRecord() {
            return DoAction(eAccionSR.Insertar);
        }

        protected override bool UpdateRecord() {
            return DoAction(eAccionSR.Modificar);
        }

        protected override bool DeleteRecord() {
            return DoAction(eAccionSR.Eliminar);
        }

        private bool DoAction(eAccionSR valAction) {
            IList<T> vList = new List<T>();
            vList.Add(Model);
            // Success is the only part of the component's result that is used; false leaves the
            // screen open and unchanged.
            return BusinessComponent.DoAction(vList, valAction).Success;
        }

        /// <summary>
        /// Runs the special action given to InitializeViewModel(eAccionSR, string).
        /// </summary>
        protected virtual bool ExecuteSpecialAction(string valCustomAction) {
            // Returning false leaves the screen open, with DialogResult and IsDirty unchanged.
            return false;
        }

        internal override bool ExecuteSpecialActionInternal(string valCustomAction) {
            return ExecuteSpecialAction(valCustomAction);
        }
    }
}
