/*
 * The enumerations of the online support (PAS en línea) records.
 */
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Ccl.PASOnLine {
   /// <summary>
   /// The members take implicit values 0, 1, ... in declaration order, here and in the other enums
   /// of this file. Inserting a member in the middle therefore shifts the number of every member
   /// after it. The LibEnumDescription text is the display form.
   /// </summary>
   public enum eNotificationType {
      [LibEnumDescription("Globo")]
      Balloon,
      [LibEnumDescription("Centro de notificaciones")]
      TraditionalCenter
   }

   /// <summary>
   /// How often the notifications are fetched from the service.
   /// </summary>
   public enum eNotificacionFrequencySynchronization {
      /// <summary>
      /// Hours is the only member and, unlike the other enums here, it carries no
      /// LibEnumDescription.
      /// </summary>
      Hours
   }

   /// <summary>
   /// NoEjecutado is value 0, the default of any unset eDiagnosticStatus. A new Diagnostic or
   /// DiagnosticAudit therefore reads as not run until its status is assigned.
   /// </summary>
   public enum eDiagnosticStatus {
      [LibEnumDescription("No ejecutado")]
      NoEjecutado,
      [LibEnumDescription("Exitoso")]
      Exitoso,
      [LibEnumDescription("Fallido")]
      Fallido
   }

   public enum eDiagnosticType {
      [LibEnumDescription("Configuración")]
      Configuracion,
      [LibEnumDescription("Acción")]
      Accion
   }

   /// <summary>
   /// Ninguno is value 0, the default of RequestSupportAttachedFile.DataTypeAsEnum. The member
   /// Power_Point uses an underscore, while its description reads "Power Point".
   /// </summary>
   public enum eArchivoAdjuntoDataType {
      [LibEnumDescription("Ninguno")]
      Ninguno,
      [LibEnumDescription("Excel")]
      Excel,
      [LibEnumDescription("Power Point")]
      Power_Point,
      [LibEnumDescription("Word")]
      Word,
      [LibEnumDescription("PDF")]
      PDF,
      [LibEnumDescription("TXT")]
      TXT,
      [LibEnumDescription("Imagen")]
      Imagen,
      [LibEnumDescription("Comprimido")]
      Comprimido
   }
}
