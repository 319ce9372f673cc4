/*
 * Finds the program's database settings and opens a QAdvDb connection, working with either a SQL
 * Server database or an Access file. ReadIniAndConnectDataBase is the entry point. It first reads
 * the program's ini file through LibIniFile, which fills this object's fields by reference. For
 * SQL Server it tries any credentials stored there and, if they are incomplete, shows a login
 * dialog. For Access it checks the file name and creates the file from a model copy when it is
 * missing. Once the settings pass, it builds the connection string from those same fields and may
 * offer to save the SQL credentials back to the ini file.
 */
using System;

using TelneVan.Base;
using TelneVan.DB;
using TelneVan.DefGen;
using TelneVan.DbAdo;
using TelneVan.IOMng;
using TelneVan.Encrypt;

namespace TelneVan.DB
{
   public class LibDbConnect
   {
      private string mInitialsOfProgram;
      private string mMdbFileName;
      private bool mIsSqlDatabase;
      private string mAppPath;
      private string mDataBaseName;
      private string mServerName;
      private string mLogicUnitName;
      private string mDateFormatInServer;
      private string mDataBasePath;
      private string mSqlDsn;
      private string mSqlUserId;
      private string mSqlUserPassword;
      private bool mSqlUseDataSourceName;
      /// <summary>
      /// Holds the SQL Server login mode. ConnectionString reads it to choose between Windows
      /// authentication and a SQL Server user ID and password.
      /// </summary>
      private eAuthenticationMode mSqlAuthenticationMode;
      private string mPathOfIniFile;

      #region Constructores

      /// <summary>
      /// Leaves the program initials empty, so callers outside a subclass must use a constructor
      /// that supplies them.
      /// </summary>
      protected LibDbConnect()
      {
         ClrValues();
      }

      public LibDbConnect(string valInitialsOfProgram)
      {
         // Must run first: ClrValues resets mInitialsOfProgram and mMdbFileName, so calling it
         // after the assignments would erase them.
         ClrValues();
         mInitialsOfProgram = valInitialsOfProgram;
         mMdbFileName = LibProduct.DataBaseName(mInitialsOfProgram, true);
      }

      public LibDbConnect(string valInitialsOfProgram, string valPathOfIniFile)
      {
         ClrValues();
         mInitialsOfProgram = valInitialsOfProgram;
         mMdbFileName = LibProduct.DataBaseName(mInitialsOfProgram, true);
         mPathOfIniFile = valPathOfIniFile;
      }

      #endregion Constructores

      #region Init Values
      private void ClrValues()
      {
         mAppPath = LibApp.AppPath();
         // A chained assignment that sets both fields to an empty string.
         mInitialsOfProgram =
         mMdbFileName = "";
         mIsSqlDatabase = false;
         mDataBaseName =
         mDataBasePath =
         mServerName =
         mLogicUnitName =
         mDateFormatInServer =
         mSqlDsn =
         mSqlUserId =
         mSqlUserPassword = "";
         mSqlUseDataSourceName = false;
         mSqlAuthenticationMode = eAuthenticationMode.SqlServerAuthentication;
         mPathOfIniFile = "";
      }
      #endregion Init Values

      #region Propiedades generales
      /// <summary>
      /// Uses the fields as they stand, so it only gives a usable string after the ini file or the
      /// login dialog has filled the server, database and credential fields.
      /// </summary>
      protected internal string ConnectionString()
      {
         string conectionString = "";
         Boolean isAutenticationWin = false;

         if (GetIsSqlDb())
         {
            // The mode only becomes a true-or-false flag here. With Windows authentication the
            // user ID and password are still passed, and LibConnection decides how to use them.
            if (GetSqlAuthenticationMode() == eAuthenticationMode.WinAuthenticacion)
            {
               isAutenticationWin = true;
            }
            conectionString = LibConnection.ConnectionString(GetServerName(),
                                                             GetDataBaseName(),
                                                             GetSqlDsn(),
                                                             isAutenticationWin,
                                                             GetSqlUserId(),
                                                             GetSqlUserPassword());
         }
         else
         {
            // For Access, mDataBaseName holds the full path of the database file.
            conectionString = LibConnection.ConnectionString(GetDataBaseName(), "ACCESS_DB_PASSWORD");
         }
         return conectionString;
      }
      /// <summary>
      /// Depends on mIsSqlDatabase and on the name and logical unit already read, so it runs after
      /// ReadIniFile and again after the login dialog changes them.
      /// </summary>
      private void SetDataBasePath()
      {
         if (GetIsSqlDb())
         {
            mDataBasePath = mLogicUnitName;
         }
         else
         {
            // The length passed is the full path length minus the file name length. For example, a
            // 15-character path ending in the 7-character name "ABC.mdb" gives 8, which covers the
            // folder part only.
            mDataBasePath = LibString.Mid(mDataBaseName, 0, LibString.Len(mDataBaseName) - LibString.Len(TelneVan.DefGen.LibProduct.DataBaseName(mInitialsOfProgram, true)));
         }
      }

      public bool GetIsSqlDb()
      {
         return mIsSqlDatabase;
      }
      protected internal void SetIsSqlDb(bool valNewValue)
      {
         mIsSqlDatabase = valNewValue;
      }
      public string GetDataBaseName()
      {
         return mDataBaseName;
      }
      public string GetServerName()
      {
         return mServerName;
      }
      private string GetLogicUnitName()
      {
         return mLogicUnitName;
      }
      public string GetDateFormatInServer()
      {
         return mDateFormatInServer;
      }

      public string GetDataBasePath()
      {
         return mDataBasePath;
      }
      public string GetApplicationPath()
      {
         return mAppPath;
      }
      /// <summary>
      /// Clears the DSN unless the use-DSN flag is already true, so callers must call SetSqlUseDsn
      /// before this method.
      /// </summary>
      private void SetSqlDsn(string valNewValue)
      {
         mSqlDsn = "";
         if (GetSqlUseDsn())
         {
            mSqlDsn = valNewValue;
         }
      }
      public string GetSqlDsn()
      {
         return mSqlDsn;
      }
      protected internal void SetSqlUserId(string valNewValue)
      {
         mSqlUserId = valNewValue;
      }
      public string GetSqlUserId()
      {
         return mSqlUserId;
      }
      protected internal void SetSqlUserPassword(string valNewValue)
      {
         mSqlUserPassword = valNewValue;
      }
      public string GetSqlUserPassword()
      {
         return mSqlUserPassword;
      }
      private void SetSqlUseDsn(bool valNewValue)
      {
         mSqlUseDataSourceName = valNewValue;
      }
      public bool GetSqlUseDsn()
      {
         return mSqlUseDataSourceName;
      }
      protected internal void SetSqlAuthenticationMode(eAuthenticationMode valNewValue)
      {
         mSqlAuthenticationMode = valNewValue;
      }
      public eAuthenticationMode GetSqlAuthenticationMode()
      {
         return mSqlAuthenticationMode;
      }

      protected internal void SetServerName(string valNewValue)
      {
         mServerName = valNewValue;
      }
      protected internal void SetDatabaseName(string valNewValue)
      {
         mDataBaseName = valNewValue;
      }
      private void SetLogicUnitName(string valNewValue)
      {
         mLogicUnitName = valNewValue;
      }
      private void SetDateFormatInServer(string valNewValue)
      {
         mDateFormatInServer = valNewValue;
      }

      /// <summary>
      /// If no ini path was passed to the constructor, the ini file is looked for in the
      /// application folder.
      /// </summary>
      private string PathOfIniFile
      {
         set
         {
            mPathOfIniFile = value;
         }
         get
         {
            if (mPathOfIniFile == "")
            {
               return mAppPath;
            }
            else
            {
               return mPathOfIniFile;
            }
         }
      }
      #endregion Propiedades generales

      #region Validaciones al archivo ini
      /// <summary>
      /// Returns true once the connection fields are complete. It may show dialogs, and it may
      /// create the database file or write to the ini file.
      /// </summary>
      private bool InformationOnIniFileIsValidForConnect()
      {
         bool result = false;
         bool mustSaveInfoBaseForConnectOnIniFile = false;
         TelneVan.DefGen.LibIniFile objIni = new LibIniFile(mInitialsOfProgram, PathOfIniFile);
         // When the ini file is missing, the else branch collects everything through the login
         // dialog and later saves it.
         if (objIni.FileExists(false))
         {
            // The ref arguments write straight into this object's fields, which every later step
            // reads.
            objIni.ReadIniFile(ref mIsSqlDatabase,
                               ref mDataBaseName,
                               ref mServerName,
                               ref mLogicUnitName,
                               ref mDateFormatInServer);
            SetDataBasePath();
            if (GetIsSqlDb())
            {
               result = false;
               // Stored credentials are only checked for completeness here. If they are incomplete
               // or missing, result stays false and the login dialog is shown.
               if (objIni.GetIsConnectSqlInfoInIni())
               {
                  result = CanConnectSqlDataBase(objIni.GetParameterSecurityMode(), objIni.GetParameterUseDsn(), objIni.GetParameterDsn(), objIni.GetParameterUserLogin(), objIni.GetParameterUserPwd());
               }
               if (result == false)
               {
                  result = DisplayDataBaseServerLoginAndSetUserValues(ref mustSaveInfoBaseForConnectOnIniFile, GetServerName(), GetDataBaseName(), GetDateFormatInServer(), GetLogicUnitName());
               }
            }
            else
            {
               result = CanConnectAccesDataBase();
            }
         }
         else
         {
            // Al archivo de inicio no lo conseguimos pues lo crearemos
            result = DisplayDataBaseServerLoginAndSetUserValues(ref mustSaveInfoBaseForConnectOnIniFile, "", LibProduct.DataBaseName(mInitialsOfProgram), "", "");
         }
         if (result)
         {
            // The flag is set only when the login dialog reports that the server, database, date
            // format and logical unit were entered.
            if (mustSaveInfoBaseForConnectOnIniFile)
            {
               // Writes the server type as SQL Server in every case, so only SQL Server details
               // end up saved by this branch.
               objIni.SaveBaseParametersToConnectWithDbServer(LibEServerType.ToString(eSqlServerType.SqlServerTyp), GetServerName(), GetDataBaseName(), GetDateFormatInServer(), GetLogicUnitName());
               // Runs again because the dialog may have changed the logical unit or the database
               // type since the first call.
               SetDataBasePath();
            }
         }
         return result;
      }
      /// <summary>
      /// Replaces refLibDB only when the QAdvDb constructor succeeds. A LibDbConnectException
      /// becomes a LibDbExitProgramException that reaches the caller. Any other exception is shown
      /// and the method returns false.
      /// </summary>
      public bool ReadIniAndConnectDataBase(ref QAdvDb refLibDB)
      {
         bool result = false;
         if (InformationOnIniFileIsValidForConnect())
         {
            try
            {
               refLibDB = new QAdvDb(ConnectionString());
               refLibDB.DateFormatInSqlServer = GetDateFormatInServer();
               // Runs only after the connection object has been built, so saving credentials is
               // offered only for settings that produced a connection.
               SaveInfoForConnectSqlClient();
               result = true;
            }
            catch (LibDbConnectException ex)
            {
               throw new LibDbExitProgramException(ex.Message
                                                          + "\n" + "La conexion con la base de datos ha fallado." + "\n"
                                                          + "La base de datos " + GetDataBaseName() + " no existe o usted no tiene los atributos de usuario correctos." + "\n"
                                                          + "Diríjase a su administrador de base de datos antes de continuar o Comuníquese con " + LibDefGen.CyretraName() + ".");
            }
            catch (System.Exception ex)
            {
               LibError.Show(ex);
            }
         }
         return result;
      }
      /// <summary>
      /// The name check only decides whether the model copy is attempted. The result depends solely
      /// on whether a file exists at mDataBaseName afterwards.
      /// </summary>
      private bool CanConnectAccesDataBase()
      {
         bool result = false;
         if (AccessDBNameInIniIsCorrect() && !LibIO.FileExists(mDataBaseName))
         {
            CreateMdbFileIfDontExists();
            LibMsg.Warning("La Base de Datos no Existe");
         }
         if (LibIO.FileExists(mDataBaseName))
         {
            result = true;
         }
         else
         {
            LibMsg.Error("El archivo de la base de datos: '" + GetDataBaseName() + "' No existe o no tiene los atributos de escritura correctos", "VALIDACION BASE DE DATOS");
         }
         return result;
      }
      public bool DisconnectDataBase()
      {
         bool result = false;
         LibMsg.Programmer("Falta programar DisconnectDataBase");
         return result;
      }
      /// <summary>
      /// VALIDA EL NOMBRE DE MDB ESPECIFICADAS EN INIFILE
      /// </summary>
      private bool AccessDBNameInIniIsCorrect()
      {
         bool result = false;
         // Takes the last Len(file name) + 1 characters of the configured path and upper-cases
         // them. For "C:\Data\ABC.mdb" with file name "ABC.mdb", the last 8 characters are
         // "\ABC.MDB", which matches "\" + "ABC.MDB". The comparison therefore ignores case and
         // requires a backslash before the name.
         string xrRight = LibString.UCase(LibString.Right(GetDataBaseName(),
                                                          LibString.Len(TelneVan.DefGen.LibProduct.DataBaseName(mInitialsOfProgram, true)) + 1));
         if (xrRight == "\\" + LibString.UCase(mMdbFileName))
         {
            result = true;
         }
         else
         {
            LibMsg.Error("No puede abrirse la base de datos. El archivo de inicio no tiene las especificaciones correctas del nombre. "
                       + "Corrija e intente ingresar nuevamente al sistema.", "ERROR EN " + TelneVan.DefGen.LibProduct.IniFileName(mInitialsOfProgram));
         }
         return result;
      }
      private void CreateMdbFileIfDontExists()
      {
         bool result = false;
         // The model file is looked for in the application folder, and the copy goes to the folder
         // taken from the ini path.
         if (LibIO.FileExists(mAppPath + @"\" + LibProduct.ModelDataBaseName(mInitialsOfProgram)))
         {
            string pSource = mAppPath + @"\" + LibProduct.ModelDataBaseName(mInitialsOfProgram);
            string pDest = mDataBasePath + @"\" + LibProduct.DataBaseName(mInitialsOfProgram);
            if (LibFile.CopyFile(pSource, pDest, true))
            {
               result = true;
            }
         }
         // The warning appears both when the model file is missing and when CopyFile returns
         // false.
         if (result == false)
         {
            LibMsg.Warning("No se pudo instalar la Base de Datos inicial. Comuníquese con " + LibDefGen.CyretraName() + ".");
         }
      }
      #endregion Validaciones al archivo ini

      #region conectarse al Sql DataBase
      /// <summary>
      /// Shows the login dialog modally. It returns true when the dialog reports its information as
      /// set, and it copies the credentials into the fields. The out flag is reset first, so it is
      /// true only when the dialog also supplied the base settings.
      /// </summary>
      private bool DisplayDataBaseServerLoginAndSetUserValues(ref bool refMustSaveInfoBaseForConnectOnIniFile, string valServerName, string valDbName,
                                                       string valDateFormatInServer, string valLogicUnitName)
      {
         bool result = false;
         refMustSaveInfoBaseForConnectOnIniFile = false;
         LibFrmSQLLogin objSQLLogin = new LibFrmSQLLogin(valServerName, valDbName, valDateFormatInServer, valLogicUnitName);
         objSQLLogin.ShowDialog();
         result = objSQLLogin.InfoIsSet();
         if (result)
         {
            SetSqlAuthenticationMode(objSQLLogin.GetSqlAuthenticationMode());
            // Must come before SetSqlDsn, which discards the DSN unless this flag is already true.
            SetSqlUseDsn(objSQLLogin.GetSqlUseDsn());
            SetSqlDsn(objSQLLogin.GetSqlDataSourceName());
            SetSqlUserId(objSQLLogin.GetSqlUserId());
            SetSqlUserPassword(objSQLLogin.GetSqlUserPassword());
            if (objSQLLogin.GetBaseInfoOfIniFileIsSet())
            {
               refMustSaveInfoBaseForConnectOnIniFile = true;
               SetLogicUnitName(objSQLLogin.GetLogicUnitName());
               SetServerName(objSQLLogin.GetServerName());
               SetDatabaseName(objSQLLogin.GetDbName());
               SetDateFormatInServer(objSQLLogin.GetDateFormatInServer());
               // A database configured through the dialog is always treated as SQL Server from
               // here on.
               mIsSqlDatabase = true;
            }
         }
         return result;
      }
      /// <summary>
      /// Only validates and stores the values read from the ini file; it does not open a
      /// connection. A DSN is required when useDSN is true, and a user ID is required unless
      /// Windows authentication is selected. The password may be empty. For example, mode "sql", no
      /// DSN and user ID "" gives false, so the caller falls back to the login dialog.
      /// </summary>
      private bool CanConnectSqlDataBase(string valSecurityMode, bool valUseDSN, string valDSN, string valUserID, string valUserPwd)
      {
         bool result = true;
         eAuthenticationMode authenticationMode = eAuthenticationMode.SqlServerAuthentication;
         // Any security-mode text other than the one for Windows authentication means SQL Server
         // authentication.
         if (LibString.UCase(valSecurityMode) == new LibEAuthenticationMode().ToString((int)eAuthenticationMode.WinAuthenticacion))
         {
            authenticationMode = eAuthenticationMode.WinAuthenticacion;
         }
         if (valUseDSN)
         {
            result = (valDSN != "");
         }
         if (result)
         {
            if (authenticationMode == eAuthenticationMode.WinAuthenticacion)
            {
               result = true;
            }
            else
            {
               result = (valUserID != "");
            }
            // The fields are changed only when every check passes, so a failed check leaves the
            // earlier values in place.
            if (result)
            {
               SetSqlAuthenticationMode(authenticationMode);
               SetSqlUseDsn(valUseDSN);
               SetSqlDsn(valDSN);
               SetSqlUserId(valUserID);
               SetSqlUserPassword(valUserPwd);
            }
         }
         return result;
      }

      private string UserAnswerToQuestionSaveInfoForConnect()
      {
         string msgTitle = "CONEXION";
         string msgQuestion = " Desea que la configuración para la conexión con la base de datos sea guardada en el archivo de inicio?";
         string msgCaption = "Conexión con Base de Datos";
         string result;
         bool vCanceled;
         // The caller compares the result with these exact labels, so changing them here also
         // means changing SaveInfoForConnectSqlClient.
         result = LibMsg.RequestOption(msgTitle, msgQuestion, msgCaption, new string[] { "Sí", "No", "No volver a Preguntar" }, out vCanceled);
         if (vCanceled)
         {
            // Cancelling is treated the same as answering No.
            result = "No";
         }
         return result;
      }
      /// <summary>
      /// Does nothing for Access. Errors are shown but not thrown again, so a save failure does not
      /// undo a connection that already succeeded.
      /// </summary>
      private void SaveInfoForConnectSqlClient()
      {
         try
         {
            if (!GetIsSqlDb())
            {
               return;
            }
            LibIniFile objIni = new LibIniFile(mInitialsOfProgram, PathOfIniFile);
            LibEncrypt encrypt;
            string saveYesNo = objIni.ReadIdentifier(objIni.IdAskForSave());

            // En el caso de que diga en el archivo de inicio que nunca se debe pregunta al usuario 
            // si quiere guardar la configuración para la conexión
            if (LibString.S1IsEqualToS2(saveYesNo, "No")
                 || LibString.S1IsEqualToS2(saveYesNo, "Nunca"))
            {
               return;
            }
            string answer = UserAnswerToQuestionSaveInfoForConnect();
            if (answer == "Sí")
            {
               encrypt = new LibEncrypt();
               // The user ID and password are stored through EncryptOnlyNumeric. The
               // authentication mode is stored as text and the DSN flag through BoolToSN.
               objIni.SaveParametersToConnectSqlClient("No",
                                                       encrypt.EncryptOnlyNumeric(GetSqlUserId(), "3"),
                                                       encrypt.EncryptOnlyNumeric(GetSqlUserPassword(), "3"),
                                                       LibEAuthenticationMode.ToString(GetSqlAuthenticationMode()),
                                                       LibConvert.BoolToSN(GetSqlUseDsn()),
                                                       GetSqlDsn());
            }
            else if (answer == "No volver a Preguntar")
            {
               objIni.SaveParameterAskForSaveInfoWithNever();
            }
            objIni = null;
         }
         catch (System.Exception ex)
         {
            LibError.Show(ex);
         }
      }
      
      #endregion conectarse al Sql DataBase
   }
}
