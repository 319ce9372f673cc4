/*
 * A user of the program (table GUser, the one 001's LibGUserNavigator keeps) with its security
 * rows. Status and IsSuperviser hold the stored values; the As* properties read and write them as
 * enum and bool.
 */
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Ccl.Usal {
   public class GUser {
      public GUser() {
         DetailGUserSecurity = new GBindingList<GUserSecurity>();
         Clear();
      }

      public string UserName { get; set; }
      public string FirstAndLastName { get; set; }
      public string UserPassword { get; set; }
      public string Cargo { get; set; }
      public string EMail { get; set; }
      public string Status { get; set; }
      public string IsSuperviser { get; set; }
      public string NameLastUsedCompany { get; set; }
      public string LastUsedMFCList { get; set; }
      public long fldTimeStamp { get; set; }
      public GBindingList<GUserSecurity> DetailGUserSecurity { get; set; }

      public eStatusUsuario StatusAsEnum {
         get { return (eStatusUsuario)LibConvert.DbValueToEnum(Status); }
         set { Status = LibConvert.EnumToDbValue((int)value); }
      }

      public string StatusAsString {
         get { return StatusAsEnum.GetDescription(); }
      }

      public bool IsSuperviserAsBool {
         get { return LibConvert.SNToBool(IsSuperviser); }
         set { IsSuperviser = LibConvert.BoolToSN(value); }
      }

      public void Clear() {
         UserName = string.Empty;
         FirstAndLastName = string.Empty;
         UserPassword = string.Empty;
         Cargo = string.Empty;
         EMail = string.Empty;
         StatusAsEnum = eStatusUsuario.Activo;
         IsSuperviserAsBool = false;
         NameLastUsedCompany = string.Empty;
         LastUsedMFCList = string.Empty;
         fldTimeStamp = 0;
      }
   }
}
