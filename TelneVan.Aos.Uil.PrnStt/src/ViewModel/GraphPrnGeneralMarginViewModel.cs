/*
 * View model that binds a settings form to a GraphPrnGeneralMargin record. Each editable property
 * reads and writes straight through to Model, and only a real change sets IsDirty and raises a
 * change notification. The Min/Max properties expose the record type's limits as Decimal values
 * for the view to bind to. The base class drives loading and saving through the overrides here:
 * FindCurrentRecord fetches the record by machine name using the component from
 * GetBusinessComponent. UpdateRecord saves, closes the form and reinitializes the printing library
 * when the save succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Brl.PrnStt;

namespace TelneVan.Aos.Uil.PrnStt.ViewModel
{
    public class GraphPrnGeneralMarginViewModel : LibInputViewModel<GraphPrnGeneralMargin>
    {
        #region Constants

        /// <summary>
        /// These names are passed to RaisePropertyChanged. MachineNamePropertyName is also the
        /// parameter name in FindCurrentRecord's query filter, so renaming it changes that query as
        /// well as the notification.
        /// </summary>
        public const string MachineNamePropertyName = "MachineName";
        public const string LeftMarginPropertyName = "LeftMargin";
        public const string TopMarginPropertyName = "TopMargin";
        public const string RightMarginPropertyName = "RightMargin";
        public const string BottomMarginPropertyName = "BottomMargin";
        public const string DirectPrintToPDFPropertyName = "DirectPrintToPDF";
        public const string ForceLetterSizePropertyName = "ForceLetterSize";
        public const string NombreOperadorPropertyName = "NombreOperador";
        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";

        #endregion Constants

        #region Properties

        public override string ModuleName
        {
            get
            {
                return "Márgenes Generales de Impresión";
            }
        }

        /// <summary>
        /// The equality guard keeps a binding that writes back an unchanged value from marking the
        /// form dirty or raising a redundant notification.
        /// </summary>
        public string MachineName
        {
            set
            {
                if (Model.MachineName != value)
                {
                    Model.MachineName = value;
                    IsDirty = true;
                    RaisePropertyChanged(MachineNamePropertyName);
                }
            }
            get
            {
                return Model.MachineName;
            }
        }

        /// <summary>
        /// The margins are compared as decimals, so 10.0 and 10.00 count as equal. Retyping a
        /// margin with extra trailing zeros leaves IsDirty untouched.
        /// </summary>
        public Decimal LeftMargin
        {
            set
            {
                if (Model.LeftMargin != value)
                {
                    Model.LeftMargin = value;
                    IsDirty = true;
                    RaisePropertyChanged(LeftMarginPropertyName);
                }
            }
            get
            {
                return Model.LeftMargin;
            }
        }

        public Decimal TopMargin
        {
            set
            {
                if (Model.TopMargin != value)
                {
                    Model.TopMargin = value;
                    IsDirty = true;
                    RaisePropertyChanged(TopMarginPropertyName);
                }
            }
            get
            {
                return Model.TopMargin;
            }
        }

        public Decimal RightMargin
        {
            set
            {
                if (Model.RightMargin != value)
                {
                    Model.RightMargin = value;
                    IsDirty = true;
                    RaisePropertyChanged(RightMarginPropertyName);
                }
            }
            get
            {
                return Model.RightMargin;
            }
        }

        public Decimal BottomMargin
        {
            set
            {
                if (Model.BottomMargin != value)
                {
                    Model.BottomMargin = value;
                    IsDirty = true;
                    RaisePropertyChanged(BottomMarginPropertyName);
                }
            }
            get
            {
                return Model.BottomMargin;
            }
        }

        /// <summary>
        /// The operator name and the modification date follow the same guard-then-dirty pattern as
        /// the margins, so a change to either also marks the form as needing a save.
        /// </summary>
        public String NombreOperador
        {
            set
            {
                if (Model.NombreOperador != value)
                {
                    Model.NombreOperador = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreOperadorPropertyName);
                }
            }
            get
            {
                return Model.NombreOperador;
            }
        }

        public DateTime FechaUltimaModificacion
        {
            set
            {
                if (Model.FechaUltimaModificacion != value)
                {
                    Model.FechaUltimaModificacion = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaUltimaModificacionPropertyName);
                }
            }
            get
            {
                return Model.FechaUltimaModificacion;
            }
        }

        /// <summary>
        /// These limits are read-only values taken from GraphPrnGeneralMargin's static members
        /// through LibConvert.ToDec. They never raise change notifications.
        /// </summary>
        public Decimal MaxLeftMargin
        {
            get
            {
                return LibConvert.ToDec(GraphPrnGeneralMargin.MaxLeftMargin);
            }
        }

        public Decimal MinLeftMargin
        {
            get
            {
                return LibConvert.ToDec(GraphPrnGeneralMargin.MinLeftMargin);
            }
        }

        public Decimal MaxRightMargin
        {
            get
            {
                return LibConvert.ToDec(GraphPrnGeneralMargin.MaxRightMargin);
            }
        }

        public Decimal MinRightMargin
        {
            get
            {
                return LibConvert.ToDec(GraphPrnGeneralMargin.MinRightMargin);
            }
        }

        public Decimal MaxTopMargin
        {
            get
            {
                return LibConvert.ToDec(GraphPrnGeneralMargin.MaxTopMargin);
            }
        }

        public Decimal MinTopMargin
        {
            get
            {
                return LibConvert.ToDec(GraphPrnGeneralMargin.MinTopMargin);
            }
        }

        public Decimal MaxBottomMargin
        {
            get
            {
                return LibConvert.ToDec(GraphPrnGeneralMargin.MaxBottomMargin);
            }
        }

        public Decimal MinBottomMargin
        {
            get
            {
                return LibConvert.ToDec(GraphPrnGeneralMargin.MinBottomMargin);
            }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Starts with a blank record in insert mode (eAccionSR.Insertar).
        /// </summary>
        public GraphPrnGeneralMarginViewModel()
            : this(new GraphPrnGeneralMargin(),
            eAccionSR.Insertar)
        { 
        }

        public GraphPrnGeneralMarginViewModel(GraphPrnGeneralMargin initModel, eAccionSR initAction)
            : base(initModel, initAction)
        {
        }
        #endregion Constructors

        #region Protected Methods

        protected override void InitializeLookAndFeel(GraphPrnGeneralMargin valModel)
        {
            base.InitializeLookAndFeel(valModel);
        }

        /// <summary>
        /// A null model yields null. Otherwise the record is reloaded from storage by machine name,
        /// and the rest of valModel's fields play no part in the lookup.
        /// </summary>
        protected override GraphPrnGeneralMargin FindCurrentRecord(GraphPrnGeneralMargin valModel)
        {
            if (valModel == null)
            {
                return null;
            }
            LibGpParams filter = new LibGpParams();
            // The machine name goes in as a string parameter with length 70, the same name the
            // margin properties report their changes under.
            filter.AddInString(MachineNamePropertyName, valModel.MachineName, 70);
            // Runs the stored procedure GraphPrnGeneralMarginGET and keeps only the first row, so
            // duplicate rows for one machine collapse to whichever row comes back first.
            valModel = BusinessComponent.GetData(eProcessMessageType.SpNameOnly, "GraphPrnGeneralMarginGET", filter.Get()).FirstOrDefault();
            // When no row exists, a fresh default record is returned instead of null. It does not
            // carry the machine name that was searched for, so for an unknown machine "X" the
            // caller gets a blank record without "X".
            if (valModel == null)
            {
                valModel = new GraphPrnGeneralMargin();
            }
            return valModel;
        }

        /// <summary>
        /// Each call creates a new LibGraphPrnGeneralMarginNav instance.
        /// </summary>
        protected override ILibBusinessComponentWithSearch<IList<GraphPrnGeneralMargin>, IList<GraphPrnGeneralMargin>> GetBusinessComponent()
        {
            return new LibGraphPrnGeneralMarginNav();
        }

        protected override void InitializeRibbon()
        {
            base.InitializeRibbon();
            // Runs after base.InitializeRibbon, so the "Modificar" button is removed from the
            // "Acciones" group of the ribbon that the base setup built.
            RibbonData.RemoveRibbonControl("Acciones", "Modificar");
        }

        public override void InitializeViewModel(eAccionSR valAction)
        {
            base.InitializeViewModel(valAction);
            // The ribbon is set up again once base initialization for the given action is done, so
            // the "Modificar" removal holds whatever action the form opened with.
            InitializeRibbon();
        }

        protected override bool UpdateRecord()
        {
            // The flag is set before base.UpdateRecord runs, so that call already sees that the
            // form should close once the action completes.
            CloseOnActionComplete = true;
            bool result=base.UpdateRecord();
            if (result)
            {
                // The printing library is reinitialized only after a successful save, so newly
                // stored margins take effect. A failed save leaves the library as it was.
                LibInitPrnSttLibrary.Initialize();
            }
            return result;
        }
        #endregion Protected Methods

    }
}
