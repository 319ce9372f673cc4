/*
 * Contract for search screens: permission flags paired with create, delete, update, search and
 * print commands, sort member and direction held as strings, and a RequestClose event that lets
 * the view close itself.
 */
using System;
using TelneVan.Aos.UI.Mvvm.Command;

namespace TelneVan.Aos.UI.Mvvm
{
    public interface ILibSearchViewModel        
    {
        bool CanDelete { get; set; }
        bool CanCreate { get; set; }
        bool CanPrint { get; set; }
        bool CanSearch { get; set; }
        bool CanUpdate { get; set; }
        bool DialogResult { get; set; }
        string ModuleName { get; }
        string Title { get; set; }
        string OrderByDirection { get; set; }
        string OrderByMember { get; set; }

        RelayCommand CreateCommand { get; }

        RelayCommand DeleteCommand { get; }

        RelayCommand UpdateCommand { get; }

        RelayCommand SearchCommand { get; }

        RelayCommand PrintCommand { get; }
        /// <summary>
        /// The view subscribes to this event so the view model can close the window without
        /// referring to it.
        /// </summary>
        event EventHandler RequestClose;
    }
}
