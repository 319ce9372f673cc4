using TelneVan.Base;
namespace TelneVan.DB
{
    public class LibSessionLogin
    {
        private string mInitialsOfProgram;
        private string mProgramVersion;

        public LibSessionLogin(string valInitialsOfProgram, string valProgramVersion)
           : base()
        {
            this.mInitialsOfProgram = valInitialsOfProgram;
            this.mProgramVersion = valProgramVersion;
        }
        public string InfoHelpEnterToProgram()
        {
            string result;
            // The hint tells a first-time user which default user name and password to type.
            result = "Si es la primera vez que usa el sistema ingrese\n  Nombre del Usuario   : JEFE \n  Password                   : JEFE";
            return result;
        }
        public string InfoProgramName()
        {
            // The display name is looked up from the stored program initials through
            // DefGen.LibProduct, so the same class serves any product those initials identify.
            string result = DefGen.LibProduct.GetProgramName(this.mInitialsOfProgram);
            return result;
        }
        public string InfoProgramVersion()
        {
            // Prefixes the version passed to the constructor with V- and a space.
            string result = "V- " + mProgramVersion;
            return result;
        }
    }
}
