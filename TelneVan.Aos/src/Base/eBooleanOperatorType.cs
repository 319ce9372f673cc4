namespace TelneVan.Aos.Base {
   /// <summary>
   /// The comparison of a search condition. The description is the operator as the user writes it
   /// (and as SQL takes it); longer operators come first, so that one containing another is found
   /// first.
   /// </summary>
   public enum eBooleanOperatorType {
      [LibEnumDescription(">=")]
      GreaterOrEqualThan,
      [LibEnumDescription("<")]
      LessThan,
      [LibEnumDescription("=")]
      EqualThan,
      [LibEnumDescription("LIKE")]
      Like
   }
}
