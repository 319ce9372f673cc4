/*
 * Runs program start-up through a splash form that lists each step: culture, configuration and
 * subclass definitions, database connection, table and default-user creation, then the licence
 * check. A subclass supplies the program definitions, security levels and version-control
 * restructurer, and can also supply an old-style login and a connection permission check.
 * InitializeApplication or InitializeApplicationOnlyInfotaxApplications must succeed first,
 * because they set up LibDb.Db. Login and the later checks (regional settings, restructure,
 * installation, reconversion notices) then run either through DoLogin or inside the second method.
 */
using System;
using TelneVan.Base;
using TelneVan.CommonModules;

using TelneVan.DefGen;
using TelneVan.Protection;
using TelneVan.Reportes;

using TelneVan.DB;

namespace TelneVan
{
	public abstract class LibProgramMain
	{
		protected LibFrmInitialReadings				    insInitialReadings;
		/// <summary>
		/// Must be set before the connection step, because CreateDefaultUserIfNeccesary reads it
		/// there and skips the default user when it is true.
		/// </summary>
		bool                                            mConnectingWithOldVbaDatabaseStructure;

		/// <summary>
		/// Definitions and security levels are set before any database access; ControlVersion's
		/// table creation and restructure run after the library's own.
		/// </summary>
		protected abstract void InitDefProgDefinitions();
		protected abstract void InitCollectionOfUserSecurityLevels();
		protected abstract ILibRestructureDb ControlVersion { get;	}						

		public LibProgramMain()
		{
		}
        /// <summary>
        /// Covers everything before login. It returns true only when the connection and its set-up
        /// succeeded and the licence check passed or was skipped. A licence error exits the
        /// application, and any exception is shown and yields false.
        /// </summary>
        public bool InitializeApplication()
		{
			bool			            result;
			bool			            accessError = false;
			mConnectingWithOldVbaDatabaseStructure = false;
			LibProteccion  mLibProteccion = new LibProteccion();
			result = false;
			try
			{
				LibApp.AssignCyretraCultureToTheCurrentThread();
				insInitialReadings = new LibFrmInitialReadings();
				insInitialReadings.Show();
				insInitialReadings.AddProcess("Inicializando acceso a la base de datos.");
				InitializeGlobalDefinitions();
				if (ConecctSuccesfully())
				{
					insInitialReadings.AddProcess("Obteniendo la información de la Licencia.");
                    // In only-backup mode the demo licence check is skipped and counted as passed.
                    if (!IsModeDoOnlyBackupAndExit())
                    {
                        mLibProteccion.sChequeaSiEsUnProgramaEnDemostracion(out accessError,  LibDefGen.ProgramInfo.CMTO);
                    }
                    else
                        accessError = false;
					insInitialReadings.Refresh();
					if (accessError)
					{
						LibApp.ExitApplication();
					}
					else
					{
						result = true;
						insInitialReadings.Close();
						insInitialReadings.Dispose();
					}
				}
			}
			catch (Exception mExc)
			{
				LibError.Show(mExc);
			}
			finally
			{
				if (insInitialReadings != null)
				{
					insInitialReadings.Close();
					insInitialReadings.Dispose();
				}
			}
			return result;
		}
        /// <summary>
        /// IsAllowedToConnectWithDB is asked only after tables and the default user are already in
        /// place.
        /// </summary>
        private bool ConecctSuccesfully()
        {
            bool result=false;
            if(InitializeAccessToDataBase())
            {
                result = IsAllowedToConnectWithDB();
            }
            return result;
        }
		/// <summary>
		/// The result is true when the user did not choose to leave the program. While
		/// LibRM.PendingRequest is set, no dialog is shown and the result is false, so DoLogin
		/// fails.
		/// </summary>
		private bool ReadSecurityInfo()
		{
			bool						result = false;
			LibFrmSessionLogin	mLibFrmSessionLogin = new LibFrmSessionLogin(LibDb.Db, LibDefGen.ProgramInfo.ProgramInitials, 
															LibDefGen.ProgramInfo.ProgramVersion, LibDefGen.ProgramInfo.DataBaseVersion);
			try
			{
                if (!LibRM.PendingRequest)
                {
                    mLibFrmSessionLogin.ShowDialog();
                    result = !mLibFrmSessionLogin.GetExitProgram();
                }
			}
			catch (LibDbExitProgramException mExc)
			{
				LibError.Show(mExc);
			}
			finally
			{
				mLibFrmSessionLogin.Dispose();
			}
			return result;
		}

		/// <summary>
		/// LibDb is initialized only after ReadIniAndConnectDataBase succeeds, and the later steps
		/// use LibDb.Db. Because result comes from the connect call alone, an exception in those
		/// later steps is shown but does not reset it.
		/// </summary>
		private bool InitializeAccessToDataBase()
		{
			bool				result = false;
			LibDbConnect		mDbConnect = new LibDbConnect(LibDefGen.ProgramInfo.ProgramInitials);
			try
			{
				insInitialReadings.AddProcess("Leyendo archivo de inicio y probando conexión.");
				result = mDbConnect.ReadIniAndConnectDataBase(ref LibDb.mInsDBOnlyForInitialize);
				if (result)
				{
					LibDb.InitializeDb();
					InitializeConnectionDependentGlobalValues(mDbConnect);
					CreateTablesIfNeccesary();
					CreateDefaultUserIfNeccesary();
				}
			}
			catch (LibDbExitProgramException mExc)
			{
				LibMsg.Error(mExc.Message, "CONEXION");
			}
			catch (Exception mExc)
			{
				LibError.Show(mExc);
			}
			finally
			{
                mDbConnect = null;
			}	
			return result;
		}

		//Estos valores no requieren para su inicializacion la conexión a la base de datos.
		private void InitializeGlobalDefinitions()
		{
			LibAppConfig.CreateAppConfigIfNecessary();
			insInitialReadings.AddProcess("Inicializando definiciones programa actual.");
			InitDefProgDefinitions();
			insInitialReadings.AddProcess("Inicializando Colección de Niveles de Seguridad del Programa.");
			InitCollectionOfUserSecurityLevels();
		}

		/// <summary>
		/// The database path is passed as both of the first two work-path arguments. The program folder goes
		/// without the "/" it ends in under Mono, so that InitializeWorkPaths ends it in one "\".
		/// </summary>
		private void InitializeConnectionDependentGlobalValues(LibDbConnect insDbConnect)
		{
			LibDb.InitializeSql();
			insInitialReadings.AddProcess("Inicializando valores globales.");
			LibDefGen.InitializeDataBaseInfo(insDbConnect.GetDataBaseName(), insDbConnect.GetServerName(),LibDb.Db.CurrentDataBaseType());
			LibDefGen.InitializeWorkPaths(insDbConnect.GetDataBasePath(), insDbConnect.GetDataBasePath(),
				insDbConnect.GetApplicationPath().TrimEnd('/'), LibDefGen.ProgramInfo.ProgramInitials);
		}

		#region Impresora Actual

		/// <summary>
		/// Each of the three loads has its own try block, so an error in one is shown and the
		/// remaining loads still run.
		/// </summary>
		protected void ReadCurrentPrinter(bool valShowMsgIfNotFoundCurrentPrinter)
		{
			try
			{
				LibCurrentPrinterNav		mLibCurrentPrinterNav = new LibCurrentPrinterNav(false);
				if (mLibCurrentPrinterNav.ChooseCurrentPrinter(valShowMsgIfNotFoundCurrentPrinter))
				{
					mLibCurrentPrinterNav.CheckIfCurrentPrinterIsValidAndDeleteRecordIfNot();
				}
				mLibCurrentPrinterNav = null;
			}
			catch (Exception	mExc)
			{
				LibError.Show(mExc);
			}
			try
			{
				LibGraphPrnGeneralMarginNav  mLibGraphPrnGeneralMarginNav = new LibGraphPrnGeneralMarginNav();
				mLibGraphPrnGeneralMarginNav.ChooseCurrentGeneralMargins();
				mLibGraphPrnGeneralMarginNav = null;
			}
			catch (Exception	mExc)
			{
				LibError.Show(mExc);
			}
			try
			{
				LibGraphPrnSettingsNav		mLibGraphPrnSettingsNav = new LibGraphPrnSettingsNav();
				mLibGraphPrnSettingsNav.ChooseCurrentSettings();
				mLibGraphPrnSettingsNav = null;
			}
			catch (Exception	mExc)
			{
				LibError.Show(mExc);
			}
		}
		#endregion

		/// <summary>
		/// Library tables are created first, then the program's tables, then this version is
		/// recorded in the history before the database's post-creation process runs.
		/// </summary>
		private void CreateTablesIfNeccesary()
		{
			if (LibDb.Db.MustCreateTables())
			{
				insInitialReadings.AddProcess("Creando la estructura de la Base de Datos."); 
				ControlVersionLib.CreateTables(insInitialReadings);
				ControlVersion.	 CreateTables(insInitialReadings);
				(new LibInstalledVersionNav(false)).AddThisVersionToHistory();
				LibDb.Db.ExecuteProcessAfterCreateDatabaseStructure();
			}
		}

        /// <summary>
        /// Returns true when the program may continue. A regional-settings mismatch, a restructure
        /// that asks to exit, or an incomplete installation exits the application. Otherwise the
        /// reconversion notices are considered.
        /// </summary>
        private bool VerifyInitialConditionsOfProgram(bool valReadCurrentUserAgain, bool valIsAccesingToOldVbaStructure)
		{
			bool			valExitApp;
			bool			result = false;
			valExitApp = false;
			if (!valExitApp)
			{
				if(!LibApp.RegionalSettingsInfoIsCorrect(LibDefGen.AllowSpanishNumericSettings,true))
				{
					valExitApp = true;
				}
                else if (ReestructureDBIfNeccesary(ControlVersion, valIsAccesingToOldVbaStructure, out valExitApp))
                {
                    if(valReadCurrentUserAgain)
                        LibGUserNavigator.ReadCurrentUserAgain();
                }
			}
			if (valExitApp)
			{
				LibApp.ExitApplication();
			}
			else
			{
				MuestraMensajeReconversionMonetariaFase1(LibDate.Today(),LibDefGen.ShowAlertReconversionPhaseOne);
				MuestraMensajeReconversionMonetariaFase2(LibDate.Today(), LibDefGen.ShowAlertReconversionPhaseTwo);
			}
			result = !valExitApp;
			return result;
		}

		private void CreateDefaultUserIfNeccesary()
		{
			if (mConnectingWithOldVbaDatabaseStructure==false)
			{
				(new LibGUserNavigator()).CreateOrReactivateDefaultUserIfNeccesary();
			}
		}

		/// <summary>
		/// Any exception is ignored, so a failure leaves the previous title and date in place.
		/// </summary>
		private void InitializeLibStaticValues()
		{
			try
			{
				LibMsg.DefaultTitle = LibDefGen.ProgramInfo.ProgramName;
				LibBaseApi.DateForClearDtpCtrl = LibDefGen.DateForInitializeInputValue();
			}
			catch	
			{
			}
		}

        /// <summary>
        /// When valCheckProtectInfo is false, the licence flags are forced to non-demo, non-credit
        /// and multi-user. Login goes through ReadOldSecurityInfo, which returns false unless a
        /// subclass overrides it. The current user is not reread after the restructure.
        /// </summary>
        public bool InitializeApplicationOnlyInfotaxApplications(bool valCheckProtectInfo, bool valIsAccesingToOldVbaDbStructure)
		{
			bool			result;
			bool			accessError;
			LibProteccion  mLibProteccion = new LibProteccion();
            result = false;
			mConnectingWithOldVbaDatabaseStructure = true;
			try
			{
				LibApp.AssignCyretraCultureToTheCurrentThread();
				insInitialReadings = new LibFrmInitialReadings();
				insInitialReadings.Show();

				insInitialReadings.AddProcess("Inicializando acceso a la base de datos.");
				InitializeGlobalDefinitions();
                if (ConecctSuccesfully())
                {
	                accessError = false;
	                insInitialReadings.AddProcess("Obteniendo la información de la Licencia.");
	                if (valCheckProtectInfo)
		                mLibProteccion.sChequeaSiEsUnProgramaEnDemostracion(out accessError,-1);
	                else
	                {
		                LibDefGen.IsDemoProgram = false;
		                LibDefGen.IsCreditProgram = false;
		                LibDefGen.IsMultiUserVersion = true;
		                LibDefGen.IsAdditionalUser = true;
	                }
	                if (accessError)
		                LibApp.ExitApplication();
					else if (ReadOldSecurityInfo() && VerifyInitialConditionsOfProgram(false, valIsAccesingToOldVbaDbStructure))
					{
						insInitialReadings.Close();
						insInitialReadings.Dispose();
						// Static values are set only on the checked path; the unchecked path still
						// returns true.
						if (valCheckProtectInfo)
						{
							InitializeLibStaticValues();
							result = true;
						}
						else
						{
							result = true;
						}
					}
                }
			}
			catch (Exception	mExc)
			{
				LibError.Show(mExc);
			}
			finally
			{
				if (insInitialReadings != null)
				{
					insInitialReadings.Close();
					insInitialReadings.Dispose();
				}
			}
			return result;
		}

		protected virtual bool ReadOldSecurityInfo()
		{
			return false;
		}

		bool ConnectingWithOldVbaDatabaseStructure
		{
			get { return mConnectingWithOldVbaDatabaseStructure;	}
		}

		/// <summary>
		/// The return value is fixed before the installation check. An incomplete installation can
		/// therefore set outExitApp to true while this still returns true.
		/// </summary>
		bool ReestructureDBIfNeccesary(ILibRestructureDb insControlVersionOfProgram, bool valIsAccesingToOldVbaStructure, out bool outExitApp)
		{
			bool			thereIsErrorReading;
			bool			ReestructuredOk;
            ReestructuredOk = LibDb.Db.RestructureDbIfNeccesary(insControlVersionOfProgram, out outExitApp, valIsAccesingToOldVbaStructure);
            thereIsErrorReading = (ReestructuredOk	&& !outExitApp);
            if (!outExitApp)
            {
                outExitApp = (!IsCompleteLibInstallation());
            }
			return thereIsErrorReading;
		}

		protected ILibRestructureDb ControlVersionLib
		{
			get {return  new LibControlVersion();}
		}

		/// <summary>
		/// Checked only for the program whose initials match LibProduct.GetInitialsDer() and only
		/// when not running from the IDE. Every other program passes.
		/// </summary>
		private   bool IsCompleteLibInstallation()
		{
			bool			result = true;

			if(LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsDer()) && !LibApp.IsRunningFromIde())
			{
				string				mPathOfTablesRst = LibWorkPaths.PathOfTablesRst(false);
				if(!LibIO.DirExists(mPathOfTablesRst))
				{
					result = false;
					LibMsg.LibError("La instalación de la aplicación está incompleta, falta el directorio de Tablas '"+
						mPathOfTablesRst + "'." + LibString.CRLF() + "Se procederá a cerrar la aplicación para que verifique el archivo de inicio ([UNIDADLOGICASERVIDOR]) o ejecute nuevamente la instalación de ser necesario.", "ERROR DE INSTALACION");
				}
			}
			return result;		
		}

		/// <summary>
		/// Call this only after a successful InitializeApplication, because the login form uses
		/// LibDb.Db.
		/// </summary>
		public bool DoLogin()
		{
			bool				result = false;
			if(ReadSecurityInfo() && VerifyInitialConditionsOfProgram(true, false))
			{
				InitializeLibStaticValues();
				result = true;
			}
			return result;
		}
	
		/// <summary>
		/// Swallowing exceptions keeps a notice from stopping start-up. The second notice begins
		/// where this window ends.
		/// </summary>
		private void MuestraMensajeReconversionMonetariaFase1(DateTime valToday, bool valShowMsg)
		{
			try
			{
				if (valShowMsg)
				{
					if(LibDate.DateIsBetweenF1AndF2(valToday, new DateTime(2007, 09, 15), new DateTime(2007, 11, 15), true))
					{
						LibMsg.Notification("Esta versión del producto no posee las adaptaciones "+
							"necesarias para el manejo del Bolívar Fuerte. Le sugerimos actualizar la versión "+
							"para no incurrir en incumplimientos fiscales o legales."+ LibString.CRLF() +
							"Para cualquier duda al respecto, por favor refiérase a la Gaceta Oficial Nro 38.638 "+
							"del 06/03/2007, Capítulo II, Disposición Transitoria Nro. 7","RECONVERSION MONETARIA");
					}
				}
			}
			catch{}
		}

		private void MuestraMensajeReconversionMonetariaFase2(DateTime valToday, bool valShowMsg)
		{
			try
			{
				if (valShowMsg)
				{
					if(LibDate.F1IsGreaterThanF2(valToday, new DateTime(2007, 11, 15)))
					{
						LibMsg.Notification("Esta versión del producto no posee las adaptaciones "+
							"necesarias para el manejo del Bolívar Fuerte. Le sugerimos actualizar la versión "+
							"para no incurrir en incumplimientos fiscales o legales.","RECONVERSION MONETARIA");
					}
				}
			}
			catch{}
		}

		/// <summary>
		/// An exception while reading the command line counts as false.
		/// </summary>
		private bool IsModeDoOnlyBackupAndExit()
		{
			bool			result = false;
            LibSpecialSession svrLibSpecialSession = new LibSpecialSession();
			try
			{
                svrLibSpecialSession.CurrentCmdLineArgs = System.Environment.CommandLine;
                if (svrLibSpecialSession.IsActiveParameterOnlyBackup())
					result = true;
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// A subclass returning false here makes both initialize methods return false.
		/// </summary>
		protected virtual bool IsAllowedToConnectWithDB()
		{
			return true;
		}
	}
}
