/*
 * A support request sent to the online support service: who asks, what about, the error it comes
 * from (when raised from an error message) and the files attached.
 */
using System;
using System.Collections.ObjectModel;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Ccl.PASOnLine {
   public class RequestSupport {
      public RequestSupport() {
         DetailRequestSupportAttachedFile = new ObservableCollection<RequestSupportAttachedFile>();
      }

      public int Consecutivo { get; set; }
      public DateTime RequestDateAndTime { get; set; }
      public string UserName { get; set; }
      public string Subject { get; set; }
      public string Description { get; set; }
      public string ErrorInfo { get; set; }
      /// <summary>
      /// The number the service gave the request when it received it.
      /// </summary>
      public string TicketNumber { get; set; }
      public ObservableCollection<RequestSupportAttachedFile> DetailRequestSupportAttachedFile { get; set; }
   }

   public class RequestSupportAttachedFile {
      public int ConsecutivoRequestSupport { get; set; }
      public int Consecutivo { get; set; }
      public string Nombre { get; set; }
      public eArchivoAdjuntoDataType DataTypeAsEnum { get; set; }
      public string DataTypeStr { get { return DataTypeAsEnum.GetDescription(); } }
      public byte[] Data { get; set; }
   }
}
