/*
 * Start of the WinForms program: the library's own product (LIB) on the TelneVan framework. Main runs
 * LibProgramMain's start-up and login, reads the current printer, then opens the main MDI window whose menus call
 * the framework's executors. With RESPALDARENELDIRECTORIO=<folder>[;LOGDERESPALDOENELDIRECTORIO=<folder>] on the
 * command line it only makes the scheduled backup and exits.
 */
using System;
using System.Windows.Forms;
using TelneVan.Backup;
using TelneVan.Base;
using TelneVan.CommonModules;
using TelneVan.CustomReport;
using TelneVan.DB;
using TelneVan.DefGen;

namespace TelneVan.Lib
{
    //-------------------------------------------------------------------------------------
    public class LibProgramMainLib : LibProgramMain
    {
        public const string ProgramVersion = "1.0";
        public const string DataBaseVersion = "0801";
        //-------------------------------------------------------------------------------------
        protected override void InitDefProgDefinitions()
        {
            LibDefGen.InitializeProgramInfo(LibProduct.GetInitialsLibreria(), ProgramVersion, DataBaseVersion,
                new DateTime(2008, 5, 19), "08:00", "", "Venezuela", 0);
        }
        //-------------------------------------------------------------------------------------
        protected override void InitCollectionOfUserSecurityLevels()
        {
            LibCurrentUser.InitCollectionUserSecurity(new LibCollGUserSecurityLevels());
        }
        //-------------------------------------------------------------------------------------
        protected override ILibRestructureDb ControlVersion
        {
            get { return new LibRestructureDbLib(); }
        }
        //-------------------------------------------------------------------------------------
        public void ReadCurrentPrinter()
        {
            ReadCurrentPrinter(false);
        }
    }

    //-------------------------------------------------------------------------------------
    // Beyond the library's own tables (LibControlVersion), the library program keeps the custom-report security
    // that its menu offers.
    public class LibRestructureDbLib : ILibRestructureDb
    {
        public void CreateTables(Form refOwner)
        {
            new LibUserReportSecurityNav().CreateTableIfNotExist(false);
        }
        public void InitProgressObjects(Label refLblProcess, ProgressBar refPgbProcess)
        {
        }
        public void UpgradeToCurrentVersion(string valDatabaseCurrentVersionInDB)
        {
            new LibUserReportSecurityNav().CreateTableIfNotExist(false);
        }
        // The program has no views or stored procedures of its own.
        public void DropAllViewsAndSps()
        {
        }
        public void CreateAllViewsAndSps()
        {
        }
        // Its first version: any database it opened can be restructured.
        public string GetMinVersionAppAllowedForReestructure()
        {
            return LibProgramMainLib.ProgramVersion;
        }
    }

    //-------------------------------------------------------------------------------------
    // Backup and restore of the library program: no company controller table.
    public class LibBackupRestoreLib : ILibBackupRestore
    {
        public recBackUpSettings GetSettings()
        {
            recBackUpSettings settings = new recBackUpSettings();
            settings.ProgramInitials = LibDefGen.ProgramInfo.ProgramInitials;
            settings.CurrentDataBaseVersion = LibDefGen.ProgramInfo.DataBaseVersion;
            return settings;
        }
        public bool ExecuteProcessForRestoreCompany(string valCodeOfCompanyToRestore)
        {
            return true;
        }
        public bool ExecuteProcessAfterRestoreData()
        {
            return true;
        }
    }

    //-------------------------------------------------------------------------------------
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            // A C# program: its custom-report security (created with the tables) and its list of users are the
            // prefixed ones of its own GUser table.
            LibDefCrp.ProjectType = eAppType.TCS;
            LibProgramMainLib program = new LibProgramMainLib();
            if (!program.InitializeApplication())
            {
                return 1;
            }
            LibSpecialSession session = new LibSpecialSession();
            // The arguments as the user typed them, one parameter each, joined by the ';' that LibSpecialSession splits on.
            session.CurrentCmdLineArgs = string.Join(";", args);
            if (session.IsActiveParameterOnlyBackup())
            {
                return LibBackUp.ExecuteProgrammedBackup(LibWorkPaths.ProgramDir, session.ProgrammedBackupZipDir(),
                    session.ProgrammedBackupLogDir(), LibDefGen.ProgramInfo.ProgramInitials) ? 0 : 1;
            }
            if (!program.DoLogin())
            {
                return 1;
            }
            program.ReadCurrentPrinter();
            LibFrmMainLib mainForm = new LibFrmMainLib();
            LibDefGen.MainForm = mainForm;
            LibApp.InitFormsCollection();
            // After login: the automatic backup and the shared folders of a new version.
            LibParametersLibNav parameters = new LibParametersLibNav();
            if (parameters.ChooseCurrent())
            {
                LibParametersLib.GenerateAutomaticBackup(mainForm, false);
            }
            new LibVersionNav().UnzipSharedFilesOrFoldersIfNeccesary(false, false);
            Application.Run(mainForm);
            return 0;
        }
    }
}
