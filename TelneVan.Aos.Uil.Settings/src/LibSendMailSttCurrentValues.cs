/*
 * The mail values of the running session that the mail settings screen falls back on.
 */
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Uil.Settings {
   public static class LibSendMailSttCurrentValues {
      /// <summary>
      /// The mail of the company the session works on.
      /// </summary>
      public static string MailCurrentCompany {
         get { return LibSessionParameters.EmailCurrentCompany; }
      }
   }
}
