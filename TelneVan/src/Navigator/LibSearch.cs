/*
 * Builds the input controls of a search form at run time: each AddControl method creates a Label,
 * TextBox or ComboBox at the given coordinates and adds it to the LibFrmSearch passed in. Text
 * boxes and combo boxes describe their search field in Tag as key=value pairs such as
 * "gDataType=date;pFn=Birth;", and they send key events to the form's own handlers. The public
 * overloads differ only in the data type written and in defaults such as a 20-pixel height. The
 * sort-order methods create no control; they store items and position on the form.
 */
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DefGen;

namespace TelneVan.Navigator 
{
    public class LibSearch
    { 	
        /// <summary>
        /// Stored as the DbValue of the item that DefaultSortOrderItem builds.
        /// </summary>
        private const string kDontUseSortOrder = "ARDontUseSOC";
        /// <summary>
        /// Exposed through NameForSortOrderComboBox. It uses the same "cmb" prefix that
        /// AddControlComboBox gives combo boxes.
        /// </summary>
        private const string kcmbSortOrderName = "cmbSortOrder";
		 
        /// <summary>
        /// Private constructor: the class is used only through its static members.
        /// </summary>
        private LibSearch()
        {
        }

        /// <summary>
        /// Adds a navy label whose background matches the form. Its Name is "lbl" plus the prompt
        /// after LibString.EraseInvalidCharsFromText is given the characters space, colon,
        /// semicolon, underscore, dot, tilde, slash and backslash. Text keeps the prompt as
        /// written. Width and height are applied only when AutoSize is off.
        /// </summary>
        public static void AddControlLabel(LibFrmSearch refForm,
			                               string valPrompt,
                                           bool valAutoSize,
                                           int valPointX,
                                           int valPointY,
                                           int valWidth,
                                           int valHeight)
        {
            Label lbl = new Label();
            string myPrompt = LibString.EraseInvalidCharsFromText(valPrompt, " :;_.~/\\");
            lbl.Name = "lbl" + myPrompt;
            lbl.Text = valPrompt;
            lbl.AutoSize = valAutoSize;
            lbl.ForeColor = System.Drawing.Color.Navy;
            lbl.BackColor = refForm.BackColor;
            lbl.Location = new System.Drawing.Point(valPointX, valPointY);
            if (!valAutoSize)
            {
                lbl.Size = new System.Drawing.Size(valWidth, valHeight);
            }
            refForm.Controls.Add(lbl);
        }

        /// <summary>
        /// Overload without a size. It passes 0 by 0, so a call with valAutoSize false produces a
        /// zero-sized label.
        /// </summary>
        public static void AddControlLabel(LibFrmSearch refForm,
			                               string valPrompt,
                                           bool valAutoSize,
                                           int valPointX,
                                           int valPointY)
        {
            LibSearch.AddControlLabel(refForm,
                                    valPrompt,
                                    valAutoSize,
                                    valPointX,
                                    valPointY,
                                    0,
                                    0);
        }

        /// <summary>
        /// Shared builder behind every text-box overload; Name is "txt" plus valName. Tag always
        /// starts with "gDataType=&lt;type&gt;;". When table and field are both non-empty it adds
        /// "pTn=&lt;table&gt;;pFn=&lt;field&gt;;", otherwise "pFn=&lt;valName&gt;;".
        /// AddControlConexionDate(form, "From", "Orders", "Date", ...) gives
        /// "gDataType=date;pTn=Orders;pFn=Date;", while AddControlDate(form, "From", ...) gives
        /// "gDataType=date;pFn=From;".
        /// </summary>
        private  static void AddControlTextBox(LibFrmSearch   refForm,
                                               string valName,
                                               int valMaxLength,
                                               int valPointX, 
                                               int valPointY, 
                                               int valWidth, 
                                               int valHeight,
                                               string valTableName,
                                               string valFieldName,
                                               string valDataType)
        {	 
			TextBox txt = new TextBox();
            txt.Name        = "txt" + valName;
            txt.Text        = "";
            txt.MaxLength   = valMaxLength;
            txt.BorderStyle = BorderStyle.FixedSingle;

            txt.Location =new System.Drawing.Point(valPointX,valPointY);
            txt.Size = new System.Drawing.Size(valWidth, valHeight);

            txt.Tag = "gDataType=" + valDataType + ";";

            if ((LibString.Len(valTableName) > 0) &&
                (LibString.Len(valFieldName) > 0))
            {
                txt.Tag = txt.Tag + "pTn=" + valTableName + ";" +
                                    "pFn=" + valFieldName + ";" ;
            }
            else
            {
                txt.Tag = txt.Tag + "pFn=" + valName + ";" ;
            }
            
			// Both KeyDown and KeyPress go to the form's handlers; the combo-box builder wires
			// only KeyDown.
			txt.KeyDown += new KeyEventHandler(refForm.ThisControlKeyDown);
            txt.KeyPress += new KeyPressEventHandler(refForm.ThisControlKeyPress);

              
            refForm.Controls.Add(txt);
        }


        /// <summary>
        /// Shared builder behind every combo-box overload; items are added in collection order and
        /// Name is "cmb" plus valName. No gDataType entry is written. Tag starts as null, which
        /// string concatenation treats as empty, so it holds only the pTn/pFn part.
        /// </summary>
        private  static void  AddControlComboBox(LibFrmSearch   refForm,
                                                 string valName,
                                                 LibCollRelatedStrings valItemsCollection,
                                                 int valPointX, 
                                                 int valPointY, 
                                                 int valWidth, 
                                                 int valHeight,
                                                 string valTableName,
                                                 string valFieldName)
        {
            ComboBox cmb = new ComboBox();
                cmb.Name = "cmb" + valName;
                
                for (int i = 0; i < valItemsCollection.Count; i++)
                {
                    cmb.Items.Add(valItemsCollection[i]);
                }
                cmb.Location=new System.Drawing.Point(valPointX, valPointY);
                cmb.Size = new System.Drawing.Size(valWidth, valHeight);

                if ((LibString.Len(valTableName) > 0) &&
                (LibString.Len(valFieldName) > 0))
                {
                    cmb.Tag = cmb.Tag + "pTn=" + valTableName + ";" +
                                        "pFn=" + valFieldName + ";";
                }
                else
                {
                    cmb.Tag = cmb.Tag + "pFn=" + valName + ";";
                }

                cmb.KeyDown +=new KeyEventHandler(refForm.ThisControlKeyDown);
                // An empty collection makes this assignment throw, so callers must pass at least
                // one item.
                cmb.SelectedIndex = 0;
                refForm.Controls.Add(cmb);
        }

        /// <summary>
        /// Free-text box with gDataType "alfanumeric" and no table link, so Tag names the field by
        /// valFieldName.
        /// </summary>
        public static void AddControlAlfanumeric(LibFrmSearch   refForm, 
                                                        string valFieldName, 
                                                        int valMaxLength, 
                                                        int valPointX, 
                                                        int valPointY, 
                                                        int valWidth, 
                                                        int valHeight)
        {
          LibSearch.AddControlTextBox(refForm, 
                                                   valFieldName, 
                                                   valMaxLength, 
                                                   valPointX, 
                                                   valPointY, 
                                                   valWidth, 
                                                   valHeight, 
                                                   "", 
                                                   "",
                                                   "alfanumeric");
        }

        /// <summary>
        /// Same as the previous overload with the default height of 20.
        /// </summary>
        public static void AddControlAlfanumeric(LibFrmSearch   refForm, 
                                                        string valFieldName, 
                                                        int valMaxLength, 
                                                        int valPointX, 
                                                        int valPointY, 
                                                        int valWidth)
        {
         AddControlTextBox(refForm, 
                                      valFieldName, 
                                      valMaxLength, 
                                      valPointX, 
                                      valPointY, 
                                      valWidth, 
                                      20, 
                                      "", 
                                      "",
                                      "alfanumeric");
        }


        /// <summary>
        /// Alphanumeric box tied to a table field. When valTableName and valFieldName are both
        /// non-empty, Tag carries them and valName only sets the control's Name. If either is
        /// empty, Tag falls back to pFn=valName.
        /// </summary>
        public static void AddControlConexionAlfanumeric(LibFrmSearch           refForm, 
                                                         string valName, 
                                                         int valMaxLength,
                                                         string valTableName,
                                                         string valFieldName,
                                                         int valPointX,
                                                         int valPointY, 
                                                         int valWidth, 
                                                         int valHeight)
        {
            AddControlTextBox(refForm, 
                                      valName, 
                                      valMaxLength, 
                                      valPointX, 
                                      valPointY, 
                                      valWidth, 
                                      valHeight,
                                      valTableName,
                                      valFieldName,
                                      "alfanumeric");
        }

        /// <summary>
        /// Default-height (20) form of the previous overload.
        /// </summary>
        public static void AddControlConexionAlfanumeric(LibFrmSearch           refForm, 
                                                         string valName, 
                                                         int valMaxLength,
                                                         string valTableName,
                                                         string valFieldName,
                                                         int valPointX,
                                                         int valPointY, 
                                                         int valWidth)
        {
            AddControlTextBox(refForm, 
                                      valName, 
                                      valMaxLength, 
                                      valPointX, 
                                      valPointY, 
                                      valWidth, 
                                      20, 
                                      valTableName,
                                      valFieldName,
                                      "alfanumeric");
        }

              /// <summary>
              /// Same as AddControlAlfanumeric but writes gDataType "string".
              /// </summary>
              public static void AddControlString(LibFrmSearch  refForm,
                                                  string valFieldName, 
                                                  int valMaxLength, 
                                                  int valPointX, 
                                                  int valPointY, 
                                                  int valWidth, 
                                                  int valHeight)
        {
                LibSearch.AddControlTextBox(refForm, 
                                                valFieldName, 
                                                valMaxLength, 
                                                valPointX, 
                                                valPointY, 
                                                valWidth, 
                                                valHeight,
                                                "",
                                                "",
                                                "string");
        }

        /// <summary>
        /// Default-height (20) form of the previous overload.
        /// </summary>
        public static void AddControlString(LibFrmSearch refForm, 
                                            string valFieldName, 
                                            int valMaxLength, 
                                            int valPointX, 
                                            int valPointY, 
                                            int valWidth)
        {
            LibSearch.AddControlTextBox(refForm, 
                                                valFieldName, 
                                                valMaxLength, 
                                                valPointX, 
                                                valPointY, 
                                                valWidth, 
                                                20,
                                                "",
                                                "",
                                                "string");
        }

        /// <summary>
        /// Text box tagged gDataType "textarea" with the caller's height.
        /// </summary>
        public static void AddControlTextArea(LibFrmSearch refForm, 
                                              string valFieldName, 
                                              int valMaxLength, 
                                              int valPointX, 
                                              int valPointY, 
                                              int valWidth, 
                                              int valHeight)
        {
            LibSearch.AddControlTextBox(refForm, 
                                                valFieldName, 
                                                valMaxLength, 
                                                valPointX, 
                                                valPointY, 
                                                valWidth, 
                                                valHeight,
                                                "",
                                                "",
                                                "textarea");
        }

        /// <summary>
        /// Default-height (20) form of the previous overload.
        /// </summary>
        public static void AddControlTextArea(LibFrmSearch refForm, 
                                                string valFieldName, 
                                                int valMaxLength, 
                                                int valPointX, 
                                                int valPointY, 
                                                int valWidth)
        {
            LibSearch.AddControlTextBox(refForm, 
                                                valFieldName, 
                                                valMaxLength, 
                                                valPointX, 
                                                valPointY, 
                                                valWidth, 
                                                20,
                                                "",
                                                "",
                                                "textarea");
        }

        /// <summary>
        /// Date box whose MaxLength of 10 fits a padded day, month and four-digit year such as
        /// "05/03/1999". Its height is fixed at 20.
        /// </summary>
        public static void  AddControlDate(LibFrmSearch refForm, 
                                           string valFieldName, 
                                           int valPointX, 
                                           int valPointY, 
                                           int valWidth)
        {
            LibSearch.AddControlTextBox(refForm, 
                                               valFieldName, 
                                               10, 
                                               valPointX, 
                                               valPointY, 
                                               valWidth, 
                                               20,
                                               "",
                                               "",
                                               "date");
        }

        /// <summary>
        /// Integer box with MaxLength 15. valAcceptNegative only chooses the data-type word: "int"
        /// when negatives are allowed, "intNoSign" otherwise. Nothing else differs between the
        /// branches.
        /// </summary>
        public static void  AddControlInteger(LibFrmSearch refForm, 
                                                  string valFieldName,
                                                  bool valAcceptNegative,
                                                  int valPointX, 
                                                  int valPointY, 
                                                  int valWidth)
        {
            if (valAcceptNegative)
            {
            LibSearch.AddControlTextBox(refForm, 
                                                valFieldName, 
                                                15, 
                                                valPointX, 
                                                valPointY, 
                                                valWidth, 
                                                20,
                                                "",
                                                "",
                                                "int");
            }
            else
            {
            LibSearch.AddControlTextBox(refForm, 
                                                valFieldName, 
                                                15, 
                                                valPointX, 
                                                valPointY, 
                                                valWidth, 
                                                20,
                                                "",
                                                "",
                                                "intNoSign");
            }
        }

        /// <summary>
        /// Overload that disallows negatives, so Tag reads gDataType=intNoSign.
        /// </summary>
        public static void AddControlInteger(LibFrmSearch refForm, 
                                                 string valFieldName,
                                                 int valPointX, 
                                                 int valPointY, 
                                                 int valWidth)
        {
         
            AddControlInteger(refForm,valFieldName,false,valPointX,valPointY,valWidth);
        }

        /// <summary>
        /// Combo box filled from the caller's collection with no table link, so Tag is
        /// "pFn=&lt;valFieldName&gt;;".
        /// </summary>
        public static void AddControlEnum(LibFrmSearch refForm, 
                                          string valFieldName,
                                          LibCollRelatedStrings valItemsCollection,
                                          int valPointX, 
                                          int valPointY, 
                                          int valWidth, 
                                          int valHeight)
        {
            LibSearch.AddControlComboBox(refForm, 
                                                 valFieldName,
                                                 valItemsCollection,
                                                 valPointX, 
                                                 valPointY, 
                                                 valWidth, 
                                                 valHeight,
                                                 "",
                                                 "");
        }


        /// <summary>
        /// Combo box whose items come from LibEBooleanForSearch.EnumItemsArray, with
        /// valAddSearchAll passed through. As with other unlinked combo boxes, Tag holds only pFn.
        /// </summary>
        public static void  AddControlBoolean(LibFrmSearch refForm, 
                                              string valFieldName,
                                              bool valAddSearchAll,
                                              int valPointX, 
                                              int valPointY, 
                                              int valWidth, 
                                              int valHeight)
        {
            // A fresh instance is created on each call only to obtain the item collection.
            LibEBooleanForSearch enumBS = new LibEBooleanForSearch();

            LibSearch.AddControlComboBox(refForm, 
                                                 valFieldName,
                                                 enumBS.EnumItemsArray(valAddSearchAll),
                                                 valPointX, 
                                                 valPointY, 
                                                 valWidth, 
                                                 valHeight,
                                                 "",
                                                 "");
        }

        /// <summary>
        /// Uses the default size of 80 by 20.
        /// </summary>
        public static void AddControlBoolean(LibFrmSearch refForm, 
                                             string valFieldName,
                                             bool valAddSearchAll,
                                             int valPointX, 
            int valPointY)
        {
         AddControlBoolean(refForm, valFieldName, valAddSearchAll, valPointX, valPointY, 80, 20);
        }

    #region

        /// <summary>
        /// Form name for a table's search list; "Client" gives "frmClientSearchList".
        /// </summary>
        public static string NameForSearchList(string valTableName)
        { 
            return  "frm" + valTableName + "SearchList";
        }
        
        /// <summary>
        /// Same pattern with the SearchSelect suffix; "Client" gives "frmClientSearchSelect".
        /// </summary>
        public static string NameForSearchSelect(string valTableName)
        {
            return  "frm" + valTableName + "SearchSelect";
        }

        /// <summary>
        /// Always returns 15.
        /// </summary>
        public static int PageSize()
        {
            return 15;
        }

        /// <summary>
        /// Builds the item that stands for the default ordering. Its display text is the sort order
        /// in parentheses, or the primary key when the sort order is empty, and its DbValue is
        /// kDontUseSortOrder. For example, key "Id" with an empty sort order displays "(Id)".
        /// </summary>
        internal static LibItemRelatedStrings DefaultSortOrderItem(string valNavPrimaryKey,
                                                                   string valNavSortOrder)
        {
            LibItemRelatedStrings i = new LibItemRelatedStrings();
            string sortOrder;
            if (LibString.Len(valNavSortOrder) > 0)
                sortOrder = valNavSortOrder;
            else
                sortOrder = valNavPrimaryKey;
            i.DisplayValue = "(" + sortOrder + ")";
            i.DbValue = kDontUseSortOrder;
            return i;
        }


        /// <summary>
        /// Read-only access to kcmbSortOrderName within this assembly.
        /// </summary>
        internal static string NameForSortOrderComboBox
        {
            get { return kcmbSortOrderName; }
        }

        /// <summary>
        /// Stores the items, position and initial index in the form's SortOrder properties instead
        /// of creating a ComboBox; no control is added here.
        /// </summary>
        public static void AddSortOrderComboBox(LibFrmSearch refForm,
                                                LibCollRelatedStrings valItemsCollection,
                                                int valPosX,int  valPosY,
                                                int valInitialIndex)
        {
            refForm.SortOrderComboBoxItems = valItemsCollection;
            refForm.SortOrderContainerPosX = valPosX;
            refForm.SortOrderContainerPosY = valPosY;
            refForm.SortOrderInitialIndex = valInitialIndex;
        }

        /// <summary>
        /// Overload passing -1 for both coordinates and for the initial index.
        /// </summary>
        public static void AddSortOrderComboBox(LibFrmSearch refForm,
                                                LibCollRelatedStrings valItemsCollection)
        {
            AddSortOrderComboBox(refForm, valItemsCollection, -1, -1, -1);
        }

        /// <summary>
        /// Overload passing -1 for both coordinates with the caller's initial index.
        /// </summary>
        public static void AddSortOrderComboBox(LibFrmSearch refForm,
                                                LibCollRelatedStrings valItemsCollection,
                                                int valSelectedIndex)
        {
            AddSortOrderComboBox(refForm, valItemsCollection, -1, -1, valSelectedIndex); 
        }


        /// <summary>
        /// String box linked to a table field, at the default height of 20. Tag gets pTn and pFn
        /// when both names are non-empty.
        /// </summary>
        public static void AddControlConexionString(LibFrmSearch   refForm, 
                                                                string valName, 
                                                                int valMaxLength,
                                                                string valTableName,
                                                                string valFieldName,
                                                                int valPointX, 
                                                                int valPointY, 
                                                                int valWidth)
        {
                LibSearch.AddControlTextBox(refForm, 
                                                    valName, 
                                                    valMaxLength, 
                                                    valPointX, 
                                                    valPointY, 
                                                    valWidth, 
                                                    20,
                                                    valTableName,
                                                    valFieldName,
                                                    "string");
        }


        /// <summary>
        /// Date box linked to a table field, with the same MaxLength of 10 and height of 20 as
        /// AddControlDate.
        /// </summary>
        public static void AddControlConexionDate(LibFrmSearch refForm,
                                                  string valName,
                                                  string valTableName,
                                                  string valFieldName,
                                                  int valPointX, 
                                                  int valPointY, 
                                                  int valWidth)
        {
                LibSearch.AddControlTextBox(refForm, 
                                                    valName, 
                                                    10, 
                                                    valPointX, 
                                                    valPointY, 
                                                    valWidth, 
                                                    20,
                                                    valTableName,
                                                    valFieldName,
                                                    "date");
        }

        /// <summary>
        /// Combo box linked to a table field. Tag has the pTn/pFn pair but no gDataType entry.
        /// </summary>
        public static void  AddControlConexionEnum(LibFrmSearch refForm,
                                                       string valName,
                                                       LibCollRelatedStrings valItemsCollection,
                                                       string valTableName,
                                                       string valFieldName,
                                                       int valPointX, 
                                                       int valPointY, 
                                                       int valWidth, 
                                                       int valHeight)
        {
                LibSearch.AddControlComboBox(refForm, 
                                                    valName,
                                                    valItemsCollection,
                                                    valPointX, 
                                                    valPointY, 
                                                    valWidth, 
                                                    valHeight,
                                                    valTableName,
                                                    valFieldName);
        }

        /// <summary>
        /// Boolean combo box linked to a table field, at the same fixed 80 by 20 size as the short
        /// AddControlBoolean overload.
        /// </summary>
        public static void AddControlConexionBoolean(LibFrmSearch refForm,
                                                     string valName,
                                                     bool valAddSearchAll,
                                                     string valTableName,
                                                     string valFieldName,
                                                     int valPointX, 
                                                     int valPointY)
        {
            LibEBooleanForSearch enumBS = new LibEBooleanForSearch();

            LibSearch.AddControlComboBox(refForm, 
                                                        valName,
                                                        enumBS.EnumItemsArray(valAddSearchAll),
                                                        valPointX, 
                                                        valPointY, 
                                                        80, 
                                                        20,
                                                        valTableName,
                                                        valFieldName);
        }


    #endregion
    } 
}
