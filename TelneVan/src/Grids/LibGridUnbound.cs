/*
 * Static helpers that style a Syncfusion GridControl, set up per-column and per-cell editors
 * (currency, integer, date, combo box, text, formula), set header text, hide and lock columns, and
 * work out where the current cell should move next. Per-cell changes build a style from the cell's
 * stored data in GridControl.Data, change it and write its Store back, so settings made earlier on
 * that cell are kept. Keyboard navigation runs from NavigateToNextUnlockedCell through the row and
 * column searches, which share IsValidEditableCell, and ends in SetRelativeTopRow, which moves the
 * grid's top row near its edges. Row 0 and column 0 are headers; the searches use 1-based indices
 * and return -1 for "not found".
 */
namespace TelneVan.Grids {
	#region Begin uses

	using System;
	using System.Drawing;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Syncfusion.Drawing;
	using Syncfusion.Windows.Forms.Grid;

	using TelneVan.Base;

	#endregion

	/// <summary>
	/// Every method is static and takes the grid it acts on, so the class keeps no state of its own
	/// between calls.
	/// </summary>
	public class LibGridUnbound
	{
		public LibGridUnbound()
		{
		}

		/// <summary>
		/// Gives the three header base styles the same vertical two-colour gradient from LibColor,
		/// makes "Standard" cells white and vertically centred, then applies the table-wide
		/// currency defaults.
		/// </summary>
		public static void SetCyretraDefaultStyle( GridControl refGrid ) {
			GridBaseStyle headerStyle = refGrid.BaseStylesMap["Header"];
			GridBaseStyle colHeaderStyle = refGrid.BaseStylesMap["Column Header"];
			GridBaseStyle rowHeaderStyle = refGrid.BaseStylesMap["Row Header"];
			GridBaseStyle standardStyle = refGrid.BaseStylesMap["Standard"];

			headerStyle.StyleInfo.Interior = new BrushInfo( GradientStyle.Vertical, new BrushInfoColorArrayList( new Color[2] {
				LibColor.GridBaseBackColor1(), LibColor.GridBaseBackColor2() } ) );
			colHeaderStyle.StyleInfo.Interior = new BrushInfo( GradientStyle.Vertical, new BrushInfoColorArrayList( new Color[2] {
				LibColor.GridBaseBackColor1(), LibColor.GridBaseBackColor2() } ) );
			rowHeaderStyle.StyleInfo.Interior = new BrushInfo( GradientStyle.Vertical, new BrushInfoColorArrayList( new Color[2] {
				LibColor.GridBaseBackColor1(), LibColor.GridBaseBackColor2() } ) );
			standardStyle.StyleInfo.Interior = new BrushInfo( Color.White );
			standardStyle.StyleInfo.VerticalAlignment = GridVerticalAlignment.Middle;

			SetDefaultCurrencyStyle( refGrid );
		}

		/// <summary>
		/// Takes the culture from LibConvert.NumericCulture(2) and copies its currency number
		/// format into the table style's CurrencyEdit. As a result, every currency cell that does
		/// not override these settings uses the same separators and symbol. NullString is set to an
		/// empty string so that empty cells show blank rather than a value.
		/// </summary>
		private static void SetDefaultCurrencyStyle( GridControl refGrid ) {
			System.Globalization.CultureInfo culture = LibConvert.NumericCulture( 2 );
			refGrid.TableStyle.CultureInfo = culture;
			refGrid.TableStyle.CurrencyEdit.NullString = "";
			refGrid.TableStyle.CurrencyEdit.CurrencyDecimalDigits = culture.NumberFormat.CurrencyDecimalDigits;
			refGrid.TableStyle.CurrencyEdit.CurrencyDecimalSeparator = culture.NumberFormat.CurrencyDecimalSeparator;
			refGrid.TableStyle.CurrencyEdit.CurrencyGroupSeparator = culture.NumberFormat.CurrencyGroupSeparator;
			refGrid.TableStyle.CurrencyEdit.CurrencySymbol = culture.NumberFormat.CurrencySymbol;
			refGrid.TableStyle.CurrencyEdit.NegativeSign = culture.NumberFormat.NegativeSign;
			refGrid.TableStyle.CurrencyEdit.NegativeColor = Color.Red;
		}

		/// <summary>
		/// The Enter key moves the current cell to the right, editing starts only on a double
		/// click, and dragging selected rows or columns is turned off. The grid is enabled even
		/// when valReadOnly is true.
		/// </summary>
		public static void InitNavigationMode( GridControl refGrid, bool valReadOnly ) {
			refGrid.Enabled = true;
			refGrid.ReadOnly = valReadOnly;
			refGrid.Model.Options.EnterKeyBehavior = GridDirectionType.Right;
			refGrid.Model.Options.ActivateCurrentCellBehavior = GridCellActivateAction.DblClickOnCell;
			refGrid.Model.Options.AllowDragSelectedCols = false;
			refGrid.Model.Options.AllowDragSelectedRows = false;
		}

		public static void SetColumnWidth( GridControl refGrid, int valColIndex, int valWidth ) {
			refGrid.ColWidths[valColIndex] = valWidth;
		}

		/// <summary>
		/// A negative column index makes the method do nothing, but the row index is not checked
		/// here. When valInterior is given it is used and valBackColor is ignored; otherwise only
		/// BackColor changes. Enabled is always overwritten.
		/// </summary>
		private static void SetCellStyle( GridControl refGrid, int valRowIndex, int valColIndex, Color valBackColor, bool valEnabled, BrushInfo valInterior ) {
			GridData data = refGrid.Data;
			if( valColIndex >= 0 ) {
				GridStyleInfo refGridStyleInfo = data[valRowIndex, valColIndex] != null ? new GridStyleInfo( data[valRowIndex, valColIndex] ) : new GridStyleInfo();
				if( valInterior != null )
					refGridStyleInfo.Interior = valInterior;
				else
					refGridStyleInfo.BackColor = valBackColor;
				refGridStyleInfo.Enabled = valEnabled;
				data[valRowIndex, valColIndex] = refGridStyleInfo.Store;
			}
		}

		public static void SetCellPropertiesBackColorAndEnabled( GridControl refGrid, int valRowIndex, int valColIndex, Color valBackColor, bool valEnabled ) {
			SetCellStyle( refGrid, valRowIndex, valColIndex, valBackColor, valEnabled, null );
		}

		/// <summary>
		/// The column check is repeated here so that no brush is built for a negative column.
		/// valBackColor goes into the pattern brush, and because that brush is non-null,
		/// SetCellStyle does not also use it as BackColor.
		/// </summary>
		public static void SetCellPropertiesInteriorAndEnabled( GridControl refGrid, int valRowIndex, int valColIndex, PatternStyle valPatternStyle, Color valForeColor, Color valBackColor, bool valEnabled ) {
			if( valColIndex >= 0 ) {
				BrushInfo valInterior = new BrushInfo( valPatternStyle, valForeColor, valBackColor );
				SetCellStyle( refGrid, valRowIndex, valColIndex, valBackColor, valEnabled, valInterior );
			}
		}

		/// <summary>
		/// Copies every formatting argument onto the editor, then picks CurrencyNumberDigits. A
		/// value strictly between 0 and valMaxNumberDigitsAllowed is used as given. Otherwise the
		/// maximum is used, capped at 22. SetFormatCurrency passes the same number for both, so
		/// that number is kept but capped at 22: 13 gives 13, and 30 gives 22.
		/// SetGridStyleInfoForInteger passes 1 to 9 against 13, so the first branch always applies.
		/// </summary>
		private static void ModifyCurrencyEditInfo( GridCurrencyEditInfo refCurrencyInfo, string valNullString, string valCurrencySymbol, string valNegativeSign, Color valNegativeColor, int valDecimalDigits, string valDecimalSeparator, string valGroupSeparator, int valCurrencyNumberDigits, int valMaxNumberDigitsAllowed ) {
			refCurrencyInfo.NullString = valNullString;
			refCurrencyInfo.CurrencySymbol = valCurrencySymbol;
			refCurrencyInfo.NegativeSign = valNegativeSign;
			refCurrencyInfo.NegativeColor = valNegativeColor;
			refCurrencyInfo.CurrencyDecimalDigits = valDecimalDigits;
			refCurrencyInfo.CurrencyDecimalSeparator = valDecimalSeparator;
			refCurrencyInfo.CurrencyGroupSeparator = valGroupSeparator;
			refCurrencyInfo.CurrencyNegativePattern = 1;
			if( valCurrencyNumberDigits > 0 && valCurrencyNumberDigits < valMaxNumberDigitsAllowed )
				refCurrencyInfo.CurrencyNumberDigits = valCurrencyNumberDigits;
			else if( valMaxNumberDigitsAllowed > 22 )
				refCurrencyInfo.CurrencyNumberDigits = 22;
			else
				refCurrencyInfo.CurrencyNumberDigits = valMaxNumberDigitsAllowed;
		}

		/// <summary>
		/// Fixed value of 210; nothing else in this class reads it.
		/// </summary>
		public static int MaxWidthCurrencyColumn {
			get {
				return 210;
			}
		}

		/// <summary>
		/// Turns the column into a right-aligned "Currency" cell type. The two separator arguments
		/// are never read: the separators always come from LibConvert.CurrentDecimalSeparator and
		/// CurrentGroupSeparator. valNumberDigits is passed as both the digit count and the allowed
		/// maximum.
		/// </summary>
		public static void SetFormatCurrency( GridControl refGrid, int valColIndex, string valNullString, string valCurrencySymbol, string valNegativeSign, Color valNegativeColor, int valDecimalDigits, string valDecimalSeparatorDEPRECATE, string valGroupSeparatorDEPRECATE, int valNumberDigits ) {
			refGrid.ColStyles[valColIndex].CellType = "Currency";
			refGrid.ColStyles[valColIndex].HorizontalAlignment = GridHorizontalAlignment.Right;
			ModifyCurrencyEditInfo( refGrid.ColStyles[valColIndex].CurrencyEdit, valNullString, valCurrencySymbol, valNegativeSign, valNegativeColor, valDecimalDigits, LibConvert.CurrentDecimalSeparator(), LibConvert.CurrentGroupSeparator(), valNumberDigits, valNumberDigits );
		}

		/// <summary>
		/// Defaults: an empty cell shows "0", there is no currency symbol, negatives use "-" and
		/// red, and the limit is 13 number digits.
		/// </summary>
		public static void SetFormatCurrency( GridControl refGrid, int valColIndex, int valDecimalDigits ) {
			SetFormatCurrency( refGrid, valColIndex, "0", "", "-", Color.Red, valDecimalDigits, LibConvert.CurrentDecimalSeparator(), LibConvert.CurrentGroupSeparator(), 13 );
		}

		/// <summary>
		/// Same defaults as the overload above, but the caller chooses the text shown for an empty
		/// cell.
		/// </summary>
		public static void SetFormatCurrency( GridControl refGrid, int valColIndex, int valDecimalDigits, string valNullString ) {
			SetFormatCurrency( refGrid, valColIndex, valNullString, "", "-", Color.Red, valDecimalDigits, LibConvert.CurrentDecimalSeparator(), LibConvert.CurrentGroupSeparator(), 13 );
		}

		/// <summary>
		/// Same defaults as the overload above, with the caller's digit count; it is capped at 22
		/// in ModifyCurrencyEditInfo.
		/// </summary>
		public static void SetFormatCurrency( GridControl refGrid, int valColIndex, int valDecimalDigits, int valNumberDigits ) {
			SetFormatCurrency( refGrid, valColIndex, "0", "", "-", Color.Red, valDecimalDigits, LibConvert.CurrentDecimalSeparator(), LibConvert.CurrentGroupSeparator(), valNumberDigits );
		}

		/// <summary>
		/// Applies the integer settings to the whole column style; SetCellFormatInteger applies the
		/// same settings to a single cell.
		/// </summary>
		public static void SetFormatInteger( GridControl refGrid, int valColIndex, bool valAllowNegative, string valNullString, string valNegativeSign, Color valNegativeColor, string valGroupSeparator, bool valHasToInitMinValue, int valValidMinValue, bool valHasToInitMaxValue, int valValidMaxValue, int valMaxLength ) {
			SetGridStyleInfoForInteger( refGrid.ColStyles[valColIndex], valAllowNegative, valNullString, valNegativeSign, valNegativeColor, valGroupSeparator, valHasToInitMinValue, valValidMinValue, valHasToInitMaxValue, valValidMaxValue, valMaxLength );
		}

		/// <summary>
		/// No bounds are checked and the length is 9 digits; when valAllowNegative is false the
		/// minimum still becomes 0.
		/// </summary>
		public static void SetFormatInteger( GridControl refGrid, int valColIndex, bool valAllowNegative ) {
			SetFormatInteger( refGrid, valColIndex, valAllowNegative, "0", "-", Color.Red, LibConvert.CurrentGroupSeparator(), false, 0, false, 0, 9 );
		}

		public static void SetFormatInteger( GridControl refGrid, int valColIndex, int valMaxLength, bool valAllowNegative ) {
			SetFormatInteger( refGrid, valColIndex, valAllowNegative, "0", "-", Color.Red, LibConvert.CurrentGroupSeparator(), false, 0, false, 0, valMaxLength );
		}

		/// <summary>
		/// Both bounds are turned on and negatives are allowed, so valMinValueAllowed alone decides
		/// the lower limit.
		/// </summary>
		public static void SetFormatInteger( GridControl refGrid, int valColIndex, int valMinValueAllowed, int valMaxValueAllowed ) {
			SetFormatInteger( refGrid, valColIndex, true, "0", "-", Color.Red, LibConvert.CurrentGroupSeparator(), true, valMinValueAllowed, true, valMaxValueAllowed, 9 );
		}

		/// <summary>
		/// The formula is stored with a "= " prefix, so callers pass it without the equals sign. A
		/// null or empty output format falls back to "#,##0.00".
		/// </summary>
		public static void SetFormatFormula( GridControl refGrid, int valRowIndex, int valColIndex, string valFormula, string valOutPutFormat ) {
			refGrid[valRowIndex, valColIndex].CellType = "FormulaCell";
			refGrid[valRowIndex, valColIndex].CellValue = ( object )( "= " + valFormula );
			refGrid[valRowIndex, valColIndex].Format = string.IsNullOrEmpty( valOutPutFormat ) ? "#,##0.00" : valOutPutFormat;
		}

		/// <summary>
		/// Makes a single cell a left-aligned "TextBox" whatever its column style is, and keeps the
		/// cell's other stored properties.
		/// </summary>
		public static void SetCellFormatString( GridControl refGrid, int valRowIndex, int valColIndex ) {
			GridData data = refGrid.Data;
			GridStyleInfo refGridStyleInfo = data[valRowIndex, valColIndex] != null ? new GridStyleInfo( data[valRowIndex, valColIndex] ) : new GridStyleInfo();
			refGridStyleInfo.CellType = "TextBox";
			refGridStyleInfo.HorizontalAlignment = GridHorizontalAlignment.Left;
			data[valRowIndex, valColIndex] = refGridStyleInfo.Store;
		}

		/// <summary>
		/// An empty format becomes "dd/MM/yyyy" (a null format is not replaced). The pattern is
		/// then passed through LibString.Replace for the pairs "dd"→"d" and "MM"→"M" before it is
		/// used as the column Format. Each column cell starts with LibDate.EmptyDate() as its value
		/// and is typed as DateTime.
		/// </summary>
		public static void SetFormatDate( GridControl refGrid, int valColIndex, string valOutPutFormat ) {
			if( valOutPutFormat == "" )
				valOutPutFormat = "dd/MM/yyyy";

			string str = LibString.Replace( valOutPutFormat, "dd", "d" );
			str = LibString.Replace( str, "MM", "M" );
			refGrid.ColStyles[valColIndex].CellType = "MonthCalendar";
			refGrid.ColStyles[valColIndex].CellValue = LibDate.EmptyDate();
			refGrid.ColStyles[valColIndex].CellValueType = Type.GetType( "System.DateTime" );
			refGrid.ColStyles[valColIndex].Format = str;
		}

		/// <summary>
		/// A cell is rejected when it is in the header row or column or outside RowCount/ColCount.
		/// Otherwise it is editable only if it is enabled and not read-only.
		/// </summary>
		private static bool IsValidEditableCell( GridControl refGrid, int valRowIndex, int valColIndex ) {
			if( valRowIndex > 0 && valColIndex > 0 && valRowIndex <= refGrid.RowCount && valColIndex <= refGrid.ColCount ) {
				GridStyleInfo gridStyleInfo = refGrid[valRowIndex, valColIndex];
				return gridStyleInfo.Enabled && !gridStyleInfo.ReadOnly;
			}
			return false;
		}

		/// <summary>
		/// Finds the first editable column in valRow, starting at valInitCol and moving one step at
		/// a time. A start of -1 means the edge the search moves away from: column 1 going right,
		/// ColCount going left. Moving left onto column 0 sets valCol to ColCount+1, which the
		/// loop's first test turns into -1. So neither direction wraps within the row. Example:
		/// ColCount 5, start 3 going left, columns 3 to 1 locked: 3→2→1→0→6→-1.
		/// </summary>
		private static int NextFocusableColumnPosition( GridControl refGrid, int valRow, int valInitCol, bool valGoRight ) {
			int valCol;
			if( valInitCol == -1 )
				valCol = valGoRight ? 1 : refGrid.ColCount;
			else {
				valCol = valInitCol;
				if( !valGoRight && valCol == 0 )
					valCol = refGrid.ColCount + 1;
			}

			for( bool flag = true; flag; ) {
				if( refGrid.ColCount < valCol ) {
					flag = false;
					valCol = -1;
					continue;
				}
				if( !IsValidEditableCell( refGrid, valRow, valCol ) ) {
					if( valGoRight ) {
						valCol++;
					} else {
						valCol--;
					}
					if( valCol == 0 )
						valCol = refGrid.ColCount + 1;
				} else if( IsValidEditableCell( refGrid, valRow, valCol ) )
					flag = false;
			}
			return valCol;
		}

		/// <summary>
		/// Finds the first editable row in valColumn. Going down past RowCount wraps to row 1 once,
		/// and only if cyclical navigation is on and the search started below row 1. A start of 1
		/// has already covered the whole column, so it ends with -1. Going up, reaching row 0 wraps
		/// to RowCount once when cyclical; otherwise it gives -1. A start of 0 going up begins at
		/// RowCount. Example: RowCount 4, start 4 going down and cyclical, rows 4 and 1 locked, row
		/// 2 editable: 4→5 (wrap)→1→2, result 2.
		/// </summary>
		private static int NextFocusableRowPosition( GridControl refGrid, int valColumn, int valInitRow, bool valGoDown, bool valMakeCyclicalNavigation ) {
			int valRow;
			bool wrapped = false;
			if( valInitRow == -1 )
				valRow = 1;
			else {
				valRow = valInitRow;
				if( !valGoDown && valRow == 0 )
					valRow = refGrid.RowCount;
			}
			for( bool flag = true; flag; ) {
				if( refGrid.RowCount < valRow) {
					if( valInitRow > 1 ) {
						if( !valMakeCyclicalNavigation ) {
							flag = false;
							valRow = -1;
							continue;
						}
						if( wrapped ) {
							flag = false;
							valRow = -1;
							continue;
						}
						wrapped = true;
						if( valGoDown )
							valRow = 1;
						else
							valRow = refGrid.RowCount;
						continue;
					}
					flag = false;
					valRow = -1;
					continue;
				}
				if( !IsValidEditableCell( refGrid, valRow, valColumn ) ) {
					if( valGoDown ) {
						valRow++;
					} else {
						valRow--;
						if( valRow == 0 && valMakeCyclicalNavigation != false && !wrapped ) {
							valRow = refGrid.RowCount;
							wrapped = true;
						} else if( valRow <= 0 ) {
							flag = false;
							valRow = -1;
						}
					}
				} else if( IsValidEditableCell( refGrid, valRow, valColumn ) )
					flag = false;
			}
			return valRow;
		}

		/// <summary>
		/// The top row is adjusted before the move because SetRelativeTopRow compares the
		/// still-current row with the target row. Scrolling happens only when asked for and only if
		/// the target is not already visible.
		/// </summary>
		public static void MoveTo( GridControl refGrid, int valRowIndex, int valColIndex, bool valDoScroll ) {
			SetRelativeTopRow( refGrid, refGrid.CurrentCell.RowIndex, valRowIndex, valColIndex );
			refGrid.CurrentCell.MoveTo( valRowIndex, valColIndex );
			if( valDoScroll && !refGrid.IsVisibleCell( valRowIndex, valColIndex ) )
				refGrid.ScrollCellInView( valRowIndex, valColIndex, GridScrollCurrentCellReason.WheelMouse );
		}

		/// <summary>
		/// Searches forward in row-major order from the cell right of the current one. After the
		/// first row, valInitCol becomes -1 so each later row starts at column 1. If nothing is
		/// found and cyclical navigation is on, one more pass starts at row 1. Because startRow is
		/// then 1, a second failure ends the loop. If no cell is found, both outputs are -1.
		/// </summary>
		private static void NextUnlockedCell( GridControl refGrid, out int outRow, out int outCol, bool valMakeCyclicalNavigation ) {
			int rowCount = refGrid.RowCount;
			int startRow = refGrid.CurrentCell.RowIndex;
			int valInitCol = refGrid.CurrentCell.ColIndex + 1;
			bool flag = true;
			int foundCol = -1;
			int valRow;
			for( valRow = startRow; flag; ) {
				valRow = startRow;
				for( ; valRow <= rowCount; ++valRow) {
					foundCol = NextFocusableColumnPosition( refGrid, valRow, valInitCol, true );
					if( foundCol > -1 )
						break;
					valInitCol = -1;
				}
				if( foundCol > -1 )
					flag = false;
				else if( valMakeCyclicalNavigation && startRow > 1 )
					startRow = 1;
				else {
					valRow = -1;
					flag = false;
				}
			}
			if( foundCol > -1 ) {
				outRow = valRow;
				outCol = foundCol;
			} else {
				outRow = -1;
				outCol = -1;
			}
		}

		/// <summary>
		/// Mirror of NextUnlockedCell, moving backward. Starting from column 1 gives valInitCol 0,
		/// which NextFocusableColumnPosition turns into "none in this row", so the search moves up
		/// a row. Later rows start at ColCount. The cyclical retry restarts once from RowCount.
		/// </summary>
		private static void PreviousUnlockedCell( GridControl refGrid, out int outRow, out int outCol, bool valMakeCyclicalNavigation ) {
			int startRow = refGrid.CurrentCell.RowIndex;
			int valInitCol = refGrid.CurrentCell.ColIndex - 1;
			bool flag = true;
			int foundCol = -1;
			int valRow;
			for( valRow = startRow; flag; ) {
				valRow = startRow;
				for( ; valRow >= 1; --valRow) {
					foundCol = NextFocusableColumnPosition( refGrid, valRow, valInitCol, false );
					if( foundCol > -1 )
						break;
					valInitCol = -1;
				}
				if( foundCol > -1 )
					flag = false;
				else if( valMakeCyclicalNavigation && startRow < refGrid.RowCount )
					startRow = refGrid.RowCount;
				else {
					valRow = -1;
					flag = false;
				}
			}
			if( foundCol > -1 ) {
				outRow = valRow;
				outCol = foundCol;
			} else {
				outRow = -1;
				outCol = -1;
			}
		}

		/// <summary>
		/// Looks only in the current column, starting one row below the current one. The column
		/// output stays -1 unless a row is found.
		/// </summary>
		private static void NextUnlockedCellInSameCol( GridControl refGrid, out int outRow, out int outCol, bool valMakeCyclicalNavigation ) {
			int resultRow = -1;
			int valCol = -1;
			int currentCol = refGrid.CurrentCell.ColIndex;
			int foundRow = NextFocusableRowPosition( refGrid, currentCol, refGrid.CurrentCell.RowIndex + 1, true, valMakeCyclicalNavigation );
			if( foundRow > -1 ) {
				resultRow = foundRow;
				valCol = currentCol;
			}
			outRow = resultRow;
			outCol = valCol;
		}

		/// <summary>
		/// Starting at row 0, which happens when the current row is 1, makes
		/// NextFocusableRowPosition begin from RowCount.
		/// </summary>
		private static void PreviousUnlockedCellInSameCol( GridControl refGrid, out int outRow, out int outCol, bool valMakeCyclicalNavigation ) {
			int resultRow = -1;
			int valCol = -1;
			int currentCol = refGrid.CurrentCell.ColIndex;
			int foundRow = NextFocusableRowPosition( refGrid, currentCol, refGrid.CurrentCell.RowIndex - 1, false, valMakeCyclicalNavigation );
			if( foundRow > -1 ) {
				resultRow = foundRow;
				valCol = currentCol;
			}
			outRow = resultRow;
			outCol = valCol;
		}

		/// <summary>
		/// Meant for the grid's query-next-current-cell event. Right and Left scan along rows and
		/// then wrap to the next or previous row. Down and Up stay in the current column. Any other
		/// direction finds nothing. The event arguments are changed and marked handled only when
		/// both the row and the column are positive; otherwise e is left untouched.
		/// </summary>
		public static void NavigateToNextUnlockedCell( GridControl refGrid, GridQueryNextCurrentCellPositionEventArgs e, bool valMakeCyclicalNavigation ) {
			int outCol = -1;
			int outRow = -1;
			if( e.Direction == GridDirectionType.Right )
				LibGridUnbound.NextUnlockedCell( refGrid, out outRow, out outCol, valMakeCyclicalNavigation );
			else if( e.Direction == GridDirectionType.Down )
				LibGridUnbound.NextUnlockedCellInSameCol( refGrid, out outRow, out outCol, valMakeCyclicalNavigation );
			else if( e.Direction == GridDirectionType.Up )
				LibGridUnbound.PreviousUnlockedCellInSameCol( refGrid, out outRow, out outCol, valMakeCyclicalNavigation );
			else if( e.Direction == GridDirectionType.Left )
				LibGridUnbound.PreviousUnlockedCell( refGrid, out outRow, out outCol, valMakeCyclicalNavigation );
			else {
				outCol = -1;
				outRow = -1;
			}
			if( outCol > 0 && outRow > 0 ) {
				e.ColIndex = outCol;
				e.RowIndex = outRow;
				LibGridUnbound.SetRelativeTopRow( refGrid, refGrid.CurrentCell.RowIndex, outRow, outCol );
				e.Handled = true;
				e.Result = true;
			}
		}

		/// <summary>
		/// Scans from valRow toward the last row or toward row 1 and returns the first row whose
		/// cell in valCol is visible, or -1. A start of 0 going up does not enter the loop.
		/// </summary>
		private static int RowIndexOfNextVisibleCell( GridControl refGrid, int valRow, int valCol, bool valGoDown ) {
			int num = -1;
			if( valGoDown ) {
				for( int index = valRow; index <= refGrid.RowCount; ++index ) {
					if( refGrid.IsVisibleCell( index, valCol ) ) {
						num = index;
						break;
					}
				}
			} else {
				for( int index = valRow; index >= 1; --index ) {
					if( refGrid.IsVisibleCell( index, valCol ) ) {
						num = index;
						break;
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Moving up: if no row above the target is visible in that column, the grid scrolls to row
		/// 1. Moving down: if no row below it is visible, the top row moves down by the number of
		/// rows left under the target. Example: TopRowIndex 10, RowCount 50, target 48: the new top
		/// row is 10 + 2 = 12. If the row does not change, nothing happens.
		/// </summary>
		private static void SetRelativeTopRow( GridControl refGrid, int valOldRow, int valNewRow, int valNewCol ) {
			int topRow = -1;
			int visibleRow;
			if( valOldRow > valNewRow ) {
				visibleRow = LibGridUnbound.RowIndexOfNextVisibleCell( refGrid, valNewRow - 1, valNewCol, false );
				if( visibleRow == -1 )
					topRow = 1;
			} else if( valOldRow < valNewRow ) {
				visibleRow = LibGridUnbound.RowIndexOfNextVisibleCell( refGrid, valNewRow + 1, valNewCol, true );
				if( visibleRow == -1 )
					topRow = refGrid.TopRowIndex + ( refGrid.RowCount - valNewRow );
			}
			if( topRow > 0 )
				refGrid.SetTopRow( topRow );
		}

		/// <summary>
		/// Shift+Tab returns true at once. Any other key returns true only for Tab, Return or one
		/// of the four arrow keys, whatever modifiers are held.
		/// </summary>
		public static bool IsNavigationKey( KeyEventArgs e ) {
			bool flag = true;
			if( e.KeyCode != Keys.Tab || !e.Shift )
				flag = e.KeyCode != Keys.Tab && e.KeyCode != Keys.Return && e.KeyCode != Keys.Right && e.KeyCode != Keys.Down && e.KeyCode != Keys.Up && e.KeyCode != Keys.Left ? false : flag;
			return flag;
		}

		/// <summary>
		/// Unlike NavigateToNextUnlockedCell, this uses IsCellOK, so it skips cells covered by a
		/// merged range, and it only computes the target without moving. Left and Up both scan
		/// backward, and Right and Down both scan forward, in row-major order. When a row has no
		/// usable cell, the scan goes on from the far edge of the next row. On failure it returns
		/// false, and the outputs hold wherever the scan stopped. Any other direction returns false
		/// with the current cell.
		/// </summary>
		public static bool MoveToNextCell( GridControl refGrid, out int outRowIndex, out int outColIndex, GridDirectionType valDirection ) {
			bool valOK = false;
			int rowIndex = refGrid.CurrentCell.RowIndex;
			int colIndex = refGrid.CurrentCell.ColIndex;
			outColIndex = colIndex;
			outRowIndex = rowIndex;
			if( valDirection == GridDirectionType.Left || valDirection == GridDirectionType.Up ) {
				outColIndex = outColIndex - 1;
				// The backward scan continues while the row is 0 or more, so the header row 0 is
				// checked too.
				while( outRowIndex >= 0 ) {
					while( outColIndex > 0 && !IsCellOK( refGrid, outRowIndex, outColIndex ) )
						outColIndex = outColIndex - 1;

					if( outColIndex > 0 && IsCellOK( refGrid, outRowIndex, outColIndex ) )
						valOK = true;
					else {
						outRowIndex = outRowIndex - 1;
						outColIndex = refGrid.ColCount;
					}

					if( valOK )
						break;
				}
			} else if( valDirection == GridDirectionType.Right || valDirection == GridDirectionType.Down ) {
				outColIndex = outColIndex + 1;
				while( outRowIndex <= refGrid.RowCount ) {
					// The inner step stops before ColCount, and the check that follows tests
					// ColCount itself.
					while( outColIndex < refGrid.ColCount && !IsCellOK( refGrid, outRowIndex, outColIndex ) )
						outColIndex = outColIndex + 1;

					if( outColIndex <= refGrid.ColCount && IsCellOK( refGrid, outRowIndex, outColIndex ) )
						valOK = true;
					else {
						outRowIndex = outRowIndex + 1;
						outColIndex = 1;
					}
					if( valOK )
						break;
				}
			}
			return valOK;
		}

		/// <summary>
		/// Inside a covered (merged) range, only its top-left anchor cell can pass. Example: a
		/// range over rows 2–3 and columns 4–5 lets (2,4) go on to the Enabled/ReadOnly test but
		/// rejects (3,5). Header cells skip the covered-range test.
		/// </summary>
		private static bool IsCellOK( GridControl refGrid, int valRowIndex, int valColIndex ) {
			GridRangeInfo gridRangeInfo;
			if( valRowIndex > 0 && valColIndex > 0 && refGrid.CoveredRanges.Find( valRowIndex, valColIndex, out gridRangeInfo ) && gridRangeInfo.Contains( GridRangeInfo.Cell( valRowIndex, valColIndex ) ) && ( gridRangeInfo.Left != valColIndex || gridRangeInfo.Top != valRowIndex ) )
				return false;

			GridStyleInfo gridStyleInfo = refGrid[valRowIndex, valColIndex];
			return gridStyleInfo.Enabled && !gridStyleInfo.ReadOnly;
		}

		/// <summary>
		/// ChoiceList is cleared so the drop-down list comes only from DataSource. With a null
		/// source the column is still a combo box, but its data source and members are left as they
		/// were.
		/// </summary>
		public static void SetFormatComboBox( GridControl refGrid, int valColIndex, object valDataSource, string valValueMember, string valDisplayMember ) {
			refGrid.Model.ColStyles[valColIndex].CellType = "ComboBox";
			refGrid.Model.ColStyles[valColIndex].ChoiceList = ( StringCollection )null;
			refGrid.Model.ColStyles[valColIndex].DropDownStyle = GridDropDownStyle.Resizable;
			if( valDataSource == null )
				return;
			refGrid.Model.ColStyles[valColIndex].DataSource = valDataSource;
			refGrid.Model.ColStyles[valColIndex].DisplayMember = valDisplayMember;
			refGrid.Model.ColStyles[valColIndex].ValueMember = valValueMember;
		}

		/// <summary>
		/// Unlike SetFormatDate, an empty format is not replaced by a default. Every listed cell's
		/// value is reset to LibDate.EmptyDate(), so existing dates in those cells are lost. A null
		/// row array throws when the foreach starts.
		/// </summary>
		public static void SetFormatDateToCells( GridControl refGrid, int valColIndex, int[] valRowsIndex, string valOutPutFormat ) {
			string str = LibString.Replace( valOutPutFormat, "dd", "d" );
			string outPutFormat = LibString.Replace( str, "MM", "M" );
			foreach( int num in valRowsIndex ) {
				refGrid[num, valColIndex].CellType = "MonthCalendar";
				refGrid[num, valColIndex].CellValue = LibDate.EmptyDate();
				refGrid[num, valColIndex].CellValueType = Type.GetType( "System.DateTime" );
				refGrid[num, valColIndex].Format = outPutFormat;
			}
		}

		/// <summary>
		/// Linear scan of the base styles, comparing names with LibString.S1IsEqualToS2.
		/// </summary>
		private static bool BaseStyleMapExists( GridControl refGrid, string valBaseStyleMapName ) {
			bool flag = false;
			foreach( object current in refGrid.BaseStylesMap ) {
				GridBaseStyle gridBaseStyle = current as GridBaseStyle;
				if( LibString.S1IsEqualToS2( gridBaseStyle.Name, valBaseStyleMapName ) ) {
					flag = true;
					break;
				}
			}
			return flag;
		}

		/// <summary>
		/// The existence check keeps repeated calls from adding a second base style with the same
		/// name.
		/// </summary>
		public static void AddBaseStyleMap( GridControl refGrid, string valBaseStyleMapName ) {
			if( !LibGridUnbound.BaseStyleMapExists( refGrid, valBaseStyleMapName ) ) {
				GridBaseStyle gridBaseStyle = new GridBaseStyle( valBaseStyleMapName, false );
				refGrid.BaseStylesMap.Add( gridBaseStyle );
			}
		}

		/// <summary>
		/// The decimal separator is set to the opposite of the group separator ("," gives ".",
		/// anything else gives ","), so the two never match. Lengths above 9 or below 1 become 9,
		/// and that same value sets both the digit count and MaxLength. With negatives not allowed
		/// the minimum is forced to 0, even if a minimum was requested. The out-of-range message is
		/// used whenever any bound is set; the no-negatives message is used only when no bound is
		/// set.
		/// </summary>
		private static void SetGridStyleInfoForInteger( GridStyleInfo refGridStyleInfo, bool valAllowNegative, string valNullString, string valNegativeSign, Color valNegativeColor, string valGroupSeparator, bool valHasToInitMinValue, int valValidMinValue, bool valHasToInitMaxValue, int valValidMaxValue, int valMaxLength ) {
			string valDecimalSeparator = ",";
			if( valGroupSeparator == "," )
				valDecimalSeparator = ".";

			if( valMaxLength > 9 || valMaxLength <= 0 )
				valMaxLength = 9;

			refGridStyleInfo.CellType = "Currency";
			refGridStyleInfo.HorizontalAlignment = GridHorizontalAlignment.Right;
			ModifyCurrencyEditInfo( refGridStyleInfo.CurrencyEdit, valNullString, "", valNegativeSign, valNegativeColor, 0, valDecimalSeparator, valGroupSeparator, valMaxLength, 13 );
			refGridStyleInfo.MaxLength = valMaxLength;
			if( valHasToInitMaxValue )
				refGridStyleInfo.ValidateValue.Maximum = ( double )valValidMaxValue;
			if( !valAllowNegative )
				refGridStyleInfo.ValidateValue.Minimum = 0.0;
			else if( valHasToInitMinValue )
				refGridStyleInfo.ValidateValue.Minimum = ( double )valValidMinValue;
			if( valHasToInitMinValue || valHasToInitMaxValue )
				refGridStyleInfo.ValidateValue.ErrorMessage = "El valor introducido está fuera de límites.";
			else if( !valAllowNegative )
				refGridStyleInfo.ValidateValue.ErrorMessage = "No están permitidos los valores negativos.";
		}

		/// <summary>
		/// Wraps the cell's stored data in a GridStyleInfo, or gives a new empty one when the cell
		/// has none. Changes reach the grid only through SetCellStyleInfo.
		/// </summary>
		public static GridStyleInfo GetCellStyleInfo( GridData refGridData, int valRowIndex, int valColIndex ) {
			if( refGridData[valRowIndex, valColIndex] != null )
				return new GridStyleInfo( refGridData[valRowIndex, valColIndex] );
			else
				return new GridStyleInfo();
		}

		/// <summary>
		/// Writes the style's Store into the cell, so any property it does not carry is no longer
		/// stored for that cell.
		/// </summary>
		public static void SetCellStyleInfo( GridData refGridData, GridStyleInfo refGridStyleInfo, int valRowIndex, int valColIndex ) {
			refGridData[valRowIndex, valColIndex] = refGridStyleInfo.Store;
		}

		/// <summary>
		/// Follows a read, modify, write-back order through GetCellStyleInfo and SetCellStyleInfo,
		/// so the cell's other stored properties are kept.
		/// </summary>
		private static void SetCellFormatInteger( GridControl refGrid, int valRowIndex, int valColIndex, bool valAllowNegative, string valNullString, string valNegativeSign, Color valNegativeColor, string valGroupSeparator, bool valHasToInitMinValue, int valValidMinValue, bool valHasToInitMaxValue, int valValidMaxValue, int valMaxLength ) {
			GridData data = refGrid.Data;
			GridStyleInfo cellStyleInfo = LibGridUnbound.GetCellStyleInfo( data, valRowIndex, valColIndex );
			LibGridUnbound.SetGridStyleInfoForInteger( cellStyleInfo, valAllowNegative, valNullString, valNegativeSign, valNegativeColor, valGroupSeparator, valHasToInitMinValue, valValidMinValue, valHasToInitMaxValue, valValidMaxValue, valMaxLength );
			LibGridUnbound.SetCellStyleInfo( data, cellStyleInfo, valRowIndex, valColIndex );
		}

		/// <summary>
		/// Defaults: empty cells show "0", negatives use "-" and red, the group separator is the
		/// current one, and no bounds are set.
		/// </summary>
		public static void SetCellFormatInteger( GridControl refGrid, int valRowIndex, int valColIndex, bool valAllowNegative, int valMaxLength ) {
			SetCellFormatInteger( refGrid, valRowIndex, valColIndex, valAllowNegative, "0", "-", Color.Red, LibConvert.CurrentGroupSeparator(), false, 0, false, 0, valMaxLength );
		}

		/// <summary>
		/// Row 0 is the header row. The header's other stored properties are kept and only its text
		/// changes.
		/// </summary>
		public static void SetColumnHeader( GridControl refGrid, int valColIndex, string valHeaderText ) {
			GridData data = refGrid.Data;
			GridStyleInfo refGridStyleInfo = data[0, valColIndex] != null ? new GridStyleInfo( data[0, valColIndex] ) : new GridStyleInfo();
			refGridStyleInfo.Text = valHeaderText;
			data[0, valColIndex] = refGridStyleInfo.Store;
		}

		/// <summary>
		/// Hides or shows a range that starts and ends at valColIndex, so exactly one column is
		/// affected.
		/// </summary>
		public static void HideColumn( GridControl refGrid, int valColIndex, bool valHide ) {
			refGrid.SetColHidden( valColIndex, valColIndex, valHide );
		}

		/// <summary>
		/// The grid's ReadOnly flag is cleared around the column style change and set back only if
		/// it was on, so the grid ends in the same read-only state it started in. A locked column
		/// is disabled and gets LibColor.GridCellEditingNeverBackColor; an unlocked one turns
		/// white.
		/// </summary>
		public static void SetColumnLock( GridControl refGrid, int valColIndex, bool valIsLocked ) {
			bool flag = refGrid.ReadOnly;
			if( flag )
				refGrid.ReadOnly = false;
			refGrid.Model.ColStyles[valColIndex].Enabled = !valIsLocked;
			if( valIsLocked )
				refGrid.Model.ColStyles[valColIndex].BackColor = LibColor.GridCellEditingNeverBackColor();
			else
				refGrid.Model.ColStyles[valColIndex].BackColor = Color.White;
			if( !flag )
				return;
			refGrid.ReadOnly = true;
		}
	}
}
