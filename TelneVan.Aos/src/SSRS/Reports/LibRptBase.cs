/*
 * Holds the printing device, export format and application memory info shared by report classes,
 * and leaves report execution, device output and parameter building to subclasses. Progress and
 * cancellation flow through an optional LibProgressManager. Subclasses call WorkerCancellPending
 * to stop early and WorkerReportProgress to publish progress, and both treat a missing Worker as
 * no cancellation and no reporting. Worker is assigned after construction, so it may be null for a
 * whole run.
 */
using System.Collections.Generic;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;

namespace TelneVan.Aos.SSRS.Reports {
   public abstract class LibRptBase : ILibRpt {

      #region Property
      public LibProgressManager Worker { get; set; }

      public ePrintingDevice PrintingDevice { get; set; }
      public eExportFileFormat ExportFileFormat { get; set; }
      public bool UseLocalRdl { get; set; }
      public LibXmlMemInfo AppMemoryInfo { get; set; }

      #endregion //Property

      #region Constructor

      /// <summary>
      /// Crea un <c> LibRptBase</c>.
      /// </summary>
      /// <param name="initPrintingDevice">Controlador de impresora.</param>
      /// <param name="initExportFileFormat">Formato de exportación.</param>
      public LibRptBase(ePrintingDevice initPrintingDevice, eExportFileFormat initExportFileFormat)
         : this(initPrintingDevice, initExportFileFormat, null) {
      }

      /// <summary>
      /// Crea un <c> LibRptBase</c>.
      /// </summary>
      /// <param name="initPrintingDevice">Controlador de impresora.</param>
      /// <param name="initExportFileFormat">Formato de exportación.</param>
      /// <param name="initAppMemInfo">Información de memoria de la aplicación.</param>
      public LibRptBase(ePrintingDevice initPrintingDevice, eExportFileFormat initExportFileFormat, LibXmlMemInfo initAppMemInfo) {
         // The two-argument constructor reaches here with a null AppMemoryInfo.
         PrintingDevice = initPrintingDevice;
         ExportFileFormat = initExportFileFormat;
         AppMemoryInfo = initAppMemInfo;
      }
      #endregion //Constructor

      #region Public

      /// <summary>
      /// Metodo que ejecuta el reporte con parámetros para utilizar en Buscador.
      /// </summary>
      abstract public void RunReport();
      #endregion //Public

      #region ILibRpt Members

      abstract public void SendReportToDevice();

      /// <summary>
      /// Empty by default, so the flags have no effect unless a subclass overrides this overload.
      /// </summary>
      public virtual void SendReportToDevice(bool valStartDefaultAppForFile, bool valAskIfOpenFile) {
         /* Nothing to do */
      }

      #endregion //ILibRpt Members

      #region Protected

      /// <summary>
      /// Informa si el worker se está cancelado la ejecución.
      /// </summary>
      protected bool WorkerCancellPending() {
         // Without a Worker nothing can request cancellation, so the report keeps running.
         if (this.Worker == null) {
            return false;
         }
         return this.Worker.CancellationPending;
      }

      /// <summary>
      /// Informa sobre el reporte de progreso.
      /// </summary>
      /// <param name="valProgress">Valor de progreso.</param>
      /// <param name="valMessage">Mensaje de progreso.</param>
      protected void WorkerReportProgress(double valProgress, string valMessage) {
         // Cancellation is checked first, so no progress is published after a cancel request; the
         // null check is still needed because WorkerCancellPending returns false when Worker is
         // absent.
         if (!this.WorkerCancellPending() && this.Worker != null) {
            this.Worker.ReportProgress(valProgress, valMessage, true);
         }
      }
      #endregion //Protected

      #region abstract Methode
      /// <summary>
      /// Obtiene los parámetros para la definición del reporte.
      /// </summary>
      /// <returns>Diccionario con los parámetros del reporte.</returns>
      public abstract Dictionary<string, string> GetConfigReportParameters();
      #endregion //abstract Methode
   }
}
