/*
 * Top-level process hooks that take record names as strings to pick a company or component and to
 * load global values.
 */
namespace TelneVan.Aos.UI.Mvvm
{
    public interface ILibMainProcess
    {
        LibMfcViewModelBase GetMfcComponent(string valMFCRecordName);
        void ChooseCompany(string valCompanyName);
        void ChooseMfc(string valMFCRecordName, string valParameterValue);
        /// <summary>
        /// Returns a bool, so callers can handle a failed create without an exception.
        /// </summary>
        bool TryExecuteCreateMfc(string valMFCRecordName);
        void LoadGlobalValues();
        void LoadGlobalValuesForComponents();
    }
}
