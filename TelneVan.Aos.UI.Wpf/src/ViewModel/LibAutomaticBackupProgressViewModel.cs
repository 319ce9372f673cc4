/*
 * Holds the bindable state of an automatic backup progress display: a progress value, a primary
 * and a secondary message, and a title. Each setter stores the value and raises a change
 * notification through the matching name constant only when the value differs, so assigning the
 * same value again causes no UI update.
 */
using TelneVan.Aos.UI.Mvvm;

namespace TelneVan.Aos.UI.Wpf.ViewModel
{
    public class LibAutomaticBackupProgressViewModel : ViewModelBase
    {
        public const string ProgressValuePropertyName = "ProgressValue";
        private double _ProgressValue;

        public double ProgressValue
        {
            get => _ProgressValue;
            set
            {
                // With != on doubles, a NaN value raises the notification on every assignment,
                // since NaN never equals itself.
                if (_ProgressValue != value)
                {
                    _ProgressValue = value;
                    RaisePropertyChanged(ProgressValuePropertyName);
                }
            }
        }

        public const string ProgressPrimaryMessagePropertyName = "ProgressPrimaryMessage";
        private string _ProgressPrimaryMessage;

        public string ProgressPrimaryMessage
        {
            get => _ProgressPrimaryMessage;
            set
            {
                // Strings are compared by content, so assigning an equal string built elsewhere
                // raises nothing.
                if (_ProgressPrimaryMessage != value)
                {
                    _ProgressPrimaryMessage = value;
                    RaisePropertyChanged(ProgressPrimaryMessagePropertyName);
                }
            }
        }

        public const string ProgressSecondaryMessagePropertyName = "ProgressSecondaryMessage";
        private string _ProgressSecondaryMessage;

        public string ProgressSecondaryMessage
        {
            get => _ProgressSecondaryMessage;
            set
            {
                if (_ProgressSecondaryMessage != value)
                {
                    _ProgressSecondaryMessage = value;
                    RaisePropertyChanged(ProgressSecondaryMessagePropertyName);
                }
            }
        }

        public const string TitlePropertyName = "Title";
        private string _Title;

        public string Title
        {
            get => _Title;
            set
            {
                if (_Title != value)
                {
                    _Title = value;
                    RaisePropertyChanged(TitlePropertyName);
                }
            }
        }
    }
}
