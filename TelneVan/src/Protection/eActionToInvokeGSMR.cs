/*
 * Internal actions SaveRk, DelRk and ReadFile, numbered 0 to 2.
 */
namespace TelneVan.Protection {
   internal enum eActionToInvokeGSMR {
      SaveRk,
      DelRk,
      ReadFile
   }
}
