/*
 * Maps authentication-mode enum values to the display labels "SQL" or "WINDOWS" through overrides
 * of the LibEnum members.
 */
using TelneVan.Base;

namespace TelneVan.DB {
  public class LibEAuthenticationMode : LibEnum {

    public override string Name() {
      return "Tipo de Autenticación";
    }

    public override int LastEnum() {
      return 1;
    }

    public override string ToString(int valValue) {
      var eAuthType = (eAuthenticationMode)(valValue);
      switch (eAuthType) {
        case eAuthenticationMode.SqlServerAuthentication: {
          return "SQL";
        }
        case eAuthenticationMode.WinAuthenticacion: {
          return "WINDOWS";
        }
        // Unlisted values, such as 5, give an empty string, not an error.
        default: {
          return "";
        }
      }
    }

    /// <summary>
    /// Creates a new instance per call and casts the enum to int so the instance overload does the
    /// mapping.
    /// </summary>
    static public string ToString(eAuthenticationMode AuthenticationMode) {
      return new LibEAuthenticationMode().ToString((int)AuthenticationMode);
    }
  } //class
}
