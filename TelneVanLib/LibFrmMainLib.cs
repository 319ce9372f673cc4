/*
 * Main MDI window of the library program. Each menu item hands its caption to the framework's executor for it
 * (LibMenuG, LibMenuSecurity, LibBackUpMenu, LibImportLotMenu) or opens the framework's screen (printer settings,
 * printer models, report margins, custom-report security) the way those executors open theirs. WndProc passes the
 * session-end messages to LibRM.
 */
using System;
using System.Windows.Forms;
using TelneVan.Backup;
using TelneVan.Base;
using TelneVan.CustomReport;
using TelneVan.DataTransfering;
using TelneVan.DefGen;
using TelneVan.GMenu;
using TelneVan.Navigator;
using TelneVan.Reportes;

namespace TelneVan.Lib
{
    /// <summary>
    /// Every clickable item is built by Item, so a click hands the item's caption to its executor,
    /// and any exception is shown by LibError.Show instead of reaching the message loop.
    /// </summary>
    public class LibFrmMainLib : Form
    {
        //-------------------------------------------------------------------------------------
        public LibFrmMainLib()
        {
            // With a manual start position, the bounds are the primary screen's working area, so a
            // window restored from maximized still fills that area.
            IsMdiContainer = true;
            StartPosition = FormStartPosition.Manual;
            Bounds = Screen.PrimaryScreen.WorkingArea;
            WindowState = FormWindowState.Maximized;
            // The title is built from the current user's name when the form is constructed, which
            // Program.Main does only after DoLogin succeeds.
            Text = LibDefGen.ProgramInfo.ProgramName + " " + LibDefGen.ProgramInfo.ProgramVersion + " - " + LibCurrentUser.UserName;
            MenuStrip menu = new MenuStrip();
            // Exit closes this form, the one Application.Run was given, which ends the program.
            menu.Items.Add(Menu("General",
                Item(LibMenuG.OptionAbout, s => LibMenuG.ExecuteAbout(LibCurrentUser.UserName)),
                Item(LibMenuG.OptionInformaticaCyretra, s => LibMenuG.ExecuteAboutInfotax()),
                Item(LibMenuG.OptionManageLicense, s => LibMenuG.ExecuteManageLicense()),
                Item(LibMenuG.OptionExit, s => Close())));
            // The four user actions are gated by module "Usuario" with each action's caption;
            // "Cambiar Password" has no module and is always shown; the password reset is gated by
            // "Usuario" and "Reasignar Password".
            menu.Items.Add(Menu(LibMenuSecurity.BarMenuSecurity,
                Actions("Usuario", LibMenuSecurity.ExecuteActionUserMenu, eAccionSR.Insertar, eAccionSR.Consultar, eAccionSR.Modificar, eAccionSR.Eliminar),
                Item("Cambiar Password", LibMenuSecurity.ExecuteActionUserMenu),
                Item(LibEAccionSR.ToString(eAccionSR.ReIniciarPassword), LibMenuSecurity.ExecuteActionUserMenu, "Usuario", "Reasignar Password")));
            // Each click creates a new LibBackupRestoreLib for the executor; backup and restore
            // are gated by module "Respaldo", while the restore history has no module and is
            // always shown.
            menu.Items.Add(Menu("Respaldo",
                Actions("Respaldo", s => LibBackUpMenu.Execute(new LibBackupRestoreLib(), s), eAccionSR.Respaldar, eAccionSR.Restaurar),
                Item("Histórico de Restauración", s => LibBackUpMenu.Execute(new LibBackupRestoreLib(), s))));
            // With a null module, both import-lot items are always available, and each passes its
            // caption with a null second argument.
            menu.Items.Add(Menu("Lotes de Importación",
                Actions(null, s => LibImportLotMenu.Execute(s, null), eAccionSR.Insertar, eAccionSR.Consultar)));
            menu.Items.Add(Menu("Impresión",
                Item(LibMenuG.OptionPrinterSettings, s => OpenPrinterSettings()),
                Item("Modelos de Impresoras", s => OpenSearch("Modelos de Impresoras", new LibPrinterModelNav())),
                Item("Márgenes por Informe", s => OpenSearch("Márgenes por Informe", new LibGraphPrnReportMarginNav()))));
            menu.Items.Add(Menu("Informes Personalizados",
                Item("Seguridad de Informes", s => OpenSearch("Seguridad de Informes", new LibUserReportSecurityNav())),
                Item("Insertar Seguridad de Informe", s => OpenUserReportSecurityInput())));
            // Naming the strip as MainMenuStrip lets MDI children's menus merge into it, and
            // adding it to Controls is what displays it.
            MainMenuStrip = menu;
            Controls.Add(menu);
        }
        //-------------------------------------------------------------------------------------
        private static ToolStripMenuItem Menu(string valText, params ToolStripItem[] valItems)
        {
            // Null entries are skipped, so an empty or all-null list yields a top item with no
            // drop-down.
            ToolStripMenuItem result = new ToolStripMenuItem(valText);
            foreach (ToolStripItem item in valItems)
            {
                if (item != null)
                {
                    result.DropDownItems.Add(item);
                }
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        private static ToolStripMenuItem Menu(string valText, ToolStripItem[] valItems, params ToolStripItem[] valMoreItems)
        {
            // Chosen when an Actions array is followed by further items, as in "Usuario" or
            // "Respaldo"; with only the array, the params overload binds in normal form. The extra
            // items are added after the array's items.
            ToolStripMenuItem result = Menu(valText, valItems);
            result.DropDownItems.AddRange(valMoreItems);
            return result;
        }
        //-------------------------------------------------------------------------------------
        private static ToolStripItem[] Actions(string valModule, Action<string> valExecute, params eAccionSR[] valActions)
        {
            // Each action's caption is both the item text and the action checked for access. For
            // example, eAccionSR.Respaldar under "Respaldo" checks HasAccessTo("Respaldo", that
            // caption), and a click passes the same caption to valExecute.
            return Array.ConvertAll(valActions, a => (ToolStripItem)Item(LibEAccionSR.ToString(a), valExecute, valModule, LibEAccionSR.ToString(a)));
        }
        //-------------------------------------------------------------------------------------
        // An item of a module of the security levels is offered only if the current user has the right to its action.
        private static ToolStripMenuItem Item(string valText, Action<string> valExecute, string valModule = null, string valAction = null)
        {
            ToolStripMenuItem result = new ToolStripMenuItem(valText, null, (sender, e) =>
            {
                try
                {
                    valExecute(valText);
                }
                catch (Exception ex)
                {
                    LibError.Show(ex);
                }
            });
            // An unavailable item is hidden; the right is evaluated once, when the menu is built.
            result.Available = valModule == null || new LibCurrentUser().HasAccessTo(valModule, valAction);
            return result;
        }
        //-------------------------------------------------------------------------------------
        private void OpenSearch(string valTitle, LibBaseNavigator valNavigator)
        {
            LibFrmSearch search = new LibFrmSearch();
            search.MdiParent = this;
            // The search window always opens in query mode on the navigator's own table.
            search.InitLookAndFeel(eAccionSR.Consultar, valTitle, valNavigator.GetTableName(), valNavigator);
            search.Show();
        }
        //-------------------------------------------------------------------------------------
        private void OpenPrinterSettings()
        {
            // The current settings, general margins and printer are loaded before the input form
            // receives them.
            LibGraphPrnSettingsNav settings = new LibGraphPrnSettingsNav();
            settings.ChooseCurrentSettings();
            LibGraphPrnGeneralMarginNav margins = new LibGraphPrnGeneralMarginNav();
            margins.ChooseCurrentGeneralMargins();
            LibCurrentPrinterNav printer = new LibCurrentPrinterNav(false);
            printer.ChooseCurrentPrinter(false);
            LibFrmPrnSettingsInput form = new LibFrmPrnSettingsInput(LibMenuG.OptionPrinterSettings, eAccionSR.Modificar);
            form.MdiParent = this;
            // When initialization reports false, the form is not shown.
            if (form.InitLookAndFeelAndSetValues(settings, margins, printer, this))
            {
                form.Show();
            }
        }
        //-------------------------------------------------------------------------------------
        private void OpenUserReportSecurityInput()
        {
            LibFrmUserReportSecurityInput form = new LibFrmUserReportSecurityInput("Seguridad de Informe", eAccionSR.Insertar);
            form.MdiParent = this;
            // A null record because the form opens to insert a new entry.
            if (form.InitLookAndFeelAndSetValues(null, this))
            {
                form.Show();
            }
        }
        //-------------------------------------------------------------------------------------
        protected override void WndProc(ref Message m)
        {
            // LibRM sees each message first; default processing always follows.
            LibRM.IsRestartMessage(m);
            base.WndProc(ref m);
        }
    }
}
