/*
 * Parses one report placeholder such as {Facturas.Campo,QR,10,2} into a record name, a field name,
 * optional bracketed indices and formatting attributes, then turns a value handed in through a
 * SetContent method into the text left in TextToWrite. Extract resets the object with ClrObject,
 * cuts out the text between the braces and passes it to ExtractFieldAndCharacteristics, which
 * feeds each comma-separated item to ReadAttribute and lets the IIF and date-format helpers
 * consume parenthesized parts. The caller then sets the content, which fixes TypeField and the
 * default alignment, and calls FormatSpecialVar, which formats by type, aligns to Length and then
 * applies the NB, C0 and separator-pattern attributes in that order. All state lives in instance
 * fields, so one instance can be reused per placeholder, with Extract as the reset point.
 */
using System;
using TelneVan.Base;
namespace TelneVan.Reportes
{
    public class LibObSpecialVar
    {
        /// <summary>
        /// Set by Extract to the whole input, then narrowed to the text between the first '{' and
        /// the first '}'; ReadAttribute quotes it in the alert for an unknown attribute.
        /// </summary>
        private string mReadText;
        private string mTextToWrite;
        private string mRecordName;
        private string mFieldName;
        private bool mIsFieldOfArray;
        /// <summary>
        /// Number read from the first bracket pair after the record or field name, for example 2 in
        /// DETALLE[2]; SetContentArray can use it as a 1-based character position.
        /// </summary>
        private byte mArrayPosition;
        private string mContentString;
        private decimal mContentNumeric;
        private DateTime mContentDate;
        private bool mContentBool;
        private string mContentEnum;
        private bool mAlignmentWasRead;
        private eAlignmentType mAlignmentType;
        private eTypeFieldRecord mTypeField;
        /// <summary>
        /// Field width from the first numeric attribute; 0 means no fixed width, so FormatString
        /// returns the content as is and AlignTextToWrite does nothing.
        /// </summary>
        private byte mLength;
        /// <summary>
        /// Set by the second numeric attribute, or defaulted to 2 by ReadAttribute when the width
        /// read is greater than 3.
        /// </summary>
        private byte mDecimalPlaces;
        private bool mPrintComa;
        private bool mPrintZero;
        private bool mNotSpacesToTheSides;
        private bool mFillWithZero;
        private bool mSeparatorOfCommasAndDot;//true = , miles y . decimal. false= . miles y , decimal
        private bool mRepeatCharsUntilFill;
        private bool mVariableToWriteEmpty;
        private bool mVariableToApplyCondition;
        /// <summary>
        /// Zero-based brace positions found by Extract; the text between them is Size characters
        /// long.
        /// </summary>
        private int mPosEnd;
        private int mPosBegin;
        private int mSize;
        private bool mValueComesInAttrib;
        /// <summary>
        /// At most two entries taken from an IIF argument list: index 0 is written when the content
        /// matches the condition, index 1 otherwise; null when no IIF was parsed.
        /// </summary>
        private string[] mIifPossibleValues;
        /// <summary>
        /// Text before the first comma inside the IIF parentheses; FormatEnum and FormatBool search
        /// it for the content wrapped in double quotes.
        /// </summary>
        private string mConditionalFunction;
        private bool mDateFormatComesInAttrib;
        private string mDateFormat;
        /// <summary>
        /// Set by the QLR attribute while IIF values are parsed; it makes
        /// AssignSpacesBeforeAndAfterInConditionalValues take a [left,right] space count from a
        /// value's brackets.
        /// </summary>
        private bool mJustifyWithXLeftYRight; /*IIF*/
        /// <summary>
        /// Spaces added before and after the IIF value being processed; set to 0 for values without
        /// a bracket.
        /// </summary>
        private int mSpacesToLeft; /*IIF*/
        private int mSpacesToRight;
        private bool mPrintNegativeBetweenParenthesis;
        private bool mFieldOfArrayHasPositionInsideTheArray;
        /// <summary>
        /// 1-based character position taken from a second bracket pair, as the 5 in DETALLE[2][5];
        /// ClrObject sets it to -1 to mean none was read.
        /// </summary>
        private int mIndexOfValueInsideTheFieldArray;
        private bool mPrintLine;
        /// <summary>
        /// Only the constructor assigns this and EndOfRepeatPrintLine here; ClrObject leaves both
        /// as they are.
        /// </summary>
        private byte mLineOfRepeatToPrint;
        private bool mEndOfRepeatPrintLine;
        private bool mUsingSpecialSeparationString;
        /// <summary>
        /// Separator pattern from PATRONSEPARADOR=, held uppercase because ReadAttribute uppercases
        /// the attribute; its blocks are separated by '-'.
        /// </summary>
        private string mSpecialSeparationString;
        private bool mAllowDelimitersInSpecialSeparationString;
        /// <summary>
        /// Only the repeat-line fields are set here; everything else keeps language defaults until
        /// ClrObject runs, which Extract does first, so on a fresh instance PrintComa, PrintZero
        /// and PrintLine are false and IndexOfValueInsideTheFieldArray is 0.
        /// </summary>
        public LibObSpecialVar()
        {
            LineOfRepeatToPrint = 0;
            EndOfRepeatPrintLine = true;
        }
        #region Propiedades
        public string ReadText
        {
            get { return mReadText; }
            set { mReadText = value; }
        }
        public string TextToWrite
        {
            get { return mTextToWrite; }
            set { mTextToWrite = value; }
        }
        public string RecordName
        {
            get { return mRecordName; }
            // Record names are stored uppercase, including when ClrObject assigns the empty
            // string.
            set{ mRecordName = LibString.UCase(value); }
        }
        public string FieldName
        {
            get { return mFieldName; }
            set { mFieldName = value; }
        }
        public bool IsFieldOfArray
        {
            get { return mIsFieldOfArray; }
            set { mIsFieldOfArray = value; }
        }
        public byte ArrayPosition
        {
            get { return mArrayPosition; }
            set { mArrayPosition = value; }
        }
        public string ContentString
        {
            get { return mContentString; }
            set { mContentString = value; }
        }
        public decimal ContentNumeric
        {
            get { return mContentNumeric; }
            set { mContentNumeric = value; }
        }
        public DateTime ContentDate
        {
            get { return mContentDate; }
            set { mContentDate = value; }
        }
        public bool ContentBool
        {
            get { return mContentBool; }
            set { mContentBool = value; }
        }
        public string ContentEnum
        {
            get { return mContentEnum; }
            set { mContentEnum = value; }
        }
        /// <summary>
        /// Set only by the alignment attributes in ReadAttribute; when true, SetContentString and
        /// SetContentNumeric keep the read alignment instead of applying their defaults.
        /// </summary>
        public bool AlignmentWasRead
        {
            get { return mAlignmentWasRead; }
            set { mAlignmentWasRead = value; }
        }
        public eAlignmentType AlignmentType
        {
            get { return mAlignmentType; }
            set { mAlignmentType = value; }
        }
        public eTypeFieldRecord TypeField
        {
            get { return mTypeField; }
            set { mTypeField = value; }
        }
        public byte Length
        {
            get { return mLength; }
            set { mLength = value; }
        }
        public byte DecimalPlaces
        {
            get { return mDecimalPlaces; }
            set { mDecimalPlaces = value; }
        }
        public bool PrintComa
        {
            get { return mPrintComa; }
            set { mPrintComa = value; }
        }
        public bool PrintZero
        {
            get { return mPrintZero; }
            set { mPrintZero = value; }
        }
        public bool NotSpacesToTheSides
        {
            get { return mNotSpacesToTheSides; }
            set { mNotSpacesToTheSides = value; }
        }
        public bool FillWithZero
        {
            get { return mFillWithZero; }
            set { mFillWithZero = value; }
        }
        public bool SeparatorOfCommasAndDot
        {
            get { return mSeparatorOfCommasAndDot; }
            set { mSeparatorOfCommasAndDot = value; }
        }
        public bool RepeatCharsUntilFill
        {
            get { return mRepeatCharsUntilFill; }
            set { mRepeatCharsUntilFill = value; }
        }
        public bool VariableToWriteEmpty
        {
            get { return mVariableToWriteEmpty; }
            set { mVariableToWriteEmpty = value; }
        }
        public bool VariableToApplyCondition
        {
            get { return mVariableToApplyCondition; }
            set { mVariableToApplyCondition = value; }
        }

        int PosEnd
        {
            get { return mPosEnd; }
            set { mPosEnd = value; }
        }
        public int PosBegin
        {
            get { return mPosBegin; }
            set { mPosBegin = value; }
        }
        public int Size
        {
            get { return mSize; }
            set { mSize = value; }
        }
        public bool ValueComesInAttrib
        {
            get { return mValueComesInAttrib; }
            set { mValueComesInAttrib = value; }
        }
        public string[] IifPossibleValues
        {
            get { return mIifPossibleValues; }
            set { mIifPossibleValues = value; }
        }
        string ConditionalFunction
        {
            get { return mConditionalFunction; }
            set { mConditionalFunction = ""; }
        }
        bool DateFormatComesInAttrib
        {
            get { return mDateFormatComesInAttrib; }
            set { mDateFormatComesInAttrib = value; }
        }
        string DateFormat
        {
            get { return mDateFormat; }
            set { mDateFormat = value; }
        }
        bool JustifyWithXLeftYRight
        {
            get { return mJustifyWithXLeftYRight; }
            set { mJustifyWithXLeftYRight = value; }
        }
        int SpacesToLeft
        {
            get { return mSpacesToLeft; }
            set { mSpacesToLeft = value; }
        }
        int SpacesToRight
        {
            get { return mSpacesToRight; }
            set { mSpacesToRight = value; }
        }
        bool PrintNegativeBetweenParenthesis
        {
            get { return mPrintNegativeBetweenParenthesis; }
            set { mPrintNegativeBetweenParenthesis = value; }
        }
        public bool FieldOfArrayHasPositionInsideTheArray
        {
            get { return mFieldOfArrayHasPositionInsideTheArray; }
            set { mFieldOfArrayHasPositionInsideTheArray = value; }
        }
        int IndexOfValueInsideTheFieldArray
        {
            get { return mIndexOfValueInsideTheFieldArray; }
            set { mIndexOfValueInsideTheFieldArray = value; }
        }
        public bool PrintLine
        {
            get { return mPrintLine; }
            set { mPrintLine = value; }
        }
        public byte LineOfRepeatToPrint
        {
            get { return mLineOfRepeatToPrint; }
            set { mLineOfRepeatToPrint = value; }
        }
        public bool EndOfRepeatPrintLine
        {
            get { return mEndOfRepeatPrintLine; }
            set { mEndOfRepeatPrintLine = value; }
        }
        public bool UsingSpecialSeparationString
        {
            get { return mUsingSpecialSeparationString; }
            set { mUsingSpecialSeparationString = value; }
        }
        public string SpecialSeparationString
        {
            get { return mSpecialSeparationString; }
            set { mSpecialSeparationString = value; }
        }

        public bool AllowDelimitersInSpecialSeparationString
        {
            get { return mAllowDelimitersInSpecialSeparationString; }
            set { mAllowDelimitersInSpecialSeparationString = value; }
        }
        #endregion
        #region Extraer todos los datos de la variable
        /// <summary>
        /// Loads a new placeholder. The object is cleared first so attributes from an earlier
        /// placeholder can't carry over, then the text between the first '{' and the first '}'
        /// becomes ReadText and is parsed. For "{Facturas.Campo,10}" the braces are at 0 and 18, so
        /// Size is 18 - 1 - 0 = 17 and ReadText becomes "Facturas.Campo,10".
        /// </summary>
        public void Extract(string valText)
        {
            ClrObject();
            ReadText = valText;
            PosBegin = LibConvert.ToInt(LibString.InStr(valText, "{"));
            PosEnd = LibConvert.ToInt(LibString.InStr(valText, "}"));
            Size = PosEnd - 1 - PosBegin;
            ReadText = LibString.Mid(ReadText, PosBegin + 1, Size);
            if (LibString.Len(ReadText) > 0)
            {
                // A name starting with '@' keeps its case; only the part from the first comma on
                // is uppercased, which also uppercases any IIF values or date format written
                // there. ExtractFieldAndCharacteristics then skips the record split and index
                // parsing for such names.
                if (ReadText[0] == '@')
                {
                    int posComa = LibString.InStr(ReadText, ",");
                    if (posComa >= 0)
                        ReadText = LibString.Mid(ReadText, 0, posComa)
                            + LibString.UCase(LibString.Mid(ReadText, posComa, 255));
                }
            }
            ExtractFieldAndCharacteristics();
        }
        /// <summary>
        /// Splits an indexed name in place: for "DETALLE[2]" the name becomes "DETALLE",
        /// IsFieldOfArray is set and ArrayPosition becomes 2. The text after the first ']' is
        /// handed on so a second bracket pair can give a character position. A name without '[' is
        /// left untouched and the flags keep their values.
        /// </summary>
        public void ExtractIfHasNumberArrayElement(ref string refName)
        {//devuelve Facturas en valName y Nombre en valArrayPosition
            int posSep = LibString.InStr(refName, "[");
            if (posSep >= 0)
            {
                IsFieldOfArray = true;
                int posEnd = LibString.InStr(refName, "]");
                string attribute = LibString.Mid(refName, posSep + 1, posEnd - 1 - posSep);
                ArrayPosition = LibConvert.ToByte(attribute);
                attribute = "";
                attribute = LibString.Mid(refName, 0, posSep);
                ExtractIfHasIndexOfValueInArrayElement(LibString.Mid(refName, posEnd + 1)); //este método extrae las [] que existen en el resto del texto
                refName = attribute;
            }
        }
        /// <summary>
        /// Reads the second bracket pair, for example the 5 in "[5]" left over from
        /// "DETALLE[2][5]", as an int index that SetContentArray prefers over ArrayPosition.
        /// </summary>
        public void ExtractIfHasIndexOfValueInArrayElement(string refName)
        {//devuelve Facturas en valName y Nombre en valArrayPosition
            int posSep = LibString.InStr(refName, "[");
            if (posSep >= 0)
            {
                FieldOfArrayHasPositionInsideTheArray = true;
                int posEnd = LibString.InStr(refName, "]");
                string attribute = LibString.Mid(refName, posSep + 1, posEnd - 1 - posSep);
                IndexOfValueInsideTheFieldArray = LibConvert.ToInt(attribute);
            }
        }
        /// <summary>
        /// Consumes an IIF(condition,valueIfMatch,valueOtherwise) part of an attribute. For
        /// IIF("A",Activo,Otro) the condition becomes "A" with its quotes and the values become
        /// Activo and Otro, after any QLR padding is applied. The parenthesized text and the word
        /// IIF are then cut from the reference so the caller sees only what follows. Without '('
        /// the condition is emptied and the value list set to null.
        /// </summary>
        public void ExtractIfHasFunction(ref string refFieldCharacteristic)
        {
            int posBegin = LibString.InStr(refFieldCharacteristic, "(");
            int posEnd;
            string cad;
            string vals = "";
            mConditionalFunction = "";
            mIifPossibleValues = null;
            if (posBegin >= 0)
            {
                posEnd = LibString.InStr(refFieldCharacteristic, ")");
                cad = LibString.Mid(refFieldCharacteristic, posBegin + 1, posEnd - 1 - posBegin);
                // Only the text up to the first comma is the condition, so the condition itself
                // can't contain a comma.
                mConditionalFunction = LibString.Mid(cad, 0, LibString.InStr(cad, ","));
                vals = LibString.Mid(cad, LibString.InStr(cad, ",") + 1);
                vals = AssignSpacesBeforeAndAfterInConditionalValues(vals);
                // The count of 2 keeps any further commas inside the second value instead of
                // splitting it again.
                mIifPossibleValues = vals.Split(new char[] { ',' }, 2);
                refFieldCharacteristic = LibString.Delete(refFieldCharacteristic, posBegin, posEnd);
                // Removing the parenthesized text leaves the word IIF and whatever followed the
                // ')'; the word is dropped and the rest trimmed so ExtractFieldAndCharacteristics
                // can find the next comma.
                refFieldCharacteristic = LibString.Trim(LibString.Replace(refFieldCharacteristic, "IIF", ""));
            }
        }
        /// <summary>
        /// Consumes a DF(format) or DATEFORMAT(format) part: the text inside the first parentheses
        /// becomes DateFormat and is cut from the reference. Without '(' DateFormat is left empty.
        /// </summary>
        public void ExtractIfHasDateFormat(ref string refFieldCharacteristic)
        {
            int posBegin = LibString.InStr(refFieldCharacteristic, "(");
            mDateFormat = "";
            if (posBegin >= 0)
            {
                int posEnd = LibString.InStr(refFieldCharacteristic, ")");
                mDateFormat = LibString.Mid(refFieldCharacteristic, posBegin + 1, posEnd - 1 - posBegin);
                refFieldCharacteristic = LibString.Delete(refFieldCharacteristic, posBegin, posEnd);
            }
        }
        /// <summary>
        /// Splits ReadText into record, field and attributes. The text before the first '.' is the
        /// record unless the text starts with '@', the text up to the next comma is the field, and
        /// each later comma-separated item goes to ReadAttribute. Items holding '(' are handed to
        /// the IIF or date-format extractor according to the flag ReadAttribute has just set.
        /// </summary>
        public void ExtractFieldAndCharacteristics()
        {
            string refName = ReadText;
            int posDot = LibString.InStr(refName, ".");
            // posDot >= 0 means the text is not empty, so refName[0] is in range here.
            if (posDot >= 0 && refName[0] !='@') //es->Facturas.Campo, 255
            {
                RecordName = LibString.Mid(ReadText, 0, posDot);
                refName = LibString.Mid(refName, posDot + 1); //refName = Campo, 255
                RecordName = LibText.CleanSpacesToBothSides(RecordName);
                // mRecordName is passed by reference so the bracket index is stripped from the
                // stored, already uppercase name.
                ExtractIfHasNumberArrayElement(ref mRecordName);//devuelve Facturas en valName y Nombre en valArrayPosition
            }
            int posComa = LibString.InStr(refName, ",");
            if (posComa >= 0)
                FieldName = LibString.Mid(refName, 0, posComa);
            else
                FieldName = refName;
            FieldName = LibText.CleanSpacesToBothSides(FieldName);
            // Field names are uppercased and index-parsed only when they don't start with '@'; '@'
            // names keep their case and any brackets.
            if (LibString.Len(refName) > 0 && refName[0] != '@')
            {
                FieldName = LibString.UCase(FieldName);
                ExtractIfHasNumberArrayElement(ref mFieldName);//aqui devuelve Nombre en mFieldName y Nombre en valArrayPosition
            }
            // Each pass drops the item before posComa; the loop ends after the last item, when no
            // comma is left.
            while (posComa >= 0)
            {
                refName = LibString.Mid(refName, posComa + 1);
                posComa = LibString.InStr(refName, ",");
                int posPar = LibString.InStr(refName, "(");
                // A '(' counts only past position 0 and inside the current item, that is before
                // the next comma or with no comma left. Trace: in "IIF("A",Si,No),10" the first
                // comma lies inside the parentheses, so IIF is read, the parenthesized part is
                // consumed and ",10" remains.
                if ((posPar > 0 && posComa > posPar) || (posPar > 0 && posComa < 0))
                {
                    ReadAttribute(LibString.Mid(refName, 0, posPar));
                    if (ValueComesInAttrib)
                    {
                        ExtractIfHasFunction(ref refName);
                    }
                    else if (DateFormatComesInAttrib)
                    {
                        ExtractIfHasDateFormat(ref refName);
                    }
                    // The search is repeated because the commas inside the parentheses are gone;
                    // for ",10" it finds 0, so the next pass reads "10".
                    posComa = LibString.InStr(refName, ","); 
                }
                else if (posComa >= 0)
                {
                    ReadAttribute(LibString.Mid(refName, 0, posComa));
                }
                else
                    ReadAttribute(refName);
            }
        }
        /// <summary>
        /// Stores text content. CRLF pairs are replaced before lone LFs so each line break becomes
        /// exactly one space, keeping multi-line text on one printed line. Left alignment is the
        /// default unless an alignment attribute was read.
        /// </summary>
        public void SetContentString(string valValue)
        {
            valValue = LibString.Replace(valValue, "\r\n", " ");
            ContentString = LibString.Replace(valValue, "\n", " ");
            TypeField = eTypeFieldRecord.TFR_String;
            if (!AlignmentWasRead)
                AlignmentType = eAlignmentType.Left;
        }
        public void SetContentString(char valValue)
        {
            SetContentString(valValue.ToString());
        }
        /// <summary>
        /// Stores a number; numbers default to right alignment unless an alignment attribute was
        /// read. The overload without a flag passes false, so parentheses for negatives are not
        /// requested.
        /// </summary>
        public void SetContentNumeric(decimal valValue, bool valParenthesisIfNegative)
        {
            ContentNumeric = valValue;
            TypeField = eTypeFieldRecord.TFR_Numeric;
            if (!AlignmentWasRead)
                AlignmentType = eAlignmentType.Right;
            PrintNegativeBetweenParenthesis = valParenthesisIfNegative;
        }
        public void SetContentNumeric(decimal valValue)
        {
            SetContentNumeric(valValue, false);
        }
        /// <summary>
        /// Date, enum and boolean content only set the type; alignment stays as read from
        /// attributes, or Left as set by ClrObject.
        /// </summary>
        public void SetContentDate(DateTime valValue)
        {
            ContentDate = valValue;
            TypeField = eTypeFieldRecord.TFR_Date;
        }
        public void SetContentEnum(string valValue)
        {
            ContentEnum = valValue;
            TypeField = eTypeFieldRecord.TFR_Enum;
        }
        public void SetContentBoolean(bool valValue)
        {
            ContentBool = valValue;
            TypeField = eTypeFieldRecord.TFR_Boolean;
        }
        /// <summary>
        /// Stores one element of an array field as string content. With valIndexPosition at -1 the
        /// character position comes from the second bracket index if one was parsed, otherwise from
        /// valArrayPosition when it is positive. The value is padded with spaces to
        /// valLengthOfFieldForFill first when asked. A position from 1 to the text length picks
        /// that single character, so "ABC" with position 2 stores "B"; any other position stores
        /// the whole text.
        /// </summary>
        public void SetContentArray(string valValue, int valIndexPosition, bool valDoFillWithSpace, byte valLengthOfFieldForFill, int valArrayPosition)
        {
            char charToClip;
            int charPosInTheString = -1;
            if (valIndexPosition==-1 && FieldOfArrayHasPositionInsideTheArray)
            {
                charPosInTheString = IndexOfValueInsideTheFieldArray;
            }
            else if (valIndexPosition == -1 && valArrayPosition > 0)
            {
                charPosInTheString = valArrayPosition;
            }
            if (valDoFillWithSpace)
            {
                valValue = LibText.FillWithChar(eAlignmentType.Right, valValue, ' ', valLengthOfFieldForFill);
            }
            // Positions are 1-based, hence the - 1; zero, negative or past-the-end positions fall
            // through to storing the whole text.
            if (charPosInTheString > 0 && charPosInTheString <= LibString.Len(valValue))
            {
                charToClip = valValue[charPosInTheString - 1];
                SetContentString(charToClip);
                return;
            }
            SetContentString(valValue);
        }
        /// <summary>
        /// Uses the ArrayPosition parsed from the placeholder and pads to valMaxWidth.
        /// </summary>
        public void SetContentArray(string valValue, byte valMaxWidth)
        {
            //le paso el ArrayPosition de la propiedad del objeto
            SetContentArray(valValue, -1, true, valMaxWidth, ArrayPosition);
        }
        /// <param name="valValue">Texto a pasar al objeto</param>
        /// <param name="valMaxWidth">Ancho máximo que se espera imprimir</param>
        /// <param name="valPropertyArrayPositionIsValidForSet">describe si la propiedad ArrayPosition es válida para usarse de forma segura para indicar el índice de carácter que se extraerá del valValue</param>
        public void SetContentArray(string valValue, byte valMaxWidth, bool valPropertyArrayPositionIsValidForSet)
        {
            // When the caller says ArrayPosition doesn't apply, -1 is passed so only an index from
            // a second bracket pair can pick a character.
            if (valPropertyArrayPositionIsValidForSet)
            {
                //le paso el ArrayPosition de la propiedad del objeto
                SetContentArray(valValue, -1, true, valMaxWidth, ArrayPosition);
            }
            else
            {
                SetContentArray(valValue, -1, true, valMaxWidth, -1);
            }
        }
        /// <summary>
        /// Resets parse and format state before a new placeholder. PrintComa, PrintZero and
        /// PrintLine start true so the SC and NC attributes can only switch them off, and the -1
        /// index marks that no second bracket index was read.
        /// </summary>
        public void ClrObject()
        {
            ReadText = "";
            RecordName = "";
            FieldName = "";
            IsFieldOfArray = false;
            ArrayPosition = 0;
            ContentString = "";
            ContentNumeric = 0;
            // DateTime.MinValue makes IsEmpty treat an unset date as empty.
            ContentDate = DateTime.MinValue;
            ContentBool = false;
            ContentEnum = "";
            AlignmentWasRead = false;
            AlignmentType = eAlignmentType.Left;
            TypeField = eTypeFieldRecord.TFR_String;
            Length = 0; 
            DecimalPlaces = 0;
            PrintComa = true;
            PrintZero = true;
            NotSpacesToTheSides = false;
            FillWithZero = false;
            SeparatorOfCommasAndDot = false;
            PosEnd = 0;
            Size = 0;
            PosBegin = 0;
            TextToWrite = "";
            RepeatCharsUntilFill = false;
            VariableToWriteEmpty = false;
            VariableToApplyCondition = false;
            ValueComesInAttrib = false;
            ConditionalFunction = "";
            DateFormatComesInAttrib = false;
            DateFormat = "";
            JustifyWithXLeftYRight = false;
            SpacesToLeft = 0;
            SpacesToRight = 0;
            PrintNegativeBetweenParenthesis = false;
            FieldOfArrayHasPositionInsideTheArray = false;
            IndexOfValueInsideTheFieldArray = -1;
            PrintLine = true;
            UsingSpecialSeparationString = false;
            SpecialSeparationString = "";
            AllowDelimitersInSpecialSeparationString = false;
        }
        /// <summary>
        /// Applies one attribute. Matching is done on the trimmed, uppercased text, so "qr" and "
        /// Derecha " both set right alignment. Alignment codes also set AlignmentWasRead so the
        /// SetContent defaults don't override them. Unknown text raises an alert quoting the
        /// attribute and the placeholder and is otherwise ignored.
        /// </summary>
        public void ReadAttribute(string valText)
        {
            valText = LibString.UCase(LibString.Trim(valText));
            if (valText == "QL" || valText == "IZQUIERDA")
            {
                AlignmentWasRead = true;
                AlignmentType = eAlignmentType.Left;
            }
            else if (valText == "QR" || valText == "DERECHA")
            {
                AlignmentWasRead = true;
                AlignmentType = eAlignmentType.Right;
            }
            else if (valText == "QC" || valText == "CENTRO")
            {
                AlignmentWasRead = true;
                AlignmentType = eAlignmentType.Center;
            }
            else if (valText == "QJ" || valText == "JUSTIFICADO")
            {
                AlignmentWasRead = true;
                AlignmentType = eAlignmentType.Justify;
            }
            else if (valText == "SC" || valText == "SINCOMAS")
            {
                PrintComa = false;
            }
            else if (valText == "NC" || valText == "NOCERO")
            {
                PrintZero = false;
            }
            else if (valText == "NB" || valText == "NOBLANCOS")
            {
                NotSpacesToTheSides = true;
            }
            else if (valText == "C0" || valText == "CONCEROS")
            {
                FillWithZero = true;
            }
            else if (valText == "CP" || valText == "COMASYPUNTO")
            {
                SeparatorOfCommasAndDot = true;
            }
            else if (valText == "REPEAT" || valText == "FILL")
            {
                RepeatCharsUntilFill = true;
            }
            else if (valText == "VACIO" || valText == "VACIA")
            {
                // VACIO, VACIA and CONDICION set the same two flags.
                VariableToWriteEmpty = true;
                VariableToApplyCondition = true;
            }
            else if (valText == "CONDICION")
            {
                VariableToWriteEmpty = true;
                VariableToApplyCondition = true;
            }
            else if (valText == "IIF")
            {
                // Only marks that an IIF(...) follows; ExtractFieldAndCharacteristics then hands
                // the parenthesized part to ExtractIfHasFunction.
                ValueComesInAttrib = true;
            }
            else if (valText == "DATEFORMAT" || valText == "DF")
            {
                mDateFormatComesInAttrib = true;
            }
            else if (valText == "QLR")
            {
                mJustifyWithXLeftYRight = true;
            }
            else if (LibConvert.IsNumeric(valText))
            {
                // The first number is the width and the second the decimal places. An item "10"
                // alone gives width 10 and 2 decimals, "3" gives width 3 and 0 decimals, and items
                // "10" then "0" give width 10 with the default 2 replaced by 0.
                if (Length == 0)
                {
                    Length = LibConvert.ToByte(valText);
                    if (Length > 3)
                        DecimalPlaces = 2;
                }
                else
                    DecimalPlaces = LibConvert.ToByte(valText);
            }
            else
            {
                // PATRONSEPARADOR= followed by a pattern turns on separator insertion. An optional
                // UD prefix, checked after uppercasing, also keeps the ',' and '.' that
                // FormatNumber would otherwise strip from numbers printed with SC;
                // "PATRONSEPARADOR=UD1B" stores the pattern "1B".
                if (LibString.S1StartsWithS2(valText,"PATRONSEPARADOR="))
                {
                    UsingSpecialSeparationString = true;
                    string strPatternAlone = LibString.Mid(valText, "PATRONSEPARADOR=".Length);
                    if (strPatternAlone.StartsWith("UD", StringComparison.CurrentCultureIgnoreCase))
                    {
                        AllowDelimitersInSpecialSeparationString = true;
                        strPatternAlone = strPatternAlone.Remove(0, 2);
                    }
                    SpecialSeparationString = strPatternAlone;
                }
                else
                    LibMsg.Alert("No se encontró el tipo de atributo " + valText + " en la línea " + ReadText, "");
            }
        }
        /// <summary>
        /// Builds TextToWrite from the stored content; call it after a SetContent method so
        /// TypeField matches the content. Any type without its own case, string included, goes
        /// through FormatString.
        /// </summary>
        public void FormatSpecialVar()
        {
            switch (TypeField)
            {
                case eTypeFieldRecord.TFR_Numeric:
                    FormatNumber();
                    break;
                case eTypeFieldRecord.TFR_Date:
                    FormatDate();
                    break;
                case eTypeFieldRecord.TFR_Enum:
                    FormatEnum();
                    break;
                case eTypeFieldRecord.TFR_Boolean:
                    FormatBool();
                    break;
                default:
                    FormatString();
                    break;
            }
            // Alignment runs before NB trimming, so NB removes the padding that alignment added.
            AlignTextToWrite();
            if (NotSpacesToTheSides)
            {
                TextToWrite = LibText.CleanSpacesToBothSides(TextToWrite);
            }
            // Zero filling comes after alignment, so padding spaces become '0'; every space in the
            // text is replaced, turning "   125" with width 6 into "000125".
            if (TypeField == eTypeFieldRecord.TFR_Numeric && FillWithZero)
            {
                TextToWrite = LibString.Replace(TextToWrite, " ", "0");
            }

            // The separator pattern is applied last so its spaces and condensed-print codes are
            // not trimmed or turned into zeros.
            if (UsingSpecialSeparationString)
            {
                TextToWrite = DoSpecialSeparationString(TextToWrite);
            }
        }
        /// <summary>
        /// Pads or aligns TextToWrite to Length; with Length 0 the text is left as formatted.
        /// </summary>
        public void AlignTextToWrite()
        {
            if (Length > 0)
            {
                // FormatNumber already right-aligns numbers to Length, so a left alignment
                // attribute is not applied to them; only a zero suppressed by NC, which leaves
                // empty text, still goes through the alignment below.
                if (TypeField == eTypeFieldRecord.TFR_Numeric && AlignmentType == eAlignmentType.Left)  
                {
                    if (ContentNumeric != 0 || PrintZero)
                    {
                        return;
                    }
                }
                switch (AlignmentType)
                {
                    case eAlignmentType.Center:
                        TextToWrite = LibText.CenterStr(TextToWrite, Length);
                        break;
                    case eAlignmentType.Right:
                        TextToWrite = LibText.RightJustStr(TextToWrite, Length);
                        break;
                    case eAlignmentType.Left:
                        TextToWrite = LibText.LeftJustStr(TextToWrite, Length);
                        break;
                    case eAlignmentType.Justify:
                        TextToWrite = LibText.JustifyStr(TextToWrite, Length);
                        break;
                }
            }
        }
        #endregion

        #region Formatos especiales
        /// <summary>
        /// Writes the number as text, or empty text when it is zero and NC was read. With grouping
        /// (no SC) the thousands and decimal marks depend on the CP attribute; without it the
        /// number is printed with DecimalPlaces decimals and right-aligned to Length.
        /// </summary>
        void FormatNumber()
        {
            TextToWrite = "";
            if (ContentNumeric != 0 || PrintZero)
            {
                if (PrintComa)
                {
                    if (SeparatorOfCommasAndDot)
                    {
                        TextToWrite = LibConvert.NumberWithCommasAndDot(ContentNumeric, Length, DecimalPlaces, eAlignmentType.Right, PrintNegativeBetweenParenthesis);
                    }
                    else
                    {
                        TextToWrite = LibConvert.NumberWithDotsAndComma(ContentNumeric, Length, DecimalPlaces, eAlignmentType.Right, PrintNegativeBetweenParenthesis);
                    }
                }
                else
                {
                    string str ="";
                    if (DecimalPlaces == 0)
                    {
                        // With no decimals the value is rounded first, so 12.6 prints as 13.
                        str = LibConvert.NumToString(LibMath.RoundToNDecimals(ContentNumeric, 0), 0, PrintNegativeBetweenParenthesis);
                    }
                    else
                    {
                        str = LibConvert.NumToString(ContentNumeric, DecimalPlaces, PrintNegativeBetweenParenthesis);
                    }
                    // This stripping only happens in the SC branch; the grouped output above keeps
                    // its marks.
                    if (UsingSpecialSeparationString && !AllowDelimitersInSpecialSeparationString)
                    {//elimino los delimitadores
                        str = LibString.Replace(str, ",", "");
                        str = LibString.Replace(str, ".", "");
                    }
                    TextToWrite = LibText.FormatAlignment(str, Length, eAlignmentType.Right);
                    if (ContentNumeric < 0 && !PrintNegativeBetweenParenthesis)
                    {  //Esto es para que los negativos no corten la impresión del signo negativo cuando se trata de números
                        TextToWrite += ' ';
                    }
                }
            }
        }
        /// <summary>
        /// With a DF attribute the format is first tried as a single date part through
        /// LibDate.DatePartToStr; when that returns its unrecognized-part literal, the format is
        /// applied as a full date format instead. Without DF the two-digit day, month and year form
        /// is used.
        /// </summary>
        void FormatDate()
        {
            if (DateFormatComesInAttrib)
            {
                string strResult = LibDate.DatePartToStr(ContentDate, DateFormat);
                if (strResult == LibDate.LiteralForUnrecognizedDatePart)
                {
                    strResult = LibConvert.ToStr(ContentDate, DateFormat);
                }
                TextToWrite = strResult;
            }
            else
            {
                TextToWrite = LibConvert.ToStr(ContentDate, "dd/MM/yy");
            }
        }
        /// <summary>
        /// With a width, a single character combined with REPEAT or FILL is repeated to fill it, so
        /// "-" with width 5 gives "-----"; other text is filled to the width with spaces.
        /// </summary>
        void FormatString()
        {
            if(Length == 0)
            {
                TextToWrite = ContentString;
            }
            else
            {
                if (RepeatCharsUntilFill && LibString.Len(ContentString)==1)
                {
                    TextToWrite = LibString.NCar(ContentString, Length);
                }
                else
                {
                    TextToWrite = LibText.FillWithSpaces(ContentString, Length);
                }
            }
        }
        /// <summary>
        /// Chooses the IIF value for enum content. The content is wrapped in double quotes before
        /// searching the condition, so content A matches "A" but not "AB". Quotes are removed from
        /// the chosen value. Without IIF values the raw content is written.
        /// </summary>
        void FormatEnum()
        {
            string condWithComillas = "\"" + ContentEnum + "\"";
            if (IifPossibleValues == null)
            {
                TextToWrite = ContentEnum;
            }
            else if (LibString.InStr(ConditionalFunction, condWithComillas) >= 0)
            {
                TextToWrite = LibString.Replace(IifPossibleValues[0], "\"", "");
            }
            else
            {
                TextToWrite = LibString.Replace(IifPossibleValues[1], "\"", "");
            }
        }
        /// <summary>
        /// Makes the same choice as FormatEnum for boolean content, using the text
        /// LibConvert.BoolToSN gives for the value; here an empty condition, not a null value list,
        /// means no IIF was parsed.
        /// </summary>
        void FormatBool()
        {
            string condWithComillas = "\"" + LibConvert.BoolToSN(ContentBool) + "\"";
            if (ConditionalFunction == "")
            {
                TextToWrite = LibConvert.BoolToSN(ContentBool);
            }
            else
            {
                if (LibString.InStr(ConditionalFunction, condWithComillas) >= 0)
                {
                    TextToWrite = LibString.Replace(IifPossibleValues[0], "\"", "");
                }
                else
                {
                    TextToWrite = LibString.Replace(IifPossibleValues[1], "\"", "");
                }
            }
        }
        #endregion
        #region IIF
        /// <summary>
        /// Reports whether the content counts as empty for its type: zero, a year before the cutoff
        /// in the code (DateTime.MinValue included), empty text or false. Enum content is never
        /// reported as empty.
        /// </summary>
        public bool IsEmpty()
        {
            bool isEmpty = false;

            switch (TypeField)
            {
                case eTypeFieldRecord.TFR_Numeric:
                    isEmpty = ContentNumeric == 0 ? true : false;
                    break;
                case eTypeFieldRecord.TFR_Date:
                    isEmpty = ContentDate.Year < 1998 ? true : false;
                    break;
                case eTypeFieldRecord.TFR_String:
                    isEmpty = ContentString == "" ? true : false;
                    break;
                case eTypeFieldRecord.TFR_Boolean:
                    isEmpty = ContentBool == false ? true : false;
                    break;
            }
            return isEmpty;
        }
        /// <summary>
        /// Reads "[left,right]" or "[left]" at the first '[' into SpacesToLeft and SpacesToRight,
        /// then cuts the brackets out. Spaces and '-' are erased first, so "[ 2, 1 ]" gives 2 and
        /// 1, and "[4]" gives 4 and 0.
        /// </summary>
        void ExtractSpacesToLeftAndRigth(ref string refText)
        {
            SpacesToLeft = 0;
            SpacesToRight = 0;
            int posIni = LibString.InStr(refText, "[");
            if (posIni >= 0)
            {
                int posEnd = LibString.InStr(refText, "]");
                int posCom;
                string strTemp = LibString.Mid(refText, posIni + 1, posEnd - 1 - posIni);
                strTemp = LibString.EraseCharacter(strTemp, " ");
                strTemp = LibString.EraseCharacter(strTemp, "-");
                posCom = LibString.InStr(strTemp, ",");
                if (posCom >= 0)
                {
                    SpacesToLeft = LibConvert.ToInt(LibString.Mid(strTemp, 0, posCom));
                    SpacesToRight = LibConvert.ToInt(LibString.Mid(strTemp, posCom + 1));
                }
                else
                    SpacesToLeft = LibConvert.ToInt(strTemp);

                refText = LibString.Delete(refText, posIni, posEnd);//Elimino los corchetes
            }
        }
        /// <summary>
        /// Moves the next value, up to the first comma or to the end, from the source to the
        /// destination, padded with SpacesToLeft and SpacesToRight spaces. The value and its comma
        /// are cut from the source, so repeated calls walk the list, and values in the destination
        /// are joined with commas. For source "Si,No" with 2 and 1, "  Si " is added and "No"
        /// remains.
        /// </summary>
        void ConcatNextValueWithLeftAndRigthSpacesToDestiny(ref string refDestinyValues, ref string refTextForExtractNextConditionalValue)
        {
            string strCompResult = refTextForExtractNextConditionalValue;
            /*Si queda otra condición*/
            if (LibString.InStr(strCompResult, ",") >= 0)
                strCompResult = LibString.Mid(strCompResult, 0, LibString.InStr(strCompResult, ","));
            /*Elimino la condición procesada*/
            refTextForExtractNextConditionalValue = LibString.Mid(refTextForExtractNextConditionalValue, LibString.Len(strCompResult) + 1);
            strCompResult = LibString.NCar(" ", LibConvert.ToByte(SpacesToLeft)) + strCompResult + LibString.NCar(" ", LibConvert.ToByte(SpacesToRight));
            if (refDestinyValues != "")
            {
                refDestinyValues += ",";
            }
            refDestinyValues += strCompResult;
        }
        /// <summary>
        /// Rebuilds a comma-separated IIF value list with padding. A value with a prefix before '['
        /// (posCor &gt; 0 and before the next comma) has the prefix read as an attribute; QLR makes
        /// the bracket give the padding, so QLR[2,0]Si yields "  Si". Values without such a bracket
        /// are copied unpadded. The loop ends when the source is used up.
        /// </summary>
        string AssignSpacesBeforeAndAfterInConditionalValues(string valConditionalValues)
        {
            string strResult = "";
            string strForExtract = valConditionalValues;
            while (LibString.Len(strForExtract) > 0)
            {
                int posComa = LibString.InStr(strForExtract, ",");//posición de la primer coma
                int posCor = LibString.InStr(strForExtract, "[");
                if ((posCor > 0 && posComa > posCor) || (posCor > 0 && posComa < 0))
                {
                    ReadAttribute(LibString.Mid(strForExtract, 0, posCor));
                    // The QLR flag is not cleared between values, so once it was read, later
                    // bracketed values also take their padding from their brackets.
                    if (JustifyWithXLeftYRight)
                    {
                        strForExtract = LibString.Mid(strForExtract, posCor);
                        ExtractSpacesToLeftAndRigth(ref strForExtract);
                        ConcatNextValueWithLeftAndRigthSpacesToDestiny(ref strResult, ref strForExtract);
                    }
                    else
                    {
                        SpacesToLeft = 0;
                        SpacesToRight = 0;
                        ConcatNextValueWithLeftAndRigthSpacesToDestiny(ref strResult, ref strForExtract);
                    }
                }
                else
                {
                    SpacesToLeft = 0;
                    SpacesToRight = 0;
                    ConcatNextValueWithLeftAndRigthSpacesToDestiny(ref strResult, ref strForExtract);
                }
            }
            return strResult;        
        }
        #endregion
        #region StringEspeciales
        /// <summary>
        /// Inserts separator text between each pair of adjacent characters: the first character is
        /// copied, then for each gap index the pattern output and the next character. "1234" gets
        /// separators for gaps 0, 1 and 2; a one-character text gets none.
        /// </summary>
        string DoSpecialSeparationString(string valTextToWrite)
        {
            string strResult = LibString.Mid(valTextToWrite, 0, 1);
            for (int index = 0; index < valTextToWrite.Length - 1; index++)
            {
                strResult += this.GetCharsFromSpecialSeparationString(index);
                strResult += LibString.Mid(valTextToWrite, index + 1, 1);
            }
            return strResult;
        }
        /// <summary>
        /// Returns the separator for one gap. The pattern is split on '-' into blocks and the gap
        /// index wraps around them, so with "1B-2C" gaps 0, 1 and 2 use "1B", "2C" and "1B". A
        /// longer block may hold several count-letter pieces; a '.' is inserted after each B or C
        /// so "2B1C" becomes "2B.1C." and its pieces are converted and joined.
        /// </summary>
        string GetCharsFromSpecialSeparationString(int valPos)
        {
            string[] arrFullPatterm, arrLittlePatterm;
            int lngPatternItems;
            string curBlockPatter, curPatterLittle, curForExport;

            curForExport = "";
            arrFullPatterm = LibString.Split(SpecialSeparationString, '-');
            lngPatternItems = arrFullPatterm.Length;
            if (lngPatternItems > 0)
            {
                while (valPos >= lngPatternItems)
                {
                    valPos -= lngPatternItems;
                }
                curBlockPatter = arrFullPatterm[valPos];
                if (curBlockPatter.Length > 1)
                {
                    curBlockPatter = LibString.Replace(curBlockPatter, "c", "c.");
                    curBlockPatter = LibString.Replace(curBlockPatter, "b", "b.");
                    curBlockPatter = LibString.Replace(curBlockPatter, "C", "C.");
                    curBlockPatter = LibString.Replace(curBlockPatter, "B", "B.");
                    // The trailing '.' makes the split end with an empty entry, which Length - 1
                    // leaves out of the loop.
                    if (!curBlockPatter.EndsWith("."))
                    {
                        curBlockPatter += ".";
                    }
                    arrLittlePatterm = LibString.Split(curBlockPatter, '.');
                    lngPatternItems = arrLittlePatterm.Length - 1;
                    if (lngPatternItems == 0)
                    {
                        curForExport = ConvierteBCEnImprimible(arrLittlePatterm[0]);
                    }
                    else
                    {
                        for (int x = 0; x < lngPatternItems; x++)
                        {
                            curPatterLittle = arrLittlePatterm[x];
                            curForExport += ConvierteBCEnImprimible(curPatterLittle);
                        }
                    }
                }
                else
                {
                    curForExport = ConvierteBCEnImprimible(curBlockPatter);
                }
            }
            return curForExport;
        }

        /// <summary>
        /// Converts a count-letter piece into spaces: the last character is the letter and anything
        /// before it the count, 1 when absent. "3B" gives three spaces; a C letter in either case
        /// wraps the spaces in the condensed and normal codes from LibImp.
        /// </summary>
        private string ConvierteBCEnImprimible(string valCadena)
        {
            int intCant;
            string strLetra;
            string strCadena = valCadena;
            string strCadenaOrg = strCadena;

            strLetra = LibString.Right(strCadena, 1);
            intCant = 1;
            if (strCadena.Length > 1)
            {
                intCant = LibConvert.ToInt(LibString.Mid(strCadena, 0, strCadena.Length - 1));
            }
            strCadena = LibString.NCar(' ', intCant);
            if (strLetra.Equals("C", StringComparison.CurrentCultureIgnoreCase))
            {
                strCadena = LibImp.ChrCondensed + strCadena + LibImp.ChrNormal;
            }

            return strCadena;
        }

        #region Modo avanzado
        /// <summary>
        /// Turns a separator pattern into a template of brace markers, lowercased, with a "0"
        /// before the first block and after each block. "2b-1c" gives
        /// "0{nb,2}0{comp}{nb,1}{normal}0"; a block with no count, such as "c", repeats once.
        /// </summary>
        public static string SeparatorPatternToMask(string valPattern)
        {
            string curGenerated = "0";
            string[] arrPatternBlocks = valPattern.ToLower().Split('-');
            foreach (string curPatternBlock in arrPatternBlocks)
            {
                string curRepeat = "";
                string curChars = "";
                // A 'c' anywhere marks the block as condensed; trailing 'c' and then trailing 'b'
                // characters are trimmed to leave the count.
                bool isCondensed = curPatternBlock.Contains("c");
                curChars = curPatternBlock.TrimEnd('c');
                curChars = curChars.TrimEnd('b');
                if (curChars.Length <= 0)
                {
                    curChars = "1"; //repite 1 vez
                }
                if (isCondensed)
                {
                    curRepeat = "{comp}{nb," + curChars + "}{normal}";
                }
                else
                {
                    curRepeat = "{nb," + curChars + "}";
                }
                curGenerated += curRepeat + "0";
            }
            return curGenerated;
        }
        #endregion
        #endregion //StringEspeciales
    }
}
