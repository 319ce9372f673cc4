/*
 * Common menus: MenuG, MenuUsuario and MenuRespaldo, numbered 0 to 2.
 */
namespace TelneVan.GMenu {
   public enum eMenuLibCommon {
      MenuG,
      MenuUsuario,
      MenuRespaldo
   }
}
