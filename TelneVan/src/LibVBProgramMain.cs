/*
 * Drives application startup: InitializeApplication shows a progress form, loads program
 * definitions and security levels from the subclass, connects to the database, checks the license,
 * asks for a login, checks regional settings and restructures the database, then reads printer and
 * project values. The progress form in insInitialReadings is state shared by every step, which
 * adds its messages to it, so the form is created first and closed in a finally block. Subclasses
 * supply definitions, security levels, project values and their version controller through the
 * abstract members. Connection data lives in the static LibDb and LibDefGen members, which
 * InitializeAccessToDataBase fills before later steps read them.
 */
using System;
using TelneVan.Base;
using TelneVan.CommonModules;
using TelneVan.DB;
using TelneVan.DefGen;
using TelneVan.Protection;
using TelneVan.Reportes;
namespace TelneVan
{
    public abstract class LibVBProgramMain
    {
        /// <summary>
        /// Created by InitializeApplication; any step that runs before that would find it null.
        /// </summary>
        protected LibFrmInitialReadings insInitialReadings;
        /// <summary>
        /// InitializeApplication sets this to true before any step runs; while it is true,
        /// ReadGlobalValuesOfProject skips reading printer data.
        /// </summary>
        private bool mConnectingWithOldVbaDatabaseStructure;
        protected abstract void InitDefProgDefinitions();
        protected abstract void InitCollectionOfUserSecurityLevels();
        protected abstract void ReadProjectSpecificGlobalValues();
        /// <summary>
        /// The program's own version controller: its tables are created after the library's tables,
        /// and it is passed to the database restructure check.
        /// </summary>
        protected abstract ILibRestructureDb ControlVersion
        {
            get;
        }
        public LibVBProgramMain()
        {
        }
        private bool ConecctSuccesfully()
        {
            bool result = false;
            if (this.InitializeAccessToDataBase())
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Shows the login dialog modally and returns true only when the dialog closes without
        /// asking to exit. An exit-program exception is shown and yields false. The dialog is
        /// disposed on every path.
        /// </summary>
        protected virtual bool ReadSecurityInfo()
        {
            bool result = false;
            this.insInitialReadings.AddProcess("Se procederá a solicitar el Usuario Actual.");
            LibFrmSessionLogin insFrmSessionLogin = new LibFrmSessionLogin(LibDb.Db, LibDefGen.ProgramInfo.ProgramInitials, LibDefGen.ProgramInfo.ProgramVersion, LibDefGen.ProgramInfo.DataBaseVersion);
            try
            {
                insFrmSessionLogin.ShowDialog();
                result = !insFrmSessionLogin.GetExitProgram();
            }
            catch (LibDbExitProgramException e)
            {
                LibError.Show(e);
            }
            finally
            {
                insFrmSessionLogin.Dispose();
            }
            return result;
        }
        /// <summary>
        /// Connects through the ref argument into LibDb.mInsDBOnlyForInitialize. Only after a
        /// successful connection does it initialize LibDb, then the global values, then the tables,
        /// in that order, because the later steps use LibDb.Db and the paths recorded from the
        /// connection.
        /// </summary>
        protected virtual bool InitializeAccessToDataBase()
        {
            bool result = false;
            LibDbConnect insDbConnect = new LibDbConnect(LibDefGen.ProgramInfo.ProgramInitials);
            try
            {
                this.insInitialReadings.AddProcess("Leyendo archivo de inicio y probando conexión.");
                result = insDbConnect.ReadIniAndConnectDataBase(ref LibDb.mInsDBOnlyForInitialize);
                if (result)
                {
                    LibDb.InitializeDb();
                    this.InitializeConnectionDependentGlobalValues(insDbConnect);
                    this.CreateTablesIfNeccesary();
                }
            }
            catch (LibDbExitProgramException insExcepcion)
            {
                // Exit-program exceptions show only their message under the CONEXION title; any
                // other exception goes through the general error display.
                LibMsg.Error(insExcepcion.Message, "CONEXION");
            }
            catch (Exception insException)
            {
                LibError.Show(insException);
            }
            finally
            {
                insDbConnect = null;
            }
            return result;
        }
        /// <summary>
        /// Definitions are loaded before security levels, and both run before any database
        /// connection, so these hooks cannot depend on the database.
        /// </summary>
        private void InitializeGlobalDefinitions()
        {
            this.insInitialReadings.AddProcess("Inicializando definiciones programa actual.");
            this.InitDefProgDefinitions();
            this.insInitialReadings.AddProcess("Inicializando Colección de Niveles de Seguridad del Programa.");
            this.InitCollectionOfUserSecurityLevels();
        }
        private void InitializeConnectionDependentGlobalValues(LibDbConnect insDbConnect)
        {
            LibDb.InitializeSql();
            this.insInitialReadings.AddProcess("Inicializando valores globales.");
            LibDefGen.InitializeDataBaseInfo(insDbConnect.GetDataBaseName(), insDbConnect.GetServerName(), LibDb.Db.CurrentDataBaseType());
            // The database path is given for both of the first two path arguments.
            LibDefGen.InitializeWorkPaths(insDbConnect.GetDataBasePath(), insDbConnect.GetDataBasePath(), insDbConnect.GetApplicationPath(), LibDefGen.ProgramInfo.ProgramInitials);
        }
        /// <summary>
        /// Three independent blocks, for printer, margins and settings; an exception in one is
        /// shown and does not stop the others.
        /// </summary>
        private void ReadCurrentPrinter()
        {
            try
            {
                LibCurrentPrinterNav insCurrentPrinterNav = new LibCurrentPrinterNav(true);
                // The stored printer record is checked, and deleted if invalid, only when a
                // current printer was chosen.
                if (insCurrentPrinterNav.ChooseCurrentPrinter(true))
                {
                    insCurrentPrinterNav.CheckIfCurrentPrinterIsValidAndDeleteRecordIfNot();
                }
                insCurrentPrinterNav = null;
            }
            catch (Exception e)
            {
                LibError.Show(e);
            }
            try
            {
                LibGraphPrnGeneralMarginNav insGraphPrnGMarginNav = new LibGraphPrnGeneralMarginNav();
                insGraphPrnGMarginNav.ChooseCurrentGeneralMargins();
                insGraphPrnGMarginNav = null;
            }
            catch (Exception e)
            {
                LibError.Show(e);
            }
            try
            {
                LibGraphPrnSettingsNav insGraphPrnSettingsNav = new LibGraphPrnSettingsNav();
                insGraphPrnSettingsNav.ChooseCurrentSettings();
                insGraphPrnSettingsNav = null;
            }
            catch (Exception e)
            {
                LibError.Show(e);
            }
        }
        /// <summary>
        /// Runs only when LibDb.Db reports that the tables must be created. Library tables come
        /// before program tables, then this version is added to the install history, then the
        /// database's post-creation process runs.
        /// </summary>
        protected virtual void CreateTablesIfNeccesary()
        {
            if (LibDb.Db.MustCreateTables())
            {
                this.insInitialReadings.AddProcess("Creando la estructura de la Base de Datos.");
                this.ControlVersionLib.CreateTables(this.insInitialReadings);
                this.ControlVersion.CreateTables(this.insInitialReadings);
                new LibInstalledVersionNav(false).AddThisVersionToHistory();
                LibDb.Db.ExecuteProcessAfterCreateDatabaseStructure();
            }
        }
        private void ReadGlobalValuesOfProject()
        {
            if (!this.ConnectingWithOldVbaDatabaseStructure)
            {
                this.insInitialReadings.AddProcess("Leyendo Datos de La Impresora.");
                this.ReadCurrentPrinter();
            }
            // Project-specific values are read whether or not the printer step was skipped.
            this.ReadProjectSpecificGlobalValues();
        }
        /// <summary>
        /// Exits the application and returns false when regional settings are wrong or the
        /// restructure asks to exit. If the restructure returns false without asking to exit, the
        /// method still returns true but does not re-read the user. valCheckProtection is not read
        /// here.
        /// </summary>
        private bool VerifyInitialConditionsOfProgram(bool valCheckProtection, bool valReadCurrentUserAgain, bool valIsAccesingToOldVbaStructure)
        {
            bool vExitApp;
            vExitApp = false;
            if (!vExitApp)
            {
                if (!LibApp.RegionalSettingsInfoIsCorrect(LibDefGen.AllowSpanishNumericSettings, true))
                {
                    vExitApp = true;
                }
                else if (ReestructureDBIfNeccesary(ControlVersion, valIsAccesingToOldVbaStructure, out vExitApp))
                {
                    if (valReadCurrentUserAgain)
                    {
                        LibGUserNavigator.ReadCurrentUserAgain();
                    }
                }
            }
            if (vExitApp)
            {
                LibApp.ExitApplication();
            }
            return !vExitApp;
        }
        private void InitializeLibStaticValues()
        {
            try
            {
                // Example: name "X" with module "Y" gives the title "X < Y >"; an empty module
                // name leaves just "X".
                string aux = LibDefGen.ProgramInfo.ExtModuleName;
                if (aux.Length > 0)
                {
                    aux = " < " + aux + " >";
                }

                LibMsg.DefaultTitle = LibDefGen.ProgramInfo.ProgramName + aux;
                LibBaseApi.DateForClearDtpCtrl = LibDefGen.DateForInitializeInputValue();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns true only when every step succeeds. In silent mode the progress form is created
        /// but not shown, and messages are still added to it.
        /// </summary>
        public bool InitializeApplication(bool valCheckProtectInfo, bool valSilentMode)
        {
            bool isDemoProgram; bool result;
            LibProteccion insProteccion = new LibProteccion();
            result = false;
            this.mConnectingWithOldVbaDatabaseStructure = true;
            try
            {
                LibApp.AssignCyretraCultureToTheCurrentThread();
                this.insInitialReadings = new LibFrmInitialReadings();
                if (! valSilentMode){
                    this.insInitialReadings.Show();
                }
                this.insInitialReadings.AddProcess("Inicializando acceso a la base de datos.");
                this.InitializeGlobalDefinitions();
                if (this.ConecctSuccesfully())
                {
                    isDemoProgram = false;
                    if (valCheckProtectInfo)
                    {
                        this.insInitialReadings.AddProcess("Obteniendo la información de la Licencia.");
                        // isDemoProgram is filled by the protection check; a demo result makes the
                        // application exit.
                        insProteccion.sChequeaSiEsUnProgramaEnDemostracion(out isDemoProgram, LibDefGen.ProgramInfo.CMTO);
                    }
                    else
                    {
                        // Without a protection check, the program is treated as a full multi-user,
                        // non-demo, non-credit copy, and isDemoProgram stays false.
                        LibDefGen.IsDemoProgram = false;
                        LibDefGen.IsCreditProgram = false;
                        LibDefGen.IsMultiUserVersion = true;
                        LibDefGen.IsAdditionalUser = true;
                    }
                    if (isDemoProgram)
                    {
                        LibApp.ExitApplication();
                    }
                    else if (this.ReadSecurityInfo() && this.VerifyInitialConditionsOfProgram(valCheckProtectInfo, false, true))
                    {
                        this.ReadGlobalValuesOfProject();
                        this.insInitialReadings.Close();
                        this.insInitialReadings.Dispose();
                        if (valCheckProtectInfo)
                        {
                            // Library static values such as the message title are set only when
                            // protection was checked.
                            this.InitializeLibStaticValues();
                            result = true;
                        }
                        else
                        {
                            result = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LibError.Show(e);
            }
            finally
            {
                // Closes and disposes the form on failure and exception paths too.
                if (this.insInitialReadings != null)
                {
                    this.insInitialReadings.Close();
                    this.insInitialReadings.Dispose();
                }
            }
            return result;
        }
        /// <summary>
        /// Default returns false; nothing in this class calls it.
        /// </summary>
        protected virtual bool ReadOldSecurityInfo()
        {
            return false;
        }
        private bool ConnectingWithOldVbaDatabaseStructure
        {
            get
            {
                return this.mConnectingWithOldVbaDatabaseStructure;
            }
        }
        private bool ReestructureDBIfNeccesary(ILibRestructureDb insControlVersionOfProgram, bool valIsAccesingToOldVbaStructure, out bool outExitApp)
        {
            bool result;
            // True only when the restructure succeeds and no exit was requested.
            result = LibDb.Db.RestructureDbIfNeccesary(insControlVersionOfProgram, out outExitApp, valIsAccesingToOldVbaStructure) && !outExitApp;
            return result;
        }
        /// <summary>
        /// Returns a new LibControlVersion on each access.
        /// </summary>
        protected ILibRestructureDb ControlVersionLib
        {
            get
            {
                return new LibControlVersion();
            }
        }
    }
}
