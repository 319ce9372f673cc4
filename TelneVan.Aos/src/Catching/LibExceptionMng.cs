/*
 * Sorts exceptions into controlled errors (as 001's LibError: a concurrency error, shown with a
 * friendly message) and the rest, and keeps the error log of the program.
 */
using System;
using System.IO;

namespace TelneVan.Aos.Catching {
   public static class LibExceptionMng {
      public const string LogFileName = "ErrorLog.txt";

      /// <summary>
      /// The last SQL sentence the data layer ran, shown with a fault.
      /// </summary>
      public static string LastSql { get; set; }

      public static bool IsControlledError(Exception valException) {
         return valException is System.Data.DBConcurrencyException;
      }

      /// <summary>
      /// The message to show for a controlled error, and the title of its window.
      /// </summary>
      public static string FriendlyMessage(Exception valException, out string outWindowTitle) {
         outWindowTitle = "Información";
         CyretraException vCyretraException = valException as CyretraException;
         if (vCyretraException != null) {
            switch (vCyretraException.ExceptionManagementType) {
               case eExceptionManagementType.Alert:
               case eExceptionManagementType.ControlledError:
                  outWindowTitle = "Alerta";
                  break;
               case eExceptionManagementType.ControlledValidation:
                  outWindowTitle = "Validación";
                  break;
            }
         }
         return valException.Message;
      }

      /// <summary>
      /// Adds the error, with the date, program and version, to the error log in the user's data
      /// folder of the program.
      /// </summary>
      public static void AddErrorInEventLog(string valProgramName, string valProgramVersion, string valMessage) {
         string vDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), valProgramName ?? string.Empty);
         Directory.CreateDirectory(vDir);
         File.AppendAllText(Path.Combine(vDir, LogFileName),
            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + valProgramName + " " + valProgramVersion + ": " + valMessage + Environment.NewLine);
      }
   }
}
