/*
 * The contracts of the input/menu classes of the modules (Ipl, menus, login).
 */
namespace TelneVan.Aos.Base {
   /// <summary>
   /// Records pass as object, so one contract serves the records of every module; the insert,
   /// update and specialized update give any error text back through outErrorMsg next to their bool
   /// result.
   /// </summary>
   public interface ILibView {
      string MessageName { get; }
      void Clear(object refRecord);
      bool InsertRecord(object refRecord, out string outErrorMsg);
      bool UpdateRecord(object refRecord, eAccionSR valAction, out string outErrorMsg);
      bool DeleteRecord(object refRecord);
      object NextSequential(string valSequentialName);
      bool SpecializedUpdateRecord(object refRecord, string valAction, out string outErrorMsg);
   }

   /// <summary>
   /// ILibMenu, ILibMenuRequestSupport and ILibMenuSendMailStt each have one Ejecuta and differ
   /// only in the extra arguments a caller must supply: the error state and text, or the company
   /// mail.
   /// </summary>
   public interface ILibMenu {
      void Ejecuta(eAccionSR valAction, int valUseInterop);
   }

   public interface ILibMenuRequestSupport {
      void Ejecuta(eAccionSR valAction, int valUseInterop, bool valIsError, string valError);
   }

   public interface ILibMenuSendMailStt {
      void Ejecuta(eAccionSR valAction, string valMailCurrentCompany, int valUseInterop);
   }

   public interface ILibAppLogin {
      bool IsValid(string valUserName, string valUserPwd);
      string ProgramInfo();
      string VersionInfo();
   }

   public interface ILibNotifyOpenWindow {
      System.Guid Id { get; set; }
   }
}
