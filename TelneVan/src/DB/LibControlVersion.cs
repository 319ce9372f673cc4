/*
 * Upgrades the library's database tables step by step, and can also create them all, reporting
 * progress on a label and bar supplied by the caller. InitProgressObjects must run before
 * UpgradeToCurrentVersion, because each step that applies writes to that label and bar.
 * UpgradeToCurrentVersion stores the version found in the database, then runs the version steps in
 * ascending order. Each step asks HasToUpgradeToVersion, which compares the stored version with
 * its target through LibString.S1IsLessThanS2 and, when the step applies, shows its version and
 * advances the bar.
 */
using System.Windows.Forms;
using TelneVan.DefGen;
using TelneVan.Base;
using static LibDb;
using TelneVan.CommonModules;
using TelneVan.Reportes;
using TelneVan.DataTransfering;

namespace TelneVan.DB
{
   /// <summary>
   /// Esta clase es uan clase temporal para garantizar que antes de
   /// sacar la versión oficial de una versión de la DB, achicar el salto para pasar a la versión.
   /// </summary>
	public class LibControlVersion : ILibRestructureDb
   {
      /// <summary>
      /// Version read from the database, set once per upgrade run and compared against every step's
      /// target.
      /// </summary>
      string mLibCurrentVersionInDB;
      private string LibCurrentVersionInDB
      {
         get
         {
            return mLibCurrentVersionInDB;
         }
      }

      Label mReestLblProc;
      ProgressBar mReestPgbProc;

      /// <summary>
      /// Builder de la clase LibControlVersion
      /// </summary>
      public LibControlVersion()
      {
      }

      void ILibRestructureDb.InitProgressObjects(Label refLblProcess, ProgressBar refPgbProcess)
      {
         mReestLblProc = refLblProcess;
         mReestPgbProc = refPgbProcess;
      }

      void ILibRestructureDb.UpgradeToCurrentVersion(string valDatabaseCurrentVersionInDB)
      {
         mLibCurrentVersionInDB = valDatabaseCurrentVersionInDB;
         // Widens the caller's progress range by 4 before the steps below add their units.
         mReestPgbProc.Maximum = mReestPgbProc.Maximum + 4;
         // Each step decides for itself from the stored version, so all of them are called on
         // every run.
         UpgradeTo0603();
         UpgradeTo0604();
         UpgradeTo0605();
         UpgradeTo0801();
         UpgradeToTempNonOfficialVersion();
      }

      // The library's only stored procedure reads the users table (GUserGET).
      void ILibRestructureDb.DropAllViewsAndSps()
      {
         new LibGUserNavigator().DropViewsAndSps();
      }

      void ILibRestructureDb.CreateAllViewsAndSps()
      {
         new LibGUserNavigator().CreateViewsAndSps();
      }

      // The steps above take the library tables from any earlier version.
      string ILibRestructureDb.GetMinVersionAppAllowedForReestructure()
      {
         return "0.0";
      }

		void ILibRestructureDb.CreateTables(Form refOwner)
      {
         new LibGUserNavigator().CreateTable(false);
         new LibPrinterModelNav().CreateTable(false);
         new LibGraphPrnGeneralMarginNav().CreateTable(false);
         new LibGraphPrnSettingsNav().CreateTable(false);
			new LibGraphPrnReportMarginNav().CreateTableIfNotExist(false);
         new LibImportLotNav().CreateTable(false);
         new LibInstalledVersionNav().CreateTable(false);
         new LibParametersLibNav().CreateTable(false);
         new LibVersionNav().CreateTable(false);
         new LibVersionLibNav().CreateTable(false);
         // Shown only after every table call returns; an exception in any of them skips it.
         LibMsg.Programmer("Las tablas de Librería han sido creadas");
      }

      #region Métodos de soporte
      void SetCurrentProcess(string valNewProcess, bool valIncreaseProgressInOneUnit)
      {
         mReestLblProc.Text = valNewProcess;
         // Refresh repaints the label at once, so the step's text shows while the upgrade keeps
         // the UI thread busy.
         mReestLblProc.Refresh();
         if (valIncreaseProgressInOneUnit)
         {
            LibBaseApi.AddProgress(mReestPgbProc);
         }
      }

      bool HasToUpgradeToVersion(string valVersion, bool valSetTextUpgradeToProcessLabel)
      {
         bool hasToUpgrade = false;
         // The label and bar change only when the step applies, so skipped versions add no
         // progress.
         if (LibString.S1IsLessThanS2(LibCurrentVersionInDB, valVersion))
         {
            hasToUpgrade = true;
            if (valSetTextUpgradeToProcessLabel)
            {
               SetCurrentProcess("Actualizando librería a la Versión " + valVersion, true);
            }
         }
         return hasToUpgrade;
      }
      #endregion
      void UpgradeToTempNonOfficialVersion()
      {
      }

      void UpgradeTo0603()
      {
         if (HasToUpgradeToVersion("0603", true))
         {
            // Adds the boolean column CanPrintInTextMode to the printer model table, then reloads
            // the printer model records with the Instalar action.
            Db.AddColumnBoolean(new LibPrinterModelNav().GetTableName(), "CanPrintInTextMode", "CanPrintIn NOT NULL", true);
            new LibPrinterModelNav().ReadRstFileAndStoreRecordsInTable(eAccionSR.Instalar, true, false, "");

         }
      }

      void UpgradeTo0604()
      {
         if (HasToUpgradeToVersion("0604", true))
         {
            // Adds the 150-character string column LastUsedMFCList to the user table, then creates
            // the import lot and report margin tables.
            Db.AddColumnString(new LibGUserNavigator().GetTableName(), "LastUsedMFCList", 150, "", "");
            new LibImportLotNav().CreateTableIfNotExist(false);
            new LibGraphPrnReportMarginNav().CreateTableIfNotExist(false);
         }
      }

      void UpgradeTo0605()
      {
         if (HasToUpgradeToVersion("0605", true))
         {
           new LibGraphPrnReportMarginNav().CreateTableIfNotExist(false);
         }
      }

      void UpgradeTo0801()
      {
         if (HasToUpgradeToVersion("0801", true))
         {
            new LibPrinterModelNav().AddMissing(false, false);
         }
      }
   }
}
