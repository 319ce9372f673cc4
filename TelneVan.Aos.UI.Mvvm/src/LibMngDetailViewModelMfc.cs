/*
 * Adds to the detail base the Mfc and AppMemoryInfo values given at construction and a bindable
 * MFCCriteria, leaving ModuleName and CreateNewElement for concrete detail managers.
 */
using TelneVan.Aos.Base;

namespace TelneVan.Aos.UI.Mvvm {
	public abstract class LibMngDetailViewModelMfc<TViewModel, TModel> : LibMngDetailViewModelBase<TViewModel, TModel>
		where TViewModel : ViewModelBase, ILibInputDetailViewModel {

		public const string MFCCriteriaPropertyName = "MFCCriteria";

		public abstract override string ModuleName { get; }

		protected abstract override TViewModel CreateNewElement(TModel valModel);

		public LibXmlMFC Mfc { get; set; }
		public LibXmlMemInfo AppMemoryInfo { get; set; }

		private LibSearchCriteria _MFCCriteria;
		public LibSearchCriteria MFCCriteria {
			get { return _MFCCriteria; }
			set {
				if (_MFCCriteria != value) {					
					_MFCCriteria = value;
					RaisePropertyChanged(MFCCriteriaPropertyName);
				}
			}
		}
		/// <summary>
		/// The base constructor has already built Items, the commands and the columns before these
		/// two values are stored.
		/// </summary>
		public LibMngDetailViewModelMfc(LibXmlMemInfo initAppMemoryInfo, LibXmlMFC initMfc) {
			AppMemoryInfo = initAppMemoryInfo;
			Mfc = initMfc;
		}
	}
}
