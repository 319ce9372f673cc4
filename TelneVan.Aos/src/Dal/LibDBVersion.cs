/*
 * The version of the SQL Server of the current connection (major version: 9 = 2005, 10 = 2008,
 * 12 = 2014) and the compatibility level of its database.
 */
using System;
using TelneVan.Aos.Base.Dal;

namespace TelneVan.Aos.Dal {
   public static class LibDBVersion {
      /// <summary>
      /// ProductVersion looks like "12.0.2000.8", and the text before the first dot gives 12.
      /// </summary>
      public static int ServerMajorVersion() {
         object vVersion = LibDbCommand.ExecuteScalar("SELECT SERVERPROPERTY('ProductVersion')", null, string.Empty, 0);
         string vText = vVersion == null ? string.Empty : vVersion.ToString();
         int vMajor;
         // A null result becomes empty text and fails to parse, so 0 is returned. Then every
         // OrHigher check below is false.
         return int.TryParse(vText.Split('.')[0], out vMajor) ? vMajor : 0;
      }

      public static int DBCompatibilityLevel() {
         object vLevel = LibDbCommand.ExecuteScalar("SELECT compatibility_level FROM sys.databases WHERE name = DB_NAME()", null, string.Empty, 0);
         // A null result, as when no row matches DB_NAME(), gives 0.
         return vLevel == null ? 0 : LibConvert.ToInt(vLevel);
      }

      public static bool SqlServerVersionIs2005OrHigher() {
         // Each check runs the query again; nothing is cached between calls.
         return ServerMajorVersion() >= 9;
      }

      public static bool SqlServerVersionIs2008OrHigher() {
         return ServerMajorVersion() >= 10;
      }

      public static bool SqlServerVersionIs2014OrHigher() {
         return ServerMajorVersion() >= 12;
      }

      /// <summary>
      /// The name of the server's version, as the upgrade messages show it.
      /// </summary>
      public static string SqlServerVersionResumendPrompt() {
         int vMajor = ServerMajorVersion();
         switch (vMajor) {
            case 8: return "Microsoft® SQL Server 2000";
            case 9: return "Microsoft® SQL Server 2005";
            case 10: return "Microsoft® SQL Server 2008";
            case 11: return "Microsoft® SQL Server 2012";
            case 12: return "Microsoft® SQL Server 2014";
            case 13: return "Microsoft® SQL Server 2016";
            case 14: return "Microsoft® SQL Server 2017";
            case 15: return "Microsoft® SQL Server 2019";
            case 16: return "Microsoft® SQL Server 2022";
            // Majors 8 to 16 have names. Any other, such as 17, shows its number, and an unread
            // version shows "(versión 0)".
            default: return "Microsoft® SQL Server (versión " + vMajor + ")";
         }
      }
   }
}
