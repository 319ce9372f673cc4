/*
 * Names the user table (USUARIO) and its columns through static methods. Some answers depend on
 * the program initials passed in: when they equal DefGen.LibProduct.GetInitialsWinCont(), the
 * full-name column name is empty, the options column is OpcionesUsuarios instead of
 * OpcionesUsuario, and GetOpcionesUsuario returns a different option string. The comparison uses
 * ordinal, case-sensitive string equality, so initials that differ only in case take the default
 * branch.
 */
namespace TelneVan.Utilities
{
    class LibVBDefUsuario
    {
        private LibVBDefUsuario()
        {
        }

        public static string GetFN_NombreDelUsuario()
        {
            return "NombreDelUsuario";
        }

        public static string GetFN_Password()
        {
            return "FldPassword";
        }

        public static string GetFN_Status()
        {
            return "Status";
        }

        public static string GetFN_EsSupervisor()
        {
            return "EsSupervisor";
        }

        public static string GetFN_NombreYApellido(string valSiglasDelPrograma)
        {
            if (valSiglasDelPrograma == DefGen.LibProduct.GetInitialsWinCont())
            {
                return "";
            }
            return "NombreYApellido";
        }

        public static string GetFN_OpcionesUsuario(string valSiglasDelPrograma)
        {
            if (valSiglasDelPrograma == DefGen.LibProduct.GetInitialsWinCont())
            {
                return "OpcionesUsuarios";
            }
            return "OpcionesUsuario";
        }

        public static string GetTableName()
        {
            return "USUARIO";
        }

        public static string GetOpcionesUsuario(string valSiglasDelPrograma)
        {
            if (valSiglasDelPrograma == DefGen.LibProduct.GetInitialsWinCont())
            {
                return "111111";
            }
            return "1234658>?AC<=@";
        }
    }
}
