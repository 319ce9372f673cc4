/*
 * Opens user-management screens from the Security menu. The clicked menu text is converted to an
 * action, and that action, or the literal text for changing a password, selects which form
 * appears. Apart from the dispatcher, the class exposes only static menu captions.
 */
namespace TelneVan.GMenu
{
    public class LibMenuSecurity
    {
        #region Constructores

        /// <summary>
        /// Private so the class cannot be instantiated; every member is static.
        /// </summary>
        private LibMenuSecurity()
        {
        }

        #endregion

        #region static

        public static string BarMenuSecurity
        {
            get { return "Seguridad"; }
        }

        public static string OptionSpecialProcessOfSuperviser
        {
            get
            {
                return "Procesos Especiales del Supervisor";
            }
        }
        #endregion

        #region MenuSecurity

        public static void ExecuteActionUserMenu(string valTextActualMenu)
        {
            // The menu caption itself is turned into an eAccionSR through LibEAccionSR, so the
            // action depends only on the caption text.
            TelneVan.DefGen.eAccionSR valAction = (TelneVan.DefGen.eAccionSR)(new DefGen.LibEAccionSR()).ToInt(valTextActualMenu);
            CommonModules.LibFrmGUserInput insform;
            if (valAction == DefGen.eAccionSR.Insertar)
            {
                insform = new CommonModules.LibFrmGUserInput();
                insform.MdiParent = DefGen.LibDefGen.MainForm;
                insform.InitLookAndFeelAndSetValues(DefGen.eAccionSR.Insertar, null, DefGen.LibDefGen.MainForm);
                insform.Show();
            }
            else
            {
                // Checked by exact text ahead of the action-based branches. Password forms open
                // modally, while the insert and search forms open as MDI children of the main
                // form.
                if (valTextActualMenu == "Cambiar Password")
                {
                    TelneVan.CommonModules.LibFrmGUserChangePwd frm = new CommonModules.LibFrmGUserChangePwd();
                    frm.InitLookAndFeelForChangePwd();
                    frm.ShowDialog();
                }
                else
                {
                    if (valAction == DefGen.eAccionSR.ReIniciarPassword)
                    {
                        TelneVan.CommonModules.LibFrmGUserChangePwd frm = new CommonModules.LibFrmGUserChangePwd();
                        frm.InitLookAndFeelForReasignPwd();
                        frm.ShowDialog();
                    }
                    else
                    {
                        // Any other action opens a user search form with that action, built from
                        // the user navigator's table.
                        Navigator.LibBaseNavigator objNavUser = new CommonModules.LibGUserNavigator();
                        Navigator.LibFrmSearch FrmSearch = new Navigator.LibFrmSearch();
                        FrmSearch.MdiParent = DefGen.LibDefGen.MainForm;
                        FrmSearch.InitLookAndFeel(valAction, "Usuario", objNavUser.GetTableName(), objNavUser);
                        FrmSearch.Show();
                    }
                }
            }
        }
        #endregion
    }
}
