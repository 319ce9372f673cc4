/*
 * Extends the Syncfusion data-bound grid to edit a DataTable source. Pressing F12 can insert an
 * empty row below the current one, with a flag blocking repeat inserts until a row is saved.
 * Currency and MonthCalendar cells get special key, activation and validation handling. Helpers
 * map grid columns to DataTable columns for filtered sums and row filters.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools;

namespace TelneVan.IGCtrls {
   public class IGGridDataBound : GridDataBoundGrid {
      /// <summary>
      /// Enables the F12 insert; it is off by default.
      /// </summary>
      private bool mAllowInsertRowAfterCurrent;
      /// <summary>
      /// Set when an F12 insert happens and cleared in OnRowSaved, so only one inserted row can be
      /// pending at a time.
      /// </summary>
      private bool mFlagInsertRowInvoked;
      public bool AllowInsertRowAfterCurrent {
         get { return mAllowInsertRowAfterCurrent; }
         set { mAllowInsertRowAfterCurrent = value; }
      }

      private bool FlagInsertRowInvoked {
         get {return mFlagInsertRowInvoked; }
         set {mFlagInsertRowInvoked = value; }
      }

      protected override void OnKeyUp(KeyEventArgs e) {
        if(AllowInsertRowAfterCurrent && e.KeyCode == Keys.F12) {
           InsertRowAfterOfCurrent();
           e.Handled = true;
        }
        base.OnKeyUp(e);
      }

      protected override void OnCurrentCellActivated(EventArgs e) {
         GridCurrentCell curCell = this.CurrentCell;
         // Currency cells enter edit mode immediately on activation, with no text selected in the
         // currency box.
         if(this[curCell.RowIndex, curCell.ColIndex].CellType == "Currency") {
            this.CurrentCell.BeginEdit();
            CurrencyTextBox cc = (CurrencyTextBox)curCell.Renderer.Control;
            cc.SelectionLength = 0;
         }
         base.OnCurrentCellActivated(e);
      }

      public override void OnCurrentCellKeyPress(KeyPressEventArgs e) {
         // For '-', the caret moves to position 1 and base handling is skipped, so the minus
         // character is not typed in as text.
         if(this[this.CurrentCell.RowIndex, this.CurrentCell.ColIndex].CellType == "Currency" && e.KeyChar == '-') {
            CurrencyTextBox ctb = (CurrencyTextBox)CurrentCell.Renderer.Control;
            ctb.SelectionStart = 1;
            return;
         } else if(this[this.CurrentCell.RowIndex, this.CurrentCell.ColIndex].CellType == "MonthCalendar" && !LibUtGrid.KeyIsValidForDate(e.KeyChar)) {
            e.Handled = true;
         }
         base.OnCurrentCellKeyPress(e);
      }

      protected override void OnCurrentCellValidating(CancelEventArgs e){
         if(this[this.CurrentCell.RowIndex, this.CurrentCell.ColIndex].CellType == "MonthCalendar") {
            string valMonth = this.CurrentCell.Renderer.ControlText;
            // IsDate may rewrite the text into a normalised form through the ref argument. An
            // invalid date cancels validation and skips the base call, which keeps the user in the
            // cell.
            if(!LibUtGrid.IsDate(ref valMonth)) {
               e.Cancel = true;
               MessageBox.Show(this.CurrentCell.Renderer.ControlText + " no es una fecha válida");
               return;
            } else {
               if(valMonth != this.CurrentCell.Renderer.ControlText) {
                  this.CurrentCell.Renderer.ControlText = valMonth;
               }
            }
         }
         base.OnCurrentCellValidating(e);
      }

      protected override void OnRowSaved(GridRowEventArgs e) {
         FlagInsertRowInvoked = false;
         base.OnRowSaved(e);
      }

      /// <summary>
      /// Binder converts the grid column index into a field index, whose MappingName is the
      /// DataTable column name.
      /// </summary>
      public string ColIndexToName(int valColIndex) {
         string resColName;
         int colFieldIndex = Binder.ColIndexToField(valColIndex);
         resColName = Binder.InternalColumns[colFieldIndex].MappingName;
         return resColName;
      }

      /// <summary>
      /// Uses DataTable.Compute with a Sum aggregate over the mapped column. The filter restricts
      /// rows, and an empty filter includes all rows. The result is boxed 0 when no column name is
      /// found, and DBNull when no rows match.
      /// </summary>
      public object SumColumn(int valColIndex, string valFilterExpression) {
         object resResult;
         DataTable DB = (DataTable)DataSource;
         resResult = 0;
         string valColName = ColIndexToName(valColIndex);
         if (valColName.Length > 0){
            resResult = DB.Compute("Sum([" + valColName + "])", valFilterExpression);
         }
         return resResult;
      }

      public object SumColumn(int valColIndex) {
         return SumColumn(valColIndex, "");
      }

      public string SumColumnAsStr(int valColIndex, string valFilterExpression, int valDecimalDigits) {
         object valColumnValue = SumColumn(valColIndex, valFilterExpression);
         return LibUtGrid.NumToStr(valColumnValue, valDecimalDigits);
      }

      public string SumColumnAsStr(int valColIndex, int valDecimalDigits) {
         return SumColumnAsStr(valColIndex, "", valDecimalDigits);
      }

      /// <summary>
      /// Inserts only when no insert is pending, adding is enabled and the grid has more than one
      /// row. The new row goes at the current row index plus one, and the cursor moves to column 1
      /// of it: from row 3, the insert is at 4.
      /// </summary>
      private void InsertRowAfterOfCurrent() {
         if(!FlagInsertRowInvoked && EnableAddNew && Model.RowCount > 1) {
            FlagInsertRowInvoked = true;
            int valInsertAt = this.CurrentCell.RowIndex + 1;
            this.Update();
            BeginUpdate();
            LibUtGrid.InsertEmptyRowInDataTable((DataTable)DataSource, valInsertAt);
            EndUpdate();
            this.CurrentCell.MoveTo(valInsertAt, 1);
         }
      }

      protected override void OnCurrentCellStartEditing(CancelEventArgs e) {
         if(!EnableEdit) {
            e.Cancel = true;
         }
         base.OnCurrentCellStartEditing(e);
      }

      /// <summary>
      /// The year check holds for any successfully parsed date, so a parsable MonthCalendar text
      /// ends the edit. A parse exception cancels it. Afterwards, any remaining modification in the
      /// current cell keeps validation cancelled.
      /// </summary>
      protected override void OnValidating(CancelEventArgs e) {
         if (!e.Cancel) {
            try{
               if (CurrentCell.Renderer.CurrentStyle.CellType=="MonthCalendar" 
                        && DateTime.Parse(CurrentCell.Renderer.ControlText).Year != -1) {
                  CurrentCell.EndEdit();
               } 
            } catch{
               CurrentCell.CancelEdit();
            }
            e.Cancel |= CurrentCell.IsModified;
         }
         base.OnValidating(e);
      }

      /// <summary>
      /// An empty expression clears the row filter on the table's DefaultView.
      /// </summary>
      public void SetFilter(string valFilterExpression){
         DataTable DT = (DataTable)DataSource;
         if (valFilterExpression.Length>0){
            DT.DefaultView.RowFilter = valFilterExpression;
         } else {
            DT.DefaultView.RowFilter = "";
         }
      }

   }
}
