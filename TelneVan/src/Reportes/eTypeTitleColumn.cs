/*
 * Column title placement: NingunTTC, TTC_ComienzoDePagina, TTC_Programador, TTC_Ambos, numbered 0
 * to 3.
 */
namespace TelneVan.Reportes {
   public enum eTypeTitleColumn {
      NingunTTC,
      TTC_ComienzoDePagina,
      TTC_Programador,
      TTC_Ambos
   }
}
