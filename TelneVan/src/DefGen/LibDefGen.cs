using System;
using System.IO;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DbAdo;
using TelneVan.Encrypt;
using TelneVan.IOMng;


namespace TelneVan.DefGen 
{
    public class LibDefGen
    {
        private static bool mIsDemoProgram = true;
        private static bool mIsCreditProgram = false;
        private static bool mIsMultiUserVersion = false;
        private static bool mIsAdditionalUser = false;
        private static bool mProgramIsInAdvancedWay = false;        
        private static int mValorDeLaCaracteristicaEspecial = 0;
        internal static bool EstoyInstalandoUnUsuarioAdicional = false;
        internal static bool fgUsaElParametroModoSoloRespaldo = false;
        private static string mVersionSerial = "";
        private static LibDefDatabase insDbInfo = null;
        private static LibDefProg insProgInfo = null;
        private static DateTime mDateLimitForEnterDataInDemo = new DateTime(1900, 1, 1);
        private static DateTime mDateLimitForEnterDataInAxiDemo = new DateTime(1900, 1, 1);
        private static Form mMainForm;
        private static string mNameOfComputerMaster = "";
        private static FileStream mLockFileUserInUse = null;
        private static bool mShowAlertReconversionPhaseOne = true;
        private static bool mShowAlertReconversionPhaseTwo = true;
        private static bool mAllowSpanishNumericSettings = true;

        private LibDefGen()
		{			
		}        

        #region Capas WPF (Aos)
        public enum eStatusMonetaryReconversion
        {
            NotStarted,
            EditingInitializationOfDatabase,
            Finished
        }

        // Si el programa usa el servicio de soporte en línea (PAS); lo fija el programa al iniciar.
        public static bool UsePASOnLine { get; set; }

        // Carpeta de datos común del producto.
        public static string DataPath(string valProgramInitials)
        {
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "Cyretra Software", LibProduct.GetPublicFolderName(valProgramInitials));
        }

        // Carpeta de datos del usuario actual para el producto.
        public static string DataPathUser(string valProgramInitials)
        {
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Cyretra Software", LibProduct.GetPublicFolderName(valProgramInitials));
        }

        // En modo nube cada inquilino trabaja con su propio usuario, así que su carpeta es la del usuario.
        public static string DataPathCloudForTenant(string valProgramInitials)
        {
            return DataPathUser(valProgramInitials);
        }

        // Modo nube: lo indica la clave CLOUDMODE=S de la configuración del ejecutable.
        public static bool IsRunningCloudMode()
        {
            string vValue = System.Configuration.ConfigurationManager.AppSettings["CLOUDMODE"];
            return LibConvert.SNToBool(vValue ?? "N");
        }

        // Sistemas internos: las herramientas propias que no se venden.
        public static bool IsInternalSystem()
        {
            string vInitials = ProgramInfo == null ? "" : ProgramInfo.ProgramInitials;
            return LibString.S1IsEqualToS2(vInitials, LibProduct.GetInitialsAdmInterno())
                || LibString.S1IsEqualToS2(vInitials, LibProduct.GetInitialsAutoriza())
                || LibString.S1IsEqualToS2(vInitials, LibProduct.GetInitialsBugs())
                || LibString.S1IsEqualToS2(vInitials, LibProduct.GetInitialsSoporteInterno())
                || LibString.S1IsEqualToS2(vInitials, LibProduct.GetInitialsAdmBDD())
                || LibString.S1IsEqualToS2(vInitials, LibProduct.GetInitialsLicenciamiento())
                || LibString.S1IsEqualToS2(vInitials, LibProduct.GetInitialsPlanning());
        }

        public static bool IsCommercialSoftware()
        {
            return !IsInternalSystem();
        }

        // Productos de la nueva generación: los que esta librería no conoce entre sus productos clásicos.
        public static bool IsProductDNA()
        {
            return ProgramInfo != null && LibProduct.InitialsToOrdinal(ProgramInfo.ProgramInitials, false) < 0;
        }

        // Edición para estudiantes: el tipo de programa que da la licencia.
        public static bool IsStudentEdition()
        {
            return ProgramInfo != null && LibString.S1IsInS2("ESTUDIANT", ProgramInfo.ProgramType);
        }

        // Este computador es el computador master de la licencia.
        public static bool IsPcMaster()
        {
            return NameOfComputerMaster.Length > 0 && LibString.S1IsEqualToS2(NameOfComputerMaster, LibApp.MachineName());
        }

        // La modalidad UP solo la da una licencia leída del administrador de licencias, que aquí no concede ninguna.
        public static bool IsUP()
        {
            return false;
        }

        public static void InitUP()
        {
            TelneVan.Protection.LibProteccion.InitializeLicenseInfo();
        }

        // Los permisos extendidos los da la licencia; la licencia leída no trae ninguno.
        public static bool HasAccessTo(eExtendedPermission valPermission)
        {
            return false;
        }

        public static string IconoName()
        {
            return (ProgramInfo == null ? "" : ProgramInfo.ProgramInitials) + ".png";
        }

        public static string GetDataBaseInfoServerEdition()
        {
            return DataBaseInfo == null ? "" : DataBaseInfo.ServerEditionInfo;
        }

        public static void InitializeDataBaseInfo(string valDataBaseName, string valServerName)
        {
            InitializeDataBaseInfo(valDataBaseName, valServerName, eDataBaseType.DbSqlServer);
        }

        // Versión para mostrar: sin la cuarta parte cuando es cero ("1.2.3.0" -> "1.2.3").
        public static string AjustaNumeroVersionSiAplica(string valVersion)
        {
            string[] vParts = (valVersion ?? "").Split('.');
            if (vParts.Length == 4 && vParts[3] == "0")
            {
                return string.Join(".", vParts, 0, 3);
            }
            return valVersion;
        }

        // Texto de ayuda de un campo de fecha en DEMO; vacío fuera de DEMO.
        public static string TooltipMessageDateRestrictionDemoProgram(string valFieldPrompt)
        {
            if (!IsDemoProgram)
            {
                return "";
            }
            return valFieldPrompt + ": en demostración sólo pueden introducirse fechas anteriores al día " + LibConvert.ToStr(DateLimitForEnterData);
        }
        #endregion

        #region Revalidación de la licencia
        // Estado de la revalidación de la licencia que corre mientras se usa el programa.
        public static bool IsRunningLicenseRevalidation { get; set; }
        public static bool SendNotificationForFailedLicenseRevalidation { get; set; }
        public static bool LockAccessToActionsForFailedLicenseRevalidation { get; set; }
        #endregion

        #region Data del programa

        public static string CyretraName()
        {
            return "Contoso Sistemas";
        }
        public static string CyretraWebSite()
        {
            return "www.contoso.example";
        }
        
        /// <summary>
        /// 13/Jun/2007.
        /// Devuelve la leyenda utilizada cuando el programa se encuentra instalado en su versión de Demo
        /// </summary>
        /// <returns></returns>
        public static string TextDemoProgram()
        {
            return "Programa en Demostración";
        }
        /// <summary>
        /// 13/Jun/2007.
        /// Devuelve la leyenda utilizada cuando el programa se encuentra instalado en su versión para instalarse como usuario adicional.
        /// </summary>
        /// <returns></returns>
        public static string TextAdditionalUser()
        {
            return "Usuario Adicional";
        }

		public static string CyretraEMail() {
			return CyretraEMail("");
		}
		public static string CyretraEMail(string valCountry) {
			string programInitials = "";
			if (ProgramInfo != null) {
				programInitials = ProgramInfo.ProgramInitials;
				valCountry = ProgramInfo.Country;
			}
			if (LibProduct.IsEcuadorProduct(programInitials, valCountry)) {
				return "latintax@contoso.example";
			}
			return "info@contoso.example";
		}

		public static string CyretraEMailForKeys() {
			return CyretraEMailForKeys("");
		}
		public static string CyretraEMailForKeys(string valCountry) {
			string programInitials = "";
			if (ProgramInfo != null) {
				programInitials = ProgramInfo.ProgramInitials;
				valCountry = ProgramInfo.Country;
			}
			if (LibProduct.IsEcuadorProduct(programInitials, valCountry)) {
				return "latintax@contoso.example";
			}
			return "claves@contoso.example";
		}

		public static string CyretraKeyRequestWebForm() {
			return CyretraKeyRequestWebForm("");
		}
		public static string CyretraKeyRequestWebForm(string valCountry) {
			string programInitials = "";
			if (ProgramInfo != null) {
				programInitials = ProgramInfo.ProgramInitials;
				valCountry = ProgramInfo.Country;
			}
			if (LibProduct.IsEcuadorProduct(programInitials, valCountry)) {
				return "http://www.contoso.example/Ecu/solicitud_clave.jsp";
			}
			return "http://www.contoso.example/solicitud_clave.jsp";
		}

		public static string CyretraAddress() {
			return CyretraAddress("");
		}
		public static string CyretraAddress(string valCountry) {
			string programInitials = "";
			if (ProgramInfo != null) {
				programInitials = ProgramInfo.ProgramInitials;
				valCountry = ProgramInfo.Country;
			}
			if (LibProduct.IsEcuadorProduct(programInitials, valCountry)) {
				return "Av. Ejemplo N1-23 Edif. Modelo piso 5 oficina 501, Quito, Ecuador. Tlf: " + CyretraPhoneNumber(valCountry) + " (Máster) - Fax: " + CyretraFaxNumber(valCountry);
			}
			return "Av. Principal, Edif. Modelo, Piso 2, Ofic. 2-1. Caracas 1000. Tlf: " + CyretraPhoneNumber() + " (Máster) - Fax: " + CyretraFaxNumber();
		}
		public static string CyretraPhoneNumber() {
			return CyretraPhoneNumber("");
		}
		public static string CyretraPhoneNumber(string valCountry) {
			string programInitials = "";
			if (ProgramInfo != null) {
				programInitials = ProgramInfo.ProgramInitials;
				valCountry = ProgramInfo.Country;
			}
			if (LibProduct.IsEcuadorProduct(programInitials, valCountry)) {
				return "(02) 555.0101 / (02) 555.0102";
			}
			return "(0212) 555.0111";
		}
		public static string CyretraFaxNumber() {
			return CyretraFaxNumber("");
		}
		public static string CyretraFaxNumber(string valCountry) {
			string programInitials = "";
			if (ProgramInfo != null) {
				programInitials = ProgramInfo.ProgramInitials;
				valCountry = ProgramInfo.Country;
			}
			if (LibProduct.IsEcuadorProduct(programInitials, valCountry)) {
				return "(02) 555.0101";
			}
			return "(0212) 555.0150";
		}

        /// <summary>
        /// 06/Ago/2007
        /// 
        /// Indica si el programa se ejecutará como Demo o si la instalación es en la versión completa del mismo, es 
        ///   decir, indica si la instalación es en la versión Demo o no.
        /// True = Demo o False = No Demo.
        /// </summary>
        /// <returns></returns>
        public static bool IsDemoProgram
        {
            get
            {
                return mIsDemoProgram;
            }
            set
            {
                mIsDemoProgram = value;
            }
        }
        /// <summary>
        /// 19/Jun/2007
        /// Indica si el programa se ejecutará como Credit o si la instalación es en la versión completa del mismo, 
        ///   es decir, indica si la instalación es en la versión Credit o no.
        /// True = Credit o False = La versión completa.
        /// </summary>
        /// <returns></returns>
        internal static bool IsCreditProgram
        {
            get
            {
                return mIsCreditProgram;
            }
            set
            {
                mIsCreditProgram = value;
            }
        }
        /// <summary>
        /// 13/Jun/2007
        /// Indica si el programa se ejecutará como multiusuario o monousuario; indica si la instalación es en la versión 
        ///   Multiusuario o no
        /// True = Multiusuario o False = Monousuario.
        /// </summary>
        /// <returns></returns>
        public static bool IsMultiUserVersion
        {
            get
            {
                return mIsMultiUserVersion;
            }
            internal set
            {
                mIsMultiUserVersion = value;
            }
        }
        /// <summary>
        /// 13/Jun/2007
        /// Indica si la instalación es la de un usuario adicional.
        /// </summary>
        /// <returns></returns>
        public static bool IsAdditionalUser
        {
            get
            {
                return mIsAdditionalUser;
            }
            internal set
            {
                mIsAdditionalUser = value;
            }
        }

        /// <summary>
        /// 03/Jun/2008
        /// </summary>
        /// <returns>True = Si el programa se está ejecutando en modo avanzado</returns>
        public static bool ProgramIsInAdvancedWay
        {
            get
            {
                return mProgramIsInAdvancedWay;
            }
            set
            {
                mProgramIsInAdvancedWay = value;
            }
        }

        
        /// <summary>
        /// 09/Ene/2008
        /// Almacena el serial del programa en el computador (a partir de la conexión WMI), manejado así porque cuelga el
        /// sistema cuando se hace localmente cada vez que se inicia aplicación.
        /// </summary>
        /// <returns></returns>
        internal static string VersionSerial
        {
            get
            {
                return mVersionSerial;
            }
            set
            {
                mVersionSerial = value;
            }
        }

        #endregion
        #region DataLimit
        /// <summary>
        /// 03/Abr/2009
        /// 
        /// Devuelve la fecha limite que puede usarse en un programa DEMO.
        /// </summary>
        /// <returns></returns>
        public static DateTime DateLimitForEnterData
        {
            get
            {
                if (LibDate.F1IsEqualToF2(mDateLimitForEnterDataInDemo, new DateTime(1900, 1, 1)))
                {
                    mDateLimitForEnterDataInDemo = LibConvert.ToDate(LibCryptography.SymDecryptDES("4exhmKGAAoOywjgi49ar8w=="));
                }
                return mDateLimitForEnterDataInDemo;
            }
        }

        private static DateTime DateLimitForEnterDataInAxi
        {
            get
            {                 
                if (LibDate.F1IsEqualToF2(mDateLimitForEnterDataInAxiDemo, new DateTime(1900, 1, 1)))
                {
                    mDateLimitForEnterDataInAxiDemo = LibConvert.ToDate(LibCryptography.SymDecryptDES("4exhmKGAAoMX5k7jtzdUsQ=="));
                }
                return mDateLimitForEnterDataInAxiDemo;
            }
        }
        #endregion //DataLimit

        #region DataBase y DataProgram

        #region DataBase
        internal static int ValorDeLaCaracteristicaEspecial
        {
            get
            {
                return mValorDeLaCaracteristicaEspecial;
            }
            set
            {
                mValorDeLaCaracteristicaEspecial = value;
            }
        }
        #endregion

        /// <summary>
        /// 25/Oct/2006.
        /// DataBase. 
        /// Propiedad a través de la cual se accede a las variables que contienen la información de la base de datos (insDbInfo). 
        /// </summary>
        static public LibDefDatabase DataBaseInfo
        {
            get
            {
                return insDbInfo;
            }
        }
        /// <summary>
        /// 02/Nov/2006.
        /// Program. 
        /// Propiedad a través de la cual se accede a las variables que contienen la información del programa (insProgInfo).         
        /// </summary>
        static public LibDefProg ProgramInfo
        {
            get
            {
                return insProgInfo;
            }
        }

        //Tan pronto se cuente con la forma MDI (MainForm del programa) se pasa a esta clase en la variable mMainForm.
        static public Form MainForm
        {
            get
            {
                return mMainForm;
            }
            set
            {
                mMainForm = value;
                LibError.MainForm = mMainForm;//Para que LibError pueda tener esa informacion tambien.
            }
        }

        //13/Oct/2007.
        //Aquí estoy dejando almacenado el nombre del computador master.
        public static string NameOfComputerMaster
        {
            get
            {
                return mNameOfComputerMaster;
            }
            internal set
            {
                mNameOfComputerMaster = value;
            }
        }

        #endregion

        #region Metodos Publicos

        public static void InitializeWorkPaths(string valDataBaseDir, string valLogicUnitDir, string valProgramDir, string valProgramInitials)
        {
            //Inicializa las direcciones utilizadas en el programa.
            //Se coloca el valor en la propiedad correspondiente y se actualiza la propiedad que contiene las direcciones
            // completas, es decir, la dirección BD + nombre archivo.

            //DataPath Def.
            if (LibString.Right(valDataBaseDir, 1) != @"\")
            {
                valDataBaseDir = valDataBaseDir + @"\";
            }
            if (LibString.Right(valLogicUnitDir, 1) != @"\")
            {
                valLogicUnitDir = valLogicUnitDir + @"\";
            }
            if (LibString.Right(valProgramDir, 1) != @"\")
            {
                valProgramDir = valProgramDir + @"\";
            }

            LibWorkPaths.LogicUnitDir = valLogicUnitDir;
            LibWorkPaths.DataBaseDir = valDataBaseDir;
            LibWorkPaths.ProgramDir = valProgramDir;

            if (LibApp.IsRunningFromIde())
            {
                //Los path se toman a partir del launcher.
                string projectPath = LibWorkPaths.ProjectPath(valProgramInitials);
                LibWorkPaths.PrintingFormatDir = projectPath + LibWorkPaths.FolderNamePrintingFormat + "\\";
                LibWorkPaths.TablesDir = projectPath + LibWorkPaths.FolderNameTables + "\\";
            }
            else
            {
                if (LibWorkPaths.ProductRequiresULSForReports) {
                    LibWorkPaths.PrintingFormatDir = valLogicUnitDir + LibWorkPaths.FolderNamePrintingFormat + "\\";
                } else {
                    LibWorkPaths.PrintingFormatDir = LibWorkPaths.ProgramDir + LibWorkPaths.FolderNamePrintingFormat + "\\";
                }
                LibWorkPaths.TablesDir = LibWorkPaths.ProgramDir + LibWorkPaths.FolderNameTables + "\\";
            }
            LibWorkPaths.ImportExportDir = LibWorkPaths.ProgramDir + LibWorkPaths.FolderNameImpExp + "\\";
            LibWorkPaths.OriginalReportDir = LibWorkPaths.PathOfReports(valProgramInitials, true);
            LibWorkPaths.UserReportDir = LibWorkPaths.PathOfReports(valProgramInitials, false);

            LibARReport.OutPutPath = valLogicUnitDir;
        }

        public static void InitializeDataBaseInfo(string valDataBaseName, string valServerName, eDataBaseType valDataBaseType)
        {
            //Inicializa las variables que contienen la información de la base de datos (insDbInfo).

            insDbInfo = new LibDefDatabase();
            insDbInfo.DataBaseName = valDataBaseName;                        
            insDbInfo.ServerName = valServerName;
            insDbInfo.DataBaseType = valDataBaseType;
        }
        public static void InitializeProgramInfo(string valProgramInitials, string valProgramVersion,
            string valDataBaseVersion, DateTime valDateOfVersion, string valHourOfVersion, string valProgramType,
            string valCountry, int valCMTO)
        {
            //Inicializa las variables que contienen la información del programa (insProgInfo).
            insProgInfo = new LibDefProg();
            insProgInfo.ProgramInitials = valProgramInitials;
            insProgInfo.ProgramVersion = valProgramVersion;
            insProgInfo.DateOfVersion = valDateOfVersion;
            insProgInfo.HourOfVersion = valHourOfVersion;
            insProgInfo.ProgramType = valProgramType;

            insProgInfo.DataBaseVersion = valDataBaseVersion;

            insProgInfo.FileNameProgramBackgroundImage = "Fondo " + valProgramInitials + ".jpg";                        

            insProgInfo.Country = valCountry;
            insProgInfo.CMTO = valCMTO;

            LibError.DataBaseVersion = valDataBaseVersion;
            LibError.ProgramName = LibProduct.GetProgramName(insProgInfo.ProgramInitials);
            LibError.ProgramVersion = valProgramVersion;
            LibARReport.ProgramVersion = valProgramVersion;

        }

        /// <summary>
        /// 10/Ene/2008        
        /// Abre un archivo de usuario en uso para bloquearlo y que otro usuario no pueda tomarlo como propio.
        /// </summary>
        /// <returns>True = si abre el archivo - False = no se puedo abrir el archivo, asumiendo que es porque otro usuario
        /// lo tiene abierto. </returns>
        public static bool OpenFileUsersInUse(string valPathAndFileName)
        {
            try
            {
                mLockFileUserInUse = File.Open(valPathAndFileName, FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch
            {
            }
            if (mLockFileUserInUse != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 19/Nov/2007, 26/Mar/2009
        /// Valida para ticket 0100051. y 0100050.
        /// </summary>
        /// <param name="valDate"></param>
        /// <param name="valShowMessage"></param>
        /// <param name="valAction"></param>
        /// <returns></returns>
        private static bool DateIsGreaterThanDateLimitForEnterData(DateTime valDate, bool valShowMessage,
            eAccionSR valAction, DateTime valDateLimitForEnterData)
        {
            bool res = false;
            if (LibDefGen.IsDemoProgram)
            {
                switch (valAction)
                {
                    case eAccionSR.Insertar:
                    case eAccionSR.Modificar:
                    case eAccionSR.InsertarCopia:
                    case eAccionSR.Reversar:
                    case eAccionSR.Contabilizar:
                    case eAccionSR.Generar:
                        if (LibDate.F1IsGreaterThanF2(valDate, valDateLimitForEnterData))
                        {
                            res = true;
                            if (valShowMessage)
                            {
                                LibMsg.Warning(LibDefGen.MessageDateRestrictionDemoProgram(valDateLimitForEnterData));
                            }
                        }
                        break;
                    default: break;
                }
            }
            return res;
        }

        public static bool DateIsGreaterThanDateLimitForEnterData(DateTime valDate, bool valShowMessage, 
            eAccionSR valAction)
        {
            return DateIsGreaterThanDateLimitForEnterData(valDate, valShowMessage, valAction, DateLimitForEnterData);           
            
        }

        /// <summary>
        /// 26/Mar/2009        
        /// Genera el mensaje a mostrar cuando se está en modo DEMO,y se quiere especificar una fecha mayor a la
        /// inicial permitida.
        /// </summary>
        /// <param name="valDateLimitForEnterData"></param>
        /// <returns></returns>
        private static string MessageDateRestrictionDemoProgram(DateTime valDateLimitForEnterData)
        {
            return "Usted disfruta de un programa en demostración "
                + "completamente funcional, pero con ciertas "
                + "restricciones en la introducción de la fecha.\n\nSólo "
                + "pueden introducirse fechas anteriores al día " + LibConvert.ToStr(valDateLimitForEnterData);
        }

        /// <summary>
        /// 26/Mar/2009.
        /// Utilizado para tickets.
        /// Genera el mensaje a mostrar cuando se está en modo DEMO,y se quiere especificar una fecha mayor a la
        /// inicial permitida.
        /// </summary>
        /// <returns></returns>
        public static string MessageDateRestrictionDemoProgram()
        {
            return MessageDateRestrictionDemoProgram(DateLimitForEnterData);
        }

        public static string FileNameOfBackgroungImage()
        {
            string dir;
            string fileName;

            fileName = ProgramInfo.FileNameProgramBackgroundImage;
            dir = LibWorkPaths.PathOfFondos() + fileName;

            if (!LibIO.FileExists(dir))
            {
                dir = LibApp.AppPath() + LibWorkPaths.FolderNameFondos + "\\" + fileName;
                LibIO.FileExists(dir);
            }
            return dir;
        }

        /// <summary>
        /// 26/Nov/2006.
        /// TelneVan. LibDefGen. 
        /// Indica el programa es el Demo, CREDIT o se tiene la versión completa.
        /// </summary>
        /// <returns></returns>
        public static string ProtectionSecurityInfoForPanelInMainForm()
        {
            string ProtectionSecurityInfo;
            string Separator = " - ";

            ProtectionSecurityInfo = "";
            if (IsMultiUserVersion)
            {
                ProtectionSecurityInfo = "Multiusuario";
                if (IsAdditionalUser)
                {
                    ProtectionSecurityInfo += Separator + "Usr. Adic";
                }
                else
                {
                    ProtectionSecurityInfo += Separator + "Máster";
                }
            }
            else
            {
                ProtectionSecurityInfo = "Monousuario";
            }
            if (IsDemoProgram)
            {
                ProtectionSecurityInfo += Separator + "Demo";
            }
            else if (IsCreditProgram)
            {
                ProtectionSecurityInfo += Separator + "CR";
            }
            //Para dejar una pequeña separación:
            ProtectionSecurityInfo = ProtectionSecurityInfo + "   ";

            return ProtectionSecurityInfo;
        }

        /// <summary>
        /// 27/Mar/2009.
        /// Se utiliza para ticket 100051.
        /// Este metodo devuelve la fecha que debe utilizarse para iniciarizar un nuevo InputValue en la aplicación
        /// web y windows.
        /// </summary>
        /// <returns></returns>
        public static DateTime DateForInitializeInputValue()
        {
            return (IsDemoProgram) ?
                DateLimitForEnterData // para ambas plataformas
                : LibDate.Today(); // del sistema
        }

        public static bool IsProduct(string valProgramInitiasl)
        {
            return ProgramInfo == null ? false : LibString.S1IsEqualToS2(ProgramInfo.ProgramInitials, valProgramInitiasl);
        }

        public static bool DateIsGreaterThanDateLimitForEnterData(DateTime valDate, bool valShowMessage, 
            eAccionSR valAction, bool valCheckAccordingApplicationDateRestriction)
        {
            DateTime limitDate = DateLimitForEnterData;
            if (valCheckAccordingApplicationDateRestriction)
            {
                if (LibString.S1IsEqualToS2(ProgramInfo.ProgramInitials, LibProduct.GetInitialsWinAxi()))
                {
                    limitDate = DateLimitForEnterDataInAxi;
                }
                else if (LibString.S1IsEqualToS2(ProgramInfo.ProgramInitials, LibProduct.GetInitialsWinNomina()))
                {
                    limitDate = new DateTime(2006, 12, 31);
                }
            }
            return DateIsGreaterThanDateLimitForEnterData(valDate, valShowMessage, valAction, limitDate);
        }


        public static void SetExtensibilityModuleName(string valModuleName){
            insProgInfo.ExtModuleName = valModuleName;
        }


        public static bool ShowAlertReconversionPhaseOne {
            get {
                return mShowAlertReconversionPhaseOne;
            }
            set {
                mShowAlertReconversionPhaseOne = value;
            }
        }
        public static bool ShowAlertReconversionPhaseTwo {
            get {
                return mShowAlertReconversionPhaseTwo;
            }
            set {
                mShowAlertReconversionPhaseTwo = value;
            }
        }

        public static bool AllowSpanishNumericSettings {
            get {
                return mAllowSpanishNumericSettings;
            }
            set {
                mAllowSpanishNumericSettings = value;
            }
        }
        #endregion       

        public static void SetAllowDateGreaterThanToday(bool valNewValue){
            LibDate.AllowDateGreaterThanToday = valNewValue;
        }


    }
}
