/*
 * A diagnostic ("Dr. PAS") of the online support: what it checks (configuration, action,
 * condition), its last run and state, and the audit of its runs.
 */
using System;
using System.Collections.ObjectModel;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Ccl.PASOnLine {
   public class Diagnostic {
      /// <summary>
      /// The constructor starts DetailDiagnosticAudit as an empty collection, so audit rows can be
      /// added to a new Diagnostic without creating the list first.
      /// </summary>
      public Diagnostic() {
         DetailDiagnosticAudit = new ObservableCollection<DiagnosticAudit>();
      }

      public string ID { get; set; }
      public string Code { get; set; }
      public string Description { get; set; }
      public eDiagnosticType TypeDiagnosticAsEnum { get; set; }
      public eDiagnosticStatus ExecutionStatusAsEnum { get; set; }
      /// <summary>
      /// This is read-only text derived from ExecutionStatusAsEnum on each get through
      /// GetDescription. It has no setter and changes only when the enum value does.
      /// </summary>
      public string ExecutionStatusStr { get { return ExecutionStatusAsEnum.GetDescription(); } }
      /// <summary>
      /// DateAndTimeLastRun is a non-nullable DateTime, so a diagnostic that has never run holds
      /// DateTime.MinValue unless it is set.
      /// </summary>
      public DateTime DateAndTimeLastRun { get; set; }
      public string Configuration { get; set; }
      public string ActionToExecute { get; set; }
      public string Condition { get; set; }
      public string AnyDefinition { get; set; }
      public string NombreOperador { get; set; }
      public DateTime FechaUltimaModificacion { get; set; }
      public ObservableCollection<DiagnosticAudit> DetailDiagnosticAudit { get; set; }
   }

   public class DiagnosticAudit {
      public string IDDiagnostic { get; set; }
      public int Consecutivo { get; set; }
      public DateTime DateAndTimeOfExecution { get; set; }
      public eDiagnosticStatus InitialStateAsEnum { get; set; }
      /// <summary>
      /// This follows the same pattern as ExecutionStatusStr: display text computed on each read
      /// from InitialStateAsEnum. FinalStateStr below does the same for FinalStateAsEnum.
      /// </summary>
      public string InitialStateStr { get { return InitialStateAsEnum.GetDescription(); } }
      public eDiagnosticStatus FinalStateAsEnum { get; set; }
      public string FinalStateStr { get { return FinalStateAsEnum.GetDescription(); } }
      public string UserNameGUser { get; set; }
      public string FirstAndLastNameGUser { get; set; }
   }
}
