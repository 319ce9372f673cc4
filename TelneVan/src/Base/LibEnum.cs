/*
 * Base class for enumerations defined by an integer range from FirstEnum to LastEnum, where each
 * value has its own display text. Subclasses supply Name, ToString and LastEnum, and every other
 * member walks that range. From it the class fills combo boxes and builds text/database-value
 * pairs. It maps display text or database text back to an integer, and emits the source of a
 * lookup function as text.
 */
using System;
using System.Windows.Forms;

namespace TelneVan.Base
{
    public abstract class LibEnum
    {
        public abstract string Name();
        public abstract string ToString(int valValue);
        public abstract int LastEnum();


        public virtual int FirstEnum()
        {
            return 0;
        }


        /// <summary>
        /// Lists the text of each value from FirstEnum to LastEnum and skips values whose text is
        /// empty, so gaps in the range leave no blank rows.
        /// </summary>
        public virtual void FillComboBox(ref ComboBox refComboBox)
        {
            refComboBox.Items.Clear();
            for (int vEnum = FirstEnum(); vEnum <= LastEnum(); vEnum++)
            {
                if (ToString(vEnum) != "")
                {
                    refComboBox.Items.Add(ToString(vEnum));
                }
            }
            // Setting index 0 needs at least one non-empty text; on an empty list it throws.
            refComboBox.SelectedIndex = 0;
        }


        /// <summary>
        /// Pairs each value's text with its database value and, unlike the combo fillers, keeps
        /// values whose text is empty. With valAddSearchAll the SearchAllComboBox label comes
        /// first, paired with an empty database value.
        /// </summary>
        public LibCollRelatedStrings EnumItemsArray(bool valAddSearchAll)
        {
            LibCollRelatedStrings vResult = new LibCollRelatedStrings();
            if (valAddSearchAll)
            {
                vResult.Add(SearchAllComboBox, "");
            }
            for (int vEnum = FirstEnum(); vEnum <= LastEnum(); vEnum++)
            {
                vResult.Add(ToString(vEnum), ToDBValue(vEnum));
            }
            return vResult;
        }


        /// <summary>
        /// Both sides are uppercased, so "vb" finds the value whose text is "VB". Text that matches
        /// nothing returns FirstEnum rather than failing.
        /// </summary>
        public int ToInt(string valValue)
        {
            int vFirst = FirstEnum();
            valValue = LibString.UCase(valValue);
            for (int vEnum = vFirst; vEnum <= LastEnum(); vEnum++)
            {
                if (valValue == LibString.UCase(ToString(vEnum)))
                {
                    return vEnum;
                }
            }
            return vFirst;
        }


        public int ToInt(string valValue, bool valIsTheDbValue)
        {
            if (valIsTheDbValue)
            {
                return LibConvert.DbValueToEnum(valValue);
            }
            return ToInt(valValue);
        }


        public virtual string ToDBValue(int valValue)
        {
            return LibConvert.EnumToDbValue(valValue);
        }


        public string ToDBValue(string valValue)
        {
            return ToDBValue(ToInt(valValue));
        }


        public static string SearchAllComboBox
        {
            get { return "Todo(as)"; }
        }


        /// <summary>
        /// Returns C# source for a private function that maps a database value to display text
        /// through an if/else-if chain, with one branch per value whose text is non-empty. A blank
        /// name defaults to Enum + Name() without spaces + ToStr.
        /// </summary>
        public string ToScriptFunction(string valFunctionName)
        {
            const string vIndent = "   ";
            const string vEndOfLine = ";\n";
            bool vIsFirst = true;
            string vResult;
            if (LibString.Len(valFunctionName, true) == 0)
            {
                valFunctionName = "Enum" + LibString.EraseCharacter(Name(), " ") + "ToStr";
            }
            vResult = "private string " + valFunctionName + "(string valDbValue){\n";
            vResult = vResult + vIndent + "string vResult" + vEndOfLine;
            vResult = vResult + vIndent + "vResult = \"\"" + vEndOfLine;
            for (int vEnum = FirstEnum(); vEnum <= LastEnum(); vEnum++)
            {
                if (ToString(vEnum) != "")
                {
                    // Later branches close the previous block with "} else if", so the single
                    // brace written after the loop ends the last branch.
                    if (vIsFirst)
                    {
                        vResult = vResult + vIndent + "if";
                        vIsFirst = false;
                    }
                    else
                    {
                        vResult = vResult + vIndent + "} else if";
                    }
                    vResult = vResult + " (valDbValue == \"" + ToDBValue(vEnum) + "\"){\n";
                    vResult = vResult + vIndent + vIndent + "vResult = \"" + ToString(vEnum) + "\"" + vEndOfLine;
                }
            }
            vResult = vResult + vIndent + "}\n";
            vResult = vResult + vIndent + "return vResult" + vEndOfLine;
            vResult = vResult + "}\n";
            return vResult;
        }


        public virtual void FillComboBoxForReport(ComboBox refComboBox, bool valAddSearchAll)
        {
            refComboBox.Items.Clear();
            if (valAddSearchAll)
            {
                refComboBox.Items.Add(SearchAllComboBox);
            }
            for (int vEnum = FirstEnum(); vEnum <= LastEnum(); vEnum++)
            {
                if (ToString(vEnum) != "")
                {
                    refComboBox.Items.Add(ToString(vEnum));
                }
            }
            refComboBox.SelectedIndex = 0;
        }
    }
}
