/*
 * The backups of the Aos screens through 001's LibBackUp: the tables go into zip files (the only
 * compression 001's backup writes).
 */
using System;
using TelneVan.Aos.Ccl.Settings;

namespace TelneVan.Aos.Brl.Backup {
   public static class LibBackUpCompression {
      public static int ExecuteBackUp(this LibBackUp valBackUp, eCompressionType valCompressionType, string valMetadata) {
         CheckCompression(valCompressionType);
         return valBackUp.ExecuteZipBackUp(valMetadata);
      }

      public static int ExecuteBackupIndividual(this LibBackUp valBackUp, eCompressionType valCompressionType, string valMetadata) {
         CheckCompression(valCompressionType);
         return valBackUp.ExecuteZipBackupIndividual(valMetadata);
      }

      private static void CheckCompression(eCompressionType valCompressionType) {
         if (valCompressionType != eCompressionType.Zip) {
            throw new NotSupportedException("Los respaldos se escriben solo como archivos .zip.");
         }
      }
   }
}
