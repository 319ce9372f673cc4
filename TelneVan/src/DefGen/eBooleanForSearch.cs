/*
 * Boolean search filter: OnlyTrue, OnlyFalse, or All as 2.
 */
namespace TelneVan.DefGen {
   /// <summary>
   /// PARAMETIZABLE
   /// </summary>
   public enum eBooleanForSearch {
      OnlyTrue,
      OnlyFalse,
      All
   }
}
