/*
 * What the settings screens ask of the notification and parameters business components beyond
 * reading and storing records.
 */
using TelneVan.Aos.Ccl.Settings;

namespace TelneVan.Aos.Brl.Settings {
   public interface INotificationSttPdn {
      NotificationStt GetByUserNameGUser(string valUserName);
   }

   public interface IParametersLibPdn {
      bool InsertDefaultRecord();
      bool ChooseCurrent();
      string GetIdFiscal();
   }
}
