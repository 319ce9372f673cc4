using System.Collections.Generic;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.UI.Mvvm {
    /// <summary>
    /// Input screen of a master record saved with its details (UseDetail) through a master business component.
    /// </summary>
    public abstract class LibInputMasterViewModel<T> : LibInputViewModelBase<T> where T : class {
        private ILibBusinessMasterComponentWithSearch<IList<T>, IList<T>> _BusinessComponent;

        protected LibInputMasterViewModel(T initModel, eAccionSR initAction)
            : base(initModel, initAction) {
            UseDetail = true;
        }

        public bool UseDetail { get; set; }

        /// <summary>
        /// Set by OnClosing overrides to keep the window open.
        /// </summary>
        public bool StopClosing { get; set; }

        public ILibBusinessMasterComponentWithSearch<IList<T>, IList<T>> BusinessComponent {
            get {
                if (_BusinessComponent == null) {
                    _BusinessComponent = GetBusinessComponent();
                }
                return _BusinessComponent;
            }
        }

        protected virtual ILibBusinessMasterComponentWithSearch<IList<T>, IList<T>> GetBusinessComponent() {
            return null;
        }

        internal override ILibBusinessSearch GetSearchComponent() {
            return BusinessComponent;
        }

        protected virtual void InitializeDetails() {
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
            return BusinessComponent.DoAction(vList, valAction, null, UseDetail).Success;
        }

        /// <summary>
        /// Runs an action other than insert, modify, delete or read, through the business
        /// component; the screen closes when it succeeds.
        /// </summary>
        protected virtual void ExecuteSpecialAction(eAccionSR valAction) {
            bool vSuccess = DoAction(valAction);
            DialogResult = vSuccess;
            CloseOnActionComplete = vSuccess;
        }

        internal override bool ExecuteSpecialActionInternal(eAccionSR valAction) {
            ExecuteSpecialAction(valAction);
            return DialogResult;
        }

        /// <summary>
        /// Runs the special action given to InitializeViewModel(eAccionSR, string).
        /// </summary>
        protected virtual bool ExecuteSpecialAction(string valCustomAction) {
            return false;
        }

        internal override bool ExecuteSpecialActionInternal(string valCustomAction) {
            return ExecuteSpecialAction(valCustomAction);
        }

        protected virtual void ExecuteProcessAfterAction() {
        }

        internal override void ExecuteProcessAfterActionInternal() {
            ExecuteProcessAfterAction();
        }

        public override bool OnClosing() {
            IsClosing = true;
            return StopClosing;
        }
    }
}
