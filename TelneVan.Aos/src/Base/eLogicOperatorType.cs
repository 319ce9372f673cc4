namespace TelneVan.Aos.Base {
   /// <summary>
   /// How a search condition joins the conditions before it. And binds it to them; None leaves
   /// it unbound, so it is an alternative to them (joined with OR).
   /// </summary>
   public enum eLogicOperatorType {
      None,
      And
   }
}
