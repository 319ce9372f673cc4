/*
 * Backs the print setup screen with three view models over business objects.
 * GraphPrnSettingsViewModel wraps a single GraphPrnSettings record and always loads the one with
 * Consecutivo 1. Each preference is a property that writes straight into the model, sets IsDirty
 * and calls RaisePropertyChanged, and after a successful save LibInitPrnSttLibrary.Initialize is
 * run again. PrinterCodeMngViewModel holds the grid rows for one printer model, turning each
 * PrinterCode into a PrinterCodeViewModel that keeps a reference to the same PrinterModelViewModel
 * master. PrinterCodeViewModel exposes a row's characteristic and seven code cells, each checked
 * as a one- or two-digit number.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.PrnStt;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.UI.Mvvm.Validation;
using TelneVan.Aos.Uil;
using TelneVan.Aos.Ccl.PrnStt;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel.DataAnnotations;
using System.Collections.ObjectModel;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.Uil.PrnStt.ViewModel
{
    /// <summary>
    /// Edits the graphical print preferences as one record, not a list. FindCurrentRecord ignores
    /// the contents of the model it is handed and fetches the same row every time.
    /// </summary>
    public class GraphPrnSettingsViewModel : LibInputViewModel<GraphPrnSettings>
    {
        #region Constantes
        /// <summary>
        /// Each constant must match its property's name exactly, because the setters pass it to
        /// RaisePropertyChanged. A mismatch would notify a name that no binding listens to.
        /// </summary>
        public const string SpecifyPrintQualityPropertyName = "SpecifyPrintQuality";
        public const string PrintQualityPropertyName = "PrintQuality";
        public const string UseRenderModePropertyName = "UseRenderMode";
        public const string DisplayPrinterDialogPropertyName = "DisplayPrinterDialog";
        public const string PrintEmitDatePropertyName = "PrintEmitDate";
        public const string PrintPageNumberPropertyName = "PrintPageNumber";
        public const string DocsWithRifPropertyName = "DocsWithRif";
        public const string FontSizeForCompanyNamePropertyName = "FontSizeForCompanyName";
        public const string NombreOperadorPropertyName = "NombreOperador";
        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";

        #endregion //Constantes

        public override string ModuleName
        {
            get { return "Parámetros de Impresión Gráfica"; }
        }

        /// <summary>
        /// Builds the label text on every read. If DefaultPrinter returns null, C# string
        /// concatenation treats it as empty, so the label shows only the prefix.
        /// </summary>
        public string CurrentePrinter
        {
            get
            {
                return "Impresora  Predeterminada: " + LibPrintDevices.DefaultPrinter();
            }
        }
        

        /// <summary>
        /// Every setter below follows the same rule. When the new value equals the model's, nothing
        /// happens, so rebinding the same value neither sets IsDirty nor raises a notification.
        /// Otherwise the model is written first, then IsDirty, then the notification, so a listener
        /// that reads the property back sees the new value.
        /// </summary>
        public bool SpecifyPrintQuality
        {
            get { return Model.SpecifyPrintQualityAsBool; }
            set 
            {
                if (Model.SpecifyPrintQualityAsBool != value)
                {
                    Model.SpecifyPrintQualityAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(SpecifyPrintQualityPropertyName);                    
                }
            }
        }
       
        public ePrintQuality PrintQuality
        {
            get { return Model.PrintQualityAsEnum; }
            set
            {
                if (Model.PrintQualityAsEnum != value)
                {
                    Model.PrintQualityAsEnum = value;
                    IsDirty = true;
                    RaisePropertyChanged(PrintQualityPropertyName);
                }
            }
        }

        public bool UseRenderMode
        {
            get { return Model.UseRenderModeAsBool; }
            set
            {
                if (Model.UseRenderModeAsBool != value)
                {
                    Model.UseRenderModeAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(UseRenderModePropertyName);
                }
            }
        }

        public bool DisplayPrinterDialog
        {
            get { return Model.DisplayPrinterDialogAsBool; }
            set
            {
                if (Model.DisplayPrinterDialogAsBool != value)
                {
                    Model.DisplayPrinterDialogAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(DisplayPrinterDialogPropertyName);
                }
            }
        }

        public bool PrintEmitDate
        {
            get { return Model.PrintEmitDateAsBool; }
            set
            {
                if (Model.PrintEmitDateAsBool != value)
                {
                    Model.PrintEmitDateAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(PrintEmitDatePropertyName);
                }
            }
        }

        public bool PrintPageNumber
        {
            get { return Model.PrintPageNumberAsBool; }
            set
            {
                if (Model.PrintPageNumberAsBool != value)
                {
                    Model.PrintPageNumberAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(PrintPageNumberPropertyName);
                }
            }
        }

        public eWhichDocsWithRif DocsWithRif
        {
            get { return Model.DocsWithRifAsEnum; }
            set
            {
                if (Model.DocsWithRifAsEnum != value)
                {
                    Model.DocsWithRifAsEnum = value;
                    IsDirty = true;
                    RaisePropertyChanged(DocsWithRifPropertyName);
                }
            }
        }

        public eFontSizeCiaName FontSizeForCompanyName
        {
            get { return Model.FontSizeForCompanyNameAsEnum; }
            set
            {
                if (Model.FontSizeForCompanyNameAsEnum != value)
                {
                    Model.FontSizeForCompanyNameAsEnum = value;
                    IsDirty = true;
                    RaisePropertyChanged(FontSizeForCompanyNamePropertyName);
                }
            }
        }

        public string NombreOperador
        {
            get { return Model.NombreOperador; }
            set
            {
                if (Model.NombreOperador != value)
                {
                    Model.NombreOperador = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreOperadorPropertyName);
                }
            }
        }

        /// <summary>
        /// DateTime inequality compares the instant by value, so assigning an equal date again
        /// leaves IsDirty untouched.
        /// </summary>
        public DateTime FechaUltimaModificacion
        {
            get { return Model.FechaUltimaModificacion; }
            set
            {
                if (Model.FechaUltimaModificacion != value)
                {
                    Model.FechaUltimaModificacion = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaUltimaModificacionPropertyName);
                }
            }
        }

        /// <summary>
        /// Supplies the choice list for PrintQuality. Each read calls LibEnumHelper again, and
        /// nothing is stored in the view model; the two arrays below work the same way.
        /// </summary>
        public ePrintQuality[] ArrayPrintQuality
        {
            get 
            {
                return LibEnumHelper<ePrintQuality>.GetValuesInArray();
            }
        }

        public eWhichDocsWithRif[] ArrayWhichDocsWithRif
        {
            get
            {
                return LibEnumHelper<eWhichDocsWithRif>.GetValuesInArray();
            }
        }
        
        public eFontSizeCiaName[] ArrayFontSizeCiaName
        {
            get
            {
                return LibEnumHelper<eFontSizeCiaName>.GetValuesInArray();
            }
        }

        /// <summary>
        /// True when LibDefGen.IsProduct matches any of the ten product initials listed, and false
        /// for any other product. The || chain short-circuits, so evaluation stops at the first
        /// match.
        /// </summary>
        public bool UseVb6AR
        {
            get
            {
                if (LibDefGen.IsProduct(LibProduct.GetInitialsAdmEcuador()) ||
                   LibDefGen.IsProduct(LibProduct.GetInitialsAdmInterno()) ||
                   LibDefGen.IsProduct(LibProduct.GetInitialsAutoriza()) ||
                   LibDefGen.IsProduct(LibProduct.GetInitialsContEcuador()) ||
                   LibDefGen.IsProduct(LibProduct.GetInitialsSaw()) ||
                   LibDefGen.IsProduct(LibProduct.GetInitialsSoporteInterno()) ||
                   LibDefGen.IsProduct(LibProduct.GetInitialsWinCont()) ||
                   LibDefGen.IsProduct(LibProduct.GetInitialsWinIva()) ||
                   LibDefGen.IsProduct(LibProduct.GetInitialsWinIvaEcuador()) ||
                   LibDefGen.IsProduct(LibProduct.GetInitialsWinRet()))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// True only when LibSessionParameters.PlatformArchitecture is PlatformArchitecture32Bits.
        /// Any other architecture value reports the render-mode option as not visible.
        /// </summary>
        public bool IsVisibleUseRenderMode {
            get
            {
              return LibSessionParameters.PlatformArchitecture == ePlatformArchitecture.PlatformArchitecture32Bits;  
            }
        }

        #region Constructors
       

        /// <summary>
        /// Delegates to the main constructor with a fresh GraphPrnSettings and the Insertar action.
        /// </summary>
        public GraphPrnSettingsViewModel():this(new GraphPrnSettings(), eAccionSR.Insertar)
        {
        }

        public GraphPrnSettingsViewModel(GraphPrnSettings initModel, eAccionSR initAction):base(initModel, initAction)
        {
        }
        

        #endregion Constructors
       
        #region Methods
        protected override void InitializeLookAndFeel(GraphPrnSettings valModel) 
        {
            base.InitializeLookAndFeel(valModel);            
        }

        /// <summary>
        /// Returns null only when handed null. Otherwise the passed model is replaced by the record
        /// fetched through GraphPrnSettingsGET with Consecutivo 1. If that query returns no rows, a
        /// fresh GraphPrnSettings is returned instead, so a non-null argument never yields null.
        /// </summary>
        protected override GraphPrnSettings FindCurrentRecord(GraphPrnSettings valModel)
        {
            if (valModel == null)
                return null;
            LibGpParams initParams = new LibGpParams();
            initParams.AddInInteger("Consecutivo", 1);
            // FirstOrDefault keeps only the first row if the query yields several. It gives null
            // on an empty result, which the next check replaces.
            valModel = BusinessComponent.GetData(eProcessMessageType.SpecificationOnly, "GraphPrnSettingsGET", initParams.Get()).FirstOrDefault();
            if (valModel == null)
            {
                valModel = new GraphPrnSettings();
            }
            return valModel;
        }
        

        /// <summary>
        /// Creates a new LibGraphPrnSettingsNav on each call; no instance is kept between calls.
        /// </summary>
        protected override Base.ILibBusinessComponentWithSearch<IList<GraphPrnSettings>, IList<GraphPrnSettings>> GetBusinessComponent()
        {
            return new LibGraphPrnSettingsNav();
        }
      

        protected override void InitializeRibbon()
        {
            base.InitializeRibbon();
            // Removes the Modificar control from the Acciones group, so this screen's ribbon lacks
            // that action.
            RibbonData.RemoveRibbonControl("Acciones", "Modificar");
        }

        public override void InitializeViewModel(eAccionSR valAction)
        {
            base.InitializeViewModel(valAction);
            // Ribbon setup runs after the base initialization for valAction, so the removal of
            // Modificar comes once the base setup has finished.
            InitializeRibbon();
        }
        
        protected override bool UpdateRecord()
        {
            // Set before the base update runs, so it stays set even when the update then fails.
            CloseOnActionComplete = true;
            Boolean tmpResult = base.UpdateRecord();
            if (tmpResult)
            {
                // Called only when the base update reports success, so a failed save does not
                // trigger LibInitPrnSttLibrary.Initialize.
                LibInitPrnSttLibrary.Initialize();
            }
            return tmpResult;
        }

        #endregion //Methods


    }

    /// <summary>
    /// Manages the detail rows of one printer model. Every row it creates or wraps gets the same
    /// Master, so each PrinterCodeViewModel refers to the PrinterModelViewModel it belongs to.
    /// </summary>
    public class PrinterCodeMngViewModel : LibMngDetailViewModel<PrinterCodeViewModel, PrinterCode>
    {
        #region Public Properties
        public PrinterModelViewModel Master { get; set; }

        public override string ModuleName
        {
            get { return "Códigos de Impresión"; }
        }
        
        #endregion //Public Properties
        #region Constructors
        public PrinterCodeMngViewModel(PrinterModelViewModel initMaster)
        {
            Master = initMaster;
            // ModuleName is fixed, so the title always reads "Buscar Códigos de Impresión". The
            // other constructor leaves Title unset.
            this.Title = "Buscar " + ModuleName;
        }

        /// <summary>
        /// Wraps each existing PrinterCode in its own row view model, in collection order, all
        /// sharing Master and initAction. An empty collection adds no rows, and a null one makes
        /// the foreach throw NullReferenceException.
        /// </summary>
        public PrinterCodeMngViewModel(PrinterModelViewModel initMaster, ObservableCollection<PrinterCode> initDetail, eAccionSR initAction)
        {
            Master = initMaster;
            foreach (var tmpItem in initDetail)
            {
                Add(new PrinterCodeViewModel(Master, tmpItem, initAction));
            }
            
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds a new row. A null model is replaced by a blank PrinterCode, and the row is always
        /// created in Insertar mode, however the manager itself was constructed.
        /// </summary>
        protected override PrinterCodeViewModel CreateNewElement(PrinterCode valModel)
        {
            var tmpElemento = valModel;
            if (tmpElemento == null)
                tmpElemento = new PrinterCode();
            PrinterCodeViewModel tmpNewChildViewModel = new PrinterCodeViewModel(Master, tmpElemento, eAccionSR.Insertar);

            return tmpNewChildViewModel;
        }
        #endregion //Private Methods
    }

    /// <summary>
    /// Edits one grid row: a characteristic name plus seven code cells, all stored as strings on
    /// the PrinterCode model.
    /// </summary>
    public class PrinterCodeViewModel : LibInputDetailViewModel<PrinterCode>
    {
        #region Constantes
        public const string PrinterModelPropertyName = "PrinterModel";
        public const string CharacteristicPropertyName = "Characteristic";
        public const string Code1PropertyName = "Code1";
        public const string Code2PropertyName = "Code2";
        public const string Code3PropertyName = "Code3";
        public const string Code4PropertyName = "Code4";
        public const string Code5PropertyName = "Code5";
        public const string Code6PropertyName = "Code6";
        public const string Code7PropertyName = "Code7";
        #endregion //Constantes

        #region Public Properties

        public override string ModuleName
        {
            get { return "Códigos de Impresión"; }
        }

        public string PrinterModel
        {
            get { return Model.PrinterModel; }
            set
            {
                if (Model.PrinterModel != value)
                {
                    Model.PrinterModel = value;
                    IsDirty = true;
                    RaisePropertyChanged(PrinterModelPropertyName);
                }
            }
        }

        /// <summary>
        /// Shown as a read-only column 140 wide, so users change a row's codes but not the
        /// characteristic it describes. Code that calls the setter still writes through to the
        /// model.
        /// </summary>
        [LibGridColum("Característica", Width = 140, IsReadOnly = true)]
        public string Characteristic
        {
            get { return Model.Characteristic; }
            set
            {
                if (Model.Characteristic != value)
                {
                    Model.Characteristic = value;
                    IsDirty = true;
                    RaisePropertyChanged(CharacteristicPropertyName);
                }
            }
        }

        /// <summary>
        /// The pattern accepts one or two digits and nothing else. For example, 7, 07 and 99 pass,
        /// while an empty string, 100, -1 or 7a fail with the message shown. Code2 to Code7 carry
        /// the same rule.
        /// </summary>
        [LibGridColum("Cód 1", Width = 70)]
        [LibRegularExpression("^[0-9][0-9]?$", ErrorMessage = "El valor es inválido, se esperaba un valor numérico entre 0 y 99.")]
        public string Code1
        {
            get { return Model.Code1; }
            set
            {
                if (Model.Code1 != value)
                {
                    Model.Code1 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Code1PropertyName);
                }
            }
        }

        [LibGridColum("Cód 2", Width = 70)]
        [LibRegularExpression("^[0-9][0-9]?$", ErrorMessage = "El valor es inválido, se esperaba un valor numérico entre 0 y 99.")]
        public string Code2
        {
            get { return Model.Code2; }
            set
            {
                if (Model.Code2 != value)
                {
                    Model.Code2 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Code2PropertyName);
                }
            }
        }
        
        [LibGridColum("Cód 3", Width = 70)]
        [LibRegularExpression("^[0-9][0-9]?$", ErrorMessage = "El valor es inválido, se esperaba un valor numérico entre 0 y 99.")]
        public string Code3
        {
            get { return Model.Code3; }
            set
            {
                if (Model.Code3 != value)
                {
                    Model.Code3 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Code3PropertyName);
                }
            }
        }

        [LibGridColum("Cód 4", Width = 70)]
        [LibRegularExpression("^[0-9][0-9]?$", ErrorMessage = "El valor es inválido, se esperaba un valor numérico entre 0 y 99.")]
        public string Code4
        {
            get { return Model.Code4; }
            set
            {
                if (Model.Code4 != value)
                {
                    Model.Code4 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Code4PropertyName);
                }
            }
        }

        [LibGridColum("Cód 5", Width = 70)]
        [LibRegularExpression("^[0-9][0-9]?$", ErrorMessage = "El valor es inválido, se esperaba un valor numérico entre 0 y 99.")]
        public string Code5
        {
            get { return Model.Code5; }
            set
            {
                if (Model.Code5 != value)
                {
                    Model.Code5 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Code5PropertyName);
                }
            }
        }

        [LibGridColum("Cód 6", Width = 70)]
        [LibRegularExpression("^[0-9][0-9]?$", ErrorMessage = "El valor es inválido, se esperaba un valor numérico entre 0 y 99.")]
        public string Code6
        {
            get { return Model.Code6; }
            set
            {
                if (Model.Code6 != value)
                {
                    Model.Code6 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Code6PropertyName);
                }
            }
        }

        [LibGridColum("Cód 7", Width = 70)]
        [LibRegularExpression("^[0-9][0-9]?$", ErrorMessage = "El valor es inválido, se esperaba un valor numérico entre 0 y 99.")]
        public string Code7
        {
            get { return Model.Code7; }
            set
            {
                if (Model.Code7 != value)
                {
                    Model.Code7 = value;
                    IsDirty = true;
                    RaisePropertyChanged(Code7PropertyName);
                }
            }
        }
        /// <summary>
        /// Assigned by the constructor. The manager passes its own Master, so all rows built by one
        /// manager share the same instance.
        /// </summary>
        public PrinterModelViewModel Master { get; set; }



        #endregion //Public Properties

        #region Constructors
        /// <summary>
        /// initModel and initAction go to the base; Master is stored only here.
        /// </summary>
        public PrinterCodeViewModel(PrinterModelViewModel initMaster, PrinterCode initModel, eAccionSR initAction)
            : base(initModel, initAction)
        {
            Master = initMaster;
        }
        #endregion //Constructors

        #region Methods
        protected override void InitializeLookAndFeel(PrinterCode valModel) 
        {
            base.InitializeLookAndFeel(valModel);        
        }

        /// <summary>
        /// Returns a new LibPrinterCodeNav on every call.
        /// </summary>
        protected override Base.ILibBusinessDetailComponent<IList<PrinterCode>, IList<PrinterCode>> GetBusinessComponent()
        {
            return new LibPrinterCodeNav();
        }
        #endregion //Methods
    }
}
