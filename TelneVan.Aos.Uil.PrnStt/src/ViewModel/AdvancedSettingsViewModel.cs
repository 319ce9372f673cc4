/*
 * Presents three report-display flags from LibPrnSttGlobals as bindable properties, lets the user
 * edit them and writes them back when the ribbon's "Modificar y Salir" button runs its command.
 * InitializeLookAndFeel copies the global values into the properties, and
 * ExecuteParametrosDeSesionCommand copies the properties back to the globals and then calls
 * ExecuteCancel. The command can run only while IsEnabled is true. The ribbon button stores
 * whatever ModificarParametrosDeSesionCommand holds when the button is created, so
 * InitializeCommands must have run by then.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;

namespace TelneVan.Aos.Uil.PrnStt.ViewModel
{
    public class AdvancedSettingsViewModel : LibGenericViewModel
    {
        #region Properties
        public override string ModuleName
        {
            get
            {
                return "Parámetros de Sesión";
            }
        }
     
        public const string ShowReportOnlyInViewerPropertyName = "ShowReportOnlyInViewer";
        private bool _ShowReportOnlyInViewer = false;
        public bool ShowReportOnlyInViewer
        {
            get             {
                return _ShowReportOnlyInViewer;
            }
            set             {
                // Notification is raised only on a real change, so assigning the current value
                // notifies no bindings.
                if (_ShowReportOnlyInViewer != value)
                {
                    _ShowReportOnlyInViewer = value;
                    RaisePropertyChanged(ShowReportOnlyInViewerPropertyName);
                }
            }
        }
        public const string ShowSqlInViewerPropertyName = "ShowSqlInViewer";
        private bool _ShowSqlInViewer = false;
        public bool ShowSqlInViewer
        {
            get             {
                return _ShowSqlInViewer;
            }
            set             {
                if (_ShowSqlInViewer != value)
                {
                    _ShowSqlInViewer = value;
                    RaisePropertyChanged(ShowSqlInViewerPropertyName);
                }
            }
        }
        public const string ShowTraceOfReportsPropertyName = "ShowTraceOfReports";
        private bool _ShowTraceOfReports = false;
        public bool ShowTraceOfReports
        {
            get             {
                return _ShowTraceOfReports;
            }
            set             {
                if (_ShowTraceOfReports != value)
                {
                    _ShowTraceOfReports = value;
                    RaisePropertyChanged(ShowTraceOfReportsPropertyName);
                }
            }
        }
        /// <summary>
        /// The result is recomputed on every read from the two global flags and is never announced
        /// through RaisePropertyChanged, so bound controls are not told when those flags change.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                if (LibPrnSttGlobals.IsFullAOS)
                {
                    return true;
                }
                if (LibDefGen.ProgramIsInAdvancedWay) 
                {
                    return true;
                }
                return false;
            }
        }
        #endregion //Properties

        #region Constructors
        public AdvancedSettingsViewModel()
            : base()
        {

        }

        #endregion //Constructors
        private LibRibbonButtonData CreateAccionRibbonButton()
        {
            LibRibbonButtonData Result = new LibRibbonButtonData();
            Result.Command = ModificarParametrosDeSesionCommand;
            Result.LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/saveAndClose.png", UriKind.Relative);
            Result.Label = "Modificar y Salir";
            Result.ToolTipDescription = string.Format("Ejecuta la acción Modificar y sale de la ventana.");
            Result.ToolTipTitle = "Ejecutar Acción";
            return Result;
        }
        #region Commands
        public RelayCommand ModificarParametrosDeSesionCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// This gates the save command on the same rule as IsEnabled, so the button is disabled in
        /// neither the full nor the advanced mode.
        /// </summary>
        private bool CanExecuteParametrosDeSesionCommand()
        {
            return IsEnabled;
        }

        /// <summary>
        /// The values are written to the globals in order, and ExecuteCancel is reached only if all
        /// three assignments succeed.
        /// </summary>
        private void ExecuteParametrosDeSesionCommand()
        {
            try
            {
                LibPrnSttGlobals.ShowReportOnlyInViewer = ShowReportOnlyInViewer;
                LibPrnSttGlobals.ShowSqlInViewer = ShowSqlInViewer;
                LibPrnSttGlobals.ShowTraceOfReports = ShowTraceOfReports;
                ExecuteCancel();
            }
            catch (AccessViolationException)
            {
                // Rethrowing keeps this exception from being caught by the general handler below
                // and shown as an ordinary error.
                throw;
            }
            catch (Exception ex)
            {
                // Any globals assigned before the failure keep their new values, and the window
                // stays open because ExecuteCancel is skipped.
                LibMessages.RaiseError.ShowError(ex);
            }
        }
        #endregion //Commands
        protected override void InitializeRibbon()
        {
            base.InitializeRibbon();
  
            // Index 0 puts the button first in the first group of the first tab, and it requires
            // the base ribbon to have at least one tab and one group.
            this.RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(0, CreateAccionRibbonButton());
        }
        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            // The command is passed as the button's Command in CreateAccionRibbonButton, so it
            // must exist before InitializeRibbon builds the button.
            this.ModificarParametrosDeSesionCommand = new RelayCommand(ExecuteParametrosDeSesionCommand, CanExecuteParametrosDeSesionCommand);

        }
        protected override void InitializeLookAndFeel()
        {
            base.InitializeLookAndFeel();
            // Each property starts as false, so only flags that are true globally raise a change
            // notification here.
            this.ShowReportOnlyInViewer = LibPrnSttGlobals.ShowReportOnlyInViewer;
            this.ShowSqlInViewer = LibPrnSttGlobals.ShowSqlInViewer;
            this.ShowTraceOfReports = LibPrnSttGlobals.ShowTraceOfReports;
            // Focus goes to the control bound to ShowReportOnlyInViewer.
            this.RaiseMoveFocus(ShowReportOnlyInViewerPropertyName);
        }
    }
}
