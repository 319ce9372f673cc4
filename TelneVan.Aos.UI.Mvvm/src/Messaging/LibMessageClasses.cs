/*
 * Message payloads sent through the messaging layer. Each one carries the data a handler needs to
 * show a dialog or run an action, and those with a callback hand the user's answer back to the
 * sender. The sender builds the message, the handler reads its properties, may set output ones
 * such as DialogResult, Canceled or Suceess, and calls the callback if there is one.
 */
using System;
using System.IO;
using System.Windows;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.UI.Mvvm.Messaging {

    /// <summary>
    /// Carries the exception and a caption, plus optional extra text and a user name that are set
    /// after construction.
    /// </summary>
    public class LibExceptionDialogMessage : GenericMessage<Exception> {
        public LibExceptionDialogMessage(Exception initException, string initCaption)
            : base(initException) {
            Caption = initCaption;
        }

        public string Caption { get; private set; }
        public string InformacionAdicional { get; set; }
        public string RecordUserName { get; set; }
    }

    /// <summary>
    /// Carries the exception with a friendly text, a user name and a display flag, all fixed at
    /// construction.
    /// </summary>
    public class LibControlledErrorMessage : GenericMessage<Exception> {
        public LibControlledErrorMessage(Exception initException, string initFriendlyMessage, string initRecordUserName, bool initDisplayWithLookForProgrammer)
            : base(initException) {
            FriendlyMessage = initFriendlyMessage;
            RecordUserName = initRecordUserName;
            DisplayWithLookForProgrammer = initDisplayWithLookForProgrammer;
        }

        public string FriendlyMessage { get; private set; }
        public string RecordUserName { get; private set; }
        public bool DisplayWithLookForProgrammer { get; private set; }
    }

    /// <summary>
    /// Asks the user to pick one of several answers; the handler reports the answer and whether the user cancelled.
    /// </summary>
    public class LibRequestOptionDialogMessage : DialogMessage {
        private readonly Action<string> _callback;

        /// <summary>
        /// The message text goes to the base with a null callback; the answer comes back only
        /// through the callback stored here.
        /// </summary>
        public LibRequestOptionDialogMessage(object sender, string initTitle, string initTitleMessage, string initMessage, string[] initArrayOfResponses, Action<string> callback)
            : base(sender, initMessage, null) {
            Title = initTitle;
            TitleMessage = initTitleMessage;
            Message = initMessage;
            ArrayOfResponses = initArrayOfResponses;
            _callback = callback;
        }

        public string Title { get; set; }
        public string TitleMessage { get; set; }
        public string Message { get; set; }
        public string[] ArrayOfResponses { get; private set; }
        public bool Canceled { get; private set; }

        /// <summary>
        /// Canceled is stored before the callback runs, so a callback that holds the message can
        /// read it. Without a callback, only Canceled changes.
        /// </summary>
        public void ProcessCallback(string valResult, bool valCanceled) {
            Canceled = valCanceled;
            if (_callback != null) {
                _callback(valResult);
            }
        }
    }

    public class LibViewModelEditionMessage : GenericMessage<ViewModelBase> {
        public LibViewModelEditionMessage(ViewModelBase initViewModel)
            : base(initViewModel) {
        }

        /// <summary>
        /// Window options read by the handler that shows the editor; DialogResult is for that
        /// handler to set.
        /// </summary>
        public bool ShowInputAsModal { get; set; }
        public bool WindowsCanResize { get; set; }
        public bool ShowMaximized { get; set; }
        public bool UseGenericView { get; set; }
        public bool IsOnTopWindows { get; set; }
        public bool DialogResult { get; set; }
    }

    public class LibViewModelReportViewMessage : GenericMessage<LibReportsViewModel> {
        public LibViewModelReportViewMessage(LibReportsViewModel initViewModel)
            : base(initViewModel) {
        }

        /// <summary>
        /// Whether the report view opens modally, and a result for the handler to set.
        /// </summary>
        public bool ShowInputAsModal { get; set; }
        public bool DialogResult { get; set; }
    }

    /// <summary>
    /// Asks for a file (open or save dialog); the handler passes the chosen file to Execute.
    /// The defaults are those of the framework's file dialogs.
    /// </summary>
    public class LibFileDialogMessage : MessageBase {
        private readonly Action<FileInfo> _callback;

        public LibFileDialogMessage(object sender, string initTitle, Action<FileInfo> callback)
            : base(sender) {
            Title = initTitle;
            _callback = callback;
            // AddExtension, CheckPathExists and ValidateNames start true and CheckFileExists
            // false. FilterIndex 1 selects the first entry of Filter, since the framework's file
            // dialogs count from 1.
            AddExtension = true;
            CheckPathExists = true;
            ValidateNames = true;
            FilterIndex = 1;
        }

        public string Title { get; set; }
        public string Filter { get; set; }
        public string InitialDirectory { get; set; }
        public bool AddExtension { get; set; }
        public bool CheckFileExists { get; set; }
        public bool CheckPathExists { get; set; }
        public string DefaultExt { get; set; }
        public int FilterIndex { get; set; }
        public bool ValidateNames { get; set; }

        /// <summary>
        /// Hands the chosen file to the callback; with no callback the call does nothing.
        /// </summary>
        public void Execute(FileInfo valFile) {
            if (_callback != null) {
                _callback(valFile);
            }
        }
    }

    /// <summary>
    /// Asks for a folder; the handler passes the chosen folder to Execute.
    /// </summary>
    public class LibFolderBrowserMessage : MessageBase {
        private readonly Action<DirectoryInfo> _callback;

        public LibFolderBrowserMessage(object sender, string initDescription, Action<DirectoryInfo> callback)
            : base(sender) {
            Description = initDescription;
            _callback = callback;
            // Browsing starts at the desktop, with the new-folder button shown.
            RootFolder = Environment.SpecialFolder.Desktop;
            ShowNewFolderButton = true;
        }

        public string Description { get; set; }
        public Environment.SpecialFolder RootFolder { get; set; }
        public string StringRootFolder { get; set; }
        public bool ShowNewFolderButton { get; set; }

        /// <summary>
        /// Hands the chosen folder to the callback; with no callback the call does nothing.
        /// </summary>
        public void Execute(DirectoryInfo valFolder) {
            if (_callback != null) {
                _callback(valFolder);
            }
        }
    }

    /// <summary>
    /// Plain data for an import or export request; the handler decides what is done with it.
    /// </summary>
    public class LibImportExportMessage : MessageBase {
        public bool CalledFromCreateTable { get; set; }
        public string FileName { get; set; }
        public ILibImpExp Module { get; set; }
        public string ModuleName { get; set; }
        public string Separator { get; set; }
        public bool ShowMessage { get; set; }
    }

    /// <summary>
    /// The report's path and name, with the address to send it to.
    /// </summary>
    public class SendReportsToEmailMessage : MessageBase {
        public string Path { get; set; }
        public string ReportName { get; set; }
        public string EmailAddress { get; set; }
    }

    /// <summary>
    /// The report's path and name, with a phone number and the text to send with it.
    /// </summary>
    public class SendReportToWhatsAppMessage : MessageBase {
        public string Path { get; set; }
        public string ReportName { get; set; }
        public string PhoneNumber { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Carries only an instance name.
    /// </summary>
    public class SqlBrowseServicesMessage : MessageBase {
        public string InstanceName { get; set; }
    }

    /// <summary>
    /// A path, the text to log and a CreateNewFile flag.
    /// </summary>
    public class FileLogMessage : MessageBase {
        public string Path { get; set; }
        public string LogInfo { get; set; }
        public bool CreateNewFile { get; set; }
    }

    /// <summary>
    /// Carries only the module name.
    /// </summary>
    public class MoveFocusIfNecessaryMessage : MessageBase {
        public string ModuleName { get; set; }
    }

    /// <summary>
    /// Data only: program and library versions and dates, database type and server, working
    /// directory, computer date, user, country, contact fields and an icon name.
    /// </summary>
    public class AboutMessage : MessageBase {
        public string ProgramName { get; set; }
        public string ProgramType { get; set; }
        public DateTime ProgramVersionDate { get; set; }
        public string ProgramVersion { get; set; }
        public string LibVersion { get; set; }
        public DateTime LibVersionDate { get; set; }
        public string TypeDatabase { get; set; }
        public string DatabaseServer { get; set; }
        public string WorkingDirectory { get; set; }
        public DateTime DateComputer { get; set; }
        public string CurrentUser { get; set; }
        public string Country { get; set; }
        public string CyretraWebSite { get; set; }
        public string CyretraEMail { get; set; }
        public string CyretraPhoneNumber { get; set; }
        public string IconoName { get; set; }
    }

    /// <summary>
    /// Asks the restructuring handler to bring the database up to the program's version; the handler sets Suceess.
    /// </summary>
    public class LibRestructureDbMessage : MessageBase {
        /// <summary>
        /// Restructure objects for the program and for the library, plus the program version
        /// recorded in the database.
        /// </summary>
        public ILibRestructureDb RestructureApp { get; set; }
        public ILibRestructureDb RestructureLib { get; set; }
        public string ProgramCurrentVersionInDb { get; set; }
        public bool Suceess { get; set; }
    }
}
