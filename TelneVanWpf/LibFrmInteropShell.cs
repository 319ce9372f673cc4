/*
 * The WinForms host of 006's interop shell: an ElementHost with the shell body, whose view model
 * (ShellForInteropViewModel) MEF composes from the program folder's components and the nine values the host exports:
 * the window title, the company and multi-file-controller labels and values (the library program has none), the user,
 * the program image and the admitted components.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Xml.Linq;
using TelneVan.Aos.UI.WpfMainInterop.ViewModel;

namespace TelneVan.Lib.Wpf {
   public class LibFrmInteropShell : Form {
      private readonly CompositionContainer _Container;

      public LibFrmInteropShell() {
         string vProgramFolder = Path.GetDirectoryName(typeof(LibFrmInteropShell).Assembly.Location);
         AggregateCatalog vCatalog = new AggregateCatalog();
         vCatalog.Catalogs.Add(new DirectoryCatalog(vProgramFolder));
         vCatalog.Catalogs.Add(new DirectoryCatalog(vProgramFolder, "*.exe"));
         _Container = new CompositionContainer(vCatalog);
         _Container.ComposeExportedValue<string>("DisplayName", LibDefGen.ProgramInfo.ProgramName);
         _Container.ComposeExportedValue<string>("Mfc1Label", string.Empty);
         _Container.ComposeExportedValue<string>("Mfc2Label", string.Empty);
         _Container.ComposeExportedValue<string>("Mfc1Value", string.Empty);
         _Container.ComposeExportedValue<string>("Mfc2Value", string.Empty);
         _Container.ComposeExportedValue<string>("CurrentCompanyName", string.Empty);
         _Container.ComposeExportedValue<string>("CurrentUserName", LibCurrentUser.UserName);
         _Container.ComposeExportedValue<Uri>("ProgramImage", new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/" + LibDefGen.IconoName(), UriKind.Relative));
         _Container.ComposeExportedValue<XElement>("InteropComponents", LibAdmittedComponents.GetElement());
         ShellForInteropViewModel vViewModel = _Container.GetExportedValue<ShellForInteropViewModel>();

         Text = vViewModel.DisplayName;
         Width = 1024;
         Height = 700;
         StartPosition = FormStartPosition.CenterScreen;
         Controls.Add(new ElementHost() { Dock = DockStyle.Fill, Child = new LibShellContent() { DataContext = vViewModel } });
      }

      protected override void Dispose(bool disposing) {
         if (disposing) {
            _Container.Dispose();
         }
         base.Dispose(disposing);
      }
   }
}
