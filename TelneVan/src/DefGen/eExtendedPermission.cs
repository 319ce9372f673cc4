namespace TelneVan.DefGen {
   // Permisos extendidos que puede conceder la licencia.
   public enum eExtendedPermission {
      eCanBuildCNECuenta
   }
}
