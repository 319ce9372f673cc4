/*
 * Internal actions ManageLicense, CheckLicense and ValidateShell, numbered 0 to 2.
 */
namespace TelneVan.Protection {
   internal enum eActionToInvokeGSPDS {
      ManageLicense,
      CheckLicense,
      ValidateShell
   }
}
