/*
 * Maps application-type enum values to the labels "Aplicación COM" or "Aplicación .NET" through
 * overrides of the LibEnum members.
 */
using TelneVan.Base;

namespace TelneVan.Utilities {

  public class LibEApplicationType : LibEnum {

    public override string Name() {
      return "Tipo de Aplicación";
    }

    public override string ToString(int enumValue) {
      var eAppType = (eApplicationType)(enumValue);
      switch (eAppType) {
        case eApplicationType.AppCom: {
          return "Aplicación COM";
        }
        case eApplicationType.AppNet: {
          return "Aplicación .NET";
        }
        // Any other value returns an empty string.
        default: {
          return "";
        }
      }
    }

    public override int LastEnum() {
      return 1;
    }

    /// <summary>
    /// Builds a new instance on each call and forwards the enum as int to the instance overload.
    /// </summary>
    static public string ToString(eApplicationType ApplicationType) {
      return new LibEApplicationType().ToString((int)ApplicationType);
    }
  } //class
}
