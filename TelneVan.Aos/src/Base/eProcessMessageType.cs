namespace TelneVan.Aos.Base {
   /// <summary>
   /// How a business component reads its data: SpName runs the named stored procedure.
   /// </summary>
   public enum eProcessMessageType {
      SpName,
      SpNameOnly,
      SpNameSObject,
      SpecificationOnly,
      QueryOptions,
      QuerySpecific,
      Restricted
   }
}
