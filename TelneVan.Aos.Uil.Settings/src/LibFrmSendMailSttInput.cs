/*
 * A WPF input window that edits the single mail-sending settings record through the embedded
 * gucSendMailStt control and an ILibView model. The constructor sets up the control and the store
 * button from the action. InitLookAndFeelAndSetValues must run before StoreRecord, because it
 * supplies insModel and insSendMailStt, which StoreRecord uses. StoreRecord handles only
 * Actualizar: it copies the control's values into element 0, passes that element to the model's
 * UpdateRecord, and then either closes the window or returns focus to the first field.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Uil.Settings.Input;
using AosUI = TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.UI.WpfControls;

namespace TelneVan.Aos.Uil.Settings
{
    
    public partial class LibFrmSendMailSttInput :  LibFrmInputBase
    {
        #region Variables

        /// <summary>
        /// The form only reads and writes element 0 of this list.
        /// </summary>
        IList<SendMailStt> insSendMailStt;
        /// <summary>
        /// Stays null until InitLookAndFeelAndSetValues assigns it.
        /// </summary>
        ILibView insModel;
        #endregion //variables

        #region Constructores
        public LibFrmSendMailSttInput(string initRecordUserName, eAccionSR initAction, string initExtendedAction) :
            base(initRecordUserName, initAction, initExtendedAction)
        {
            InitializeComponent();
            try
            {
                gucSendMailStt.Action = initAction;
                gucSendMailStt.ExtendedAction = initExtendedAction;
                // Validations are switched off for Consultar and Eliminar, which only view or
                // remove the record.
                gucSendMailStt.CancelValidations = initAction == eAccionSR.Consultar || initAction == eAccionSR.Eliminar;
                // A non-empty ExtendedAction takes precedence for the caption; for example
                // "Aprobar" gives "_Aprobar", where the underscore makes the next letter the WPF
                // access key.
                if (ExtendedAction.Length > 0)
                {
                    btnStore.Content = string.Format("_{0}", ExtendedAction);
                }
                else
                {
                    btnStore.Content = string.Format("_{0}", LibEAccionSR.ToString(Action));
                }
                // In Consultar the store button is both disabled and collapsed, so neither a click
                // nor its access key can reach StoreRecord.
                if (Action == eAccionSR.Consultar)
                {
                    btnStore.IsEnabled = false;
                    btnStore.Visibility = Visibility.Collapsed;
                }
                InitializeEvents();
            }
            catch (CyretraException exc)
            {
                
                AosUI.LibExceptionDisplay.Show(exc, this, Title);
            }
            catch (Exception exc)
            {
                // AccessViolationException is rethrown; every other exception is only shown to the
                // user, so the window can still open without InitializeEvents having run.
                if (exc is AccessViolationException)
                    throw;
                AosUI.LibExceptionDisplay.Show(exc);
            }
        }
        #endregion //Constructores
        #region Sobrecargas de metodos
        protected override void OnLoaded()
        {
            try
            {
                MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }
            catch (CyretraException exc)
            {
                
                AosUI.LibExceptionDisplay.Show(exc, this, Title);
            }
            catch (Exception exc)
            {
                if (exc is AccessViolationException)
                    throw;
                AosUI.LibExceptionDisplay.Show(exc);
            }
        }
        protected override void ResyncListOnClosing()
        {
            // The owner's list is resynced only when the owner is a LibFrmSearch; any other owner
            // is left as it is.
            if (Owner != null && Owner is LibFrmSearch)
            {
                ((LibFrmSearch)Owner).ResyncList();
            }
        }
        protected override void ClearAllControls()
        {
            gucSendMailStt.ClearControl();
        }
        protected override void DisableAllFields()
        {
            gucSendMailStt.DisableControl();
        }
        #endregion //Sobrecargas de metodos
        #region Metodos Públicos

        /// <summary>
        /// For Insertar the caller's list is used and its element 0 is cleared through the model,
        /// so the list must be non-null and non-empty. Otherwise a null list is replaced by a new
        /// list holding one blank SendMailStt. The method always returns true.
        /// </summary>
        public bool InitLookAndFeelAndSetValues(IList<SendMailStt> refSendMailStt, ILibView refModel)
        {
            bool succes = true;

            insModel = refModel;

            if(Action == eAccionSR.Insertar)
            {
                insSendMailStt = refSendMailStt;
                insModel.Clear(insSendMailStt[0]);
            }
            else if (refSendMailStt == null)
            {
                insSendMailStt = new List<SendMailStt>();
                insSendMailStt.Add(new SendMailStt());
            }
            else
            {
                insSendMailStt = refSendMailStt;
            }
            gucSendMailStt.InitializeControl(insSendMailStt[0], insModel, Action, ExtendedAction);
            SetLookAndFeelForCurrentRecord();
            return succes;
        }
        #endregion //Metodos Públicos

        #region Metodos Privados del formulario
        private void SetLookAndFeelForCurrentRecord()
        {
            // An insert has no last-modified data, so that line and its title are hidden;
            // otherwise they show the operator and date of element 0, and the window binds to the
            // control.
            if (Action == eAccionSR.Insertar)
            {
                lneLastModified.Visibility = Visibility.Collapsed;
                lblTitleLastModified.Visibility = Visibility.Collapsed;
            }
            else
            {
                lneLastModified.SetContent(insSendMailStt[0].NombreOperador, insSendMailStt[0].FechaUltimaModificacion);
                DataContext = gucSendMailStt;
            }
        }

        /// <summary>
        /// Keeps the base form and the embedded control on the same validation setting.
        /// </summary>
        protected override void SetCancelValidations(bool valValue)
        {
            base.SetCancelValidations(valValue);
            gucSendMailStt.CancelValidations = valValue;
        }

        /// <summary>
        /// Every action except Actualizar shows a warning and returns false. When the control's
        /// AllowStore is false, nothing is saved and the user is warned.
        /// </summary>
        protected override bool StoreRecord(bool valStoreAndExit)
        {
            string vlErrorMessage;
            bool vlSave = false;
            switch (Action)
            {
                case eAccionSR.Actualizar:
                    if (gucSendMailStt.AllowStore)
                    {
                        gucSendMailStt.SetNavigatorValuesFromForm();
                        // Writes the control's instance back into the list, so the list holds the
                        // record that is sent to the model.
                        insSendMailStt[0] = gucSendMailStt.CurrentInstance;
                        vlSave = insModel.UpdateRecord(insSendMailStt[0], eAccionSR.Actualizar, out vlErrorMessage);
                        if (vlSave)
                        {
                            if (valStoreAndExit)
                            {
                                // Action is set to Visualizar before Close() runs.
                                base.Action = eAccionSR.Visualizar;
                                Close();
                            }
                        }
                        else
                            LibNotifier.ValidationError(this, vlErrorMessage, insModel.MessageName);
                        // Focus returns to the first field whenever the window stays open, whether
                        // or not the save succeeded.
                        if (!valStoreAndExit)
                            MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                    }
                    else 
                        LibNotifier.Warning(this, "No se pueden guardar cambios hasta que no se haya aprobado la configuración");
                    break;
                default:
                    LibNotifier.Warning(this, "Falta Programarlo para esta acción");
                    break;
            }
            return vlSave;
        }

        #endregion         
    }
}
