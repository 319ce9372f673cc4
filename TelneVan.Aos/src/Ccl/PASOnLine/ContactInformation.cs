/*
 * The contact data of a user for the online support: who to call back, by phone or e-mail, and
 * the fiscal number of the company.
 */
namespace TelneVan.Aos.Ccl.PASOnLine {
   public class ContactInformation {
      public string UserName { get; set; }
      public string FirstAndLastName { get; set; }
      public string Phone { get; set; }
      public string Email { get; set; }
      public string IDFiscal { get; set; }
   }
}
