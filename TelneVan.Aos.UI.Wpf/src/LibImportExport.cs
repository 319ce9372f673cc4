/*
 * Opens the modal import window that installs or reinstalls one module's data from a file. Each
 * shorter overload passes its defaults on to the full overload for the same action. The full
 * overload fills a LibImportViewModel, initializes it with the action and hands it to
 * LibImportView. The dialog's result is returned, with null turned into false. Reinstall lets the
 * caller choose messages and unattended mode, while install fixes them.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Wpf.Views;
using TelneVan.Aos.UI.Wpf.ViewModel;
using System.Windows;
using System.Windows.Controls;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Mvvm.Messaging;

namespace TelneVan.Aos.UI.Wpf
{
	public static class LibImportExport
	{
		public static bool ReInstallData(string valFileName, string valModuleName, ILibImpExp valImportExport, string valSeparator)
		{
			// Null title and filter fail the blank checks below, so the view model keeps its own
			// search-file defaults; messages on and unattended off are the reinstall defaults.
			return ReInstallData(valFileName, valModuleName, valImportExport, valSeparator, null, null, true, false);
		}

		public static bool ReInstallData(string valFileName, string valModuleName, ILibImpExp valImportExport, string valSeparator, bool valShowMessages, bool valRunUnattended)
		{
			return ReInstallData(valFileName, valModuleName, valImportExport, valSeparator, null, null, valShowMessages, valRunUnattended);
		}
        
		public static bool ReInstallData(string valFileName, string valModuleName, ILibImpExp valImportExport, string valSeparator,string valSearchFileMessageTitle, string valSearchFileMessageFilter, bool valShowMessages, bool valRunUnattended)
		{
			LibImportViewModel viewModel = new LibImportViewModel(valModuleName, valImportExport);
			viewModel.FileName = valFileName;
			viewModel.ShowMessages = valShowMessages;
			viewModel.RunUnattended = valRunUnattended;
			viewModel.Separator = valSeparator;
            // A null, empty or whitespace-only filter or title leaves the view model's current
            // value unchanged.
            if (!string.IsNullOrWhiteSpace(valSearchFileMessageFilter))
            {
                viewModel.SearchFileMessageFilter = valSearchFileMessageFilter;
            }
            if (!string.IsNullOrWhiteSpace(valSearchFileMessageTitle))
            {
                viewModel.SearchFileMessageTitle = valSearchFileMessageTitle;
            }
			// Every option is assigned before this call, so they are all in place when the view
			// model is initialized for the reinstall action.
			viewModel.InitializeViewModel(eActionImpExp.eAIE_Reinstalar);
			LibImportView view = new LibImportView(viewModel);
			// ShowDialog returns a nullable bool, and GetValueOrDefault turns null into false.
			return view.ShowDialog().GetValueOrDefault();
		}

		public static bool InstallData(string valFileName, string valModuleName, ILibImpExp valImportExport, string valSeparator)
		{
			return InstallData(valFileName, valModuleName, valImportExport, valSeparator, null, null);
		}


		public static bool InstallData(string valFileName, string valModuleName, ILibImpExp valImportExport, string valSeparator,string valSearchFileMessageTitle, string valSearchFileMessageFilter)
		{
			LibImportViewModel viewModel = new LibImportViewModel(valModuleName, valImportExport);
			viewModel.FileName = valFileName;
			// Unlike ReInstallData, install always runs unattended and without messages, whatever
			// the caller wants.
			viewModel.ShowMessages = false;
			viewModel.RunUnattended = true;
			viewModel.Separator = valSeparator;
            if (!string.IsNullOrWhiteSpace(valSearchFileMessageFilter))
            {
                viewModel.SearchFileMessageFilter = valSearchFileMessageFilter;
            }
            if (!string.IsNullOrWhiteSpace(valSearchFileMessageTitle))
            {
                viewModel.SearchFileMessageTitle = valSearchFileMessageTitle;
            }
			viewModel.InitializeViewModel(eActionImpExp.eAIE_Instalar);
			LibImportView view = new LibImportView(viewModel);
			return view.ShowDialog().GetValueOrDefault();
		}
	}
}
