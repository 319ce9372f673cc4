/*
 * Answers questions about the running Windows version and processor architecture, using
 * Environment.OSVersion, environment variables and a WMI query. Each check is static, reads the
 * environment on every call and shares no state.
 */
using System;
using Microsoft.Win32;
using System.Management;

namespace TelneVan.Base
{
   public class LibOSVersion
   {
      protected LibOSVersion()
      {
      }

      /// <summary>
      /// True for any major version above 5, so 6.0 or 10.0 give true and 5.1 gives false.
      /// </summary>
      public static bool IsOSVistaOrHigher()
      {
         OperatingSystem os = Environment.OSVersion;
         Version vs = os.Version;

         if (vs.Major > 5)
         {
            return true;
         }
         return false;
      }

      public static bool IsOSMeOr98()
      {
         OperatingSystem os = Environment.OSVersion;
         Version vs = os.Version;
         // Delegates to the two exact-version checks, so only versions 4.10 and 4.90 give true.
         if (IsOS98SE() || IsOSME() )
         {
            return true;
         }
         return false;
      }

      public static bool IsOS98SE()
      {
         // Get OSVersion object
         bool bResult = false;
         bResult = ((Environment.OSVersion.Version.Major == 4) && (Environment.OSVersion.Version.Minor == 10));
         return bResult;
      }

      public static bool IsOSME()
      {
         // Get OSVersion object
         bool bResult = false;
         bResult = ((Environment.OSVersion.Version.Major == 4) && (Environment.OSVersion.Version.Minor == 90));
         return bResult;
      }


      /// <summary>
      /// Decided only from the architecture environment variables, not from the WMI address width.
      /// </summary>
      public static bool IsOS64bits()
      {
         bool bResult = false;
         if (ProcessorArchitectureIsx64())
         {
            bResult = true;
         }
         return bResult;
      }

      /// <summary>
      /// Takes AddressWidth from the first Win32_Processor instance. If the query or the conversion
      /// throws, the error is shown and the default of 32 is returned.
      /// </summary>
      private static int GetCpuAddressWidth()
      {
         int result = 32;
         try
         {
            ManagementObjectSearcher query = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Processor");

            foreach (ManagementObject obj in query.Get())
            {
               result = Convert.ToInt32(obj["AddressWidth"].ToString());
               break;
            }
         }
         catch (Exception ex)
         {
            LibError.Show(ex);
         }
         return result;
      }

      private static bool ProcessorArchitectureIsx64()
      {
         bool bResult = false;
         // A 32-bit process on 64-bit Windows sees "x86" in PROCESSOR_ARCHITECTURE and the real
         // architecture in PROCESSOR_ARCHITEW6432. Joining both, as in "x86AMD64", still finds
         // "64". A missing variable adds an empty string.
         string sProcessorArchitecture = System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE") + System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");

         if (sProcessorArchitecture != null && sProcessorArchitecture.Length > 0 && sProcessorArchitecture.Contains("64"))
         {
            bResult = true;
         }
         return bResult;
      }

      /// <summary>
      /// True only for exact versions 5.0 and 4.0. For example, 5.1 falls through to false.
      /// </summary>
      public static bool IsOS200OrNt()
      {
         bool bReturn = false;
         OperatingSystem os = Environment.OSVersion;
         Version vs = os.Version;

         if ((vs.Major == 5))
         {
            if (vs.Minor == 0)
            {
               bReturn = true;
            }
         }
         else if ((vs.Major == 4) && (vs.Minor == 0))
         {
            bReturn = true;
         }
         return bReturn;
      }
   }
}
