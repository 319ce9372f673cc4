/*
 * Values of the running session: the platform the program runs as (set by the program's start), the mail of the
 * current company and the session parameters text handed to the services.
 */
using System;

namespace TelneVan.Aos.Base {
   public static class LibSessionParameters {
      /// <summary>
      /// The platforms a program runs as. The components name them in the words of several versions: the names of one
      /// platform are one value (X86 is 1). Mono is the single-user local program, which keeps its own backups.
      /// </summary>
      public enum ePlatformArchitecture {
         X86 = 1,
         x86 = X86,
         PlatformArchitecture32Bits = X86,
         CPUArchitecture_32 = X86,
         X64 = 2,
         x64 = X64,
         Bit64 = X64,
         Mono = 3,
         Window = 4,
         Silent = 5,
         WindowsClassic = 6,
         SingleUserLocal = Mono,
         Web = 8
      }

      public static ePlatformArchitecture PlatformArchitecture { get; set; }

      public static string EmailCurrentCompany { get; set; }

      public static string SessionParameters { get; set; }
   }
}
