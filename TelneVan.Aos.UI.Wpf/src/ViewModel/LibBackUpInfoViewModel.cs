/*
 * Lets the user pick a backup file and shows the product and version details recorded inside it.
 * The search command first clears the four displayed fields. It then asks the messaging layer for
 * a file path, starting in the current program's per-user data folder. That path goes to the
 * restore component, which returns the backup's version information as XML, read as a Zip archive.
 * When XML comes back, the product initials, database version and program version are taken from
 * its "Table1" entries. Each property raises change notification only when its value really
 * changes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Linq;
using System.Windows.Forms;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.Backup;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;

namespace TelneVan.Aos.UI.Wpf.ViewModel
{
    /// <summary>
	/// LibBackUpInfoViewModel: Muestra la informacion del respaldo seleccionado.
    /// </summary>
    public class LibBackUpInfoViewModel : LibGenericViewModel 
    {
        #region Constructores
        /// <summary>
        /// LibBackUpInfoViewModel: Muestra la informacion del respaldo seleccionado.
        /// </summary>
        public LibBackUpInfoViewModel() {
            // The window caption is the same text that ModuleName returns, so the title and
            // error-dialog captions match.
            Title = "Versión del Respaldo";
		}
        #endregion //Constructores

        #region Propiedades

        #region ModuleName Property
        public override string ModuleName {
            get { return "Versión del Respaldo"; }
        }
        #endregion //ModuleName

        #region BackUpPath Property
        /// <summary>
        /// The setter passes this constant to RaisePropertyChanged, so bindings and the setter
        /// share one spelling; the other properties below follow the same pattern.
        /// </summary>
        public const string BackUpPathPropertyName = "BackUpPath";
        private string _BackUpPath;
        public string BackUpPath {
            get {
                return _BackUpPath;
            }

            set {
                // Comparing before assigning means setting the same value twice raises no
                // notification; for example, assigning "" while the path is already "" does
                // nothing.
                if(_BackUpPath != value) {
                    _BackUpPath = value;
                    RaisePropertyChanged(BackUpPathPropertyName);
                }
            }
        }
        #endregion //BackUpPath

        #region Producto Property
        public const string ProductoPropertyName = "Producto";
        private string _Producto;
        public string Producto {
            get {
                return _Producto;
            }

            set {
                if(_Producto != value) {
                    _Producto = value;
                    RaisePropertyChanged(ProductoPropertyName);
                }
            }
        }
        #endregion //Producto

        #region VersionProducto Property
        public const string VersionProductoPropertyName = "VersionProducto";
        private string _VersionProducto;
        public string VersionProducto {
            get {
                return _VersionProducto;
            }

            set {
                if(_VersionProducto != value) {
                    _VersionProducto = value;
                    RaisePropertyChanged(VersionProductoPropertyName);
                }
            }
        }
        #endregion //VersionProducto

        #region VersionBaseDeDatos Property
        public const string VersionBaseDeDatosPropertyName = "VersionBaseDeDatos";
        private string _VersionBaseDeDatos;
        public string VersionBaseDeDatos {
            get {
                return _VersionBaseDeDatos;
            }

            set {
                if(_VersionBaseDeDatos != value) {
                    _VersionBaseDeDatos = value;
                    RaisePropertyChanged(VersionBaseDeDatosPropertyName);
                }
            }
        }
        #endregion //VersionBaseDeDatos

        #region Creado Property
        public const string CreadoPropertyName = "Creado";
        private string _Creado;
        public string Creado {
            get {
                return _Creado;
            }

            set {
                if(_Creado != value) {
                    _Creado = value;
                    RaisePropertyChanged(CreadoPropertyName);
                }
            }
        }
        #endregion //Creado

        #endregion //Propiedades

        #region Commands

        /// <summary>
        /// This property stays null until InitializeCommands runs, so the view can bind to it only
        /// after that point.
        /// </summary>
        public RelayCommand SearchPathCommand { get; private set; }

        #endregion


        #region Metodos
        protected override void InitializeLookAndFeel() {
            base.InitializeLookAndFeel();
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            // The command is rebuilt each time InitializeCommands runs, and its enablement comes
            // from CanExecuteSearchPathCommand.
            SearchPathCommand = new RelayCommand(ExecuteSearchPathCommand, CanExecuteSearchPathCommand);
        }

        /// <summary>
        /// Servicio encargado de permitir el dialogo de buscar ubicacion
        /// </summary>
        private bool CanExecuteSearchPathCommand() {
            // The dialog has no precondition, so this always returns true.
            return true;
        }

        #region Metodos de Comandos

        /// <summary>
        /// Ejecuta el metodo de buscar un ubicacion referente al respaldo que se deseea visualizar
        /// </summary>
        private void ExecuteSearchPathCommand() {
            try {
                    // Clearing the fields before the dialog opens keeps the previous backup's
                    // details from showing if the new selection yields no XML.
                    Producto = "";
                    VersionProducto = "";
                    VersionBaseDeDatos = "";
                    Creado = "";
                    // The dialog starts in the per-user data folder for the current program's
                    // initials, and whatever it returns becomes BackUpPath.
                    BackUpPath = LibMessages.OpenFile.Send(this, "Seleccione archivo de respaldo.", "Archivo .zip (*.zip)|*.zip|Todos los archivos (*.*)|*.*", LibDefGen.DataPathUser(LibDefGen.ProgramInfo.ProgramInitials));
                
                    // The file is always read as Zip, even when the user picked it through the
                    // "all files" filter.
                    XElement __Element = new LibRestore().InfoVersionBackUp(eCompressionType.Zip, this.BackUpPath);

                    // A null result leaves all four fields empty, as they were cleared above.
                    if(__Element != null) {
                        this.Producto = LibXml.GetPropertyString(__Element, "Table1", "InitialsOfProgram");
                        this.VersionBaseDeDatos = LibXml.GetPropertyString(__Element, "Table1", "DataBaseCurrentVersion");
                        this.VersionProducto = LibXml.GetPropertyString(__Element, "Table1", "ProgramCurrentVersion");
                    }
            } catch(AccessViolationException) {
                // Rethrowing here keeps this exception from reaching the general handler below.
                throw;
            } catch(Exception exc) {
                // Any other failure, from the dialog or from reading the archive, is shown with
                // the module name as caption; fields already assigned before the failure keep
                // their values.
                LibMessages.RaiseError.ShowError(exc, ModuleName);
            }
        }

        #endregion
        #endregion
    }
}
