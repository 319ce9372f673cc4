/*
 * The program's own exceptions: errors the program expects and reports to the user in a friendly
 * way (controlled), as opposed to faults. ExceptionManagementType says how each is shown.
 */
using System;

namespace TelneVan.Aos.Catching {
   public enum eExceptionManagementType {
      Controlled,
      ControlledClist,
      ControlledValidation,
      Alert,
      ControlledError
   }

   public class CyretraException : Exception {
      public CyretraException(string initMessage)
         : this(initMessage, eExceptionManagementType.Controlled) {
      }

      public CyretraException(string initMessage, Exception initInnerException)
         : base(initMessage, initInnerException) {
         ExceptionManagementType = eExceptionManagementType.Controlled;
      }

      protected CyretraException(string initMessage, eExceptionManagementType initType)
         : base(initMessage) {
         ExceptionManagementType = initType;
      }

      public eExceptionManagementType ExceptionManagementType { get; protected set; }
   }

   public class CyretraAlertException : CyretraException {
      public CyretraAlertException(string initMessage)
         : base(initMessage, eExceptionManagementType.Alert) {
      }
   }

   public class CyretraValidationException : CyretraException {
      public CyretraValidationException(string initMessage)
         : base(initMessage, eExceptionManagementType.ControlledValidation) {
      }
   }

   /// <summary>
   /// The record was changed by another user since it was read.
   /// </summary>
   public class CyretraConcurrencyException : CyretraException {
      public CyretraConcurrencyException(string initMessage)
         : base(initMessage, eExceptionManagementType.Controlled) {
      }
   }

   public class DiskFullException : CyretraException {
      public DiskFullException(string initMessage)
         : base(initMessage, eExceptionManagementType.ControlledError) {
      }
   }

   /// <summary>
   /// A code path the programmer has not written yet.
   /// </summary>
   public class ProgrammerMissingCodeException : ProgrammerException {
      public ProgrammerMissingCodeException(string initMessage)
         : base(initMessage) {
      }
   }

   /// <summary>
   /// The licence could not be validated; Reason says why.
   /// </summary>
   public class CyretraLicenseException : CyretraException {
      public enum eReason {
         CyretraLicenseNotFound,
         CyretraLicenseCheckSumIsInvalid,
         CyretraLicenseFileStored,
         CyretraLicenseInvalidDelimitators,
         CyretraLicenseInvalidPortion,
         CyretraLicenseIsInvalid,
         CyretraLicenseIsNoLongerValid,
         CyretraLicenseCollideExecutable
      }

      public CyretraLicenseException(string initMessage, eReason initReason)
         : base(initMessage, eExceptionManagementType.ControlledError) {
         Reason = initReason;
      }

      public eReason Reason { get; private set; }
   }
}
