/*
 * Lists fourteen common project actions, from PaConsultar as 0 through PaExportar as 13.
 */
namespace TelneVan.CommonModules {
   public enum eCommonProjectActions {
      PaConsultar,
      PaInsertar,
      PaModificar,
      PaEliminar,
      PaImprimir,
      PaActivar,
      PaDesactivar,
      PaAbrir,
      PaCerrar,
      PaGenerar,
      PaImportar,
      PaRespaldar,
      PaRestaurar,
      PaExportar
   }
}
