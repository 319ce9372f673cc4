using System.Text;
using TelneVan.DbAdo; 

namespace TelneVan.DefGen
{        
    /// <summary>
    /// Definición de una base de datos
    /// </summary>
    public class LibDefDatabase
    {
        //----------------------------------
        /// <summary>
        /// Permite el acceso al nombre de la base de datos de una clase "LibDataBase"
        /// </summary>
        //----------------------------------
        private string mDataBaseName;
        public string DataBaseName
        {
            get { return mDataBaseName; }
            set { mDataBaseName = value; }
        }

        //----------------------------------
        /// <summary>
        /// Permite el acceso al nombre de la maquina en dode esta corriendo el Sql o el Access
        /// </summary>
        //----------------------------------
        private string mServerName;
        public string ServerName
        {
            get { return mServerName; }
            set { mServerName = value; }
        }

        //----------------------------------
        /// <summary>
        /// Permite el acceso al tipo de  Base de Datos
        /// </summary>
        //----------------------------------
        private eDataBaseType mDataBaseType;
        public eDataBaseType DataBaseType
        {
            get { return mDataBaseType; }
            set { mDataBaseType = value; }
        }
        private string mServerEditionInfo;
        // La base de datos de reconversión monetaria está en solo lectura.
        public bool IsReadOnlyRMDB { get; set; }
        public LibDefDatabase()
        {
            mDataBaseName = "";
            mServerName = "";
            mDataBaseType = eDataBaseType.NotAssigned;
            mServerEditionInfo = "";
        }
        public string ServerEditionInfo
        {
            get 
            {
                if (mServerEditionInfo == "")
                {
                    if (LibDefGen.DataBaseInfo.DataBaseType == eDataBaseType.DbAccess)                    
                        mServerEditionInfo = "Microsoft ACCESS®";
                    else mServerEditionInfo = GetServerEditionInfo();
                }
                return mServerEditionInfo; 
            }
        }
        private string GetServerEditionInfo()
        {
    		string mRetVal = "";

            StringBuilder mSbSql = new StringBuilder();
    		StringBuilder mSqlServerDescBuilder = new StringBuilder();
         
            string mProductVersion     = "CAST(SERVERPROPERTY('ProductVersion') AS varchar)";
            string mBasicLength        = "CHARINDEX('.', " + mProductVersion + ") - 1";
            string mBasicVersionNumber = "SUBSTRING(" + mProductVersion + ", 1, " + mBasicLength + ")";
             
    		// Define major version
    		mSqlServerDescBuilder.Append("(CASE WHEN ")
    			.Append(mBasicVersionNumber)
    			.Append(" = '8' THEN ' 2000 '")
                .Append(" WHEN ")
    			.Append(mBasicVersionNumber)
    			.Append(" = '9' THEN ' 2005 '")
                .Append(" WHEN ")
                .Append(mBasicVersionNumber)
    			.Append(" = '10' THEN ' 2008 ' ELSE ' - ' END)");
    
    
    		mSbSql.Append("SELECT 'Microsoft® SQL' + ")
    			.Append(mSqlServerDescBuilder.ToString())
    			.Append(" + CAST(SERVERPROPERTY('Edition') AS varchar) + ' ' + CAST(SERVERPROPERTY('ProductLevel') AS varchar)");
                
    		mRetVal = LibDb.Db.BuildResulSetAsString(mSbSql.ToString(), false);
            return mRetVal;
        }
    }
}
