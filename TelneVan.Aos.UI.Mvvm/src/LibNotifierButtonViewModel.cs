using System.Windows.Input;

namespace TelneVan.Aos.UI.Mvvm
{
    /// <summary>
    /// One option button of a message window: its label, the command it runs (with the label as
    /// parameter) and whether it is the default button.
    /// </summary>
    public class LibNotifierButtonViewModel
    {
        public string Label { get; set; }

        public ICommand Command { get; set; }

        public bool IsDefault { get; set; }
    }
}
