/*
 * Backs the screen that edits one report's page layout by wrapping a GraphPrnReportMargin model
 * and exposing each setting as a bindable property that writes straight through to Model, sets
 * IsDirty and raises change notification. Choosing a report through ChooseReportNameCommand sets
 * ConexionReportName, then loads that report's stored record from the business component and
 * copies it into the model. Clearing the selection resets every setting to false or zero. The
 * added ribbon button copies the model's Original values back into the User values. Saving and
 * restoring are both enabled only while a report is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.Uil.PrnStt.ViewModel;

namespace TelneVan.Aos.Uil.PrnStt.ViewModel {
   /// <summary>
   /// Every User property reads from and writes to Model directly, so the view model holds no
   /// second copy of the settings and Model is always the current state.
   /// </summary>
   public class GraphPrnReportMarginViewModel : LibInputViewModel<GraphPrnReportMargin> {
      /// <summary>
      /// Starts with an empty model in the FindData action; the settings stay blank until a report
      /// is chosen.
      /// </summary>
      public GraphPrnReportMarginViewModel()
         : this(new GraphPrnReportMargin(), eAccionSR.FindData) {
      }

      public GraphPrnReportMarginViewModel( GraphPrnReportMargin initModel, eAccionSR initAction)
         : base(initModel, initAction) {
      }
      #region overrides
      public override string ModuleName {
         get {
            return "Márgenes de los Reportes";
         }
      }

      protected override void InitializeLookAndFeel( GraphPrnReportMargin valModel) {
         base.InitializeLookAndFeel(valModel);
      }

      /// <summary>
      /// Queries "GraphPrnReportMarginGET" with the report name as its only parameter and keeps the
      /// first row. A null argument returns null. A query that returns no rows gives a new empty
      /// model instead of null, so AsignaLosValoresDelReporteActual can read the result's
      /// properties without checking it.
      /// </summary>
      protected override GraphPrnReportMargin FindCurrentRecord( GraphPrnReportMargin valModel) {
         if (valModel == null) {
            return null;
         }
         LibGpParams mPars = new LibGpParams();         
         mPars.AddInString(ReportNamePropertyName, valModel.ReportName, 255);
         valModel = BusinessComponent.GetData(eProcessMessageType.QueryOptions, "GraphPrnReportMarginGET", mPars.Get()).FirstOrDefault();
         if (valModel == null) {
            valModel = new GraphPrnReportMargin();
         }
         return valModel;
      }

      /// <summary>
      /// A new LibGraphPrnReportMarginNav is built on each call; FindCurrentRecord sends its query
      /// through BusinessComponent.
      /// </summary>
      protected override Base.ILibBusinessComponentWithSearch<IList<GraphPrnReportMargin>, IList<GraphPrnReportMargin>> GetBusinessComponent() {
         return new Brl.PrnStt.LibGraphPrnReportMarginNav();
      }

      /// <summary>
      /// RestoreDefaultSettingsCommand gets a can-execute guard tied to IsSelectReport, while the
      /// chooser command has none and is always available. InitializeRibbon reads
      /// RestoreDefaultSettingsCommand, so this must run before it or the ribbon button receives no
      /// command.
      /// </summary>
      protected override void InitializeCommands() {
         base.InitializeCommands();
         ChooseReportNameCommand = new RelayCommand<string>(ExecuteChooseReportNameCommand);
         RestoreDefaultSettingsCommand = new RelayCommand(ExecuteRestoreDefaultSettingsCommand, CanExecuteRestoreDefaultSettingsCommand);
      }
      /// <summary>
      /// Assigns through the ConexionReportName setter, so its side effects apply: when no
      /// connection record matches the current ReportName, every setting is reset.
      /// </summary>
      protected override void ReloadRelatedConnections() {
         base.ReloadRelatedConnections();
         ConexionReportName = FirstConnectionRecordOrDefault<FkGraphPrnReportMarginViewModel>(ModuleName, LibSearchCriteria.CreateCriteria(ReportNamePropertyName, ReportName));
      }

      /// <summary>
      /// A null search text becomes empty so the criteria can still be built. If the chooser
      /// returns a record, its stored settings are loaded. If it returns nothing, ReportName is
      /// emptied, and that in turn clears the connection and all settings.
      /// </summary>
      private void ExecuteChooseReportNameCommand (string valReportName) {
         try {
            if (valReportName == null) {
               valReportName = string.Empty;
            }
            LibSearchCriteria preselectionCriteria = LibSearchCriteria.CreateCriteriaFromText(ReportNamePropertyName, valReportName);
            LibSearchCriteria defaultInfFilter = null;
            // The typed text only preselects rows in the chooser, and no default filter is
            // applied. A non-null result only writes the name into Model; the settings themselves
            // come from the call below.
            ConexionReportName = ChooseRecord<FkGraphPrnReportMarginViewModel>(ModuleName, preselectionCriteria, defaultInfFilter, "");
            if (ConexionReportName != null) {
               AsignaLosValoresDelReporteActual();
            } else {
               ReportName = "";
            }
         } catch (AccessViolationException) {
            throw;
         } catch (Exception ex) {
            LibMessages.RaiseError.ShowError(ex, ModuleName);
         }
      }

      /// <summary>
      /// Runs after the ConexionReportName setter has put the chosen name into Model.ReportName, so
      /// the query built from GetModel() looks up that report.
      /// </summary>
      private void AsignaLosValoresDelReporteActual() {
         var mRepMargin = FindCurrentRecord(GetModel());
         ReportName = ConexionReportName.ReportName;
         Model.ReportName = ConexionReportName.ReportName;
         // Assigning through the view-model properties rather than Model fields raises
         // notification, and sets IsDirty, for each value that differs from the current one.
         UserSetTopMargin = mRepMargin.UserSetTopMarginAsBool;
         UserTopMargin = mRepMargin.UserTopMargin;
         UserSetLeftMargin = mRepMargin.UserSetLeftMarginAsBool;
         UserLeftMargin = mRepMargin.UserLeftMargin;
         UserLeftMargin = mRepMargin.UserLeftMargin;
         UserSetBottomMargin = mRepMargin.UserSetBottomMarginAsBool;
         UserBottomMargin = mRepMargin.UserBottomMargin;
         UserSetRightMargin = mRepMargin.UserSetRightMarginAsBool;
         UserRightMargin = mRepMargin.UserRightMargin;
         // UserOrientation is a string, so the enum is turned into the same description text that
         // its setter parses back.
         UserOrientation = LibEnumHelper.GetDescription(mRepMargin.UserOrientationAsEnum, 1);
         UserSetOrientation = mRepMargin.UserSetOrientationAsBool;
         UserUseLetterPaperSize = mRepMargin.UserUseLetterPaperSizeAsBool;
         UserSetPaperWidth = mRepMargin.UserSetPaperWidthAsBool;
         UserPaperWidth = mRepMargin.UserPaperWidth;
         UserSetPaperHeight = mRepMargin.UserSetPaperHeightAsBool;
         UserPaperHeight = mRepMargin.UserPaperHeight;
         NombreOperador = mRepMargin.NombreOperador;
         FechaUltimaModificacion = mRepMargin.FechaUltimaModificacion;
         // After the mapped assignments, every property of the loaded record that Model also has,
         // and that is readable and writable, is copied by reflection. This brings over the
         // Original values that ExecuteRestoreDefaultSettingsCommand reads later. These direct
         // writes bypass the setters and raise no notifications.
         foreach (var item in mRepMargin.GetType().GetProperties()) {
            if (Model.GetType().GetProperty(item.Name) != null && mRepMargin.GetType().GetProperty(item.Name).CanRead && mRepMargin.GetType().GetProperty(item.Name).CanWrite) {
               Model.GetType().GetProperty(item.Name).SetValue(Model, mRepMargin.GetType().GetProperty(item.Name).GetValue(mRepMargin, null), null);
            }
         }
      }

      /// <summary>
      /// Removes "Modificar" from the "Acciones" group and adds a restore button to the first group
      /// of the first tab. This indexing throws if the ribbon has no tab or group.
      /// </summary>
      protected override void InitializeRibbon() {
         base.InitializeRibbon();
         RibbonData.RemoveRibbonControl("Acciones", "Modificar");
         LibRibbonGroupData mGroupActions = RibbonData.TabDataCollection[0].GroupDataCollection[0];
         LibRibbonButtonData btnRestoreDefaultSettings = new LibRibbonButtonData();
         btnRestoreDefaultSettings.Label = "Restablecer";
         btnRestoreDefaultSettings.Command = RestoreDefaultSettingsCommand;
         btnRestoreDefaultSettings.LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative);
         btnRestoreDefaultSettings.ToolTipDescription = "Restablecer valores.";
         btnRestoreDefaultSettings.ToolTipTitle = "Restablecer valores Originales";
         mGroupActions.AddRibbonControlData(btnRestoreDefaultSettings);
      }

      /// <summary>
      /// The ribbon is changed only after base initialization, when RibbonData and the commands are
      /// expected to be in place.
      /// </summary>
      public override void InitializeViewModel(eAccionSR valAction) {
         base.InitializeViewModel(valAction);
         InitializeRibbon();
      }

      /// <summary>
      /// Saving needs both the base condition and a selected report. ConexionReportName's setter
      /// calls RaiseCanExecuteChanged so this is re-evaluated when the selection changes.
      /// </summary>
      protected override bool CanExecuteExecuteActionAndCloseCommand() {
         return base.CanExecuteExecuteActionAndCloseCommand() && IsSelectReport;
      }

      private bool CanExecuteRestoreDefaultSettingsCommand() {
         return IsSelectReport;
      }

      /// <summary>
      /// Copies the Original values held in Model into the User properties through their setters.
      /// Each value that differs is marked dirty and refreshed on screen, but nothing is stored
      /// until the record is saved.
      /// </summary>
      private void ExecuteRestoreDefaultSettingsCommand()
      {
         try
         {
            UserSetTopMargin = Model.OriginalSetTopMarginAsBool;
            UserTopMargin = Model.OriginalTopMargin;
            UserSetLeftMargin = Model.OriginalSetLeftMarginAsBool;
            UserLeftMargin = Model.OriginalLeftMargin;
            UserLeftMargin = Model.OriginalLeftMargin;
            UserSetBottomMargin = Model.OriginalSetBottomMarginAsBool;
            UserBottomMargin = Model.OriginalBottomMargin;
            UserSetRightMargin = Model.OriginalSetRightMarginAsBool;
            UserRightMargin = Model.OriginalRightMargin;
            // The enum goes through its description text because UserOrientation parses text.
            // UserOrientation is set before its flag, matching the load order used in
            // AsignaLosValoresDelReporteActual.
            UserOrientation = LibEnumHelper.GetDescription(Model.OriginalOrientationAsEnum, 1);
            UserSetOrientation = Model.OriginalSetOrientationAsBool;
            UserUseLetterPaperSize = Model.OriginalUseLetterPaperSizeAsBool;
            UserSetPaperWidth = Model.OriginalSetPaperWidthAsBool;
            UserPaperWidth = Model.OriginalPaperWidth;
            UserSetPaperHeight = Model.OriginalSetPaperHeightAsBool;
            UserPaperHeight = Model.OriginalPaperHeight;
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception ex)
         {
            LibMessages.RaiseError.ShowError(ex);
         }
      }

      /// <summary>
      /// Sets CloseOnActionComplete before handing off to the base update, asking for the screen to
      /// close once the update completes.
      /// </summary>
      protected override bool UpdateRecord() {
         CloseOnActionComplete = true;
         return base.UpdateRecord();
      }
      #endregion
      #region properties
      private FkGraphPrnReportMarginViewModel _ConexionReportName;
      public const string ReportNamePropertyName = "ReportName";
      /// <summary>
      /// The setter does nothing when the value is unchanged. When the new name is empty,
      /// ConexionReportName is set to null, which resets every setting. Trace: ReportName = ""
      /// writes "" to Model and clears the connection. That setter then assigns ReportName = ""
      /// again, which finds Model already "" and stops, so the two setters cannot recurse.
      /// </summary>
      [LibGridColum("Nombre del Reporte", Width = 600)]
      public string ReportName {
         get {
            return Model.ReportName;
         }
         set {
            if (Model.ReportName != value) {
               Model.ReportName = value;
               IsDirty = true;
               RaisePropertyChanged(ReportNamePropertyName);

               if (LibString.IsNullOrEmpty(Model.ReportName, true)) {
                  ConexionReportName = null;
               }
            }
         }
      }

      /// <summary>
      /// Each margin has a flag saying whether the user's value applies, plus the value itself.
      /// Every setter follows the same order: compare, write Model, set IsDirty, notify. Assigning
      /// an equal value changes nothing and leaves IsDirty alone.
      /// </summary>
      public const string UserSetTopMarginPropertyName = "UserSetTopMargin";
      public bool UserSetTopMargin {
         get {
            return Model.UserSetTopMarginAsBool;
         }
         set {
            if (Model.UserSetTopMarginAsBool != value) {
               Model.UserSetTopMarginAsBool = value;
               IsDirty = true;
               RaisePropertyChanged(UserSetTopMarginPropertyName);
            }
         }
      }

      public const string UserTopMarginPropertyName = "UserTopMargin";
      /// <summary>
      /// Any decimal is accepted as-is; no range is checked here.
      /// </summary>
      public decimal UserTopMargin {
         get {
            return Model.UserTopMargin;
         }
         set {
            if (Model.UserTopMargin != value) {
               Model.UserTopMargin = value;
               IsDirty = true;
               RaisePropertyChanged(UserTopMarginPropertyName);
            }
         }
      }

      public const string UserSetLeftMarginPropertyName = "UserSetLeftMargin";
      public bool UserSetLeftMargin {
         get {
            return Model.UserSetLeftMarginAsBool;
         }
         set {
            if (Model.UserSetLeftMarginAsBool != value) {
               Model.UserSetLeftMarginAsBool = value;
               IsDirty = true;
               RaisePropertyChanged(UserSetLeftMarginPropertyName);
            }
         }
      }

      public const string UserLeftMarginPropertyName = "UserLeftMargin";
      public decimal UserLeftMargin {
         get {
            return Model.UserLeftMargin;
         }
         set {
            if (Model.UserLeftMargin != value) {
               Model.UserLeftMargin = value;
               IsDirty = true;
               RaisePropertyChanged(UserLeftMarginPropertyName);
            }
         }
      }

      public const string UserSetBottomMarginPropertyName = "UserSetBottomMargin";
      public bool UserSetBottomMargin {
         get {
            return Model.UserSetBottomMarginAsBool;
         }
         set {
            if (Model.UserSetBottomMarginAsBool != value) {
               Model.UserSetBottomMarginAsBool = value;
               IsDirty = true;
               RaisePropertyChanged(UserSetBottomMarginPropertyName);
            }
         }
      }

      public const string UserBottomMarginPropertyName = "UserBottomMargin";
      public decimal UserBottomMargin {
         get {
            return Model.UserBottomMargin;
         }
         set {
            if (Model.UserBottomMargin != value) {
               Model.UserBottomMargin = value;
               IsDirty = true;
               RaisePropertyChanged(UserBottomMarginPropertyName);
            }
         }
      }

      public const string UserSetRightMarginPropertyName = "UserSetRightMargin";
      public bool UserSetRightMargin {
         get {
            return Model.UserSetRightMarginAsBool;
         }
         set {
            if (Model.UserSetRightMarginAsBool != value) {
               Model.UserSetRightMarginAsBool = value;
               IsDirty = true;
               RaisePropertyChanged(UserSetRightMarginPropertyName);
            }
         }
      }

      public const string UserRightMarginPropertyName = "UserRightMargin";
      public decimal UserRightMargin {
         get {
            return Model.UserRightMargin;
         }
         set {
            if (Model.UserRightMargin != value) {
               Model.UserRightMargin = value;
               IsDirty = true;
               RaisePropertyChanged(UserRightMarginPropertyName);
            }
         }
      }

      public const string UserSetOrientationPropertyName = "UserSetOrientation";
      public bool UserSetOrientation {
         get {
            return Model.UserSetOrientationAsBool;
         }
         set {
            if (Model.UserSetOrientationAsBool != value) {
               Model.UserSetOrientationAsBool = value;
               IsDirty = true;
               RaisePropertyChanged(UserSetOrientationPropertyName);
            }
         }
      }

      public const string UserOrientationPropertyName = "UserOrientation";
      /// <summary>
      /// Reads as description text. The setter parses the text into ePageOrientation, then also
      /// raises the Vertical and Horizontal flags so controls bound to either stay in step with the
      /// text.
      /// </summary>
      public string UserOrientation {
         get {
            return LibEnumHelper.GetDescription(Model.UserOrientationAsEnum, 1);
         }
         set {
            if (Model.UserOrientationAsEnum != LibEnumHelper<ePageOrientation>.Parse(value)) {
               Model.UserOrientationAsEnum = LibEnumHelper<ePageOrientation>.Parse(value);
               IsDirty = true;
               RaisePropertyChanged(UserOrientationPropertyName);
               RaisePropertyChanged(UserOrientationVerticalPropertyName);
               RaisePropertyChanged(UserOrientationHorizontalPropertyName);
            }
         }
      }

      public const string UserOrientationVerticalPropertyName = "UserOrientationVertical";
      /// <summary>
      /// Assigning true sets the orientation to Vertical and marks the record dirty; false is ignored.
      /// It then raises all three orientation notifications so the text form and the other flag follow.
      /// </summary>
      public bool UserOrientationVertical {
         get {
            return Model.UserOrientationAsEnum == ePageOrientation.Vertical;
         }
         set {
            if (value && Model.UserOrientationAsEnum != ePageOrientation.Vertical) {
               Model.UserOrientationAsEnum = ePageOrientation.Vertical;
               IsDirty = true;
               RaisePropertyChanged(UserOrientationPropertyName);
               RaisePropertyChanged(UserOrientationVerticalPropertyName);
               RaisePropertyChanged(UserOrientationHorizontalPropertyName);
            }
         }
      }

      public const string UserOrientationHorizontalPropertyName = "UserOrientationHorizontal";
      /// <summary>
      /// Mirrors UserOrientationVertical: assigning true sets Horizontal and refreshes all three
      /// orientation properties.
      /// </summary>
      public bool UserOrientationHorizontal {
         get {
            return Model.UserOrientationAsEnum == ePageOrientation.Horizontal;
         }
         set {
            if (value && Model.UserOrientationAsEnum != ePageOrientation.Horizontal) {
               Model.UserOrientationAsEnum = ePageOrientation.Horizontal;
               IsDirty = true;
               RaisePropertyChanged(UserOrientationPropertyName);
               RaisePropertyChanged(UserOrientationVerticalPropertyName);
               RaisePropertyChanged(UserOrientationHorizontalPropertyName);
            }
         }
      }

      public const string UserUseLetterPaperSizePropertyName = "UserUseLetterPaperSize";
      /// <summary>
      /// Also raises IsEnabledUseLetterPaperSize, because that derived flag depends on this value
      /// and would otherwise stay stale on screen.
      /// </summary>
      public bool UserUseLetterPaperSize {
         get {
            return Model.UserUseLetterPaperSizeAsBool;
         }
         set {
            if (Model.UserUseLetterPaperSizeAsBool != value) {
               Model.UserUseLetterPaperSizeAsBool = value;
               IsDirty = true;
               RaisePropertyChanged(UserUseLetterPaperSizePropertyName);
               RaisePropertyChanged("IsEnabledUseLetterPaperSize");
            }
         }
      }

      public const string UserSetPaperWidthPropertyName = "UserSetPaperWidth";
      public bool UserSetPaperWidth {
         get {
            return Model.UserSetPaperWidthAsBool;
         }
         set {
            if (Model.UserSetPaperWidthAsBool != value) {
               Model.UserSetPaperWidthAsBool = value;
               IsDirty = true;
               RaisePropertyChanged(UserSetPaperWidthPropertyName);
            }
         }
      }

      public const string UserPaperWidthPropertyName = "UserPaperWidth";
      public decimal UserPaperWidth {
         get {
            return Model.UserPaperWidth;
         }
         set {
            if (Model.UserPaperWidth != value) {
               Model.UserPaperWidth = value;
               IsDirty = true;
               RaisePropertyChanged(UserPaperWidthPropertyName);
            }
         }
      }

      public const string UserSetPaperHeightPropertyName = "UserSetPaperHeight";
      public bool UserSetPaperHeight {
         get {
            return Model.UserSetPaperHeightAsBool;
         }
         set {
            if (Model.UserSetPaperHeightAsBool != value) {
               Model.UserSetPaperHeightAsBool = value;
               IsDirty = true;
               RaisePropertyChanged(UserSetPaperHeightPropertyName);
            }
         }
      }

      public const string UserPaperHeightPropertyName = "UserPaperHeight";
      public decimal UserPaperHeight {
         get {
            return Model.UserPaperHeight;
         }
         set {
            if (Model.UserPaperHeight != value) {
               Model.UserPaperHeight = value;
               IsDirty = true;
               RaisePropertyChanged(UserPaperHeightPropertyName);
            }
         }
      }

      public const string NombreOperadorPropertyName = "NombreOperador";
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

      public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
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
      /// Offers only Vertical and Horizontal, formatted with the same GetDescription argument that
      /// UserOrientation returns and parses, so a selected item maps back to the enum. PorDefecto
      /// is not offered.
      /// </summary>
      public string[] ArrayPageOrientation {
         get {
            return new string[] {
               LibEnumHelper.GetDescription(ePageOrientation.Vertical, 1),
               LibEnumHelper.GetDescription(ePageOrientation.Horizontal, 1),
            };
         }
      }

      /// <summary>
      /// A non-null connection only copies its name into Model, without setting IsDirty. A null
      /// connection resets every User setting through its setter, and sets the orientation to the
      /// PorDefecto description with argument 0. In both cases the dependent flags and both
      /// commands' can-execute states are refreshed, so Save and Restore follow the selection.
      /// </summary>
      public FkGraphPrnReportMarginViewModel ConexionReportName {
         get {
            return _ConexionReportName;
         }
         set {
            if (_ConexionReportName != value) {
               _ConexionReportName = value;
               if (_ConexionReportName != null) {
                  Model.ReportName = _ConexionReportName.ReportName;
               } else {
                  ReportName = string.Empty;
                  UserSetTopMargin = false;
                  UserTopMargin = 0;
                  UserSetLeftMargin = false;
                  UserLeftMargin = 0;
                  UserSetBottomMargin = false;
                  UserBottomMargin = 0;
                  UserSetRightMargin = false;
                  UserRightMargin = 0;
                  UserSetOrientation = false;
                  UserUseLetterPaperSize = false;
                  UserSetPaperWidth = false;
                  UserPaperWidth = 0;
                  UserSetPaperHeight = false;
                  UserPaperHeight = 0;
                  UserOrientation = LibEnumHelper.GetDescription(ePageOrientation.PorDefecto, 0);
                  NombreOperador = string.Empty;
               }
               RaisePropertyChanged(ReportNamePropertyName);
               RaisePropertyChanged("IsSelectReport");
               RaisePropertyChanged("IsEnabledUseLetterPaperSize");
               ExecuteActionAndCloseCommand.RaiseCanExecuteChanged();
               RestoreDefaultSettingsCommand.RaiseCanExecuteChanged();
            }
         }
      }

      /// <summary>
      /// A derived value with no notification of its own; it is raised only from the
      /// ConexionReportName setter.
      /// </summary>
      public bool IsSelectReport {
         get {
            return _ConexionReportName != null;
         }
      }

      /// <summary>
      /// True only while a report is selected and letter size is off. Both ConexionReportName and
      /// UserUseLetterPaperSize raise it.
      /// </summary>
      public bool IsEnabledUseLetterPaperSize {
         get {
            return _ConexionReportName != null && !UserUseLetterPaperSize;
         }
      }

      /// <summary>
      /// Defaults to true, so the report name can be edited until code in this assembly turns it
      /// off through the internal setter.
      /// </summary>
      private bool _IsEnabledReportName = true;
      public const string IsEnabledReportNamePropertyName = "IsEnabledReportName";
      public bool IsEnabledReportName {
         get {
            return _IsEnabledReportName;
         }
         internal set {
            if (_IsEnabledReportName != value) {
               _IsEnabledReportName = value;
               RaisePropertyChanged(IsEnabledReportNamePropertyName);
            }
         }
      }

      /// <summary>
      /// Both commands are created in InitializeCommands and stay null until then.
      /// </summary>
      public RelayCommand<string> ChooseReportNameCommand { get; private set; }
      public RelayCommand RestoreDefaultSettingsCommand { get; private set; }
      #endregion
   }
}
