/*
 * Texts that change with the country the program runs for.
 */
namespace TelneVan.Aos.DefGen {
   public static class clsLocalizacion {
      /// <summary>
      /// The name of the fiscal id: RUC in Ecuador, RIF elsewhere.
      /// </summary>
      public static string PromptIDFiscal {
         get { return TelneVan.DefGen.LibDefGen.ProgramInfo != null && TelneVan.DefGen.LibDefGen.ProgramInfo.IsCountryEcuador() ? "RUC" : "RIF"; }
      }
   }
}
