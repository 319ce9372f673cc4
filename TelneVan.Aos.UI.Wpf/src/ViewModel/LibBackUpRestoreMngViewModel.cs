/*
 * Drives the backup module screen by building a ribbon tab with backup, restore and query groups
 * and tying each button to a command gated by user permissions. Backup and restore open their own
 * editor view models, the version button opens LibBackUpInfoViewModel, and the two history buttons
 * run audit reports to the view device. On platforms other than Mono, the ribbon loses the backup
 * group, the restore group and the version button, leaving only the history buttons.
 * ExistMfcToProcess is false until InitializeViewModel runs, so backup stays disabled until then.
 * The cloud status strings are recomputed through LibBackUp on every read.
 */
using System;
using System.ComponentModel.DataAnnotations;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.Backup;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using System.Windows;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.ARRpt.Reports;

namespace TelneVan.Aos.UI.Wpf.ViewModel
{
    public class LibBackUpRestoreMngViewModel : LibGenericMngViewModel 
    {
        #region Constructores

        public LibBackUpRestoreMngViewModel() {
            // Taking Title from ModuleName keeps the window caption and the error-dialog caption
            // the same.
            Title = ModuleName;
        }

        #endregion

        #region Propiedades

        public override string ModuleName {
            get { return "Respaldo"; }
        }

        /// <summary>
        /// This flag defaults to false. On Mono, InitializeViewModel sets it from LibBackUp using
        /// the backup controller's table; on other platforms it is set to true.
        /// </summary>
        private bool ExistMfcToProcess { get; set; }

        #endregion

        #region Comandos

        /// <summary>
        /// The parameter comes from each button's CommandParameter: Full for all companies,
        /// CurrentCompany for the current one.
        /// </summary>
        public RelayCommand<eBackUpType?> BackupCommand { get; private set; }

        /// <summary>
        /// The parameter comes from the restore buttons: true for a current-version backup, false
        /// for a previous-version one.
        /// </summary>
        public RelayCommand<bool?> RestoreCommand { get; private set; }

        public RelayCommand ViewInfoCommand { get; private set; }

        public RelayCommand ViewBackUpLogCommand { get; private set; }

        public RelayCommand ViewRestoreLogCommand { get; private set; }

        /// <summary>
        /// A fresh LibBackUp query runs on each read, and no change notification is raised, so a
        /// bound view shows the value from its last read.
        /// </summary>
        public string NumberOfDaysBacklessMiBackup {
            get { return GetNumberOfDaysBacklessMiBackup(); }
        }

        public string DateLastCloudBackUp {
            get { return GetDateLastCloudBackUp(); }
        }

        /// <summary>
        /// Each read builds a new LibBackUp and asks it again, so nothing is cached between reads.
        /// </summary>
        private bool IsConfiguredBackUpInTheCloud {
            get { return new LibBackUp().IsConfiguredBackUpInTheCloud(); }
        }

        /// <summary>
        /// Visibility follows the structure check directly, and no notification is raised when that
        /// check's result changes.
        /// </summary>
        public bool IsVisibleInformationMiBackup {
            get { return this.IsValidStructureMiBackup; }

        }
        private bool IsValidStructureMiBackup {
            get { return new LibBackUp().IsValidStructureMiBackup(); }

        }
        #endregion

        #region Metodos

        protected override void InitializeCommands() {
            base.InitializeCommands();
            // The ribbon buttons copy these command references when they are built, so a button
            // created before this method runs would hold null.
            BackupCommand = new RelayCommand<eBackUpType?>(ExecuteBackupCommand, CanExecuteBackupCommand);
            RestoreCommand = new RelayCommand<bool?>(ExecuteRestoreCommand, CanExecuteRestoreCommand);
            ViewInfoCommand = new RelayCommand(ExecuteViewInfoCommand, CanExecuteViewInfoCommand);
            ViewBackUpLogCommand = new RelayCommand(ExecuteViewBackUpLogCommand, CanExecuteViewBackUpLogCommand);
            ViewRestoreLogCommand = new RelayCommand(ExecuteViewRestoreLogCommand, CanExecuteViewRestoreLogCommand);
        }

        #region Ribbon Bar

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            RibbonData.AddTabData(CreateModuleRibbonTab());
            // Controls are removed only when the tab collection has entries and the platform is
            // not Mono; on Mono all seven buttons stay.
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0 && LibSessionParameters.PlatformArchitecture != ePlatformArchitecture.Mono) {
                // These names must match the group and button labels used in the Create methods
                // below, or nothing is removed.
                RibbonData.RemoveRibbonGroup("Respaldar");
                RibbonData.RemoveRibbonGroup("Restaurar");
                RibbonData.RemoveRibbonControl("Consultar", "Versión del Respaldo");
                    }
        }
            
        private Mvvm.Ribbon.LibRibbonTabData CreateModuleRibbonTab() {
            // The order of this list sets the on-screen order of the groups: backup, restore, then
            // query.
            return new Mvvm.Ribbon.LibRibbonTabData(ModuleName) {
                GroupDataCollection =
                {
                    CreateBackUpRibbonGroup(),
                    CreateRestoreRibbonGroup(),
                    CreateConsultRibbonGroup()
                }
            };
        }

        private Mvvm.Ribbon.LibRibbonGroupData CreateBackUpRibbonGroup() {
            var __Item=new Mvvm.Ribbon.LibRibbonGroupData("Respaldar") {
                ControlDataCollection = 
                {
                    new Mvvm.Ribbon.LibRibbonButtonData() {
                        // Both backup buttons share BackupCommand and differ only by
                        // CommandParameter; the key tips run from 1 to 7 across all three groups.
                        Label = "Todas las Empresas",
                        LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/backup.png", UriKind.Relative),
                        Command = BackupCommand,
                        CommandParameter = eBackUpType.Full,
                        ToolTipDescription = "Todas las Empresas",
                        ToolTipTitle = "Respaldar",
                        KeyTip = "1"
                    },

                    new Mvvm.Ribbon.LibRibbonButtonData() {
                        Label = "Empresa Actual",
                        LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/backup.png", UriKind.Relative),
                        Command = BackupCommand,
                        CommandParameter = eBackUpType.CurrentCompany,
                        ToolTipDescription = "Empresa Actual",
                        ToolTipTitle = "Respaldar",
                        KeyTip = "2"
                    }
                }
            };
            // A new group is built on every call, so each call to InitializeRibbon adds fresh
            // buttons.
            return __Item;
        }

        private Mvvm.Ribbon.LibRibbonGroupData CreateRestoreRibbonGroup() {
            var __Item=new Mvvm.Ribbon.LibRibbonGroupData("Restaurar") {
                ControlDataCollection = 
                {
                    new Mvvm.Ribbon.LibRibbonButtonData() {
                        // Both restore buttons share RestoreCommand, and the boolean parameter
                        // selects current or previous version.
                        Label = "Restaurar Respaldo de Versión Actual",
                        LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/restore.png", UriKind.Relative),
                        Command = RestoreCommand,
                        CommandParameter = true,
                        ToolTipDescription = "Restaurar Respaldo de Versión Actual",
                        ToolTipTitle = "Restaurar",
                        KeyTip = "3"
                    },

                    new Mvvm.Ribbon.LibRibbonButtonData() {
                        Label = "Restaurar Respaldo de Versión Anterior",
                        LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/restore.png", UriKind.Relative),
                        Command = RestoreCommand,
                        CommandParameter = false,
                        ToolTipDescription = "Restaurar Respaldo de Versión Anterior",
                        ToolTipTitle = "Restaurar",
                        KeyTip = "4"
                    }
                }
            };
            return __Item;
        }

        private Mvvm.Ribbon.LibRibbonGroupData CreateConsultRibbonGroup() {
            var __Item=new Mvvm.Ribbon.LibRibbonGroupData("Consultar") {
                ControlDataCollection = 
                {
                    new Mvvm.Ribbon.LibRibbonButtonData() {
                        // InitializeRibbon removes this control by its label off Mono, so renaming
                        // the label requires changing the removal call too.
                        Label = "Versión del Respaldo",
                        LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/read.png", UriKind.Relative),
                        Command = ViewInfoCommand,
                        ToolTipDescription = "Versión del Respaldo",
                        ToolTipTitle = "Consultas",
                        KeyTip = "5"
                    },

                    new Mvvm.Ribbon.LibRibbonButtonData() {
                        Label = "Historial de Respaldo",
                        LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/datalog.png", UriKind.Relative),
                        Command = ViewBackUpLogCommand,
                        ToolTipDescription = "Historial de Respaldo",
                        ToolTipTitle = "Consultas",
                        KeyTip = "6"
                    },

                    new Mvvm.Ribbon.LibRibbonButtonData() {
                        Label = "Historial de Restauración",
                        LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/datalog.png", UriKind.Relative),
                        Command = ViewRestoreLogCommand,
                        ToolTipDescription = "Historial de Restauración",
                        ToolTipTitle = "Consultas",
                        KeyTip = "7"
                    }
                }
            };
            return __Item;
        }
        #endregion

        #region Metodos de Commandos
        private void ExecuteBackupCommand(eBackUpType? valeBackUpType) {
            try {
                // Backup settings are initialized on every run, not only in InitializeViewModel.
                LibGlobalValues.Instance.BackupSettings.Initialize();
                // Casting a null parameter throws InvalidOperationException, which the general
                // handler below shows as an error.
                LibBackUpViewModel __LibBackUpViewModel = new LibBackUpViewModel((eBackUpType)valeBackUpType);
                // The editor's result is not used.
                bool? __Resp = LibMessages.EditViewModel.ShowEditor(__LibBackUpViewModel, true);
            } catch(AccessViolationException) {
                throw;
            } catch(Exception exc) {
                LibMessages.RaiseError.ShowError(exc, ModuleName);
            }
        }


        private void ExecuteRestoreCommand(bool? valProcessCurrentVersion) {
            try {
                // When restore is not allowed, nothing opens and no message is shown.
                if (LibGlobalValues.Instance.RestoreSettings.IsRestoreDataAllowed()) {
                    // A null parameter fails the cast the same way as in ExecuteBackupCommand.
                    LibRestoreViewModel __LibRestoreViewModel = new LibRestoreViewModel((bool)valProcessCurrentVersion);
                    LibMessages.EditViewModel.ShowEditor(__LibRestoreViewModel, true);
                    // Backup enablement is re-queried after the editor closes, but
                    // ExistMfcToProcess is not recomputed here, so only permission results can
                    // change.
                    BackupCommand.RaiseCanExecuteChanged();
                }
            } catch(AccessViolationException) {
                throw;
            } catch(Exception exc) {
                LibMessages.RaiseError.ShowError(exc, ModuleName);
            }
        }

        private void ExecuteViewInfoCommand() {
            try {
                // A new instance each time means the dialog starts with empty fields.
                LibBackUpInfoViewModel __LibBackUpInfoViewModel = new LibBackUpInfoViewModel();
                bool? __Resp = LibMessages.EditViewModel.ShowEditor(__LibBackUpInfoViewModel, true);
            } catch(AccessViolationException) {
                throw;
            } catch(Exception exc) {
                LibMessages.RaiseError.ShowError(exc, ModuleName);
            }
        }

        private void ExecuteViewBackUpLogCommand() {
            try {
                // The report goes to the view device in XLS format, tagged with the current
                // program's initials.
                var __Dialog=new LibBackupAuditHistory(ePrintingDevice.View, eExportFileFormat.XLS) {
                    ProgramInitials = LibDefGen.ProgramInfo.ProgramInitials,
                };
                // The report is generated first and then sent to the device.
                __Dialog.RunReport();
                __Dialog.SendReportToDevice();
            } catch(AccessViolationException) {
                throw;
            } catch(Exception exc) {
                LibMessages.RaiseError.ShowError(exc, ModuleName);
            }
        }

        private void ExecuteViewRestoreLogCommand() {
            try {
                var __Dialog=new LibRestoreAuditHistory(ePrintingDevice.View, eExportFileFormat.XLS) {
                    ProgramInitials = LibDefGen.ProgramInfo.ProgramInitials,
                };
                __Dialog.RunReport();
                __Dialog.SendReportToDevice();
            } catch(AccessViolationException) {
                throw;
            } catch(Exception exc) {
                LibMessages.RaiseError.ShowError(exc, ModuleName);
            }
        }

        /// <summary>
        /// Determina si el comando de Respaldo puede ejecutarse o no.
        /// </summary>
        public bool CanExecuteBackupCommand(eBackUpType? valBackUpType) {
            // The parameter is ignored, so both backup buttons are enabled or disabled together.
            return ExistMfcToProcess && LibSecurityManager.CurrentUserHasAccessTo("Respaldo", "Respaldar");
        }

        /// <summary>
        /// Determina si el comando de Restore puede ejecutarse o no.
        /// </summary>
        public bool CanExecuteRestoreCommand(bool? valProcessCurrentVersion = false) {
            // Both a supervisor check and the restore right are required; the parameter is
            // ignored.
            return LibSecurityManager.CurrentUserIsSuperviser() && LibSecurityManager.CurrentUserHasAccessTo("Respaldo", "Restaurar");
        }

        /// <summary>
        /// Determina si el comando de Mostrar informacion de un respaldo puede ejecutarse o no.
        /// </summary>
        public bool CanExecuteViewInfoCommand() {
            // Query access is granted to anyone who could back up or restore; for example, on Mono
            // before InitializeViewModel only the restore rule can qualify.
            return (ExistMfcToProcess && LibSecurityManager.CurrentUserHasAccessTo("Respaldo", "Respaldar")) || CanExecuteRestoreCommand(false);
        }    

        public bool CanExecuteViewBackUpLogCommand() {
            return (ExistMfcToProcess && LibSecurityManager.CurrentUserHasAccessTo("Respaldo", "Respaldar")) || CanExecuteRestoreCommand(false);
        }

        public bool CanExecuteViewRestoreLogCommand() {
            return (ExistMfcToProcess && LibSecurityManager.CurrentUserHasAccessTo("Respaldo", "Respaldar")) || CanExecuteRestoreCommand(false);
        }


        /// <summary>
        /// The result is empty when the structure check fails, "Pendiente por configurar" when the
        /// cloud is not configured, and otherwise the day count as text.
        /// </summary>
        private string GetNumberOfDaysBacklessMiBackup() {
            var __Valor = string.Empty;
            if (IsValidStructureMiBackup) {
                if (!IsConfiguredBackUpInTheCloud) {
                    __Valor = "Pendiente por configurar";
                } else {
                    __Valor = new LibBackUp().NumberOfDaysBacklessCloud().ToString();
                }
            }
            // Calling ToString on a string returns the same text.
            return __Valor.ToString();
        }

        private string GetDateLastCloudBackUp() {
            var __Valor = string.Empty; 
            if (IsValidStructureMiBackup) {
                if (!IsConfiguredBackUpInTheCloud) {
                    __Valor = "Pendiente por configurar";
                } else {
                    // The date is written day first, with two-digit day and month and a four-digit
                    // year.
                    __Valor = LibConvert.ToStr(new LibBackUp().DateLastCloudBackUp(), "dd/MM/yyyy");
                }
            }
            return __Valor;
        }

        public void InitializeViewModel() {
            // Only on Mono are both settings initialized and the flag computed; elsewhere the flag
            // is set to true without any check.
            if (LibSessionParameters.PlatformArchitecture == ePlatformArchitecture.Mono) {
                LibGlobalValues.Instance.BackupSettings.Initialize();
                LibGlobalValues.Instance.RestoreSettings.Initialize();
                // This call must follow BackupSettings.Initialize, because it reads that object's
                // Controller.TableName.
                ExistMfcToProcess = new LibBackUp().ExistMfcToProcess(LibGlobalValues.Instance.BackupSettings.Controller.TableName);
            } else {
                ExistMfcToProcess = true;
            }
        }
        
        #endregion
        #endregion
    }
}
