/*
 * Edit window of a printer model chosen in the printer model list: the model form with its printer
 * codes, the last-modified line and the store/exit buttons. Stores through the ILibView it is given.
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
    public partial class LibFrmPrinterModelInput : LibFrmInputBase
    {
        #region Propiedades
        /// <summary>
        /// Element 0 is the printer model being edited. InitLookAndFeelAndSetValues sets this list,
        /// so that call must come before StoreRecord, which replaces element 0 with the form's
        /// instance.
        /// </summary>
        IList<PrinterModel> insPrinterModel;
        /// <summary>
        /// Stores, updates, deletes and names the record in messages. It stays null until
        /// InitLookAndFeelAndSetValues is called.
        /// </summary>
        ILibView insModel;
        #endregion

        #region Constructores
        public LibFrmPrinterModelInput(string initRecordUserName, eAccionSR initAction, string initExtendedAction
            ): base(initRecordUserName, initAction, initExtendedAction)
        {
            InitializeComponent();
            try
            {
                // The user control gets the action and extended action before anything else is
                // set, since its validation flag and later initialization depend on them.
                this.gucPrinterModel.Action = initAction;
                this.gucPrinterModel.ExtendedAction = initExtendedAction;
                // Validations are switched off only when the action is Eliminar or Consultar. Any
                // other action keeps them on.
                gucPrinterModel.CancelValidations = initAction == eAccionSR.Eliminar || initAction == eAccionSR.Consultar;
                // A non-empty extended action gives the store button its caption. Otherwise the
                // button shows the action's name. The leading underscore makes the caption's first
                // letter the button's access key.
                if (ExtendedAction.Length > 0)
                {
                    this.btnStore.Content = String.Format("_{0}", ExtendedAction);
                }
                else
                {
                    this.btnStore.Content = String.Format("_{0}", LibEAccionSR.ToString(Action));
                }
                // In Consultar the store button is both disabled and hidden, so the record can
                // only be viewed.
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
                // An AccessViolationException is rethrown instead of shown. Every other exception
                // is shown and the window stays open.
                if (exc is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(exc);
            }
        }
        #endregion

        #region Métodos
        protected override void OnLoaded()
        {
            this.MoveFocus(new System.Windows.Input.TraversalRequest(FocusNavigationDirection.First));
        }

        protected override void ResyncListOnClosing()
        {
            // The list is refreshed only when the owner is a search window, so it reflects what
            // was stored here.
            if (this.Owner != null && this.Owner is LibFrmSearch)
            {
                ((LibFrmSearch)this.Owner).ResyncList();
            }
        }

        protected override void ClearAllControls()
        {
            gucPrinterModel.ClearControl();
        }

        protected override void DisableAllFields()
        {
            gucPrinterModel.DisableControl();
        }

        /// <summary>
        /// A null or empty refPrinterModel is replaced by a one-element list holding a new
        /// PrinterModel, so element 0 always exists. The result is whatever the user control's
        /// InitializeControl returns.
        /// </summary>
        public bool InitLookAndFeelAndSetValues(IList<PrinterModel> refPrinterModel, ILibView refModel)
        {
            insModel = refModel;
            if (refPrinterModel == null || refPrinterModel.Count == 0)
            {
                insPrinterModel = new List<PrinterModel>();
                insPrinterModel.Add(new PrinterModel());
            }
            else
            {
                insPrinterModel = refPrinterModel;
            }
            bool result = gucPrinterModel.InitializeControl(insPrinterModel[0], insModel, Action, ExtendedAction);
            // A new record has no operator or last change yet, so the last-modified line and its
            // title are hidden. Otherwise the line shows the record's NombreOperador and
            // FechaUltimaModificacion.
            if (Action == eAccionSR.Nuevo)
            {
                this.lneLastModified.Visibility = System.Windows.Visibility.Hidden;
                this.lblTitleLastModified.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                this.lneLastModified.SetContent(insPrinterModel[0].NombreOperador, insPrinterModel[0].FechaUltimaModificacion);
            }
            return result;
        }

        protected override void SetCancelValidations(bool valValue)
        {
            base.SetCancelValidations(valValue);
            // Keeps the user control's flag in step with the window's.
            gucPrinterModel.CancelValidations = valValue;
        }

        protected override bool StoreRecord(bool valStoreAndExit)
        {
            string storeResult;
            bool result = false;
            // The form values go into the control's current instance first, so the ILibView
            // receives what the user entered.
            gucPrinterModel.SetNavigatorValuesFromForm();
            insPrinterModel[0] = gucPrinterModel.CurrentInstance;
            switch (Action)
            {
                // After a successful insert the form is reloaded and focus returns to the first
                // field. The window stays open whatever valStoreAndExit says.
                case eAccionSR.Nuevo:
                    result = insModel.InsertRecord(insPrinterModel[0], out storeResult);
                    if (result)
                    {
                        gucPrinterModel.SetFormValuesFromNavigator(true);
                        this.MoveFocus(new System.Windows.Input.TraversalRequest(FocusNavigationDirection.First));
                    }
                    else
                    {
                        LibNotifier.ValidationError(this, storeResult, insModel.MessageName);
                    }
                    break;
                // A failed update shows storeResult under MessageName. A successful one closes the
                // window only when valStoreAndExit is set, after Action is changed to Salir.
                case eAccionSR.Modificar:
                    result = insModel.UpdateRecord(insPrinterModel[0], eAccionSR.Modificar, out storeResult);
                    if (!result)
                    {
                        LibNotifier.ValidationError(this, storeResult, insModel.MessageName);
                    }
                    else if (valStoreAndExit)
                    {
                        Action = eAccionSR.Salir;
                        Close();
                    }
                    break;
                // The window closes whether or not the user confirms. DeleteRecord's result is not
                // used, so this case returns false.
                case eAccionSR.Eliminar:
                    if (LibNotifier.Confirm(this, "¿Está seguro de que desea eliminar este registro.?", this.Title))
                    {
                        insModel.DeleteRecord(insPrinterModel[0]);
                    }
                    Close();
                    break;
                // Any other action only warns and returns false.
                default:
                    LibNotifier.Warning(this, "Falta Programarlo para esta acción");
                    break;
            }
            return result;
        }
        #endregion
    }
}
