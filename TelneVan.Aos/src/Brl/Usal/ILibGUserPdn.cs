/*
 * The user services of the login and the user screens besides the record actions.
 */
using System.Xml.Linq;

namespace TelneVan.Aos.Brl.Usal {
   public interface ILibGUserPdn {
      XElement FindUserForLogin(string valUserName);
      bool SendMyKey(string valUserName);
      bool UpdateNameLastUsedCompanyForUser(string valUserName, string valCompanyName);
      bool UpdateLastMFCListForUser(string valUserName, string valLastMFCList);
      bool UserSeniatExists();
      bool CreateUserSeniat();
      bool RecreateSeniatUserPermissionsTemplate();
   }
}
