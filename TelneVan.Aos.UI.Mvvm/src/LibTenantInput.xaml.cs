/*
 * Window that asks for a tenant name and, when Continue is pressed, writes it to Tenant.txt in a
 * product folder under the download path and then closes. Cancel only closes the window.
 * Validation rejects nothing but a null or empty name. In both handlers, any error except an
 * access violation is shown in an error dialog.
 */
using System;
using System.IO;
using System.Windows;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.UI.Mvvm {

    public partial class LibTenantInput : Window {

        private string _tenantName;

        public LibTenantInput() {
            InitializeComponent();
            initializeEvent();            
            // Starts from whatever text the text box holds after InitializeComponent.
            _tenantName = txtTenantName.Text;
        }

        private void initializeEvent(){
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            btnContinue.Click += new RoutedEventHandler(BtnContinue_Click);
        }

        private void BtnContinue_Click(object sender, RoutedEventArgs e) {
            try{
                string errorMessage = string.Empty;
                // On failure, a notification is sent through LibMessages and the window stays
                // open.
                if (IsValidTenant(txtTenantName.Text, out errorMessage)){
                    // The field is updated before the file is written because
                    // CreateTenantFileIfItDoesNotExist writes this field, not the text box.
                    _tenantName = txtTenantName.Text;
                    CreateTenantFileIfItDoesNotExist();                    
                    Close();
                } else
                    LibMessages.Notification.Send("Debe indicar el nombre del Inquilino al cual se va a conectar.");
            } catch (Exception ex){
                if (ex is AccessViolationException) throw;
                LibMessages.RaiseError.ShowError(ex,"Error");
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            try{
                Close();
            } catch (Exception ex){
                if (ex is AccessViolationException) throw;
                LibMessages.RaiseError.ShowError(ex, "Error");
            }
        }

        private bool IsValidTenant(string valTenantName, out string valErrorMessage){
            bool result = true;
            valErrorMessage = string.Empty;
            if (LibString.IsNullOrEmpty(valTenantName))
            {
                result = false;
                valErrorMessage = "El campo Nombre del Tenant es requerido.";                
            }
            return result;
        }

        private void CreateTenantFileIfItDoesNotExist(){
            try{
                string directory = Path.Combine(LibApp.DownLoadPath(), "Cyretra Software", LibProduct.GetPublicFolderName(LibDefGen.ProgramInfo.ProgramInitials));
                LibIO.CreateDir(directory);
                string pathFile = Path.Combine(directory, "Tenant.txt");
                // An existing file was left read-only by a previous save, and File.Delete fails on
                // read-only files, so its attributes are reset to Normal first.
                if (File.Exists(pathFile)){
                    File.SetAttributes(pathFile, FileAttributes.Normal);
                    File.Delete(pathFile);
                }
                LibIO.WriteLineInFile(pathFile, _tenantName, true);
                // Hides the file and makes it read-only, which is why the next save must clear
                // these attributes before deleting it.
                File.SetAttributes(pathFile, FileAttributes.ReadOnly | FileAttributes.Hidden);                
            } catch (Exception ){
                throw;
            }
        }

    }
}
