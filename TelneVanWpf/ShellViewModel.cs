/*
 * The shell of the library program: the components of its admitted list (AdmittedComponents.xml) grouped by module,
 * login through the Aos user screens (012), the printer settings (010), and the library's restructure (001's
 * LibControlVersion) and the program's own (the WinForms start's LibRestructureDbLib). The library program has no
 * company or other multi-file controller, so the company and MFC regions stay hidden and none is chosen.
 */
using System.ComponentModel.Composition;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.DB;

namespace TelneVan.Lib.Wpf {
   [Export(typeof(ShellViewModel))]
   public partial class ShellViewModel : LibShellViewModelBase {
      public ShellViewModel() : base() {
         CanChooseMultiFileControllers = false;
         IsVisibleCompanyStatusBarRegion = false;
         IsVisibleMfc1StatusBarRegion = false;
         IsVisibleMfc2StatusBarRegion = false;
         LoadProductAdmittedComponents(LibAdmittedComponents.GetBytes());
      }

      protected override ILibRestructureDb GetRestructureApp() {
         return new LibRestructureDbLib();
      }

      protected override ILibRestructureDb GetRestructureLib() {
         return new LibControlVersion();
      }

      /// <summary>
      /// No multi-file controller: there is none to insert.
      /// </summary>
      protected override void CallInsertMultiFileController() {
      }

      /// <summary>
      /// Every component of the library's list is allowed.
      /// </summary>
      protected override void ClearListOfComponentsNotAllowed() {
      }

      protected override void InitializeBackupSettings() {
         LibGlobalValues.Instance.BackupSettings = new LibBackupSettingsLib();
         LibGlobalValues.Instance.RestoreSettings = new LibRestoreSettingsLib();
      }

      protected override void InitializeLookAndFeel() {
         DisplayName = LibDefGen.ProgramInfo.ProgramName;
      }

      protected override void ExecuteChooseUserCommand() {
         ChooseUser();
      }

      /// <summary>
      /// Login (012's GUserLogin): sets the session's user and permissions and CurrentUserName; a cancelled login
      /// leaves CurrentUserName as it was.
      /// </summary>
      partial void ChooseUser();

      protected override void ExecuteConfigPrnSttCommand() {
         ShowConfigPrnStt();
      }

      /// <summary>
      /// The printer settings screen (010's LibConfigPrnSttMenu).
      /// </summary>
      partial void ShowConfigPrnStt();
   }
}
