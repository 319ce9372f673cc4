/*
 * Checks on request whether database backup is fully set up and tells the user through a
 * notification when it is not. StartsConfigurationValidation does nothing unless the product is
 * compatible and the SQL Server version is 2008 or later. It then asks for the audit history to be
 * configured if it is missing, or offers cloud backup if history exists but cloud backup is off.
 * Notifications pass through a wrapper that swallows every failure except an access violation.
 */
using System;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.Backup;
using TelneVan.Aos.Dal;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.UI.Mvvm {

    public static class LibMiBackupProcess {

        public static void StartsConfigurationValidation (){

            LibBackupAudit backupAudit = new LibBackupAudit();
            LibBackUp backup= new LibBackUp();

            // Both checks must pass; if either fails, no message is shown at all.
            if (IsCompatibleProduct() && LibDBVersion.SqlServerVersionIs2008OrHigher()) { 
                if (backupAudit.IsSetBackupAuditHistory()) {
                    // No message is shown when history is set and cloud backup is already
                    // configured.
                    if (!backup.IsConfiguredBackUpInTheCloud()) {
                        NotificationSend("Usted dispone del Servicio de mi-BackÚp, para realizar respaldos automáticos en la nube de esta base de datos Configure y asegure su información", "Respaldo");
                    }
                }else{
                    NotificationSend("Complete la configuración del Histórico de Respaldo. Diríjase al menú de Configuración de Sistema", "Respaldo");
                }

            }
        }

        /// <summary>
        /// Any exception other than AccessViolationException is discarded, so a failed notification
        /// never interrupts the validation that called it.
        /// </summary>
        private static bool NotificationSend(string valMessage, string valTitle) {
            bool result = false;
            try {
                LibMessagesBase.NotificationsPAS.NotificationSend(new NotificationSendMessage {
                    Message = valMessage,
                    Title = valTitle,
                });
            } catch (AccessViolationException) {
                throw;
            } catch (Exception) {
            }
            return result;
        }

        private static bool IsCompatibleProduct() {
            bool result = true;
            result = !LibDefGen.IsInternalSystem();
            // Compatible only when the system is not internal and the running program's initials
            // differ from those returned by LibProduct.GetInitialsRet.
            result = !LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsRet()) && result;
            return result;
        }

    }
}
