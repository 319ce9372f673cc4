/*
 * Maps server-type enum values to the display labels "SQL Server" or "MSDE" through overrides of
 * the LibEnum members.
 */
using TelneVan.Base;

namespace TelneVan.DB {

  public class LibEServerType : LibEnum {

    public override string Name() {
      return "Tipo de Servidor";
    }

    public override int LastEnum() {
      return 1;
    }

    public override string ToString(int valValue) {
      var eServerType = (eSqlServerType)(valValue);
      switch (eServerType) {
        case eSqlServerType.SqlServerTyp: {
          return "SQL Server";
        }
        case eSqlServerType.MsdeTyp: {
          return "MSDE";
        }
        // Values outside both cases return an empty string.
        default: {
          return "";
        }
      }
    }

    /// <summary>
    /// Creates a new instance per call and passes the enum as int to the instance overload.
    /// </summary>
    static public string ToString(eSqlServerType SqlServerType) {
      return new LibEServerType().ToString((int)SqlServerType);
    }
	}//class
}
