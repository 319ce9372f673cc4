/*
 * The program's application settings (appSettings of the current configuration, external in cloud
 * mode): ULS is the user's logic unit (data folder), empty when not set.
 */
using System.Configuration;

namespace TelneVan.Aos.Cnf {
   public static class LibAppSettings {
      public static string ULS {
         get { return ReadAppSettingsKey("ULS"); }
      }

      /// <summary>
      /// The date format of the main database's server.
      /// </summary>
      public static string FormatoDeFechaEnElServidor {
         get { return ReadAppSettingsKey("FORMATODEFECHAENELSERVIDOR"); }
      }

      /// <summary>
      /// The date format of the server of another connection (its key without "Datos"); the main
      /// one for an empty suffix.
      /// </summary>
      public static string FFS(string valConnectionSuffix) {
         if (LibString.IsNullOrEmpty(valConnectionSuffix, true)) {
            return FormatoDeFechaEnElServidor;
         }
         return ReadAppSettingsKey("FFS" + valConnectionSuffix);
      }

      /// <summary>
      /// The value of the key; empty when the key is not set.
      /// </summary>
      public static string ReadAppSettingsKey(string valKey) {
         KeyValueConfigurationElement vSetting = LibAppConfig.CurrentConfiguration().AppSettings.Settings[valKey];
         return vSetting == null ? string.Empty : vSetting.Value;
      }
   }
}
