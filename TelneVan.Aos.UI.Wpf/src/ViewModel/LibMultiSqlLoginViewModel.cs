/*
 * View model for a dialog that configures several SQL connections at once, each held as a
 * LibSqlLoginViewModel in SqlLoginCollection. AddConnection builds each entry and ties its
 * PropertyChanged to both commands, so their enabled state is rechecked whenever any entry
 * changes. Test Connection checks every entry and shows one combined report, while Connect runs
 * each entry's action and then closes the dialog with DialogResult true. Both commands are enabled
 * only while every entry allows its own action, and both buttons go at the front of the first
 * ribbon group.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;


namespace TelneVan.Aos.UI.Wpf.ViewModel
{
    public class LibMultiSqlLoginViewModel : LibGenericViewModel
    {
        #region Constantes
        public const string SubTitlePropertyName = "SubTitle";
        public const string SqlLoginCollectionPropertyName = "SqlLoginCollection";

        #endregion

        #region Atributos
        private string _SubTitle;
        private ObservableCollection<LibSqlLoginViewModel> _SqlLoginCollection;

        #endregion
        #region Constructores

        public LibMultiSqlLoginViewModel()
        {
            // Created here so the CanExecute checks and AddConnection have a collection to use.
            SqlLoginCollection = new System.Collections.ObjectModel.ObservableCollection<LibSqlLoginViewModel>();
            SubTitle = "En ésta ventana podrá configurar la información necesaria para la conexión a las base de datos usada por la aplicación.";
        }

        #endregion //Constructores
        #region Propiedades

        #region VMProperties
        public override string ModuleName
        {
            get { return "Configuración de Accesos a Datos"; }
        }
        /// <summary>
        /// Gets and sets the SubTitle property.
        /// </summary>
        public string SubTitle
        {
            get { return _SubTitle; }
            set
            {
                if (_SubTitle != value)
                {
                    _SubTitle = value;
                    RaisePropertyChanged(SubTitlePropertyName);
                }
            }
        }

        /// <summary>
        /// Replacing the collection raises PropertyChanged, but entries put in it directly bypass
        /// AddConnection, so their changes do not refresh the commands' enabled state.
        /// </summary>
        public ObservableCollection<LibSqlLoginViewModel> SqlLoginCollection
        {
            get { return _SqlLoginCollection; }
            set
            {
                if (_SqlLoginCollection != value)
                {
                    _SqlLoginCollection = value;
                    RaisePropertyChanged(SqlLoginCollectionPropertyName);
                }
            }
        }
        #endregion //VMProperties

        #region Commands

        public RelayCommand TestAllConnectionCommand { get; private set; }

        public RelayCommand ExecuteAccionCommand { get; private set; }
        #endregion //Commands

        #endregion //Propiedades

        #region Metodos


        #region Command
        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            TestAllConnectionCommand = new RelayCommand(ExecuteTestAllConnection, CanExecuteTestAllConnection);
            ExecuteAccionCommand = new RelayCommand(ExecuteExecuteAccion, CanExecuteExecuteAccion);
        }

        #endregion

        #region Ribbon

        protected override void InitializeRibbon()
        {
            base.InitializeRibbon();
            // Buttons are added only when the base ribbon has at least one tab; Connect goes to
            // index 0 and Test Connection to index 1 of the first group, ahead of the base
            // controls.
            if (this.RibbonData.TabDataCollection != null && this.RibbonData.TabDataCollection.Count > 0)
            {
                RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(0, CreateExecuteActionRibbonButtonData());
                RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(1, CreateTestConnectionRibbonButtonData());
            }
        }

        private LibRibbonButtonData CreateExecuteActionRibbonButtonData()
        {
            return new LibRibbonButtonData()
            {
                Label = "Conectar",
                LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/serverConnection.png", UriKind.Relative),
                Command = ExecuteAccionCommand,
                ToolTipDescription = "Conecta contra el servidor especificado.",
                ToolTipTitle = "Conectar (F6)",
                IsVisible = true,
            };
        }

        /// <summary>
        /// Declared as the base type LibRibbonControlData but returns a button like the one above,
        /// bound to TestAllConnectionCommand.
        /// </summary>
        private LibRibbonControlData CreateTestConnectionRibbonButtonData()
        {
            return new LibRibbonButtonData()
            {
                Label = "Probar Conexión",
                LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/databaseSqlServer.png", UriKind.Relative),
                Command = TestAllConnectionCommand,
                ToolTipDescription = "Ejecuta prueba de conectividad contra el servidor especificado.",
                ToolTipTitle = "Probar Conexión (F6)",
                IsVisible = true,
            };
        }

        #endregion

        #region Functions
        private bool CanExecuteTestAllConnection()
        {
            // ToList gives List.TrueForAll, which is true for an empty list, so with no
            // connections added both commands are enabled.
            return SqlLoginCollection.ToList().TrueForAll(i => i.CanExecuteTestConnectionCommand());
        }

        private bool CanExecuteExecuteAccion()
        {
            return SqlLoginCollection.ToList().TrueForAll(i => i.CanExecuteExecuteActionCommand());
        }


        private void ExecuteTestAllConnection()
        {
            try
            {
                // Failures are gathered, not shown one by one: with three entries where only the
                // second fails, the report holds one block with that entry's ModuleName and its
                // indented message.
                StringBuilder error = new StringBuilder();

                foreach (LibSqlLoginViewModel slVm in SqlLoginCollection)
                {
                    string errorMsg = string.Empty, conString;
                    conString = slVm.BuilConnectionStringFromFormValues();
                    // Only the errorMsg output is used to judge the result; a non-blank message
                    // marks that entry as failed.
                    LibSqlLoginViewModel.TestSQLConnectionString(conString, out errorMsg);

                    if (!string.IsNullOrWhiteSpace(errorMsg))
                    {
                        error.AppendLine(slVm.ModuleName + ": ");
                        error.AppendLine("\t" + errorMsg);
                        error.AppendLine();
                    }
                }
                // An empty builder means no entry reported an error, which includes the case of an
                // empty collection.
                if (error.Length == 0)
                {
                    LibMessages.MessageBox.Information(this, "Conectado con Éxito", "Probar Conexión");
                }
                else
                {
                    LibMessages.MessageBox.Error(this, error.ToString(), "Falla en la Conexión");
                }
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Unexpected errors are reported under ModuleName; only AccessViolationException
                // is rethrown.
                LibMessages.RaiseError.ShowError(ex, ModuleName);
            }
        }

        private void ExecuteExecuteAccion()
        {
            try
            {
                // Entries run in order; if one throws, the rest are skipped, the catch below
                // reports it, and the dialog is not closed.
                SqlLoginCollection.ToList().ForEach(i => i.ExecuteExecuteActionCommand());
                //con esto simulo un click en OK
                DialogResult = true;
                RaiseRequestCloseEvent();
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex, ModuleName);
            }

        }


        /// <summary>
        /// Adds one connection entry in editing mode; CnnKeyName and EncryptCS are copied onto it
        /// after construction.
        /// </summary>
        public void AddConnection(string valFrindlyName, string valCnnKeyName, string valServerName, string valDbName, string valDateFormatInServer, string valLogicUnitName, string valInitialsOfProgram, bool valEncryptCS)
        {
            // A blank database name is derived from the product: from valInitialsOfProgram when
            // given, otherwise from the running program's initials.
            if (LibString.IsNullOrEmpty(valDbName, true))
            {
                if (LibString.IsNullOrEmpty(valInitialsOfProgram, true))
                {
                    valDbName = LibProduct.DataBaseName(LibDefGen.ProgramInfo.ProgramInitials);
                }
                else
                {
                    valDbName = LibProduct.DataBaseName(valInitialsOfProgram);
                }
            }
            // valInitialsOfProgram reaches the entry unchanged, even when it was blank and the
            // program's initials supplied the name.
            LibSqlLoginViewModel slVm = new LibSqlLoginViewModel(valFrindlyName, valServerName, valDbName, valDateFormatInServer, valLogicUnitName, valInitialsOfProgram);
            slVm.IsEditingInfo = true;
            slVm.CnnKeyName = valCnnKeyName;
            slVm.EncryptCS = valEncryptCS;

            // Any property change on the entry re-queries both commands, so the ribbon buttons
            // enable and disable as fields are edited.
            slVm.PropertyChanged += (s, e) =>
            {
                TestAllConnectionCommand.RaiseCanExecuteChanged();
                ExecuteAccionCommand.RaiseCanExecuteChanged();
            };

            SqlLoginCollection.Add(slVm);
        }


        #endregion //Functions

        #endregion //Metodos

    }
}
