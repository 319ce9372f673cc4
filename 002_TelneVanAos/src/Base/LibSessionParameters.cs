/*
 * Values of the running session: the platform the process runs on, the mail of the current
 * company and the session parameters text handed to the services.
 */
using System;

namespace TelneVan.Aos.Base {
   public static class LibSessionParameters {
      public enum ePlatformArchitecture {
         X86,
         X64,
         Mono
      }

      public static ePlatformArchitecture PlatformArchitecture {
         get { return Environment.Is64BitProcess ? ePlatformArchitecture.X64 : ePlatformArchitecture.X86; }
      }

      public static string EmailCurrentCompany { get; set; }

      public static string SessionParameters { get; set; }
   }
}
