using System;
using System.Text;
using System.Data;
using Xceed.Zip;
using Xceed.FileSystem;
using TelneVan.Base;
using TelneVan.IOMng;
using TelneVan.DefGen;
using TelneVan.DbAdo;

namespace TelneVan.Backup
{
    /// <summary>
    /// Esta clase contiene las variables y rutinas genéricas para el proceso de restauración de los respaldos realizados por el cliente.
    /// </summary>
    public class LibRestore{
        private static string mTempFolder;
        private static string mLogPathAndFileName;
        private static bool mShowRestoreMessages;
        private static bool mOverwriteNoAsk;
        private static bool mOverwriteParameters;
        private static LibFrmBackUp mMyCurrentFrmInstance;
        private static string mHistoryFolder;
        private static bool mOverwriteTables;

        /// <summary>
        /// Constructor de esta clase
        /// </summary>
        public LibRestore(){
        }

        /// <summary>
        /// Carpeta temporal para desempaquetar o extraer información del respaldo.
        /// </summary>
        public static string TempFolder{
            get { return mTempFolder; }
            set { mTempFolder = value; }
        }

        public static string LogPathAndFileName{
            get { return mLogPathAndFileName; }
            set { mLogPathAndFileName = value; }
        }

        /// <summary>
        /// Muestra visualmente los mensajes y estado del proceso
        /// </summary>
        public static bool ShowRestoreMessages {
            get { return mShowRestoreMessages; }
            set { mShowRestoreMessages = value; }
        }
        /// <summary>
        /// Proceso de restauración reemplazará los documentos e información sin preguntar.
        /// </summary>
        public static bool OverwriteNoAsk{
            get { return mOverwriteNoAsk; }
            set { mOverwriteNoAsk = value; }
        }
        /// <summary>
        /// Indica si el proceso de restauración modificará el valor de algún parámetro al momento de generar la restauración
        /// </summary>
        public static bool OverwriteParameters{
            get { return mOverwriteParameters; }
            set { mOverwriteParameters = value; }
        }

        /// <summary>
        /// Ruta del archivo rest_hist.txt
        /// </summary>
        public static string HistoryFolder{
            get{ return mHistoryFolder; }
            set{ mHistoryFolder = value; }
        }

        public static bool OverwriteTables{
            get { return mOverwriteTables; }
            set { mOverwriteTables = value; }
        }

        internal static bool CreateTempFolder(){
            DeleteTempFolder();
            return LibIO.CreateDir(LibRestore.TempFolder);
        }

        internal static bool DeleteTempFolder() {
            return LibDirectory.DeleteDir(LibRestore.TempFolder);
        }

        /// <summary>
        /// Establece la ruta y el nombre de un archivo .rst en la carpeta temporal, de acuerdo al nombre de la tabla (sin prefijos)
        /// </summary>
        /// <param name="valTableName"></param>
        /// <returns></returns>
        public static string PathAndFileNameForTable(string valTableName){
            return TempFolder + LibBackUp.FileNameForTable(valTableName) + ".rst";
        }

        /// <summary>
        /// Determina la forma en la cual se deben continuar los procesos de restauración
        /// </summary>
        public static bool ContinueProcessOfRestoreCompany(string valCompanyName, string valPromptCompania, bool valAlreadyExists, eGender valGender){
			bool result;
            if (OverwriteNoAsk) {
				result = true;
            }
            else {
				result = LibMsg.YesNoMsg(valAlreadyExists
                   ? LibText.DefiniteArticle(valGender, false, true) + " " + valPromptCompania + ": " + valCompanyName + " existe en la Base de Datos." + 
                     "\nDesea sustituir la información con la que se encuentra en el respaldo?"
                   : " El proceso actual va a crear " + LibText.DefiniteArticle(valGender, false, false) + " " + valPromptCompania + ": " + valCompanyName +
                     ".\nDesea continuar con el proceso?", "ADVERTENCIA");
            }
			return result;
		}

        /// <summary>
        /// Parte inicial del mensaje predeterminado cuando se le modifica el rifea a la compañía que viene en un respaldo para evitar duplicaciones
        /// cuando se mezclan bases de datos con el mismo rif de compañía.
        /// </summary>
        public static string EraseMePrefix(){
            return "RESPALDO DE ";
        }

        /// <summary>
        /// Texto que se muestra en el grid de las tablas aún no procesadas en caso que su descripción esté vacía.
        /// </summary>
        public string PromptTableNameEmpty(){
            return "Indeterminado";
        }
        #region Metodos statics

        /// <summary>
        /// Llama al método que modifica el texto y el valor de la barra de progreso de la ventana de proceso del respaldo.
        /// </summary>
        /// <param name="valNewText"></param>
        /// <param name="valCurrentRecord"></param>
        public static void ModifyProgress(string valNewText, int valCurrentRecord) {
            mMyCurrentFrmInstance.ModifyProcessStateFromRestore(valNewText, valCurrentRecord);
        }

        public static void ModifyProgress(string valNewText) {
            mMyCurrentFrmInstance.ModifyProcessStateFromRestore(valNewText, -1);
        }

        public static void InitProgress(int valTotalRecords){
            mMyCurrentFrmInstance.ReinitializeMaximumPropertyOfPgb(valTotalRecords);
        }

        /// <summary>
        /// Muestra o no la barra de progreso del proceso
        /// </summary>
        /// <param name="valShow"></param>
        public static void ShowProgressBar(bool valShow){
            mMyCurrentFrmInstance.ShowRestoreProgressBar(valShow);
        }

		/// <summary>
		/// Mensaje de actualización de nombre de compañía cuando la misma ya se encuentra en el sistema y
		/// se le cambia el nombre.
		/// </summary>
		public static string MsgDeleteCompany (string valOldCompanyName, string valCompanyPrompt, eGender valGender){
            string Del = LibText.DefiniteArticle(valGender, false, false);
            string resultMessage = "Por medidas de seguridad de sus datos se modificó el nombre de " + Del + " " + valCompanyPrompt + " local a: " + LibRestore.EraseMePrefix()
			                       + valOldCompanyName + ".\nUna vez que haya confirmado que los datos del respaldo se grabaron bien, debe dirigirse al menú " + valCompanyPrompt +
                                   " y eliminar " + Del;
            if (valGender==eGender.Female)
                resultMessage += " modificada.";
            else
                resultMessage += " modificado.";

            resultMessage += "\n\nIMPORTANTE: Para evitar duplicación de números de rif, a " + Del + " " + valCompanyPrompt + " " +
			                 LibRestore.EraseMePrefix() + valOldCompanyName + " se le generó un nuevo rif." +
			                 " Si por alguna razón decidiera conservar " + LibText.DemonstrativeArticle(valGender, false, false) +
			                 " en lugar de " + Del + " que recién restauró, recuerde asignarle el número de rif correcto.";
			return resultMessage;
		}

        /// <summary>
        /// Muestra visualmente el mensaje de error, alerta o información
        /// </summary>
        /// <param name="valMsg"></param>
        /// <param name="valMsgType"></param>
        public static void ShowInfo(string valMsg, byte valMsgType)
        {
            if (ShowRestoreMessages) {
                switch (valMsgType)
                {
                    case 0: LibMsg.Warning(valMsg); break;
                    case 1: LibMsg.Success(valMsg); break;
                    case 2: LibMsg.Error(valMsg, "ERROR EN EL PROCESO"); break;
                }
            }
        }

        #endregion

        public static LibFrmBackUp MyCurrentFrmInstance {
            set { mMyCurrentFrmInstance = value; }
        }

        /// <summary>
        /// Descomprime el archivo de respaldo indicado en la carpeta de restauración
        /// </summary>
        public static void UnZipFile(string valPathForRestore, string valZipFileName, bool valSetPasswordDecryption, bool valExecuteWithProgressEvents, bool valShowMessage, ZipEvents refEvents) {
            Xceed.Zip.Licenser.LicenseKey = ValidXceedVersion;
            DiskFile zipFile = new DiskFile(valZipFileName);
            if (!zipFile.Exists) {
                if (valShowMessage)
                    LibMsg.Warning("El archivo especificado no existe.");
                return;
            }
            TempFolder = valPathForRestore;
            ZipArchive zipArchive = new ZipArchive(zipFile);
            if (valSetPasswordDecryption && !LibDirectory.IsRemovableDrive(valZipFileName))
                zipArchive.DefaultDecryptionPassword = LibBackUp.FilePassword;
            zipArchive.AllowSpanning = true;
            DiskFolder destinationFolder = new DiskFolder(TempFolder);
            if (refEvents != null)
                zipArchive.CopyFilesTo(refEvents, "Extracting", destinationFolder, true, true, "*.*");
            else
                zipArchive.CopyFilesTo(destinationFolder, true, true, "*.*");
        }

        private static string VersionTableName(string valCurrentProgramInitials) {
            return "IG" + valCurrentProgramInitials + "_Version";
        }

        /// <summary>
        /// Valida que las siglas del programa y la versión de base de datos del respaldo permitan restaurarlo
        /// </summary>
        internal static bool VersionInformationAppliesForRestoringData(string valCurrentProgramInitials, string valCurrentDbVersion) {
            bool result = false;
            string restoredDbVersion = "";
            string restoredProgramInitials = "";
            bool canAskAsProgrammer = LibApp.IsRunningFromIde();
            DataSet data = LibDataSet.ReadFromXml(VersionTableName(valCurrentProgramInitials), PathAndFileNameForTable(VersionTableName(valCurrentProgramInitials)), XmlReadMode.Auto);
            if (data != null && data.Tables[0].Rows.Count > 0) {
                if (LibDataTable.ColumnInTable(data.Tables[0], "DataBaseCurrentVersion"))
                    restoredDbVersion = data.Tables[0].Rows[0]["DataBaseCurrentVersion"].ToString();
                if (LibDataTable.ColumnInTable(data.Tables[0], "InitialsOfProgram"))
                    restoredProgramInitials = data.Tables[0].Rows[0]["InitialsOfProgram"].ToString();
            }
            if (restoredProgramInitials != "" && restoredProgramInitials != valCurrentProgramInitials) {
                result = false;
                canAskAsProgrammer = false;
                LibMsg.Warning("Las siglas del programa del respaldo seleccionado por usted no coinciden con las del programa actual." + LibString.CRLF() + "El proceso será cancelado.");
            } else if (restoredDbVersion != "" && LibString.S1IsGreaterThanS2(restoredDbVersion, valCurrentDbVersion)) {
                result = false;
                LibMsg.Warning("El archivo de respaldo seleccionado contiene información de una versión de base de datos superior a la versión con la cual trabaja este sistema. Para poder bajarlo debe primero actualizar su programa." + LibString.CRLF() + "El proceso será cancelado.");
            } else
                result = true;

            if (!result && canAskAsProgrammer && LibMsg.YesNoMsg("Desea restaurar de todas maneras la Data?", "PROGRAMADOR"))
                result = true;
            return result;
        }

        /// <summary>
        /// Ruta y nombre del archivo de historial de restauraciones
        /// </summary>
        public static string RestoreHistoryFileName(string valPath) {
            return valPath + "Rest_Hist.txt";
        }

        /// <summary>
        /// Valida que la zona horaria del respaldo coincida con la de este computador
        /// </summary>
        internal static bool TimeZoneIsValidForRestoringData(string valCurrentProgramInitials) {
            bool result = true;
            StringBuilder message = new StringBuilder();
            try {
                string tableName = ParametersLibTableName(valCurrentProgramInitials);
                DataSet data = LibDataSet.ReadFromXml(tableName, PathAndFileNameForTable(tableName), XmlReadMode.InferSchema);
                if (data != null && data.Tables.Count > 0 && data.Tables[0].Rows != null && data.Tables[0].Rows.Count > 0) {
                    string controlDate = data.Tables[0].Rows[0]["FechaUltimaModificacion"].ToString();
                    string backupGmtDiff = LibString.SubString(controlDate, 19);
                    string currentGmtDiff = LibConvert.ToStr(CurrentGMTDiff(), false, "");
                    result = LibString.S1IsEqualToS2(backupGmtDiff, currentGmtDiff);
                    if (!result) {
                        message.Append("Valor Fecha de Control: ");
                        message.AppendLine(controlDate);
                        message.AppendLine();
                        message.Append("La zona horaria de los archivos contenidos en el respaldo (GMT");
                        message.Append(backupGmtDiff);
                        message.Append("), no coincide con la zona horaria de este computador (GMT");
                        message.Append(currentGmtDiff);
                        message.AppendLine(").");
                        message.AppendLine("El software no permite realizar este proceso pues se modificarían las fechas de los documentos contenidos en el respaldo.");
                        message.AppendLine("Para poder continuar tiene 2 opciones:");
                        message.AppendLine("     1) Cambiar la zona horaria de su computador temporalmente a la indicada en el respaldo.");
                        message.AppendLine("     2) Cambiar la zona horaria del computador donde realizó el respaldo y volver a realizar el respaldo.");
                        LibMsg.Error(message.ToString(), "ERROR - Restauración de Datos");
                    }
                }
                data.Dispose();
            } catch {
            }
            return result;
        }

        private static string ParametersLibTableName(string valCurrentProgramInitials) {
            return "IG" + valCurrentProgramInitials + "_ParametersLib";
        }

        private static TimeSpan CurrentGMTDiff() {
            return TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
        }

        /// <summary>
        /// Indica si el respaldo contiene la tabla ARmfcPDP01
        /// </summary>
        public static bool IsSpecialMFCBackup() {
            bool result = false;
            string pathAndFileName = PathAndFileNameForTable("ARmfcPDP01");
            if (LibIO.FileExists(pathAndFileName))
                result = true;
            return result;
        }

        private static string ValidXceedVersion {
            get { return "YOUR-XCEED-ZIP-LICENSE-KEY"; }
        }
    }
}
