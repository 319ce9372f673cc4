/*
 * Static helpers that prepare report layouts and then send the output to screen, printer or disk.
 * Callers usually load a layout file, bind a data source, and then adjust single controls by name.
 * Each control edit first finds the control with ControlExists, casts it to the expected type, and
 * applies only the properties whose flag or sentinel marks them as supplied. Output goes through
 * SendReportToScreen, SendReportToPrinter or SendReportToDisk. The screen and printer paths pack
 * their arguments into a ThreadReportViewer and run the viewer form either on the main thread or
 * on a joined STA thread. Static fields hold the output path, user name and session id that export
 * file naming reads.
 */
using System;
using System.Data;
using System.Drawing;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Viewer;
using DataDynamics.ActiveReports.Toc;
using DataDynamics.ActiveReports.DataSources;
using DataDynamics.ActiveReports.Export.Pdf;
using DataDynamics.ActiveReports.Export.Xls;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Threading;

namespace TelneVan.Base {
   /// <summary>
   /// Holds only static state and static members; the protected constructor means it can be used
   /// only through derived classes or statically.
   /// </summary>
   public class LibARReport {
      /// <summary>
      /// Shared by the whole process: each value is set once through the properties below and then
      /// read by export naming and the screen viewer.
      /// </summary>
      private static string mOutPutPath, mCurrentUserName, mCurrentUserSesionId, mProgramVersion;

      protected LibARReport() {
      }

      /// <summary>
      /// Base folder for exports. It falls back to the application path while no non-empty value
      /// has been set, so PathWithUserName always has a folder to append to.
      /// </summary>
      internal static string OutPutPath {
         get {
            return (LibString.Len(mOutPutPath) > 0) ? mOutPutPath : LibApp.AppPath();
         }

         set {
            mOutPutPath = value;
         }
      }

      /// <summary>
      /// Falls back to the literal "JEFE" when unset or empty. The value becomes part of the
      /// per-user export folder name.
      /// </summary>
      internal static string CurrentUserName {
         get {
            return (LibString.Len(mCurrentUserName) > 0) ? mCurrentUserName : "JEFE";
         }

         set {
            mCurrentUserName = value;
         }
      }

      /// <summary>
      /// May be null or empty. ValidExportFileName appends it to fallback file names only when it
      /// has characters.
      /// </summary>
      internal static string CurrentUserSesionId {
         get {
            return mCurrentUserSesionId;
         }

         set {
            mCurrentUserSesionId = value;
         }
      }

      internal static string ProgramVersion {
         get {
            return mProgramVersion;
         }

         set {
            mProgramVersion = value;
         }
      }

      /// <summary>
      /// Sentinel for "not supplied" in the Config* methods. Each check there is "value &gt;
      /// FloatInvalidValue", so 0 counts as a real value (Left = 0 moves the control to the edge),
      /// while -1 or anything lower leaves the property unchanged.
      /// </summary>
      protected static float FloatInvalidValue {
         get { return -1; }
      }
      /// <summary>
      /// Used when no numeric format is given, with thousands separators and two decimals, e.g.
      /// 1234.5 shows as 1,234.50.
      /// </summary>
      protected static string DefaultNumericFormat {
         get { return "#,##0.00"; }
      }
      /// <summary>
      /// Integer form of the default format. NumericFormatForNDecimal builds its decimal variants
      /// from it.
      /// </summary>
      protected static string DefaultNumericFormatWithOutDecimal {
         get { return "#,##0"; }
      }

      /// <summary>
      /// Read again on every access, so each report gets the date and hour current at the moment it
      /// is built, not at startup.
      /// </summary>
      public static string PromptEmittedOnDateAtHour {
         get { return "Emitido el  " + LibConvert.ToStr(LibDate.Today(), "dd/MM/yyyy") + " a las " + LibDate.CurrentHourAsStr; }
      }

      /// <summary>
      /// Returns false and leaves the report untouched when the file is missing. ProgrammerNote
      /// depends on this to skip reading controls from an empty report.
      /// </summary>
      public static bool LoadLayout(ActiveReport3 refRpt, string valPathAndFileName) {
         bool vDone = false;

         if (LibIO.FileExists(valPathAndFileName)) {
            refRpt.LoadLayout(valPathAndFileName);
            vDone = true;
         }
         return vDone;
      }

      /// <summary>
      /// Returns the index of the first section that holds a control with the given name, or -1.
      /// The outer break stops at the first match, so when a name appears in two sections the
      /// earlier one wins.
      /// </summary>
      public static int SectionOf(ActiveReport3 refRpt, string valObjectName) {
         int vSectionIndex = -1;

         for (int i = 0; i < refRpt.Sections.Count; i++) {
            for (int j = 0; j < refRpt.Sections[i].Controls.Count; j++) {
               if (LibString.S1IsEqualToS2(refRpt.Sections[i].Controls[j].Name, valObjectName)) {
                  vSectionIndex = i;
                  break;
               }
            }
            if (vSectionIndex >= 0) {
               break;
            }
         }
         return vSectionIndex;
      }

      /// <summary>
      /// Matches on section name rather than on control names. ConfigGroupHeader, ConfigGroupFooter
      /// and IncreasePageHeaderHeightIfNeccesary call it before they index Sections by name.
      /// </summary>
      private static bool SectionExists(ActiveReport3 refRpt, string valSectionName) {
         bool vDone = false;

         for (int i = 0; i < refRpt.Sections.Count; i++) {
            if (LibString.S1IsEqualToS2(refRpt.Sections[i].Name, valSectionName)) {
               vDone = true;
               break;
            }
         }
         return vDone;
      }

      /// <summary>
      /// The date-format prefix is concatenated directly in front of the query, so both run as one
      /// batch on the same connection. An empty query leaves the report's existing data source in
      /// place and returns false.
      /// </summary>
      internal static bool ConfigDataSource(ActiveReport3 refRpt, string valSql, string valSqlSetDateFormat, string valConnectionString) {
         bool vDone = false;

         if (LibString.Len(valSql, true) > 0) {
            valSql = valSqlSetDateFormat + valSql;
            SqlDBDataSource vDS = new SqlDBDataSource();
            vDS.ConnectionString = valConnectionString;
            vDS.SQL = valSql;
            refRpt.DataSource = vDS;
            vDone = true;
         }
         return vDone;
      }

      /// <summary>
      /// Assigns without checking, so a null table is stored as is and the result is always true.
      /// </summary>
      public static bool ConfigDataSource(ActiveReport3 refRpt, DataTable valDataTable) {
         bool vDone = false;

         refRpt.DataSource = valDataTable;
         vDone = true;
         return vDone;
      }

      /// <summary>
      /// Binds only the first table. A null set, or a set with no tables, returns false and keeps
      /// the previous source.
      /// </summary>
      public static bool ConfigDataSource(ActiveReport3 refRpt, DataSet valDataSet) {
         bool vDone = false;

         if (valDataSet != null && valDataSet.Tables.Count > 0) {
            refRpt.DataSource = valDataSet.Tables[0];
            vDone = true;
         }
         return vDone;
      }

      /// <summary>
      /// Builds a new Font that takes each of name, size and style either from the arguments or
      /// from the original, depending on its flag. Style becomes exactly Bold or Regular when set,
      /// which drops italic or underline from the original. Example: original Arial 10 Italic, size
      /// flag set to 14, bold flag set with true gives Arial 14 Bold.
      /// </summary>
      private static Font ReconfiguredFont(Font valOriginalFont, bool valSetFontName, string valFontName,
                                              bool valSetFontSize, float valFontSize, bool valSetFontBold, bool valFontBold) {
         Font vNewfont;
         string vFontName;
         if (valSetFontName) {
            vFontName = valFontName;
         } else {
            vFontName = valOriginalFont.Name;
         }
         float vFontSize;
         if (valSetFontSize) {
            vFontSize = valFontSize;
         } else {
            vFontSize = valOriginalFont.Size;
         }
         FontStyle vFontStyle;
         if (valSetFontBold) {
            if (valFontBold)
               vFontStyle = FontStyle.Bold;
            else
               vFontStyle = FontStyle.Regular;
         } else {
            vFontStyle = valOriginalFont.Style;
         }
         vNewfont = new Font(vFontName, vFontSize, vFontStyle);
         return vNewfont;
      }

      /// <summary>
      /// The core label editor that the public ConfigLabel overloads and the header helpers call.
      /// Nothing happens when the name is not found. The cast assumes the named control is a Label.
      /// Text, alignments and visibility follow their flags, geometry follows the FloatInvalidValue
      /// sentinel, and the font is rebuilt on every call.
      /// </summary>
      internal static void ConfigLabel(ActiveReport3 refRpt, string valObjectName,
                                              bool valSetText, string valText,
                                              bool valSetTextAlignment, TextAlignment valAlignment,
                                              float valTop, float valLeft,
                                              float valHeight, float valWidth,
                                              bool valSetFontBold, bool valFontBold,
                                              string valFontName, float valFontSize,
                                              bool valSetVerticalTextAlignment, VerticalTextAlignment valVerticalAlignment,
                                              bool valSetVisible, bool valVisible
                                              ) {
         int vSectionIndex, vControlIndex;

         if (ControlExists(refRpt, valObjectName, out vSectionIndex, out vControlIndex)) {
            Label vLabel = (Label)refRpt.Sections[vSectionIndex].Controls[vControlIndex];
            if (valSetText) {
               vLabel.Text = valText;
            }
            if (valSetTextAlignment) {
               vLabel.Alignment = valAlignment;
            }
            if (valTop > FloatInvalidValue) {
               vLabel.Top = valTop;
            }
            if (valLeft > FloatInvalidValue) {
               vLabel.Left = valLeft;
            }
            if (valHeight > FloatInvalidValue) {
               vLabel.Height = valHeight;
            }
            if (valWidth > FloatInvalidValue) {
               vLabel.Width = valWidth;
            }
            // An empty font name means "keep the current name", and a size of -1 means "keep the
            // current size". The Font object is replaced even when every flag is off, but its
            // values match the old one.
            vLabel.Font = ReconfiguredFont(vLabel.Font, valFontName != "", valFontName, (valFontSize > FloatInvalidValue), valFontSize,
                                          valSetFontBold, valFontBold);
            if (valSetVerticalTextAlignment) {
               vLabel.VerticalAlignment = valVerticalAlignment;
            }
            if (valSetVisible) {
               vLabel.Visible = valVisible;
            }
         }
      }

      /// <summary>
      /// Works like the label editor, but also sets DataField and OutputFormat. A non-empty
      /// DataField binds the box to that column; an empty one keeps whatever binding the layout
      /// already had.
      /// </summary>
      internal static void ConfigTextBox(ActiveReport3 refRpt, string valObjectName,
                                              bool valSetText, string valText,
                                              string valDataField, string valOutputFormat,
                                              bool valSetTextAlignment, TextAlignment valAlignment,
                                              float valTop, float valLeft,
                                              float valHeight, float valWidth,
                                              bool valSetFontBold, bool valFontBold,
                                              string valFontName, float valFontSize,
                                              bool valSetVerticalTextAlignment, VerticalTextAlignment valVerticalAlignment,
                                              bool valSetVisible, bool valVisible
                                              ) {
         int vSectionIndex, vControlIndex;

         if (ControlExists(refRpt, valObjectName, out vSectionIndex, out vControlIndex)) {
            TextBox vTextBox = (TextBox)refRpt.Sections[vSectionIndex].Controls[vControlIndex];
            if (valSetText) {
               vTextBox.Text = valText;
            }
            if (LibString.Len(valDataField) > 0) {
               vTextBox.DataField = valDataField;
            }
            // Always overwritten, with no check. Passing "" clears any format stored in the
            // layout, which is how ConfigFieldStr shows the raw value.
            vTextBox.OutputFormat = valOutputFormat;
            if (valSetTextAlignment) {
               vTextBox.Alignment = valAlignment;
            }
            if (valTop > FloatInvalidValue) {
               vTextBox.Top = valTop;
            }
            if (valLeft > FloatInvalidValue) {
               vTextBox.Left = valLeft;
            }
            if (valHeight > FloatInvalidValue) {
               vTextBox.Height = valHeight;
            }
            if (valWidth > FloatInvalidValue) {
               vTextBox.Width = valWidth;
            }
            vTextBox.Font = ReconfiguredFont(vTextBox.Font, valFontName != "", valFontName, (valFontSize > FloatInvalidValue), valFontSize,
                                                valSetFontBold, valFontBold);
            if (valSetVerticalTextAlignment) {
               vTextBox.VerticalAlignment = valVerticalAlignment;
            }
            if (valSetVisible) {
               vTextBox.Visible = valVisible;
            }
         }
      }

      /// <summary>
      /// Sets the text and, when asked, horizontal alignment. Every other property is passed as not
      /// supplied, so the layout's position, font and visibility stay as they are.
      /// </summary>
      public static void ConfigLabel(ActiveReport3 refRpt, string valObjectName,
                                              string valText,
                                              bool valSetTextAlignment, TextAlignment valAlignment) {
         ConfigLabel(refRpt, valObjectName,
                     true, valText,
                     valSetTextAlignment, valAlignment,
                     FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, false, false, "", FloatInvalidValue,
                     false, VerticalTextAlignment.Middle, false, true);
      }

      /// <summary>
      /// Text-only variant. The Left alignment argument is ignored because its flag is false.
      /// </summary>
      public static void ConfigLabel(ActiveReport3 refRpt, string valObjectName, string valText) {
         ConfigLabel(refRpt, valObjectName,
                     true, valText,
                     false, TextAlignment.Left,
                     FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, false, false, "", FloatInvalidValue,
                     false, VerticalTextAlignment.Middle, false, true);
      }

      /// <summary>
      /// Uses an empty DataField, so the box keeps its layout binding and shows the default text
      /// with no format.
      /// </summary>
      public static void ConfigFieldStr(ActiveReport3 refRpt, string valObjectName, string valDefaultValue) {
         ConfigFieldStr(refRpt, valObjectName, valDefaultValue, "");
      }

      public static void ConfigFieldStr(ActiveReport3 refRpt, string valObjectName,
                                             string valDefaultValue, string valDataField) {
         ConfigTextBox(refRpt, valObjectName,
                     true, valDefaultValue,
                     valDataField, "",
                     false, TextAlignment.Left,
                     FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, false, false, "", FloatInvalidValue,
                     false, VerticalTextAlignment.Middle, false, true);
      }

      public static void ConfigFieldStr(ActiveReport3 refRpt, string valObjectName,
                             string valDefaultValue, string valDataField, string valOutputFormat) {
         ConfigTextBox(refRpt, valObjectName,
                     true, valDefaultValue,
                     valDataField, valOutputFormat,
                     false, TextAlignment.Left,
                     FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, false, false, "", FloatInvalidValue,
                     false, VerticalTextAlignment.Middle, false, true);
      }

      /// <summary>
      /// Integer display with "#,##0", e.g. 1234567 becomes 1,234,567. Alignment is applied only
      /// when the caller's flag is true.
      /// </summary>
      public static void ConfigFieldInt(ActiveReport3 refRpt, string valObjectName,
                                            string valDefaultValue, string valDataField,
                                            bool valSetTextAlignment, TextAlignment valAlignment) {
         ConfigTextBox(refRpt, valObjectName,
                     true, valDefaultValue,
                     valDataField, DefaultNumericFormatWithOutDecimal,
                     valSetTextAlignment, valAlignment,
                     FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, false, false, "", FloatInvalidValue,
                     false, VerticalTextAlignment.Middle, false, true);
      }

      /// <summary>
      /// The Right alignment passed here carries a false flag, so it is not applied and the
      /// layout's alignment is kept.
      /// </summary>
      public static void ConfigFieldInt(ActiveReport3 refRpt, string valObjectName,
                                             string valDefaultValue, string valDataField) {
         ConfigTextBox(refRpt, valObjectName,
                     true, valDefaultValue,
                     valDataField, DefaultNumericFormatWithOutDecimal,
                     false, TextAlignment.Right,
                     FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, false, false, "", FloatInvalidValue,
                     false, VerticalTextAlignment.Middle, false, true);
      }

      /// <summary>
      /// An empty format falls back to "#,##0.00" through NumericOutPutFormat, so the box is never
      /// left without a numeric format.
      /// </summary>
      public static void ConfigFieldDec(ActiveReport3 refRpt, string valObjectName,
                                             string valDefaultValue, string valDataField, string valOutputFormat,
                                             bool valSetTextAlignment, TextAlignment valAlignment) {
         ConfigTextBox(refRpt, valObjectName,
                     true, valDefaultValue,
                     valDataField, NumericOutPutFormat(valOutputFormat),
                     valSetTextAlignment, valAlignment,
                     FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, false, false, "", FloatInvalidValue,
                     false, VerticalTextAlignment.Middle, false, true);
      }

      public static void ConfigFieldDec(ActiveReport3 refRpt, string valObjectName,
                                             string valDefaultValue, string valDataField) {
         ConfigTextBox(refRpt, valObjectName,
                     true, valDefaultValue,
                     valDataField, DefaultNumericFormat,
                     false, TextAlignment.Right,
                     FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, false, false, "", FloatInvalidValue,
                     false, VerticalTextAlignment.Middle, false, true);
      }

      /// <summary>
      /// The date format is used as given, with no fallback, so an empty one clears the box's
      /// format just as ConfigFieldStr does.
      /// </summary>
      public static void ConfigFieldDate(ActiveReport3 refRpt, string valObjectName,
                                            string valDefaultValue, string valDataField, string valDateFormat) {
         ConfigTextBox(refRpt, valObjectName,
                     true, valDefaultValue,
                     valDataField, valDateFormat,
                     false, TextAlignment.Left,
                     FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, FloatInvalidValue, false, false, "", FloatInvalidValue,
                     false, VerticalTextAlignment.Middle, false, true);
      }

      /// <summary>
      /// Turns a text box into a summary. DataField, SummaryFunc, running mode, type and format are
      /// always written; the group and the distinct field only when non-empty. When a distinct
      /// field is set, the function must be one of the D-prefixed variants. Otherwise a programmer
      /// message is shown, but the settings stay applied.
      /// </summary>
      public static void ConfigSummaryField(ActiveReport3 refRpt, string valObjectName, string valDataField,
                                           SummaryFunc valSummaryFunc, string valSummaryGroup,
                                           SummaryRunning valSummaryRunning, SummaryType valSummaryType, string valOutPutFormat,
                                           string valDistinctDataField) {
         int vSectionIndex, vControlIndex;

         if (ControlExists(refRpt, valObjectName, out vSectionIndex, out vControlIndex)) {
            TextBox vTextBox = (TextBox)refRpt.Sections[vSectionIndex].Controls[vControlIndex];
            vTextBox.DataField = valDataField;
            vTextBox.SummaryFunc = valSummaryFunc;
            if (LibString.Len(valSummaryGroup) > 0) {
               vTextBox.SummaryGroup = valSummaryGroup;
            }
            vTextBox.SummaryRunning = valSummaryRunning;
            vTextBox.SummaryType = valSummaryType;
            vTextBox.OutputFormat = NumericOutPutFormat(valOutPutFormat);
            if (LibString.Len(valDistinctDataField) > 0) {
               vTextBox.DistinctField = valDistinctDataField;
               if (!IsSummaryFunctionValidForDistinctField(valSummaryFunc)) {
                  LibMsg.Programmer("La configuración de summary para el caso DistinctField = " + valDistinctDataField + " es inválida, " +
                                 "revise la propiedad SummaryFunc");
               }

            }
         }
      }

      /// <summary>
      /// Shortcut with no distinct field and an empty format, so the output format becomes
      /// "#,##0.00".
      /// </summary>
      public static void ConfigSummaryField(ActiveReport3 refRpt, string valObjectName, string valDataField,
                                           SummaryFunc valSummaryFunc, string valSummaryGroup, SummaryRunning valSummaryRunning,
                                           SummaryType valSummaryType) {
         ConfigSummaryField(refRpt, valObjectName, valDataField, valSummaryFunc, valSummaryGroup, valSummaryRunning, valSummaryType, "", "");
      }

      /// <summary>
      /// Example: "" returns "#,##0.00", while "0.0000" is returned unchanged.
      /// </summary>
      private static string NumericOutPutFormat(string valOutPutFormat) {
         return (LibString.Len(valOutPutFormat) > 0) ? valOutPutFormat : DefaultNumericFormat;
      }

      /// <summary>
      /// An empty name returns false without searching any section.
      /// </summary>
      private static bool ObjectExists(ActiveReport3 refRpt, string valObjectName) {
         if (LibString.Len(valObjectName) > 0) {
            int vSectionIndex = SectionOf(refRpt, valObjectName);
            if (vSectionIndex >= 0) {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// 1440 twips make one inch, so 1440 gives 1.0 and 380 gives about 0.264. The header helpers
      /// state their positions in twips and pass inches to the controls.
      /// </summary>
      private static float TwipsToInch(int valTwips) {
         return ((float)valTwips) / (float)1440;
      }

      /// <summary>
      /// Company name line: 5 twips from the top and 380 twips high, spanning the portrait print
      /// width at x = 0, in Arial 14 bold and centered. The text and binding stay as in the layout.
      /// </summary>
      private static void ConfigTextBoxCompanyName(ActiveReport3 refRpt, string valTxtNameCompanyName) {
         ConfigTextBox(refRpt, valTxtNameCompanyName,
                        false, "",
                        "", "",
                        true, TextAlignment.Center,
                        TwipsToInch(5), 0, TwipsToInch(380), LibARMargins.MaxPrintWidthPortrait, true, true, "Arial", 14,
                        true, VerticalTextAlignment.Middle, false, true);
      }

      /// <summary>
      /// With PageCount summarised over the whole report, the box's value comes from the engine at
      /// render time instead of from the data source.
      /// </summary>
      private static void ConfigPageCount(ActiveReport3 refRpt, string valTextBoxName) {
         int vSectionIndex, vControlIndex;

         if (ControlExists(refRpt, valTextBoxName, out vSectionIndex, out vControlIndex)) {
            ((TextBox)refRpt.Sections[vSectionIndex].Controls[vControlIndex]).SummaryType = SummaryType.PageCount;
            ((TextBox)refRpt.Sections[vSectionIndex].Controls[vControlIndex]).SummaryRunning = SummaryRunning.All;
         }
      }

      /// <summary>
      /// Top-right page number in Arial 8. Its format string places the engine-supplied count after
      /// a literal prefix. Visibility follows the caller, and ConfigPageCount must run afterwards
      /// to attach the summary type.
      /// </summary>
      private static void ConfigTextBoxPageNumber(ActiveReport3 refRpt, string valTxtNamePageNumber, bool valIsVisible) {
         ConfigTextBox(refRpt, valTxtNamePageNumber,
                        false, "",
                        "", "Pág'.'. #",
                        true, TextAlignment.Right,
                        0, 0, TwipsToInch(270), LibARMargins.MaxPrintWidthPortrait, false, false, "Arial", 8,
                        true, VerticalTextAlignment.Top, true, valIsVisible);
         ConfigPageCount(refRpt, valTxtNamePageNumber);
      }

      /// <summary>
      /// Title row at 390 twips, directly below the company name (5 + 380 = 385, plus a 5-twip
      /// gap). It is 360 twips high, in Arial 12 bold.
      /// </summary>
      private static void ConfigLabelReportTitle(ActiveReport3 refRpt, string valLblNameReportTitle) {
         ConfigLabel(refRpt, valLblNameReportTitle,
                        false, "",
                        true, TextAlignment.Center,
                        TwipsToInch(390), 0, TwipsToInch(360), LibARMargins.MaxPrintWidthPortrait, true, true, "Arial", 12,
                        true, VerticalTextAlignment.Middle, false, true);
      }

      /// <summary>
      /// Starts at 735 twips, which is 15 twips above the end of the title row (390 + 360 = 750).
      /// It is 225 twips high, in Arial 10 bold.
      /// </summary>
      private static void ConfigLabelFirstAndLastValue(ActiveReport3 refRpt, string valLblNameFirstAndLastValue) {
         ConfigLabel(refRpt, valLblNameFirstAndLastValue,
                        false, "",
                        true, TextAlignment.Center,
                        TwipsToInch(735), 0, TwipsToInch(225), LibARMargins.MaxPrintWidthPortrait, true, true, "Arial", 10,
                        true, VerticalTextAlignment.Middle, false, true);
      }

      /// <summary>
      /// Lowest header row at 985 twips with a height of 180, so it ends at 1165 twips, about 0.81
      /// inch. Arial 7 not bold, with visibility set from the caller.
      /// </summary>
      private static void ConfigLabelEmittedOnDateAtHour(ActiveReport3 refRpt, string valLblNameEmittedOnDateAtHour, bool valVisible) {
         ConfigLabel(refRpt, valLblNameEmittedOnDateAtHour,
                        false, "",
                        true, TextAlignment.Center,
                        TwipsToInch(985), 0, TwipsToInch(180), LibARMargins.MaxPrintWidthPortrait, true, false, "Arial", 7,
                        true, VerticalTextAlignment.Middle, true, valVisible);
      }

      /// <summary>
      /// Raises a page header shorter than 0.85 inch (1224 twips) to that height, so the rows
      /// placed above, ending near 0.81 inch, fit inside it. Taller headers are left alone. Reports
      /// without a section named "PageHeader" are skipped.
      /// </summary>
      private static void IncreasePageHeaderHeightIfNeccesary(ActiveReport3 refRpt) {
         if (SectionExists(refRpt, "PageHeader")) {
            DataDynamics.ActiveReports.PageHeader vPageHeader = (DataDynamics.ActiveReports.PageHeader)refRpt.Sections["PageHeader"];
            if (vPageHeader.Height < (float)0.85) {
               vPageHeader.Height = (float)0.85;
            }
         }
      }

      /// <summary>
      /// Applies the standard header layout to the five named controls; any name not present in the
      /// report is silently skipped. The height check runs last, after every row has been
      /// positioned.
      /// </summary>
      public static void ConfigHeader(ActiveReport3 refRpt, string valTxtNameCompanyName, string valLblNameEmittedOnDateAtHour,
                                        string valLblNameReportTitle, string valTxtNamePageNumber,
                                        string valLblNameFirstAndLastValue, bool valVisiblePageNumber, bool valVisibleEmittedOnDateAtHour) {
         ConfigTextBoxCompanyName(refRpt, valTxtNameCompanyName);
         ConfigTextBoxPageNumber(refRpt, valTxtNamePageNumber, valVisiblePageNumber);
         ConfigLabelReportTitle(refRpt, valLblNameReportTitle);
         ConfigLabelFirstAndLastValue(refRpt, valLblNameFirstAndLastValue);
         ConfigLabelEmittedOnDateAtHour(refRpt, valLblNameEmittedOnDateAtHour, valVisibleEmittedOnDateAtHour);
         IncreasePageHeaderHeightIfNeccesary(refRpt);
      }

      /// <summary>
      /// Casts the named section to GroupHeader, so the name must refer to a group header. An empty
      /// DataField keeps the grouping column from the layout; the keep-together, repeat and
      /// new-page settings are always overwritten.
      /// </summary>
      public static void ConfigGroupHeader(ActiveReport3 refRpt, string valObjectName, string valDataField,
            GroupKeepTogether valGroupKeepTogether, RepeatStyle valRepeatStyle, bool valKeepTogether, NewPage valNewPage) {
         if (SectionExists(refRpt, valObjectName)) {
            DataDynamics.ActiveReports.GroupHeader vGroupH = (DataDynamics.ActiveReports.GroupHeader)refRpt.Sections[valObjectName];
            if (LibString.Len(valDataField, true) > 0) {
               vGroupH.DataField = valDataField;
            }
            vGroupH.GroupKeepTogether = valGroupKeepTogether;
            vGroupH.RepeatStyle = valRepeatStyle;
            vGroupH.KeepTogether = valKeepTogether;
            vGroupH.NewPage = valNewPage;
         }
      }

      /// <summary>
      /// Refuses reports with no sections. Otherwise it names the document when needed and passes
      /// the report with a null Document to the shared worker.
      /// </summary>
      internal static void SendReportToScreen(ActiveReport3 valRpt, string valReportTitle, bool valShowModeless, bool valShowSQLInViewer) {
         if (valRpt != null && valRpt.Sections.Count > 0) {
            SetDocumentNameIfEmpty(valRpt, valReportTitle);
            SendReportToScreen(valRpt, null, valReportTitle, valShowModeless, valShowSQLInViewer);
         } else {
            LibMsg.PM("El reporte que está intentando ejecutar no tiene ninguna sección. VERIFIQUE.");
         }
      }

      /// <summary>
      /// Checks pages instead of sections, because a Document is already rendered. An empty one
      /// gets a "no information" message instead of a viewer.
      /// </summary>
      internal static void SendReportToScreen(Document valDoc, string valReportTitle, bool valShowModeless, bool valShowSQLInViewer) {
         if (valDoc != null && valDoc.Pages.Count > 0) {
            SetDocumentNameIfEmpty(valDoc, valReportTitle);
            SendReportToScreen(null, valDoc, valReportTitle, valShowModeless, valShowSQLInViewer);
         } else {
            LibMsg.PM("No se encontró información.");
         }
      }

      /// <summary>
      /// Exactly one of the report or the document is non-null, and the viewer receives both. A
      /// pending request in LibRM makes the call return without showing anything. Off the main
      /// thread, a new STA thread hosts the form and Join blocks the caller until the viewer method
      /// returns. Exceptions raised on the calling thread are shown through LibError.
      /// </summary>
      private static void SendReportToScreen(ActiveReport3 valRpt, Document valDoc, string valReportTitle, bool valShowModeless, bool valShowSQLInViewer) {
         try {
            if (LibRM.PendingRequest) {
               return;
            }

            ThreadReportViewer vThData = new ThreadReportViewer();
            vThData.mRpt = valRpt;
            vThData.mDoc = valDoc;
            vThData.mReportName = valReportTitle;
            vThData.mShowModeless = valShowModeless;
            vThData.mOutPutPath = LibARReport.OutPutPath;
            vThData.mShowSQLInViewer = valShowSQLInViewer;

            // The apartment state is set before Start, because it cannot be changed once the
            // thread is running; Windows Forms windows need a single-threaded apartment.
            if (LibApp.CurrenThreadIsPpal()) {
               InvokeViewerForShow(vThData);
            } else {
               Thread vThread = new Thread(InvokeViewerForShow);
               vThread.SetApartmentState(ApartmentState.STA);
               vThread.Name = "Informe - " + valReportTitle;
               vThread.Start(vThData);
               vThread.Join();
            }

         } catch (Exception vUnhandledException) {
            LibError.Show(vUnhandledException);
         }
      }

      /// <summary>
      /// Same section check as the screen path, followed by the shared printer worker.
      /// </summary>
      internal static void SendReportToPrinter(ActiveReport3 valRpt, string valReportTitle, short valNCopies, bool valDisplayPrinterDialog) {
         if (valRpt.Sections.Count > 0) {
            SetDocumentNameIfEmpty(valRpt, valReportTitle);
            SendReportToPrinter(valRpt, null, valReportTitle, valNCopies, valDisplayPrinterDialog);
         } else {
            LibMsg.PM("El reporte que está intentando ejecutar no tiene ninguna sección. VERIFIQUE.");
         }
      }

      /// <summary>
      /// An empty document gets an information box titled with the report name, and no print is
      /// attempted.
      /// </summary>
      internal static void SendReportToPrinter(Document valDoc, string valReportTitle, short valNCopies, bool valDisplayPrinterDialog) {
         if (valDoc.Pages.Count > 0) {
            SetDocumentNameIfEmpty(valDoc, valReportTitle);
            SendReportToPrinter(null, valDoc, valReportTitle, valNCopies, valDisplayPrinterDialog);
         } else {
            LibMsg.Information("No se encontró información para imprimir.", "Impresión de " + valReportTitle);
         }
      }

      /// <summary>
      /// Prints nothing when the machine has no installed printers and shows a warning instead. A
      /// copy count of zero or less is raised to 1. The threading pattern matches the screen path,
      /// but the output path and the SQL flag are not copied into the thread data.
      /// </summary>
      private static void SendReportToPrinter(ActiveReport3 valRpt, Document valDoc, string valReportTitle, short valNCopies,
                                              bool valDisplayPrinterDialog) {
         if (ThisMachineHasInstalledPrinters()) {
            if (valNCopies <= 0) {
               valNCopies = 1;
            }
            try {
               ThreadReportViewer vThData = new ThreadReportViewer();
               vThData.mRpt = valRpt;
               vThData.mDoc = valDoc;
               vThData.mReportName = valReportTitle;
               vThData.mNCopies = valNCopies;
               vThData.mShowPrintDialog = valDisplayPrinterDialog;

               if (LibApp.CurrenThreadIsPpal()) {
                  InvokeViewerForPrint(vThData);
               } else {
                  Thread vThread = new Thread(InvokeViewerForPrint);
                  vThread.SetApartmentState(ApartmentState.STA);
                  vThread.Name = "Informe - " + valReportTitle;
                  vThread.Start(vThData);
                  vThread.Join();
               }

            } catch (Exception vUnhandledException) {
               LibError.Show(vUnhandledException);
            }
         } else {
            LibMsg.Warning("Aún no ha sido instalada ninguna impresora en este equipo.");
         }
      }

      /// <summary>
      /// Takes object so it can serve as a thread start with a parameter as well as a direct call.
      /// It unpacks the thread data and hands it to a new viewer form for printing.
      /// </summary>
      private static void InvokeViewerForPrint(object refThData) {
         LibFrmARViewer vFRptViewerController;
         ThreadReportViewer vThData = (ThreadReportViewer)refThData;

         vFRptViewerController = new LibFrmARViewer();
         vFRptViewerController.InitLookAndFeelAndPrint(vThData.mRpt, vThData.mDoc,
                                                       vThData.mReportName, vThData.mNCopies, vThData.mShowPrintDialog, true);
      }

      /// <summary>
      /// Same unpacking as the print path, but it shows the viewer with the modeless flag, the
      /// output path and the SQL option.
      /// </summary>
      private static void InvokeViewerForShow(object refThData) {
         LibFrmARViewer vFRptViewerController;
         ThreadReportViewer vThData = (ThreadReportViewer)refThData;

         vFRptViewerController = new LibFrmARViewer();
         vFRptViewerController.InitLookAndFeelAndShow(vThData.mRpt, vThData.mDoc,
                                                      vThData.mReportName, vThData.mShowModeless, vThData.mOutPutPath, vThData.mShowSQLInViewer);
      }

      /// <summary>
      /// Builds the target name first; an empty result aborts with an error. The report is then
      /// named, run and exported. After a successful export the file either opens at once or, when
      /// the caller says not to, the user is offered "Abrir Archivo" or "Cerrar". A failed export
      /// has already shown its own message in Export.
      /// </summary>
      internal static void SendReportToDisk(ActiveReport3 valRpt, string valReportTitle, eExportFileFormat valDiskDeviceFileFormat,
                                             string valPathAndFileNameForExportWithoutExtension,
                                             bool valStartDefaultAppForFile) {
         Document vDoc;
         string vPathAndFileNameWithExtension = ValidExportFileName(valReportTitle, valPathAndFileNameForExportWithoutExtension,
                                                                    LibEExportFileFormat.ToExtension(valDiskDeviceFileFormat));

         if (LibString.Len(vPathAndFileNameWithExtension) > 0) {
            SetDocumentNameIfEmpty(valRpt, valReportTitle);
            vDoc = valRpt.Document;
            if (!ThisMachineHasInstalledPrinters()) {
               // Cleared before Run when the machine has no installed printers, the same check
               // that the printer path makes.
               valRpt.Document.Printer.PrinterName = "";
            }
            // Rendering happens here, so Export, which rejects documents with zero pages, sees the
            // pages produced from the current data source.
            valRpt.Run(true);

            if (Export(vDoc, valDiskDeviceFileFormat, vPathAndFileNameWithExtension)) {
               if (valStartDefaultAppForFile) {
                  StartProcess(vPathAndFileNameWithExtension);
               } else {
                  string vMsg = "Proceso Finalizado";
                  string vPrompt = "El reporte " + valReportTitle + " ha sido exportado al archivo:" + "\n" + vPathAndFileNameWithExtension;
                  string vTitle = "Exportación de Archivo";
                  string vRsp;
                  bool vCanceled;
                  vRsp = LibMsg.RequestOption(vMsg, vPrompt, vTitle, new string[] {"Abrir Archivo", "Cerrar"}, out vCanceled);
                  if (!vCanceled && LibString.S1IsEqualToS2(vRsp, "Abrir Archivo")) {
                     StartProcess(vPathAndFileNameWithExtension);
                  }
               }
            }
         } else {
            LibMsg.Error("No se proporcionó un nombre de archivo válido para exportación.");
         }
      }

      /// <summary>
      /// Document variant: the document is already rendered, so there is no Run step. The Export
      /// result is not checked, and with the open flag set the file is opened only if it exists on
      /// disk, because StartProcess checks that first.
      /// </summary>
      internal static void SendReportToDisk(Document valDoc, string valReportTitle, eExportFileFormat valDiskDeviceFileFormat,
                                             string valPathAndFileNameForExportWithoutExtension,
                                             bool valStartDefaultAppForFile) {
         string vPathAndFileNameWithExtension = ValidExportFileName(valReportTitle, valPathAndFileNameForExportWithoutExtension,
                                                                    LibEExportFileFormat.ToExtension(valDiskDeviceFileFormat));

         if (LibString.Len(vPathAndFileNameWithExtension) > 0) {
            SetDocumentNameIfEmpty(valDoc, valReportTitle);
            if (!ThisMachineHasInstalledPrinters()) {
               valDoc.Printer.PrinterName = "";
            }
            Export(valDoc, valDiskDeviceFileFormat, vPathAndFileNameWithExtension);
            if (valStartDefaultAppForFile) {
               StartProcess(vPathAndFileNameWithExtension);
            }
         } else {
            LibMsg.Error("No se proporcionó un nombre de archivo válido para exportación.");
         }
      }

      /// <summary>
      /// Strips invalid path characters from the user name and builds the folder beside OutPutPath.
      /// For example, with OutPutPath "C:\App\" and user "USER1" the result is "C:\App\_USER1\".
      /// Returns "" when the folder cannot be created.
      /// </summary>
      private static string PathWithUserName(string valUserName) {
         string vNewPath;
         valUserName = LibString.EraseInvalidCharsFromText(valUserName, Path.GetInvalidPathChars());
         vNewPath = LibARReport.OutPutPath + "_" + valUserName + "\\";
         return (LibIO.CreateDir(vNewPath)) ? vNewPath : "";
      }

      /// <summary>
      /// Uses the caller's path plus extension when its parent folder exists, unless the file
      /// already exists and the user declines to overwrite it. Otherwise it builds a fallback name
      /// in the per-user folder from the cleaned title, a date key and, when present, "-" plus the
      /// session id. Returns "" only if that folder cannot be made. Example: "C:\out\rep" with
      /// extension "pdf" becomes "C:\out\rep.pdf".
      /// </summary>
      private static string ValidExportFileName(string valReportTitle, string valPathAndFileNameForExport, string valFileExtension) {
         string vPathAndFileName, vPathAndFileNameWithExtension, vNewPath;
         bool vContinue;

         vContinue = true;
         vPathAndFileNameWithExtension = "";
         vPathAndFileName = valPathAndFileNameForExport;
         // An empty path gets no extension, so the parent-folder check below receives the empty
         // string itself.
         if (LibString.Len(valPathAndFileNameForExport) > 0) {
            vPathAndFileName = vPathAndFileName + "." + valFileExtension;
         }

         if (LibIO.ParentDirExists(vPathAndFileName)) {
            vContinue = false;
            vPathAndFileNameWithExtension = vPathAndFileName;
            if (LibIO.FileExists(vPathAndFileName) &&
              !LibMsg.YesNoMsg("El archivo " + vPathAndFileName + " ya existe.\n¿Desea sobreescribirlo?",
                            "Exportar Datos")) {
               vContinue = true;
            }
         }

         // This point is reached when the parent folder is missing or when the user refused to
         // overwrite. A refusal therefore writes to a new fallback name instead of cancelling.
         if (vContinue) {
            vNewPath = PathWithUserName(CurrentUserName);
            if (LibString.Len(vNewPath) > 0) {
               valReportTitle = LibString.EraseInvalidCharsFromText(valReportTitle, Path.GetInvalidPathChars());
               valReportTitle = valReportTitle + LibConvert.DateToKeyOrder(LibDate.Today());
               if (LibString.Len(CurrentUserSesionId) > 0) {
                  valReportTitle = valReportTitle + "-" + CurrentUserSesionId;
               }
               vPathAndFileNameWithExtension = vNewPath + valReportTitle + "." + valFileExtension;
            }
         }

         return vPathAndFileNameWithExtension;
      }

      /// <summary>
      /// PDF is the only format checked by name; every other format goes to the XLS exporter. A
      /// single message box covers both failure causes, an empty document or a failed write, and
      /// the bool lets SendReportToDisk decide whether to offer opening the file.
      /// </summary>
      private static bool Export(Document valDocument, eExportFileFormat valDiskDeviceFileFormat, string valPathAndFileNameForExport) {
         string vMsg;
         bool vDone = false;

         vMsg = "";
         if (valDocument.Pages.Count > 0) {
            if (valDiskDeviceFileFormat == eExportFileFormat.Pdf) {
               vDone = ExportToPdf(valDocument, valPathAndFileNameForExport);
            } else {
               vDone = ExportToXls(valDocument, valPathAndFileNameForExport);
            }
            if (!vDone) {
               vMsg = "El archivo no pudo ser creado.";
            }
         } else {
            vMsg = "No se encontró información para exportar.";
         }

         if (!vDone) {
            LibMsg.Information(vMsg, "Exportar Reporte");
         }

         return vDone;
      }

      /// <summary>
      /// Any exception from the exporter becomes false, and the details are discarded. Export then
      /// reports a generic failure.
      /// </summary>
      internal static bool ExportToXls(Document valDocument, string valPathAndFileNameForExport) {
         bool vDone = false;
         XlsExport vExport = new XlsExport();

         vExport.FileFormat = DataDynamics.ActiveReports.Export.Xls.FileFormat.Xls97Plus;
         try {
            vExport.Export(valDocument, valPathAndFileNameForExport);
            vDone = true;
         } catch (Exception) {
            vDone = false;
         }
         return vDone;
      }

      internal static bool ExportToPdf(Document valDocument, string valPathAndFileNameForExport) {
         bool vDone = false;
         PdfExport vExport = new PdfExport();
         try {
            vExport.Export(valDocument, valPathAndFileNameForExport);
            vDone = true;
         } catch (Exception) {
            vDone = false;
         }
         return vDone;
      }

      /// <summary>
      /// Hands the file to the shell, which opens it with the application tied to its extension. A
      /// missing file does nothing; launch errors are shown as controlled errors and are not
      /// rethrown.
      /// </summary>
      private static void StartProcess(string valPathAndFileNameWithExtension) {
         try {
            if (LibIO.FileExists(valPathAndFileNameWithExtension)) {
               Process.Start(valPathAndFileNameWithExtension);
            }
         } catch (Exception e) {
            LibError.ShowControlledError(e, e.Message);
         }
      }

      /// <summary>
      /// Scans the printer's supported resolutions with no break, so when several share the
      /// requested kind the last one becomes the default. No match leaves the current resolution.
      /// </summary>
      protected static void AssignPrintQuality(ActiveReport3 refRpt, PrinterResolutionKind valNewKind) {
         Document vDoc = new Document();
         vDoc = refRpt.Document;
         for (int vIndex = 0; vIndex < vDoc.Printer.PrinterSettings.PrinterResolutions.Count; vIndex++) {
            if (vDoc.Printer.PrinterSettings.PrinterResolutions[vIndex].Kind == valNewKind) {
               vDoc.Printer.DefaultPageSettings.PrinterResolution = refRpt.Document.Printer.PrinterSettings.PrinterResolutions[vIndex];
            }
         }
      }

      /// <summary>
      /// Same scan as the report overload, applied directly to an already rendered document.
      /// </summary>
      protected static void AssignPrintQuality(Document refDoc, PrinterResolutionKind valNewKind) {
         Document vDoc = refDoc;
         for (int vIndex = 0; vIndex < vDoc.Printer.PrinterSettings.PrinterResolutions.Count; vIndex++) {
            if (vDoc.Printer.PrinterSettings.PrinterResolutions[vIndex].Kind == valNewKind) {
               vDoc.Printer.DefaultPageSettings.PrinterResolution = refDoc.Printer.PrinterSettings.PrinterResolutions[vIndex];
            }
         }
      }

      /// <summary>
      /// Loads the layout into a scratch report only to read the label named "zzNotaIG", which must
      /// be a Label for the cast. Returns "" when the file or the label is missing or the text is
      /// empty; otherwise the text follows "Información Adicional: ".
      /// </summary>
      protected static string ProgrammerNote(string valPathAndNameOfReport) {
         ActiveReport3 vRpt;
         int vSectionIndex, vControlIndex;
         string vProgrammerNote = "";

         vRpt = new ActiveReport3();
         if (LoadLayout(vRpt, valPathAndNameOfReport) && ControlExists(vRpt, "zzNotaIG", out vSectionIndex, out vControlIndex)) {
            vProgrammerNote = ((Label)vRpt.Sections[vSectionIndex].Controls[vControlIndex]).Text;
            if (vProgrammerNote != "") {
               vProgrammerNote = "Información Adicional: " + vProgrammerNote;
            }
         }
         vRpt = null;

         return vProgrammerNote;
      }

      /// <summary>
      /// Counts installed printers. The printer and disk paths read this to decide whether to warn
      /// or to clear the printer name.
      /// </summary>
      protected static bool ThisMachineHasInstalledPrinters() {
         return PrinterSettings.InstalledPrinters.Count > 0;
      }

      /// <summary>
      /// Same lookup as SectionExists, but returns the position: the first matching section, or -1.
      /// </summary>
      private static int SectionIndex(ActiveReport3 refRpt, string valSectionName) {
         int vIndex = -1;

         for (int i = 0; i < refRpt.Sections.Count; i++) {
            if (LibString.S1IsEqualToS2(refRpt.Sections[i].Name, valSectionName)) {
               vIndex = i;
               break;
            }
         }

         return vIndex;
      }

      /// <summary>
      /// Adds an empty text box to a named section. Name and text both become "txt" plus the given
      /// name, e.g. "Total" gives "txtTotal"; callers must use that prefixed name in later lookups.
      /// Returns false when the section is missing.
      /// </summary>
      public static bool AddTextBox(ActiveReport3 refRpt, string valSectionName, string valControlName, float valTop, float valLeft,
                                     float valWidth, float valHeight) {
         int vSectionIndex;
         bool vDone = false;

         vSectionIndex = SectionIndex(refRpt, valSectionName);
         if (vSectionIndex >= 0) {
            DataDynamics.ActiveReports.Section vSection = refRpt.Sections[vSectionIndex];
            TextBox vTxtBox = new TextBox();
            vTxtBox.Name = "txt" + valControlName;
            vTxtBox.Text = "txt" + valControlName;
            vTxtBox.ForeColor = Color.Black;
            vTxtBox.Size = new SizeF(valWidth, valHeight);
            vTxtBox.Location = new PointF(valLeft, valTop);
            vSection.Controls.Add(vTxtBox);
            vDone = true;
         }

         return vDone;
      }

      /// <summary>
      /// Label counterpart of AddTextBox with the "lbl" prefix. It can add a solid bottom border as
      /// an underline.
      /// </summary>
      public static bool AddLabel(ActiveReport3 refRpt, string valSectionName, string valControlName, float valTop, float valLeft,
                                  float valWidth, float valHeight, bool valAddBottomBorder) {
         int vSectionIndex;
         bool vDone = false;

         vSectionIndex = SectionIndex(refRpt, valSectionName);
         if (vSectionIndex >= 0) {
            DataDynamics.ActiveReports.Section vSection = refRpt.Sections[vSectionIndex];
            Label vLabel = new Label();
            vLabel.Name = "lbl" + valControlName;
            vLabel.Text = "lbl" + valControlName;
            vLabel.ForeColor = Color.Black;
            if (valAddBottomBorder) {
               vLabel.Border.BottomStyle = BorderLineStyle.Solid;
            }
            vLabel.Size = new SizeF(valWidth, valHeight);
            vLabel.Location = new PointF(valLeft, valTop);
            vSection.Controls.Add(vLabel);
            vDone = true;
         }

         return vDone;
      }

      /// <summary>
      /// Overload that takes a FontFamily instead of a name, so the family always changes. Size and
      /// style follow the same flag rules as the name-based version.
      /// </summary>
      internal static Font ReconfiguredFont(Font valOriginalFont, FontFamily valNewFontFamily,
                                           bool valSetFontSize, float valFontSize, bool valSetFontBold, bool valFontBold) {
         Font vNewfont;
         float vFontSize;

         if (valSetFontSize) {
            vFontSize = valFontSize;
         } else {
            vFontSize = valOriginalFont.Size;
         }

         FontStyle vFontStyle;
         if (valSetFontBold) {
            if (valFontBold)
               vFontStyle = FontStyle.Bold;
            else
               vFontStyle = FontStyle.Regular;
         } else {
            vFontStyle = valOriginalFont.Style;
         }
         vNewfont = new Font(valNewFontFamily, vFontSize, vFontStyle);
         return vNewfont;
      }

      /// <summary>
      /// Cast assumes a TextBox. Unknown names do nothing.
      /// </summary>
      public static void ChangeTextBoxFont(ActiveReport3 refRpt, string valObjectName,
                                           FontFamily valNewFontFamily, bool valSetFontSize, float valFontSize,
                                           bool valSetFontBold, bool valFontBold) {
         int vSectionIndex, vControlIndex;

         if (ControlExists(refRpt, valObjectName, out vSectionIndex, out vControlIndex)) {
            TextBox vTextBox = (TextBox)refRpt.Sections[vSectionIndex].Controls[vControlIndex];
            vTextBox.Font = ReconfiguredFont(vTextBox.Font, valNewFontFamily, valSetFontSize, valFontSize,
                                          valSetFontBold, valFontBold);
         }
      }

      /// <summary>
      /// A false flag makes the call a no-op. This matches the flag-plus-value convention used
      /// across the file, so callers can pass "no change" through unchanged.
      /// </summary>
      public static void ChangeControlVisibility(ActiveReport3 refRpt, string valObjectName,
                                                 bool valSetCtrlVisibility, bool valVisible) {
         int vSectionIndex, vControlIndex;

         if (valSetCtrlVisibility) {
            if (ControlExists(refRpt, valObjectName, out vSectionIndex, out vControlIndex)) {
               ARControl vParentControl = refRpt.Sections[vSectionIndex].Controls[vControlIndex];
               vParentControl.Visible = valVisible;
            }
         }
      }

      /// <summary>
      /// Always applies the visibility value.
      /// </summary>
      public static void ChangeControlVisibility(ActiveReport3 refRpt, string valObjectName, bool valVisible) {
         ChangeControlVisibility(refRpt, valObjectName, true, valVisible);
      }

      /// <summary>
      /// Accepts the seven distinct-value aggregates; every other SummaryFunc returns false, which
      /// triggers the warning in ConfigSummaryField.
      /// </summary>
      private static bool IsSummaryFunctionValidForDistinctField(SummaryFunc valSummaryFunc) {
         if (valSummaryFunc == SummaryFunc.DAvg || valSummaryFunc == SummaryFunc.DCount ||
             valSummaryFunc == SummaryFunc.DVar || valSummaryFunc == SummaryFunc.DVarP ||
             valSummaryFunc == SummaryFunc.DSum || valSummaryFunc == SummaryFunc.DMin ||
             valSummaryFunc == SummaryFunc.DMax) {
            return true;
         }
         return false;
      }

      /// <summary>
      /// X becomes Left and Y becomes Top in the PointF. Both are always applied, with no sentinel
      /// check.
      /// </summary>
      public static void ChangeControlLocation(ActiveReport3 refRpt, string valObjectName, float valPosX, float valPosY) {
         int vSectionIndex, vControlIndex;

         if (ControlExists(refRpt, valObjectName, out vSectionIndex, out vControlIndex)) {
            ARControl vParentControl = refRpt.Sections[vSectionIndex].Controls[vControlIndex];
            vParentControl.Location = new PointF(valPosX, valPosY);
         }
      }

      /// <summary>
      /// Binds a child report to the named SubReport control, which the cast requires it to be. A
      /// missing control or a null child returns false and changes nothing.
      /// </summary>
      public static bool SetSubReportIfExists(ActiveReport3 refRpt, ActiveReport3 refSubReport, string valSubReportObjectName) {
         bool vDone = false;
         int vSectionIndex, vControlIndex;

         if (ControlExists(refRpt, valSubReportObjectName, out vSectionIndex, out vControlIndex) && refSubReport != null) {
            SubReport vSubReport = (SubReport)refRpt.Sections[vSectionIndex].Controls[vControlIndex];
            vSubReport.Report = refSubReport;
            vDone = true;
         }

         return vDone;
      }

      /// <summary>
      /// Joins new code to existing script text with a newline so the pieces stay on separate
      /// lines. The first piece goes through the report's own AddCode.
      /// </summary>
      public static void AddCode(ActiveReport3 refRpt, string valNewCode) {
         if (LibString.Len(refRpt.Script) > 0) {
            refRpt.Script += '\n' + valNewCode;
         } else {
            refRpt.AddCode(valNewCode);
         }
      }

      /// <summary>
      /// The caller must pass a valid section index, because the section is indexed without a range
      /// check. Returns -1 when no control in that section matches.
      /// </summary>
      public static int ControlIndex(ActiveReport3 refRpt, int valSectionIndex, string valControlName) {
         int vControlIndex = -1;

         for (int i = 0; i < refRpt.Sections[valSectionIndex].Controls.Count; i++) {
            if (LibString.S1IsEqualToS2(refRpt.Sections[valSectionIndex].Controls[i].Name, valControlName)) {
               vControlIndex = i;
               break;
            }
         }

         return vControlIndex;
      }

      /// <summary>
      /// The lookup behind every control edit in this file. It scans sections in order and then
      /// controls, stops at the first match, and returns both indexes through the out parameters.
      /// Both are -1 and the result is false when the name is absent.
      /// </summary>
      public static bool ControlExists(ActiveReport3 refRpt, string valControlName, out int outSectionIndex, out int outControlIndex) {
         bool vDone = false;
         outSectionIndex = -1;
         outControlIndex = -1;

         for (int i = 0; i < refRpt.Sections.Count; i++) {
            for (int j = 0; j < refRpt.Sections[i].Controls.Count; j++) {
               if (LibString.S1IsEqualToS2(refRpt.Sections[i].Controls[j].Name, valControlName)) {
                  vDone = true;
                  outSectionIndex = i;
                  outControlIndex = j;
                  break;
               }
            }
            if (vDone) {
               break;
            }
         }

         return vDone;
      }

      /// <summary>
      /// Hiding always sets the height to 0. Showing changes the height only when it is 0 or more,
      /// so passing -1 keeps the current height.
      /// </summary>
      public static void ChangeSectionPropertiesVisibleAndHeight(ActiveReport3 refRpt, string valSectionName, bool valVisible, float valHeight) {
         int vSectionIndex = SectionIndex(refRpt, valSectionName);

         if (vSectionIndex >= 0) {
            if (valVisible) {
               refRpt.Sections[vSectionIndex].Visible = true;
               if (valHeight >= 0) {
                  refRpt.Sections[vSectionIndex].Height = valHeight;
               }

            } else {
               refRpt.Sections[valSectionName].Visible = false;
               refRpt.Sections[valSectionName].Height = 0f;
            }
         }
      }

      /// <summary>
      /// A null report is ignored. Otherwise the call is passed on to its Document.
      /// </summary>
      private static void SetDocumentNameIfEmpty(ActiveReport3 refRpt, string valReportTitle) {
         if (refRpt != null) {
            SetDocumentNameIfEmpty(refRpt.Document, valReportTitle);
         }
      }

      /// <summary>
      /// Replaces an empty name, or any name containing "ARNet", with "ARN " plus the title. For
      /// example, "Ventas" gives "ARN Ventas". Names set elsewhere are kept.
      /// </summary>
      private static void SetDocumentNameIfEmpty(Document refDoc, string valReportTitle) {
         if (refDoc != null) {
            if (LibString.Len(refDoc.Name) == 0 || LibString.S1IsInS2("ARNet", refDoc.Name)) {
               refDoc.Name = "ARN " + valReportTitle;
            }
         }
      }

      /// <summary>
      /// Casts the named section to GroupFooter and sets only its keep-together flag.
      /// </summary>
      public static void ConfigGroupFooter(ActiveReport3 refRpt, string valObjectName, bool valKeepTogether) {
         if (SectionExists(refRpt, valObjectName)) {
            DataDynamics.ActiveReports.GroupFooter vGroupF = (DataDynamics.ActiveReports.GroupFooter)refRpt.Sections[valObjectName];
            vGroupF.KeepTogether = valKeepTogether;
         }
      }

      /// <summary>
      /// Right-aligns explicitly and builds the format from the decimal count. For example, 3 gives
      /// "#,##0.000".
      /// </summary>
      public static void ConfigFieldDecWithNDecimal(ActiveReport3 refRpt, string valObjectName,
                                                    string valDefaultValue, string valDataField, int valDecimal) {
         ConfigFieldDec(refRpt, valObjectName,
                        valDefaultValue, valDataField,
                        NumericFormatForNDecimal(valDecimal),
                        true, TextAlignment.Right);
      }

      /// <summary>
      /// Zero or negative counts return "#,##0" with no decimal point. For example, 2 appends "."
      /// and "00", giving "#,##0.00".
      /// </summary>
      private static string NumericFormatForNDecimal(int valDecimal) {
         string vFormat = DefaultNumericFormatWithOutDecimal;
         if (valDecimal > 0) {
            vFormat += ".";
            vFormat += LibString.NCar('0', valDecimal);
         }
         return vFormat;
      }
   }
}
