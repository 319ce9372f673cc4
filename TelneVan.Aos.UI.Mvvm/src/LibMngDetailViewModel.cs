/*
 * Extends the generic detail view model base with one bindable search-criteria property; the
 * module name and the creation of element view models stay abstract, so each concrete subclass
 * must supply both.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;

namespace TelneVan.Aos.UI.Mvvm
{
    public abstract class LibMngDetailViewModel<TViewModel, TModel> : LibMngDetailViewModelBase<TViewModel, TModel>
         where TViewModel : ViewModelBase, ILibInputDetailViewModel
    {
        #region Constants
        public const string MFCCriteriaPropertyName = "MFCCriteria";
        #endregion //Constants

        #region variabili

        private LibSearchCriteria _MFCCriteria;

        #endregion //variabili

        #region Properties
        public override abstract string ModuleName
        {
            get;
        }

        public LibSearchCriteria MFCCriteria
        {
            get
            {
                return this._MFCCriteria;
            }
            set
            {
                // Assigning the value already held raises no PropertyChanged; only a different
                // value is stored and announced under MFCCriteriaPropertyName.
                if (this._MFCCriteria != value)
                {
                    this._MFCCriteria = value;
                    this.RaisePropertyChanged(MFCCriteriaPropertyName);
                }
            }
        }


        #endregion //Properties

        protected LibMngDetailViewModel()
        {
        }

        /// <summary>
        /// Re-declared abstract, so each concrete subclass must build the element view model from a
        /// model. The TViewModel constraint also makes that result an ILibInputDetailViewModel.
        /// </summary>
        protected abstract override TViewModel CreateNewElement(TModel valModel);
    }
}
