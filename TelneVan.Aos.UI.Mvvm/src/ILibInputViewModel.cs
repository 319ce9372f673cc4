/*
 * Contract for closable input view models, with a title, a dirty flag, cancel and execute
 * commands, and a model object exposed as object.
 */
using System;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm.Command;

namespace TelneVan.Aos.UI.Mvvm
{
    public interface ILibInputViewModel : ILibClosableViewModel, ILibNotifyOpenWindow
    {

        string Title { get; set; }
        string ModuleName { get; }
        
        bool IsDirty { get; set; }

        /// <summary>
        /// The new modifier hides an Action member from an inherited interface, so calls through
        /// that base interface reach the hidden member instead.
        /// </summary>
        new eAccionSR Action { get; set; }

        RelayCommand CancelCommand { get; }
        RelayCommand ExecuteActionCommand { get; }

        void InitializeViewModel(eAccionSR valAction);
        object GetModel();
    }
}
