/*
 * Indexes command-line arguments in order; ImLast is the final member, numbered 6.
 */
namespace TelneVan.CustomReport {
   /// <summary>
   /// PARAMETIZABLE
   /// </summary>
   public enum eCmdLineArgs {
      ProjectType,
      ProductInitials,
      ProductVersion,
      UserName,
      GlobalValues,
      ProductDbVersion,
      ImLast
   }
}
