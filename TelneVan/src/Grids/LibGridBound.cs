/*
 * Applies a shared look and per-column formats to Syncfusion data-bound grids through static
 * helpers that take the grid and change it in place. InitializeGridDataBound is the usual entry:
 * it registers the named base styles, then sets view-only or editable navigation, which also
 * installs table-wide currency settings. Column helpers are then called per column. Most of them
 * write Model.ColStyles by grid column index, while SetFormatDate and SetColumnHeader first map
 * the index to a bound field. No state is kept between calls.
 */
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Drawing;
using System.Drawing;
using TelneVan.Base;
using TelneVan.IGCtrls;
using System.Data;

namespace TelneVan.Grids {
   /// <summary>
   /// Holds only static members; the protected constructor stops direct creation but still allows
   /// derivation.
   /// </summary>
   public class LibGridBound {
      protected LibGridBound() {
      }

      /// <summary>
      /// Scale used by SetColumnWidth, so widths are given in tens: a width of 12 becomes 120 in
      /// ColWidths.
      /// </summary>
      public static int GridFactor {
         get {
            return 10;
         }
      }

      /// <summary>
      /// Builds four named base styles and adds them to the grid's BaseStylesMap in one call.
      /// Column Header and Row Header name Header as their BaseStyle, so they inherit its borders
      /// and font unless they override them, as Column Header does with Font.Bold = false. Header
      /// must be in the same map for that lookup.
      /// </summary>
      public static void SetCyretraDefaultStyle(GridDataBoundGrid refGrid) {
         GridBaseStyle vStyleHeader = new GridBaseStyle();
         GridBaseStyle vStyleColumnHeader = new GridBaseStyle();
         GridBaseStyle vStyleRowHeader = new GridBaseStyle();
         GridBaseStyle vStyleStandard = new GridBaseStyle();

         vStyleHeader.Name = "Header";
         vStyleHeader.StyleInfo.Borders.Bottom = new GridBorder(GridBorderStyle.Solid);
         vStyleHeader.StyleInfo.Borders.Left = new GridBorder(GridBorderStyle.Solid);
         vStyleHeader.StyleInfo.Borders.Right = new GridBorder(GridBorderStyle.Solid);
         vStyleHeader.StyleInfo.Borders.Top = new GridBorder(GridBorderStyle.Solid);
         vStyleHeader.StyleInfo.CellType = "Header";
         vStyleHeader.StyleInfo.Font.Bold = true;
         vStyleHeader.StyleInfo.Interior = new BrushInfo(GradientStyle.Vertical,
           new BrushInfoColorArrayList(
           new Color[] { LibColor.GridBaseBackColor1(), LibColor.GridBaseBackColor2() }));
         vStyleHeader.StyleInfo.VerticalAlignment = GridVerticalAlignment.Middle;

         vStyleColumnHeader.Name = "Column Header";
         vStyleColumnHeader.StyleInfo.BaseStyle = "Header";
         vStyleColumnHeader.StyleInfo.CellType = "ColumnHeaderCell";
         vStyleColumnHeader.StyleInfo.Enabled = false;
         vStyleColumnHeader.StyleInfo.Font.Bold = false;
         vStyleColumnHeader.StyleInfo.HorizontalAlignment = GridHorizontalAlignment.Center;
         vStyleColumnHeader.StyleInfo.Interior = new BrushInfo(GradientStyle.Vertical,
           new BrushInfoColorArrayList(
           new Color[] { LibColor.GridBaseBackColor1(), LibColor.GridBaseBackColor2() }));

         vStyleRowHeader.Name = "Row Header";
         vStyleRowHeader.StyleInfo.BaseStyle = "Header";
         vStyleRowHeader.StyleInfo.CellType = "RowHeaderCell";
         vStyleRowHeader.StyleInfo.Enabled = true;
         vStyleRowHeader.StyleInfo.HorizontalAlignment = GridHorizontalAlignment.Left;
         vStyleRowHeader.StyleInfo.Interior = new BrushInfo(GradientStyle.Vertical,
           new BrushInfoColorArrayList(
           new Color[] { LibColor.GridBaseBackColor1(), LibColor.GridBaseBackColor2() }));

         vStyleStandard.Name = "Standard";
         // Table-wide check box values are the strings True and False; SetFormatCheckBox and
         // SetFormatBoolWithCheckBox override them per column.
         vStyleStandard.StyleInfo.CheckBoxOptions.CheckedValue = "True";
         vStyleStandard.StyleInfo.CheckBoxOptions.UncheckedValue = "False";
         vStyleStandard.StyleInfo.Interior = new BrushInfo(Color.White);
         vStyleStandard.StyleInfo.VerticalAlignment = GridVerticalAlignment.Middle;

         refGrid.BaseStylesMap.AddRange(
            new GridBaseStyle[] { vStyleHeader, vStyleColumnHeader, vStyleRowHeader, vStyleStandard });

         refGrid.DefaultRowHeight = 15;
         refGrid.Model.RowHeights[0] = 15;
      }

      /// <summary>
      /// Sets table-wide number culture and currency editing from the culture
      /// LibConvert.NumericCulture(2) returns, copying its decimal digits and separators. The
      /// symbol and null string are empty, so empty cells show blank and values show as plain
      /// numbers, with negatives in red. Per-column SetFormatCurrency calls override these through
      /// ColStyles.
      /// </summary>
      public static void SetDefaultCurrencyStyle(GridDataBoundGrid refGrid) {
         System.Globalization.CultureInfo vCultureInfo =
            LibConvert.NumericCulture(2);
         refGrid.TableStyle.CultureInfo = vCultureInfo;
         refGrid.TableStyle.CurrencyEdit.NullString = "";
         refGrid.TableStyle.CurrencyEdit.CurrencyDecimalDigits =
            vCultureInfo.NumberFormat.CurrencyDecimalDigits;
         refGrid.TableStyle.CurrencyEdit.CurrencyDecimalSeparator =
            vCultureInfo.NumberFormat.CurrencyDecimalSeparator;
         refGrid.TableStyle.CurrencyEdit.CurrencyGroupSeparator =
            vCultureInfo.NumberFormat.CurrencyGroupSeparator;
         refGrid.TableStyle.CurrencyEdit.CurrencySymbol = "";
         refGrid.TableStyle.CurrencyEdit.NegativeSign =
            vCultureInfo.NumberFormat.NegativeSign;
         refGrid.TableStyle.CurrencyEdit.NegativeColor = Color.Red;
      }

      /// <summary>
      /// Copies every currency setting onto the given edit info. The total digit count keeps values
      /// 1 to 12; anything else, including the -1 sent by the three-argument SetFormatCurrency,
      /// becomes 13, while 8 stays 8.
      /// </summary>
      private static void ModifyCurrencyEditInfo(GridCurrencyEditInfo refCurrencyInfo,
         string valNullString, string valCurrencySymbol, string valNegativeSign,
         Color valNegativeColor, int valDecimalDigits, string valDecimalSeparator,
         string valGroupSeparator, int valCurrencyNumberDigits) {
         refCurrencyInfo.NullString = valNullString;
         refCurrencyInfo.CurrencySymbol = valCurrencySymbol;
         refCurrencyInfo.NegativeSign = valNegativeSign;
         refCurrencyInfo.NegativeColor = valNegativeColor;
         refCurrencyInfo.CurrencyDecimalDigits = valDecimalDigits;
         refCurrencyInfo.CurrencyDecimalSeparator = valDecimalSeparator;
         refCurrencyInfo.CurrencyGroupSeparator = valGroupSeparator;
         if (valCurrencyNumberDigits <= 0 || valCurrencyNumberDigits >= 13) {
            refCurrencyInfo.CurrencyNumberDigits = 13;
         } else {
            refCurrencyInfo.CurrencyNumberDigits = valCurrencyNumberDigits;
         }
         refCurrencyInfo.CurrencyNegativePattern = 1;
      }

      /// <summary>
      /// Turns the bound column into a MonthCalendar cell holding DateTime values. Its style comes
      /// from the binder's column for the field mapped from valColIndex, not from Model.ColStyles.
      /// An empty format means dd/MM/yyyy. dd and MM are then shortened to d and M, so day 5 of
      /// month 3 shows as 5/3 rather than 05/03.
      /// </summary>
      public static void SetFormatDate(GridDataBoundGrid refGrid,
                                       int valColIndex,
                                       string valOutPutFormat) {
         GridStyleInfo vStyleInfo = refGrid.Binder.InternalColumns[
            refGrid.DataBoundGridModel.Binder.ColIndexToField(valColIndex)].StyleInfo;
         string vOutputFormat;
         if (valOutPutFormat == "") {
            vOutputFormat = "dd/MM/yyyy";
         } else {
            vOutputFormat = valOutPutFormat;
         }
         string vFormat = LibString.Replace(vOutputFormat, "dd", "d");
         vFormat = LibString.Replace(vFormat, "MM", "M");
         vStyleInfo.CellType = "MonthCalendar";
         vStyleInfo.CellValueType = typeof(System.DateTime);
         vStyleInfo.Format = vFormat;
      }

      /// <summary>
      /// Full form: marks the column as a Currency cell and sets every currency option on its
      /// column style.
      /// </summary>
      public static void SetFormatCurrency(GridDataBoundGrid refGrid,
                                              int valColIndex,
                                              string valNullString,
                                              string valCurrencySymbol,
                                              string valNegativeSign,
                                              Color valNegativeColor,
                                              int valDecimalDigits,
                                              string valDecimalSeparator,
                                              string valGroupSeparator, int valCurrencyNumberDigits) {
         refGrid.Model.ColStyles[valColIndex].CellType = "Currency";
         ModifyCurrencyEditInfo(
            refGrid.Model.ColStyles[valColIndex].CurrencyEdit, valNullString,
            valCurrencySymbol, valNegativeSign, valNegativeColor, valDecimalDigits,
            valDecimalSeparator, valGroupSeparator, valCurrencyNumberDigits);
      }

      /// <summary>
      /// Uses a null string of 0, no symbol, a minus sign, red negatives and the current separators
      /// from LibConvert; the -1 makes the total digit count 13.
      /// </summary>
      public static void SetFormatCurrency(GridDataBoundGrid refGrid,
                                           int valColIndex, int valDecimalDigits) {
         SetFormatCurrency(refGrid, valColIndex, "0", "", "-", Color.Red,
            valDecimalDigits, LibConvert.CurrentDecimalSeparator(),
            LibConvert.CurrentGroupSeparator(), -1);
      }

      /// <summary>
      /// Same defaults as the three-argument form, but the caller picks the total digit count,
      /// which still falls back to 13 outside 1 to 12.
      /// </summary>
      public static void SetFormatCurrency(GridDataBoundGrid refGrid,
                                           int valColIndex, int valDecimalDigits,
                                           int valNumberDigits) {
         SetFormatCurrency(refGrid, valColIndex, "0", "", "-", Color.Red,
                 valDecimalDigits, LibConvert.CurrentDecimalSeparator(),
                 LibConvert.CurrentGroupSeparator(), valNumberDigits);
      }

      /// <summary>
      /// Makes the column a drop-down. ChoiceList is cleared first so only the data source supplies
      /// items. With a null data source, the DataSource, DisplayMember and ValueMember already on
      /// the column are left unchanged.
      /// </summary>
      public static void SetFormatComboBox(
         GridDataBoundGrid refGrid, int valColIndex, object valDataSource,
         string valValueMember, string valDisplayMember,
         GridDropDownStyle valDropDownStyle) {
         refGrid.Model.ColStyles[valColIndex].CellType = "ComboBox";
         refGrid.Model.ColStyles[valColIndex].ChoiceList = null;
         refGrid.Model.ColStyles[valColIndex].DropDownStyle = valDropDownStyle;
         if (valDataSource != null) {
            refGrid.Model.ColStyles[valColIndex].DataSource = valDataSource;
            refGrid.Model.ColStyles[valColIndex].DisplayMember = valDisplayMember;
            refGrid.Model.ColStyles[valColIndex].ValueMember = valValueMember;
         }
      }

      public static void SetFormatComboBox(GridDataBoundGrid refGrid, int valColIndex,
         object valDataSource, string valValueMember, string valDisplayMember) {
         SetFormatComboBox(refGrid, valColIndex, valDataSource, valValueMember,
            valDisplayMember, GridDropDownStyle.AutoComplete);
      }

      public static void HideColumn(GridDataBoundGrid refGrid, int valColIndex) {
         refGrid.SetColHidden(valColIndex, valColIndex, true);
      }

      /// <summary>
      /// A negative last index means up to the grid's last column: with ColCount 8, (3, -1) hides
      /// columns 3 to 8. If the first index is past the last, nothing changes.
      /// </summary>
      public static void HideColumnsRange(GridDataBoundGrid refGrid,
         int valFirstColIndexToHide, int valLastColIndexToHide) {
         int vLastColIndexToHide;
         if (valLastColIndexToHide < 0) {
            vLastColIndexToHide = refGrid.Model.ColCount;
         } else {
            vLastColIndexToHide = valLastColIndexToHide;
         }
         if (valFirstColIndexToHide <= vLastColIndexToHide) {
            int vFirstColIndexToHide = valFirstColIndexToHide;
            refGrid.SetColHidden(vFirstColIndexToHide,
               vLastColIndexToHide, true);
         }
      }

      /// <summary>
      /// Header text lives on the binder's internal column, so the grid column index is first
      /// mapped to its field index.
      /// </summary>
      public static void SetColumnHeader(GridDataBoundGrid refGrid,
                                         int valColIndex,
                                         string valHeaderText) {
         int vFieldIndex =
            refGrid.DataBoundGridModel.Binder.ColIndexToField(valColIndex);
         refGrid.DataBoundGridModel.Binder.InternalColumns[
            vFieldIndex].HeaderText = valHeaderText;
      }

      public static void SetColumnWidth(GridDataBoundGrid refGrid,
                                        int valColIndex, int valWidth) {
         refGrid.Model.ColWidths[valColIndex] = valWidth * GridFactor;
      }

      /// <summary>
      /// Common setup for both modes. The table-wide currency style is applied first, then add,
      /// edit and remove rights and single-click activation. Without edit rights, drop-downs are
      /// disabled and cell buttons hidden; with them, the current TableStyle drop-down and button
      /// settings stay as they were. Sorting is off and list boxes allow one selection.
      /// </summary>
      public static void InitNavigationMode(GridDataBoundGrid refGrid,
                                            bool valAllowAdd,
                                            bool valAllowEdit,
                                            bool valAllowRemove,
                                            bool valAllowResizeToFit) {
         SetDefaultCurrencyStyle(refGrid);
         refGrid.Enabled = true;
         refGrid.AllowResizeToFit = valAllowResizeToFit;
         refGrid.EnableAddNew = valAllowAdd;
         refGrid.EnableEdit = valAllowEdit;
         refGrid.EnableRemove = valAllowRemove;
         refGrid.ResizeRowsBehavior = GridResizeCellsBehavior.ResizeSingle;
         refGrid.Model.Options.WrapCellBehavior = GridWrapCellBehavior.WrapRow;
         refGrid.ActivateCurrentCellBehavior = GridCellActivateAction.ClickOnCell;
         if (!valAllowEdit) {
            refGrid.TableStyle.DropDownStyle = GridDropDownStyle.Disabled;
            refGrid.TableStyle.ShowButtons = GridShowButtons.Hide;
         }
         refGrid.Model.Options.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.One;
         refGrid.SortBehavior = GridSortBehavior.None;
      }

      public static void InitNavigationModeForView(GridDataBoundGrid refGrid) {
         InitNavigationMode(refGrid, false, false, false, false);
      }

      /// <summary>
      /// Editing enables add, edit and remove, then replaces the single-click activation set by
      /// InitNavigationMode with double-click. This line must come after that call or it would be
      /// overwritten.
      /// </summary>
      public static void InitNavigationModeForEdit(GridDataBoundGrid refGrid) {
         InitNavigationMode(refGrid, true, true, true, false);
         refGrid.ActivateCurrentCellBehavior = GridCellActivateAction.DblClickOnCell;
      }

      /// <summary>
      /// A locked column is disabled and shaded with the lock color. Unlocking sets white, the same
      /// back color the Standard base style uses.
      /// </summary>
      public static void SetColumnLock(GridDataBoundGrid refGrid,
                                       int valColIndex, bool valIsLocked) {
         refGrid.Model.ColStyles[valColIndex].Enabled = !valIsLocked;
         if (valIsLocked) {
            refGrid.Model.ColStyles[valColIndex].BackColor = LibColor.GridCellEditingNeverBackColor();
         } else {
            refGrid.Model.ColStyles[valColIndex].BackColor = System.Drawing.Color.White;
         }
      }

      public static void InitializeGridDataBound(ref GridDataBoundGrid refGrid, bool valIsForViewOnly) {
         SetCyretraDefaultStyle(refGrid);
         if (valIsForViewOnly) {
            InitNavigationModeForView(refGrid);
         } else {
            InitNavigationModeForEdit(refGrid);
         }
      }

      /// <summary>
      /// Same steps for an IGGridDataBound, which the helpers accept where a GridDataBoundGrid is
      /// expected.
      /// </summary>
      public static void InitializeGridDataBound(ref IGGridDataBound refGrid, bool valIsForViewOnly) {
         SetCyretraDefaultStyle(refGrid);
         if (valIsForViewOnly) {
            InitNavigationModeForView(refGrid);
         } else {
            InitNavigationModeForEdit(refGrid);
         }
      }

      /// <summary>
      /// The grid's DataSource must be a DataTable; any other source makes the cast throw. Grid
      /// column numbers are taken as the DataTable ordinal plus 1, so ordinal 0 maps to grid column
      /// 1. Listed names are shown and all others hidden, so a column hidden earlier is shown again
      /// when it is named.
      /// </summary>
      public static void HideAllColumnsExcept(GridDataBoundGrid refGrid, string[] valArrayOfColumnsNamesToExclude) {
         int vColIndex;
         DataTable vDataTable = (DataTable)refGrid.DataSource;
         foreach (DataColumn vDataColumn in vDataTable.Columns) {
            vColIndex = vDataColumn.Ordinal + 1;
            if (LibArray.Contains(valArrayOfColumnsNamesToExclude, vDataColumn.ColumnName)) {
               refGrid.SetColHidden(vColIndex, vColIndex, false);
            } else {
               refGrid.SetColHidden(vColIndex, vColIndex, true);
            }
         }
      }

      /// <summary>
      /// Sets string values. A length of 0 or less leaves any earlier MaxLength on the column
      /// unchanged.
      /// </summary>
      public static void SetFormatString(GridDataBoundGrid refGrid, int valColIndex, int valMaxLength) {
         refGrid.Model.ColStyles[valColIndex].CellValueType = typeof(string);
         if (valMaxLength > 0) {
            refGrid.Model.ColStyles[valColIndex].MaxLength = valMaxLength;
         }
      }

      public static void SetFormatCheckBox(GridDataBoundGrid refGrid, int valColIndex, string valCheckedValue, string valUncheckedValue) {
         refGrid.Model.ColStyles[valColIndex].CellType = "CheckBox";
         refGrid.Model.ColStyles[valColIndex].CheckBoxOptions.CheckedValue = valCheckedValue;
         refGrid.Model.ColStyles[valColIndex].CheckBoxOptions.UncheckedValue = valUncheckedValue;
      }

      /// <summary>
      /// Stores S when checked and N when unchecked, instead of the True and False set by the
      /// Standard base style.
      /// </summary>
      public static void SetFormatBoolWithCheckBox(GridDataBoundGrid refGrid, int valColIndex) {
         SetFormatCheckBox(refGrid, valColIndex, "S", "N");
      }
   }
}
