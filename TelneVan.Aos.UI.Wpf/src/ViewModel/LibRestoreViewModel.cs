/*
 * Runs the restore of one backup file, in one of two modes fixed by the constructor flag. Choosing
 * a file clears the shown data and disables restore, reads the version block from the zip through
 * LibRestore, and fills Producto, VersionBaseDeDatos and VersionProducto. It then judges the
 * backup against the running program with BackUpAppliesForRestore. The result goes into
 * BackUpIsValid, which is the CanExecute of RestoreCommand, so the ribbon button only enables for
 * an accepted backup. Restoring hands BackUpPath to the modal LibFrmBackUp form and then closes
 * this view.
 */
using System;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;

namespace TelneVan.Aos.UI.Wpf.ViewModel
{
    /// <summary>
    /// LibRestoreViewModel: restauración de un respaldo de la versión actual o de una versión anterior.
    /// Lee la información de versión del respaldo elegido; sólo un respaldo de las mismas siglas y de la
    /// versión pedida (misma versión de base de datos, o una anterior) pasa a la restauración, que
    /// hace la ventana de restauración de la librería (LibFrmBackUp).
    /// </summary>
    public class LibRestoreViewModel : LibGenericViewModel
    {
        #region Constructores

        /// <summary>
        /// ProcessCurrentVersion is assigned before Title because ModuleName, and so the title, is
        /// read from that flag.
        /// </summary>
        public LibRestoreViewModel(bool initProcessCurrentVersion) {
            ProcessCurrentVersion = initProcessCurrentVersion;
            Title = ModuleName;
        }

        #endregion //Constructores

        #region Propiedades

        /// <summary>
        /// The mode flag picks this text, and the same text titles the warning and error boxes.
        /// </summary>
        public override string ModuleName {
            get { return ProcessCurrentVersion ? "Restaurar Respaldo de Versión Actual" : "Restaurar Respaldo de Versión Anterior"; }
        }

        /// <summary>
        /// Fixed at construction; it selects which of the last two version checks in
        /// BackUpAppliesForRestore applies.
        /// </summary>
        public bool ProcessCurrentVersion { get; private set; }

        public const string BackUpPathPropertyName = "BackUpPath";
        private string _BackUpPath;
        /// <summary>
        /// Raises PropertyChanged only when the path really changes; the same pattern holds for the
        /// three info properties below.
        /// </summary>
        public string BackUpPath {
            get { return _BackUpPath; }
            set {
                if (_BackUpPath != value) {
                    _BackUpPath = value;
                    RaisePropertyChanged(BackUpPathPropertyName);
                }
            }
        }

        public const string ProductoPropertyName = "Producto";
        private string _Producto;
        public string Producto {
            get { return _Producto; }
            set {
                if (_Producto != value) {
                    _Producto = value;
                    RaisePropertyChanged(ProductoPropertyName);
                }
            }
        }

        public const string VersionProductoPropertyName = "VersionProducto";
        private string _VersionProducto;
        public string VersionProducto {
            get { return _VersionProducto; }
            set {
                if (_VersionProducto != value) {
                    _VersionProducto = value;
                    RaisePropertyChanged(VersionProductoPropertyName);
                }
            }
        }

        public const string VersionBaseDeDatosPropertyName = "VersionBaseDeDatos";
        private string _VersionBaseDeDatos;
        public string VersionBaseDeDatos {
            get { return _VersionBaseDeDatos; }
            set {
                if (_VersionBaseDeDatos != value) {
                    _VersionBaseDeDatos = value;
                    RaisePropertyChanged(VersionBaseDeDatosPropertyName);
                }
            }
        }

        public const string BackUpIsValidPropertyName = "BackUpIsValid";
        private bool _BackUpIsValid;
        /// <summary>
        /// The setter dereferences RestoreCommand, so this is set only after InitializeCommands has
        /// created it. Each real change re-queries the restore button's enabled state through
        /// RaiseCanExecuteChanged.
        /// </summary>
        public bool BackUpIsValid {
            get { return _BackUpIsValid; }
            private set {
                if (_BackUpIsValid != value) {
                    _BackUpIsValid = value;
                    RaisePropertyChanged(BackUpIsValidPropertyName);
                    RestoreCommand.RaiseCanExecuteChanged();
                }
            }
        }

        #endregion //Propiedades

        #region Commands

        public RelayCommand SearchPathCommand { get; private set; }

        public RelayCommand RestoreCommand { get; private set; }

        #endregion

        #region Metodos

        /// <summary>
        /// RestoreCommand's CanExecute reads BackUpIsValid, so the restore button stays disabled
        /// until a search has accepted a backup.
        /// </summary>
        protected override void InitializeCommands() {
            base.InitializeCommands();
            SearchPathCommand = new RelayCommand(ExecuteSearchPathCommand);
            RestoreCommand = new RelayCommand(ExecuteRestoreCommand, () => BackUpIsValid);
        }

        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            // The Restaurar button is inserted at index 0 of the first group of the first tab,
            // ahead of what the base ribbon put there. With no tabs, nothing is added.
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(0, new LibRibbonButtonData() {
                    Label = "Restaurar",
                    LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/restore.png", UriKind.Relative),
                    Command = RestoreCommand,
                    ToolTipDescription = "Restaura la información del respaldo seleccionado.",
                    ToolTipTitle = "Restaurar",
                    IsVisible = true
                });
            }
        }

        /// <summary>
        /// Un respaldo se puede restaurar desde "versión actual" si su versión de base de datos es la
        /// actual, y desde "versión anterior" si es menor; nunca uno de otro programa ni uno posterior.
        /// </summary>
        internal static bool BackUpAppliesForRestore(bool valProcessCurrentVersion, string valBackUpInitials, string valBackUpDbVersion, string valCurrentInitials, string valCurrentDbVersion, out string outMessage) {
            // An empty message means accepted. The checks run in order and the first one that
            // fails sets the only message, so a backup with a foreign program and a newer version
            // reports only the program mismatch.
            outMessage = string.Empty;
            if (LibString.IsNullOrEmpty(valBackUpDbVersion, true)) {
                outMessage = "El archivo seleccionado no contiene información de versión de un respaldo.";
            } else if (!LibString.IsNullOrEmpty(valBackUpInitials, true) && !LibString.S1IsEqualToS2(valBackUpInitials, valCurrentInitials)) {
                outMessage = "Las siglas del programa del respaldo seleccionado no coinciden con las del programa actual.";
            } else if (LibVersionApp.VersionAIsGreaterThanVersionB(valBackUpDbVersion, valCurrentDbVersion)) {
                outMessage = "El respaldo contiene información de una versión de base de datos superior a la de este sistema. Para poder restaurarlo debe primero actualizar su programa.";
            } else if (valProcessCurrentVersion && LibVersionApp.VersionAIsGreaterThanVersionB(valCurrentDbVersion, valBackUpDbVersion)) {
                outMessage = "El respaldo es de una versión anterior. Use \"Restaurar Respaldo de Versión Anterior\".";
            } else if (!valProcessCurrentVersion && !LibVersionApp.VersionAIsGreaterThanVersionB(valCurrentDbVersion, valBackUpDbVersion)) {
                outMessage = "El respaldo es de la versión actual. Use \"Restaurar Respaldo de Versión Actual\".";
            }
            return outMessage.Length == 0;
        }

        private void ExecuteSearchPathCommand() {
            try {
                // Clearing first means a cancelled dialog or a failed read never leaves the last
                // file's data shown or restore enabled.
                Producto = "";
                VersionProducto = "";
                VersionBaseDeDatos = "";
                BackUpIsValid = false;
                BackUpPath = LibMessages.OpenFile.Send(this, "Seleccione archivo de respaldo.", "Archivo .zip (*.zip)|*.zip|Todos los archivos (*.*)|*.*", LibDefGen.DataPathUser(LibDefGen.ProgramInfo.ProgramInitials));
                // A null or empty result, as from a cancelled dialog, ends the command with
                // BackUpIsValid still false.
                if (LibString.IsNullOrEmpty(BackUpPath, true)) {
                    return;
                }
                // When no version block comes back, the three fields stay empty. The first check
                // in BackUpAppliesForRestore then refuses the file for lacking version info.
                XElement __Element = new LibRestore().InfoVersionBackUp(eCompressionType.Zip, BackUpPath);
                if (__Element != null) {
                    Producto = LibXml.GetPropertyString(__Element, "Table1", "InitialsOfProgram");
                    VersionBaseDeDatos = LibXml.GetPropertyString(__Element, "Table1", "DataBaseCurrentVersion");
                    VersionProducto = LibXml.GetPropertyString(__Element, "Table1", "ProgramCurrentVersion");
                }
                string __Message;
                // The current side comes from LibDefGen.ProgramInfo: the running program's
                // initials and database version.
                BackUpIsValid = BackUpAppliesForRestore(ProcessCurrentVersion, Producto, VersionBaseDeDatos, LibDefGen.ProgramInfo.ProgramInitials, LibDefGen.ProgramInfo.DataBaseVersion, out __Message);
                if (!BackUpIsValid) {
                    LibMessages.MessageBox.Warning(this, __Message, ModuleName);
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception exc) {
                LibMessages.RaiseError.ShowError(exc, ModuleName);
            }
        }

        private void ExecuteRestoreCommand() {
            try {
                TelneVan.Backup.LibFrmBackUp __Form = new TelneVan.Backup.LibFrmBackUp();
                // The form receives the program and logic-unit directories plus the chosen backup
                // path; it does the actual restore.
                __Form.InitLookAndFeelForRestore(null, LibWorkPaths.ProgramDir, LibWorkPaths.LogicUnitDir, BackUpPath);
                __Form.ShowDialog();
                // DialogResult is true only when the form ends with at least one company checked.
                DialogResult = __Form.CompaniesCheckedIndicesCount > 0;
                __Form.Dispose();
                // The view asks to close whatever the form's outcome.
                RaiseRequestCloseEvent();
            } catch (AccessViolationException) {
                throw;
            } catch (Exception exc) {
                LibMessages.RaiseError.ShowError(exc, ModuleName);
            }
        }

        #endregion
    }
}
