/*
 * Runs a caller-supplied task and mirrors its progress in the panel's bar and labels. RunProcess
 * marks the panel busy, shows it, builds a new LibProgressManager and raises DoWork synchronously
 * with it. Progress reports arrive through the manager's ReportProgressEvent and are pushed to the
 * controls through the dispatcher. Normal completion, cancellation, explicit ending and errors all
 * lead to OnProcessCompleted, which clears IsBusy, hides the panel and raises ProcessCompleted
 * once per run. Each dependency property has a static change callback that forwards to a protected
 * virtual method, which copies the value onto the inner controls.
 */
namespace TelneVan.Aos.UI.WpfControls {
   using System;
   using System.Windows;
   using System.Windows.Controls;
   using System.Windows.Controls.Primitives;
   using System.Windows.Threading;
   using TelneVan.Aos.Base;

   public partial class GSProgressPanel : UserControl {

      /// <summary>
      /// Raised synchronously on RunProcess's thread, with the panel as sender and the current
      /// manager as argument; completion with reason ProcessCompleted follows as soon as the
      /// handlers return.
      /// </summary>
      public event DlgtAsyncMethodInvokerHandler DoWork;
      /// <summary>
      /// Raised at most once per run, after IsBusy is cleared and the panel is hidden, so a handler
      /// may start a new run.
      /// </summary>
      public event EventHandler<LibProgressCompletedEventArgs> ProcessCompleted;
      public static DependencyProperty ProgressProperty = DependencyProperty.Register("Progress", typeof(double), typeof(GSProgressPanel),
    new PropertyMetadata(ProgressPropertyChanged));
      public static DependencyProperty PrimaryMessageProperty = DependencyProperty.Register("PrimaryMessage", typeof(string), typeof(GSProgressPanel),
          new PropertyMetadata(PrimaryMessagePropertyChanged));
      public static DependencyProperty SecondaryMessageProperty = DependencyProperty.Register("SecondaryMessage", typeof(string), typeof(GSProgressPanel),
          new PropertyMetadata(SecondaryMessagePropertyChanged));
      public static DependencyProperty IsIndeterminateProperty = DependencyProperty.Register("IsIndeterminate", typeof(bool), typeof(GSProgressPanel),
            new PropertyMetadata(IsIndeterminatePropertyChanged));
      public static DependencyProperty ProgressStyleProperty = DependencyProperty.Register("ProgressStyle", typeof(Style), typeof(GSProgressPanel),
            new PropertyMetadata(ProgressStylePropertyChanged));
      public static DependencyProperty PrimaryMessageStyleProperty = DependencyProperty.Register("PrimaryMessageStyle", typeof(Style), typeof(GSProgressPanel),
            new PropertyMetadata(PrimaryMessageStylePropertyChanged));
      public static DependencyProperty SecondaryMessageStyleProperty = DependencyProperty.Register("SecondaryMessageStyle", typeof(Style), typeof(GSProgressPanel),
    new PropertyMetadata(SecondaryMessageStylePropertyChanged));
      public static DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(GSProgressPanel),
          new PropertyMetadata(MaximumPropertyChanged));
      /// <summary>
      /// Has no change callback; it blocks RunProcess from re-entering, and while false it turns
      /// progress updates and completion into no-ops.
      /// </summary>
      public static DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(GSProgressPanel));
      public static DependencyProperty DefaultMessageWhenIsIndeterminateProperty = DependencyProperty.Register("DefaultMessageWhenIsIndeterminate", typeof(string), typeof(GSProgressPanel));
      public static DependencyProperty ShowPorcentLabelProperty = DependencyProperty.Register("ShowPorcentLabel", typeof(bool), typeof(GSProgressPanel));
      private const double cDefaultMaximum = 100.0;

      /// <summary>
      /// Matches DependencyObject.SetValue(DependencyProperty, object), so that method can be
      /// passed to Dispatcher.Invoke together with its two arguments.
      /// </summary>
      private delegate void UpdateDependencyPropertyHandler(DependencyProperty dp, object value);
      /// <summary>
      /// Replaced by a new instance on every RunProcess, so Result, Argument and cancellation state
      /// belong to the current run.
      /// </summary>
      private LibProgressManager mManager;
      /// <summary>
      /// Set to true before DoWork and overwritten by each progress report, so the last report
      /// decides the ShowMessage flag sent with normal completion.
      /// </summary>
      private bool _ShowMessage;

      public double Progress {
         get { return (double)GetValue(ProgressProperty); }
         set { SetValue(ProgressProperty, value); }
      }

      public double Maximum {
         get { return (double)GetValue(MaximumProperty); }
         set { SetValue(MaximumProperty, value); }
      }

      public string DefaultMessageWhenIsIndeterminate {
         get { return (string)GetValue(DefaultMessageWhenIsIndeterminateProperty); }
         set { SetValue(DefaultMessageWhenIsIndeterminateProperty, value); }
      }

      public string PrimaryMessage {
         get { return (string)GetValue(PrimaryMessageProperty); }
         set { SetValue(PrimaryMessageProperty, value); }
      }

      public string SecondaryMessage {
         get { return (string)GetValue(SecondaryMessageProperty); }
         set { SetValue(SecondaryMessageProperty, value); }
      }

      public bool IsIndeterminate {
         get { return (bool)GetValue(IsIndeterminateProperty); }
         set { SetValue(IsIndeterminateProperty, value); }
      }

      public bool ShowPorcentLabel {
         get { return (bool)GetValue(ShowPorcentLabelProperty); }
         set { SetValue(ShowPorcentLabelProperty, value); }
      }

      public bool IsBusy {
         get { return (bool)GetValue(IsBusyProperty); }
         private set { SetValue(IsBusyProperty, value); }
      }

      public Style ProgressStyle {
         get { return (Style)GetValue(ProgressStyleProperty); }
         set { SetValue(ProgressStyleProperty, value); }
      }

      public Style PrimaryMessageStyle {
         get { return (Style)GetValue(PrimaryMessageStyleProperty); }
         set { SetValue(PrimaryMessageStyleProperty, value); }
      }

      public Style SecondaryMessageStyle {
         get { return (Style)GetValue(SecondaryMessageStyleProperty); }
         set { SetValue(SecondaryMessageStyleProperty, value); }
      }

      /// <summary>
      /// Computed from the inner bar's value against the inner bar's maximum, not read from the
      /// Progress property.
      /// </summary>
      protected double PercentCompletedValue {
         get { return CalculatePercentComplete(); }
      }

      /// <summary>
      /// "N0" rounds to a whole number in the current culture, e.g. 33.6 becomes "34%".
      /// </summary>
      protected string PercentCompletedString {
         get { return CalculatePercentComplete().ToString("N0") + "%"; }
      }

      protected LibProgressManager Manager {
         get { return mManager; }
      }

      #region Constructors
      public GSProgressPanel() {
         InitializeComponent();
         InitializeManager();
         DefaultMessageWhenIsIndeterminate = "Procesando, por favor espere...";
         // Copies the inner bar's maximum into Maximum so both start equal; while the panel is
         // idle, the change callback writes the value back directly.
         Maximum = pbProgress.Maximum;
      }
      #endregion

      #region OnPropertyChange Virtual
      protected virtual void OnProgressStylePropertyChanged() {
         pbProgress.Style = ProgressStyle;
      }

      protected virtual void OnPrimaryMessageStylePropertyChanged() {
         lblPrimaryMessage.Style = PrimaryMessageStyle;
      }

      protected virtual void OnSecondaryMessageStylePropertyChanged() {
         lblSecondaryMessage.Style = SecondaryMessageStyle;
      }

      protected virtual void OnMaximumPropertyChanged() {
         // While idle the bar is updated directly; during a run the change goes through
         // UpdateProperty on the dispatcher and is dropped if cancellation is pending.
         if (!IsBusy) {
            pbProgress.Maximum = Maximum;
         } else {
            UpdateProperty(pbProgress, RangeBase.MaximumProperty, Maximum);
         }
      }

      protected virtual void OnIsIndeterminatePropertyChanged() {
         // The value is reset only when idle, so a running task's bar does not jump back to zero.
         if (!IsBusy) {
            pbProgress.Value = 0.0;
         }
         pbProgress.IsIndeterminate = IsIndeterminate;
      }

      protected virtual void OnPrimaryMessagePropertyChanged() {
         lblPrimaryMessage.Content = PrimaryMessage;
      }

      protected virtual void OnSecondaryMessagePropertyChanged() {
         lblSecondaryMessage.Content = SecondaryMessage;
      }

      protected virtual void OnProgressPropertyChanged() {
         pbProgress.Value = Progress;
      }
      #endregion

      #region Private Method
      private void InitializeManager() {
         // The manager is given the panel, and its ReportProgressEvent is the only route by which
         // reported progress reaches the controls.
         mManager = new LibProgressManager(this);
         mManager.ReportProgressEvent += new DlgtReportProgressEventHandler(OnReportProgress);
      }

      private double CalculatePercentComplete() {
         double vPercent = 0.0;
         // A maximum of zero or less yields 0 instead of dividing by zero; e.g. maximum 200 and
         // value 50 give 100 / 200 = 0.5, and 50 * 0.5 = 25.
         if (pbProgress.Maximum > 0.0) {
            double dPercentMaximum = cDefaultMaximum / pbProgress.Maximum;
            vPercent = pbProgress.Value * dPercentMaximum;
         }
         return vPercent;
      }

      private void UpdateProperty(DependencyObject valDependencyObject, params object[] valValue) {
         // Updates that arrive after cancellation or after completion are dropped, so a finished
         // or reset panel is not overwritten.
         if (Manager.CancellationPending || !IsBusy) {
            return;
         }
         // Invoke blocks until the dispatcher has run SetValue at Background priority, so the
         // value is applied before the caller's next step; valValue holds the property and then
         // the value.
         Dispatcher.Invoke(new UpdateDependencyPropertyHandler(valDependencyObject.SetValue),
            DispatcherPriority.Background, valValue);
      }

      private void OnDoWork() {
         if (DoWork != null) {
            _ShowMessage = true;
            try {
               DoWork(this, Manager);
            } catch (Exception vEx) {
               OnProcessCompleted(new LibProgressCompletedEventArgs(LibProgressCompletedEventArgs.eReason.ProcessWithError,
                  Manager.Result, vEx));
               if (vEx is AccessViolationException) {
                  throw;
               }
            }
            // Runs even if DoWork already ended the run through CancelProcess or EndProcess;
            // OnProcessCompleted then ignores this call because IsBusy is false.
            ReportProgressCompeted(_ShowMessage);
         }
      }

      private void ReportProgressCompeted(bool valShowMessage) {
         LibProgressCompletedEventArgs vLibProgressCompletedEventArgs
            = new LibProgressCompletedEventArgs(LibProgressCompletedEventArgs.eReason.ProcessCompleted, Manager.Result);
         vLibProgressCompletedEventArgs.ShowMessage = valShowMessage;
         OnProcessCompleted(vLibProgressCompletedEventArgs);
      }

      private void OnReportProgress(object sender, LibReportProgressEventArgs e) {
         try {
            if (Manager.CancellationPending || !IsBusy) {
               return;
            }
            // In indeterminate mode the reported values are ignored: the default message replaces
            // the primary message, and the secondary message and percent label are cleared.
            if (IsIndeterminate) {
               UpdateProperty(this, PrimaryMessageProperty, DefaultMessageWhenIsIndeterminate);
               UpdateProperty(this, SecondaryMessageProperty, string.Empty);
               UpdateProperty(lblPorcent, ContentProperty, string.Empty);
            } else {
               // Progress is applied first, and because Invoke is synchronous,
               // PercentCompletedString below already reads the new bar value.
               UpdateProperty(this, ProgressProperty, e.PercentProgress);
               UpdateProperty(this, PrimaryMessageProperty, e.PrimaryMessage);
               UpdateProperty(this, SecondaryMessageProperty, e.SecondaryMessage);
               if (ShowPorcentLabel) {
                  UpdateProperty(lblPorcent, ContentProperty, PercentCompletedString);
               } else {
                  UpdateProperty(lblPorcent, ContentProperty, string.Empty);
               }
            }
            _ShowMessage = e.ShowMessage;
         } catch (Exception vEx) {
            // AccessViolationException is rethrown; any other failure ends the run with reason
            // ProcessWithError and carries the exception.
            if (vEx is AccessViolationException) {
               throw;
            }
            OnProcessCompleted(new LibProgressCompletedEventArgs(LibProgressCompletedEventArgs.eReason.ProcessWithError,
               Manager.Result, vEx));
         }
      }

      private void OnProcessCompleted(LibProgressCompletedEventArgs args) {
         // This guard lets only the first ending of a run through, whichever comes first: normal
         // completion, EndProcess, CancelProcess or an error.
         if (!IsBusy) {
            return;
         }
         IsBusy = false;
         Visibility = Visibility.Hidden;
         if (ProcessCompleted != null) {
            ProcessCompleted(this, args);
         }
         // Only abnormal endings reset messages and progress; after a normal completion the last
         // values stay on the hidden panel.
         if (args.Reason != LibProgressCompletedEventArgs.eReason.ProcessCompleted) {
            SetDefaultValues();
         }
      }

      private void SetDefaultValues() {
         IsBusy = false;
         // When IsIndeterminate was true, clearing it while idle also resets the inner bar's value
         // to zero through its change callback.
         IsIndeterminate = false;
         PrimaryMessage = string.Empty;
         SecondaryMessage = string.Empty;
         lblPorcent.Content = string.Empty;
         Progress = 0.0;
      }
      #endregion

      #region DependencyProperty CallBack
      /// <summary>
      /// Each static callback forwards to a protected virtual method so subclasses can override how
      /// a value reaches the inner controls; the as-cast skips objects of any other type.
      /// </summary>
      private static void ProgressStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
         GSProgressPanel vProgressPanel = d as GSProgressPanel;
         if (vProgressPanel != null) {
            vProgressPanel.OnProgressStylePropertyChanged();
         }
      }

      private static void PrimaryMessageStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
         GSProgressPanel vProgressPanel = d as GSProgressPanel;
         if (vProgressPanel != null) {
            vProgressPanel.OnPrimaryMessageStylePropertyChanged();
         }
      }

      private static void SecondaryMessageStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
         GSProgressPanel vProgressPanel = d as GSProgressPanel;
         if (vProgressPanel != null) {
            vProgressPanel.OnSecondaryMessageStylePropertyChanged();
         }
      }

      private static void MaximumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
         GSProgressPanel vProgressPanel = d as GSProgressPanel;
         if (vProgressPanel != null) {
            vProgressPanel.OnMaximumPropertyChanged();
         }
      }

      private static void IsIndeterminatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
         GSProgressPanel vProgressPanel = d as GSProgressPanel;
         if (vProgressPanel != null) {
            vProgressPanel.OnIsIndeterminatePropertyChanged();
         }
      }

      private static void PrimaryMessagePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
         GSProgressPanel vProgressPanel = d as GSProgressPanel;
         if (vProgressPanel != null) {
            vProgressPanel.OnPrimaryMessagePropertyChanged();
         }
      }

      private static void SecondaryMessagePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
         GSProgressPanel vProgressPanel = d as GSProgressPanel;
         if (vProgressPanel != null) {
            vProgressPanel.OnSecondaryMessagePropertyChanged();
         }
      }

      private static void ProgressPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
         GSProgressPanel vProgressPanel = d as GSProgressPanel;
         if (vProgressPanel != null) {
            vProgressPanel.OnProgressPropertyChanged();
         }
      }
      #endregion

      #region Public Method

      public void RunProcess() {
         RunProcess(null);
      }

      public void RunProcess(object valArgument) {
         // A call made while a run is active is ignored.
         if (IsBusy) {
            return;
         }
         IsBusy = true;
         Visibility = Visibility.Visible;
         // The manager is rebuilt before the argument is stored, so DoWork handlers read this
         // run's argument from Manager.Argument.
         InitializeManager();
         Manager.Argument = valArgument;
         OnDoWork();
      }

      /// <summary>
      /// Acts only on an active run; any reason other than ProcessCompleted also resets the
      /// displayed values.
      /// </summary>
      public void EndProcess(LibProgressCompletedEventArgs.eReason valReason) {
         if (IsBusy) {
            LibProgressCompletedEventArgs args = new LibProgressCompletedEventArgs(valReason, Manager.Result);
            OnProcessCompleted(args);
         }
      }

      public void CancelProcess(bool valShowMessage) {
         if (IsBusy) {
            // The manager is told to cancel before completion is raised with reason
            // UserCancelation; once IsBusy is cleared, later progress reports are ignored.
            Manager.CancelProcess();
            LibProgressCompletedEventArgs args = new LibProgressCompletedEventArgs(LibProgressCompletedEventArgs.eReason.UserCancelation, Manager.Result);
            args.ShowMessage = valShowMessage;
            OnProcessCompleted(args);
         }
      }
      #endregion
   }
}
