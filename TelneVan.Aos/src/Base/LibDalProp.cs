namespace TelneVan.Aos.Base {
   /// <summary>
   /// The names of the result document: GpData holds the rows, each a GpResult element.
   /// </summary>
   public static class LibDalProp {
      public const string GpData = "GpData";
      public const string GpResult = "GpResult";
   }
}
