/*
 * Edits the record that ties this machine to a printer and a printer model; rows are read with the
 * CurrentPrinterGET stored procedure, keyed by machine name. Text properties write straight
 * through to the model and mark it dirty only when the value changes, while choosing a
 * printer-model record fills the model text and its AppliesFor list. On start the view model loads
 * this machine's row, pushes the printer name and page limits into LibImp, and deletes a saved
 * selection whose printer is no longer installed. Saving updates or creates the row and then
 * reinitializes the printing library. A static check tells other screens whether a usable
 * selection exists.
 */
using TelneVan.Aos.Brl.PrnStt;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using System;
using TelneVan.Aos.UI.Mvvm.Validation;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using TelneVan.Aos.Ccl.PrnStt;
namespace TelneVan.Aos.Uil.PrnStt.ViewModel
{
    public class CurrentPrinterViewModel : LibInputViewModel<CurrentPrinter>
    {
        public const string MachineNamePropertyName = "MachineName";
        public const string PrinterNamePropertyName = "PrinterName";
        public const string PrinterModelPropertyName = "PrinterModel";
        public const string AppliesForPrintersPropertyName = "AppliesForPrinters";
        /// <summary>
        /// Printer-model record picked by the user or reloaded from the stored model text; setting
        /// it is what fills PrinterModel and AppliesForPrinters.
        /// </summary>
        private FkPrinterModelViewModel _ConexionPrinterModel;
        /// <summary>
        /// Held only in this view model, not in base.Model, so it is refilled from the linked
        /// printer model rather than loaded with the record.
        /// </summary>
        private string _AppliesForPrinters;
        #region Overrides of LibInputViewModelBase<E>
        public override string ModuleName
        {
            get
            {
                return "Impresora Actual";
            }
        }

        #endregion
        #region Properties

        /// <summary>
        /// Obtiene o Establece el valor de la propiedad MachineName
        /// </summary>
        public string MachineName
        {
            get
            {
                return base.Model.MachineName;
            }
            set
            {
                if (base.Model.MachineName != value)
                {
                    base.Model.MachineName = value;
                    base.IsDirty = true;
                    RaisePropertyChanged(MachineNamePropertyName);
                }
            }
        }

        /// <summary>
        /// Obtiene o Establece el valor de la propiedad PrinterName
        /// </summary>
        [LibRequired(ErrorMessage = "El campo Nombre de la Impresora es requerido.")]
        public string PrinterName
        {
            get
            {
                return base.Model.PrinterName;
            }
            set
            {
                if (base.Model.PrinterName != value)
                {
                    base.Model.PrinterName = value;
                    base.IsDirty = true;
                    RaisePropertyChanged(PrinterNamePropertyName);
                }
            }
        }

        /// <summary>
        /// Obtiene o Establece el valor de la propiedad PrinterModel
        /// </summary>
        [Required(ErrorMessage = "El campo Modelo de Impresora es requerido.")]
        public string PrinterModel
        {
            get
            {
                return base.Model.PrinterModel;
            }
            set
            {
                if (base.Model.PrinterModel != value)
                {
                    base.Model.PrinterModel = value;
                    base.IsDirty = true;
                    RaisePropertyChanged(PrinterModelPropertyName);
                    // Clearing the model text also clears the linked record. If a record was
                    // linked, its setter writes an empty PrinterModel back into this setter; the
                    // equality checks in both setters stop that exchange after one round.
                    if (LibString.IsNullOrEmpty(PrinterModel, true))
                    {
                        ConexionPrinterModel = null;
                    }
                }
            }
        }

        public FkPrinterModelViewModel ConexionPrinterModel
        {
            get
            {
                return _ConexionPrinterModel;
            }
            set
            {
                if (_ConexionPrinterModel != value)
                {
                    _ConexionPrinterModel = value;
                    // A chosen record copies its Model and AppliesFor text; null resets both to
                    // empty strings. Both notifications are raised again here even when the
                    // setters above skipped theirs because the values were equal.
                    if (_ConexionPrinterModel != null)
                    {
                        PrinterModel = ConexionPrinterModel.Model;
                        AppliesForPrinters = ConexionPrinterModel.AppliesFor;
                    } 
                    else 
                    {
                        PrinterModel = "";
                        AppliesForPrinters = "";
                    }
                    RaisePropertyChanged(PrinterModelPropertyName);
                    RaisePropertyChanged(AppliesForPrintersPropertyName);
                }
            }
        }

        public string AppliesForPrinters
        {
            get
            {
                return _AppliesForPrinters;
            }
            set
            {
                if (_AppliesForPrinters != value)
                {
                    _AppliesForPrinters = value;
                    // Marks the record dirty even though this value is not part of base.Model, so
                    // a change of AppliesFor counts as an unsaved edit.
                    base.IsDirty = true;
                    RaisePropertyChanged(AppliesForPrintersPropertyName);
                }
            }
        }
        public string InfoChoosePrinter
        {
            get
            {
                return "Los códigos de impresión del modelo de impresora que usted seleccione en este apartado serán los utilizados por este equipo cada vez que se vaya a " +
                       "imprimir una planilla  o cualquier otro informe con extensión \".ID\" que se haya distribuido junto con su ejecutable.";
            }
        }
        public string[] ArrayPrinterName
        {
            get 
            { 
                // Asks the system for installed printers on every read, so the list includes
                // printers added after the screen opened.
                return LibPrintDevices.ListNamesOfInstalledPrinters();
            }
        }
        #endregion Properties

        #region Commands

        /// <summary>
        /// Obtiene o establece el Comando del Botón ChoosePrinterModel.
        /// </summary>
        public RelayCommand<string> ChoosePrinterModelCommand { get; private set; }

        #endregion

        #region Constructors
        public CurrentPrinterViewModel() : this(new CurrentPrinter(), eAccionSR.Insertar)
        {
        }

        public CurrentPrinterViewModel(CurrentPrinter initModel, eAccionSR initAction) : base(initModel, initAction)
        {
        }

        #endregion

        #region LookAndFeel

        protected override void InitializeLookAndFeel(CurrentPrinter valModel)
        {
            base.InitializeLookAndFeel(valModel);
            base.IsVisibleLastModifiedRegion = false;
        }
        #region Overrides of LibInputViewModelBase<CurrentPrinter>
        /// <summary>
        /// Looks up this machine's row by MachineName, passed as a string parameter of length 70.
        /// When no row is stored, it returns an unsaved default with the local machine name, the
        /// system default printer and an empty model, so a null result comes only from a null
        /// argument.
        /// </summary>
        protected override CurrentPrinter FindCurrentRecord(CurrentPrinter valModel)
        {
            if(valModel == null)
            {
                return null;
            }
            LibGpParams param=new LibGpParams ();
            param.AddInString(MachineNamePropertyName, valModel.MachineName, 70);
            CurrentPrinter model = base.BusinessComponent.GetData(eProcessMessageType.SpName, "CurrentPrinterGET", param.Get()).FirstOrDefault();
            if (model == null)
            {
                return new CurrentPrinter()
                {
                    MachineName = LibApp.MachineName(),
                    PrinterName = LibPrintDevices.DefaultPrinter(),
                    PrinterModel = string.Empty
                };
            }
            return model;
        }
        protected override ILibBusinessComponentWithSearch <System.Collections.Generic.IList<CurrentPrinter>, System.Collections.Generic.IList<CurrentPrinter>> GetBusinessComponent()
        {
            return new LibCurrentPrinterNav();
        }
        #endregion
        #endregion

        #region Methods

        #region CommandInitializer

        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            this.ChoosePrinterModelCommand = new RelayCommand<string>(new Action<string>(this.ExecuteChoosePrinterModelCommand));

        }

        #endregion CommandInitializer

        #region Overrides of LibInputViewModelBase<CurrentPrinterViewModel>
        protected override void ReloadRelatedConnections()
        {
            base.ReloadRelatedConnections();
            // Finds the printer-model record whose Model matches the stored text, so reopening a
            // saved record restores the link and, through its setter, the AppliesFor text.
            ConexionPrinterModel = base.FirstConnectionRecordOrDefault<FkPrinterModelViewModel>("Modelo de Impresora", LibSearchCriteria.CreateCriteria("Model", this.PrinterModel));
        }
        #endregion

        private void ExecuteChoosePrinterModelCommand(string valModel)
        {
            try
            {
                // A null search text becomes an empty string before the criteria are built;
                // whatever ChooseRecord returns replaces the linked record.
                if (valModel == null)
                {
                    valModel = string.Empty;
                }
                LibSearchCriteria searchCriteria = LibSearchCriteria.CreateCriteriaFromText("Model", valModel);
                LibSearchCriteria advSearchCriteria = null;
                this.ConexionPrinterModel = base.ChooseRecord<FkPrinterModelViewModel>("Modelo de Impresora", searchCriteria, advSearchCriteria, string.Empty);

            }
            catch (System.AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                #region onException
                TelneVan.Aos.UI.Mvvm.Messaging.LibMessages.RaiseError.ShowError(ex, this.ModuleName);
                #endregion
            }
        }
        #region Overrides of LibInputViewModel<CurrentPrinter>
        protected override void InitializeRibbon()
    {
      base.InitializeRibbon();
      this.RibbonData.RemoveRibbonControl("Acciones", "Modificar");
    }

        #endregion

        #endregion

        #region Overrides of LibInputViewModelBase<CurrentPrinter>

        /// <summary>
        /// After the base setup, the ribbon is rebuilt and this machine's selection is loaded; that
        /// load can also push settings into LibImp and delete a stale record.
        /// </summary>
        public override void InitializeViewModel(eAccionSR valAction)
        {
            base.InitializeViewModel(valAction);
            #region PrintTemplate.Ejecucion_Metodos_y_o_Iniciales_de_ViewModel
            this.InitializeRibbon();
            this.ChooseCurrentPrinter();
            #endregion
        }
        protected override bool UpdateRecord()
        {
            // The editor closes once the action completes. Update versus create is decided by
            // querying the store again, not by the current action: the first save for a machine
            // inserts its row and later saves update it. Only a successful save reinitializes the
            // printing library.
            base.CloseOnActionComplete = true;
            bool result = false;
            if (this.CurrentPrinterExist())
            {
                result = base.UpdateRecord();
            }
            else
            {
                result = base.CreateRecord();
            }
            if (result)
            {
                LibInitPrnSttLibrary.Initialize();
            }
            return result;
        }
        #endregion
        #region Metodos Internos de ChooseCurrentPrinter 
        private bool CurrentPrinterExist()
        {
            LibGpParams param=new LibGpParams ();
            param.AddInString(MachineNamePropertyName, this.MachineName, 70);
            CurrentPrinter currPrinter = base.BusinessComponent.GetData(eProcessMessageType.SpName, "CurrentPrinterGET", param.Get()).FirstOrDefault();
            return currPrinter != null ? true : false;
        }
        /// <summary>
        /// AssertModel loads the record keyed by this machine's name into base.Model. When a model
        /// is present, its printer name and fixed page limits go to LibImp before the
        /// installed-printer check runs. The return value reflects only whether a model was
        /// present, not the outcome of that check.
        /// </summary>
        public bool ChooseCurrentPrinter()
        {
            AssertModel(new CurrentPrinter() { MachineName = LibApp.MachineName() });
            bool currentPrinterExist = base.Model != null;
            if (currentPrinterExist)
            {
                this.FillCurrentPrinterInfo();
            }
            this.CheckIfCurrentPrinterIsValidAndDeleteRecordIfNot();
            return currentPrinterExist;
        }
        public void CheckIfCurrentPrinterIsValidAndDeleteRecordIfNot()
        {
            CurrentPrinter currPrinter = this.GetCurrentPrinter();
            if (currPrinter != null)
            {
                // Only records that were actually saved, with a positive timestamp, are deleted;
                // an unsaved default record is left alone. After deletion the selection is
                // reloaded (only once the delete removed it), which then falls back to the default printer.
                if (CurrentPrinterRemainsInstalledInThisMachine(currPrinter.PrinterName) == false && currPrinter.fldTimeStamp>0)
                {
                    if (base.BusinessComponent.DoAction(new System.Collections.Generic.List<CurrentPrinter>() { currPrinter }, eAccionSR.Eliminar, null).Success)
                        this.ChooseCurrentPrinter();
                }
            }
        }
        private void FillCurrentPrinterInfo()
        {
            LibImp.PrinterName = base.Model.PrinterName;
            // Fixed values of 58 lines per page and 131 characters per condensed 80-column line,
            // set regardless of the chosen printer model.
            LibImp.MaxLinPage = 58;
            LibImp.MaxChrLinCondensed80Columns = 131;
        }
        private CurrentPrinter GetCurrentPrinter()
        {
            // The probe holds only the local machine name, the sole key FindCurrentRecord reads.
            return FindCurrentRecord(new CurrentPrinter() { MachineName = LibApp.MachineName() });
        }
        private static bool CurrentPrinterRemainsInstalledInThisMachine(string valPrinterName)
        {
            // Exact string match against the installed printer names, so a printer whose name now
            // differs in any character, including case, counts as not installed.
            return LibPrintDevices.ListNamesOfInstalledPrinters().Contains(valPrinterName);
        }
        /// <summary>
        /// Creates a separate view model just to reuse its lookup. The result is true only when the
        /// record has a positive timestamp, its printer is still installed, and both the printer
        /// name and the model are non-empty; failing any one of these gives false.
        /// ConfigPrnAditionalInfoViewModel calls this before either print action.
        /// </summary>
        internal static bool CurrentPrinterIsSelected()
        {
            bool result = false;
            CurrentPrinterViewModel vm = new CurrentPrinterViewModel();
            TelneVan.Aos.Ccl.PrnStt.CurrentPrinter currPrinter = vm.GetCurrentPrinter();
            if (currPrinter != null)
            {
                if (CurrentPrinterRemainsInstalledInThisMachine(currPrinter.PrinterName) && currPrinter.fldTimeStamp > 0)
                {
                    result = (LibString.IsNullOrEmpty(currPrinter.PrinterName) == false && LibString.IsNullOrEmpty(currPrinter.PrinterModel) == false);
                }
            }
            return result;
        }
        #endregion
    }
}
