/*
 * Holds the Spanish captions of the general menu options as static read-only properties, together
 * with static actions behind some of them. Those actions show the two about forms and open license
 * management. The private constructor means the class is never instantiated; every member is
 * reached through the class name.
 */
using TelneVan.Base;
using TelneVan.DefGen;
using TelneVan.Protection;

namespace TelneVan.GMenu
{
    public class LibMenuG
    {

        private LibMenuG()
        {
        }

        public static string OptionAbout
        {
            get
            {
                return "Acerca de";
            }
        }

        public static string OptionInformaticaCyretra
        {
            get
            {
                return "Rensabex Software";
            }
        }

        public static string OptionChooseCompany
        {
            get
            {
                return "Escoger Empresa";
            }
        }

        public static string OptionChoosePeriod
        {
            get
            {
                return "Escoger Período";
            }
        }

        public static string OptionEnableAdvancedWay
        {
            get
            {
                return "Activar Modo Avanzado";
            }
        }

        public static string OptionDisableAdvancedWay
        {
            get
            {
                return "Desactivar Modo Avanzado";
            }
        }

        public static string OptionSqlTester
        {
            get
            {
                return "SQL Tester";
            }
        }

        public static string OptionPrinterSettings
        {
            get
            {
                return "Configuración de Impresión";
            }
        }

        public static string OptionCreateTables
        {
            get
            {
                return "Crear Tablas";
            }
        }

        public static string OptionSpecialSession
        {
            get
            {
                return "Opciones Especiales de Sesión";
            }
        }

        public static string OptionExit
        {
            get
            {
                return "Salir";
            }
        }

        public static string OptionManageLicense
        {
            get
            {
                return "Administre su Licencia...";
            }
        }

        public static void ExecuteAbout(string valCurrentUser)
        {
            LibFrmAbout vAboutForm = new LibFrmAbout();
            // InitLookAndFeel receives the current user before Show, so the form is prepared when
            // it appears. Each call creates a new form.
            vAboutForm.InitLookAndFeel(valCurrentUser);
            vAboutForm.Show();
        }

        public static void ExecuteAboutInfotax()
        {
            LibFrmAboutInfotax vAboutForm = new LibFrmAboutInfotax();
            vAboutForm.Show();
        }

        /// <summary>
        /// License management runs only when LibBaseApi.ExistOpenForm reports no open form;
        /// otherwise LibMsg asks the user to close all windows first. The installation type comes
        /// from LibDefGen.ProgramInfo.CMTO. LibProteccion.ManageLicense reports through
        /// closeApplication whether the program must end, and if so LibApp.ExitApplication is
        /// called at once.
        /// </summary>
        public static void ExecuteManageLicense()
        {
            bool canExecuteAction = true;
            bool closeApplication;
            int vTipoDeInstalacion = LibDefGen.ProgramInfo.CMTO;
            if (LibBaseApi.ExistOpenForm())
            {
                canExecuteAction = false;
            }
            if (canExecuteAction)
            {
                new LibProteccion().ManageLicense(out closeApplication, vTipoDeInstalacion);
                if (closeApplication)
                {
                    LibApp.ExitApplication();
                }
            }
            else
            {
                LibMsg.CloseAllWindowsToPerformAction("Administrar Licencia");
            }
        }
    }
}
