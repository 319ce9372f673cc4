/*
 * The margins of the graphic reports on one machine (table GraphPrnGeneralMargin), with
 * the limits of 001's report margins (LibARMargins).
 */
using System;

namespace TelneVan.Aos.Ccl.PrnStt {
   public class GraphPrnGeneralMargin {
      /// <summary>
      /// Each limit is read from LibARMargins and cast to decimal on every access, so it follows
      /// that class. Nothing in this class clamps the instance margins to these limits.
      /// </summary>
      public static decimal MaxTopMargin { get { return (decimal)LibARMargins.MaxTopMargin; } }
      public static decimal MinTopMargin { get { return (decimal)LibARMargins.MinTopMargin; } }
      public static decimal MaxLeftMargin { get { return (decimal)LibARMargins.MaxLeftMargin; } }
      public static decimal MinLeftMargin { get { return (decimal)LibARMargins.MinLeftMargin; } }
      public static decimal MaxRightMargin { get { return (decimal)LibARMargins.MaxRightMargin; } }
      public static decimal MinRightMargin { get { return (decimal)LibARMargins.MinRightMargin; } }
      public static decimal MaxBottomMargin { get { return (decimal)LibARMargins.MaxBottomMargin; } }
      public static decimal MinBottomMargin { get { return (decimal)LibARMargins.MinBottomMargin; } }

      /// <summary>
      /// Calling Clear here gives a new record empty strings instead of nulls, zero margins and a
      /// current modification date.
      /// </summary>
      public GraphPrnGeneralMargin() {
         Clear();
      }

      public string MachineName { get; set; }
      public decimal LeftMargin { get; set; }
      public decimal TopMargin { get; set; }
      public decimal RightMargin { get; set; }
      public decimal BottomMargin { get; set; }
      public string NombreOperador { get; set; }
      public DateTime FechaUltimaModificacion { get; set; }

      /// <summary>
      /// Clear resets every field, so the same instance can be reused for another machine.
      /// </summary>
      public void Clear() {
         MachineName = string.Empty;
         LeftMargin = 0;
         TopMargin = 0;
         RightMargin = 0;
         BottomMargin = 0;
         NombreOperador = string.Empty;
         // The date is set from LibDate.Today() rather than left at DateTime.MinValue, so a
         // cleared record always carries the date it was cleared.
         FechaUltimaModificacion = LibDate.Today();
      }
   }
}
