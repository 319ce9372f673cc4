namespace TelneVan.Aos.Base {
   /// <summary>
   /// The direction of a list's order (the text after the order member in SQLOrderBy).
   /// </summary>
   public enum enumOrderByDirection {
      DESC
   }
}
