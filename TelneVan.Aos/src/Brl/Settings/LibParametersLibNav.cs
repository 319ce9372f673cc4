/*
 * The library parameters business component over 001's parameters table: 001's navigator
 * (TelneVan.CommonModules.LibParametersLibNav) stores the default record and loads the parameters
 * the program runs with (LibParametersLib); this component reads the record through
 * ParametersLibGET and stores the screens' changes, the columns the Aos screens add included.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.Settings;

namespace TelneVan.Aos.Brl.Settings {
   /// <summary>
   /// Rows are keyed by Secuencial. Reads and writes use LibSettingsDal SQL directly, while the
   /// default record and the loading of the running parameters go through 001's navigator.
   /// </summary>
   public class LibParametersLibNav : ILibBusinessComponentWithSearch<IList<ParametersLib>, IList<ParametersLib>>, IParametersLibPdn {
      /// <summary>
      /// Insertar inserts, Eliminar deletes by Secuencial, and any other action updates. Success is
      /// the AND over all records, and processing goes on after a failure.
      /// </summary>
      public LibResponse DoAction(IList<ParametersLib> refRecord, eAccionSR valAction, object valExtended = null) {
         LibResponse vResult = new LibResponse();
         vResult.Success = true;
         foreach (ParametersLib vRecord in refRecord) {
            if (valAction == eAccionSR.Insertar) {
               // The column list and the VALUES names must stay in step with the names Params
               // adds.
               vResult.Success &= LibSettingsDal.Execute("INSERT INTO " + LibSettingsDal.ParametersLibTable()
                  + " (Secuencial, UseAutomaticBackupOfDatabase, DaysBetweenEachBackup, PathForAutomaticBackup, NombreOperador, FechaUltimaModificacion, CompressionMode, BackupType, ChooseCompanyMode, ChooseCompanyOnStartup, ChooseLastUsedCompany, CertifiedCompany, AllowBusinessTransactions, OverwriteRestoreErrorLog)"
                  + " VALUES (@Secuencial, @UseAutomaticBackupOfDatabase, @DaysBetweenEachBackup, @PathForAutomaticBackup, @NombreOperador, @FechaUltimaModificacion, @CompressionMode, @BackupType, @ChooseCompanyMode, @ChooseCompanyOnStartup, @ChooseLastUsedCompany, @CertifiedCompany, @AllowBusinessTransactions, @OverwriteRestoreErrorLog)", Params(vRecord)) > 0;
            } else if (valAction == eAccionSR.Eliminar) {
               // Fails, without an exception, when no row has that Secuencial.
               vResult.Success &= LibSettingsDal.Execute("DELETE FROM " + LibSettingsDal.ParametersLibTable() + " WHERE Secuencial = @Secuencial", Params(vRecord)) > 0;
            } else {
               // Secuencial is the key and is not in the SET list, so an update cannot change it.
               // An update that matches no row makes Success false; nothing is inserted in its
               // place.
               vResult.Success &= LibSettingsDal.Execute("UPDATE " + LibSettingsDal.ParametersLibTable()
                  + " SET UseAutomaticBackupOfDatabase = @UseAutomaticBackupOfDatabase, DaysBetweenEachBackup = @DaysBetweenEachBackup, PathForAutomaticBackup = @PathForAutomaticBackup, NombreOperador = @NombreOperador, FechaUltimaModificacion = @FechaUltimaModificacion, CompressionMode = @CompressionMode, BackupType = @BackupType, ChooseCompanyMode = @ChooseCompanyMode, ChooseCompanyOnStartup = @ChooseCompanyOnStartup, ChooseLastUsedCompany = @ChooseLastUsedCompany, CertifiedCompany = @CertifiedCompany, AllowBusinessTransactions = @AllowBusinessTransactions, OverwriteRestoreErrorLog = @OverwriteRestoreErrorLog"
                  + " WHERE Secuencial = @Secuencial", Params(vRecord)) > 0;
            }
         }
         return vResult;
      }

      /// <summary>
      /// valType is not used: valProcessMessage, such as ParametersLibGET, is run as a procedure
      /// and its rows are mapped by ToList.
      /// </summary>
      public IList<ParametersLib> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
         return ToList(LibSettingsDal.ExecuteProcedure(valProcessMessage, valXmlParamsExpression));
      }

      /// <summary>
      /// Maps each row's columns to the record's fields. Flags and enums are decoded by
      /// LibSettingsDal, and the enum casts have no range check.
      /// </summary>
      private IList<ParametersLib> ToList(XmlDocument valDocument) {
         List<ParametersLib> vResult = new List<ParametersLib>();
         foreach (XmlNode vRow in LibSettingsDal.Rows(valDocument)) {
            ParametersLib vRecord = new ParametersLib();
            vRecord.Secuencial = LibSettingsDal.Int(vRow, "Secuencial");
            vRecord.UseAutomaticBackupOfDatabaseAsBool = LibSettingsDal.Bool(vRow, "UseAutomaticBackupOfDatabase");
            vRecord.DaysBetweenEachBackup = LibSettingsDal.Int(vRow, "DaysBetweenEachBackup");
            vRecord.PathForAutomaticBackup = LibSettingsDal.Text(vRow, "PathForAutomaticBackup");
            vRecord.CompressionModeAsEnum = (eCompressionType)LibSettingsDal.Enum(vRow, "CompressionMode");
            vRecord.BackupTypeAsEnum = (eBackUpType)LibSettingsDal.Enum(vRow, "BackupType");
            vRecord.ChooseCompanyModeAsEnum = (eChooseCompanyMode)LibSettingsDal.Enum(vRow, "ChooseCompanyMode");
            vRecord.ChooseCompanyOnStartupAsBool = LibSettingsDal.Bool(vRow, "ChooseCompanyOnStartup");
            vRecord.ChooseLastUsedCompanyAsBool = LibSettingsDal.Bool(vRow, "ChooseLastUsedCompany");
            vRecord.CertifiedCompany = LibSettingsDal.Text(vRow, "CertifiedCompany");
            vRecord.AllowBusinessTransactionsAsBool = LibSettingsDal.Bool(vRow, "AllowBusinessTransactions");
            vRecord.OverwriteRestoreErrorLogAsEnum = (eOverwriteRestoreErrorLog)LibSettingsDal.Enum(vRow, "OverwriteRestoreErrorLog");
            vRecord.NombreOperador = LibSettingsDal.Text(vRow, "NombreOperador");
            vRecord.FechaUltimaModificacion = LibSettingsDal.Date(vRow, "FechaUltimaModificacion");
            vResult.Add(vRecord);
         }
         return vResult;
      }

      /// <summary>
      /// Every action is allowed for every record.
      /// </summary>
      public bool CanBeChoosen(IList<ParametersLib> valRecord, eAccionSR valAction) {
         return true;
      }

      /// <summary>
      /// valModule and the search parameters are not used: every row of the table is listed.
      /// </summary>
      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return LibSettingsDal.ToDocument(ToList(LibSettingsDal.SelectAll(LibSettingsDal.ParametersLibTable())), ref refXmlDocument);
      }

      /// <summary>
      /// 001's default record (Secuencial 1), unless one exists.
      /// </summary>
      public bool InsertDefaultRecord() {
         // A new 001 navigator is created; it does not share state with the records this component
         // reads.
         TelneVan.CommonModules.LibParametersLibNav vNav = new TelneVan.CommonModules.LibParametersLibNav();
         // Inserts the defaults only when Secuencial 1 is absent, so running this twice does not
         // insert twice.
         if (!vNav.SearchBySecuencial(1, false)) {
            vNav.InsertDefaultRecords();
         }
         // Searches again, so the result is true when record 1 exists afterwards, whether it was
         // inserted now or already there.
         return vNav.SearchBySecuencial(1, false);
      }

      /// <summary>
      /// Loads the stored parameters into the ones the program runs with (001's LibParametersLib).
      /// </summary>
      public bool ChooseCurrent() {
         // Each call makes a new 001 navigator and returns whatever its ChooseCurrent reports.
         return new TelneVan.CommonModules.LibParametersLibNav().ChooseCurrent();
      }

      /// <summary>
      /// The fiscal id of the company the program is certified for (CertifiedCompany of the stored
      /// record); empty when there is none.
      /// </summary>
      public string GetIdFiscal() {
         // Reads the whole table and takes CertifiedCompany from the first row returned. An empty
         // table gives an empty string.
         IList<ParametersLib> vList = ToList(LibSettingsDal.SelectAll(LibSettingsDal.ParametersLibTable()));
         return vList.Count > 0 ? vList[0].CertifiedCompany : string.Empty;
      }

      /// <summary>
      /// Every statement gets the full set, whether or not it uses each name. Secuencial is the key
      /// for UPDATE and DELETE.
      /// </summary>
      private LibGpParams Params(ParametersLib valRecord) {
         LibGpParams vResult = new LibGpParams();
         vResult.AddInInteger("Secuencial", valRecord.Secuencial);
         // Flags are sent as one-character text in the form LibConvert.BoolToSN produces; Bool in
         // ToList reads them back.
         vResult.AddInString("UseAutomaticBackupOfDatabase", LibConvert.BoolToSN(valRecord.UseAutomaticBackupOfDatabaseAsBool), 1);
         vResult.AddInInteger("DaysBetweenEachBackup", valRecord.DaysBetweenEachBackup);
         // The path is declared with length 150.
         vResult.AddInString("PathForAutomaticBackup", valRecord.PathForAutomaticBackup, 150);
         vResult.AddInString("NombreOperador", valRecord.NombreOperador, 10);
         // The date is sent as the text LibSettingsDal.DateParam produces, declared with length 0.
         vResult.AddInString("FechaUltimaModificacion", LibSettingsDal.DateParam(valRecord.FechaUltimaModificacion), 0);
         // Each enum goes through EnumToDbValue as one character; ToList's Enum reads it back.
         vResult.AddInString("CompressionMode", LibConvert.EnumToDbValue((int)valRecord.CompressionModeAsEnum), 1);
         vResult.AddInString("BackupType", LibConvert.EnumToDbValue((int)valRecord.BackupTypeAsEnum), 1);
         vResult.AddInString("ChooseCompanyMode", LibConvert.EnumToDbValue((int)valRecord.ChooseCompanyModeAsEnum), 1);
         vResult.AddInString("ChooseCompanyOnStartup", LibConvert.BoolToSN(valRecord.ChooseCompanyOnStartupAsBool), 1);
         vResult.AddInString("ChooseLastUsedCompany", LibConvert.BoolToSN(valRecord.ChooseLastUsedCompanyAsBool), 1);
         // CertifiedCompany is declared with length 20; this is the value GetIdFiscal returns.
         vResult.AddInString("CertifiedCompany", valRecord.CertifiedCompany, 20);
         vResult.AddInString("AllowBusinessTransactions", LibConvert.BoolToSN(valRecord.AllowBusinessTransactionsAsBool), 1);
         vResult.AddInString("OverwriteRestoreErrorLog", LibConvert.EnumToDbValue((int)valRecord.OverwriteRestoreErrorLogAsEnum), 1);
         return vResult;
      }
   }
}
