/*
 * Supplies the custom-report runtime: two LibEnum subclasses give text for command-line keys and
 * project types, LibDynamicControls builds WinForms controls at run time, and LibDefCrp reads
 * launch settings from a command line. Each generated input control stores its data type and field
 * name in its Tag as key=value; pairs, which ControlDataType and ControlFieldName parse back.
 * LibDefCrp matches name=value pairs in a command-line string and stores each recognised one in
 * shared static fields. It then validates all of them together and clears them all if any check
 * fails.
 */
using System.Windows.Forms;
using TelneVan.Base;
using System.Text.RegularExpressions;
using Syncfusion.Grid.Windows;


namespace TelneVan.CustomReport
{
    ///////////////////////////////
    // Enumerativos
    public class LibECmdLineArgs : LibEnum
    {
        public override string Name()
        {
            return "Argumentos de la línea de Comando";
        }
        /// <summary>
        /// Gives the upper-case key expected before '=' on the command line; an integer without a
        /// case yields an empty string, which the base-class fillers skip.
        /// </summary>
        public override string ToString(int enumValue)
        {
            eCmdLineArgs ItemToComapre = (eCmdLineArgs)enumValue;
            switch (ItemToComapre)
            {
                case eCmdLineArgs.ProjectType: return "PROJECTTYPE";
                case eCmdLineArgs.ProductInitials: return "PRODUCTINITIALS";
                case eCmdLineArgs.ProductVersion: return "PRODUCTVERSION";
                case eCmdLineArgs.ProductDbVersion: return "PRODUCTDBVERSION";
                case eCmdLineArgs.UserName: return "USERNAME";
                case eCmdLineArgs.GlobalValues: return "GLOBALVALUES";
                default: return "";
            }
        }
        /// <summary>
        /// The base class walks 0 through 6.
        /// </summary>
        public override int LastEnum()
        {
            return 6;
        }
        /// <summary>
        /// Creates an instance so a typed value can reach the instance ToString override.
        /// </summary>
        public static string ToString(eCmdLineArgs valValue)
        {
            LibEnum vEnum = new LibECmdLineArgs();
            return vEnum.ToString((int)valValue);
        }
    }
    public class LibEAppType : LibEnum
    {
        public override string Name()
        {
            return "Tipo de Proyecto";
        }
        /// <summary>
        /// NotAssigned is what ClearInfo restores and what IsValidInfoOfDefProg rejects.
        /// </summary>
        public override string ToString(int enumValue)
        {
            eAppType ItemToComapre = (eAppType)enumValue;
            switch (ItemToComapre)
            {
                case eAppType.TCS: return "CS";
                case eAppType.TVB: return "VB";
                case eAppType.NotAssigned: return "Sin Asignar";
                default: return "";
            }
        }
        public override int LastEnum()
        {
            return 2;
        }
        public static string ToString(eAppType valValue)
        {
            LibEnum vEnum = new LibEAppType();
            return vEnum.ToString((int)valValue);
        }
    }

    
    // Libreria con Métodos Estaticos
    public class LibDynamicControls
    {


        /// <summary>
        /// Adds a navy label at the given point with the form's back colour, named lbl plus the
        /// prompt after EraseInvalidCharsFromText with the listed characters.
        /// </summary>
        public static void AddControlLabel(Form refForm, string valPrompt, bool valAutoSize, int valPointX, int valPointY, int valWidth, int valHeight)
        {
            Label vNewLbl;
            string vNameLabel;
            vNewLbl = new Label();
            vNameLabel = LibString.EraseInvalidCharsFromText(valPrompt, " :;_.~/\\");
            vNewLbl.Name = "lbl" + vNameLabel;
            vNewLbl.Text = valPrompt;
            vNewLbl.AutoSize = valAutoSize;
            vNewLbl.ForeColor = System.Drawing.Color.Navy;
            vNewLbl.BackColor = refForm.BackColor;
            vNewLbl.Location = new System.Drawing.Point(valPointX, valPointY);
            // Width and height are applied only when AutoSize is off; with AutoSize off, the short
            // overload's 0, 0 would give a zero-size label.
            if (!valAutoSize)
            {
                vNewLbl.Size = new System.Drawing.Size(valWidth, valHeight);
            }
            refForm.Controls.Add(vNewLbl);
        }


        public static void AddControlLabel(Form refForm, string valPrompt, bool valAutoSize, int valPointX, int valPointY)
        {
            AddControlLabel(refForm, valPrompt, valAutoSize, valPointX, valPointY, 0, 0);
        }


        /// <summary>
        /// Every text-box helper ends here; the Tag records the data type and field as key=value
        /// pairs ending in ';' for the Tag readers below.
        /// </summary>
        private static void AddControlTextBox(Form refForm, string valName, int valMaxLength, int valPointX, int valPointY, int valWidth, int valHeight, string valTableName, string valFieldName, string valDataType)
        {
            TextBox vNewTxt;
            vNewTxt = new TextBox();
            vNewTxt.Name = "txt" + valName;
            vNewTxt.Text = "";
            vNewTxt.MaxLength = valMaxLength;
            vNewTxt.BorderStyle = BorderStyle.FixedSingle;
            vNewTxt.Location = new System.Drawing.Point(valPointX, valPointY);
            vNewTxt.Size = new System.Drawing.Size(valWidth, valHeight);
            vNewTxt.Tag = "gDataType=" + valDataType + ";";
            // With both table and field given, the Tag reads e.g.
            // gDataType=alfanumeric;pTn=Clientes;pFn=Codigo; and ControlFieldName yields
            // Clientes.Codigo. Otherwise valName is used as the field, e.g.
            // gDataType=string;pFn=Nombre;.
            if ((LibString.Len(valTableName) > 0) && (LibString.Len(valFieldName) > 0))
            {
                vNewTxt.Tag = vNewTxt.Tag + "pTn=" + valTableName + ";" + "pFn=" + valFieldName + ";";
            }
            else
            {
                vNewTxt.Tag = vNewTxt.Tag + "pFn=" + valName + ";"; 
            }
            refForm.Controls.Add(vNewTxt);
        }


        private static void AddControlComboBox(Form refForm, string valName, LibCollRelatedStrings valItemsCollection, int valPointX, int valPointY, int valWidth, int valHeight, string valDataType)
        {
            ComboBox vNewCmb;
            int i;
            vNewCmb = new ComboBox();
            vNewCmb.Name = "cmb" + valName;
            // Adds each item object as it is, so SelectedElementInComboBoxToDbValue can cast the
            // selection back and read its database value.
            for (i = 0; i < valItemsCollection.Count; i++)
            {
                vNewCmb.Items.Add(valItemsCollection[i]);
            }
            vNewCmb.Location = new System.Drawing.Point(valPointX, valPointY);
            vNewCmb.Size = new System.Drawing.Size(valWidth, valHeight);
            // The Tag is still null here, so the concatenation yields just
            // gDataType=...;pFn=name;.
            vNewCmb.Tag = "gDataType=" + valDataType + ";" + vNewCmb.Tag + "pFn=" + valName + ";";
            // The collection must not be empty: setting index 0 on an empty combo throws.
            vNewCmb.SelectedIndex = 0;
            refForm.Controls.Add(vNewCmb);
        }


        public static void AddControlAlfanumeric(Form refForm, string valFieldName, int valMaxLength, int valPointX, int valPointY, int valWidth, int valHeight)
        {
            AddControlTextBox(refForm, valFieldName, valMaxLength, valPointX, valPointY, valWidth, valHeight, "", "", "alfanumeric");
        }


        /// <summary>
        /// Overloads without a height use 20 pixels.
        /// </summary>
        public static void AddControlAlfanumeric(Form refForm, string valFieldName, int valMaxLength, int valPointX, int valPointY, int valWidth)
        {
            AddControlTextBox(refForm, valFieldName, valMaxLength, valPointX, valPointY, valWidth, 20, "", "", "alfanumeric");
        }


        /// <summary>
        /// Tags the box with a table and a field, so ControlFieldName returns table.field while the
        /// control itself is named after valName.
        /// </summary>
        public static void AddControlConexionAlfanumeric(Form refForm, string valName, int valMaxLength, string valTableName, string valFieldName, int valPointX, int valPointY, int valWidth, int valHeight)
        {
            AddControlTextBox(refForm, valName, valMaxLength, valPointX, valPointY, valWidth, valHeight, valTableName, valFieldName, "alfanumeric");
        }


        public static void AddControlConexionAlfanumeric(Form refForm, string valName, int valMaxLength, string valTableName, string valFieldName, int valPointX, int valPointY, int valWidth)
        {
            AddControlTextBox(refForm, valName, valMaxLength, valPointX, valPointY, valWidth, 20, valTableName, valFieldName, "alfanumeric");
        }


        public static void AddControlString(Form refForm, string valFieldName, int valMaxLength, int valPointX, int valPointY, int valWidth, int valHeight)
        {
            AddControlTextBox(refForm, valFieldName, valMaxLength, valPointX, valPointY, valWidth, valHeight, "", "", "string");
        }


        public static void AddControlString(Form refForm, string valFieldName, int valMaxLength, int valPointX, int valPointY, int valWidth)
        {
            AddControlTextBox(refForm, valFieldName, valMaxLength, valPointX, valPointY, valWidth, 20, "", "", "string");
        }


        public static void AddControlTextArea(Form refForm, string valFieldName, int valMaxLength, int valPointX, int valPointY, int valWidth, int valHeight)
        {
            AddControlTextBox(refForm, valFieldName, valMaxLength, valPointX, valPointY, valWidth, valHeight, "", "", "textarea");
        }


        public static void AddControlTextArea(Form refForm, string valFieldName, int valMaxLength, int valPointX, int valPointY, int valWidth)
        {
            AddControlTextBox(refForm, valFieldName, valMaxLength, valPointX, valPointY, valWidth, 20, "", "", "textarea");
        }


        public static void AddControlDate(Form refForm, string valFieldName, int valPointX, int valPointY, int valWidth)
        {
            // Max length 10 fits one date in dd/MM/yyyy form, the format AddControlDTP also shows.
            AddControlTextBox(refForm, valFieldName, 10, valPointX, valPointY, valWidth, 20, "", "", "date");
        }


        /// <summary>
        /// Both cases allow 15 characters; only the Tag type differs, int when negatives are
        /// allowed and intNoSign otherwise.
        /// </summary>
        public static void AddControlInteger(Form refForm, string valFieldName, bool valAcceptNegative, int valPointX, int valPointY, int valWidth)
        {
            if (valAcceptNegative)
            {
                AddControlTextBox(refForm, valFieldName, 15, valPointX, valPointY, valWidth, 20, "", "", "int");
            }
            else
            {
                AddControlTextBox(refForm, valFieldName, 15, valPointX, valPointY, valWidth, 20, "", "", "intNoSign");
            }
        }


        public static void AddControlInteger(Form refForm, string valFieldName, int valPointX, int valPointY, int valWidth)
        {
            // Defaults to rejecting negatives.
            AddControlInteger(refForm, valFieldName, false, valPointX, valPointY, valWidth);
        }


        public static void AddControlEnum(Form refForm, string valFieldName, LibCollRelatedStrings valItemsCollection, int valPointX, int valPointY, int valWidth, int valHeight)
        {
            AddControlComboBox(refForm, valFieldName, valItemsCollection, valPointX, valPointY, valWidth, valHeight, "enum");
        }


        /// <summary>
        /// Items come from LibEBooleanForSearch, with the search-all entry first when requested;
        /// the shorter overload sizes the combo at 80 by 20.
        /// </summary>
        public static void AddControlBoolean(Form refForm, string valFieldName, bool valAddSearchAll, int valPointX, int valPointY, int valWidth, int valHeight)
        {
            TelneVan.DefGen.LibEBooleanForSearch vEnumForCombo = new TelneVan.DefGen.LibEBooleanForSearch();
            AddControlComboBox(refForm, valFieldName, vEnumForCombo.EnumItemsArray(valAddSearchAll), valPointX, valPointY, valWidth, valHeight, "boolean");
        }


        public static void AddControlBoolean(Form refForm, string valFieldName, bool valAddSearchAll, int valPointX, int valPointY)
        {
            AddControlBoolean(refForm, valFieldName, valAddSearchAll, valPointX, valPointY, 80, 20);
        }


        public static string ControlDataType(Control vControl)
        {
            string vDataType;
            vDataType = "";
            // A control without a Tag gives an empty string.
            if (vControl.Tag != null) vDataType = SubTagValue(vControl.Tag.ToString(), "gDataType");
            return vDataType;
        }


        /// <summary>
        /// Joins table and field with a dot when a pTn entry exists and otherwise returns the pFn
        /// value alone; a control without a Tag gives an empty string.
        /// </summary>
        public static string ControlFieldName(Control vControl)
        {
            string vFieldName, vTableName, vResult;
            vFieldName = "";
            vTableName = "";
            if (vControl.Tag != null)
            {
                vFieldName = SubTagValue(vControl.Tag.ToString(), "pFn");
                vTableName = SubTagValue(vControl.Tag.ToString(), "pTn");
            }
            if (LibString.Len(vTableName) > 0) vResult = vTableName + "." + vFieldName;
            else vResult = vFieldName;
            return vResult;
        }


        /// <summary>
        /// Finds key= in the Tag and returns the text after it up to the next ';': for the tag
        /// gDataType=int;pFn=Cantidad; and key pFn the result is Cantidad. The offset skips the key
        /// length plus one for the '='.
        /// </summary>
        private static string SubTagValue(string valTag, string valExpression)
        {
            string vResult = "";
            int pos = 0;
            pos = LibString.InStr(valTag, valExpression + "=");
            // When InStr reports no position of 0 or more, the result stays empty.
            if (pos >= 0)
            {
                vResult = LibString.Mid(valTag, pos + LibString.Len(valExpression) + 1);
                vResult = LibString.FirstToken(vResult, ";");
            }
            return vResult;
        }


        /// <summary>
        /// Expects a combo whose items are LibItemRelatedStrings, as AddControlComboBox builds,
        /// with an item selected. It casts the selection and returns its DbValue, which is empty
        /// for the search-all entry.
        /// </summary>
        public static string SelectedElementInComboBoxToDbValue(Control valControl)
        {
            string vResult;
            vResult = "";
            LibItemRelatedStrings vItemSel;
            ComboBox mycombobox;
            mycombobox = (ComboBox)valControl;
            vItemSel = (LibItemRelatedStrings)mycombobox.SelectedItem;
            vResult = vItemSel.DbValue;
            return vResult;
        }


        /// <summary>
        /// Adds a date picker fixed at 88 by 20 showing dd/MM/yyyy. It carries the same date type
        /// and pFn Tag entries as the text-box helpers, so the Tag readers treat both alike.
        /// </summary>
        public static void AddControlDTP(Form refForm, string valName, int valPointX, int valPointY)
        {
            DateTimePicker vNewDtp;
            string vDataType;
            vDataType = "date";
            vNewDtp = new DateTimePicker();
            vNewDtp.Name = "dtp" + valName;
            vNewDtp.CustomFormat = "dd/MM/yyyy";
            vNewDtp.Format = DateTimePickerFormat.Custom;
            vNewDtp.Location = new System.Drawing.Point(valPointX, valPointY);
            vNewDtp.Size = new System.Drawing.Size(88, 20);
            vNewDtp.Tag = "gDataType=" + vDataType + ";" + vNewDtp.Tag + "pFn=" + valName + ";";
            refForm.Controls.Add(vNewDtp);
        }
                
    }


    /// <summary>
    /// Keeps launch settings in static fields shared by the whole process; IsValidCmdLine fills
    /// them and clears them all when validation fails.
    /// </summary>
    public class LibDefCrp
    {


        private static eAppType mProjectType;
        private static string mProgramInitials;
        private static string mProgramVersion;
        private static string mUserName;
        private static string mGlobalValues;


        public static eAppType ProjectType
        {
            get { return mProjectType; }
            set { mProjectType = value; }
        }
        public static string ProgramInitials
        {
            get { return mProgramInitials; }
            set { mProgramInitials = value; }
        }
        public static string ProgramVersion
        {
            get { return mProgramVersion; }
            set { mProgramVersion = value; }
        }
        public static string UserName
        {
            get { return mUserName; }
            set { mUserName = value; }
        }
        public static string GlobalValues
        {
            get { return mGlobalValues; }
            set { mGlobalValues = value; }
        }


        /// <summary>
        /// Restores the state IsValidInfoOfDefProg treats as invalid: no project type and empty
        /// strings.
        /// </summary>
        public static void ClearInfo()
        {
            ProjectType = eAppType.NotAssigned;
            ProgramInitials = "";
            ProgramVersion = "";
            UserName = "";
            GlobalValues = "";
        }


        /// <summary>
        /// Returns true only when initials, version, project type and global values all pass, and
        /// any exception yields false. Fields are not reset first, so a key absent from valValue
        /// keeps whatever an earlier call stored.
        /// </summary>
        public static bool IsValidCmdLine(string valValue, int valExpectedGlobalValuesItemsCountForThisApp)
        {
            try
            {
                bool vResult = false;
                // Each match is one name=value pair whose value is word characters with optional
                // dot-separated parts, e.g. PRODUCTVERSION=5.10 or GLOBALVALUES=1.22.3.
                const string vRegExCmdLine = @"(?<name>\w+)=(?<value>\w+(\.*\w*)*)";
                Regex vRegEx = new Regex(vRegExCmdLine);
                Match vMatchRegEx;
                if (vRegEx.IsMatch(valValue))
                {
                    MatchCollection vMatches = vRegEx.Matches(valValue);
                    if (vMatches.Count > 0)
                    {
                        for (int i = 0; i < vMatches.Count; i++)
                        {
                            vMatchRegEx = vMatches[i];
                            FillDefProgValueFromRegExGroups(vMatchRegEx.Groups);
                        }
                        // Validation runs only once all matches have been stored, and on failure
                        // it also clears every field.
                        vResult = IsValidInfoOfDefProg(valExpectedGlobalValuesItemsCountForThisApp);
                    }
                }
                return vResult;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Each match holds one name, so at most one lookup is non-empty, and the else-if chain
        /// stores just that value, uppercased.
        /// </summary>
        private static void FillDefProgValueFromRegExGroups(GroupCollection valGroups)
        {
            string vProductInitials, vProductVersion;
            string vProjectTypeValue = GetCmdLineArgValue(valGroups, LibECmdLineArgs.ToString(eCmdLineArgs.ProjectType));
            vProductInitials = GetCmdLineArgValue(valGroups, LibECmdLineArgs.ToString(eCmdLineArgs.ProductInitials));
            vProductVersion = GetCmdLineArgValue(valGroups, LibECmdLineArgs.ToString(eCmdLineArgs.ProductVersion));
            string vUserName = GetCmdLineArgValue(valGroups, LibECmdLineArgs.ToString(eCmdLineArgs.UserName));
            string vGlobalValues = GetCmdLineArgValue(valGroups, LibECmdLineArgs.ToString(eCmdLineArgs.GlobalValues));
            if (LibString.Len(vProductInitials) > 0)
            {
                ProgramInitials = LibString.UCase(vProductInitials);
            }
            else if (LibString.Len(vProductVersion) > 0)
            {
                ProgramVersion = LibString.UCase(vProductVersion);
            }
            else if (LibString.Len(vProjectTypeValue) > 0)
            {
                vProjectTypeValue = LibString.UCase(vProjectTypeValue);
                // Only an exact C1 or C2 sets ProjectType, to TVB and TCS respectively; any other
                // value leaves it as it was.
                if (IsValidProjectTypeExpression(vProjectTypeValue))
                {
                    if (LibString.S1IsEqualToS2(vProjectTypeValue, "C1"))
                    {
                        ProjectType = eAppType.TVB;
                    }
                    else if (LibString.S1IsEqualToS2(vProjectTypeValue, "C2"))
                    {
                        ProjectType = eAppType.TCS;
                    }
                }
            }
            else if (LibString.Len(vUserName) > 0)
            {
                UserName = LibString.UCase(vUserName);
            }
            else if (LibString.Len(vGlobalValues) > 0)
            {
                GlobalValues = LibString.UCase(vGlobalValues);
            }
        }


        /// <summary>
        /// The checks are joined with &amp;&amp;, so they stop at the first failure and only that
        /// check's message appears. Any failure makes ClearInfo wipe every field, including valid
        /// ones.
        /// </summary>
        private static bool IsValidInfoOfDefProg(int valExpectedGlobalValuesItemsCountForThisApp)
        {
            bool vResult = false;
            if (IsValidProductInitialsExpression(ProgramInitials) && IsValidProductVersionExpression(ProgramVersion) 
                    && (ProjectType != eAppType.NotAssigned) && IsValidGlobalValuesExpression(GlobalValues, valExpectedGlobalValuesItemsCountForThisApp))
            {
                vResult = true;
            }
            else
            {
                ClearInfo();
            }
            return vResult;
        }


        /// <summary>
        /// Returns the value group when the match's name group equals the requested key, otherwise
        /// an empty string.
        /// </summary>
        private static string GetCmdLineArgValue(GroupCollection valGroups, string valCmdLineArgName)
        {
            string vResult = "";
            for (int i = 1; i < valGroups.Count; i++)
            {
                if (LibString.S1IsEqualToS2(valGroups["name"].Value, valCmdLineArgName))
                {
                    vResult = valGroups["value"].Value;
                    break;
                }
            }
            return vResult;
        }


        /// <summary>
        /// The initials pass when LibProduct.InitialsToOrdinal gives 0 or more; otherwise an error
        /// message names the rejected value.
        /// </summary>
        private static bool IsValidProductInitialsExpression(string valValue)
        {
            bool vResult = false;
            if (TelneVan.DefGen.LibProduct.InitialsToOrdinal(valValue, false) >= 0)
            {
                vResult = true;
            }
            else
            {
                LibMsg.Error("Producto Inválido: " + valValue, "Reportes Personalizados");
            }
            return vResult;
        }


        private static bool IsValidProductVersionExpression(string valValue)
        {
            try
            {
                bool vResult = false;
                // Expects one or two digits, any single character and one or two more digits at
                // the start of the value: 5.10 passes, 5 alone fails. No message is shown on
                // failure.
                const string vRegExProductVersion = @"^\b(\d{1,2})\b.\b(\d{1,2})\b";
                vResult = System.Text.RegularExpressions.Regex.IsMatch(valValue, vRegExProductVersion);
                return vResult;
            }
            catch
            {
                return false;
            }
        }


        private static bool IsValidProjectTypeExpression(string valValue)
        {
            try
            {
                bool vResult = false;
                // Matches C1 or C2 anywhere in the already uppercased value and shows a message
                // when neither appears.
                const string vRegExProjectType = @"[C][1-2]";
                vResult = System.Text.RegularExpressions.Regex.IsMatch(valValue, vRegExProjectType);
                if (!vResult) LibMsg.PM("Tipo de Proyecto Inválido");
                return vResult;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Builds valItemsCountExpected digit groups joined by dots and anchors them to the whole
        /// value. For 3 the pattern is (\d+)\.(\d+)\.(\d+), so 1.22.3 passes while 1.22 fails; a
        /// count of 0 or 1 expects a single number.
        /// </summary>
        private static bool IsValidGlobalValuesExpression(string valValue, int valItemsCountExpected)
        {
            try
            {
                bool vResult = false;
                string vRegExPatternOfGlobalValues = @"(\d+)";
                string vRegExPattern = vRegExPatternOfGlobalValues;
                if (valItemsCountExpected > 1)
                {
                    for (int i = 1; i < valItemsCountExpected; i++)
                    {
                        vRegExPattern = vRegExPattern + @"\." + vRegExPatternOfGlobalValues;
                    }
                }
                MatchCollection vMatches;
                vMatches = Regex.Matches(valValue, "^" + vRegExPattern + "$");
                if (vMatches != null)
                {
                    // An anchored pattern matches at most once, so a count of 1 means the whole
                    // value fits.
                    if (vMatches.Count == 1)
                    {
                        vResult = true;
                    }
                    else LibMsg.PM("Valores Globales Inválidos");
                }
                return vResult;
            }
            catch
            {
                return false;
            }
        }
    }

}
