/*
 * Base for navigators over detail rows that belong to a master record. Most record-specific
 * overrides only report through LibMsg.CodeMissingFor that no code was supplied and return null,
 * false or nothing, so a subclass that relies on them overrides them. Selection and insertion are
 * always allowed. The working rows live in the first table of mDataSet: they are copied into an
 * input form's grid table, the edited grid is written back by position, and UpdateDetail saves
 * them through mDataAdapter.
 */
using System;
using TelneVan.Base;
using TelneVan.DefGen;
using TelneVan.DbAdo;
using System.Data;

namespace TelneVan.Navigator {
   public class LibBaseDetailNavigator : LibBaseNavigator {
      private string mMasterMessageName;
      public LibBaseDetailNavigator(string initMasterMessageName) {
         mMasterMessageName = initMasterMessageName;
      }

      /// <summary>
      /// With no master name, MsgCantStoreMasterWithoutDetail leaves an empty slot, giving two
      /// spaces after "grabar".
      /// </summary>
      public LibBaseDetailNavigator() {
         mMasterMessageName = "";
      }

      public override string ClassName() {
         LibMsg.CodeMissingFor("ClassName");
         return null;
      }

      public override void ClrRecord() {
         LibMsg.CodeMissingFor("ClrRecord");
      }

      public override string GetTableName() {
         LibMsg.CodeMissingFor("GetTableName");
         return null;
      }

      public override string MessageName() {
         LibMsg.CodeMissingFor("MessageName");
         return null;
      }

      protected string MasterMessageName() {
         return mMasterMessageName;
      }

      public override string PrimaryKeyFields() {
         LibMsg.CodeMissingFor("PrimaryKeyFields");
         return null;
      }

      public override bool RecordWasModifiedByCurrentUser() {
         LibMsg.CodeMissingFor("RecordWasModifiedByCurrentUser");
         return false;
      }

      public override void SetDataSetWithValues(eAccionSR valAction) {
         LibMsg.CodeMissingFor("SetDataSetWithValues");
      }

      public override void SetValuesWithDataSet() {
         LibMsg.CodeMissingFor("SetValuesWithDataSet");
      }

      public override string SQLCreateTable() {
         LibMsg.CodeMissingFor("SQLCreateTable");
         return null;
      }

      public override bool CanBeChoosen(eAccionSR valAction, bool valShowMessage) {
         return true;
      }

      public override bool CanBeInserted() {
         return true;
      }

      /// <summary>
      /// Returns false without touching the adapter when mDataSet is null. On success AcceptChanges
      /// clears the row states so the same changes are not sent again. On failure the error is
      /// shown and RejectChanges rolls the rows back to their last accepted values.
      /// </summary>
      public override bool UpdateDetail() {
         bool mResult = false;
         try {
            if (mDataSet != null) {
               mDataAdapter.Update(mDataSet);
               mDataSet.AcceptChanges();
               mResult = true;
            }
         } catch (Exception E) {
            LibError.Show(E);
            mDataSet.RejectChanges();
         }
         return mResult;
      }

      /// <summary>
      /// The parameter is passed by ref so that the caller's variable receives the newly built
      /// table when it was null. Otherwise the existing grid table is emptied and refilled with
      /// every row of the first dataset table.
      /// </summary>
      public virtual void SetGridDataTableWithNavigator(ref DataTable refDtOfInputForm) {
         if (refDtOfInputForm == null) {
            refDtOfInputForm = LibDataTable.BuildStandAloneDtFromSourceDt(GetTableName() + "ForInput", mDataSet.Tables[0]);
         } else {
            refDtOfInputForm.Clear();
            LibDataTable.CopyRowsFromDt1ToDt2(mDataSet.Tables[0], refDtOfInputForm, 0, mDataSet.Tables[0].Rows.Count);
         }
      }

      /// <summary>
      /// Grid rows and dataset rows are matched by position. Surplus rows are deleted from the end
      /// backwards, since deleting a newly added row removes it and shifts later indexes. For
      /// example, 5 dataset rows and 3 grid rows delete indexes 4 and 3, then rows 0 to 2 are
      /// updated or created.
      /// </summary>
      protected virtual void SetNavigatorWithGridDataTable(DataTable refGridDataTable) {
         if (mDataSet.Tables[0].Rows.Count > refGridDataTable.Rows.Count) {
            for (int i = mDataSet.Tables[0].Rows.Count - 1; i >= refGridDataTable.Rows.Count; i--) { // Marcar las filas sobrantes como borradas
               mDataSet.Tables[0].Rows[i].Delete();
            }
         }

         for (int i = 0; i < refGridDataTable.Rows.Count; i++) {
            LibDataTable.ModifiesRowValuesIfExistsOrCreateIt(mDataSet.Tables[0], refGridDataTable.Rows[i], i);
         }
      }


      /// <summary>
      /// With master "Factura" and detail "Renglón" this reads "No se puede grabar Factura sin
      /// Renglón.".
      /// </summary>
      protected string MsgCantStoreMasterWithoutDetail() {
         return "No se puede grabar " + MasterMessageName() + " sin " + MessageName() + ".";
      }

      protected string MsgAbsentConnectionField(string valConnectionField) {
         return "Hay algún " + MessageName() + " sin " + valConnectionField + ".";
      }
   }
}
