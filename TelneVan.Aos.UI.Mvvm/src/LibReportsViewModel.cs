/*
 * Drives a report-launching window. Subclasses fill AvailableReports and implement ConfigReport,
 * while the base class supplies four output commands (Excel, PDF, viewer, printer), a close
 * command and the ribbon that shows them. The constructor builds the report list and hooks
 * progress reporting, then creates the commands before the ribbon, because ribbon buttons capture
 * the command instances and visibility flags as they are at build time. Each output command sets
 * PrintingDevice, and for files ExportFileFormat, gets a report from ConfigReport and hands it to
 * ExecuteAsync, which runs it on a BackgroundWorker and sends it to its device when the work
 * completes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using System.Collections.ObjectModel;
using System.Collections.Specialized;


namespace TelneVan.Aos.UI.Mvvm
{
    /// <summary>
    /// Command availability combines the CanExecute flags with the selected report's validity. It
    /// is re-evaluated through reflection whenever SelectedReport changes or any report in
    /// AvailableReports raises IsValidPropertyChanged.
    /// </summary>
    public abstract class LibReportsViewModel : ViewModelBase, ILibClosableViewModel, ILibNotifyOpenWindow
    {
        public const string TitlePropertyName = "Title";
        public const string DialogResultPropertyName = "DialogResult";
        public const string RibbonDataPropertyName = "RibbonData";
        public const string CanExecuteExportToExcelPropertyName = "CanExecuteExportToExcel";
        public const string CanExecuteExportToPDFPropertyName = "CanExecuteExportToPDF";
        public const string CanExecuteSendToViewerPropertyName = "CanExecuteSendToViewer";
        public const string CanExecuteSendToPrinterPropertyName = "CanExecuteSendToPrinter";
        public const string IsVisibleExportToExcelCommandPropertyName = "IsVisibleExportToExcelCommand";
        public const string IsVisibleExportToPDFCommandPropertyName = "IsVisibleExportToPDFCommand";
        public const string IsVisibleSendToViewerCommandPropertyName = "IsVisibleSendToViewerCommand";
        public const string IsVisibleSendToPrinterCommandPropertyName = "IsVisibleSendToPrinterCommand";

        public const string IsVisibleProgressBarPropertyName = "IsVisibleProgressBar";
        public const string ProgressBarValuePropertyName = "ProgressBarValue";
        public const string ProgressBarTextPropertyName = "ProgressBarText";

        public const string FilterWidthPropertyName = "FilterWidth";

        private double _ProgressBarValue;
        private bool _IsVisibleProgressBar;
        private string _ProgressBarText;
        /// <summary>
        /// Replaced with a fresh worker on each accepted ExecuteAsync call; its handlers close over
        /// the report passed to that call.
        /// </summary>
        private BackgroundWorker _Worker;

        /// <summary>
        /// Created in the constructor with a null argument; its ReportProgressEvent feeds
        /// ProgressBarValue and ProgressBarText through ReportProgress.
        /// </summary>
        protected LibProgressManager Manager;

        /// <summary>
        /// Called by every output command after PrintingDevice, and for files ExportFileFormat,
        /// have been set, so the implementation can read them when building the report. A null
        /// result makes ExecuteAsync do nothing.
        /// </summary>
        protected abstract ILibRpt ConfigReport();

        /// <summary>
        /// Besides driving the progress bar, this flag serves as the busy marker in ExecuteAsync.
        /// While it is true, new report runs are ignored, and the worker's completion handler
        /// resets it. The setter raises PropertyChanged even when the value is unchanged.
        /// </summary>
        public bool IsVisibleProgressBar
        {
            get
            {
                return _IsVisibleProgressBar;
            }
            set
            {
                _IsVisibleProgressBar = value;
                RaisePropertyChanged(IsVisibleProgressBarPropertyName);
            }
        }

        public double ProgressBarValue
        {
            get
            {
                return _ProgressBarValue;
            }
            set
            {
                if (_ProgressBarValue != value)
                {
                    _ProgressBarValue = value;
                    RaisePropertyChanged(ProgressBarValuePropertyName);
                }
            }
        }

        public string ProgressBarText
        {
            get
            {
                return _ProgressBarText;
            }
            set
            {
                _ProgressBarText = value;
                RaisePropertyChanged(ProgressBarTextPropertyName);
            }
        }

        private string _Title;
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                if (_Title != value)
                {
                    _Title = value;
                    RaisePropertyChanged(TitlePropertyName);
                }
            }
        }

        public bool IsClosing { get; set; }
        public bool CancelClosing { get; set; }

        LibRibbonData _RibbonData;
        /// <summary>
        /// The private setter raises no PropertyChanged, so the ribbon is meant to be built in
        /// place by InitializeRibbonInternal rather than swapped while a view is bound.
        /// </summary>
        public LibRibbonData RibbonData
        {
            get
            {
                return _RibbonData;
            }
            private set
            {
                if (_RibbonData != value)
                {
                    _RibbonData = value;
                }
            }
        }

        bool _DialogResult;
        public bool DialogResult
        {
            get
            {
                return _DialogResult;
            }
            set
            {
                if (_DialogResult != value)
                {
                    _DialogResult = value;
                    RaisePropertyChanged(DialogResultPropertyName);
                }
            }
        }

        /// <summary>
        /// The four CanExecute flags default to true and are only read inside the matching
        /// CanExecute*Command methods. Changing one does not raise CanExecuteChanged by itself;
        /// RaiseCanExecuteChangedForAllCommands must run for the buttons to update.
        /// </summary>
        private bool _CanExecuteExportToExcel = true;
        public bool CanExecuteExportToExcel
        {
            get
            {
                return this._CanExecuteExportToExcel;
            }
            set
            {
                if (this._CanExecuteExportToExcel != value)
                {
                    this._CanExecuteExportToExcel = value;
                    RaisePropertyChanged(CanExecuteExportToExcelPropertyName);
                }
            }

        }

        private bool _CanExecuteExportToPDF = true;
        public bool CanExecuteExportToPDF
        {
            get
            {
                return this._CanExecuteExportToPDF;
            }
            set
            {
                if (this._CanExecuteExportToPDF != value)
                {
                    this._CanExecuteExportToPDF = value;
                    RaisePropertyChanged(CanExecuteExportToPDFPropertyName);
                }
            }

        }

        private bool _CanExecuteSendToViewer = true;
        public bool CanExecuteSendToViewer
        {
            get
            {
                return this._CanExecuteSendToViewer;
            }
            set
            {
                if (this._CanExecuteSendToViewer != value)
                {
                    this._CanExecuteSendToViewer = value;
                    RaisePropertyChanged(CanExecuteSendToViewerPropertyName);
                }
            }

        }

        private bool _CanExecuteSendToPrinter = true;
        public bool CanExecuteSendToPrinter
        {
            get
            {
                return this._CanExecuteSendToPrinter;
            }
            set
            {
                if (this._CanExecuteSendToPrinter != value)
                {
                    this._CanExecuteSendToPrinter = value;
                    RaisePropertyChanged(CanExecuteSendToPrinterPropertyName);
                }
            }

        }

        /// <summary>
        /// The four IsVisible flags are copied into the button data when the ribbon is built during
        /// construction, so changing them afterwards does not reach the existing buttons. When both
        /// flags of a group are false, the whole group is hidden.
        /// </summary>
        private bool _IsVisibleExportToExcelCommand = true;
        public bool IsVisibleExportToExcelCommand
        {
            get
            {
                return this._IsVisibleExportToExcelCommand;
            }
            set
            {
                if (this._IsVisibleExportToExcelCommand != value)
                {
                    this._IsVisibleExportToExcelCommand = value;
                    RaisePropertyChanged(IsVisibleExportToExcelCommandPropertyName);
                }
            }

        }

        private bool _IsVisibleExportToPDFCommand = true;
        public bool IsVisibleExportToPDFCommand
        {
            get
            {
                return this._IsVisibleExportToPDFCommand;
            }
            set
            {
                if (this._IsVisibleExportToPDFCommand != value)
                {
                    this._IsVisibleExportToPDFCommand = value;
                    RaisePropertyChanged(IsVisibleExportToPDFCommandPropertyName);
                }
            }

        }

        private bool _IsVisibleSendToViewerCommand = true;
        public bool IsVisibleSendToViewerCommand
        {
            get
            {
                return this._IsVisibleSendToViewerCommand;
            }
            set
            {
                if (this._IsVisibleSendToViewerCommand != value)
                {
                    this._IsVisibleSendToViewerCommand = value;
                    RaisePropertyChanged(IsVisibleSendToViewerCommandPropertyName);
                }
            }

        }

        private bool _IsVisibleSendToPrinterCommand = true;
        public bool IsVisibleSendToPrinterCommand
        {
            get
            {
                return this._IsVisibleSendToPrinterCommand;
            }
            set
            {
                if (this._IsVisibleSendToPrinterCommand != value)
                {
                    this._IsVisibleSendToPrinterCommand = value;
                    RaisePropertyChanged(IsVisibleSendToPrinterCommandPropertyName);
                }
            }

        }

        /// <summary>
        /// Items added here get their IsValidPropertyChanged hooked by
        /// AvailableReports_CollectionChanged, and removed items get it unhooked.
        /// </summary>
        private ObservableCollection<ILibInputRptViewModel> _AvailableReports;
        public ObservableCollection<ILibInputRptViewModel> AvailableReports
        {
            get { return _AvailableReports; }
            private set { _AvailableReports = value; RaisePropertyChanged("AvailableReports"); }
        }

        private ILibInputRptViewModel _SelectedReport;
        public ILibInputRptViewModel SelectedReport
        {
            get { return _SelectedReport; }
            // Raises PropertyChanged even for the same value, and always re-queries every command,
            // since the output commands depend on the selected report being valid.
            set { _SelectedReport = value; RaisePropertyChanged("SelectedReport"); RaiseCanExecuteChangedForAllCommands(); }
        }

        public LibXmlMemInfo AppMemoryInfo { get; set; }
        public LibXmlMFC Mfc { get; set; }
        /// <summary>
        /// Written by the output commands just before ConfigReport is called. The viewer and
        /// printer commands leave ExportFileFormat at whatever an earlier file export set.
        /// </summary>
        public ePrintingDevice PrintingDevice { get; set; }
        public eExportFileFormat ExportFileFormat { get; set; }

        public int FilterWidth
        {
            get
            {
                return _FilterWidth;
            }
            set
            {
                if (_FilterWidth != value)
                {
                    _FilterWidth = value;
                    RaisePropertyChanged(FilterWidthPropertyName);
                }
            }
        }

        public RelayCommand ExportToExcelCommand { get; private set; }
        public RelayCommand ExportToPDFCommand { get; private set; }
        public RelayCommand SendToViewerCommand { get; private set; }
        public RelayCommand SendToPrinterCommand { get; private set; }
        public RelayCommand CloseCommand { get; private set; }
        /// <summary>
        /// Implemented explicitly, so it is reachable only through an ILibNotifyOpenWindow
        /// reference.
        /// </summary>
        Guid ILibNotifyOpenWindow.Id { get; set; }

        public LibReportsViewModel()
                  : this(null, null)

        {

        }

        /// <summary>
        /// The order matters. The collection is created and hooked first, so reports added by
        /// subclasses are tracked, and InitializeLookAndFeel runs last. Because that call is
        /// virtual, overrides run before the subclass constructor body.
        /// </summary>
        public LibReportsViewModel(LibXmlMemInfo initAppMemInfo, LibXmlMFC initMfc)
        {
            AppMemoryInfo = initAppMemInfo;
            Mfc = initMfc;

            AvailableReports = new ObservableCollection<ILibInputRptViewModel>();
            AvailableReports.CollectionChanged += AvailableReports_CollectionChanged;

            
            Manager = new LibProgressManager(null);
            Manager.ReportProgressEvent += ReportProgress;
            

            InitializeLookAndFeel();            
        }

        
        /// <summary>
        /// Replaces RibbonData with a new ribbon that has a hidden application menu and a single
        /// actions tab. It must run after InitializeCommands, because the buttons store whatever
        /// the command properties hold at that moment, which would be null before.
        /// </summary>
        internal virtual void InitializeRibbonInternal()
        {

            this.RibbonData = new LibRibbonData();
            RibbonData.ApplicationMenuData = new LibRibbonMenuButtonData();
            RibbonData.ApplicationMenuData.IsVisible = false;
            this.RibbonData.AddTabData(CreateActionsRibbonTab());
        }

        /// <summary>
        /// Hook for subclasses to add ribbon content; it runs after the base actions tab has been
        /// added.
        /// </summary>
        protected virtual void InitializeRibbon()
        { 
        }

        /// <summary>
        /// The close command has no CanExecute predicate, so it stays enabled while the output
        /// commands depend on the selected report.
        /// </summary>
        protected virtual void InitializeCommands()
        {
            this.ExportToExcelCommand = new RelayCommand(this.ExecuteExportToExcelCommand, this.CanExecuteExportToExcelCommand);
            this.ExportToPDFCommand = new RelayCommand(this.ExecuteExportToPDFCommand, this.CanExecuteExportToPDFCommand);
            this.SendToViewerCommand = new RelayCommand(this.ExecuteSendToViewerCommand, this.CanExecuteSendToViewerCommand);
            this.SendToPrinterCommand = new RelayCommand(this.ExecuteSendToPrinterCommand, this.CanExecuteSendToPrinterCommand);
            this.CloseCommand = new RelayCommand(this.ExecuteCloseCommand);
        }

        /// <summary>
        /// Commands first, then the base ribbon, then the subclass ribbon hook, and finally an
        /// empty Title, which raises PropertyChanged only if Title was not already empty.
        /// </summary>
        protected virtual void InitializeLookAndFeel()
        {
            InitializeCommands();
            this.InitializeRibbonInternal();
            this.InitializeRibbon();
            Title = "";
        }

        /// <summary>
        /// Both conditions must hold. For example, CanExecuteExportToExcel true with a
        /// SelectedReport whose IsValid is false yields false and disables the Excel button.
        /// </summary>
        protected virtual bool CanExecuteExportToExcelCommand()
        {

            bool result = CanExecuteExportToExcel && IsValidSelectedReport();
            return result;

        }

        /// <summary>
        /// Exceptions from ConfigReport or ExecuteAsync are shown as an error captioned with Title.
        /// AccessViolationException is the one type rethrown instead of being reported.
        /// </summary>
        protected virtual void ExecuteExportToExcelCommand()
        {
            try
            {
                this.PrintingDevice = ePrintingDevice.File;
                this.ExportFileFormat = eExportFileFormat.Excel;
                ILibRpt report = this.ConfigReport();
                this.ExecuteAsync(report);
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception exc)
            {
                LibMessages.RaiseError.ShowError(exc, Title);
            }
        }

        protected virtual bool CanExecuteExportToPDFCommand()
        {
            return CanExecuteExportToPDF && IsValidSelectedReport();
        }

        protected virtual void ExecuteExportToPDFCommand()
        {
            try
            {
                PrintingDevice = ePrintingDevice.File;
                ExportFileFormat = eExportFileFormat.Pdf;
                ILibRpt report = ConfigReport();
                ExecuteAsync(report);
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception exc)
            {
                LibMessages.RaiseError.ShowError(exc, Title);
            }
        }

        protected virtual bool CanExecuteSendToViewerCommand()
        {
            return CanExecuteSendToViewer && IsValidSelectedReport();
        }

        /// <summary>
        /// Only the device is set here; the report decides how to use any ExportFileFormat left
        /// from a previous export.
        /// </summary>
        protected virtual void ExecuteSendToViewerCommand()
        {
            try
            {
                PrintingDevice = ePrintingDevice.Viewer;
                ILibRpt report = ConfigReport();
                ExecuteAsync(report);
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception exc)
            {
                LibMessages.RaiseError.ShowError(exc, Title);
            }
        }

        protected virtual bool CanExecuteSendToPrinterCommand()
        {
            return CanExecuteSendToPrinter && IsValidSelectedReport();
        }

        protected virtual void ExecuteSendToPrinterCommand()
        {
            try
            {
                PrintingDevice = ePrintingDevice.Printer;
                ILibRpt report = ConfigReport();
                ExecuteAsync(report);
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception exc)
            {
                LibMessages.RaiseError.ShowError(exc, Title);
            }
        }

        /// <summary>
        /// Raising RequestClose is the whole action; any failure in a subscriber is reported with
        /// Title as caption.
        /// </summary>
        protected virtual void ExecuteCloseCommand()
        {
            try
            {
                RaiseRequestCloseEvent();
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception exc)
            {
                LibMessages.RaiseError.ShowError(exc, Title);
            }
        }

        /// <summary>
        /// Groups appear in the order added: devices, file export, then close.
        /// </summary>
        private LibRibbonTabData CreateActionsRibbonTab()
        {
            LibRibbonTabData result = new LibRibbonTabData("Acciones");
            result.GroupDataCollection.Add(CreateDevicesRibbonGroup());
            result.GroupDataCollection.Add(CreateExportRibbonGroup());
            result.GroupDataCollection.Add(CreateCloseRibbonGroup());

            return result;
        }

        private LibRibbonGroupData CreateExportRibbonGroup()
        {
            LibRibbonGroupData result = new LibRibbonGroupData("Archivo");

            LibRibbonButtonData ExportToPDFButtonData = new LibRibbonButtonData
            {
                Label = "PDF",
                LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/pdf.png", UriKind.Relative),
                Command = this.ExportToPDFCommand,
                ToolTipDescription = "Exporta el reporte a un archivo pdf.",
                IsVisible = IsVisibleExportToPDFCommand
            };
            result.ControlDataCollection.Add(ExportToPDFButtonData);

            LibRibbonButtonData ExportToExcelButtonData = new LibRibbonButtonData
            {
                Label = "Excel",
                LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/excel.png", UriKind.Relative),
                Command = this.ExportToExcelCommand,
                ToolTipDescription = "Exporta el reporte a un archivo de excel.",
                IsVisible = IsVisibleExportToExcelCommand

            };

            result.ControlDataCollection.Add(ExportToExcelButtonData);

            // The group is hidden only when both of its buttons are hidden; with one flag true,
            // the group stays and shows that single button.
            if (!(IsVisibleExportToPDFCommand || IsVisibleExportToExcelCommand))
            {
                result.IsVisible = false;
            }


            return result;
        }

        private LibRibbonGroupData CreateDevicesRibbonGroup()
        {
            LibRibbonGroupData result = new LibRibbonGroupData("Dispositivos");
            LibRibbonButtonData PrinterButtonData = new LibRibbonButtonData
            {
                Label = "Impresora",
                LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/print.png", UriKind.Relative),
                Command = this.SendToPrinterCommand,
                ToolTipDescription = "Envía el informe a la impresora.",
                IsVisible = IsVisibleSendToPrinterCommand
            };
            result.ControlDataCollection.Add(PrinterButtonData);

            LibRibbonButtonData WindowButtonData = new LibRibbonButtonData
            {
                Label = "Pantalla",
                LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/report.png", UriKind.Relative),
                Command = this.SendToViewerCommand,
                ToolTipDescription = "Muestra el informe por pantalla.",
                IsVisible = IsVisibleSendToViewerCommand
            };
            result.ControlDataCollection.Add(WindowButtonData);

            if (!(IsVisibleSendToPrinterCommand || IsVisibleSendToViewerCommand))
            {
                result.IsVisible = false;
            }


            return result;
        }

        private LibRibbonGroupData CreateCloseRibbonGroup()
        {
            // The close group has an empty caption and its button is always visible, so the window
            // can be closed even when every output group is hidden.
            LibRibbonGroupData result = new LibRibbonGroupData(string.Empty);
            LibRibbonButtonData CloseButtonData = new LibRibbonButtonData
            {
                Label = "Salir",
                LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/close.png", UriKind.Relative),
                Command = this.CloseCommand,
                ToolTipDescription = "Salir de la ventana.",
                ToolTipTitle = "Salir (Esc)",
                IsVisible =
                true
            };
            result.ControlDataCollection.Add(CloseButtonData);

            return result;
        }

        #region ILibClosableViewModel

        /// <summary>
        /// Neither closing hook does any work here, and OnClosing always returns false.
        /// </summary>
        public void OnClosed()
        {
        }

        public bool OnClosing()
        {
            return false;
        }

        #endregion //ILibClosableViewModel

        /// <summary>
        /// Runs the report off the UI thread and sends it to its device afterwards. Validation uses
        /// this view model's IsValid and Error, but the error caption comes from
        /// SelectedReport.DisplayName. If SelectedReport is null at that point, the access throws
        /// and the outer catch reports it with Title.
        /// </summary>
        protected void ExecuteAsync(ILibRpt valRpt)
        {
            try
            {
                // Sent before IsValid is read, so whatever reacts to the focus message happens
                // before validation.
                MoveFocusIfNecessary();
                if (!IsValid)
                {
                    LibMessages.RaiseError.ShowError(new CyretraValidationException(Error), SelectedReport.DisplayName);
                    return;
                }

                // A request arriving while a run is in progress, or with a null report, returns
                // without any message.
                if (!IsVisibleProgressBar && valRpt!=null)
                {
                    IsVisibleProgressBar = true;

                    _Worker = new BackgroundWorker();
                    _Worker.WorkerSupportsCancellation = true;

                    // RunReport runs on a worker thread, and any exception it throws arrives as
                    // e.Error in the completion handler. Cancellation is checked only after
                    // RunReport returns, so it cannot interrupt a report that is already running.
                    _Worker.DoWork += (s, e) =>
                    {
                        valRpt.RunReport();
                        if (_Worker.CancellationPending)
                        {
                            e.Cancel = true;
                        }
                    };

                    // BackgroundWorker raises this on the context that called RunWorkerAsync. The
                    // flag is cleared first, so a new run can start even if sending to the device
                    // fails. Order of checks: cancelled gives a warning, an error is shown,
                    // otherwise the report is sent.
                    _Worker.RunWorkerCompleted += (s, e) =>
                    {
                        IsVisibleProgressBar = false;
                        if (e.Cancelled)
                        {
                            LibMessages.MessageBox.Warning(this, "La acción ha sido cancelada por el usuario.", "Ejecutar Reporte");
                        }
                        else if (e.Error != null)
                        {
                            LibMessages.RaiseError.ShowError(e.Error, Title);
                        }
                        else
                        {
                            try
                            {
                                valRpt.SendReportToDevice();
                            }
                            catch (AccessViolationException)
                            {
                                // Matches the other handlers: AccessViolationException propagates
                                // out of the completion handler, and every other send failure is
                                // shown with Title.
                                throw;
                            }
                            catch (Exception exc)
                            {
                                LibMessages.RaiseError.ShowError(exc, Title);
                            }
                        }
                    };


                    _Worker.RunWorkerAsync();
                }
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception exc)
            {
                LibMessages.RaiseError.ShowError(exc, Title);
            }
        }

        /// <summary>
        /// Copies each progress event's percentage and primary message into the bound progress bar
        /// properties.
        /// </summary>
        private void ReportProgress(object sender, LibReportProgressEventArgs e)
        {
            ProgressBarValue = e.PercentProgress;
            ProgressBarText = e.PrimaryMessage;
        }

        /// <summary>
        /// False when no report is selected or the selected item is not a ViewModelBase, which
        /// disables all four output commands.
        /// </summary>
        private bool IsValidSelectedReport()
        {
            ViewModelBase vm = SelectedReport as ViewModelBase;
            return vm != null && vm.IsValid;
        }

        protected void RaiseCanExecuteChangedForAllCommands()
        {
            // Looks up the public properties of the runtime type, so commands declared by
            // subclasses are included. Only properties typed exactly as RelayCommand match, and
            // properties still holding null are skipped.
            PropertyInfo[] commandsCollection = this.GetType().GetProperties().Where(p => p.PropertyType == typeof(RelayCommand)).ToArray();
            if (commandsCollection != null)
            {
                foreach (PropertyInfo info in commandsCollection)
                {
                    RelayCommand command = info.GetValue(this, null) as RelayCommand;
                    if (command != null)
                    {
                        command.RaiseCanExecuteChanged();
                    }
                }
            }
        }

        protected virtual void RaiseRequestCloseEvent()
        {
            // The delegate is copied to a local, so a handler removed between the null check and
            // the call cannot leave a null delegate to invoke.
            EventHandler handler = RequestClose;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public event EventHandler RequestClose;

        /// <summary>
        /// Wired to each report's IsValidPropertyChanged, so a validity change in any listed report
        /// re-queries every command, not only the selected one.
        /// </summary>
        protected void OnIsValidPropertyChanged(object sender, EventArgs e)
        {
            RaiseCanExecuteChangedForAllCommands();
        }

        /// <summary>
        /// Only index 0 of NewItems and OldItems is handled, which matches the single-item Add and
        /// Remove that ObservableCollection raises. Replace, Move and Reset change no
        /// subscriptions, so clearing the collection leaves earlier handlers attached.
        /// </summary>
        void AvailableReports_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                ILibInputRptViewModel newRpt = (e.NewItems[0] as ILibInputRptViewModel);
                if (newRpt != null)
                {
                    newRpt.IsValidPropertyChanged += OnIsValidPropertyChanged;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                ILibInputRptViewModel oldRpt = (e.OldItems[0] as ILibInputRptViewModel);
                if (oldRpt != null)
                {
                    oldRpt.IsValidPropertyChanged -= OnIsValidPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Sends the focus message with Title as its argument. Subclasses can override it to change
        /// or skip this step before validation.
        /// </summary>
        protected virtual void MoveFocusIfNecessary()
        {
            LibMessages.MoveFocusIfNecessary.Send(Title);
        }

        /// <summary>
        /// Initial filter width of 344. Later changes notify through FilterWidthPropertyName only
        /// when the value actually differs.
        /// </summary>
        private int _FilterWidth = 344;
    }
}
