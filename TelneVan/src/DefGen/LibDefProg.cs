using System.Collections.Generic;
using TelneVan.Base;

namespace TelneVan.DefGen
{
    //-------------------------------------------------------------------------------------
    // Datos del programa en ejecución; LibDefGen.InitializeProgramInfo los llena.
    public class LibDefProg
    {
        //-------------------------------------------------------------------------------------
        public string ProgramInitials { get; set; }
        public string ProgramVersion { get; set; }
        public string DataBaseVersion { get; set; }
        public System.DateTime DateOfVersion { get; set; }
        public string HourOfVersion { get; set; }
        public string ProgramType { get; set; }
        public string Country { get; set; }
        public int CMTO { get; set; }
        public string FileNameProgramBackgroundImage { get; set; }
        public string ExtModuleName { get; set; } = "";
        // Nombre de cada característica especial de la licencia, por su valor.
        public Dictionary<int, string> Characteristics { get; } = new Dictionary<int, string>();
        //-------------------------------------------------------------------------------------
        // Las tres primeras letras de las iniciales: forman el prefijo "IG<ini3>_" de las tablas.
        public string ProgramInitialsStr3
        {
            get { return LibString.Left(ProgramInitials, 3); }
        }
        //-------------------------------------------------------------------------------------
        public string ProgramName
        {
            get { return LibProduct.GetProgramName(ProgramInitials); }
        }
        //-------------------------------------------------------------------------------------
        // Versión de esta librería en su propia numeración: la de su último paso de actualización
        // (LibControlVersion.UpgradeTo0801), con la que se compara la versión guardada en la base de datos.
        public string TelneVanVersion
        {
            get { return "0801"; }
        }
        //-------------------------------------------------------------------------------------
        public System.DateTime TelneVanDateOfVersion
        {
            get { return System.IO.File.GetLastWriteTime(typeof(LibDefProg).Assembly.Location).Date; }
        }
        //-------------------------------------------------------------------------------------
        public bool IsCountryEcuador()
        {
            return LibProduct.IsEcuadorProduct(ProgramInitials, Country);
        }
        //-------------------------------------------------------------------------------------
        public string TelneVanCIVersion
        {
            get { return TelneVanVersion; }
        }
    }
}
