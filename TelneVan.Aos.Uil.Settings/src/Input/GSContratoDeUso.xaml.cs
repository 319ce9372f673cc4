/*
 * Shows a usage agreement as read-only rich text, loaded from an RTF resource embedded in the
 * assembly. The load runs through InitializeControl when the DataContext becomes the agreement
 * view model. That step sets the title and the print action, fills the rich text box and then
 * locks it. Load errors are shown to the user rather than thrown, except access violations.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Catching;

namespace TelneVan.Aos.Uil.Settings.Input {
    partial class GSContratoDeUso : UserControl {

        internal bool CancelValidations { get; set;}
        internal eAccionSR Action { get; set; }
        internal string ExtendedAction { get; set; }
        internal string Title { get; private set; }

        public GSContratoDeUso() {
            InitializeComponent();
            // As the view of the usage agreement's view model (its DataTemplate), the control loads the agreement itself.
            DataContextChanged += (sender, e) => { if (e.NewValue is ViewModel.SendMailSttContratoDeUsoViewModel) { InitializeControl(); } };
        }

        string RequiredFields() {
            return "Contrato de uso";
        }

        internal void ClearControl() {
            LibApiAwp.ClearInputControls(this.gwMain.Children);
        }

        internal void DisableControl() {
            rtbContratoDeUso.IsReadOnly = true;
        }

        /// <summary>
        /// The result is always true because isOk is never changed.
        /// </summary>
        internal bool InitializeControl() {
            bool isOk = true;

            Title = "Contrato de uso";
            Action = eAccionSR.Imprimir;

            LoadEmbeddedFile("Contrato de uso Configuracion para envio de correo.rtf");
            rtbContratoDeUso.IsReadOnly = true;

            return isOk;
        }

        void LoadEmbeddedFile(string valFileName) {
            try{
                using (Stream myEmbeddedFile = GetEmbeddedFile("TelneVan.Aos.Uil.Settings", valFileName)) {
                // When no resource has the built name the stream is null, and the box stays
                // unfilled with no error shown.
                if (myEmbeddedFile != null) {
                    // The RTF is inserted at the current selection rather than replacing the whole
                    // document.
                    rtbContratoDeUso.Selection.Load(myEmbeddedFile, DataFormats.Rtf);
                    rtbContratoDeUso.CaretPosition = rtbContratoDeUso.CaretPosition.DocumentStart;
                }
                }
            } catch (CyretraException bdx) {
                LibExceptionDisplay.Show(bdx);
            } catch (Exception ex) {
                // Access violations are rethrown; every other failure is only displayed.
                if(ex is AccessViolationException) {
                    throw;
                } else {
                    LibExceptionDisplay.Show(ex);
                }
            }
        }

        Stream GetEmbeddedFile(string valAssemblyName, string valResourceFileName) {
            // The resource is looked up in the assembly of this control's type, under the built
            // name "TelneVan.Aos.Uil.Settings.Resources." plus the file name.
            Stream myEmbeddedFile = this.GetType().Assembly.GetManifestResourceStream(valAssemblyName + ".Resources." + valResourceFileName);
            return myEmbeddedFile;
        }
    }        
}
