/*
 * Opens the mail settings window for search and consult actions, but only once the usage agreement
 * counts as accepted. The agreement check reads the stored mail settings record. If the record is
 * missing or not accepted, it shows the agreement dialog modally and then reads the record again,
 * so the result reflects what the dialog saved. The view model then runs its own check before the
 * window is built.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Uil.Settings.ViewModel;
using System.Windows;

namespace TelneVan.Aos.Uil.Settings {
    public class LibSendMailSttMenu : ILibMenuSendMailStt {
        void ILibMenuSendMailStt.Ejecuta(eAccionSR valAction, string valMailCurrentCompany, int valUseInterop) {
            // Every other action returns without showing anything.
            if (valAction == eAccionSR.Buscar || valAction == eAccionSR.Consultar) {
                if (FueAceptadoElContrato()) {
                    SendMailSttViewModel vm = new SendMailSttViewModel();
                    if (vm.FueAceptadoElContrato()) {
                        // The view model may hand back a different instance suited to the action,
                        // so the remaining setup must use the returned one.
                        vm = vm.ChooseCasoRecordUnico(valAction);
                        vm.MailCurrentCompany = valMailCurrentCompany;
                        vm.InitializeViewModel(valAction);
                        LibInputView view = new LibInputView(vm);
                        view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        // Under interop the window is owned by the application's main window and
                        // shown without blocking; otherwise it blocks as a modal dialog.
                        if (valUseInterop == 0) {
                            view.Owner = Application.Current.MainWindow;
                            view.Show();
                        }
                        else {
                            view.ShowDialog();
                        }
                    }
                }
            }
        }

        public bool FueAceptadoElContrato() {
            bool retVal = false;
            SendMailSttViewModel vm = new SendMailSttViewModel();
            SendMailStt sendMailStt = vm.FindCurrentRecord();
            // A missing record is treated like a refused agreement, so the dialog is shown in both
            // cases.
            if (sendMailStt == null || !sendMailStt.IsUserAgreementAcceptedAsBool) {
                SendMailSttContratoDeUsoViewModel vmContrato = new SendMailSttContratoDeUsoViewModel();
                LibInputView viewContrato = new LibInputView(vmContrato);
                viewContrato.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                viewContrato.ShowDialog();
                // The record is read again after the modal dialog closes. If it is still missing,
                // the result stays false.
                sendMailStt = vm.FindCurrentRecord();
                if (sendMailStt != null) {
                    retVal = sendMailStt.IsUserAgreementAcceptedAsBool;
                }
            }
            else {
                retVal = sendMailStt.IsUserAgreementAcceptedAsBool;
            }
            return retVal;
        }
    }
}
