/*
 * Shows a user's permissions as a tree of checkboxes and copies each checkbox state to and from a
 * bound list of GUserSecurity records. InitializeControl is the entry point. It stores the list
 * and the model, applies the list's HasAccessAsBool flags to the tree, builds the template list
 * PlantillaNiveles from LibSecurityLevels.Levels, adds one tree path per template entry, and then
 * locks or unlocks the checkboxes and buttons according to the action. Template, tree and list are
 * joined by one key, the path FunctionalGroup\ProjectModule\ProjectAction.
 * SetNavigatorValuesFromForm reads the tree back into the list and depends on PlantillaNiveles
 * having been built.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Ccl.Usal;
using TelneVan.Aos.UI.Wpf;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace TelneVan.Aos.Uil.Usal.Controles
{
    internal partial class GSGUserSecurity : UserControl
    {
        #region Propiedades
        private bool _CancelValidations;
        internal eAccionSR _Action;
        internal string _ExtendedAction;
        internal string _Title;
        /// <summary>
        /// The per-permission records bound to the user. InitializeControl replaces this list, an
        /// insert empties it, and SetHasAccessPropertyInSecurityLevelsFromForm updates it in place
        /// or appends to it.
        /// </summary>
        private GBindingList<GUserSecurity> _CurrentInstance;
        /// <summary>
        /// InitializeControl reads MessageName from this model as the title, and for an insert
        /// casts it to LibGUserIpl.
        /// </summary>
        private ILibView _CurrentModel;

        internal bool CancelValidations
        {
            get { return _CancelValidations; }
            set { _CancelValidations = value; }
        }
        internal eAccionSR Action
        {
            get { return _Action; }
            set { _Action = value; }
        }
        internal string ExtendedAction
        {
            get { return _ExtendedAction; }
            set { _ExtendedAction = value; }
        }
        /// <summary>
        /// Set only by InitializeControl; used as the caption when a CyretraException is displayed.
        /// </summary>
        internal string Title
        {
            get { return _Title; }
            private set { _Title = value; }
        }
        internal GBindingList<GUserSecurity> CurrentInstance
        {
            get { return _CurrentInstance; }
            set { _CurrentInstance = value; }
        }
        internal ILibView CurrentModel
        {
            get { return _CurrentModel; }
            set { _CurrentModel = value; }
        }
        #endregion

        public GSGUserSecurity()
        {
            InitializeComponent();
            InitializeEvents();
        }

        #region Métodos Internos
        #region Métodos Generales
        private string RequiredFields()
        {
            return "Nombre (Login)";
        }
        internal void ClearControl()
        {
            trvSecurity.UncheckAllCheckBoxNodes();
        }

        /// <summary>
        /// Must run before the other members that use _CurrentInstance or PlantillaNiveles.
        /// initInstance must be a GBindingList&lt;GUserSecurity&gt;, or the cast throws
        /// InvalidCastException. initModel must be non-null because MessageName is read from it.
        /// Always returns true.
        /// </summary>
        internal bool InitializeControl(Object initInstance, ILibView initModel, eAccionSR initAction, string initExtendedAction)
        {
            bool result = true;
            this._CurrentInstance = (GBindingList<GUserSecurity>)initInstance;
            this._CurrentModel = initModel;
            Title = initModel.MessageName;
            Action = initAction;
            ExtendedAction = initExtendedAction;
            // On insert the list is emptied first, so no stored permission is applied to the tree,
            // and the model prepares its detail for a new record.
            if (Action == eAccionSR.Insertar)
            {
                SetFormValuesFromNavigator(true);
                ((LibGUserIpl)(object)initModel).InitDetailForInsert();
            }
            else
            {
                SetFormValuesFromNavigator(false);
            }
            InitLocalSecurityCollection();
            FillTreeView();
            // View-only actions and actions on the whole user collapse the permissions expander
            // and lock the boxes. Every other action expands it and allows editing.
            if (Action == eAccionSR.Eliminar || Action == eAccionSR.Mostrar || Action == eAccionSR.RestablecerPassword ||
                Action == eAccionSR.Activar || Action == eAccionSR.Desactivar)
            {
                this.expPermisologia.IsExpanded = false;
                this.trvSecurity.BlockAllCheckBoxes();
            }
            else
            {
                this.expPermisologia.IsExpanded = true;
                this.trvSecurity.UnBlockAllCheckBoxes();
            }
            // Consultar is missing from the previous list, so a query keeps the expander in its
            // editable state but still has its boxes locked here. For each of these read-only
            // actions the check/uncheck buttons are disabled and collapsed.
            if (Action == eAccionSR.Consultar || Action == eAccionSR.Eliminar || Action == eAccionSR.Activar
                || Action == eAccionSR.Desactivar || Action == eAccionSR.Mostrar || Action == eAccionSR.RestablecerPassword)
            {
                this.trvSecurity.BlockAllCheckBoxes();
                this.btnCheckAll.IsEnabled = false;
                this.btnUnCheckAll.IsEnabled = false;
                this.btnCheckAll.Visibility = Visibility.Collapsed;
                this.btnUnCheckAll.Visibility = Visibility.Collapsed;
            }
            SetLookAndFeelForCurrentRecord();
            return result;
        }
        private void SetLookAndFeelForCurrentRecord()
        {
            switch (this.Action)
            {
                case eAccionSR.Insertar:
                    break;
                case eAccionSR.Consultar:
                    break;
                case eAccionSR.Eliminar:
                    break;
                case eAccionSR.Mostrar:
                    break;
                case eAccionSR.InsertarDesdeDuplicacion:
                    break;
                case eAccionSR.DuplicarPorCodigo:
                    break;
                case eAccionSR.DuplicarPorDescripcion:
                    break;
            }
        }
        /// <summary>
        /// Writes the tree's checked state back into _CurrentInstance through the template; call it
        /// before handing CurrentInstance to the model.
        /// </summary>
        internal void SetNavigatorValuesFromForm()
        {
            SetHasAccessPropertyInSecurityLevelsFromForm();
        }

        /// <summary>
        /// When valClearRecord is true the bound list is emptied first, so no record is applied to
        /// the tree. ClearControl runs before the list is applied, so nodes that no record names
        /// end up unchecked and do not keep an earlier state.
        /// </summary>
        internal void SetFormValuesFromNavigator(bool valClearRecord)
        {
            if (valClearRecord)
            {
                _CurrentInstance.Clear();
            }
            ClearControl();
            SetHasAccessPropertyInFormFromSecurityLevels();
            switch (this.Action)
            {
                case eAccionSR.Insertar:
                    break;
            }
            RealizaLosCalculos();
        }

        /// <summary>
        /// Called once from the constructor; a second call would attach each handler twice.
        /// </summary>
        private void InitializeEvents()
        {
            btnExpandAll.Click += new RoutedEventHandler(btnExpandAll_Click);
            btnCollapseAll.Click += new RoutedEventHandler(btnCollapseAll_Click);
            btnCheckAll.Click += new RoutedEventHandler(btnCheckAll_Click);
            btnUnCheckAll.Click += new RoutedEventHandler(btnUnCheckAll_Click);
        }

        #endregion

        #region Métodos de Negocios
        private void RealizaLosCalculos()
        {
            switch (this.Action)
            {
                case eAccionSR.Consultar:
                    break;
            }
        }
        #endregion

        #region Controles

        /// <summary>
        /// Template with one entry per CustomRole in LibSecurityLevels.Levels, each with
        /// HasAccessAsBool false. It defines which tree paths exist and which records are written
        /// back. It is null until InitLocalSecurityCollection runs.
        /// </summary>
        private List<GUserSecurity> PlantillaNiveles;

        /// <summary>
        /// Rebuilt from scratch on each call, so a later InitializeControl discards the previous
        /// template. Each entry copies Action, Module, Group and GroupLevel from its role.
        /// </summary>
        private void InitLocalSecurityCollection()
        {
            PlantillaNiveles = new List<GUserSecurity>();
            GUserSecurity newUserSecurity;
            foreach (TelneVan.Aos.Base.CustomRole customRol in LibSecurityLevels.Levels)
            {
                newUserSecurity = new GUserSecurity();
                newUserSecurity.HasAccessAsBool = false;
                newUserSecurity.ProjectAction = customRol.Action;
                newUserSecurity.ProjectModule = customRol.Module;
                newUserSecurity.FunctionalGroup = customRol.Group;
                newUserSecurity.FunctionalGroupLevel = customRol.GroupLevel;
                PlantillaNiveles.Add(newUserSecurity);
            }
        }

        /// <summary>
        /// Builds each entry's key by joining group, module and action with backslashes. For
        /// example, group G, module M and action A give "G\M\A". Null entries are skipped.
        /// </summary>
        private void FillTreeView()
        {
            foreach (GUserSecurity guserSecurity in PlantillaNiveles)
            {
                if (guserSecurity != null)
                {
                    this.trvSecurity.AddPath(guserSecurity.FunctionalGroup + "\\" + guserSecurity.ProjectModule + "\\" + guserSecurity.ProjectAction);
                }
            }
        }

        private void btnUnCheckAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Passes the same three node names as CheckAll, so both buttons handle those nodes
                // the same way.
                this.trvSecurity.UncheckAllCheckBoxNodes("Usa Cálculo Manual", "Reiniciar Tablas Temporales", "Establecer conexión con Software Administrativo");
            }
            catch (CyretraException gex)
            {
                // A CyretraException is shown with the control's title as caption.
                LibExceptionDisplay.Show(gex, this.Title);
            }
            catch (Exception ex)
            {
                // AccessViolationException is rethrown. Every other exception is shown and
                // swallowed, so a failing click leaves the control usable. The other button
                // handlers follow the same pattern.
                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }
        }

        private void btnCheckAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckAll();
            }
            catch (CyretraException gex)
            {
                LibExceptionDisplay.Show(gex, this.Title);
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }
        }

        private void btnExpandAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.trvSecurity.ExpandAll();
            }
            catch (CyretraException gex)
            {
                LibExceptionDisplay.Show(gex, this.Title);
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }
        }

        private void btnCollapseAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.trvSecurity.CollapseAll();
            }
            catch (CyretraException gex)
            {
                LibExceptionDisplay.Show(gex, this.Title);
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }
        }
        internal void SetHasAccessPropertyInFormFromSecurityLevels()
        {
            SetHasAccessPropertyInFormFromSecurityLevels(this._CurrentInstance);
        }
        /// <summary>
        /// Only nodes named by a non-null record are touched, and all other nodes keep their state.
        /// This is why SetFormValuesFromNavigator clears the tree first.
        /// </summary>
        private void SetHasAccessPropertyInFormFromSecurityLevels(GBindingList<GUserSecurity> valGUserSecurity)
        {
            string nodeName;
            foreach (GUserSecurity guserSecurity in valGUserSecurity)
            {
                if (guserSecurity != null)
                {
                    nodeName = guserSecurity.FunctionalGroup + "\\" + guserSecurity.ProjectModule + "\\" + guserSecurity.ProjectAction;
                    this.trvSecurity.SetCheck(nodeName, guserSecurity.HasAccessAsBool);
                }
            }
        }
        /// <summary>
        /// Walks the template, not the bound list, so only permissions defined in
        /// LibSecurityLevels.Levels are written back.
        /// </summary>
        private void SetHasAccessPropertyInSecurityLevelsFromForm()
        {
            string nodeName;
            bool? result;
            GUserSecurity newSecurit;
            int position;
            foreach (GUserSecurity guserSecurity in this.PlantillaNiveles)
            {
                if (guserSecurity != null)
                {
                    nodeName = guserSecurity.FunctionalGroup + "\\" + guserSecurity.ProjectModule + "\\" + guserSecurity.ProjectAction;
                    result = this.trvSecurity.IsChecked(nodeName);
                    // A node whose IsChecked returns null is stored as false.
                    if (!result.HasValue)
                    {
                        result = false;
                    }
                    // Whether an entry is present is decided by the list's Contains. An entry that
                    // is not found is appended as a new record carrying the tree's flag.
                    if (!this._CurrentInstance.Contains(guserSecurity))
                    {
                        newSecurit = new GUserSecurity();
                        newSecurit.ProjectAction = guserSecurity.ProjectAction;
                        newSecurit.ProjectModule = guserSecurity.ProjectModule;
                        newSecurit.HasAccessAsBool = result.Value;
                        newSecurit.FunctionalGroup = guserSecurity.FunctionalGroup;
                        newSecurit.FunctionalGroupLevel = guserSecurity.FunctionalGroupLevel;
                        this._CurrentInstance.Add(newSecurit);
                    }
                    else
                    {
                        // A found record gets its access flag, group and group level overwritten
                        // from the tree and the template. Its module and action are left as they
                        // are.
                        position = this._CurrentInstance.IndexOf(guserSecurity);
                        this._CurrentInstance[position].HasAccessAsBool = result.Value;
                        this._CurrentInstance[position].FunctionalGroup = guserSecurity.FunctionalGroup;
                        this._CurrentInstance[position].FunctionalGroupLevel = guserSecurity.FunctionalGroupLevel;

                    }
                }
            }
        }

        /// <summary>
        /// Applies another list's flags to the tree without replacing _CurrentInstance, so a later
        /// SetNavigatorValuesFromForm still writes into the original list.
        /// </summary>
        internal void InitCollectionWithDetailNavigator(GBindingList<GUserSecurity> valGUserSecurity)
        {
            SetHasAccessPropertyInFormFromSecurityLevels(valGUserSecurity);
        }

        /// <summary>
        /// Also called by the check-all button handler. The three named nodes are passed on to the
        /// tree call.
        /// </summary>
        internal void CheckAll()
        {
            this.trvSecurity.CheckAllCheckBoxNodes("Usa Cálculo Manual", "Reiniciar Tablas Temporales", "Establecer conexión con Software Administrativo");
        }
        #endregion
        #endregion
    }
}
