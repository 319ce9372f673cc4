/*
 * The status of a user. The numbers are those 001 keeps in the Status column of the GUser table
 * ('0' active, '1' inactive: LibConvert.EnumToDbValue), so both layers read the same records.
 */
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Ccl.Usal {
   public enum eStatusUsuario {
      [LibEnumDescription("Activo")]
      Activo = 0,
      [LibEnumDescription("Inactivo")]
      Inactivo = 1,
      [LibEnumDescription("Baja")]
      Baja = 2,
      [LibEnumDescription("No Suspendido")]
      NoSuspendido = 3
   }
}
