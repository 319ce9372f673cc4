/*
 * Keeps one row of per-report print settings and moves it between its properties, a DataRow and a
 * database table. ClrRecord sets defaults. SetValuesWithDataSet reads the current row into the
 * properties, and SetDataSetWithValues writes them back, turning booleans and orientation into
 * one-character codes on the way out and back into values on the way in. Every column name comes
 * from a GetFN_ method, so the row indexer, the CREATE TABLE text, the list query and the grid all
 * use the same string. ValidateAll checks the report name and the user margins and paper size, and
 * collects every message. The search-list members build the lookup form and open the edit form on
 * a freshly loaded copy of the chosen record.
 */
using System;
using System.Data;
using DataDynamics.ActiveReports.Document;
using TelneVan.Base;
using TelneVan.DefGen;
using TelneVan.Navigator;

namespace TelneVan.Reportes
{
    //-------------------------------------------------------------------------------------
    // Márgenes Especiales de Impresión Gráfica: un registro por informe (ReportName) con los
    // márgenes, la orientación y el tamaño del papel propios de ese informe. Los valores
    // Original* son los que trae el programa (LibGraphPrnMargins.SetSpecialMarginsAndStoreIfNeccesary
    // crea el registro la primera vez que se imprime el informe) y los User* los que ajusta el
    // usuario; "Reestablecer" vuelve a los Original*. Cada valor tiene su indicador Set* (si no
    // está marcado se usa el del informe). Medidas en pulgadas; lógicos como "S"/"N"; la
    // orientación como "0" (vertical) o "1" (horizontal).
    public class LibGraphPrnReportMarginNav : LibBaseNavigator
    {
        // Tamaño carta (8,5 x 11 pulgadas): se toma el lado menor para que valga en ambas orientaciones.
        private const decimal LetterPaperShorterSide = 8.5m;
        /// <summary>
        /// Inclusive bounds in inches for a user paper width or height, checked in
        /// IsValidPaperSize: 1 and 22 pass, while 0.99 and 22.01 fail. They apply only to the paper
        /// measures; margins have their own limit based on half the paper.
        /// </summary>
        private const decimal MinPaperSize = 1m;
        private const decimal MaxPaperSize = 22m;
        /// <summary>
        /// Primary key of the record (see PrimaryKeyFields). The ReportName setter caps it at 255
        /// characters, matching the VarChar(255) column built in SQLCreateTable and the
        /// 255-character search field.
        /// </summary>
        private string mReportName;
        /// <summary>
        /// Original group: each measurement has its own Set flag beside it. ClrRecord starts every
        /// flag false, every size at letter portrait 8.5 x 11, and the margins at 0.75 top, 0.5
        /// left, 0.5 bottom and 0.25 right.
        /// </summary>
        private bool mOriginalSetTopMargin;
        private decimal mOriginalTopMargin;
        private bool mOriginalSetLeftMargin;
        private decimal mOriginalLeftMargin;
        private bool mOriginalSetBottomMargin;
        private decimal mOriginalBottomMargin;
        private bool mOriginalSetRightMargin;
        private decimal mOriginalRightMargin;
        private bool mOriginalSetOrientation;
        /// <summary>
        /// Held in memory as the ActiveReports PageOrientation enum but stored as a one-character
        /// code; OrientationToDbValue and DbValueToOrientation do the conversion both ways.
        /// </summary>
        private PageOrientation mOriginalOrientation;
        /// <summary>
        /// Stored like the other flags as a one-character code. Only its User counterpart changes
        /// how margins are validated in this class.
        /// </summary>
        private bool mOriginalUseLetterPaperSize;
        private bool mOriginalSetPaperWidth;
        private decimal mOriginalPaperWidth;
        private bool mOriginalSetPaperHeight;
        private decimal mOriginalPaperHeight;
        /// <summary>
        /// User group mirrors the Original group field for field and gets the same defaults from
        /// ClrRecord. Only this group is checked by ValidateAll, and only its letter and
        /// orientation flags appear in the search list.
        /// </summary>
        private bool mUserSetTopMargin;
        private decimal mUserTopMargin;
        private bool mUserSetLeftMargin;
        private decimal mUserLeftMargin;
        private bool mUserSetBottomMargin;
        private decimal mUserBottomMargin;
        private bool mUserSetRightMargin;
        private decimal mUserRightMargin;
        private bool mUserSetOrientation;
        private PageOrientation mUserOrientation;
        private bool mUserUseLetterPaperSize;
        private bool mUserSetPaperWidth;
        private decimal mUserPaperWidth;
        private bool mUserSetPaperHeight;
        private decimal mUserPaperHeight;

        //-------------------------------------------------------------------------------------
        public LibGraphPrnReportMarginNav()
        {
        }
        //-------------------------------------------------------------------------------------
        public override string MessageName()
        {
            return "Márgenes Especiales de Impresión Gráfica";
        }
        //-------------------------------------------------------------------------------------
        public override string ClassName()
        {
            return "LibGraphPrnReportMarginNav";
        }
        //-------------------------------------------------------------------------------------
        public override string GetTableName()
        {
            // The create statement and the list field text in this class are built from this name,
            // so changing it moves all of them together. The prefix comes from the base navigator.
            return GetTablePrefix() + "GraphPrnReportMargin";
        }
        //-------------------------------------------------------------------------------------
        public override void ClrRecord()
        {
            // Resets every property to its default: empty report name, no Set flag marked, letter
            // portrait 8.5 x 11, and margins 0.75 top, 0.5 left, 0.5 bottom and 0.25 right. These
            // margins pass IsValidMargin, since the largest (0.75) is under the 4.25 letter limit.
            // The empty name still fails ValidateAll's required-field check until one is given.
            this.ReportName = "";
            this.OriginalSetTopMargin = false;
            this.OriginalTopMargin = 0.75m;
            this.OriginalSetLeftMargin = false;
            this.OriginalLeftMargin = 0.5m;
            this.OriginalSetBottomMargin = false;
            this.OriginalBottomMargin = 0.5m;
            this.OriginalSetRightMargin = false;
            this.OriginalRightMargin = 0.25m;
            this.OriginalSetOrientation = false;
            this.OriginalOrientation = PageOrientation.Portrait;
            this.OriginalUseLetterPaperSize = true;
            this.OriginalSetPaperWidth = false;
            this.OriginalPaperWidth = 8.5m;
            this.OriginalSetPaperHeight = false;
            this.OriginalPaperHeight = 11m;
            this.UserSetTopMargin = false;
            this.UserTopMargin = 0.75m;
            this.UserSetLeftMargin = false;
            this.UserLeftMargin = 0.5m;
            this.UserSetBottomMargin = false;
            this.UserBottomMargin = 0.5m;
            this.UserSetRightMargin = false;
            this.UserRightMargin = 0.25m;
            this.UserSetOrientation = false;
            this.UserOrientation = PageOrientation.Portrait;
            this.UserUseLetterPaperSize = true;
            this.UserSetPaperWidth = false;
            this.UserPaperWidth = 8.5m;
            this.UserSetPaperHeight = false;
            this.UserPaperHeight = 11m;
            // Operator name and last-change date are inherited members. The date starts at today,
            // so a cleared record carries the day it was cleared until a loaded row replaces it.
            this.NombreOperador = "";
            this.FechaUltimaModificacion = LibDate.Today();
        }

        #region Propiedades
        //-------------------------------------------------------------------------------------
        public string ReportName
        {
            get { return mReportName; }
            // The name is cut to 255 characters instead of being rejected. Any two names sharing
            // their first 255 characters therefore end up as the same key.
            set { mReportName = LibString.Mid(value, 0, 255); }
        }
        //-------------------------------------------------------------------------------------
        public bool OriginalSetTopMargin
        {
            // Set flags stay plain booleans in memory. They become one-character codes only when
            // crossing the row boundary in SetDataSetWithValues and SetValuesWithDataSet.
            get { return mOriginalSetTopMargin; }
            set { mOriginalSetTopMargin = value; }
        }
        //-------------------------------------------------------------------------------------
        public decimal OriginalTopMargin
        {
            // Margin values are in inches. The numeric(10,3) column keeps three decimal places, so
            // a value such as 0.125 round-trips exactly.
            get { return mOriginalTopMargin; }
            set { mOriginalTopMargin = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool OriginalSetLeftMargin
        {
            get { return mOriginalSetLeftMargin; }
            set { mOriginalSetLeftMargin = value; }
        }
        //-------------------------------------------------------------------------------------
        public decimal OriginalLeftMargin
        {
            get { return mOriginalLeftMargin; }
            set { mOriginalLeftMargin = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool OriginalSetBottomMargin
        {
            get { return mOriginalSetBottomMargin; }
            set { mOriginalSetBottomMargin = value; }
        }
        //-------------------------------------------------------------------------------------
        public decimal OriginalBottomMargin
        {
            get { return mOriginalBottomMargin; }
            set { mOriginalBottomMargin = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool OriginalSetRightMargin
        {
            get { return mOriginalSetRightMargin; }
            set { mOriginalSetRightMargin = value; }
        }
        //-------------------------------------------------------------------------------------
        public decimal OriginalRightMargin
        {
            get { return mOriginalRightMargin; }
            set { mOriginalRightMargin = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool OriginalSetOrientation
        {
            get { return mOriginalSetOrientation; }
            set { mOriginalSetOrientation = value; }
        }
        //-------------------------------------------------------------------------------------
        public PageOrientation OriginalOrientation
        {
            get { return mOriginalOrientation; }
            set { mOriginalOrientation = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool OriginalUseLetterPaperSize
        {
            get { return mOriginalUseLetterPaperSize; }
            set { mOriginalUseLetterPaperSize = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool OriginalSetPaperWidth
        {
            get { return mOriginalSetPaperWidth; }
            set { mOriginalSetPaperWidth = value; }
        }
        //-------------------------------------------------------------------------------------
        public decimal OriginalPaperWidth
        {
            get { return mOriginalPaperWidth; }
            set { mOriginalPaperWidth = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool OriginalSetPaperHeight
        {
            get { return mOriginalSetPaperHeight; }
            set { mOriginalSetPaperHeight = value; }
        }
        //-------------------------------------------------------------------------------------
        public decimal OriginalPaperHeight
        {
            get { return mOriginalPaperHeight; }
            set { mOriginalPaperHeight = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool UserSetTopMargin
        {
            // The User properties are the ones ValidateAll checks and the edit form works on. The
            // Original values are not validated anywhere in this class.
            get { return mUserSetTopMargin; }
            set { mUserSetTopMargin = value; }
        }
        //-------------------------------------------------------------------------------------
        public decimal UserTopMargin
        {
            get { return mUserTopMargin; }
            set { mUserTopMargin = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool UserSetLeftMargin
        {
            get { return mUserSetLeftMargin; }
            set { mUserSetLeftMargin = value; }
        }
        //-------------------------------------------------------------------------------------
        public decimal UserLeftMargin
        {
            get { return mUserLeftMargin; }
            set { mUserLeftMargin = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool UserSetBottomMargin
        {
            get { return mUserSetBottomMargin; }
            set { mUserSetBottomMargin = value; }
        }
        //-------------------------------------------------------------------------------------
        public decimal UserBottomMargin
        {
            get { return mUserBottomMargin; }
            set { mUserBottomMargin = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool UserSetRightMargin
        {
            get { return mUserSetRightMargin; }
            set { mUserSetRightMargin = value; }
        }
        //-------------------------------------------------------------------------------------
        public decimal UserRightMargin
        {
            get { return mUserRightMargin; }
            set { mUserRightMargin = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool UserSetOrientation
        {
            get { return mUserSetOrientation; }
            set { mUserSetOrientation = value; }
        }
        //-------------------------------------------------------------------------------------
        public PageOrientation UserOrientation
        {
            get { return mUserOrientation; }
            set { mUserOrientation = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool UserUseLetterPaperSize
        {
            // When true, IsValidMargin measures every user margin against the 8.5 inch letter side
            // instead of UserPaperWidth or UserPaperHeight. The custom sizes keep their stored
            // values meanwhile.
            get { return mUserUseLetterPaperSize; }
            set { mUserUseLetterPaperSize = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool UserSetPaperWidth
        {
            get { return mUserSetPaperWidth; }
            set { mUserSetPaperWidth = value; }
        }
        //-------------------------------------------------------------------------------------
        public decimal UserPaperWidth
        {
            // Checked as 1 to 22 inches in ValidateAll whatever UserUseLetterPaperSize says. It is
            // the base for the left and right margin limits when the letter flag is off.
            get { return mUserPaperWidth; }
            set { mUserPaperWidth = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool UserSetPaperHeight
        {
            get { return mUserSetPaperHeight; }
            set { mUserSetPaperHeight = value; }
        }
        //-------------------------------------------------------------------------------------
        public decimal UserPaperHeight
        {
            // Checked as 1 to 22 inches in ValidateAll regardless of the letter flag. It is the
            // base for the top and bottom margin limits when that flag is off.
            get { return mUserPaperHeight; }
            set { mUserPaperHeight = value; }
        }
        #endregion Propiedades

        #region Nombres de campos
        //-------------------------------------------------------------------------------------
        public string GetFN_ReportName()
        {
            // The field-name methods return the exact column names. Each string serves as the
            // DataRow index, the CREATE TABLE column, the list query column and the grid key, so
            // any rename must match the database column.
            return "ReportName";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_OriginalSetTopMargin()
        {
            return "OriginalSetTopMargin";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_OriginalTopMargin()
        {
            return "OriginalTopMargin";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_OriginalSetLeftMargin()
        {
            return "OriginalSetLeftMargin";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_OriginalLeftMargin()
        {
            return "OriginalLeftMargin";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_OriginalSetBottomMargin()
        {
            return "OriginalSetBottomMargin";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_OriginalBottomMargin()
        {
            return "OriginalBottomMargin";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_OriginalSetRightMargin()
        {
            return "OriginalSetRightMargin";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_OriginalRightMargin()
        {
            return "OriginalRightMargin";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_OriginalSetOrientation()
        {
            return "OriginalSetOrientation";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_OriginalOrientation()
        {
            return "OriginalOrientation";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_OriginalUseLetterPaperSize()
        {
            return "OriginalUseLetterPaperSize";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_OriginalSetPaperWidth()
        {
            return "OriginalSetPaperWidth";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_OriginalPaperWidth()
        {
            return "OriginalPaperWidth";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_OriginalSetPaperHeight()
        {
            return "OriginalSetPaperHeight";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_OriginalPaperHeight()
        {
            return "OriginalPaperHeight";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_UserSetTopMargin()
        {
            return "UserSetTopMargin";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_UserTopMargin()
        {
            return "UserTopMargin";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_UserSetLeftMargin()
        {
            return "UserSetLeftMargin";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_UserLeftMargin()
        {
            return "UserLeftMargin";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_UserSetBottomMargin()
        {
            return "UserSetBottomMargin";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_UserBottomMargin()
        {
            return "UserBottomMargin";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_UserSetRightMargin()
        {
            return "UserSetRightMargin";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_UserRightMargin()
        {
            return "UserRightMargin";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_UserSetOrientation()
        {
            return "UserSetOrientation";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_UserOrientation()
        {
            return "UserOrientation";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_UserUseLetterPaperSize()
        {
            return "UserUseLetterPaperSize";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_UserSetPaperWidth()
        {
            return "UserSetPaperWidth";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_UserPaperWidth()
        {
            return "UserPaperWidth";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_UserSetPaperHeight()
        {
            return "UserSetPaperHeight";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_UserPaperHeight()
        {
            return "UserPaperHeight";
        }
        #endregion Nombres de campos

        //-------------------------------------------------------------------------------------
        public override bool CanBeChoosen(eAccionSR valAction, bool valShowMessage)
        {
            // Every action is accepted for every record; no condition here blocks choosing, and
            // the message flag is never consulted.
            return true;
        }
        //-------------------------------------------------------------------------------------
        public override bool CanBeInserted()
        {
            // Inserting is always allowed. The only gate on a new record is what ValidateAll
            // reports.
            return true;
        }
        //-------------------------------------------------------------------------------------
        public override string PrimaryKeyFields()
        {
            // Records are keyed on ReportName alone, giving one row per report. SearchByReportName
            // looks records up by this same field, and SQLCreateTable makes it NOT NULL.
            return GetFN_ReportName();
        }
        //-------------------------------------------------------------------------------------
        private static string OrientationToDbValue(PageOrientation valOrientation)
        {
            // Landscape maps to 1 and every other orientation to 0 before conversion to the stored
            // code. Both the row write and the change check use this method, so the two compare
            // the same stored form.
            return LibConvert.EnumToDbValue(valOrientation == PageOrientation.Landscape ? 1 : 0);
        }
        //-------------------------------------------------------------------------------------
        private static PageOrientation DbValueToOrientation(string valDbValue)
        {
            // Reverse of OrientationToDbValue. The text is trimmed first, so a padded " 1" still
            // reads as Landscape. Any converted result other than 1, including "0", falls back to
            // Portrait.
            return LibConvert.DbValueToEnum(LibString.Trim(valDbValue)) == 1 ? PageOrientation.Landscape : PageOrientation.Portrait;
        }
        //-------------------------------------------------------------------------------------
        public override bool RecordWasModifiedByCurrentUser()
        {
            // With no row loaded there is nothing to compare against, so the record is reported as
            // unchanged.
            if (mDataRow == null)
            {
                return false;
            }
            // Compares each property with its stored field, and the || chain stops at the first
            // difference. Orientations are compared after conversion to their stored code, not as
            // enums. The operator name and modification date are not in the list, so changing only
            // those does not count as a change.
            return FieldIsNullOrDifferentTo(GetFN_ReportName(), ReportName)
                || FieldIsNullOrDifferentTo(GetFN_OriginalSetTopMargin(), OriginalSetTopMargin)
                || FieldIsNullOrDifferentTo(GetFN_OriginalTopMargin(), OriginalTopMargin)
                || FieldIsNullOrDifferentTo(GetFN_OriginalSetLeftMargin(), OriginalSetLeftMargin)
                || FieldIsNullOrDifferentTo(GetFN_OriginalLeftMargin(), OriginalLeftMargin)
                || FieldIsNullOrDifferentTo(GetFN_OriginalSetBottomMargin(), OriginalSetBottomMargin)
                || FieldIsNullOrDifferentTo(GetFN_OriginalBottomMargin(), OriginalBottomMargin)
                || FieldIsNullOrDifferentTo(GetFN_OriginalSetRightMargin(), OriginalSetRightMargin)
                || FieldIsNullOrDifferentTo(GetFN_OriginalRightMargin(), OriginalRightMargin)
                || FieldIsNullOrDifferentTo(GetFN_OriginalSetOrientation(), OriginalSetOrientation)
                || FieldIsNullOrDifferentTo(GetFN_OriginalOrientation(), OrientationToDbValue(OriginalOrientation))
                || FieldIsNullOrDifferentTo(GetFN_OriginalUseLetterPaperSize(), OriginalUseLetterPaperSize)
                || FieldIsNullOrDifferentTo(GetFN_OriginalSetPaperWidth(), OriginalSetPaperWidth)
                || FieldIsNullOrDifferentTo(GetFN_OriginalPaperWidth(), OriginalPaperWidth)
                || FieldIsNullOrDifferentTo(GetFN_OriginalSetPaperHeight(), OriginalSetPaperHeight)
                || FieldIsNullOrDifferentTo(GetFN_OriginalPaperHeight(), OriginalPaperHeight)
                || FieldIsNullOrDifferentTo(GetFN_UserSetTopMargin(), UserSetTopMargin)
                || FieldIsNullOrDifferentTo(GetFN_UserTopMargin(), UserTopMargin)
                || FieldIsNullOrDifferentTo(GetFN_UserSetLeftMargin(), UserSetLeftMargin)
                || FieldIsNullOrDifferentTo(GetFN_UserLeftMargin(), UserLeftMargin)
                || FieldIsNullOrDifferentTo(GetFN_UserSetBottomMargin(), UserSetBottomMargin)
                || FieldIsNullOrDifferentTo(GetFN_UserBottomMargin(), UserBottomMargin)
                || FieldIsNullOrDifferentTo(GetFN_UserSetRightMargin(), UserSetRightMargin)
                || FieldIsNullOrDifferentTo(GetFN_UserRightMargin(), UserRightMargin)
                || FieldIsNullOrDifferentTo(GetFN_UserSetOrientation(), UserSetOrientation)
                || FieldIsNullOrDifferentTo(GetFN_UserOrientation(), OrientationToDbValue(UserOrientation))
                || FieldIsNullOrDifferentTo(GetFN_UserUseLetterPaperSize(), UserUseLetterPaperSize)
                || FieldIsNullOrDifferentTo(GetFN_UserSetPaperWidth(), UserSetPaperWidth)
                || FieldIsNullOrDifferentTo(GetFN_UserPaperWidth(), UserPaperWidth)
                || FieldIsNullOrDifferentTo(GetFN_UserSetPaperHeight(), UserSetPaperHeight)
                || FieldIsNullOrDifferentTo(GetFN_UserPaperHeight(), UserPaperHeight);
        }
        //-------------------------------------------------------------------------------------
        public override void SetDataSetWithValues(eAccionSR valAction)
        {
            // The key column is written only on insert. On any other action the row keeps its
            // stored ReportName even if the property was changed in memory.
            if (valAction == eAccionSR.Insertar)
            {
                // Every write is guarded by ColumnInTable. A table lacking a column simply skips
                // that field instead of failing on the row indexer.
                if (ColumnInTable(GetFN_ReportName()))
                {
                    mDataRow[GetFN_ReportName()] = ReportName;
                }
            }
            if (ColumnInTable(GetFN_OriginalSetTopMargin()))
            {
                // Booleans go through BoolToSN to their one-character code, while the decimal
                // measures below are stored as they are, with no rounding here.
                mDataRow[GetFN_OriginalSetTopMargin()] = LibConvert.BoolToSN(OriginalSetTopMargin);
            }
            if (ColumnInTable(GetFN_OriginalTopMargin()))
            {
                mDataRow[GetFN_OriginalTopMargin()] = OriginalTopMargin;
            }
            if (ColumnInTable(GetFN_OriginalSetLeftMargin()))
            {
                mDataRow[GetFN_OriginalSetLeftMargin()] = LibConvert.BoolToSN(OriginalSetLeftMargin);
            }
            if (ColumnInTable(GetFN_OriginalLeftMargin()))
            {
                mDataRow[GetFN_OriginalLeftMargin()] = OriginalLeftMargin;
            }
            if (ColumnInTable(GetFN_OriginalSetBottomMargin()))
            {
                mDataRow[GetFN_OriginalSetBottomMargin()] = LibConvert.BoolToSN(OriginalSetBottomMargin);
            }
            if (ColumnInTable(GetFN_OriginalBottomMargin()))
            {
                mDataRow[GetFN_OriginalBottomMargin()] = OriginalBottomMargin;
            }
            if (ColumnInTable(GetFN_OriginalSetRightMargin()))
            {
                mDataRow[GetFN_OriginalSetRightMargin()] = LibConvert.BoolToSN(OriginalSetRightMargin);
            }
            if (ColumnInTable(GetFN_OriginalRightMargin()))
            {
                mDataRow[GetFN_OriginalRightMargin()] = OriginalRightMargin;
            }
            if (ColumnInTable(GetFN_OriginalSetOrientation()))
            {
                mDataRow[GetFN_OriginalSetOrientation()] = LibConvert.BoolToSN(OriginalSetOrientation);
            }
            if (ColumnInTable(GetFN_OriginalOrientation()))
            {
                // Orientation is stored through OrientationToDbValue, so the char(1) column
                // receives the "0" or "1" code rather than the enum.
                mDataRow[GetFN_OriginalOrientation()] = OrientationToDbValue(OriginalOrientation);
            }
            if (ColumnInTable(GetFN_OriginalUseLetterPaperSize()))
            {
                mDataRow[GetFN_OriginalUseLetterPaperSize()] = LibConvert.BoolToSN(OriginalUseLetterPaperSize);
            }
            if (ColumnInTable(GetFN_OriginalSetPaperWidth()))
            {
                mDataRow[GetFN_OriginalSetPaperWidth()] = LibConvert.BoolToSN(OriginalSetPaperWidth);
            }
            if (ColumnInTable(GetFN_OriginalPaperWidth()))
            {
                mDataRow[GetFN_OriginalPaperWidth()] = OriginalPaperWidth;
            }
            if (ColumnInTable(GetFN_OriginalSetPaperHeight()))
            {
                mDataRow[GetFN_OriginalSetPaperHeight()] = LibConvert.BoolToSN(OriginalSetPaperHeight);
            }
            if (ColumnInTable(GetFN_OriginalPaperHeight()))
            {
                mDataRow[GetFN_OriginalPaperHeight()] = OriginalPaperHeight;
            }
            // The User block repeats the Original pattern field for field: flags through BoolToSN,
            // measures as is, and orientation through OrientationToDbValue.
            if (ColumnInTable(GetFN_UserSetTopMargin()))
            {
                mDataRow[GetFN_UserSetTopMargin()] = LibConvert.BoolToSN(UserSetTopMargin);
            }
            if (ColumnInTable(GetFN_UserTopMargin()))
            {
                mDataRow[GetFN_UserTopMargin()] = UserTopMargin;
            }
            if (ColumnInTable(GetFN_UserSetLeftMargin()))
            {
                mDataRow[GetFN_UserSetLeftMargin()] = LibConvert.BoolToSN(UserSetLeftMargin);
            }
            if (ColumnInTable(GetFN_UserLeftMargin()))
            {
                mDataRow[GetFN_UserLeftMargin()] = UserLeftMargin;
            }
            if (ColumnInTable(GetFN_UserSetBottomMargin()))
            {
                mDataRow[GetFN_UserSetBottomMargin()] = LibConvert.BoolToSN(UserSetBottomMargin);
            }
            if (ColumnInTable(GetFN_UserBottomMargin()))
            {
                mDataRow[GetFN_UserBottomMargin()] = UserBottomMargin;
            }
            if (ColumnInTable(GetFN_UserSetRightMargin()))
            {
                mDataRow[GetFN_UserSetRightMargin()] = LibConvert.BoolToSN(UserSetRightMargin);
            }
            if (ColumnInTable(GetFN_UserRightMargin()))
            {
                mDataRow[GetFN_UserRightMargin()] = UserRightMargin;
            }
            if (ColumnInTable(GetFN_UserSetOrientation()))
            {
                mDataRow[GetFN_UserSetOrientation()] = LibConvert.BoolToSN(UserSetOrientation);
            }
            if (ColumnInTable(GetFN_UserOrientation()))
            {
                mDataRow[GetFN_UserOrientation()] = OrientationToDbValue(UserOrientation);
            }
            if (ColumnInTable(GetFN_UserUseLetterPaperSize()))
            {
                mDataRow[GetFN_UserUseLetterPaperSize()] = LibConvert.BoolToSN(UserUseLetterPaperSize);
            }
            if (ColumnInTable(GetFN_UserSetPaperWidth()))
            {
                mDataRow[GetFN_UserSetPaperWidth()] = LibConvert.BoolToSN(UserSetPaperWidth);
            }
            if (ColumnInTable(GetFN_UserPaperWidth()))
            {
                mDataRow[GetFN_UserPaperWidth()] = UserPaperWidth;
            }
            if (ColumnInTable(GetFN_UserSetPaperHeight()))
            {
                mDataRow[GetFN_UserSetPaperHeight()] = LibConvert.BoolToSN(UserSetPaperHeight);
            }
            if (ColumnInTable(GetFN_UserPaperHeight()))
            {
                mDataRow[GetFN_UserPaperHeight()] = UserPaperHeight;
            }
            // Audit fields are written last, from the inherited properties, and on every action
            // including modify.
            if (ColumnInTable(GetFN_NombreOperador()))
            {
                mDataRow[GetFN_NombreOperador()] = NombreOperador;
            }
            if (ColumnInTable(GetFN_FechaUltimaModificacion()))
            {
                mDataRow[GetFN_FechaUltimaModificacion()] = FechaUltimaModificacion;
            }
        }
        //-------------------------------------------------------------------------------------
        public override void SetValuesWithDataSet()
        {
            // With no row loaded, the properties keep whatever they held, such as the ClrRecord
            // defaults.
            if (mDataRow == null)
            {
                return;
            }
            // A field is copied only when its column exists and its value is not null. Otherwise
            // the property keeps its current value, so after ClrRecord a null margin column leaves
            // the default, for example 0.75 for the top margin.
            if (ColumnInTable(GetFN_ReportName()) && !LibConvert.IsNull(mDataRow[GetFN_ReportName()]))
            {
                ReportName = mDataRow[GetFN_ReportName()].ToString();
            }
            if (ColumnInTable(GetFN_OriginalSetTopMargin()) && !LibConvert.IsNull(mDataRow[GetFN_OriginalSetTopMargin()]))
            {
                // The cell is an object, so it is turned to text and then read back from its
                // one-character code by SNToBool.
                OriginalSetTopMargin = LibConvert.SNToBool(mDataRow[GetFN_OriginalSetTopMargin()].ToString());
            }
            if (ColumnInTable(GetFN_OriginalTopMargin()) && !LibConvert.IsNull(mDataRow[GetFN_OriginalTopMargin()]))
            {
                // Numeric cells are converted with ToDec; the value is not range-checked here, and
                // only ValidateAll enforces limits.
                OriginalTopMargin = LibConvert.ToDec(mDataRow[GetFN_OriginalTopMargin()]);
            }
            if (ColumnInTable(GetFN_OriginalSetLeftMargin()) && !LibConvert.IsNull(mDataRow[GetFN_OriginalSetLeftMargin()]))
            {
                OriginalSetLeftMargin = LibConvert.SNToBool(mDataRow[GetFN_OriginalSetLeftMargin()].ToString());
            }
            if (ColumnInTable(GetFN_OriginalLeftMargin()) && !LibConvert.IsNull(mDataRow[GetFN_OriginalLeftMargin()]))
            {
                OriginalLeftMargin = LibConvert.ToDec(mDataRow[GetFN_OriginalLeftMargin()]);
            }
            if (ColumnInTable(GetFN_OriginalSetBottomMargin()) && !LibConvert.IsNull(mDataRow[GetFN_OriginalSetBottomMargin()]))
            {
                OriginalSetBottomMargin = LibConvert.SNToBool(mDataRow[GetFN_OriginalSetBottomMargin()].ToString());
            }
            if (ColumnInTable(GetFN_OriginalBottomMargin()) && !LibConvert.IsNull(mDataRow[GetFN_OriginalBottomMargin()]))
            {
                OriginalBottomMargin = LibConvert.ToDec(mDataRow[GetFN_OriginalBottomMargin()]);
            }
            if (ColumnInTable(GetFN_OriginalSetRightMargin()) && !LibConvert.IsNull(mDataRow[GetFN_OriginalSetRightMargin()]))
            {
                OriginalSetRightMargin = LibConvert.SNToBool(mDataRow[GetFN_OriginalSetRightMargin()].ToString());
            }
            if (ColumnInTable(GetFN_OriginalRightMargin()) && !LibConvert.IsNull(mDataRow[GetFN_OriginalRightMargin()]))
            {
                OriginalRightMargin = LibConvert.ToDec(mDataRow[GetFN_OriginalRightMargin()]);
            }
            if (ColumnInTable(GetFN_OriginalSetOrientation()) && !LibConvert.IsNull(mDataRow[GetFN_OriginalSetOrientation()]))
            {
                OriginalSetOrientation = LibConvert.SNToBool(mDataRow[GetFN_OriginalSetOrientation()].ToString());
            }
            if (ColumnInTable(GetFN_OriginalOrientation()) && !LibConvert.IsNull(mDataRow[GetFN_OriginalOrientation()]))
            {
                // Read through DbValueToOrientation, so any stored code that does not convert to 1
                // loads as Portrait.
                OriginalOrientation = DbValueToOrientation(mDataRow[GetFN_OriginalOrientation()].ToString());
            }
            if (ColumnInTable(GetFN_OriginalUseLetterPaperSize()) && !LibConvert.IsNull(mDataRow[GetFN_OriginalUseLetterPaperSize()]))
            {
                OriginalUseLetterPaperSize = LibConvert.SNToBool(mDataRow[GetFN_OriginalUseLetterPaperSize()].ToString());
            }
            if (ColumnInTable(GetFN_OriginalSetPaperWidth()) && !LibConvert.IsNull(mDataRow[GetFN_OriginalSetPaperWidth()]))
            {
                OriginalSetPaperWidth = LibConvert.SNToBool(mDataRow[GetFN_OriginalSetPaperWidth()].ToString());
            }
            if (ColumnInTable(GetFN_OriginalPaperWidth()) && !LibConvert.IsNull(mDataRow[GetFN_OriginalPaperWidth()]))
            {
                OriginalPaperWidth = LibConvert.ToDec(mDataRow[GetFN_OriginalPaperWidth()]);
            }
            if (ColumnInTable(GetFN_OriginalSetPaperHeight()) && !LibConvert.IsNull(mDataRow[GetFN_OriginalSetPaperHeight()]))
            {
                OriginalSetPaperHeight = LibConvert.SNToBool(mDataRow[GetFN_OriginalSetPaperHeight()].ToString());
            }
            if (ColumnInTable(GetFN_OriginalPaperHeight()) && !LibConvert.IsNull(mDataRow[GetFN_OriginalPaperHeight()]))
            {
                OriginalPaperHeight = LibConvert.ToDec(mDataRow[GetFN_OriginalPaperHeight()]);
            }
            // The User block reads back with the same column-exists and not-null guards as the
            // Original block.
            if (ColumnInTable(GetFN_UserSetTopMargin()) && !LibConvert.IsNull(mDataRow[GetFN_UserSetTopMargin()]))
            {
                UserSetTopMargin = LibConvert.SNToBool(mDataRow[GetFN_UserSetTopMargin()].ToString());
            }
            if (ColumnInTable(GetFN_UserTopMargin()) && !LibConvert.IsNull(mDataRow[GetFN_UserTopMargin()]))
            {
                UserTopMargin = LibConvert.ToDec(mDataRow[GetFN_UserTopMargin()]);
            }
            if (ColumnInTable(GetFN_UserSetLeftMargin()) && !LibConvert.IsNull(mDataRow[GetFN_UserSetLeftMargin()]))
            {
                UserSetLeftMargin = LibConvert.SNToBool(mDataRow[GetFN_UserSetLeftMargin()].ToString());
            }
            if (ColumnInTable(GetFN_UserLeftMargin()) && !LibConvert.IsNull(mDataRow[GetFN_UserLeftMargin()]))
            {
                UserLeftMargin = LibConvert.ToDec(mDataRow[GetFN_UserLeftMargin()]);
            }
            if (ColumnInTable(GetFN_UserSetBottomMargin()) && !LibConvert.IsNull(mDataRow[GetFN_UserSetBottomMargin()]))
            {
                UserSetBottomMargin = LibConvert.SNToBool(mDataRow[GetFN_UserSetBottomMargin()].ToString());
            }
            if (ColumnInTable(GetFN_UserBottomMargin()) && !LibConvert.IsNull(mDataRow[GetFN_UserBottomMargin()]))
            {
                UserBottomMargin = LibConvert.ToDec(mDataRow[GetFN_UserBottomMargin()]);
            }
            if (ColumnInTable(GetFN_UserSetRightMargin()) && !LibConvert.IsNull(mDataRow[GetFN_UserSetRightMargin()]))
            {
                UserSetRightMargin = LibConvert.SNToBool(mDataRow[GetFN_UserSetRightMargin()].ToString());
            }
            if (ColumnInTable(GetFN_UserRightMargin()) && !LibConvert.IsNull(mDataRow[GetFN_UserRightMargin()]))
            {
                UserRightMargin = LibConvert.ToDec(mDataRow[GetFN_UserRightMargin()]);
            }
            if (ColumnInTable(GetFN_UserSetOrientation()) && !LibConvert.IsNull(mDataRow[GetFN_UserSetOrientation()]))
            {
                UserSetOrientation = LibConvert.SNToBool(mDataRow[GetFN_UserSetOrientation()].ToString());
            }
            if (ColumnInTable(GetFN_UserOrientation()) && !LibConvert.IsNull(mDataRow[GetFN_UserOrientation()]))
            {
                UserOrientation = DbValueToOrientation(mDataRow[GetFN_UserOrientation()].ToString());
            }
            if (ColumnInTable(GetFN_UserUseLetterPaperSize()) && !LibConvert.IsNull(mDataRow[GetFN_UserUseLetterPaperSize()]))
            {
                UserUseLetterPaperSize = LibConvert.SNToBool(mDataRow[GetFN_UserUseLetterPaperSize()].ToString());
            }
            if (ColumnInTable(GetFN_UserSetPaperWidth()) && !LibConvert.IsNull(mDataRow[GetFN_UserSetPaperWidth()]))
            {
                UserSetPaperWidth = LibConvert.SNToBool(mDataRow[GetFN_UserSetPaperWidth()].ToString());
            }
            if (ColumnInTable(GetFN_UserPaperWidth()) && !LibConvert.IsNull(mDataRow[GetFN_UserPaperWidth()]))
            {
                UserPaperWidth = LibConvert.ToDec(mDataRow[GetFN_UserPaperWidth()]);
            }
            if (ColumnInTable(GetFN_UserSetPaperHeight()) && !LibConvert.IsNull(mDataRow[GetFN_UserSetPaperHeight()]))
            {
                UserSetPaperHeight = LibConvert.SNToBool(mDataRow[GetFN_UserSetPaperHeight()].ToString());
            }
            if (ColumnInTable(GetFN_UserPaperHeight()) && !LibConvert.IsNull(mDataRow[GetFN_UserPaperHeight()]))
            {
                UserPaperHeight = LibConvert.ToDec(mDataRow[GetFN_UserPaperHeight()]);
            }
            if (ColumnInTable(GetFN_NombreOperador()) && !LibConvert.IsNull(mDataRow[GetFN_NombreOperador()]))
            {
                NombreOperador = mDataRow[GetFN_NombreOperador()].ToString();
            }
            if (ColumnInTable(GetFN_FechaUltimaModificacion()) && !LibConvert.IsNull(mDataRow[GetFN_FechaUltimaModificacion()]))
            {
                // The last-change date is replaced only when the column holds a value; otherwise
                // it stays at today from ClrRecord.
                FechaUltimaModificacion = LibConvert.ToDate(mDataRow[GetFN_FechaUltimaModificacion()]);
            }
        }
        //-------------------------------------------------------------------------------------
        public override string SQLCreateTable()
        {
            // Builds the CREATE TABLE text column by column in the same order as the field-name
            // region. Each column ends with a comma except the timestamp, which closes the
            // parenthesis.
            string result = LibDb.Sql.CreateTable(GetTableName()) + " ( ";
            // ReportName is the only column with a NOT NULL constraint, named "nn" plus the table
            // name plus "ReportName".
            result += GetFN_ReportName() + LibDb.Sql.VarCharTypeForDb(255) + " CONSTRAINT nn" + GetTableName() + "ReportName NOT NULL, ";
            // Set flags, letter flags and orientations are all char(1). The orientation columns
            // take the "0"/"1" code from OrientationToDbValue.
            result += GetFN_OriginalSetTopMargin() + LibDb.Sql.CharTypeForDb(1) + ", ";
            // Measures are numeric(10,3): up to seven digits before the point and three after. The
            // 22 inch maximum and the 0.125 example both fit.
            result += GetFN_OriginalTopMargin() + LibDb.Sql.NumericTypeForDb(10, 3) + ", ";
            result += GetFN_OriginalSetLeftMargin() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_OriginalLeftMargin() + LibDb.Sql.NumericTypeForDb(10, 3) + ", ";
            result += GetFN_OriginalSetBottomMargin() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_OriginalBottomMargin() + LibDb.Sql.NumericTypeForDb(10, 3) + ", ";
            result += GetFN_OriginalSetRightMargin() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_OriginalRightMargin() + LibDb.Sql.NumericTypeForDb(10, 3) + ", ";
            result += GetFN_OriginalSetOrientation() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_OriginalOrientation() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_OriginalUseLetterPaperSize() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_OriginalSetPaperWidth() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_OriginalPaperWidth() + LibDb.Sql.NumericTypeForDb(10, 3) + ", ";
            result += GetFN_OriginalSetPaperHeight() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_OriginalPaperHeight() + LibDb.Sql.NumericTypeForDb(10, 3) + ", ";
            result += GetFN_UserSetTopMargin() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_UserTopMargin() + LibDb.Sql.NumericTypeForDb(10, 3) + ", ";
            result += GetFN_UserSetLeftMargin() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_UserLeftMargin() + LibDb.Sql.NumericTypeForDb(10, 3) + ", ";
            result += GetFN_UserSetBottomMargin() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_UserBottomMargin() + LibDb.Sql.NumericTypeForDb(10, 3) + ", ";
            result += GetFN_UserSetRightMargin() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_UserRightMargin() + LibDb.Sql.NumericTypeForDb(10, 3) + ", ";
            result += GetFN_UserSetOrientation() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_UserOrientation() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_UserUseLetterPaperSize() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_UserSetPaperWidth() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_UserPaperWidth() + LibDb.Sql.NumericTypeForDb(10, 3) + ", ";
            result += GetFN_UserSetPaperHeight() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_UserPaperHeight() + LibDb.Sql.NumericTypeForDb(10, 3) + ", ";
            // The operator name column is varchar(10) and the modification date uses the
            // database's date type.
            result += GetFN_NombreOperador() + LibDb.Sql.VarCharTypeForDb(10) + ", ";
            result += GetFN_FechaUltimaModificacion() + LibDb.Sql.DateTypeForDb() + ", ";
            result += GetFN_TimeStamp() + LibDb.Sql.TimeStampTypeForDb() + ")";      //TimeStamp debe ser obligatoriamente la última columna de la entidad.
            return result;
        }
        //-------------------------------------------------------------------------------------
        public override bool InsertFromExternalDataRow(DataRow valRow, out string outErrorMsg)
        {
            // Clearing first makes the insert start from defaults rather than from whatever this
            // instance held. The external row is applied next, and InsertRecord's result and
            // message are returned unchanged.
            ClrRecord();
            SetValuesWithDataRow(valRow);
            return InsertRecord(out outErrorMsg);
        }
        //-------------------------------------------------------------------------------------
        public bool SearchByReportName(string valReportName, bool valSetValues)
        {
            // Builds a WHERE clause holding only the ReportName condition, starting from an empty
            // clause. valSetValues is passed through and decides whether the found values are
            // loaded into the properties.
            return SearchBySqlWhereClause(LibDb.Sql.SqlValueWithAnd("", GetFN_ReportName(), valReportName, true), valSetValues);
        }

        #region Lista de selección
        //-------------------------------------------------------------------------------------
        public override void GL_CreateControls(LibFrmSearch refForm)
        {
            // The search form has a single filter, the report name. Its input accepts up to 255
            // characters, the same limit the property setter applies.
            LibSearch.AddControlLabel(refForm, "Nombre del Informe", true, 10, 10);
            LibSearch.AddControlString(refForm, GetFN_ReportName(), 255, 140, 10, 250, 20);
        }
        //-------------------------------------------------------------------------------------
        public override void GL_DoActionOnSelectedRecord(LibFrmSearch refForm, eAccionSR valAction, string valSqlSearchForInput, int valCurrentRowPosition)
        {
            // A separate instance loads the chosen record, so this navigator's own values are not
            // overwritten by opening the edit form.
            LibGraphPrnReportMarginNav insReportMargin = new LibGraphPrnReportMarginNav();
            // The record is located by re-running the list query and taking the row at the given
            // position. If that fails, no form is shown.
            if (insReportMargin.SearchBetweenRecordsForListEdit(valSqlSearchForInput, valCurrentRowPosition))
            {
                LibFrmGraphPrnReportMarginInput frmInput = new LibFrmGraphPrnReportMarginInput("Márgenes Especiales", valAction);
                // The form is shown modally, and only when setting it up with the loaded record
                // returns true.
                if (frmInput.InitLookAndFeelAndSetValues(insReportMargin, refForm))
                {
                    frmInput.ShowDialog();
                }
            }
        }
        //-------------------------------------------------------------------------------------
        public override string GL_FieldsForList()
        {
            // Three table-qualified columns. The same three field names must appear in
            // GL_GridFieldsFormat, or the grid has no header or width for them.
            return GetTableName() + "." + GetFN_ReportName() + ", "
                + GetTableName() + "." + GetFN_UserUseLetterPaperSize() + ", "
                + GetTableName() + "." + GetFN_UserSetOrientation();
        }
        //-------------------------------------------------------------------------------------
        public override void GL_GridFieldsFormat(ref LibCollFieldFormatForGrid refFieldFormat)
        {
            // Headers with widths 40, 15 and 15, matching the three columns of GL_FieldsForList in
            // order.
            refFieldFormat.Add(GetFN_ReportName(), "Nombre del Informe", 40);
            refFieldFormat.Add(GetFN_UserUseLetterPaperSize(), "¿Tamaño Carta?", 15);
            refFieldFormat.Add(GetFN_UserSetOrientation(), "¿Orientación Propia?", 15);
        }
        #endregion Lista de selección

        #region Validaciones
        //-------------------------------------------------------------------------------------
        private static bool ActionNeedsValidation(eAccionSR valAction)
        {
            // Only query and delete skip validation. Any other action, including insert and
            // modify, is checked.
            return valAction != eAccionSR.Consultar && valAction != eAccionSR.Eliminar;
        }
        //-------------------------------------------------------------------------------------
        // Un margen no puede ser negativo ni ocupar la mitad (o más) de la medida del papel.
        private bool IsValidMargin(eAccionSR valAction, string valMarginName, decimal valMargin, bool valUseLetterPaperSize, decimal valPaperSize, ref string refErrorMessage)
        {
            // For query and delete the margin passes with no checks and no message.
            if (!ActionNeedsValidation(valAction))
            {
                return true;
            }
            // With the letter flag on, the base is 8.5 even for top and bottom margins. With it
            // off and, for example, a 6 inch width, the base is 6.
            decimal paperSize = valUseLetterPaperSize ? LetterPaperShorterSide : valPaperSize;
            // A negative margin fails at once, and the half-paper test is not reached.
            if (valMargin < 0)
            {
                refErrorMessage = BuildValidationMessage(refErrorMessage, "El margen " + valMarginName + " no puede ser negativo.");
                return false;
            }
            // The limit is strictly below half the paper: with 8.5 it is 4.25, so 4.25 fails and
            // 4.24 passes; with a 6 inch width, 3 fails. A base of zero or less skips this test,
            // and IsValidPaperSize reports that case on its own.
            if (paperSize > 0 && valMargin >= paperSize / 2)
            {
                // BuildValidationMessage adds this text to the messages already gathered, and the
                // limit is printed with two decimals.
                refErrorMessage = BuildValidationMessage(refErrorMessage, "El margen " + valMarginName + " debe ser menor que " + LibConvert.NumToString(paperSize / 2, 2) + " pulgadas (la mitad del papel).");
                return false;
            }
            return true;
        }
        //-------------------------------------------------------------------------------------
        private bool IsValidPaperSize(eAccionSR valAction, string valSizeName, decimal valSize, ref string refErrorMessage)
        {
            // Query and delete skip the range check, as for margins.
            if (!ActionNeedsValidation(valAction))
            {
                return true;
            }
            // Example: a width of 0.5 fails and 8.5 passes; both ends of the range are accepted.
            if (valSize < MinPaperSize || valSize > MaxPaperSize)
            {
                refErrorMessage = BuildValidationMessage(refErrorMessage, "El " + valSizeName + " del papel debe estar entre " + LibConvert.NumToString(MinPaperSize, 2) + " y " + LibConvert.NumToString(MaxPaperSize, 2) + " pulgadas.");
                return false;
            }
            return true;
        }
        //-------------------------------------------------------------------------------------
        public bool IsValidUserTopMargin(eAccionSR valAction, decimal valTopMargin, bool valUseLetterPaperSize, decimal valPaperHeight, ref string refErrorMessage)
        {
            // The top and bottom margins take the paper height as their base; the left and right
            // ones take the width.
            return IsValidMargin(valAction, "superior", valTopMargin, valUseLetterPaperSize, valPaperHeight, ref refErrorMessage);
        }
        //-------------------------------------------------------------------------------------
        public bool IsValidUserBottomMargin(eAccionSR valAction, decimal valBottomMargin, bool valUseLetterPaperSize, decimal valPaperHeight, ref string refErrorMessage)
        {
            return IsValidMargin(valAction, "inferior", valBottomMargin, valUseLetterPaperSize, valPaperHeight, ref refErrorMessage);
        }
        //-------------------------------------------------------------------------------------
        public bool IsValidUserLeftMargin(eAccionSR valAction, decimal valLeftMargin, bool valUseLetterPaperSize, decimal valPaperWidth, ref string refErrorMessage)
        {
            return IsValidMargin(valAction, "izquierdo", valLeftMargin, valUseLetterPaperSize, valPaperWidth, ref refErrorMessage);
        }
        //-------------------------------------------------------------------------------------
        public bool IsValidUserRightMargin(eAccionSR valAction, decimal valRightMargin, bool valUseLetterPaperSize, decimal valPaperWidth, ref string refErrorMessage)
        {
            return IsValidMargin(valAction, "derecho", valRightMargin, valUseLetterPaperSize, valPaperWidth, ref refErrorMessage);
        }
        //-------------------------------------------------------------------------------------
        public bool IsValidUserPaperWidth(eAccionSR valAction, decimal valPaperWidth, ref string refErrorMessage)
        {
            // These wrappers only add the Spanish word naming the measure to the shared message.
            return IsValidPaperSize(valAction, "ancho", valPaperWidth, ref refErrorMessage);
        }
        //-------------------------------------------------------------------------------------
        public bool IsValidUserPaperHeight(eAccionSR valAction, decimal valPaperHeight, ref string refErrorMessage)
        {
            return IsValidPaperSize(valAction, "alto", valPaperHeight, ref refErrorMessage);
        }
        //-------------------------------------------------------------------------------------
        // Nombre del informe obligatorio y valores del usuario válidos (se revisan todos).
        public override bool ValidateAll(eAccionSR valAction, out string outErrorMessage)
        {
            // Messages pile up in errorMessage and leave only through outErrorMessage at the end,
            // so the caller gets every failure at once.
            string errorMessage = "";
            bool result = true;
            // A blank report name fails only for actions that validate; query and delete accept
            // it.
            if (ActionNeedsValidation(valAction) && LibString.Len(ReportName, true) == 0)
            {
                errorMessage = BuildValidationMessage(errorMessage, MsgRequiredField("Nombre del Informe"));
                result = false;
            }
            // The check sits left of &&, so it runs even after an earlier failure and adds its own
            // message. Once any check fails, result stays false.
            result = IsValidUserTopMargin(valAction, UserTopMargin, UserUseLetterPaperSize, UserPaperHeight, ref errorMessage) && result;
            result = IsValidUserBottomMargin(valAction, UserBottomMargin, UserUseLetterPaperSize, UserPaperHeight, ref errorMessage) && result;
            result = IsValidUserLeftMargin(valAction, UserLeftMargin, UserUseLetterPaperSize, UserPaperWidth, ref errorMessage) && result;
            result = IsValidUserRightMargin(valAction, UserRightMargin, UserUseLetterPaperSize, UserPaperWidth, ref errorMessage) && result;
            // The paper sizes are checked even when UserUseLetterPaperSize is true, so an
            // out-of-range stored custom size fails while letter is selected.
            result = IsValidUserPaperWidth(valAction, UserPaperWidth, ref errorMessage) && result;
            result = IsValidUserPaperHeight(valAction, UserPaperHeight, ref errorMessage) && result;
            // The message text can be non-empty only when result is false, since every message is
            // added together with a false return.
            outErrorMessage = errorMessage;
            return result;
        }
        #endregion Validaciones
    }
}
