/*
 * Code-behind for ten WPF user controls, one partial class per XAML file, each joined to its
 * markup through the x:Class attribute. Every constructor only calls InitializeComponent, which
 * loads that markup and assigns the fields generated from x:Name. The classes hold no state, event
 * handlers or bindings of their own, and they share nothing, so construction is the only step they
 * need.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.ModelView;
using TelneVan.Aos.UI.Mvvm.View;
using TelneVan.Aos.Uil.PASOnLine;
using System.Windows;
using System.Windows.Controls;

namespace TelneVan.Aos.Uil.PASOnLine.Views {
   /// <summary>
   /// Interaction logic for GSContactInformationView.xaml
   /// </summary>
   public partial class GSContactInformationView : UserControl {
      /// <summary>
      /// InitializeComponent must run before any named element such as txtIDFiscal is used, since
      /// those fields stay null until it has run.
      /// </summary>
      public GSContactInformationView() {
         InitializeComponent();
      }
   }
   /// <summary>
   /// Interaction logic for GSDiagnosticAuditView.xaml
   /// </summary>
   public partial class GSDiagnosticAuditView : UserControl {
      public GSDiagnosticAuditView() {
         InitializeComponent();
      }
   }
   /// <summary>
   /// Interaction logic for GSDiagnosticRunView.xaml
   /// </summary>
   public partial class GSDiagnosticRunView : UserControl {
      /// <summary>
      /// The markup for this view has only Labels, so every value it shows is display-only.
      /// </summary>
      public GSDiagnosticRunView( ) {
         InitializeComponent();
      }
   }
   /// <summary>
   /// Interaction logic for GSDiagnosticView.xaml
   /// </summary>
   public partial class GSDiagnosticView : UserControl {
      /// <summary>
      /// The markup builds a tab control with a single tab whose ContentControl, dDiagnosticAudit,
      /// starts empty and can host nested audit content.
      /// </summary>
      public GSDiagnosticView() {
         InitializeComponent();
      }
   }
   /// <summary>
   /// Interaction logic for GSNotificationDetReadByUserView.xaml
   /// </summary>
   public partial class GSNotificationDetReadByUserView : UserControl {
      public GSNotificationDetReadByUserView() {
         InitializeComponent();
      }
   }
   /// <summary>
   /// Interaction logic for GSNotificationSynchManagementView.xaml
   /// </summary>
   public partial class GSNotificationSynchManagementView : UserControl {
      public GSNotificationSynchManagementView() {
         InitializeComponent();
      }
   }
   /// <summary>
   /// Interaction logic for GSNotificationTypeReadRequiredView.xaml
   /// </summary>
   public partial class GSNotificationTypeReadRequiredView : UserControl {
      public GSNotificationTypeReadRequiredView( ) {
         InitializeComponent();
      }
   }
   /// <summary>
   /// Interaction logic for GSNotificationView.xaml
   /// </summary>
   public partial class GSNotificationView : UserControl {
      public GSNotificationView() {
         InitializeComponent();
      }
   }
   /// <summary>
   /// Interaction logic for GSRequestSupportAttachedFileView.xaml
   /// </summary>
   public partial class GSRequestSupportAttachedFileView : UserControl {
      public GSRequestSupportAttachedFileView() {
         InitializeComponent();
      }
   }
   /// <summary>
   /// Interaction logic for GSRequestSupportInfo.xaml
   /// </summary>
   public partial class GSRequestSupportInfo : UserControl {
      /// <summary>
      /// The markup is an empty Grid, so this constructor yields a blank control.
      /// </summary>
      public GSRequestSupportInfo() {
         InitializeComponent();
      }
   }
}
