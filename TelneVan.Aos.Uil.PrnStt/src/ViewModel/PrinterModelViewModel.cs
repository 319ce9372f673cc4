/*
 * Holds the edit and view state of a single printer model. Each property writes through to the
 * wrapped PrinterModel, marks the view model dirty and raises a change notice. The constructor
 * builds a detail manager over the model's list of printer codes. It subscribes to that manager's
 * events so that created and deleted codes are added to or removed from the same list, and edits
 * update the dirty flag. FindCurrentRecord reloads the model by its key through the
 * "PrinterModelGET" procedure.
 */
using System;
using System.Collections.Generic;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Validation;
using System.Linq;
using TelneVan.Aos.UI.Mvvm.Command;
using System.Windows.Media;
using System.Windows;
using TelneVan.Aos.Brl.PrnStt;


namespace TelneVan.Aos.Uil.PrnStt.ViewModel {
    public class PrinterModelViewModel : LibInputMasterViewModel<PrinterModel> {
        #region Variables        

        #endregion //Variables
        #region Constantes
        /// <summary>
        /// These strings are the names passed to RaisePropertyChanged, so renaming a property
        /// requires updating its constant too.
        /// </summary>
        public const string PrinterModelPropertyName = "PrinterModel";
        public const string AppliesForPropertyName = "AppliesFor";
        public const string CanPrintInTextModePropertyName = "CanPrintInTextMode";
        public const string SeccionPrinterCodePropertyName = "SeccionPrinterCode";
        public const string NombreOperadorPropertyName = "NombreOperador";
        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
        #endregion //Constantes
        #region Commands        

        #endregion //Commands
        #region Var Controls

        #endregion Var Controls
        #region Propiedades
        
        public override string ModuleName {
            get {
                return "Modelo de Impresora";
            }
        }

        /// <summary>
        /// Shown as a 300-wide grid column sorted on the "Model" member. The value is required, and
        /// the setter follows the same pattern as the other properties.
        /// </summary>
        [LibGridColum("Modelo de Impresora", Width = 300, DbMemberPath = "Model")]
        [LibRequired(ErrorMessage = "El campo Modelo de Impresora es requerido.")]
        public string PrinterModel {
            get {
                return Model.Model;
            }
            // Only a real change sets IsDirty and raises the notice, so assigning the same value
            // leaves the record clean.
            set {
                if (Model.Model != value) {
                    Model.Model = value;
                    IsDirty = true;
                    RaisePropertyChanged(PrinterModelPropertyName);
                }
            }
        }

        [LibGridColum("Aplica Para", Width = 300, DbMemberPath = "AppliesFor")]
        public string AppliesFor {
            get {
                return Model.AppliesFor;
            }
            set {
                if (Model.AppliesFor != value) {
                    Model.AppliesFor = value;
                    IsDirty = true;
                    RaisePropertyChanged(AppliesForPropertyName);
                }
            }
        }

        /// <summary>
        /// Maps to the model's bool view of the text-mode flag and is shown as a Boolean grid
        /// column.
        /// </summary>
        [LibGridColum("Puede Imprimir en Modo Texto?", eGridColumType.Boolean, Width = 200)]
        public bool CanPrintInTextMode {
            get {
                return Model.CanPrintInTextModeAsBool;
            }
            set {
                if (Model.CanPrintInTextModeAsBool != value) {
                    Model.CanPrintInTextModeAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(CanPrintInTextModePropertyName);
                }
            }
        }

        /// <summary>
        /// The model key can be edited only while inserting and enabled. In Modificar or Consultar
        /// this is false, so an existing key stays fixed.
        /// </summary>
        public bool IsEnabledPrinterModel {
            get {
                return this.IsEnabled && Action == eAccionSR.Insertar;
            }
        }

        public string NombreOperador {
            get {
                return Model.NombreOperador;
            }
            set {
                if (Model.NombreOperador != value) {
                    Model.NombreOperador = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreOperadorPropertyName);
                }
            }
        }

        public DateTime FechaUltimaModificacion {
            get {
                return Model.FechaUltimaModificacion;
            }
            set {
                if (Model.FechaUltimaModificacion != value) {
                    Model.FechaUltimaModificacion = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaUltimaModificacionPropertyName);
                }
            }
        }

        /// <summary>
        /// Supplies every eInsertSource value, for example as choices in a list.
        /// </summary>
        public eInsertSource[] ArrayInsertSource {
            get {
                return LibEnumHelper<eInsertSource>.GetValuesInArray();
            }
        }

        /// <summary>
        /// Assigned by InitializeDetails in the constructor. The three command properties below
        /// read it directly, so they require InitializeDetails to have run first.
        /// </summary>
        public PrinterCodeMngViewModel DetailPrinterCode {
            get;
            set;
        }

        public RelayCommand<string> CreatePrinterCodeCommand {
            get {
                return DetailPrinterCode.CreateCommand;
            }
        }

        public RelayCommand<string> UpdatePrinterCodeCommand {
            get {
                return DetailPrinterCode.UpdateCommand;
            }
        }

        public RelayCommand<string> DeletePrinterCodeCommand {
            get {
                return DetailPrinterCode.DeleteCommand;
            }
        }

        public string DescriptiveInformations {
            get {
                return @"En este apartado usted puede consultar los Modelos de Impresoras con los cuales trabaja el sistema actual." +
                       LibString.CRLF() + LibString.CRLF() +
                       @"Los Modelos existentes, en general no son Modificables, si requiere configurar los códigos de impresión para un modelo de impresora no presente en esta lista, seleccione el Modelo llamado 'ZZ-01 Generico Modificable'. Debe tener a mano el manual de la impresora para que pueda ingresar correctamente los códigos de impresión que la misma utiliza, ya que de ellos depende la efectiva impresión de los informes.";
            }
        }
        /// <summary>
        /// Gray text in read-only mode, normal control text otherwise.
        /// </summary>
        public Brush GridForeground {
            get {
                if (IsReadOnly)
                    return SystemColors.GrayTextBrush;
                else
                    return SystemColors.ControlTextBrush;
            }
        }
        #endregion
        #region Constructores
        /// <summary>
        /// A parameterless instance is a new, empty model in Insertar mode.
        /// </summary>
        public PrinterModelViewModel()
            : this(new PrinterModel(), eAccionSR.Insertar) {
        }

        /// <summary>
        /// InitializeDetails runs after the base constructor, so it uses the Model and Action that
        /// the base has already stored.
        /// </summary>
        public PrinterModelViewModel(PrinterModel initModel, eAccionSR initAction)
            : base(initModel, initAction) {
            InitializeDetails();
        }
        #endregion
        #region Comandos
        #region Metodos
        #region Heredados
        protected override void InitializeLookAndFeel(PrinterModel valModel) {
            base.InitializeLookAndFeel(valModel);
        }

        /// <summary>
        /// A null argument returns null. Otherwise the key is sent as a 30-length "Model" string
        /// parameter and the first row returned is used, with UseDetail passed through. If nothing
        /// is found, an empty PrinterModel is returned instead of null.
        /// </summary>
        protected override PrinterModel FindCurrentRecord(TelneVan.Aos.Ccl.PrnStt.PrinterModel valModel) {
            if (valModel == null) {
                return null;
            }
            LibGpParams _Gpparams = new LibGpParams();
            _Gpparams.AddInString("Model", valModel.Model, 30);
            valModel = BusinessComponent.GetData(eProcessMessageType.SpName, "PrinterModelGET", _Gpparams.Get(), UseDetail).FirstOrDefault();
            if (valModel == null) {
                valModel = new PrinterModel();
            }
            return valModel;
        }

        protected override Base.ILibBusinessMasterComponentWithSearch<IList<PrinterModel>, IList<PrinterModel>> GetBusinessComponent() {
            return new LibPrinterModelNav();
        }

        /// <summary>
        /// The detail manager receives this view model, the model's DetailPrinterCode list and the
        /// current Action. The four handlers below keep that list and the dirty flag in step with
        /// it.
        /// </summary>
        protected override void InitializeDetails() {
            DetailPrinterCode = new PrinterCodeMngViewModel(this, Model.DetailPrinterCode, Action);
            DetailPrinterCode.OnCreated += new EventHandler<SearchCollectionChangedEventArgs<PrinterCodeViewModel>>(DetailPrinterCode_OnCreated);
            DetailPrinterCode.OnUpdated += new EventHandler<SearchCollectionChangedEventArgs<PrinterCodeViewModel>>(DetailPrinterCode_OnUpdated);
            DetailPrinterCode.OnDeleted += new EventHandler<SearchCollectionChangedEventArgs<PrinterCodeViewModel>>(DetailPrinterCode_OnDeleted);
            DetailPrinterCode.OnSelectedItemChanged += new EventHandler<SearchCollectionChangedEventArgs<PrinterCodeViewModel>>(DetailPrinterCode_OnSelectedItemChanged);
        }
        
        /// <summary>
        /// A new code selection re-evaluates whether the update and delete commands for codes are
        /// enabled.
        /// </summary>
        void DetailPrinterCode_OnSelectedItemChanged(object sender, SearchCollectionChangedEventArgs<PrinterCodeViewModel> e) {
            try {
                UpdatePrinterCodeCommand.RaiseCanExecuteChanged();
                DeletePrinterCodeCommand.RaiseCanExecuteChanged();
            } catch (AccessViolationException) {
                throw;
            } catch (Exception generalEx) {
                LibMessages.RaiseError.ShowError(generalEx, ModuleName);
            }
        }

        /// <summary>
        /// Marks the printer model dirty and removes the deleted code's model from
        /// Model.DetailPrinterCode.
        /// </summary>
        void DetailPrinterCode_OnDeleted(object sender, SearchCollectionChangedEventArgs<PrinterCodeViewModel> e) {
            try {
                IsDirty = true;
                Model.DetailPrinterCode.Remove(e.ViewModel.GetModel());
            } catch (AccessViolationException) {
                throw;
            } catch (Exception generalEx) {
                LibMessages.RaiseError.ShowError(generalEx, ModuleName);
            }
        }

        /// <summary>
        /// IsDirty is set when the edited code's own flag is set. A code reporting IsDirty
        /// false leaves the printer model's flag as it is.
        /// </summary>
        void DetailPrinterCode_OnUpdated(object sender, SearchCollectionChangedEventArgs<PrinterCodeViewModel> e) {
            try {
                IsDirty = IsDirty || e.ViewModel.IsDirty;
            } catch (AccessViolationException) {
                throw;
            } catch (Exception generalEx) {
                LibMessages.RaiseError.ShowError(generalEx, ModuleName);
            }
        }

        /// <summary>
        /// Adds the new code's model to Model.DetailPrinterCode so that it is saved with the
        /// printer model.
        /// </summary>
        void DetailPrinterCode_OnCreated(object sender, SearchCollectionChangedEventArgs<PrinterCodeViewModel> e) {
            try {
                Model.DetailPrinterCode.Add(e.ViewModel.GetModel());
            } catch (AccessViolationException) {
                throw;
            } catch (Exception generalEx) {
                LibMessages.RaiseError.ShowError(generalEx, ModuleName);
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
