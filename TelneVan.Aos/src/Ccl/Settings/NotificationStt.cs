/*
 * A user's notification settings (one row per user).
 */
using System;
using TelneVan.Aos.Ccl.PASOnLine;

namespace TelneVan.Aos.Ccl.Settings {
   public class NotificationStt {
      public int Consecutivo { get; set; }
      public string UserNameGUser { get; set; }
      public bool IsAcceptedExperienceProgramAsBool { get; set; }
      public bool IsEnableEmergingNotificationsAsBool { get; set; }
      public eNotificacionFrequencySynchronization SynchronizationFrequencyAsEnum { get; set; }
      public string NombreOperador { get; set; }
      public DateTime FechaUltimaModificacion { get; set; }

      /// <summary>
      /// Only the strings and the date are set here. Consecutivo stays 0, both flags stay false and
      /// the frequency takes its enum's zero value.
      /// </summary>
      public NotificationStt() {
         UserNameGUser = string.Empty;
         NombreOperador = string.Empty;
         FechaUltimaModificacion = LibDate.Today();
      }
   }
}
