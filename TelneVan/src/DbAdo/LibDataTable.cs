/*
 * Static helpers for ADO.NET tables and rows: checking columns, locating rows, joining key column
 * names and copying values between tables whose columns are matched by name rather than by
 * position. BuildStandAloneDtFromSourceDt rebuilds the columns and then hands each row to
 * CopyRowsFromDt1ToDt2, which calls AddNewRowToDataTableAndFillItWithSourceValues per row. That
 * method, ModifiesRowValuesIfExistsOrCreateIt and CopyValuesFromRow1ToRow2 all check columns with
 * ColumnInTable, so a column missing on one side is skipped rather than raising an error.
 */
using System.Data;
using TelneVan.Base;

namespace TelneVan.DbAdo {
	public class LibDataTable {	
		public LibDataTable() {						
		}

		/// <summary>
		/// Joins the table's primary key column names, e.g. keys Id and Code with "," give
		/// "Id,Code"; a table with no primary key gives "".
		/// </summary>
		public static string PrimaryKeysFieldsNames(DataTable valTable,string valDelimiter) {
			DataColumn[] pk = valTable.PrimaryKey;
			string fieldsNames;			
			int count;
			int i;
			fieldsNames = "";			
			count = pk.Length;
			for (i=0;i<count;i++) {
				fieldsNames += pk[i].ColumnName;
				// The delimiter is added only between names, so the result never ends with it.
				if (i+1<count) {
					fieldsNames += valDelimiter;
				}
			}
			return fieldsNames;
		}
		public static bool ColumnInTable(DataTable valDataTable, string valColumnName) {
			bool result = false;
			// A null table or a zero-length name gives false without reading the columns.
			if ((valDataTable!=null) && (LibString.Len(valColumnName) > 0)) {
				DataColumnCollection columns;
				columns = valDataTable.Columns;
				if ( columns.Contains(valColumnName) ) {
					result = true;					
				}
			}
			return result;
		}

		/// <summary>
		/// False for a null row; otherwise the check runs against the table the row belongs to.
		/// </summary>
		public static bool ColumnInTable(DataRow valDataRow, string valColumnName) {
			return ((valDataRow!=null) && (ColumnInTable(valDataRow.Table, valColumnName)));
		}

		/// <summary>
		/// Scans the rows in order and returns the index of the first row equal to valDataRow by
		/// Equals, or -1 when none matches.
		/// </summary>
		public static int RowIndex(DataTable valDataTable, DataRow valDataRow) {
			int i;
			int result;
			result = -1;
			for (i=0;i<valDataTable.Rows.Count;i++) {
				if ( valDataTable.Rows[i].Equals(valDataRow) ) {
					result = i;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Only the name, data type and MaxLength of each column are copied. The new table gets its
		/// own columns and rows, filled from every source row.
		/// </summary>
		public static DataTable BuildStandAloneDtFromSourceDt(string valTableName, DataTable valSourceDt) {
			DataTable result;			
			result = new DataTable(valTableName);
			{
				DataColumn newColumn;
				int i=0;
				for ( i=0; i<valSourceDt.Columns.Count; i++) {
					newColumn = new DataColumn(valSourceDt.Columns[i].ColumnName, valSourceDt.Columns[i].DataType);					
					newColumn.MaxLength=valSourceDt.Columns[i].MaxLength;					
					result.Columns.Add(newColumn);
				}
			}
			CopyRowsFromDt1ToDt2(valSourceDt, result, 0, valSourceDt.Rows.Count);
			return result;
		}

		public static void CopyRowsFromDt1ToDt2(DataTable refDt1, DataTable refDt2, int valFromRowIndex, int valToRowIndex) {
			int i;			
			// Copies the rows from valFromRowIndex up to but not including valToRowIndex, e.g. 0
			// and 3 copy rows 0, 1 and 2. An end index of zero or less copies nothing.
			if (valToRowIndex > 0) {				
				for ( i=valFromRowIndex; i < valToRowIndex; i++ ){	
					AddNewRowToDataTableAndFillItWithSourceValues(refDt2, refDt1.Rows[i]);
				}				
			}
		}

		/// <summary>
		/// Values are matched by column name. Target columns absent from the source keep what
		/// NewRow gave them, and the row is appended at the end.
		/// </summary>
		public static void AddNewRowToDataTableAndFillItWithSourceValues(DataTable refDataTable, DataRow valSourceRow) {
			DataRow newRow;
			newRow = refDataTable.NewRow();
			{
				string columnName;
				int i=0;
				for (i=0; i<refDataTable.Columns.Count; i++) {
					columnName = newRow.Table.Columns[i].ColumnName;
					if ( ColumnInTable(valSourceRow.Table, columnName) ) {
						newRow[i]=valSourceRow[columnName];
					}
				}
			}
			refDataTable.Rows.Add(newRow);
		}


		/// <summary>
		/// Reuses the row at the same index in the target. It appends a new row instead when the
		/// index is past the end or that row is marked Deleted. Only values that differ are
		/// written.
		/// </summary>
		public static void ModifiesRowValuesIfExistsOrCreateIt(DataTable refDataTable, DataRow refSourceRow, int valSourceRowIndex ) {			
			DataRow row;
			bool rowIsNew=false;
			string columnName="";
			if (valSourceRowIndex >= refDataTable.Rows.Count) {
				row = refDataTable.NewRow();
				rowIsNew = true;
			} else {
				row = refDataTable.Rows[valSourceRowIndex];
				if (row.RowState == DataRowState.Deleted) {					
					row = refDataTable.NewRow();
					rowIsNew = true;
				}
			}
			for (int i=0; i < refSourceRow.Table.Columns.Count; i++ ) {
				columnName = refSourceRow.Table.Columns[i].ColumnName;
				// Source columns missing from the target are skipped, and equal values are not
				// reassigned.
				if ( (ColumnInTable(refDataTable, columnName)) && (!object.Equals(row[columnName], refSourceRow[i])) ) {
					row[columnName] = refSourceRow[i];
				}				
			}
			if ( rowIsNew ) {
				refDataTable.Rows.Add(row);
			}			
		}		
		
		/// <summary>
		/// GetChanges returns null when nothing was added, modified or deleted, so a non-null
		/// result means there are pending changes.
		/// </summary>
		public static bool DataSetHasChanges(DataSet refDataSet) {
			DataSet tempDataSet;
			bool result = false;
			
			tempDataSet = refDataSet.GetChanges();
			if (tempDataSet != null) {
				result = true;
			}
			
			return result;
		}
		
		public static string ColumnType(DataRow valDataRow, string valColumnName) {			
			if (valDataRow != null) { 
				return ColumnType(valDataRow.Table, valColumnName);
			}
			return "";
		}

		/// <summary>
		/// Returns the column's full type name, e.g. "System.String", or "" when the table is null
		/// or lacks the column.
		/// </summary>
		public static string ColumnType(DataTable valDataTable, string valColumnName) {
			if (ColumnInTable(valDataTable, valColumnName)) {
				return valDataTable.Columns[valColumnName].DataType.ToString();
			}
			return "";
		}

		public static bool DataTableHasRows(DataTable valDT) {
			bool result = false;
			if ((valDT != null) && (valDT.Rows.Count>0)) {
				result = true;
			}
			return result;						
		}
		/// <summary>
		/// Same joining as the DataTable overload, applied to a given array of key columns.
		/// </summary>
		public static string PrimaryKeysFieldsNames(DataColumn[] valPrimaryKeyColumnsArray, string valDelimiter) {
			string outString;
			int count, i;

			count = valPrimaryKeyColumnsArray.Length;
			outString="";
			for (i=0;i<count;i++) {
				outString+=valPrimaryKeyColumnsArray[i].ColumnName;
				if (i+1<count) {
					outString+=valDelimiter;
				}
			}
			return outString;
		}

		//Este método determina si existen Row con lafuncion Select();
		public static bool HasAnyRowWithFilter(DataTable valDt, string valFilterExpression) {
			DataRow[] rows;
			int rowCount;
			bool result=false;
			if (valDt != null) {
				// The filter uses DataTable expression syntax; a null table yields false without
				// calling Select.
				rows = valDt.Select(valFilterExpression);
				rowCount = RowCount(rows);
				if (rowCount > 0) {
					result = true;
				}
			}						
			return result;
		}

		public static int RowCount(DataRow[] valRows) {
			int result=0;
			if (valRows != null) {
				result = valRows.Length;
			}
			return result;
		}

		/// <summary>
		/// Copies values matched by column name. Nothing happens when either row is null, and only
		/// values that differ are assigned.
		/// </summary>
		public static void CopyValuesFromRow1ToRow2(DataRow refRow1, DataRow refRow2) {
			string columnName="";
			if ((refRow1 != null) && (refRow2 != null)) {				
				for (int i=0; i < refRow1.Table.Columns.Count; i++ ) {
					columnName = refRow1.Table.Columns[i].ColumnName;
					if ( (ColumnInTable(refRow2, columnName)) && (!object.Equals(refRow2[columnName], refRow1[i])) ) {
						refRow2[columnName] = refRow1[i];
					}				
				}
			}						
		}
		public static DataRow GetRow(DataTable valDt, int valIndex) {
			DataRow result=null;			
			// Returns null for a null or empty table and for any index outside 0 to Rows.Count -
			// 1.
			if ( DataTableHasRows(valDt) && (valIndex >= 0) && (valIndex < valDt.Rows.Count)) {
				result = valDt.Rows[valIndex];
			}			
			return result;
		}
	}
}
