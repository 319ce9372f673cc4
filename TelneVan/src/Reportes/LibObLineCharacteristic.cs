/*
 * Holds the print state of one template line: the text to write, its special variable, alignment,
 * tab and skip settings, and flags for page break, pause, suppression and empty output. ClrRecord
 * restores the per-line defaults. The Extract methods load the raw line into SpecialVar or
 * TextToWrite. ReplaceVarInTextToWrite splices the variable's formatted text back into TextToWrite
 * and may switch printing off. The keyword checks turn control words into flags, skip counts or
 * printer control strings. NumberOfPrintedLinesThatWillFill then turns the skip settings into a
 * count of output lines.
 */
using System;
using TelneVan.Base;

namespace TelneVan.Reportes
{
    public class LibObLineCharacteristic
    {
        #region Constructores y Destructores
        /// <summary>
        /// Only SpecialVar is created here. Until ClrRecord runs, SkipLine is false and
        /// NumberOfSkips is 0, so NumberOfPrintedLinesThatWillFill returns 0 for a record that was
        /// never cleared.
        /// </summary>
        public LibObLineCharacteristic()
        {
            SpecialVar = new LibObSpecialVar();
        }
        #endregion //Constructores y Destructores

        public void ClrRecord()
        {
            TextToWrite = "";
            SpecialVar.ClrObject();
            Alignment = eAlignmentType.Left;
            HasTab = false;
            TabPos = 0;
            SkipLine = true;
            SkipNPoints = false;
            NumberOfSkips = 1;
            PrintLine = true;
            SkipPageWasRead = false;
            PauseWasRead = false;
            LineToWriteEmpty = false;
            // Set after SpecialVar.ClrObject so that the cleared record always starts with the
            // repeat marked as ended. Only the REPEAT keyword turns it back to false.
            SpecialVar.EndOfRepeatPrintLine = true;
        }

        #region ReadVarInLine
        public void ExtractSpecialVar(string valLine)
        {
            SpecialVar.Extract(valLine);
        }

        public void ExtractComment(string valLine)
        {
            // The cleaned result replaces TextToWrite outright, so any text loaded earlier for
            // this record is discarded.
            string content = LibString.CleanFromCharsToLeft(valLine, ".");
            TextToWrite = content;

        }
        #endregion //ReadVarInLine

        #region ModifySpecialVar
        public void FormatSpecialVar()
        {
            SpecialVar.FormatSpecialVar();
        }

        public void ReplaceVarInTextToWrite()
        {
            // The span handed to Delete starts at PosBegin and is Size + 1 long. Any replacement
            // below is inserted at that same PosBegin, so it takes the place of the removed span.
            TextToWrite = LibString.Delete(TextToWrite, SpecialVar.PosBegin, SpecialVar.Size + 1);
            // A condition variable with no value suppresses the line and leaves the text without
            // the variable. When VariableToWriteEmpty is set, the variable is removed and nothing
            // is put back.
            if (SpecialVar.VariableToApplyCondition && SpecialVar.IsEmpty())
            {
                PrintLine = false;
            }
            else if (!SpecialVar.VariableToWriteEmpty)
            {
                TextToWrite = LibString.InsertAt(TextToWrite, SpecialVar.TextToWrite, SpecialVar.PosBegin);
            }
            // This check runs whichever branch was taken above. PrintLine is only ever cleared in
            // this method; it returns to true only through ClrRecord or the setter.
            if (!SpecialVar.PrintLine)
            {
                PrintLine = false;
            }
        }

        public bool SpecialVarIsAnyControlChar(string valText, ref string refContent)
        {
            bool result = true;
            refContent = "";
            // Trimming and upper-casing let " snp " match "SNP". refContent is cleared first, so
            // keywords that only change state, and unknown words (which return false), hand back
            // an empty string.
            valText = LibString.UCase(LibString.Trim(valText));
            if (valText == "SALTANPUNTOS" || valText == "SNP")
            {
                // A point skip sets SkipLine to false, so NumberOfPrintedLinesThatWillFill reports
                // 0 lines for it even though NumberOfSkips is taken from SpecialVar.Length.
                this.SkipLine = false;
                this.NumberOfSkips = this.SpecialVar.Length;
                this.SkipNPoints = true;
                SpecialVar.NotSpacesToTheSides = true;
            }
            else if (valText == "SALTANLINEAS" || valText == "SNL")
            {
                this.SkipLine = true;
                // For example, with SpecialVar.Length 3, NumberOfSkips becomes 3 and the line
                // counts as 3 printed lines.
                this.NumberOfSkips = this.SpecialVar.Length;
                this.SkipNPoints = false;
            }
            else if (valText == "COMPRIMIDO" || valText == "COMP")
            {
                // The printer control keywords change no state here; they only return the matching
                // LibImp string through refContent for the caller to place.
                refContent = LibImp.ChrCondensed;
            }
            else if (valText == "EXPANDIDO")
            {
                refContent = LibImp.ChrInitExpanded;
            }
            else if (valText == "FINEXPANDIDO")
            {
                refContent = LibImp.ChrEndExpanded;
            }
            else if (valText == "NORMAL" || valText == "NORM")
            {
                refContent = LibImp.ChrNormal;
            }
            else if (valText == "BOLD" || valText == "NEGRA")
            {
                refContent = LibImp.ChrBold;
            }
            else if (valText == "LIGHT" || valText == "BLANCA")
            {
                refContent = LibImp.ChrLight;
            }
            else if (valText == "NBLANCOS" || valText == "NB")
            {
                // The count of spaces comes from SpecialVar.Length.
                refContent = TelneVan.Base.LibText.NSpaces(SpecialVar.Length);
            }
            else if (valText == "SALTAPAGINA")
            {
                // Only the flag is set; TabPos for TAB is likewise left unchanged.
                SkipPageWasRead = true;
            }
            else if (valText == "TAB")
            {
                HasTab = true;
            }
            else if (valText == "REPEAT")
            {
                SpecialVar.EndOfRepeatPrintLine = false;
                // The counter grows by one each time REPEAT is read and is not reset here.
                ++SpecialVar.LineOfRepeatToPrint;
            }
            else
            {
                result = false;
            }
            return result;
        }

        public bool CheckAnyPrintingControlVarInCommentary(string valText)
        {
            bool result = true;
            valText = LibString.UCase(LibString.Trim(valText));
            // PAUSA is the only recognized word. PauseWasRead stays set until ClrRecord.
            if (valText == "PAUSA")
            {
                PauseWasRead = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        public string GetField()
        {
            return SpecialVar.FieldName;
        }


        public string GetTextToPrint()
        {
            // LineToWriteEmpty overrides TextToWrite without changing it, so the text is still
            // there if the flag is cleared.
            if (LineToWriteEmpty)
            {
                return "";
            }
            return TextToWrite;
        }

        public byte NumberOfPrintedLinesThatWillFill()
        {
            // The result is 0 unless the line both prints and skips by lines; otherwise it is 1
            // plus one for each value from 2 up to NumberOfSkips. For example, NumberOfSkips 0 or
            // 1 gives 1, and 4 gives 4.
            byte result = 0;
            if (PrintLine && SkipLine)
            {
                ++result;
                for (byte i = 2; i <= NumberOfSkips; ++i)
                {
                    ++result;
                }
            }
            return result;
        }
        #endregion //ModifySpecialVar

        #region Properties
        // string
        public string TextToWrite
        {
            get
            {
                return mTextToWrite;
            }
            set
            {
                mTextToWrite = value;
            }
        }

        // object
        public LibObSpecialVar SpecialVar
        {
            get
            {
                return mSpecialVar;
            }
            set
            {
                mSpecialVar = value;
            }
        }

        // enum
        public eAlignmentType Alignment
        {
            get
            {
                return mAlignment;
            }
            set
            {
                mAlignment = value;
            }
        }

        public bool HasTab
        {
            get
            {
                return mHasTab;
            }
            set
            {
                mHasTab = value;
            }
        }

        public byte TabPos
        {
            get
            {
                return mTabPos;
            }
            set
            {
                mTabPos = value;
            }
        }

        public bool SkipLine
        {
            get
            {
                return mSkipLine;
            }
            set
            {
                mSkipLine = value;
            }
        }

        public bool SkipNPoints
        {
            get
            {
                return mSkipNPoints;
            }
            set
            {
                mSkipNPoints = value;
            }
        }

        public byte NumberOfSkips
        {
            get
            {
                return mNumberOfSkips;
            }
            set
            {
                mNumberOfSkips = value;
            }
        }

        public bool PrintLine
        {
            get
            {
                return mPrintLine;
            }
            set
            {
                mPrintLine = value;
            }
        }

        public bool SkipPageWasRead
        {
            get
            {
                return mSkipPageWasRead;
            }
            set
            {
                mSkipPageWasRead = value;
            }
        }

        public bool PauseWasRead
        {
            get
            {
                return mPauseWasRead;
            }
            set
            {
                mPauseWasRead = value;
            }
        }

        public bool LineToWriteEmpty
        {
            get
            {
                return mLineToWriteEmpty;
            }
            set
            {
                mLineToWriteEmpty = value;
            }
        }
        #endregion //Properties

        #region Attributes
        /// <summary>
        /// Backing fields for the properties above. Apart from mSpecialVar, which the constructor
        /// sets, they keep their type defaults until ClrRecord or a setter changes them.
        /// </summary>
        string mTextToWrite;
LibObSpecialVar mSpecialVar;
TelneVan.Base.eAlignmentType mAlignment;
bool mHasTab;
        byte mTabPos;
        bool mSkipLine;
        bool mSkipNPoints;
        byte mNumberOfSkips;
        bool mPrintLine;
        bool mSkipPageWasRead;
        bool mPauseWasRead;
        bool mLineToWriteEmpty;
        #endregion
    }
}
