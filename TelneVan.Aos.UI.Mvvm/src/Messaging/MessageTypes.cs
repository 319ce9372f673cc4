/*
 * Gives each kind of message between screens and the user interface its own enum value.
 */
namespace TelneVan.Aos.UI.Mvvm.Messaging {
	public enum MessageTypes {
		/// <summary>
		/// Values count up from zero in declared order, so inserting or reordering a member
		/// renumbers every member after it.
		/// </summary>
		RaiseError,
		YesNoMessage,
		WarningMessage,
		InformationMessage,
		RequestOptionMessage,
		AlertMessage,
		ViewModelEdition,
		Notification,
		FKRetrival,
		RefresList,
		ReportProgress,
		ImportExport,
		OpenFile,
		SaveFile,
		ValidationMessage,
		ErrorMessage,
		FolderBrowser,
		SqlBrowseServices,
		FileLog,
		SendReportToEmailMessage,
		ControlledErrorMessage,
		ProgramerMessage,
		AboutMessage,
		MoveFocusIfNecessaryMessage,
		SendReportToWhatsAppMessage,
		AboutCyretraMessage,
	}
}
