/*
 * Hosts the print-layout input control in a window and runs one record through it for the given
 * action: new, modify, delete or view. The constructor passes the action to the control and sets
 * up the store button. InitLookAndFeelAndSetValues then supplies the record list and the model,
 * and must run before storing. Only the first element of the list is ever shown or saved.
 * StoreRecord copies the form into that record and inserts, updates or deletes it through the
 * model.
 */
using System.Collections.Generic;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.UI.Wpf;
using System;
using System.Windows;
using System.Windows.Input;

namespace TelneVan.Aos.Uil.PrnStt
{
    public partial class LibFrmGraphPrnReportMarginInput : LibFrmInputBase
    {
        #region Propiedades
        /// <summary>
        /// Holds the record list. Only index 0 is read or written.
        /// </summary>
        IList<GraphPrnReportMargin> insGraphPrnReportMargin;
        ILibView insModel;
        #endregion

        #region Constructores
        public LibFrmGraphPrnReportMarginInput(string initRecordUserName, eAccionSR initAction, string initExtendedAction
            ): base(initRecordUserName, initAction, initExtendedAction)
        {
            InitializeComponent();                
            try
            {
                this.gucGraphPrnReportMargin.Action = initAction;
                this.gucGraphPrnReportMargin.ExtendedAction = initExtendedAction;
                // Validation is cancelled when the record is deleted or only viewed, since neither
                // action saves edited values.
                gucGraphPrnReportMargin.CancelValidations = initAction == eAccionSR.Eliminar || initAction == eAccionSR.Consultar;
                if (ExtendedAction.Length > 0)
                {
                    // The leading underscore makes the caption's first letter the WPF access key,
                    // so an ExtendedAction of "Grabar" gives "_Grabar", reachable with Alt+G.
                    this.btnStore.Content = String.Format("_{0}", ExtendedAction);
                }
                else
                {
                    this.btnStore.Content = String.Format("_{0}", LibEAccionSR.ToString(Action));
                }
                // A record that is only viewed has nothing to save, so the store button is
                // disabled and hidden.
                if (Action == eAccionSR.Consultar)
                {
                    this.btnStore.IsEnabled = false;
                    this.btnStore.Visibility = Visibility.Hidden;
                }

                InitializeEvents();
            }
            catch (CyretraException exc)
            {
                LibExceptionDisplay.Show(exc, this, Title);
            }
            catch (Exception exc)
            {
                if (exc is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(exc);
            }
        }
        #endregion

        #region Métodos
        protected override void InitializeEvents()
        {
            base.InitializeEvents();
            this.btnRestoreDefaultSettings.Click += btnRestoreDefaultSettings_Click;
        }

        protected override void OnLoaded()
        {
            try
            {
                // Puts the keyboard focus on the first focusable control when the window opens.
                this.MoveFocus(new System.Windows.Input.TraversalRequest(FocusNavigationDirection.First));
            }
            catch (CyretraException exc)
            {
                LibExceptionDisplay.Show(exc, this, Title);
            }
            catch (Exception exc)
            {
                if (exc is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(exc);
            }
        }

        protected override void ResyncListOnClosing()
        {
            // When the window was opened from a search list, that list is refreshed so it reflects
            // any change made here.
            if (this.Owner != null && this.Owner is LibFrmSearch)
            {
                ((LibFrmSearch)this.Owner).ResyncList();
            }
        }

        protected override void ClearAllControls()
        {
            gucGraphPrnReportMargin.ClearControl();
        }

        protected override void DisableAllFields()
        {
            gucGraphPrnReportMargin.DisableControl();
        }

        public bool InitLookAndFeelAndSetValues(IList<GraphPrnReportMargin> refGraphPrnReportMargin,
           ILibView refModel)
        {
            bool result = true;
            insModel = refModel;
            // A new record requires a non-null list with at least one element, and element 0 is
            // reset through the model.
            if (Action == eAccionSR.Nuevo)
            {
                insGraphPrnReportMargin = refGraphPrnReportMargin;
                insModel.Clear(insGraphPrnReportMargin[0]);
            }
            else if (refGraphPrnReportMargin == null)
            {
                insGraphPrnReportMargin = new List<GraphPrnReportMargin>();
                insGraphPrnReportMargin.Add(new GraphPrnReportMargin());
            }
            else
            {
                insGraphPrnReportMargin = refGraphPrnReportMargin;
            }
            // The control receives the same object stored at index 0, so edits in the form land in
            // that record.
            gucGraphPrnReportMargin.InitializeControl(insGraphPrnReportMargin[0],
                insModel, Action, ExtendedAction);
            SetLookAndFeelForCurrentRecord();
            return result;
        }

        private void SetLookAndFeelForCurrentRecord()
        {
            // A new record has no modification history, so the last-modified line and its label
            // are hidden.
            if (Action == eAccionSR.Nuevo)
            {
                this.lneLastModified.Visibility = System.Windows.Visibility.Hidden;
                this.lblTitleLastModified.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                this.lneLastModified.SetContent(insGraphPrnReportMargin[0].NombreOperador,
                    insGraphPrnReportMargin[0].FechaUltimaModificacion);
            }
        }
        protected override void SetCancelValidations(bool valValue)
        {
            base.SetCancelValidations(valValue);
            // The setting is passed on to the embedded control, so the window and the control
            // always agree.
            gucGraphPrnReportMargin.CancelValidations = valValue;
        }
        protected override bool StoreRecord(bool valStoreAndExit)
        {
            string storeResult;

            bool result = false;
            switch (Action)
            {
                // After a successful insert the window stays open and is reset to an empty record
                // whatever valStoreAndExit says, so several records can be added one after
                // another.
                case eAccionSR.Nuevo:
                    gucGraphPrnReportMargin.SetNavigatorValuesFromForm();
                    // This keeps slot 0 pointing at the record the control edits before it is
                    // handed to the model.
                    insGraphPrnReportMargin[0] = gucGraphPrnReportMargin.CurrentInstance;
                    result = insModel.InsertRecord(insGraphPrnReportMargin[0], out storeResult);
                    if (result)
                    {
                        gucGraphPrnReportMargin.SetFormValuesFromNavigator(true);
                        this.MoveFocus(new System.Windows.Input.TraversalRequest(FocusNavigationDirection.First));
                    }
                    else
                    {
                        LibNotifier.ValidationError(this, storeResult, insModel.MessageName);
                    }
                    break;
                case eAccionSR.Modificar:
                    gucGraphPrnReportMargin.SetNavigatorValuesFromForm();
                    insGraphPrnReportMargin[0] = gucGraphPrnReportMargin.CurrentInstance;
                    result = insModel.UpdateRecord(insGraphPrnReportMargin[0], eAccionSR.Modificar, out storeResult);
                    if (result)
                    {
                        // The window closes only when the update succeeded and exit was requested.
                        // Action is set to Salir before Close is called.
                        if (valStoreAndExit)
                        {
                            Action = eAccionSR.Salir;
                            Close();
                        }
                    }
                    else
                    {
                        LibNotifier.ValidationError(this, storeResult, insModel.MessageName);
                    }
                    // Focus returns to the first field whenever the window stays open, whether the
                    // update succeeded or failed.
                    if (!valStoreAndExit)
                    {
                        this.MoveFocus(new System.Windows.Input.TraversalRequest(FocusNavigationDirection.First));
                    }
                    break;
                case eAccionSR.Eliminar:
                    gucGraphPrnReportMargin.SetNavigatorValuesFromForm();
                    insGraphPrnReportMargin[0] = gucGraphPrnReportMargin.CurrentInstance;
                    // The window closes whether the deletion is confirmed or cancelled, and the
                    // result stays false in both cases.
                    if (LibNotifier.Confirm(this, "¿Está seguro de que desea eliminar este registro.?", this.Title))
                    {
                        insModel.DeleteRecord(insGraphPrnReportMargin[0]);
                    }
                    Close();
                    break;
                default:
                    // Any action that is not listed above only shows a warning and returns false.
                    LibNotifier.Warning(this, "Falta Programarlo para esta acción");
                    break;
            }
            return result;
        }
        #endregion

        #region EventHandlers

        void btnRestoreDefaultSettings_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the controls change here. The restored values reach the record when it is
                // stored.
                this.gucGraphPrnReportMargin.RestoreDefaultSettings();
            }
            catch (CyretraException exc)
            {
                LibExceptionDisplay.Show(exc, this, Title);
            }
            catch (Exception exc)
            {
                if (exc is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(exc);
            }
        }
        #endregion
    }
}
