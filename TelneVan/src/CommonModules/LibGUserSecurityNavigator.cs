/*
 * Reads and writes per-user permission rows, each keyed by user name, project module and project
 * action and holding a yes/no access flag. The typed properties and the current data row
 * (mDataRow) are kept in step by two methods: SetValuesWithDataSet copies columns into properties,
 * and SetDataSetWithValues copies properties back. SearchByUserName or another fill of mDataSet
 * must run first, because the collection-level helpers read mDataSet.Tables[0] directly. Those
 * helpers move access flags between the loaded rows and a LibCollGUserSecurityLevels collection in
 * either direction.
 */
using TelneVan.Base;
using TelneVan.DbAdo;
using System.Data;
using TelneVan.Navigator;
using TelneVan.DefGen;

namespace TelneVan.CommonModules
{
    public class LibGUserSecurityNavigator : LibBaseNavigator
    {
        private string mUserName;
        private string mProjectModule;
        private string mProjectAction;
        private bool mHasAccess;

        public LibGUserSecurityNavigator()
        {
        }

        public override string MessageName()
        {
            return "Seguridad x Usuario";
        }

        public override string ClassName()
        {
            return "LibGUserSecurityNavigator";
        }

        public override string GetTableName()
        {
            // The table name is the shared prefix from GetTablePrefix followed by GUserSecurity,
            // so every SQL built here follows whatever prefix the base navigator supplies.
            return GetTablePrefix() + "GUserSecurity";
        }

        /// <summary>
        /// Resets every field to its empty state. Callers run it before loading a row so that a
        /// column missing from the table leaves a blank value rather than data from an earlier
        /// record.
        /// </summary>
        public override void ClrRecord()
        {
            UserName = "";
            ProjectModule = "";
            ProjectAction = "";
            HasAccess = false;
        }

        public string UserName
        {
            get
            {
                return mUserName;
            }
            set
            {
                // The value goes through LibString.Mid with a span of 10, which matches the
                // VarChar(10) width that SQLCreateTable declares for this column. ProjectModule
                // uses 30 and ProjectAction uses 50 in the same way.
                mUserName = LibString.Mid(value, 0, 10);
            }
        }

        public string ProjectModule
        {
            get
            {
                return mProjectModule;
            }
            set
            {
                mProjectModule = LibString.Mid(value, 0, 30);
            }
        }

        public string ProjectAction
        {
            get
            {
                return mProjectAction;
            }
            set
            {
                mProjectAction = LibString.Mid(value, 0, 50);
            }
        }

        public bool HasAccess
        {
            get
            {
                return mHasAccess;
            }
            set
            {
                mHasAccess = value;
            }
        }

        public string GetFN_UserName()
        {
            return "UserName";
        }

        public string GetFN_ProjectModule()
        {
            return "ProjectModule";
        }

        public string GetFN_ProjectAction()
        {
            return "ProjectAction";
        }

        public string GetFN_HasAccess()
        {
            return "HasAccess";
        }

        /// <summary>
        /// Lists the three key columns in the order UserName, ProjectModule, ProjectAction.
        /// RowToSetValuesFromSecurityLevels passes its Find values in this same order.
        /// </summary>
        public override string PrimaryKeyFields()
        {
            return GetFN_UserName() + ", " + GetFN_ProjectModule() + ", " + GetFN_ProjectAction();
        }

        public override bool ExecuteProcessBeforeInsert()
        {
            return true;
        }

        public override bool CanBeChoosen(eAccionSR valAction, bool valShowMessage)
        {
            return true;
        }

        public override bool CanBeInserted()
        {
            bool result = false;
            // All three key parts must be non-empty. For example, a record with a user and a
            // module but an empty action cannot be inserted, whatever HasAccess holds.
            if (mUserName != "" && mProjectModule != "" && mProjectAction != "")
            {
                result = true;
            }

            return result;
        }

        public override void SetDataSetWithValues(eAccionSR valAction)
        {
            // UserName is written only on Insertar, so a modification never changes which user an
            // existing row belongs to. Each column is written only if ColumnInTable finds it in
            // the loaded table.
            if (valAction == eAccionSR.Insertar && ColumnInTable(GetFN_UserName()))
            {
                mDataRow[GetFN_UserName()] = UserName;
            }
            if (ColumnInTable(GetFN_ProjectModule()))
            {
                mDataRow[GetFN_ProjectModule()] = ProjectModule;
            }
            if (ColumnInTable(GetFN_ProjectAction()))
            {
                mDataRow[GetFN_ProjectAction()] = ProjectAction;
            }
            if (ColumnInTable(GetFN_HasAccess()))
            {
                // The boolean is stored through LibConvert.BoolToSN as one character, matching the
                // CharTypeForDb(1) column. SetValuesWithDataSet reverses this with SNToBool.
                mDataRow[GetFN_HasAccess()] = LibConvert.BoolToSN(HasAccess);
            }
        }

        public override void SetValuesWithDataSet()
        {
            // When no current row exists, nothing happens and the properties keep their previous
            // values.
            if (mDataRow != null)
            {
                ClrRecord();
                if (ColumnInTable(GetFN_UserName()) && mDataRow[GetFN_UserName()] != null)
                {
                    UserName = mDataRow[GetFN_UserName()].ToString();
                }
                if (ColumnInTable(GetFN_ProjectModule()) && mDataRow[GetFN_ProjectModule()] != null)
                {
                    ProjectModule = mDataRow[GetFN_ProjectModule()].ToString();
                }
                if (ColumnInTable(GetFN_ProjectAction()) && mDataRow[GetFN_ProjectAction()] != null)
                {
                    ProjectAction = mDataRow[GetFN_ProjectAction()].ToString();
                }
                if (ColumnInTable(GetFN_HasAccess()) && mDataRow[GetFN_HasAccess()] != null)
                {
                    HasAccess = LibConvert.SNToBool(mDataRow[GetFN_HasAccess()].ToString());
                }
            }
        }

        public override string SQLCreateTable()
        {
            string vStrFieldsDefinition;
            // Builds the CREATE TABLE text by concatenation. Each of the four data columns gets a
            // NOT NULL constraint named nn plus the table name plus a suffix, and the timestamp
            // column comes last and closes the parenthesis.
            vStrFieldsDefinition = LibDb.Sql.CreateTable(GetTableName()) + " ( ";
            // User's Name
            vStrFieldsDefinition = vStrFieldsDefinition + GetFN_UserName() + LibDb.Sql.VarCharTypeForDb(10) + " CONSTRAINT nn" + GetTableName() + "NombreDelU NOT NULL, ";
            // ProjectModule
            vStrFieldsDefinition = vStrFieldsDefinition + GetFN_ProjectModule() + LibDb.Sql.VarCharTypeForDb(30) + " CONSTRAINT nn" + GetTableName() + "ProjectModule NOT NULL, ";
            // ProjectAction
            vStrFieldsDefinition = vStrFieldsDefinition + GetFN_ProjectAction() + LibDb.Sql.VarCharTypeForDb(50) + " CONSTRAINT nn" + GetTableName() + "AccionDePr NOT NULL, ";
            // HasAccess
            vStrFieldsDefinition = vStrFieldsDefinition + GetFN_HasAccess() + LibDb.Sql.CharTypeForDb(1) + " CONSTRAINT nn" + GetTableName() + "TieneAcces NOT NULL, ";
            // TimeStamp
            vStrFieldsDefinition = vStrFieldsDefinition + GetFN_TimeStamp() + LibDb.Sql.TimeStampTypeForDb() + ")";
            return vStrFieldsDefinition;
        }

        public override void ModifyOtherPropertiesOfFields()
        {
        }

        public override void AddForeignKeys()
        {
            LibGUserNavigator vUser = new LibGUserNavigator();
            // Links this table's UserName column to the user table's user-name column, so a
            // permission row refers to an existing user.
            LibDb.Db.AddForeignKey(vUser.GetTableName(), GetTableName(), new string[] { vUser.GetFN_UserName() }, new string[] { GetFN_UserName() }, true);
        }

        public override bool RecordWasModifiedByCurrentUser()
        {
            bool wasModified = false;

            // Fields are compared in a fixed order, and the chain stops at the first one that is
            // null or differs. The result is true if any of the four fields differs from the
            // stored row.
            if (FieldIsNullOrDifferentTo(GetFN_UserName(), this.UserName))
            {
                wasModified = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_ProjectModule(), this.ProjectModule))
            {
                wasModified = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_ProjectAction(), this.ProjectAction))
            {
                wasModified = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_HasAccess(), this.HasAccess))
            {
                wasModified = true;
            }
            return wasModified;
        }


        private string SQLSearchByUserName(string valUserName)
        {
            string vStrSql = "";
            vStrSql = LibDb.Sql.SqlValueWithAnd(vStrSql, GetFN_UserName(), valUserName);
            return vStrSql;
        }

        /// <summary>
        /// Reloads mDataSet with every permission row of one user, using DetailFieldsListForInput
        /// as the column list. It returns true when at least one row came back.
        /// </summary>
        public bool SearchByUserName(eAccionSR valAction, string valUserName)
        {
            bool result = false;
            InitAndFillDataSet(valAction, SQLSearchByUserName(valUserName), DetailFieldsListForInput());
            if (mDataSet.Tables[0].Rows.Count != 0)
            {
                result = true;
            }
            return result;
        }

        private string SqlSearch()
        {
            string vStrSql = "";
            vStrSql = LibDb.Sql.SqlValueWithAnd(vStrSql, GetFN_UserName(), UserName, false);
            vStrSql = LibDb.Sql.SqlValueWithAnd(vStrSql, GetFN_ProjectModule(), ProjectModule, false);
            vStrSql = LibDb.Sql.SqlValueWithAnd(vStrSql, GetFN_ProjectAction(), ProjectAction, false);
            vStrSql = LibDb.Sql.SqlValueWithAnd(vStrSql, GetFN_HasAccess(), LibConvert.BoolToSN(HasAccess), false);
            return vStrSql;
        }

        public string DetailFieldsListForInput()
        {
            string result;
            result = GetFN_UserName() + ", " + GetFN_ProjectModule() + ", " + GetFN_ProjectAction() + ", " + GetFN_HasAccess();
            return result;
        }

        public override string GL_FieldsForList()
        {
            return GetTableName() + "." + GetFN_UserName();
        }

        public override void GL_CreateControls(TelneVan.Navigator.LibFrmSearch refForm)
        {
        }


        public override void GL_GridFieldsFormat(ref TelneVan.Base.LibCollFieldFormatForGrid refFieldFormat)
        {
        }

        public override void GL_DoActionOnSelectedRecord(TelneVan.Navigator.LibFrmSearch refForm, eAccionSR valAction, string valSqlSearchForInput, int valCurrentRowPosition)
        {
        }

        /// <summary>
        /// Scans the rows loaded in mDataSet and stops at the first one whose access flag converts
        /// to true. An empty table gives false.
        /// </summary>
        public bool HasAccessAtLeastToOneSecurityLevel()
        {
            bool result = false;
            foreach (DataRow vRow in mDataSet.Tables[0].Rows)
            {
                if (LibConvert.SNToBool(vRow[GetFN_HasAccess()].ToString()))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Clears the record, sets the four fields and inserts one row. The error text from
        /// InsertRecord is not read and any exception is caught, so the caller gets no result.
        /// After a failure the navigator's fields still hold the given values.
        /// </summary>
        public void AddSecurityInfo(string valUserName, string valProjectModule, string valProjectAction, bool valHasAccess)
        {
            try
            {
                ClrRecord();
                UserName = valUserName;
                ProjectModule = valProjectModule;
                ProjectAction = valProjectAction;
                HasAccess = valHasAccess;
                string vErrorMsg;
                InsertRecord(out vErrorMsg);
            }
            catch
            {
            }
        }

        /// <summary>
        /// For each loaded row, this copies the row into the properties, overwriting the current
        /// record, and looks up the item with the same module and action in the collection. A found
        /// item takes the row's HasAccess. A missing item is added only when
        /// valAddToCollectionIfNotFound is true. Nothing happens if the table has no rows or the
        /// collection is null.
        /// </summary>
        public void SetHasAccessPropertyInCollection(LibCollGUserSecurityLevels vSecurityLevels, bool valAddToCollectionIfNotFound)
        {
            LibItemGUserSecurityLevels vItem;
            if (LibDataTable.DataTableHasRows(mDataSet.Tables[0]) && vSecurityLevels != null)
            {
                for (int i = 0; i < mDataSet.Tables[0].Rows.Count; i++)
                {
                    SetValuesWithDataRow(mDataSet.Tables[0].Rows[i]);
                    vItem = vSecurityLevels[ProjectModule, ProjectAction];
                    if (vItem == null)
                    {
                        if (valAddToCollectionIfNotFound)
                        {
                            vSecurityLevels.Add(ProjectModule, ProjectAction, HasAccess);
                        }
                    }
                    else
                    {
                        vItem.HasAccess = HasAccess;
                    }
                }
            }
        }

        /// <summary>
        /// Works in the opposite direction from SetHasAccessPropertyInCollection. For each item, it
        /// finds the table row with key (user, module, action) or creates one. For example, with an
        /// item (Ventas, Consultar, true) and no such row, a new row gets all four columns and is
        /// appended. If the row exists, only the module, action and flag columns are rewritten.
        /// Changes stay in the in-memory DataSet.
        /// </summary>
        public void FillDataRowsWithSecurityLevels(LibCollGUserSecurityLevels vSecurityLevels, string valUserName)
        {
            bool vIsAddedRow;
            LibItemGUserSecurityLevels vItem;
            UserName = valUserName; //OJO: Esto sólo se usara en las inserciones

            for (int i = 0; i < vSecurityLevels.Count; i++)
            {
                vItem = vSecurityLevels[i];
                vIsAddedRow = false; //OJO: Inicializar siempre esta variable
                if (vItem != null)
                {
                    ProjectModule = vItem.ProjectModule;
                    ProjectAction = vItem.ProjectAction;
                    HasAccess = vItem.HasAccess;
                    mDataRow = RowToSetValuesFromSecurityLevels(ref vIsAddedRow, UserName, ProjectModule, ProjectAction);

                    if (vIsAddedRow)
                    {
                        SetDataSetWithValues(eAccionSR.Insertar);
                        mDataSet.Tables[0].Rows.Add(mDataRow);
                    }
                    else
                    {
                        SetDataSetWithValues(eAccionSR.Modificar);
                    }
                }
            }
        }

        private DataRow RowToSetValuesFromSecurityLevels(ref bool refIsAddedRow, string valUserName, string valProjectModule, string valProjectAction)
        {
            object[] vKeyvalues = { valUserName, valProjectModule, valProjectAction };
            DataRow vFoundRow;
            refIsAddedRow = false;
            // DataRowCollection.Find searches on the table's primary key, so that key must be set
            // and its columns must follow the order of the values here; otherwise Find throws. A
            // new row from NewRow is not yet part of the table, which is why the caller adds it.
            vFoundRow = mDataSet.Tables[0].Rows.Find(vKeyvalues);
            if (vFoundRow == null)
            {
                vFoundRow = mDataSet.Tables[0].NewRow();
                refIsAddedRow = true;
            }
            return vFoundRow;
        }

        public override bool InsertFromExternalDataRow(DataRow valRow,out string outErrorMsg)
        {
            // Clears first so that columns absent from valRow end up blank rather than keeping
            // values from the previous record. The row is then loaded and inserted.
            ClrRecord();
            SetValuesWithDataRow(valRow);
            return InsertRecord(out outErrorMsg);
        }

    }
}
