/*
 * Marks the object a list screen hands to its generic report: the data retriever of a module.
 */
namespace TelneVan.Aos.Base.Report {
   public interface ILibReportInfo {
   }
}
