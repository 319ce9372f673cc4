/*
 * Search list of the navigators. The navigator draws its criteria on the form through its
 * GL_CreateControls hook (LibSearch.AddControl* put labels, text boxes and combo boxes straight
 * into Controls, tagged "gDataType=..;pTn=..;pFn=..;", and AddSortOrderComboBox fills the four
 * SortOrder* properties); this form places the sort-order combo, the buttons and the grid below
 * them. Buscar (F4) turns the criteria into a WHERE clause and fills the grid with
 * GL_SqlSearchForFillGrid, its columns laid out by GL_GridFieldsFormat (enum columns shown by
 * their display values). Escoger (F6, Enter or a double click on the grid) then either
 *  - InitLookAndFeel mode: runs the action through GL_DoActionOnSelectedRecord, passing a
 *    "SELECT *" with the same WHERE and ORDER BY and the chosen row's position, which the
 *    navigator feeds to SearchBetweenRecordsForListEdit; the list stays open and is searched again
 *    (ResyncList) when the input form it opened closes; or
 *  - InitLookAndFeelForSelect mode (modal, for ShowListSelect): loads the chosen row into the
 *    navigator and closes, returning true. A starting value that matches exactly one row is chosen
 *    without showing the list.
 * Rows keep the query's order (the columns cannot be sorted), so a grid row's index is its
 * position in that SELECT *.
 * Plain code-built form (no resources).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DefGen;

namespace TelneVan.Navigator
{
    /// <summary>
    /// Each public Init method runs once after construction and goes through PrepareForm, which
    /// lets the navigator draw its criteria before LayOutControls measures them, then runs the
    /// first search.
    /// </summary>
    public class LibFrmSearch : System.Windows.Forms.Form
    {
        #region Variables
        //-------------------------------------------------------------------------------------
        private const int kMargin = 10;
        /// <summary>
        /// Supplies the criteria controls, the list SQL, the grid format and receives the chosen
        /// row; it is set only by PrepareForm, so every search and choice needs an Init call first.
        /// </summary>
        private LibBaseNavigator mNavigator;
        /// <summary>
        /// Passed to GL_SqlSearchForFillGrid and GL_DoActionOnSelectedRecord; select mode forces
        /// Escoger.
        /// </summary>
        private eAccionSR mAction;
        private string mRecordName;
        /// <summary>
        /// Used in the FROM of SqlForInput and to qualify criteria fields that have no pTn.
        /// </summary>
        private string mTableName;
        /// <summary>
        /// ANDed in front of the criteria; InitLookAndFeel empties it so only select mode applies
        /// one.
        /// </summary>
        private string mFixedWhereClause;
        /// <summary>
        /// Decides in ChooseRow between loading the record and closing, or running the action and
        /// staying open.
        /// </summary>
        private bool mIsSelectMode;
        /// <summary>
        /// Return value of InitLookAndFeelForSelect; becomes true only when the navigator accepted
        /// the chosen row.
        /// </summary>
        private bool mRecordWasChosen;
        /// <summary>
        /// Clauses of the last search; ResyncList and ChooseRow reuse them, so a row position
        /// always refers to the query that filled the grid even if the criteria boxes were edited
        /// afterwards without searching.
        /// </summary>
        private string mWhereClause;
        private string mOrderByClause;
        /// <summary>
        /// Raw query result; the grid shows the string copy built by DisplayTable with the rows in
        /// the same order, so a grid index is also an index here.
        /// </summary>
        private DataTable mResult;
        /// <summary>
        /// Always item 0 of the sort combo; BuildOrderByClause treats choosing it as keeping the
        /// navigator's own order.
        /// </summary>
        private LibItemRelatedStrings mDefaultSortOrderItem;
        private LibCollRelatedStrings mSortOrderComboBoxItems;
        private int mSortOrderContainerPosX;
        private int mSortOrderContainerPosY;
        private int mSortOrderInitialIndex;
        /// <summary>
        /// Every control in Controls that is not in this list is taken as a criteria control drawn
        /// by the navigator.
        /// </summary>
        private List<Control> mOwnControls;
        private Label lblSortOrder;
        private ComboBox cmbSortOrder;
        private Button btnSearch;
        private Label lblRecordCount;
        private DataGridView grdList;
        private Button btnChoose;
        private Button btnExit;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmSearch()
        {
            InitializeComponent();
            // Built after InitializeComponent so the list holds the created controls and not
            // nulls.
            mOwnControls = new List<Control>(new Control[] { lblSortOrder, cmbSortOrder, btnSearch, lblRecordCount, grdList, btnChoose, btnExit });
            mAction = eAccionSR.Consultar;
            mRecordName = "";
            mTableName = "";
            mFixedWhereClause = "";
            mWhereClause = "";
            mOrderByClause = "";
            // -1 in the three sort-order settings means not set, and LayOutControls then places
            // and selects by default.
            mSortOrderContainerPosX = -1;
            mSortOrderContainerPosY = -1;
            mSortOrderInitialIndex = -1;
        }
        #endregion //Constructores

        #region Propiedades
        //-------------------------------------------------------------------------------------
        // Opciones de orden que ofrece el navegador (LibSearch.AddSortOrderComboBox); nulo si no
        // ofrece ninguna.
        public LibCollRelatedStrings SortOrderComboBoxItems
        {
            get { return mSortOrderComboBoxItems; }
            set { mSortOrderComboBoxItems = value; }
        }
        //-------------------------------------------------------------------------------------
        // Posición del combo de orden; -1 lo coloca debajo de los criterios.
        public int SortOrderContainerPosX
        {
            // Used only when both X and Y are zero or more; one negative coordinate puts the combo
            // under the criteria.
            get { return mSortOrderContainerPosX; }
            set { mSortOrderContainerPosX = value; }
        }
        //-------------------------------------------------------------------------------------
        public int SortOrderContainerPosY
        {
            get { return mSortOrderContainerPosY; }
            set { mSortOrderContainerPosY = value; }
        }
        //-------------------------------------------------------------------------------------
        // Índice inicial dentro de SortOrderComboBoxItems; -1 usa el orden del navegador.
        public int SortOrderInitialIndex
        {
            // Values at or beyond the item count fall back to the default order too.
            get { return mSortOrderInitialIndex; }
            set { mSortOrderInitialIndex = value; }
        }
        #endregion //Propiedades

        #region Windows Form Designer generated code
        //-------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.lblSortOrder = new System.Windows.Forms.Label();
            this.cmbSortOrder = new System.Windows.Forms.ComboBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.lblRecordCount = new System.Windows.Forms.Label();
            this.grdList = new System.Windows.Forms.DataGridView();
            this.btnChoose = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.grdList)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSortOrder
            // 
            this.lblSortOrder.AutoSize = true;
            this.lblSortOrder.ForeColor = System.Drawing.Color.Navy;
            this.lblSortOrder.Name = "lblSortOrder";
            this.lblSortOrder.Text = "Ordenar por";
            this.lblSortOrder.Visible = false;
            // 
            // cmbSortOrder
            // 
            this.cmbSortOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSortOrder.Name = LibSearch.NameForSortOrderComboBox;
            this.cmbSortOrder.Size = new System.Drawing.Size(200, 21);
            this.cmbSortOrder.Visible = false;
            this.cmbSortOrder.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ThisControlKeyDown);
            // 
            // btnSearch
            // 
            this.btnSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(104, 24);
            this.btnSearch.Text = "Buscar (F4)";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            this.btnSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ThisControlKeyDown);
            // 
            // lblRecordCount
            // 
            this.lblRecordCount.ForeColor = System.Drawing.Color.Navy;
            this.lblRecordCount.Name = "lblRecordCount";
            this.lblRecordCount.Size = new System.Drawing.Size(240, 16);
            this.lblRecordCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // grdList
            // 
            this.grdList.AllowUserToAddRows = false;
            this.grdList.AllowUserToDeleteRows = false;
            this.grdList.AllowUserToOrderColumns = false;
            this.grdList.AllowUserToResizeRows = false;
            this.grdList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grdList.AutoGenerateColumns = false;
            this.grdList.BackgroundColor = System.Drawing.Color.White;
            this.grdList.MultiSelect = false;
            this.grdList.Name = "grdList";
            this.grdList.ReadOnly = true;
            this.grdList.RowHeadersVisible = false;
            this.grdList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdList.StandardTab = true;
            this.grdList.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdList_CellDoubleClick);
            this.grdList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.grdList_KeyDown);
            // 
            // btnChoose
            // 
            this.btnChoose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChoose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChoose.Name = "btnChoose";
            this.btnChoose.Size = new System.Drawing.Size(112, 24);
            this.btnChoose.Text = "Escoger (F6)";
            this.btnChoose.Click += new System.EventHandler(this.btnChoose_Click);
            this.btnChoose.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ThisControlKeyDown);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(112, 24);
            this.btnExit.Text = "Salir (Esc)";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            this.btnExit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ThisControlKeyDown);
            // 
            // LibFrmSearch
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(640, 420);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnChoose);
            this.Controls.Add(this.grdList);
            this.Controls.Add(this.lblRecordCount);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.cmbSortOrder);
            this.Controls.Add(this.lblSortOrder);
            this.MinimizeBox = false;
            this.Name = "LibFrmSearch";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LibFrmSearch";
            this.Load += new System.EventHandler(this.LibFrmSearch_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LibFrmSearch_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.grdList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion //Windows Form Designer generated code

        #region Metodos Publicos
        //-------------------------------------------------------------------------------------
        // Lista para ejecutar valAction sobre el registro que se escoja.
        public void InitLookAndFeel(eAccionSR valAction, string valRecordName, string valTableName, LibBaseNavigator valNavigator)
        {
            // Clears what a select-mode use could have left; mRecordWasChosen plays no part in
            // this mode.
            mIsSelectMode = false;
            mFixedWhereClause = "";
            PrepareForm(valAction, valRecordName, valTableName, valNavigator);
            // Caption is the action name from LibEAccionSR.ToString followed by the key.
            btnChoose.Text = LibEAccionSR.ToString(valAction) + " (F6)";
            // The list opens filled, using whatever values the navigator put into the criteria
            // controls.
            SearchAndFillGrid();
        }
        //-------------------------------------------------------------------------------------
        // Lista modal para escoger un registro, que queda cargado en valNavigator. valFieldValue
        // es el valor inicial del criterio valFieldName y valFixedWhereClause una condición que
        // se añade siempre. Devuelve verdadero si se escogió un registro.
        public bool InitLookAndFeelForSelect(string valMessageName, string valTableName, LibBaseNavigator valNavigator, string valFieldName, string valFieldValue, string valFixedWhereClause)
        {
            Control vCriteria;
            mIsSelectMode = true;
            mRecordWasChosen = false;
            mFixedWhereClause = valFixedWhereClause;
            // Select mode always runs as Escoger, whatever action the navigator uses elsewhere.
            PrepareForm(eAccionSR.Escoger, valMessageName, valTableName, valNavigator);
            btnChoose.Text = "Escoger (F6)";
            // Null when no criteria control carries pFn equal to valFieldName, and the start value
            // is then ignored.
            vCriteria = CriteriaControlForField(valFieldName);
            if (vCriteria != null && LibString.Len(valFieldValue, true) > 0)
            {
                SetCriteriaValue(vCriteria, valFieldValue);
                SearchAndFillGrid();
                // Exactly one match is chosen without showing the dialog; ChooseRow does not Close
                // because the form is not visible yet, and the result is false if the navigator
                // refused the row.
                if (mResult != null && mResult.Rows.Count == 1)
                {
                    ChooseRow(0);
                    return mRecordWasChosen;
                }
                // No match clears the criterion and searches again, so the dialog opens with the
                // full list; two or more matches keep the filtered list.
                if (mResult == null || mResult.Rows.Count == 0)
                {
                    SetCriteriaValue(vCriteria, "");
                    SearchAndFillGrid();
                }
            }
            else
            {
                SearchAndFillGrid();
            }
            // While LibRM.PendingRequest is set the dialog is skipped and the method returns
            // false, since no row was chosen on this path.
            if (!LibRM.PendingRequest)
            {
                // Modal; a successful choice closes it with mRecordWasChosen true, while Escape or
                // Salir leave it false.
                ShowDialog();
            }
            return mRecordWasChosen;
        }
        //-------------------------------------------------------------------------------------
        // KeyDown de los controles de criterio: Enter pasa al siguiente, F4 busca, F6 escoge y
        // Escape cierra.
        public void ThisControlKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    // Enter on a button keeps the button's own click; on any other control it
                    // moves focus like Tab and is suppressed so the key goes no further.
                    case Keys.Return:
                        if (!(sender is Button))
                        {
                            e.Handled = true;
                            e.SuppressKeyPress = true;
                            LibBaseApi.EnterLikeTab(this, sender, e.KeyCode);
                        }
                        break;
                    case Keys.F4:
                        e.Handled = true;
                        SearchAndFillGrid();
                        break;
                    // F6 chooses the grid's current row even while focus is in a criteria box.
                    case Keys.F6:
                        e.Handled = true;
                        ChooseCurrentRow();
                        break;
                    // In select mode closing here leaves the result false.
                    case Keys.Escape:
                        e.Handled = true;
                        Close();
                        break;
                }
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        //-------------------------------------------------------------------------------------
        // KeyPress de las cajas de texto: filtra las teclas según el tipo de dato del criterio.
        public void ThisControlKeyPress(object sender, KeyPressEventArgs e)
        {
            // A control without a Tag gives "" and falls through the switch, so it accepts any
            // key.
            string vDataType = TagValue(sender as Control, "gDataType");
            // Backspace and other control characters always pass so the text can still be edited.
            if (char.IsControl(e.KeyChar))
            {
                return;
            }
            switch (vDataType)
            {
                // The two integer types differ only in the flag given to
                // LibInOut.KeyIsValidForInt.
                case "int":
                    e.Handled = !LibInOut.KeyIsValidForInt(e, true);
                    break;
                case "intNoSign":
                    e.Handled = !LibInOut.KeyIsValidForInt(e, false);
                    break;
                // Only digits and the two separators; the whole date is checked when the WHERE
                // clause is built, and any other data type accepts every key.
                case "date":
                    e.Handled = !(char.IsDigit(e.KeyChar) || e.KeyChar == '/' || e.KeyChar == '-');
                    break;
            }
        }
        //-------------------------------------------------------------------------------------
        // Repite la última búsqueda conservando, si aún existe, la fila actual.
        public void ResyncList()
        {
            // Saved before FillGrid because rebinding the grid resets its current row.
            int vCurrentRow = (grdList.CurrentRow != null) ? grdList.CurrentRow.Index : 0;
            // FillGrid and not SearchAndFillGrid, so the stored clauses are reused and unsearched
            // edits in the criteria do not change the list.
            FillGrid();
            // Setting CurrentCell needs a row and a column; an empty result leaves no selection.
            if (grdList.Rows.Count > 0 && grdList.Columns.Count > 0)
            {
                // Clamped when the list shrank, e.g. saved row 7 with 5 rows left selects row 4.
                vCurrentRow = Math.Min(vCurrentRow, grdList.Rows.Count - 1);
                grdList.CurrentCell = grdList.Rows[vCurrentRow].Cells[0];
            }
        }
        #endregion //Metodos Publicos

        #region Metodos Privados
        //-------------------------------------------------------------------------------------
        private void PrepareForm(eAccionSR valAction, string valRecordName, string valTableName, LibBaseNavigator valNavigator)
        {
            mAction = valAction;
            mRecordName = valRecordName;
            mNavigator = valNavigator;
            mTableName = valTableName;
            // An empty table name falls back to the navigator's table.
            if (LibString.Len(mTableName) == 0)
            {
                mTableName = mNavigator.GetTableName();
            }
            Name = LibSearch.NameForSearchList(mTableName);
            Text = mRecordName + " - " + LibEAccionSR.ToString(mAction);
            // The navigator adds its criteria here and may fill the SortOrder* properties, so this
            // call must come before LayOutControls reads them.
            mNavigator.GL_CreateControls(this);
            // Default sort entry built from the navigator's primary key and sort fields.
            mDefaultSortOrderItem = LibSearch.DefaultSortOrderItem(mNavigator.PrimaryKeyFields(), mNavigator.SortOrderFields());
            LayOutControls();
        }
        //-------------------------------------------------------------------------------------
        // Coloca el combo de orden, los botones y la rejilla debajo de los criterios que dibujó
        // el navegador.
        private void LayOutControls()
        {
            // Starts at the margin, so with no criteria the sort row and buttons begin near the
            // top.
            int vBottom = kMargin;
            int vRight = 0;
            foreach (Control vControl in Controls)
            {
                // Only the navigator's controls count, giving the lowest and rightmost edge to
                // place the rest below.
                if (!mOwnControls.Contains(vControl))
                {
                    vBottom = Math.Max(vBottom, vControl.Bottom);
                    vRight = Math.Max(vRight, vControl.Right);
                }
            }
            if (mSortOrderComboBoxItems != null && mSortOrderComboBoxItems.Count > 0)
            {
                // Cleared first so a second layout does not duplicate items; the default order is
                // item 0, which shifts the navigator's items by one.
                cmbSortOrder.Items.Clear();
                cmbSortOrder.Items.Add(mDefaultSortOrderItem);
                foreach (LibItemRelatedStrings vItem in mSortOrderComboBoxItems)
                {
                    cmbSortOrder.Items.Add(vItem);
                }
                // The initial index counts only the navigator's items, hence +1: index 0 selects
                // combo item 1, and an out-of-range value selects the default.
                if (mSortOrderInitialIndex >= 0 && mSortOrderInitialIndex < mSortOrderComboBoxItems.Count)
                {
                    cmbSortOrder.SelectedIndex = mSortOrderInitialIndex + 1;
                }
                else
                {
                    cmbSortOrder.SelectedIndex = 0;
                }
                // The label drops 3 pixels and the combo sits 3 pixels above it so their text
                // lines up.
                if (mSortOrderContainerPosX >= 0 && mSortOrderContainerPosY >= 0)
                {
                    lblSortOrder.Location = new Point(mSortOrderContainerPosX, mSortOrderContainerPosY + 3);
                }
                else
                {
                    lblSortOrder.Location = new Point(kMargin, vBottom + 8 + 3);
                }
                // The combo starts 80 pixels right of the label, leaving room for "Ordenar por".
                cmbSortOrder.Location = new Point(lblSortOrder.Left + 80, lblSortOrder.Top - 3);
                lblSortOrder.Visible = true;
                cmbSortOrder.Visible = true;
                // A combo placed by custom coordinates below the criteria still pushes the buttons
                // down.
                vBottom = Math.Max(vBottom, cmbSortOrder.Bottom);
                vRight = Math.Max(vRight, cmbSortOrder.Right);
            }
            btnSearch.Location = new Point(kMargin, vBottom + kMargin);
            lblRecordCount.Location = new Point(btnSearch.Right + kMargin, btnSearch.Top + 4);
            // Height adds below the search button the 260-pixel grid and a 24-pixel button row
            // with kMargin between, e.g. a button bottom at 80 gives 80 + 10 + 260 + 10 + 24 + 10
            // = 394; width is at least 640.
            ClientSize = new Size(Math.Max(640, vRight + kMargin), btnSearch.Bottom + kMargin + 260 + kMargin + 24 + kMargin);
            grdList.Location = new Point(kMargin, btnSearch.Bottom + kMargin);
            grdList.Size = new Size(ClientSize.Width - 2 * kMargin, 260);
            btnExit.Location = new Point(ClientSize.Width - kMargin - btnExit.Width, grdList.Bottom + kMargin);
            btnChoose.Location = new Point(btnExit.Left - kMargin - btnChoose.Width, btnExit.Top);
            // The computed size becomes the minimum; the grid and bottom buttons are anchored, so
            // enlarging the window only grows the grid.
            MinimumSize = Size;
            TabOrderAfterCriteria();
        }
        //-------------------------------------------------------------------------------------
        private void TabOrderAfterCriteria()
        {
            // Starting at 1000 puts these after any criteria control whose TabIndex is below 1000.
            int vTabIndex = 1000;
            cmbSortOrder.TabIndex = vTabIndex++;
            btnSearch.TabIndex = vTabIndex++;
            grdList.TabIndex = vTabIndex++;
            btnChoose.TabIndex = vTabIndex++;
            btnExit.TabIndex = vTabIndex;
        }
        //-------------------------------------------------------------------------------------
        // Devuelve el valor de una clave ("gDataType", "pTn", "pFn") del Tag de un criterio.
        private static string TagValue(Control valControl, string valKey)
        {
            // Tag is a semicolon list of key=value pairs, e.g. "gDataType=int;pTn=T;pFn=Code;"
            // gives "Code" for pFn; a missing key or Tag gives "".
            string vTag;
            string vResult = "";
            if (valControl != null && valControl.Tag != null)
            {
                vTag = valControl.Tag.ToString();
                foreach (string vPair in LibString.Split(vTag, ";"))
                {
                    int vPos = LibString.InStr(vPair, "=");
                    // The key must match exactly; the value is everything after the first '=', so
                    // it may itself contain '='.
                    if (vPos > 0 && LibString.Mid(vPair, 0, vPos) == valKey)
                    {
                        vResult = LibString.Mid(vPair, vPos + 1);
                        break;
                    }
                }
            }
            return vResult;
        }
        //-------------------------------------------------------------------------------------
        private Control CriteriaControlForField(string valFieldName)
        {
            // First criteria control in Controls order whose pFn matches; null if none.
            Control vResult = null;
            foreach (Control vControl in Controls)
            {
                if (!mOwnControls.Contains(vControl) && LibString.S1IsEqualToS2(TagValue(vControl, "pFn"), valFieldName))
                {
                    vResult = vControl;
                    break;
                }
            }
            return vResult;
        }
        //-------------------------------------------------------------------------------------
        private static void SetCriteriaValue(Control refControl, string valValue)
        {
            // A combo selects the first item whose text or DbValue equals the value and keeps its
            // selection when none does; other controls just get the text.
            if (refControl is ComboBox)
            {
                ComboBox vComboBox = (ComboBox)refControl;
                foreach (object vItem in vComboBox.Items)
                {
                    LibItemRelatedStrings vRelated = vItem as LibItemRelatedStrings;
                    if (LibString.S1IsEqualToS2(vItem.ToString(), valValue) || (vRelated != null && vRelated.DbValue == valValue))
                    {
                        vComboBox.SelectedItem = vItem;
                        break;
                    }
                }
            }
            else
            {
                refControl.Text = valValue;
            }
        }
        //-------------------------------------------------------------------------------------
        // Arma la cláusula WHERE con los criterios que tienen valor.
        private string BuildWhereClause()
        {
            string vWhere = "";
            string vField;
            string vValue;
            foreach (Control vControl in Controls)
            {
                // Controls without pFn, such as the criteria labels, add nothing.
                if (mOwnControls.Contains(vControl) || LibString.Len(TagValue(vControl, "pFn")) == 0)
                {
                    continue;
                }
                vField = TagValue(vControl, "pFn");
                // Qualified with pTn when given, otherwise with the list's table, e.g. pFn=Code
                // with no pTn gives mTableName + ".Code".
                if (LibString.Len(TagValue(vControl, "pTn")) > 0)
                {
                    vField = TagValue(vControl, "pTn") + "." + vField;
                }
                else
                {
                    vField = mTableName + "." + vField;
                }
                // A combo adds a condition only for an item with a non-empty DbValue, so an item
                // with an empty DbValue means any value; its text is never used.
                if (vControl is ComboBox)
                {
                    LibItemRelatedStrings vItem = ((ComboBox)vControl).SelectedItem as LibItemRelatedStrings;
                    if (vItem != null && LibString.Len(vItem.DbValue) > 0)
                    {
                        vWhere = LibDb.Sql.SqlValueWithAnd(vWhere, vField, vItem.DbValue);
                    }
                    continue;
                }
                // Trimmed; a blank criterion adds nothing.
                vValue = LibString.Trim(vControl.Text);
                if (LibString.Len(vValue) == 0)
                {
                    continue;
                }
                switch (TagValue(vControl, "gDataType"))
                {
                    // Text fields match through the wildcard form of LibDb.Sql.
                    case "string":
                    case "textarea":
                        vWhere = LibDb.Sql.SqlValueWildCardWithAnd(vWhere, vField, vValue);
                        break;
                    // An invalid date or a non-numeric integer is dropped and the search runs
                    // without that criterion.
                    case "date":
                        if (LibInOut.IsInputDate(ref vValue, true, false))
                        {
                            vWhere = LibDb.Sql.SqlDateValueWithAnd(vWhere, vField, LibConvert.ToDate(vValue));
                        }
                        break;
                    case "int":
                    case "intNoSign":
                        if (LibConvert.IsNumeric(vValue))
                        {
                            vWhere = LibDb.Sql.SqlIntValueWithAnd(vWhere, vField, LibConvert.ToInt(vValue));
                        }
                        break;
                    // Any other data type compares as a plain value.
                    default:
                        vWhere = LibDb.Sql.SqlValueWithAnd(vWhere, vField, vValue);
                        break;
                }
            }
            // The fixed clause is put in parentheses before AND so an OR inside it cannot widen
            // the result, e.g. "A=1 OR B=2" with criterion C=3 gives (A=1 OR B=2) AND C=3.
            if (LibString.Len(mFixedWhereClause, true) > 0)
            {
                if (LibString.Len(vWhere) > 0)
                {
                    vWhere = "(" + mFixedWhereClause + ") AND " + vWhere;
                }
                else
                {
                    vWhere = mFixedWhereClause;
                }
            }
            if (LibString.Len(vWhere, true) > 0)
            {
                // Leading space lets the clause be appended straight after the table name.
                vWhere = " WHERE " + vWhere;
            }
            return vWhere;
        }
        //-------------------------------------------------------------------------------------
        private string BuildOrderByClause()
        {
            // The navigator's order is the default; a combo item other than the default with a
            // DbValue replaces it, and a hidden empty combo has no SelectedItem, so the default
            // applies.
            string vOrderBy = mNavigator.SortOrderFields();
            LibItemRelatedStrings vItem = cmbSortOrder.SelectedItem as LibItemRelatedStrings;
            if (vItem != null && vItem != mDefaultSortOrderItem && LibString.Len(vItem.DbValue) > 0)
            {
                vOrderBy = vItem.DbValue;
            }
            // With no order at all the clause is empty and rows come in the database's order.
            if (LibString.Len(vOrderBy, true) > 0)
            {
                vOrderBy = " ORDER BY " + vOrderBy;
            }
            return vOrderBy;
        }
        //-------------------------------------------------------------------------------------
        private string SqlForList()
        {
            // A navigator with no list fields gets SELECT *, so the grid shows every column.
            if (LibString.Len(mNavigator.GL_FieldsForList(), true) == 0)
            {
                return SqlForInput();
            }
            // The grid index is passed on as a position in SqlForInput, so this query must return
            // rows in the same order as that one.
            return mNavigator.GL_SqlSearchForFillGrid(mAction, mWhereClause, mOrderByClause);
        }
        //-------------------------------------------------------------------------------------
        // La misma búsqueda con todos los campos, para el navegador que carga el registro.
        private string SqlForInput()
        {
            // Built from the stored clauses, not from the current criteria.
            return "SELECT * FROM " + mTableName + mWhereClause + mOrderByClause;
        }
        //-------------------------------------------------------------------------------------
        private void SearchAndFillGrid()
        {
            // The clauses are rebuilt only here; ResyncList and ChooseRow reuse them.
            mWhereClause = BuildWhereClause();
            mOrderByClause = BuildOrderByClause();
            FillGrid();
            // Focus moves to the grid only when it has rows, so Enter then chooses; on no rows
            // focus stays for editing the criteria.
            if (grdList.Rows.Count > 0)
            {
                ActiveControl = grdList;
            }
        }
        //-------------------------------------------------------------------------------------
        private void FillGrid()
        {
            // The finally restores the cursor even when the query throws, and the exception then
            // reaches the caller's handler.
            Cursor = Cursors.WaitCursor;
            try
            {
                mResult = LibDb.Db.OpenResulsetAsTable(SqlForList());
                // A null result becomes an empty table, so the count reads 0 and Escoger is
                // disabled.
                if (mResult == null)
                {
                    mResult = new DataTable();
                }
                // Unbinding and clearing drop the previous search's columns; DisplayTable runs
                // before the new DataSource is set and adds the columns, which then bind by
                // DataPropertyName.
                grdList.DataSource = null;
                grdList.Columns.Clear();
                grdList.DataSource = DisplayTable(mResult);
                foreach (DataGridViewColumn vColumn in grdList.Columns)
                {
                    // Sorting stays off so a grid row's index keeps matching its position in the
                    // query.
                    vColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                }
                lblRecordCount.Text = LibConvert.ToStr(mResult.Rows.Count) + " registro(s) encontrado(s)";
                // ChooseCurrentRow also checks for a current row, so F6 and Enter on an empty list
                // do nothing.
                btnChoose.Enabled = mResult.Rows.Count > 0;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        //-------------------------------------------------------------------------------------
        // Tabla a mostrar: las columnas de GL_GridFieldsFormat, con los enumerados traducidos a
        // su texto; si el navegador no define formato se muestran las columnas tal como vienen.
        private DataTable DisplayTable(DataTable valResult)
        {
            LibCollFieldFormatForGrid vFormats = new LibCollFieldFormatForGrid();
            DataTable vDisplay = new DataTable();
            List<LibItemFieldFormatForGrid> vUsedFormats = new List<LibItemFieldFormatForGrid>();
            // The navigator fills the formats; only those whose column is in the result are kept,
            // in the navigator's order.
            mNavigator.GL_GridFieldsFormat(ref vFormats);
            for (int vIndex = 0; vIndex < vFormats.Count; vIndex++)
            {
                if (valResult.Columns.Contains(vFormats[vIndex].ColumnName))
                {
                    vUsedFormats.Add(vFormats[vIndex]);
                }
            }
            // No usable format shows every result column under its own name with a width of 15
            // characters.
            if (vUsedFormats.Count == 0)
            {
                foreach (DataColumn vSourceColumn in valResult.Columns)
                {
                    AddGridColumn(vSourceColumn.ColumnName, vSourceColumn.ColumnName, 15);
                    // Display columns are all strings, filled with text already formatted by
                    // CellText.
                    vDisplay.Columns.Add(vSourceColumn.ColumnName, typeof(string));
                }
                foreach (DataRow vSourceRow in valResult.Rows)
                {
                    DataRow vRow = vDisplay.NewRow();
                    foreach (DataColumn vSourceColumn in valResult.Columns)
                    {
                        // With no format only the null and date rules apply.
                        vRow[vSourceColumn.ColumnName] = CellText(vSourceRow[vSourceColumn], null);
                    }
                    vDisplay.Rows.Add(vRow);
                }
                return vDisplay;
            }
            foreach (LibItemFieldFormatForGrid vFormat in vUsedFormats)
            {
                AddGridColumn(vFormat.ColumnName, vFormat.ColumnHeader, vFormat.ColumnWidth);
                vDisplay.Columns.Add(vFormat.ColumnName, typeof(string));
            }
            foreach (DataRow vSourceRow in valResult.Rows)
            {
                DataRow vRow = vDisplay.NewRow();
                foreach (LibItemFieldFormatForGrid vFormat in vUsedFormats)
                {
                    vRow[vFormat.ColumnName] = CellText(vSourceRow[vFormat.ColumnName], vFormat);
                }
                vDisplay.Rows.Add(vRow);
            }
            return vDisplay;
        }
        //-------------------------------------------------------------------------------------
        private void AddGridColumn(string valColumnName, string valHeader, int valWidthInChars)
        {
            DataGridViewTextBoxColumn vColumn = new DataGridViewTextBoxColumn();
            vColumn.Name = valColumnName;
            vColumn.DataPropertyName = valColumnName;
            vColumn.HeaderText = valHeader;
            // Eight pixels per character with a 48-pixel floor, e.g. 15 gives 120 and 4 gives 48
            // instead of 32.
            vColumn.Width = Math.Max(48, valWidthInChars * 8);
            grdList.Columns.Add(vColumn);
        }
        //-------------------------------------------------------------------------------------
        private static string CellText(object valValue, LibItemFieldFormatForGrid valFormat)
        {
            string vResult;
            // Values LibConvert.IsNull reports as null show as an empty cell.
            if (LibConvert.IsNull(valValue))
            {
                return "";
            }
            if (valValue is DateTime)
            {
                return LibConvert.ToStr((DateTime)valValue);
            }
            // Decimals are rounded to the format's digits only when it asks for more than zero;
            // other decimals use ToString.
            if (valValue is decimal && valFormat != null && valFormat.DecimalDigits > 0)
            {
                return LibConvert.ToStr((decimal)valValue, valFormat.DecimalDigits);
            }
            vResult = valValue.ToString();
            // An enum value is shown by the DisplayValue of the item whose DbValue equals its
            // exact text; with no match the raw value stays.
            if (valFormat != null && valFormat.EnumValues != null)
            {
                foreach (LibItemRelatedStrings vItem in valFormat.EnumValues)
                {
                    if (vItem.DbValue == vResult)
                    {
                        vResult = vItem.DisplayValue;
                        break;
                    }
                }
            }
            return vResult;
        }
        //-------------------------------------------------------------------------------------
        private void ChooseCurrentRow()
        {
            // Skips when there is no current row or the grid has a row that mResult lacks.
            if (grdList.CurrentRow != null && mResult != null && grdList.CurrentRow.Index < mResult.Rows.Count)
            {
                ChooseRow(grdList.CurrentRow.Index);
            }
        }
        //-------------------------------------------------------------------------------------
        private void ChooseRow(int valRowPosition)
        {
            // Select mode loads the record and closes; when called before ShowDialog the form is
            // not visible, so nothing closes and InitLookAndFeelForSelect returns directly.
            if (mIsSelectMode)
            {
                // If the navigator refuses the row the list stays open and the result remains
                // false.
                if (mNavigator.SearchBetweenRecordsForListEdit(SqlForInput(), valRowPosition))
                {
                    mRecordWasChosen = true;
                    if (Visible)
                    {
                        Close();
                    }
                }
            }
            else
            {
                // Action mode leaves the list open; an input form opened from here calls
                // ResyncList when the user closes it.
                mNavigator.GL_DoActionOnSelectedRecord(this, mAction, SqlForInput(), valRowPosition);
            }
        }
        #endregion //Metodos Privados

        #region Eventos
        //-------------------------------------------------------------------------------------
        private void LibFrmSearch_Load(object sender, EventArgs e)
        {
            try
            {
                // As an MDI child the list goes to the top-left of the parent's client area
                // instead of the screen centre.
                if (IsMdiChild)
                {
                    StartPosition = FormStartPosition.Manual;
                    Location = new Point(0, 0);
                }
                // Paired with RemoveFormFromCollection on FormClosed; an error while registering
                // is ignored so the list still opens.
                LibApp.AddFormToCollection(this);
            }
            catch
            {
            }
        }
        //-------------------------------------------------------------------------------------
        private void LibFrmSearch_FormClosed(object sender, FormClosedEventArgs e)
        {
            LibApp.RemoveFormFromCollection(this);
        }
        //-------------------------------------------------------------------------------------
        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                SearchAndFillGrid();
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        //-------------------------------------------------------------------------------------
        private void btnChoose_Click(object sender, EventArgs e)
        {
            try
            {
                ChooseCurrentRow();
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        //-------------------------------------------------------------------------------------
        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }
        //-------------------------------------------------------------------------------------
        private void grdList_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // RowIndex -1 is a double click on the header and chooses nothing.
                if (e.RowIndex >= 0)
                {
                    ChooseCurrentRow();
                }
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        //-------------------------------------------------------------------------------------
        private void grdList_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter chooses the row instead of moving down; every other key goes to
                // ThisControlKeyDown, so F4, F6 and Escape also work from the grid.
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    ChooseCurrentRow();
                }
                else
                {
                    ThisControlKeyDown(sender, e);
                }
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        #endregion //Eventos
    }
}
