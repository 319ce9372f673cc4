/*
 * Declares database restructuring steps: creating tables, wiring a progress label and bar,
 * upgrading from a stored version, and dropping or recreating views and stored procedures.
 */
using System.Windows.Forms;

namespace TelneVan.DB {
   public interface ILibRestructureDb {
      void CreateTables(Form refOwner);
      void InitProgressObjects(Label refLblProcess, ProgressBar refPgbProcess);
      void UpgradeToCurrentVersion(string valDatabaseCurrentVersionInDB);
      void DropAllViewsAndSps();
      void CreateAllViewsAndSps();
      string GetMinVersionAppAllowedForReestructure();
   }
}
